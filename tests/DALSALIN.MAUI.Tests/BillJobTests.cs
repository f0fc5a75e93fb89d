/*
 * Drives the app through billing and payment scenarios. Each test starts its own backend in
 * InitializeAsync and disposes it afterwards, so store edits and issued tokens never carry into
 * the next test. A test builds a script of step strings, usually prefixed with the sign-in steps
 * from SignedIn, and hands it to NewProcess with the backend. NewProcess returns a text
 * transcript, which the assertions search with regexes for page headers and property lines. They
 * also read the backend store for the state the server holds once the steps have run.
 */
using System.Globalization;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using DALSALIN.Backend;
using DALSALIN.MAUI.Views;

namespace DALSALIN.MAUI.Tests;

/// <summary>
/// The bill and payment jobs as a customer does them on the phone, from sign-in (or the landing page
/// for a guest), and what the server holds after.
/// </summary>
public class BillJobTests : IAsyncLifetime
{
    /// <summary>
    /// Assigned in InitializeAsync before each test runs. xUnit creates a new instance of the class
    /// for every test, so no backend is shared between tests.
    /// </summary>
    private Backend.Backend backend;

    public async Task InitializeAsync() => backend = await Backend.Backend.StartAsync();

    public async Task DisposeAsync() => await backend.DisposeAsync();

    /// <summary>
    /// Opens the sign-in form, fills both fields, submits and answers the prompt that follows with
    /// Ok, then appends the caller's steps. Every signed-in script therefore starts already past
    /// that prompt.
    /// </summary>
    private static string[] SignedIn(string user, string password, params string[] lines) =>
        ["tap Sign In", $"type Username = {user}", $"type Password = {password}", "tap Sign In", "answer Ok", .. lines];

    /// <summary>
    /// Signs in as the user who holds accounts 200000000011 and 200000000012, as the picks in the
    /// first test show.
    /// </summary>
    private static string[] Jane(params string[] lines) => SignedIn("janedoe", "Summer2024!", lines);

    private static string[] Sam(params string[] lines) => SignedIn("samlee", "Winter2024!", lines);

    /// <summary>
    /// Reads an account from the backend store, defaulting to the first user's primary account,
    /// which most assertions check.
    /// </summary>
    private JsonObject Account(string number = "200000000011") => backend.Store.Account(number);

    /// <summary>
    /// Matches every line that begins with 'page: ' and a word, and takes the last match with [^1].
    /// If the transcript has no page line, indexing the empty match collection throws.
    /// </summary>
    private static string LastPage(string transcript) => Regex.Matches(transcript, @"^page: (\w+)", RegexOptions.Multiline)[^1].Groups[1].Value;

    /// <summary>
    /// Property lines are two spaces, the name, ' = ' and an optionally quoted value. The optional
    /// quotes around the lazy group strip the quotes, so '  PdfFilePath = "/a/b.pdf"' yields
    /// /a/b.pdf. The name is escaped because names such as SaveSelectedBillingAndPaymentItem.Id
    /// contain dots.
    /// </summary>
    private static string Value(string transcript, string name) => Regex.Matches(transcript, $@"^  {Regex.Escape(name)} = ""?(.*?)""?$", RegexOptions.Multiline)[^1].Groups[1].Value;

    /// <summary>The payment page's token, which the server must hold for these accounts.</summary>
    private JsonObject PaymentToken(string transcript, string path)
    {
        // Captures the value of the single query parameter on the web line for this path on the
        // backend's address. If no such line exists, the group's value is empty before the store
        // lookup.
        var token = Regex.Match(transcript, $@"web: {Regex.Escape(backend.BaseAddress + path)}\?\w+=(\w+)").Groups[1].Value;
        return backend.Store.PaymentTokens[token];
    }

    [Fact]
    public void HomeShowsBalanceAndDueDate_TheBillOpensAsAPdf_AndAfterComingBackPayOpensThePaymentPage()
    {
        // The order of steps matters: the test switches to the second account and follows its
        // outage link, returns to the first account, opens the bill and comes back before paying,
        // so the last page is the payment page.
        var transcript = NewProcess.Transcript(backend, Jane("tap Version 1.0.0 (Prod)", "pick 200000000012", "tap My Outage 1", "back",
            "pick 200000000011", "tap View Current Bill (PDF)", "back", "tap Make a Payment"));

        // Formats the stored due date the way Home prints it, with an unpadded month and a
        // two-digit day, so month 3, day 5 becomes 3/05 followed by the year.
        var due = J.T(Account()["DueDate"]).Value.ToString("M/dd/yyyy", CultureInfo.InvariantCulture);
        Assert.Contains($"LatePaymentAlert1 = \"Due {due}\"", transcript);
        Assert.Contains("PaymentBalance = 142.37", transcript);
        // the second account owes nothing and has an outage at its address: no due date, and a link to its outage
        var second = transcript.Split("page: ").First(p => p.StartsWith(nameof(HomePage)) && p.Contains("AccountNumber = \"200000000012\""));
        Assert.DoesNotContain("  DueDate =", second);
        Assert.Contains("IsMyOutageVisible = True", second);
        Assert.Contains("page: OutagesPage", transcript);
        // the version, the outage link and the pay button show these texts
        Assert.DoesNotContain("(nothing to tap", transcript);
        // the statement downloaded into the app's documents (the page shows it only once the file is there)
        Assert.EndsWith("/Documents/Statements/91000011_ViewBill/Statement.pdf", Value(transcript, "PdfFilePath"));
        Assert.Equal(nameof(PaymentusRedirectWebPage), LastPage(transcript));
        // The token the payment page opened with must record the account selected at that moment,
        // which is the first account after switching back.
        Assert.Equal("200000000011", J.S(PaymentToken(transcript, "paymentus/makepayment")["selected"]));
    }

    [Fact]
    public void TheBillTabShowsTheBill_ItsHistoryFiltersSortsAndOpensAnOldBillsInsert()
    {
        // Finds the account's earliest statement. Its amount, formatted to two decimals in the
        // invariant culture, is the row text tapped later, and its document id names the insert
        // file.
        var oldest = J.A(Account()["statements"]).MinBy(s => J.T(s["statementDate"]));
        // The From date is today and the To date is two months earlier, a reversed range, which is
        // what raises the date-picker error asserted below.
        var transcript = NewProcess.Transcript(backend, Jane("tap MyBill_AutoId", "tap Payments received", "tap Billing and payment history",
            "tap Filter by date", $"type FromDate_AutoId = {DateTime.Today:yyyy-MM-dd}", $"type ToDate_AutoId = {DateTime.Today.AddMonths(-2):yyyy-MM-dd}", "tap Apply",
            "pick Bills", "tap Sort by date", "tap BillingAndPaymentList_AutoId 0",
            "tap $" + J.D(oldest["statementAmount"]).ToString("0.00", CultureInfo.InvariantCulture), "tap View Bill Insert"));

        Assert.Contains("TotalCurrentChargesString = \"$142.37\"", transcript);
        Assert.Contains("TotalCurrentBillPaymentsReceivedString = \"$0.00\"", transcript);
        Assert.Contains("PreviousTotalBalance = \"$128.90\"", transcript);
        Assert.Contains("IsDatePickerErrorVisible = True", transcript);
        Assert.Contains("DisplayedAccountHistory = [3 items]", transcript);
        // the payments row's caption, and the old bill's amount in dollars and cents
        Assert.DoesNotContain("(nothing to tap", transcript);
        Assert.Equal(J.S(oldest["statementDocumentId"]), Value(transcript, "SaveSelectedBillingAndPaymentItem.Id"));
        Assert.EndsWith($"/Statements/{J.S(oldest["statementDocumentId"])}_BillInsert/Statement.pdf", Value(transcript, "PdfFilePath"));
    }

    [Fact]
    public void AGuestPaysWithTheAccountNumberAndZip_AfterTheServerRefusesAWrongZip()
    {
        // The first ZIP code is refused with an alert, which is dismissed with OK; the second ZIP
        // code is typed over it and accepted.
        var transcript = NewProcess.Transcript(backend, "tap Pay as Guest", "type Account Number = 200000000031",
            "type ZIP Code = 98101", "tap Make a Payment", "answer OK", "type ZIP Code = 98201", "tap Make a Payment");

        Assert.Contains("alert: Alert / The account number and ZIP code don't match our records.", transcript);
        Assert.Equal(nameof(PaymentusRedirectWebPage), LastPage(transcript));
        Assert.True(J.B(PaymentToken(transcript, "paymentus/guest")["guest"]));
    }

    [Theory]
    [InlineData]
    // rows hidden by show less are still sent, with the dates they had
    [InlineData("tap SHOW LESS ▲", "tap SHOW MORE ▼", "tap SHOW LESS ▲")]
    public void AnArrangementIsMadeFromTheBill(params string[] shown)
    {
        // Session returns the name of the page the app ends on, which must be the arrangement page
        // once the terms are agreed.
        Assert.Equal(nameof(PaymentArrangementPage), NewProcess.Session(backend, true,
            Jane(["tap MyBill_AutoId", "tap Payment arrangement", .. shown, "tap I agree to the terms and conditions"])));

        // Single also checks that agreeing leaves exactly one active arrangement.
        var arrangement = J.A(Account()["arrangements"]).Single(p => J.S(p["status"]) == "active");
        var installments = J.A(arrangement["Installments"]);
        Assert.Equal(6, installments.Count);
        // The six installments must add up to the 142.37 balance exactly, so any uneven split must
        // still total to the cent.
        Assert.Equal(142.37m, installments.Sum(i => J.D(i["AmountDue"])));
    }

    [Fact]
    public void TheArrangementIsCancelledOnlyOnceConfirmed()
    {
        // Uses the second user, whose account 200000000021 is past due and already has an
        // arrangement. The first cancel prompt is answered NO and the second YES, CANCEL.
        var transcript = NewProcess.Transcript(backend, Sam("tap MyBill_AutoId", "tap Billing and payment history", "tap Payment Arrangement Enrollment", "tap NoAmount", "back",
            "tap Payment arrangement", "tap MakePaymentButton_AutoId",
            "tap Cancel Arrangement", "answer NO", "tap Cancel Arrangement", "answer YES, CANCEL"));

        // past due: Home shows the late-payment card
        var due = J.T(Account("200000000021")["DueDate"]).Value.ToString("M/dd/yyyy", CultureInfo.InvariantCulture);
        Assert.Contains($"LatePaymentAlert1 = \"As of {due}\"", transcript);
        Assert.Contains("IsLatePaymentCardVisible = True", transcript);
        // the history's arrangement row shows no amount, and the arrangement shows the page's own pay button only
        Assert.DoesNotContain("(nothing to tap: Payment Arrangement Enrollment)", transcript);
        // A '(nothing to tap: X)' note means the step found no such control, which is how these
        // lines show that a control is hidden.
        Assert.Contains("(nothing to tap: NoAmount)", transcript);
        Assert.Contains("(nothing to tap: MakePaymentButton_AutoId)", transcript);
        // declined, the arrangement stays on its page to be cancelled again
        Assert.Equal(2, Regex.Matches(transcript, "alert: Cancel Payment Arrangement").Count);
        Assert.Equal(nameof(PACancellationConfirmationPage), LastPage(transcript));
        // The account holds a single arrangement, now marked deactive only after the confirmed
        // cancel.
        Assert.Equal("deactive", J.S(J.A(Account("200000000021")["arrangements"]).Single()["status"]));
    }

    [Fact]
    public void MyAccountOpensUsageWithTheCustomersToken_AndBillSettingsChangeTheDueDateAndEnrollInEbillThenUnenroll()
    {
        var transcript = NewProcess.Transcript(backend, Jane("tap MyAccount_AutoId", "tap Power Usage", "back", "tap Bill Settings",
            "pick 8-14", "tap Request Change",
            "tap EnrollUnerollBtn_AutoId", "tap Sign Me Up", "tap OK",
            "tap EnrollUnerollBtn_AutoId", "tap Unenroll", "tap OK"));

        // Captures the posted usage form's target, its hidden token and its account id, in that
        // attribute order. Any change to attribute order or quoting stops the match.
        var form = Regex.Match(transcript, @"action=""([^""]+)""><input type=""hidden"" name=""jwtToken"" value=""([^""]+)""/><input type=""hidden"" name=""ContractAccountId"" value=""(\d+)""");
        Assert.Equal(backend.BaseAddress + "usage", form.Groups[1].Value);
        // The token in the form must resolve to the signed-in user in the store.
        Assert.Equal("janedoe", J.S(backend.Store.UserOf(form.Groups[2].Value)["userName"]));
        Assert.Equal("200000000011", form.Groups[3].Value);
        // Picking the 8-14 range stores due day 8.
        Assert.Equal("8", J.S(Account()["dueDay"]));
        Assert.Contains("IsChangeBillDueDateConfirmed = True", transcript);
        Assert.Contains("StatusMessage = \"You are enrolled in eBill.\"", transcript);
        // The account was enrolled and then unenrolled, so eBill ends off even though the enrolled
        // message appeared along the way.
        Assert.False(J.B(Account()["Ebill"]));
        Assert.Equal(nameof(BillSettingsPage), LastPage(transcript));
    }
}
