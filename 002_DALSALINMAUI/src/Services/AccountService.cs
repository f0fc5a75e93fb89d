/*
 * Wraps account, billing, payment, mailing-address and document requests behind one service, and
 * sends every request through the single injected request provider. Each method builds a URL from
 * a GlobalSetting endpoint template plus an account or contract-account id. It then issues a GET,
 * POST, PUT, DELETE or download through the provider. The result is either returned as received or
 * converted by MicroAPIToLegacyMapper into the older model types. Read methods pass a useCache
 * flag down to the provider, and GetAccountDetailsAsync calls GetStatementDetailAsync to add the
 * last statement due date while also setting the global budget-bill flag on App.
 */
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Models.Account;
using DALSALIN.MAUI.Services.DTO;
using DALSALIN.MAUI.Services.DTO.Request;
using DALSALIN.MAUI.Services.DTO.Response;
using DALSALIN.MAUI.Utilities;

namespace DALSALIN.MAUI.Services;

public class AccountService : IAccountService
{
    /// <summary>
    /// Provider supplied at construction; all HTTP traffic and the cache clear go through it, so
    /// its caching behaviour applies to every method here.
    /// </summary>
    readonly IRequestProvider requestProvider;

    public AccountService(IRequestProvider requestProvider)
    {
        this.requestProvider = requestProvider;
    }

    /// <summary>
    /// Works in two steps: first fetches the insert link for the statement's month, then downloads
    /// that link to the given path. It returns false without downloading when the response is null
    /// or carries an empty link.
    /// </summary>
    public async Task<bool> DownloadBillInsertPDF(string downloadToFilePath, string accountNumber, DateTime statementDate, bool useCache = true)
    {
        // Keeps only four-digit year, a literal hyphen and two-digit month, so any day of the same
        // month produces the same key and the same request.
        var statmentNumber = statementDate.ToString("yyyy'-'MM");

        // The endpoint template receives the API version as its first placeholder and the month
        // key as its second.
        var microUri = new UriBuilder(string.Format(GlobalSetting.Instance.DocumentInsertEndpoint_MicroAPI, GlobalSetting.Instance.Account_MicroAPIVersion, statmentNumber)).ToString();

        var insertLinkResponse = await requestProvider.GetAsync<InsertDocumentLinkResponse>(microUri, useCache);

        if (insertLinkResponse != null && !string.IsNullOrEmpty(insertLinkResponse.insertDocumentLink))
        {
            UriBuilder uriCompressedPDFDoc = new UriBuilder(insertLinkResponse.insertDocumentLink);
            return await requestProvider.DownloadAsync(uriCompressedPDFDoc.Uri, downloadToFilePath);
        }

        return false;
    }

    /// <summary>
    /// Builds a single URL and downloads it directly, with no link lookup first. The account number
    /// goes into the path template as its fourth value and again into the contractAccountId query
    /// parameter.
    /// </summary>
    public async Task<bool> DownloadViewBillPDF(string downloadToFilePath, string accountNumber, string statmentNumber, DateTime statementDate, Enums.DocumentType documentType)
    {
        // Converting to UTC before formatting can move the date part. For a local time of 00:30 in
        // a zone ahead of UTC, the result falls on the previous day, so the formatted yyyy-MM-dd
        // value changes with it.
        DateTime billDueDate = statementDate.ToUniversalTime();
        string stringbillDatePDFDownload = billDueDate.ToString("yyyy'-'MM'-'dd");

        string pdfdocumentEndpoint = string.Format(GlobalSetting.Instance.DocumentPDFEndpoint_MicroAPI, GlobalSetting.Instance.Account_MicroAPIVersion, statmentNumber, stringbillDatePDFDownload, accountNumber);
        // The document type enum is written by name into the query string, after the template has
        // already been filled.
        pdfdocumentEndpoint = string.Format("{0}?documentType={1}&contractAccountId={2}", pdfdocumentEndpoint, documentType, accountNumber);
        UriBuilder uriCompressedPDFDoc = new UriBuilder(pdfdocumentEndpoint);

        return await requestProvider.DownloadAsync(uriCompressedPDFDoc.Uri, downloadToFilePath);
    }

    /// <summary>
    /// Always requests a 24-month window ending at today's date. The URL takes the form
    /// endpoint/account/statement/history/?startDate=&lt;today&gt;&amp;monthsBack=24. It returns an
    /// empty list when the provider yields null.
    /// </summary>
    public async Task<List<Models.Statement>> GetBillingHistoryAsync(string accountNumber, int maxCount, string token, bool useCache = true)
    {
        List<Models.Statement> lstStatementHistory = new();
        Utilities.Helper helper = new Utilities.Helper();
        // The start of the window comes from Helper's date string, so its format decides what the
        // server receives.
        string strTodayDate = helper.GetTodayDate();

        string uri = string.Format("{0}/{1}/{2}{3}{4}{5}", GlobalSetting.Instance.StatementHistoryEndpoint_MicroAPI, accountNumber,
                "statement/history/?startDate=", strTodayDate, "&monthsBack=", 24);

        var microURI = new UriBuilder(uri).ToString();
        var statementHistoryResponse = await requestProvider.GetAsync<StatementHistoryResponse>(microURI, useCache);
        if (statementHistoryResponse != null)
        {
            lstStatementHistory = MicroAPIToLegacyMapper.Map(statementHistoryResponse.history);
        }

        return lstStatementHistory;
    }

    /// <summary>
    /// Requests endpoint/account/payment/history and maps the history into legacy Payment models.
    /// It returns an empty list when the provider yields null.
    /// </summary>
    public async Task<List<Models.Payment>> GetPaymentHistoryAsync(string accountNumber, int maxCount, string token, bool useCache = true)
    {
        List<Models.Payment> lstPayment = new();
        var uri = string.Format("{0}/{1}/{2}", GlobalSetting.Instance.PaymentHistoryEndpoint_MicroAPI, accountNumber, "payment/history");

        var microLink = new UriBuilder(uri).ToString();
        var paymentHistoryResponse = await requestProvider.GetAsync<PaymentHistoryResponse>(microLink, useCache);

        if (paymentHistoryResponse != null)
        {
            lstPayment = MicroAPIToLegacyMapper.Map(paymentHistoryResponse.history);
        }

        return lstPayment;
    }

    /// <summary>
    /// Posts the list of contract account ids together with the selected account to the
    /// paymentToken path under the payment-history base, keeping a trailing slash. The provider's
    /// response is returned unchanged.
    /// </summary>
    public async Task<PaymentTokenResponse> GetPaymentTokenAsync(List<string> contractAccountIds, string selectedAccount)
    {
        var uri = string.Format("{0}/{1}/", GlobalSetting.Instance.PaymentHistoryEndpoint_MicroAPI, "paymentToken");

        var microLink = new UriBuilder(uri).ToString();

        PaymentTokenRequest paymentTokenRequest = new PaymentTokenRequest(contractAccountIds, selectedAccount);
        var response = await requestProvider.PostAsync<PaymentTokenResponse>(microLink, paymentTokenRequest);

        return response;
    }

    /// <summary>
    /// Guest counterpart of GetPaymentTokenAsync: it identifies the payer by account number, zip
    /// code, session id and transaction id, and posts through the provider's guest, unauthenticated
    /// POST instead of PostAsync.
    /// </summary>
    public async Task<PaymentTokenResponse> GetGuestPaymentTokenAsync(string accountNumber, string zipcode, string sessionId, string transactionId)
    {
        var uri = string.Format("{0}/{1}/", GlobalSetting.Instance.PaymentHistoryEndpoint_MicroAPI, "guestPaymentToken");

        var microLink = new UriBuilder(uri).ToString();

        PaymentGuestTokenRequest paymentTokenRequest = new PaymentGuestTokenRequest(accountNumber, zipcode, sessionId, transactionId);

        var response = await requestProvider.GuestPayPostAsyncUnauth<PaymentTokenResponse>(microLink, paymentTokenRequest);

        return response;
    }

    /// <summary>
    /// Defaults to bypassing the cache. The response is passed to the mapper together with the
    /// account number even when it is null, so the mapper decides what a missing response becomes.
    /// </summary>
    public async Task<BillPay> GetPayBillUrl(string accountNumber, bool useCache = false)
    {
        string uri = string.Format(
            GlobalSetting.Instance.BillMatrixAuthenticatedUser_MicroAPI,
            accountNumber);

        var microUri = new UriBuilder(uri).ToString();

        var oldBillPayBillMatrix = await requestProvider.GetAsync<BillPayMicro>(microUri, useCache);
        return MicroAPIToLegacyMapper.Map(accountNumber, oldBillPayBillMatrix);
    }

    /// <summary>
    /// Starts from an empty AccountInfo, which is returned as is if the provider yields null.
    /// Otherwise it records the budget-bill flag globally, fetches the latest statement for its due
    /// date, and maps both into the legacy model.
    /// </summary>
    public async Task<Models.AccountInfo> GetAccountDetailsAsync(string accountNumber, string token, bool useCache = true)
    {
        Models.AccountInfo accountInfoResponse = new();

        var uri = string.Format("{0}/{1}", GlobalSetting.Instance.AccountDetailsEndPoint_MicroAPI, accountNumber);
        var microUri = new UriBuilder(uri).ToString();

        var accountDetailsMicroResponse = await requestProvider.GetAsync<AccountInfoMicro>(microUri, useCache);
        if (accountDetailsMicroResponse != null)
        {
            string lastStatementDueDate = null;

            // Any failure here is logged and does not abort the method. This includes a null
            // statement response or null statementDetail, which throw when dereferenced. Mapping
            // then proceeds with a null due date. If the budget-bill flag was already assigned, it
            // stays set.
            try
            {
                App.isbudgetBillEnrolled = accountDetailsMicroResponse.budgetBill;

                // Cache is bypassed so the due date reflects the server's current statement rather
                // than an earlier cached one.
                var stmtDetailResponse = await GetStatementDetailAsync(accountNumber, false);
                lastStatementDueDate = stmtDetailResponse.statementDetail.statementDueDate.ToString();
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, this.GetType(), $"{nameof(GetAccountDetailsAsync)}");
            }
            accountInfoResponse = MicroAPIToLegacyMapper.Map(accountDetailsMicroResponse, lastStatementDueDate);
        }

        return accountInfoResponse;
    }

    /// <summary>
    /// Returns an empty AccountsResponse unless both the response and its accounts collection are
    /// present; only then does the mapper run.
    /// </summary>
    public async Task<AccountsResponse> GetAcountsAsync(string authToken, bool useCache = true)
    {
        AccountsResponse accountsResponses = new();

        // Formatting with a lone placeholder just yields the endpoint as a string; a null setting
        // becomes an empty string.
        string uri = string.Format("{0}", GlobalSetting.Instance.AccountsEndPoint_MicroAPI);

        var microUri = new UriBuilder(uri).ToString();

        var microResponse = await requestProvider.GetAsync<AccountMicroResponse>(microUri, useCache);

        if (microResponse != null && microResponse.accounts != null)
        {
            accountsResponses = MicroAPIToLegacyMapper.Map(microResponse);
        }

        return accountsResponses;
    }

    /// <summary>
    /// The path template receives the API version and then the account number. Any non-null
    /// serviceType, even an empty one, appends ?serviceType=&lt;value&gt;. It returns an empty list
    /// unless the response and its deviceLocations are both present.
    /// </summary>
    public async Task<List<Models.LegacyUsagePoint>> GetUsagePoints(string accountNo, string serviceType = null, bool useCache = true)
    {
        List<Models.LegacyUsagePoint> usagepoints = new();

        var path = string.Format(GlobalSetting.Instance.DeviceLocationsEndpoint_MicroAPI, GlobalSetting.Instance.Account_MicroAPIVersion, accountNo);

        if (serviceType != null)
            path += "?serviceType=" + serviceType;

        var microUri = new UriBuilder(path).ToString();

        var microResponse = await requestProvider.GetAsync<DeviceLocationsResponse>(microUri, useCache);

        if (microResponse != null && microResponse.deviceLocations != null)
        {
            usagepoints = MicroAPIToLegacyMapper.Map(microResponse.deviceLocations);
        }

        return usagepoints;
    }

    /// <summary>
    /// The trimmed account number is appended directly after the configured base with no separator,
    /// so any slash must already end the endpoint. A null account number throws at Trim.
    /// GetAccountDetailsAsync depends on this method.
    /// </summary>
    public async Task<StatementDetailResponse> GetStatementDetailAsync(string accountNumber, bool useCache = true)
    {
        string uri = string.Format("{0}{1}/{2}", GlobalSetting.Instance.StatementDetailsEndpoint_MicroAPI, accountNumber.Trim(), "statement");

        var microUri = new UriBuilder(uri).ToString();

        var statementDetailResponse = await requestProvider.GetAsync<StatementDetailResponse>(microUri, useCache);
        return statementDetailResponse;
    }

    /// <summary>
    /// Copies the address fields one by one into the request and always sets skipDqm to true. Only
    /// state is defaulted (null becomes an empty string); the other fields pass through, null
    /// included. The provider's boolean result is returned.
    /// </summary>
    public async Task<bool> UpdateMailingAddressForContractAccount(string contractAccountID, Models.UpdateMailingAddressInfo updateMailingAddressInfo)
    {
        UpdateMailingAddressRequest updateMailingAddressRequest = new UpdateMailingAddressRequest();
        updateMailingAddressRequest.skipDqm = true;
        updateMailingAddressRequest.line_1 = updateMailingAddressInfo.line_1;
        updateMailingAddressRequest.line_2 = updateMailingAddressInfo.line_2;
        updateMailingAddressRequest.city = updateMailingAddressInfo.city;
        updateMailingAddressRequest.country = updateMailingAddressInfo.country;
        updateMailingAddressRequest.state = updateMailingAddressInfo.state ?? string.Empty;
        updateMailingAddressRequest.postal_code = updateMailingAddressInfo.postal_code;
        updateMailingAddressRequest.care_of = updateMailingAddressInfo.care_of;

        // The concatenated text itself is used as the format string, so a brace in the endpoint or
        // id would be read as a placeholder and throw FormatException.
        string uri = string.Format(GlobalSetting.Instance.UpdateMailingAddressEndpoint + contractAccountID + "/" + "mailing-address");

        var updateAddressUri = new UriBuilder(uri).ToString();

        var response = await requestProvider.NoContentReturningPutAsync(updateAddressUri, updateMailingAddressRequest, false);
        return response;
    }

    /// <summary>
    /// Targets the same mailing-address path as the update, but with DELETE, and deserializes the
    /// reply as ApplicationDraftDeletedResponse.
    /// </summary>
    public async Task<Models.ApplicationDraftDeletedResponse> DeleteSpecialMailingAddressForContractAccount(string contractAccountID)
    {
        string uri = string.Format(GlobalSetting.Instance.UpdateMailingAddressEndpoint + contractAccountID + "/" + "mailing-address");

        var deleteMailingAddressUri = new UriBuilder(uri).ToString();

        var response = await requestProvider.DeleteAsync<Models.ApplicationDraftDeletedResponse>(deleteMailingAddressUri);
        return response;
    }

    /// <summary>
    /// Posts with a null body to &lt;endpoint&gt;&lt;id&gt;/ebill/enroll; the contract account id
    /// alone identifies what to enroll.
    /// </summary>
    public async Task<EnrollEBillResponse> EnrollEBill(string contractAccountID)
    {
        string uri = string.Format(GlobalSetting.Instance.EnrollEBillEndpoint + contractAccountID + "/" + "ebill/enroll");

        var eBillEnrollUri = new UriBuilder(uri).ToString();

        var response = await requestProvider.PostAsync<EnrollEBillResponse>(eBillEnrollUri, null);
        return response;
    }

    /// <summary>
    /// Mirror of EnrollEBill against the ebill/unenroll path, with the same response type.
    /// </summary>
    public async Task<EnrollEBillResponse> UnEnrollEBill(string contractAccountID)
    {
        string uri = string.Format(GlobalSetting.Instance.EnrollEBillEndpoint + contractAccountID + "/" + "ebill/unenroll");
        var eBillUnenrollUri = new UriBuilder(uri).ToString();
        var response = await requestProvider.PostAsync<EnrollEBillResponse>(eBillUnenrollUri, null);
        return response;
    }

    /// <summary>
    /// Delegates to the shared provider; it is the only method here that acts on cache state
    /// directly rather than through a useCache flag.
    /// </summary>
    public void ClearCache()
    {
        requestProvider.ClearCache();
    }

    #region Contract items, bill due date and billing history

    /// <summary>
    /// Unlike most methods here, the formatted template goes to the provider as a plain string
    /// without passing through UriBuilder.
    /// </summary>
    public async Task<GetAccountContractsResponse> GetContractItems(string contractAccountID, string authToken, bool useCache = true)
    {
        GetAccountContractsResponse response;

        string uri = string.Format(GlobalSetting.Instance.AccountContractsEndpoint, contractAccountID);
        response = await requestProvider.GetAsync<GetAccountContractsResponse>(uri, useCache);

        return response;
    }

    /// <summary>
    /// Always bypasses the cache, so eligibility is fetched fresh on every call.
    /// </summary>
    public async Task<ChangeBillDueDate> GetChangeBillDueDateEligibility(string contractAccountId)
    {
        string uri = string.Format(GlobalSetting.Instance.ChangeBillDueDateEligiblityEndpoint_MicroAPI, contractAccountId);
        var microUri = new UriBuilder(uri).ToString();
        var microResponse = await requestProvider.GetAsync<ChangeBillDueDate>(microUri, false);
        return microResponse;
    }

    /// <summary>
    /// The dates are appended exactly as given. For example, from "A" and to "B" yield
    /// &lt;uri&gt;?fromDate=A&amp;toDate=B. The POST body is the current auth token taken from the
    /// app's credentials service.
    /// </summary>
    public async Task<ChangeBillDueDateConfirmationResponse> ChangeBillDueDateForSelectedContractAccount(string contractAccountId, string fromDate, string toDate)
    {
        string uri = string.Format(GlobalSetting.Instance.ChangeBillDueDateEndpoint_MicroAPI, contractAccountId);
        var microUri = new UriBuilder(uri);
        var microLink = microUri.ToString() + "?fromDate=" + fromDate + "&toDate=" + toDate;
        var microResponse = await requestProvider.PostAsync<ChangeBillDueDateConfirmationResponse>(microLink, App.Locator.CredentialsService.AuthToken);
        return microResponse;
    }

    #region Payment Arrangement Payment History items

    /// <summary>
    /// Fetches the balance due for one contract account, always bypassing the cache.
    /// </summary>
    public async Task<BalanceDueResponse> GetBalanceDue(string contractAccountId)
    {
        string uri = string.Format(GlobalSetting.Instance.BalanceDueEndpoint_MicroAPI, contractAccountId);
        var microUri = new UriBuilder(uri).ToString();
        var microResponse = await requestProvider.GetAsync<BalanceDueResponse>(microUri, false);
        return microResponse;
    }

    /// <summary>
    /// Requests &lt;base&gt;&lt;id&gt;/account-history as a raw string, without UriBuilder, and
    /// returns the provider's response unchanged.
    /// </summary>
    public async Task<GetContractAccountHistoryResponse> GetAccountHistoryDetailsForContactAccount(string contractAccountID, string authToken, bool useCache = true)
    {
        GetContractAccountHistoryResponse response;

        string uri = string.Format(GlobalSetting.Instance.PaymentArrangementAccountHistoryEndpoint_MicroAPI + contractAccountID + "/" + "account-history");

        response = await requestProvider.GetAsync<GetContractAccountHistoryResponse>(uri, useCache);

        return response;
    }

    /// <summary>
    /// The double id is formatted with the current culture. For example, 12345 becomes "12345",
    /// while a fractional value would carry that culture's decimal separator into the path.
    /// </summary>
    public async Task<List<PaymentArrangementID>> GetPaymentArrangementBillingHistoryDetail(string contractAccountID, double paymentArrangementId, string authToken, bool useCache = true)
    {
        string uri =
            string.Format("{0}{1}/{2}/{3}", GlobalSetting.Instance.PaymentArrangementAccountHistoryEndpoint_MicroAPI, contractAccountID,
                "installment/payment-arrangement", paymentArrangementId);

        var detailedbillingResponse = await requestProvider.GetAsync<List<PaymentArrangementID>>(uri, useCache);

        return detailedbillingResponse;
    }

    /// <summary>
    /// Lists the payment-arrangement history under
    /// &lt;base&gt;&lt;id&gt;/installment/payment-arrangement/history; the response is returned
    /// unchanged.
    /// </summary>
    public async Task<PaymentArrangementHistoryResponse> GetPaymentArrangementDetailedBillingHistory(string contractAccountID, string authToken, bool useCache = true)
    {
        string uri =
            string.Format("{0}{1}/{2}", GlobalSetting.Instance.PaymentArrangementAccountHistoryEndpoint_MicroAPI, contractAccountID,
                "installment/payment-arrangement/history");

        var detailedbillingResponse = await requestProvider.GetAsync<PaymentArrangementHistoryResponse>(uri, useCache);

        return detailedbillingResponse;
    }

    /// <summary>
    /// Defaults to bypassing the cache. When a response arrives, its history is mapped and written
    /// back into that same response object, which is then returned; a null response is returned as
    /// null.
    /// </summary>
    public async Task<BudgetBillHistoryResponse> GetBudgetBillDetailedBillingHistory(string contractAccountID, string authToken, bool useCache = false)
    {
        List<BudgetBillHistoryDetailedResponse> lstBBHistoryDetailResponse = new();
        string uri =
            string.Format("{0}{1}/{2}", GlobalSetting.Instance.PaymentArrangementAccountHistoryEndpoint_MicroAPI, contractAccountID,
                "budget-bill/history");

        var bbhistoryDetailResponse = await requestProvider.GetAsync<BudgetBillHistoryResponse>(uri, useCache);

        if (bbhistoryDetailResponse != null)
        {
            lstBBHistoryDetailResponse = MicroAPIToLegacyMapper.Map(bbhistoryDetailResponse.history);
            bbhistoryDetailResponse.history = lstBBHistoryDetailResponse;
        }

        return bbhistoryDetailResponse;
    }

    #endregion Payment Arangement Payment Histroy items

    #endregion Contract items, bill due date and billing history
}
