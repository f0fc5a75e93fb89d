/*
 * Records the HTTP status code of a health check and an integer duration.
 */
using System.Net;

namespace DALSALIN.MAUI.Models
{
    public class MicroserviceNetworkHealthCheckResponse
    {
        public HttpStatusCode HealthCheckStatusCode { get; set; }
        public int HealthCheckTimeSpan { get; set; }
    }
}
