/*
 * BaseAddress plus premise and device location identifiers, both held as strings.
 */
namespace DALSALIN.MAUI.Models
{
    public class ServiceAddress : BaseAddress
    {
        public string PremiseId { get; set; }
        public string DeviceLocationId { get; set; }
    }
}
