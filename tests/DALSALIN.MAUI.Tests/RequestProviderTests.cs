/*
 * Drives RequestProviderForMicroServices against a LocalServer that records each request and
 * answers through its Respond delegate. The constructor points the provider at that server with a
 * fixed API key. xUnit builds a new instance, and so a new server, for every test and disposes it
 * afterwards. The tests cover headers and JSON bodies, empty answers, unauthenticated calls, error
 * statuses mapped to exceptions, the GET cache and file download.
 */
using System.Net;
using DALSALIN.MAUI.Exceptions;
using DALSALIN.MAUI.Services;

namespace DALSALIN.MAUI.Tests;

public class RequestProviderTests : IDisposable
{
    private readonly LocalServer server = new();
    private readonly RequestProviderForMicroServices provider = new(StoredCredentials.Of("user-token"));

    public RequestProviderTests() => provider.SwitchApiKey(new LocalEnvironmentSettings(server.Address, "local-key"));

    private string Url(string path) => new Uri(server.Address, path).ToString();

    public void Dispose() => server.Dispose();

    [Fact]
    public async Task PostSendsTheTokenTheApiKeyAndJsonAndReadsTheAnswer()
    {
        server.Respond = _ => (200, "{\"code\":7,\"message\":\"saved\"}");

        var answer = await provider.PostAsync<ErrorResponse>(Url("drafts"), new { premiseId = 42 });

        Assert.Equal("saved", answer.Message);
        var request = Assert.Single(server.Requests);
        // The token goes out as a Bearer Authorization header next to the API key, and the
        // anonymous object arrives as compact JSON.
        Assert.Equal(("POST", "Bearer user-token", "local-key", "{\"premiseId\":42}"), (request.Method, request.Authorization, request.ApiKey, request.Body));
    }

    [Fact]
    public async Task AnEmptyAnswerReadsAsDefault()
    {
        // No Respond is set, so the answer is empty: the typed PUT yields null and the no-content
        // PUT reports true.
        Assert.Null(await provider.PutAsync<string>(Url("profile/email"), "new@example.com"));
        Assert.True(await provider.NoContentReturningPutAsync(Url("preference"), new { }));
    }

    [Fact]
    public async Task UnauthenticatedCallsSendNoToken()
    {
        await provider.PostAsyncUnauth<object>(Url("auth/signin"), new { });
        await provider.GuestPayPostAsyncUnauth<object>(Url("guestPaymentToken"), new { });
        await provider.GetAsyncWithNoToken<object>(Url("general-information.json"), false);

        // None of the three variants sends Authorization, but each still sends the API key.
        Assert.All(server.Requests, r => Assert.Null(r.Authorization));
        Assert.All(server.Requests, r => Assert.Equal("local-key", r.ApiKey));
    }

    [Fact]
    public async Task UnauthorizedThrowsServiceAuthenticationExceptionExceptForForgotUsername()
    {
        server.Respond = _ => (401, "{\"code\":401,\"message\":\"Session expired\"}");

        var authError = await Assert.ThrowsAsync<ServiceAuthenticationException>(() => provider.GetAsync<object>(Url("profile"), false));
        Assert.Equal("Session expired", authError.ErrorResponse.Message);

        // ForgotUsernamePostAsync does not turn 401 into ServiceAuthenticationException; it throws
        // the general HttpRequestExceptionEx carrying the status.
        var httpError = await Assert.ThrowsAsync<HttpRequestExceptionEx>(() => provider.ForgotUsernamePostAsync<object>(Url("auth/forgot-username"), new { }));
        Assert.Equal(HttpStatusCode.Unauthorized, httpError.HttpCode);
    }

    [Fact]
    public async Task AnErrorStatusThrowsWithTheServersErrorResponse()
    {
        server.Respond = _ => (409, "{\"code\":7501,\"message\":\"Username taken\"}");

        var error = await Assert.ThrowsAsync<HttpRequestExceptionEx>(() => provider.PostAsync<object>(Url("profile"), new { }));

        Assert.Equal(HttpStatusCode.Conflict, error.HttpCode);
        // The body's code and message end up in ErrorDetails.
        Assert.Equal((7501, "Username taken"), (error.ErrorDetails.Code, error.ErrorDetails.Message));
    }

    [Fact]
    public async Task CachedGetsAreAnsweredLocallyUntilClearCache()
    {
        int calls = 0;
        // The counter shows which calls reached the server: 1, then 1 again from the cache, 2 when
        // false bypasses it, and 3 after ClearCache.
        server.Respond = _ => (200, (++calls).ToString());

        Assert.Equal(1, await provider.GetAsync<int>(Url("accounts")));
        Assert.Equal(1, await provider.GetAsync<int>(Url("accounts")));
        Assert.Equal(2, await provider.GetAsync<int>(Url("accounts"), false));
        provider.ClearCache();
        Assert.Equal(3, await provider.GetAsync<int>(Url("accounts")));
    }

    [Fact]
    public async Task DownloadWritesTheFile()
    {
        server.Respond = _ => (200, "%PDF-1.4");
        // The file sits in a new directory that does not exist yet, so a passing test shows that
        // DownloadAsync creates it.
        string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"), "bill.pdf");

        Assert.True(await provider.DownloadAsync(new Uri(Url("documents/bill")), file));
        Assert.Equal("%PDF-1.4", File.ReadAllText(file));
        Directory.Delete(Path.GetDirectoryName(file), true);
    }
}
