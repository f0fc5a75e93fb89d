using DALSALIN.MAUI.Views;
using Microsoft.Maui.Networking;

namespace DALSALIN.MAUI.Tests;

/// <summary>
/// The program's start as the host joins it: MauiProgram.CreateMauiApp(), the App's window and
/// OnStart, on a fresh install against stubs/Backend.
/// </summary>
[Collection("GlobalSetting")]
public class StartTests : IAsyncLifetime
{
    private Backend.Backend backend;

    public async Task InitializeAsync()
    {
        backend = await Backend.Backend.StartAsync();
        GlobalSetting.Instance.ChangeTo(new LocalEnvironmentSettings(backend.BaseAddress, backend.ApiKey));
    }

    public async Task DisposeAsync() => await backend.DisposeAsync();

    [Theory]
    [InlineData("1.0.0", "false", true, typeof(LandingPage))]
    [InlineData("99.0", "false", true, typeof(UpdatePage))]
    [InlineData("99.0", "true", true, typeof(RedirectPage))]
    [InlineData("1.0.0", "false", false, typeof(NotConnectedPage))]
    public void FirstPageFollowsTheServersMinimumVersionAndTheNetwork(string minimum, string redirect, bool online, Type firstPage)
    {
        var appSupport = backend.Store.Data["appSupport"];
        appSupport["minSupportedVersion"]["android"] = minimum;
        appSupport["redirectApp"] = redirect;
        var phone = new Phone(TextWriter.Null);
        phone.Device.NetworkAccess = online ? NetworkAccess.Internet : NetworkAccess.None;

        phone.Open(MauiProgram.CreateMauiApp);

        Assert.IsType(firstPage, phone.CurrentPage);
    }
}
