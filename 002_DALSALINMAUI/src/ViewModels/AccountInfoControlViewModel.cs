using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Interfaces.ViewModels;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Utilities;
using System.Collections.ObjectModel;

namespace DALSALIN.MAUI.ViewModels
{
    /// <summary>
    /// Backs the account header control: customer name, selected account with number and address,
    /// balance text and the account picker.
    /// </summary>
    public class AccountInfoControlViewModel : ObservableObject, IAccountInfoControlViewModel
    {
        protected IAppSettings Settings => App.Locator.Settings;
        private bool isMakePaymentBalanceControlContentVisible = true;
        private bool isAccountInfoControlVisible = true;
        private string customerName;
        private string accountNumber;
        private string serviceAddress;
        private string addressLine2;
        private string paymentBalance;
        private bool isAccountsPickerIconVisible;
        private ObservableCollection<AccountInfo> accounts = new ObservableCollection<Models.AccountInfo>();
        private double isMakePaymentEnabledOpacity;
        private AccountInfo selectedAccount;
        private IAppManager appManager;
        private IAccountService accountService;
        private ICustomerService customerService;
        private bool isMakePaymentEnabled;
        private string unitNumber;

        public AccountInfoControlViewModel(IAppManager appManager,
           IAccountService accountService, ICustomerService customerService)
        {
            this.appManager = appManager;
            this.accountService = accountService;
            this.customerService = customerService;
            TapAccountsDropDownIcon = new RelayCommand<object>(obj =>
            {
                ExecuteTapAccountsDropDownIcon(obj);
            });
        }

        public string AccountName { get => customerName; set => SetProperty(ref customerName, value); } //Customer name = Account Name = Contact Name - Bill To

        public string AccountNumber { get => accountNumber; set => SetProperty(ref accountNumber, value); }

        public string Address { get => serviceAddress; set => SetProperty(ref serviceAddress, value); }

        public string UnitNumber { get => unitNumber; set => SetProperty(ref unitNumber, value); }

        public string AddressLine2 { get => addressLine2; set => SetProperty(ref addressLine2, value); }

        public string PaymentBalance
        {
            get => paymentBalance;
            set
            {
                if (!string.IsNullOrEmpty(value))
                    SetProperty(ref paymentBalance, $"{(Convert.ToDouble(value) >= 0 ? "" : "-")}${Math.Abs(Convert.ToDouble(value))}");
                else
                    SetProperty(ref paymentBalance, $"${value}");
            }
        }

        public bool IsAccountInfoControlVisible
        {
            get => isAccountInfoControlVisible;
            set => SetProperty(ref isAccountInfoControlVisible, value);
        }

        public bool IsAccountsPickerIconVisible { get => isAccountsPickerIconVisible; set => SetProperty(ref isAccountsPickerIconVisible, value); }

        public bool IsMakePaymentBalanceControlContentVisible { get => isMakePaymentBalanceControlContentVisible; set => SetProperty(ref isMakePaymentBalanceControlContentVisible, value); }

        public double IsMakePaymentEnabledOpacity { get => isMakePaymentEnabledOpacity; set => SetProperty(ref isMakePaymentEnabledOpacity, value); }

        public bool IsMakePaymentEnabled { get => isMakePaymentEnabled; set => SetProperty(ref isMakePaymentEnabled, value); }

        public ObservableCollection<Models.AccountInfo> Accounts { get => accounts; set => SetProperty(ref accounts, value); }

        /// <summary>
        /// Only a real change starts the selection handler, which is not awaited, so its errors
        /// surface only through its own catch blocks.
        /// </summary>
        public AccountInfo SelectedAccount { get => selectedAccount; set { if (SetProperty(ref selectedAccount, value)) ContractAccountSelectionChanged(value).ConfigureAwait(false); } }

        public bool IsContractAccountChangedInProgress { get; set; }

        public ExtendedViewModelBase CurrentPageViewModel { get; set; }

        public EventHandler<AccountBase> SelectedAccountEvent { get; set; }

        public RelayCommand<object> TapAccountsDropDownIcon { get; set; }

        public void CurrentPageOnAppearing(ExtendedViewModelBase currentPageViewModel)
        {
            CurrentPageViewModel = currentPageViewModel;
        }

        public void CurrentPageOnDisappearing()
        {
            CurrentPageViewModel = null;
        }

        /// <summary>
        /// Method will fetch the customer name and account details and assign it to the control.
        /// It calls the 'GetAccountsAndSelectFirstAccount()' to fetch the account details
        /// </summary>
        /// <param name="useCache">To specify whether the API call should came from API or from Local cache
        ///                         it possible if 'UseCache' variable is true and some cache is available in 'Local cache'
        /// </param>
        /// <param name="accountToBeSelected">Account number to select; when empty the last viewed account is used</param>
        public async Task InitializeControl(bool useCache, string accountToBeSelected = null)
        {
            // Both fetches start before either is awaited, so the name and account list load
            // concurrently.
            var getCustomerNameTask = GetCustomerName(useCache);

            var getAccountDetailsTask = GetAccountsAndSelectFirstAccount(useCache, accountToBeSelected);

            await getCustomerNameTask;
            await getAccountDetailsTask;
        }

        /// <summary>
        /// Method gets list of accounts for the customer from API or from LocalAPP Cache based
        /// on the 'useCache' parameter.
        /// It checks the last viewed contract account number in 'LocalDB' if present loads it,
        /// if not then first account from the list will be loaded in to the control
        /// </summary>
        /// <remarks>
        /// Note: This method clears the 'Accounts' collection
        /// </remarks>
        /// <param name="useCache">To specify whether the API call should came from API or from 
        ///                         Local cache
        ///                          it possible if 'UseCache' variable is true and some cache 
        ///                          is available in 'Local cache'
        /// </param>
        /// <param name="previousAccountNumber">Account number to select; when empty the last viewed account is used</param>
        public async Task GetAccountsAndSelectFirstAccount(bool useCache = true, string previousAccountNumber = null)
        {
            try
            {
                var accountsListResponse = await accountService.GetAcountsAsync(App.Locator.CredentialsService.AuthToken,
                                                                                useCache);
                if (accountsListResponse != null)
                {
                    if (accountsListResponse.Accounts?.Count > 0)
                    {
                        // The collection is cleared only when the response has at least one
                        // account; an empty or null response keeps the current list.
                        Accounts.Clear();

                        foreach (var account in accountsListResponse.Accounts)
                            Accounts.Add(account);

                        AccountInfo lastViewedAccount;
                        // An empty account number means first load, so the last viewed account
                        // saved locally is preferred.
                        if (string.IsNullOrEmpty(previousAccountNumber)) //Added to call at first time
                        {
                            //To check last viewed account number stored in database
                            lastViewedAccount = appManager.GetLastViewedAccountFromLocalDB();

                            var isAccountValid = false;
                            //Last viewed number stored in DB - but that is present
                            if (lastViewedAccount != null && accounts.Where(x => x.AccountNumber.Trim() == lastViewedAccount.AccountNumber?.Trim()).ToList().Count > 0)
                                isAccountValid = true;

                            //If last viewed account not stored previously /  invalid account, taking first account from list
                            if (lastViewedAccount == null || !isAccountValid)
                            {
                                // Falls back to the first account and saves it, so the next load
                                // finds a valid last viewed account.
                                lastViewedAccount = Accounts.FirstOrDefault();
                                appManager.SaveLastViewedAccountToLocalDB(lastViewedAccount);
                            }
                        }
                        else
                        {
                            // On this path the match is exact and untrimmed; if no account
                            // matches, null is selected and the selection handler does nothing.
                            lastViewedAccount = accounts.FirstOrDefault(q => q.AccountNumber == previousAccountNumber);
                        }
                        // The shared service is told about the account before SelectedAccount
                        // changes, so handlers reacting to the change see the same account.
                        App.Locator.ContractAccountsService.SelectContractAccount(lastViewedAccount);

                        //Set last viewed account or First account from list as selected contract account in visible
                        SelectedAccount = lastViewedAccount;

                        appManager.IsUserNavigatingThroughSpecificContractAccount = true;
                    }
                }
            }
            catch (HttpRequestExceptionEx httpRequestExceptionEx)
            {
                App.Telemetry.Error(httpRequestExceptionEx, this.GetType());
                // With no current page the error is only logged, since the null page yields a
                // completed task.
                await (CurrentPageViewModel?.ShowAlertDialog(
                    httpRequestExceptionEx?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.",
                     AppResources.Error) ?? Task.CompletedTask);
            }
            catch (Exception error)
            {
                App.Telemetry.Error(error, this.GetType());
                await (CurrentPageViewModel?.ShowAlertDialog(
                    "We're sorry, something went wrong. Please try again.",
                    AppResources.Error) ?? Task.CompletedTask);
            }
        }

        /// <summary>
        /// Method to get the customer info based on customer token/MobileUID
        /// </summary>
        /// <param name="useCache">To specify whether the API call should came from API or from Local cache
        ///                         it possible if 'UseCache' variable is true and some cache is available in 'Local cache'
        /// </param>
        public async Task GetCustomerName(bool useCache)
        {
            try
            {
                // A stored name skips the service call; a null name from the service is also
                // stored and triggers a new call next time.
                if (string.IsNullOrEmpty(Settings.UserFullName))
                {
                    var customerNameInfo = await customerService.GetCustomerNameAsync(App.Locator.CredentialsService.AuthToken, useCache);
                    AccountName = customerNameInfo?.FullName;
                    Settings.UserFullName = AccountName;
                }
                else
                    AccountName = Settings.UserFullName;
            }
            catch (Exception error)
            {
                App.Telemetry.Error(error, this.GetType());
            }
        }

        /// <summary>
        /// Method to handle the 'SelectedAccountEvent'
        /// Handles the binding of account details into the controls if user changes the selected contract account
        /// </summary>
        /// <param name="value">Selected contract account object from the listed account</param>
        public async Task ContractAccountSelectionChanged(AccountInfo value)
        {
            // Re-entry guard: a selection change made while one is being handled is ignored, not
            // queued.
            if (IsContractAccountChangedInProgress)
                return;

            try
            {
                IsContractAccountChangedInProgress = true;
                if (value != null)
                {
                    // Cleared first because the city is appended to it with +=.
                    AddressLine2 = string.Empty;//Reset previous selected account address line2 for single line address

                    // The busy indicator is shown only when a current page is set.
                    if (CurrentPageViewModel != null)
                        CurrentPageViewModel.IsActivityInProgress = true;

                    // Clears the number, address and balance but keeps the account list and
                    // customer name.
                    ResetContent("AccountsSelectionChange");

                    //Save user changed traveling contract account
                    appManager.SaveLastViewedAccountToLocalDB(value);

                    appManager.IsUserNavigatingThroughSpecificContractAccount = true;

                    AccountNumber = value.AccountNumber.Trim();

                    Address = value.unFormattedAddress?.line_1?.Trim();
                    // A missing address object leaves the second line empty, as with line_1
                    // above.
                    if (!string.IsNullOrEmpty(value?.unFormattedAddress?.city))
                        AddressLine2 += value.unFormattedAddress.city.Trim();
                    if (!string.IsNullOrEmpty(value?.unFormattedAddress?.state))
                    {
                        // State and postal code are added only when both are present, e.g.
                        // "Springfield, IL 62701".
                        if (!string.IsNullOrEmpty(value?.unFormattedAddress?.postal_code))
                            AddressLine2 = AddressLine2 + ", " + value.unFormattedAddress.state + " " + value.unFormattedAddress.postal_code;
                    }
                    // Set through the property so a change notification is raised for UnitNumber.
                    UnitNumber = value?.UnitNumberDescription;

                    // Listeners are notified only after the number and address fields are filled
                    // in.
                    SelectedAccountEvent?.Invoke(this, value);
                }
            }
            catch (HttpRequestExceptionEx error)
            {
                if (CurrentPageViewModel != null)
                    CurrentPageViewModel.IsActivityInProgress = false;
                await (CurrentPageViewModel?.ShowAlertDialog("We're sorry, something went wrong. Please try again.",
                                                            AppResources.Error) ?? Task.CompletedTask);
                App.Telemetry.Error(error, this.GetType());
            }
            catch (Exception error)
            {
                if (CurrentPageViewModel != null)
                    CurrentPageViewModel.IsActivityInProgress = false;
                await (CurrentPageViewModel?.ShowAlertDialog("We're sorry, something went wrong. Please try again.",
                                                            AppResources.Error) ?? Task.CompletedTask);
                App.Telemetry.Error(error, this.GetType());
            }
            finally
            {
                IsContractAccountChangedInProgress = false;
                // The busy flag is cleared only when a non-null account turned it on.
                if (value != null && CurrentPageViewModel != null)
                    CurrentPageViewModel.IsActivityInProgress = false;
            }
        }

        /// <summary>
        /// Method to handle account picker icon's tap action
        /// </summary>
        public void ExecuteTapAccountsDropDownIcon(object obj)
        {
            try
            {
                (obj as Picker).Focus();
            }
            catch (Exception error)
            {
                App.Telemetry.Error(error, this.GetType());
            }
        }

        /// <summary>
        /// Method ot reset the text values of controls in the 'AccountInfoControlViewModel'
        /// </summary>
        /// <param name="type">Type of resetting number</param>
        public void ResetContent(string type)
        {
            try
            {
                // "AccountsSelectionChange" keeps the account list and name; any other value
                // clears everything, including the name and picker icon.
                if (string.Equals(type.Trim(), "AccountsSelectionChange"))
                {
                    AccountNumber = string.Empty;
                    Address = string.Empty;
                    AddressLine2 = string.Empty;
                    // Sets the balance text to "$", not empty, because of the setter's formatting.
                    PaymentBalance = string.Empty;
                }
                else
                {
                    AccountNumber = string.Empty;
                    Address = string.Empty;
                    AddressLine2 = string.Empty;
                    Accounts.Clear();
                    PaymentBalance = string.Empty;
                    IsAccountsPickerIconVisible = false;
                    AccountName = string.Empty;
                }
            }
            catch (Exception error)
            {
                App.Telemetry.Error(error, this.GetType());
            }
        }
    }
}
