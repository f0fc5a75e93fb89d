/*
 * Each test drives the app through scripted steps such as tap, type, pick, answer, back, sleep and
 * relaunch against a fresh Backend, then checks the text transcript, the page reached or the
 * Backend's Store. Transcript returns the whole run as text with a "page: " marker for each page
 * shown, so slicing from the last marker tests the final page. Session's result is compared with a
 * page type's name. Because each test gets its own Backend, edits to the store, such as clearing
 * emailVerified, affect only that test.
 */
using DALSALIN.MAUI.Views;
using static DALSALIN.Backend.J;

namespace DALSALIN.MAUI.Tests;

/// <summary>
/// The access jobs: biometric unlock, forgotten username and password, a new online account, email
/// verification, sign-out and remember-me, switching accounts and the customer's own details; each
/// checked on the page reached and on the server's state.
/// </summary>
public class AccessJobTests : IAsyncLifetime
{
    /// <summary>
    /// SignIn stops before the final Sign In tap, so tests can insert steps such as Remember Me or
    /// the biometric toggle before submitting; Home adds that tap and answers the Ok prompt.
    /// </summary>
    static readonly string[] SignIn = ["tap Sign In", "type Username = janedoe", "type Password = Summer2024!"];
    static readonly string[] Home = [.. SignIn, "tap Sign In", "answer Ok"];

    /// <summary>
    /// xUnit calls InitializeAsync before each test and DisposeAsync after it, so every test starts
    /// from the Backend's seeded state.
    /// </summary>
    private Backend.Backend backend;

    public async Task InitializeAsync() => backend = await Backend.Backend.StartAsync();

    public async Task DisposeAsync() => await backend.DisposeAsync();

    /// <summary>
    /// Reads customer "1000001" from the store on every access, so a change made before the run is
    /// what the app receives, and a read after the run shows the saved result.
    /// </summary>
    System.Text.Json.Nodes.JsonObject Jane => backend.Store.Customer("1000001");

    [Theory]
    [InlineData("yes", nameof(HomePage))]
    [InlineData("no", nameof(LandingPage))]
    public void BiometricsTurnedOnAtSignInUnlockTheNextLaunch(string answer, string page)
    {
        // "answer yes" replies to the prompt that turns biometrics on at sign-in; after sleep and
        // relaunch, the last answer replies to the unlock prompt and decides the page.
        var transcript = NewProcess.Transcript(backend, ["biometrics on", .. SignIn, "tap SignInBiometric_AutoId", "tap Sign In",
            "answer yes", "answer Ok", "answer Ok", "sleep", "relaunch", "answer " + answer]);

        // the prompt that turns it on at sign-in, and the one that unlocks the next launch
        Assert.Equal(2, transcript.Split("biometric prompt: ").Length - 1);
        // The slice runs from the last "page: " marker, so only the final page must match; for
        // example, "no" must end on LandingPage.
        Assert.StartsWith("page: " + page, transcript[transcript.LastIndexOf("page: ")..]);
    }

    [Fact]
    public void ForgottenUsernameIsMailedToTheCustomer()
    {
        // The Forgot Username form is submitted with the address on file and must end on the
        // success popup.
        Assert.Equal(nameof(ForgotUsernameSuccessPopup), NewProcess.Session(backend, true,
            "tap Sign In", "tap Forgot Username?", "type Email = jane.doe@example.com", "tap Submit"));
        // Outbox entries read "recipient: body", so this checks both the address and the username
        // sent.
        Assert.Contains("jane.doe@example.com: Your username is janedoe.", backend.Store.Outbox);
    }

    [Fact]
    public void ForgottenPasswordSendsAResetLink()
    {
        Assert.Equal(nameof(ForgotPasswordSuccessPopup), NewProcess.Session(backend, true,
            "tap Sign In", "tap Forgot Password?", "type Username = janedoe", "tap Next"));
        // StartsWith checks only the recipient and the opening of the message; the rest of the
        // mail is not checked.
        Assert.Contains(backend.Store.Outbox, mail => mail.StartsWith("jane.doe@example.com: Reset your password"));
    }

    [Fact]
    public void PatKimCreatesAnOnlineAccount()
    {
        Assert.Equal(nameof(CreateAccountConfirmationPage), NewProcess.Session(backend, true,
            "tap Create Account", "type Name as it appears on your bill = PAT KIM", "type Account Number = 200000000031", "tap Next",
            "type Username = PatKim", "type Password = Spring2025!", "type Confirm Password = Spring2025!",
            "type Email = pat@example.com", "type Confirm Email = pat@example.com",
            "type Phone Number = 4255550188", "pick Work", "tap CreateAccountTerms_AutoId", "tap Submit"));
        // The new online account is stored as customer "1000003".
        var pat = backend.Store.Customer("1000003");
        // The username typed as "PatKim" must be stored as "patkim", so the check expects it
        // lower-cased.
        Assert.Equal(("patkim", "Spring2025!", "pat@example.com"), (S(pat["userName"]), S(pat["password"]), S(pat["email"])));
        // Picking Work stores the phone with type "work" and its digits as typed.
        Assert.Contains(A(pat["Phones"]), p => S(p["type"]) == "work" && S(p["number"]) == "4255550188");
    }

    [Fact]
    public void ATakenUsernameIsRefusedAndLeavesTheFormUsable()
    {
        // This is the same form as the account-creation test, except that the username "janedoe"
        // is already taken.
        var transcript = NewProcess.Transcript(backend,
            "tap Create Account", "type Name as it appears on your bill = PAT KIM", "type Account Number = 200000000031", "tap Next",
            "type Username = janedoe", "type Password = Spring2025!", "type Confirm Password = Spring2025!",
            "type Email = pat@example.com", "type Confirm Email = pat@example.com",
            "type Phone Number = 4255550188", "pick Work", "tap CreateAccountTerms_AutoId", "tap Submit", "answer OK");

        Assert.Contains("alert: Alert / We're sorry. That username isn't available.", transcript);
        // After the alert is dismissed, the last page section must not show IsActivityInProgress =
        // True, so the form is not left busy.
        Assert.DoesNotContain("IsActivityInProgress = True", transcript[transcript.LastIndexOf("page: ")..]);
    }

    [Fact]
    public void UnverifiedEmailIsVerifiedBeforeTheCustomerGoesOn()
    {
        // Cleared before launch, so the server reports the address unverified at sign-in.
        Jane["emailVerified"] = false;
        // Verification is where the signed-in app starts: back leads nowhere.
        var transcript = NewProcess.Transcript(backend, [.. SignIn, "tap Sign In", "back", "tap btnSubmit"]);

        // signed in, the customer is asked first to confirm the saved address, then greeted
        Assert.Contains("page: EmailVerification \"Email Verification\"\n  Email.Value = \"jane.doe@example.com\"", transcript);
        Assert.DoesNotContain("page: HomePage", transcript);
        Assert.StartsWith("page: EmailVerificationGreeting", transcript[transcript.LastIndexOf("page: ")..]);
        // Submitting on the verification page must set the flag on the server itself, not just
        // move the app on.
        Assert.True(B(Jane["emailVerified"]));
    }

    [Fact]
    public void SigningOutFromMyAccountReturnsToLanding()
    {
        // After signing out, a second customer signs in, so any state left from the first one
        // would show on that customer's pages.
        var transcript = NewProcess.Transcript(backend, [.. Home, "tap MyAccount_AutoId", "tap Sign Out",
            "tap Sign In", "type Username = samlee", "type Password = Winter2024!", "tap Sign In", "answer Ok", "tap MyAccount_AutoId"]);
        Assert.Contains("SitecoreContent.MAPLinkText = \"Saved applications\"", transcript);
        // Landing again, with the server's content: its buttons keep their texts
        var signedOut = transcript.LastIndexOf("page: " + nameof(LandingPage));
        Assert.True(signedOut > transcript.IndexOf("page: MyAccountPage"));
        // The slice ends at the next "page: " marker after Landing, so it holds only that Landing
        // page's content.
        var landing = transcript[signedOut..transcript.IndexOf("page: ", signedOut + 1)];
        foreach (var shown in new[] { "MyAccountSecLabel3 = \"No online account yet?\"", "MyAccountSecBtnLbl1 = \"Sign In\"", "MyAccountSecBtnLbl2 = \"Create Account\"",
            "MyAccountSecBtnLbl3 = \"Pay as Guest\"", "OutagesSecBtnLbl1 = \"Report an Outage\"" })
            Assert.Contains("SitecoreContent." + shown, landing);
        // the next customer's own account, with nothing left of the one signed out
        Assert.DoesNotContain("We're sorry, something went wrong", transcript);
        Assert.DoesNotContain("alert: Error", transcript);
        // 200000000021 is the second customer's account number, read from the last My Account
        // page.
        Assert.Contains("AccountNumber = \"200000000021\"", transcript[transcript.LastIndexOf("page: MyAccountPage")..]);
    }

    [Fact]
    public void ASignInNotRememberedEndsWithTheApp()
    {
        // Without Remember Me, relaunching must return to Landing even though Home was reached.
        var transcript = NewProcess.Transcript(backend, [.. Home, "sleep", "relaunch"]);

        Assert.Contains("page: HomePage", transcript);
        Assert.StartsWith("page: LandingPage", transcript[transcript.LastIndexOf("page: ")..]);
    }

    [Fact]
    public void TheAccountPickedIsShownAgainAtTheNextLaunchWhenRemembered()
    {
        // Remember Me is set, then back leads to the account picker, where the second account is
        // chosen before sleep and relaunch.
        var shown = NewProcess.Transcript(backend, [.. SignIn, "tap SignInRememberMe_AutoId", "tap Sign In", "answer Ok", "back", "pick 200000000012", "sleep", "relaunch"]);
        Assert.Contains("AccountNumber = \"200000000012\"", shown[shown.LastIndexOf("page: HomePage")..]);
        Assert.Contains("SelectedAccount.UnitNumberDescription = \"Unit 3\"", shown[shown.LastIndexOf("page: HomePage")..]);
        // Home is where the signed-in app starts: back from it returns to neither Sign In nor Landing.
        Assert.DoesNotContain("page: SignInPage", shown[shown.IndexOf("page: HomePage")..]);
        Assert.DoesNotContain("page: LandingPage", shown[shown.IndexOf("page: HomePage")..]);
    }

    [Fact]
    public void TheCustomerUpdatesEmailPhoneUsernameAddressAndPassword()
    {
        // from the first premise's Edit Mailing Address while the second account is the one last viewed
        var transcript = NewProcess.Transcript(backend, [.. Home, "pick 200000000012", "tap MyAccount_AutoId", "tap Manage My Premises",
            "pick Edit Mailing Address", "tap GO_AutoId",
            // the page's Edit links, in order: username, password, email, phone numbers, mailing address
            "tap Edit 2", "type New Email = jane.new@example.com", "type Verify Email = jane.new@example.com", "tap Update", "answer OK",
            "tap Edit 3", "type Work Phone = (206) 555-0199", "tap Update", "answer OK",
            "tap Edit 0", "type New Username = jane.doe2", "type Password = Summer2024!", "tap Update", "answer OK",
            "tap Edit 4", "type Street Address = 500 Pine St", "type City = Seattle", "pick WA", "type Zip Code = 98101",
            "tap Validate", "tap Update", "tap 500 Pine St , Seattle, WA 98101", "tap Update", "answer OK",
            "tap Edit 1", "type Current Password = Summer2024!", "type New Password = Autumn2025!",
            "type Confirm New Password = Autumn2025!", "tap Update", "answer OK"]);
        // Splitting on "page: " and taking the first piece that starts with AccountInformationPage
        // checks the first visit, which must show 200000000011 even though 200000000012 was picked
        // last.
        Assert.Contains("AccountNumber = \"200000000011\"", transcript.Split("page: ").First(p => p.StartsWith(nameof(AccountInformationPage))));
        // the address is saved only once one of the validated addresses is picked
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(transcript, @"\(Update can't be tapped now\)"));
        Assert.StartsWith("page: LandingPage", transcript[transcript.LastIndexOf("page: ")..]);
        // Changing the email must leave emailVerified false, while the username and the password
        // hold their new values.
        Assert.Equal(("jane.new@example.com", false, "jane.doe2", "Autumn2025!"), (S(Jane["email"]), B(Jane["emailVerified"]), S(Jane["userName"]), S(Jane["password"])));
        // The phone typed as "(206) 555-0199" must be stored as the digits "2065550199".
        Assert.Contains(A(Jane["Phones"]), p => S(p["type"]) == "work" && S(p["number"]) == "2065550199");
        // The street typed as "500 Pine St" is compared without case.
        Assert.Equal("500 PINE ST", S(Jane["MailingAddress"]["line_1"]), ignoreCase: true);
    }

    [Fact]
    public void TheUsernameIsUpdatedWhenThePasswordIsTypedFirst()
    {
        // The steps are in reverse order from the combined test: the password is typed before the
        // new username.
        NewProcess.Session(backend, true, [.. Home, "tap MyAccount_AutoId", "tap Customer Information",
            "tap Edit 0", "type Password = Summer2024!", "type New Username = jane.doe2", "tap Update", "answer OK"]);
        Assert.Equal("jane.doe2", S(Jane["userName"]));
    }

    [Fact]
    public void OnlyThePhoneNumberChangedIsRecordedAsUpdated()
    {
        NewProcess.Session(backend, true, "tap Sign In", "type Username = samlee", "type Password = Winter2024!", "tap Sign In", "answer Ok",
            "tap MyAccount_AutoId", "tap Customer Information", "tap Edit 3", "type Work Phone = (253) 555-0199", "tap Update", "answer OK");
        // Only the work number is edited, so no recorded interaction may mention "landline".
        Assert.DoesNotContain(backend.Store.List("interactions"), i => i.ToJsonString().Contains("landline"));
    }

    /// <summary>
    /// Each row gives the message expected, then the steps to run; the steps fill the params array.
    /// </summary>
    [Theory]
    [InlineData("Email is formatted incorrectly", "tap Sign In", "tap Forgot Username?", "type Email = jane.doe@example", "tap Submit")]
    [InlineData("alert: Alert / An online account already exists", "tap Create Account", "type Name as it appears on your bill = JANE DOE", "type Account Number = 200000000011", "tap Next")]
    [InlineData("alert: Alert / We don’t recognize the name", "tap Create Account", "type Name as it appears on your bill = PAT LEE", "type Account Number = 200000000031", "tap Next")]
    [InlineData("The password you entered is incorrect.", "tap Sign In", "type Username = janedoe", "type Password = Summer2024!", "tap Sign In", "answer Ok",
        "tap MyAccount_AutoId", "tap Customer Information", "tap Edit 0", "type New Username = jane.doe2", "type Password = Winter2024!", "tap Update")]
    public void TheUserIsToldWhatTheAppOrServerRefuses(string told, params string[] lines)
    {
        Assert.Contains(told, NewProcess.Transcript(backend, lines));
    }
}
