namespace DALSALIN.MAUI.Models
{
    /// <summary>
    /// A service location (device location) of an account. MeterType holds a ServiceType value as an int.
    /// </summary>
    public class LegacyUsagePoint
    {
        public string Id { get; set; }

        public string AccountNumber { get; set; }

        public string MeterId { get; set; }

        public string CompleteAddress { get; set; }

        public int MeterType { get; set; }

        public bool Connected { get; set; }
    }
}
