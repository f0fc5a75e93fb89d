/*
 * Manages the signed-in user's saved start-service application drafts through one shared handler
 * that is created under a lock. FetchApplicationsAsync loads the draft list, newest first, into
 * Applications, and DeleteApplicationAsync later searches and trims that list.
 * GetApplicationDetails loads one draft, and ResumeApplication copies it onto the
 * StartServiceManager singleton and then navigates by the draft's screen number. SaveForLaterAsync
 * works the other way: it stamps the current screen on that same singleton and sends it to the
 * service. Each service call runs inside a try/catch that logs exceptions instead of rethrowing
 * them.
 */
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Services.DTO.Response;
using Newtonsoft.Json;
using DALSALIN.MAUI.Services.DTO.Request;

namespace DALSALIN.MAUI.Models
{
    public class ApplicationDraftsHandler
    {
        /// <summary>
        /// Null until FetchApplicationsAsync succeeds, and a failed fetch keeps the previous list.
        /// DeleteApplicationAsync removes entries from this list directly.
        /// </summary>
        public List<ApplicationDraft> Applications { get; set; }
        public const int MAXApplicationToLoad = 10;
        private readonly ICustomerService customerService;

        /// <summary>
        /// Returns the single shared handler and builds it on the first call; the lock on padlock
        /// stops two threads from each building one. Only the first call's customerService is kept,
        /// and later arguments are ignored.
        /// </summary>
        public static ApplicationDraftsHandler Instance(ICustomerService customerService)
        {
            lock (padlock)
            {
                if (instance == null)
                {
                    instance = new ApplicationDraftsHandler(customerService);
                }
                return instance;
            }
        }

        private ApplicationDraftsHandler(ICustomerService customerService) => this.customerService = customerService;

        public async Task FetchApplicationsAsync()
        {
            App.Telemetry.Debug("Loading draft applications", GetType(), "FetchApplicationsAsync");
            try
            {
                var response = await customerService.GetStartServiceApplicationDraftsAsync(App.Locator.CredentialsService.AuthToken);
                // A null response yields an empty list instead of leaving Applications null. A
                // non-null response whose SavedApplications is null makes OrderByDescending throw;
                // the catch below logs that, and Applications keeps its old value.
                var startServices = response != null ? response.SavedApplications : new List<ApplicationDraft>();
                // Sorts by LastUpdated, newest first. ToList gives Applications its own list, so
                // Remove in DeleteApplicationAsync changes only this list.
                Applications = startServices.OrderByDescending(x => x.LastUpdated).ToList();
            }
            catch(Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), "FetchApplicationsAsync");
            }
        }

        /// <summary>
        /// Returns the service's details for the draft at premiseId, or null when the call throws.
        /// ResumeApplication ignores a null, so the result can be passed straight to it.
        /// </summary>
        public async Task<ApplicationDraftDetailsResponse> GetApplicationDetails(long premiseId)
        {
            App.Telemetry.Debug("Resuming draft applications to " + premiseId.ToString(), GetType(), "GetApplicationDetails");
            try
            {
                return await customerService.GetStartServiceApplicationDraftDetails(App.Locator.CredentialsService.AuthToken, premiseId);
            }
            catch(Exception ex)
            {
                App.Telemetry.Error($"Error in ApplicationDraftsHandler.GetApplicationDetails for premiseID {premiseId}.", ex, GetType(), "GetApplicationDetails");
                return null;
            }
        }

        /// <summary>
        /// Asks the service to delete the draft. Only when the service reports IsDeleted does it
        /// drop the matching entry from Applications and return true; a call that throws is logged
        /// and gives false.
        /// </summary>
        public async Task<bool> DeleteApplicationAsync(long premiseId)
        {
            ApplicationDraftDeletedResponse response = null;
            try
            {
                response = await customerService.DeleteStartServiceApplicationDraftAsync(App.Locator.CredentialsService.AuthToken, premiseId.ToString());
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), "DeleteApplicationAsync");
            }
            if (response != null && response.IsDeleted == true)
            {
                // This line sits outside the try, so it expects Applications to be loaded and to
                // hold this premiseId. First throws InvalidOperationException when nothing
                // matches, and a null Applications throws too.
                ApplicationDraft application = Applications.Where(X => X.PremiseId == premiseId).ToList().First();
                Applications.Remove(application);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Saves the in-progress application for later. pageKey becomes the page number that
        /// RedirectApplication switches on when the draft is resumed, and the account flags are
        /// forced to online-only before the whole StartServiceManager instance is sent. These
        /// changes to the shared instance stay even when the save fails.
        /// </summary>
        public async Task<bool> SaveForLaterAsync(string pageKey)
        {
            ApplicationDraftSavedResponse response = null;
            try
            {
                int currentScreen = App.Locator.NavigationService.GetPageNumberForKey(pageKey);
                Utilities.StartServiceManager.Instance.CurrentScreen = currentScreen;
                Utilities.StartServiceManager.Instance.IsStartServiceOnlineAccount = true;
                Utilities.StartServiceManager.Instance.IsStartServiceExistingAccount = false;
                Utilities.StartServiceManager.Instance.IsStartServiceNewAccount = false;         
                // Int32.Parse throws on a non-numeric or out-of-range BPID. The catch logs it, and
                // the method returns false without calling the service.
                Utilities.StartServiceManager.Instance.bp_id = Int32.Parse(App.Locator.CredentialsService.BPID);
                response = await customerService.SaveStartServiceApplicationDraftAsync(Utilities.StartServiceManager.Instance);
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), "SaveForLaterAsync");
            }
            if (response != null && response.IsSaveSuccessful)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Rebuilds the start-service flow from a saved draft: it clears StartServiceManager,
        /// copies the draft's fields onto it, sets the workflow to Start, then navigates to the
        /// page for the draft's CurrentScreen. A null argument does nothing.
        /// </summary>
        public void ResumeApplication(ApplicationDraftDetailsResponse applicationDetailsResponse)
        {
            if (applicationDetailsResponse != null)
            {
                // Clear runs before any field is copied, so every copy below lands on the instance
                // as it stands after clearing.
                Utilities.StartServiceManager.Clear();
                Utilities.StartServiceManager.Instance.ResidentialInformation = applicationDetailsResponse.ResidentialInformation;
                Utilities.StartServiceManager.Instance.ServiceAddress = applicationDetailsResponse.ServiceAddress;
                Utilities.StartServiceManager.Instance.MailingAddress = applicationDetailsResponse.MailingAddress;                
                Utilities.StartServiceManager.Instance.ActiveInstallations = applicationDetailsResponse.ActiveInstallations;                
                Utilities.StartServiceManager.Instance.PremiseDetails = applicationDetailsResponse.PremiseDetails;
                Utilities.StartServiceManager.Instance.LeasedServicesScreenData = applicationDetailsResponse.LeasedServicesScreenData;
                // A draft without profile data still leaves a non-null ProfileInfo for later
                // screens.
                Utilities.StartServiceManager.Instance.ProfileInfo = applicationDetailsResponse.ProfileInfo ?? new ProfileInfo();
                Utilities.StartServiceManager.Instance.StartDate = applicationDetailsResponse.StartDate;
                Utilities.StartServiceManager.Instance.CurrentScreen = applicationDetailsResponse.CurrentScreen;
                Utilities.StartServiceManager.Instance.VisitedScreens = applicationDetailsResponse.VisitedScreens;
                Utilities.StartServiceManager.Instance.NotificationPreference = applicationDetailsResponse.NotificationPreference;
                Utilities.StartServiceManager.Instance.IsEbillingSelected = applicationDetailsResponse.IsEbillingSelected;
                Utilities.StartServiceManager.Instance.IsElectricReconnectingWithFee = applicationDetailsResponse.IsElectricReconnectingWithFee;
                Utilities.StartServiceManager.Instance.IsOwner = applicationDetailsResponse.IsOwner;
                Utilities.StartServiceManager.Instance.IsPaperBillingSelected = applicationDetailsResponse.IsPaperBillingSelected;
                Utilities.StartServiceManager.Instance.IsStartServiceExistingAccount = applicationDetailsResponse.IsStartServiceExistingAccount;
                Utilities.StartServiceManager.Instance.IsStartServiceKeepAccount = applicationDetailsResponse.IsStartServiceKeepAccount;
                Utilities.StartServiceManager.Instance.IsStartServiceNewAccount = applicationDetailsResponse.IsStartServiceNewAccount;
                Utilities.StartServiceManager.Instance.IsStartServiceOnlineAccount = applicationDetailsResponse.IsStartServiceOnlineAccount;
                Utilities.StartServiceManager.Instance.IsStartServiceUpdateAccount = applicationDetailsResponse.IsStartServiceUpdateAccount;
                Utilities.StartServiceManager.Instance.MeterAccess = applicationDetailsResponse.MeterAccess;                
                Utilities.StartServiceManager.Instance.PersonalIdentifierNumber = applicationDetailsResponse.PersonalIdentifierNumber;
                Utilities.StartServiceManager.Instance.PersonalIdentifierType = applicationDetailsResponse.PersonalIdentifierType;
                Utilities.StartServiceManager.Instance.PurchaseAmountForCarbonBalance = applicationDetailsResponse.PurchaseAmountForCarbonBalance;
                Utilities.StartServiceManager.Instance.PurchaseAmountForGreenPower = applicationDetailsResponse.PurchaseAmountForGreenPower;
                Utilities.StartServiceManager.Instance.PurchaseAmountForNaturalGas = applicationDetailsResponse.PurchaseAmountForNaturalGas;
                Utilities.StartServiceManager.Instance.PurchaseAmountForSolarChoice = applicationDetailsResponse.PurchaseAmountForSolarChoice;
                Utilities.StartServiceManager.Instance.PurchaseBlocksForSolarChoice = applicationDetailsResponse.PurchaseBlocksForSolarChoice;
                // The ObservableCollection constructor throws ArgumentNullException when the
                // response has no addedContactCustomerList, and nothing here catches it.
                Utilities.StartServiceManager.Instance.AddedContactCustomerList = new System.Collections.ObjectModel.ObservableCollection<AuthorizedContactRequest>(applicationDetailsResponse.addedContactCustomerList!);
                Utilities.StartServiceManager.Instance.Workflow = Utilities.WorkflowType.Start;
                RedirectApplication(applicationDetailsResponse.CurrentScreen);
            }
        }

        /// <summary>
        /// Navigates to the start-service page for a screen number; these are the numbers
        /// SaveForLaterAsync stores through GetPageNumberForKey. Several numbers share one page,
        /// and a number that isn't listed leaves the user where they are. Because the method is
        /// async void, it hands control back to ResumeApplication at the first await, so callers
        /// can't await the navigation or catch its exceptions.
        /// </summary>
        public async void RedirectApplication(int currentScreen)
        {
            switch (currentScreen)
            {
                case 2303:  //2303
                case 2304:  //2304
                    await App.Locator.NavigationService.NavigateToAsync(nameof(DALSALIN.MAUI.Views.StartServiceCreatePersonalIdentifierPage));
                    break;
                case 2310: //2310
                case 2313: //2313
                case 1014: //1014
                    await App.Locator.NavigationService.NavigateToAsync(nameof(DALSALIN.MAUI.Views.StartServiceMailingAddressPage), false);
                    break;
                case 2201: //2201
                    await App.Locator.NavigationService.NavigateToAsync(nameof(DALSALIN.MAUI.Views.StartServiceServiceAddressPage));
                    break;
                case 2202: //2202
                case 2203: //2203
                    await App.Locator.NavigationService.NavigateToAsync(nameof(DALSALIN.MAUI.Views.LeasedServicesInstallationPage));
                    break;
                case 2301:
                case 2302:
                    await App.Locator.NavigationService.NavigateToAsync(nameof(DALSALIN.MAUI.Views.StartServiceLeasedServicesCustomerInformationPage), false);
                    break;
                case 2402:
                    await App.Locator.NavigationService.NavigateToAsync(nameof(DALSALIN.MAUI.Views.StartServiceAccountAdditionsPage));
                    break;
                case 2308:
                case 2309:
                    await App.Locator.NavigationService.NavigateToAsync(nameof(DALSALIN.MAUI.Views.StartServiceStartDateRenewablePage));
                    break;
                case 1010:
                case 1011:
                case 2106:
                case 2116:
                    await App.Locator.NavigationService.NavigateToAsync(nameof(DALSALIN.MAUI.Views.StartServiceCreatePersonalIdentifierPage));
                    break;
                case 2311:
                    await App.Locator.NavigationService.NavigateToAsync(nameof(DALSALIN.MAUI.Views.StartServiceMailingServiceNavigationPage), false);
                    break;
                case 2403:
                    await App.Locator.NavigationService.NavigateToAsync(nameof(DALSALIN.MAUI.Views.StartServiceSummaryPage));
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The shared lock object and the singleton slot used by Instance; instance stays null
        /// until the first Instance call.
        /// </summary>
        private static readonly object padlock = new object();
        private static ApplicationDraftsHandler instance = null;
    }

    public class ApplicationDraftsResponse
    {
        /// <summary>
        /// Maps the camel-case savedApplications key of the list response.
        /// </summary>
        [JsonProperty("savedApplications")]
        public List<ApplicationDraft> SavedApplications { get; set; }
    }

    /// <summary>
    /// One saved draft in the drafts list.
    /// </summary>
    public class ApplicationDraft
    {
        public long PremiseId { get; set; }

        public DateTime LastUpdated { get; set; }

        public string AddressString { get; set; }

        /// <summary>
        /// Gives month, day and four-digit year for display. The '/' in a custom format is replaced
        /// with the current culture's date separator.
        /// </summary>
        public string LastUpdatedFormatedString => LastUpdated.ToString("MM/dd/yyyy");
    }
}
