using System.Text.Json.Nodes;
using DALSALIN.Backend;
using DALSALIN.MAUI.Resx;
using DALSALIN.MAUI.Views;
using DALSALIN.MAUI.Views.StopService;

namespace DALSALIN.MAUI.Tests;

/// <summary>
/// Start, stop and move service as a customer does them: from the guest landing, signed in as janedoe,
/// through Manage My Premises and each flow's pages to its confirmation and the server's record.
/// </summary>
public class ServiceJobTests : IAsyncLifetime
{
    static readonly string[] ManagePremises =
    [
        "tap LandingStartMoveStopButton_AutoId", "tap StartServiceButtonAutoId", "tap StartServiceGridSignInAutoId", "tap StartServiceNextButtonAutoId",
        "type Username = janedoe", "type Password = Summer2024!", "tap Sign In"
    ];

    /// <summary>From the tenant or owner question to the chosen address on Maple Ave, Seattle, as a tenant.</summary>
    static string[] ServiceAddress(string street = "1502 Maple") =>
    [
        "tap grdTenant_AutoId", "tap Next",
        $"type Street Address = {street}", "type City = Seattle", "type ZIP Code = 98101", "tap Verify Address", "tap ServiceAddressListAID 0"
    ];

    /// <summary>From the address chosen, a start as a tenant with no leased services, up to its summary.</summary>
    static readonly string[] ToSummary =
    [
        "tap Next", "tap Next", "tap Next", "type entPersonalIdentifier_AutodId = 04/12/1985", "tap Next",
        "tap Next", "tap keepAccount", "tap Next", "tap Next"
    ];

    /// <summary>From Manage My Premises, a stop or move out of 1200 Maple Ave a week from now, up to its submit.</summary>
    static string[] Stop(string action) =>
    [
        $"pick {action}", "tap GO_AutoId", "tap Next", $"type StopDatePickerAID = {J.Day(DateTime.Today.AddDays(7))}", "tap Next",
        "tap Next", "tap keepAccount", "tap Next", "tap StopServiceSubmitAID"
    ];

    private Backend.Backend backend;

    public async Task InitializeAsync() => backend = await Backend.Backend.StartAsync();

    public async Task DisposeAsync() => await backend.DisposeAsync();

    static string[] Lines(params IEnumerable<string>[] parts) => [.. ManagePremises, .. parts.SelectMany(p => p)];

    JsonArray Drafts => backend.Store.Customer("1000001")["drafts"]?.AsArray() ?? [];

    /// <summary>Gives janedoe a start of service at 1502 Maple Ave ten days from now: the third premise row.</summary>
    JsonObject PendingStart()
    {
        var pending = backend.Store.Account("200000000012").DeepClone().AsObject();
        pending["ContractAccountId"] = 200000000099;
        pending["premiseId"] = 3000006;
        pending["StartDate"] = J.Day(DateTime.Today.AddDays(10));
        backend.Store.List("accounts").Add(pending);
        return pending;
    }

    [Fact]
    public void AGuestWithAnOnlineAccountSignsInToManageMyPremisesWhereGoWaitsForAnAction()
    {
        backend.Store.Customer("1000001")["drafts"] = new JsonArray(new JsonObject
        {
            ["PremiseId"] = 3000006, ["LastUpdated"] = J.Time(DateTime.Now), ["AddressString"] = "1502 Maple Ave, Seattle, 98101"
        });

        var transcript = NewProcess.Transcript(backend, [.. ManagePremises, "tap GO_AutoId", "back"]);

        Assert.Contains("page: ManageMyPremisesPage", transcript);
        // the start landing's links: Create Account, and the web site on the server
        Assert.Contains("SitecoreContent.CTA1Title = \"Create an online account\"", transcript);
        Assert.Contains($"SitecoreContent.GoToWebUrl = \"{backend.BaseAddress.Authority}/start-service\"", transcript);
        // The saved application's banner, with its title and text.
        Assert.Contains("IsManageApplicationMessageVisible = True", transcript);
        Assert.Contains("SitecoreContent.AppInProgressTitle = \"Application in progress\"", transcript);
        Assert.Contains("(GO_AutoId can't be tapped now)", transcript);
        // back leaves the page the sign-in was made for without showing Sign In again
        var left = transcript[transcript.IndexOf("page: ManageMyPremisesPage")..];
        Assert.DoesNotContain("page: SignInPage", left);
        Assert.Contains("page: StartServiceLandingPage", left);
    }

    [Fact]
    public void StartingServiceOpensAnAccountAtTheNewAddress()
    {
        // After the start, the new account (the third) is picked on Customer Information and Home shows it.
        var transcript = NewProcess.Transcript(backend, Lines(["tap Start service at a new location"], ServiceAddress(), ToSummary,
            ["tap Submit", "tap Return to Home", "tap MyAccount_AutoId", "tap Customer Information", "SelectedAccount = Accounts[2]", "back", "back"]));

        var account = backend.Store.All("accounts").Single(a => J.D(a["premiseId"]) == 3000006);
        Assert.Equal("1000001", J.S(account["bpId"]));
        Assert.InRange(J.T(account["StartDate"]).Value, DateTime.Today, DateTime.Today.AddDays(3));
        var confirmation = transcript[transcript.IndexOf("page: StartServiceConfirmationPage")..transcript.IndexOf("page: HomePage")];
        Assert.Contains($"ContractAccountNumber = \"Your account number is: {account["ContractAccountId"]}\"", confirmation);
        Assert.Contains("IsStartServiceConfirmationDescpVisible = True", confirmation);
        var home = transcript[transcript.LastIndexOf("page: ")..];
        Assert.StartsWith("page: HomePage", home);
        Assert.Contains($"AccountNumber = \"{account["ContractAccountId"]}\"", home);
    }

    [Theory]
    [InlineData("tap ResumeApplication_AutoId", "", nameof(StartServiceSummaryPage), 1, "ContactInformation = \"Jane Doe")]
    [InlineData("tap DeleteApplication_AutoId", "answer Delete", nameof(ManageApplicationsPage), 0, "alert: Saved applications / Your application was deleted.")]
    public void AnApplicationSavedForLaterIsResumedOrDeleted(string tap, string answer, string page, int drafts, string shown)
    {
        var transcript = NewProcess.Transcript(backend, Lines(["tap Start service at a new location"], ServiceAddress(), ToSummary, ["tap SaveForLaterAID", "answer Close", tap, answer]));

        var last = transcript[transcript.LastIndexOf("page: ")..];
        Assert.StartsWith("page: " + page, last);
        Assert.Contains(shown, last);
        Assert.Equal(drafts, Drafts.Count);
    }

    [Fact]
    public void StoppingServiceSchedulesTheStop()
    {
        Assert.Equal(nameof(StopServiceConfirmSummaryPage), NewProcess.Session(backend, true, Lines(Stop("Stop Service"))));
        Assert.Equal(J.Day(DateTime.Today.AddDays(7)), J.S(backend.Store.Account("200000000011")["StopDate"]));
    }

    [Theory]
    [InlineData("1500 Maple", 3000005, "")]
    // Electric service there was cut off for another customer's non-payment: the customer acknowledges it and goes on.
    [InlineData("1502 Maple", 3000006, "answer Acknowledge and Continue")]
    public void MovingServiceStopsItHereAndStartsItAtTheNewAddress(string street, long premise, string acknowledge)
    {
        Assert.Equal(nameof(TransferServiceConfirmationPage), NewProcess.Session(backend, true, Lines(Stop("Move Service"), ["tap Start Service"], ServiceAddress(street),
            ["tap Next", "tap Next", acknowledge, "tap Next", "tap keepAccount", "tap Next", "tap Next", "tap Submit"])));

        Assert.Equal(J.Day(DateTime.Today.AddDays(7)), J.S(backend.Store.Account("200000000011")["StopDate"]));
        Assert.Equal("1000001", J.S(backend.Store.All("accounts").Single(a => J.D(a["premiseId"]) == premise)["bpId"]));
    }

    [Fact]
    public void ChangingAPendingStartMovesItsDate()
    {
        var pending = PendingStart();
        // A business day three weeks on, as a crew reconnects the premise.
        var picked = DateTime.Today.AddDays(21);
        while (picked.DayOfWeek is DayOfWeek.Saturday or DayOfWeek.Sunday || (picked.Month, picked.Day) is (1, 1) or (7, 4) or (12, 25))
            picked = picked.AddDays(1);

        var transcript = NewProcess.Transcript(backend, Lines(
            ["pick Change Start Service Request", "tap GO_AutoId 2", $"type ChangeStartDatePickerAID = {J.Day(picked)}", "tap ChangeDateSubmitAuto_ID"]));

        var last = transcript[transcript.LastIndexOf("page: ")..];
        Assert.StartsWith("page: " + nameof(ChangeStartServiceDateConfirmationPage), last);
        Assert.Contains("changed to " + picked.ToString("MM/dd/yyyy", System.Globalization.CultureInfo.InvariantCulture), last);
        Assert.Equal(J.Day(picked), J.S(pending["StartDate"]));
    }

    [Fact]
    public void CancellingAPendingStartRemovesItsAccount()
    {
        PendingStart();

        Assert.Equal(nameof(CanelStartServiceConfirmationPage), NewProcess.Session(backend, true, Lines(
            ["pick Cancel Start Service Request", "tap GO_AutoId 2", "tap CancelConfirmAuto_ID"])));
        Assert.Null(backend.Store.Account("200000000099"));
    }

    [Fact]
    public void AWrongPersonalIdentifierMayBeRetriedOnceThenEndsTheStart()
    {
        var transcript = NewProcess.Transcript(backend, Lines(["tap Start service at a new location"], ServiceAddress(),
        [
            "tap Next", "tap Next", "tap Next", "type entPersonalIdentifier_AutodId = 01/01/1990", "tap Next",
            "answer OK", "tap Next", "answer OK"
        ]));

        Assert.Contains(AppResources.PIChallengeFirstTimeFailureMessage, transcript);
        Assert.Contains(AppResources.PIChallengeSecondTimeFailureMessage, transcript);
        Assert.StartsWith("page: ManageMyPremisesPage", transcript[transcript.LastIndexOf("page: ")..]);
    }

    [Fact]
    public void AScreenReaderUserMovingWithoutAnOnlineAccountChoosesTheSecondOptionByWhatItSays()
    {
        var transcript = NewProcess.Transcript(backend, "tap LandingStartMoveStopButton_AutoId", "tap MoveServiceButtonAutoId",
            "tap I am an existing customer Continue with your account number.", "tap MoveServiceNextButtonAutoId");

        Assert.Contains("IsExistingAccountVisible = True", transcript);
    }
}
