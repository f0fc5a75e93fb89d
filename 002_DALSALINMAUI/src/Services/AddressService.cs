/*
 * Wraps address lookups against remote endpoints through the injected request provider: verifying
 * and validating service addresses, fetching autocomplete suggestions, and loading state and
 * country lists. Street lines are stripped of ampersands before they are sent, and micro-API
 * results are copied into ServiceAddress models. VerifyOutageReport chains GetElectricServiceList
 * into MicroAPIToLegacyMapper.Map. GetAddressSuggestionList wraps GetAddressSuggestions and turns
 * any failure into an empty list. GetCloudSearchQuery is a pure string helper that builds a
 * prefix-matching query from a street line.
 */
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Utilities;

namespace DALSALIN.MAUI.Services
{
	public class AddressService : IAddressService
	{
		private readonly IRequestProvider _requestProvider;
		/// <summary>
		/// Resolved through App.Locator on every access rather than injected through the
		/// constructor.
		/// </summary>
		protected IAppSettings Settings => App.Locator.Settings;

		public AddressService(IRequestProvider requestProvider)
		{
			_requestProvider = requestProvider;
		}

		public async Task<List<ServiceAddress>> GetElectricServiceList(string address1, string address2, string city, string postalCode)
		{
			var addressesFound = new List<ServiceAddress>();
			VerifyAddressMicroRequest requestbody = new VerifyAddressMicroRequest();
			// Ampersands are dropped first and double spaces are collapsed afterwards, so "1310 &
			// 1312 147th" becomes "1310  1312 147th" and then "1310 1312 147th".
			requestbody.Address1 = address1.Replace("&", string.Empty).Replace("  ", " ");
			requestbody.Address2 = address2;
			requestbody.City = city;
			requestbody.PostalCode = postalCode;			
			var serviceAddress = new UriBuilder(GlobalSetting.Instance.VerifyAddressEndpoint_MicroAPI).ToString();			
			var addresses = await _requestProvider.PostAsync<ServiceAddressResponse>(serviceAddress, requestbody);
			// A null response or a null address list leaves the result empty, so this method
			// returns an empty list rather than null.
			if (addresses != null && addresses.ServiceAddresses != null)
			{
				addresses.ServiceAddresses.ForEach(q =>
				{
					// Street lines are trimmed, but address2 is trimmed only when it has text, so
					// a null or empty address2 passes through unchanged.
					addressesFound.Add(new ServiceAddress
					{
						Address = q.address1.Trim(),
						Address2 = string.IsNullOrEmpty(q.address2) ? q.address2 : q.address2.Trim(),
						City = q.city,
						PostalCode = q.postalCode,
						PremiseId = q.premiseId, 
						DeviceLocationId = q.deviceLocationId
					});
				});
			}
			return addressesFound;
		}

        public async Task<ServiceAddressSuggestionResponse> GetAddressSuggestions(string searchString)
        {
			// The search string is appended directly to the configured autocomplete endpoint, and
			// the request is sent without an auth token.
			var autocompleteServiceAddress = new UriBuilder(ApiEnvironment.EnvironmentService.Instance.Settings.ServiceAddressSearchAutocompleteEndpoint + searchString).ToString();
			var addresses = await _requestProvider.GetAsyncWithNoToken<ServiceAddressSuggestionResponse>(autocompleteServiceAddress);
			return addresses;
		}		

		public async Task<List<CloudSearchAddress>> GetAddressSuggestionList(string cloudSearchQuery)
        {
            // Any exception here, including one thrown by the HTTP call, is logged and turned into
            // an empty list, so callers never see a failure from this method.
            try
            {
				var addresses = new List<CloudSearchAddress>();
				// El cloudSearchQuery string contains  &, that must to be removed for calling the CloudSarch endpoint.
				// the API request will return a 502 bad request if the string contains it.
				// Ex: 1310 & 1312 147th should be 1310 1312 147th 
				// Therefore, it does not find any suggestion for this address.
				cloudSearchQuery = cloudSearchQuery.Replace("&", string.Empty);
				var serviceAddressSuggestionResponse = await GetAddressSuggestions(cloudSearchQuery);
				if (serviceAddressSuggestionResponse != null)
				{
					// Either hits or hit may be null; the null-conditional chain makes count 0 in
					// that case, and the empty list is returned.
					int count = serviceAddressSuggestionResponse.hits?.hit?.Count() ?? 0;
					if (count > 0)
					{						
						foreach (ServiceAddressSuggestion suggestion in serviceAddressSuggestionResponse.hits.hit)
						{
							addresses.Add(suggestion.fields);
						}						
					}
				}
				return addresses;
			}
			catch (Exception ex)
            {
				// The logged query is the parameter's value at the time of the failure, so it has
				// already lost its ampersands if the failure came after that step.
				App.Telemetry.Error($"Error getting address suggestions from search service: {ex.Message}. Search string '{cloudSearchQuery}'", ex, GetType(), nameof(GetAddressSuggestionList));
				return new List<CloudSearchAddress>();
			}			
		}

		/// <summary>
		/// Builds one group per non-blank word that matches either the exact word or a prefix of
		/// it, each group followed by a space, so "12 Main" gives "(12 |12*) (Main |Main*) ". A
		/// null input gives an empty string, and the empty words produced by repeated spaces are
		/// skipped.
		/// </summary>
		public string GetCloudSearchQuery(string address1)
		{
			string[] words = address1?.Trim().Split(' ');
			string query = string.Empty;
			foreach (string word in words ?? Array.Empty<string>())
			{
				if(!string.IsNullOrWhiteSpace(word))
					query = query + string.Format("({0} |{0}*)", word) + " ";
			}
			return query;
		}

		public async Task<VerifyOutageAddressResponse> VerifyOutageReport(VerifyAddressRequest requestbody)
		{
			// Reuses the list lookup, so the ampersand stripping and trimming apply here too, then
			// hands the list to the mapper to build the returned type.
			var list = await GetElectricServiceList(requestbody.Address.Line1, requestbody.Address.Line2, requestbody.Address.City, requestbody.Address.ZipOrPostalCode);
			var newResponse = MicroAPIToLegacyMapper.Map(list);
			return newResponse;
		}

		/// <summary>
		/// Shapes the request the same way as GetElectricServiceList but posts to the validate
		/// endpoint and returns the raw response, which may be null.
		/// </summary>
		public async Task<ServiceAddressResponse> ValidateAddress(string address1, string address2, string city, string postalCode)
		{
			VerifyAddressMicroRequest requestbody = new VerifyAddressMicroRequest();
			requestbody.Address1 = address1.Replace("&", string.Empty).Replace("  ", " ");
			requestbody.Address2 = address2;
			requestbody.City = city;
			requestbody.PostalCode = postalCode;
			var serviceAddress = new UriBuilder(GlobalSetting.Instance.ValidateAddressEndpoint_MicroAPI).ToString();
			return await _requestProvider.PostAsync<ServiceAddressResponse>(serviceAddress, requestbody);			
		}

		public async Task<Dictionary<string, string>> GetStates(string token, bool cache)
		{
			var validateAddress = new UriBuilder(string.Format(GlobalSetting.Instance.StatesEndpoint)).ToString();
			return await _requestProvider.GetAsync<Dictionary<string, string>>(validateAddress, cache);
		}

		public async Task<Dictionary<string, string>> GetCountry(string token, bool cache)
		{
			var validateAddress = new UriBuilder(string.Format(GlobalSetting.Instance.CountryEndpoint)).ToString();
			return await _requestProvider.GetAsync<Dictionary<string, string>>(validateAddress, cache);
		}

		/// <summary>
		/// Fields are passed through as given, without the ampersand stripping applied to service
		/// addresses.
		/// </summary>
		public async Task<ValidateMailingAddressResponse> MailingValidateAddress(string address1, string address2, string city, string postalCode, string state, string country)
		{
			ValidateMailingAddressRequest requestbody = new ValidateMailingAddressRequest();
			requestbody.address1 = address1;
			requestbody.address2 = address2;
			requestbody.city = city;
			requestbody.postalCode = postalCode;
			requestbody.stateOrProvince = state;
			requestbody.country = country;
			var validateAddress = new UriBuilder(GlobalSetting.Instance.ValidateMailingAddressEndPoint).ToString();
			return await _requestProvider.PostAsync<ValidateMailingAddressResponse>(validateAddress, requestbody);
		}
	}
}
