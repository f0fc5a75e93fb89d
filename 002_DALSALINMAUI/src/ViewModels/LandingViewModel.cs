/*
 * Drives the signed-out landing screen. Its commands route to sign-in, account creation, guest
 * payment, start/move/stop, outages, FAQ, contact and privacy pages, and its bound properties
 * carry the home page content, the app version label and an environment switcher. When the page
 * appears, OnAppearingAsync loads the home content, checks network and API reachability, and
 * fetches outage data through RefreshOutagesAsync until a fetch that returns events sets
 * IsDataLoaded. The version label and the switch text both read EnvironmentService.Instance, so
 * SwitchEnvironmentCommandAsync rebuilds both after it changes environment.
 */
using CommunityToolkit.Mvvm.Input;
using DALSALIN.MAUI.Extensions;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Resx;
using Microsoft.Maui.Controls;
using System;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Maui.Platform;
using System.Net.Mail;
using DALSALIN.MAUI.Controls;
using DALSALIN.MAUI.Services.ApiEnvironment;
using DALSALIN.MAUI.Interfaces.Services;

namespace DALSALIN.MAUI.ViewModels
{
    public class LandingViewModel : ExtendedViewModelBase
    {
        protected IOutageService outageService;
        /// <summary>
        /// This is a public field, not a property, so setting it raises no change notice. It turns
        /// true only after an outage fetch returns at least one map event, and from then on
        /// OnAppearingAsync stops refetching.
        /// </summary>
        public bool IsDataLoaded;
        private string destinationPage;
        private Models.Sitecore.HomePageItem sitecoreContent;
        private string appVersion;
        private bool isSwitchEnvironmentVisible;
        private string switchEnvironmentText;
        public RelayCommand SignInCommand { get; set; }
        public RelayCommand CreateAccountCommand { get; set; }
        public RelayCommand NavigateToUnauthenticatedPaymentCommand { get; set; }
        public RelayCommand NavigateToUnauthenticatedStartMoveStopCommand { get; set; }
        public RelayCommand ViewOutageMapCommand { get; set; }
        public RelayCommand ReportElectricOutageCommand { get; set; }
        public RelayCommand ViewFAQCommand { get; set; }

        public RelayCommand ViewContactUsCommand { get; set; }

		public RelayCommand OpenPrivacyPolicyCommand { get; set; }

        public RelayCommand OutageMapCommand { get; set; }

        /// <summary>
        /// The property is expression-bodied, so every read builds a fresh RelayCommand, while the
        /// other commands are built once in the constructor.
        /// </summary>
        public RelayCommand SwitchEnvironmentCommand => new RelayCommand(async () => await SwitchEnvironmentCommandAsync());

        public LandingViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService, IOutageService outageService) : base(navigationService, dialogService)
        {
            // The view model starts busy, so the page shows activity until OnAppearingAsync clears
            // the flag in its finally block.
            IsActivityInProgress = true;
            // Every command navigates through the service taken from App.Locator here, and the
            // constructor's navigationService argument is passed only to the base constructor.
            this.navigationService = App.Locator.NavigationService;
            this.outageService = outageService;
            this.SignInCommand = new RelayCommand(async () => await NavigateToSignInAsync());
            this.CreateAccountCommand = new RelayCommand(async () => await NavigateCreateAccountAsync());
            this.NavigateToUnauthenticatedPaymentCommand = new RelayCommand(async () => await OnNavigateToUnauthenticatedPaymentAsync());
            this.NavigateToUnauthenticatedStartMoveStopCommand = new RelayCommand(async () => await OnNavigateToUnauthenticatedStartMoveStopCommandAsync());
            this.ViewOutageMapCommand = new RelayCommand(async () => await NavigateToViewOutageAsync());
            this.ReportElectricOutageCommand = new RelayCommand(async () => await NavigateToReportOutageAsync());
            this.ViewFAQCommand = new RelayCommand(async () => await NavigateToFAQPageAsync());
            this.ViewContactUsCommand = new RelayCommand(async () => await NavigateToContactUsAsync());
            this.OpenPrivacyPolicyCommand = new RelayCommand(async () => await OpenPrivacyPolicyAsync());
            // OutageMapCommand and ViewOutageMapCommand both run NavigateToViewOutageAsync.
            this.OutageMapCommand = new RelayCommand(async () => await NavigateToViewOutageAsync());
            FetchAppVersion();
            // The switcher is shown only when there is another environment to move to, and with
            // one or zero available it stays hidden.
            IsSwitchEnvironmentVisible = EnvironmentService.Instance.AvailableEnvironments.Length > 1;
            SwitchEnvironmentText = $"Switch from {EnvironmentService.Instance.Settings.Type:g} environment";
        }

        public string DestinationPage
        {
            get => destinationPage;
            set => SetProperty(ref destinationPage, value);
        }

        public Models.Sitecore.HomePageItem SitecoreContent
        {
            get => sitecoreContent;
            set => SetProperty(ref sitecoreContent, value);
        }

        public string AppVersion
        {
            get => appVersion;
            set => SetProperty(ref appVersion, value);
        }

        public bool IsSwitchEnvironmentVisible
        {
            get => isSwitchEnvironmentVisible;
            set => SetProperty(ref isSwitchEnvironmentVisible, value);
        }

        public string SwitchEnvironmentText
        {
            get => switchEnvironmentText;
            set => SetProperty(ref switchEnvironmentText, value);
        }

        public async Task NavigateToSignInAsync()
        {
            // When the device has no push token, AppManager is given an empty string as the token
            // before sign-in starts.
            var deviceToken = GetDevicePushToken();

            if (String.IsNullOrEmpty(deviceToken))
            {
                App.Locator.AppManager.SetDeviceTokenForPush(string.Empty);
            }

            // A pending DestinationPage is forwarded to the sign-in page through
            // NavigationInfo.DestinagePage; otherwise only the Home bar icon is set.
            if (DestinationPage != null)
            {
                await navigationService.NavigateToAsync("SignInPage",
                    new Models.NavigationInfo { SelectedBarIcon = Enums.NavigationBarIconType.Home, DestinagePage = DestinationPage });
            }
            else
            {
                await navigationService.NavigateToAsync("SignInPage",
                    new Models.NavigationInfo { SelectedBarIcon = Enums.NavigationBarIconType.Home});
            }
        }

        public async override Task OnAppearingAsync()
        {
            try
            {
                await base.OnAppearingAsync();

                // isRedirected is inherited state. When it is set, the return skips the permission
                // check and the content load, but the finally block below still runs.
                if (!isRedirected)
                {
                    App.Locator.PermissionCheck.CheckPushNotificationPermission();
                    SitecoreContent = App.SitecoreContent?.HomePageItem;
                }
                else return;

            }
            finally
            {
                // The finally block runs on both paths, so the busy flag clears and the network,
                // API and outage checks happen even when the page was redirected.
                IsActivityInProgress = false;
                // With network, the API reachability check may return an error whose message is
                // shown. Without network, the connectivity alert is shown instead.
                if (NetworkHelper.hasNetworkAccess())
                {
                    var errorResponse = await CheckIfAPIReachable(App.Locator.GeneralInfoService);

                    if (errorResponse != null)
                    {
                        await ShowAlertDialog(errorResponse.Message, AppResources.Alert,AppResources.OKParameter);
                    }
                }
                else
                {
                    await ShowAlertDialog(AppResources.InternetConnectivity, AppResources.Alert,AppResources.OKParameter);
                }

                // Outages are fetched on each appearance until one fetch finds map events and sets
                // IsDataLoaded.
                if (!IsDataLoaded)
                {
                    await RefreshOutagesAsync();
                }
            }            
        }

        /// <summary>
        /// Fetches outage events into AppSession and, when any event is present, also loads the
        /// filtered event list. Failures are logged and never reach the caller.
        /// </summary>
        public async Task RefreshOutagesAsync()
        {
            // A new helper is built on each call from the injected outage service and the app
            // manager.
            RefreshOutagesHelper getOutagesHelper = new RefreshOutagesHelper(outageService, App.Locator.AppManager);
            try
            {
                await getOutagesHelper.GetOutagesAsync();
                // The result is read from AppSession, which GetOutagesAsync fills. With zero
                // events the filtered list is not requested and IsDataLoaded stays false, so the
                // next appearance tries again.
                if (AppSession.OutageEvents.OutageMapEvents.Count > 0)
                {
                    IsDataLoaded = true;
                    await getOutagesHelper.GetOutagesFilterEventAsync(false);
                }
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex.StackTrace, ex, this.GetType(), "RefreshOutagesAsync");
            }
        }

        public void FetchAppVersion()
        {
            try
            {
                Version? tempVersion = new Version("1.0.0");
                Version.TryParse(Microsoft.Maui.ApplicationModel.AppInfo.VersionString, out tempVersion);
                var settings = EnvironmentService.Instance.Settings;

                // Example: a VersionString of 2.4.1 under a Production settings type gives the
                // resource label, a space, 2.4.1 and then (Production).
                AppVersion = AppResources.AppVersionText + ' ' + tempVersion?.ToString() + $" ({settings.Type})";
            }
            catch(Exception ex)
            {
                // On any failure the label is set to empty, so it keeps no value from before the
                // call.
                AppVersion = string.Empty;
                App.Telemetry.Error(ex, this.GetType(), "FetchAppVersion");
            }
        }

        public async Task NavigateToViewOutageAsync()
        {
            await navigationService.NavigateToAsync("OutagesPage");
        }

        public async Task NavigateToReportOutageAsync()
        {
            IsActivityInProgress = true;
            // The OMS outage content is loaded and stored first. When it comes back non-null the
            // OMS outage page opens; otherwise the standard report outage page opens.
            var omsContent = await App.Locator.SitecoreContentService.LoadAndStoreOmsOutageContentAsync();
            if (omsContent != null)
            {
                await navigationService.NavigateToAsync("OmsOutage");
            }
            else
            {
                await navigationService.NavigateToAsync("ReportOutagePage");
            }
            IsActivityInProgress = false;
        }

        public async Task NavigateToFAQPageAsync()
        {
            IsActivityInProgress = true;
            await navigationService.NavigateToAsync("FAQPage", true);
            IsActivityInProgress = false;
        }

        public async Task NavigateToContactUsAsync()
        {
            await navigationService.NavigateToAsync("ContactUsLandingPage");
        }

        public async Task OpenPrivacyPolicyAsync()
        {
            // Uses the field captured in OnAppearingAsync, or the app's home page content when the
            // field is not set; with neither loaded the page opens without a title.
            await RedirectToPrivacyPage((sitecoreContent ?? App.SitecoreContent?.HomePageItem)?.PrivacyPolicyPageTitle);
        }

        /// <summary>
        /// Navigate to create Account Page and resent Create account content
        /// </summary>
        /// <returns></returns>
        public async Task NavigateCreateAccountAsync()
        {
            try
            {
                // Both create-account view models are reset before the page opens. A throw from
                // either reset or from navigation is logged, and in the reset case navigation is
                // skipped.
                App.Locator.CreateAccountCredentialsViewModel.ResetContents();
                App.Locator.CreateAccountIdentityVM.ResetContents();
                await navigationService.NavigateToAsync("CreateAccountPage");
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, this.GetType(), "NavigateCreateAccountAsync");
            }
        }

        public async Task OnNavigateToUnauthenticatedPaymentAsync()
        {
            await navigationService.NavigateToAsync("MakePaymentUnauthenticatedPage");
        }

        public async Task OnNavigateToUnauthenticatedStartMoveStopCommandAsync()
        {
            await navigationService.NavigateToAsync("StartMoveStopLandingPage");
        }

        private async Task SwitchEnvironmentCommandAsync()
        {
            var envSrv = EnvironmentService.Instance;
            // The action sheet offers every available environment except the current one, matched
            // against the enum's general-format name with a case-sensitive compare.
            var environments = envSrv.AvailableEnvironments.Where(x => string.Compare(x, envSrv.Settings.Type.ToString("g")) != 0).ToArray();
            var str = await Application.Current.MainPage.DisplayActionSheet($"Switch from {envSrv.Settings.Type:g} environment to:", "Cancel", null, environments);
            
            // Cancel, dismissal or any choice that is not an EnvironmentType name makes TryParse
            // fail, and the method returns with nothing changed.
            if (!Enum.TryParse<EnvironmentType>(str, true, out var envType))
            {
                return;
            }

            // After the switch, the version labels and the switch text are rebuilt from the new
            // settings.
            envSrv.SwitchTo(envType);

            this.SwitchEnvironmentText = $"Switch from {envType:g} environment";
            this.FetchAppVersion();
            // HomeViewModel may be null; when it is present, its version label is refreshed as
            // well.
            App.Locator.HomeViewModel?.FetchAppVersion();

            // The change notices are raised explicitly so bindings refresh even when a setter saw
            // an equal value and SetProperty raised nothing.
            this.OnPropertyChanged(nameof(this.AppVersion));
            this.OnPropertyChanged(nameof(this.SwitchEnvironmentText));
        }
    }
}
