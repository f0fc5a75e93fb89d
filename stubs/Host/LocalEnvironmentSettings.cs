// Stands in for the app's environment settings (Services/ApiEnvironment) on the phone here: every
// address the app composes points at one server, stubs/Backend or the one given to the host.
using DALSALIN.MAUI;
using DALSALIN.MAUI.Services.ApiEnvironment;

namespace DALSALIN.Host;

/// <summary>
/// Points every address at one local server, as the app's environment settings do for theirs.
/// </summary>
public class LocalEnvironmentSettings(Uri baseAddress, string apiKey) : IEnvironmentSettings
{
    public EnvironmentType Type => EnvironmentType.Test;
    public string BaseUrl => baseAddress.Authority;
    public string LegacyAPIsBaseUrl => MicroAPIsBaseUrl;
    public string MicroAPIsBaseUrl => baseAddress.GetLeftPart(UriPartial.Authority);
    public string AppSupportEndPoint => MicroAPIsBaseUrl + "/general-information.json";
    public string APIKeyHeaderValue => apiKey;
    public string ServiceAddressSearchAutocompleteEndpoint => GlobalSetting.Instance.ServiceAddressSearchAutocompleteEndpoint;
}
