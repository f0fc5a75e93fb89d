/*
 * Backs the outages screen, turning the outage events loaded into this shared instance into map
 * filter state, a searchable list, pin details and the signed-in customer's own outage.
 * OnAppearingAsync and the refresh button reload events only through RefreshOutagesHelper, then
 * UpdateOutageContent rebuilds the list and the my-outage picker from them. Pin taps arrive as
 * messenger messages carrying an event id, which is resolved first against
 * AppSession.UserDeviceLocations and then against all events. The filter, search and notify-me
 * commands change bindable state, and filter changes or reloads send
 * OutagesView_UpdateOutagesMessage so the page redraws the map.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using CommunityToolkit.Mvvm.Input;
using CommunityToolkit.Mvvm.Messaging;
using Microsoft.Maui.Graphics;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Interfaces.Services;
using DALSALIN.MAUI.Messages;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Models.Outage;
using DALSALIN.MAUI.Models.Sitecore;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.Validations;
using DALSALIN.MAUI.Validations.Helpers;
using Syncfusion.Maui.ProgressBar;

namespace DALSALIN.MAUI.ViewModels
{
    /// <summary>
    /// Outage map and list: the events RefreshOutagesHelper loads into this shared instance, the
    /// map filter, the details of a tapped pin, the signed-in customer's own outage and the storm
    /// alert content.
    /// </summary>
    public class OutagesViewModel : ExtendedViewModelBase
    {
        #region Private Members
        // The PSPS stages in timeline order; a PSPS event's Status names its current stage.
        private static readonly string[] PSPSStages = { Constants.Warning, Constants.Imminent, Constants.Initiated, Constants.Restoring };
        /// <summary>
        /// Parallel to PSPSStages by index; SetPSPSTimeline uses the coloured image for every stage
        /// up to and including the active one.
        /// </summary>
        private static readonly string[] PSPSStageImages = { Constants.WarningImg, Constants.ImminentImg, Constants.InitiatedImg, Constants.RestoringImg };
        /// <summary>
        /// Gray counterparts, also indexed like PSPSStages, for the stages after the active one.
        /// </summary>
        private static readonly string[] PSPSStageGrayImages = { Constants.WarningGrayImg, Constants.ImminentGrayImg, Constants.InitiatedGrayImg, Constants.RestoringGrayImg };
        /// <summary>
        /// Names of every computed property that depends on CurrentOutageMapFilterSelection; its
        /// setter raises a change for each name, so a new filter-dependent property must be added
        /// here or the view will keep its old value.
        /// </summary>
        private static readonly string[] FilterContentProperties = { nameof(OutagesImage), nameof(OutagesFont), nameof(OutagesBorderColor), nameof(OutagesPlannedImage), nameof(OutagesPlannedFont), nameof(OutagesPlannedBorderColor), nameof(OutagesPSPSImage), nameof(OutagesPSPSFont), nameof(OutagesPSPSBorderColor), nameof(MapTypeSelectionText) };

        /// <summary>
        /// Used directly for notification subscriptions and handed to each RefreshOutagesHelper
        /// created in RefreshOutagesAsync.
        /// </summary>
        private readonly IOutageService outageService;
        private ObservableCollection<OutageMapEvent> outageMapEvents = new ObservableCollection<OutageMapEvent>();
        private ObservableCollection<OutageMapEvent> activeOutageMapEvents = new ObservableCollection<OutageMapEvent>();
        private ObservableCollection<OutageMapEvent> pspsOutageMapEvents = new ObservableCollection<OutageMapEvent>();
        private ObservableCollection<OutageMapEvent> plannedOutageMapEvents = new ObservableCollection<OutageMapEvent>();
        /// <summary>
        /// Always replaced with a new collection rather than edited in place, so the view rebinds
        /// through the property change.
        /// </summary>
        private ObservableCollection<OutageMapEvent> outageListEvents = new ObservableCollection<OutageMapEvent>();
        private ObservableCollection<OutageAddressPickerItem> pickerItems = new ObservableCollection<OutageAddressPickerItem>();
        private ObservableCollection<StepProgressBarItem> stepProgressItem = new ObservableCollection<StepProgressBarItem>();
        private Constants.OutageTypes currentOutageMapFilterSelection;
        private DateTime outagesListUpdateDateTime;
        private OutageMapDownTime outageMapDownTime;
        private int totalCustomerAffected;
        private int totalActiveCustomerAffected;
        private int totalPSPSCustomerAffected;
        private int totalPlannedCustomerAffected;
        private int activeOutageEventCount;
        private int pspsEventListCount;
        private int plannedEventListCount;
        private OutageMapItem sitecoreContent;
        private OutageMapEvent outagePinsDetail;
        private OutageAddressPickerItem addressPickerSelectedAccount;
        /// <summary>
        /// Starts at -1 so that, until SetPSPSTimeline runs, no PSPS stage counts as reached.
        /// </summary>
        private int activePSPSStepIndex = -1;
        private string searchText;
        private bool isMapViewVisible = true;
        private bool isListViewVisible;
        private bool isLegendVisible;
        private bool isSearchBarVisible = true;
        private bool isUserOutageDetailsVisible;
        private bool isOutageDetailsVisible;
        private bool isPSPSEventVisible;
        private bool isMyOutageVisible;
        private bool isStormAlertButtonVisible;
        private bool isReportOutageButtonVisible = true;
        private bool isActiveOutagesButtonVisible = true;
        private bool isPSPSSummaryVisible;
        private bool isPlannedOutageSummaryVisible;
        private bool isOutageCheckingLoading;
        /// <summary>
        /// Starts true so the no-outage state shows until a customer location with an outage event
        /// id is chosen.
        /// </summary>
        private bool noOutageForThisAddress = true;
        private bool hasMultipleAccounts;
        private bool isNotifyMeVisible;
        /// <summary>
        /// Gets its email pattern rule in the constructor; Validate in
        /// SubscribeToOutageNotificationsAsync applies it.
        /// </summary>
        private ValidatableObject<string> notifyEmail = new ValidatableObject<string>();
        private ValidatableObject<string> notifyPhoneNumber = new ValidatableObject<string>();
        #endregion

        #region Constructor
        /// <summary>
        /// Builds every command and attaches the validation rules once. The helper is not stored in
        /// a field; only the alerts-link command keeps it, through its lambda. The pin-tap
        /// registration uses the weak-reference messenger, so it does not keep this instance alive
        /// on its own.
        /// </summary>
        public OutagesViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService, IOutageService outageService, IHelper helper) : base(navigationService, dialogService)
        {
            this.outageService = outageService;
            // All three filter commands go through SelectOutageMapFilter, which stores the choice,
            // rebuilds the list and tells the page to redraw.
            OutagesFilterCommand = new RelayCommand(() => SelectOutageMapFilter(Constants.OutageTypes.Unplanned));
            OutagesPlannedFilterCommand = new RelayCommand(() => SelectOutageMapFilter(Constants.OutageTypes.Planned));
            OutagesPSPSFilterCommand = new RelayCommand(() => SelectOutageMapFilter(Constants.OutageTypes.PSPS));
            // Searches only within the events of the current filter, not across all outage types.
            SearchCommand = new RelayCommand(async () => await ExecuteSearchListViewAsync());
            ShowMapViewCommand = new RelayCommand(() => ShowListView(false));
            ShowListViewCommand = new RelayCommand(() => ShowListView(true));
            ShowLegendCommand = new RelayCommand(() => IsLegendVisible = !IsLegendVisible);
            // Same route as the landing page's report button, including the storm (OMS) check.
            ReportOutageCommand = new RelayCommand(async () => await App.Locator.LandingViewModel.NavigateToReportOutageAsync());
            // The chained assignment clears IsPSPSEventVisible and then IsOutageDetailsVisible, so
            // whichever detail panel is open gets closed.
            CloseOutageDetailsCommand = new RelayCommand(() => IsOutageDetailsVisible = IsPSPSEventVisible = false);
            NotifyMeCommand = new RelayCommand(OpenNotifyMe);
            CancelNotifyMeCommand = new RelayCommand(() => IsNotifyMeVisible = false);
            SubscribeNotificationCommand = new RelayCommand(async () => await SubscribeToOutageNotificationsAsync());
            PSPSAlertsLinkCommand = new RelayCommand(async () => await helper.OpenUrlAsync(Constants.OutageMoreHelpLink));

            // Rules are added once per instance; adding them again elsewhere would stack duplicate
            // rules on the same object.
            helper.AddRegexPatternMatchRule(notifyEmail, Constants.EmailValidationErrorMessage, Constants.EmailRegexPattern);
            // The rule is checked only when a phone number is given;
            // SubscribeToOutageNotificationsAsync skips validation for an empty one.
            helper.AddFormattedPhoneNumberValidationRule(notifyPhoneNumber, Constants.PhoneNumberLength, Constants.PhoneNumberValidationErrorMessage);

            // The map handler sends the tapped pin's outage event id.
            WeakReferenceMessenger.Default.Register<CustomMapCustomPinClicked>(this, (r, m) => ShowOutagePinDetails(m.Value));
        }
        #endregion

        #region Commands
        public ICommand OutagesFilterCommand { get; set; }
        public ICommand OutagesPlannedFilterCommand { get; set; }
        public ICommand OutagesPSPSFilterCommand { get; set; }
        public ICommand SearchCommand { get; set; }
        public ICommand ShowMapViewCommand { get; set; }
        public ICommand ShowListViewCommand { get; set; }
        public ICommand ShowLegendCommand { get; set; }
        public ICommand ReportOutageCommand { get; set; }
        public ICommand CloseOutageDetailsCommand { get; set; }
        public ICommand NotifyMeCommand { get; set; }
        public ICommand CancelNotifyMeCommand { get; set; }
        public ICommand SubscribeNotificationCommand { get; set; }
        public ICommand PSPSAlertsLinkCommand { get; set; }
        #endregion

        #region Outage events (filled by RefreshOutagesHelper)
        /// <summary>
        /// Holds every loaded event; OnAppearingAsync reloads only when it is empty, and
        /// ShowOutagePinDetails looks ids up here after the customer's own locations.
        /// </summary>
        public ObservableCollection<OutageMapEvent> OutageMapEvents
        {
            get => outageMapEvents;
            set => SetProperty(ref outageMapEvents, value);
        }

        public ObservableCollection<OutageMapEvent> ActiveOutageMapEvents
        {
            get => activeOutageMapEvents;
            set => SetProperty(ref activeOutageMapEvents, value);
        }

        public ObservableCollection<OutageMapEvent> PSPSOutageMapEvents
        {
            get => pspsOutageMapEvents;
            set => SetProperty(ref pspsOutageMapEvents, value);
        }

        public ObservableCollection<OutageMapEvent> PlannedOutageMapEvents
        {
            get => plannedOutageMapEvents;
            set => SetProperty(ref plannedOutageMapEvents, value);
        }

        /// <summary>
        /// What the list view shows: the events of the current filter, or the last search's
        /// matches.
        /// </summary>
        public ObservableCollection<OutageMapEvent> OutageListEvents
        {
            get => outageListEvents;
            set => SetProperty(ref outageListEvents, value);
        }

        public DateTime OutagesListUpdateDateTime
        {
            get => outagesListUpdateDateTime;
            set => SetProperty(ref outagesListUpdateDateTime, value);
        }

        public OutageMapDownTime OutageMapDownTime
        {
            get => outageMapDownTime;
            set => SetProperty(ref outageMapDownTime, value);
        }

        public int TotalCustomerAffected
        {
            get => totalCustomerAffected;
            set => SetProperty(ref totalCustomerAffected, value);
        }

        public int TotalActiveCustomerAffected
        {
            get => totalActiveCustomerAffected;
            set => SetProperty(ref totalActiveCustomerAffected, value);
        }

        public int TotalPSPSCustomerAffected
        {
            get => totalPSPSCustomerAffected;
            set => SetProperty(ref totalPSPSCustomerAffected, value);
        }

        public int TotalPlannedCustomerAffected
        {
            get => totalPlannedCustomerAffected;
            set => SetProperty(ref totalPlannedCustomerAffected, value);
        }

        public int ActiveOutageEventCount
        {
            get => activeOutageEventCount;
            set => SetProperty(ref activeOutageEventCount, value);
        }

        public int PSPSEventListCount
        {
            get => pspsEventListCount;
            set => SetProperty(ref pspsEventListCount, value);
        }

        public int PlannedEventListCount
        {
            get => plannedEventListCount;
            set => SetProperty(ref plannedEventListCount, value);
        }
        #endregion

        #region Map filter
        /// <summary>
        /// Changing the filter should go through SelectOutageMapFilter so the list and the stored
        /// choice stay in step with it.
        /// </summary>
        public Constants.OutageTypes CurrentOutageMapFilterSelection
        {
            get => currentOutageMapFilterSelection;
            set
            {
                // SetProperty returns false when the value is unchanged, so choosing the already
                // selected filter raises no extra notifications.
                if (SetProperty(ref currentOutageMapFilterSelection, value))
                {
                    foreach (var propertyName in FilterContentProperties)
                    {
                        OnPropertyChanged(propertyName);
                    }
                }
            }
        }

        public string OutagesText => "Outages";
        public string OutagesPlannedText => "Planned Outages";
        public string OutagesPSPSText => "PSPS Events";
        /// <summary>
        /// Example: PSPS gives "Showing PSPS Events on the map" and Planned gives "Showing Planned
        /// Outages on the map"; every other value falls back to "Showing Outages on the map".
        /// </summary>
        public string MapTypeSelectionText => "Showing " + (CurrentOutageMapFilterSelection == Constants.OutageTypes.PSPS ? OutagesPSPSText :
            CurrentOutageMapFilterSelection == Constants.OutageTypes.Planned ? OutagesPlannedText : OutagesText) + " on the map";
        /// <summary>
        /// Exactly one of the three filter buttons shows its active image, the one equal to the
        /// current selection.
        /// </summary>
        public string OutagesImage => IsFilterSelected(Constants.OutageTypes.Unplanned) ? Constants.OuatgesActiveImg : Constants.OuatgesInactiveImg;
        public string OutagesPlannedImage => IsFilterSelected(Constants.OutageTypes.Planned) ? Constants.PlannedActiveImg : Constants.PlannedInactiveImg;
        public string OutagesPSPSImage => IsFilterSelected(Constants.OutageTypes.PSPS) ? Constants.PSPSActiveImg : Constants.PSPSInactiveImg;
        public string OutagesFont => FilterFont(Constants.OutageTypes.Unplanned);
        public string OutagesPlannedFont => FilterFont(Constants.OutageTypes.Planned);
        public string OutagesPSPSFont => FilterFont(Constants.OutageTypes.PSPS);
        /// <summary>
        /// The selected filter gets a border parsed from Constants.OutageFilterBorderColor each
        /// time it is read; the other two are transparent.
        /// </summary>
        public Color OutagesBorderColor => FilterBorderColor(Constants.OutageTypes.Unplanned);
        public Color OutagesPlannedBorderColor => FilterBorderColor(Constants.OutageTypes.Planned);
        public Color OutagesPSPSBorderColor => FilterBorderColor(Constants.OutageTypes.PSPS);
        #endregion

        #region Screen state
        /// <summary>
        /// Kept as the inverse of IsListViewVisible by ShowListView.
        /// </summary>
        public bool IsMapViewVisible
        {
            get => isMapViewVisible;
            set => SetProperty(ref isMapViewVisible, value);
        }

        public bool IsListViewVisible
        {
            get => isListViewVisible;
            set => SetProperty(ref isListViewVisible, value);
        }

        /// <summary>
        /// Toggled by ShowLegendCommand and closed whenever ShowListView switches views.
        /// </summary>
        public bool IsLegendVisible
        {
            get => isLegendVisible;
            set => SetProperty(ref isLegendVisible, value);
        }

        /// <summary>
        /// Read and trimmed by ExecuteSearchListViewAsync; changing it does not search by itself.
        /// </summary>
        public string SearchText
        {
            get => searchText;
            set => SetProperty(ref searchText, value);
        }

        public bool IsSearchBarVisible
        {
            get => isSearchBarVisible;
            set => SetProperty(ref isSearchBarVisible, value);
        }

        /// <summary>
        /// Set to the inverse of NoOutageForThisAddress whenever a my-outage location is applied.
        /// </summary>
        public bool IsUserOutageDetailsVisible
        {
            get => isUserOutageDetailsVisible;
            set => SetProperty(ref isUserOutageDetailsVisible, value);
        }

        /// <summary>
        /// ShowOutagePinDetails sets this and IsPSPSEventVisible as opposites, so only one detail
        /// panel is open after a tap.
        /// </summary>
        public bool IsOutageDetailsVisible
        {
            get => isOutageDetailsVisible;
            set => SetProperty(ref isOutageDetailsVisible, value);
        }

        public bool IsPSPSEventVisible
        {
            get => isPSPSEventVisible;
            set => SetProperty(ref isPSPSEventVisible, value);
        }

        public bool IsMyOutageVisible
        {
            get => isMyOutageVisible;
            set => SetProperty(ref isMyOutageVisible, value);
        }

        /// <summary>
        /// Set on every appearance from the managed content flag.
        /// </summary>
        public bool IsStormAlertButtonVisible
        {
            get => isStormAlertButtonVisible;
            set => SetProperty(ref isStormAlertButtonVisible, value);
        }

        public bool IsReportOutageButtonVisible
        {
            get => isReportOutageButtonVisible;
            set => SetProperty(ref isReportOutageButtonVisible, value);
        }

        public bool IsActiveOutagesButtonVisible
        {
            get => isActiveOutagesButtonVisible;
            set => SetProperty(ref isActiveOutagesButtonVisible, value);
        }

        /// <summary>
        /// Both summary flags are recomputed from the category counts in UpdateOutageContent.
        /// </summary>
        public bool IsPSPSSummaryVisible
        {
            get => isPSPSSummaryVisible;
            set => SetProperty(ref isPSPSSummaryVisible, value);
        }

        public bool IsPlannedOutageSummaryVisible
        {
            get => isPlannedOutageSummaryVisible;
            set => SetProperty(ref isPlannedOutageSummaryVisible, value);
        }
        #endregion

        #region Outage details, my outage and storm content
        /// <summary>
        /// OnAppearingAsync sets this before UpdateOutageContent, because SetPSPSTimeline reads the
        /// stage labels from it.
        /// </summary>
        public OutageMapItem SitecoreContent
        {
            get => sitecoreContent;
            set
            {
                SetProperty(ref sitecoreContent, value);
                // Raised even when the content object is unchanged, since PSPSStartTime is
                // computed from it.
                OnPropertyChanged(nameof(PSPSStartTime));
            }
        }

        /// <summary>
        /// Null when no content is loaded.
        /// </summary>
        public string PSPSStartTime => SitecoreContent?.StartTimeLabel;

        /// <summary>
        /// The outage whose details are shown: a tapped pin, or the customer's own location.
        /// </summary>
        public OutageMapEvent OutagePinsDetail
        {
            get => outagePinsDetail;
            set
            {
                SetProperty(ref outagePinsDetail, value);
                // HasPurplePinMultipleAccounts depends on the shown pin, so it must be re-read
                // whenever the pin changes.
                OnPropertyChanged(nameof(HasPurplePinMultipleAccounts));
            }
        }

        /// <summary>
        /// Replaced on every SetPSPSTimeline call with four items, one per stage.
        /// </summary>
        public ObservableCollection<StepProgressBarItem> StepProgressItem
        {
            get => stepProgressItem;
            set => SetProperty(ref stepProgressItem, value);
        }

        /// <summary>
        /// Index of the PSPS stage the shown event is in, or -1 when its status names no stage.
        /// </summary>
        public int ActivePSPSStepIndex
        {
            // Set only by SetPSPSTimeline, from the shown event's Status.
            get => activePSPSStepIndex;
            set => SetProperty(ref activePSPSStepIndex, value);
        }

        /// <summary>
        /// Rebuilt by LoadMyOutageLocations; empty when signed out.
        /// </summary>
        public ObservableCollection<OutageAddressPickerItem> PickerItems
        {
            get => pickerItems;
            set => SetProperty(ref pickerItems, value);
        }

        public OutageAddressPickerItem AddressPickerSelectedAccount
        {
            get => addressPickerSelectedAccount;
            // Only stores the choice; LoadMyOutageLocations applies it explicitly through
            // SetMyOutageselectedPickerValues.
            set => SetProperty(ref addressPickerSelectedAccount, value);
        }

        /// <summary>
        /// The location the my-outage values were last set for; its account is the one the map
        /// marks as the customer's own.
        /// </summary>
        public OutageAddressPickerItem Selectedpicker { get; set; }

        public bool HasMultipleAccounts
        {
            get => hasMultipleAccounts;
            set
            {
                SetProperty(ref hasMultipleAccounts, value);
                // Same dependency as OutagePinsDetail: the purple-pin flag also needs more than
                // one account.
                OnPropertyChanged(nameof(HasPurplePinMultipleAccounts));
            }
        }

        /// <summary>
        /// The shown pin is one of the customer's own (purple) locations and there are several to
        /// choose from.
        /// </summary>
        public bool HasPurplePinMultipleAccounts => HasMultipleAccounts && OutagePinsDetail != null && AppSession.UserDeviceLocations.Contains(OutagePinsDetail);

        /// <summary>
        /// True when the chosen location has no event id or matches no location; a pin tap always
        /// sets it to false.
        /// </summary>
        public bool NoOutageForThisAddress
        {
            get => noOutageForThisAddress;
            set => SetProperty(ref noOutageForThisAddress, value);
        }

        public bool IsOutageCheckingLoading
        {
            get => isOutageCheckingLoading;
            // Only cleared in the shown code, by CheckOutageForUserAddress, whether the check
            // succeeds or throws.
            set => SetProperty(ref isOutageCheckingLoading, value);
        }

        public bool IsNotifyMeVisible
        {
            get => isNotifyMeVisible;
            // Opened by OpenNotifyMe and closed by cancel, by a successful subscription and by
            // every new pin tap.
            set => SetProperty(ref isNotifyMeVisible, value);
        }

        public ValidatableObject<string> NotifyEmail
        {
            get => notifyEmail;
            set => SetProperty(ref notifyEmail, value);
        }

        public ValidatableObject<string> NotifyPhoneNumber
        {
            get => notifyPhoneNumber;
            set => SetProperty(ref notifyPhoneNumber, value);
        }
        #endregion

        #region Public Methods
        public override async Task OnAppearingAsync()
        {
            await base.OnAppearingAsync();
            // Loaded before any timeline is built, so the PSPS stage labels come from this
            // content.
            SitecoreContent = App.SitecoreOutageMapItem;
            // Same rule as the landing banner: only the managed flag "1" shows the storm alert.
            IsStormAlertButtonVisible = SitecoreContent?.ShowOutageAlert == "1";

            // The landing and home pages usually loaded the events already.
            if (OutageMapEvents.Count == 0)
            {
                // The busy indicator is shown only when events actually have to be loaded.
                IsActivityInProgress = true;
                await RefreshOutagesAsync();
                IsActivityInProgress = false;
            }
            // Runs even when no reload happened, so the list and the my-outage picker reflect
            // events already loaded elsewhere.
            UpdateOutageContent();
        }

        /// <summary>
        /// Reloads the events and the customer's own locations, then asks the page to redraw the
        /// map.
        /// </summary>
        public async Task ExecuteRefreshOutagesButtonAsync()
        {
            // Checked before any state changes, so without a network the screen keeps its current
            // events.
            if (!NetworkHelper.hasNetworkAccess())
            {
                await ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter);
                return;
            }

            IsActivityInProgress = true;
            // The finally block clears the busy indicator even when the refresh throws.
            try
            {
                await RefreshOutagesAsync();
                UpdateOutageContent();
                // Sent only after the list and picker are rebuilt, so the page redraws from the
                // updated state; the caller name serves as the message value.
                WeakReferenceMessenger.Default.Send(new OutagesView_UpdateOutagesMessage(nameof(ExecuteRefreshOutagesButtonAsync)));
            }
            finally
            {
                IsActivityInProgress = false;
            }
        }

        /// <summary>
        /// Lists the events of the current filter whose name, area, address or event id contains
        /// the search text; an empty search lists them all.
        /// </summary>
        public async Task ExecuteSearchListViewAsync()
        {
            // A null SearchText trims to null and, like an empty one, lists every event of the
            // filter.
            var text = SearchText?.Trim();
            // A null result from GetCurrentOutageTypeMapEvents becomes an empty list, and null
            // entries are dropped before matching.
            var events = GetCurrentOutageTypeMapEvents(this)?.Where(x => x != null).ToList() ?? new List<OutageMapEvent>();
            if (!string.IsNullOrEmpty(text))
            {
                // Case-insensitive substring match on four fields, skipping null ones. Example:
                // "oak" matches an event whose AreaName is "Oakland" even when its address and id
                // do not contain it.
                events = events.Where(x => new[] { x.DisplayName, x.AreaName, x.CompleteAddress, x.OutageEventId }
                    .Any(value => value?.Contains(text, StringComparison.OrdinalIgnoreCase) == true)).ToList();
            }

            // With search text and no match, only an alert is shown, and the list and view stay as
            // they were. An empty filter with no text still sets an empty list and shows the list
            // view.
            if (events.Count == 0 && !string.IsNullOrEmpty(text))
            {
                await ShowAlertDialog($"No outages match \"{text}\".");
                return;
            }

            // A new collection replaces the list so the view rebinds, then the screen switches to
            // the list.
            OutageListEvents = new ObservableCollection<OutageMapEvent>(events);
            ShowListView(true);
        }

        /// <summary>
        /// Asks the server again for the outage status of each of the customer's locations.
        /// </summary>
        public async Task CheckOutageForUserAddress()
        {
            try
            {
                // This method does not rebuild the picker or the my-outage values itself.
                await App.Locator.IRefreshOutagesHelper.SetAuthenticatedUserOutageMapEventsAsync();
            }
            finally
            {
                // The loading flag is cleared even if the call throws; the exception still reaches
                // the caller.
                IsOutageCheckingLoading = false;
            }
        }

        /// <summary>
        /// Shows the outage at the chosen location of the customer (none when it has no outage
        /// event) and makes that location's account the selected one.
        /// </summary>
        public void SetMyOutageselectedPickerValues(OutageAddressPickerItem selectedAccount)
        {
            // A null choice changes nothing, not even Selectedpicker, which happens when a
            // signed-out or location-less user loads the picker.
            if (selectedAccount == null)
            {
                return;
            }

            // Stored first so the next LoadMyOutageLocations keeps this choice when it rebuilds
            // the picker.
            Selectedpicker = selectedAccount;
            // Matches on the same two fields LoadMyOutageLocations copies into picker items (Name
            // as account number, CompleteAddress as text); when two locations share both, the
            // first one wins.
            var myOutage = AppSession.UserDeviceLocations.FirstOrDefault(x => x.Name == selectedAccount.AccountNumber && x.CompleteAddress == selectedAccount.Text);
            // Example: a matching location with an empty event id, or no match at all, both give
            // NoOutageForThisAddress true and hide the user outage details.
            NoOutageForThisAddress = string.IsNullOrEmpty(myOutage?.OutageEventId);
            IsUserOutageDetailsVisible = !NoOutageForThisAddress;
            // When no location matches, OutagePinsDetail and the timeline keep whatever they
            // showed before.
            if (myOutage != null)
            {
                OutagePinsDetail = myOutage;
                SetPSPSTimeline(myOutage);
            }
        }

        /// <summary>
        /// Shows the details of the tapped pin: the PSPS timeline for a PSPS event, the outage
        /// details otherwise. An unknown id changes nothing.
        /// </summary>
        public void ShowOutagePinDetails(string outageEventId)
        {
            // The customer's own locations are searched first, so an id present in both resolves
            // to the customer's entry, which HasPurplePinMultipleAccounts can then recognise by
            // Contains.
            var outage = AppSession.UserDeviceLocations.FirstOrDefault(x => x.OutageEventId == outageEventId)
                ?? OutageMapEvents.FirstOrDefault(x => x.OutageEventId == outageEventId);
            if (outage == null)
            {
                return;
            }

            // Set before the panel flags so the purple-pin flag is recomputed for the new pin.
            OutagePinsDetail = outage;
            NoOutageForThisAddress = false;
            // Closes any open notify form so it cannot stay open over a different event than the
            // one a subscription would use.
            IsNotifyMeVisible = false;
            // The timeline is rebuilt for every tapped pin, PSPS or not; for a non-PSPS status the
            // index is -1.
            SetPSPSTimeline(outage);
            // Enum ToString yields the member name, so a pin counts as PSPS when its MapCategory
            // contains "PSPS" (ordinal, case-sensitive); a null category shows the ordinary
            // details panel.
            IsPSPSEventVisible = outage.MapCategory?.Contains(Constants.OutageTypes.PSPS.ToString()) == true;
            IsOutageDetailsVisible = !IsPSPSEventVisible;
        }
        #endregion

        #region Private Methods
        private async Task RefreshOutagesAsync()
        {
            // A fresh helper is created on each refresh instead of the shared App.Locator instance
            // that CheckOutageForUserAddress uses.
            var refreshOutagesHelper = new RefreshOutagesHelper(outageService, App.Locator.AppManager);
            await refreshOutagesHelper.GetOutagesAsync();
            // Runs after GetOutagesAsync, since the filtered events come from the outages it
            // loaded.
            await refreshOutagesHelper.GetOutagesFilterEventAsync(true);
        }

        private void UpdateOutageContent()
        {
            // Each summary shows only while its category has at least one event.
            IsPSPSSummaryVisible = PSPSOutageMapEvents.Count > 0;
            IsPlannedOutageSummaryVisible = PlannedOutageMapEvents.Count > 0;
            // The list is reset to the current filter's events, so any earlier search result is
            // discarded.
            OutageListEvents = new ObservableCollection<OutageMapEvent>(GetCurrentOutageTypeMapEvents(this)?.Where(x => x != null) ?? Enumerable.Empty<OutageMapEvent>());
            // Runs last so the picker reflects the locations the refresh just loaded.
            LoadMyOutageLocations();
        }

        /// <summary>
        /// Fills the my-outage picker with the signed-in customer's locations and keeps the
        /// previous choice, else the last viewed account, else the first location.
        /// </summary>
        private void LoadMyOutageLocations()
        {
            // When signed out the list is empty, so the picker hides, HasMultipleAccounts is
            // false, and SetMyOutageselectedPickerValues receives null and leaves the previous
            // my-outage values in place.
            var items = IsAuthenticated
                ? AppSession.UserDeviceLocations.Select(x => new OutageAddressPickerItem { AccountNumber = x.Name, Text = x.CompleteAddress }).ToList()
                : new List<OutageAddressPickerItem>();
            // The local database is read only when there is at least one location to pick from.
            var lastViewedAccountNumber = items.Count > 0 ? App.Locator.AppManager.GetLastViewedAccountFromLocalDB()?.AccountNumber : null;

            PickerItems = new ObservableCollection<OutageAddressPickerItem>(items);
            HasMultipleAccounts = items.Count > 1;
            IsMyOutageVisible = items.Count > 0;
            // Example: with locations for accounts A1, A2 and A3, no previous choice and A2 last
            // viewed, A2's first location is picked; a previous choice must match both account and
            // address to win.
            AddressPickerSelectedAccount = items.FirstOrDefault(x => x.AccountNumber == Selectedpicker?.AccountNumber && x.Text == Selectedpicker?.Text)
                ?? items.FirstOrDefault(x => x.AccountNumber == lastViewedAccountNumber)
                ?? items.FirstOrDefault();
            // Applies the selection right away, because setting AddressPickerSelectedAccount alone
            // does not update the my-outage values.
            SetMyOutageselectedPickerValues(AddressPickerSelectedAccount);
        }

        private void SelectOutageMapFilter(Constants.OutageTypes outageType)
        {
            // Stored as the user's choice, which GetCurrentOutageTypeMapEvents prefers over the
            // default one.
            SecureStorageHelper.SetOutageMapDefaultUserSelection(outageType);
            // Raises the filter button and label changes through the setter; the stored choice is
            // already written, so the next line reads the new filter's events.
            CurrentOutageMapFilterSelection = outageType;
            OutageListEvents = new ObservableCollection<OutageMapEvent>(GetCurrentOutageTypeMapEvents(this)?.Where(x => x != null) ?? Enumerable.Empty<OutageMapEvent>());
            // The filter name goes with the message so the page can redraw the pins for that
            // outage type.
            WeakReferenceMessenger.Default.Send(new OutagesView_UpdateOutagesMessage(outageType.ToString()));
        }

        private void ShowListView(bool showList)
        {
            // The two views are always set as opposites, and the legend is closed on every switch.
            IsListViewVisible = showList;
            IsMapViewVisible = !showList;
            IsLegendVisible = false;
        }

        private void SetPSPSTimeline(OutageMapEvent outage)
        {
            // Case-insensitive match against the stage names. Example: Status "initiated" gives
            // index 2; a status naming no stage, or null, gives -1.
            ActivePSPSStepIndex = Array.FindIndex(PSPSStages, stage => string.Equals(stage, outage.Status, StringComparison.OrdinalIgnoreCase));
            // Written onto the event itself; DateTime.MinValue counts as having no estimated
            // restore time.
            outage.ISPSPSestimateTimeVisible = outage.EstimatedRestoreDateTime != DateTime.MinValue;
            // Each label falls back to the stage's constant name when the content or that label is
            // missing. Example: index 1 colours Warning and Imminent and grays Initiated and
            // Restoring; -1 grays all four.
            var stageTexts = new[] { SitecoreContent?.EventWarning, SitecoreContent?.EventImminent, SitecoreContent?.EventInitiated, SitecoreContent?.EventRestoring };
            // Stages reached so far show in colour, the later ones in gray.
            StepProgressItem = new ObservableCollection<StepProgressBarItem>(PSPSStages.Select((stage, i) => new StepProgressBarItem
            {
                PrimaryText = stageTexts[i] ?? stage,
                ImageSource = i <= ActivePSPSStepIndex ? PSPSStageImages[i] : PSPSStageGrayImages[i]
            }));
        }

        private void OpenNotifyMe()
        {
            // Prefills the email only when none is set, so text the user typed survives closing
            // and reopening the form; the phone number is never prefilled.
            NotifyEmail.Value ??= App.UserEmail;
            IsNotifyMeVisible = true;
        }

        /// <summary>
        /// Subscribes the given email and/or phone number to updates on the shown outage event.
        /// </summary>
        private async Task SubscribeToOutageNotificationsAsync()
        {
            // The email is trimmed, and the phone number is reduced to its digits before it is
            // checked and sent.
            var email = NotifyEmail.Value?.Trim();
            var phoneNumber = RegexPatternChecker.GetDigitsFromString(NotifyPhoneNumber.Value);
            // At least one way to be notified is needed, and each one given must be valid.
            var isEmailValid = (string.IsNullOrEmpty(email) && !string.IsNullOrEmpty(phoneNumber)) || NotifyEmail.Validate();
            // An empty phone number needs no validation. Example: a blank email with phone digits
            // skips the email check and validates only the phone; a blank email with no phone
            // still runs the email rule.
            var isPhoneNumberValid = string.IsNullOrEmpty(phoneNumber) || NotifyPhoneNumber.Validate();
            // Returns silently on invalid input or when no event is shown, since the subscription
            // is tied to the shown event's id.
            if (!isEmailValid || !isPhoneNumberValid || OutagePinsDetail == null)
            {
                return;
            }

            if (!NetworkHelper.hasNetworkAccess())
            {
                await ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert, AppResources.OKParameter);
                return;
            }

            IsActivityInProgress = true;
            try
            {
                // Either value may be empty here; the checks above only ensure that the ones given
                // passed validation.
                await outageService.SubscribeToNotificationsWithEventIdAsync(OutagePinsDetail.OutageEventId, email, phoneNumber);
                // The form closes only after the service call succeeds; on failure it stays open
                // with the user's input.
                IsNotifyMeVisible = false;
                await ShowAlertDialog(SitecoreContent?.ConfirmationText, SitecoreContent?.OutageNotificationTitle);
            }
            catch (HttpRequestExceptionEx ex)
            {
                // Server errors show the message from the exception's error details.
                await ShowAlertDialog(ex.ErrorDetails?.Message);
            }
            catch (Exception ex)
            {
                // Any other failure is logged with this type and method name, then a dialog with
                // empty text is shown.
                App.Telemetry.Error(ex, GetType(), nameof(SubscribeToOutageNotificationsAsync));
                await ShowAlertDialog(string.Empty);
            }
            finally
            {
                // Cleared in every case, including when a dialog above throws.
                IsActivityInProgress = false;
            }
        }

        private bool IsFilterSelected(Constants.OutageTypes outageType) => CurrentOutageMapFilterSelection == outageType;

        /// <summary>
        /// The font for a filter button depends only on whether that filter is the current
        /// selection.
        /// </summary>
        private string FilterFont(Constants.OutageTypes outageType) => IsFilterSelected(outageType) ? Constants.SelectedOutageFilterTextFont : Constants.UnSelectedOutageFilterTextFont;

        private Color FilterBorderColor(Constants.OutageTypes outageType) => IsFilterSelected(outageType) ? Color.FromArgb(Constants.OutageFilterBorderColor) : Colors.Transparent;
        #endregion
    }
}
