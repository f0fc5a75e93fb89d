/*
 * Drives the account-creation screen where a customer enters a name as on their bill and an
 * account number. Each field is a ValidatableObject whose rule list is filled by the
 * AddValidations methods; ResetPage swaps in fresh objects and re-adds the rules. The Next command
 * checks both fields, looks the customer up through ICustomerService, then either shows a dialog
 * or moves to the credentials page. The other commands open help pages, show a tooltip or clear
 * the fields. Busy state is shown through IsActivityInProgress around each navigation or lookup.
 */
using DALSALIN.MAUI.Models;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.Maui.Controls;
using DALSALIN.MAUI.Exceptions;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.Validations;
using DALSALIN.MAUI.Validations.Common;
using DALSALIN.MAUI.Interfaces;
using Microsoft.Maui.Storage;
using DALSALIN.MAUI.Interfaces.ViewModels;
using DALSALIN.MAUI.Resx;

namespace DALSALIN.MAUI.ViewModels
{
    /// <summary>
    /// Commands are created once in the constructor and bound by the view; the async handlers are
    /// wrapped in lambdas so Command can invoke them.
    /// </summary>
    public class CreateAccountViewModel : ExtendedViewModelBase, ICreateAccountViewModel
    {
        private ICustomerService customerService;
        private readonly IHelper helper;
        /// <summary>
        /// Starts with an empty rule list; its rules exist only after AddValidationsToNameAsPerBill
        /// runs on the current instance.
        /// </summary>
        ValidatableObject<string> nameAsPerBill = new ValidatableObject<string>();
        ValidatableObject<string> accountNumber = new ValidatableObject<string>();
        /// <summary>
        /// Optional page name passed on to the credentials step; null means none is set.
        /// </summary>
        string destinationPage;

        public CreateAccountViewModel(
            IDalsalinNavigationService navigationService, IDialogService dialogService, IHelper helper,
            ICustomerService customerService) : base(navigationService, dialogService)
        {
            // These members belong to the base class; they are assigned here as well as through
            // the base constructor.
            this.navigationService = navigationService;
            this.dialogService = dialogService;
            this.helper = helper;
            this.customerService = customerService;

            AccountNumberHelpCommand = new Command(OnAccountNumberHelpTapped);
            NextCommand = new Command(async () => await OnNextClickedAsync());
            CancelCommand = new Command(OnCancelClicked);
            LoadMoreCommand = new Command(OnLoadMoreTapped);
            TapCreateAccountInfoIcon = new Command(OnTapCreateAccountInfoIcon);
            TapEnergyMoreHelp = new Command(async () => await OnTapEnergyMoreHelpAsync());
            TapOutageMoreHelp = new Command(async () => await OnTapOutageMoreHelpAsync());
            TapPaymentMoreHelp = new Command(async () => await OnTapPaymentMoreHelpAsync());
            ValidateNameCommand = new Command(OnNameAsPerBillChanging);
            ValidateAccountNumberCommand = new Command(OnAccountNumberChanging);
        }

        public string DestinationPage
        {
            get => destinationPage;
            set => SetProperty(ref destinationPage, value);
        }
        public ValidatableObject<string> NameAsPerBill
        {
            get => nameAsPerBill;
            set => SetProperty(ref nameAsPerBill, value);
        }
        public ValidatableObject<string> AccountNumber 
        {
            get => accountNumber;
            set => SetProperty(ref accountNumber, value);
        }

        public ICommand ValidateNameCommand { get; set; }
        public ICommand ValidateAccountNumberCommand { get; set; }
        public ICommand ValidateAccountNumberAndNameCommand { get; set; }
        public ICommand AccountNumberHelpCommand { get; set; }
        public ICommand NextCommand { get; set; }
        public ICommand CancelCommand { get; set; }
        public ICommand LoadMoreCommand { get; set; }
        public ICommand TapCreateAccountInfoIcon { get; set; }
        public ICommand TapEnergyMoreHelp { get; set; }
        public ICommand TapOutageMoreHelp { get; set; }
        public ICommand TapPaymentMoreHelp { get; set; }

        /// <summary>
        /// Order matters: the new objects must be assigned first, because the AddValidations
        /// methods add rules to the current backing fields. Calling an AddValidations method again
        /// without a reset would add the same rules twice.
        /// </summary>
        public void ResetPage()
        {
            NameAsPerBill = new ValidatableObject<string>();
            AccountNumber = new ValidatableObject<string>();
            AddValidationsToNameAsPerBill();
            AddValidationsToAccountNumber();
        }

        public async Task OnTapEnergyMoreHelpAsync() =>
            await helper.OpenUrlAsync("https://utility.example/savingsandenergycenter/Pages/default.aspx");

        public async Task OnTapOutageMoreHelpAsync()
        {
            IsActivityInProgress = true;
            // The second argument is passed to the FAQ page as its navigation parameter, here a
            // category name.
            await navigationService.NavigateToAsync("FAQResultsPage", "My Account");
            IsActivityInProgress = false;
        }
        
        public async Task OnTapPaymentMoreHelpAsync()
        {
            IsActivityInProgress = true;
            await navigationService.NavigateToAsync("FAQResultsPage", "Billing");
            IsActivityInProgress = false;
        }

        /// <summary>
        /// The pattern allows one or more non-digit characters, so "Jo Smith" passes and "Jo Smith
        /// 2" fails. Spaces count as non-digits.
        /// </summary>
        public void AddValidationsToNameAsPerBill()
        {
            nameAsPerBill.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = Constants.NameAsPerBillRequiredMessage
            });

            nameAsPerBill.Validations.Add(new RegexPatternMatchRule<string>
            {
                ValidationMessage = Constants.NameAsPerBillValidationErrorMessage, RegexPatternTobeMatched = "^\\D+$"
            });
        }

        /// <summary>
        /// Three rules apply together: the value must be present, contain digits only and have a
        /// length equal to Constants.AccountNumberLength, since both the minimum and maximum use
        /// that constant. For example, "12a4" fails the digit rule.
        /// </summary>
        public void AddValidationsToAccountNumber()
        {
            accountNumber.Validations.Add(new IsNotNullOrEmptyRule<string>
            {
                ValidationMessage = Constants.AccountNumberRequiredMessage
            });
            accountNumber.Validations.Add(new RegexPatternMatchRule<string>
            {
                RegexPatternTobeMatched = "^[0-9]+$", ValidationMessage = Constants.AccountNumberValidationErrorMessage
            });
            accountNumber.Validations.Add(new RangeValidationRule<string>
            {
                MinimumLength = Constants.AccountNumberLength, MaxLength = Constants.AccountNumberLength, ValidationMessage = Constants.AccountNumberValidationErrorMessage
            });
        }

        /// <summary>
        /// Bound to the field's change event so its messages update while the user types.
        /// </summary>
        public void OnNameAsPerBillChanging()
        {
            nameAsPerBill.Validate();
        }
        public void OnAccountNumberChanging()
        {
            accountNumber.Validate();
        }


        public void OnAccountNumberHelpTapped()
        {
        }

        /// <summary>
        /// Callback for the "account already exists" dialog. A false argument goes to the
        /// forgot-username page; true leaves the user on this page.
        /// </summary>
        private async Task DoActionAsync(bool tryAgain)
        {
            if (tryAgain is false)
            {
                await navigationService.NavigateToAsync("ForgotUsernamePage");
            }
        }

        public async Task OnNextClickedAsync()
        {
            try
            {
                IsActivityInProgress = true;
                // IsValid reflects the last validation run. When either field is not valid, the
                // else branch validates both fields so each one shows its own messages.
                if (NameAsPerBill.IsValid == true && AccountNumber.IsValid == true)
                {
                    var accountInfo = new CreateAccountInfo();
                    // Trailing spaces are trimmed before lookup, so "Jo Smith  " is sent as "Jo
                    // Smith"; the account number is sent unchanged.
                    accountInfo.NameAsPerBill = nameAsPerBill.Value.TrimEnd();
                    accountInfo.AccountNumber = accountNumber.Value;
                    CustomerLookUp customerLookUp = await customerService.GetBpIdAsync(accountInfo);
                    // A null lookup means no matching customer. A customer who already has a web
                    // account gets the choice dialog. Any other customer continues to the
                    // credentials step.
                    if (customerLookUp != null)
                    {
                        if (customerLookUp.hasWebAccount == true)
                        {
                            IsActivityInProgress = false;
                            await dialogService.ShowMessage("An online account already exists for that name and / or account number.", Constants.AlertTitle, "Try Again", "Forgot Username", async obj => await DoActionAsync(obj));
                            return;
                        }
                    }
                    else
                    {
                        IsActivityInProgress = false;
                        await dialogService.ShowMessage(Constants.CannotFindAccountContent, Constants.AlertTitle);
                        return;
                    }
                    // Clears the identity view model held by the app locator, so the next step
                    // starts without values left from an earlier attempt.
                    App.Locator.CreateAccountIdentityVM.ResetContents();
                    if (DestinationPage != null)
                    {
                        accountInfo.DestinationNavigationPage = DestinationPage;
                    }
                    // The busy flag stays set until this navigation completes and is cleared
                    // afterward.
                    await navigationService.NavigateToAsync("CreateAccountCredentialsPage", accountInfo);
                }
                else
                {
                    NameAsPerBill.Validate();
                    AccountNumber.Validate();
                }
                IsActivityInProgress = false;
            }
            catch (ServiceAuthenticationException ex)
            {
                IsActivityInProgress = false;
                // Uses the server's error message when one was returned, otherwise a generic
                // message. The next handler follows the same pattern for HTTP failures.
                await ShowAlertDialog(ex?.ErrorResponse?.Message ?? "We're sorry, something went wrong. Please try again.");
                return;
            }
            catch (HttpRequestExceptionEx ex)
            {
                IsActivityInProgress = false;
                await ShowAlertDialog(ex?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.");
                return;
            }
            catch (Exception e)
            {
                IsActivityInProgress = false;
                await ShowAlertDialog("We're sorry, something went wrong. Please try again.");
                // Only unexpected exceptions are logged to telemetry; the two typed failures above
                // are shown to the user without logging.
                App.Telemetry.Error(e, GetType(), nameof(OnNextClickedAsync));
            }
        }

        /// <summary>
        /// Replaces both fields with new empty objects; the property setters raise change
        /// notifications so the view clears.
        /// </summary>
        public void OnCancelClicked()
        {
            NameAsPerBill = new ValidatableObject<string>();
            AccountNumber = new ValidatableObject<string>();
        }

        public void OnLoadMoreTapped(object parameter)
        {
        }

        public void OnTapCreateAccountInfoIcon(object obj)
        {
            try
            {
                // The returned task is not awaited, so the catch sees only exceptions thrown
                // before ShowMessage returns its task.
                dialogService.ShowMessage(AppResources.AccountNumberToolTipText, "Account Number Information");
            }
            catch (Exception e)
            {
                App.Telemetry.Error(e, GetType(), nameof(OnTapCreateAccountInfoIcon));
            }
        }
    }
}
