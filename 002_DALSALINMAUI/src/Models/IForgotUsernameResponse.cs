/*
 * Forgot-username response carrying only a success flag.
 */
namespace DALSALIN.MAUI.Models
{
    public interface IForgotUsernameResponse
    {
        bool success { get; set; }
    }
}
