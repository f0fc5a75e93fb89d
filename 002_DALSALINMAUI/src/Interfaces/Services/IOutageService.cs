using DALSALIN.MAUI.Models;
using System.Threading.Tasks;
using DALSALIN.MAUI.Services;
using DALSALIN.MAUI.Services.DTO;

namespace DALSALIN.MAUI.Interfaces.Services
{
    /// <summary>
    /// Outage events, status lookups, reports and notification subscriptions.
    /// </summary>
    public interface IOutageService
    {
        /// <summary>
        /// GetOutageEventsAsync
        /// </summary>
        /// <returns>
        /// Task"/>
        /// </returns>
        Task<OutageEvents> GetOutageEventsAsync();

        /// <summary>
        /// SubscribeToNotificationsWithDeviceLocationIDAsync
        /// </summary>
        /// <returns>
        /// Task"/>
        /// </returns>
        Task<bool> SubscribeToNotificationsWithDeviceLocationIDAsync(string deviceLocationId, string emailAddress, string phoneNumber);

        /// <summary>
        /// Subscribes by outage event ID and returns the full response, unlike the device location
        /// overload, which returns a bool.
        /// </summary>
        Task<OutageNotificationSubscriptionResponse> SubscribeToNotificationsWithEventIdAsync(string outageEventID, string emailAddress, string phoneNumber);

        /// <summary>
        /// ReportOutageAsync
        /// </summary>
        /// <returns>
        /// Task"/>
        /// </returns>
        Task<bool> ReportUnAuthenticatedOutageAsync(string sessionId, string addressId, string phoneNumber, string transactionId);

        /// <summary>
        /// The cache is bypassed by default, so status is fetched fresh.
        /// </summary>
        Task<OutageStatusMicroResponse> GetOutageStatusForUsagePointAsync(string accountNumber, string deviceLocationId, bool useCache = false);

        /// <summary>
        /// GetOutageStatuses
        /// </summary>
        /// <returns>
        /// Task"/>
        /// </returns>
        Task<OutageStatusesResponse> GetOutageStatusesAsync();

        /// <summary>
        /// ReportAuthenticatedOutageAsync
        /// </summary>
        /// <param name="accountNumber"></param>
        /// <param name="data"></param>
        /// <param name="phoneNumber"></param>
        /// <returns></returns>
        Task<bool> ReportAuthenticatedOutageAsync(string accountNumber, LegacyUsagePoint data, string phoneNumber);
    }
}
