/*
 * Builds a BillSummary for one account by starting six account-service requests at once, waiting
 * for all of them, and combining the results. It returns null in three cases: the account or auth
 * token is missing, the statement detail is missing, or any request throws. A thrown error is
 * logged first. Each instance is bound to the account given to its constructor.
 */
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Services.DTO.Response;

namespace DALSALIN.MAUI.ViewModels
{
    public class BillSummaryFetcher
    {
        private IAccountService accountService;
        private AccountInfo accountInfo;
        public BillSummaryFetcher(IAccountService accountService, AccountInfo accountInfo)
        {
            this.accountService = accountService;
            this.accountInfo = accountInfo;
        }

        public async Task<BillSummary> FetchBillSummary()
        {
            // Both are checked before any request starts, so no call is made without an account
            // and a token.
            if (accountInfo == null || App.Locator.CredentialsService.AuthToken == null)
            {
                return null;
            }
            var accountNumber = accountInfo.AccountNumber.Trim();
            var authToken = App.Locator.CredentialsService.AuthToken;
            try
            {
                // None of these calls are awaited one by one, so all of the requests run at the
                // same time.
                var accountDetailsTask = accountService.GetAccountDetailsAsync(accountNumber, authToken, true);
                var gettingBalanceTask = accountService.GetBalanceDue(accountNumber);
                var statementDetailResponseTask = accountService.GetStatementDetailAsync(accountNumber, true);
                var statementHistoryTask = accountService.GetBillingHistoryAsync(accountNumber.Trim(), 0, authToken, true);
                var paymentsHistoryTask = accountService.GetPaymentHistoryAsync(accountNumber, 0, authToken, true);
                var budgetBillHistoryTask = accountService.GetBudgetBillDetailedBillingHistory(accountNumber, authToken, true);

                // If any task faults, WhenAll throws into the catch, and the whole summary becomes
                // null.
                await Task.WhenAll(accountDetailsTask, gettingBalanceTask, accountDetailsTask, statementDetailResponseTask, statementHistoryTask, paymentsHistoryTask, budgetBillHistoryTask);

                // The tasks have all finished at this point, so Result returns without blocking.
                // This local holds the freshly fetched details and hides the constructor's field.
                AccountInfo accountInfo = accountDetailsTask.Result;
                BalanceDueResponse balanceData = gettingBalanceTask.Result;
                StatementDetailResponse stmtDetailResponse = statementDetailResponseTask.Result;
                List<Statement> statementHistory = statementHistoryTask.Result;
                List<Payment> paymentsHistory = paymentsHistoryTask.Result;
                BudgetBillHistoryResponse budgetBillHistoryResponse = budgetBillHistoryTask.Result;

                // Only the statement detail is required. The other results are passed to
                // BillSummary even if they are null.
                if (stmtDetailResponse == null || stmtDetailResponse.statementDetail== null)
                {
                    return null;
                }

                return new BillSummary(accountInfo, balanceData, stmtDetailResponse, statementHistory, paymentsHistory, budgetBillHistoryResponse);
            }
            catch (Exception error)
            {
                App.Telemetry.Error(error, this.GetType());
                return null;
            }
        }
    }
}
