// Stands in for the utility's account micro APIs that DALSALIN.MAUI calls (part of stubs/Backend, see
// Backend.cs): accounts and balances, statements, their history and PDFs, bill inserts, payment history
// and payment tokens, eBill, the due date, mailing addresses, contracts, account history, notification
// preferences and payment arrangements, kept in the in-memory state seeded from data.json.
using System.Globalization;
using System.Text.Json.Nodes;

namespace DALSALIN.Backend;

public static partial class Api
{
    static readonly string[] Internal = ["bpId", "nameOnBill", "premiseId", "statements", "payments", "budgetBillHistory", "arrangements", "preferenceSets", "contacts", "dueDateChanged", "dueDay", "stopReason", "customerRole", "meterAccessNotes", "productEnrollments"];

    static void MapAccounts(WebApplication app, Store s)
    {
        JsonObject View(JsonObject a)
        {
            var view = a.DeepClone().AsObject();
            foreach (var key in Internal)
                view.Remove(key);
            view["Status"] = Status(a);
            view["ServiceAddress"] = s.Premise((long)J.D(a["premiseId"]))?["ServiceAddress"]?.DeepClone();
            view["MailingAddress"] = (a["MailingAddress"] ?? s.Customer(J.S(a["bpId"]))["MailingAddress"])?.DeepClone();
            return view;
        }

        On(app, s, "GET", "/accounts", r => Ok(new { accounts = s.AccountsOf(r.User).Select(View) }));
        OnAccount(app, s, "GET", "/accounts/{ca}", (r, a) => Ok(View(a)));
        OnAccount(app, s, "GET", "/accounts/{ca}/balance", (r, a) => Ok(new { amountDue = J.D(a["AmountDue"]), pastDue = J.D(a["PastDueAmount"]) }));

        OnAccount(app, s, "GET", "/v1/accounts/{ca}/device-locations", (r, a) =>
        {
            var p = s.Premise((long)J.D(a["premiseId"]));
            return Ok(new { deviceLocations = new[] { new { deviceLocationId = (long)J.D(p["deviceLocationId"]), meterId = J.S(p["meterId"]), serviceAddress = p["ServiceAddress"], serviceType = J.S(p["serviceType"]), disconnectedIndicator = Status(a) != "Active" } } });
        });

        OnAccount(app, s, "GET", "/accounts/{ca}/statement/history", (r, a) =>
        {
            var to = J.T(r["startDate"]) ?? DateTime.Today;
            var from = to.AddMonths(-(int.TryParse(r["monthsBack"], out var m) ? m : 24));
            return Ok(new
            {
                history = J.A(a["statements"]).Where(st => J.T(st["statementDate"]) is { } d && d >= from && d <= to.AddDays(1))
                    .Select(st => new { statementAmount = J.D(st["statementAmount"]), statementDate = J.S(st["statementDate"]), statementDocumentId = (long)J.D(st["statementDocumentId"]), dueDate = J.S(st["dueDate"]) })
            });
        });

        OnAccount(app, s, "GET", "/accounts/{ca}/payment/history", (r, a) => Ok(new
        {
            history = J.A(a["payments"]).OrderByDescending(p => J.T(p["postingDate"])).Select(p => new { amount = J.D(p["amount"]), postingDate = J.S(p["postingDate"]), paymentMethod = J.S(p["paymentMethod"]) })
        }));

        OnAccount(app, s, "GET", "/accounts/{ca}/statement", (r, a) =>
        {
            var statements = J.A(a["statements"]).OrderByDescending(st => J.T(st["statementDate"])).ToList();
            var last = statements.FirstOrDefault();
            var previous = statements.Skip(1).FirstOrDefault();
            return Ok(new
            {
                statementDetail = last is null ? null : new
                {
                    statementDate = J.S(last["statementDate"]), statementDueDate = J.S(last["dueDate"]), statementAmount = J.D(last["statementAmount"]),
                    statementDocumentId = (long)J.D(last["statementDocumentId"]),
                    previousStatementAmount = J.D(previous?["statementAmount"]), previousStatementDate = J.S(previous?["statementDate"]),
                    previousTotalBalance = J.D(previous?["statementAmount"]),
                    budgetBillCurrentBudgetBal = J.D(last["budgetBillCurrentBudgetBal"]),
                    totalElecCharges = J.D(last["totalElecCharges"]), totalGasCharges = J.D(last["totalGasCharges"]), totalLeaseCharges = J.D(last["totalLeaseCharges"]),
                    totalOtherCharges = J.D(last["totalOtherCharges"]), totalPledges = J.D(last["totalPledges"])
                }
            });
        });

        OnAccount(app, s, "GET", "/accounts/{ca}/bill-pay", (r, a) => Ok(new
        {
            AmountDue = J.Money(J.D(a["AmountDue"])), PostURL = r.Host + "/paymentus/", DueDate = J.S(a["DueDate"]), ClientId = "DALSALIN",
            EmailAddress = J.S(r.User["email"]), PaymentChannel = "Mob", Eligible = Status(a) == "Active",
            IneligibleReason = Status(a) == "Active" ? null : "The account isn't active."
        }));

        On(app, s, "POST", "/accounts/paymentToken", r =>
        {
            var ids = J.A(r.Body?["contractAccountIds"]).Select(J.S).ToList();
            var selected = J.S(r.Body?["selectedAccount"]);
            if (!ids.Contains(selected))
                ids.Add(selected);
            if (ids.Any(id => Owned(s, r, id) is null))
                return Fail(404, "We couldn't find that account.");
            return Ok(PaymentToken(s, r.Host + "/paymentus/", ids, selected, false));
        });

        On(app, s, "POST", "/accounts/guestPaymentToken", r =>
        {
            var a = s.Account(J.S(r.Body?["accountNumber"]));
            var zip = J.S(s.Premise((long)J.D(a?["premiseId"]))?["ServiceAddress"]?["postal_code"]);
            if (a is null || !J.Same(zip, J.S(r.Body["zipcode"])))
                return Fail(400, "The account number and ZIP code don't match our records.");
            if (!s.Sessions.Contains(J.S(r.Body["sessionId"]) ?? ""))
                return Fail(400, "The session has expired. Please try again.");
            return Ok(PaymentToken(s, r.Host + "/paymentus/guest", [J.S(a["ContractAccountId"])], J.S(a["ContractAccountId"]), true));
        }, open: true);

        On(app, s, "GET", "/v1/accounts/{ca}/documents/{statement}/{date}", r =>
        {
            var a = Owned(s, r, r["ca"]);
            var st = J.A(a?["statements"]).FirstOrDefault(x => J.S(x["statementDocumentId"]) == r["statement"]);
            if (st is null)
                return Fail(404, "We couldn't find that statement.");
            var p = s.Premise((long)J.D(a["premiseId"]));
            return Results.File(J.Pdf("DALSALIN statement", $"Account {J.S(a["ContractAccountId"])} - {J.S(a["nameOnBill"])}",
                $"{J.S(p["ServiceAddress"]["line_1"])}, {J.S(p["ServiceAddress"]["city"])}", $"Statement date: {J.S(st["statementDate"])}",
                $"Electric charges: ${J.Money(J.D(st["totalElecCharges"]))}", $"Gas charges: ${J.Money(J.D(st["totalGasCharges"]))}",
                $"Lease charges: ${J.Money(J.D(st["totalLeaseCharges"]))}", $"Other charges: ${J.Money(J.D(st["totalOtherCharges"]))}",
                $"Amount due: ${J.Money(J.D(st["statementAmount"]))}", $"Due date: {J.S(st["dueDate"])}"), "application/pdf");
        });

        On(app, s, "GET", "/v1/documents/inserts/{month}", r => DateTime.TryParseExact(r["month"], "yyyy-MM", CultureInfo.InvariantCulture, DateTimeStyles.None, out _)
            ? Ok(new { insertDocumentLink = $"{r.Host}/documents/inserts/{r["month"]}.pdf" })
            : Fail(404, "No bill insert for that month."));

        IResult EBill(JsonObject a, bool enroll)
        {
            if (J.B(a["Ebill"]) == enroll)
                return Ok(new { successful = false, billConsolidator = J.S(a["billConsolidator"]), statusCode = "409", message = enroll ? "The account is already enrolled in eBill." : "The account is not enrolled in eBill." });
            a["Ebill"] = enroll;
            a["billConsolidator"] = enroll ? "DALSALIN Email" : ""; // how the bills go out: by the utility's email, or on paper
            return Ok(new { successful = true, billConsolidator = J.S(a["billConsolidator"]), statusCode = "200", message = enroll ? "Enrolled in eBill." : "Unenrolled from eBill." });
        }
        OnAccount(app, s, "POST", "/accounts/{ca}/ebill/enroll", (r, a) => EBill(a, true));
        OnAccount(app, s, "POST", "/accounts/{ca}/ebill/unenroll", (r, a) => EBill(a, false));

        OnAccount(app, s, "GET", "/accounts/{ca}/due-date/eligibility", (r, a) =>
        {
            var reason = DueDateBlock(a);
            return Ok(new
            {
                isEligible = reason is null, reason, reasonCode = reason is null ? null : "01",
                eligibleDateRanges = reason is null ? new[] { ("1", "7"), ("8", "14"), ("15", "21"), ("22", "28") }.Select(d => new { Fromdate = d.Item1, Todate = d.Item2 }) : null
            });
        });
        OnAccount(app, s, "POST", "/accounts/{ca}/due-date", (r, a) =>
        {
            if (DueDateBlock(a) != null
                || !int.TryParse(r["fromDate"], out var from) || !int.TryParse(r["toDate"], out var to) || from < 1 || to > 28 || from > to)
                return Ok(new { success = false, nextStatementDueDate = (string)null });
            var next = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1).AddMonths(1).AddDays(from - 1);
            a["dueDateChanged"] = J.Day(DateTime.Today);
            a["dueDay"] = from;
            return Ok(new { success = true, nextStatementDueDate = J.Day(next) });
        });

        OnAccount(app, s, "PUT", "/accounts/{ca}/mailing-address", (r, a) =>
        {
            if (Address(r.Body) is not { } address)
                return Fail(400, "Please enter a complete mailing address.");
            a["MailingAddress"] = address;
            return Results.NoContent();
        });
        OnAccount(app, s, "DELETE", "/accounts/{ca}/mailing-address", (r, a) =>
        {
            a["MailingAddress"] = null;
            return Ok(new { IsDeleted = true });
        });

        OnAccount(app, s, "GET", "/accounts/{ca}/contracts", (r, a) => Ok(new
        {
            contractItems = new[]
            {
                new
                {
                    PremiseID = (long)J.D(a["premiseId"]), SecDepositAmt = 0m, BusinessAgreementID = J.S(a["ContractAccountId"]),
                    AllowMODteFrom = J.Day(DateTime.Today), AllowMODteTo = J.Day(DateTime.Today.AddDays(30)),
                    AllowMIDteFrom = J.Day(DateTime.Today), AllowMIDteTo = J.Day(DateTime.Today.AddDays(60))
                }
            }
        }));

        OnAccount(app, s, "GET", "/accounts/{ca}/account-history", (r, a) => Ok(new { orchestartionResponse = History(a).OrderByDescending(h => J.T(h["activityDate"])) }));
        OnAccount(app, s, "GET", "/accounts/{ca}/budget-bill/history", (r, a) => Ok(new { history = a["budgetBillHistory"] }));
        OnAccount(app, s, "GET", "/accounts/{ca}/installment/payment-arrangement/history", (r, a) => Ok(new { installmentsData = J.A(a["arrangements"]).Select(ArrangementDetail) }));
        OnAccount(app, s, "GET", "/accounts/{ca}/installment/payment-arrangement/{pa}", (r, a) =>
            Ok(J.A(a["arrangements"]).Where(p => J.S(p["PaymentArrangementId"]) == r["pa"]).Select(ArrangementDetail)));

        // Notification preferences: the sets are made from the customer's contacts the first time.
        OnAccount(app, s, "GET", "/accounts/{ca}/preferences", (r, a) =>
        {
            Preferences(a).ToList();
            return Ok(new { preferenceSets = a["preferenceSets"] });
        });
        OnAccount(app, s, "GET", "/accounts/{ca}/preferences/usagealerts", (r, a) =>
        {
            var amounts = J.A(a["statements"]).Select(st => J.D(st["statementAmount"])).ToList();
            var active = Status(a) == "Active";
            return Ok(new
            {
                suggestedThreshold = amounts.Count > 0 ? Math.Round(amounts.Average() * 1.2m) : 100m, minThreshold = 10m, maxThreshold = 2000m,
                isEligible = active, ineligibleReason = active ? null : "Usage alerts need an active account."
            });
        });
        IResult SetPreference(Req r, JsonObject a, bool noContent)
        {
            if (!UpdatePreference(a, r.Body))
                return Fail(400, "Unknown preference.");
            return noContent ? Results.NoContent() : Results.Ok();
        }
        OnAccount(app, s, "PUT", "/accounts/{ca}/preference", (r, a) => SetPreference(r, a, true));
        OnAccount(app, s, "PUT", "/accounts/{ca}/preferences", (r, a) => SetPreference(r, a, false));
        On(app, s, "PUT", "/accounts/preferences", r =>
        {
            var prefs = J.A(r.Body).SelectMany(set => J.A(set["preferences"])).ToList();
            if (prefs.Any(p => Owned(s, r, J.S(p["contractAccountId"])) is null))
                return Fail(404, "We couldn't find that account.");
            // Applied to all: each of the customer's accounts takes the posted preferences.
            return prefs.All(p => s.AccountsOf(r.User).All(a => UpdatePreference(a, p))) ? Results.NoContent() : Fail(400, "Unknown preference.");
        });

        // Payment arrangements.
        OnAccount(app, s, "GET", "/accounts/{ca}/payment-arrangements", (r, a) => Ok(J.A(a["arrangements"]).Where(p => J.S(p["status"]) == "active").Select(p => new
        {
            PaymentArrangementId = (long)J.D(p["PaymentArrangementId"]),
            ArrangementDetails = new
            {
                ArrangementType = J.S(p["ArrangementType"]),
                Installments = J.A(p["Installments"]).Select(i => new { DueDate = J.T(i["DueDate"]).Value.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), AmountDue = J.D(i["AmountDue"]), SerialId = (int)J.D(i["SerialId"]) })
            },
            Reason = (string)null, ReasonCode = (string)null
        })));

        OnAccount(app, s, "GET", "/accounts/{ca}/payment-arrangements/eligibility", (r, a) =>
        {
            var frequency = r["frequency"] ?? "M";
            var count = int.TryParse(r["numberOfInstallments"], out var n) ? n : 6;
            var (code, reason) = ArrangementEligibility(s, a);
            var permitted = frequency == "W" ? 48 : frequency == "B" ? 24 : 12;
            return Ok(new
            {
                status = "Success", installmentPlanType = r["installmentPlanType"] ?? "05", frequency, eligibility = code is null ? "Y" : "N", reasonCode = code, reason,
                numberOfInstallmentPermitted = permitted,
                installments = code is null ? Installments(J.D(a["AmountDue"]), frequency, Math.Clamp(count, 2, permitted)).Select(i => new { payment = J.Money(i.Amount), dueDate = J.Day(i.Due) }) : null
            });
        });

        OnAccount(app, s, "POST", "/accounts/{ca}/payment-arrangements", (r, a) =>
        {
            var (code, reason) = ArrangementEligibility(s, a);
            var installments = J.A(r.Body?["Installments"]).Select(i => (Amount: J.D(i["Payment"]), Due: J.T(i["DueDate"]))).ToList();
            if (code is null && (installments.Count < 2 || installments.Any(i => i.Due is null || i.Due < DateTime.Today) || installments.Sum(i => i.Amount) < J.D(a["AmountDue"]) - 0.005m))
                (code, reason) = ("123", "The installments must cover the balance, with due dates from today on.");
            if (code != null)
                return Ok(new { PaymentArrangementId = 0L, installments = (object)null, Reason = reason, ReasonCode = code });
            var id = s.NextId(7200000);
            var serial = 1;
            J.A(a["arrangements"]).Add(new JsonObject
            {
                ["PaymentArrangementId"] = id, ["ArrangementType"] = J.S(r.Body["ArrangementType"]) ?? "05", ["status"] = "active", ["frequency"] = J.S(r.Body["Frequency"]),
                ["created"] = J.Day(DateTime.Today),
                ["Installments"] = new JsonArray(installments.Select(i => (JsonNode)new JsonObject { ["SerialId"] = serial++, ["DueDate"] = J.Day(i.Due.Value), ["AmountDue"] = i.Amount }).ToArray())
            });
            return Ok(new { PaymentArrangementId = id, installments = installments.Select(i => new { payment = J.Money(i.Amount), dueDate = J.Day(i.Due.Value) }), Reason = (string)null, ReasonCode = (string)null });
        });

        OnAccount(app, s, "POST", "/accounts/{ca}/payment-arrangements/{pa}/cancel", (r, a) =>
        {
            var pa = J.A(a["arrangements"]).FirstOrDefault(p => J.S(p["PaymentArrangementId"]) == r["pa"] && J.S(p["status"]) == "active");
            if (pa is null)
                return Fail(400, "There is no active payment arrangement to cancel.");
            pa["status"] = "deactive";
            pa["cancelled"] = J.Day(DateTime.Today);
            return Ok(new { statementAmountDue = J.D(a["AmountDue"]), statementDueDate = J.S(a["DueDate"]) });
        });
    }

    static string Status(JsonObject a) => J.T(a["StopDate"]) is { } stop && stop <= DateTime.Today ? "Inactive" : J.S(a["Status"]);

    static object PaymentToken(Store s, string redirect, List<string> accounts, string selected, bool guest)
    {
        var token = Guid.NewGuid().ToString("N");
        s.PaymentTokens[token] = new JsonObject { ["accounts"] = new JsonArray(accounts.Select(x => (JsonNode)x).ToArray()), ["selected"] = selected, ["guest"] = guest };
        return new { RedirectURL = redirect, SSOToken = token };
    }

    /// <summary>Why the due date can't be changed, or null when it can.</summary>
    static string DueDateBlock(JsonObject a) =>
        Status(a) != "Active" ? "The account isn't active."
        : J.D(a["PastDueAmount"]) > 0 ? "Please pay the past-due balance first."
        : J.T(a["dueDateChanged"]) is { } changed && changed > DateTime.Today.AddYears(-1) ? "The due date was changed in the last 12 months."
        : null;

    /// <summary>The reason code (as Constants.PaymentArrangementEligiblityCodes names them) that
    /// makes the account ineligible, or null when it is eligible.</summary>
    static (string, string) ArrangementEligibility(Store s, JsonObject a)
    {
        var arrangements = J.A(a["arrangements"]);
        if (Status(a) != "Active") return ("106", "The account status is not valid for an arrangement.");
        if (arrangements.Any(p => J.S(p["status"]) == "active")) return ("108", "The account already has an active arrangement.");
        if (arrangements.Count(p => J.S(p["status"]) == "deactive" && J.T(p["cancelled"]) > DateTime.Today.AddYears(-1)) >= 3) return ("110", "More than 3 arrangements were closed in the last 12 months.");
        if (!string.IsNullOrEmpty(J.S(a["DunningStatus"]))) return ("115", "The account is in collections.");
        if (J.B(a["IsAutoPayEnabled"])) return ("116", "The account is enrolled in AutoPay.");
        if (J.B(s.Customer(J.S(a["bpId"]))?["FraudCheck"])) return ("117", "The account has a fraud hold.");
        if (J.D(a["AmountDue"]) < 1) return ("118", "The balance is less than $1.");
        return (null, null);
    }

    static IEnumerable<(decimal Amount, DateTime Due)> Installments(decimal balance, string frequency, int count)
    {
        var each = Math.Floor(balance / count * 100) / 100;
        for (int i = 0; i < count; i++)
        {
            // The first is due within the week, the app's first choice of dates; the rest follow it.
            var first = DateTime.Today.AddDays(7);
            var due = frequency == "W" ? first.AddDays(7 * i) : frequency == "B" ? first.AddDays(14 * i) : first.AddMonths(i);
            yield return (i == count - 1 ? balance - each * (count - 1) : each, due);
        }
    }

    static object ArrangementDetail(JsonNode p) => new
    {
        paymentArrangementId = J.D(p["PaymentArrangementId"]),
        arrangementDetails = new { arrrangementType = J.S(p["ArrangementType"]), installments = J.A(p["Installments"]).Select(i => new { dueDate = J.S(i["DueDate"]), amountDue = J.D(i["AmountDue"]) }) }
    };

    static IEnumerable<JsonObject> History(JsonObject a)
    {
        foreach (var st in J.A(a["statements"]))
            yield return new JsonObject
            {
                ["type"] = "Bill due", ["id"] = J.S(st["statementDocumentId"]), ["activityDate"] = J.S(st["statementDate"]), ["activityType"] = "bill", ["dueDate"] = J.S(st["dueDate"]),
                ["amount"] = J.D(st["statementAmount"]), ["status"] = "Posted", ["channel"] = "", ["FinalBill"] = J.B(st["FinalBill"]), ["CorrectedBill"] = false, ["CancelledBill"] = false
            };
        foreach (var p in J.A(a["payments"]))
            yield return new JsonObject { ["type"] = "Payment", ["activityDate"] = J.S(p["postingDate"]), ["activityType"] = "payment", ["amount"] = Math.Abs(J.D(p["amount"])), ["status"] = "Posted", ["channel"] = J.S(p["paymentMethod"]) };
        foreach (var b in J.A(a["budgetBillHistory"]))
            yield return new JsonObject { ["type"] = "BudgetBill", ["activityDate"] = J.S(b["date"]), ["activityType"] = J.S(b["action"]), ["amount"] = J.D(b["amount"]) };
        foreach (var p in J.A(a["arrangements"]))
        {
            var total = J.A(p["Installments"]).Sum(i => J.D(i["AmountDue"]));
            yield return new JsonObject { ["type"] = "PaymentArrangement", ["id"] = J.S(p["PaymentArrangementId"]), ["activityDate"] = J.S(p["created"]), ["activityType"] = "active", ["amount"] = total };
            if (J.S(p["status"]) == "deactive")
                yield return new JsonObject { ["type"] = "PaymentArrangement", ["id"] = J.S(p["PaymentArrangementId"]), ["activityDate"] = J.S(p["cancelled"]), ["activityType"] = "deactive", ["amount"] = total };
        }
    }

    static readonly (string Type, string[] Channels)[] PreferenceKinds =
        [("UOUTAGE", ["EMAIL", "SMS", "CALLME", "PUSH"]), ("ACCTSERV", ["SMS", "PUSH"]), ("USGALT", ["EMAIL", "SMS"]), ("BILLING", ["EMAIL", "SMS"]), ("PROMO", ["EMAIL"])];

    /// <summary>Every preference of the account; the sets are made on first use, only outage email on.</summary>
    static IEnumerable<JsonObject> Preferences(JsonObject a)
    {
        if (a["preferenceSets"] is null)
        {
            var c = a.Root["customers"].AsArray().First(x => J.S(x["bpId"]) == J.S(a["bpId"]));
            var phone = J.A(c["Phones"]).Select(p => J.S(p["number"])).FirstOrDefault(n => n != "0");
            a["preferenceSets"] = new JsonArray(PreferenceKinds.Select(k => (JsonNode)new JsonObject
            {
                ["preferenceType"] = k.Type,
                ["preferences"] = new JsonArray(k.Channels.Select(ch => (JsonNode)new JsonObject
                {
                    ["bpId"] = (int)J.D(a["bpId"]), ["contractAccountId"] = (long)J.D(a["ContractAccountId"]), ["sourceId"] = 0, ["category"] = "NOTIFICATION", ["subCategory"] = k.Type,
                    ["sourceSystem"] = "MOB", ["preferenceType"] = k.Type, ["channel"] = ch, ["contactType"] = ch == "EMAIL" ? "EMAIL" : ch == "PUSH" ? "DEVICE" : "PHONE",
                    ["contactFrequency"] = 0, ["contactValue"] = ch == "EMAIL" ? J.S(c["email"]) : ch == "PUSH" ? "" : phone,
                    ["isSubscribed"] = k.Type == "UOUTAGE" && ch == "EMAIL", ["doNotDisturb"] = false, ["doNotDisturbStart"] = "22:00", ["doNotDisturbEnd"] = "07:00",
                    ["mobileDeviceTokens"] = new JsonArray(), ["primaryBpId"] = (double)J.D(a["bpId"]),
                    ["attributes"] = k.Type == "USGALT" ? new JsonObject { ["threshold"] = "150" } : new JsonObject(),
                    ["createdDate"] = J.Day(DateTime.Today), ["lastUpdated"] = J.Day(DateTime.Today)
                }).ToArray())
            }).ToArray());
        }
        return J.A(a["preferenceSets"]).SelectMany(set => J.A(set["preferences"])).Select(p => p.AsObject());
    }

    /// <summary>Stores a posted preference over the account's one of the same type and channel.</summary>
    static bool UpdatePreference(JsonObject a, JsonNode posted)
    {
        var type = J.S(posted?["preferenceType"]);
        var channel = J.S(posted?["channel"]);
        var set = Preferences(a).Select(p => p.Parent.AsArray()).FirstOrDefault(list => list.Any(p => J.S(p["preferenceType"]) == type));
        if (set is null || channel is null)
            return false;
        var copy = posted.DeepClone().AsObject();
        copy["contractAccountId"] = (long)J.D(a["ContractAccountId"]);
        copy["attributes"] ??= new JsonObject();
        copy["lastUpdated"] = J.Day(DateTime.Today);
        if (set.FirstOrDefault(p => J.S(p["channel"]) == channel) is { } old)
            set.Remove(old);
        set.Add(copy);
        return true;
    }
}
