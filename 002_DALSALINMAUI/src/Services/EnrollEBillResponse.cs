/*
 * Result of enrolling in electronic billing: the consolidator, a success flag, a status code, a
 * message and an exception object.
 */
namespace DALSALIN.MAUI.Services;

public class Exceptions
{

}

public class EnrollEBillResponse
{
    public string billConsolidator { get; set; }
    public bool successful { get; set; }
    public string statusCode { get; set; }
    public string message { get; set; }
    public Exceptions exception { get; set; }
}
