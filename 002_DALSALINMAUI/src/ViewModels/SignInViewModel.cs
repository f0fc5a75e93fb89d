/*
 * Drives the sign-in screen: it checks the user name and password fields, signs in through the
 * authentication service, loads the user's accounts and blocks access when the account check
 * fails, can add a device biometric prompt, and then routes to the requested page and syncs push
 * notification enrollment. A second path, BiometricHomePageNavigationAsync, skips the password
 * call and only runs the biometric prompt before routing. Both paths share persisted Settings
 * flags (biometric enabled, prompt completed, remember-me, previous user name), and the
 * accountsResponse field links the account check to the sign-in method that reads it.
 * InitializeAsync must run SetupBiometricAuthenticationAsync before the biometric properties and
 * IsBiometricAuthActive hold meaningful values.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.Input;
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Exceptions;
using DALSALIN.MAUI.FeatureToggle;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Interfaces.Utilities;
using DALSALIN.MAUI.Interfaces.ViewModels;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Services.Authentication;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.Validations;
using DALSALIN.MAUI.Validations.Common;

namespace DALSALIN.MAUI.ViewModels
{
    /// <summary>
    /// Most services are resolved from App.Locator in the constructor rather than passed in; only
    /// navigation and dialog services come through the constructor and go on to the base class.
    /// </summary>
    public class SignInViewModel : ExtendedViewModelBase, ISignInViewModel
    {
        private IAccountService accountService;
        private IAuthenticationService authenticateService;
        private IPushNotificationDevice pushNotificationDevice;
        private IDeviceNotifications deviceNotificationsPlatform;
        /// <summary>
        /// Created inline so the constructor can attach the required-value rules to this instance;
        /// assigning a new object through UserName replaces the instance that carries those rules.
        /// </summary>
        private ValidatableObject<string> userName = new();
        private ValidatableObject<string> password = new();
        private ICustomerService customerService;
        private IAppManager appManager;
        private IHelper helper;
        /// <summary>
        /// Written only by CheckForMoreThanFiveContractAccounts and read by UserSignInAsync right
        /// after that call; if the fetch throws, this keeps whatever value an earlier attempt left.
        /// </summary>
        private AccountsResponse accountsResponse;
        private ICredentialsService credentialsService;
        private IBiometricAuthenticationService _biometricAuthentication;
        /// <summary>
        /// Set by whoever opens this page; when null or its page name is empty, sign-in ends on
        /// HomePage.
        /// </summary>
        private NavigationInfo destinationPage;
        /// <summary>
        /// Mirrors Settings.IsBiometricAuthEnabled after setup, or false when the device has no
        /// usable biometrics; password sign-in copies it back into Settings.
        /// </summary>
        private bool _isBiometricAuthActive;
        private bool _isBiometricImageVisible;
        private bool _isBiometricAuthAvailable;
        /// <summary>
        /// When biometrics are available this is the inverse of IsBiometricAuthActive: true means
        /// the option to turn biometrics on is offered.
        /// </summary>
        private bool _isBiometricAuthEnable;
        private string _biometricAuthTypeText;

        #region Public
        #region Command
        /// <summary>
        /// Each command below wraps one method of this class; the async lambdas become
        /// fire-and-forget actions, so the wrapped methods have to catch their own exceptions.
        /// </summary>
        public RelayCommand SignIn { get; set; }
        public RelayCommand ForgotUsername { get; set; }
        public RelayCommand ForgotPassword { get; set; }
        public RelayCommand CreateAccount { get; set; }
        public RelayCommand ValidateUserNameCommand { get; set; }
        public RelayCommand ValidatePasswordCommand { get; set; }
        public RelayCommand UseBiometricLogin { get; set; }
        #endregion

        #region Getters/Setters
        /// <summary>
        /// Gets or sets the user name.
        /// </summary>
        public ValidatableObject<string> UserName
        {
            get => userName;
            set => SetProperty(ref userName, value);
        }

        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        public ValidatableObject<string> Password
        {
            get => password;
            set => SetProperty(ref password, value);
        }

        private bool isRememberMeEnabled;
        public bool IsRememberMeEnabled
        {
            get
            {
                return isRememberMeEnabled;
            }
            set
            {
                SetProperty(ref isRememberMeEnabled, value);
            }
        }

        /// <summary>
        /// Gets or sets the details about the page that will appear after the sign in
        /// is complete.
        /// </summary>
        public NavigationInfo DestinationNavInfo
        {
            get => destinationPage;
            set => SetProperty(ref destinationPage, value);
        }

        /// <summary>
        /// Only ever set to true here, in the branch where the account check allowed the user
        /// through; nothing in this class resets it.
        /// </summary>
        public bool IsSignInSuccess { get; set; }

        public bool IsBiometricAuthActive 
        {
            get => _isBiometricAuthActive;
            set => SetProperty(ref _isBiometricAuthActive, value);
        }
        public bool IsBiometricImageVisible 
        {
            get => _isBiometricImageVisible;
            set => SetProperty(ref _isBiometricImageVisible, value);
        }
        public bool IsBiometricAuthAvailable 
        { 
            get => _isBiometricAuthAvailable; 
            set => SetProperty(ref _isBiometricAuthAvailable, value);
        }
        public bool IsBiometricAuthEnable 
        { 
            get => _isBiometricAuthEnable; 
            set => SetProperty(ref _isBiometricAuthEnable, value);
        }
        public string BiometricAuthTypeText 
        { 
            get => _biometricAuthTypeText; 
            set => SetProperty(ref _biometricAuthTypeText, value);
        }

        bool isFaceIDEnabled;
        public bool IsFaceIDEnable
        {
            get { return isFaceIDEnabled; }
            set
            {
                SetProperty(ref isFaceIDEnabled, value);
            }
        }

        bool isBiometricOptionAvaible;
        public bool IsBiometricOptionAvaible
        {
            get
            {
                return isBiometricOptionAvaible;
            }
            set
            {
                SetProperty(ref isBiometricOptionAvaible, value);
            }
        }
        private string biometricEnableLabelText;
        public string BiometricEnableLabelText
        {
            get { return biometricEnableLabelText; }
            set
            {
                SetProperty(ref biometricEnableLabelText, value);
            }
        }

        bool isTouchIDActivate;
        public bool IsTouchIDActivate
        {
            get
            {
                return isTouchIDActivate;

            }
            set
            {
                SetProperty(ref isTouchIDActivate, value);
            }
        }
        private string biometricImageSource;
        public string BiometricImageSource
        {
            get { return biometricImageSource; }
            set
            {
                SetProperty(ref biometricImageSource, value);
            }
        }
        #endregion
        #endregion

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="navigationService"></param>
        /// <param name="dialogService"></param>
        public SignInViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService) : base(navigationService, dialogService)
        {
            this.navigationService = navigationService;
            this.accountService = App.Locator.AccountService;
            this.customerService = App.Locator.CustomerService;
            this.authenticateService = App.Locator.AuthenticationService;
            this.credentialsService = App.Locator.CredentialsService;
            this.appManager = App.Locator.AppManager;
            this.pushNotificationDevice = App.Locator.PushNotificationDevice;
            this.helper = App.Locator.Helper;

            #region ICommand Implementation
            // register the command
            this.SignIn = new RelayCommand(async () => await UserSignInAsync());
            this.CreateAccount = new RelayCommand(async () => await NavigateToCreateAccountAsync());
            this.ValidateUserNameCommand = new RelayCommand(() => ValidateUserName());
            this.ValidatePasswordCommand = new RelayCommand(() => ValidatePassword());
            this.ForgotUsername = new RelayCommand(async () => await NavigateForgotUsernameAsync());
            this.ForgotPassword = new RelayCommand(async () => await NavigateForgotPasswordAsync());
            this.UseBiometricLogin = new RelayCommand(async () => await BiometricHomePageNavigationAsync());
            #endregion
            // Add validation rules to all cumostmer fields
            this.AddValidationRulesToUserNamePassword();
            _biometricAuthentication = App.Locator.BiometricAuthenticationService;
            this.deviceNotificationsPlatform = App.Locator.DeviceNotificationsPlatform;

            // Starts hidden; no other method in this class changes it.
            this.IsBiometricOptionAvaible = false;

        }

        

        /// <summary>
        /// Runs each time the page is shown with navigation data; any exception is logged and
        /// swallowed, so the page still appears with default biometric flags.
        /// </summary>
        public async override Task InitializeAsync(object navigationData)
        {
            try
            {
                await base.InitializeAsync(navigationData);

                // isRedirected comes from the base initialization; when it is set, the permission
                // check and biometric setup are skipped entirely.
                if (isRedirected)
                    return;

                // The permission check runs before the biometric setup, so a failure in the
                // permission check also skips that setup via the catch.
                App.Locator.PermissionCheck.CheckPushNotificationPermission();
                await SetupBiometricAuthenticationAsync();
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex.Message, new Exception(ex.StackTrace), GetType(), nameof(InitializeAsync));
            }
        }
        
        /// <summary>
        /// Reads hardware availability and the stored preference to decide which biometric controls
        /// and texts show. Example: a device name containing "Fingerprint" or "Touch" picks
        /// "touch_id" and the Touch ID texts; any other name, including one with neither word,
        /// picks "face_id" and the Face ID texts. string.Contains is case-sensitive here, so
        /// "fingerprint" in lower case would pick the Face ID texts.
        /// </summary>
        private async Task SetupBiometricAuthenticationAsync()
        {
            var biometricAvailable = await Plugin.Fingerprint.CrossFingerprint.Current.IsAvailableAsync(true);
            this.IsBiometricAuthAvailable = biometricAvailable;
            if (this.IsBiometricAuthAvailable)
            {
                string biometricName = await _biometricAuthentication.GetBiometricDeviceNameAsync();
                // One chained assignment sets both the active flag and the image visibility from
                // the stored setting.
                this.IsBiometricAuthActive = this.IsBiometricImageVisible = Settings.IsBiometricAuthEnabled;

                if (this.IsBiometricAuthActive)
                {
                    // Biometrics are already on, so the enable option is hidden and the image and
                    // text describe the active method.
                    this.IsBiometricAuthEnable = false;
                    this.BiometricImageSource = biometricName.Contains("Fingerprint") || biometricName.Contains("Touch") ? "touch_id" : "face_id";
                    this.BiometricAuthTypeText = biometricName.Contains("Fingerprint") || biometricName.Contains("Touch") ? AppResources.TouchIDEnableText : AppResources.FaceIDEnableText;
                }
                else
                {
                    // Biometrics are off but possible, so the enable option is shown;
                    // BiometricImageSource is left untouched on this branch.
                    this.IsBiometricAuthEnable = true;
                    this.BiometricAuthTypeText = biometricName.Contains("Fingerprint") || biometricName.Contains("Touch") ? AppResources.TouchIDText : AppResources.FaceIDText;
                }
            }
            else
            {
                // Without hardware support both the view flag and the stored setting are cleared,
                // together with remember-me, so a later password sign-in will not try to prompt.
                this.IsBiometricAuthActive = Settings.IsBiometricAuthEnabled = false;
                Settings.IsOptedForRememberMe = false;
            }
        }

        /// <summary>
        /// One-shot guard around the device prompt: the first call sets
        /// Settings.BiometricAuthComplete before awaiting, so any later call returns false without
        /// prompting until a caller sets the flag back to false. UserSignInAsync resets it after a
        /// failed prompt and BiometricHomePageNavigationAsync resets it before prompting. If
        /// AuthenticateAsync throws, the exception reaches the caller and the flag stays true.
        /// </summary>
        private async Task<bool> DoBiometricAuthenticationAsync(CancellationToken cancellationToken)
        {
            bool authenticated;

            if (Settings.BiometricAuthComplete) { 
                return false;
            }

            Settings.BiometricAuthComplete = true;
            var response = await _biometricAuthentication.AuthenticateAsync(cancellationToken);
            authenticated = response.Authenticated;

            return authenticated;
        }

        /// <summary>
        /// Make the call to validate user name when the validation with no spaces condition added
        /// so that, we can ensure the message will be shown on username only once.
        /// </summary>
        public void ValidateUserName()
        {
            // While IsOnAppearing is true the rule is not run, so no required-field message
            // appears for this call.
            if (!IsOnAppearing)
            {
                UserName.Validate();
            }
        }

        /// <summary>
        /// Make the call to validate password when the validation with no spaces condition added
        /// so that, we can ensure the message will be shown on password only once.
        /// </summary>
        public void ValidatePassword()
        {
            // Same guard as for the user name; unlike ValidateUserName, this method also clears
            // IsOnAppearing afterwards, so later calls to either method validate.
            if (!IsOnAppearing)
            {
                Password.Validate();
            }

            // Set this because it needs to be reset to detect a first
            // time setting of the value for onfly validation. Password is the
            // last control to validate because of the order it appears which
            // makes it the logical choice for when to reset.
            IsOnAppearing = false;
        }

        /// <summary>
        /// Add all rules to user name and password
        /// </summary>
        /// <param name="fieldToBeValidated"></param>
        /// <param name="validationMessage"></param>
        public void AddIsNullOrEmptyRule(ValidatableObject<string> fieldToBeValidated, string validationMessage)
        {
            // Each call appends another rule without checking for an existing one, so calling
            // AddValidationRulesToUserNamePassword twice would attach the rule twice.
            fieldToBeValidated.Validations.Add(new IsNotNullOrEmptyRule<string> { ValidationMessage = validationMessage });
        }

        /// <summary>
        /// Adds validation rules to user name and password.
        /// </summary>
        public void AddValidationRulesToUserNamePassword()
        {
            // User name
            this.AddIsNullOrEmptyRule(userName, Constants.UserNameRequiredMessage);

            // Password
            this.AddIsNullOrEmptyRule(password, Constants.PasswordRequiredMessage);
        }
        /// <summary>
        /// Makes the call to the backend to sign in the user.
        /// </summary>
        public async Task UserSignInAsync()
        {

            // The fields are checked in order and the method stops at the first failure, so a
            // blank user name leaves the password message unshown for that tap.
            if (!userName.Validate())
            {
                return;
            }
            if (!Password.Validate())
            {
                return;
            }

            try
            {
                // The finally block clears this flag on every exit; the earlier explicit clears
                // only hide the indicator before a dialog is awaited.
                IsActivityInProgress = true;
                if (!NetworkHelper.hasNetworkAccess())
                {
                    await ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter);
                    IsActivityInProgress = false;
                    return;
                }
                Settings.PendingEmailVerification = null;
               
                // Remember-me is stored before the sign-in call, so it is written even when
                // sign-in then fails.
                if (this.IsRememberMeEnabled)
                    Settings.IsOptedForRememberMe = true;
                else
                    Settings.IsOptedForRememberMe = false;

                // Only trailing whitespace is removed and the user name is lowercased. Example:
                // "JDoe  " is sent as "jdoe", while " JDoe" keeps its leading space; a password
                // "pw " is sent as "pw". A false result shows the generic sign-in error.
                if (await authenticateService.MainSignIn(UserName.Value.TrimEnd().ToLower(), Password.Value.TrimEnd()))
                {
                    // Must run before the next line, because it is what assigns accountsResponse.
                    var moreFiveAccountStatus = await CheckForMoreThanFiveContractAccounts();
                    // An empty account list is checked first; by count alone it would rate as five
                    // or fewer and let the user through, so this order keeps those users on the
                    // only-DA-accounts dialog.
                    if (accountsResponse?.Accounts?.Count == 0)
                    {
                        await CheckUserHasOnlyDAAccounts();
                    }
                    else if (moreFiveAccountStatus == MoreFiveAccountsStatus.MoreThanFive)
                    {
                        IsActivityInProgress = false;
                        // The dialog callback logs the user out; the stored credentials are
                        // deleted here after the dialog call returns.
                        await ShowAlertDialog(Constants.MoreThanFiveContractAccountsMessage, Constants.VisitDALSALINWebSiteButtonText, Constants.CancelButtonText, Constants.AlertTitle, async (bool obj) => await MoreThanFiveContractAccountsCallbackAsync(obj));
                        credentialsService.DeleteCredentials();

                    }
                    else if (moreFiveAccountStatus == MoreFiveAccountsStatus.LessThanOrEqualToFive)
                    {
                        IsSignInSuccess = true;
                        // Copies the on-screen state into Settings, which makes the value set by
                        // SetupBiometricAuthenticationAsync the stored preference for this
                        // sign-in.
                        Settings.IsBiometricAuthEnabled = IsBiometricAuthActive;

                        // Turn off biometric sign in when a different user signs in
                        if (!string.IsNullOrEmpty(Settings.PreviousUserName) && Settings.UserName != Settings.PreviousUserName)
                        {
                            // Example: the previous user was "userA" and "userB" signs in, so
                            // biometrics are switched off; on a first sign-in PreviousUserName is
                            // empty and the setting is kept.
                            if (Settings.IsBiometricAuthEnabled) { Settings.IsBiometricAuthEnabled = false; }
                        }

                        // Updated only after the comparison above; doing it first would make the
                        // two names always match.
                        Settings.PreviousUserName = Settings.UserName;

                        if (Settings.IsBiometricAuthEnabled)
                        {
                            // If BiometricAuthComplete is still true from an earlier prompt, no
                            // prompt is shown and this returns false, so the else branch below
                            // resets the flag and the next tap prompts.
                            var biometricAuthSucceeded = await DoBiometricAuthenticationAsync(CancellationToken.None);

                            if (biometricAuthSucceeded)
                            {
                                // A successful prompt re-asserts both biometric sign-in and
                                // remember-me in Settings.
                                Settings.IsBiometricAuthEnabled = true;
                                Settings.IsOptedForRememberMe = true;

                                var biometricName = await _biometricAuthentication.GetBiometricDeviceNameAsync();

                                // The flag is stored before the dialog is shown, so this notice
                                // appears at most once per install state, even if the dialog
                                // fails.
                                if (!Settings.BiometricAuthSettingsDisplayed)
                                {
                                    Settings.BiometricAuthSettingsDisplayed = true;

                                    // When the callback receives true, the account pages are
                                    // opened in this order so that AccountInformationPage sits
                                    // above MyAccountPage.
                                    await ShowAlertDialog("This can be changed in the Customer Information Settings.", AppResources.SettingsTitleText, AppResources.OKParameter, biometricName + " has been enabled.", async (bool gotoSettings) =>
                                    {
                                        if (gotoSettings)
                                        {
                                            //MyAccountPage must be the 1st page, then AccountInformationPage. 
                                            await this.navigationService.NavigateToAsync("MyAccountPage");
                                            await this.navigationService.NavigateToAsync("AccountInformationPage");
                                        }
                                    });
                                }
                            }
                            else
                            {
                                // Resets the one-shot guard so another attempt can prompt, then
                                // returns before any navigation, leaving this page open.
                                Settings.BiometricAuthComplete = false;
                                this.IsActivityInProgress = false;
                                return;
                            }
                        }

                        // A pending email verification overrides any requested destination;
                        // NavigationToDestinationPageAsync then sees "EmailVerification" and uses
                        // the verification root.
                        if(Features.EmailVerification.Enabled && credentialsService.RequiresEmailVerification)
                        {
                            if (DestinationNavInfo == null)
                            {
                                DestinationNavInfo = new NavigationInfo();
                            }
                            DestinationNavInfo.DestinagePage = "EmailVerification";
                            DestinationNavInfo.SelectedBarIcon = NavigationBarIconType.Home;
                        }
                        // Cleared before navigation so the indicator is not left over the next
                        // page.
                        IsActivityInProgress = false;
                        await NavigationToDestinationPageAsync();

                        // Runs only after navigation has completed.
                        this.appManager.SetupAfterAuthentication();

                        // The token is read once here; the enrollment check below reads
                        // GlobalSetting again and so sees any change made by a successful
                        // unenroll.
                        string deviceTokenPreviouslyAssociatedWithThisApp = GlobalSetting.Instance.DeviceTokenForPush;
                        // Unenroll device if permissions are marked off in settings
                        if (!deviceNotificationsPlatform.AreNotificationsEnabled() && !string.IsNullOrWhiteSpace(deviceTokenPreviouslyAssociatedWithThisApp))
                        {
                            // Runs only when the OS has notifications turned off and a token
                            // exists; if unenroll returns false, the token and registration flag
                            // keep their current values.
                            var result = await pushNotificationDevice.Unenroll(deviceTokenPreviouslyAssociatedWithThisApp);

                            if (result)
                            {
                                Settings.IsDeviceRegisteredForPush = false;
                                // Clearing the token makes the enrollment check below fail its
                                // first condition, so an unenrolled device is not enrolled again
                                // in the same sign-in.
                                GlobalSetting.Instance.DeviceTokenForPush = null;
                            }
                        }

                        // Enrolls only with a token present, no existing registration and no
                        // pending email verification. Example: after a successful unenroll above
                        // the token is null, so this block is skipped.
                        if (!string.IsNullOrWhiteSpace(GlobalSetting.Instance.DeviceTokenForPush) &&
                            !Settings.IsDeviceRegisteredForPush &&
                            !credentialsService.RequiresEmailVerification)
                        {
                            //Enroll device & service notifications 
                            bool enrollResult = await pushNotificationDevice.Enroll(GlobalSetting.Instance.DeviceTokenForPush);

                            if (enrollResult)
                            {
                                // enrollResult is always true at this point, so this records the
                                // device as registered.
                                Settings.IsDeviceRegisteredForPush = enrollResult;

                                // The callback opens NotificationsPage when it receives true.
                                await ShowAlertDialog(AppResources.PushNotificaitonPopupMessage, "Settings", "Ok", AppResources.PushNotificationPopupTitle, async (obj) => await NotificationSettingsButtonCallbackAsync(obj));
                            }
                        }
                    }
                    else
                    {
                        // Reached when the account fetch threw (status Unknown); the stored
                        // credentials are removed so the failed sign-in is not kept.
                        IsActivityInProgress = false;
                        await this.ShowAlertDialog(Constants.GenricServiceFailureMessage);
                        credentialsService.DeleteCredentials();
                    }
                }
                else
                {
                    IsActivityInProgress = false;
                    await this.ShowAlertDialog(Constants.SigninErrorMessage);
                }
            }
            catch (ServiceAuthenticationException ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(UserSignInAsync));
                // The return still runs the finally block, which clears the activity indicator.
                await this.ShowAlertDialog(Constants.SigninErrorMessage);
                return;
            }
            catch (HttpRequestExceptionEx ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(UserSignInAsync));
                // Maps HTTP status to a message: 400 shows the server's own message, 401 shows the
                // sign-in error, and any other code shows ErrorDetails.Message, or the generic
                // failure text when that is null.
                if (ex.HttpCode == System.Net.HttpStatusCode.BadRequest)
                    await this.ShowAlertDialog(ex.Message);
                else if (ex.HttpCode == System.Net.HttpStatusCode.Unauthorized)
                    await this.ShowAlertDialog(Constants.SigninErrorMessage);
                else
                    await this.ShowAlertDialog(ex?.ErrorDetails?.Message ?? Constants.GenricServiceFailureMessage);
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(UserSignInAsync));
                await this.ShowAlertDialog(Constants.GenricServiceFailureMessage);
            }
            finally
            {
                IsActivityInProgress = false;
            }
        }
        /// <summary>
        /// Navigate to create account page
        /// </summary>
        public async Task NavigateToCreateAccountAsync()
        {
            // Both create-account view models are reset first, so entries from an earlier attempt
            // do not show on the new page.
            App.Locator.CreateAccountCredentialsViewModel.ResetContents();
            App.Locator.CreateAccountIdentityVM.ResetContents();
            await this.navigationService.NavigateToAsync("CreateAccountPage");
        }
        /// <summary>
        /// Navigate to Forgot Username Page
        /// </summary>
        public async Task NavigateForgotUsernameAsync()
        {
            await this.navigationService.NavigateToAsync("ForgotUsernamePage");
        }

        /// <summary>
        /// Navigate to Forgot Password page
        /// </summary>
        public async Task NavigateForgotPasswordAsync()
        {
            await this.navigationService.NavigateToAsync("ForgotPasswordPage");
        }
        /// <summary>
        /// Method to check if a customer has more than 5 contract accounts
        /// in such a case, we restrict the user from accessing the rest of the account
        /// </summary>
        /// <returns>the status of the account count check</returns>
        public async Task<MoreFiveAccountsStatus> CheckForMoreThanFiveContractAccounts()
        {
            try
            {
                // Stores the response in the shared field that UserSignInAsync reads right after
                // this method returns.
                accountsResponse = await this.accountService.GetAcountsAsync(credentialsService.AuthToken, false);
                // A null response becomes an empty list, so the Count check below cannot fail on
                // null.
                AppSession.Accounts = accountsResponse != null ? accountsResponse.Accounts : new List<AccountInfo>();
                AppSession.ServiceNotification = accountsResponse?.Notification?.ToString();

                // Example: six accounts give MoreThanFive, five give LessThanOrEqualToFive, and a
                // notification equal to ServiceNotificationOptimizeMsgFromServer gives
                // MoreThanFive whatever the count. Any exception gives Unknown and is not logged.
                if (string.Equals(AppSession.ServiceNotification, Constants.ServiceNotificationOptimizeMsgFromServer) || AppSession.Accounts.Count > 5)
                    return MoreFiveAccountsStatus.MoreThanFive;
                else
                    return MoreFiveAccountsStatus.LessThanOrEqualToFive;
            }
            catch (Exception)
            {
                return MoreFiveAccountsStatus.Unknown;
            }
        }
        /// <summary>
        /// Method to check if a header account user has only DA accounts
        /// </summary>
        public async Task CheckUserHasOnlyDAAccounts()
        {
            try
            {
                // Cleared before the dialog so the indicator does not cover it; the dialog shares
                // its callback with the more-than-five case, so both paths log the user out.
                IsActivityInProgress = false;
                await ShowAlertDialog(Constants.UserHasOnlyDAAccountsMessage, Constants.VisitDALSALINWebSiteButtonText, Constants.CancelButtonText, Constants.AlertTitle, async (bool x) => await MoreThanFiveContractAccountsCallbackAsync(x));
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(CheckUserHasOnlyDAAccounts));
            }
        }
        /// <summary>
        /// Method to check what the push notification alert dialog user has selected either yes or no
        /// </summary>
        /// <param name="hasChosenToVisit"></param>
        /// <returns></returns>
        public async Task NotificationSettingsButtonCallbackAsync(bool hasChosenToVisit)
        {
            // Any value other than true leaves the user on the current page.
            if (hasChosenToVisit)
            {
                await this.navigationService.NavigateToAsync("NotificationsPage");
            }
        }
        /// <summary>
        /// Method to check what the alert dialog user has selected either yes or no
        /// </summary>
        /// <param name="isChooseToVisit"></param>
        /// <returns></returns>
        public async Task MoreThanFiveContractAccountsCallbackAsync(bool isChooseToVisit)
        {
            try
            {
                // Logs out before looking at the choice, so both buttons end the session. The
                // landing page call casts navigationService to NavigationService; with another
                // implementation the cast throws and the catch below only logs it.
                authenticateService.LogOut();
                if (isChooseToVisit)
                {
                    await this.helper.OpenUrlAsync(GlobalSetting.Instance.DALSALINWebSiteUrl);
                    await ((NavigationService)navigationService).NavigateToLandingPage();
                    return;
                }
                // On cancel the user stays on the sign-in page and only the indicator is cleared.
                IsActivityInProgress = false;
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(MoreThanFiveContractAccountsCallbackAsync));
            }
        }

        /// <summary>
        /// Make the call to the backend to Autheticate user and Navigate to HomePage
        /// </summary>
        public async Task BiometricHomePageNavigationAsync()
        {
            // Writes the biometric, remember-me and navigation Settings before checking
            // IsBiometricAuthActive; when that flag is false the method makes no further calls and
            // only the finally block runs.
            try
            {
                IsActivityInProgress = true;
                if (!NetworkHelper.hasNetworkAccess())
                {
                    await ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter);
                    IsActivityInProgress = false;
                    return;
                }
                // to clear the reset password flow
                Settings.IsNavigateFromSignIn = true;
                Settings.PendingEmailVerification = null;
                Settings.IsBiometricAuthEnabled = true;
                // Clears the one-shot guard so DoBiometricAuthenticationAsync below is sure to
                // prompt.
                Settings.BiometricAuthComplete = false;
                Settings.IsOptedForRememberMe = true;

                if (this.IsBiometricAuthActive)
                {
                    var biometricAuthSucceeded = await DoBiometricAuthenticationAsync(CancellationToken.None);

                    if (biometricAuthSucceeded)
                    {
                        string biometricName = await _biometricAuthentication.GetBiometricDeviceNameAsync();

                        if (!Settings.BiometricAuthSettingsDisplayed)
                        {
                            Settings.BiometricAuthSettingsDisplayed = true;

                            await ShowAlertDialog("This can be changed in the Customer Information Settings.", AppResources.SettingsTitleText, AppResources.OKParameter, biometricName + " has been enabled.", async (bool gotoSettings) =>
                            {
                                if (gotoSettings)
                                {
                                    //MyAccountPage must be the 1st page, then AccountInformationPage.
                                    await this.navigationService.NavigateToAsync("MyAccountPage");
                                    await this.navigationService.NavigateToAsync("AccountInformationPage");
                                }
                            });
                        }
                    }
                    else
                    {
                        // A failed or cancelled prompt returns without navigating;
                        // BiometricAuthComplete stays true until the next call resets it.
                        IsActivityInProgress = false;
                        return;
                    }

                    // Navigation comes first, then post-sign-in setup, the same order as the
                    // password path.
                    await NavigationToDestinationPageAsync();
                    this.appManager.SetupAfterAuthentication();
                    IsActivityInProgress = false;
                    return;
                }
                
            }
            catch (ServiceAuthenticationException ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(BiometricHomePageNavigationAsync));
                await this.ShowAlertDialog(Constants.SigninErrorMessage);
                return;
            }
            catch (HttpRequestExceptionEx ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(BiometricHomePageNavigationAsync));
                if (ex.HttpCode == System.Net.HttpStatusCode.BadRequest)
                    await this.ShowAlertDialog(ex.Message);
                else if (ex.HttpCode == System.Net.HttpStatusCode.Unauthorized)
                    await this.ShowAlertDialog(Constants.SigninErrorMessage);
                else
                    await this.ShowAlertDialog(ex?.ErrorDetails?.Message ?? Constants.GenricServiceFailureMessage);
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(BiometricHomePageNavigationAsync));
                await this.ShowAlertDialog(Constants.GenricServiceFailureMessage);
            }
            finally
            {
                IsActivityInProgress = false;
            }
        }

        /// <summary>
        /// Picks the new navigation root, then the page to show. Example: DestinationNavInfo null
        /// leads to UpdateForLoggedIn and then HomePage; "EmailVerification" leads to
        /// SendForEmailVerification, navigation to that page and removal of the sign-in page;
        /// "ContactUsFormPage" goes back one step instead of opening a page.
        /// </summary>
        private async Task NavigationToDestinationPageAsync()
        {
            // The signed-in root (Home, or EmailVerification while it is pending) takes the guest
            // landing page's place, so going back never returns to it or to this page.
            if (DestinationNavInfo?.DestinagePage == "EmailVerification")
                ((NavigationService)navigationService).SendForEmailVerification();
            else
                ((NavigationService)navigationService).UpdateForLoggedIn();
            // A null DestinationNavInfo or an empty page name falls through to HomePage.
            if (DestinationNavInfo != null && !String.IsNullOrEmpty(DestinationNavInfo.DestinagePage))
            {
                if (DestinationNavInfo.DestinagePage == "ContactUsFormPage")
                {
                    // Goes back to the page that opened sign-in rather than pushing a new
                    // ContactUsFormPage; the sign-in page is not removed by an explicit call on
                    // this branch.
                    await this.navigationService.GoBackAsync();
                }
                else
                {
                    //navigate to the specific page requested by the user
                    await this.navigationService.NavigateToAsync(DestinationNavInfo.DestinagePage);
                    ((NavigationService)navigationService).RemoveSigninPage();
                }
            }
            else
            {
                //navigate the home page
                await this.navigationService.NavigateToAsync("HomePage");
            }
        }
    }
}
