/*
 * One payment arrangement: its id and details, with a type and a list of installments, each
 * holding a due date string and an amount.
 */
namespace DALSALIN.MAUI.Services;

public class PaymentArrangementID
{
    public double paymentArrangementId { get; set; }
    public PaymentArrangementDetailsInstallment arrangementDetails { get; set; }
}

public class PaymentArrangementDetailsInstallment
{
    /// <summary>
    /// Starts the installment list empty, so details without installments can still be enumerated.
    /// </summary>
    public PaymentArrangementDetailsInstallment()
    {
        installments = new List<PaymentArrangementInstallment>();
    }
    public string arrrangementType { get; set; } //sic
    public List<PaymentArrangementInstallment> installments { get; set; }
}

public class PaymentArrangementInstallment
{
    public string dueDate { get; set; }
    public double amountDue { get; set; }
}
