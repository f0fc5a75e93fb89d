/*
 * Pairs a service address record with one preformatted address string; both start null.
 */
namespace DALSALIN.MAUI.Models
{
    public class FormattedServiceAddress
    {
        public FormattedServiceAddress() {}

        public ServiceAddress ServiceAddressInfo { get; set; }

        public string FormattedAddress { get; set; }

    }
}
