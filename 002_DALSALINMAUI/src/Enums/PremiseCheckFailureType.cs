/*
 * Names each outcome a premise check can report, each tagged with reference codes. IPremiseCheck
 * returns one of these from a start check and a list of them from a move-out check.
 */
namespace DALSALIN.MAUI.Enums
{
    public enum PremiseCheckFailureType
    {
        PremiseIneligible, // 1.2.1.2.1, 1.2.2.2.1
        FraudExists, // 1.2.1.2.2, 1.2.2.2.2
        DunningLevel35, // 1.2.1.2.3, 1.2.2.2.3
        StormMode_ElectricDisconnect, // 1.2.1.2.4, 1.2.2.2.4
        StormMode_GasDisconnect, // 1.2.1.2.5, 1.2.2.2.5
        StormMode_DualFuelDisconnect, // 1.2.1.2.6, 1.2.2.2.6
        GasDisconnect, // 1.2.1.2.7
        ElectricDisconnect, // 1.2.1.2.8
        DualFuelDisconnect, // 1.2.1.2.9
        DisconnectedAtSource, // 1.2.2.2.7, 1.2.2.2.15
        FullDisconnect, // 1.2.2.2.8, 1.2.2.2.16
        ElectricDunnDisconnLessThanFiveBussDaysDiffBP, // 1.2.2.2.10
        ElectricDunnDisconnMoreThanFiveBussDaysDiffBP, // 1.2.2.2.11
        ElectricDunnDisconnSameBP, // 1.2.2.2.13
        /// <summary>
        /// None is declared last, so default(PremiseCheckFailureType) is PremiseIneligible, not
        /// None.
        /// </summary>
        None
    }
}
