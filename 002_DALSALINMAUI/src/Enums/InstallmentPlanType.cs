namespace DALSALIN.MAUI.Enums
{
    /// <summary>
    /// EnergyStandard_PA1 is the default value, the plan the eligibility call sends as type "05".
    /// </summary>
    public enum InstallmentPlanType
    {
        EnergyStandard_PA1
    }
}
