/*
 * Backs the paperless-billing opt-out screen: it loads the customer's name, email and accounts,
 * selects an account, and sends the un-enrollment request for that account. OnLoadInitializer
 * first clears the page, then refills Accounts and assigns SelectedAccount, whose setter runs
 * ContractAccountSelectionChanged to fill AccountNumber and the address fields.
 * OptOutAcceptCommand then un-enrolls whatever AccountNumber holds and, on success, shows the
 * confirmation popup. Loading, selection and the opt-out call all use the one IsActivityInProgress
 * flag, and the opt-out returns early while it is set. The selected account is saved through
 * IAppManager as the last viewed account and is preferred on the next load.
 */
using System.Collections.ObjectModel;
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

public class EbillUnenrollViewModel : ExtendedViewModelBase
{
    private readonly IAppManager appManager;
    private readonly IAccountService accountService;
    private readonly ICustomerService customerService;
    private string popUpEmailConcatString;
    private string email;
    private string accountNumber;
    private string accountName;
    private string address;
    private string unitNumber;
    private string addressLine2;
    private string paymentBalance;
    private ObservableCollection<AccountInfo> accounts = [];
    private bool isAccountsPickerIconVisible;
    public AccountInfo selectedAccount;
    private bool isMakePaymentBalanceControlContentVisible;
    private IInteractionRecord interactionRecord;
    private bool isConfirmationPopUpVisible;

    public EbillUnenrollViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService, IAccountService accountService, ICustomerService customerService, IAppManager appManager, IInteractionRecord interactionRecord)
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
        this.OptOutAcceptCommand = new RelayCommand(async () => await this.OpenOptOutConfirmationPopUp());
        // Cancelling and acknowledging the confirmation both just navigate back one page.
        this.OptOutCancelCommand = new RelayCommand(async () => await this.GoBackToBillSettingPageAsync());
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
    /// Un-enrolls the displayed AccountNumber. A successful response shows the popup, runs the
    /// optional focus callback and writes an interaction record. A null or unsuccessful response
    /// gets the generic alert. A tap while a load or a selection is running is ignored.
    /// </summary>
    public async Task OpenOptOutConfirmationPopUp()
    {
        if (this.IsActivityInProgress)
        {
            return;
        }

        try
        {
            this.IsActivityInProgress = true;
            var response = await this.accountService.UnEnrollEBill(this.AccountNumber);
            if (response != null)
            {
                if (response.successful)
                {
                    this.IsConfirmationPopUpVisible = true;
                    this.SetPopupSemanticFocus?.Invoke();
                    // The record is written after the popup is shown, so if this call throws, the
                    // popup stays up while a catch block shows an alert.
                    await this.interactionRecord.CreateAsync(new AccountInteractionRecord { InteractionType = Constants.InteractionRecord.InteractionType.UnEnrollPaperlessBilling });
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
            await this.ShowAlertDialog(ex?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.", AppResources.Error);
        }
        catch (Exception ex)
        {
            await this.ShowAlertDialog("We're sorry, something went wrong. Please try again.");
            App.Telemetry.Error(ex, this.GetType(), nameof(this.OpenOptOutConfirmationPopUp));
        }
        finally
        {
            // Cleared on every path so that a later tap can retry.
            this.IsActivityInProgress = false;
        }
    }
    public ProfileInfo CurrentProfile { get; set; }

    /// <summary>
    /// Re-entrancy guard for ContractAccountSelectionChanged; a call that arrives while it is true
    /// returns without doing anything.
    /// </summary>
    public bool IsContractAccountChangedInProgress { get; set; }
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

    public string PaymentBalance
    {
        get
        {
            return this.paymentBalance;
        }

        // Non-empty input must parse as a double, and the sign goes before the dollar sign: "-40"
        // becomes "-$40" and "40.25" becomes "$40.25". Null or empty input stores "$", which is
        // what ResetPage leaves behind.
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
            // The handler starts only when SetProperty reports a change. Its task is discarded,
            // but with no await in its try block it completes before this setter returns unless it
            // fails.
            if (this.SetProperty(ref this.selectedAccount, value, nameof(this.SelectedAccount)))
            {
                _ = this.ContractAccountSelectionChanged(value).ConfigureAwait(false);
            }
        }
    }

    public RelayCommand<object> TapAccountsDropDownIcon { get; set; }
    public RelayCommand OptOutCancelCommand { get; set; }
    public RelayCommand OptOutAcceptCommand { get; set; }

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
    public RelayCommand ConfirmationOkCommand { get; set; }

    /// <summary>
    /// Clears the page, reloads the name, profile and accounts, then selects an account again;
    /// useCache is forwarded to each service call. Only the name lookup may fail quietly, and that
    /// failure is logged. Any later failure skips the rest and shows an alert.
    /// </summary>
    public async Task OnLoadInitializer(bool useCache = true)
    {
        try
        {
            this.IsActivityInProgress = true;
            // The full reset empties AccountName and the account list first, so if the name lookup
            // below fails, the name stays blank.
            this.ResetPage(string.Empty);
            try
            {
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

            this.CurrentProfile = await this.customerService.GetProfileInfoAsync(App.Locator.CredentialsService.AuthToken, useCache);
            // A null profile throws here into the generic catch, which leaves Accounts empty after
            // the reset above.
            this.Email = this.CurrentProfile.EmailAddress;
            this.PopUpEmailConcatString = AppResources.OptOutPopUpText1 + " " + this.Email;
            // When no accounts are returned, the list stays empty from the reset and no selection
            // is made.
            if (response?.Accounts?.Count > 0)
            {
                if (response.Accounts.Count > 1)
                {
                    this.IsAccountsPickerIconVisible = true;
                }
                else
                {
                    this.IsAccountsPickerIconVisible = false;
                }

                // The same collection instance is cleared and refilled rather than replaced, so
                // bindings to Accounts see item changes, not a new property value.
                this.Accounts.Clear();
                foreach (var account in response.Accounts)
                {
                    this.Accounts.Add(account);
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

                // If nothing was stored, or the stored account is no longer in the list, the first
                // account is chosen and saved as the last viewed account.
                if (lastViewedAccount is null || !isLastViewedAccountInList)
                {
                    lastViewedAccount = this.Accounts.FirstOrDefault();
                    this.appManager.SaveLastViewedAccountToLocalDB(lastViewedAccount);
                }

                // Assigned on every load that has accounts, but the setter runs the selection
                // handler only when SetProperty sees a value different from the current
                // SelectedAccount.
                this.SelectedAccount = lastViewedAccount;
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
    /// After trimming, only the exact, case-sensitive value "AccountsSelectionChange" clears just
    /// the account number and balance. Any other value, including empty, also clears the name,
    /// address lines and account list. UnitNumber is not cleared on either path; it changes only
    /// when a selection is applied. A null type throws on Trim and is only logged.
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
    /// Copies the chosen account into the bound fields and saves it as the last viewed account; a
    /// null value only toggles the guard.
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
                // Emptied first because the city below is appended with +=.
                this.AddressLine2 = string.Empty;
                this.IsActivityInProgress = true;
                this.ResetPage("AccountsSelectionChange");
                this.appManager.SaveLastViewedAccountToLocalDB(value);
                this.appManager.IsUserNavigatingThroughSpecificContractAccount = true;
                this.AccountNumber = value.AccountNumber.Trim();
                // A missing address object leaves Address null. An account with a null
                // AccountNumber throws on the line above and ends in the generic catch.
                this.Address = value.unFormattedAddress?.line_1?.Trim();
                if (!string.IsNullOrEmpty(value?.unFormattedAddress?.city))
                {
                    this.AddressLine2 += value.unFormattedAddress.city.Trim();
                }

                // State and postal code are added only together, so "Springfield", "IL" and
                // "62701" give "Springfield, IL 62701"; with either of the last two missing, only
                // the city remains.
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
    /// Gives focus to the Picker passed as the command parameter; a parameter of any other type
    /// fails the cast, and that failure is only logged.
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
