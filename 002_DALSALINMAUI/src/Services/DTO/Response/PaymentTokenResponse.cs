/*
 * A redirect URL and an SSO token as plain properties.
 */
namespace DALSALIN.MAUI.Services.DTO.Response
{
    public class PaymentTokenResponse
    {
        public string RedirectURL { get; set; }

        public string SSOToken { get; set; }
    }
}
