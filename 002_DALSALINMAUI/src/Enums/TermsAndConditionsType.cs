/*
 * Selects which terms apply; Default is zero, what unset fields hold.
 */
namespace DALSALIN.MAUI.Enums
{
    public enum TermsAndConditionsType
    {
        Default,
        CarbonBalance,
        GreenPower,
        SolarChoice,
        RenewableNaturalGas,
        StartServiceTextSMS,
        StartServiceEbill,
        NotificationSMS,
        NotificationCallMe        
    }
}
