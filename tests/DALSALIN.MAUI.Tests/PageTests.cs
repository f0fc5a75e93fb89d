/*
 * The fact reloads this test assembly in a NewProcess and calls OpenEveryPage there, so the app
 * starts with fresh statics. OpenEveryPage points GlobalSetting at the backend, routes Trace into
 * a log, signs in on a Phone and switches to the dark theme, then opens each entry of Navigations
 * and checks the page type, its binding context, its DynamicResource keys and any logged problem.
 * It then builds the XAML types not yet reached and returns all failures as lines, empty when
 * everything passed.
 */
using System.Diagnostics;
using System.Reflection;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Services.DTO.Response;
using DALSALIN.MAUI.Utilities;
using PaymentusWebViewRequest = DALSALIN.MAUI.Services.DTO.Request.PaymentusWebViewRequest;
using WebViewAuthRequest = DALSALIN.MAUI.Services.DTO.Request.WebViewAuthRequest;

namespace DALSALIN.MAUI.Tests;

/// <summary>
/// Every page the app registers, opened through the navigation service as its callers open it in a
/// signed-in session, and every other XAML class: each loads and finds the resources it reads.
/// </summary>
// Alone: the app's log (Trace) is the process's, which other tests' apps would write to.
[CollectionDefinition(nameof(PageTests), DisableParallelization = true)]
[Collection(nameof(PageTests))]
public class PageTests : IAsyncLifetime
{
    private Backend.Backend backend;

    public async Task InitializeAsync() => backend = await Backend.Backend.StartAsync();

    public async Task DisposeAsync() => await backend.DisposeAsync();

    /// <summary>
    /// Shared by four navigations; its nested parts are empty instances rather than null.
    /// </summary>
    private static readonly ArrangementModel Arrangement = new()
    {
        AccountNumber = "200000000011", PaymentArrangement = new PaymentArrangement(), StatementDetails = new StatementDetail(),
        InstallmentEligibility = new InstallmentEligibility(), BalanceDue = new BalanceDueResponse(),
    };

    private static readonly LegacyVerifyAddressInfo Address = new() { Address = new LegacyAddressInfo { Line1 = "1200 Maple Ave", City = "Seattle", ZipOrPostalCode = "98101" } };

    // Each page key with each parameter type its callers pass (null: navigated without one).
    private static readonly (string Key, object Parameter)[] Navigations =
    {
        ("EmailVerification", null), ("EmailVerificationGreeting", null),
        ("LandingPage", null), ("LandingPage", new NavigationInfo()), ("LandingPage", "ManageMyPremisesPage"),
        ("SignInPage", null), ("SignInPage", new NavigationInfo()),
        ("ForgotUsernamePage", null), ("ForgotUsernameSuccessPopup", null), ("ForgotPasswordPage", null), ("ForgotPasswordSuccessPopup", null),
        ("CreateAccountPage", null), ("CreateAccountPage", "ManageMyPremisesPage"), ("CreateAccountIdentityPage", null),
        ("CreateAccountCredentialsPage", new CreateAccountInfo { AccountNumber = "200000000031", NameAsPerBill = "PAT KIM" }),
        ("CreateAccountConfirmationPage", new CreateAccountInfo { AccountNumber = "200000000031", NameAsPerBill = "PAT KIM" }), ("CreateAccountConfirmationPage", "PAT KIM"),
        ("FAQPage", true), ("FAQResultsPage", "Billing"), ("FAQWebViewPage", "http://127.0.0.1/faq"),
        ("WebviewWithUrlPageKey", ("http://127.0.0.1/privacy", "Privacy Policy")),
        ("ContactUsLandingPage", null), ("ContactUsFormPage", null), ("ContactUsConfirmPage", "Hello"),
        ("NotConnectedPage", null), ("RedirectPage", null), ("UpdatePage", null),
        ("HomePage", null), ("MyAccountPage", null), ("AccountInformationPage", null), ("AccountInformationPage", new ManagePremises()),
        ("PowerUsagePage", new WebViewAuthRequest()), ("NotificationsPage", null),
        ("BillingAndPaymentPage", null), ("DetailedBillPage", null), ("PDFView", new BillInfoMapper { AccountNumber = "200000000011" }),
        ("BillSettingsPage", null), ("EbillEnrollPage", null), ("EbillUnenrollPage", null),
        ("MakePaymentUnauthenticatedPage", null), ("PaymentusRedirectWebPage", new PaymentusWebViewRequest()),
        ("PaymentArrangementPage", Arrangement), ("CreatePaymentArrangementPage", Arrangement),
        ("PACancellationConfirmationPage", Arrangement), ("PaymentArrangementIneligiblePage", "Past due"),
        ("OutagesPage", null), ("OmsOutage", null), ("ReportOutagePage", null),
        ("VerifyNearByAddressPage", new List<LegacyVerifyAddressInfo> { Address }),
        ("ReportPhoneNumberOutagePage", Address), ("ReportPhoneNumberOutagePage", new AccountNumberUsagePointMapper { AccountNumber = "200000000011", UsagePointValue = new LegacyUsagePoint { CompleteAddress = "1200 Maple Ave, Seattle, WA 98101" } }),
        ("ConfirmationOutagePage", null), ("ConfirmationOutagePage", "1200 Maple Ave"),
        ("ManageMyPremisesPage", null), ("ManageApplicationsPage", true), ("ManageApplicationInfoPage", new ApplicationDraft()),
        ("OpenSavedApplicationWebPage", new WebViewAuthRequest()),
        ("StartMoveStopLandingPage", null), ("StartServiceLandingPage", null), ("StopServiceLandingPage", null), ("MoveServiceLanding", null),
        ("TenantOwnerPage", null), ("StartServiceServiceAddressPage", null), ("StartServiceCreatePersonalIdentifierPage", null),
        ("LeasedServicesInstallationPage", null), ("LeasedServiceTermsAndConditionPage", null),
        ("StartServiceLeasedServicesCustomerInformationPage", true), ("StartServiceStartDateRenewablePage", null),
        ("StartServiceMailingServiceNavigationPage", true), ("StartServiceMailingAddressPage", true),
        ("StartServiceAccountAdditionsPage", null), ("StartServiceSummaryPage", null),
        ("StartServiceConfirmationPage", new CleanMoveInResponse()), ("TransferServiceConfirmationPage", new CleanMoveInResponse()),
        ("StopServiceLeasedServiceInstallationPage", null), ("StopServiceIntolightPage", null), ("StopServiceLeasedEquipmentPage", null),
        ("StopServiceDateSelectionPage", null), ("StopServiceSummaryPage", null), ("StopServiceConfirmSummaryPage", "1200 Maple Ave"),
        ("CancelStartServicePage", new ManagePremises()), ("CanelStartServiceConfirmationPage", null),
        ("StartDateChangePage", new ManagePremises()), ("ChangeStartServiceDateConfirmationPage", "01/15/2027"),
    };

    // The state that the pages' callers leave in the service flows before they navigate.
    private static readonly Dictionary<string, Action> Arrange = new()
    {
        ["LeasedServiceTermsAndConditionPage"] = () => StartServiceManager.Instance.LeasedServicesScreenData = new TypeOfLeaseAndCharge("Security light, ", "$5.00, ", false),
        ["StopServiceLeasedServiceInstallationPage"] = () => StopServiceManager.StopServiceManagerInstance.PremiseDetails.ServiceAddress = new AddressInfo { line_1 = "1200 Maple Ave", city = "Seattle" },
    };

    [Fact]
    public void EveryPageOpensAsItsCallersOpenItBoundToItsViewModelAndEveryXamlFindsItsResources()
    {
        // on a phone of its own, in a process of its own, as the app keeps its services in statics
        var tests = new NewProcess().LoadFromAssemblyPath(typeof(PageTests).Assembly.Location);
        // The type is looked up by name in the reloaded assembly, and only strings cross over:
        // this context's types would be different types to the loaded copy.
        var failures = (string)tests.GetType(typeof(PageTests).FullName).GetMethod(nameof(OpenEveryPage), BindingFlags.NonPublic | BindingFlags.Static)
            .Invoke(null, [backend.BaseAddress.ToString(), backend.ApiKey]);
        // The joined failures become the assertion message, one line per failing page or type.
        Assert.True(failures.Length == 0, failures);
    }

    private static string OpenEveryPage(string address, string apiKey)
    {
        // This sets the reloaded copy's GlobalSetting, not the one this context sees.
        GlobalSetting.Instance.ChangeTo(new LocalEnvironmentSettings(new Uri(address), apiKey));
        var log = new StringWriter();
        var listener = new TextWriterTraceListener(log);
        // Trace's listeners are shared by the whole process; the finally below removes this one so
        // it gathers no later output.
        Trace.Listeners.Add(listener);
        try
        {
            var phone = new Phone(log);
            phone.Open(MauiProgram.CreateMauiApp);
            phone.Run(new StringReader("SignInCommand\nUserName.Value = janedoe\nPassword.Value = Summer2024!\nSignIn"), false);
            // The dark theme: App reads its bar colour from the theme in C#, and pages tint their icons.
            phone.Device.RequestedTheme = AppTheme.Dark;
            phone.Run(() => ((IApplication)Application.Current).ThemeChanged());
            // Problems reads and then clears the log, so dark-theme errors are labelled apart and
            // each later check sees only its own.
            var failures = Problems(log).Select(p => "dark theme: " + p).ToList();
            var navigation = (NavigationService)App.Locator.NavigationService;
            // Reads NavigationService's private key registry; any key registered there without an
            // entry in Navigations is reported, so a newly registered page needs a navigation
            // here.
            var keys = ((Dictionary<string, Type>)typeof(NavigationService).GetField("_pagesByKey", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Keys;
            failures.AddRange(keys.Except(Navigations.Select(n => n.Key)).Select(key => key + ": not opened here"));

            // Types reached by MissingKeys, so the XAML pass below skips them.
            var loaded = new HashSet<Type>();
            foreach (var (key, parameter) in Navigations)
            {
                // Only keys with an Arrange entry get state set before navigating.
                Arrange.GetValueOrDefault(key)?.Invoke();
                phone.Run(() => navigation.NavigateToAsync(key, parameter));
                var page = phone.CurrentPage;
                // ToList runs the lazy walk now, while the page is still shown, before the pop
                // below.
                var problems = MissingKeys(page, loaded).ToList();
                phone.Run(() => navigation.NavigationPage.PopToRootAsync());
                // Read after the pop, so errors from leaving the page are charged to this key too.
                problems.AddRange(Problems(log));
                // A null page is reported here as "shows " with no name whenever the key maps to a
                // type.
                if (page?.GetType() != navigation.GetTypeFromKey(key))
                {
                    problems.Add("shows " + page?.GetType().Name);
                }
                else if (page.BindingContext?.GetType().Namespace?.StartsWith("DALSALIN.MAUI.ViewModels") != true)
                {
                    // Reached only when the type is right; a null BindingContext or one outside
                    // the view-model namespace is reported.
                    problems.Add("bound to " + page.BindingContext?.GetType().Name);
                }
                if (problems.Count > 0)
                {
                    // For example, ("FAQPage", true) fails as "FAQPage(Boolean): ..." and a
                    // navigation with a null parameter as "FAQPage(): ...".
                    failures.Add($"{key}({parameter?.GetType().Name}): {string.Join(" | ", problems)}");
                }
            }

            // The XAML that no page opened above holds: the start page, controls, templates, themes.
            foreach (var type in typeof(App).Assembly.GetCustomAttributes<XamlResourceIdAttribute>().Select(x => x.Type).Except(loaded))
            {
                // GetConstructors gives only public instance constructors; the one with the fewest
                // parameters is used, and a type with none is skipped.
                var constructor = type.GetConstructors().OrderBy(c => c.GetParameters().Length).FirstOrDefault();
                if (type == typeof(App) || type.IsAbstract || constructor == null)
                {
                    continue;
                }
                try
                {
                    // Each parameter gets the first App.Locator property of exactly its type, or
                    // null when none matches.
                    var created = constructor.Invoke(constructor.GetParameters().Select(p => App.Locator.GetType().GetProperties().FirstOrDefault(l => l.PropertyType == p.ParameterType)?.GetValue(App.Locator)).ToArray());
                    // Objects that are not Elements add only the logged problems.
                    var problems = (created is Element element ? MissingKeys(element, loaded) : []).Concat(Problems(log)).ToList();
                    if (problems.Count > 0)
                    {
                        failures.Add($"{type.Name}: {string.Join(" | ", problems)}");
                    }
                }
                catch (TargetInvocationException ex)
                {
                    // Invoke wraps the constructor's exception, so the inner one holds the
                    // message.
                    failures.Add($"{type.Name}: {ex.InnerException.Message}");
                }
            }
            return string.Join("\n", failures);
        }
        finally
        {
            Trace.Listeners.Remove(listener);
        }
    }

    // What went wrong since the last call: an exception the app left unhandled, a page the navigation couldn't build.
    private static IEnumerable<string> Problems(StringWriter log)
    {
        // Takes the whole log since the last call, then clears it.
        var lines = log.ToString().Split('\n');
        log.GetStringBuilder().Clear();
        // Keeps lines starting "crash:", navigation service errors and inner-exception lines "
        // ---> ", cutting off the text before " Error "; where it is absent IndexOf gives -1, so
        // the whole line is kept, as with "crash: ...".
        return lines.Where(l => l.StartsWith("crash:") || l.Contains(" Error DALSALIN.MAUI.Services.NavigationService") || l.StartsWith(" ---> "))
            .Select(l => l[(l.IndexOf(" Error ") + 1)..].Trim());
    }

    /// <summary>
    /// A non-public MAUI property read by reflection; each of its values is read as a tuple whose
    /// first item is the key.
    /// </summary>
    private static readonly PropertyInfo DynamicResources = typeof(Element).GetProperty("DynamicResources", BindingFlags.NonPublic | BindingFlags.Instance);

    // The keys that an element and the elements in it read through DynamicResource and that no resources in reach define.
    private static IEnumerable<string> MissingKeys(Element element, HashSet<Type> loaded)
    {
        // A page that failed to show arrives as null and yields nothing.
        if (element == null)
        {
            yield break;
        }
        // As an iterator, this runs only once the sequence is enumerated, so loaded fills only
        // when callers force it.
        loaded.Add(element.GetType());
        // An element with no dynamic resources gives null, read as empty.
        foreach (var reference in ((System.Collections.IDictionary)DynamicResources.GetValue(element))?.Values ?? Array.Empty<object>())
        {
            var key = (string)((System.Runtime.CompilerServices.ITuple)reference)[0];
            if (!Resolves(element, key))
            {
                yield return $"{element.GetType().Name} reads missing {key}";
            }
        }
        // Recurses depth first, so an element's own missing keys come before its children's.
        foreach (var child in ((IVisualTreeElement)element).GetVisualChildren().OfType<Element>().SelectMany(c => MissingKeys(c, loaded)))
        {
            yield return child;
        }
    }

    /// <summary>
    /// Checks in order an implicit style key, the Resources of the element and each ancestor, then
    /// the application's resources; the first hit wins.
    /// </summary>
    private static bool Resolves(Element element, string key)
    {
        // a key named after the element's type is the implicit style it looks up for itself
        for (var type = element.GetType(); type != null; type = type.BaseType)
        {
            // Base types count too, so a subclass of Label resolves
            // "Microsoft.Maui.Controls.Label".
            if (type.FullName == key)
            {
                return true;
            }
        }
        for (var e = element; e != null; e = e.Parent)
        {
            // Only VisualElement ancestors are searched for Resources; other parents are passed
            // over while the walk goes on.
            if ((e as VisualElement)?.Resources.TryGetValue(key, out _) == true)
            {
                return true;
            }
        }
        return Application.Current.Resources.TryGetValue(key, out _);
    }
}
