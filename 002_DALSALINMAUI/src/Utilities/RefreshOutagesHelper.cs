/*
 * Refreshes the outage view model from the outage service and adds address pins for a signed-in
 * user's accounts. GetOutagesAsync fetches the event set into AppSession.OutageEvents. When an
 * auth token is present it first builds home pins through
 * SetAuthenticatedUserOutageMapEventsAsync. It then drops map events whose ids match those pins
 * and fills the totals and the numbered active list. GetOutagesFilterEventAsync later splits the
 * view model's events into active, PSPS and planned lists by substring match on MapCategory, so it
 * relies on that earlier refresh. Results flow through the static AppSession, App.Locator and App
 * members rather than return values, and the three refresh methods log exceptions through
 * App.Telemetry instead of rethrowing them.
 */
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Interfaces.Services;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.ViewModels;
using System.Collections.ObjectModel;
using Microsoft.Maui.Devices.Sensors;
using System.Collections.Generic;
using System.Linq;
using System;
using System.Threading.Tasks;

namespace DALSALIN.MAUI.Utilities
{
    /// <summary>
    /// Keeps only the two injected services as its own state; what it produces is written into
    /// shared session and view-model objects.
    /// </summary>
    public class RefreshOutagesHelper : IRefreshOutagesHelper
    {
        IOutageService OutageService;
        IAppManager AppManager;
        public long AffectedCustomerCount = 0;

        public RefreshOutagesHelper(IOutageService outageService, IAppManager appManager)
        {
            OutageService = outageService;
            AppManager = appManager;
        }

        /// <summary>
        /// Order matters: the auth-token branch runs before the map-event branch, so
        /// AppSession.UserDeviceLocations already holds the fresh home pins when their ids are
        /// subtracted below.
        /// </summary>
        public async Task GetOutagesAsync()
        {
            try
            {
                var outagesViewModel = App.Locator.OutagesViewModel;
                // Replaces the whole session event set; the next line reads LastUpdated without a
                // null check, so a null result throws into the catch and the view model lists keep
                // their earlier values.
                AppSession.OutageEvents = await OutageService.GetOutageEventsAsync();
                outagesViewModel.OutagesListUpdateDateTime = AppSession.OutageEvents.LastUpdated;
				if (!string.IsNullOrEmpty(App.Locator.CredentialsService.AuthToken))
                {
                    await SetAuthenticatedUserOutageMapEventsAsync();
                }

                if (AppSession.OutageEvents?.OutageMapEvents?.Count > 0)
                {
                    outagesViewModel.OutageMapEvents = new ObservableCollection<OutageMapEvent>(AppSession.OutageEvents.OutageMapEvents);


                    var allEvents = outagesViewModel.OutageMapEvents;
                    // When no auth token is present the pin list is not rebuilt above, so these
                    // ids come from whatever the session list already held.
                    var sessionEventIds = AppSession.UserDeviceLocations?.Select(e => e.OutageEventId);

                    // Remove session events from all events
                    var remainingEvents = allEvents.ExceptBy(sessionEventIds, e => e.OutageEventId).ToList();
                    // ExceptBy keeps the first event for each OutageEventId not found among the
                    // pin ids, so duplicate ids in the feed also collapse; e.g. feed ids A, A, C
                    // with pin id B leave A, C.
                    outagesViewModel.OutageMapEvents = new ObservableCollection<OutageMapEvent>(remainingEvents);

                    outagesViewModel.OutageMapDownTime = AppSession.OutageEvents.OutageMapDownTime;
                    // The sum runs over the filtered list, so customers of events matched to a
                    // home pin are not counted in TotalCustomerAffected.
                    outagesViewModel.TotalCustomerAffected = outagesViewModel.OutageMapEvents.Sum(a => a.CustomersAffected);
                    // Only events whose MapCategory string contains the Outage type name go in,
                    // numbered from 1 in feed order; numbering writes DisplayName onto the shared
                    // event objects, which the filter method may renumber later.
                    outagesViewModel.ActiveOutageMapEvents = new ObservableCollection<OutageMapEvent>(GetMapTypeOutageEventsWithSerialNumber(outagesViewModel.OutageMapEvents.Where(x=> x.MapCategory.Contains(Constants.OutageTypes.Outage.ToString())).ToList()));
                    // With no argument, a missing stored selection becomes the default value,
                    // whereas the PSPS branch of the filter method falls back to PSPS.
                    outagesViewModel.CurrentOutageMapFilterSelection = SecureStorageHelper.GetOutageMapDefaultUserSelection().GetValueOrDefault();
                }
            }
            catch (Exception ex)
            {
                // The exception is logged and not rethrown, so callers awaiting this method see it
                // complete normally.
                App.Telemetry.Error(ex, GetType(), "GetOutagesAsync");
            }
        }

        /// <summary>
        /// This runs synchronously and returns a completed task. It assumes GetOutagesAsync has
        /// already filled OutageMapEvents; a category with no events gets an empty list, a count
        /// of 0 and a total of 0.
        /// </summary>
        public Task GetOutagesFilterEventAsync(bool isForceRefresh = false)
        {

            try
            {
                var outagesViewModel = App.Locator.OutagesViewModel;
                // The ?. covers only a null OutageEvents. The test reads the session set, while
                // the splitting below reads the view model's copy, from which pin-matched events
                // were already removed.
                if (AppSession.OutageEvents?.OutageMapEvents.Count > 0)
                {
                    if (outagesViewModel.OutageMapEvents?.Count > 0)
                    {
                        ObservableCollection<OutageMapEvent> outageMapEventsActive = new ObservableCollection<OutageMapEvent>();
                        ObservableCollection<OutageMapEvent> outageMapEventsPSPS = new ObservableCollection<OutageMapEvent>();
                        ObservableCollection<OutageMapEvent> outageMapEventsPlanned = new ObservableCollection<OutageMapEvent>();
                        // Categories match by substring, so an event whose MapCategory contains
                        // more than one type name lands in several lists, and the same object is
                        // shared among them.
                        if (outagesViewModel.OutageMapEvents.Any(x=> x.MapCategory.Contains(Constants.OutageTypes.Outage.ToString())))
                        {
                            // Active
                            outageMapEventsActive = new ObservableCollection<OutageMapEvent>(
                                outagesViewModel.OutageMapEvents.Where(
                                    x => x.MapCategory.Contains(Constants.OutageTypes.Outage.ToString())).ToList());

                            // Uses the same category test as GetOutagesAsync, so the numbering
                            // matches; e.g. three Outage events get display names starting 1., 2.
                            // and 3. in list order.
                            outagesViewModel.ActiveOutageMapEvents = new ObservableCollection<OutageMapEvent>(GetMapTypeOutageEventsWithSerialNumber(outageMapEventsActive.ToList()));
                            outagesViewModel.ActiveOutageEventCount = outageMapEventsActive.Count;
                            // Set again in each non-empty category branch with the same session
                            // timestamp, so it is current whichever categories are present.
                            outagesViewModel.OutagesListUpdateDateTime = AppSession.OutageEvents.LastUpdated;
                            outagesViewModel.TotalActiveCustomerAffected = outageMapEventsActive.Sum(a => a.CustomersAffected);
                        }
                        else
                        {
                            // An empty category clears the list and both counters so values from
                            // an earlier refresh do not remain.
                            outagesViewModel.ActiveOutageMapEvents = new ObservableCollection<OutageMapEvent>();
                            outagesViewModel.ActiveOutageEventCount = 0;
                            outagesViewModel.TotalActiveCustomerAffected = 0;
                        }

                        if (outagesViewModel.OutageMapEvents.Any(x => x.MapCategory.Contains(Constants.OutageTypes.PSPS.ToString())))
                        {
                            // PSPS events are numbered before the copy below, so the local and the
                            // view model list hold the same numbered objects.
                            outageMapEventsPSPS = new ObservableCollection<OutageMapEvent>(GetMapTypeOutageEventsWithSerialNumber(
                                outagesViewModel.OutageMapEvents.Where(
                                    x => x.MapCategory.Contains(Constants.OutageTypes.PSPS.ToString())).ToList()));

                            outagesViewModel.PSPSOutageMapEvents = new ObservableCollection<OutageMapEvent>(outageMapEventsPSPS);
                            outagesViewModel.PSPSEventListCount = outageMapEventsPSPS.Count;
                            outagesViewModel.OutagesListUpdateDateTime = AppSession.OutageEvents.LastUpdated;
                            outagesViewModel.TotalPSPSCustomerAffected = outageMapEventsPSPS.Sum(a => a.CustomersAffected);

                            // Cause is overwritten on the shared objects, so these events also
                            // show PSPS as their cause in OutageMapEvents and in any other
                            // category list they share.
                            foreach (var obj in outagesViewModel.PSPSOutageMapEvents)
                            {
                                obj.Cause = Constants.OutageTypes.PSPS.ToString();
                            }
                            // The stored filter selection is applied only when PSPS events exist,
                            // defaulting to PSPS when nothing is stored; otherwise
                            // CurrentOutageMapFilterSelection keeps its prior value.
                            outagesViewModel.CurrentOutageMapFilterSelection = SecureStorageHelper.GetOutageMapDefaultUserSelection().GetValueOrDefault(Constants.OutageTypes.PSPS);
                        }
                        else
                        {
                            outagesViewModel.PSPSOutageMapEvents = new ObservableCollection<OutageMapEvent>();
                            outagesViewModel.PSPSEventListCount = 0;
                            outagesViewModel.TotalPSPSCustomerAffected = 0;
                        }

                        // Planned events get no cause override and no filter-selection change,
                        // unlike the PSPS branch.
                        if (outagesViewModel.OutageMapEvents.Any(x => x.MapCategory.Contains(Constants.OutageTypes.Planned.ToString())))
                        {
                            outageMapEventsPlanned = new ObservableCollection<OutageMapEvent>(GetMapTypeOutageEventsWithSerialNumber(
                                outagesViewModel.OutageMapEvents.Where(
                                    x => x.MapCategory.Contains(Constants.OutageTypes.Planned.ToString())).ToList()));

                            outagesViewModel.PlannedOutageMapEvents = new ObservableCollection<OutageMapEvent>(outageMapEventsPlanned);
                            outagesViewModel.PlannedEventListCount = outageMapEventsPlanned.Count;
                            outagesViewModel.OutagesListUpdateDateTime = AppSession.OutageEvents.LastUpdated;
                            outagesViewModel.TotalPlannedCustomerAffected = outageMapEventsPlanned.Sum(a => a.CustomersAffected);
                        }
                        else
                        {
                            outagesViewModel.PlannedOutageMapEvents = new ObservableCollection<OutageMapEvent>();
                            outagesViewModel.PlannedEventListCount = 0;
                            outagesViewModel.TotalPlannedCustomerAffected = 0;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), "GetOutagesFilterEventAsync");
            }

            // The work above is synchronous, so a completed task is returned even when an
            // exception was logged.
            return Task.CompletedTask;
        }

        /// <summary>
        /// Builds one home pin per distinct geocoded Gas or Electric service address across all
        /// session accounts. Each pin's status comes from the per-usage-point outage service and
        /// from matching feed events.
        /// </summary>
        public async Task SetAuthenticatedUserOutageMapEventsAsync()
        {
            try
            {
                // A null Accounts list throws here and is logged, leaving UserDeviceLocations
                // untouched.
                if (AppSession.Accounts.Count > 0)
                {
                    var userDeviceLocationsEvents = new List<OutageMapEvent>();
                    var outageEvents = AppSession.OutageEvents.OutageMapEvents;
                    foreach (var account in AppSession.Accounts)
                    {
                        // The session cache is read first; only a missing or empty result triggers
                        // a service load, and the points are then read back from the session
                        // rather than taken from that call.
                        var listOfServiceLocations = AppManager.GetUsagePointsFromSession(account.AccountNumber);
                        if (listOfServiceLocations == null || listOfServiceLocations.Count == 0)
                        {
                            await AppManager.GetUsagePointsFromServiceAsync(account.AccountNumber, true);
                            listOfServiceLocations = AppManager.GetUsagePointsFromSession(account.AccountNumber);
                        }

                        if (listOfServiceLocations != null)
                        {
                            // The condition admits any number of Gas or Electric points as long as
                            // each CompleteAddress is new, so a gas and an electric meter at the
                            // same address yield a single pin.
                            foreach (LegacyUsagePoint usagePoint in listOfServiceLocations)
                            {
                                //add only one gas and one electric
                                if ((usagePoint.MeterType == UsagePointMeterType.Gas ||
                                    usagePoint.MeterType == UsagePointMeterType.ELECTRIC)
                                    && (userDeviceLocationsEvents.Count == 0 || userDeviceLocationsEvents.Find(add => add.CompleteAddress == usagePoint.CompleteAddress) == null))
                                {
                                    // GetPosition returns 0, 0 when geocoding finds nothing, and
                                    // such addresses are skipped without a pin.
                                    var position = await GetPosition(usagePoint.CompleteAddress);
                                    if (position.Latitude != 0 || position.Longitude != 0)
                                    {
                                        // Defaults for when no status arrives: empty strings, a
                                        // count of 0, and DateTime.MinValue as the not-set marker
                                        // tested in the token branch.
                                        var outageStr = string.Empty;
                                        var causeStr = string.Empty;
                                        DateTime startTimeDt = DateTime.MinValue;
                                        DateTime estDt = DateTime.MinValue;
                                        DateTime lastUpdatedDt = DateTime.MinValue;
                                        var customerOutageCount = 0;
                                        var outageEventId = string.Empty;
                                        // Starts as a new blank event, and the status branch may
                                        // replace it with the feed event of the same id or with
                                        // null; the initializer reads its outline through ?. for
                                        // that reason.
                                        var serviceLocationOutageEvent = new OutageMapEvent();
                                        var startTimeStr = string.Empty;
                                        var lastUpdatedStr = string.Empty;
                                        var estRestorationStr = string.Empty;


                                        // Called once per geocoded address;
                                        // App.OutageStatusMicroResponse keeps only the latest
                                        // response, so with several addresses it holds the last
                                        // one.
                                        var outageStatusResponse = await OutageService.GetOutageStatusForUsagePointAsync(usagePoint.AccountNumber, usagePoint.Id);
                                        App.OutageStatusMicroResponse = outageStatusResponse;
                                        if (outageStatusResponse != null)
                                        {
                                            if (!string.IsNullOrWhiteSpace(outageStatusResponse?.status?.status))
                                            {
                                                // Matches a feed event by coordinates rounded to two
                                                // decimals; e.g. 34.0512 and 34.0549 both round to
                                                // 34.05 and match, while 34.056 rounds to 34.06 and
                                                // does not. double.Parse uses the current culture
                                                // and throws on unparsable text, which ends the
                                                // whole method with no pins stored.
                                                var foundOutage = outageEvents.FirstOrDefault(o =>
                                                    Math.Round(o.Latitude, 2) == Math.Round(double.Parse(outageStatusResponse.status.latitude), 2) &&
                                                    Math.Round(o.Longitude, 2) == Math.Round(double.Parse(outageStatusResponse.status.longitude), 2));

                                                if (foundOutage != null)
                                                {
                                                    // A matched event reporting zero or fewer customers
                                                    // still counts as 1.
                                                    customerOutageCount =  foundOutage.CustomersAffected > 0 ? foundOutage.CustomersAffected : 1;
                                                }
                                                outageStr = outageStatusResponse.status.status;
                                                causeStr = outageStatusResponse.status.cause;
                                                startTimeDt = outageStatusResponse.status.startTime;
                                                estDt = outageStatusResponse.status.etr;
                                                lastUpdatedDt = outageStatusResponse.status.lastUpdated;
                                                // All three times use the MM/dd h:mm tt pattern, so
                                                // a DateTime.MinValue from the service still
                                                // produces a non-empty string here.
                                                startTimeStr = outageStatusResponse.status.startTime.ToString("MM/dd h:mm tt");
                                                estRestorationStr = outageStatusResponse.status.etr.ToString("MM/dd h:mm tt");
                                                lastUpdatedStr = outageStatusResponse.status.lastUpdated.ToString("MM/dd h:mm tt");
                                                outageEventId = outageStatusResponse.status.outageEventId;
                                                serviceLocationOutageEvent = AppSession.OutageEvents?.OutageMapEvents?.Where(x => x.OutageEventId == outageStatusResponse.status.outageEventId)?.FirstOrDefault();
                                            }
                                            
                                        }

                                        if (outageStatusResponse != null)
                                        {
                                            // A second lookup that runs independently of the
                                            // first: it finds a feed event with any of its Points
                                            // within two-decimal rounding of the geocoded address,
                                            // and a hit overrides the customer count set above.
                                            if (!string.IsNullOrWhiteSpace(outageStatusResponse?.status?.outageEventToken))
                                            {
                                                var foundOutageByToken = outageEvents.FirstOrDefault(o => o.Points.Any(p => Math.Round(p.Latitude, 2) == Math.Round(position.Latitude, 2) &&
                                                Math.Round(p.Longitude, 2) == Math.Round(position.Longitude, 2)));
                                                if (foundOutageByToken != null)
                                                {
                                                    customerOutageCount = foundOutageByToken.CustomersAffected > 0 ? foundOutageByToken.CustomersAffected : 1;

                                                    // Remaining fields are filled only where the status
                                                    // branch left them blank, so values from the status
                                                    // response take precedence over the feed event's.
                                                    if (string.IsNullOrWhiteSpace(outageStr))
                                                    {
                                                        outageStr = foundOutageByToken.Status;
                                                    }
                                                    if (string.IsNullOrWhiteSpace(causeStr))
                                                    {
                                                        causeStr = foundOutageByToken.Cause;
                                                    }
                                                    // startTimeDt stays MinValue both when the status
                                                    // branch was skipped and when the service sent
                                                    // MinValue. The response time is used if set,
                                                    // otherwise the feed string. startTimeDt itself is
                                                    // not updated, so the pin's StartDateTime can stay
                                                    // MinValue while its display string is filled; the
                                                    // restoration and last-updated pairs below work the
                                                    // same way.
                                                    if (startTimeDt == DateTime.MinValue)
                                                    {
                                                        startTimeStr = outageStatusResponse.status.startTime == DateTime.MinValue ? foundOutageByToken.StartDateTimeString :
                                                    outageStatusResponse.status.startTime.ToString("MM/dd h:mm tt");
                                                    }

                                                    if (estDt == DateTime.MinValue)
                                                    {
                                                        estRestorationStr = outageStatusResponse.status.etr == DateTime.MinValue ? foundOutageByToken.EstimatedRestoreDateTimeString :
                                                    outageStatusResponse.status.etr.ToString("MM/dd h:mm tt");
                                                    }

                                                    if (lastUpdatedDt == DateTime.MinValue)
                                                    {
                                                        lastUpdatedStr = outageStatusResponse.status.lastUpdated == DateTime.MinValue ? foundOutageByToken.LastUpdatedString :
                                                    outageStatusResponse.status.lastUpdated.ToString("MM/dd h:mm tt");
                                                    }


                                                    if (string.IsNullOrWhiteSpace(outageEventId))
                                                    {
                                                        outageEventId = outageStatusResponse.status.outageEventId;
                                                    }
                                                    // Stores the token-matched event id in the session;
                                                    // with several addresses the last match is kept.
                                                    AppSession.reportedUserOutageMapEventId = foundOutageByToken.OutageEventId;
                                                }
                                            }
                                        }

                                        string mapCategory;
                                        DateTime plannedStartDateTime;
                                        if (outageStatusResponse != null)
                                        {
                                            // A blank status gives Outage whatever the response's
                                            // mapCategory; otherwise a non-empty mapCategory is
                                            // used, else Outage. E.g. status set with mapCategory
                                            // Planned gives Planned, and blank status with Planned
                                            // gives Outage.
                                            mapCategory = string.IsNullOrEmpty(outageStatusResponse.status.status) || string.IsNullOrWhiteSpace(outageStatusResponse.status.status) ? "Outage" :
                                            string.IsNullOrEmpty(outageStatusResponse.status.mapCategory) ? "Outage" : outageStatusResponse.status.mapCategory;
                                            plannedStartDateTime = outageStatusResponse.status.plannedStartDateTime;
                                        }
                                        else
                                        {
                                            mapCategory = "Outage";
                                            plannedStartDateTime = DateTime.MinValue;
                                        }

                                        // The pin uses the account number as Name and IsHomePin
                                        // set; its OutageEventId stays empty when neither the
                                        // status nor the token lookup supplied one.
                                        var serviceLocationEvent = new OutageMapEvent
                                        {
                                            Name = account.AccountNumber,
                                            Latitude = position.Latitude,
                                            Longitude = position.Longitude,
                                            Status = outageStr,
                                            Cause = causeStr,
                                            CustomersAffected = customerOutageCount,
                                            OutageEventId = outageEventId,
                                            StartDateTime = startTimeDt,
                                            LastUpdated = lastUpdatedDt,
                                            CompleteAddress = usagePoint.CompleteAddress,
                                            EstimatedRestoreDateTime = estDt,
                                            OutageStartTime = startTimeStr,
                                            OutageLastUpdated = lastUpdatedStr,
                                            OutageESTResoration = estRestorationStr,
                                            MapCategory = mapCategory,
                                            BoundingBox = serviceLocationOutageEvent?.BoundingBox,
                                            Points = serviceLocationOutageEvent?.Points,
                                            PlannedStartDateTime = plannedStartDateTime,
                                            IsHomePin = true
                                        };

                                        userDeviceLocationsEvents.Add(serviceLocationEvent);
                                    }
                                }
                            }
                        }
                    };

                    // The session list is replaced only when at least one pin was built; if every
                    // address fails to geocode, the earlier pins stay and GetOutagesAsync still
                    // subtracts their ids.
                    if (userDeviceLocationsEvents != null && userDeviceLocationsEvents.Count > 0)
                    {
                        AppSession.UserDeviceLocations.Clear();
                        AppSession.UserDeviceLocations.AddRange(userDeviceLocationsEvents);
                    }
                }
            }
            catch (Exception ex)
            {
                // Pins built before the exception are discarded, because the session list is
                // written only after the loop finishes.
                App.Telemetry.Error(ex.StackTrace, ex, GetType(), "SetAuthenticatedUserOutageMapEventsAsync");
            }
        }

        /// <summary>
        /// Returns the first geocoding result, or a new Location whose coordinates are 0, 0, which
        /// callers treat as not found. A null address throws at Trim and the exception reaches the
        /// caller's catch.
        /// </summary>
        public async Task<Location> GetPosition(string address)
        {
            var positions = await App.Locator.GeoCoder.GetPositionForAddressAsync(address.Trim());
            if (positions != null && positions.Count() > 0)
            {
                return positions.ToList()[0];
            }
            else
            {
                return new Location();
            }
        }

        /// <summary>
        /// Numbers the list in place and returns the same instance: DisplayName becomes the 1-based
        /// position, a dot, a space and Name, so names North and South become 1. North and 2.
        /// South. Null or empty input is returned unchanged, so a null argument gives back null.
        /// </summary>
        public List<OutageMapEvent> GetMapTypeOutageEventsWithSerialNumber(List<OutageMapEvent> filteredOutageMapEvents)
        {
            if (filteredOutageMapEvents == null || filteredOutageMapEvents.Count == 0)
            {
                return filteredOutageMapEvents;
            }

            // The counter runs from 1 to produce the displayed number and indexes the list with i
            // - 1.
            for (int i = 1; i <= filteredOutageMapEvents.Count; i++)
            {
                filteredOutageMapEvents[i - 1].DisplayName = string.Format("{0}. {1}", i, filteredOutageMapEvents[i - 1].Name);
            }

            return filteredOutageMapEvents;
        }
    }
}
