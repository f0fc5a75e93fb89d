/*
 * Builds a bill summary for one account from the responses passed to its constructor. The
 * constructor stores the inputs and then derives, in turn, the statements up to the current one,
 * the previous statement, the payments received against the current statement date, and two
 * payment totals. Each step reads fields set by the steps before it. Deriving the received
 * payments also broadcasts them through the default weak-reference messenger.
 */
using DALSALIN.MAUI.Messages;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Services.DTO.Response;
using DALSALIN.MAUI.Utilities;
using CommunityToolkit.Mvvm.Messaging;

namespace DALSALIN.MAUI.ViewModels
{
    public class BillSummary
    {
        public List<Statement> statementHistory;

        public BalanceDueResponse balanceDueResponse;

        public AccountInfo accountInfo;

        public List<Payment> paymentsHistory;

        public List<Payment> paymentsReceived;

        private List<Statement> validStatements;

        public StatementDetail currentStatement;

        public Statement previousStatement;

        public List<BudgetBillHistoryDetailedResponse> budgetBillingHistory;

        /// <summary>
        /// Compared case-sensitively and exactly against the action of the first budget billing
        /// history entry.
        /// </summary>
        const string EnrolledString = "enroll";

        public double totalPaymentsReceivedAmount;

        public double totalPreviousPaymentsReceivedAmount;

        public BillSummary(AccountInfo accountInfo, BalanceDueResponse balanceDueResponse, StatementDetailResponse statementDetailResponse, List<Statement> statementHistory, List<Payment> paymentsHistory, BudgetBillHistoryResponse budgetBillHistoryResponse)
        {
            this.accountInfo = accountInfo;
            this.balanceDueResponse = balanceDueResponse;
            this.statementHistory = statementHistory;
            this.paymentsHistory = paymentsHistory;
            this.budgetBillingHistory = budgetBillHistoryResponse?.history;
            this.currentStatement = statementDetailResponse.statementDetail;
            // Order matters here: the previous statement is searched for in validStatements, and
            // the received total sums paymentsReceived, so each must be set before the step that
            // reads it.
            validStatements = GetValidStatements();
            previousStatement = GetPreviousStatement();
            paymentsReceived = GetPaymentsReceived();
            totalPaymentsReceivedAmount = GetTotalPaymentsReceivedAmount();
            totalPreviousPaymentsReceivedAmount = GetTotalPreviousPaymentsReceivedAmount();
        }

        public bool IsEnrolledToBudgetBilling { get {
                if (budgetBillingHistory != null) {
                    // Only the first history entry decides enrolment, and an action such as
                    // "Enroll" or "enrolled" does not match.
                    if (budgetBillingHistory.First().action.Equals(EnrolledString))
                        return true;
                    else
                        return false;
                }
                return false;
            } }

        public DateTime paymentDueDate => accountInfo.LastStatementDueDate;

        public DateTime currentStatmentDate => currentStatement.statementDate;

        public double paymentBalanceAmount => balanceDueResponse.amountDue;

        public double totalPreviousChargesAmount => currentStatement.previousStatementAmount;


        public List<Statement> GetValidStatements()
        {
            if (statementHistory.Count == 0)
            {
                return new List<Statement>();
            }
            // Sorts newest first by parsing each StatementDate string with DateTime.Parse, which
            // uses the current culture.
            var orderedStatementHistory = statementHistory.OrderByDescending(x => DateTime.Parse(x.StatementDate)).ToList();
            // Finds the current statement by comparing trimmed tokens with its document id. If it
            // sits at index 2, the two newer statements are removed; if it is at index 0 or not
            // found (-1), the list is left whole.
            var i = orderedStatementHistory.FindIndex(c => c.StatementToken.Trim() == currentStatement.statementDocumentId.ToString().Trim());
            if (i > 0)
            {
                orderedStatementHistory.RemoveRange(0, i);
            }
            return orderedStatementHistory;
        }


        public Statement GetPreviousStatement()
        {
            foreach (var item in validStatements)
            {
                // Uses exact date-time equality, so the match fails if the time parts differ.
                // Returns null when no statement matches.
                if (DateTime.Parse(item.StatementDate) == currentStatement.previousStatementDate)
                {
                    return item;
                }
            }
            return null;
        }

        public List<Payment> GetPaymentsReceived()
        {
            var sortedPayments = paymentsHistory.OrderBy(x => x.DateApplied).ToList();

            List<Payment> newList = new List<Payment>();
            foreach (var p in sortedPayments)
            {
                DateTime laterDate = DateTimeExtension.GetLaterDate(p.DateApplied, currentStatmentDate);
                // Keeps a payment when GetLaterDate returns the payment's applied date rather than
                // the current statement date.
                if (laterDate.Equals(p.DateApplied))
                {
                    newList.Add(p);
                }
            }
            // Sent during construction, so subscribers receive the list before the totals are
            // computed.
            WeakReferenceMessenger.Default.Send(new PaymentsReceivedUpdate(newList));

            return newList;
        }

        public double GetTotalPaymentsReceivedAmount()
        {
            double totalPaymentsReceivedAmount = 0;
            foreach (var payment in paymentsReceived)
            {
                totalPaymentsReceivedAmount += payment.Amount;
            }
            return totalPaymentsReceivedAmount;
        }

        public double GetTotalPreviousPaymentsReceivedAmount()
        {
            double totalPaymentsReceivedAmount = 0;
            if (previousStatement != null && paymentsHistory != null)
            {
                DateTime previousStatementDate = Convert.ToDateTime(previousStatement.StatementDate);
                DateTime currentStatementDate = Convert.ToDateTime(currentStatement.statementDate);
                foreach (var payment in paymentsHistory)
                {
                    // Both bounds are inclusive, so a payment applied at exactly either statement
                    // date is counted. The full paymentsHistory is scanned, not the received list.
                    if (payment.DateApplied >= previousStatementDate && payment.DateApplied <= currentStatementDate )
                    {
                        totalPaymentsReceivedAmount += payment.Amount;
                    }
                }
            }

            return totalPaymentsReceivedAmount;
        }
    }
}
