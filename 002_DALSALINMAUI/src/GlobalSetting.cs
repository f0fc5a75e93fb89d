/*
 * Holds the one shared set of service and website addresses that the app reads through Instance.
 * The constructor builds them from production settings. ChangeTo later overwrites every address
 * property in one pass from two bases: the micro API base and the web host. The private setters
 * make ChangeTo the only writer. Values containing {0}, {1} and so on are composite format
 * templates. Values ending in "/" or "?q=" are prefixes that still need a segment or value
 * appended.
 */
using System;
using DALSALIN.MAUI.Services.ApiEnvironment;

namespace DALSALIN.MAUI
{
	/// <summary>
	/// Every server address the services call, rebuilt from the current environment's settings.
	/// Micro APIs sit on MicroAPIsBaseUrl; web pages and content sit on BaseUrl (a bare host),
	/// reached with the micro base's scheme. It starts with the Prod settings.
	/// </summary>
	public sealed class GlobalSetting
	{
		/// <summary>
		/// Private, so the static Instance is the only object of this type.
		/// </summary>
		private GlobalSetting()
		{
			// Runs inside Instance's initializer, so every address property is assigned before any
			// caller can read Instance.
			ChangeTo(new ProdEnvironmentSettings());
		}

		/// <summary>
		/// The runtime runs this initializer once, before the type is first used, so all callers
		/// share one object and see the result of each ChangeTo.
		/// </summary>
		public static GlobalSetting Instance { get; } = new GlobalSetting();

		/// <summary>
		/// Set from the push service; the sign-in and home pages enrol and unenrol it.
		/// </summary>
		public string DeviceTokenForPush { get; set; }

		/// <summary>
		/// Rebuilds every address. Only the settings' bases are read: their autocomplete endpoint
		/// reads this object back, so it is never read here.
		/// </summary>
		public void ChangeTo(IEnvironmentSettings settings)
		{
			var m = settings.MicroAPIsBaseUrl.TrimEnd('/');
			var host = settings.BaseUrl.TrimEnd('/');
			var web = new Uri(m).Scheme + "://" + host;

			// These two are copied as given, not derived from either base.
			AppSupportEndPoint = settings.AppSupportEndPoint;
			APIKeyHeaderValue = settings.APIKeyHeaderValue;
			// Fixed at "v1" in every environment.
			Account_MicroAPIVersion = "v1";
			MicroserviceHealthCheckEndPoint = m + "/health";

			SignInEndPoint_MicroAPI = m + "/auth/signin";
			RefreshTokenEndPoint_MicroAPI = m + "/auth/refresh";
			ForgotUsernameEndPoint_MicroAPI = m + "/auth/forgot-username";
			// Ends in "/", unlike the other auth addresses, so a path segment can be appended
			// directly.
			ForgotPasswordEndPoint_MicroAPI = m + "/auth/forgot-password/";
			UpdatePasswordEndPoint_MicroAPI = m + "/auth/password";
			UpdateUsernameEndPoint_MicroAPI = m + "/auth/username";
			VerifyEmailEndPoint_MicroAPI = m + "/auth/verify-email";
			SessionEndPoint_MicroAPI = m + "/session";
			SecurityQuestionsEndPoint_MicroAPI = m + "/security-questions";

			UserSelectedSecurityQuestionEndPoint_MicroAPI = m + "/customer/security-questions";
			// Create and get profile share one path; several groups below likewise share a path.
			CreateProfileEndPoint_MicroAPI = m + "/customer/profile";
			GetProfileEndPoint_MicroAPI = m + "/customer/profile";
			ProfileLookUpEndPoint_MicroAPI = m + "/customer/lookup";
			EmailEndPoint_MicroAPI = m + "/customer/email";
			PhoneNumberEndpoint_MicroAPI = m + "/customer/phone";
			UpdatePrimaryMailingAddressEndpoint = m + "/customer/mailing-address";
			InteractionEndpoint_MicroAPI = m + "/customer/interaction";
			CustomerManagePremises_MicroAPI = m + "/customer/premises";
			// A template: string.Format(GetPersonalIdentifierTypesEndpoint, "42") yields m +
			// "/customer/42/identifiers".
			GetPersonalIdentifierTypesEndpoint = m + "/customer/{0}/identifiers";
			ValidatePersonalIdentifierTypeResponseEndpoint = m + "/customer/identifiers/validate";
			CreatePersonalIdentifierEndpoint = m + "/customer/identifiers";
			AddContactCustomerEndpoint = m + "/customer/contacts";

			// These four share the bare "/accounts" path, with no trailing slash.
			AccountsEndPoint_MicroAPI = m + "/accounts";
			AccountDetailsEndPoint_MicroAPI = m + "/accounts";
			StatementHistoryEndpoint_MicroAPI = m + "/accounts";
			PaymentHistoryEndpoint_MicroAPI = m + "/accounts";
			// These five end in "/accounts/", ready for an account segment: appending "123" gives
			// m + "/accounts/123".
			StatementDetailsEndpoint_MicroAPI = m + "/accounts/";
			UpdateMailingAddressEndpoint = m + "/accounts/";
			EnrollEBillEndpoint = m + "/accounts/";
			PaymentArrangementAccountHistoryEndpoint_MicroAPI = m + "/accounts/";
			NotificationPreferenceEndPoint = m + "/accounts/";
			NotificationPreferenceUpdateAllEndPoint = m + "/accounts/preferences";
			// From here to the cancel address each {0} takes one argument; string.Format with
			// fewer arguments than slots throws FormatException.
			BalanceDueEndpoint_MicroAPI = m + "/accounts/{0}/balance";
			BillMatrixAuthenticatedUser_MicroAPI = m + "/accounts/{0}/bill-pay";
			AccountContractsEndpoint = m + "/accounts/{0}/contracts";
			ChangeBillDueDateEligiblityEndpoint_MicroAPI = m + "/accounts/{0}/due-date/eligibility";
			ChangeBillDueDateEndpoint_MicroAPI = m + "/accounts/{0}/due-date";
			PaymentArragment_ArrangementsEndpoint = m + "/accounts/{0}/payment-arrangements";
			CreatePaymentArrangement_MicroAPI = m + "/accounts/{0}/payment-arrangements";
			PaymentArrangement_EligibilityEndpoint = m + "/accounts/{0}/payment-arrangements/eligibility";
			// Two slots: ("A1", "P9") gives m + "/accounts/A1/payment-arrangements/P9/cancel".
			PaymentArragement_CancelEndpoint = m + "/accounts/{0}/payment-arrangements/{1}/cancel";
			// {0} comes before "/accounts", so the first argument fills the first path segment
			// after the base.
			DeviceLocationsEndpoint_MicroAPI = m + "/{0}/accounts/{1}/device-locations";
			// The slots are not in path order, and four arguments are required: ("x", "d", "f",
			// "a") gives m + "/x/accounts/a/documents/d/f".
			DocumentPDFEndpoint_MicroAPI = m + "/{0}/accounts/{3}/documents/{1}/{2}";
			DocumentInsertEndpoint_MicroAPI = m + "/{0}/documents/inserts/{1}";

			// {0} again fills the first segment after the base.
			OutageEventsEndpoint_MicroAPI = m + "/{0}/outages/events";
			// The trailing slash leaves the usage point segment to be appended.
			OutageStatusForUsagePointEndpoint_MicroAPI = m + "/outages/usage-points/";
			OutageStatusesEndpoint = m + "/outages/statuses";
			ReportUnAuthenticatedEndPoint_MicroAPI = m + "/outages/report/guest";
			AuthenticatedOutageAccountNumberEndpoint_MicroAPI = m + "/outages/report";
			OutageNotificationSubscribeEndpoint = m + "/outages/subscriptions";
			OutageNotificationSubscribeWithEventIDEndpoint = m + "/outages/subscriptions/event";
			VerifyAddressEndpoint_MicroAPI = m + "/outages/verify-address";

			ValidateAddressEndpoint_MicroAPI = m + "/addresses/validate";
			ValidateMailingAddressEndPoint = m + "/addresses/validate-mailing";
			StatesEndpoint = m + "/addresses/states";
			CountryEndpoint = m + "/addresses/countries";
			// Both autocomplete addresses hold the same string, and the search text is appended
			// directly after "q=".
			ServiceAddressSearchAutocompleteEndpoint = m + "/addresses/search?q=";
			ServiceAddressQASearchAutocompleteEndpoint = m + "/addresses/search?q=";

			GetPremiseInstallationsEndpoint = m + "/premises/{0}/installations";
			GetPremiseInstallationHistoryEndpoint = m + "/premises/{0}/installations/history";
			// {0} and {1} fill the from and to query values.
			InvalidMoveinDatesEndpoint = m + "/move-in/invalid-dates?from={0}&to={1}";
			CleanMoveInEndpoint = m + "/move-in";
			CancelMoveInEndpoint_MicroAPI = m + "/move-in/cancel";
			// Trailing slash, so a segment can be appended directly.
			ChangeMoveInEndpoint_MicroAPI = m + "/move-in/change/";
			CustomerStopServiceMoveOutEndpoint = m + "/move-out";
			GetDraftApplicationsListEndpoint = m + "/applications";
			GetDraftApplicationDetailsEndpoint = m + "/applications/details";
			SaveDraftApplicationEndpoint = m + "/applications";
			DeleteDraftApplicationEndpoint = m + "/applications";

			NotificationDeviceEndPoint = m + "/devices";
			ContactUsSubmitEndPoint = m + "/contact-us";

			// Ends in "/" while the queries below start without one, so joining them gives web +
			// "/sitecore/api/content/mobile".
			SitecoreBaseEndpoint = web + "/sitecore/";
			SitecoreAPIQuery = "api/content/mobile";
			SitecoreOutageMapAPIQuery = "api/content/outage-map";
			SitecorePaymentArrangementAPIQuery = "api/content/payment-arrangement";
			SitecoreOmsOutageAPIQuery = "api/content/oms-outage";
			// A storage key, not an address, and the same in every environment.
			SitecoreLocalCacheKey = "SitecoreContent";
			// Relative paths starting with "/", with no base of their own; {0} fills the premiseId
			// query value.
			SitecoreResumeApplicationRelativePath = "/start-service/resume?premiseId={0}";
			SitecoreStartApplicationBusinessCustomerRelativePath = "/start-service/business";
			JwtAuthRedirectUri = web + "/auth/jwt";
			OPowerAuthenticationUrl = web + "/usage";

			// The website root: scheme plus host, no trailing slash.
			DALSALINWebSiteUrl = web;
			PrivacyPolicyUrl = web + "/privacy-policy";
			StartServiceWebSiteUrl = host + "/start-service";
			StopServiceWebSiteUrl = host + "/stop-service";
			MoveServiceWebSiteUrl = host + "/move-service";
			GuestFlowStopServiceForgotAccountNumberWebsiteUrl = host + "/stop-service/find-account";
			GuestFlowMoveServiceForgotAccountNumberWebsiteUrl = host + "/move-service/find-account";
		}

		public string AppSupportEndPoint { get; private set; }
		public string APIKeyHeaderValue { get; private set; }
		public string Account_MicroAPIVersion { get; private set; }
		public string MicroserviceHealthCheckEndPoint { get; private set; }

		public string SignInEndPoint_MicroAPI { get; private set; }
		public string RefreshTokenEndPoint_MicroAPI { get; private set; }
		public string ForgotUsernameEndPoint_MicroAPI { get; private set; }
		public string ForgotPasswordEndPoint_MicroAPI { get; private set; }
		public string UpdatePasswordEndPoint_MicroAPI { get; private set; }
		public string UpdateUsernameEndPoint_MicroAPI { get; private set; }
		public string VerifyEmailEndPoint_MicroAPI { get; private set; }
		public string SessionEndPoint_MicroAPI { get; private set; }
		public string SecurityQuestionsEndPoint_MicroAPI { get; private set; }

		public string UserSelectedSecurityQuestionEndPoint_MicroAPI { get; private set; }
		public string CreateProfileEndPoint_MicroAPI { get; private set; }
		public string GetProfileEndPoint_MicroAPI { get; private set; }
		public string ProfileLookUpEndPoint_MicroAPI { get; private set; }
		public string EmailEndPoint_MicroAPI { get; private set; }
		public string PhoneNumberEndpoint_MicroAPI { get; private set; }
		public string UpdatePrimaryMailingAddressEndpoint { get; private set; }
		public string InteractionEndpoint_MicroAPI { get; private set; }
		public string CustomerManagePremises_MicroAPI { get; private set; }
		public string GetPersonalIdentifierTypesEndpoint { get; private set; }
		public string ValidatePersonalIdentifierTypeResponseEndpoint { get; private set; }
		public string CreatePersonalIdentifierEndpoint { get; private set; }
		public string AddContactCustomerEndpoint { get; private set; }

		public string AccountsEndPoint_MicroAPI { get; private set; }
		public string AccountDetailsEndPoint_MicroAPI { get; private set; }
		public string StatementHistoryEndpoint_MicroAPI { get; private set; }
		public string PaymentHistoryEndpoint_MicroAPI { get; private set; }
		public string StatementDetailsEndpoint_MicroAPI { get; private set; }
		public string UpdateMailingAddressEndpoint { get; private set; }
		public string EnrollEBillEndpoint { get; private set; }
		public string PaymentArrangementAccountHistoryEndpoint_MicroAPI { get; private set; }
		public string NotificationPreferenceEndPoint { get; private set; }
		public string NotificationPreferenceUpdateAllEndPoint { get; private set; }
		public string BalanceDueEndpoint_MicroAPI { get; private set; }
		public string BillMatrixAuthenticatedUser_MicroAPI { get; private set; }
		public string AccountContractsEndpoint { get; private set; }
		public string ChangeBillDueDateEligiblityEndpoint_MicroAPI { get; private set; }
		public string ChangeBillDueDateEndpoint_MicroAPI { get; private set; }
		public string PaymentArragment_ArrangementsEndpoint { get; private set; }
		public string CreatePaymentArrangement_MicroAPI { get; private set; }
		public string PaymentArrangement_EligibilityEndpoint { get; private set; }
		/// <summary>
		/// Template with two slots, filled in the order shown in ChangeTo.
		/// </summary>
		public string PaymentArragement_CancelEndpoint { get; private set; }
		public string DeviceLocationsEndpoint_MicroAPI { get; private set; }
		/// <summary>
		/// Template that needs four format arguments, placed out of path order.
		/// </summary>
		public string DocumentPDFEndpoint_MicroAPI { get; private set; }
		public string DocumentInsertEndpoint_MicroAPI { get; private set; }

		public string OutageEventsEndpoint_MicroAPI { get; private set; }
		public string OutageStatusForUsagePointEndpoint_MicroAPI { get; private set; }
		public string OutageStatusesEndpoint { get; private set; }
		public string ReportUnAuthenticatedEndPoint_MicroAPI { get; private set; }
		public string AuthenticatedOutageAccountNumberEndpoint_MicroAPI { get; private set; }
		public string OutageNotificationSubscribeEndpoint { get; private set; }
		public string OutageNotificationSubscribeWithEventIDEndpoint { get; private set; }
		public string VerifyAddressEndpoint_MicroAPI { get; private set; }

		public string ValidateAddressEndpoint_MicroAPI { get; private set; }
		public string ValidateMailingAddressEndPoint { get; private set; }
		public string StatesEndpoint { get; private set; }
		public string CountryEndpoint { get; private set; }
		public string ServiceAddressSearchAutocompleteEndpoint { get; private set; }
		public string ServiceAddressQASearchAutocompleteEndpoint { get; private set; }

		public string GetPremiseInstallationsEndpoint { get; private set; }
		public string GetPremiseInstallationHistoryEndpoint { get; private set; }
		/// <summary>
		/// Query template: {0} is the from value and {1} the to value.
		/// </summary>
		public string InvalidMoveinDatesEndpoint { get; private set; }
		public string CleanMoveInEndpoint { get; private set; }
		public string CancelMoveInEndpoint_MicroAPI { get; private set; }
		public string ChangeMoveInEndpoint_MicroAPI { get; private set; }
		public string CustomerStopServiceMoveOutEndpoint { get; private set; }
		public string GetDraftApplicationsListEndpoint { get; private set; }
		public string GetDraftApplicationDetailsEndpoint { get; private set; }
		public string SaveDraftApplicationEndpoint { get; private set; }
		public string DeleteDraftApplicationEndpoint { get; private set; }

		public string NotificationDeviceEndPoint { get; private set; }
		public string ContactUsSubmitEndPoint { get; private set; }

		public string SitecoreBaseEndpoint { get; private set; }
		public string SitecoreAPIQuery { get; private set; }
		public string SitecoreOutageMapAPIQuery { get; private set; }
		public string SitecorePaymentArrangementAPIQuery { get; private set; }
		public string SitecoreOmsOutageAPIQuery { get; private set; }
		public string SitecoreLocalCacheKey { get; private set; }
		public string SitecoreResumeApplicationRelativePath { get; private set; }
		public string SitecoreStartApplicationBusinessCustomerRelativePath { get; private set; }
		public string JwtAuthRedirectUri { get; private set; }
		public string OPowerAuthenticationUrl { get; private set; }

		public string DALSALINWebSiteUrl { get; private set; }
		public string PrivacyPolicyUrl { get; private set; }
		public string StartServiceWebSiteUrl { get; private set; }
		public string StopServiceWebSiteUrl { get; private set; }
		public string MoveServiceWebSiteUrl { get; private set; }
		public string GuestFlowStopServiceForgotAccountNumberWebsiteUrl { get; private set; }
		public string GuestFlowMoveServiceForgotAccountNumberWebsiteUrl { get; private set; }
	}
}
