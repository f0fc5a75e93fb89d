/*
 * Marks a response type that carries a settable session identifier.
 */
namespace DALSALIN.MAUI.Services
{
    public interface ISessionIdResponse
    {
        string sessionId { get; set; }
    }
}
