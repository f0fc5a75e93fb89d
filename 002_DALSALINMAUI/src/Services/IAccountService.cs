/*
 * Contract for account data calls: accounts and details, usage points, billing and payment
 * histories, PDF downloads, payment tokens, e-bill enrollment, mailing addresses, bill due date
 * changes, and budget and arrangement histories. Most reads take a useCache flag that defaults to
 * true, with ClearCache to empty the cache.
 */
using DALSALIN.MAUI.Enums;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Services.DTO;
using DALSALIN.MAUI.Services.DTO.Response;
using DALSALIN.MAUI.Models.Account;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DALSALIN.MAUI.Services
{
    public interface IAccountService
    {
        /// <summary>
        /// Some methods take the auth token as a parameter and others take none.
        /// </summary>
        Task<AccountsResponse> GetAcountsAsync(string authToken, bool useCache = true);
        Task<AccountInfo> GetAccountDetailsAsync(string accountNumber, string token, bool useCache = true);
        Task<List<LegacyUsagePoint>> GetUsagePoints(string accountNo, string serviceType = null, bool useCache = true);

        /// <summary>
        /// maxCount caps how many history records are asked for.
        /// </summary>
        Task<List<Statement>> GetBillingHistoryAsync(string accountNumber, int maxCount, string token, bool useCache = true);

        Task<List<Payment>> GetPaymentHistoryAsync(string accountNumber, int maxCount, string token, bool useCache = true);

        /// <summary>
        /// Writes the PDF to downloadToFilePath and returns a bool rather than the file's bytes.
        /// </summary>
        Task<bool> DownloadViewBillPDF(string downloadToFilePath, string accountNumber, string statmentNumber, System.DateTime statementDate, DocumentType documentType);

        /// <summary>
        /// The bill insert is found by statement date alone, with no statement number.
        /// </summary>
        Task<bool> DownloadBillInsertPDF(string downloadToFilePath, string accountNumber, System.DateTime statementDate, bool useCache = true);

        /// <summary>
        /// The signed-in token covers a list of contract accounts plus the selected one; the guest
        /// token below uses account number, ZIP code and session and transaction IDs instead.
        /// </summary>
        Task<PaymentTokenResponse> GetPaymentTokenAsync(List<string> contractAccountIds, string selectedAccount);

        Task<PaymentTokenResponse> GetGuestPaymentTokenAsync(string accountNumber, string zipcode, string sessionId, string transactionId);

        /// <summary>
        /// Unlike most reads here, this defaults useCache to false.
        /// </summary>
        Task<BillPay> GetPayBillUrl(string accountNumber, bool useCache = false);

        void ClearCache();

        Task<StatementDetailResponse> GetStatementDetailAsync(string accountNumber, bool useCache = true);

        /// <summary>
        /// Enroll and UnEnroll share the EnrollEBillResponse type.
        /// </summary>
        Task<EnrollEBillResponse> EnrollEBill(string contractAccountID);

        /// <summary>
        /// Updating returns a bool, while deleting returns a draft-deleted response.
        /// </summary>
        Task<bool> UpdateMailingAddressForContractAccount(string contractAccountID, UpdateMailingAddressInfo updateMailingAddressInfo);
        Task<ApplicationDraftDeletedResponse> DeleteSpecialMailingAddressForContractAccount(string contractAccountID);

        Task<GetAccountContractsResponse> GetContractItems(string contractAccountID, string authToken, bool useCache = true);

        Task<ChangeBillDueDate> GetChangeBillDueDateEligibility(string contractAccountId);

        /// <summary>
        /// fromDate and toDate are passed as strings, not DateTime.
        /// </summary>
        Task<ChangeBillDueDateConfirmationResponse> ChangeBillDueDateForSelectedContractAccount(string contractAccountId, string fromDate, string toDate);

        Task<BalanceDueResponse> GetBalanceDue(string contractAccountId);
        Task<EnrollEBillResponse> UnEnrollEBill(string contractAccountID);

        Task<GetContractAccountHistoryResponse> GetAccountHistoryDetailsForContactAccount(string contractAccountID, string authToken, bool useCache = true);

        Task<BudgetBillHistoryResponse> GetBudgetBillDetailedBillingHistory(string contractAccountID, string authToken, bool useCache = true);

        Task<PaymentArrangementHistoryResponse> GetPaymentArrangementDetailedBillingHistory(string contractAccountID, string authToken, bool useCache = true);

        /// <summary>
        /// paymentArrangementId is a double here, though account IDs are strings.
        /// </summary>
        Task<List<PaymentArrangementID>> GetPaymentArrangementBillingHistoryDetail(string contractAccountID, double paymentArrangementId, string authToken, bool useCache = true);
    }
}
