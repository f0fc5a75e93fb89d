/*
 * A view model that lets the user either keep the mailing address already on their profile or
 * enter a new one, for the start-service flow or the stop-service flow. OnLoadInitializerAsync
 * fetches the profile and builds CompleteAddress. The two choice flags exclude each other and
 * together decide whether Next is enabled. OnDoneAsync copies the choice into both the
 * StartServiceManager and StopServiceManager singletons, then navigates or saves a draft,
 * depending on IsStopFlow and which button was pressed. The profile must be loaded first: keeping
 * is refused while CompleteAddress is empty, and OnDoneAsync reads ExistingMailingAddress when
 * keeping.
 */
using CommunityToolkit.Mvvm.Input;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Models.Sitecore;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.Views;
using DALSALIN.MAUI.Views.StopService;
using System.Windows.Input;
using static DALSALIN.MAUI.ViewModels.StartServiceServiceAddressViewModel;

namespace DALSALIN.MAUI.ViewModels;

public class StartServiceMailingServiceNavigationPageVM : ExtendedViewModelBase
{
    #region Properties
    /// <summary>
    /// Backing fields for the two choices: "update" means enter a new mailing address, "keep" means
    /// reuse the profile address. At most one is true at a time.
    /// </summary>
    private bool isUpdateAccount;
    private bool isKeepAccount;

    public bool IsUpdatingMailingAddress
    {
        get { return isUpdateAccount; }
        set
        {
            // SetProperty returns true only on a real change, so the cross-updates below run once.
            // Setting the other flag to false does not clear Next, because that setter sees this
            // flag already true.
            if (SetProperty(ref isUpdateAccount, value))
            {
                if (value)
                {
                    IsKeepingMailingAddress = false;
                    IsNextButtonEnabled = true;
                }
                else
                {
                    // Next is disabled only when neither choice remains selected.
                    if (!IsKeepingMailingAddress)
                    {
                        IsNextButtonEnabled = false;
                    }
                }
            }
        }
    }

    public bool IsKeepingMailingAddress
    {
        get { return isKeepAccount; }
        set
        {
            if (SetProperty(ref isKeepAccount, value))
            {
                if (value)
                {
                    // Keeping is refused when no address was loaded. Setting the flag back to
                    // false re-enters this setter's false branch, which disables Next unless
                    // updating is chosen.
                    if (string.IsNullOrEmpty(CompleteAddress))
                    {
                        IsKeepingMailingAddress = false;
                        return;
                    }
                    IsUpdatingMailingAddress = false;
                    IsNextButtonEnabled = true;
                }
                else
                {
                    if (!IsUpdatingMailingAddress)
                    {
                        IsNextButtonEnabled = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Filled only by OnLoadInitializerAsync and read by the keep branch of OnDoneAsync to build
    /// the address payload.
    /// </summary>
    public LegacyAddressInfo ExistingMailingAddress;

    private bool isNextButtonEnabled;
    public bool IsNextButtonEnabled
    {
        get { return isNextButtonEnabled; }
        set { SetProperty(ref isNextButtonEnabled, value); }
    }
    /// <summary>
    /// Bound to Next; it runs OnDoneAsync without saving a draft.
    /// </summary>
    public ICommand GoTodifferentNavigationScreen { get; set; }
    private readonly ICustomerService customerService;

    private bool isSaveForLaterButtonVisible = false;
    public bool IsSaveForLaterButtonVisible
    {
        get { return isSaveForLaterButtonVisible; }
        set { SetProperty(ref isSaveForLaterButtonVisible, value); }
    }
    /// <summary>
    /// Bound to Save for Later; it runs OnDoneAsync in draft-saving mode.
    /// </summary>
    public ICommand SaveForLaterCommand { get; set; }

    private PartialStartServiceApplicationItem sitecoreContent;
    public PartialStartServiceApplicationItem SitecoreContent
    {
        get { return sitecoreContent; }
        set { SetProperty(ref sitecoreContent, value); }
    }


    #endregion
    #region Constructor
    public StartServiceMailingServiceNavigationPageVM(IDalsalinNavigationService navigationService,
                                                      IDialogService dialogService,
                                                      ICustomerService customerService) : base(navigationService, dialogService)
    {
        this.navigationService = navigationService;
        this.customerService = customerService;
        // This stays null when App.SitecoreContent has not been loaded.
        SitecoreContent = App.SitecoreContent?.PartialStartServiceApplicationItem;
        GoTodifferentNavigationScreen = new RelayCommand(async () =>
        {
            await NavigationdifferentScreenAsync();
        });
        SaveForLaterCommand = new RelayCommand(async () =>
        {
            await ExecuteSaveForLaterAsync();
        });
    }

    #endregion

    #region Command Binding Methods
    public async Task NavigationdifferentScreenAsync()
    {
        await OnDoneAsync(false);
    }
    public async Task ExecuteSaveForLaterAsync()
    {
        await OnDoneAsync(true);
    }
    #endregion

    /// <summary>
    /// Routes the user according to the chosen option and the button pressed. If neither flag is
    /// set, the flags are still copied but nothing else happens.
    /// </summary>
    public async Task OnDoneAsync(bool IsSaveForLaterButtonClicked)
    {
        // Both managers receive the same flags, so whichever flow continues reads a consistent
        // choice.
        StartServiceManager.Instance.IsStartServiceUpdateAccount = IsUpdatingMailingAddress;
        StopServiceManager.StopServiceManagerInstance.IsStartServiceUpdateAccount = IsUpdatingMailingAddress;

        StartServiceManager.Instance.IsStartServiceKeepAccount = IsKeepingMailingAddress;
        StopServiceManager.StopServiceManagerInstance.IsStartServiceKeepAccount = IsKeepingMailingAddress;

        if (IsUpdatingMailingAddress)
        {
            if (IsSaveForLaterButtonClicked)
            {
                await SaveForLaterAsync();
            }
            else
            {
                // navigate to mailing address page
                await navigationService.NavigateToAsync(nameof(StartServiceMailingAddressPage), IsStopFlow);
            }

        }
        else if (IsKeepingMailingAddress)
        {
            // The formatted text is stored for later pages in both flows.
            StartServiceManager.Instance.CompleteExistingMailingAddress = CompleteAddress;
            StopServiceManager.StopServiceManagerInstance.CompleteExistingMailingAddress = CompleteAddress;
            // Maps the profile address into the update payload. This needs ExistingMailingAddress
            // to have been set by OnLoadInitializerAsync.
            var mailingAddress = new UpdateMailingAddressInfo()
            {
                line_1 = ExistingMailingAddress.Line1,
                line_2 = ExistingMailingAddress.Line2,
                city = ExistingMailingAddress.City,
                postal_code = ExistingMailingAddress.ZipOrPostalCode,
                state = ExistingMailingAddress.StateOrProvinceCode,
                country = ExistingMailingAddress.CountryCd
            };
            // There are three outcomes. Start flow with Next stores the address on
            // StartServiceManager and goes to account additions. Save for Later saves a draft
            // without storing the payload. Stop flow with Next stores it on StopServiceManager and
            // goes to the stop summary.
            if(!IsStopFlow && !IsSaveForLaterButtonClicked)
            {
                StartServiceManager.Instance.MailingAddress = mailingAddress;
                await navigationService.NavigateToAsync(nameof(StartServiceAccountAdditionsPage));
            }
            else
                if(IsSaveForLaterButtonClicked)
            {
               await SaveForLaterAsync();
            }
                else
            {
               StopServiceManager.StopServiceManagerInstance.MailingAddress = mailingAddress;
               await navigationService.NavigateToAsync(nameof(StopServiceSummaryPage));
            }
        }
    }
    /// <summary>
    /// Saves a draft tagged with this page's name. On success it goes to ManageApplicationsPage;
    /// otherwise it shows a generic alert.
    /// </summary>
    public async Task SaveForLaterAsync()
    {
        IsActivityInProgress = true;
        var response =  await ApplicationDraftsHandler.Instance(customerService).SaveForLaterAsync(nameof(StartServiceMailingServiceNavigationPage));
        // The busy flag is cleared before navigating or alerting.
        IsActivityInProgress= false;
        if (response)
        {
            await navigationService.NavigateToAsync($"{nameof(ManageApplicationsPage)}", true);
        }
        else
        {
            await ShowAlertDialog("We're sorry, something went wrong. Please try again.");
        }
    }
    private string completeAddress = string.Empty;
    public string CompleteAddress
    {
        get
        {
            return completeAddress;
        }
        set
        {
            SetProperty(ref completeAddress, value);
        }
    }
    /// <summary>
    /// Set by the caller and passed as the navigation parameter to the mailing address page.
    /// </summary>
    public bool IsStopFlow { get; set; }

    /// <summary>
    /// Loads the profile and derives CompleteAddress; useCache is passed straight to
    /// GetProfileInfoAsync.
    /// </summary>
    public async Task OnLoadInitializerAsync(bool useCache = true)
    {
        try
        {
            // When offline, it alerts and returns, leaving the current address state untouched.
            if (!NetworkHelper.hasNetworkAccess())
            {
                await ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter);
                return;
            }
            IsActivityInProgress = true;
            var profileinfo = await customerService.GetProfileInfoAsync(App.Locator.CredentialsService.AuthToken, useCache);
            if (profileinfo != null && profileinfo.MailingAddress!=null)
            {
                ExistingMailingAddress = profileinfo.MailingAddress;
                // An address with empty Line1, City and ZipOrPostalCode is treated as absent.
                // Otherwise, for example, Line1 "1 Elm St", null Line2, City "Town", state "ST"
                // and zip "12345" become "1 Elm St " plus a newline plus "Town,ST 12345".
                if (string.IsNullOrEmpty(profileinfo.MailingAddress.Line1) && string.IsNullOrEmpty(profileinfo.MailingAddress.City) && string.IsNullOrEmpty(profileinfo.MailingAddress.ZipOrPostalCode))
                {
                    CompleteAddress = string.Empty;
                }
                else
                {
                    CompleteAddress = profileinfo.MailingAddress.Line1 + " " + profileinfo.MailingAddress.Line2 + Environment.NewLine + profileinfo.MailingAddress.City + "," + profileinfo.MailingAddress.StateOrProvinceCode + " " + profileinfo.MailingAddress.ZipOrPostalCode;
                }
            }
            else
            {
                // With no profile or no mailing address the text is cleared, so keeping becomes
                // impossible, but ExistingMailingAddress keeps any earlier value.
                CompleteAddress = string.Empty;
            }

            IsActivityInProgress = false;
        }
        catch (HttpRequestExceptionEx ex)
        {
            IsActivityInProgress = false;
            // Prefers the server's error message and falls back to the generic text.
            await ShowAlertDialog(ex?.ErrorDetails?.Message ?? "We're sorry, something went wrong. Please try again.", AppResources.Error, "");
        }
        catch (Exception ex)
        {
            // Unexpected errors are logged to telemetry before the generic alert.
            App.Telemetry.Error(ex, GetType(), nameof(OnLoadInitializerAsync));
            IsActivityInProgress = false;
            await ShowAlertDialog("We're sorry, something went wrong. Please try again.", AppResources.Error, "");
        }
    }
    /// <summary>
    /// Clears the address and both choices. Next is disabled explicitly because the flag setters
    /// leave it untouched when a flag was already false.
    /// </summary>
    public void ResetContent()
    {
        CompleteAddress = string.Empty;
        IsKeepingMailingAddress = false;
        IsUpdatingMailingAddress = false;
        IsNextButtonEnabled = false;
    }
}
