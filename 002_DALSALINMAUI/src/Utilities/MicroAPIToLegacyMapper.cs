/*
 * Converts responses from the microservice APIs into the legacy model types the rest of the app
 * uses, through static Map overloads chosen by argument type. Most overloads build a fresh result
 * and copy fields one by one, reshaping where the legacy form differs: addresses become one
 * comma-separated string via TranslateMicroAPIsAddressToLegacyAddress, service types become
 * integer meter types via MapMeterType, and date text becomes DateTime. The methods keep no state
 * and need no call order. Some swallow or log exceptions and return a partly filled or empty
 * result, while others let exceptions propagate to the caller.
 */
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Models.Account;
using DALSALIN.MAUI.Models.UserPreference;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Services.DTO;
using DALSALIN.MAUI.Services.DTO.Response;
using System.Globalization;

namespace DALSALIN.MAUI.Utilities;
public static class MicroAPIToLegacyMapper
{
    /// <summary>
    /// Builds one usage point per device location, in input order; the device location id becomes a
    /// string Id and the disconnected flag is inverted into Connected.
    /// </summary>
    public static List<LegacyUsagePoint> Map(List<DeviceLocation> deviceLocations)
    {
        var usagepoints = new List<LegacyUsagePoint>();
        deviceLocations.ForEach(q => usagepoints.Add(
            new LegacyUsagePoint()
            {
                Id = Convert.ToString(q.deviceLocationId),
                MeterId = q.meterId,
                CompleteAddress = TranslateMicroAPIsAddressToLegacyAddress(q.serviceAddress),
                MeterType = MapMeterType(q.serviceType),
                Connected = !q.disconnectedIndicator
            }));
        return usagepoints;
    }

    /// <summary>
    /// Numbers the questions by position, so three questions get Ids 0, 1 and 2; any exception is
    /// logged to telemetry and an empty response is returned instead.
    /// </summary>
    public static SecurityQuestionsLegacyResponse Map(SecurityQuestionsResponse securityQuestionsInfo)
    {
        try
        {
            var securityQuestionsObj = new List<CreateAccountLegacySecurityQuestionInfo>();
            int index = 0;
            securityQuestionsInfo.securityQuestions.ForEach(q =>
            {
                securityQuestionsObj.Add(new CreateAccountLegacySecurityQuestionInfo
                {
                    Id = index++,
                    Description = q.value
                });
            });

            return new SecurityQuestionsLegacyResponse { SecurityQuestions = securityQuestionsObj };
        }
        catch (Exception ex)
        {
            App.Telemetry.Error(ex, typeof(MicroAPIToLegacyMapper), nameof(MicroAPIToLegacyMapper.Map));
            return new SecurityQuestionsLegacyResponse();
        }

    }


    /// <summary>
    /// A null response yields a blank BillPay; an exception part way through is swallowed, so
    /// fields copied before it keep their values and later ones stay at their defaults.
    /// </summary>
    public static BillPay Map(string accountNumber, BillPayMicro response)
    {
        BillPay result = new BillPay();
        if (response != null)
        {
            try
            {
                result.AccountNumber = accountNumber;

                // A null AmountDue leaves the default; text that fails to parse under an
                // invariant format becomes 0.
                if (response.AmountDue != null)
                {
                    double outDouble;
                    // With AllowThousands and the invariant culture, "1,234.50" parses to 1234.5
                    // whatever the device's locale.
                    if (double.TryParse(response.AmountDue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out outDouble))
                    {
                        result.AmountDue = outDouble;
                    }
                    else
                    {
                        result.AmountDue = 0;
                    }
                }
                result.BillMatrixUrl = response.PostURL;

                if (response.DueDate != null)
                    result.DateDue = response.DueDate.ToString();

                result.ClientID = response.ClientId;
                result.EmailAddress = response.EmailAddress;
                result.FeeIndicator = response.PaymentChannel;
                result.Eligible = response.Eligible;
                result.IneligibleReason = response.IneligibleReason;
            }
            catch
            {

            }
        }
        return result;
    }

    /// <summary>
    /// MailingAddress and Phones must be non-null, because their members are read without checks.
    /// </summary>
    public static ProfileInfo Map(ProfileInfoMicro response)
    {
        ProfileInfo result = new ProfileInfo();
        result.CustomerName = response.CustomerName;
        result.EmailAddress = response.EmailAddress;
        result.MailingAddress = new LegacyAddressInfo();
        result.MailingAddress.Line1 = response.MailingAddress.line_1;
        result.MailingAddress.Line2 = response.MailingAddress.line_2;
        result.MailingAddress.City = response.MailingAddress.city;
        result.MailingAddress.StateOrProvinceCode = response.MailingAddress.state;
        result.MailingAddress.CountryCd = response.MailingAddress.country;
        result.MailingAddress.ZipOrPostalCode = response.MailingAddress.postal_code;
        result.MailingAddress.CareOf = response.MailingAddress.care_of;
        var phoneNumber = new List<LegacyPhoneNumberInfo>();
        foreach (var item in response.Phones)
        {
            // For a phone of type "home" the entry gets LocationCode "HOME" and Type "home"; a
            // number of "0" is stored as an empty string.
            phoneNumber.Add(new LegacyPhoneNumberInfo
            {
                Extension = item.extension,
                LocationCode = item.type.ToUpper(),
                Number = item.number == "0" ? "" : item.number,
                Type = item.type
            });
        }
        result.PhoneNumbers = phoneNumber;
        result.FraudCheck = response.FraudCheck;
        result.FirstName = response.FirstName;
        result.LastName = response.LastName;
        result.MiddleName = response.MiddleName;
        result.OrganizationName = response.OrganizationName;
        return result;
    }

    /// <summary>
    /// Statements keep their order; the document id becomes the string StatementToken, and
    /// StatementImageAvail is false for every entry.
    /// </summary>
    public static List<Statement> Map(List<StatementMS> lstStatementHistory)
    {
        var lstStatement = new List<Statement>();
        lstStatementHistory.ForEach(s => lstStatement.Add(new Statement
        {
            AmountDue = s.statementAmount,
            StatementDate = s.statementDate,
            StatementToken = Convert.ToString(s.statementDocumentId),
            StatementImageAvail = false,
            DueDate = s.dueDate
        }));

        return lstStatement;
    }

    /// <summary>
    /// Math.Abs makes every amount positive, so a payment posted as -75.00 appears as 75.00.
    /// </summary>
    public static List<Payment> Map(List<PaymentMS> lstPaymentHistory)
    {
        var lstPayment = new List<Payment>();
        lstPaymentHistory.ForEach(p => lstPayment.Add(new Payment
        {
            Amount = Math.Abs(p.amount),
            DateApplied = p.postingDate,
            Description = p.paymentMethod,
        }));

        return lstPayment;
    }

    public static AccountsResponse Map(AccountMicroResponse accountMicroResponses)
    {
        var obj = new AccountsResponse();
        var accountInfos = new List<AccountInfo>();
        // Notification receives the number of accounts, not a count of alerts.
        obj.Notification = accountMicroResponses.accounts.Count;
        accountMicroResponses.accounts.ForEach(a =>
        {
            AccountInfo accountInfo = new AccountInfo();
            accountInfo.AccountNumber = a.ContractAccountId.ToString();
            accountInfo.ServiceAddress = TranslateMicroAPIsAddressToLegacyAddress(a.ServiceAddress);
            accountInfo.unFormattedAddress = a.ServiceAddress;
            accountInfo.HasCarbon = a.HasCarbon;
            accountInfo.HasSolar = a.HasSolar;
            accountInfo.HasGreenPower = a.HasGreenPower;
            accountInfo.BankruptcyIndicator = false;
            accountInfo.SecurityHash = string.Empty;
            // Convert.ToDateTime reads StartDate and StopDate under the current culture and throws
            // on text it cannot parse, which escapes from this method.
            accountInfo.StartDate = Convert.ToDateTime(a.StartDate);
            accountInfo.StopDate = Convert.ToDateTime(a.StopDate);
            accountInfo.MailingAddressUnFormatted = a.MailingAddress;
            accountInfo.MailingAddress = a.MailingAddress;
            accountInfo.IsFixAddress = a.IsFixAddress;
            // Only an exactly empty DueDate is skipped, leaving DueDate at its default.
            if (a.DueDate != string.Empty)
            {
                accountInfo.DueDate = Convert.ToDateTime(a.DueDate);
            }
            accountInfo.PayAmount = a.AmountDue;
            accountInfo.numOfDaysClosed = a.NumOfDaysClosed;
            // The match is case-sensitive, so only "Active" counts; "active" or any other status
            // marks the account inactive.
            if (a.Status == "Active")
            {
                accountInfo.IsAccountActive = true;
            }
            else
            {
                accountInfo.IsAccountActive = false;
            }
            accountInfos.Add(accountInfo);
        });
        obj.Accounts = accountInfos;
        return obj;
    }

    public static AccountInfo Map(AccountInfoMicro accountInfoMicro, string? lastStatementDueDate)
    {
        AccountInfo accountInfo = new AccountInfo();
        accountInfo.PayAmount = accountInfoMicro.AmountDue;
        accountInfo.PastDueAmount = accountInfoMicro.PastDueAmount;
        accountInfo.BankruptcyIndicator = accountInfoMicro.Bankruptcy;
        accountInfo.FeeIndicator = Convert.ToString(accountInfoMicro.FeeIndicator);
        accountInfo.DunningStatus = accountInfoMicro.DunningStatus;
        accountInfo.Ebill = accountInfoMicro.Ebill;
        accountInfo.billConsolidator = accountInfoMicro.billConsolidator;
        accountInfo.IsAutoPayEnabled = accountInfoMicro.IsAutoPayEnabled;
        accountInfo.budgetBill = accountInfoMicro.budgetBill;
        DateTime dueDateOut;
        // A DueDate that fails to parse under the current culture leaves DueDate at its default
        // rather than throwing.
        if (DateTime.TryParse(accountInfoMicro.DueDate, out dueDateOut))
        {
            accountInfo.DueDate = dueDateOut;
        }

        if (lastStatementDueDate != null)
        {
            // Unlike DueDate, this uses DateTime.Parse, which throws when the text is not a date.
            accountInfo.LastStatementDueDate = DateTime.Parse(lastStatementDueDate);
        }


        return accountInfo;
    }

    public static VerifyOutageAddressResponse Map(List<ServiceAddress> list)
    {
        var obj = new VerifyOutageAddressResponse();
        var Addresses = new List<LegacyVerifyAddressInfo>();

        // A null list gives a response with an empty, non-null Addresses list.
        if (list != null)
        {
            // Address is trimmed directly and so must be non-null, while a null Address2 stays
            // null.
            list.ForEach(q => Addresses.Add(
                new LegacyVerifyAddressInfo()
                {
                    Id = q.DeviceLocationId,
                    Address = new LegacyAddressInfo()
                    {
                        Line1 = q.Address.Trim(),
                        Line2 = q.Address2?.Trim(),
                        City = q.City,
                        ZipOrPostalCode = q.PostalCode
                    }
                }));
        }
        obj.Addresses = Addresses;
        return obj;
    }

    public static string? TranslateMicroAPIsAddressToLegacyAddress(AddressInfo address)
    {
        string? CompleteAddress = string.Empty;

        if (address == null)
        {
            return null;
        }

        if (!string.IsNullOrEmpty(address.line_1))
        {
            CompleteAddress += address.line_1 + ",";
        }

        if (!string.IsNullOrEmpty(address.line_2))
        {
            CompleteAddress += " " + address.line_2 + ",";
        }

        if (!string.IsNullOrEmpty(address.city))
        {
            CompleteAddress += " " + address.city + ",";
        }

        if (!string.IsNullOrEmpty(address.state))
        {
            CompleteAddress += " " + address.state;
        }

        if (!string.IsNullOrEmpty(address.country))
        {
            CompleteAddress += " " + address.country;
        }

        if (!string.IsNullOrEmpty(address.postal_code))
        {
            CompleteAddress += " " + address.postal_code;
        }

        return CompleteAddress;
    }

    /// <summary>
    /// Returns the enum's integer value. The text is upper-cased before Enum.TryParse, so "e"
    /// matches E; text that fails to parse leaves the default value of ServiceType, and a null
    /// serviceType throws in ToUpper, which the empty catch absorbs, leaving None.
    /// </summary>
    private static int MapMeterType(string? serviceType)
    {
        ServiceType serviceTypeEnum = ServiceType.None;

        try
        {
            _ = Enum.TryParse(serviceType.ToUpper(), out serviceTypeEnum);
            switch (serviceTypeEnum)
            {
                case ServiceType.E:
                    serviceTypeEnum = ServiceType.E;
                    break;
                case ServiceType.G:
                    serviceTypeEnum = ServiceType.G;
                    break;
                case ServiceType.Both:
                    serviceTypeEnum = ServiceType.Both;
                    break;
                default:
                    break;
            }
        }
        catch (Exception)
        { }

        return (int)serviceTypeEnum;
    }


    #region outages

    /// <summary>
    /// Reduces the report response to its success flag.
    /// </summary>
    public static bool Map(ReportAuthenticateOutageResponse reportOutageResponse)
    {
        return reportOutageResponse.success;
    }

    /// <summary>
    /// Every field is read from status, so a response with a null status throws here.
    /// </summary>
    public static OutageStatusResponse Map(OutageStatusMicroResponse outageStatusMicroResponse)
    {
        return new OutageStatusResponse()
        {
            EstimatedRestoreDateTime = outageStatusMicroResponse.status.etr,
            Cause = outageStatusMicroResponse.status.cause,
            Subcause = outageStatusMicroResponse.status.subCause,
            StartDateTime = outageStatusMicroResponse.status.startTime,
            Id = outageStatusMicroResponse.status.outageEventToken
        };
    }

    #endregion

    #region Preferences
    /// <summary>
    /// Flattens every preference set into one list, in order, adjusting the threshold attribute by
    /// preference type.
    /// </summary>
    public static List<NotificationPreference> Map(PreferenceResponse preferenceResponse)
    {
        var notificationPreferences = new List<NotificationPreference>();
        foreach (var pref in preferenceResponse.preferenceSets)
        {
            foreach (var preferenceType in pref.preferences)
            {
                NotificationPreference preferenceResult = preferenceType;
                // For an unsubscribed usgalt entry with attributes, the threshold key is kept with
                // a null value.
                if (preferenceResult.preferenceType.ToLower() == "usgalt" && preferenceResult.isSubscribed == false &&
                    preferenceResult.attributes != null)
                {
                    preferenceResult.attributes["threshold"] = null;
                }
                // Any type other than usgalt, compared lower-cased, loses its threshold key, so
                // only usgalt entries keep it.
                if (preferenceResult.preferenceType.ToLower() != "usgalt" && preferenceResult.attributes != null &&
                    preferenceResult.attributes.ContainsKey("threshold"))
                {
                    preferenceResult.attributes.Remove("threshold");
                }
                notificationPreferences.Add(preferenceResult);
            }
        }
        return notificationPreferences;
    }
    #endregion

    /// <summary>
    /// Builds new entries that carry only action, amount and date; any other field of the input
    /// items stays at its default.
    /// </summary>
    public static List<BudgetBillHistoryDetailedResponse> Map(List<BudgetBillHistoryDetailedResponse> lstBudgetBillingHistory)
    {
        var lstBudgetBilling = new List<BudgetBillHistoryDetailedResponse>();
        lstBudgetBillingHistory.ForEach(obj => lstBudgetBilling.Add(new BudgetBillHistoryDetailedResponse
        {
            action = obj.action,
            amount = obj.amount,
            date = obj.date
        }));
        return lstBudgetBilling;
    }
}
