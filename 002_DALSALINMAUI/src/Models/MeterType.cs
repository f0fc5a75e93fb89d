using DALSALIN.MAUI.Enums;

namespace DALSALIN.MAUI.Models
{
    /// <summary>
    /// Values of LegacyUsagePoint.MeterType, which holds a ServiceType as an int.
    /// </summary>
    public static class MeterType
    {
        public const int Gas = (int)ServiceType.G;
        public const int Electric = (int)ServiceType.E;
        public const int Combination = (int)ServiceType.Both;
        public const int ElectricAndGas = (int)ServiceType.Both;
    }
}
