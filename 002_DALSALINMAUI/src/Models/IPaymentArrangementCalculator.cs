namespace DALSALIN.MAUI.Models
{
    public interface IPaymentArrangementCalculator
    {
        /// <summary>
        /// The last plan created or recalculated, against which edits are compared.
        /// </summary>
        List<Installment> Installments { get; set; }

        ArrangementDetails CreateArrangements(double amountDue, DateTime nextBillDueDate, ArrangementType arrangementType);

        ArrangementDetails ReCalculateDueAmount(ArrangementDetails arrangementDetail);
    }
}
