/*
 * Pairs a LegacyVerifyAddressInfo with its formatted address string.
 */
namespace DALSALIN.MAUI.Models
{
    public class VerifyAddressInfoFormattedAddressMapper
    {
        public LegacyVerifyAddressInfo VerifyAddressInfo { get; set; }
        public string FormattedAddress { get; set; }
    }
}
