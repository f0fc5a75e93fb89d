/*
 * Backs the paperless-billing sign-up screen: it loads the customer's name, email and accounts,
 * picks the account to show, and sends the enrollment request for that account. OnLoadInitializer
 * fills Accounts and assigns SelectedAccount, whose setter runs ContractAccountSelectionChanged to
 * copy the account number and address into bound properties. AcceptSignUpCommand then enrolls
 * whatever AccountNumber holds, so it relies on an earlier load and selection. Loading, selection
 * and enrollment all use the one IsActivityInProgress flag, and enrollment returns early while it
 * is set. The chosen account is read from and saved to the local store through IAppManager as the
 * last viewed account.
 */
using System.Collections.ObjectModel;
using System.Net;
using System.Reflection;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Controls;
using DALSALIN.MAUI.Exceptions;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Models.Account;
using DALSALIN.MAUI.Providers;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Utilities;

namespace DALSALIN.MAUI.ViewModels;

public class EbillEnrollViewModel : ExtendedViewModelBase
{
    private readonly IAppManager appManager;
    private readonly IAccountService accountService;
    private readonly ICustomerService customerService;
    private string email;
    private string accountNumber;
    private string accountName;
    private string address;
    private string unitNumber;
    private string addressLine2;
    private string paymentBalance;
    private ObservableCollection<AccountInfo> accounts = [];
    private string popUpEmailConcatString;
    private bool isAccountsPickerIconVisible;
    public AccountInfo selectedAccount;
    private bool isMakePaymentBalanceControlContentVisible;
    private readonly IInteractionRecord interactionRecord;
    private bool isConfirmationPopUpVisible;

    public EbillEnrollViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService, IAccountService accountService, ICustomerService customerService, IAppManager appManager, IInteractionRecord interactionRecord)
        : base(navigationService, dialogService)
    {
        this.appManager = appManager;
        this.accountService = accountService;
        this.customerService = customerService;
        this.interactionRecord = interactionRecord;
        this.IsConfirmationPopUpVisible = false;
        // The command parameter is passed on unchanged; ExecuteTapAccountsDropDownIcon only acts
        // on it if it is a Picker.
        this.TapAccountsDropDownIcon = new RelayCommand<object>(obj => ExecuteTapAccountsDropDownIcon(obj));
        this.AcceptSignUpCommand = new RelayCommand(async () => await this.OpenConfirmationPopUpAsync());
        // Declining and acknowledging the confirmation both only navigate back one page; neither
        // changes any enrollment state.
        this.NoThanksCommand = new RelayCommand(async () => await this.GoBackToBillSettingPageAsync());
        this.ConfirmationOkCommand = new RelayCommand(async () => await this.GoBackToBillSettingPageOnConfirmAsync());
    }

    private async Task GoBackToBillSettingPageAsync()
    {
        await this.navigationService.GoBackAsync();
    }

    private async Task GoBackToBillSettingPageOnConfirmAsync()
    {
        await this.navigationService.GoBackAsync();
    }

    /// <summary>
    /// Enrolls the currently displayed AccountNumber and, on a successful response, shows the
    /// confirmation popup and writes an interaction record. Because IsActivityInProgress is also
    /// set while loading and while applying a selection, a tap during either is ignored rather than
    /// queued.
    /// </summary>
    public async Task OpenConfirmationPopUpAsync()
    {
        if (this.IsActivityInProgress)
        {
            return;
        }

        try
        {
            this.IsActivityInProgress = true;
            var response = await this.accountService.EnrollEBill(this.AccountNumber);
            // A null response and a response whose successful flag is false get the same generic
            // alert.
            if (response != null)
            {
                if (response.successful)
                {
                    this.IsConfirmationPopUpVisible = true;
                    this.SetPopupSemanticFocus?.Invoke();
                    await this.interactionRecord.CreateAsync(new AccountInteractionRecord { InteractionType = Constants.InteractionRecord.InteractionType.EnrollPaperlessBilling });
                }
                else
                {
                    await this.ShowAlertDialog("We're sorry, something went wrong. Please try again.");
                }
            }
            else
            {
                await this.ShowAlertDialog("We're sorry, something went wrong. Please try again.");
            }
        }
        catch (HttpRequestExceptionEx ex)
        {
            // A 403 from the enroll call gets its own title and text about the conflicting
            // program; any other HTTP failure shows the server's message, falling back to the
            // generic text when the exception carries no details.
            string errorMessage = null;
            var errorTitle = AppResources.Error;
            if (ex?.HttpCode is HttpStatusCode.Forbidden)
            {
                errorMessage = "You are already enrolled in another paperless billing program through your bank. To sign up for DALSALIN’s paperless billing, you’ll need to un-enroll from your current program.";
                errorTitle = "We're sorry.";
            }
            else
            {
                errorMessage = ex?.ErrorDetails?.Message;
            }

            await this.ShowAlertDialog(errorMessage ?? "We're sorry, something went wrong. Please try again.", errorTitle);
        }
        catch (Exception ex)
        {
            await this.ShowAlertDialog("We're sorry, something went wrong. Please try again.");
            App.Telemetry.Error(ex, this.GetType(), nameof(this.OpenConfirmationPopUpAsync));
        }
        finally
        {
            // Cleared on every path so that a later tap can retry.
            this.IsActivityInProgress = false;
        }
    }
    public string PopUpEmailConcatString
    {
        get
        {
            return this.popUpEmailConcatString;
        }

        set
        {
            this.SetProperty(ref this.popUpEmailConcatString, value, nameof(this.PopUpEmailConcatString));
        }
    }

    /// <summary>
    /// Re-entrancy guard for ContractAccountSelectionChanged; while it is true, further selection
    /// changes are dropped rather than processed.
    /// </summary>
    public bool IsContractAccountChangedInProgress { get; set; }

    public string Email
    {
        get
        {
            return this.email;
        }

        set
        {
            this.SetProperty(ref this.email, value, nameof(this.Email));
        }
    }

    public string AccountName
    {
        get { return this.accountName; }
        set { this.SetProperty(ref this.accountName, value, nameof(this.AccountName)); }
    }

    public string AccountNumber
    {
        get { return this.accountNumber; }
        set { this.SetProperty(ref this.accountNumber, value, nameof(this.AccountNumber)); }
    }

    public string Address
    {
        get { return this.address; }
        set { this.SetProperty(ref this.address, value, nameof(this.Address)); }
    }

    public string UnitNumber
    {
        get { return this.unitNumber; }
        set { this.SetProperty(ref this.unitNumber, value, nameof(this.UnitNumber)); }
    }

    public string AddressLine2
    {
        get { return this.addressLine2; }
        set { this.SetProperty(ref this.addressLine2, value, nameof(this.AddressLine2)); }
    }

    public ProfileInfo CurrentProfile { get; set; }

    public string PaymentBalance
    {
        get
        {
            return this.paymentBalance;
        }

        set
        {
            if (!string.IsNullOrEmpty(value))
            {
                var amt = Convert.ToDouble(value) >= 0 ? this.paymentBalance = "$" : "-$";
                this.SetProperty(ref this.paymentBalance, $"{amt}{Math.Abs(Convert.ToDouble(value))}", nameof(this.PaymentBalance));
            }
            else
            {
                this.SetProperty(ref this.paymentBalance, "$" + value, nameof(this.PaymentBalance));
            }
        }
    }

    public bool IsMakePaymentBalanceControlContentVisible
    {
        get
        {
            return this.isMakePaymentBalanceControlContentVisible;
        }

        set
        {
            this.SetProperty(ref this.isMakePaymentBalanceControlContentVisible, value, nameof(this.IsMakePaymentBalanceControlContentVisible));
        }
    }

    public bool IsAccountsPickerIconVisible
    {
        get
        {
            return this.isAccountsPickerIconVisible;
        }

        set
        {
            this.SetProperty(ref this.isAccountsPickerIconVisible, value, nameof(this.IsAccountsPickerIconVisible));
        }
    }

    public ObservableCollection<AccountInfo> Accounts
    {
        get
        {
            return this.accounts;
        }

        set
        {
            this.SetProperty(ref this.accounts, value, nameof(this.Accounts));
        }
    }
    
    public AccountInfo SelectedAccount
    {
        get
        {
            return this.selectedAccount;
        }

        set
        {
            // The selection handler runs only when SetProperty reports a new value. Its task is
            // discarded, but since nothing in its try block awaits, it finishes before this setter
            // returns on the normal path.
            if (this.SetProperty(ref this.selectedAccount, value, nameof(this.SelectedAccount)))
            {
                _ = this.ContractAccountSelectionChanged(value).ConfigureAwait(false);
            }
        }
    }

    public RelayCommand<object> TapAccountsDropDownIcon { get; set; }
    public RelayCommand AcceptSignUpCommand { get; set; }
    public RelayCommand NoThanksCommand { get; set; }
    public RelayCommand ConfirmationOkCommand { get; set; }

    public bool IsConfirmationPopUpVisible
    {
        get
        {
            return this.isConfirmationPopUpVisible;
        }

        set
        {
            this.SetProperty(ref this.isConfirmationPopUpVisible, value, nameof(this.IsConfirmationPopUpVisible));
        }
    }

    /// <summary>
    /// Optional callback run right after the confirmation popup becomes visible; when unset, the
    /// call is skipped.
    /// </summary>
    public Action SetPopupSemanticFocus { get; set; }
    /// <summary>
    /// Loads the name, profile email and accounts, then chooses an account; useCache is forwarded
    /// unchanged to each service call. The name lookup has its own try, so a failure there is only
    /// logged and loading continues. Any later failure skips the rest and shows an alert.
    /// </summary>
    public async Task OnLoadInitializer(bool useCache = true)
    {
        try
        {
            this.IsActivityInProgress = true;
            try
            {
                // The full name cached in Settings is reused when present; otherwise it is fetched
                // and written back to Settings.
                if (string.IsNullOrEmpty(Settings.UserFullName))
                {
                    var userDetails = await this.customerService.GetCustomerNameAsync(App.Locator.CredentialsService.AuthToken, useCache);
                    this.AccountName = userDetails?.FullName;
                    Settings.UserFullName = this.AccountName;
                }
                else
                {
                    this.AccountName = Settings.UserFullName;
                }
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, this.GetType(), nameof(this.OnLoadInitializer));
            }

            var response = await this.accountService.GetAcountsAsync(App.Locator.CredentialsService.AuthToken, useCache);
            await this.customerService.GetProfileInfoAsync(App.Locator.CredentialsService.AuthToken, useCache);
            var profileInfo = await this.customerService.GetProfileInfoAsync(App.Locator.CredentialsService.AuthToken, useCache);
            this.CurrentProfile = profileInfo;
            // A null profile throws here and ends in the generic catch, so in that case the
            // account list below is never loaded.
            this.Email = this.CurrentProfile.EmailAddress;
            this.PopUpEmailConcatString = AppResources.SignMeUpPopUpText1 + " " + this.Email;

            // When no accounts are returned, Accounts, SelectedAccount and the picker icon keep
            // their previous values.
            if (response?.Accounts?.Count > 0)
            {
                // The dropdown icon is shown only when there is more than one account to choose
                // from.
                if (response.Accounts.Count > 1)
                {
                    this.IsAccountsPickerIconVisible = true;
                }
                else
                {
                    this.IsAccountsPickerIconVisible = false;
                }

                var NewAccounts = new ObservableCollection<AccountInfo>();
                foreach (var account in response.Accounts)
                {
                    NewAccounts.Add(account);
                }

                // The bound collection is swapped only when the count changes or when none of the
                // new account numbers occurs in the current list; otherwise the existing instance
                // is kept. For example, two old accounts against three new ones always replaces
                // it.
                if (NewAccounts.Count != this.Accounts.Count || !NewAccounts.Any(q => this.Accounts.Any(p => p.AccountNumber == q.AccountNumber)))
                {
                    this.Accounts = NewAccounts;
                }

                var lastViewedAccount = this.appManager.GetLastViewedAccountFromLocalDB();
                var isLastViewedAccountInList = false;

                // Account numbers are compared after trimming both sides, so numbers that differ
                // only in surrounding spaces still match. An account in the list with a null
                // number makes Trim throw into the generic catch.
                if (lastViewedAccount != null &&
                    this.accounts.Where(x => x.AccountNumber.Trim() == lastViewedAccount.AccountNumber?.Trim()).ToList().Count > 0)
                {
                    isLastViewedAccountInList = true;
                }

                // If nothing was stored, or the stored account is no longer among the user's
                // accounts, the first account becomes the choice and is saved so the next load
                // starts from it.
                if (lastViewedAccount is null || !isLastViewedAccountInList)
                {
                    lastViewedAccount = this.Accounts.FirstOrDefault();
                    this.appManager.SaveLastViewedAccountToLocalDB(lastViewedAccount);
                }

                // Assigning only when the number differs keeps the selection handler from running
                // again for the same account; in that case AccountNumber and the address fields
                // keep what they already hold.
                if (this.SelectedAccount?.AccountNumber != lastViewedAccount?.AccountNumber)
                {
                    this.SelectedAccount = lastViewedAccount;
                }

                this.appManager.IsUserNavigatingThroughSpecificContractAccount = true;
            }
        }
        catch (HttpRequestExceptionEx ex)
        {
            // The flag is cleared before the alert is awaited, so IsActivityInProgress is already
            // false while the dialog is up; the finally block clears it again.
            this.IsActivityInProgress = false;
            await this.ShowAlertDialog(ex?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.", AppResources.Error);
        }
        catch (Exception ex)
        {
            this.IsActivityInProgress = false;
            await this.ShowAlertDialog("We're sorry, something went wrong. Please try again.", AppResources.Error);
            App.Telemetry.Error(ex, this.GetType(), nameof(this.OnLoadInitializer));
        }
        finally
        {
            this.IsActivityInProgress = false;
        }
    }
    /// <summary>
    /// After trimming, only the exact, case-sensitive value "AccountsSelectionChange" limits the
    /// reset to the per-account fields. Any other value also clears the name, address fields and
    /// account list. PaymentBalance goes through its setter, so it becomes "$" rather than empty. A
    /// null type throws on Trim and is only logged.
    /// </summary>
    public void ResetPage(string type)
    {
        try
        {
            if (string.Equals(type.Trim(), "AccountsSelectionChange"))
            {
                this.AccountNumber = string.Empty;
                this.PaymentBalance = string.Empty;
            }
            else
            {
                this.AccountName = string.Empty;
                this.AccountNumber = string.Empty;
                this.Address = string.Empty;
                this.UnitNumber = string.Empty;
                this.AddressLine2 = string.Empty;
                this.Accounts.Clear();
                this.PaymentBalance = string.Empty;
            }
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, this.GetType(), MethodBase.GetCurrentMethod()?.Name);
        }
    }

    /// <summary>
    /// Copies the chosen account's number and address into the bound fields and saves it as the
    /// last viewed account. A null value does nothing besides toggling the guard.
    /// </summary>
    public async Task ContractAccountSelectionChanged(Models.AccountInfo value)
    {
        if (this.IsContractAccountChangedInProgress)
        {
            return;
        }

        try
        {
            this.IsContractAccountChangedInProgress = true;
            if (value != null)
            {
                // AddressLine2 is emptied first because the city below is appended with +=.
                this.AddressLine2 = string.Empty;
                this.IsActivityInProgress = true;
                this.ResetPage("AccountsSelectionChange");
                this.appManager.SaveLastViewedAccountToLocalDB(value);
                this.appManager.IsUserNavigatingThroughSpecificContractAccount = true;
                // An account with a null AccountNumber throws here and ends in the generic catch,
                // which alerts and logs.
                this.AccountNumber = value.AccountNumber.Trim();
                this.Address = value.unFormattedAddress?.line_1?.Trim();
                // A missing address object leaves the second line empty, as with line_1 above.
                if (!string.IsNullOrEmpty(value?.unFormattedAddress?.city))
                {
                    this.AddressLine2 += value.unFormattedAddress.city.Trim();
                }

                // State and postal code are added only together. For example, city "Springfield",
                // state "IL" and postal "62701" give "Springfield, IL 62701"; with either of the
                // last two missing, the line holds just the city.
                if (!string.IsNullOrEmpty(value?.unFormattedAddress?.state))
                {
                    if (!string.IsNullOrEmpty(value?.unFormattedAddress?.postal_code))
                    {
                        this.AddressLine2 = this.AddressLine2 + ", " + value.unFormattedAddress.state + " " + value.unFormattedAddress.postal_code;
                    }
                }

                this.UnitNumber = value.UnitNumberDescription;
            }
        }
        catch (HttpRequestExceptionEx)
        {
            this.IsActivityInProgress = false;
            await this.ShowAlertDialog("We're sorry, something went wrong. Please try again.", AppResources.Error);
        }
        catch (Exception ex)
        {
            this.IsActivityInProgress = false;
            await this.ShowAlertDialog("We're sorry, something went wrong. Please try again.", AppResources.Error);
            App.Telemetry.Error(ex, this.GetType(), nameof(this.ContractAccountSelectionChanged));
        }
        finally
        {
            this.IsContractAccountChangedInProgress = false;
            // IsActivityInProgress is reset only when this call set it, so a null selection leaves
            // the caller's busy state alone.
            if (value != null)
            {
                this.IsActivityInProgress = false;
            }
        }
    }

    /// <summary>
    /// Gives focus to the Picker passed as the command parameter; anything else fails the cast, and
    /// that failure is only logged.
    /// </summary>
    public void ExecuteTapAccountsDropDownIcon(object obj)
    {
        try
        {
            var picker = (Picker)obj;
            picker.Focus();
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, this.GetType(), MethodBase.GetCurrentMethod()?.Name);
        }
    }
}
