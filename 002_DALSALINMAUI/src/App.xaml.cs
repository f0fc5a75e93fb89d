using CommunityToolkit.Mvvm.DependencyInjection;
using CommunityToolkit.Mvvm.Messaging;
using DALSALIN.MAUI.AppTelemetry;
using DALSALIN.MAUI.Controls;
using DALSALIN.MAUI.FeatureToggle;
using DALSALIN.MAUI.Helpers;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Messages;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Models.Sitecore;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Services.DTO;
using DALSALIN.MAUI.Theme;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.ViewModels;
using DALSALIN.MAUI.Views;
using Prisatix.MAUI;
#if ANDROID
using Android.Content;
using Android.Graphics.Drawables;
using Android.Webkit;
using Android.Widget;
#endif
using Microsoft.Extensions.DependencyInjection;
using System.Threading.Tasks;
#if ANDROID
using static Java.Text.Normalizer;
#endif
using Microsoft.Maui.Devices;

using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;
using Microsoft.Maui.Storage;
using Color = Microsoft.Maui.Graphics.Color;
using CommunityToolkit.Mvvm.ComponentModel;
namespace DALSALIN.MAUI;

public partial class App : Microsoft.Maui.Controls.Application
{
    private NavigationService navigationService;
    private DialogService dialogService;
    private VersionValidationManager versionValidation;

    public static string UserEmail;
    public static List<LegacyPhoneNumberInfo> LoggedInPhoneNumberInfo;
    public static double ScreenHeight;
    public static double ScreenWidth;

    public static double DeviceLatitude;
    public static double DeviceLongitude;

    public static bool UseMockDataStore = true;

    public static bool isbudgetBillEnrolled;

    public static bool RedirectChecked = false;
    public static string _notificationServiceResponse;
    public static bool unAuthNavigation;

    public static string BackendUrl = "https://localhost:5000";

    public static string StorageAppName
    {
        get
        {
            return "StoreAccountInfoApp";
        }
    }

    private static SiteCoreRepositoryModel sitecoreContent;
    public static SiteCoreRepositoryModel SitecoreContent
    {
        get => sitecoreContent;
        set
        {
            sitecoreContent = value;

            Constants.InitializeSitecoreContent(sitecoreContent);
        }
    }

    private static ViewModelLocator _locator;
    public static ViewModelLocator Locator => _locator ??= new ViewModelLocator();

    private static OutagesPage outagesPage;
    public static OutagesPage OutagesPage => outagesPage ??= new OutagesPage();

    public static OutageMapItem SitecoreOutageMapItem;

    public static ITelemetryService Telemetry { get; } = new TelemetryService();

    public static OutageStatusMicroResponse OutageStatusMicroResponse;


    private static List<string> UnsupportedAppPageKeys = new List<string>()
	{
		"NotConnectedPage",
		"RedirectPage",
		"UpdatePage"
	};


    private void ConfigurePagesInNavigationServices(NavigationService navigationService)
    {
        navigationService.Configure("EmailVerification", typeof(EmailVerification));
        navigationService.Configure("LandingPage", typeof(LandingPage));
        navigationService.Configure("SignInPage", typeof(SignInPage));
        navigationService.Configure("OutagesPage", typeof(OutagesPage));
        navigationService.Configure("FAQPage", typeof(FAQPage));
        navigationService.Configure("FAQResultsPage", typeof(FAQResultsPage));
        navigationService.Configure("FAQWebViewPage", typeof(FAQWebViewPage));
        navigationService.Configure("WebviewWithUrlPageKey", typeof(WebviewWithUrlPage));
        navigationService.Configure("ContactUsLandingPage", typeof(ContactUsLandingPage));
        navigationService.Configure("ContactUsFormPage", typeof(ContactUsFormPage));
        navigationService.Configure("ForgotUsernamePage", typeof(ForgotUsernamePage));
        navigationService.Configure("ForgotPasswordPage", typeof(ForgotPasswordPage));
        navigationService.Configure("ForgotUsernameSuccessPopup", typeof(ForgotUsernameSuccessPopup));
        navigationService.Configure("ForgotPasswordSuccessPopup", typeof(ForgotPasswordSuccessPopup));
        navigationService.Configure("ContactUsConfirmPage", typeof(ContactUsConfirmPage));
        navigationService.Configure("MakePaymentUnauthenticatedPage", typeof(MakePaymentUnauthenticatedPage));
        navigationService.Configure("PaymentusRedirectWebPage", typeof(PaymentusRedirectWebPage));
        navigationService.Configure("HomePage", typeof(HomePage));
        navigationService.Configure("ReportOutagePage", typeof(ReportOutagePage));
        navigationService.Configure("ReportPhoneNumberOutagePage", typeof(ReportPhoneNumberOutagePage));
        navigationService.Configure("VerifyNearByAddressPage", typeof(VerifyNearByAddressPage));
        navigationService.Configure("ConfirmationOutagePage", typeof(ConfirmationOutagePage));
        navigationService.Configure("RedirectPage", typeof(RedirectPage));
        navigationService.Configure("DetailedBillPage", typeof(DetailedBillPage));
        navigationService.Configure("BillingAndPaymentPage", typeof(BillingAndPaymentPage));
        navigationService.Configure("PaymentArrangementPage", typeof(PaymentArrangementPage));
        navigationService.Configure("BillingAndPaymentPage", typeof(BillingAndPaymentPage));
        navigationService.Configure("UpdatePage", typeof(UpdatePage));
        navigationService.Configure("RedirectPage", typeof(RedirectPage));
        navigationService.Configure("PACancellationConfirmationPage", typeof(PACancellationConfirmationPage));
        navigationService.Configure("CreatePaymentArrangementPage", typeof(CreatePaymentArrangementPage));
        navigationService.Configure("PaymentArrangementIneligiblePage", typeof(PaymentArrangementIneligiblePage));
        navigationService.Configure("MyAccountPage", typeof(MyAccountPage));
        navigationService.Configure("EmailVerification", typeof(EmailVerification));

        navigationService.Configure("NotConnectedPage", typeof(NotConnectedPage));

        navigationService.Configure("PowerUsagePage", typeof(PowerUsagePage));
        navigationService.Configure("AccountInformationPage", typeof(AccountInformationPage));
        navigationService.Configure("ManageApplicationsPage", typeof(ManageApplicationsPage));
        navigationService.Configure("ManageApplicationInfoPage", typeof(ManageApplicationInfoPage));
        navigationService.Configure("BillSettingsPage", typeof(BillSettingsPage));
        navigationService.Configure("EbillEnrollPage", typeof(EbillEnrollPage));
        navigationService.Configure("EbillUnenrollPage", typeof(EbillUnenrollPage));
        navigationService.Configure("NotificationsPage", typeof(NotificationsPage));

        navigationService.Configure("PDFView", typeof(PDFView));
        navigationService.Configure("CreateAccountPage", typeof(CreateAccountPage));
        navigationService.Configure("CreateAccountCredentialsPage", typeof(CreateAccountCredentialsPage));
        navigationService.Configure("CreateAccountConfirmationPage", typeof(CreateAccountConfirmationPage));
        navigationService.Configure("CreateAccountIdentityPage", typeof(CreateAccountIdentityPage));
        navigationService.Configure("ManageMyPremisesPage", typeof(ManageMyPremisesPage));

        navigationService.Configure("TenantOwnerPage", typeof(TenantOwnerPage));
        navigationService.Configure("StartServiceServiceAddressPage", typeof(StartServiceServiceAddressPage));
        navigationService.Configure("LeasedServicesInstallationPage", typeof(LeasedServicesInstallationPage));
        navigationService.Configure("StartServiceLeasedServicesCustomerInformationPage", typeof(StartServiceLeasedServicesCustomerInformationPage));

        navigationService.Configure("StartMoveStopLandingPage", typeof(StartMoveStopLandingPage));
        navigationService.Configure("StartServiceLandingPage", typeof(StartServiceLandingPage));
        navigationService.Configure("StopServiceLandingPage", typeof(StopServiceLandingPage));
        navigationService.Configure("MoveServiceLanding", typeof(MoveServiceLanding));
        navigationService.Configure("StartServiceCreatePersonalIdentifierPage", typeof(StartServiceCreatePersonalIdentifierPage));
        navigationService.Configure("StartServiceStartDateRenewablePage", typeof(StartServiceStartDateRenewablePage));
        navigationService.Configure("StartServiceMailingServiceNavigationPage", typeof(StartServiceMailingServiceNavigationPage));
        navigationService.Configure("EmailVerificationGreeting", typeof(EmailVerificationGreeting));
        navigationService.Configure("StartServiceMailingAddressPage", typeof(StartServiceMailingAddressPage));
        navigationService.Configure("StartServiceAccountAdditionsPage", typeof(StartServiceAccountAdditionsPage));
        navigationService.Configure("StartServiceSummaryPage", typeof(StartServiceSummaryPage));

        // Stop Service SCPages
        navigationService.Configure("StopServiceLeasedServiceInstallationPage", typeof(Views.StopService.StopServiceLeasedServiceInstallationPage));
        navigationService.Configure("StopServiceIntolightPage", typeof(Views.StopService.StopServiceIntolightPage));
        navigationService.Configure("StopServiceLeasedEquipmentPage", typeof(Views.StopService.StopServiceLeasedEquipmentPage));
        navigationService.Configure("StopServiceDateSelectionPage", typeof(Views.StopService.StopServiceDateSelectionPage));
        navigationService.Configure("StopServiceConfirmSummaryPage", typeof(Views.StopService.StopServiceConfirmSummaryPage));
        navigationService.Configure("StopServiceSummaryPage", typeof(Views.StopService.StopServiceSummaryPage));

        // Start Service SCPages
        navigationService.Configure("StartServiceConfirmationPage", typeof(StartServiceConfirmationPage));

        //Transfer Context Screen
        navigationService.Configure("TransferServiceConfirmationPage", typeof(TransferServiceConfirmationPage));

        //Cancel Start Service Page
        navigationService.Configure("CancelStartServicePage", typeof(CancelStartServicePage));
        navigationService.Configure("CanelStartServiceConfirmationPage", typeof(CanelStartServiceConfirmationPage));
        navigationService.Configure("StartDateChangePage", typeof(StartDateChangePage));
        navigationService.Configure("ChangeStartServiceDateConfirmationPage", typeof(ChangeStartServiceDateConfirmationPage));
        navigationService.Configure("OpenSavedApplicationWebPage", typeof(OpenSavedApplicationWebPage));

        navigationService.Configure("OutagesPage", typeof(OutagesPage));
        navigationService.Configure("OmsOutage", typeof(OmsOutage));

        navigationService.Configure("LeasedServiceTermsAndConditionPage", typeof(LeasedServiceTermsAndConditionPage));

    }


    protected IAppSettings Settings
    {
        get { return App.Locator.Settings; }
    }

    protected override async void OnStart()
    {
        try
        {
            Telemetry.Debug(nameof(OnStart), GetType(), nameof(OnStart));

            base.OnStart();

            if (AppInstallHelper.IsFirstInstall())
            {
                SecureStorage.RemoveAll();
            }

            Settings.UserFullName = string.Empty;
            TimerManager.TimerManagerInstance.StartTimerActivities();

            WeakReferenceMessenger.Default.Register<LogOut>(this, async (r, m) =>
            {
                if (Locator.AuthenticationService.IsAuthenticated)
                {
                    // If "Remember me" option was not selected and session is expired, reset the app
                    await MainThread.InvokeOnMainThreadAsync(async () =>
                    {
                        if (!Settings.IsOptedForRememberMe && Locator.AuthenticationService.IsRememberMeSessionExpired)
                        {
                            await Locator.Helper.PerformSignoutAsync(Locator.NavigationService.CurrentPageKey);

                        }
                    });
                }
            });

            Settings.BiometricAuthComplete = false;
            Akavache.Registrations.Start("ApplicationName");

            if (!Settings.IsOptedForRememberMe)
            {
                Locator.CredentialsService.DeleteCredentials();
            }

            await navigationService.SetupNavigationWithDefaultPageAsync(await GetNavigationRootPage());
        }
        catch (Exception ex)
        {
            Telemetry.Error(ex, GetType(), nameof(OnStart));
        }
    }

    public App()
    {
        try
        {
            Agent.Instance.Start();
            RequestedThemeChanged += (s, a) => ConfigureTheme(a.RequestedTheme);
            Telemetry.Debug("App()", GetType(), ".ctor");
            InitializeComponent();
            UserPrivacyOptions builder = new UserPrivacyOptions(DataCollectionLevel.Performance, false)
            {
                DataCollectionLevel = DataCollectionLevel.UserBehavior,
                CrashReportingOptedIn = true
            };

            Agent.Instance.ApplyUserPrivacyOptions(builder);

            Agent.Instance.ApplyUserPrivacyOptions(new UserPrivacyOptions(DataCollectionLevel.UserBehavior, true)
            {
                CrashReportingOptedIn = true, DataCollectionLevel = DataCollectionLevel.UserBehavior
            });
            Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific.Application.SetWindowSoftInputModeAdjust(this, Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific.WindowSoftInputModeAdjust.Resize);

            if (navigationService == null)
            {
                navigationService = (NavigationService)Locator.NavigationService;
                ConfigurePagesInNavigationServices(navigationService);
            }
            else
            {
                navigationService = (NavigationService)Ioc.Default.GetServices<IDalsalinNavigationService>();
            }

            if (dialogService == null)
            {
                dialogService = new DialogService();
            }
            else
            {
                dialogService = (DialogService)Ioc.Default.GetService<IDialogService>();
            }

            RegisteringHandlers();

            if (UseMockDataStore)
            {
                Microsoft.Maui.Controls.DependencyService.Register<MockDataStore>();
            }
            else
            {
                Microsoft.Maui.Controls.DependencyService.Register<CloudDataStore>();
            }

            AppSession.AppVersion = AppInfo.VersionString;

            Connectivity.ConnectivityChanged += (sender, args) =>
            {
                if (!NetworkHelper.hasNetworkAccess())
                {
                    WeakReferenceMessenger.Default.Send(new ConnectionLost(Current));
                }
            };

            LoadTheme();
            MainPage = new AppStartupPage(navigationService, dialogService);
        }
        catch (Exception ex)
        {
            Telemetry.Error(ex, GetType(), ".ctor");

            Console.WriteLine("Exception is : " + ex.StackTrace);
        }
    }

    private void ConfigureTheme(AppTheme requestedTheme)
    {
        LoadTheme(true);
    }

    private static void LoadTheme(bool isFromConfigureTheme = false)
    {
        var theme = Current.RequestedTheme;

        var mergedDictionaries = Current.Resources.MergedDictionaries;

        if (mergedDictionaries != null)
        {
            mergedDictionaries.Clear();
            mergedDictionaries.Add(theme != AppTheme.Light ? new DarkTheme() : new LightTheme());
            if (isFromConfigureTheme && Current.MainPage != null)
            {
                Current.MainPage.SetValue(NavigationPage.BarBackgroundColorProperty, (Color)Current.Resources["GlobalDarkGreen"]);
            }
        }
    }

    protected override Microsoft.Maui.Controls.Window CreateWindow(IActivationState? activationState)
    {
        MainPage = new AppStartupPage(navigationService, dialogService);
        return base.CreateWindow(activationState);
    }

    private async Task<Page> GetNavigationRootPage()
    {
        Telemetry.Debug(nameof(GetNavigationRootPage), this.GetType(), nameof(GetNavigationRootPage));
        RedirectChecked = true;
        Page mainPage = null;
        Page navigationpage = null;
        versionValidation = (VersionValidationManager)Locator.VersionValidationManager;
        if (versionValidation != null || !versionValidation.isInitialize)
        {
            await versionValidation.Initialize(Settings.IsOptedForRememberMe);
        }
        mainPage = versionValidation.GetAppSupportRedirectPage();
        NavigationPage.SetHasNavigationBar(mainPage, false);

        Console.WriteLine("IsAppSupported " + (versionValidation.IsAppSupported() ? "Yes" : "No"));



        if (!versionValidation.IsAppSupported())
        {
            return new NavigationPage(mainPage);
        }

        if (Features.EmailVerification.Enabled && Locator.CredentialsService.RequiresEmailVerification)
        {
            mainPage = new EmailVerification();
        }
        else if (navigationService.NavigationPage != null)
        {
            if (Settings.IsOptedForRememberMe && !Locator.AuthenticationService.IsRememberMeSessionExpired)
            {
                mainPage = new HomePage();
            }
            else
            {
                mainPage = navigationService.NavigationPage.CurrentPage;
            }
        }
        else if (navigationpage == null)
        {
            if (!Settings.IsOptedForRememberMe)
            {
                mainPage = new LandingPage();
            }
            else
            {
                mainPage = new HomePage();
            }

        }

        if (mainPage != null)
        {
            navigationpage = new NavigationPage(mainPage);
        }
        return navigationpage;
    }

    /// <summary>
    /// Registers the custom handler mappings used by the app's controls.
    /// </summary>
    public void RegisteringHandlers()
    {
        // This adds a new mapping to webview handler called TransparentWebView
        WebViewHandler.Mapper.AppendToMapping("TransparentWebView", (handler, view) =>
        {
            if (view is TransparentWebView)
            {
#if ANDROID
                handler.PlatformView.SetBackgroundColor(Android.Graphics.Color.Transparent);
                handler.PlatformView.VerticalScrollBarEnabled = false;
#endif
            }
        });

        WebViewHandler.Mapper.AppendToMapping("TermsandconditionTransparentWebView", (handler, view) =>
        {
            if (view is TermsandconditionTransparentWebView)
            {
#if ANDROID
                handler.PlatformView.SetBackgroundColor(Android.Graphics.Color.Transparent);
#endif
            }
        });

        Microsoft.Maui.Handlers.EntryHandler.Mapper.AppendToMapping("BorderlessEntry", (handler, view) =>
        {
            if (view is BorderlessEntry)
            {
#if ANDROID
                handler.PlatformView.Background = null;
#endif
            }
        });

        EntryHandler.Mapper.AppendToMapping("CustomEntry", (handler, view) =>
        {
        });

        EntryHandler.Mapper.AppendToMapping("CustomEntryWithDismissKeyboard", (handler, view) =>
        {
        });


        LabelHandler.Mapper.AppendToMapping("CustomLabel", (handler, view) =>
        {
            if (view is CustomLabel label)
            {
#if ANDROID
                handler.PlatformView.SetMaxLines(label.MaximumLines);
                handler.PlatformView.Ellipsize = Android.Text.TextUtils.TruncateAt.End;
#endif
            }
        });

        PickerHandler.Mapper.AppendToMapping("AccountsPicker", (handler, view) =>
        {
            if (view is AccountsPicker)
            {
#if ANDROID
                handler.PlatformView.SetTextColor(Android.Graphics.Color.Black);

                handler.PlatformView.UpdatePlaceholderColor(Color.FromArgb("#717171"));
#endif

            }
        });

        ButtonHandler.Mapper.AppendToMapping("MultiLineButton", (handler, view) =>
        {
            if (view is AccountsPicker)
            {
#if ANDROID
                handler.PlatformView.SetPadding(0, 0, 0, 0);
#endif
            }
        });

        EntryHandler.Mapper.AppendToMapping("NoAutocorrectEntry", (handler, view) =>
        {
        });

        WebViewHandler.Mapper.AppendToMapping("ZoomWebView", (handler, view) =>
        {
            if (view is ZoomWebView)
            {
                var webView = handler.PlatformView;
#if ANDROID
                // Enable third party cookies for the Android webview.
                Android.Webkit.CookieManager.Instance.SetAcceptThirdPartyCookies(webView, true);
#endif
            }
        });

        PickerHandler.Mapper.AppendToMapping("CustomPickerWithBottomBorder", (handler, view) =>
        {
            if (view is CustomPickerWithBottomBorder)
            {
#if ANDROID
                handler.PlatformView.SetPadding(0, 0, 0, 40);
                handler.PlatformView.SetSingleLine(true);
                handler.PlatformView.SetBackgroundColor(Android.Graphics.Color.Transparent);
                handler.PlatformView.UpdatePlaceholderColor(Color.FromArgb("#717171"));
#endif
            }
        });

        Microsoft.Maui.Handlers.EditorHandler.Mapper.AppendToMapping("CustomEditorHandler", (handler, view) =>
        {
            if (view is CustomEditorHandler)
            {
#if ANDROID
                handler.PlatformView.UpdatePlaceholderColor(Color.FromArgb("#717171"));
#endif
            }
        });
    }

    protected override void OnSleep()
    {
        base.OnSleep();
        Settings.EnteredBackgroundTime = DateTime.UtcNow;
        TimerManager.TimerManagerInstance.StopTimerActivities();
    }

    protected override void OnResume()
    {
        base.OnResume();
        RedirectChecked = false;
        ResumeTimerActivities();
    }
}
