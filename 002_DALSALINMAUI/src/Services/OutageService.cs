/*
 * Reads and reports electric outages through the injected request provider, using endpoints taken
 * from GlobalSetting. Reports and status lookups key on a device location id that arrives as a
 * string and is converted to a long before it is sent. Report results go through
 * MicroAPIToLegacyMapper to become a boolean. Status lookups map the no-outage and
 * customer-not-found tokens to null, so callers treat both as no outage. Notification
 * subscriptions can target either a device location or an outage event.
 */
using DALSALIN.MAUI.Interfaces.Services;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Services.DTO;
using DALSALIN.MAUI.Utilities;
using DALSALIN.MAUI.Services.DTO.Request;

namespace DALSALIN.MAUI.Services
{
	public class OutageService : IOutageService
	{
		private readonly IRequestProvider _requestProvider;
		protected IAppSettings Settings => App.Locator.Settings;

		public OutageService(IRequestProvider requestProvider)
		{
			_requestProvider = requestProvider;
		}

		public async Task<OutageEvents> GetOutageEventsAsync()
		{
			// The configured endpoint is a format string, and its first placeholder receives the
			// account micro-API version.
			var finalUrl = new UriBuilder(string.Format(GlobalSetting.Instance.OutageEventsEndpoint_MicroAPI, GlobalSetting.Instance.Account_MicroAPIVersion)).ToString();
			var accounts = await _requestProvider.GetAsync<OutageEvents>(finalUrl, false);
			// Copies MapEvents onto OutageMapEvents so that callers reading either property get
			// the same events.
			accounts.OutageMapEvents = accounts.MapEvents;
			return accounts;
		}

		public async Task<bool> ReportUnAuthenticatedOutageAsync(string sessionId, string deviceLocationId, string phoneNumber, string transactionId)
		{
			var successStatus = false;
			// Convert.ToInt64 throws FormatException for a non-numeric id and returns 0 for null,
			// so a bad id fails here before any request is made.
			var requestBody = new CreateOutageRequest
			{
				SessionId = sessionId,
				TransactionId = transactionId,
				DeviceLocationId = Convert.ToInt64(deviceLocationId),
				CallbackNumber = phoneNumber
			};
			var uri = new UriBuilder($"{GlobalSetting.Instance.ReportUnAuthenticatedEndPoint_MicroAPI}").ToString();
			var outageResponse = await _requestProvider.PostAsync<ReportAuthenticateOutageResponse>(uri, requestBody);
			// A null response leaves the result false; otherwise the mapper decides whether the
			// report succeeded.
			if (outageResponse != null)
			{
				successStatus = MicroAPIToLegacyMapper.Map(outageResponse);
			}
			return successStatus;
		}

		public async Task<OutageStatusMicroResponse> GetOutageStatusForUsagePointAsync(string accountNumber, string deviceLocationId, bool useCache = false)
		{
			// The id sits in the path, so id 12345 gives the endpoint followed by "12345/status".
			var uri = new UriBuilder($"{GlobalSetting.Instance.OutageStatusForUsagePointEndpoint_MicroAPI}{deviceLocationId}{"/status"}").ToString();
			var outageResponse = await _requestProvider.GetAsync<OutageStatusMicroResponse>(uri, useCache);

			// Microservice ? A transaction will not return "NO known" or "CUSTOMER NOT FOUND" outage.
			// Microreturns empty or null object instead of "NO known" or "CUSTOMER NOT FOUND"
			// Therefore, we need to make sure we are transforming it as per Legacy Outage & applying the filter rules
			if (outageResponse?.status == null ||
				outageResponse.status.outageEventToken == OutageEventToken.NoOutage ||
				outageResponse.status.outageEventToken == OutageEventToken.CustomerNotFound)
			{
				// Null means there is no outage to show: either the response or its status is
				// missing, or the token exactly matches one of the two OutageEventToken strings
				// (case-sensitive).
				return null;
			}

			return outageResponse;			
		}

		public async Task<OutageStatusesResponse> GetOutageStatusesAsync()
		{
			var uri = new UriBuilder($"{GlobalSetting.Instance.OutageStatusesEndpoint}").ToString();
			// Unlike the other lookups, this one always asks the provider to use its cache.
			var result = await _requestProvider.GetAsync<OutageStatusesResponse>(uri, true);
			return result;
		}
		
		public async Task<bool> ReportAuthenticatedOutageAsync(string accountNumber, LegacyUsagePoint data, string phoneNumber)
		{
			bool successStatus = false;
			// The body holds only the callback number and the device location id parsed from
			// data.Id.
			CreateOutageRequest requestBody = new CreateOutageRequest
			{
				CallbackNumber = phoneNumber,
				DeviceLocationId = Convert.ToInt64(data.Id)
			};

			var uri = new UriBuilder($"{GlobalSetting.Instance.AuthenticatedOutageAccountNumberEndpoint_MicroAPI}").ToString();

			var outageResponse = await _requestProvider.PostAsync<ReportAuthenticateOutageResponse>(uri, requestBody);
			if (outageResponse != null)
            {
				successStatus = MicroAPIToLegacyMapper.Map(outageResponse);
			}
			return successStatus;
		}

		public async Task<bool> SubscribeToNotificationsWithDeviceLocationIDAsync(string deviceLocationId, string emailAddress, string phoneNumber)
		{
			bool status = false;
			var subscribeEndpoint = GlobalSetting.Instance.OutageNotificationSubscribeEndpoint;
			
			// A non-numeric id returns false without sending any request.
			if (!long.TryParse(deviceLocationId, out long deviceLocationIdToLong))
			{
				return false;
			}

			var apiRequest = new OutageNotificationSubscriptionRequest
			{
				email = emailAddress,
				phoneNumber = phoneNumber,
				deviceLocationId = deviceLocationIdToLong
			};

			try
			{
				// The response body is ignored. Success means only that the post did not throw,
				// and any exception becomes false.
				await _requestProvider.PostAsync<OutageNotificationSubscriptionResponse>(subscribeEndpoint, apiRequest);
				status = true;
			}
			catch
			{
				status = false;
			}

			return status;
		}
		/// <summary>
		/// Unlike the device-location variant, exceptions propagate to the caller and the
		/// provider's response is returned as is.
		/// </summary>
		public async Task<OutageNotificationSubscriptionResponse> SubscribeToNotificationsWithEventIdAsync(string outageEventID, string emailAddress, string phoneNumber)
		{
			var subscribeEndpoint = GlobalSetting.Instance.OutageNotificationSubscribeWithEventIDEndpoint;

			var apiRequest = new OutageNotificationSubscriptionWithEventIDRequest
			{
				email = emailAddress,
				phoneNumber = phoneNumber,
				orderId = outageEventID
			};
			var response = await _requestProvider.PostAsync<OutageNotificationSubscriptionResponse>(subscribeEndpoint, apiRequest);
			return response;
		}

		/// <summary>
		/// Token texts compared against the outageEventToken of the status response.
		/// </summary>
		private static class OutageEventToken
        {
			public static string NoOutage = "NO KNOWN OUTAGE";
			public static string CustomerNotFound = "CUSTOMER NOT FOUND IN PO_CUSTOMER";
		}		
	}
}
