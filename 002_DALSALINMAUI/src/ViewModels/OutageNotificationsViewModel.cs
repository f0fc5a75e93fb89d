/*
 * Keeps the outage notifications shown on the current page and decides whether the notification
 * area and its holder are visible. When a page appears, it subscribes to the manager's change
 * event, initializes the notification manager and copies the session's active notifications. It
 * then marks the holder visible if one notification matches the selected account's service
 * address, and refreshes estimated restoration times from the outage service. Later change events
 * replace the list. Each appear should be paired with a disappear, which clears the page reference
 * and drops the subscription.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Interfaces.Services;
using DALSALIN.MAUI.Interfaces.ViewModels;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Utilities;
using System.Collections.ObjectModel;

namespace DALSALIN.MAUI.ViewModels
{
    public class OutageNotificationsViewModel : ObservableObject, IOutageNotificationsViewModel
    {
        private IOutagesNotificationManager outagesNotificationManager;
        private IOutageService outagesService;
        private ObservableCollection<OutageNotificationInfo> outagesNotifications;
        private bool canShowParentView;
        private string accountNumber;
        private bool isNotificationHolderVisible;
        public OutageNotificationsViewModel(IDalsalinNavigationService navigationService,
            IDialogService dialogService,
            IOutageService outageService,
            IOutagesNotificationManager outagesNotificationManager) 
        {
            outagesService = outageService;
            this.outagesNotificationManager = outagesNotificationManager;
            // Goes through the setter, so visibility is recomputed at once. With an empty list,
            // CanShowParentView becomes false without the auth token being read.
            OutagesNotifications = new ObservableCollection<OutageNotificationInfo>();
        }

        protected IAppSettings Settings { get => App.Locator.Settings; }

        /// <summary>
        /// Set on appearing and cleared on disappearing, so outside that window it is null.
        /// </summary>
        public ExtendedViewModelBase CurrentPageViewModel { get; set; }


        /// <summary>
        /// Every assignment, including those from change events, recomputes CanShowParentView.
        /// Changes made inside the collection do not.
        /// </summary>
        public ObservableCollection<OutageNotificationInfo> OutagesNotifications 
        { 
            get => outagesNotifications;
            set 
            {
                SetProperty(ref outagesNotifications, value);
                UpdateParentViewVisibility();
            }
        }

        public bool CanShowParentView 
        { 
            get => canShowParentView;
            set => SetProperty(ref canShowParentView, value);
        }      

        public bool IsNotificationHolderVisible 
        {
            get => isNotificationHolderVisible;
            set => SetProperty(ref isNotificationHolderVisible, value);
        }

        public string AccountNumber { 
            get => accountNumber;
            set => SetProperty(ref accountNumber, value);
        }           

        public async Task CurrentPageOnAppearingAsync(ExtendedViewModelBase currentPageViewModel, AccountInfo currentSelectedAccount = null)
        {
            try
            {
                AccountNumber = currentSelectedAccount.AccountNumber;

                AttacheNotificationsEventHandler();
                CurrentPageViewModel = currentPageViewModel;
                // Runs against the list held from before, and the assignment below runs it again
                // on the fresh copy.
                UpdateParentViewVisibility();

                await App.Locator.OutagesNotificationManager.Initialize();

                lock (OutagesNotifications)
                {
                    // A new collection is built from the session list rather than holding it
                    // directly, so later removals and additions here leave the session list
                    // unchanged.
                    OutagesNotifications = new ObservableCollection<OutageNotificationInfo>(AppSession.ActiveOutagesNotifications);
                }

                if (outagesNotifications?.Count > 0)
                {
                    // Stops at the first address match, and each non-match before it sets false.
                    // With three notifications where the second matches, the value goes false,
                    // then true, and stays true. If none match, it ends false. An empty list
                    // leaves the previous value in place.
                    foreach (var o in outagesNotifications)
                    {
                        if (string.Equals(o.ServiceAddress, currentSelectedAccount.ServiceAddress, StringComparison.CurrentCultureIgnoreCase))
                        {
                            IsNotificationHolderVisible = true;
                            break;
                        }
                        IsNotificationHolderVisible = false;
                    }
                       
                    await CheckingForUpdatedETRAsync();
                }

            }
            catch (Exception e)
            {
                App.Telemetry.Error(e, GetType(), nameof(CurrentPageOnAppearingAsync));
            }
        }

        public void CurrentPageOnDisappearing()
        {
            CurrentPageViewModel = null;
            DetachNotificationsEventHandler();
        }

        public void AttacheNotificationsEventHandler()
        {
            // Uses +=, so attaching twice without a detach would run OnNotificationsChanged twice
            // per event.
            outagesNotificationManager.NotificationsListener += OnNotificationsChanged;
        }

        public void DetachNotificationsEventHandler()
        {
            outagesNotificationManager.NotificationsListener -= OnNotificationsChanged;
        }

        public void OnNotificationsChanged(object sender,OutageNotificationEventArgs args)
        {
            // Replaces the whole list, which also reruns the parent-view check.
            // IsNotificationHolderVisible is not recomputed here.
            OutagesNotifications = new ObservableCollection<OutageNotificationInfo>(args.Notifications);
        }

        public async Task CheckingForUpdatedETRAsync()
        {
            try
            {
                List<OutageNotificationInfo> updatedNotifications = new List<OutageNotificationInfo>();
          
                var outagesUsagePointValues = outagesNotifications.Select(q => q.UsagePointInfoWithAccountNumber);

                if (outagesUsagePointValues == null)
                    return;
                    

                foreach (var usagePoint in outagesUsagePointValues)
                {
                    // Each usage point is queried in turn, one awaited call after another.
                    var outageStatusResponse = await outagesService.GetOutageStatusForUsagePointAsync(usagePoint.AccountNumber, usagePoint.UsagePointValue.Id, false);
                    // Only responses with a non-blank status produce a candidate, carrying the
                    // event ID and the newly reported ETR.
                    if (outageStatusResponse != null && !string.IsNullOrWhiteSpace(outageStatusResponse.status.status))
                    {
                        updatedNotifications.Add(
                            new OutageNotificationInfo() {
                                ID = outageStatusResponse.status.outageEventId,
                                UsagePointInfoWithAccountNumber = usagePoint,
                                ServiceAddress = usagePoint.UsagePointValue.CompleteAddress,
                                ETRTime = outageStatusResponse.status.etr
                            });
                    }
                }

                if (updatedNotifications.Count > 0)
                {
                    foreach (var notification in updatedNotifications)
                    {
                        // Matches by event ID, but only when the ETR differs, so entries whose
                        // time is unchanged stay where they are.
                        var previousNotificationData = OutagesNotifications.FirstOrDefault(p => p.ID == notification.ID && p.ETRTime!= notification.ETRTime);
                        if (previousNotificationData != null)
                        {
                            // Removing and re-adding moves the updated item to the end of the
                            // collection. For example, if ID 7's ETR changes, that item reappears
                            // last with the new time. The count is unchanged, so visibility needs
                            // no recheck.
                            OutagesNotifications.Remove(previousNotificationData);
                            previousNotificationData.ETRTime = notification.ETRTime;
                            OutagesNotifications.Add(previousNotificationData);
                        }
                    }
                }

            }
            catch (Exception e) {
                App.Telemetry.Error(e, GetType(), nameof(CheckingForUpdatedETRAsync));
            }
        }

        /// <summary>
        /// The parent view shows only when at least one notification exists and a non-empty auth
        /// token is present. Every other case sets it false.
        /// </summary>
        public void UpdateParentViewVisibility()
        {
            if (outagesNotifications != null && outagesNotifications.Count > 0 && 
                !string.IsNullOrEmpty(App.Locator.CredentialsService.AuthToken))
            {
                CanShowParentView = true;
                return;
            }

            CanShowParentView = false;
        }
    }
}
