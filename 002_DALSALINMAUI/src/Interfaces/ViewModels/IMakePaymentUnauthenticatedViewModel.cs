/*
 * Guest payment form keyed by account number and ZIP code. Each field has its rules, an editing
 * handler and a validate command; IsAllFieldsValid and UpdateMakePaymentButtonStatus gate the
 * make-payment action, and ResetPage resets the form.
 */
using DALSALIN.MAUI.Validations;
using System.Windows.Input;
using System.Threading.Tasks;

namespace DALSALIN.MAUI.Interfaces.ViewModels
{
    public interface IMakePaymentUnauthenticatedViewModel
    {
        ValidatableObject<string> AccountNumber { get; set; }

        ValidatableObject<string> ZipCode { get; set; }
 
        void OnAccountNumberChanging();

        void OnZipCodeEditing();

        Task OnMakePaymentClicked();

        bool IsAllFieldsValid();

        void UpdateMakePaymentButtonStatus();

        void AddValidationsToAccountNumber();

        void AddValidationRulesToZipCode();

        void ResetPage();

        ICommand MakePaymentCommand { get; set; }

        ICommand ValidateAccountNumberCommand { get; set;  }

        ICommand ValidateZipCodeCommand { get; set; }
    }
}
