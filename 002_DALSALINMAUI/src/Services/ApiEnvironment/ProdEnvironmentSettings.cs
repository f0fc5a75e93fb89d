/*
 * Supplies fixed Prod endpoints and key; EnvironmentService registers it in its constructor and
 * selects it by default.
 */
namespace DALSALIN.MAUI.Services.ApiEnvironment
{
	internal class ProdEnvironmentSettings : IEnvironmentSettings
	{		
		public EnvironmentType Type => EnvironmentType.Prod;

		public string BaseUrl => "www.utility.example";

		public string MicroAPIsBaseUrl => "https://selfservice.aws.utility.example/prod";

		public string LegacyAPIsBaseUrl => "https://service-m.uat.utility.example/SelfService";

		public string AppSupportEndPoint => "https://s3-us-west-2.amazonaws.com/selfservice-static/general-information.json";

		public string APIKeyHeaderValue => "YOUR_PROD_API_KEY";

		/// <summary>
		/// Read from GlobalSetting.Instance on every get, so it reflects whatever value that
		/// singleton holds at the time.
		/// </summary>
		public string ServiceAddressSearchAutocompleteEndpoint => GlobalSetting.Instance.ServiceAddressSearchAutocompleteEndpoint;
	}
}
