#if ANDROID
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Graphics;
using Android.OS;
using AndroidX.AppCompat.App;
#endif
using Microsoft.Maui.Controls.Maps;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Maps;
using Newtonsoft.Json;
using DALSALIN.MAUI.Controls;
using DALSALIN.MAUI.Extensions;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Utilities;
using System.Threading.Tasks;
using Microsoft.Maui.Controls;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Collections;
using Microsoft.Maui.ApplicationModel;
using DALSALIN.MAUI.ViewModels;
using CommunityToolkit.Mvvm.Messaging;
using DALSALIN.MAUI.Messages;
using System.Text.RegularExpressions;
using static DALSALIN.MAUI.Utilities.Constants;
using static DALSALIN.MAUI.Utilities.AppSession;

namespace DALSALIN.MAUI
{
    /// <summary>
    /// Map control that draws outage pins and areas through CustomMapHandler when that handler is
    /// attached; without it, pins are only kept in CustomPins.
    /// </summary>
    public class CustomMap : Microsoft.Maui.Controls.Maps.Map
    {
        public static readonly BindableProperty PinClickedCallbackProperty =
            BindableProperty.Create(nameof(PinClickedCallback),
                typeof(Action<string>),
                typeof(CustomMap),
                null,
                BindingMode.OneWay);

        /// <summary>
        /// Starts with a one-mile region around a fixed point so the map has a defined view before
        /// outages load.
        /// </summary>
        public CustomMap()
        {
            CustomPins = new ObservableCollection<CustomPin>();
            MoveToRegion(MapSpan.FromCenterAndRadius(new Location(47.614033, -122.195030),
            Distance.FromMiles(1)));
        }

#if ANDROID
        /// <summary>
        /// Re-applies zoom, location-button and scroll settings on every read, and the dark style
        /// when the app theme is dark. Returns null until a handler with a native map is attached.
        /// </summary>
        private GoogleMap googleMap
        {
            get
            {
                var s = this.Handler as Microsoft.Maui.Maps.Handlers.IMapHandler;
                var googleMap = s?.Map;

                if (googleMap != null)
                {
                    googleMap.UiSettings.ZoomControlsEnabled = this.IsZoomEnabled;
                    googleMap.UiSettings.MyLocationButtonEnabled = this.CurrentLocationControlEnabled;
                    // Scrolling follows IsZoomEnabled, so turning zoom off also stops panning.
                    googleMap.UiSettings.ScrollGesturesEnabled = this.IsZoomEnabled;

                    if (Application.Current.RequestedTheme == AppTheme.Dark)
                        googleMap.SetMapStyle(Android.Gms.Maps.Model.MapStyleOptions.LoadRawResourceStyle(Platform.AppContext, Resource.Raw.darkmapstyle));
                }

                return googleMap;
            }
        }
#endif

        public System.Action<string> PinClickedCallback
        {
            get => (Action<string>)GetValue(PinClickedCallbackProperty);
            set => SetValue(PinClickedCallbackProperty, value);
        }

        public ObservableCollection<CustomPin> CustomPins { get; set; }
        public bool ZoomControlsEnabled { get; set; }
        public bool CurrentLocationEnabled { get; set; }
        public bool CurrentLocationControlEnabled { get; set; }

        private void ClearPolygons()
        {
#if ANDROID
            // google map
            if (this.Handler != null && this.Handler is CustomMapHandler)
            {
                (this.Handler as CustomMapHandler).ClearPolygonsOnMap();
            }
#endif
        }

        public void ShowOrHideCurrentLocationButton()
        {
#if ANDROID
            var googlemap = googleMap;
            if (googlemap != null)
                if (googlemap.UiSettings != null)
                    googleMap.UiSettings.MyLocationButtonEnabled = this.CurrentLocationControlEnabled;
#endif
        }

        public void RefreshMapOverlays()
        {
#if ANDROID
            if (this.Handler != null && this.Handler is CustomMapHandler)
            {
                (this.Handler as CustomMapHandler).ForceRefresh();
            }
#endif
        }

        /// <summary>
        /// Replaces every pin and polygon with the given events. A selectedAccount made only of
        /// digits also adds the user's service-location pins; any other value, or null, shows only
        /// the events. Exceptions are logged, not rethrown.
        /// </summary>
        public async Task SetOutages(IList outageMapEvents, string selectedAccount = null, bool myoutagespin = false)
        {
            try
            {
                this.Pins?.Clear();
                CustomPins?.Clear();

                // Clearing goes before the delay so old polygons are gone before new pins are
                // added.
                ClearPolygons();

                await Task.Delay(500);

                // Regex.IsMatch throws on null, so the null check has to come first.
                if (selectedAccount != null && Regex.IsMatch(selectedAccount, @"^\d+$"))
                {
                    foreach (var usrDevLoc in AppSession.UserDeviceLocations)
                    {
                        // Read once per location, though the value does not depend on the loop
                        // item.
                        var accountActive = App.Locator.AppManager.GetLastViewedAccountFromLocalDB().IsAccountActive;

                        // For inactive accounts
                        if (selectedAccount != usrDevLoc.Name && !accountActive)
                        {
                            // Other locations are shown only while the last viewed account is
                            // inactive, and never as the home pin.
                            usrDevLoc.IsHomePin = false;
                            AddPinsToMap(usrDevLoc);
                        }
                            

                        // For Active Accounts
                        else if (selectedAccount == usrDevLoc.Name )
                        {
                            // Only the selected account's location can be marked as home, and only
                            // when myoutagespin is set.
                            usrDevLoc.IsHomePin = myoutagespin;
                            AddPinsToMap(usrDevLoc);
                        }
                    }

                    foreach (OutageMapEvent outageMapEvent in outageMapEvents)
                    {
                        // Events already linked to a service location are skipped, so one outage
                        // never gets two pins.
                        if (!AppSession.UserDeviceLocations.Any(x => x.OutageEventId == outageMapEvent.OutageEventId))
                        {
                            // add other pins but AVOID showing the Reported pin twice.
                                AddPinsToMap(outageMapEvent);
                        }
                    }
                }
                else
                {
                    // add the Pins for outages associated with each account
                    foreach (OutageMapEvent outageMapEvent in outageMapEvents)
                    {
                        AddPinsToMap(outageMapEvent);
                    }
                }

                await Task.Delay(500); //Keep This wait ,Map is buggy when to quickly refresh Pin's
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, this.GetType(), nameof(this.SetOutages));
            }
        }

        /// <summary>
        /// Builds a CustomPin from the event, keeps it in CustomPins and, when the handler is
        /// CustomMapHandler, draws it natively. Failures are logged, so one bad event does not stop
        /// the rest.
        /// </summary>
        public void AddPinsToMap(OutageMapEvent outageMapEvent)
        {
            // Protecting against attempting to add Pin for User ReportedOutageMapEvent ( same as Pin added by AddUserCustomerPinToMap() ).
            if (!string.IsNullOrEmpty(DALSALIN.MAUI.Utilities.AppSession.reportedUserOutageMapEventId) && DALSALIN.MAUI.Utilities.AppSession.reportedUserOutageMapEventId == outageMapEvent?.OutageEventId)
                // doing nothing for User ReportedOutageMapEvent ( same as Pin added by AddUserCustomerPinToMap() ).
                return;

            // The event is dereferenced here, so a null event throws outside the try.
            var lon = outageMapEvent.Longitude;
            var lat = outageMapEvent.Latitude;

            try
            {
                // Label holds the event id, which is how a pin is matched back to its event.
                var p = new CustomPin
                {
                    Type = PinType.Place,
                    Location = new Location(outageMapEvent.Latitude, outageMapEvent.Longitude),
                    Label = outageMapEvent.OutageEventId,
                    Id = "Xamarin",
                    Status = outageMapEvent.Status,
                    OutageType = outageMapEvent.MapCategory.Contains(Constants.OutageTypes.PSPS.ToString()) ? Constants.OutageTypes.PSPS :
                                 outageMapEvent.MapCategory.Contains(Constants.OutageTypes.Planned.ToString()) && outageMapEvent.Planned == true ? Constants.OutageTypes.Planned : Constants.OutageTypes.Unplanned,
                    Points = outageMapEvent.Points,
                    BoundingBox = outageMapEvent.BoundingBox,
                    IsHomePin = outageMapEvent.IsHomePin
                };

                // Added before native drawing, so the collection still holds the pin if drawing
                // fails.
                CustomPins.Add(p);

#if ANDROID
                if (this.Handler != null && this.Handler is CustomMapHandler)
                {
                    (this.Handler as CustomMapHandler).AddPinToMapAndroid(p);
                }
#endif
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, this.GetType(), nameof(this.AddPinsToMap));
            }
        }
    }
}
