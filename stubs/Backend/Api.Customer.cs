// Stands in for the utility's customer micro APIs that DALSALIN.MAUI calls (part of stubs/Backend, see
// Backend.cs): sign-in and token refresh, forgotten username and password, credential changes, email
// verification, the app session check, security questions, profile lookup and creation, contact details,
// personal identifiers, contacts, push devices and the contact form's messages.
using System.Text.Json.Nodes;

namespace DALSALIN.Backend;

public static partial class Api
{
    static void MapCustomer(WebApplication app, Store s)
    {
        JsonObject ByUserName(string name) => s.All("customers").FirstOrDefault(c => J.S(c["userName"]) is { } u && J.Same(u, name));

        On(app, s, "POST", "/auth/signin", r =>
            ByUserName(J.S(r.Body?["Username"])) is { } c && J.S(c["password"]) == J.S(r.Body?["Password"])
                ? Ok(s.SignIn(c))
                : Fail(401, "The username or password you entered is incorrect."), open: true);

        // The app sends the refresh token as the whole Authorization value.
        app.MapPost("/auth/refresh", (HttpContext c) =>
        {
            var token = c.Request.Headers.Authorization.ToString();
            token = token.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? token[7..] : token;
            if (c.Request.Headers["x-api-key"] != s.ApiKey)
                return Fail(403, "Missing or wrong API key.");
            return s.RefreshTokens.TryGetValue(token, out var bp) && s.Customer(bp) is { } customer
                ? Ok(s.Tokens(customer, token))
                : Fail(401, "The session has expired. Please sign in.");
        });

        On(app, s, "POST", "/auth/forgot-username", r =>
        {
            var c = s.All("customers").FirstOrDefault(x => J.S(x["userName"]) != null && J.Same(J.S(x["email"]), J.S(r.Body?["email"])));
            if (c != null)
                s.Send(J.S(c["email"]), $"Your username is {J.S(c["userName"])}.");
            return Ok(new { success = c != null });
        }, open: true);

        On(app, s, "POST", "/auth/forgot-password/{userName}", r =>
        {
            var c = ByUserName(r["userName"]);
            if (c != null)
                s.Send(J.S(c["email"]), $"Reset your password: {r.Host}/reset-password?user={Uri.EscapeDataString(J.S(c["userName"]))}");
            return Ok(new { success = c != null });
        }, open: true);

        On(app, s, "POST", "/auth/password", r =>
        {
            var newPassword = J.S(r.Body?["NewPassword"]);
            if (J.S(r.User["password"]) != J.S(r.Body?["OldPassword"]) || string.IsNullOrWhiteSpace(newPassword))
                return Ok(false);
            r.User["password"] = newPassword;
            return Ok(true);
        });

        On(app, s, "POST", "/auth/username", r =>
        {
            var name = J.S(r.Body?["NewUsername"])?.Trim().ToLowerInvariant();
            if (J.S(r.User["password"]) != J.S(r.Body?["Password"]))
                return Fail(401, "The password you entered is incorrect.");
            if (string.IsNullOrEmpty(name) || ByUserName(name) is { } other && other != r.User)
                return Fail(409, "That username is not available.");
            r.User["userName"] = name;
            return Ok(new { success = true, message = "Your username has been updated." });
        });

        On(app, s, "POST", "/auth/verify-email", r =>
        {
            var email = J.S(r.Body?["email"]);
            var c = r.User ?? s.All("customers").FirstOrDefault(x => J.Same(J.S(x["email"]), email));
            if (c is null || string.IsNullOrWhiteSpace(email))
                return Fail(404, "We couldn't find that email address.");
            c["email"] = email;
            c["emailVerified"] = true;
            s.Send(email, "Your email address has been verified.");
            return Results.Ok();
        }, open: true);

        On(app, s, "GET", "/session/{os}/{version}", r =>
        {
            var id = Guid.NewGuid().ToString("N");
            s.Sessions.Add(id);
            return Ok(new { sessionId = id });
        }, open: true);

        On(app, s, "GET", "/security-questions", r => Ok(new { securityQuestions = s.Data["securityQuestions"] }), open: true);

        On(app, s, "GET", "/customer/security-questions", r => Ok(new
        {
            securityQuestions = J.A(r.User["securityAnswers"]).Select(q => new { sequence = (int)J.D(q["sequence"]), question = J.S(q["question"]) }),
            summary = new { count = J.A(r.User["securityAnswers"]).Count }
        }));

        IResult SetQuestions(Req r)
        {
            var answers = J.A(r.Body?["request"]);
            if (answers.Count == 0 || answers.Any(a => string.IsNullOrWhiteSpace(J.S(a["answer"]))))
                return Fail(400, "Please answer every security question.");
            r.User["securityAnswers"] = answers.DeepClone();
            return Ok(new { response = answers.Select(a => new { updateExisting = true, request = a, businessValidationResult = new { isValid = true, message = "" } }) });
        }
        On(app, s, "PUT", "/customer/security-questions", SetQuestions);
        On(app, s, "POST", "/customer/security-questions", SetQuestions);

        On(app, s, "GET", "/customer/lookup", r =>
        {
            var a = s.Account(r["ContractAccountNumber"]);
            if (a is null || !J.Same(J.S(a["nameOnBill"]), r["NameOnBill"]))
                return Null();
            return Ok(new { bpId = J.S(a["bpId"]), hasWebAccount = J.S(s.Customer(J.S(a["bpId"]))["userName"]) != null });
        }, open: true);

        On(app, s, "POST", "/customer/profile", r =>
        {
            var b = r.Body;
            var a = s.Account(J.S(b?["customer"]?["contractAccountNumber"]));
            var c = a is null ? null : s.Customer(J.S(a["bpId"]));
            var name = J.S(b?["customerCredentials"]?["userName"])?.Trim().ToLowerInvariant();
            if (c is null || J.S(c["bpId"]) != J.S(b["bpId"]) || !J.Same(J.S(a["nameOnBill"]), J.S(b["customer"]["nameOnBill"])))
                return Fail(400, "We couldn't find an account with that name and account number.");
            if (J.S(c["userName"]) != null)
                return Results.Json(new { Code = 7501, Message = "An online account already exists for this account." }, statusCode: 409);
            if (string.IsNullOrEmpty(name) || ByUserName(name) != null)
                return Fail(409, "That username is not available.");
            c["userName"] = name;
            c["password"] = J.S(b["customerCredentials"]["password"]);
            c["email"] = J.S(b["email"]) ?? J.S(c["email"]);
            c["emailVerified"] = false;
            c["securityAnswers"] = J.A(b["securityQuestionResponses"]).DeepClone();
            if (b["phone"] is JsonObject phone)
                SetPhone(c, phone);
            return Results.Ok();
        }, open: true);

        On(app, s, "GET", "/customer/profile", r =>
        {
            var c = r.User;
            var name = string.Join(" ", new[] { J.S(c["FirstName"]), J.S(c["MiddleName"]), J.S(c["LastName"]) }.Where(p => !string.IsNullOrEmpty(p)));
            return Ok(new
            {
                CustomerName = name, EmailAddress = J.S(c["email"]), MailingAddress = c["MailingAddress"], Phones = c["Phones"], FraudCheck = J.B(c["FraudCheck"]),
                FirstName = J.S(c["FirstName"]), LastName = J.S(c["LastName"]), MiddleName = J.S(c["MiddleName"]), OrganizationName = J.S(c["OrganizationName"])
            });
        });

        On(app, s, "PUT", "/customer/email", r =>
        {
            var email = J.S(r.Body)?.Trim();
            if (string.IsNullOrEmpty(email) || !email.Contains('@'))
                return Fail(400, "Please enter a valid email address.");
            r.User["email"] = email;
            r.User["emailVerified"] = false;
            s.Send(email, $"Verify your email address: {r.Host}/verify-email");
            return Results.Ok();
        });

        On(app, s, "PUT", "/customer/phone", r =>
        {
            if (r.Body is not JsonObject phone || string.IsNullOrEmpty(J.S(phone["type"])))
                return Fail(400, "Please enter a phone type.");
            SetPhone(r.User, phone);
            return Results.Ok();
        });

        On(app, s, "PUT", "/customer/mailing-address", r =>
        {
            if (Address(r.Body) is not { } address)
                return Fail(400, "Please enter a complete mailing address.");
            r.User["MailingAddress"] = address;
            return Ok(s.AccountsOf(r.User).Count(a => a["MailingAddress"] is null));
        });

        On(app, s, "POST", "/customer/interaction", r =>
        {
            var id = "IR" + s.NextId(9000000);
            s.List("interactions").Add(new JsonObject { ["id"] = id, ["bpId"] = J.S(r.User["bpId"]), ["request"] = r.Body?.DeepClone() });
            return Ok(new { success = true, interactionRecordID = id });
        });

        On(app, s, "GET", "/customer/{bp}/identifiers", r => r["bp"] != J.S(r.User["bpId"])
            ? Fail(403, "That customer is not signed in.")
            : Ok(new { identifiers = J.A(r.User["identifiers"]).Select(i => new { identifierType = J.S(i["identifierType"]), bpId = r["bp"], idEntryDate = J.S(i["idEntryDate"]) }) }));

        On(app, s, "POST", "/customer/identifiers/validate", r => Ok(new
        {
            piiMatch = J.A(r.User["identifiers"]).Any(i => J.S(i["identifierType"]) == J.S(r.Body?["identifierType"]) && J.Same(J.S(i["identifierNo"]), J.S(r.Body?["identifierNo"])))
        }));

        On(app, s, "POST", "/customer/identifiers", r =>
        {
            var type = J.S(r.Body?["identifierType"]);
            var index = J.A(s.Data["identifierTypes"]).Select(J.S).ToList().IndexOf(type);
            if (index < 0 || string.IsNullOrWhiteSpace(J.S(r.Body["identifierNo"])))
                return Ok(new { bpIdType = (object)null, errorMessage = "Please enter a valid identifier.", httpStatusCode = "400" });
            if (J.A(r.User["identifiers"]).Any(i => J.S(i["identifierType"]) == type))
                return Ok(new { bpIdType = (object)null, errorMessage = "That identifier is already on file.", httpStatusCode = "409" });
            var entry = new JsonObject { ["identifierType"] = type, ["identifierNo"] = J.S(r.Body["identifierNo"]), ["idEntryDate"] = J.S(r.Body["idEntryDate"]) };
            (r.User["identifiers"] ??= new JsonArray()).AsArray().Add(entry);
            return Ok(new { bpIdType = new { identifierType = index, bpId = J.S(r.User["bpId"]), identifierNo = J.S(entry["identifierNo"]), idEntryDate = J.S(entry["idEntryDate"]) }, errorMessage = (string)null, httpStatusCode = "200" });
        });

        On(app, s, "POST", "/customer/contacts", r =>
        {
            if (Owned(s, r, J.S(r.Body?["contractAccountId"])) is not { } a)
                return Ok(new { bpId = (string)null, errorMessage = "We couldn't find that account.", httpStatusCode = "404" });
            var bp = s.NextId(1100000).ToString();
            var contact = r.Body["authorizedContact"]?.DeepClone() as JsonObject ?? new JsonObject();
            contact["bpId"] = bp;
            (a["contacts"] ??= new JsonArray()).AsArray().Add(contact);
            return Ok(new { bpId = bp, errorMessage = (string)null, httpStatusCode = "200" });
        });

        On(app, s, "GET", "/devices/{token}", r =>
        {
            var device = J.A(r.User["devices"]).FirstOrDefault(d => J.S(d["MobileDeviceToken"]) == r["token"]);
            return Ok(device ?? new JsonObject { ["MobileDeviceToken"] = r["token"], ["Enrolled"] = false });
        });

        IResult Enroll(Req r, bool enrolled)
        {
            var token = J.S(r.Body?["MobileDeviceToken"]);
            if (string.IsNullOrEmpty(token))
                return Ok(false);
            var devices = (r.User["devices"] ??= new JsonArray()).AsArray();
            var known = devices.FirstOrDefault(d => J.S(d["MobileDeviceToken"]) == token);
            if (known != null)
                devices.Remove(known);
            devices.Add(new JsonObject
            {
                ["MobileDeviceToken"] = token, ["DeviceType"] = J.S(r.Body["DeviceType"]), ["BpId"] = (long)J.D(r.User["bpId"]),
                ["Enrolled"] = enrolled, ["StatusChange"] = enrolled ? "enroll" : "unenroll", ["StatusDate"] = J.Time(DateTime.Now)
            });
            foreach (var pref in s.AccountsOf(r.User).SelectMany(Preferences).Where(p => J.S(p["channel"]) == "PUSH"))
            {
                var tokens = J.A(pref["mobileDeviceTokens"]).Select(J.S).Where(t => t != token).ToList();
                if (enrolled)
                    tokens.Add(token);
                pref["mobileDeviceTokens"] = new JsonArray(tokens.Select(t => (JsonNode)t).ToArray());
            }
            return Ok(true);
        }
        On(app, s, "POST", "/devices/enroll", r => Enroll(r, true));
        On(app, s, "POST", "/devices/unenroll", r => Enroll(r, false));

        On(app, s, "POST", "/contact-us", r =>
        {
            var email = J.S(r.Body?["customerEmail"]);
            if (string.IsNullOrWhiteSpace(J.S(r.Body?["messageBody"])) || string.IsNullOrWhiteSpace(email))
                return Ok(new { isSuccessful = false, message = "Please enter your email and a message.", activityId = (string)null });
            var id = "A" + s.NextId(8000000);
            s.Send(J.S(r.Body["toEmail"]) ?? "customercare", $"{J.S(r.Body["emailSubject"])} from {email}: {J.S(r.Body["messageBody"])}");
            s.Send(email, $"We received your message (reference {id}).");
            return Ok(new { isSuccessful = true, message = "Thank you for your feedback.", activityId = id });
        }, open: true);
    }

    static void SetPhone(JsonObject customer, JsonNode phone)
    {
        var phones = (customer["Phones"] ??= new JsonArray()).AsArray();
        var type = J.S(phone["type"]).ToLowerInvariant();
        if (phones.FirstOrDefault(p => J.Same(J.S(p["type"]), type)) is { } old)
            phones.Remove(old);
        phones.Add(new JsonObject { ["type"] = type, ["number"] = J.S(phone["number"]) ?? "0", ["extension"] = J.S(phone["extension"]) ?? "" });
    }

    /// <summary>A stored address from a request's line_1 / city / state / country / postal_code, or null when one is missing.</summary>
    static JsonObject Address(JsonNode b)
    {
        var address = new JsonObject();
        foreach (var key in new[] { "line_1", "line_2", "city", "state", "country", "postal_code", "care_of" })
            address[key] = J.S(b?[key])?.Trim() ?? "";
        return new[] { "line_1", "city", "country", "postal_code" }.Any(k => J.S(address[k]) == "") ? null : address;
    }
}
