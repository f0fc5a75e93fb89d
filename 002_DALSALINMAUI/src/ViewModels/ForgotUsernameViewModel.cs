/*
 * Drives a forgot-username screen: an email field carries validation rules, and the submit command
 * either shows the rule messages or sends the address to the authentication service. The outcome
 * becomes navigation to a success popup or an alert. IsActivityInProgress is raised at submit and
 * lowered on every exit path, and the rules are attached to whichever ValidatableObject the email
 * field holds when AddValidationRulesToEmail runs.
 */
using System;
using System.Windows.Input;
using Microsoft.Maui.Controls;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Interfaces.ViewModels;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.Validations;
using DALSALIN.MAUI.Validations.Common;
using System.Threading.Tasks;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Services;

namespace DALSALIN.MAUI.ViewModels
{
    public class ForgotUsernameViewModel : ExtendedViewModelBase, IForgotUsernameViewModel
    {
        /// <summary>
        /// The commands are bound to the handlers here, and the rules are added once to the initial
        /// email object.
        /// </summary>
        public ForgotUsernameViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService, IAuthenticationService authenticatedService) : base(navigationService, dialogService)
        {
            this.navigationService = navigationService;
            this.authenticatedService = authenticatedService;
            SubmitCommand = new Command(OnSubmitClicked);
            CancelCommand = new Command(OnCancelClicked);
            ValidateEmailEditingCommand = new Command(OnEmailEditing);
            AddValidationRulesToEmail();
        }

        private IAuthenticationService authenticatedService;
        /// <summary>
        /// Starts non-null, so the constructor can attach rules before any page binding happens.
        /// </summary>
        private ValidatableObject<string> email = new ValidatableObject<string>();
        public ValidatableObject<string> Email
        {
            get => email;
            set
            {
                SetProperty(ref email, value, nameof(Email));
            }
        }

        public ICommand SubmitCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        public ICommand ValidateEmailEditingCommand { get; set; }

        /// <summary>
        /// Set only on a successful server reply; nothing in this class resets it.
        /// </summary>
        public bool IsSuccess { get; set; }

        /// <summary>
        /// Replaces the field with a new, empty object without attaching rules, unlike ResetPage.
        /// </summary>
        public void OnCancelClicked()
        {
            Email = new ValidatableObject<string>();
        }

        /// <summary>
        /// Rules are added after replacing the object so they land on the new instance. Calling
        /// AddValidationRulesToEmail again on the same object would add duplicate rules.
        /// </summary>
        public void ResetPage()
        {
            Email = new ValidatableObject<string>();
            AddValidationRulesToEmail();
        }

        /// <summary>
        /// When the email is invalid, the flag is lowered here and Validate is called so the field
        /// shows its messages. When it is valid, SendAccountDetailsToServer lowers the flag in its
        /// finally block.
        /// </summary>
        public async void OnSubmitClicked()
        {
            IsActivityInProgress = true;
            var isEmailvalid = Email.IsValid;
            if (isEmailvalid == true)
            {
                //Getting here means available validations have succeeded.
                await SendAccountDetailsToServer();
            }
            else
            {
                IsActivityInProgress = false;
                Email.Validate();
            }
        }

        private async Task SendAccountDetailsToServer()
        {
            try
            {
                // Returns early without calling the service; the finally block still clears the
                // activity flag.
                if (!NetworkHelper.hasNetworkAccess())
                {
                    await ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter);
                    return;
                }
                var result = await this.authenticatedService.ForgetUsername(Email.Value);
                IsActivityInProgress = false;
                if (result)
                {
                    IsSuccess = true;
                    await navigationService.NavigateToAsync("ForgotUsernameSuccessPopup");
                }
                else
                {
                    await base.ShowAlertDialog("We were not able to recover your username. Please call Customer Service for assistance.");
                    return;
                }
            }
            catch (HttpRequestExceptionEx httpEx)
            {
                IsActivityInProgress = false;
                App.Telemetry.Error(httpEx, GetType(), nameof(SendAccountDetailsToServer));

                // A 204 code in the error details gets a dialog whose button returns to the
                // landing page. Any other HTTP error shows the server message, or a generic text
                // if there is none.
                if (httpEx != null && httpEx.ErrorDetails?.Code == 204)
                {
                    await ShowAlertDialog(httpEx?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.", Constants.UserAlert, AppResources.ExistingUserSignInParameter, async () =>
                    {
                        await NavigateToSigninAsync();
                    });
                    return;
                }

                await base.ShowAlertDialog(httpEx?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.");
                return;
            }
            catch (Exception ex)
            {
                IsActivityInProgress = false;
                App.Telemetry.Error(ex, GetType(), nameof(SendAccountDetailsToServer));

                await base.ShowAlertDialog("We're sorry, something went wrong. Please try again.");
                return;
            }
            finally
            {
                IsActivityInProgress = false;
            }
        }
        /// <summary>
        /// Also used as the callback of the 204 alert.
        /// </summary>
        public async Task NavigateToSigninAsync()
        {
            await navigationService.NavigateToAsync("LandingPage");
        }
        public void AddValidationRulesToEmail()
        {
            AddIsNullOrEmptyRule(email, Constants.EmailRequiredMessage);
            AddRegexPatternMatchRule(email, Constants.EmailValidationErrorMessage, @"^([a-zA-Z0-9_\-\.]+)@([a-zA-Z0-9_\-\.]+)\.([a-zA-Z]{2,5})$");
        }

        private void AddIsNullOrEmptyRule(ValidatableObject<string> fieldToBeValidated, string validationMessage)
        {
            fieldToBeValidated.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = validationMessage
            });
        }

        private void AddRegexPatternMatchRule(ValidatableObject<string> fieldToBeValidated, string validationMessage, string regexPatternToBeMatched)
        {
            fieldToBeValidated.Validations.Add(new RegexPatternMatchRule<string>
            {
                ValidationMessage = validationMessage,
                RegexPatternTobeMatched = regexPatternToBeMatched
            });
        }

        /// <summary>
        /// Re-runs all attached rules on each edit, so messages update while typing.
        /// </summary>
        public void OnEmailEditing()
        {
            Email.Validate();
        }
    }
}
