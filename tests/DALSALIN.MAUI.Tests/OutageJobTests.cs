/*
 * Runs outage scenarios through the app against a fresh backend per test, either as a guest or
 * after sign-in: the map, the list, reporting and the alerts on Home. Some tests edit the store
 * before the session, adding content items or outage locations to switch a mode or an alert on.
 * Assertions read map lines, page sections and property values from the transcript, along with the
 * reports and subscriptions stored by the backend.
 */
using System.Text.Json.Nodes;
using DALSALIN.MAUI.Views;

namespace DALSALIN.MAUI.Tests;

/// <summary>
/// The outage jobs through the app as the phone runs it: the outage map and list, reporting an
/// outage as a guest, signed in or in storm mode, and the outage alerts on Home.
/// </summary>
public class OutageJobTests : IAsyncLifetime
{
    /// <summary>
    /// Unlike the notification tests, this sign-in answers the prompt that follows with Ok.
    /// </summary>
    private static readonly string[] SignIn = ["tap Sign In", "type Username = janedoe", "type Password = Summer2024!", "tap Sign In", "answer Ok"];

    private Backend.Backend backend;

    public async Task InitializeAsync() => backend = await Backend.Backend.StartAsync();

    public async Task DisposeAsync() => await backend.DisposeAsync();

    /// <summary>
    /// Reads the store again on every access, so each assertion sees the reports as they stand.
    /// </summary>
    private IEnumerable<JsonNode> Reports => backend.Store.List("reports");

    [Fact]
    public void OutageMapShowsTheFilteredEventsOnTheMapAndInTheList()
    {
        // Filters the map to planned outages, switches to the list and then searches a city that
        // has no outages.
        var transcript = NewProcess.Transcript(backend, "tap View Outage Map", "tap OutageMapFilter_AutoId", "tap plannedOutagesButtonAID", "tap Done", "tap List", "search Spokane");

        // Before the filter the map shows the event pin; after it, the map shows the planned pin,
        // in the same region.
        Assert.Contains("outageMap: region 47.614, -122.195 within 15 mi; pins: E-5001", transcript);
        Assert.Contains("outageMap: region 47.614, -122.195 within 15 mi; pins: P-7001", transcript);
        Assert.Contains("alert: Alert / No outages match \"Spokane\".", transcript);
        Assert.Contains("SitecoreContent.ActiveOutageTitle = \"Active outages\"", transcript);
        Assert.Contains("SitecoreContent.SearchHelpText = \"Search by address, city or ZIP code\"", transcript);
        Assert.Contains("SitecoreContent.ListViewTitle = \"Outages in this area\"", transcript);
    }

    [Fact]
    public void SignedInMapCentresOnTheCustomersAddressesAndShowsTheirOutageAndTheStormAlert()
    {
        // Turns on the outage-tab alert in the map content before the app loads it, which makes
        // the storm alert button show.
        backend.Store.All("content").First(i => (string)i["TemplateName"] == "Outage Map")["APP Show Outage Tab Alert"] = "1";

        var transcript = NewProcess.Transcript(backend, [.. SignIn, "tap Outage map", "tap My Outage  -  200000000011",
            "pick 455 Harbor Way, 3, Seattle, WA US 98102"]);

        Assert.Contains("IsStormAlertButtonVisible = True", transcript);
        // the guest's count at launch is gone once Jane's own outage is her home pin
        Assert.DoesNotContain("TotalActiveCustomerAffected = 240", transcript.Split("page: ").First(p => p.StartsWith(nameof(OutagesPage))));
        Assert.Contains("outageMap: region 47.6101, -122.3421 within 0.5 mi", transcript);
        // Each event and location has one pin.
        Assert.All(transcript.Split('\n').Where(line => line.Contains("outageMap: ")), line =>
        {
            // Takes the text after 'pins: ' and splits it on comma-space. Comparing with Distinct
            // fails on any repeated pin while keeping the order. On a line without pins, IndexOf
            // gives -1, so the slice starts at index 5.
            var pins = line[(line.IndexOf("pins: ") + "pins: ".Length)..].TrimEnd().Split(", ");
            Assert.Equal(pins.Distinct(), pins);
        });
        // The last page section is the map after picking the second address.
        var harborWay = transcript[transcript.LastIndexOf("page: ")..];
        Assert.Contains("OutagePinsDetail.OutageEventId = \"E-5001\"", harborWay);
        Assert.Contains("outageMap: region 47.6302, -122.3215 within 0.5 mi", harborWay);
    }

    [Fact]
    public void GuestReportsAnOutageAtATypedAddress()
    {
        // A typed address that resolves to one location goes straight to contact details, and
        // Submit ends on the confirmation page.
        Assert.Equal(nameof(ConfirmationOutagePage), NewProcess.Session(backend, true, "tap Report an Outage",
            "type Street address = 1200 Maple Ave", "type City = Seattle", "type ZIP Code = 98101", "tap Next",
            "type Phone number = (206) 555-0123", "type Email (optional) = guest@example.com", "tap Submit"));

        // The report keeps the callback number as digits only, with the punctuation removed.
        Assert.Contains(Reports, r => (long)r["deviceLocationId"] == 4000001 && (string)r["callbackNumber"] == "2065550123");
        Assert.Contains(backend.Store.All("subscriptions"), s => (string)s["email"] == "guest@example.com" && (long)s["deviceLocationId"] == 4000001);
    }

    [Fact]
    public void AGuestsMobileNumberGetsTextsOnlyWithTheOptIn()
    {
        NewProcess.Session(backend, true, "tap Report an Outage",
            "type Street address = 1200 Maple Ave", "type City = Seattle", "type ZIP Code = 98101", "tap Next",
            "type Phone number = (206) 555-0123", "type Mobile number for texts (optional) = (206) 555-0199",
            "type Email (optional) = guest@example.com", "tap Submit");

        // The email subscription exists but has no phone, because the text opt-in was not ticked.
        // A missing phoneNumber reads as null, which ?? turns into empty.
        Assert.Empty((string)backend.Store.All("subscriptions").Single(s => (string)s["email"] == "guest@example.com")["phoneNumber"] ?? "");
    }

    [Fact]
    public void GuestChoosesTheNearbyAddressWhenSeveralMatch()
    {
        // The partial street number matches several locations, so a chooser appears, and the
        // chosen location is the one reported.
        Assert.Equal(nameof(ConfirmationOutagePage), NewProcess.Session(backend, true, "tap Report an Outage",
            "type Street address = 150", "type City = Seattle", "type ZIP Code = 98101", "tap Next",
            "tap 1502 Maple Ave , Seattle, 98101", "tap Next", "type Phone number = 2065550123", "tap Submit"));

        Assert.Contains(Reports, r => (long)r["deviceLocationId"] == 4000006);
    }

    [Fact]
    public void SignedInCustomerReportsAtTheirAddressAndHomeShowsTheOutage()
    {
        // Picks the customer's address, chooses the listed phone, ticks the text opt-in, submits
        // and returns to Home.
        var transcript = NewProcess.Transcript(backend, [.. SignIn, "tap Report an Outage",
            "pick 1200 Maple Ave, Seattle, WA US 98101", "tap (206) 555-0101", "tap ReportOutageTextOptIn_AutoId", "tap Submit", "tap Return to home"]);

        var report = Assert.Single(Reports);
        Assert.Equal(4000001, (long)report["deviceLocationId"]);
        Assert.Contains(backend.Store.All("subscriptions"), s => (long)s["deviceLocationId"] == 4000001 && (string)s["phoneNumber"] == "2065550101");
        // The final Home section must show an alert for the outage event that the report created.
        Assert.Contains($"OutageNotificationView.ID = \"{report["outageEventId"]}\"", transcript[transcript.LastIndexOf("page: HomePage")..]);
    }

    [Fact]
    public void StormModeSendsTheReportToTheStormPage()
    {
        // Adding this content item puts the app in storm mode, so Report an Outage opens the storm
        // page and Return goes back to the landing page.
        backend.Store.List("content").Add(new JsonObject { ["TemplateName"] = "Text", ["ItemID"] = "x1", ["ItemName"] = "Oms outage" });

        var transcript = NewProcess.Transcript(backend, "tap Report an Outage", "tap Return");

        Assert.Contains("page: OmsOutage", transcript);
        Assert.StartsWith("page: LandingPage", transcript[transcript.LastIndexOf("page: ")..]);
    }

    /// <summary>
    /// Each case fails a different check (empty street, four-digit ZIP code, or an address with no
    /// match), and the app stays on the report page.
    /// </summary>
    [Theory]
    [InlineData("", "98101", "Line1.Errors = Address is required")]
    [InlineData("1200 Maple Ave", "9810", "ZipCode.Errors = Please enter a 5 digit ZIP code")]
    [InlineData("1 Nowhere Rd", "98101", "IsGasUnauthenticatedPopUpDetailVisible = True")]
    public void AnAddressThatIsIncompleteOrUnknownIsNotReported(string street, string zip, string shown)
    {
        var transcript = NewProcess.Transcript(backend, "tap Report an Outage",
            $"type Street address = {street}", "type City = Seattle", $"type ZIP Code = {zip}", "tap Next");

        Assert.Contains(shown, transcript[transcript.LastIndexOf("page: ")..]);
        Assert.StartsWith("page: ReportOutagePage", transcript[transcript.LastIndexOf("page: ")..]);
    }

    [Theory]
    [InlineData("206555012", "", "ContactNumber.Errors = Phone number is invalid", false)]
    [InlineData("2065550123", "guest@example", "Email.Errors = Email is formatted incorrectly", true)]
    public void GuestContactDetailsAreChecked(string phone, string email, string shown, bool reported)
    {
        var transcript = NewProcess.Transcript(backend, "tap Report an Outage",
            "type Street address = 1200 Maple Ave", "type City = Seattle", "type ZIP Code = 98101", "tap Next",
            $"type Phone number = {phone}", $"type Email (optional) = {email}", "tap Submit");

        Assert.Contains(shown, transcript);
        Assert.Equal(reported, Reports.Any());
    }

    [Fact]
    public void DismissedOutageAlertStaysAwayAfterARefresh()
    {
        // Adds the customer's location to the first outage, so Home raises an alert for it.
        backend.Store.All("outages").First()["deviceLocations"].AsArray().Add(4000001);

        // Dismisses the alert with ✕ and then refreshes. The final Home section must not show the
        // alert again.
        var transcript = NewProcess.Transcript(backend, [.. SignIn, "tap ✕", "RefreshCommand"]);

        Assert.Contains("OutageNotificationView.ID = \"E-5001\"", transcript);
        Assert.DoesNotContain("OutageNotificationView", transcript[transcript.LastIndexOf("page: HomePage")..]);
    }
}
