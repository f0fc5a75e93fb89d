/*
 * Holds a session id returned by the service.
 */
namespace DALSALIN.MAUI.Services
{
	public class SessionIdResponse
	{
		public string sessionId { get; set; }
	}
}
