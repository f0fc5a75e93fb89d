/*
 * The statement amount due and due date returned when a payment arrangement is cancelled.
 */
namespace DALSALIN.MAUI.Services;

public class PACancellationResponse
{
    public double statementAmountDue { get; set; }
    public string statementDueDate { get; set; }
}
