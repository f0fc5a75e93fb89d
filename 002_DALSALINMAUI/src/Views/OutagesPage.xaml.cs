/*
 * Runs the outage map screen. Accordion taps, address picker changes, searches and the full-screen
 * button are turned into view-model visibility flags, grid row heights and changes to the map's
 * overlay controls. OnAppearing first waits for the view model to load, then captures the initial
 * and full-screen snapshots of those flags. A third, modified snapshot is saved each time full
 * screen is entered. UpdateScreenMode writes the snapshot that matches CurrentState back into the
 * view model. Map pins are redrawn on appearing and on each update message, and ZoomMap then picks
 * the visible region.
 */
using CommunityToolkit.Maui.Core.Platform;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Maps;
using DALSALIN.MAUI.Controls;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.ViewModels;
using CommunityToolkit.Mvvm.Messaging;
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Messages;
using DALSALIN.MAUI.Resx;
using Constants = DALSALIN.MAUI.Utilities.Constants;

namespace DALSALIN.MAUI.Views
{
    public partial class OutagesPage : BaseContentPage
    {
        /// <summary>
        /// Taken from App.Locator and also used as the BindingContext, so every flag this page sets
        /// reaches the XAML bindings.
        /// </summary>
        private readonly OutagesViewModel outagesViewModel;
        /// <summary>
        /// Centre of the last list item the user picked, kept after the map has moved to it.
        /// </summary>
        private Location _currentMapLocation;
        /// <summary>
        /// The events last handed to the map. Both RenderOutagesOnMapWithFilter and
        /// MyOutageAddressPickerSelectionUpdated replace them.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<OutageMapEvent> currentOutageMapEvents;
        /// <summary>
        /// Flipped by the full-screen button and reset to false by InitialScreenState.
        /// StormAlertUIUpdate reads it to choose margins and control visibility.
        /// </summary>
        private bool isFullScreenMode;
        /// <summary>
        /// Counter read and reset inside SearchBarList_OnSearchButtonPressed. It is 1 while that
        /// handler awaits its search.
        /// </summary>
        private int count;
        /// <summary>
        /// Chooses which snapshot UpdateScreenMode applies and which icon
        /// UpdateFullScreenButtonIcon shows.
        /// </summary>
        private OutageMapScreenState CurrentState;
        /// <summary>
        /// Built by InitialScreenState from the flags present right after the view model loads.
        /// </summary>
        private OutageMapScreenMode InitialScreenMode;
        /// <summary>
        /// Saved each time full screen is entered, so leaving full screen brings back the panels
        /// the user had open. It stays null until full screen is entered once, and only then can
        /// CurrentState become Modified.
        /// </summary>
        private OutageMapScreenMode ModifiedScreenMode;
        /// <summary>
        /// Built once in OnAppearing, so it holds the flags from that moment.
        /// </summary>
        private OutageMapScreenMode FullScreenMode;

        // The customer's own pin is drawn as having an outage while the chosen location has one.
        private bool isMyOutagePinPurple => !outagesViewModel.NoOutageForThisAddress;
        /// <summary>
        /// Null when nothing is selected in the picker. It is passed to the map and the zoom code
        /// as the account number.
        /// </summary>
        private string SelectedAccountNumber => outagesViewModel.Selectedpicker?.AccountNumber;

        public OutagesPage()
        {
            InitializeComponent();
            CurrentNavIcon = NavigationBarIconType.Outage;
            // The view model is fetched here, not created, so it must already exist in App.Locator
            // when the page is built.
            outagesViewModel = App.Locator.OutagesViewModel;
            BindingContext = outagesViewModel;
            // The view model opens the details panels for a tapped pin; the rows follow them.
            outagesViewModel.PropertyChanged += (sender, e) =>
            {
                // The details panel is scrolled back to its start as well, so a newly opened panel
                // shows from the top and not at the previous scroll offset.
                if (e.PropertyName == nameof(OutagesViewModel.IsOutageDetailsVisible) || e.PropertyName == nameof(OutagesViewModel.IsPSPSEventVisible))
                {
                    ChangeRowHeightsBasedOnOutageVisibilities();
                    OutageDetailsScrollToStart();
                }
            };
            // Sent after a refresh or a filter change.
            WeakReferenceMessenger.Default.Register<OutagesView_UpdateOutagesMessage>(this, async (r, m) => await RenderOutagesOnMapWithFilter());
        }

        /// <summary>
        /// Async void override. Every exception is caught and logged, so none escapes from the page
        /// lifecycle.
        /// </summary>
        protected override async void OnAppearing()
        {
            try
            {
                base.OnAppearing();
                // Loading must finish before the snapshots below read the view-model flags.
                // Otherwise the initial mode would hold pre-load values.
                await outagesViewModel.OnAppearingAsync();
                // Both modes are built from the loaded state, before full-screen can be entered.
                InitialScreenState();
                // Besides building the full-screen snapshot, this turns map zoom on.
                SetFullScreenState();
                // CurrentState is Initial at this point, so the icon shows the enter-full-screen
                // image.
                UpdateFullScreenButtonIcon();
                await RenderOutagesOnMapWithFilter();
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(OnAppearing));
            }
        }

        public void OnMapListSelectionChanged(object sender, SelectionChangedEventArgs args)
        {
            // Clearing SelectedItem at the end of this handler raises SelectionChanged again with
            // no selection. This check ends that second call straight away.
            if (mapEventCollectionView.SelectedItem == null)
            {
                return;
            }

            var selectedMapAlertListItem = mapEventCollectionView.SelectedItem as OutageMapEvent;
            if (selectedMapAlertListItem != null)
            {
                // Switches from the list layout back to the map layout and brings back the map's
                // name search grid.
                slMapView.IsVisible = slLegendViewContent.IsVisible = slListViewContent.IsVisible = false;
                slListView.IsVisible = outageMap.IsVisible = true;
                searchBarListView.IsVisible = false;
                searchGridName.IsVisible = true;
                _currentMapLocation = new Location(selectedMapAlertListItem.Latitude, selectedMapAlertListItem.Longitude);
                // Centres on the picked event with a radius of one mile, which shows roughly a
                // two-mile-wide area.
                outageMap.MoveToRegion(MapSpan.FromCenterAndRadius(_currentMapLocation, Distance.FromMiles(1)));
                // Overlays are redrawn after the move so they match the new region.
                outageMap.RefreshMapOverlays();
                fullScreenFLView.IsVisible = true;
                outageFilter.IsVisible = true;
            }

            (sender as CollectionView).SelectedItem = null;
        }

        /// <summary>
        /// Before closing the Active accordion, its TriggerAccordionClickEvent is cleared. The
        /// full-screen and filter buttons stay hidden while My Outage is open or the legend content
        /// is showing, and are shown otherwise. UpdateMyOutageLayout then sets the row heights.
        /// </summary>
        public void MyOutageAccordionEvent(object sender, EventArgs e)
        {
            SearchBarHideKeyboard();
            if (ActiveOutageAccordion.IsOpen)
            {
                ActiveOutageAccordion.TriggerAccordionClickEvent = false;
                ActiveOutageAccordion.IsOpen = false;
                StormOutageAccordion.IsOpen = false;
            }
            if (MyOutageAccordion.IsOpen)
            {
                fullScreenFLView.IsVisible = false;
                outageFilter.IsVisible = false;
                // Reloads the My Outage panel values for the address currently chosen in the
                // picker.
                outagesViewModel.SetMyOutageselectedPickerValues(outagesViewModel.AddressPickerSelectedAccount);
            }
            else if (slLegendViewContent.IsVisible)
            {
                fullScreenFLView.IsVisible = false;
                outageFilter.IsVisible = false;
            }
            else
            {
                fullScreenFLView.IsVisible = true;
                outageFilter.IsVisible = true;
            }

            UpdateMyOutageLayout();
        }

        /// <summary>
        /// Passing true makes every map overlay control visible again. The three summary accordions
        /// then have their triggers cleared until one of them is clicked again.
        /// </summary>
        public void ActiveOutagesOrPSPSSummaryAccordionCloseEvent(object sender, EventArgs e)
        {
            ShowOrHideMapOverlayButtons(true);
            ActiveOutageAccordion.TriggerAccordionClickEvent = false;
            PSPSOutageAccordion.TriggerAccordionClickEvent = false;
            PlannedOutageAccordion.TriggerAccordionClickEvent = false;
        }

        /// <summary>
        /// Both search bars lose focus and hide the keyboard, whichever one had it.
        /// </summary>
        public void SearchBarHideKeyboard()
        {
            searchBarName.Unfocus();
            searchBarName.HideKeyboardAsync();

            searchBarList.Unfocus();
            searchBarList.HideKeyboardAsync();
        }

        /// <summary>
        /// Keeps one panel open at a time: My Outage and Storm are closed first. The map overlay
        /// controls are then hidden (default false) and the three summary triggers are set again.
        /// </summary>
        public void ActiveOutagesOrPSPSSummaryAccordionClickEvent(object sender, EventArgs e)
        {
            SearchBarHideKeyboard();
            if (MyOutageAccordion.IsOpen)
            {
                // The trigger is cleared before closing, as in MyOutageAccordionEvent, and
                // UpdateMyOutageLayout sets it back to true.
                MyOutageAccordion.TriggerAccordionClickEvent = false;
                MyOutageAccordion.IsOpen = false;
                UpdateMyOutageLayout();
            }
            if (StormOutageAccordion.IsOpen)
            {
                StormOutageAccordion.IsOpen = false;
            }
            ShowOrHideMapOverlayButtons();
            ActiveOutageAccordion.TriggerAccordionClickEvent = true;
            PSPSOutageAccordion.TriggerAccordionClickEvent = true;
            PlannedOutageAccordion.TriggerAccordionClickEvent = true;
        }

        /// <summary>
        /// One value is given to all six targets. True shows the full-screen, filter and bottom tab
        /// bar controls and enables zoom and the current-location control. False hides and disables
        /// them all. Both filter popups are closed in either case.
        /// </summary>
        private void ShowOrHideMapOverlayButtons(bool hideControls = false)
        {
            fullScreenFLView.IsVisible = FullScreenButton.IsVisible = outageMap.IsZoomEnabled = outageMap.CurrentLocationControlEnabled = outageFilter.IsVisible = ScreenContentButtomTabBarButtons.IsVisible = hideControls;
            outageMap.ShowOrHideCurrentLocationButton();
            mapFilterModalPopupIOS.IsVisible = false;
            mapFilterModalPopupAndroid.IsVisible = false;
        }

        private void ForceOpenMyOutageAccordion()
        {
            // Calls the accordion's own title-tap handler with the accordion as sender, as a user
            // tap would.
            MyOutageAccordion.TitleTapped(MyOutageAccordion, EventArgs.Empty);
        }

        /// <summary>
        /// Changes nothing while another accordion reports itself open. Open My Outage takes the
        /// spare height (Star) and collapses the legend to Auto. Closed, the legend gets the spare
        /// height back. The trigger is set again in both cases.
        /// </summary>
        private void UpdateMyOutageLayout()
        {
            if (!MyOutageAccordion.OtherItemsOpen)
            {
                // User opened my outages accordion.
                if (MyOutageAccordion.IsOpen)
                {
                    myOutageRow.Height = GridLength.Star;
                    mapLegendGrid.IsVisible = false;
                    mapLegendRow.Height = GridLength.Auto;
                }
                // User closed my outages accordion.
                else
                {
                    myOutageRow.Height = GridLength.Auto;
                    mapLegendGrid.IsVisible = true;
                    mapLegendRow.Height = GridLength.Star;
                }
                MyOutageAccordion.TriggerAccordionClickEvent = true;
            }
        }

        private void StormOutageAccordion_AccordionClickEvent(object sender, EventArgs e)
        {
            StormAlertUIUpdate();
        }

        /// <summary>
        /// Margins depend on platform, mode and open state. Only a closed accordion in normal mode
        /// gets a negative bottom margin (-17 on iOS, -16 on Android); every other case uses 0. The
        /// overlay controls are changed only in normal mode. Opening in normal mode also closes My
        /// Outage and the three summary accordions, so the alert is the only open panel.
        /// </summary>
        private void StormAlertUIUpdate()
        {
            #region FullScreen Mode
            if (isFullScreenMode)
            {
                if (!(StormOutageAccordion.IsOpen))
                {
                    if (DeviceInfo.Current.Platform == DevicePlatform.iOS)
                        StormOutageAccordion.Margin = new Thickness(-5, -10, -5, 0);
                    if (DeviceInfo.Current.Platform == DevicePlatform.Android)
                        StormOutageAccordion.Margin = new Thickness(-5, -2, 0, 0);
                    stormOutagesFrameLayer.BackgroundColor = Colors.Transparent;
                }
                else
                {
                    htmllabel.HeightRequest = System.Convert.ToDouble(App.SitecoreOutageMapItem.OutageAlertHeight);

                    if (DeviceInfo.Current.Platform == DevicePlatform.iOS)
                        StormOutageAccordion.Margin = new Thickness(-5, -10, -5, 0);
                    if (DeviceInfo.Current.Platform == DevicePlatform.Android)
                        StormOutageAccordion.Margin = new Thickness(-5, -2, 0, 0);
                    AlertOutagecolor();
                }
            }
            #endregion
            #region Normal Mode
            else
            {
                #region IF(!accordion is Open)
                if (!(StormOutageAccordion.IsOpen))
                {
                    if (DeviceInfo.Current.Platform == DevicePlatform.iOS)
                        StormOutageAccordion.Margin = new Thickness(-5, -10, -5, -17);
                    if (DeviceInfo.Current.Platform == DevicePlatform.Android)
                        StormOutageAccordion.Margin = new Thickness(-5, -2, 0, -16);

                    stormOutagesFrameLayer.BackgroundColor = Colors.Transparent;
                    ShowOrHideMapOverlayButtons(true);
                }
                #endregion
                #region ELSE(accordion is Open)
                else
                {
                    if (MyOutageAccordion.IsOpen)
                    {
                        MyOutageAccordion.TriggerAccordionClickEvent = false;
                        MyOutageAccordion.IsOpen = false;
                        UpdateMyOutageLayout();
                    }
                    ActiveOutageAccordion.IsOpen = PlannedOutageAccordion.IsOpen = PSPSOutageAccordion.IsOpen = false;
                    htmllabel.HeightRequest = Convert.ToDouble(App.SitecoreOutageMapItem.OutageAlertHeight);
                    if (DeviceInfo.Current.Platform == DevicePlatform.iOS)
                        StormOutageAccordion.Margin = new Thickness(-5, -10, -5, 0);
                    if (DeviceInfo.Current.Platform == DevicePlatform.Android)
                        StormOutageAccordion.Margin = new Thickness(-5, -2, 0, 0);
                    AlertOutagecolor();
                    ShowOrHideMapOverlayButtons();
                }
                #endregion
            }
            #endregion
        }
        /// <summary>
        /// One converted colour is applied to both the accordion and the frame layer behind it, so
        /// the two match.
        /// </summary>
        public void AlertOutagecolor()
        {
            Color AlertColor = outagesViewModel.UIColorConverters(App.SitecoreOutageMapItem.AlertOutageHeaderColor);
            StormOutageAccordion.BackgroundColor = AlertColor;
            stormOutagesFrameLayer.BackgroundColor = AlertColor;
        }

        /// <summary>
        /// The loading flag is set while the outage check for the chosen address runs. The header
        /// then reads the My Outage text, two spaces, a dash, two spaces and the account, for
        /// example "My Outage  -  12345".
        /// </summary>
        public async void Picker_SelectedIndexChanged(object sender, EventArgs e)
        {
            outagesViewModel.IsOutageCheckingLoading = true;
            await outagesViewModel.CheckOutageForUserAddress();
            outagesViewModel.SetMyOutageselectedPickerValues(outagesViewModel.AddressPickerSelectedAccount);
            MyOutageAccordion.HeaderLabel.Text = AppResources.MyOutageText + "  -  " + outagesViewModel.AddressPickerSelectedAccount;
            outagesViewModel.IsOutageCheckingLoading = false;
        }
        /// <summary>
        /// Runs when the page's visibility changes. It applies the same row rule as
        /// ChangeRowHeightsBasedOnOutageVisibilities, but reads the visibility of the two layouts
        /// instead of the view-model flags.
        /// </summary>
        protected override void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if ((propertyName == nameof(IsVisible) || propertyName == nameof(IsVisible)))
            {
                if (OutageDetailsLayout.IsVisible || pspseventlayout.IsVisible)
                {
                    outageDetailsRow.Height = GridLength.Star;
                    mapLegendGrid.IsVisible = false;
                    mapLegendRow.Height = GridLength.Auto;
                }
                else
                {
                    outageDetailsRow.Height = GridLength.Auto;
                    mapLegendGrid.IsVisible = true;
                    mapLegendRow.Height = GridLength.Star;
                }
            }
        }

        /// <summary>
        /// Either details flag gives the details row the spare height and hides the legend. With
        /// neither set, the legend takes the spare height.
        /// </summary>
        private void ChangeRowHeightsBasedOnOutageVisibilities()
        {
            if (outagesViewModel.IsOutageDetailsVisible || outagesViewModel.IsPSPSEventVisible)
            {
                outageDetailsRow.Height = GridLength.Star;
                mapLegendGrid.IsVisible = false;
                mapLegendRow.Height = GridLength.Auto;
            }
            else
            {
                outageDetailsRow.Height = GridLength.Auto;
                mapLegendGrid.IsVisible = true;
                mapLegendRow.Height = GridLength.Star;
            }
        }

        /// <summary>
        /// The map overlay controls come back only if at least one accordion was actually open.
        /// Both filter popups are closed whether or not any was.
        /// </summary>
        private void CloseAccordions()
        {
            if(ActiveOutageAccordion.IsOpen || PSPSOutageAccordion.IsOpen || PlannedOutageAccordion.IsOpen || StormOutageAccordion.IsOpen)
            {
                ActiveOutageAccordion.IsOpen = false;
                PSPSOutageAccordion.IsOpen = false;
                PlannedOutageAccordion.IsOpen = false;
                StormOutageAccordion.IsOpen = false;
                ShowOrHideMapOverlayButtons(hideControls: true);                
            }
            mapFilterModalPopupIOS.IsVisible = false;
            mapFilterModalPopupAndroid.IsVisible = false;            
        }

        /// <summary>
        /// Entering full screen saves the current flags as the modified snapshot before
        /// UpdateScreenMode replaces them with the full-screen ones. Without that order, the flags
        /// the user had would be lost.
        /// </summary>
        private void FullScreenButtonClicked(object sender, EventArgs e)
        {
            isFullScreenMode = !isFullScreenMode;
            if (isFullScreenMode)
            {
                SaveModifiedScreenMode();
                CurrentState = OutageMapScreenState.FullScreen;
            }
            else
            {
                CurrentState = OutageMapScreenState.Modified;
            }

            UpdateScreenMode();
            UpdateFullScreenButtonIcon();
            // Run last because its margins read the freshly toggled isFullScreenMode.
            StormAlertUIUpdate();
        }

        public void InitialScreenState()
        {
            isFullScreenMode = false;
            CurrentState = OutageMapScreenState.Initial;
            // Compared with SaveModifiedScreenMode, the second and fourth arguments are false
            // here. That method fills them from IsUserOutageDetailsVisible and IsPSPSEventVisible,
            // so the initial mode starts with those hidden.
            InitialScreenMode = new OutageMapScreenMode(
                outagesViewModel.IsSearchBarVisible,
                false,
                outagesViewModel.IsOutageDetailsVisible,
                false,
                outagesViewModel.IsMyOutageVisible,
                outagesViewModel.IsStormAlertButtonVisible,
                true,
                outagesViewModel.IsSearchBarVisible,
                true,
                true,
                outagesViewModel.IsPSPSSummaryVisible,
                outagesViewModel.IsPlannedOutageSummaryVisible);
            UpdateScreenMode();
        }

        public void SaveModifiedScreenMode()
        {
            ModifiedScreenMode = new OutageMapScreenMode(
                outagesViewModel.IsSearchBarVisible,
                outagesViewModel.IsUserOutageDetailsVisible,
                outagesViewModel.IsOutageDetailsVisible,
                outagesViewModel.IsPSPSEventVisible,
                outagesViewModel.IsMyOutageVisible,
                outagesViewModel.IsStormAlertButtonVisible,
                true,
                outagesViewModel.IsSearchBarVisible,
                true,
                true,
                outagesViewModel.IsPSPSSummaryVisible,
                outagesViewModel.IsPlannedOutageSummaryVisible);
        }

        public void SetFullScreenState()
        {
            outageMap.IsZoomEnabled = true;
            // Next to the modified snapshot, the second to fifth, seventh and ninth arguments are
            // false here. The tenth takes IsActiveOutagesButtonVisible where the other snapshots
            // pass true.
            FullScreenMode = new OutageMapScreenMode(
                outagesViewModel.IsSearchBarVisible,
                false,
                false,
                false,
                false,
                outagesViewModel.IsStormAlertButtonVisible,
                false,
                outagesViewModel.IsSearchBarVisible,
                false,
                outagesViewModel.IsActiveOutagesButtonVisible,
                outagesViewModel.IsPSPSSummaryVisible,
                outagesViewModel.IsPlannedOutageSummaryVisible);
        }

        public void UpdateScreenMode()
        {
            // An unrecognised state falls back to the initial snapshot.
            switch (CurrentState)
            {
                case OutageMapScreenState.Initial:
                    GetScreenModeState(InitialScreenMode);
                    break;

                case OutageMapScreenState.Modified:
                    GetScreenModeState(ModifiedScreenMode);
                    break;

                case OutageMapScreenState.FullScreen:
                    GetScreenModeState(FullScreenMode);
                    break;

                default:
                    GetScreenModeState(InitialScreenMode);
                    break;
            }
        }

        public void GetScreenModeState(OutageMapScreenMode mode)
        {
            // Nine flags are copied onto the view model, and the bottom tab bar is set directly on
            // the page.
            outagesViewModel.IsSearchBarVisible = mode.isSearchBarVisible;
            outagesViewModel.IsUserOutageDetailsVisible = mode.isUserOutageDetailsVisible;
            outagesViewModel.IsOutageDetailsVisible = mode.isOutageDetailsVisible;
            outagesViewModel.IsPSPSEventVisible = mode.isPSPSEventVisible;
            outagesViewModel.IsReportOutageButtonVisible = mode.isReportOutageButtonVisible;
            outagesViewModel.IsStormAlertButtonVisible = mode.isStormOutageButtonVisible;
            outagesViewModel.IsActiveOutagesButtonVisible = mode.isActiveOutagesButtonVisible;
            outagesViewModel.IsPSPSSummaryVisible = mode.isPSPSSummaryVisible;
            outagesViewModel.IsPlannedOutageSummaryVisible = mode.isPlannedOutageSummaryVisible;
            ScreenContentButtomTabBarButtons.IsVisible = mode.isBottomScreenTabBarVisible;
        }

        private void UpdateFullScreenButtonIcon()
        {
            // Both non-full-screen states show the enter image. The accessibility description
            // changes with the icon so screen readers announce the action the tap will take.
            switch (CurrentState)
            {
                case OutageMapScreenState.Initial:
                case OutageMapScreenState.Modified:
                    FullScreenButton.Source = "fullscreen.png";
                    SemanticProperties.SetDescription(FullScreenButton, "Double tap to Full Screen map");
                    break;

                case OutageMapScreenState.FullScreen:
                    FullScreenButton.Source = "fullscreen_exit.png";
                    SemanticProperties.SetDescription(FullScreenButton, "Double tap to Exit Full Screen map");
                    break;

                default:
                    // An unrecognised state also reapplies the initial snapshot before showing the
                    // enter icon.
                    GetScreenModeState(InitialScreenMode);
                    FullScreenButton.Source = "fullscreen.png";
                    SemanticProperties.SetDescription(FullScreenButton, "Double tap to Full Screen map");
                    break;
            }
        }

        private async void SearchBarList_OnSearchButtonPressed(object sender, EventArgs e)
        {
            if (count == 0)
            {
                count++;
                try
                {
                    // If the search throws, the text and focus are left as they are and the error
                    // is only logged.
                    await outagesViewModel.ExecuteSearchListViewAsync();
                    searchBarList.Text = string.Empty;
                    searchBarList.Unfocus();
                    await searchBarName.HideKeyboardAsync();
                }
                catch (Exception ex)
                {
                    App.Telemetry.Error(ex, this.GetType(), nameof(SearchBarList_OnSearchButtonPressed));
                }
            }
            if (count == 1)
            {
                count = 0;
            }
        }

        //Refresh Data
        private async void Refresh(object sender, EventArgs e)
        {
            // After the refresh, the search control for whichever view is showing is made visible
            // again: the map's name search grid, or the list's search bar.
            await outagesViewModel.ExecuteRefreshOutagesButtonAsync();
            if (outageMap.IsVisible)
            {
                searchGridName.IsVisible = true;
            }
            else if (slListViewContent.IsVisible)
            {
                searchBarListView.IsVisible = true;
            }
        }

        private void OutageFilterBtn_OnClicked(object sender, EventArgs e)
        {
            // iOS and other platforms each have their own filter popup. Closing goes through
            // CloseAccordions or ShowOrHideMapOverlayButtons.
            if (DeviceInfo.Current.Platform == DevicePlatform.iOS)
            {
                mapFilterModalPopupIOS.IsVisible = true;
            }
            else
            {
                mapFilterModalPopupAndroid.IsVisible = true;
            }
        }

        private void MapTypeCancelGestureRecognizer_OnTapped(object sender, TappedEventArgs e)
        {
            // Only the iOS popup is hidden here.
            mapFilterModalPopupIOS.IsVisible = false;
        }

        private  async Task RenderOutagesOnMapWithFilter()
        {
            try
            {
                // Runs on the main thread because every step below touches views.
                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    // The overlay covers the map at full opacity while the pins are replaced.
                    mapOverlay.IsVisible = true;
                    mapOverlay.Opacity = 1;
                    currentOutageMapEvents = outagesViewModel.GetCurrentOutageTypeMapEvents(outagesViewModel);
                    // The pin state comes from isMyOutagePinPurple, which is read from the view
                    // model at this moment.
                    await outageMap.SetOutages(currentOutageMapEvents, SelectedAccountNumber, isMyOutagePinPurple);
                    outageMap.RefreshMapOverlays();
                    // Both fades run together over 300 ms, so the map appears as the overlay
                    // disappears.
                    await Task.WhenAll(
                        mapOverlay.FadeTo(0, 300),
                        outageMap.FadeTo(1, 300)
                    );

                    mapOverlay.IsVisible = false;

                    ZoomMap();
                });
            }
            catch (Exception ex)
            {
                // Hides the overlay on failure so the map is not left covered.
                mapOverlay.IsVisible = false;
                App.Telemetry.Error(ex, this.GetType(), nameof(RenderOutagesOnMapWithFilter));
            }
        }

        private void ZoomMap()
        {
            try
            {
                // The PSPS filter gets its own zoom. Every other filter returns to the default
                // location for the selected account, which may be null.
                if (outagesViewModel.CurrentOutageMapFilterSelection == Constants.OutageTypes.PSPS)
                {
                    ZoomMapForPSPSFilter(outageMap);
                }
                else
                {
                    SetMapToDefaultLocation(outageMap, SelectedAccountNumber);
                }
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, this.GetType(), nameof(ZoomMap));
            }
        }

        private void SearchBarName_OnFocused(object sender, FocusEventArgs e)
        {
            CloseAccordions();
            // On Android, the map controls are hidden while the name search has focus and brought
            // back when it loses focus.
            if (DeviceInfo.Current.Platform == DevicePlatform.Android)
            {
                ShowOrHideMapOverlayButtons();
            }
        }

        private void SearchBarName_OnUnfocused(object sender, FocusEventArgs e)
        {
            if (DeviceInfo.Current.Platform == DevicePlatform.Android)
            {
                ShowOrHideMapOverlayButtons(hideControls: true);
            }
        }
        public void OutageDetailsScrollToStart()
        {
             // Jumps to the start without animation. The returned task is discarded.
             _ = outageDetailsScroll.ScrollToAsync(outageDetailsScroll, ScrollToPosition.Start, false);
        }
        public void PSPSPicker_SelectedIndexChanged()
        {
            //Method added for logic seperated from UI compenent(Picker).
            MyOutageAddressPickerSelectionUpdated();           
        }
        public void MyOutageAddressPickerSelectionUpdated()
        {
            // Same steps as RenderOutagesOnMapWithFilter but without the overlay fade or the
            // main-thread dispatch. The local flag is the same value that isMyOutagePinPurple
            // gives.
            outagesViewModel.SetMyOutageselectedPickerValues(outagesViewModel.AddressPickerSelectedAccount);
            var isNotOutageForThisAddess = !outagesViewModel.NoOutageForThisAddress;
            currentOutageMapEvents = outagesViewModel.GetCurrentOutageTypeMapEvents(outagesViewModel);
            outageMap.SetOutages(currentOutageMapEvents, outagesViewModel.Selectedpicker?.AccountNumber, isNotOutageForThisAddess);
            ZoomMap();
        }
        private void SearchBarList_OnFocused(object sender, FocusEventArgs e)
        {
            // Focusing the list search closes any open accordion and both filter popups.
            CloseAccordions();
        }
    }
}
