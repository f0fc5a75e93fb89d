/*
 * Contract for the account information page: load the profile, then edit email and home, cell and
 * work phones. Each edit area follows one cycle: add rules, react to editing, validate, update its
 * button's state, then submit or cancel.
 */
using DALSALIN.MAUI.Enums;
using System.Threading.Tasks;

namespace DALSALIN.MAUI.Interfaces.ViewModels
{
    public interface IAccountInformationVIewModel
    {
        Task OnLoadInitializerAsync(bool useCache = true);

        Task GetProfileAsync(bool useCache = true);

        void AddValidationRulesToEmail();

        void OnEmailEditing();

        bool IsEmailFieldValid();

        void UpdateStatusOfUpdateEmailButton();

        Task OnUpdateEmailClickedAsync();

        void OnEmailUpdateCancelButtonClicked();

        /// <summary>
        /// Turns a phone location code into a PhoneType value.
        /// </summary>
        PhoneType GetPhoneTypeEnumFromLocationCode(string locationCode);

        void BindPhoneNumbers();

        void EditingPhoneNumbersSetup();

        void OnLandLinePhoneNumberEditing();

        void OnCellPhoneNumberEditing();

        void OnWorkPhoneNumberEditing();

        bool IsPhoneNumberFieldsValid();

        bool IsAnyPhoneNumberChanged();

        bool IsPhoneNumberFieldNeedTobeUpdated();

        void UpdateStatusOfUpdatePhoneButton();

        Task OnUpdatePhoneNumbersClickedAsync();

        void OnPhoneNumbersUpdateCancelButtonClicked();
    }
}
