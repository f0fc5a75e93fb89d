/*
 * Code and message pair used to report an error back to the caller.
 */
namespace DALSALIN.MAUI.Services
{
    public class ErrorResponse
    {
        public int Code { get; set; }
        public string Message { get; set; }
    }
}
