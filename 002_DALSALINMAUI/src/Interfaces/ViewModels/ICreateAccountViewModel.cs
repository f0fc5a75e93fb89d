/*
 * Adds validation rules to the name and account number fields.
 */
namespace DALSALIN.MAUI.Interfaces.ViewModels
{
    public interface ICreateAccountViewModel
    {
        void AddValidationsToNameAsPerBill();

        void AddValidationsToAccountNumber();
    }
}
