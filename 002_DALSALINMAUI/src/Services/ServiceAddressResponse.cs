/*
 * Verified service addresses, together with an error code string.
 */
namespace DALSALIN.MAUI.Services
{
    public class ServiceAddressResponse
    {
        public List<VerifyAddressResponse> ServiceAddresses { get; set; }
        public string ErrorCode { get; set; }
    }
}
