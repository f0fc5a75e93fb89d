// Stands in for the utility's outage and service micro APIs that DALSALIN.MAUI calls (part of
// stubs/Backend, see Backend.cs): outage events and statuses, outage reports and subscriptions, address
// checks and search, the map service's geocoder, premises and installations, start / stop / move
// service and the saved applications.
using System.Globalization;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace DALSALIN.Backend;

public static partial class Api
{
    static void MapOutagesAndService(WebApplication app, Store s)
    {
        IEnumerable<JsonObject> Active() => s.All("outages").Where(e => J.S(e["Status"]) != "Restored");

        // The active event whose area holds the device location: listed in it, or inside its outline.
        JsonObject EventAt(JsonObject premise) => Active().FirstOrDefault(e =>
            J.A(e["deviceLocations"]).Any(d => J.D(d) == J.D(premise["deviceLocationId"])) || Inside(J.A(e["Points"]), J.D(premise["latitude"]), J.D(premise["longitude"])));

        On(app, s, "GET", "/v1/outages/events", r => Ok(new
        {
            MapEvents = Active().Select(e =>
            {
                var view = e.DeepClone().AsObject();
                view.Remove("deviceLocations");
                view["Name"] = J.S(e["AreaName"]);
                return view;
            }),
            LastUpdated = J.Time(DateTime.Now),
            OutageMapDownTime = s.Data["outageMap"]
        }), open: true);

        On(app, s, "GET", "/outages/statuses", r => Ok(new { OutageStatuses = s.Data["outageStatuses"] }), open: true);

        On(app, s, "GET", "/outages/usage-points/{dl}/status", r =>
        {
            var premise = long.TryParse(r["dl"], out var dl) ? s.PremiseOfDevice(dl) : null;
            if (premise is null)
                return Ok(new { status = new { outageEventToken = "CUSTOMER NOT FOUND IN PO_CUSTOMER" } });
            if (EventAt(premise) is not { } e)
                return Ok(new { status = new { outageEventToken = "NO KNOWN OUTAGE" } });
            return Ok(new
            {
                status = new
                {
                    etr = J.S(e["EstimatedRestoreDateTime"]), startTime = J.S(e["StartDateTime"]), cause = J.S(e["Cause"]), subCause = J.S(e["SubCause"]),
                    outageEventToken = J.S(e["OutageEventId"]), customersAffected = J.S(e["CustomersAffected"]),
                    latitude = J.S(e["Latitude"]), longitude = J.S(e["Longitude"]), lastUpdated = J.S(e["LastUpdated"]), planned = J.B(e["Planned"]),
                    orderType = J.S(e["OrderType"]), outageEventId = J.S(e["OutageEventId"]), mapCategory = J.S(e["MapCategory"]), status = J.S(e["Status"]),
                    plannedStartDateTime = J.S(e["PlannedStartDateTime"])
                }
            });
        });

        // A report joins the event over the address, or opens a new one there.
        IResult Report(Req r, bool mustOwn)
        {
            var dl = (long)J.D(r.Body?["DeviceLocationId"]);
            var premise = s.PremiseOfDevice(dl);
            if (premise is null || mustOwn && !s.AccountsOf(r.User).Any(a => J.D(a["premiseId"]) == J.D(premise["PremiseId"])))
                return Ok(new { success = false, message = "We couldn't find that address." });
            var e = EventAt(premise);
            if (e is null)
            {
                double lat = (double)J.D(premise["latitude"]), lng = (double)J.D(premise["longitude"]);
                e = new JsonObject
                {
                    ["OutageEventId"] = "R-" + s.NextId(6000), ["AreaName"] = J.S(premise["ServiceAddress"]["city"]), ["MapCategory"] = "Outage", ["Planned"] = false,
                    ["OrderType"] = "Unplanned", ["Status"] = "Reported", ["Cause"] = "Under investigation", ["SubCause"] = "", ["CustomersAffected"] = 0,
                    ["Latitude"] = lat, ["Longitude"] = lng, ["StartDateTime"] = J.Time(DateTime.Now), ["EstimatedRestoreDateTime"] = J.Time(DateTime.Now.AddHours(4)),
                    ["deviceLocations"] = new JsonArray(),
                    ["Points"] = new JsonArray(new[] { (0.002, -0.002), (0.002, 0.002), (-0.002, 0.002), (-0.002, -0.002) }
                        .Select(d => (JsonNode)new JsonObject { ["Latitude"] = lat + d.Item1, ["Longitude"] = lng + d.Item2 }).ToArray())
                };
                s.List("outages").Add(e);
            }
            var listed = e["deviceLocations"].AsArray();
            if (!listed.Any(d => J.D(d) == dl))
            {
                listed.Add(dl);
                e["CustomersAffected"] = (int)J.D(e["CustomersAffected"]) + 1;
            }
            e["LastUpdated"] = J.Time(DateTime.Now);
            s.List("reports").Add(new JsonObject { ["deviceLocationId"] = dl, ["callbackNumber"] = J.S(r.Body["CallbackNumber"]), ["outageEventId"] = J.S(e["OutageEventId"]), ["reported"] = J.Time(DateTime.Now) });
            return Ok(new { success = true, message = "Thank you. Your outage has been reported." });
        }
        On(app, s, "POST", "/outages/report", r => Report(r, true));
        On(app, s, "POST", "/outages/report/guest", r => s.Sessions.Contains(J.S(r.Body?["SessionId"]) ?? "")
            ? Report(r, false)
            : Ok(new { success = false, message = "The session has expired. Please try again." }), open: true);

        On(app, s, "POST", "/outages/subscriptions", r =>
        {
            if (s.PremiseOfDevice((long)J.D(r.Body?["deviceLocationId"])) is null)
                return Fail(404, "We couldn't find that address.");
            s.List("subscriptions").Add(r.Body.DeepClone());
            return Ok(new { success = true });
        }, open: true);

        On(app, s, "POST", "/outages/subscriptions/event", r =>
        {
            if (!Active().Any(e => J.S(e["OutageEventId"]) == J.S(r.Body?["orderId"])))
                return Fail(404, "We couldn't find that outage.");
            s.List("subscriptions").Add(r.Body.DeepClone());
            return Ok(new { success = true });
        }, open: true);

        // Service address look-ups search the stored premises.
        IResult Addresses(Req r)
        {
            var found = s.All("premises").Where(p => Matches(p["ServiceAddress"], r.Body)).Select(p => new
            {
                address1 = J.S(p["ServiceAddress"]["line_1"]), address2 = J.S(p["ServiceAddress"]["line_2"]), city = J.S(p["ServiceAddress"]["city"]),
                postalCode = J.S(p["ServiceAddress"]["postal_code"]), premiseId = J.S(p["PremiseId"]), deviceLocationId = J.S(p["deviceLocationId"])
            }).ToList();
            return Ok(new { ServiceAddresses = found, ErrorCode = found.Count == 0 ? "ADDRESS_NOT_FOUND" : null });
        }
        On(app, s, "POST", "/outages/verify-address", Addresses, open: true);
        On(app, s, "POST", "/addresses/validate", Addresses, open: true);

        On(app, s, "POST", "/addresses/validate-mailing", r =>
        {
            var b = r.Body;
            var country = (J.S(b?["country"]) ?? "US").Trim().ToUpperInvariant();
            var state = J.S(b?["stateOrProvince"])?.Trim().ToUpperInvariant();
            var postal = J.S(b?["postalCode"])?.Trim().ToUpperInvariant() ?? "";
            var valid = !string.IsNullOrWhiteSpace(J.S(b?["address1"])) && !string.IsNullOrWhiteSpace(J.S(b?["city"]))
                && s.Data["countries"].AsObject().ContainsKey(country)
                && (string.IsNullOrEmpty(state) || s.Data["states"].AsObject().ContainsKey(state))
                && Regex.IsMatch(postal, country == "CA" ? @"^[A-Z]\d[A-Z] ?\d[A-Z]\d$" : @"^\d{5}(-\d{4})?$");
            return Ok(new
            {
                isValid = valid,
                address = new
                {
                    address1 = J.S(b?["address1"])?.Trim(), address2 = J.S(b?["address2"])?.Trim(), city = J.S(b?["city"])?.Trim(), postalCode = postal,
                    stateOrProvince = state, country, care_of = J.S(b?["care_of"])
                }
            });
        }, open: true);

        On(app, s, "GET", "/addresses/states", r => Ok(s.Data["states"]), open: true);
        On(app, s, "GET", "/addresses/countries", r => Ok(s.Data["countries"]), open: true);

        // Autocomplete: the app sends "(word |word*) " per word; every word must begin a word of the address.
        app.MapGet("/addresses/search", (HttpContext c) =>
        {
            var words = Regex.Matches(c.Request.Query["q"].ToString(), @"\(([^ |()]+) \|").Select(m => m.Groups[1].Value.ToUpperInvariant()).ToList();
            var hits = s.All("premises").Where(p => words.Count > 0 && words.All(w => Words(p["ServiceAddress"]).Any(x => x.StartsWith(w)))).Select(p =>
            {
                var a = p["ServiceAddress"];
                var line = J.S(a["line_1"]);
                var full = string.Join(", ", new[] { (line + " " + J.S(a["line_2"])).Trim(), J.S(a["city"]), J.S(a["postal_code"]) });
                return new { id = J.S(p["PremiseId"]), fields = new { full_address = full, house = line.Split(' ')[0], street = line[(line.IndexOf(' ') + 1)..], unit = J.S(a["line_2"]), city = J.S(a["city"]), postal = J.S(a["postal_code"]) } };
            });
            return Ok(new { hits = new { found = hits.Count(), hit = hits } });
        });

        // The map service's geocoder that the phone asks: the stored premises whose address words the text holds.
        app.MapGet("/geocode", (HttpContext c) =>
        {
            var words = Words(new JsonObject { ["line_1"] = c.Request.Query["address"].ToString() }).ToHashSet();
            return Ok(s.All("premises").Where(p => Words(p["ServiceAddress"]).All(words.Contains))
                .Select(p => new { latitude = J.D(p["latitude"]), longitude = J.D(p["longitude"]) }));
        });

        // Premises and installations.
        bool Occupied(JsonObject premise) => s.All("accounts").Any(a => J.D(a["premiseId"]) == J.D(premise["PremiseId"]) && J.T(a["StopDate"]) is null);

        On(app, s, "GET", "/customer/premises/{bp}", r => r["bp"] != J.S(r.User["bpId"])
            ? Fail(403, "That customer is not signed in.")
            : Ok(new
            {
                premises = s.AccountsOf(r.User).Select(a => new
                {
                    serviceAddress = s.Premise((long)J.D(a["premiseId"]))["ServiceAddress"], installationAccountNumber = J.S(a["ContractAccountId"]),
                    contractAccountStartDate = J.T(a["StartDate"])?.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture), contractAccountEndDate = J.T(a["StopDate"])?.ToString("MM/dd/yyyy", CultureInfo.InvariantCulture)
                })
            }));

        On(app, s, "GET", "/premises/{id}/installations", r =>
        {
            if (!long.TryParse(r["id"], out var id) || s.Premise(id) is not { } p)
                return Fail(404, "We couldn't find that premise.");
            var here = s.All("accounts").Where(a => J.D(a["premiseId"]) == id).ToList();
            var stop = here.Select(a => J.T(a["StopDate"])).Where(d => d != null).DefaultIfEmpty(DateTime.Today).Max();
            var from = stop > DateTime.Today ? stop.Value : DateTime.Today;
            // The current or last customer here: whose fraud hold, disconnection and pending start the premise rules read.
            var last = here.OrderBy(a => J.T(a["StopDate"]) ?? DateTime.MaxValue).LastOrDefault();
            var pending = here.Select(a => J.T(a["StartDate"])).Where(d => d > DateTime.Today).Min();
            return Ok(new
            {
                PremiseId = id, ReconnectFee = J.D(p["ReconnectFee"]), PremiseType = J.S(p["PremiseType"]), StormModeAct = J.S(p["StormModeAct"]),
                IneligibleForMovein = Occupied(p), ServiceAddress = p["ServiceAddress"],
                Installations = J.A(p["Installations"]).Select(i => new
                {
                    InstallationId = (long)J.D(i["InstallationId"]), Lease = J.S(i["Lease"]), LeaseAmount = J.D(i["LeaseAmount"]), LeaseType = J.S(i["LeaseType"]),
                    DivisionId = J.S(i["DivisionId"]), DisconnectStatus = J.S(i["DisconnectStatus"]), StreetLight = J.S(i["StreetLight"]),
                    MoveInDateFrom = J.Day(from), MoveInDateTo = J.Day(from.AddDays(60)), MeterNumbers = i["MeterNumbers"],
                    IneligibleForMovein = Occupied(p), FraudExists = last != null && J.B(s.Customer(J.S(last["bpId"]))["FraudCheck"]),
                    BusinessPartnerId = J.S(i["BusinessPartnerId"]) ?? J.S(last?["bpId"]), DisconnectDate = J.S(i["DisconnectDate"]) ?? J.S(last?["StopDate"]),
                    FutureMoveInDate = pending is null ? null : J.Day(pending.Value)
                })
            });
        }, open: true);

        On(app, s, "GET", "/premises/{id}/installations/history", r =>
        {
            var id = long.TryParse(r["id"], out var n) ? n : 0;
            var p = s.Premise(id);
            return Ok(new
            {
                Installations = s.All("accounts").Where(a => J.D(a["premiseId"]) == id).SelectMany(a => J.A(p["Installations"]).Select(i => new
                {
                    PremiseId = id, InstallationGuid = $"{J.S(i["InstallationId"])}-{J.S(a["ContractAccountId"])}", InstallationType = J.S(i["DivisionId"]) == "20" ? "GAS" : J.S(i["Lease"]) != null ? "LEASE" : "ELECTRIC",
                    ContractAccountId = (long)J.D(a["ContractAccountId"]), InstallationId = (long)J.D(i["InstallationId"]), DeviceLocationId = (long)J.D(p["deviceLocationId"]),
                    OpenDate = J.S(a["StartDate"]), CloseDate = J.S(a["StopDate"]) ?? "9999-12-31", RateSchedule = J.S(i["DivisionId"]) == "20" ? "G-RES" : "E-RES"
                }))
            });
        }, open: true);

        On(app, s, "GET", "/move-in/invalid-dates", r =>
        {
            var from = J.T(r["from"]) ?? DateTime.Today;
            var to = J.T(r["to"]) ?? from.AddDays(60);
            var dates = new List<DateTime>();
            for (var d = from.Date; d <= to.Date && dates.Count < 400; d = d.AddDays(1))
                if (!Workday(d))
                    dates.Add(d);
            return Ok(new { invalidMoveinDates = dates.Select(J.Time) });
        }, open: true);

        On(app, s, "POST", "/move-in", r =>
        {
            var b = r.Body;
            var installationIds = J.A(b?["installations"]).Select(i => J.D(i["InstallationId"])).ToList();
            var p = s.All("premises").FirstOrDefault(x => J.A(x["Installations"]).Any(i => installationIds.Contains(J.D(i["InstallationId"]))));
            if (p is null)
                return Fail(400, "Please choose the installations to start.");
            if (Occupied(p) && !s.All("accounts").Any(a => J.D(a["premiseId"]) == J.D(p["PremiseId"]) && J.S(a["ContractAccountId"]) == J.S(b["transferContractAccountId"])))
                return Fail(400, "This address already has active service.");
            // A crew reconnects a disconnected installation, on business days only.
            var disconnected = J.A(p["Installations"]).Any(i => installationIds.Contains(J.D(i["InstallationId"])) && !string.IsNullOrEmpty(J.S(i["DisconnectStatus"])));
            if (J.T(b["moveInDate"]) is not { } start || start.Date < DateTime.Today || disconnected && !Workday(start.Date))
                return Fail(400, "Please choose a business day from today on.");
            var id = s.NextId(200000000100);
            var deposit = s.AccountsOf(r.User).Any(a => Status(a) == "Active") ? 0m : 150m;
            s.List("accounts").Add(new JsonObject
            {
                ["ContractAccountId"] = id, ["bpId"] = J.S(r.User["bpId"]), ["nameOnBill"] = $"{J.S(r.User["FirstName"])} {J.S(r.User["LastName"])}".ToUpperInvariant(),
                ["premiseId"] = J.D(p["PremiseId"]), ["Status"] = "Active", ["StartDate"] = J.Day(start), ["StopDate"] = null, ["DueDate"] = "", ["AmountDue"] = deposit,
                ["PastDueAmount"] = 0, ["DunningStatus"] = "", ["Bankruptcy"] = false, ["FeeIndicator"] = false, ["Ebill"] = false, ["billConsolidator"] = "",
                ["IsAutoPayEnabled"] = false, ["budgetBill"] = false, ["HasCarbon"] = false, ["HasSolar"] = false, ["HasGreenPower"] = false, ["IsFixAddress"] = false,
                ["NumOfDaysClosed"] = 0, ["Type"] = J.S(p["PremiseType"]), ["MailingAddress"] = null, ["customerRole"] = J.S(b["customerRole"]),
                ["meterAccessNotes"] = J.S(b["meterAccessNotes"]), ["productEnrollments"] = b["productEnrollments"]?.DeepClone(),
                ["statements"] = new JsonArray(), ["payments"] = new JsonArray(), ["budgetBillHistory"] = new JsonArray(), ["arrangements"] = new JsonArray()
            });
            var notification = "SN" + s.NextId(5500000);
            s.Send(J.S(r.User["email"]), $"Service at {J.S(p["ServiceAddress"]["line_1"])} starts on {J.Day(start)} (account {id}).");
            return Ok(new
            {
                contractAccountId = id.ToString(), depositsByContractId = new Dictionary<string, string> { [id.ToString()] = J.Money(deposit) },
                notificationNumberByContractId = new { additionalProp1 = notification },
                formattedMsg = $"Your service at {J.S(p["ServiceAddress"]["line_1"])} will start on {start:MM/dd/yyyy}."
            });
        });

        On(app, s, "POST", "/move-in/cancel", r =>
        {
            var a = Owned(s, r, J.S(r.Body?["contractId"]));
            if (a is null || J.T(a["StartDate"]) <= DateTime.Today)
                return Ok(new { success = false, statusMessage = a is null ? "We couldn't find that account." : "Service has already started." });
            s.List("accounts").Remove(a);
            return Ok(new { success = true, statusMessage = "Your start service request has been cancelled." });
        });

        On(app, s, "POST", "/move-in/change/{ca}", r =>
        {
            var a = Owned(s, r, r["ca"]);
            var date = J.T(r.Body?["newMoveInDate"])?.Date;
            if (a is null || J.T(a["StartDate"]) <= DateTime.Today)
                return Ok(new { success = false, statusMessage = a is null ? "We couldn't find that account." : "Service has already started." });
            var disconnected = J.A(s.Premise((long)J.D(a["premiseId"]))["Installations"]).Any(i => !string.IsNullOrEmpty(J.S(i["DisconnectStatus"])));
            if (date is null || date < DateTime.Today || disconnected && !Workday(date.Value))
                return Ok(new { success = false, statusMessage = "Please choose a business day from today on." });
            a["StartDate"] = J.Day(date.Value);
            return Ok(new { success = true, statusMessage = $"Your service will start on {date:MM/dd/yyyy}." });
        });

        On(app, s, "POST", "/move-out", r =>
        {
            var a = Owned(s, r, J.S(r.Body?["contractAccountId"]));
            var date = DateTimeOffset.TryParse(J.S(r.Body?["moveOutDate"]), CultureInfo.InvariantCulture, DateTimeStyles.None, out var d) ? d.Date : (DateTime?)null;
            if (a is null || Status(a) != "Active" || J.T(a["StopDate"]) != null)
                return Fail(400, "Service at this account can't be stopped.");
            if (date is null || date < DateTime.Today)
                return Fail(400, "Please choose a stop date from today on.");
            a["StopDate"] = J.Day(date.Value);
            a["stopReason"] = J.S(r.Body["stopReason"]);
            var p = s.Premise((long)J.D(a["premiseId"]));
            s.Send(J.S(r.User["email"]), $"Service at {J.S(p["ServiceAddress"]["line_1"])} stops on {J.Day(date.Value)}.");
            return Ok(new
            {
                finalBillDate = J.Day(date.Value.AddDays(3)), finalBillDueDate = J.Day(date.Value.AddDays(24)), warmHomeFund = 0,
                status = J.A(r.Body["installationIds"]).ToDictionary(i => J.S(i), i => "Scheduled")
            });
        });

        // Saved start-service applications, one per premise, stored as the app posted them.
        JsonArray Drafts(Req r) => (r.User["drafts"] ??= new JsonArray()).AsArray();
        JsonNode Draft(Req r, string premiseId) => Drafts(r).FirstOrDefault(d => J.S(d["PremiseId"]) == premiseId);

        On(app, s, "GET", "/applications", r => Ok(new
        {
            savedApplications = Drafts(r).Select(d => new { PremiseId = (long)J.D(d["PremiseId"]), LastUpdated = J.S(d["LastUpdated"]), AddressString = J.S(d["AddressString"]) })
        }));

        On(app, s, "GET", "/applications/details", r =>
        {
            if (Draft(r, r["premiseId"])?["data"]?.DeepClone() is not JsonObject data)
                return Fail(404, "We couldn't find that application.");
            data["addedContactCustomerList"] ??= new JsonArray();
            return Ok(data);
        });

        On(app, s, "POST", "/applications", r =>
        {
            var id = new[] { r.Body?["ServiceAddress"]?["PremiseId"], r.Body?["PremiseDetails"]?["PremiseId"] }.Select(n => (long)J.D(n)).FirstOrDefault(n => n > 0);
            if (s.Premise(id) is not { } p)
                return Ok(new { IsSaveSuccessful = false });
            if (Draft(r, id.ToString()) is { } old)
                Drafts(r).Remove(old);
            var a = p["ServiceAddress"];
            Drafts(r).Add(new JsonObject
            {
                ["PremiseId"] = id, ["LastUpdated"] = J.Time(DateTime.Now), ["data"] = r.Body.DeepClone(),
                ["AddressString"] = $"{(J.S(a["line_1"]) + " " + J.S(a["line_2"])).Trim()}, {J.S(a["city"])}, {J.S(a["postal_code"])}"
            });
            return Ok(new { IsSaveSuccessful = true });
        });

        On(app, s, "DELETE", "/applications", r =>
        {
            var draft = Draft(r, r["premiseId"]);
            if (draft != null)
                Drafts(r).Remove(draft);
            return Ok(new { IsDeleted = draft != null });
        });
    }

    static bool Workday(DateTime d) => d.DayOfWeek is not (DayOfWeek.Saturday or DayOfWeek.Sunday)
        && !(d.Month == 1 && d.Day == 1) && !(d.Month == 7 && d.Day == 4) && !(d.Month == 12 && d.Day == 25);

    static IEnumerable<string> Words(JsonNode address) =>
        Regex.Split($"{J.S(address["line_1"])} {J.S(address["line_2"])} {J.S(address["city"])} {J.S(address["postal_code"])}".ToUpperInvariant(), @"[^A-Z0-9]+").Where(w => w.Length > 0);

    static string Norm(string text) => string.Join(" ", Regex.Split((text ?? "").ToUpperInvariant(), @"[^A-Z0-9]+").Where(w => w.Length > 0));

    /// <summary>An address matches when its street line begins with the one asked for and the unit, city and postal code asked for agree.</summary>
    static bool Matches(JsonNode address, JsonNode asked)
    {
        var line = Norm(J.S(asked?["Address1"]));
        bool Agrees(string key, string field) => Norm(J.S(asked?[key])) is var v && (v == "" || Norm(J.S(address[field])) == v);
        return line != "" && Norm(J.S(address["line_1"])).StartsWith(line) && Agrees("Address2", "line_2") && Agrees("City", "city") && Agrees("PostalCode", "postal_code");
    }

    static bool Inside(JsonArray points, decimal lat, decimal lng) => points.Count > 2
        && lat >= points.Min(p => J.D(p["Latitude"])) && lat <= points.Max(p => J.D(p["Latitude"]))
        && lng >= points.Min(p => J.D(p["Longitude"])) && lng <= points.Max(p => J.D(p["Longitude"]));
}
