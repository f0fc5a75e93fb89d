/*
 * Supplies the QA environment's endpoints and key through IEnvironmentSettings; all values are
 * constants except the autocomplete endpoint.
 */
namespace DALSALIN.MAUI.Services.ApiEnvironment
{
	internal class QaEnvironmentSettings : IEnvironmentSettings
	{
		public EnvironmentType Type => EnvironmentType.QA;

		public string BaseUrl => "qa102.aws.utility.example";

		public string MicroAPIsBaseUrl => "https://qa-selfservice.aws.utility.example/qa";

		public string LegacyAPIsBaseUrl => "https://service-m.uat.utility.example/SelfService";

		public string AppSupportEndPoint => "https://s3-us-west-2.amazonaws.com/selfservice-static/general-information-qa.json";

		public string APIKeyHeaderValue => "YOUR_QA_API_KEY";

		/// <summary>
		/// Unlike Prod and Test, this reads the QA-specific autocomplete property from
		/// GlobalSetting, evaluated on every access.
		/// </summary>
		public string ServiceAddressSearchAutocompleteEndpoint => GlobalSetting.Instance.ServiceAddressQASearchAutocompleteEndpoint;
	}
}
