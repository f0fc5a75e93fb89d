/*
 * A forgot-username result that carries only a success flag, exposed through
 * IForgotUsernameResponse.
 */
namespace DALSALIN.MAUI.Models
{
    public class ForgotUsernameResponse: IForgotUsernameResponse
    {
        public bool success { get; set; }
    }
}
