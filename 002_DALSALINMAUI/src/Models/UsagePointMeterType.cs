using DALSALIN.MAUI.Enums;

namespace DALSALIN.MAUI.Models
{
    /// <summary>
    /// Single-service values of LegacyUsagePoint.MeterType.
    /// </summary>
    public static class UsagePointMeterType
    {
        public const int Gas = (int)ServiceType.G;
        public const int ELECTRIC = (int)ServiceType.E;
    }
}
