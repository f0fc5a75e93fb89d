/*
 * Each test gets its own Backend, started before it and disposed after, and drives the app with
 * scripted lines through NewProcess. Session returns the name of the last page shown, Transcript
 * all the phone printed, and backend.Store.Outbox holds what the server sent out, so a test can
 * check the screen, the printed values and the server side together.
 */
using DALSALIN.MAUI.Views;

namespace DALSALIN.MAUI.Tests;

/// <summary>
/// The help center from Landing: the FAQ (search, a category's answers, an answer on the web) and
/// the contact form sent to the server, as a guest and signed in; and the network lost mid-session.
/// </summary>
public class HelpJobTests : IAsyncLifetime
{
    private Backend.Backend backend;

    public async Task InitializeAsync() => backend = await Backend.Backend.StartAsync();

    public async Task DisposeAsync() => await backend.DisposeAsync();

    /// <summary>
    /// A guest's complete, valid contact form, with a 12-digit account number and a 10-digit phone;
    /// tests append a submit, or a field typed again over one of these.
    /// </summary>
    static readonly string[] GuestForm =
    [
        "tap Contact us", "tap Complete the contact form", "pick Billing and Payments",
        "type Type your message = My bill looks too high.", "type Name on the account = Pat Kim", "type Account Number = 200000000031",
        "type Service Address = 9 Birch Ct", "type City = Everett", "type Zip Code = 98201", "type Phone Number = 4255550177",
        "pick Mobile/Cell", "tap ContactUsSameAsAccount_AutoId", "type Email = pat.kim@example.com",
    ];

    [Fact]
    public void SearchingTheFaqOpensTheAnswerOnTheWeb()
    {
        Assert.Equal(nameof(FAQWebViewPage), NewProcess.Session(backend, true,
            "tap Frequently asked questions", "search arrangement", "tap What is a payment arrangement?"));
    }

    [Theory]
    [InlineData("opened: https://utility.example/faq\n", "search zzz", "tap More answers online")]
    [InlineData("Subject = \"Billing and Payments\"", "search outage", "search", "tap View All")]
    [InlineData("opened: https://utility.example/faq/billing\n", "tap View All", "tap View online")]
    public void FaqSearchesAndCategoriesLeadOn(string shown, params string[] lines)
    {
        // Line endings are normalised so the expected "\n" matches the transcript on any platform.
        Assert.Contains(shown, NewProcess.Transcript(backend, ["tap Frequently asked questions", .. lines]).ReplaceLineEndings("\n"));
    }

    [Fact]
    public void AGuestsMessageReachesCustomerCare()
    {
        Assert.Equal(nameof(ContactUsConfirmPage), NewProcess.Session(backend, true, [.. GuestForm, "tap ContactUsSubmit_AutoId"]));
        // Each outbox entry reads recipient, subject, then "from" and the sender; here the sender
        // is the email typed into the form.
        Assert.Contains(backend.Store.Outbox, m => m.StartsWith("customercare@utility.example: Customer Feedback: Billing and Payments from pat.kim@example.com"));
    }

    [Fact]
    public void ASignedInCustomersFormIsFilledFromTheProfile()
    {
        var transcript = NewProcess.Transcript(backend,
            "tap Sign In", "type Username = janedoe", "type Password = Summer2024!", "tap Sign In", "answer Ok",
            "tap Contact us", "tap Complete the contact form", "pick Outages", "type Type your message = The lights flicker.", "tap ContactUsSubmit_AutoId");
        // The slice from the last "page: " is the page shown at the end, after both the sign-in
        // and the form.
        Assert.StartsWith("page: " + nameof(ContactUsConfirmPage), transcript[transcript.LastIndexOf("page: ")..]);
        // the landing's emergency lines, hours and numbers
        Assert.Contains("PowerOutageBullettedContent = \"to report a power outage\"", transcript);
        Assert.Contains("ContactModel.WarningLabelPhone = \"1-800-555-0111\"", transcript);
        Assert.Contains("ContactModel.CustSvcHrsLabel2 = \"Monday to Friday, 7 a.m. to 7 p.m., or 24 hours a day for emergencies\"", transcript);
        Assert.Contains("ContactModel.CustSvcTTYPhone = \"1-800-555-0110\"", transcript);
        // The script typed neither this email nor this phone, so finding them in the sent mail
        // shows the form took them from the profile.
        Assert.Contains(backend.Store.Outbox, m => m.Contains("from jane.doe@example.com") && m.Contains("2065550101"));
    }

    [Theory]
    [InlineData("type Account Number = 20000000003")]
    [InlineData("type Phone Number = 425555017")]
    public void AnInvalidFieldKeepsTheFormFromBeingSent(string field)
    {
        // The retyped field replaces the valid one: 11 digits for the account number or 9 for the
        // phone, so the app stays on the form and sends nothing.
        Assert.Equal(nameof(ContactUsFormPage), NewProcess.Session(backend, true, [.. GuestForm, field, "tap ContactUsSubmit_AutoId"]));
        Assert.Empty(backend.Store.Outbox);
    }

    [Fact]
    public void ThePrivacyPolicyOpensInTheApp()
    {
        Assert.Equal(nameof(WebviewWithUrlPage), NewProcess.Session(backend, true, "tap Privacy Policy"));
    }

    [Theory]
    [InlineData(nameof(LandingPage))]
    [InlineData(nameof(HomePage), "tap Sign In", "type Username = janedoe", "type Password = Summer2024!", "tap Sign In", "answer Ok")]
    public void LosingTheNetworkShowsNotConnectedUntilARefreshOnline(string back, params string[] lines)
    {
        // Offline, a refresh leads to NotConnectedPage and an alert that is answered; back online,
        // a refresh returns to where the session was, the landing page for a guest or home once
        // signed in.
        var transcript = NewProcess.Transcript(backend, [.. lines, "network off", "RefreshCommand", "answer OK", "network on", "RefreshCommand"]);
        Assert.Contains("page: NotConnectedPage", transcript);
        Assert.Contains($"NotConnectedPageGreeting = \"{DALSALIN.MAUI.Resx.AppResources.NotConnectedPageGreeting}\"", transcript);
        Assert.Contains("alert: Alert / No internet connection", transcript);
        Assert.StartsWith("page: " + back, transcript[transcript.LastIndexOf("page: ")..]);
    }
}
