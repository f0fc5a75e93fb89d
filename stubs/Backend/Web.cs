// Stands in for the utility's web side that DALSALIN.MAUI reaches (part of stubs/Backend, see Backend.cs):
// the content service (Sitecore REST), the app-support JSON, the health check, the bill inserts, the
// payment pages (Paymentus), the pages opened with the customer's token (saved applications, usage) and
// the web site's FAQ, privacy policy and home pages.
using System.Net;
using System.Text.Json.Nodes;

namespace DALSALIN.Backend;

public static partial class Api
{
    // The page markers that PaymentusRedirectWebViewModel closes the payment page on.
    const string AuthUserDoneMarker = "4DCCBB81E632489CE052D7445D63A08F", GuestDoneMarker = "EB1BB29799344D58C06A2080C8A325F8";

    static void MapWeb(WebApplication app, Store s)
    {
        app.MapGet("/general-information.json", () => Ok(s.Data["appSupport"]));
        app.MapGet("/health", () => Ok(new { status = "Healthy" }));

        // Sitecore REST: each query answers the content items of its templates.
        var queries = new Dictionary<string, Func<string, bool>>
        {
            ["mobile"] = t => t != "Text", ["outage-map"] = t => t == "Outage Map", ["payment-arrangement"] = t => t == "PA Schedule Selector", ["oms-outage"] = t => t == "Text"
        };
        // A link to the web site is its host and path, to which the app adds the scheme: "{host}/..." in data.json.
        app.MapGet("/sitecore/api/content/{query}", (string query, HttpContext c) => queries.TryGetValue(query, out var wanted)
            ? Results.Content(System.Text.Json.JsonSerializer.Serialize(new { Results = s.All("content").Where(i => wanted(J.S(i["TemplateName"]))) },
                System.Text.Json.JsonSerializerOptions.Web).Replace("{host}", c.Request.Host.Value), "application/json")
            : Fail(404, "Unknown content query."));

        app.MapGet("/documents/inserts/{month}.pdf", (string month) =>
            Results.File(J.Pdf($"DALSALIN news for {month}", "Save energy: set your thermostat to 68F in winter.", "Report outages any time in the app."), "application/pdf"));

        // Payment pages: the token names the accounts; paying lowers the balance and records the payment.
        IResult PayPage(string token, string action)
        {
            if (token is null || !s.PaymentTokens.TryGetValue(token, out var t))
                return Page("Payment", "<p>This payment link has expired.</p>");
            var autopay = action?.Contains("autopay", StringComparison.OrdinalIgnoreCase) == true;
            var options = string.Concat(J.A(t["accounts"]).Select(J.S).Select(s.Account).Select(a =>
                $"<option value=\"{J.S(a["ContractAccountId"])}\"{(J.S(a["ContractAccountId"]) == J.S(t["selected"]) ? " selected" : "")}>{J.S(a["ContractAccountId"])}: ${J.Money(J.D(a["AmountDue"]))} due {J.S(a["DueDate"])}</option>"));
            var selected = s.Account(J.S(t["selected"]));
            return Page(autopay ? "Set up AutoPay" : "Make a payment",
                $"<form method=\"post\" action=\"/paymentus/pay\"><input type=\"hidden\" name=\"token\" value=\"{token}\"><input type=\"hidden\" name=\"action\" value=\"{WebUtility.HtmlEncode(action)}\">" +
                $"<select name=\"account\">{options}</select>" +
                (autopay ? "" : $"<input name=\"amount\" value=\"{J.Money(J.D(selected?["AmountDue"]))}\">") +
                $"<button type=\"submit\">{(autopay ? "Enroll" : "Pay")}</button></form>");
        }
        app.MapGet("/paymentus/guest", (HttpContext c) => PayPage(c.Request.Query["itok"], "MakePayment"));
        app.MapGet("/paymentus/{action}", (HttpContext c, string action) => PayPage(c.Request.Query["authToken"], action));
        app.MapPost("/paymentus/pay", async (HttpContext c) =>
        {
            var form = await c.Request.ReadFormAsync();
            if (!s.PaymentTokens.TryGetValue(form["token"].ToString(), out var t) || !J.A(t["accounts"]).Select(J.S).Contains(form["account"].ToString()))
                return Page("Payment", "<p>This payment link has expired.</p>");
            var a = s.Account(form["account"]);
            if (form["action"].ToString().Contains("autopay", StringComparison.OrdinalIgnoreCase))
                a["IsAutoPayEnabled"] = true;
            else
            {
                if (!decimal.TryParse(form["amount"], System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out var amount) || amount <= 0)
                    return Page("Make a payment", "<p>Please enter an amount greater than zero.</p>");
                a["AmountDue"] = J.D(a["AmountDue"]) - amount;
                a["PastDueAmount"] = Math.Max(0, J.D(a["PastDueAmount"]) - amount);
                J.A(a["payments"]).Add(new JsonObject { ["amount"] = -amount, ["postingDate"] = J.Day(DateTime.Today), ["paymentMethod"] = "Card" });
            }
            s.PaymentTokens.Remove(form["token"]);
            return Results.Redirect($"/paymentus/done/{(J.B(t["guest"]) ? GuestDoneMarker : AuthUserDoneMarker)}");
        });
        app.MapGet("/paymentus/done/{marker}", () => Page("Thank you", "<p>Your request is complete.</p>"));

        // SSO pages (saved applications on the web site, usage): the app posts or passes the JWT.
        async Task<IResult> Sso(HttpContext c, string title)
        {
            var token = c.Request.HasFormContentType ? (await c.Request.ReadFormAsync())["jwtToken"].ToString() : c.Request.Query["jwtToken"].ToString();
            if (s.UserOf(token) is not { } user)
                return Page(title, "<p>Please sign in.</p>");
            var rows = string.Concat(s.AccountsOf(user).SelectMany(a => J.A(a["statements"]).Select(st =>
                $"<tr><td>{J.S(a["ContractAccountId"])}</td><td>{J.S(st["statementDate"])}</td><td>${J.Money(J.D(st["statementAmount"]))}</td></tr>")));
            return Page(title, $"<p>Signed in as {WebUtility.HtmlEncode(J.S(user["userName"]))}.</p><table>{rows}</table>");
        }
        app.MapMethods("/auth/jwt", ["GET", "POST"], async (HttpContext c) => await Sso(c, "My applications"));
        app.MapMethods("/usage", ["GET", "POST"], async (HttpContext c) => await Sso(c, "My energy use"));

        app.MapGet("/faq/{**path}", (string path) =>
        {
            var items = s.All("content").Where(i => J.S(i["Link"]) == "/faq/" + path || J.S(i["MobileWebsiteUrl"]) == "/faq/" + path).ToList();
            return items.Count == 0 ? Page("Help Center", "<p>Page not found.</p>")
                : Page("Help Center", string.Concat(items.Select(i => $"<h2>{WebUtility.HtmlEncode(J.S(i["QuestionTitle"]) ?? J.S(i["Name"]))}</h2><p>{WebUtility.HtmlEncode(J.S(i["Answer"]))}</p>")));
        });
        app.MapGet("/privacy-policy", () => Page("Privacy Policy", "<p>We use your information only to provide and bill your service.</p>"));
        app.MapGet("/", () => Page("DALSALIN", "<p>Welcome. <a href=\"/privacy-policy\">Privacy Policy</a></p>"));
    }
}
