/*
 * Extends AddressInfo with flags for reusing the service address or applying it to all accounts, a
 * delivery region and mailing-address option switches; FormattedAddress here is a bool.
 */
namespace DALSALIN.MAUI.Models
{
    public class UpdateMailingAddressInfo: AddressInfo
    {
        public UpdateMailingAddressInfo() : base()
        {

        }

        public bool IsSameAsServiceAddress { get; set; }
        public bool IsSameAddressForAllAccounts { get; set; }
        public string DeliveryRegion { get; set; }
        public bool FormattedAddress { get; set; }
        public bool IsStandardMailingAddressEnabled { get; set; }
        public bool IsOtherMailingAddressEnabled { get; set; }
    }
}
