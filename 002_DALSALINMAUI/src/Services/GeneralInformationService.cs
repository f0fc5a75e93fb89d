/*
 * Wraps the request provider for general app checks: fetching app support info, probing
 * connectivity, and timing the microservice health check with retries. The static helper turns a
 * health check result into an ErrorResponse for the user, or null when nothing is wrong. Endpoints
 * come from the GlobalSetting singleton.
 */
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Services.DTO;
namespace DALSALIN.MAUI.Services;

public class GeneralInformationService : IGeneralInformationService
{
    private readonly IRequestProvider _requestProvider;

    public GeneralInformationService(IRequestProvider requestProvider)
    {
        this._requestProvider = requestProvider;
    }

    public async Task<AppSupportResponse> GetAppSupport()
    {
        return await _requestProvider.GetAsyncWithNoToken<AppSupportResponse>(GlobalSetting.Instance.AppSupportEndPoint, false);
    }

    /// <summary>
    /// Fetches outage statuses with caching off, so a cached reply can't mask a lost connection.
    /// The result is true only when a non-null status list comes back; a null response or any
    /// exception gives false.
    /// </summary>
    public async Task<bool> IsConnected()
    {
        try
        {
            string url = new UriBuilder($"{GlobalSetting.Instance.OutageStatusesEndpoint}").ToString();
            var response = await _requestProvider.GetAsync<OutageStatusesResponse>(url, false);
            if (response?.OutageStatuses == null) { return false; }
            return true;
        }
        catch
        {
            return false;
        }
    }

    /// <summary>
    /// Retries recursively while the timing exceeds 10. With the default of 1, calls 1, 2 and 3
    /// retry and call 4 returns, so there are at most four pings. A null response returns at once,
    /// because the lifted comparison is false.
    /// </summary>
    public async Task<MicroserviceNetworkHealthCheckResponse> PingMicroserviceHealthCheck(int MicroserviceHealthCheckRetries = 1)
    {
        var response = await _requestProvider.GetHealthCheckPingWithTimingInfo(GlobalSetting.Instance.MicroserviceHealthCheckEndPoint);
        if (response?.HealthCheckTimeSpan > 10 && MicroserviceHealthCheckRetries <= 3)
        {
            MicroserviceHealthCheckRetries += 1;
            return await PingMicroserviceHealthCheck(MicroserviceHealthCheckRetries);
        }
        return response;
    }

    /// <summary>
    /// The health check maps to a message. OK with a span of 3 to 10, for example 5, gives the
    /// network message. OK above 10 gives the generic message. OK below 3 gives null, meaning no
    /// error. A non-OK status or a null response gives the generic message.
    /// </summary>
    public static ErrorResponse ErrorFromMicroserviceNetworkHealthCheckResponse(MicroserviceNetworkHealthCheckResponse response)
    {
        if (response?.HealthCheckStatusCode == System.Net.HttpStatusCode.OK)
        {
            if (response.HealthCheckTimeSpan >= 3 && response.HealthCheckTimeSpan <= 10)
            {
                return new ErrorResponse { Code = -1, Message = "Please check your network connection!" };
            }
            else if (response.HealthCheckTimeSpan > 10)
            {
                return new ErrorResponse { Code = -1, Message = "We're sorry, something went wrong. Please try again." };
            }
            return null;
        }
        else
        {
            return new ErrorResponse { Code = -1, Message = "We're sorry, something went wrong. Please try again." };
        }
    }
}
