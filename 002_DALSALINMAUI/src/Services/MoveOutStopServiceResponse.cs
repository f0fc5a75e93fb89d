/*
 * Result of stopping service on move-out: final bill dates as strings, a warm home fund amount and
 * a status map. The constructor starts the status dictionary empty, so lookups and loops work when
 * the payload has no status.
 */
namespace DALSALIN.MAUI.Services;

public class MoveOutStopServiceResponse
{
	public MoveOutStopServiceResponse()
	{
        status = new();
	}

    public string finalBillDate { get; set; }

    public string finalBillDueDate { get; set; }

    public double warmHomeFund { get; set; }

    public Dictionary<string, string> status { get; set; }
}
