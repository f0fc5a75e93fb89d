/*
 * Describes one API environment (Test, QA or Prod): its base addresses, endpoints and API key
 * header value, which IRequestProvider.SwitchApiKey accepts.
 */
namespace DALSALIN.MAUI.Services.ApiEnvironment
{
    public enum EnvironmentType
    {
        Test,
        QA,
        Prod
    }
    public interface IEnvironmentSettings
    {
        EnvironmentType Type { get; }

        string BaseUrl { get; }

        string LegacyAPIsBaseUrl { get; }
        string MicroAPIsBaseUrl { get; }

        string AppSupportEndPoint { get; }
        string APIKeyHeaderValue { get; }

        string ServiceAddressSearchAutocompleteEndpoint { get; }
    }
}
