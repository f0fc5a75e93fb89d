using Android.OS;
using Android.Runtime;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.IdentityModel.Tokens;
using DALSALIN.MAUI.Exceptions;
using DALSALIN.MAUI.Helpers;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Models.Sitecore;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Services.UserPreference;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.Validations;
using System.Net;
using System.Threading.Tasks;


namespace DALSALIN.MAUI.ViewModels
{
    public partial class EmailVerificationViewModel : ExtendedViewModelBase
    {
        private string emailCustomer;
        private MobContactPageItem _ContactModel = new MobContactPageItem();
        private bool canEnableSubmitButton = true;
        private bool isEnableConfirmEmail;
        private ValidatableObject<string> verifyEmail = new ValidatableObject<string>();
        private ValidatableObject<string> email = new ValidatableObject<string>();
        private INotificationService _notificationService;
        private IAuthenticationService _authenticationService;
        private ICustomerService customerService;
        private IAppManager appManager;
        private IAccountService accountService;
        private ICredentialsService credentialsService;
        private IHelper helper;
        public RelayCommand ValidateVerifyEmailCommand { get; set; }

        public RelayCommand ValidateEmailCommand { get; set; }


        public RelayCommand EVSubmitCommand { get; set; }
        public RelayCommand EVCancelCommand { get; set; }
        #region Constructors


        public EmailVerificationViewModel(IDalsalinNavigationService navigationService
                    , IDialogService dialogService
                    , INotificationService notificationService
                    , IAuthenticationService authenticationService
                    , ICustomerService customerService
                    , IAccountService accountService, IAppManager appManager
                    ,ICredentialsService credentialsService
                    , IHelper helper) : base(navigationService, dialogService)
        {
            _authenticationService = authenticationService;
            this.customerService = customerService;
            this.accountService = accountService;
            this.appManager = appManager;
            this.credentialsService = credentialsService;
            this.helper = helper;
            _notificationService = notificationService;
            this.navigationService = navigationService;

            ValidateVerifyEmailCommand = new RelayCommand(() => { OnVerifyEmailEdited(); });
            ValidateEmailCommand = new RelayCommand(() => { OnEmailEdited(); });
            EVSubmitCommand = new RelayCommand(async () => { await OnSubmitButtonPressed(); });
            EVCancelCommand = new RelayCommand(async () => { await OnCancelButtonPressed(); });
            IsEnableConfirmEmail = false;
            CanEnableSubmitButton = true;
        }
        #endregion
        #region Properties

        /// <summary>
        /// This property is used to access email address fileld holding values in validateable object which 
        /// makes it us to associate validations with controls with name emailaddress in viewxaml.
        /// </summary>

        public ValidatableObject<string> Email { get { return email;} set { SetProperty(ref email, value); } }

        public ValidatableObject<string> VerifyEmail { get { return verifyEmail; } set { SetProperty(ref verifyEmail, value); }

        }

        /// <summary>
        /// This is used to decide whether to make submit button enabled or disabiled 
        /// 
        /// </summary>

        public bool CanEnableSubmitButton { get { return canEnableSubmitButton; } set { SetProperty(ref canEnableSubmitButton, value); } }


        ///<summary>
        ///This property is used to set and get properties for Email acknowledgment display enable or disable,
        ///used in diffrent scenerios while editing email address 
        ///</summary>

        public bool IsEnableConfirmEmail { get { return isEnableConfirmEmail; } set { SetProperty(ref isEnableConfirmEmail, value); } }

        public ProfileInfo CurrentProfile { get; set; }

        #endregion

        #region Methods
        /// <summary>
        /// Rules are added before the profile loads so the prefilled saved address is checked by
        /// the same rules as typed input.
        /// </summary>
        public override async Task OnAppearingAsync()
        {
            await base.OnAppearingAsync();
            AddValidationRulesToEmail();
            await OnLoadInitializer();
        }

        /// <summary>
        /// This method is overrdden to ensure that OnDisappearing things go smoothly, it clears 
        /// all the textboxes that you see in the page.
        /// </summary>
        public override async Task OnDisappearingAsync()
        {
            // Clearing both fields and resetting the flags means the next visit starts from the
            // saved address again, with the confirm field hidden and submit enabled.
            this.VerifyEmail.Value = null;
            this.Email.Value = null;
            IsEnableConfirmEmail = false;
            CanEnableSubmitButton = true;
            // Nothing is awaited here; the completed task only satisfies the async override.
            await Task.FromResult(0);
        }

        /// <summary>
        /// This method is used to Cancel the edit email address so the user can be back 
        /// to the previous page.
        /// </summary>
        async Task OnCancelButtonPressed()
        {
            await LogOut("LandingPage");
        }

        /// <summary>
        /// This method is used to submit the updated email address and get to show
        /// a house keeping message that you have submitted and to be back at the 
        /// login page to log back in.
        /// </summary>
        async Task OnSubmitButtonPressed()
        {
            bool returnValue = false;
            if (Email.Validate() && (!IsEnableConfirmEmail || (IsEnableConfirmEmail && !string.IsNullOrWhiteSpace(verifyEmail.Value) && verifyEmail.Validate() && Email.Value.Equals(VerifyEmail.Value, StringComparison.CurrentCultureIgnoreCase))))
            {
                try
                {
                    // The address is trimmed and lower-cased before sending, so case differences
                    // never reach the service.
                    returnValue = await _authenticationService.StartEmailVerification(Email.Value.Trim().ToLower());
                    if (returnValue)
                    {
                        // On success the user is signed out and sent to the greeting page, which
                        // leads back to the home screen.
                        await LogOut("EmailVerificationGreeting", false);
                    }
                    else
                    {
                        await ShowAlertDialog(AppResources.EmailVerificationValidationNegative, AppResources.EmailVerificationHeading);                   
                    }
                }
                catch (HttpRequestExceptionEx httpEx)
                {
                    if (httpEx.HttpCode == HttpStatusCode.BadRequest)
                    {
                        // The "> 0" test does not count a match at position 0, so the check text
                        // is found only after the start of the message.
                        if (httpEx.Message?.IndexOf(AppResources.EmailVerificationExceedRequestsCheck) > 0)
                        {
                            await ShowAlertDialog(AppResources.EmailVerificationExceedRequests);
                            return;
                        }
                    }

                    if (httpEx.HttpCode == HttpStatusCode.Unauthorized)
                    {
                        await ShowAlertDialog("Sorry, the username and/or password you entered does not match our records. Please try again.");
                        return;
                    }

                    // Any other HTTP failure, including a bad request without the check text,
                    // shows the server's detail message or a generic one.
                    await ShowAlertDialog(httpEx?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.");
                }
                catch (ServiceAuthenticationException authError)
                {
                    await ShowAlertDialog("Sorry, the username and/or password you entered does not match our records. Please try again.");
                    App.Telemetry.Error(authError, GetType(), "OnSubmitButtonPressed");
                }
                catch (Exception ex)
                {
                    // returnValue is true only when the request succeeded, so a failure after
                    // that, such as during sign-out, is logged without the negative alert.
                    if (!returnValue)
                    {
                        await ShowAlertDialog(AppResources.EmailVerificationValidationNegative, AppResources.EmailVerificationHeading);
                    }
                    App.Telemetry.Error(ex, GetType(), "OnSubmitButtonPressed");

                }
            }
            else
                await ShowAlertDialog(AppResources.EmailVerificationConfirmEmailError, AppResources.EmailVerificationHeading);
        }

        /// <summary>
        /// Used to update the email address ,when user got modified
        /// </summary>
        void OnEmailEdited()
        {
            // Blank input is ignored without trimming or validating, so the fields keep their
            // current errors until something is typed.
            if (Email == null || (Email != null && string.IsNullOrWhiteSpace(Email.Value)))
            {
                return;
            }
            this.Email.Value = email.Value.Trim();
            if (!string.IsNullOrEmpty(this.Email.Value))
            {
                // Rules are re-added if empty because page disappearance does not remove them, but
                // this covers a first edit before OnAppearingAsync has run.
                if (this.Email.Validations.Count == 0)
                {
                    AddValidationRulesToEmail();
                }
                UpdateStatusOfSubmitButton(Email);
            }



            // The confirm field is re-checked after every change to Email so a match error
            // reflects the new address.
            OnVerifyEmailEdited();
        }

        //Used to update confirmed email address 
        void OnVerifyEmailEdited()
        {
            // Blank confirm input is skipped, leaving any existing errors untouched.
            if (verifyEmail == null || (verifyEmail != null && string.IsNullOrWhiteSpace(verifyEmail.Value)))
            {
                return;
            }
            this.VerifyEmail.Value = verifyEmail.Value.Trim();
            if (!string.IsNullOrEmpty(this.VerifyEmail.Value))
            {
                // Its rules are built lazily because the match rule captures Email.Value at that
                // moment; UpdateStatusOfSubmitButton clears them so the next edit rebuilds them
                // against the current address.
                if (this.VerifyEmail.Validations.Count == 0)
                {
                    AddValidationRulesToVerifyEmail();
                }
                this.VerifyEmail.Validate();
            }

        }

        //Validates email

        void AddValidationRulesToEmail()
        {
            this.Email.Validations.Clear();
            helper.AddIsNullOrEmptyRule(this.Email, Constants.EmailRequiredMessage);
            // Accepts letters, digits, underscore, hyphen and dot before and after "@", ending in
            // a dot and a 2 to 5 letter suffix, e.g. "a.b@c-d.org"; plus signs and longer suffixes
            // are rejected.
            helper.AddRegexPatternMatchRule(Email, Constants.EmailValidationErrorMessage, "^([a-zA-Z0-9_\\-\\.]+)@([a-zA-Z0-9_\\-\\.]+)\\.([a-zA-Z]{2,5})$");
        }

        //Validate verified email

        void AddValidationRulesToVerifyEmail()
        {
            this.VerifyEmail.Validations.Clear();
            helper.AddIsNullOrEmptyRule(this.VerifyEmail, Constants.EmailRequiredMessage);
           
            // Email.Value is passed as it is now; if Email later changes, this rule still compares
            // against the old value until the rules are rebuilt.
            helper.AddTextMatchRule(this.VerifyEmail, Constants.EmailValidationMatchingErrorMessage, Email.Value);
        }

        /// <summary>
        /// This method is used to update status of Submit Button. IF email address entered in verify email address textbox is same as 
        /// customers current email then submit button will be enabled else both email address and verify email address need to match
        /// to make submit button enable.
        /// </summary>
        /// <param name="sourceEmailControl"></param>
        void UpdateStatusOfSubmitButton(ValidatableObject<string> sourceEmailControl)
        {
            try
            {
                // Value.Trim() is called before the whitespace test, so a null Value throws and
                // ends up in the catch below.
                if (sourceEmailControl != null && !string.IsNullOrWhiteSpace(sourceEmailControl.Value.Trim()))
                {
                    sourceEmailControl.Validate();
                    // Clearing the confirm field's errors and rules forces OnVerifyEmailEdited to
                    // rebuild the match rule against the new Email.
                    this.VerifyEmail.Errors.Clear();
                    this.VerifyEmail.Validations.Clear();

                    // When the address equals the saved one, ignoring case, no confirmation is
                    // needed, so the confirm field is hidden, emptied and marked valid.
                    if (sourceEmailControl.Value.Equals(CurrentProfile?.EmailAddress, StringComparison.CurrentCultureIgnoreCase))
                    {
                        this.IsEnableConfirmEmail = false;
                        this.VerifyEmail.Value = null;
                        this.VerifyEmail.IsValid = true;
                    }
                    else
                    {
                        this.IsEnableConfirmEmail = true;
                    }
                }
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), "UpdateStatusOfSubmitButton");
            }
        }

        /// <summary>
        /// method is used to Get profile api to call email address for validation
        /// </summary>
        async Task GetProfile(bool useCache = true)
        {
            try
            {
                // Without network the profile is not fetched and CurrentProfile keeps its previous
                // value, which may be null.
                if (!NetworkHelper.hasNetworkAccess())
                {
                    await ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter);
                    return;
                }
                // The token comes from App.Locator rather than the injected credentialsService.
                CurrentProfile = await customerService.GetProfileInfoAsync(App.Locator.CredentialsService.AuthToken, useCache);
            }
            catch (HttpRequestExceptionEx httpEx)
            {
                // Profile errors are only logged; LoadData then sees a null or old CurrentProfile
                // and leaves Email unchanged.
                App.Telemetry.Error(httpEx, GetType(), "GetProfile");
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), "GetProfile");
            }
        }

        /// <summary>
        /// This method is used to section end the user out of the app and get him 
        /// back to the login page 
        /// </summary>
        async Task LogOut(string destinationPageKey, bool showModelWindow = false)
        {

            IsActivityInProgress = true;
          
            await helper.PerformSignoutAsync("EmailVerification", destinationPageKey);
            IsActivityInProgress = false;
        }

        /// <summary>
        /// This method is used to load the email textbox with the current profile email address
        /// from profile api call.
        /// </summary>
        async Task LoadData()
        {
            await GetProfile();
            // The email field is prefilled only when a profile was returned; otherwise it keeps
            // whatever it held.
            if (CurrentProfile != null)
            {
                emailCustomer = CurrentProfile?.EmailAddress;
                Email.Value = emailCustomer;
            }
        }

        /// <summary>
        /// This method is used to load the LoadData method which returns the current email and bind it to the email textbox in OnLoad event.
        /// </summary>
        async Task OnLoadInitializer(bool useCache = true)
        {
            try
            {

                // This network check happens before GetProfile repeats it, so offline the user
                // gets one alert here and GetProfile is never called.
                if (!NetworkHelper.hasNetworkAccess())
                {
                    await ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter);

                    return;
                }

                await LoadData();


            }
            catch (HttpRequestExceptionEx httpEx)
            {
                IsActivityInProgress = false;
                await ShowAlertDialog(httpEx?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.",
                            AppResources.Error);
            }
            catch (Exception error)
            {
                IsActivityInProgress = false;
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.", AppResources.Error);
                App.Telemetry.Error(error, GetType(), "OnLoadInitializer");
            }
            finally
            {
                // The finally block always clears the busy flag, so the assignments in the catch
                // blocks only clear it before the alert is shown.
                IsActivityInProgress = false;
            }
        }


        #endregion
    }
}
