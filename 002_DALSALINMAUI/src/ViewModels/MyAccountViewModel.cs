/*
 * Backs the account summary screen. On appearing, it loads the customer's name, either from stored
 * settings or from the customer service, and then the list of contract accounts. It then selects
 * the last viewed account, or the first account if that one is gone. Setting SelectedAccount from
 * that load, from the picker binding or from a SelectedAccountChanged message runs
 * ContractAccountSelectionChanged. That method fills the address fields, records the account as
 * last viewed and calls GetBalance. GetBalance fetches the balance due and the account details on
 * a background task, and applies them on the main thread only if no newer request has started
 * since. The remaining commands navigate by route name, sign out or start payment authentication.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Controls.PlatformConfiguration;
using Microsoft.Maui.Platform;
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.FeatureToggle;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Messages;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Services.DTO.Request;
using DALSALIN.MAUI.Services.DTO.Response;
using DALSALIN.MAUI.Utilities;
using System.Collections.ObjectModel;
using System.Threading.Tasks;

namespace DALSALIN.MAUI.ViewModels
{
    /// <summary>
    /// Two flags stop re-entry: isOnLoadInitilizer for the account load and
    /// IsContractAccountChangedInProgress for selection handling, so overlapping triggers do not
    /// start duplicate work.
    /// </summary>
    public class MyAccountViewModel : ExtendedViewModelBase
    {
        IAccountService accountService;
        IAppManager appManager;
        ICustomerService customerService;
        private AccountInfo selectedAccount;
        /// <summary>
        /// Set while OnLoadInitializerAsync is running, so a second call returns at once (for
        /// example, the page appearing again mid-load). Its finally block always clears it.
        /// </summary>
        private bool isOnLoadInitilizer;
        /// <summary>
        /// Each GetBalance call increments this counter and captures the new value. A background
        /// result is applied only if the captured value still equals the field. For example, if
        /// account A's request finishes after account B's request has started, A's numbers are
        /// dropped.
        /// </summary>
        private int balanceRequestVersion;
        /// <summary>
        /// Created up front because the load clears and refills this same instance rather than
        /// replacing it.
        /// </summary>
        private ObservableCollection<AccountInfo> accounts = new ObservableCollection<AccountInfo>();
        /// <summary>
        /// Its backing field, sitecoreContent, is declared below IsMakePaymentEnabled.
        /// </summary>
        public Models.Sitecore.PartialStartServiceApplicationItem SitecoreContent
        {
            get => sitecoreContent;
            set => SetProperty(ref sitecoreContent, value);
        }

        private string accountName;
        public string AccountName
        {
            get => accountName;
            set => SetProperty(ref accountName, value);
        }
        private bool isViewCurrentBillVisible = false;
        public bool IsViewCurrentBillVisible
        {
            get => isViewCurrentBillVisible;
            set => SetProperty(ref isViewCurrentBillVisible, value);
        }

        private string accountNumber;
        public string AccountNumber
        {
            get => accountNumber;
            set => SetProperty(ref accountNumber, value);
        }

        private string address;
        public string Address
        {
            get => address;
            set => SetProperty(ref address, value);
        }

        private string addressLine2;
        public string AddressLine2
        {
            get => addressLine2;
            set => SetProperty(ref addressLine2, value);
        }

        private string unitNumber;
        public string UnitNumber
        {
            get => unitNumber;
            set => SetProperty(ref unitNumber, value);
        }

        private double paymentBalance;
        /// <summary>
        /// Set from the balance-due response in GetBalance; ResetPage sets it to double.MinValue
        /// rather than zero.
        /// </summary>
        public double PaymentBalance
        {
            get => paymentBalance;
            set => SetProperty(ref paymentBalance, value);
        }

        private bool shouldDisplayCreditText;
        /// <summary>
        /// True when the selected account's PayAmount is negative, as set in GetBalance.
        /// </summary>
        public bool ShouldDisplayCreditText
        {
            get => shouldDisplayCreditText;
            set => SetProperty(ref shouldDisplayCreditText, value);
        }

        private string balanceTitle;
        public string BalanceTitle
        {
            get => balanceTitle;
            set => SetProperty(ref balanceTitle, value);
        }

        private bool isAccountsPickerIconVisible;
        /// <summary>
        /// True only when the load returns more than one account.
        /// </summary>
        public bool IsAccountsPickerIconVisible
        {
            get => isAccountsPickerIconVisible;
            set => SetProperty(ref isAccountsPickerIconVisible, value);
        }

        private string accountFirstName;
        public string AccountFirstName
        {
            get => accountFirstName;
            set => SetProperty(ref accountFirstName, value);
        }

        private string dueDate;
        public string DueDate
        {
            get => dueDate;
            set => SetProperty(ref dueDate, value);
        }

        /// <summary>
        /// Written only through IsMakePaymentEnabled, which raises no change notification for
        /// itself.
        /// </summary>
        private bool isMakePaymentEnabled;

        private double isMakePaymentEnabledOpacity;
        public double IsMakePaymentEnabledOpacity
        {
            get => isMakePaymentEnabledOpacity;
            set => SetProperty(ref isMakePaymentEnabledOpacity, value);
        }

        /// <summary>
        /// Read from the feature toggle on every get; no change notification is raised for it.
        /// </summary>
        public bool IsEmailVerificationEnabled
        {
            get { return Features.EmailVerification.Enabled; }
        }

        public ObservableCollection<AccountInfo> Accounts
        {
            get
            {
                return accounts;
            }
            set
            {
                SetProperty(ref accounts, value);
            }
        }
        /// <summary>
        /// The setter assigns the field directly and notifies only through
        /// IsMakePaymentEnabledOpacity: 1 when enabled, 0.5 when disabled.
        /// </summary>
        public bool IsMakePaymentEnabled
        {
            get => isMakePaymentEnabled;
            set
            {
                isMakePaymentEnabled = value;
                if (isMakePaymentEnabled)
                {
                    IsMakePaymentEnabledOpacity = 1;
                }
                else
                {
                    IsMakePaymentEnabledOpacity = 0.5;
                }
            }
        }
        private Models.Sitecore.PartialStartServiceApplicationItem sitecoreContent;

        /// <summary>
        /// ContractAccountSelectionChanged runs only when SetProperty reports a different value, so
        /// assigning the current account again does not refetch its balance.
        /// </summary>
        public AccountInfo SelectedAccount
        {
            get => selectedAccount;
            set
            {
                if (SetProperty(ref selectedAccount, value))
                {
                    ContractAccountSelectionChanged(value);
                }
            }
        }

        /// <summary>
        /// Guards ContractAccountSelectionChanged against re-entry while it is filling fields.
        /// </summary>
        public bool IsContractAccountChangedInProgress { get; set; }

        public RelayCommand TapMyAccountInfoCommand { get; set; }
        public RelayCommand TapContactUsCommand { get; set; }
        public RelayCommand TapAccountSecurityCommand { get; set; }
        public RelayCommand TapNotificationsCommand { get; set; }
        public RelayCommand TapAccountHistoryCommand { get; set; }
        public RelayCommand TapManageMyPremisesCommand { get; set; }
        public RelayCommand TapApplicationManagement { get; set; }
        public RelayCommand<object> TapAccountsDropDownIcon { get; set; }
        public RelayCommand TapBillingSettingCommand { get; set; }
        public RelayCommand TapUsageCommand { get; set; }
        public RelayCommand TapAccountInfoControlMakePaymentBtn { get; set; }
        public RelayCommand SignoutCommand { get; set; }
        public RelayCommand ViewCurrentBillCommand { get; set; }


        /// <summary>
        /// Each command wraps an async method in an async lambda. The registration below makes the
        /// default WeakReferenceMessenger set SelectedAccount from every SelectedAccountChanged
        /// message, which goes through the same change check as the picker.
        /// </summary>
        public MyAccountViewModel(IDalsalinNavigationService navigationService, IAccountService accountService, ICustomerService customerService, IAppManager appManager, IAuthenticationService authenticationService, IDialogService dialogService) : base(navigationService, dialogService)
        {
            this.accountService = accountService;
            this.customerService = customerService;
            this.appManager = appManager;
            this.authenticationService = authenticationService;

            TapMyAccountInfoCommand = new RelayCommand(async () => await NavigateToAccountInfoAsync());
            TapContactUsCommand = new RelayCommand(async () => await NavigateToContactUsAsync());
            TapNotificationsCommand = new RelayCommand(async () => await NavigateToPreferencesAsync());
            TapAccountHistoryCommand = new RelayCommand(async () => await NavigateToAccountHistoryAsync());
            TapApplicationManagement = new RelayCommand(async () => await NavigateToManageApplicationsAsync());
            TapManageMyPremisesCommand = new RelayCommand(async () => await NavigateToManageMyPremisesAsync());
            TapAccountsDropDownIcon = new RelayCommand<object>(obj => ExecuteTapAccountsDropDownIcon(obj));
            TapBillingSettingCommand = new RelayCommand(async () => await NavigateToBillSettingsAsync());
            TapUsageCommand = new RelayCommand(async () => await NavigateToUsageAsync());
            TapAccountInfoControlMakePaymentBtn = new RelayCommand(async () => await ExecuteTapMakePaymentAsync());
            SignoutCommand = new RelayCommand(async () => await OnSignoutClicked());
            ViewCurrentBillCommand = new RelayCommand(async () => await ViewCurrentBillCommandAsync());

            // The messenger holds this recipient weakly, so the registration alone does not keep
            // the view model alive.
            WeakReferenceMessenger.Default.Register<SelectedAccountChanged>(this, (r, account) =>
            {
                SelectedAccount = account.Value;
            });
        }


        #region Methods
        /// <summary>
        /// Runs the base appearing logic first, then a load that allows cached responses.
        /// </summary>
        public async override Task OnAppearingAsync()
        {
            await base.OnAppearingAsync();
            await OnLoadInitializerAsync();
            
        }
        /// <summary>
        /// useCache is passed to both the customer-name call and the account-list call. Two kinds
        /// of error are handled: HTTP errors show the server's message when there is one, and other
        /// errors show a generic error and are logged.
        /// </summary>
        public async Task OnLoadInitializerAsync(bool useCache = true)
        {
            // Drops the call entirely while a previous load is still running.
            if (isOnLoadInitilizer)
                return;
            try
            {
                // When offline, the method alerts and returns before the flag is set; the finally
                // block still runs and clears both flags.
                if (!NetworkHelper.hasNetworkAccess())
                {
                    IsActivityInProgress = false;
                    await ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter);
                    return;
                }
                IsActivityInProgress = true;
                isOnLoadInitilizer = true;
                SitecoreContent = sitecoreContent;

                try
                {
                    // The name comes from Settings once it has been stored. If the service returns
                    // no name, null is stored, so the next load asks the service again.
                    if (string.IsNullOrEmpty(Settings.UserFullName))
                    {
                        var customerNameResponse = await customerService.GetCustomerNameAsync(App.Locator.CredentialsService.AuthToken, useCache);
                        AccountName = customerNameResponse?.FullName;
                        Settings.UserFullName = AccountName;
                    }
                    else
                    {
                        AccountName = Settings.UserFullName;
                    }

                    if (!string.IsNullOrEmpty(AccountName))
                    {
                        // The first name is the text before the first space, so "First Middle
                        // Last" gives "First".
                        AccountFirstName = AccountName.Split(' ')[0];
                    }
                }
                catch (Exception err)
                {
                    // A failure here is shown and logged, but the account list below is still
                    // loaded.
                    await ShowAlertDialog("", AppResources.Error);
                    App.Telemetry.Error(err, GetType(), nameof(OnLoadInitializerAsync));
                }

                // The account list and the service notification text are kept in AppSession for
                // use beyond this page.
                var accountsResponse = await accountService.GetAcountsAsync(App.Locator.CredentialsService.AuthToken, useCache);
                AppSession.Accounts = accountsResponse.Accounts;
                AppSession.ServiceNotification = accountsResponse.Notification?.ToString();

                if (accountsResponse?.Accounts?.Count > 0)
                {
                    if (accountsResponse.Accounts.Count > 1)
                    {
                        IsAccountsPickerIconVisible = true;
                    }
                    else
                    {
                        IsAccountsPickerIconVisible = false;
                    }
                    // The existing collection is cleared and refilled so that bindings to this
                    // same ObservableCollection instance see the new items.
                    Accounts.Clear();
                    foreach (var model in accountsResponse.Accounts)
                    {
                        Accounts.Add(model);
                    }

                    //set selected contract account and data
                    var lastViewedAccount = appManager.GetLastViewedAccountFromLocalDB();
                    bool lastViewedAccountExists = false;
                    if (lastViewedAccount != null)
                    {
                        // The stored account number is trimmed and compared against each trimmed
                        // account number.
                        if (accounts.Where(x => x.AccountNumber.Trim() == lastViewedAccount.AccountNumber?.Trim()).ToList().Count > 0)
                            lastViewedAccountExists = true;
                    }
                    // Falls back to the first account when nothing is stored or the stored number
                    // no longer matches. For example, stored "999" with accounts "123" and "456"
                    // selects "123" and saves it as the new last viewed account.
                    if (lastViewedAccount == null || lastViewedAccountExists == false)
                    {
                        lastViewedAccount = Accounts.FirstOrDefault();
                        appManager.SaveLastViewedAccountToLocalDB(lastViewedAccount);
                    }

                    // This assignment runs ContractAccountSelectionChanged only if the account
                    // differs from the current SelectedAccount.
                    SelectedAccount = lastViewedAccount;
                    appManager.IsUserNavigatingThroughSpecificContractAccount = true;
                    // Sends this view model to MyAccountVM_Message recipients once the selection
                    // is in place.
                    WeakReferenceMessenger.Default.Send(new MyAccountVM_Message(this));
                }
                else
                {
                    // With no accounts, only the activity indicator is turned off; the displayed
                    // fields keep their previous values.
                    IsActivityInProgress = false;
                }
            }
            catch (HttpRequestExceptionEx ex)
            {
                IsActivityInProgress = false;
                // Shows the server-supplied message when the exception carries one; otherwise it
                // shows a fixed generic sentence.
                await ShowAlertDialog(ex?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.", AppResources.Error, "");
            }
            catch (Exception err)
            {
                IsActivityInProgress = false;
                await ShowAlertDialog("", AppResources.Error, "");
                App.Telemetry.Error(err, GetType(), nameof(OnLoadInitializerAsync));
            }
            finally
            {
                // Runs on every path, including the offline return, so a later call is never
                // blocked by a stale flag.
                IsActivityInProgress = false;
                isOnLoadInitilizer = false;
            }
        }
        /// <summary>
        /// Clears the displayed account data but leaves SelectedAccount unchanged. Assigning that
        /// same account afterwards therefore does not refill these fields.
        /// </summary>
        public void ResetPage()
        {
            try
            {
                AccountName = string.Empty;
                AccountNumber = string.Empty;
                Address = string.Empty;
                AddressLine2 = string.Empty;
                UnitNumber = string.Empty;
                Accounts.Clear();
                // Uses the smallest double rather than zero as the reset value.
                PaymentBalance = double.MinValue;
                BalanceTitle = string.Empty;
                IsAccountsPickerIconVisible = false;
                ShouldDisplayCreditText = false;
            }
            catch (Exception ex)
            {

                App.Telemetry.Error(ex, GetType(), nameof(ResetPage));
            }
        }
        public void ContractAccountSelectionChanged(AccountInfo value)
        {
            // Set before the re-entry check, so the bill button becomes visible even when the call
            // returns early.
            IsViewCurrentBillVisible = true;
            if (IsContractAccountChangedInProgress) return;

            try
            {
                IsContractAccountChangedInProgress = true;
                if (value != null)
                {
                    // Cleared first because AddressLine2 is built by appending to its current
                    // value.
                    AddressLine2 = string.Empty;
                    IsActivityInProgress = true;
                    // Saving the account here makes the next load restore it as the last viewed
                    // account.
                    appManager.SaveLastViewedAccountToLocalDB(value);
                    appManager.IsUserNavigatingThroughSpecificContractAccount = true;
                    AccountNumber = value.AccountNumber.Trim();


                    Address = value.unFormattedAddress?.line_1?.Trim();

                    // For example, city "Springfield", state "IL" and postal code "62701" give
                    // "Springfield, IL 62701". A state without a postal code adds nothing after
                    // the city.
                    if (!string.IsNullOrEmpty(value?.unFormattedAddress?.city))
                    {
                        AddressLine2 = AddressLine2 + value.unFormattedAddress.city.Trim();
                    }
                    if (!string.IsNullOrEmpty(value?.unFormattedAddress?.state))
                    {
                        if (!string.IsNullOrEmpty(value?.unFormattedAddress?.postal_code))
                        {
                            AddressLine2 = AddressLine2 + ", " + value.unFormattedAddress.state + " " + value.unFormattedAddress.postal_code;
                        }
                    }
                    UnitNumber = value.UnitNumberDescription;

                    // GetBalance returns once its background work has started, so the finally
                    // block below turns off the activity indicator before the balance arrives.
                    GetBalance(AccountNumber.Trim());
                }
            }
            catch (HttpRequestExceptionEx ex)
            {
                IsActivityInProgress = false;
                ShowAlertDialog("", AppResources.Error);
                App.Telemetry.Error(ex, GetType(), nameof(ContractAccountSelectionChanged));
            }
            catch (Exception errr)
            {
                IsActivityInProgress = false;
                ShowAlertDialog("", AppResources.Error);
                App.Telemetry.Error(errr, GetType(), nameof(ContractAccountSelectionChanged));
            }
            finally
            {
                IsContractAccountChangedInProgress = false;
                // The indicator is turned off only when value is non-null, matching the only case
                // in which it was turned on.
                if (value != null)
                {
                    IsActivityInProgress = false;
                }
            }
        }

        /// <summary>
        /// Fills the balance fields for the selected account. The title and credit flag come at
        /// once from selectedAccount.PayAmount. The balance and payment availability come later
        /// from two service calls made off the UI thread.
        /// </summary>
        public void GetBalance(string accountNumber)
        {
            try
            {
                if (!NetworkHelper.hasNetworkAccess())
                {
                    ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter);
                }
                else
                {
                    DueDate = string.Empty;
                    // Payment stays disabled until account details arrive; if the details come
                    // back null, it stays disabled.
                    IsMakePaymentEnabled = false;

                    // Uses the selectedAccount field rather than the accountNumber argument. A
                    // PayAmount of -12.5, for example, shows the credit text.
                    BalanceTitle = App.Locator.Helper.GetBalanceTitleString(selectedAccount.PayAmount);
                    ShouldDisplayCreditText = selectedAccount.PayAmount < 0;

                    // Captured before the task starts so the main-thread callback can tell whether
                    // a newer call has superseded this one.
                    var requestVersion = ++balanceRequestVersion;
                    var task = Task.Run(async () =>
                    {
                        // The two requests run one after the other on a thread-pool thread, and
                        // both use the accountNumber argument.
                        var balanceDueResponse = await accountService.GetBalanceDue(accountNumber);
                        var accountDetailsResponse = await accountService.GetAccountDetailsAsync(accountNumber, App.Locator.CredentialsService.AuthToken);

                        MainThread.BeginInvokeOnMainThread(() =>
                        {
                            // The comparison runs on the main thread, where GetBalance increments
                            // the counter when it is called from the selection path.
                            if (requestVersion != balanceRequestVersion)
                            {
                                return;
                            }
                            // A null response leaves the previously shown balance in place.
                            if (balanceDueResponse != null)
                            {
                                PaymentBalance = balanceDueResponse.amountDue;
                            }
                            if (accountDetailsResponse != null)
                            {
                                // The bankruptcy indicator alone decides whether payment is
                                // enabled once details are present.
                                if (accountDetailsResponse.BankruptcyIndicator)
                                {
                                    IsMakePaymentEnabled = false;
                                }
                                else
                                {
                                    IsMakePaymentEnabled = true;
                                }
                            }
                        });
                    });
                    task.ConfigureAwait(false);
                    // Exceptions thrown inside the background work surface here and are logged.
                    // The catch blocks below only see exceptions thrown before the task is
                    // started.
                    task.ContinueWith((t) =>
                    {
                        if (t.IsFaulted)
                        {
                            App.Telemetry.Error(t.Exception, GetType(), nameof(GetBalance));
                        }
                    });
                }
            }
            catch (HttpRequestExceptionEx httpException)
            {
                IsActivityInProgress = false;
                ShowAlertDialog(httpException?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.", AppResources.Error);
            }
            catch (Exception err)
            {
                IsActivityInProgress = false;
                ShowAlertDialog("", AppResources.Error);
                App.Telemetry.Error(err, GetType(), nameof(GetBalance));
            }
        }

        #endregion
        #region Commands
        /// <summary>
        /// Expects the accounts Picker as the command parameter; focusing it opens its list. A null
        /// or non-Picker argument throws, and the exception is logged.
        /// </summary>
        public void ExecuteTapAccountsDropDownIcon(object obj)
        {
            try
            {
                ((Microsoft.Maui.Controls.Picker)obj).Focus();
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(ExecuteTapAccountsDropDownIcon));
            }
        }

        /// <summary>
        /// Opens the PDF view for the displayed account number with bill type None.
        /// </summary>
        public async Task ViewCurrentBillCommandAsync()
        {
            BillInfoMapper billInfo = new BillInfoMapper();
            billInfo.AccountNumber = AccountNumber;
            billInfo.BillType = BillViewType.None;

            await navigationService.NavigateToAsync("PDFView", billInfo);
        }

        public async Task OnSignoutClicked()
        {
            // The activity indicator covers the whole sign-out call.
            IsActivityInProgress = true;
            await App.Locator.Helper.PerformSignoutAsync("MyAccountPage");
            IsActivityInProgress = false;
        }

        public async Task ExecuteTapMakePaymentAsync()
        {
            // Returns while any activity is in progress, which also covers the balance load and
            // repeated taps.
            if (IsActivityInProgress) return;
            try
            {
                IsActivityInProgress = true;

                await App.Locator.MakePaymentAuthenticationViewModel.ExecuteAuthenticatePayment(selectedAccount.AccountNumber);

            }
            catch (Exception ex)
            {
                // Failures are logged without an alert, and the finally block turns the indicator
                // back off.
                App.Telemetry.Error(ex, GetType(), nameof(ExecuteTapMakePaymentAsync));
            }
            finally
            {
                IsActivityInProgress = false;
            }
        }

        #endregion
        #region Navigation Commands

        public async Task NavigateToAccountInfoAsync()
        {
            await navigationService.NavigateToAsync("AccountInformationPage");
        }
        public async Task NavigateToContactUsAsync()
        {
            await navigationService.NavigateToAsync("ContactUsLandingPage");
        }

        public async Task NavigateToPreferencesAsync()
        {
            await navigationService.NavigateToAsync("NotificationsPage");
        }

        public async Task NavigateToAccountHistoryAsync()
        {
            await navigationService.NavigateToAsync("BillingAndPaymentPage");
        }

        /// <summary>
        /// Builds the web view request from the configured authentication URL, the current auth
        /// token and the trimmed account number field. Any failure shows a generic alert, and the
        /// indicator is turned off after either path.
        /// </summary>
        public async Task NavigateToUsageAsync()
        {
            IsActivityInProgress = true;
            try
            {
                var tokenResponse = App.Locator.CredentialsService;
                WebViewAuthRequest webViewAuthRequest = new WebViewAuthRequest()
                {
                    destination = GlobalSetting.Instance.OPowerAuthenticationUrl,
                    jwtToken = tokenResponse.AuthToken,
                    ContractAccountId = accountNumber
                };

                await navigationService.NavigateToAsync("PowerUsagePage", webViewAuthRequest);
            }
            catch
            {
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.", Utilities.Constants.AlertTitle);
            }
            IsActivityInProgress = false;
        }
        public async Task NavigateToManageApplicationsAsync()
        {
            // Passes false as the navigation argument for this route.
            await navigationService.NavigateToAsync("ManageApplicationsPage", false);
        }
        public async Task NavigateToManageMyPremisesAsync()
        {
            await navigationService.NavigateToAsync("ManageMyPremisesPage");
        }

        public async Task NavigateToBillSettingsAsync()
        {
            await navigationService.NavigateToAsync("BillSettingsPage");
        }

        #endregion
    }
}
