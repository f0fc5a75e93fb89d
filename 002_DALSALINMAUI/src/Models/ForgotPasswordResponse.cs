/*
 * The result of a forgot-password request, reduced to one success flag.
 */
namespace DALSALIN.MAUI.Models
{
    public class ForgotPasswordResponse
    {
        public bool success { get; set; }
    }
}
