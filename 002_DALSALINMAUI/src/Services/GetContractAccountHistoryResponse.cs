/*
 * Deserialization target for contract account history entries. The constructor starts the list
 * empty, so callers can enumerate it even when the payload leaves the field out.
 */
namespace DALSALIN.MAUI.Services;

public class GetContractAccountHistoryResponse
{
    public GetContractAccountHistoryResponse()
    {
        orchestartionResponse = new List<ContractAccountHistory>();
    }

    public List<ContractAccountHistory> orchestartionResponse { get; set; }
}

/// <summary>
/// Dates stay as raw strings and are not parsed here. The amount is a double.
/// </summary>
public class ContractAccountHistory
{
    public string type { get; set; }
    public string id { get; set; }
    public string activityDate { get; set; }
    public string activityType { get; set; }
    public string dueDate { get; set; }
    public double amount { get; set; }
    public string status { get; set; }
    public string channel { get; set; }
    public string toDate { get; set; }
    public bool FinalBill { get; set; }
    public bool CorrectedBill { get; set; }
    /// <summary>
    /// Being nullable lets a missing cancelled flag stay null, separate from an explicit false. The
    /// final and corrected flags default to false when missing.
    /// </summary>
    public bool? CancelledBill { get; set; }
}
