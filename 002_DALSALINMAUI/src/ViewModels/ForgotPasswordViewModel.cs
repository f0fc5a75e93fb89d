/*
 * Runs the forgot-password screen. UserName gets a required rule and a pattern rule in the
 * constructor, and NextCommand either shows its validation messages or sends the username to the
 * authentication service. A true reply sets IsSuccess and opens ForgotPasswordSuccessPopup. A
 * false reply or an exception shows an alert, and a 204 code in the error details offers a button
 * back to the landing page. IsActivityInProgress marks the page busy during the call. Email has
 * its own command, but its rules are attached only once AddValidationRulesToEmail is called.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.Controls;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.Validations;
using DALSALIN.MAUI.Validations.Common;
using Command = Microsoft.Maui.Controls.Command;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Interfaces.ViewModels;

namespace DALSALIN.MAUI.ViewModels
{
    /// <summary>
    /// ViewModel for forgot password screen
    /// </summary>
    public class ForgotPasswordViewModel : ExtendedViewModelBase, IForgotPasswordViewModel
    {
        #region Properties

        private ValidatableObject<string> email = new ValidatableObject<string>();

        /// <summary>
        /// Gets or sets email
        /// </summary>
        public ValidatableObject<string> Email
        {
            get => email;
            set => SetProperty(ref email, value);
        }

        private ValidatableObject<string> username = new ValidatableObject<string>();

        /// <summary>
        /// Gets or sets UserName
        /// </summary>

        public ValidatableObject<string> UserName
        {
            get => username;
            set => SetProperty(ref username, value);
        }

        public ICommand NextCommand { get; set; }

        public ICommand CancelCommand { get; set; }

        public ICommand ValidateEmailEditingCommand { get; set; }

        public ICommand ValidateUserNameCommand { get; set; }

        public CreateAccountInfo AccountInfo { get; set; }

        /// <summary>
        /// Set true only after a successful reply and never reset in this class.
        /// </summary>
        public bool IsSuccess { get; set; }

        #endregion Properties

        private IAuthenticationService authenticatedService;

        #region constructor

        public ForgotPasswordViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService, IAuthenticationService authenticatedService) : base(navigationService, dialogService)
        {
            this.navigationService = navigationService;
            this.authenticatedService = authenticatedService;
            // Each screen action maps to one method below.
            NextCommand = new Command(OnNextClicked);
            CancelCommand = new Command(OnCancelClicked);
            ValidateUserNameCommand = new Command(ValidateUserName);
            ValidateEmailEditingCommand = new Command(OnEmailEditing);
            AddValidationRulesToUsername();

        }
        #endregion

        #region Methods

        public void OnCancelClicked()
        {
            // Clears the entered name by putting in a new object. This method does not call
            // AddValidationRulesToUsername, which is what attaches the rules.
            UserName = new ValidatableObject<string>();
        }

        /// <summary>
        /// Resets the page to empty
        /// </summary>
        public void ResetPage()
        {
            UserName = new ValidatableObject<string>();
            // A new ValidatableObject carries no rules. This call writes to the field username,
            // which SetProperty has already pointed at the new object, so the rules land on it.
            AddValidationRulesToUsername();
        }


        /// <summary>
        /// Gets invoked when clicked on send  button
        /// </summary>
        public async void OnNextClicked()
        {
            IsActivityInProgress = true;
            // Reads IsValid without calling Validate first. Validate runs only in the else branch,
            // to show the messages.
            if (username.IsValid == true)
            {
                await SendAccountDetailsToServer();

            }
            else
            {
                IsActivityInProgress = false;
                username.Validate();
            }

            // Runs on every path, the early return for no network included, so the busy state
            // always ends here.
            IsActivityInProgress = false;

        }

        /// <summary>
        /// sends the account information to server and gets a response.
        /// </summary>
        private async Task SendAccountDetailsToServer()
        {
            try
            {
                // With no network an alert is shown and no request is sent.
                if (!NetworkHelper.hasNetworkAccess())
                {
                    await ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter);
                    return;
                }

                // Sends the raw username and gets back only a bool, success or not.
                bool response = await authenticatedService.ForgetPassword_Micro(username.Value);
                IsActivityInProgress = false;

                if (response)
                {
                    IsSuccess = true;
                    await navigationService.NavigateToAsync("ForgotPasswordSuccessPopup");
                }
                else
                {
                    await ShowAlertDialog("We were not able to recover your password. Please call Customer Service for assistance.");

                }
            }
            catch (HttpRequestExceptionEx e)
            {
                IsActivityInProgress = false;

                App.Telemetry.Error(e, GetType(), "SendAccountDetailsToServer");
                // Code 204 gives an alert whose button calls NavigateToSigninAsync. Other codes,
                // or a null ErrorDetails, give a plain alert, with the generic message when no
                // Message is present.
                if (e?.ErrorDetails?.Code == 204)
                {
                    await ShowAlertDialog(e?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.", Constants.UserAlert, AppResources.ExistingUserSignInParameter,
                              async () => await NavigateToSigninAsync());
                }
                else
                    await ShowAlertDialog(e?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.");
            }
            catch (System.Exception ex)
            {
                // Any other exception gets the generic alert, and the error is logged after the
                // alert call.
                IsActivityInProgress = false;
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.");
                App.Telemetry.Error(ex, GetType(), "SendAccountDetailsToServer");
            }

        }

       

        /// <summary>
        /// Goes to LandingPage; it is the callback behind the button of the 204 alert.
        /// </summary>
        public async Task NavigateToSigninAsync()
        {
            await navigationService.NavigateToAsync("LandingPage");
        }


        /// <summary>
        /// Add validation rule for email
        /// </summary>
        public void AddValidationRulesToEmail()
        {
            AddIsNullOrEmptyRule(email, Constants.EmailRequiredMessage);
            AddRegexPatternMatchRule(email, Constants.EmailValidationErrorMessage,
                                               @"^([a-zA-Z0-9_\-\.]+)@([a-zA-Z0-9_\-\.]+)\.([a-zA-Z]{2,5})$");
        }

        /// <summary>
        /// Add a validation rule to check if the email entered by the user is null or empty
        /// </summary>
        private void AddIsNullOrEmptyRule(ValidatableObject<string> fieldToBeValidated,
                                                 string validationMessage)
        {
            // Validations.Add appends, so running the same Add... method twice on one object gives
            // each rule twice.
            fieldToBeValidated.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = validationMessage,
            });
        }


        /// <summary>
        /// Add a validation rule to check if the email entered by the user is
        /// in correct format
        /// </summary>
        private void AddRegexPatternMatchRule(ValidatableObject<string> fieldToBeValidated,
                                                     string validationMessage,
                                                     string regexPatternToBeMatched)
        {
            fieldToBeValidated.Validations.Add(new RegexPatternMatchRule<string>
            {
                ValidationMessage = validationMessage,
                RegexPatternTobeMatched = regexPatternToBeMatched
            });
        }

        /// <summary>
        /// gets invoked when email is being edited
        /// </summary>
        public void OnEmailEditing()
        {
            // Validates the field email, which has rules only after AddValidationRulesToEmail has
            // run.
            email.Validate();
        }

        /// <summary>
        /// validate the user name
        /// </summary>
        public void ValidateUserName()
        {
            UserName.Validate();
        }

        #endregion
        #region username

        /// <summary>
        /// sign in username can contain 6 to 50 numbers, letters, and special characters #, %, $, ^, &amp;, @, !, _, ., -
        /// </summary>
        public void AddValidationRulesToUsername()
        {
            AddIsNullOrEmptyRule(username, Constants.UserNameRequiredMessage);

            // The lookahead limits the whole value to 6 to 50 characters. "john_doe" passes, "abc"
            // fails on length and "john doe" fails on the space.
            AddRegexPatternMatchRule(username, Constants.UserNameValidationErrorMessage,
                                           @"^(?=.{6,50}$)([A-Za-z0-9#%$^&@!_.-]+)$");
        }
        #endregion

    }
}
