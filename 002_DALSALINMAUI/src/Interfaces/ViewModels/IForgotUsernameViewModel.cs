/*
 * Forgot-username form: one validated email field and a success flag.
 */
using DALSALIN.MAUI.Validations;

namespace DALSALIN.MAUI.Interfaces.ViewModels
{
    public interface IForgotUsernameViewModel
    {
        ValidatableObject<string> Email { get; set; }

        bool IsSuccess { get; set; }

        void AddValidationRulesToEmail();
    }
}
