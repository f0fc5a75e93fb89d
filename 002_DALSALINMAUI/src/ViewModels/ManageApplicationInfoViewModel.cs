/*
 * Drives a page that shows one saved application draft next to the contract account currently in
 * use. On each appearance it clears the account fields, reloads the last viewed account from local
 * storage, fills the name, address and picker fields from the session accounts, and copies the
 * draft's address and date into display properties. It expects Application to be assigned before
 * the page appears, since loading reads it directly. A different account arriving in a
 * SelectedAccountChanged message while this page is current is stored as last viewed, and the page
 * navigates back. Commands delete the draft after confirmation, resume it in the app or in an
 * authenticated web view, or go back.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Controls;
using DALSALIN.MAUI.Messages;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Models.Sitecore;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Services.DTO.Request;
using DALSALIN.MAUI.Utilities;

namespace DALSALIN.MAUI.ViewModels;

public class ManageApplicationInfoViewModel : ExtendedViewModelBase
{
    private readonly ICustomerService customerService;
    private readonly IAccountService accountService;
    private readonly ISitecoreContentService sitecoreContentService;
    private readonly DALSALIN.MAUI.Interfaces.IAppManager appManager;
    /// <summary>
    /// Shared drafts handler from ApplicationDraftsHandler.Instance. It stays unassigned if
    /// Instance throws in the constructor. Delete and resume both call it.
    /// </summary>
    private readonly ApplicationDraftsHandler applicationDraftsHandler;

    private ObservableCollection<AccountInfo> accounts = new();

    public PartialStartServiceApplicationItem SitecoreContent
    {
        get => sitecoreContent;
        set => SetProperty(ref sitecoreContent, value);
    }

    public ObservableCollection<AccountInfo> Accounts
    {
        get => accounts;
        set => SetProperty(ref accounts, value);
    }

    public ApplicationDraft Application
    {
        get => application;
        set => SetProperty(ref application, value);
    }

    public AccountInfo SelectedAccount
    {
        get => selectedAccount;
        set
        {
            // SetProperty assigns the field and returns true only when the value changes. The
            // field is already assigned when the change handler runs, so that handler's
            // account-number comparison matches and it neither saves nor navigates.
            if (SetProperty(ref selectedAccount, value))
            {
                _ = ContractAccountSelectionChangedAsync(value);
            }
        }
    }

    public string AccountName
    {
        get => accountName;
        set => SetProperty(ref accountName, value);
    }

    public string AccountNumber
    {
        get => accountNumber;
        set => SetProperty(ref accountNumber, value);
    }

    public string Address
    {
        get => address;
        set => SetProperty(ref address, value);
    }

    public string AddressLine2
    {
        get => addressLine2;
        set => SetProperty(ref addressLine2, value);
    }

    public string UnitNumber
    {
        get => unitNumber;
        set => SetProperty(ref unitNumber, value);
    }

    public string AccountFirstName
    {
        get => accountFirstName;
        set => SetProperty(ref accountFirstName, value);
    }
    public string ApplicationDate
    {
        get => applicationDate;
        set => SetProperty(ref applicationDate, value);
    }    
    public string ApplicationAddress
    {
        get => applicationAddress;
        set => SetProperty(ref applicationAddress, value);
    }
    public bool IsAccountsPickerIconVisible
    {
        get => isAccountsPickerIconVisible;
        set => SetProperty(ref isAccountsPickerIconVisible, value);
    }

    public bool IsMakePaymentBalanceControlContentVisible { get; set; }

    public RelayCommand<object> TapAccountsDropDownIcon { get; set; }
    public RelayCommand TapResumeToApplication { get; set; }
    public RelayCommand TapDeleteApplication { get; set; }
    public RelayCommand TapBackToApplications { get; set; }

    bool isAccountsPickerIconVisible;
    string accountName;
    string accountNumber;
    string address;
    string addressLine2;
    string unitNumber;
    string accountFirstName;
    string applicationDate;    
    string applicationAddress;    
    AccountInfo selectedAccount;
    ApplicationDraft application;
    PartialStartServiceApplicationItem sitecoreContent;

    public ManageApplicationInfoViewModel(
        DALSALIN.MAUI.Interfaces.IDalsalinNavigationService navigationService,
        DALSALIN.MAUI.Interfaces.IDialogService dialogService,
        IAccountService accountService,
        DALSALIN.MAUI.Interfaces.IAppManager appManager,
        ICustomerService customerService,
        ISitecoreContentService sitecoreContentService)
        : base(navigationService, dialogService)
    {
        this.appManager = appManager;
        this.accountService = accountService;
        this.customerService = customerService;
        this.appManager = appManager;
        this.sitecoreContentService = sitecoreContentService;

        // Resolves to null when the app has no Sitecore content loaded. The delete dialogs read
        // their texts from this object.
        SitecoreContent = App.SitecoreContent?.PartialStartServiceApplicationItem;

        TapAccountsDropDownIcon = new RelayCommand<object>(obj => ExecuteTapAccountsDropDownIcon(obj));
        TapResumeToApplication = new RelayCommand(() => ExecuteTapResumeApplication());
        TapDeleteApplication = new RelayCommand(async () => await ExecuteTapDeleteApplication());
        TapBackToApplications = new RelayCommand(async () => await ExecuteTapBackToApplications());

        try
        {
            applicationDraftsHandler = ApplicationDraftsHandler.Instance(customerService);
        }
        catch (Exception ex)
        {
            // A failure here is only logged, so the view model is still built.
            App.Telemetry.Error(ex, GetType(), ".ctor");
        }
        // The messenger holds this recipient weakly. Messages are acted on only while this page is
        // the current navigation key, so instances of the page that are not on screen ignore
        // account changes.
        WeakReferenceMessenger.Default.Register<SelectedAccountChanged>(this, async (r, account) =>
        {
            if (navigationService.CurrentPageKey == "ManageApplicationInfoPage")
            {                
                await ContractAccountSelectionChangedAsync(account.Value);
            }
        });        
    }

    public override async Task OnAppearingAsync()
    {
        await base.OnAppearingAsync();

        // When the base class has flagged a redirect, the reload is skipped and the fields keep
        // their previous values.
        if (isRedirected)
        {
            return;
        }
        OnLoadInitializer();
    }

    public void OnLoadInitializer(bool useCache = true)
    {
        IsActivityInProgress = true;
        ResetPage();

        var accountInfo = appManager.GetLastViewedAccountFromLocalDB();
        // ResetPage has just cleared selectedAccount, so the left side is null here. Any stored
        // account with a number therefore differs, and the user name is fetched without the cache.
        if (selectedAccount?.AccountNumber != accountInfo?.AccountNumber)
            useCache = false;

        SitecoreContent = sitecoreContent;
        // Goes through the setter, which calls the change handler. That handler returns early,
        // because the field already holds this account.
        SelectedAccount = accountInfo;
        // Async void and not awaited, so the name can arrive after loading has finished and the
        // busy flag has been cleared.
        UpdateUserNameIfNeeded(useCache);
        UpdateAccountInfoView();
        // Can replace the selected account with the first session account when the stored one is
        // not in the session list.
        UpdatePickerView();

        ApplicationAddress = Application.AddressString;
        ApplicationDate = Application.LastUpdatedFormatedString;

        // Hands this instance to any listener registered for ManageApplicationInfoVM_Message.
        WeakReferenceMessenger.Default.Send(new ManageApplicationInfoVM_Message(this));
        IsActivityInProgress = false;
    }

    public void ResetPage()
    {
        // Empties the bound collection in place. UpdatePickerView later assigns a new collection.
        accounts.Clear();
        // Sets the field directly, so no change notification is raised and the selection-change
        // handler does not run.
        selectedAccount = null;
        IsAccountsPickerIconVisible = false;
        AccountName = string.Empty;
        AccountNumber = string.Empty;
        Address = string.Empty;
        AddressLine2 = string.Empty;
        UnitNumber = string.Empty;
    }

    /// <summary>
    /// Builds the display address from the selected account's unformatted address. Example: city "
    /// Austin ", state "TX" and postal code "78701" give "Austin, TX 78701". State and postal code
    /// are added only when both are present, and only the city is trimmed.
    /// </summary>
    public void UpdateAccountInfoView()
    {
        try
        {
            AddressLine2 = string.Empty;
            // Throws when no account is selected. The catch logs it, and later fields keep the
            // values they held before this call.
            AccountNumber = selectedAccount.AccountNumber.Trim();
            Address = selectedAccount.unFormattedAddress?.line_1?.Trim();

            if (!string.IsNullOrEmpty(selectedAccount?.unFormattedAddress?.city))
            {
                AddressLine2 += selectedAccount.unFormattedAddress.city.Trim();
            }

            if (!string.IsNullOrEmpty(selectedAccount?.unFormattedAddress?.state))
            {
                if (!string.IsNullOrEmpty(selectedAccount?.unFormattedAddress?.postal_code))
                {
                    AddressLine2 += $", {selectedAccount.unFormattedAddress.state} {selectedAccount.unFormattedAddress.postal_code}";
                }
            }
            UnitNumber = selectedAccount.UnitNumberDescription;
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, GetType(), nameof(UpdateAccountInfoView));
        }
    }    

    public async Task<CustomerNameResponse> FetchingUserName(bool useCache = true)
    {
        try
        {            
            return await customerService.GetCustomerNameAsync(App.Locator.CredentialsService.AuthToken, useCache);
        }
        catch (Exception ex)
        {
            // Shows a generic error dialog, then returns null so callers receive no name.
            await base.ShowAlertDialog("", Resx.AppResources.Error, "", null);
            App.Telemetry.Error(ex, GetType(), nameof(FetchingUserName));
            return null;
        }
    }

    private async void UpdateUserNameIfNeeded(bool useCache = true)
    {
        // A full name cached in Settings takes precedence over a service call.
        if (!string.IsNullOrEmpty(Settings.UserFullName))
        {
            AccountName = Settings.UserFullName;
        }
        else
        {
            var customerName = await FetchingUserName(useCache);
            AccountName = customerName?.FullName;
            // A failed fetch stores null here, so the next load tries again.
            Settings.UserFullName = AccountName;
        }
    }

    /// <summary>
    /// Keeps the stored last-viewed account only if its number appears in the given list. Otherwise
    /// it falls back to the list's first account, saves it and shows it.
    /// </summary>
    void UpdatingLastViewedAccount(ObservableCollection<AccountInfo> accounts)
    {
        var accountInfo = appManager.GetLastViewedAccountFromLocalDB();
        bool IsEligibleAccount = false;

        // Session and stored account numbers are both trimmed before comparing.
        if (accountInfo != null && accounts.Where(x => x.AccountNumber.Trim() == accountInfo.AccountNumber?.Trim()).ToList().Count > 0)
            IsEligibleAccount = true;
        
        if (accountInfo is null || !IsEligibleAccount)
        {
            // UpdatePickerView returns early on an empty session list, so this call is reached
            // only with a non-empty list.
            accountInfo = accounts.FirstOrDefault();
            appManager.SaveLastViewedAccountToLocalDB(accountInfo);
            SelectedAccount = accountInfo;
            UpdateAccountInfoView();
        }
    }

    public async Task ContractAccountSelectionChangedAsync(AccountInfo accountInfo)
    {
        // Null accounts and the account already selected are ignored.
        if (accountInfo == null)
        {
            return;
        }

        if (selectedAccount?.AccountNumber != accountInfo.AccountNumber)
        {
            IsActivityInProgress = true;
            appManager.SaveLastViewedAccountToLocalDB(accountInfo);
            // Flags on the app manager that navigation happens through a specific contract
            // account, before going back.
            appManager.IsUserNavigatingThroughSpecificContractAccount = true;
            // Sets the field directly, so no property notification is raised and the setter is not
            // re-entered.
            selectedAccount = accountInfo;

            await ExecuteTapBackToApplications();
            IsActivityInProgress = false;
        }
    }

    /// <summary>
    /// Copies the session accounts into a new collection for the picker. The dropdown icon is shown
    /// only when there is more than one account: one account hides it, three show it. An empty
    /// session leaves the cleared state from ResetPage.
    /// </summary>
    void UpdatePickerView()
    {
        var sessionAccounts = AppSession.Accounts;

        if (sessionAccounts.Count == 0) return;

        IsAccountsPickerIconVisible = sessionAccounts.Count > 1;

        ObservableCollection<AccountInfo> accounts = new ObservableCollection<AccountInfo>();
        foreach (AccountInfo accountInfo in sessionAccounts)
        {
            accounts.Add(accountInfo);
        }
        Accounts = accounts;

        UpdatingLastViewedAccount(Accounts);
    }

    public void ExecuteTapAccountsDropDownIcon(object obj)
    {
        try
        {
            // The command parameter is expected to be a Picker. A failed cast is logged. Focusing
            // the picker opens its list.
            var accountPicker = (Picker)obj;
            accountPicker.Focus();
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, this.GetType(), nameof(ExecuteTapAccountsDropDownIcon));
        }
    }

    public async void NavigateToApplicationDeatiles(object application)
    {        
        // Navigates to this same page key with the given draft as the navigation argument.
        await navigationService.NavigateToAsync("ManageApplicationInfoPage", application);
    }
    public async Task ExecuteTapBackToApplications()
    {
        await navigationService.GoBackAsync();
    }
    public async Task ExecuteTapDeleteApplication()
    {
        // The confirmation callback receives whether the user chose the delete button.
        await ShowAlertDialog($"{SitecoreContent.DeleteConfirmText1}\n\n{SitecoreContent.DeleteConfirmText2}", SitecoreContent.DeleteButtonText, SitecoreContent.CancelButtonText, SitecoreContent.PopupTitle,
            async (isDeleting) => await DeleteApplication(isDeleting));
    }
    public async Task DeleteApplication(bool isDeleting)
    {
        if (isDeleting)
        {
            IsActivityInProgress = true;

            // Deletes the draft by its premise id. The busy flag is cleared before either result
            // dialog appears.
            var isDeleted = await applicationDraftsHandler.DeleteApplicationAsync(application.PremiseId);

            IsActivityInProgress = false;
            if (!isDeleted)
            {                                
                await base.ShowAlertDialog("", Resx.AppResources.Error, "", null);
                return;
            }                        
            // After the success message, tapping OK navigates back to the applications list.
            await ShowAlertDialog(SitecoreContent.DeleteSuccessText, SitecoreContent.PopupTitle, SitecoreContent.OKButtonText, async () => await ExecuteTapBackToApplications());
        }
    }
    /// <summary>
    /// Async void, so every failure is caught here and shown as a generic error.
    /// </summary>
    public async void ExecuteTapResumeApplication() 
    {
        try
        {
        var applicationInfo = await applicationDraftsHandler.GetApplicationDetails(application.PremiseId);
        // The profile is fetched with the cache disabled, so the business-customer check uses
        // current data.
        var profileInfo = await customerService.GetProfileInfoAsync(App.Locator.CredentialsService.AuthToken, false);

        if (applicationInfo != null && profileInfo != null)
        {
            // Opens the draft in the web view when it cannot resume on mobile or the user is a
            // business customer. Otherwise the handler resumes it in the app.
            if (!applicationInfo.CanResumeApplicationOnMobile || profileInfo.IsBusinessCustomer)
            {
                await NavigateToApplicationWebAsync(application.PremiseId);
            }
            else
            {
                applicationDraftsHandler.ResumeApplication(applicationInfo);
            }
        }
        else
        {
            // Reached when either the draft details or the profile came back null.
            await base.ShowAlertDialog("", Resx.AppResources.Error, "", null);
        }
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, GetType(), nameof(ExecuteTapResumeApplication));
            await base.ShowAlertDialog("", Resx.AppResources.Error, "", null);
        }
    }

    public async Task NavigateToApplicationWebAsync(long premiseId)
    {
        IsActivityInProgress = true;

        try
        {
            var credentialsService = App.Locator.CredentialsService;

            // Uses the trimmed account number shown on the page and the current auth token. The
            // premise id is substituted into the configured relative-path format.
            WebViewAuthRequest request = new WebViewAuthRequest
            {
                destination = GlobalSetting.Instance.JwtAuthRedirectUri,
                jwtToken = credentialsService.AuthToken,
                ContractAccountId = accountNumber,
                premiseId = premiseId.ToString(),
                relativePath = string.Format(GlobalSetting.Instance.SitecoreResumeApplicationRelativePath, premiseId)
            };
            await navigationService.NavigateToAsync("OpenSavedApplicationWebPage", request);
        }
        catch
        {
            // The busy flag is cleared only on failure, before the generic message is shown.
            IsActivityInProgress = false;
            await base.ShowAlertDialog("We're sorry, something went wrong. Please try again.", DALSALIN.MAUI.Utilities.Constants.AlertTitle, "", null);
        }
    }

    public async void ExecuteTapStartNewApplication()
    {
        // Starts a new application from the premises page.
        await navigationService.NavigateToAsync("ManageMyPremisesPage");
    }
}
