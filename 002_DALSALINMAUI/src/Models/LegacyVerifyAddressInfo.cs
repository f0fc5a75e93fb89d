/*
 * Groups session, transaction and record ids, device and address status strings, and a
 * LegacyAddressInfo; VerifyAddressInfoFormattedAddressMapper pairs it with a formatted string.
 */
namespace DALSALIN.MAUI.Models
{
    public class LegacyVerifyAddressInfo
    {
        public string Id { get; set; }
        public string SessionId { get; set; }
        public string DeviceStatus { get; set; }
        public string AddressStatus { get; set; }
        public LegacyAddressInfo Address { get; set; }
        public string TransactionId { get; set; }
    }
}
