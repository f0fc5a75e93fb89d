/*
 * Result of an authenticated outage report: a success flag and a message.
 */
namespace DALSALIN.MAUI.Services
{
	public class ReportAuthenticateOutageResponse
	{
		public bool success { get; set; }
		public string message { get; set; }
	}
}
