using DALSALIN.MAUI.Services.DTO.Request;

namespace DALSALIN.MAUI.Views;

/// <summary>
/// Opens a saved or business start service application on the website: the same signed-in web
/// view as the usage page, posting the SSO request built by the caller.
/// </summary>
public class OpenSavedApplicationWebPage : PowerUsagePage
{
    public OpenSavedApplicationWebPage(WebViewAuthRequest webViewAuthRequest) : base(webViewAuthRequest)
    {
        Title = Resx.AppResources.StartServiceFlow;
    }
}
