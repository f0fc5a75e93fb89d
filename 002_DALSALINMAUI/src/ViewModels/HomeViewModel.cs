/*
 * Backs the signed-in home screen: the remembered user is re-checked, then the profile, greeting
 * and accounts load, and balances and due dates are filled in for one selected account. On
 * appearing, a remembered user whose session has expired is logged in again and checked for more
 * than five accounts, and a biometric prompt may be shown before OnLoadInitializer runs.
 * OnLoadInitializer picks the last viewed account, or the first one, and assigns SelectedAccount.
 * Through its setter, or a SelectedAccountChanged message, that assignment starts
 * ContractAccountSelectionChanged, which fills the address, outage visibility and, through
 * GetBalance, the payment fields. Shared flags order the work: isLoadingData blocks ResetContent,
 * IsContractAccountChangedInProgress keeps selection loads from overlapping, and IsUserRefreshing
 * makes pull-to-refresh skip service caches.
 */
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using System.Collections.ObjectModel;
using System.Globalization;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Interfaces.Services;
using DALSALIN.MAUI.Interfaces.Utilities;
using DALSALIN.MAUI.Interfaces.ViewModels;
using DALSALIN.MAUI.Messages;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Services.Authentication;
using DALSALIN.MAUI.Models.Sitecore;
using Microsoft.Maui.Graphics.Text;
using DALSALIN.MAUI.Services.ApiEnvironment;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.Enums;

namespace DALSALIN.MAUI.ViewModels
{
    public class HomeViewModel : ExtendedViewModelBase
    {
        
        #region Members
        /// <summary>
        /// Replaced as a whole by OnLoadInitializer after each account fetch and emptied in place
        /// by ResetContent.
        /// </summary>
        private ObservableCollection<AccountInfo> accounts = new ObservableCollection<AccountInfo>();
        private IAccountService accountService;
        private IAppManager appManager;
        private ICustomerService customerService;
        private IPushNotificationDevice pushNotificationDevice;
        private IBiometricAuthenticationService _biometricAuthentication;
        private IDeviceNotifications deviceNotificationsPlatform;
        private IOutageService outageService;
        private bool shouldDisplayCreditText;
        /// <summary>
        /// double.MinValue serves as a "no balance known" marker: GetBalance sets it when the
        /// balance call returns null, ResetContent sets it, and the credit text check excludes it.
        /// </summary>
        private double? paymentBalance = 0.0f;
        private string accountNumber;
        private string accountName;
        private string greetingLabel;
        private string address;
        private string addressLine2;
        private string unitNumber;
        private bool isAccountsPickerIconVisible;
        private double? latePaymentBalance = 0.0f;
        private AccountInfo selectedAccount;
        private bool isEnrolledToAutoPay;
        private string dueDate;
        private bool isMakePaymentEnabled = true;
        private bool isUnEnrolledToAutoPay = true;
        private bool isMyOutageVisible;
        private bool canFocusAccountPicker = true;
        /// <summary>
        /// Backing fields for the past-due display; GetBalance resets all of them before it works
        /// them out again for the current account.
        /// </summary>
        bool isPaymentAmountPositive;
        bool isLatePaymentAlert1Visible;
        string latePaymentAlert1;
        string latePaymentAlert2;
        bool isLatePaymentCardVisible;
        /// <summary>
        /// Set by RefreshOutagesAsync once any outage map event exists; while it stays false, every
        /// OnAppearingAsync tries the outage fetch again in its finally block.
        /// </summary>
        bool isDataLoaded;
        private HomePageItem sitecoreContent;
        /// <summary>
        /// True only during the account part of OnLoadInitializer; ResetContent returns without
        /// clearing anything while it is set.
        /// </summary>
        public bool isLoadingData = false;
        public IOutageNotificationsViewModel OutageNotificationsViewModel;

        #endregion

        #region Constructor
        /// <summary>
        /// The three injected services come from the constructor, and every other service is taken
        /// from App.Locator. The command lambdas are async, so a command's Execute returns as soon
        /// as the awaited method first yields, and its result is not observed by the command.
        /// </summary>
        public HomeViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService, IOutageService outageService) : base(navigationService, dialogService)
        {
            IsActivityInProgress = true;
            this.outageService = outageService;
            OutageNotificationsViewModel = App.Locator.OutageNotificationsViewModel;
            pushNotificationDevice = App.Locator.PushNotificationDevice;
            deviceNotificationsPlatform = App.Locator.DeviceNotificationsPlatform;
            _biometricAuthentication = App.Locator.BiometricAuthenticationService;
            appManager = App.Locator.AppManager;
            accountService = App.Locator.AccountService;
            customerService = App.Locator.CustomerService;
            TapMakePayment = new RelayCommand(async () => await ExecuteTapMakePaymentAsync());
            TapAutoPay = new RelayCommand(async () => await ExecuteTapAutoPayAsync());
            TapAccountsDropDownIcon = new RelayCommand<object>((obj) => { ExecuteTapAccountsDropDownIcon(obj); });
            // ViewOutageMapCommand and OutageMapCommand both go to the same outages page.
            ViewOutageMapCommand = new RelayCommand(async () => await NavigateToViewOutageAsync());
            ReportElectricOutageCommand = new RelayCommand(async () => await NavigateToReportOutageAsync());
            ViewFAQCommand = new RelayCommand(async () => await NavigateToFAQPageAsync());
            ViewContactUsCommand = new RelayCommand(async () => await NavigateToContactUsAsync());
            OpenPrivacyPolicyCommand = new RelayCommand(async () => await OpenPrivacyPolicyAsync());
            OnLatePaymentCardDeleteCommand = new RelayCommand(() => CloseLatePaymentCardView());
            OutageMapCommand = new RelayCommand(async () => await NavigateToViewOutageAsync());
  
            ViewCurrentBillCommand = new RelayCommand(async () => await ViewCurrentBillCommandAsync());
     
            // Run once here, so the version text is ready before the page first appears.
            FetchAppVersion();
            // Other view models can change the account through this message; the assignment goes
            // through the SelectedAccount setter, so it starts the same load as a picker
            // selection. WeakReferenceMessenger holds the recipient weakly, so this registration
            // does not on its own keep the view model alive.
            WeakReferenceMessenger.Default.Register<SelectedAccountChanged>(this, (r, account) =>
            {
                SelectedAccount = account.Value;
            });
            IsActivityInProgress = false;
        }
        #endregion

        #region Properties
        public RelayCommand TapMakePayment { get; set; }
        public RelayCommand TapAutoPay { get; set; }
        public RelayCommand<object> TapAccountsDropDownIcon { get; set; }
        public RelayCommand ViewOutageMapCommand { get; set; }
        public RelayCommand ReportElectricOutageCommand { get; set; }
        public RelayCommand ViewFAQCommand { get; set; }
        public RelayCommand ViewContactUsCommand { get; set; }
        public RelayCommand OpenPrivacyPolicyCommand { get; set; }
        public RelayCommand OnLatePaymentCardDeleteCommand { get; set; }
        public RelayCommand OutageMapCommand { get; set; }

        public RelayCommand ViewCurrentBillCommand { get; set; }


        public ObservableCollection<AccountInfo> Accounts { get => accounts; set => SetProperty(ref accounts, value); }
        public string AccountName { get => accountName; set => SetProperty(ref accountName, value); }
        public bool IsMyOutageVisible { get => isMyOutageVisible; set => SetProperty(ref isMyOutageVisible, value); }
        public string GreetingLabel { get => greetingLabel; set => SetProperty(ref greetingLabel, value); }
        public string DueDate { get => dueDate; set => SetProperty(ref dueDate, value); }
        public string AccountNumber { get => accountNumber; set => SetProperty(ref accountNumber, value); }
        public string Address { get => address; set => SetProperty(ref address, value); }
        public string AddressLine2 { get => addressLine2; set => SetProperty(ref addressLine2, value); }
        public string UnitNumber { get => unitNumber; set => SetProperty(ref unitNumber, value); }
        public double? PaymentBalance { get => paymentBalance; set => SetProperty(ref paymentBalance, value); }
        public bool ShouldDisplayCreditText { get => shouldDisplayCreditText; set => SetProperty(ref shouldDisplayCreditText, value); }
        public double? LatePaymentBalance { get => latePaymentBalance; set => SetProperty(ref latePaymentBalance, value); }
        public bool IsAccountsPickerIconVisible { get => isAccountsPickerIconVisible; set => SetProperty(ref isAccountsPickerIconVisible, value); }
        public AccountInfo SelectedAccount
        {
            get => selectedAccount;
            set
            {
                // SetProperty returns true only when the new value differs by default equality, so
                // assigning the current account again does not reload it.
                if (SetProperty(ref selectedAccount, value))
                {
                    // Not awaited: the setter returns at once, and the load runs on its own.
                    // useCache is read now, so an assignment made during OnRefreshed
                    // (IsUserRefreshing true) fetches account details without the cache.
                    ContractAccountSelectionChanged(value, !IsUserRefreshing).ConfigureAwait(false);
                }
            }
        }
        /// <summary>
        /// Plain auto-properties with no change notification; IsContractAccountChangedInProgress is
        /// the guard that ContractAccountSelectionChanged checks and sets.
        /// </summary>
        public bool IsMakePaymentBalanceControlContentVisible { get; set; }
        public bool IsContractAccountChangedInProgress { get; set; }
        public bool IsMakePaymentEnabled { get => isMakePaymentEnabled; set => SetProperty(ref isMakePaymentEnabled, value); }
        public bool IsEnrolledAutoPay { get => isEnrolledToAutoPay; set => SetProperty(ref isEnrolledToAutoPay, value); }
        public bool IsUnEnrolledAutoPay { get => isUnEnrolledToAutoPay; set => SetProperty(ref isUnEnrolledToAutoPay, value); }
        public bool CanFocusAccountPicker { get => canFocusAccountPicker; set => SetProperty(ref canFocusAccountPicker, value); }

        /// <summary>
        /// True only when GetBalance finds a past-due amount after a real due date has passed.
        /// </summary>
        public bool IsPaymentAmountPositive { get => isPaymentAmountPositive;
            set
            {
                if(isPaymentAmountPositive != value)
                {
                    SetProperty(ref isPaymentAmountPositive, value);
                }
            }
        }
        public bool IsLatePaymentAlert1Visible
        {
            get => isLatePaymentAlert1Visible;
            set
            {
                if (isLatePaymentAlert1Visible != value)
                {
                    SetProperty(ref isLatePaymentAlert1Visible, value);
                }
            }
        }
        public string LatePaymentAlert1 { get => latePaymentAlert1; set => SetProperty(ref latePaymentAlert1, value); }
        public string LatePaymentAlert2 { get => latePaymentAlert2; set => SetProperty(ref latePaymentAlert2, value); }
        public bool IsLatePaymentCardVisible
        {
            get => isLatePaymentCardVisible;
            set
            {
                if (isLatePaymentCardVisible != value)
                {
                    SetProperty(ref isLatePaymentCardVisible, value);
                }
            }
        }
        public HomePageItem SitecoreContent { get => sitecoreContent; set => SetProperty(ref sitecoreContent, value); }
        public string AppVersion { get => appVersion; set => SetProperty(ref appVersion, value); }

        #endregion

        #region Public Methods
        /// <summary>
        /// Nothing here runs when the base marks the page as redirected. The remember-me checks run
        /// before any data loads, so a user whose login refresh, account-count check or biometric
        /// check fails leaves for the landing page without the home data being fetched.
        /// </summary>
        public override async Task OnAppearingAsync()
        {
            try
            {
                await base.OnAppearingAsync();
                if (!isRedirected)
                {
                    SitecoreContent = App.SitecoreContent?.HomePageItem;
                    if (Settings.IsOptedForRememberMe)
                    {
                        try
                        {
                            if (App.Locator.AuthenticationService.isSessionExpired)
                            {
                                // A failed silent login sends the user back to the landing page;
                                // the finally block below still runs after this return.
                                if (!await App.Locator.AppManager.RefreshLoginAsync())
                                {
                                    await navigationService.NavigateToAsync("LandingPage");
                                    return;
                                }
                                // Unknown, returned when the check throws, is not MoreThanFive, so
                                // the user continues into the app in that case.
                                MoreFiveAccountsStatus moreFiveAccountsStatus = await CheckForMoreThanFiveContractAccounts();
                                if (moreFiveAccountsStatus == MoreFiveAccountsStatus.MoreThanFive)
                                {
                                    // The dialog callback logs out and navigates; the stored
                                    // credentials are deleted here, so remember-me cannot sign in
                                    // again on the next launch.
                                    await ShowAlertDialog(Constants.MoreThanFiveContractAccountsMessage, Constants.VisitDALSALINWebSiteButtonText, Constants.CancelButtonText, Constants.AlertTitle, async x => await MoreThanFiveContractAccountsCallbackAsync(x));
                                    App.Locator.CredentialsService.DeleteCredentials();
                                    return;
                                }
                                // When the OS has notifications turned off but a push token is
                                // still stored, the device is unenrolled; the local flag and token
                                // are cleared only when the unenroll call reports success.
                                if (!deviceNotificationsPlatform.AreNotificationsEnabled() && !String.IsNullOrWhiteSpace(GlobalSetting.Instance.DeviceTokenForPush))
                                {
                                    if (await pushNotificationDevice.Unenroll(GlobalSetting.Instance.DeviceTokenForPush))
                                    {
                                        Settings.IsDeviceRegisteredForPush = false;
                                        GlobalSetting.Instance.DeviceTokenForPush = null;
                                    }
                                }
                            }
                            // The prompt is skipped once BiometricAuthComplete has been set, so it
                            // appears again only after something else clears that setting.
                            if (Settings.IsBiometricAuthEnabled && !Settings.BiometricAuthComplete)
                            {
                                var authResult = await _biometricAuthentication?.AuthenticateAsync(CancellationToken.None);
                                // Only an explicit false result sends the user away; a null result
                                // falls through and marks biometric authentication complete.
                                if (authResult?.Authenticated == false)
                                {
                                    var navigation = new NavigationInfo() { SelectedBarIcon = NavigationBarIconType.Home };
                                    await navigationService.NavigateToAsync("LandingPage");
                                    return;
                                }
                                Settings.BiometricAuthComplete = true;
                            }
                            // Reached only when the remembered user passed every check above.
                            App.Locator.AppManager.SetupAfterAuthentication();
                        }
                        catch (Exception ex)
                        {
                            // Any exception in the remember-me checks is handled as a failed
                            // sign-in: the user goes to the landing page and the error is logged.
                            await navigationService.NavigateToAsync("LandingPage");
                            App.Telemetry.Error(ex, GetType(), nameof(OnAppearingAsync));
                            return;
                        }
                    }
                    // Runs on the thread pool and is not awaited. It gets selectedAccount as it is
                    // at this moment, which may still be null on the first appearance, because
                    // accounts load below.
                    _ = Task.Run(async () =>
                    {
                        await OutageNotificationsViewModel.CurrentPageOnAppearingAsync(this, selectedAccount);
                    });
                    // Cached data is allowed here; only OnRefreshed passes useCache false.
                    await OnLoadInitializer(useCache: true);
                    // The authenticated outage map events are fetched only while no user device
                    // locations are stored in the session.
                    if (AppSession.UserDeviceLocations.Count == 0)
                    {
                        await Task.Run(async () => await SetAuthenticatedUserOutageEvents());
                    }
                }
            }
            finally
            {
                // This finally runs even after the early returns above, so the API reachability
                // check and the outage fetch happen on the way to the landing page as well.
                IsActivityInProgress = false;
                if (NetworkHelper.hasNetworkAccess())
                {
                    // A non-null response carries a message that is shown to the user; null means
                    // nothing is shown.
                    var response = await CheckIfAPIReachable(App.Locator.GeneralInfoService);
                    if (response != null)
                        await ShowAlertDialog(response.Message, Resx.AppResources.Alert, Resx.AppResources.OKParameter);
                }
                
                if (!isDataLoaded)
                {
                    await RefreshOutagesAsync();
                }
            }
        }

        public override Task OnDisappearingAsync()
        {
            OutageNotificationsViewModel.CurrentPageOnDisappearing();
            return base.OnDisappearingAsync();
        }
        /// <summary>
        /// Loads outage events into AppSession and marks data as loaded once any exist. The
        /// filtered fetch runs whenever at least one event exists.
        /// Errors are logged and not rethrown.
        /// </summary>
        public async Task RefreshOutagesAsync()
        {
            // A new helper is built on each call, using this view model's outage service.
            var helper = new RefreshOutagesHelper(outageService, App.Locator.AppManager);
            try
            {
                await helper.GetOutagesAsync();
                if (AppSession.OutageEvents.OutageMapEvents.Count > 0)
                {
                    isDataLoaded = true;
                    await helper.GetOutagesFilterEventAsync(false);
                }
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex.StackTrace, ex, GetType(), nameof(RefreshOutagesAsync));
            }
        }

        /// <summary>
        /// Uses the shared helper from App.Locator, not a new instance like RefreshOutagesAsync;
        /// OnAppearingAsync calls this only when no device locations are stored.
        /// </summary>
        public async Task SetAuthenticatedUserOutageEvents()
        {
            var helper = App.Locator.IRefreshOutagesHelper;
            var outagesViewModel = App.Locator.OutagesViewModel;
            await helper.SetAuthenticatedUserOutageMapEventsAsync();
        }
        /// <summary>
        /// A tap made while any activity is in progress is ignored. With no selected account,
        /// reading its AccountNumber throws, and the catch below logs the exception.
        /// </summary>
        public async Task ExecuteTapAutoPayAsync()
        {
            if (IsActivityInProgress) return;
            try
            {
                IsActivityInProgress = true;
                // Passes the current enrollment flag together with the selected account number;
                // the payment view model decides what to show from them.
                await App.Locator.MakePaymentAuthenticationViewModel.ExecuteAutoPayments(isEnrolledToAutoPay,selectedAccount.AccountNumber);
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(ExecuteTapAutoPayAsync));
            }
            finally
            {
                IsActivityInProgress = false;
            }
        }
        /// <summary>
        /// Follows the same busy guard and logging as ExecuteTapAutoPayAsync, for the one-time
        /// payment flow.
        /// </summary>
        public async Task ExecuteTapMakePaymentAsync()
        {
            if (IsActivityInProgress) return;
            try
            {
                IsActivityInProgress = true;
                await App.Locator.MakePaymentAuthenticationViewModel.ExecuteAuthenticatePayment(selectedAccount.AccountNumber);
            }
            catch (Exception e)
            {
                App.Telemetry.Error(e, GetType(), nameof(ExecuteTapMakePaymentAsync));
            }
            finally
            {
                IsActivityInProgress = false;
            }
        }
        /// <summary>
        /// Loads the profile, the name and greeting, and the accounts in that order. Failures in
        /// the profile and name steps show an error but let the account load go on; failures in the
        /// account step end the method through the outer catches. useCache false forces fresh
        /// service calls.
        /// </summary>
        public async Task OnLoadInitializer(bool useCache = true)
        {
            try
            {
                if (!NetworkHelper.hasNetworkAccess())
                {
                    await ShowAlertDialog(Resx.AppResources.InternetConnectivity, Resx.AppResources.Alert, Resx.AppResources.OKParameter);
                    return;
                }

                // Stays false if the profile call fails, so the greeting then falls back to the
                // first-name form.
                var isBusinessCustomer = false;
                try
                {
                    var profile = await customerService.GetProfileInfoAsync(App.Locator.CredentialsService.AuthToken, useCache);
                    App.UserEmail = profile.EmailAddress;
                    App.LoggedInPhoneNumberInfo = profile?.PhoneNumbers;
                    isBusinessCustomer = profile.IsBusinessCustomer;
                }
                catch (Exception ex)
                {
                    await ShowAlertDialog(String.Empty, Resx.AppResources.Error);
                    App.Telemetry.Error(ex, GetType(), nameof(OnLoadInitializer));
                }
                try
                {
                    // The name is cached in Settings and fetched only while that setting is empty,
                    // so a refresh with useCache false does not update an already stored name.
                    if (String.IsNullOrEmpty(Settings.UserFullName))
                    {
                        var customerName = await customerService.GetCustomerNameAsync(App.Locator.CredentialsService.AuthToken, useCache);
                        AccountName = customerName?.FullName;
                        Settings.UserFullName = AccountName;
                    }
                    else
                    {
                        AccountName = Settings.UserFullName;
                    }
                    // Business customers are greeted by the full name, and others only by the
                    // first space-separated word: for a name "A B C" the greeting ends in "A". An
                    // empty name on a business account still yields the label followed by a space.
                    if (isBusinessCustomer)
                    {
                        GreetingLabel = SitecoreContent.LoggedInMyAccountLbl1 + " " + AccountName;
                    }
                    else
                    {
                        if (!String.IsNullOrEmpty(AccountName))
                        {
                            GreetingLabel = SitecoreContent.LoggedInMyAccountLbl1 + " " + AccountName.Split(' ')[0];
                        }
                    }
                }
                catch (Exception ex)
                {
                    await ShowAlertDialog(String.Empty, Resx.AppResources.Error);
                    App.Telemetry.Error(ex, GetType(), nameof(OnLoadInitializer));
                }
                // Outside the inner try blocks, so a failed account fetch goes to the outer
                // catches and skips the whole account setup.
                var accountsResponse = await accountService.GetAcountsAsync(App.Locator.CredentialsService.AuthToken, useCache);
                AppSession.Accounts = accountsResponse.Accounts;
                AppSession.ServiceNotification = accountsResponse.Notification?.ToString();


                // isLoadingData is set only when accounts exist, and it is cleared when the load
                // ends; while it is true, ResetContent does nothing.
                if (accountsResponse?.Accounts?.Count > 0)
                {
                    isLoadingData = true;
                    // The picker icon is shown only when there is more than one account to choose
                    // from.
                    if (accountsResponse.Accounts.Count > 1)
                        IsAccountsPickerIconVisible = true;
                    else
                        IsAccountsPickerIconVisible = false;

                    // Filling a new collection and assigning it raises one property change for the
                    // whole list, not one per added account.
                    ObservableCollection<AccountInfo> collection = new ObservableCollection<AccountInfo>();
                    foreach (AccountInfo account in accountsResponse.Accounts)
                    {
                        collection.Add(account);
                    }
                    Accounts = collection;

                    var lastViewedAccount = appManager.GetLastViewedAccountFromLocalDB();
                    var isLastviewedaccountAvialble = false;

                    // Stored and service account numbers are compared trimmed. The last
                    // viewed account is used only if it is still in the list; otherwise the first
                    // account is used and saved.
                    if (lastViewedAccount != null && accounts.Where(x => x.AccountNumber.Trim() == lastViewedAccount.AccountNumber?.Trim()).ToList().Count > 0)
                        isLastviewedaccountAvialble = true;

                    if (lastViewedAccount == null || !isLastviewedaccountAvialble)
                    {
                        // With an empty stored value, or a stored account that no longer appears
                        // in the list, the first account from the service becomes the selection
                        // and is stored as last viewed.
                        lastViewedAccount = Accounts.FirstOrDefault();
                        appManager.SaveLastViewedAccountToLocalDB(lastViewedAccount);
                        App.Locator.AppManager.SaveLastViewedAccountToLocalDB(lastViewedAccount);
                    }

                    // The setter starts the balance load without awaiting it, so that load can
                    // still be running after the finally block below clears isLoadingData.
                    SelectedAccount = lastViewedAccount;
                    await RefreshOutagesAsync();
                    // Tells any registered recipient that the home data has loaded, passing this
                    // instance.
                    WeakReferenceMessenger.Default.Send(new HomeVM_Message(this));
                }
                else
                {
                    isLoadingData = false;
                }
            }
            catch (HttpRequestExceptionEx ex)
            {
                isLoadingData = false;
                IsActivityInProgress = false;
                await ShowAlertDialog(ex?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.", Resx.AppResources.Error);
            }
            catch (Exception ex)
            {
                isLoadingData = false;
                IsActivityInProgress = false;
                await ShowAlertDialog(String.Empty, Resx.AppResources.Error);
                App.Telemetry.Error(ex, GetType(), nameof(OnLoadInitializer));
            }
            finally
            {
                // Clears both flags on every path, so isLoadingData is true only while this method
                // is running.
                IsActivityInProgress = false;
                isLoadingData = false;

            }
        }

        public async Task NavigateToViewOutageAsync()
        {
            await navigationService.NavigateToAsync("OutagesPage");
        }

        /// <summary>
        /// Uses the trimmed AccountNumber set during account selection, with BillViewType.None as
        /// the bill type.
        /// </summary>
        public async Task ViewCurrentBillCommandAsync()
        {
          
            var billInfo = new BillInfoMapper()
            {
                AccountNumber = AccountNumber,
                BillType = BillViewType.None
            };

            await navigationService.NavigateToAsync("PDFView", billInfo);
        }

        /// <summary>
        /// When OMS outage content loads, the OMS page opens; when the content service returns
        /// null, the older report page opens. The busy flag is cleared only after the navigation
        /// returns.
        /// </summary>
        public async Task NavigateToReportOutageAsync()
        {
            IsActivityInProgress = true;
            var contentRetreved = await App.Locator.SitecoreContentService.LoadAndStoreOmsOutageContentAsync();
            if (contentRetreved != null)
            {
                await navigationService.NavigateToAsync("OmsOutage");
            }
            else
            {
                await navigationService.NavigateToAsync("ReportOutagePage");
            }
            IsActivityInProgress = false;
        }

        public async Task NavigateToFAQPageAsync()
        {
            IsActivityInProgress = true;
            await navigationService.NavigateToAsync("FAQPage", true);
            IsActivityInProgress = false;
        }

        public async Task NavigateToContactUsAsync()
        {
            await navigationService.NavigateToAsync("ContactUsLandingPage");
        }

        public async Task OpenPrivacyPolicyAsync()
        {
            // The title comes from the Sitecore home content and is null when that content is
            // missing.
            await RedirectToPrivacyPage(sitecoreContent?.PrivacyPolicyPageTitle);
        }

        /// <summary>
        /// Both service calls start before either is awaited, so they run at the same time. Every
        /// display field is reset before it is worked out again, so values from the previously
        /// selected account do not stay on screen.
        /// </summary>
        public async Task GetBalance(string accountNumber, bool useCache)
        {
            try
            {
                if (!NetworkHelper.hasNetworkAccess())
                {
                    await ShowAlertDialog(Resx.AppResources.InternetConnectivity, Resx.AppResources.Alert, Resx.AppResources.OKParameter);
                    return;
                }
                var balanceDueTask =  accountService.GetBalanceDue(accountNumber);
                var accountDetailsTask =  accountService.GetAccountDetailsAsync(accountNumber, App.Locator.CredentialsService.AuthToken, useCache);

                var balance = await balanceDueTask;
                if (balance != null)
                {
                    PaymentBalance = balance.amountDue;
                    LatePaymentBalance = balance.pastDue;
                }
                else
                {
                    // When there is no balance response, both amounts get the double.MinValue
                    // marker, so neither the amount-due branch nor the credit branch nor the late
                    // branch applies.
                    PaymentBalance = double.MinValue;
                    LatePaymentBalance = double.MinValue;
                }

                var account = await accountDetailsTask;
                if (account is not null)
                {
                    var date = account.DueDate;
                    // MinValue and MaxValue are read as "no due date", and the last statement's
                    // due date is used in their place.
                    if (date == DateTime.MaxValue || date == DateTime.MinValue)
                        date = account.LastStatementDueDate;
                    // comparevalue is positive only when the current time is later than the chosen
                    // due date.
                    int comparevalue = DateTime.Compare(DateTime.Now, date);
                    IsLatePaymentCardVisible = false;
                    IsPaymentAmountPositive = false;
                    ShouldDisplayCreditText = false;
                    DueDate = string.Empty;
                    LatePaymentAlert1 = string.Empty;
                    IsLatePaymentAlert1Visible = false;

                    // An amount due shows the due text with the date in US format; for example, a
                    // due date of March 5 formats as "3/05/" followed by the four-digit year.
                    if (PaymentBalance > 0.00)
                    {
                        IsLatePaymentAlert1Visible = true;
                        DueDate = date.ToString("M/dd/yyyy", new CultureInfo("en-US"));
                        LatePaymentAlert1 = Resx.AppResources.DueText + " " + DueDate;
                    }
                    else if (paymentBalance < 0 && paymentBalance != double.MinValue)
                    {
                        ShouldDisplayCreditText = true;
                    }

                    // A past-due amount counts as late only after the due date has passed and the
                    // date is a real date. DueDate is set only in the amount-due branch above, so
                    // without an amount due this text carries no date.
                    if (LatePaymentBalance > 0.00 && comparevalue > 0 && date != DateTime.MaxValue && date != DateTime.MinValue)
                    {
                        IsPaymentAmountPositive = true;
                        IsLatePaymentAlert1Visible = true;
                        LatePaymentAlert1 = Resx.AppResources.AsOfText + DueDate;
                        // Once the user has closed the card, the session flag keeps it hidden on
                        // later balance loads, while the alert text still updates.
                        if (!AppSession.IsUserDeletedLatePaymentAlert)
                        {
                            IsLatePaymentCardVisible = true;
                            LatePaymentAlert2 = Resx.AppResources.LatePaymentAlertBoxContent;
                        }
                    }

                    // Accounts with the bankruptcy indicator set cannot start a payment from this
                    // screen.
                    if (account.BankruptcyIndicator)
                    {
                        IsMakePaymentEnabled = false;
                    }
                    else
                    {
                        IsMakePaymentEnabled = true;
                    }

                    // The two auto-pay flags are always set as opposites, so the view can bind
                    // each button's visibility directly.
                    if (account.IsAutoPayEnabled)
                    {
                        IsEnrolledAutoPay = true;
                        IsUnEnrolledAutoPay = false;
                    }
                    else
                    {
                        IsEnrolledAutoPay = false;
                        IsUnEnrolledAutoPay = true;
                    }
                }
            }
            catch (HttpRequestExceptionEx ex)
            {
                // Only the alert text and its visibility are cleared here; other balance fields
                // keep whatever values they held when the exception was thrown.
                App.Telemetry.Error(ex, GetType(), nameof(GetBalance));
                IsActivityInProgress = false;
                LatePaymentAlert1 = string.Empty;
                IsLatePaymentAlert1Visible = false;

                await ShowAlertDialog(ex?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.", Resx.AppResources.Error);
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(GetBalance));
                IsActivityInProgress = false;
                LatePaymentAlert1 = string.Empty;
                IsLatePaymentAlert1Visible = false;
                await ShowAlertDialog(String.Empty, Resx.AppResources.Error);
            }
        }
        /// <summary>
        /// The command parameter must be the Picker control itself; focusing it opens the account
        /// list, and any other parameter type throws and is logged.
        /// </summary>
        public void ExecuteTapAccountsDropDownIcon(object obj)
        {
            try
            {
                ((Microsoft.Maui.Controls.Picker)obj).Focus();
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, this.GetType(), nameof(ExecuteTapAccountsDropDownIcon));
            }
        }

        /// <summary>
        /// Reentrant calls return at once while a change is running; a selection made mid-load is
        /// loaded when that change ends. The account is saved as last viewed before loading. The
        /// busy flag is cleared only when an account was given, so selecting null does not touch it.
        /// </summary>
        public async Task ContractAccountSelectionChanged(AccountInfo value, bool useCache = true)
        {
            if (IsContractAccountChangedInProgress) return;
            try
            {
                IsContractAccountChangedInProgress = true;
                if (value != null)
                {
                    // Cleared first, because the city is appended to it below instead of being
                    // assigned.
                    AddressLine2 = string.Empty;
                    IsActivityInProgress = true;

                    appManager.SaveLastViewedAccountToLocalDB(value);
                    appManager.IsUserNavigatingThroughSpecificContractAccount = true;

                    AccountNumber = value.AccountNumber?.Trim();
                    Address = value.unFormattedAddress?.line_1?.Trim();
                    if (!string.IsNullOrEmpty(value?.unFormattedAddress?.city))
                    {
                        AddressLine2 += value.unFormattedAddress.city.Trim();
                    }
                    // State and postal code are added only together: city "X", state "Y" and
                    // postal code "Z" give "X, Y Z". With state but no postal code, only the city
                    // shows; with no city, the text starts with ", Y Z".
                    if (!string.IsNullOrEmpty(value?.unFormattedAddress?.state))
                    {
                        if (!string.IsNullOrEmpty(value?.unFormattedAddress?.postal_code))
                        {
                            AddressLine2 = $"{AddressLine2}, {value.unFormattedAddress.state} {value.unFormattedAddress.postal_code}";
                        }
                    }
                    UnitNumber = value.UnitNumberDescription;
                    IsLatePaymentCardVisible = false;
                    IsPaymentAmountPositive = false;
                  
                    // Passes the selectedAccount field, not value, so a selection made in the
                    // meantime is the one that is used.
                    await OutageNotificationsViewModel.CurrentPageOnAppearingAsync(this, selectedAccount);
                    // Outage visibility is set before the balance load, so it shows even when
                    // GetBalance fails.
                    IsMyOutageVisibleForSelectedAccount();
                    await GetBalance(AccountNumber, useCache);
                }
            }
            catch (HttpRequestExceptionEx ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(ContractAccountSelectionChanged));
                IsActivityInProgress = false;
                await ShowAlertDialog(String.Empty, Resx.AppResources.Error);
                return;
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(ContractAccountSelectionChanged));
                IsActivityInProgress = false;
                await ShowAlertDialog(String.Empty, Resx.AppResources.Error);
                return;
            }
            finally
            {
                IsContractAccountChangedInProgress = false;
                if (value != null)
                    IsActivityInProgress = false;
                // The check is by reference and the new call is not awaited; when both value and
                // the field are null, nothing runs again.
                if (!ReferenceEquals(selectedAccount, value))
                    ContractAccountSelectionChanged(selectedAccount, !IsUserRefreshing).ConfigureAwait(false);
            }
        }

        public bool IsMyOutageVisibleForSelectedAccount()
        {
            // HasMyOutageForSelectedAccount is defined outside this class; its result is stored so
            // the view can bind to it, and it is also returned.
            IsMyOutageVisible = HasMyOutageForSelectedAccount();

            return IsMyOutageVisible;
        }

        /// <summary>
        /// Clears the screen for a new user. Setting SelectedAccount to null goes through the
        /// setter and reaches ContractAccountSelectionChanged with null, which loads nothing.
        /// </summary>
        public async Task ResetContent()
        {
            try
            {
                if (isLoadingData)
                    return;

                Accounts.Clear();
                AccountNumber = string.Empty;
                AccountName = string.Empty;
                GreetingLabel = string.Empty;
                LatePaymentBalance = 0.0f;
                // The balance gets the "no balance" marker, not zero, so no credit or amount-due
                // text can show before new data arrives.
                PaymentBalance = double.MinValue;
                Address = string.Empty;
                AddressLine2 = string.Empty;
                UnitNumber = string.Empty;
                DueDate = string.Empty;
                IsAccountsPickerIconVisible = false;
                IsLatePaymentCardVisible = false;
                IsPaymentAmountPositive = false;
                LatePaymentAlert1 = string.Empty;
                IsLatePaymentAlert1Visible = false;
                ShouldDisplayCreditText = false;
                SelectedAccount = null;
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(ResetContent));
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.");
            }
        }
        /// <summary>
        /// IsUserRefreshing makes the account and selection loads skip caches. It is reset after
        /// the try block, so it is cleared even when a step throws and the catch handles it.
        /// </summary>
        public override async Task OnRefreshed()
        {
            IsUserRefreshing = true;
            try
            {
                // Accounts load first, then outage restoration times are checked, then the outage
                // notification manager is set up again.
                await OnLoadInitializer(useCache: false);
                await OutageNotificationsViewModel.CheckingForUpdatedETRAsync();
                await App.Locator.OutagesNotificationManager.Initialize();
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(OnRefreshed));
                await ShowAlertDialog("We had a problem fetching the data. Please try again.");
            }
            IsUserRefreshing = false;
        }
        public async Task NavigateToSigninAsync()
        {
            await navigationService.NavigateToAsync("SignInPage");
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Hides the card and records the dismissal in AppSession, so GetBalance keeps the card
        /// hidden while that flag stays set.
        /// </summary>
        void CloseLatePaymentCardView()
        {
            IsLatePaymentCardVisible = false;
            AppSession.IsUserDeletedLatePaymentAlert = true;
        }

        /// <summary>
        /// Backing field for AppVersion.
        /// </summary>
        string appVersion;
        /// <summary>
        /// Builds the text from the resource label, the parsed app version and the environment type
        /// in parentheses; on an exception the text is left empty and the error is logged.
        /// </summary>
        public void FetchAppVersion()
        {
            try
            {
                Version veriosnNumber = new Version("1.0.0");
                
                Version.TryParse(AppInfo.VersionString, out veriosnNumber);
                var settings = EnvironmentService.Instance.Settings;
              
                AppVersion = $"{Resx.AppResources.AppVersionText} {veriosnNumber?.ToString()} ({settings.Type})";
            }
            catch (Exception ex)
            {
                AppVersion = string.Empty;
                App.Telemetry.Error(ex, GetType(), "FetchAppVersion");
            }
        }
        /// <summary>
        /// Always fetches accounts without the cache and stores them and the service notification
        /// in AppSession. A null response counts as an empty list, and any exception gives Unknown.
        /// </summary>
        public async Task<MoreFiveAccountsStatus> CheckForMoreThanFiveContractAccounts()
        {
            try
            {
                var accountsResponse = await accountService.GetAcountsAsync(App.Locator.CredentialsService.AuthToken, useCache: false);
                AppSession.Accounts = accountsResponse != null ? accountsResponse.Accounts : new List<AccountInfo>();
                AppSession.ServiceNotification = accountsResponse?.Notification?.ToString();

                // Either the service's exact five-account notice or a count above five counts as
                // too many; the string comparison is ordinal and case-sensitive.
                if (String.Equals(
                    AppSession.ServiceNotification,
                    "Please note: this app is optimized for five accounts or fewer. Only your oldest five accounts will be displayed.")
                    || AppSession.Accounts.Count > 5)
                {
                    return MoreFiveAccountsStatus.MoreThanFive;
                }
                else
                {
                    return MoreFiveAccountsStatus.LessThanOrEqualToFive;
                }
            }
            catch (Exception)
            {
                return MoreFiveAccountsStatus.Unknown;
            }
        }

        /// <summary>
        /// The user is logged out on both paths; choosing to visit opens the website before going
        /// to the landing page. The navigation service is cast to the concrete NavigationService to
        /// reach NavigateToLandingPage.
        /// </summary>
        public async Task MoreThanFiveContractAccountsCallbackAsync(bool isChooseToVisit)
        {
            App.Locator.AuthenticationService.LogOut();
            if (isChooseToVisit)
            {
                await App.Locator.Helper.OpenUrlAsync(GlobalSetting.Instance.DALSALINWebSiteUrl);
                await ((NavigationService)navigationService).NavigateToLandingPage();
            }
            else
            {
                await ((NavigationService)navigationService).NavigateToLandingPage();
            }
        }
        #endregion
    }
}
