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
    static readonly string[] SignIn = ["SignInCommand", "UserName.Value = janedoe", "Password.Value = Summer2024!"];
    static readonly string[] Home = [.. SignIn, "SignIn", "answer Ok"];

    private Backend.Backend backend;

    public async Task InitializeAsync() => backend = await Backend.Backend.StartAsync();

    public async Task DisposeAsync() => await backend.DisposeAsync();

    System.Text.Json.Nodes.JsonObject Jane => backend.Store.Customer("1000001");

    [Theory]
    [InlineData("yes", nameof(HomePage))]
    [InlineData("no", nameof(LandingPage))]
    public void BiometricsTurnedOnAtSignInUnlockTheNextLaunch(string answer, string page)
    {
        var transcript = NewProcess.Transcript(backend, ["biometrics on", .. SignIn, "IsBiometricAuthActive = true", "SignIn",
            "answer yes", "answer Ok", "answer Ok", "sleep", "relaunch", "answer " + answer]);

        // the prompt that turns it on at sign-in, and the one that unlocks the next launch
        Assert.Equal(2, transcript.Split("biometric prompt: ").Length - 1);
        Assert.StartsWith("page: " + page, transcript[transcript.LastIndexOf("page: ")..]);
    }

    [Fact]
    public void ForgottenUsernameIsMailedToTheCustomer()
    {
        Assert.Equal(nameof(ForgotUsernameSuccessPopup), NewProcess.Session(backend, true,
            "SignInCommand", "ForgotUsername", "Email.Value = jane.doe@example.com", "SubmitCommand"));
        Assert.Contains("jane.doe@example.com: Your username is janedoe.", backend.Store.Outbox);
    }

    [Fact]
    public void ForgottenPasswordSendsAResetLink()
    {
        Assert.Equal(nameof(ForgotPasswordSuccessPopup), NewProcess.Session(backend, true,
            "SignInCommand", "ForgotPassword", "UserName.Value = janedoe", "NextCommand"));
        Assert.Contains(backend.Store.Outbox, mail => mail.StartsWith("jane.doe@example.com: Reset your password"));
    }

    [Fact]
    public void PatKimCreatesAnOnlineAccount()
    {
        Assert.Equal(nameof(CreateAccountConfirmationPage), NewProcess.Session(backend, true,
            "CreateAccountCommand", "NameAsPerBill.Value = PAT KIM", "AccountNumber.Value = 200000000031", "NextCommand",
            "UserName.Value = PatKim", "Password.Value = Spring2025!", "ValidatePasswordEditingCompletedCommand", "ConfirmPassword.Value = Spring2025!",
            "Email.Value = pat@example.com", "ValidateEmailEditingCompletedCommand", "ConfirmEmail.Value = pat@example.com",
            "PhoneNumber.Value = 4255550188", "SelectedPhoneType.Value = Work", "IsTermsAndConditionsAccepted.Value = true", "SubmitCommand"));
        var pat = backend.Store.Customer("1000003");
        Assert.Equal(("patkim", "Spring2025!", "pat@example.com"), (S(pat["userName"]), S(pat["password"]), S(pat["email"])));
        Assert.Contains(A(pat["Phones"]), p => S(p["type"]) == "work" && S(p["number"]) == "4255550188");
    }

    [Fact]
    public void UnverifiedEmailIsVerifiedBeforeTheCustomerGoesOn()
    {
        Jane["emailVerified"] = false;
        // Verification is where the signed-in app starts: back leads nowhere.
        var transcript = NewProcess.Transcript(backend, [.. SignIn, "SignIn", "back", "tap btnSubmit"]);

        // signed in, the customer is asked first to confirm the saved address, then greeted
        Assert.Contains("page: EmailVerification \"Email Verification\"\n  Email.Value = \"jane.doe@example.com\"", transcript);
        Assert.DoesNotContain("page: HomePage", transcript);
        Assert.StartsWith("page: EmailVerificationGreeting", transcript[transcript.LastIndexOf("page: ")..]);
        Assert.True(B(Jane["emailVerified"]));
    }

    [Fact]
    public void SigningOutFromMyAccountReturnsToLanding()
    {
        var transcript = NewProcess.Transcript(backend, [.. Home, "tap MyAccount_AutoId", "SignoutCommand",
            "SignInCommand", "UserName.Value = samlee", "Password.Value = Winter2024!", "SignIn", "answer Ok", "tap MyAccount_AutoId"]);
        Assert.Contains("SitecoreContent.MAPLinkText = \"Saved applications\"", transcript);
        // Landing again, with the server's content: its buttons keep their texts
        var signedOut = transcript.LastIndexOf("page: " + nameof(LandingPage));
        Assert.True(signedOut > transcript.IndexOf("page: MyAccountPage"));
        var landing = transcript[signedOut..transcript.IndexOf("page: ", signedOut + 1)];
        foreach (var shown in new[] { "MyAccountSecLabel3 = \"No online account yet?\"", "MyAccountSecBtnLbl1 = \"Sign In\"", "MyAccountSecBtnLbl2 = \"Create Account\"",
            "MyAccountSecBtnLbl3 = \"Pay as Guest\"", "OutagesSecBtnLbl1 = \"Report an Outage\"" })
            Assert.Contains("SitecoreContent." + shown, landing);
        // the next customer's own account, with nothing left of the one signed out
        Assert.DoesNotContain("We're sorry, something went wrong", transcript);
        Assert.Contains("AccountNumber = \"200000000021\"", transcript[transcript.LastIndexOf("page: MyAccountPage")..]);
    }

    [Fact]
    public void ASignInNotRememberedEndsWithTheApp()
    {
        var transcript = NewProcess.Transcript(backend, [.. Home, "sleep", "relaunch"]);

        Assert.Contains("page: HomePage", transcript);
        Assert.StartsWith("page: LandingPage", transcript[transcript.LastIndexOf("page: ")..]);
    }

    [Fact]
    public void TheAccountPickedIsShownAgainAtTheNextLaunchWhenRemembered()
    {
        var shown = NewProcess.Transcript(backend, [.. SignIn, "IsRememberMeEnabled = true", "SignIn", "answer Ok", "back", "SelectedAccount = Accounts[1]", "sleep", "relaunch"]);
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
        var transcript = NewProcess.Transcript(backend, [.. Home, "SelectedAccount = Accounts[1]", "tap MyAccount_AutoId", "TapManageMyPremisesCommand",
            "PremisesModels[0].SelectedAction = Edit Mailing Address", "tap GO_AutoId",
            "EditEmailCommand", "Email.Value = jane.new@example.com", "VerifyEmail.Value = jane.new@example.com", "UpdateEmailButtonCommand", "answer OK",
            "EditPhoneNumbersCommand", "WorkPhoneNumber.Value = (206) 555-0199", "UpdatePhoneNumbersButtonCommand", "answer OK",
            "UserNameEditCommand", "CurrentUserName.Value = jane.doe2", "CurrentPassword.Value = Summer2024!", "UpdateUserNameButtonCommand", "answer OK",
            "PrimaryMailingEditAddressCommand", "Line1.Value = 500 Pine St", "City.Value = Seattle", "StateSelectedItem.Value = WA", "ZipCode.Value = 98101",
            "ValidateCommand", "tap Update", "SelectedAddress = Mailingaddressitems[0]", "tap Update", "answer OK",
            "PasswordEditCommand", "CurrentPassword.Value = Summer2024!", "NewPassword.Value = Autumn2025!", "ValidateNewPasswordEditingCompletedCommand",
            "ConfirmPassword.Value = Autumn2025!", "UpdatePasswordButtonCommand", "answer OK"]);
        Assert.Contains("AccountNumber = \"200000000011\"", transcript.Split("page: ").First(p => p.StartsWith(nameof(AccountInformationPage))));
        // the address is saved only once one of the validated addresses is picked
        Assert.Single(System.Text.RegularExpressions.Regex.Matches(transcript, @"\(Update can't be tapped now\)"));
        Assert.StartsWith("page: LandingPage", transcript[transcript.LastIndexOf("page: ")..]);
        Assert.Equal(("jane.new@example.com", false, "jane.doe2", "Autumn2025!"), (S(Jane["email"]), B(Jane["emailVerified"]), S(Jane["userName"]), S(Jane["password"])));
        Assert.Contains(A(Jane["Phones"]), p => S(p["type"]) == "work" && S(p["number"]) == "2065550199");
        Assert.Equal("500 PINE ST", S(Jane["MailingAddress"]["line_1"]), ignoreCase: true);
    }

    [Theory]
    [InlineData("Email is formatted incorrectly", "SignInCommand", "ForgotUsername", "Email.Value = jane.doe@example", "SubmitCommand")]
    [InlineData("alert: Alert / An online account already exists", "CreateAccountCommand", "NameAsPerBill.Value = JANE DOE", "AccountNumber.Value = 200000000011", "NextCommand")]
    [InlineData("alert: Alert / We don’t recognize the name", "CreateAccountCommand", "NameAsPerBill.Value = PAT LEE", "AccountNumber.Value = 200000000031", "NextCommand")]
    [InlineData("The password you entered is incorrect.", "SignInCommand", "UserName.Value = janedoe", "Password.Value = Summer2024!", "SignIn", "answer Ok",
        "tap MyAccount_AutoId", "TapMyAccountInfoCommand", "UserNameEditCommand", "CurrentUserName.Value = jane.doe2", "CurrentPassword.Value = Winter2024!", "UpdateUserNameButtonCommand")]
    public void TheUserIsToldWhatTheAppOrServerRefuses(string told, params string[] lines)
    {
        Assert.Contains(told, NewProcess.Transcript(backend, lines));
    }
}
