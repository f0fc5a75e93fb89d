using DALSALIN.MAUI.Models;

namespace DALSALIN.MAUI.Services
{
    /// <summary>
    /// serviceType is a ServiceType name (G, E or Both).
    /// </summary>
    public class DeviceLocation
    {
        public long deviceLocationId { get; set; }

        public string meterId { get; set; }

        public AddressInfo serviceAddress { get; set; }

        public string serviceType { get; set; }

        public bool disconnectedIndicator { get; set; }
    }
}
