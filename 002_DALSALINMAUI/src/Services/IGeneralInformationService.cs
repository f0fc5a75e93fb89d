using DALSALIN.MAUI.Services.DTO;
using System.Threading.Tasks;

namespace DALSALIN.MAUI.Services
{
    /// <summary>
    /// App support, connectivity and health-check calls made before the user needs a session.
    /// </summary>
    public interface IGeneralInformationService
    {
        /// <summary>
        /// Fetches the app support data, which the version check uses to decide if this build may
        /// run.
        /// </summary>
        Task<AppSupportResponse> GetAppSupport();

        /// <summary>
        /// Checks if any internet connectivity
        /// </summary>
        /// <returns></returns>
        Task<bool> IsConnected();

        /// <summary>
        /// Act as Heartbeat api call to check Microservice domain by checking  and health check.
        /// </summary>
        /// <param name="MicroserviceHealthCheckRetries"></param>
        /// <returns></returns>
        Task<DALSALIN.MAUI.Models.MicroserviceNetworkHealthCheckResponse> PingMicroserviceHealthCheck(int MicroserviceHealthCheckRetries = 1);
    }
}
