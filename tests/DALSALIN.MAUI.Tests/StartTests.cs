using DALSALIN.MAUI.Views;

namespace DALSALIN.MAUI.Tests;

/// <summary>
/// The program's start as the host joins it: MauiProgram.CreateMauiApp(), the App's window and
/// OnStart, on a fresh install against stubs/Backend.
/// </summary>
public class StartTests : IAsyncLifetime
{
    private Backend.Backend backend;

    public async Task InitializeAsync() => backend = await Backend.Backend.StartAsync();

    public async Task DisposeAsync() => await backend.DisposeAsync();

    [Theory]
    [InlineData("1.0.0", "false", true, nameof(LandingPage))]
    [InlineData("99.0", "false", true, nameof(UpdatePage))]
    [InlineData("99.0", "true", true, nameof(RedirectPage))]
    [InlineData("1.0.0", "false", false, nameof(NotConnectedPage))]
    public void FirstPageFollowsTheServersMinimumVersionAndTheNetwork(string minimum, string redirect, bool online, string firstPage)
    {
        var appSupport = backend.Store.Data["appSupport"];
        appSupport["minSupportedVersion"]["android"] = minimum;
        appSupport["redirectApp"] = redirect;

        Assert.Equal(firstPage, NewProcess.Session(backend, online));
    }
}
