/*
 * Adds validation rules to account-creation credential fields, including the confirm-password and
 * confirm-email pairs.
 */
namespace DALSALIN.MAUI.Interfaces.ViewModels
{
    public interface ICreateAccountCredentialsViewModel
    {
        void AddValidationRulesToUserName();

        void AddValidationRulesToPassword();

        void AddValidationRuleToConfirmPassword();

        void AddValidationRulesToEmail();

        void AddValidationRuleToConfirmEmail();

        void AddValidationRulesToPhoneNumber();
    }
}
