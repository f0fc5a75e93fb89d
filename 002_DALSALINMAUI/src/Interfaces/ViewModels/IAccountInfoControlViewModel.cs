using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace DALSALIN.MAUI.Interfaces.ViewModels
{
    /// <summary>
    /// IAccountInfoControlViewModel
    /// -  It is used to hold the account information control for all pages 
    /// </summary>
    public interface IAccountInfoControlViewModel
    {
        /// <summary>
        /// AccountName
        /// -- It is used to hold the account name
        /// </summary>
        string AccountName { get; set; }

        /// <summary>
        /// AccountNumber
        /// -- It is used to hold the contract id
        /// </summary>
        string AccountNumber { get; set; }

        /// <summary>
        /// Address
        /// -- It is used to hold the Address
        /// </summary>
        string Address { get; set; }

        /// <summary>
        /// PaymentBalance
        /// -- It is used to hold the payment balance
        /// </summary>
        string PaymentBalance { get; set; }

        /// <summary>
        /// IsAccountsPickerIconVisible
        /// -- It is used to hold the   it is visible  solo account or not  
        /// </summary>
        bool IsAccountsPickerIconVisible { get; set; }

        /// <summary>
        /// IsMakePaymentBalanceControlContentVisible
        /// -- It is used to hold the control content whether it is visible or not
        /// </summary>
        bool IsMakePaymentBalanceControlContentVisible { get; set; }

        /// <summary>
        /// IsMakePaymentEnabled
        /// -- It is used to hold the make a payment enabled or not 
        /// </summary>
        bool IsMakePaymentEnabled { get; set; }

        /// <summary>
        /// Accounts
        /// -- It is used to pass the Accounts
        /// </summary>
        ObservableCollection<AccountInfo> Accounts { get; set; }

        /// <summary>
        /// GetAccountsAndSelectFirstAccount
        /// -- It is reponsible for getting accoutn and select first account amongst them
        /// </summary>
        /// <param name="useCache"></param>
        /// <returns></returns>
        Task GetAccountsAndSelectFirstAccount(bool useCache = true, string accountToBeSelected = null);

        /// <summary>
        /// ContractAccountSelectionChanged
        /// -- It is responsible for doing the selection changed to perform the desired operations
        /// </summary>
        /// <param name="value"></param>
        Task ContractAccountSelectionChanged(AccountInfo value);

        /// <summary>
        /// SelectedAccount
        /// -- It is responsible for getting selected accoutn and saving to the property
        /// </summary>
        AccountInfo SelectedAccount { get; set; }

        /// <summary>
        /// CurrentPageOnAppearing
        /// -- It is responsible for handling stuff during the page lifecycle using appearing
        /// And it is essential to use further
        /// </summary>
        void CurrentPageOnAppearing(ExtendedViewModelBase currentPageViewModel);

        /// <summary>
        /// CurrentPageOnDisappearing
        /// -- It is responsible for handling stuff during the page lifecycle using disappearing
        /// And it is essential to use further
        /// </summary>
        void CurrentPageOnDisappearing();

        /// <summary>
        /// previousAccountNumber lets the control keep the account that was selected before.
        /// </summary>
        Task InitializeControl(bool useCache, string previousAccountNumber = null);

        void ResetContent(string type);

        /// <summary>
        /// Raised when the selected account changes.
        /// </summary>
        EventHandler<AccountBase> SelectedAccountEvent { get; set; }

    }
}
