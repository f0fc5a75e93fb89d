/*
 * Builds the app's dependency-injection container and exposes its services and view models as
 * properties, along with a set of string page keys. The constructor registers each service and
 * view model as a singleton, builds a provider from them and installs it as the static
 * Ioc.Default. Each property then asks Ioc.Default for its type on every read. The constructor
 * must run before any property is read, because Ioc.Default throws while it has no provider.
 * Because every registration is a singleton, a property returns the same instance for the life of
 * the container, so view-model state carries over between visits to a page.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using Microsoft.Extensions.DependencyInjection;
using DALSALIN.MAUI.Helpers;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Interfaces.Services;
using DALSALIN.MAUI.Interfaces.Utilities;
using DALSALIN.MAUI.Interfaces.ViewModels;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Platforms;
using DALSALIN.MAUI.Providers;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Services.Authentication;
using DALSALIN.MAUI.Services.Dependency;
using DALSALIN.MAUI.Services.GeoCoder;
using DALSALIN.MAUI.Services.UserPreference;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.Utilities.Interfaces;
using DALSALIN.MAUI.ViewModels.StopService;

namespace DALSALIN.MAUI.ViewModels;

/// <summary>
/// Holds no fields of its own. All state lives in the provider installed on Ioc.Default, so
/// separate ViewModelLocator objects read the same instances. Constructing a second one throws,
/// because Ioc.Default accepts a provider only once.
/// </summary>
public class ViewModelLocator
{
    #region Constructor section

    /// <summary>
    /// Runs the whole container setup synchronously. Registering a type creates nothing yet. A view
    /// model or service is constructed the first time it, or something that depends on it, is
    /// requested, so constructor work in those classes happens lazily at first use.
    /// </summary>
    public ViewModelLocator()
    {
        // Each AddSingleton<T>() call registers a type under itself, so it can be requested only
        // by that concrete type. Each AddSingleton<TService, TImpl>() call can be requested only
        // by the interface. For example, OutageNotificationsViewModel is reachable only as
        // IOutageNotificationsViewModel. When a type is registered more than once, single-instance
        // resolution uses the last registration. Constructor parameters of registered classes are
        // filled from this same list, and resolution throws if a required parameter type is
        // missing from it. ExtendedViewModelBase gets its own instance, separate from the derived
        // view models' instances.
        ServiceProvider serviceProvider = new ServiceCollection().AddSingleton<ExtendedViewModelBase>()
            .AddSingleton<LandingViewModel>()
            .AddSingleton<SignInViewModel>()
            .AddSingleton<FAQPageViewModel>()
            .AddSingleton<FAQResultsPageViewModel>()
            .AddSingleton<ContactUsLandingViewModel>()
            .AddSingleton<ContactUsFormViewModel>()
            .AddSingleton<ForgotUsernameViewModel>()
            .AddSingleton<ForgotPasswordViewModel>()
            .AddSingleton<ForgotPasswordSuccessPopupViewModel>()
            .AddSingleton<ForgotUsernameSuccessPopupViewModel>()
            .AddSingleton<HomeViewModel>()
            .AddSingleton<MakePaymentUnauthenticatedViewModel>()
            .AddSingleton<IDependencyService, Services.DependencyService>()
            .AddSingleton<ContactUsConfirmViewModel>()
            .AddSingleton<RedirectAppViewModel>()
            .AddSingleton<UpdateAppViewModel>()
            .AddSingleton<PaymentusRedirectWebViewModel>()
            .AddSingleton<ReportOutageViewModel>()
            .AddSingleton<VerifyNearByAddressPageViewModel>()
            .AddSingleton<ReportOutagePhoneNumberViewModel>()
            .AddSingleton<ConfirmationOutageViewModel>()
            .AddSingleton<DetailedBillViewModel>()
            .AddSingleton<BillingAndPaymentViewModel>()
            .AddSingleton<PaymentArrangementViewModel>()
            .AddSingleton<MakePaymentAuthenticationViewModel>()
            .AddSingleton<PAAccountBalanceViewModel>()
            .AddSingleton<PACancellationConfirmationViewModel>()
            .AddSingleton<CreatePaymentArrangementViewModel>()
            .AddSingleton<IAccountInfoControlViewModel, AccountInfoControlViewModel>()
            .AddSingleton<MyAccountViewModel>()
            .AddSingleton<AccountInformationViewModel>()
            .AddSingleton<PDFViewModel>()
            .AddSingleton<BillSettingsViewModel>()
            .AddSingleton<EbillEnrollViewModel>()
            .AddSingleton<EbillUnenrollViewModel>()
            .AddSingleton<CreateAccountViewModel>()
            .AddSingleton<CreateAccountCredentialsViewModel>()
            .AddSingleton<CreateAccountConfirmationVM>()
            .AddSingleton<CreateAccountIdentityVM>()
            .AddSingleton<StartMoveStopLandingPageViewModel>()
            .AddSingleton<StartServiceLandingPageViewModel>()
            .AddSingleton<StopServiceLandingViewModel>()
            .AddSingleton<MoveServiceLandingViewModel>()
            .AddSingleton<EmailVerificationGreetingViewModel>()
            .AddSingleton<StopServiceLeasedServiceInstallationViewModel>()
            .AddSingleton<StopServiceIntolightViewModel>()
            .AddSingleton<StopServiceLeasedEquipmentViewModel>()
            .AddSingleton<StopServiceDateSelectionViewModel>()
            .AddSingleton<StopServiceSummaryViewModel>()
            .AddSingleton<StopServiceConfirmSummaryViewModel>()
            .AddSingleton<StartServiceConfirmationPageViewModel>()
            .AddSingleton<CancelStartServiceViewModal>()
            .AddSingleton<CanelStartServiceConfirmationViewModel>()
            .AddSingleton<StartDateChangeViewModel>()
            .AddSingleton<ChangeStartDateConfirmationViewModel>()
            .AddSingleton<OutagesViewModel>()
            .AddSingleton<OmsOutageViewModel>()
            .AddSingleton<LeasedServiceTermsAndConditionViewModel>()
            .AddSingleton<ISitecoreContentService, SitecoreContentService>()
            .AddSingleton<IAppSettings, Settings>()
            .AddSingleton<IHelper, Helper>()
            .AddSingleton<IDialogService, DialogService>()
            .AddSingleton<IDalsalinNavigationService, NavigationService>()
            .AddSingleton<IAppManager, AppManager>()
            .AddSingleton<INotificationService, NotificationService>()
            .AddSingleton<IInteractionRecord, InteractionRecord>()
            .AddSingleton<IPaymentusHelper, PaymentusHelper>()
            .AddSingleton<PAIneligibleViewModel>()
            .AddSingleton<IOutageNotificationsViewModel, OutageNotificationsViewModel>()
            .AddSingleton<IInstallmentService, InstallmentService>()
            .AddSingleton<IVersionValidationManager, VersionValidationManager>()
            .AddSingleton<EmailVerificationViewModel>()
            .AddSingleton<NotConnectedViewModel>()
            .AddSingleton<ManageApplicationInfoViewModel>()
            .AddSingleton<ManageApplicationsViewModel>()
            .AddSingleton<NotificationsViewModel>()
            .AddSingleton<ManageMyPremisesViewModel>()
            .AddSingleton<IInstallationService, InstallationService>()
            .AddSingleton<IIntoLightPageValidation, IntoLightPageValidation>()
            .AddSingleton<ILeasedServiceAvailabilityValidation, LeasedServiceAvailabilityValidation>()
            .AddSingleton<IPremiseCheck, PremiseCheck>()
            .AddSingleton<TenantOwnerViewModel>()
            .AddSingleton<StartServiceServiceAddressViewModel>()
            .AddSingleton<LeasedServicesInstallationViewModel>()
            .AddSingleton<StartServiceLeasedServicesCustomerInformationViewModel>()
            .AddSingleton<StartServiceCreatePersonalIdentifierViewModel>()
            .AddSingleton<StartServiceStartDateRenewableViewModel>()
            .AddSingleton<StartServiceMailingServiceNavigationPageVM>()
            .AddSingleton<StartServiceMailingAddressViewModel>()
            .AddSingleton<StartServiceAccountAdditionsViewModel>()
            .AddSingleton<StartServiceSummaryViewModel>()
            .AddSingleton<TransferServiceConfirmationViewModel>()
            .AddSingleton<IGeoCoder, GeoCode>()
            .AddSingleton<IRequestProvider, RequestProviderForMicroServices>()
            .AddSingleton<INotificationService, NotificationService>()
            .AddSingleton<IAuthenticationService, AuthenticationService>()
            .AddSingleton<IAccountService, AccountService>()
            .AddSingleton<ICustomerService, CustomerService>()
            .AddSingleton<IAddressService, AddressService>()
            .AddSingleton<IGeneralInformationService, GeneralInformationService>()
            .AddSingleton<IRefreshOutagesHelper, RefreshOutagesHelper>()
            .AddSingleton<ISessionTimerActivity, SessionTimerActivity>()
            .AddSingleton<ICredentialsService, CredentialsService>()
            .AddSingleton<ICache, Services.Cache.Cache>()
            .AddSingleton<IPaymentArrangementCalculator, PaymentArrangementCalculator>()
            .AddSingleton<IOutageService, OutageService>()
            .AddSingleton<IPermissionCheck, PermissionCheck>()
            .AddSingleton<IPushNotificationDevice, PushNotificationDevice>()
            .AddSingleton<ILocalize, Localize>()
            .AddSingleton<IDeviceNotifications, DeviceNotificationsPlatform>()
            .AddSingleton<IBiometricAuthenticationService, BiometricAuthenticationService>()
            .AddSingleton<IOutagesNotificationManager, OutagesNotificationManager>()
            .AddSingleton<IDevicePlatform, Platforms.DevicePlatform>()
            .AddSingleton<ICloseApplication, CloseApplication>()
            .AddSingleton<IFileHelper, FileHelper>()
            .AddSingleton<ContractAccountsService>()
            .BuildServiceProvider();

        // Installs the built provider as the static Ioc.Default. This must happen before any
        // property below is read, and CommunityToolkit's Ioc throws if a provider has already been
        // installed. As a result, this constructor can succeed only once per process.
        Ioc.Default.ConfigureServices(serviceProvider);
    }

    #endregion

    #region Property Section

    /// <summary>
    /// Page-key constants. Being const, each value is copied into every place that uses it at
    /// compile time, so changing a value means rebuilding everything that references it. Every
    /// value in this list is distinct, and the stored text, not the constant name, is what any
    /// comparison sees.
    /// </summary>
    public const string LandingPageKey = "LandingPage";
    public const string OutagesPageKey = "OutagesPage";
    public const string CreateAccountPageKey = "CreateAccountPage";
    public const string CreateAccountIdentityPageKey = "CreateAccountIdentityPage";
    public const string CreateAccountCredentialsPageKey = "CreateAccountCredentialsPage";
    public const string CreateAccountConfirmationPageKey = "CreateAccountConfirmationPage";
    public const string ContactUsLandingPageKey = "ContactUsLandingPage";
    public const string ContactUsFormPageKey = "ContactUsFormPage";
    public const string ContactUsConfirmPageKey = "ContactUsConfirmPage";
    public const string HomePageKey = "HomePage";
    public const string SignInPageKey = "SignInPage";
    /// <summary>
    /// The stored text here lacks the "Page" suffix that most other keys carry. Callers get
    /// "SetUpSecurityQuestion" exactly.
    /// </summary>
    public const string SetUpSecurityQuestionPageKey = "SetUpSecurityQuestion";
    public const string BillingAndPaymentPageKey = "BillingAndPaymentPage";
    public const string ForgotUsernamePageKey = "ForgotUsernamePage";
    public const string ForgotPasswordPageKey = "ForgotPasswordPage";
    public const string FAQPageKey = "FAQPage";
    public const string FAQResultsPageKey = "FAQResultsPage";
    public const string AccountInformationPageKey = "AccountInformationPage";
    /// <summary>
    /// The constant name says ForgotUserSuccessPage, but the stored value is
    /// "ForgotUsernameSuccessPopup". Anything matching on the text must use that value.
    /// </summary>
    public const string ForgotUserSuccessPageKey = "ForgotUsernameSuccessPopup";
    public const string ForgotPwdSuccessPageKey = "ForgotPasswordSuccessPopup";
    public const string ReportOutagePageKey = "ReportOutagePage";
    public const string OmsOutagePageKey = "OmsOutage";
    public const string EmailVerificationKey = "EmailVerification";
    public const string EmailVerificationGreetingKey = "EmailVerificationGreeting";
    /// <summary>
    /// The word order in the value differs from the constant name: ReportOutagePhoneNumberPageKey
    /// holds "ReportPhoneNumberOutagePage".
    /// </summary>
    public const string ReportOutagePhoneNumberPageKey = "ReportPhoneNumberOutagePage";
    public const string VerifyNearbyAddressPageKey = "VerifyNearByAddressPage";
    public const string ConfirmationOutagePageKey = "ConfirmationOutagePage";
    public const string MakePaymentUnauthenticatedPageKey = "MakePaymentUnauthenticatedPage";
    public const string FiServPageKey = "FiServPage";
    public const string PaymentusRedirectPageKey = "PaymentusRedirectWebPage";
    public const string PowerUsagePageKey = "PowerUsagePage";
    public const string FAQWebViewPageKey = "FAQWebViewPage";
    /// <summary>
    /// The value is "PDFView", not a "...Page" string, so it does not follow the naming pattern of
    /// its neighbours.
    /// </summary>
    public const string PDFPageKey = "PDFView";
    public const string CreatePaymentArrangementPageKey = "CreatePaymentArrangementPage";
    public const string DetailedBillPageKey = "DetailedBillPage";
    public const string PaymentArrangementIneligiblePageKey = "PaymentArrangementIneligiblePage";
    public const string PACancellationConfirmationPageKey= "PACancellationConfirmationPage";
    public const string PaymentArrangementPageKey = "PaymentArrangementPage";
    public const string LeasedServicesInstallationPageKey = "LeasedServicesInstallationPage";
    public const string CancelStartServicePageKey = "CancelStartServicePage";
    public const string CanelStartServiceConfirmationPageKey = "CanelStartServiceConfirmationPage";
    public const string StartDateChangePageKey = "StartDateChangePage";
    public const string ChangeStartServiceDateConfirmationPageKey = "ChangeStartServiceDateConfirmationPage";
    public const string StartServiceServiceAddressPageKey = "StartServiceServiceAddressPage";
    public const string TenantOwnerPageKey = "TenantOwnerPage";
    public const string ManageMyPremisesPageKey = "ManageMyPremisesPage";
    public const string StartServiceCustomerInformationPageKey = "StartServiceCustomerInformationPage";
    /// <summary>
    /// The value includes "Create" ("StartServiceCreatePersonalIdentifierPage"), although the
    /// constant name omits it.
    /// </summary>
    public const string StartServicePersonalIdentifierPageKey = "StartServiceCreatePersonalIdentifierPage";
    public const string StartServiceStartDateRenewablePageKey = "StartServiceStartDateRenewablePage";
    public const string StartServiceAccountAdditionsPageKey = "StartServiceAccountAdditionsPage";
    public const string LeasedServiceTermsAndConditionPageKey = "LeasedServiceTermsAndConditionPage";
    public const string MyAccountPageKey = "MyAccountPage";
    public const string NotificationsPageKey = "NotificationsPage";
    public const string StartServiceLeasedServicesCustomerInformationPageKey = "StartServiceLeasedServicesCustomerInformationPage";
    public const string StartServiceMailingAddressPageKey = "StartServiceMailingAddressPage";
    public const string StartServiceSummaryPageKey = "StartServiceSummaryPage";
    public const string StartServiceConfirmationPageKey = "StartServiceConfirmationPage";
    public const string StartServiceLandingPageKey = "StartServiceLandingPage";
    public const string StartMoveStopLandingPageKey = "StartMoveStopLandingPage";
    public const string StopServiceLandingPageKey = "StopServiceLandingPage";
    /// <summary>
    /// The value is "MoveServiceLanding" with no "Page" suffix, while the constant name ends in
    /// PageKey.
    /// </summary>
    public const string MoveServiceLandingPageKey = "MoveServiceLanding";
    public const string StartServiceMailingServiceNavigationPageKey = "StartServiceMailingServiceNavigationPage";
    public const string PaymentArrangementWebPageKey = "PaymentArrangementWebPage";
    public const string BillSettingsPageKey = "BillSettingsPage";
    public const string StopServiceLeasedServiceInstallationPageKey = "StopServiceLeasedServiceInstallationPage";
    public const string StopServiceIntolightPageKey = "StopServiceIntolightPage";
    public const string StopServiceLeasedEquipmentPageKey = "StopServiceLeasedEquipmentPage";
    public const string StopServiceDateSelectionPageKey = "StopServiceDateSelectionPage";
    public const string StopServiceConfirmSummaryPageKey = "StopServiceConfirmSummaryPage";
    public const string ManageApplicationsPageKey = "ManageApplicationsPage"; 
    public const string ManageApplicationInfoPageKey = "ManageApplicationInfoPage"; 
    public const string OpenSavedApplicationWebPageKey = "OpenSavedApplicationWebPage";
    /// <summary>
    /// Unlike every other key, the stored value ends in "Key" as well: "WebviewWithUrlPageKey".
    /// </summary>
    public const string WebviewWithUrlPageKey =  "WebviewWithUrlPageKey";
    public const string EbillEnrollPageKey = "EbillEnrollPage";
    public const string EbillUnenrollPageKey = "EbillUnenrollPage";
    public const string StopServiceSummaryPageKey = "StopServiceSummaryPage";
    public const string TransferServiceConfirmationPageKey = "TransferServiceConfirmationPage";
    public const string UpdatePageKey = "UpdatePage";
    public const string RedirectPageKey = "RedirectPage";
    public const string NotconnectedPageKey = "NotConnectedPage";

    /// <summary>
    /// Every property below resolves on each read rather than caching a field. Each read makes a
    /// call to Ioc.Default, which throws before the constructor has run. Because the registrations
    /// are singletons, repeated reads return the same object. This resolves to the class in the
    /// Services namespace, as named in the registration.
    /// </summary>
    public IDependencyService DependencyService =>
        Ioc.Default.GetService<IDependencyService>();
    
    /// <summary>
    /// Registered only under the interface, so this property must request
    /// IOutageNotificationsViewModel. Asking for the concrete OutageNotificationsViewModel type
    /// would find no registration.
    /// </summary>
    public IOutageNotificationsViewModel OutageNotificationsViewModel =>
        Ioc.Default.GetService<IOutageNotificationsViewModel>();

    public IDalsalinNavigationService NavigationService =>
        Ioc.Default.GetService<IDalsalinNavigationService>();

    /// <summary>
    /// The same singleton is also handed to any registered class whose constructor takes
    /// ICredentialsService, so changes made through this property are seen there too.
    /// </summary>
    public ICredentialsService CredentialsService => 
        Ioc.Default.GetService<ICredentialsService>();

    public IAppSettings Settings =>
        Ioc.Default.GetService<IAppSettings>();

    /// <summary>
    /// Resolves to Services.Cache.Cache. The full qualification in the registration picks the class
    /// named Cache inside the Services.Cache namespace.
    /// </summary>
    public ICache Cache => 
        Ioc.Default.GetService<ICache>();

    public IHelper Helper =>
        Ioc.Default.GetService<IHelper>();

    public IPermissionCheck PermissionCheck =>
        Ioc.Default.GetService<IPermissionCheck>();

    public IAppManager AppManager =>
        Ioc.Default.GetService<IAppManager>();

    public IDialogService DialogService =>
        Ioc.Default.GetService<IDialogService>();

    public IInstallmentService InstallmentService =>
        Ioc.Default.GetService<IInstallmentService>();

    public IAuthenticationService AuthenticationService =>
        Ioc.Default.GetService<IAuthenticationService>();

    public IAccountService AccountService =>
        Ioc.Default.GetService<IAccountService>();

    public IAddressService AddressService =>
        Ioc.Default.GetService<IAddressService>();

    public ICustomerService CustomerService =>
        Ioc.Default.GetService<ICustomerService>();

    public IPushNotificationDevice PushNotificationDevice =>
        Ioc.Default.GetService<IPushNotificationDevice>();

    /// <summary>
    /// The property name matches the implementation class, DeviceNotificationsPlatform, but it is
    /// typed and resolved as the IDeviceNotifications interface.
    /// </summary>
    public IDeviceNotifications DeviceNotificationsPlatform =>
        Ioc.Default.GetService<IDeviceNotifications>();

    public ILocalize Localize =>
        Ioc.Default.GetService<ILocalize>();

    public IVersionValidationManager VersionValidationManager =>
        Ioc.Default.GetService<IVersionValidationManager>();

    public IBiometricAuthenticationService BiometricAuthenticationService => 
        Ioc.Default.GetService<IBiometricAuthenticationService>();

    public IOutagesNotificationManager OutagesNotificationManager => 
        Ioc.Default.GetService<IOutagesNotificationManager>();

    /// <summary>
    /// ContractAccountsService is registered without an interface, so it is requested by its
    /// concrete type. It is the only service (not view model) resolved here that way.
    /// </summary>
    public ContractAccountsService ContractAccountsService =>
        Ioc.Default.GetService<ContractAccountsService>();

    public LandingViewModel LandingViewModel =>
        Ioc.Default.GetService<LandingViewModel>();

    public SignInViewModel SignInViewModel =>
        Ioc.Default.GetService<SignInViewModel>();

    public FAQPageViewModel FAQPageViewModel =>
        Ioc.Default.GetService<FAQPageViewModel>();

    public FAQResultsPageViewModel FAQResultsPageViewModel =>
        Ioc.Default.GetService<FAQResultsPageViewModel>();

    public ContactUsLandingViewModel ContactUsLandingViewModel =>
        Ioc.Default.GetService<ContactUsLandingViewModel>();

    public ContactUsFormViewModel ContactUsFormViewModel =>
        Ioc.Default.GetService<ContactUsFormViewModel>();

    /// <summary>
    /// Shared by any registered class whose constructor takes ISitecoreContentService, so every
    /// consumer works against one instance.
    /// </summary>
    public ISitecoreContentService SitecoreContentService =>
        Ioc.Default.GetService<ISitecoreContentService>();

    /// <summary>
    /// The property name is shortened to GeneralInfoService, but it resolves the
    /// IGeneralInformationService registration.
    /// </summary>
    public IGeneralInformationService GeneralInfoService => 
        Ioc.Default.GetService<IGeneralInformationService>();
    /// <summary>
    /// The property is named exactly like its interface. The type argument inside GetService still
    /// refers to the IRefreshOutagesHelper type, and callers read it as
    /// locator.IRefreshOutagesHelper.
    /// </summary>
    public IRefreshOutagesHelper IRefreshOutagesHelper => 
        Ioc.Default.GetService<IRefreshOutagesHelper>();

    /// <summary>
    /// INotificationService appears twice in the registration list with the same implementation.
    /// Resolution uses the last one, so this property returns a single NotificationService
    /// instance.
    /// </summary>
    public INotificationService NotificationService =>
        Ioc.Default.GetService<INotificationService>();

    public IPaymentusHelper PaymentusHelper =>
        Ioc.Default.GetService<IPaymentusHelper>();

    public ICloseApplication CloseApplication =>
        Ioc.Default.GetService<ICloseApplication>();

    public IFileHelper FileHelper =>
        Ioc.Default.GetService<IFileHelper>();

    public IInstallationService InstallationService => 
        Ioc.Default.GetService<IInstallationService>();

    public ILeasedServiceAvailabilityValidation LeasedServiceAvailabilityValidation => 
        Ioc.Default.GetService<ILeasedServiceAvailabilityValidation>();

    public IPremiseCheck PremiseCheck=> 
        Ioc.Default.GetService<IPremiseCheck>();

    /// <summary>
    /// Resolves to the class in the Platforms namespace, as qualified in the registration, rather
    /// than any other type named DevicePlatform that may be in scope.
    /// </summary>
    public IDevicePlatform DevicePlatform =>
        Ioc.Default.GetService<IDevicePlatform>();

    public IGeoCoder GeoCoder =>
        Ioc.Default.GetService<IGeoCoder>();

    /// <summary>
    /// Returns the instance registered for ExtendedViewModelBase itself. Derived view models such
    /// as HomeViewModel are separate singletons and do not share this object.
    /// </summary>
    public ExtendedViewModelBase ExtendedViewModelBase =>
        Ioc.Default.GetService<ExtendedViewModelBase>();

    public ForgotPasswordViewModel ForgotPasswordViewModel =>
        Ioc.Default.GetService<ForgotPasswordViewModel>();

    public ForgotUsernameViewModel ForgotUsernameViewModel =>
        Ioc.Default.GetService<ForgotUsernameViewModel>();

    public ForgotPasswordSuccessPopupViewModel ForgotPasswordSuccessPopupViewModel =>
        Ioc.Default.GetService<ForgotPasswordSuccessPopupViewModel>();

    public ForgotUsernameSuccessPopupViewModel ForgotUsernameSuccessPopupViewModel=>
        Ioc.Default.GetService<ForgotUsernameSuccessPopupViewModel>();

    public ContactUsConfirmViewModel ContactUsConfirmViewModel =>
        Ioc.Default.GetService<ContactUsConfirmViewModel>();

    public MakePaymentUnauthenticatedViewModel MakePaymentUnauthenticatedViewModel =>
        Ioc.Default.GetService<MakePaymentUnauthenticatedViewModel>();

    public PaymentusRedirectWebViewModel PaymentusRedirectWebViewModel =>
        Ioc.Default.GetService<PaymentusRedirectWebViewModel>();

    public ReportOutageViewModel ReportOutageViewModel =>
        Ioc.Default.GetService<ReportOutageViewModel>();

    public ReportOutagePhoneNumberViewModel ReportOutagePhoneNumberViewModel =>
        Ioc.Default.GetService<ReportOutagePhoneNumberViewModel>();
    
    public VerifyNearByAddressPageViewModel VerifyNearByAddressPageViewModel =>
        Ioc.Default.GetService<VerifyNearByAddressPageViewModel>();

    public ConfirmationOutageViewModel ConfirmationOutageViewModel =>
        Ioc.Default.GetService<ConfirmationOutageViewModel>();

    public DetailedBillViewModel DetailedBillViewModel =>
        Ioc.Default.GetService<DetailedBillViewModel>();

    /// <summary>
    /// Returns the same HomeViewModel each time, so whatever the home page leaves in it is still
    /// there when the page is shown again.
    /// </summary>
    public HomeViewModel HomeViewModel =>
        Ioc.Default.GetService<HomeViewModel>();

    public BillingAndPaymentViewModel BillingAndPaymentViewModel =>
        Ioc.Default.GetService<BillingAndPaymentViewModel>();

    public UpdateAppViewModel UpdateAppViewModel =>
        Ioc.Default.GetService<UpdateAppViewModel>();

    public RedirectAppViewModel RedirectAppViewModel =>
        Ioc.Default.GetService<RedirectAppViewModel>();

    /// <summary>
    /// The payment-arrangement view models in this group are separate singletons. Data passed
    /// between them must go through their own members or shared services, not through the
    /// container.
    /// </summary>
    public PaymentArrangementViewModel PaymentArrangementViewModel =>
        Ioc.Default.GetService<PaymentArrangementViewModel>();

    public MakePaymentAuthenticationViewModel MakePaymentAuthenticationViewModel =>
        Ioc.Default.GetService<MakePaymentAuthenticationViewModel>();

    public CreatePaymentArrangementViewModel CreatePaymentArrangementViewModel =>
        Ioc.Default.GetService<CreatePaymentArrangementViewModel>();

    public PACancellationConfirmationViewModel PACancellationConfirmationViewModel=>
        Ioc.Default.GetService<PACancellationConfirmationViewModel>();

    public PAIneligibleViewModel PAIneligibleViewModel =>
        Ioc.Default.GetService<PAIneligibleViewModel>();

    public EmailVerificationViewModel EmailVerificationViewModel =>
        Ioc.Default.GetService<EmailVerificationViewModel>();

    public MyAccountViewModel MyAccountViewModel => 
        Ioc.Default.GetService<MyAccountViewModel>();

    public NotConnectedViewModel NotConnectedViewModel =>
        Ioc.Default.GetService<NotConnectedViewModel>();

    public AccountInformationViewModel AccountInformationViewModel => 
        Ioc.Default.GetService<AccountInformationViewModel>();

    public BillSettingsViewModel BillSettingsViewModel => 
        Ioc.Default.GetService<BillSettingsViewModel>();

    public EbillEnrollViewModel EbillEnrollViewModel => 
        Ioc.Default.GetService<EbillEnrollViewModel>();

    public EbillUnenrollViewModel EbillUnenrollViewModel => 
        Ioc.Default.GetService<EbillUnenrollViewModel>();

    public ManageApplicationInfoViewModel ManageApplicationInfoViewModel =>
        Ioc.Default.GetService<ManageApplicationInfoViewModel>();

    public ManageApplicationsViewModel ManageApplicationsViewModel =>
        Ioc.Default.GetService<ManageApplicationsViewModel>();

    public NotificationsViewModel NotificationsViewModel => 
        Ioc.Default.GetService<NotificationsViewModel>();

    public PDFViewModel PDFViewModel => 
        Ioc.Default.GetService<PDFViewModel>();

    public CreateAccountViewModel CreateAccountViewModel => 
        Ioc.Default.GetService<CreateAccountViewModel>();

    public CreateAccountCredentialsViewModel CreateAccountCredentialsViewModel => 
        Ioc.Default.GetService<CreateAccountCredentialsViewModel>();

    /// <summary>
    /// Two create-account view models use the VM suffix. The property names repeat the type names
    /// exactly, so bindings must use CreateAccountConfirmationVM and CreateAccountIdentityVM.
    /// </summary>
    public CreateAccountConfirmationVM CreateAccountConfirmationVM => 
        Ioc.Default.GetService<CreateAccountConfirmationVM>();

    public CreateAccountIdentityVM CreateAccountIdentityVM => 
        Ioc.Default.GetService<CreateAccountIdentityVM>();

    public ManageMyPremisesViewModel ManageMyPremisesViewModel => 
        Ioc.Default.GetService<ManageMyPremisesViewModel>();

    /// <summary>
    /// Resolved like the rest: a single TenantOwnerViewModel is returned for every read after the
    /// first one creates it.
    /// </summary>
    public TenantOwnerViewModel TenantOwnerViewModel => 
    Ioc.Default.GetService<TenantOwnerViewModel>();

    public StartServiceServiceAddressViewModel StartServiceServiceAddressViewModel =>
        Ioc.Default.GetService<StartServiceServiceAddressViewModel>();

    public LeasedServicesInstallationViewModel LeasedServicesInstallationViewModel =>
        Ioc.Default.GetService<LeasedServicesInstallationViewModel>();

    public StartServiceLeasedServicesCustomerInformationViewModel StartServiceLeasedServicesCustomerInformationViewModel =>
        Ioc.Default.GetService<StartServiceLeasedServicesCustomerInformationViewModel>();
    /// <summary>
    /// The StartMoveStop, StartService, StopService and MoveService landing view models are four
    /// separate singletons, so each keeps its own state.
    /// </summary>
    public StartMoveStopLandingPageViewModel StartMoveStopLandingPageViewModel=>
        Ioc.Default.GetService<StartMoveStopLandingPageViewModel>();

    public StartServiceLandingPageViewModel StartServiceLandingPageViewModel =>
        Ioc.Default.GetService<StartServiceLandingPageViewModel>();

    public StopServiceLandingViewModel StopServiceLandingViewModel =>
        Ioc.Default.GetService<StopServiceLandingViewModel>();
    public MoveServiceLandingViewModel MoveServiceLandingViewModel =>
        Ioc.Default.GetService<MoveServiceLandingViewModel>();

    public StartServiceCreatePersonalIdentifierViewModel StartServiceCreatePersonalIdentifierViewModel =>
        Ioc.Default.GetService<StartServiceCreatePersonalIdentifierViewModel>();

    public StartServiceStartDateRenewableViewModel StartServiceStartDateRenewableViewModel =>
        Ioc.Default.GetService<StartServiceStartDateRenewableViewModel>();

    /// <summary>
    /// Named with the VM suffix like its type, which differs from the ViewModel suffix on the
    /// surrounding start-service properties.
    /// </summary>
    public StartServiceMailingServiceNavigationPageVM StartServiceMailingServiceNavigationPageVM => 
        Ioc.Default.GetService<StartServiceMailingServiceNavigationPageVM>();

    public StartServiceMailingAddressViewModel StartServiceMailingAddressViewModel =>
        Ioc.Default.GetService<StartServiceMailingAddressViewModel>();

    public StartServiceAccountAdditionsViewModel StartServiceAccountAdditionsViewModel =>
        Ioc.Default.GetService<StartServiceAccountAdditionsViewModel>();

    public EmailVerificationGreetingViewModel EmailVerificationGreetingViewModel => 
        Ioc.Default.GetService<EmailVerificationGreetingViewModel>();


    /// <summary>
    /// The start-service summary singleton. Each start-service step view model is its own
    /// singleton, and data shown here must reach it through members or shared services.
    /// </summary>
    public StartServiceSummaryViewModel StartServiceSummaryViewModel =>
        Ioc.Default.GetService<StartServiceSummaryViewModel>();
    #region Start Service And Stop Service Page classes

    public StopServiceLeasedServiceInstallationViewModel StopServiceLeasedServiceInstallationViewModel =>
        Ioc.Default.GetService<StopServiceLeasedServiceInstallationViewModel>();

    public StopServiceIntolightViewModel StopServiceIntolightViewModel =>
        Ioc.Default.GetService<StopServiceIntolightViewModel>();

    /// <summary>
    /// The property name starts with a lowercase letter, unlike its neighbours. Any binding path
    /// must use stopServiceLeasedEquipmentViewModel exactly, since binding names are
    /// case-sensitive.
    /// </summary>
    public StopServiceLeasedEquipmentViewModel stopServiceLeasedEquipmentViewModel =>
        Ioc.Default.GetService<StopServiceLeasedEquipmentViewModel>();

    public StopServiceDateSelectionViewModel StopServiceDateSelectionViewModel =>
        Ioc.Default.GetService<StopServiceDateSelectionViewModel>();

    public StopServiceConfirmSummaryViewModel StopServiceConfirmSummaryViewModel =>
        Ioc.Default.GetService<StopServiceConfirmSummaryViewModel>();

    public StopServiceSummaryViewModel StopServiceSummaryViewModel =>
        Ioc.Default.GetService<StopServiceSummaryViewModel>();

    /// <summary>
    /// Although grouped with the stop-service view models, this resolves the start-service
    /// confirmation view model registered above.
    /// </summary>
    public StartServiceConfirmationPageViewModel StartServiceConfirmationPageViewModel => 
        Ioc.Default.GetService<StartServiceConfirmationPageViewModel>();

    #endregion

    /// <summary>
    /// Registered as a concrete singleton like the other confirmation view models, so it is
    /// requested by its class type.
    /// </summary>
    public TransferServiceConfirmationViewModel TransferServiceConfirmationViewModel => 
        Ioc.Default.GetService<TransferServiceConfirmationViewModel>();


    #region Popup Related Classes

    /// <summary>
    /// The type name ends in ViewModal, and the property repeats it exactly. The next property
    /// keeps the Canel spelling of its type, so lookups must match those names as written.
    /// </summary>
    public CancelStartServiceViewModal CancelStartServiceViewModal => 
        Ioc.Default.GetService<CancelStartServiceViewModal>();

    public CanelStartServiceConfirmationViewModel CanelStartServiceConfirmationViewModel => 
        Ioc.Default.GetService<CanelStartServiceConfirmationViewModel>();

    /// <summary>
    /// ChangeStartDateConfirmationViewModel is reached through this property, while the matching
    /// page key constant is named ChangeStartServiceDateConfirmationPageKey.
    /// </summary>
    public ChangeStartDateConfirmationViewModel ChangeStartDateConfirmationViewModel => 
        Ioc.Default.GetService<ChangeStartDateConfirmationViewModel>();

    public StartDateChangeViewModel StartDateChangeViewModel => 
        Ioc.Default.GetService<StartDateChangeViewModel>();

    #endregion


    /// <summary>
    /// OutagesViewModel and OmsOutageViewModel are distinct singletons. Neither shares state with
    /// the other through the container.
    /// </summary>
    public OutagesViewModel OutagesViewModel =>
        Ioc.Default.GetService<OutagesViewModel>();

    public OmsOutageViewModel OmsOutageViewModel =>
        Ioc.Default.GetService<OmsOutageViewModel>();

    /// <summary>
    /// The last property in the class. Like every property above it, it throws if read before the
    /// constructor has installed the provider.
    /// </summary>
    public LeasedServiceTermsAndConditionViewModel LeasedServiceTermsAndConditionViewModel =>
        Ioc.Default.GetService<LeasedServiceTermsAndConditionViewModel>();

    #endregion
}
