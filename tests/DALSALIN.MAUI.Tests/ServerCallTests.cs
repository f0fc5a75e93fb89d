/*
 * Runs the app's services, resolved through App.Locator and Ioc.Default, against a stub Backend
 * that ServerFixture starts once per test class. Each test's constructor repoints the shared
 * GlobalSetting singleton at that backend. The collection attribute stops classes that touch
 * GlobalSetting from running in parallel. Most tests sign in first through SignInAsync, then call
 * a service and compare the app's model types with the backend's seeded data.
 */
using CommunityToolkit.Mvvm.DependencyInjection;
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Exceptions;
using DALSALIN.MAUI.Interfaces.Services;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Utilities;

namespace DALSALIN.MAUI.Tests;

/// <summary>
/// Starts the Backend once for the class and creates the Phone services before any test runs; xUnit
/// calls DisposeAsync after the class's last test.
/// </summary>
public sealed class ServerFixture : IAsyncLifetime
{
    public Backend.Backend Server { get; private set; }

    public async Task InitializeAsync()
    {
        Server = await Backend.Backend.StartAsync();
        // The phone's device services (preferences, secure storage, app info) for the app's services.
        _ = new Phone(TextWriter.Null);
    }

    public async Task DisposeAsync() => await Server.DisposeAsync();
}

/// <summary>
/// The app's services, as ViewModelLocator joins them, calling stubs/Backend at the addresses
/// GlobalSetting composes, and reading its answers into the app's own types.
/// </summary>
[Collection("GlobalSetting")]
public class ServerCallTests : IClassFixture<ServerFixture>
{
    private readonly ServerFixture fixture;

    public ServerCallTests(ServerFixture fixture)
    {
        this.fixture = fixture;
        // GlobalSetting is process-wide, so each test repoints it at this fixture's backend before
        // any service is called.
        GlobalSetting.Instance.ChangeTo(new LocalEnvironmentSettings(fixture.Server.BaseAddress, fixture.Server.ApiKey));
    }

    /// <summary>
    /// Asserts that the sign-in succeeded, so a failed login fails the test here rather than at a
    /// later call.
    /// </summary>
    private static async Task SignInAsync(string userName, string password)
    {
        Assert.True(await App.Locator.AuthenticationService.MainSignIn(userName, password));
    }

    [Fact]
    public async Task SignInKeepsTheTokensBusinessPartnerAndRefreshRenewsTheToken()
    {
        await SignInAsync("janedoe", "Summer2024!");

        Assert.Equal("1000001", App.Locator.CredentialsService.BPID);
        App.Locator.Settings.IsOptedForRememberMe = true;
        Assert.True(await App.Locator.AuthenticationService.RefreshAuthToken("janedoe", App.Locator.CredentialsService.RefreshToken));
        // The business partner read from the refreshed token must match the one stored at sign-in.
        Assert.Equal("1000001", App.Locator.Helper.GetBPId(App.Locator.CredentialsService.AuthToken));
        // A wrong password comes back as an exception rather than a false result.
        await Assert.ThrowsAsync<ServiceAuthenticationException>(() => App.Locator.AuthenticationService.MainSignIn("janedoe", "wrong"));
    }

    [Fact]
    public async Task AccountsBillsAndPaymentsAreReadIntoTheAppsTypes()
    {
        await SignInAsync("janedoe", "Summer2024!");
        var accounts = App.Locator.AccountService;

        var list = (await accounts.GetAcountsAsync(null, false)).Accounts;
        var details = await accounts.GetAccountDetailsAsync("200000000011", null, false);
        var bills = await accounts.GetBillingHistoryAsync("200000000011", 24, null, false);
        var payments = await accounts.GetPaymentHistoryAsync("200000000011", 24, null, false);

        Assert.Equal(["200000000011", "200000000012"], list.Select(a => a.AccountNumber));
        Assert.All(list, a => Assert.True(a.IsAccountActive));
        Assert.Equal("PO Box 4410", list[1].MailingAddress.line_1);
        // 142.37 is the balance that the installment test splits; the last due date must equal the
        // first bill's DueDate string, parsed.
        Assert.Equal(142.37, details.PayAmount);
        Assert.Equal(DateTime.Parse(bills[0].DueDate), details.LastStatementDueDate);
        Assert.Equal(3, bills.Count);
        Assert.Equal(128.9, payments[0].Amount);
    }

    [Fact]
    public async Task AReportedOutageShowsInTheAddressStatusAndTheMapEvents()
    {
        await SignInAsync("janedoe", "Summer2024!");
        var outages = Ioc.Default.GetRequiredService<IOutageService>();
        // Before any report the usage point has no status, so the call returns null.
        Assert.Null(await outages.GetOutageStatusForUsagePointAsync("200000000011", "4000001"));

        Assert.True(await outages.ReportAuthenticatedOutageAsync("200000000011", new LegacyUsagePoint { Id = "4000001" }, "2065550101"));

        var status = (await outages.GetOutageStatusForUsagePointAsync("200000000011", "4000001")).status;
        Assert.Equal("Reported", status.status);
        // The status's outage event id must appear among the map events, which links the two
        // endpoints.
        Assert.Contains((await outages.GetOutageEventsAsync()).OutageMapEvents, e => e.OutageEventId == status.outageEventId);
    }

    [Fact]
    public async Task AnArrangementIsOfferedMadeAndCancelledByTheBalanceRules()
    {
        await SignInAsync("janedoe", "Summer2024!");
        var installments = App.Locator.InstallmentService;

        // Three monthly installments; their sum is rounded to cents, since adding doubles can
        // leave a tiny remainder, and must equal 142.37.
        var offer = await installments.GetEligibility("200000000011", InstallmentPlanType.EnergyStandard_PA1, "M", 3, false);
        Assert.Equal("Y", offer.Eligibility);
        Assert.Equal(142.37, Math.Round(offer.Installments.Sum(i => i.AmountDue), 2));
        // The second account is refused with reason code "116", while the first is offered a plan.
        Assert.Equal("116", (await installments.GetEligibility("200000000012", InstallmentPlanType.EnergyStandard_PA1, "M", 3, false)).ReasonCode);

        var made = await installments.CreatePaymentArrangement("200000000011", new PaymentArrangement { ArrangementDetails = new ArrangementDetails { Installments = offer.Installments } }, "M", 3, false);
        Assert.Equal(made.PaymentArrangementId, Assert.Single(await installments.GetPaymentArrangement("200000000011", false)).PaymentArrangementId);
        // Once an arrangement exists, the same request is refused with "108"; cancelling it below
        // leaves none.
        Assert.Equal("108", (await installments.GetEligibility("200000000011", InstallmentPlanType.EnergyStandard_PA1, "M", 3, false)).ReasonCode);

        await installments.CancelPaymentArrangement("200000000011", made.PaymentArrangementId);
        Assert.Empty(await installments.GetPaymentArrangement("200000000011", false));
    }

    [Fact]
    public async Task AStartServiceDraftIsSavedListedResumedAndDeleted()
    {
        await SignInAsync("samlee", "Winter2024!");
        var customers = App.Locator.CustomerService;
        // StartServiceManager.Instance is shared state, so it is cleared before the draft's
        // premise and screen are set.
        StartServiceManager.Clear();
        StartServiceManager.Instance.ServiceAddress.PremiseId = "3000005";
        StartServiceManager.Instance.CurrentScreen = 4;

        Assert.True((await customers.SaveStartServiceApplicationDraftAsync(StartServiceManager.Instance)).IsSaveSuccessful);
        var draft = Assert.Single((await customers.GetStartServiceApplicationDraftsAsync(null)).SavedApplications);
        Assert.Equal("1500 Maple Ave, Seattle, 98101", draft.AddressString);
        // The saved screen number, 4, comes back in the draft details.
        Assert.Equal(4, (await customers.GetStartServiceApplicationDraftDetails(null, draft.PremiseId)).CurrentScreen);
        Assert.True((await customers.DeleteStartServiceApplicationDraftAsync(null, "3000005")).IsDeleted);
        Assert.Empty((await customers.GetStartServiceApplicationDraftsAsync(null)).SavedApplications);
    }

    [Fact]
    public async Task ServiceAddressesAreFoundBySearchAndValidation()
    {
        // No sign-in: address validation and suggestions run here without a user token.
        var addresses = App.Locator.AddressService;

        // The street has a double space and still resolves to premise 3000005; an unknown street
        // yields an empty list.
        var found = (await addresses.ValidateAddress("1500  Maple", "", "Seattle", "")).ServiceAddresses;
        // GetCloudSearchQuery is called through the concrete AddressService; its query for a
        // partial street returns one suggestion.
        var suggestions = await addresses.GetAddressSuggestionList(((Services.AddressService)addresses).GetCloudSearchQuery("1500 map"));

        Assert.Equal("3000005", Assert.Single(found).premiseId);
        Assert.Empty((await addresses.ValidateAddress("999 Nowhere Rd", "", "", "")).ServiceAddresses);
        Assert.Equal("1500 Maple Ave, Seattle, 98101", Assert.Single(suggestions).full_address);
    }

    [Fact]
    public async Task TheContentServiceFillsTheContentModel()
    {
        var content = App.Locator.SitecoreContentService;

        // Loads and stores the server content first; GetContentAsync then reads the filled model.
        Assert.True(await content.LoadAndStoreServerBasedContentAsync());

        var model = await content.GetContentAsync();
        Assert.Equal("Reported", model.OutageMapItem.OutageTrackerStatus1Text);
        Assert.Equal(["Weekly", "Bi-Weekly", "Monthly"], model.PaymentArrangementItem.PaymentArrangementSelections.Select(s => s.ItemName));
        Assert.Contains(model.FAQPageItem.MobHelpCenterCategory, c => c.MobFAQTopicCategory.Any(t => t.MobFAQuestion.Count > 0));
    }

    [Fact]
    public async Task AStatementDownloadsAsAPdf()
    {
        await SignInAsync("janedoe", "Summer2024!");
        // The first bill's statement token and date identify the PDF to download.
        var statement = (await App.Locator.AccountService.GetBillingHistoryAsync("200000000011", 24, null, false))[0];
        var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "bill.pdf");

        Assert.True(await App.Locator.AccountService.DownloadViewBillPDF(file, "200000000011", statement.StatementToken, DateTime.Parse(statement.StatementDate), DocumentType.AccountStatement));

        // Only the %PDF header is checked, not the rest of the file.
        Assert.StartsWith("%PDF", File.ReadAllText(file));
    }
}
