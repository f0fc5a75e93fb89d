/*
 * Backs the guest payment form. An account number and a ZIP code are validated as the user edits
 * them, and the submit button is enabled only when both pass. Submitting sends them, together with
 * the unauthenticated session ID and transaction ID, to get a payment token that opens the
 * Paymentus page. Validation rules are attached only in ResetPage, which first replaces both
 * fields with fresh ValidatableObjects. The edit commands call OnAccountNumberChanging and
 * OnZipCodeEditing, which each validate one field and then call UpdateMakePaymentButtonStatus.
 */
using DALSALIN.MAUI.Extensions;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Interfaces.ViewModels;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Services.DTO.Request;
using DALSALIN.MAUI.Services.DTO.Response;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.Validations;
using System;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.Networking;
using CommunityToolkit.Mvvm.Input;

namespace DALSALIN.MAUI.ViewModels
{
    public class MakePaymentUnauthenticatedViewModel : ExtendedViewModelBase, IMakePaymentUnauthenticatedViewModel
    {
        private bool canEnableSubmitButton;
        /// <summary>
        /// Set at construction, and again by UpdateSessionId, to the UTC time of the last ID
        /// refresh.
        /// </summary>
        private DateTime sessionDetailsUpdatedTime;
        private IAccountService accountService;
        private IHelper helper;
        private IAppManager appManager;
        private ValidatableObject<string> accountNumber = new ValidatableObject<string>();
        private ValidatableObject<string> zipCode = new ValidatableObject<string>();
        
        public MakePaymentUnauthenticatedViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService, IAccountService accountService 
            ,IHelper helper, IAppManager appManager) 
            : base(navigationService, dialogService)
        {
            this.helper = helper;           
            this.accountService = accountService;
            this.appManager = appManager;

            MakePaymentCommand = new RelayCommand(async () => await OnMakePaymentClicked());
            ValidateAccountNumberCommand = new RelayCommand(OnAccountNumberChanging);
            ValidateZipCodeCommand = new RelayCommand(OnZipCodeEditing);
            sessionDetailsUpdatedTime = DateTime.UtcNow;
        }

        /// <summary>
        /// Update Session Id Before call the GeneratePaymentTokenUnauthenticated Api
        /// </summary>
        /// <returns></returns>
        public async Task UpdateSessionId()
        {
            await appManager.UpdateSessionAndTransactionIDsAsync(false);
            // The timestamp is recorded only after the update finishes, so a throwing update
            // leaves the earlier time in place.
            sessionDetailsUpdatedTime = DateTime.UtcNow;
        }

        /// <summary>
        /// Diaplay alert dialog 
        /// </summary>
        private async void DisplayAlert(string message)
        {
            // The method is async void, so callers do not wait for the dialog and
            // OnMakePaymentClicked returns while the alert is still open. The title and button
            // text are passed as empty strings.
            await ShowAlertDialog(message, "", "");
        }

        public ValidatableObject<string> AccountNumber
        {
            get => accountNumber;
            set => SetProperty(ref accountNumber, value);
        }

        public ValidatableObject<string> ZipCode
        {
            get => zipCode;
            set => SetProperty(ref zipCode, value);
        }

        public bool CanEnableSubmitButton
        {
            get { return canEnableSubmitButton; }
            set
            {
                SetProperty(ref canEnableSubmitButton, value);
            }
        }


        public ICommand MakePaymentCommand { get; set; }

        public ICommand ValidateAccountNumberCommand { get; set; }

        public ICommand ValidateZipCodeCommand { get; set; }
        
        /// <summary>
        /// On make payment clicked task
        /// </summary>
        /// <returns></returns>
        public async Task OnMakePaymentClicked()
        {

            // The busy flag is set first and then cleared by hand on each exit path below, because
            // there is no finally block.
            this.IsActivityInProgress = true;
            if (!NetworkHelper.hasNetworkAccess())
            {
                this.IsActivityInProgress = false;
                await ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert,AppResources.OKParameter);
                return;
            }
            else
            {
                // Both the unauthenticated session ID and the transaction ID must be non-empty in
                // AppSession. Otherwise no token is requested and the session-ID alert is shown.
                if (!String.IsNullOrEmpty(AppSession.SessionIDForUnauthenticated) && !String.IsNullOrEmpty(AppSession.TransactionID))
                {
                    try
                    {
                        var paymentTokenResponse = await accountService.GetGuestPaymentTokenAsync(this.accountNumber.Value, this.zipCode.Value, AppSession.SessionIDForUnauthenticated, AppSession.TransactionID);
                        
                        await NavigateToPaymentusAsync(paymentTokenResponse);
                        // The flag clears only after navigation to the Paymentus page finishes.
                        this.IsActivityInProgress = false;
                    }
                    catch (HttpRequestExceptionEx ex)
                    {
                        this.IsActivityInProgress = false;
                        // Service errors show the server's message when one is present and a
                        // generic apology otherwise. Unlike other exceptions, they are not sent to
                        // telemetry.
                        DisplayAlert(ex?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.");
                    }
                    catch(Exception ex)
                    {
                        App.Telemetry.Error(ex, this.GetType(), "OnMakePaymentClicked");
                        this.IsActivityInProgress = false;
                        DisplayAlert("We're sorry, something went wrong. Please try again.");
                    }
                }
                else
                {
                    this.IsActivityInProgress = false;
                    DisplayAlert(AppResources.UnableToGetSessionId);
                }
            }
        }

        /// <summary>
        /// Navigate to PaymentusRedirectWebPage
        /// </summary>
        /// <param name="paymentTokenResponse"></param>
        /// <returns></returns>
        public async Task NavigateToPaymentusAsync(PaymentTokenResponse paymentTokenResponse)
        {
            PaymentusWebViewRequest paymentRequest = new PaymentusWebViewRequest();
            paymentRequest.SSOToken = paymentTokenResponse.SSOToken;
            // The guest URL is built only from the redirect URL and the SSO token, with no action
            // name as in the signed-in flow.
            paymentRequest.Destination = App.Locator.PaymentusHelper.GenerateGuestRedirectURL(paymentTokenResponse.RedirectURL, paymentTokenResponse.SSOToken);
            await navigationService.NavigateToAsync("PaymentusRedirectWebPage", paymentRequest);
        }

        /// <summary>
        /// Validate whether Account and Zip Number field populated or not. Then return
        /// true/false accordingly.
        /// </summary>
        /// <returns></returns>
        public bool IsAllFieldsValid()
        {
            return accountNumber.IsValid == true
                && zipCode.IsValid == true;
        }

        /// <summary>
        /// Add validations for Account Number
        /// </summary>
        public void AddValidationsToAccountNumber()
        {
            // The rules are: non-empty, digits only (the pattern needs at least one digit), and a
            // range check with AccountNumberLength as both bounds.
            helper.AddIsNullOrEmptyRule(accountNumber, Constants.AccountNumberRequiredMessage);
            helper.AddRegexPatternMatchRule(accountNumber, Constants.AccountNumberValidationErrorMessage, "^[0-9]+$");
            helper.AddRangeValidationRule(accountNumber, Constants.AccountNumberLength, Constants.AccountNumberLength, Constants.AccountNumberValidationErrorMessage);
        }

        /// <summary>
        /// Add validations for Zip Code
        /// </summary>
        public void AddValidationRulesToZipCode()
        {
            helper.AddIsNullOrEmptyRule(zipCode, Constants.ZipCodeRequiredMessage);
            // The pattern also matches an empty string, so an empty value is caught by the
            // null-or-empty rule, not by the pattern. The range check runs from 5 to
            // ZipCodeMaxLength.
            helper.AddRegexPatternMatchRule(zipCode, Constants.ZipCodeInvalidMessage, "^[0-9]*$");
            helper.AddRangeValidationRule(zipCode, 5, Constants.ZipCodeMaxLength, Constants.ZipCodeLengthErrorMessage);
        }

        /// <summary>
        /// Update Payment Button Status (Whether Its enable or not)
        /// </summary>
        public void UpdateMakePaymentButtonStatus()
        {
            // The setter is called only when the flag differs from the current validity, so no
            // change notice is raised otherwise. For example, a false flag with both fields valid
            // flips it to true.
            if(canEnableSubmitButton != IsAllFieldsValid())
            {
                CanEnableSubmitButton = !canEnableSubmitButton;
            }
        }

        /// <summary>
        /// Validate account number and update make payment button status
        /// </summary>
        public void OnAccountNumberChanging()
        {
            accountNumber.Validate();
            UpdateMakePaymentButtonStatus();
        }

        /// <summary>
        /// Validate zip code and update make payment button status
        /// </summary>
        public void OnZipCodeEditing()
        {
            zipCode.Validate();
            UpdateMakePaymentButtonStatus();
        }

        /// <summary>
        /// Reset page
        /// </summary>
        public void ResetPage()
        {
            // Fresh objects are assigned through the properties so bindings see the new instances.
            // Rules are added afterwards, and then the button state is recomputed.
            AccountNumber = new ValidatableObject<string>();
            ZipCode = new ValidatableObject<string>();
            AddValidationsToAccountNumber();
            AddValidationRulesToZipCode();
            UpdateMakePaymentButtonStatus();
        }
    }
}
