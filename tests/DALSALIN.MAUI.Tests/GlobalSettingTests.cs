/*
 * Checks that ChangeTo rebuilds GlobalSetting's endpoints on a local base address: paths are
 * appended to it, while the support address and key come from the settings.
 */
namespace DALSALIN.MAUI.Tests;

/// <summary>
/// Tests in the same collection never run in parallel, since they change the one shared Instance.
/// </summary>
[Collection("GlobalSetting")]
public class GlobalSettingTests
{
    [Fact]
    public void ChangeToRebuildsTheAddressesFromTheSettings()
    {
        var settings = new LocalEnvironmentSettings(new Uri("http://127.0.0.1:5999/"), "local-key");

        GlobalSetting.Instance.ChangeTo(settings);

        Assert.Equal("http://127.0.0.1:5999/auth/signin", GlobalSetting.Instance.SignInEndPoint_MicroAPI);
        Assert.Equal("http://127.0.0.1:5999/sitecore/", GlobalSetting.Instance.SitecoreBaseEndpoint);
        Assert.Equal(settings.AppSupportEndPoint, GlobalSetting.Instance.AppSupportEndPoint);
        Assert.Equal("local-key", GlobalSetting.Instance.APIKeyHeaderValue);
    }
}
