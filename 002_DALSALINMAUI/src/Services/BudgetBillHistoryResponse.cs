/*
 * Holds budget bill history entries, each with an action, an amount and a date. The constructor
 * starts the list empty, so callers can enumerate it when the payload omits the history field.
 */
namespace DALSALIN.MAUI.Services;

public class BudgetBillHistoryResponse
{
    public List<BudgetBillHistoryDetailedResponse> history { get; set; }

    /// <summary>
    /// With no history field in the payload, the empty list stays and loops run zero times instead
    /// of hitting null.
    /// </summary>
    public BudgetBillHistoryResponse() 
    {
        history = new();
    }
}

public class BudgetBillHistoryDetailedResponse
{
    public string action { get; set; }
    public double amount { get; set; }
    public DateTime date { get; set; }
}
