/*
 * Pairs an SSO token with a destination string, with no logic.
 */
namespace DALSALIN.MAUI.Services.DTO.Request
{
    public class PaymentusWebViewRequest
    {
        public string SSOToken { get; set; }

        public string Destination { get; set; }
    }
}
