/*
 * Runs notification-preference and push-enrolment scenarios through the app, each against a fresh
 * backend. It then reads the preferences and devices stored for the customer and their accounts.
 * The shared sign-in steps stop before the prompt that follows sign-in. Each script answers that
 * prompt itself: with Settings to go to preferences, or with Ok to stay.
 */
using System.Text.Json.Nodes;

namespace DALSALIN.MAUI.Tests;

/// <summary>
/// The notification jobs through the app as the phone runs it: the customer's notification
/// preferences and the device's enrolment for push notifications.
/// </summary>
public class NotificationJobTests : IAsyncLifetime
{
    private static readonly string[] SignIn = ["tap Sign In", "type Username = janedoe", "type Password = Summer2024!", "tap Sign In"];

    private Backend.Backend backend;

    public async Task InitializeAsync() => backend = await Backend.Backend.StartAsync();

    public async Task DisposeAsync() => await backend.DisposeAsync();

    /// <summary>
    /// Flattens every preference set on the account and takes the first preference for this type
    /// and channel. If preferenceSets is missing, the null-conditional chain yields null and ??
    /// makes it false. If no preference matches, First throws.
    /// </summary>
    private bool Subscribed(string account, string type, string channel) =>
        (bool)(backend.Store.Account(account)["preferenceSets"]?.AsArray().SelectMany(set => set["preferences"].AsArray())
            .First(p => (string)p["preferenceType"] == type && (string)p["channel"] == channel)["isSubscribed"] ?? false);

    [Fact]
    public void OutageTextsAcceptedOnOneAccountApplyToAll()
    {
        // Accepting the terms and choosing to apply them to all accounts must subscribe both of
        // the customer's accounts.
        NewProcess.Session(backend, true, [.. SignIn, "answer Settings", "tap swUnSms", "tap TermsandConditionsPositiveButtonAId",
            "tap Apply to all my accounts", "tap OK"]);

        Assert.True(Subscribed("200000000011", "UOUTAGE", "SMS"));
        Assert.True(Subscribed("200000000012", "UOUTAGE", "SMS"));
    }

    [Theory]
    [InlineData(true, "tap TermsandConditionsNegativeButtonAId")]
    [InlineData(false, "answer Cancel")]
    public void OutageTextsStayOffWhenTheTermsAreDeclinedOrNoMobileNumberIsKnown(bool hasMobile, string answer)
    {
        // With no mobile number the app shows a missing-number alert instead of the terms, which
        // this case answers with Cancel.
        if (!hasMobile)
        {
            // Clearing the customer's phones before the session is what removes the mobile number.
            backend.Store.Customer("1000001")["Phones"] = new JsonArray();
        }

        var transcript = NewProcess.Transcript(backend, [.. SignIn, "answer Settings", "tap swUnSms", answer]);

        Assert.Contains(hasMobile ? "CanShowTermsAndConditions = True" : "alert: Mobile Number Missing", transcript);
        // Only the section after the last page header counts, so the toggle must be off in the
        // app's final state.
        Assert.DoesNotContain("IsUnSmsToggled = True", transcript[transcript.LastIndexOf("page: ")..]);
    }

    [Fact]
    public void UsageAlertAmountOutsideTheAllowedRangeIsNotSaved()
    {
        // 5 is below the allowed range and is refused; 250 is inside the range and is saved.
        var transcript = NewProcess.Transcript(backend, [.. SignIn, "answer Settings", "tap swBillingAlertEmail", "type Amount = 5",
            "tap Update", "type Amount = 250", "tap Update"]);

        Assert.Contains("ThresholdAmount.Errors = Please enter an amount between $10 and $2000", transcript);
        Assert.DoesNotContain("SavedThresholdAmount = \"5\"", transcript);
        var alert = backend.Store.Account("200000000011")["preferenceSets"].AsArray().SelectMany(set => set["preferences"].AsArray())
            .First(p => (string)p["preferenceType"] == "USGALT" && (string)p["channel"] == "EMAIL");
        Assert.True((bool)alert["isSubscribed"]);
        // The stored alert is on with threshold 250, so the refused 5 never reached the server.
        Assert.Equal("250", (string)alert["attributes"]["threshold"]);
    }

    [Fact]
    public void TheRangeMessageComesBackAfterTheDecimalPlacesMessage()
    {
        var transcript = NewProcess.Transcript(backend, [.. SignIn, "answer Settings", "tap swBillingAlertEmail",
            "type Amount = 12.345", "tap Update", "type Amount = 5", "tap Update"]);

        Assert.Contains("ThresholdAmount.Errors = Only 2 decimal places are allowed.", transcript);
        // The last error printed must be the range message, showing that the decimal-places error
        // gives way once 5 is typed.
        Assert.EndsWith("Please enter an amount between $10 and $2000", System.Text.RegularExpressions.Regex.Matches(transcript, "ThresholdAmount.Errors = .*")[^1].Value.TrimEnd());
    }

    [Fact]
    public void DeviceIsEnrolledAtSignInAndUnenrolledOnceNotificationsAreTurnedOff()
    {
        // Signs in and answers Ok, signs out, turns device notifications off and signs in again.
        // The second sign-in leaves its prompt unanswered so the notifications alert can appear.
        var transcript = NewProcess.Transcript(backend, [.. SignIn, "answer Ok", "tap MyAccount_AutoId", "tap Sign Out", "notifications off", .. SignIn]);

        Assert.Contains("alert: Notifications / Turn on notifications in Settings", transcript);
        // The customer keeps exactly one device record, now marked unenroll, rather than gaining a
        // second record at the later sign-in.
        var device = Assert.Single(backend.Store.Customer("1000001")["devices"].AsArray());
        Assert.Equal("unenroll", (string)device["StatusChange"]);
        // No push preference on any of the customer's accounts may still list that device's token.
        Assert.All(backend.Store.AccountsOf(backend.Store.Customer("1000001")), a => Assert.DoesNotContain(
            a["preferenceSets"].AsArray().SelectMany(set => set["preferences"].AsArray()).Where(p => (string)p["channel"] == "PUSH"),
            p => p["mobileDeviceTokens"].AsArray().Any(t => (string)t == (string)device["MobileDeviceToken"])));
    }
}
