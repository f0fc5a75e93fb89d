/*
 * One statement's detail as plain properties: its document id, dates and amount, the previous
 * statement's figures, the budget billing balance, and charge totals by kind (electric, gas,
 * lease, other) plus pledges. Nothing here adds the totals together.
 */
namespace DALSALIN.MAUI.Models
{
    public class StatementDetail
    {
        public long statementDocumentId { get; set; }

        public DateTime statementDate { get; set; }

        public DateTime statementDueDate { get; set; }

        public double statementAmount { get; set; }

        public DateTime previousStatementDate { get; set; }

        public double previousStatementAmount { get; set; }

        public double previousTotalBalance { get; set; }

        public double budgetBillCurrentBudgetBal { get; set; }

        public double totalElecCharges { get; set; }

        public double totalGasCharges { get; set; }

        public double totalLeaseCharges { get; set; }

        public double totalOtherCharges { get; set; }

        public double totalPledges { get; set; }
    }
}
