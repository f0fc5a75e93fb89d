/*
 * Supplies shared state and helpers for the app's MAUI view models: observable title, busy,
 * authentication and pull-to-refresh flags, virtual lifecycle hooks (InitializeAsync,
 * OnAppearingAsync, OnDisappearingAsync, OnRefreshed) for subclasses to override, and alert
 * helpers that route through the dialog service. Most helpers read global state through
 * App.Locator, AppSession, GlobalSetting and secure storage. The outage-map helpers read an
 * OutagesViewModel, write its current filter selection, and may add the signed-in account's home
 * pin to the result. A small FAQEvent class passes a web-view request on to whatever handler
 * subscribed to its event.
 */
using System.Collections.ObjectModel;
using System.Windows.Input;
using Android.App;
using Android.Util;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Storage;
using DALSALIN.MAUI.Exceptions;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Models.Sitecore;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Utilities;

namespace DALSALIN.MAUI.ViewModels
{
    public class ExtendedViewModelBase : ObservableObject
    {      
        
        protected IDalsalinNavigationService navigationService;
        protected IHelper baseHelper;
        protected IAuthenticationService authenticationService;
        protected IDialogService dialogService;
        /// <summary>
        /// These two are plain public fields, so assigning them raises no PropertyChanged and
        /// bindings will not see the change.
        /// </summary>
        public bool isRedirected;
        public bool IsNetworkConnected;

        /// <summary>
        /// Resolved from App.Locator on every access, not stored on the instance.
        /// </summary>
        protected IAppSettings Settings => App.Locator.Settings;
        private string title = string.Empty;
        private bool isActivityInProgress;
        private bool isAuthenticated;
        private bool isUserRefreshing;
        public bool IsActivityInProgress
        {
            get => isActivityInProgress;
            set
            {
                // While a user refresh is running, every assignment is dropped, including false,
                // so the busy flag keeps its earlier value until IsUserRefreshing is cleared and
                // it is set again.
                if (IsUserRefreshing)
                {
                    return;
                }

                SetProperty(ref isActivityInProgress, value);                
            }  
        }       
        
        public string Title
        {
            get => title;
            set => SetProperty(ref title, value);
        }
        
        public bool IsAuthenticated
        {
            get => isAuthenticated;
            set => SetProperty(ref isAuthenticated, value);
        }
        
        public bool IsUserRefreshing
        {
            get => isUserRefreshing;
            set => SetProperty(ref isUserRefreshing, value);
        }
        
        public ICommand RefreshCommand { get; set; }

        public ExtendedViewModelBase(IDalsalinNavigationService navigationService, IDialogService dialogService)
        {
            this.navigationService = App.Locator.NavigationService;
            this.dialogService = dialogService;
            // The command only forwards to the virtual OnRefreshed, so a subclass changes refresh
            // behaviour by overriding that method.
            RefreshCommand = new RelayCommand(async () => await OnRefreshed());
        }        

        public virtual Task InitializeAsync(object navigationData)
        {   
            // Default does nothing and returns an already completed task; subclasses override it
            // to use the navigation data.
            return Task.FromResult(false);
        }
        
        public virtual async Task OnAppearingAsync()
        {
            // All views inheriting from this abstract viewmodel would have the token check logic in the OnAppearing().
            if (!string.IsNullOrEmpty(App.Locator.CredentialsService.AuthToken))
            {
                IsAuthenticated = true;
            }
            else
            {
                IsAuthenticated = false;
            }
            // Task.Delay(0) returns a completed task, so the method finishes without yielding.
            await Task.Delay(0);
        }
        
        public virtual Task OnDisappearingAsync()
        {
            return Task.FromResult(true);
        }

        public bool IsOnAppearing { get; set; }

        public bool StormBanner(OutageMapItem outageMapItem)
        {
            // The null-conditional and IsNullOrEmpty check return false for a null item or empty
            // flag; only the exact string "1" shows the banner.
            if (!string.IsNullOrEmpty(outageMapItem?.ShowLandingAlert) && outageMapItem.ShowLandingAlert.Equals("1"))
                return true;

            return false;
        }

        public Color UIColorConverters(string headerColor)
        {
            // Strips the hash and prefixes "1A" as the alpha byte, e.g. "#FF0000" becomes
            // "#1AFF0000" in ARGB form.
            string requestedColor = headerColor.Replace("#", "");
            return Color.FromArgb("#1A" + requestedColor);
        }
        public void ShowAuthErrorDialog(ServiceAuthenticationException ex)
        {            
            // Shows the exception's Content as the message with the shared alert title and button
            // text.
            dialogService.ShowError(ex.Content, Constants.AlertTitle, Constants.DefaultTextForAlertButton);
        }

        public async Task<ErrorResponse> CheckIfAPIReachable(IGeneralInformationService generalInfoService)
        {
            var responseFromNetwork = await generalInfoService.PingMicroserviceHealthCheck();
            // The static helper turns the ping result into an ErrorResponse; the declared nullable
            // type means callers should expect null as a possible result.
            ErrorResponse? networkResponse = GeneralInformationService.ErrorFromMicroserviceNetworkHealthCheckResponse(responseFromNetwork);
            return networkResponse;
        }

        /// <summary>
        /// Show Alert using dialogService
        /// </summary>
        /// <param name="mesage">Message</param>
        /// <param name="title">Title</param>
        /// <param name="buttonTitle">ButtonText</param>
        /// <param name="callback">Callback action</param>
        public async Task ShowAlertDialog(string mesage = "", string title = "", string buttonTitle = "", Action callback = null)
        {
            // Check for default title
            if (string.IsNullOrEmpty(title))
                title = Constants.AlertTitle;

            // Check for default Button Text
            if (string.IsNullOrEmpty(buttonTitle))
                buttonTitle = Constants.DefaultTextForAlertButton;

            // The first overload replaces each empty argument with a default; a call with one to
            // three strings binds here, while a call with four strings binds to the overload
            // below.
            if (string.IsNullOrEmpty(mesage))
                mesage = "We're sorry, something went wrong. Please try again.";

            await dialogService.ShowMessage(mesage, title, buttonTitle, callback);
        }

        /// <summary>
        /// Show Alert using dialogService
        /// </summary>
        /// <param name="mesage">Message</param>
        /// <param name="title">Title</param>
        /// <param name="buttonConfirmText">ButtonConfirmText</param>
        /// <param name="buttonCancelText">ButtonCancelToText</param>
        /// <param name="callback">Callback action</param>
        public async Task ShowAlertDialog(string mesage, string buttonConfirmText, string buttonCancelText, string title, Action<bool> callback = null)
        {
            // Check for default title
            if (string.IsNullOrEmpty(title))
                title = Constants.AlertTitle;

            // Only the title gets a default here; message and both button texts are passed through
            // as given.
            await dialogService.ShowMessage(mesage, title, buttonConfirmText, buttonCancelText, callback);
        }


        public virtual Task OnRefreshed()
        {
            return Task.FromResult(true);
        }

        public async Task RedirectToPrivacyPage(string privacyPolicyPageTitle)
        {
            try
            {
                (string privacyPolicyUrl, string PageTitle) dataForTermsPage = (GlobalSetting.Instance.PrivacyPolicyUrl, privacyPolicyPageTitle);
                // The tuple of URL and page title is the navigation data handed to the web-view
                // page registered under this key.
                await App.Locator.NavigationService.NavigateToAsync("WebviewWithUrlPageKey", dataForTermsPage);
            }
            catch (Exception ex)
            {
               
                // Failures are logged and not rethrown, so the caller's task still completes
                // normally.
                App.Telemetry.Error(ex, this.GetType(), nameof(RedirectToPrivacyPage));
            }
        }

        // Retrieve the token from device secure storage if user has not signed in yet
        public string GetDevicePushToken()
        {
            try
            {
                // Blocks on the async secure-storage read; it runs even when GlobalSetting already
                // holds a token.
                var deviceSecureStorageToken = SecureStorage.GetAsync("DeviceTokenForPush").GetAwaiter().GetResult();
                // A non-empty in-memory token wins over the stored one.
                var devicePushToken = string.IsNullOrEmpty(GlobalSetting.Instance.DeviceTokenForPush) ? deviceSecureStorageToken : GlobalSetting.Instance.DeviceTokenForPush;
                return devicePushToken;
            }
            catch (Exception ex)
            {
                // On any read error the stored token is removed and the method falls through to
                // return null.
                SecureStorage.Default.Remove("DeviceTokenForPush");
                App.Telemetry.Error(ex, this.GetType(), nameof(GetDevicePushToken));
            }
            return null;
        }
        
        // Get the current map events for the selected account
        public ObservableCollection<OutageMapEvent?> GetCurrentOutageTypeMapEvents(OutagesViewModel outagesViewModel)
        {
            if (outagesViewModel == null) return null;
            ObservableCollection<OutageMapEvent?> outageMapEvents = new ObservableCollection<OutageMapEvent?>();
            try
            {
                // GetDefaultSelection always yields a value, so GetValueOrDefault only unwraps it;
                // this writes the selection back onto the passed view model as a side effect.
                outagesViewModel.CurrentOutageMapFilterSelection = GetDefaultSelection(outagesViewModel).GetValueOrDefault();
                Console.WriteLine("CurrentOutageMapFilterSelection: " + outagesViewModel.CurrentOutageMapFilterSelection.ToString());
                // Each branch copies the source list into a new collection, so adding the home pin
                // later never changes the view model's own lists.
                outageMapEvents = outagesViewModel.CurrentOutageMapFilterSelection == Constants.OutageTypes.PSPS ? new ObservableCollection<OutageMapEvent?>(outagesViewModel.PSPSOutageMapEvents) :
                    outagesViewModel.CurrentOutageMapFilterSelection == Constants.OutageTypes.Unplanned ? new ObservableCollection<OutageMapEvent?>(outagesViewModel.ActiveOutageMapEvents) :
                    new ObservableCollection<OutageMapEvent?>(outagesViewModel.PlannedOutageMapEvents);
                // If no events for selection then let events default to map pins.
                outageMapEvents = outageMapEvents?.Count > 0 ? outageMapEvents : outagesViewModel.OutageMapEvents;
                // Add my outage location to the event list and hide others if user logged in and outage/event for account exist
                if (!string.IsNullOrEmpty(App.Locator.CredentialsService.AuthToken) && outageMapEvents != outagesViewModel.OutageMapEvents && AppSession.UserDeviceLocations.Count > 0 && App.Locator.AppManager.GetLastViewedAccountFromLocalDB() != null)
                {
                    // The last viewed account is fetched again for each location in the Where
                    // filter; matching on Name is case-sensitive here, and the first home pin
                    // whose Status is not the empty string is taken, so a null Status also passes.
                    OutageMapEvent? myOutageMapEvents = AppSession.UserDeviceLocations
                    .Where(x => x.Name == App.Locator.AppManager.GetLastViewedAccountFromLocalDB().AccountNumber)
                    .ToList()
                    .FirstOrDefault(x => x.IsHomePin && x.Status != "");
                    if (myOutageMapEvents != null)
                        outageMapEvents.Add(myOutageMapEvents);
                }
                return outageMapEvents;
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(GetCurrentOutageTypeMapEvents));
            }

            // Reached only after an exception, returning whatever collection had been assigned
            // before it, at first the empty one created above.
            return outageMapEvents;
        }

        public bool Is24HourFormat()
        {
            // Reads the device's 24-hour setting from the Android application context rather than
            // from the .NET culture.
            var isCurrentCulture24Hr = Android.Text.Format.DateFormat.Is24HourFormat(Android.App.Application.Context);
            return isCurrentCulture24Hr;
        }


        private Constants.OutageTypes? GetDefaultSelection(OutagesViewModel outagesViewModel)
        {
            var outageMapSelectionByUser = SecureStorageHelper.GetOutageMapDefaultUserSelection();
            // A stored user choice wins; otherwise PSPS is chosen when any PSPS events exist, e.g.
            // zero PSPS events gives Unplanned.
            return outageMapSelectionByUser ?? (outagesViewModel.PSPSOutageMapEvents.Count > 0 ? Constants.OutageTypes.PSPS : Constants.OutageTypes.Unplanned);
        }

        // Check if there is an outage for selected account
        public bool HasMyOutageForSelectedAccount()
        {
            AccountInfo selectedAccount = App.Locator.AppManager.GetLastViewedAccountFromLocalDB();
            // No saved device locations or no last viewed account means there can be no outage to
            // report.
            if (AppSession.UserDeviceLocations.Count == 0 || selectedAccount == null)
                return false;
            // Account number and location name are compared ignoring case, and a match also needs
            // a non-empty OutageEventId.
            bool hasEventId = AppSession.UserDeviceLocations.Any(
                myOutage => string.Equals(selectedAccount.AccountNumber, myOutage.Name, StringComparison.CurrentCultureIgnoreCase) &&
                    !string.IsNullOrEmpty(myOutage.OutageEventId)
                );

            // True only when a matching outage exists and an outage status response has already
            // been stored on App.
            return hasEventId && App.OutageStatusMicroResponse != null;
        }
    }

    /// <summary>
    /// Relays a request to open an FAQ answer in a web view to the subscribed delegate.
    /// </summary>
    class FAQEvent
    {
        public event FAQAnswerOnWebViewDelegate OpenWebViewDelegate;
        public void OpenWebView(object sender)
        {
            // The null check means a call with no subscriber does nothing instead of throwing.
            if (this.OpenWebViewDelegate != null)
                this.OpenWebViewDelegate(sender);
        }
    }
}
