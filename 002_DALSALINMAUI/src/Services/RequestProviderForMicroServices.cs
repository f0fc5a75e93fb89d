/*
 * Public calls funnel through a few private steps. CreateRequest builds the message, and
 * SendForResponseAsync sends it over one HttpClient shared by all instances and turns failure
 * statuses into exceptions. SendAsync then reads the body as text, and DeserializeAsync turns that
 * text into the result type. Typed GET calls go through the private GetAsync, which consults a
 * per-instance cache keyed by the exact URI string. The API key is a field that SwitchApiKey
 * replaces for later requests, while the bearer token is read from the credentials service each
 * time a request is built.
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using DALSALIN.MAUI.Exceptions;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Models;
using DALSALIN.MAUI.Services.ApiEnvironment;
using Newtonsoft.Json;

namespace DALSALIN.MAUI.Services
{
    /// <summary>
    /// Sends the services' calls with the x-api-key and request-channel headers and, unless the
    /// call is unauthenticated, the signed-in user's bearer token. Bodies are JSON (Newtonsoft); an
    /// empty response body reads as the type's default. An error status throws
    /// HttpRequestExceptionEx carrying the server's ErrorResponse, a 401 throws
    /// ServiceAuthenticationException. GET responses are kept by address for useCache calls until
    /// ClearCache.
    /// </summary>
    public class RequestProviderForMicroServices : IRequestProvider
    {
        /// <summary>
        /// Values of the request-channel header; only GetAsyncForWebChannel uses the web one.
        /// </summary>
        private const string MobileChannel = "Mob";
        private const string WebChannel = "Web";

        /// <summary>
        /// Static, so every instance shares one client and its connections; headers are set on each
        /// HttpRequestMessage rather than on the client.
        /// </summary>
        private static readonly HttpClient httpClient = new HttpClient();

        /// <summary>
        /// Maps a request URI to its raw response text. It is keyed only by URI, so the same
        /// address fetched with or without a token, or on another channel, shares one entry.
        /// </summary>
        private readonly ConcurrentDictionary<string, string> responseCache = new ConcurrentDictionary<string, string>();
        private readonly ICredentialsService credentialsService;
        /// <summary>
        /// Starts from the global setting and changes only through SwitchApiKey.
        /// </summary>
        private string apiKey = GlobalSetting.Instance.APIKeyHeaderValue;

        public RequestProviderForMicroServices(ICredentialsService credentialsService)
        {
            this.credentialsService = credentialsService;
        }

        public Task<TResult> GetAsyncWithNoToken<TResult>(string uri, bool useCache = true) => GetAsync<TResult>(uri, useCache, false, MobileChannel);

        public Task<TResult> GetAsync<TResult>(string uri, bool useCache = true) => GetAsync<TResult>(uri, useCache, true, MobileChannel);

        public Task<TResult> GetAsyncForWebChannel<TResult>(string uri, bool useCache = true) => GetAsync<TResult>(uri, useCache, true, WebChannel);

        /// <summary>
        /// Returns the raw response without a status check, so error statuses arrive as ordinary
        /// responses rather than exceptions, and the caller reads and disposes it.
        /// </summary>
        public async Task<HttpResponseMessage> GetAsync(string uri, bool useCache = true)
        {
            return await httpClient.SendAsync(CreateRequest(HttpMethod.Get, uri, null, true, MobileChannel));
        }

        /// <summary>
        /// Posts without a token and returns the response body as a string instead of deserializing
        /// it.
        /// </summary>
        public Task<string> SignInAsync<TResult>(string uri, object data) => SendAsync(HttpMethod.Post, uri, data, false);

        public async Task<MicroserviceNetworkHealthCheckResponse> GetHealthCheckPingWithTimingInfo(string uri)
        {
            var stopwatch = Stopwatch.StartNew();
            try
            {
                // Any response, error statuses included, counts as reached, because the client is
                // called directly rather than through SendForResponseAsync.
                using var response = await httpClient.SendAsync(CreateRequest(HttpMethod.Get, uri, null, false, MobileChannel));
                // The cast cuts the elapsed seconds down, so a 1.9-second reply reports 1 and
                // anything under a second reports 0.
                return new MicroserviceNetworkHealthCheckResponse
                {
                    HealthCheckStatusCode = response.StatusCode,
                    HealthCheckTimeSpan = (int)stopwatch.Elapsed.TotalSeconds
                };
            }
            catch (HttpRequestException)
            {
                // Unreachable: no status to report.
                return null;
            }
            catch (TaskCanceledException)
            {
                // A cancelled request, such as one hitting the client timeout, is reported the
                // same way as an unreachable host.
                return null;
            }
        }

        /// <summary>
        /// The body is read fully as text before deserializing, so the response is already disposed
        /// when the result is built.
        /// </summary>
        public async Task<TResult> PostAsync<TResult>(string uri, object data) => await DeserializeAsync<TResult>(await SendAsync(HttpMethod.Post, uri, data, true));

        /// <summary>
        /// A 401 here means the entered credentials were wrong, not the stored token, so it
        /// throws HttpRequestExceptionEx like any other error status.
        /// </summary>
        public async Task<TResult> ForgotUsernamePostAsync<TResult>(string uri, object data) =>
            await DeserializeAsync<TResult>(await SendAsync(HttpMethod.Post, uri, data, true, unauthorizedIsServiceAuthentication: false));

        /// <summary>
        /// Sends no body at all: with data null, CreateRequest sets no Content, so neither JSON nor
        /// a content type goes out.
        /// </summary>
        public Task<TResult> PostAsync<TResult>(string uri) => PostAsync<TResult>(uri, null);

        public async Task<TResult> PostAsyncUnauth<TResult>(string uri, object data) => await DeserializeAsync<TResult>(await SendAsync(HttpMethod.Post, uri, data, false));

        /// <summary>
        /// Only forwards to PostAsyncUnauth, so guest payment calls carry no bearer token.
        /// </summary>
        public Task<TResult> GuestPayPostAsyncUnauth<TResult>(string uri, object data) => PostAsyncUnauth<TResult>(uri, data);

        /// <summary>
        /// Returns true only for 204; a 200 or 201 gives false, and error statuses throw instead of
        /// returning false.
        /// </summary>
        public async Task<bool> NoContentReturningPostAsync(string uri, object data) =>
            (await SendForResponseAsync(HttpMethod.Post, uri, data)).StatusCode == HttpStatusCode.NoContent;

        public async Task<TResult> PutAsync<TResult>(string uri, object data) => await DeserializeAsync<TResult>(await SendAsync(HttpMethod.Put, uri, data, true));

        /// <summary>
        /// Error statuses throw before the check, so whenever this call returns, the result is
        /// true.
        /// </summary>
        public async Task<bool> NoContentReturningPutAsync(string uri, object data, bool useCache = true) =>
            (await SendForResponseAsync(HttpMethod.Put, uri, data)).IsSuccessStatusCode;

        /// <summary>
        /// The body is read and discarded; only the status check matters.
        /// </summary>
        public async Task DeleteAsync(string uri) => await SendAsync(HttpMethod.Delete, uri, null, true);

        public async Task<TResult> DeleteAsync<TResult>(string uri) => await DeserializeAsync<TResult>(await SendAsync(HttpMethod.Delete, uri, null, true));

        public async Task<bool> DownloadAsync(Uri requestUri, string filename)
        {
            // Goes through SendForResponseAsync with the token, so an error status throws before
            // any file or folder is created.
            using var response = await SendForResponseAsync(HttpMethod.Get, requestUri.ToString(), null);
            // Creates any missing folders on the file's path first; File.Create then overwrites an
            // existing file.
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filename)));
            await using var file = File.Create(filename);
            await response.Content.CopyToAsync(file);
            // Returns true whenever no exception occurred, because failures surface as exceptions
            // rather than false.
            return true;
        }

        /// <summary>
        /// Empties the entries for all URIs, so later cached GETs go to the network again.
        /// </summary>
        public void ClearCache() => responseCache.Clear();

        /// <summary>
        /// Affects only requests built after this call; responses fetched with the old key stay
        /// cached until ClearCache.
        /// </summary>
        public void SwitchApiKey(IEnvironmentSettings environment) => apiKey = environment.APIKeyHeaderValue;

        private async Task<TResult> GetAsync<TResult>(string uri, bool useCache, bool withToken, string channel)
        {
            // On a miss, or when useCache is false, the request goes out and its body replaces any
            // cached text for the URI. A useCache false call therefore still refreshes what later
            // cached calls read. Two concurrent misses for one URI each send a request, and the
            // later write wins.
            if (!useCache || !responseCache.TryGetValue(uri, out string content))
            {
                content = await SendAsync(HttpMethod.Get, uri, null, withToken, channel);
                // Only successful bodies reach here because error statuses throw first. An empty
                // body is cached too and later deserializes to default.
                responseCache[uri] = content;
            }

            return await DeserializeAsync<TResult>(content);
        }

        private async Task<string> SendAsync(HttpMethod method, string uri, object data, bool withToken, string channel = MobileChannel, bool unauthorizedIsServiceAuthentication = true)
        {
            // The using disposes the response once the body is read, so callers get only text.
            using var response = await SendForResponseAsync(method, uri, data, withToken, channel, unauthorizedIsServiceAuthentication);
            return await response.Content.ReadAsStringAsync();
        }

        /// <summary>
        /// Returns the response of a successful call; the caller disposes it.
        /// </summary>
        private async Task<HttpResponseMessage> SendForResponseAsync(HttpMethod method, string uri, object data, bool withToken = true, string channel = MobileChannel, bool unauthorizedIsServiceAuthentication = true)
        {
            // HttpClient itself does not throw on a failing status. Network failures and timeouts
            // propagate as HttpRequestException or TaskCanceledException.
            var response = await httpClient.SendAsync(CreateRequest(method, uri, data, withToken, channel));
            if (response.IsSuccessStatusCode)
            {
                return response;
            }

            using (response)
            {
                string content = await response.Content.ReadAsStringAsync();
                ErrorResponse error = null;
                try
                {
                    // A body that is not valid JSON leaves error null, and a literal JSON null
                    // gives null too.
                    error = JsonConvert.DeserializeObject<ErrorResponse>(content);
                }
                catch (JsonException)
                {
                    // Not an error object: the raw body is still the message.
                }

                if (response.StatusCode == HttpStatusCode.Unauthorized && unauthorizedIsServiceAuthentication)
                {
                    throw new ServiceAuthenticationException(content) { ErrorResponse = error };
                }

                // Every other failing status ends here, including a 401 when
                // unauthorizedIsServiceAuthentication is false.
                throw new HttpRequestExceptionEx(response.StatusCode, error, content);
            }
        }

        private HttpRequestMessage CreateRequest(HttpMethod method, string uri, object data, bool withToken, string channel)
        {
            var request = new HttpRequestMessage(method, uri);
            // Asks for JSON responses; the content type of the body is set separately on Content
            // below.
            request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            request.Headers.Add("x-api-key", apiKey);
            request.Headers.Add("request-channel", channel);

            // The token is read when the request is built, so a sign-in or sign-out between calls
            // takes effect on the next request. An empty token sends no Authorization header even
            // when withToken is true.
            if (withToken && !string.IsNullOrEmpty(credentialsService.AuthToken))
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", credentialsService.AuthToken);
            }

            if (data != null)
            {
                // Serialized with Newtonsoft defaults, so property names go out as declared unless
                // attributes say otherwise; for example, line_1 stays line_1.
                request.Content = new StringContent(JsonConvert.SerializeObject(data), Encoding.UTF8, "application/json");
            }

            return request;
        }

        /// <summary>
        /// Runs off the calling thread so large responses do not block the UI.
        /// </summary>
        private static Task<TResult> DeserializeAsync<TResult>(string content) =>
            string.IsNullOrWhiteSpace(content) ? Task.FromResult(default(TResult)) : Task.Run(() => JsonConvert.DeserializeObject<TResult>(content));
    }
}
