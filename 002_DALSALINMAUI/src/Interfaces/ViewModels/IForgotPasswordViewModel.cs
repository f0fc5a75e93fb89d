/*
 * Forgot-password form with email and username fields, their rule setup, and a success flag.
 */
using DALSALIN.MAUI.Validations;

namespace DALSALIN.MAUI.Interfaces.ViewModels
{
    public interface IForgotPasswordViewModel
    {
        ValidatableObject<string> Email { get; set; }

        ValidatableObject<string> UserName { get; set; }

        bool IsSuccess { get; set; }

        void AddValidationRulesToEmail();
        void AddValidationRulesToUsername();
    }
}
