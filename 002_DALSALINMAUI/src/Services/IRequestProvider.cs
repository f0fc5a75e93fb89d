using System.Net.Http;
using System.Threading.Tasks;
using DALSALIN.MAUI.Services.ApiEnvironment;

namespace DALSALIN.MAUI.Services
{
    /// <summary>
    /// HTTP layer for the services; the variants differ in whether the bearer token, the API key or
    /// the cache is used.
    /// </summary>
    public interface IRequestProvider
    {
        /// <summary>
        /// Sends no bearer token, so it works before sign-in.
        /// </summary>
        Task<TResult> GetAsyncWithNoToken<TResult>(string uri, bool useCache = true);
        /// <summary>
        /// Using to make a call to with current bearer token.
        /// Deserialized response json to TResult object  and return. error object  if any are null.
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="uri"></param>
        /// <returns></returns>
        Task<TResult> GetAsync<TResult>(string uri, bool useCache = true);
        /// <summary>
        /// Returns the raw response, so the caller reads the status and body itself.
        /// </summary>
        Task<HttpResponseMessage> GetAsync(string uri, bool useCache = true);

        /// <summary>
        /// Using to make a call to SignIn microservice.
        /// Serializes the sent object. Deserialized response json to TResult object  and return. error object  if any are null.
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="uri"></param>
        /// <param name="data">Object to be serialized</param>
        /// <returns></returns>
        Task<string> SignInAsync<TResult>(string uri, object data);

        /// <summary>
        /// Returns timing details along with the result, for the microservice health ping.
        /// </summary>
        Task<Models.MicroserviceNetworkHealthCheckResponse> GetHealthCheckPingWithTimingInfo(string uri);

        /// <summary>
        /// Using to make a call to with current bearer token.
        /// Serializes the sent object. Deserialized response json to TResult object  and return. error object  if any are null.
        /// Should be used for CallingLegacy microservices
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="uri"></param>
        /// <param name="data">Object to be serialized</param>
        /// <returns></returns>
        Task<TResult> PostAsync<TResult>(string uri, object data);

        /// <summary>
        /// Using to make a call to with current bearer token.
        /// Serializes the sent object. Deserialized response json to TResult object  and return. error object  if any are null.
        /// Using for forgot username, so that Invalid username password response doen't throw Invalid Stored token and signout back.
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="uri"></param>
        /// <param name="data">Object to be serialized</param>
        /// <returns></returns>
        Task<TResult> ForgotUsernamePostAsync<TResult>(string uri, object data);

        /// <summary>
        /// Using to make a call to with current bearer token.
        /// Request will may not have a body. Deserialized response json to TResult object  and return. error object  if any are null.
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="uri"></param>
        /// <returns></returns>
        Task<TResult> PostAsync<TResult>(string uri);
        /// <summary>
        /// Using to make a call to with without auth.
        /// Serializes the sent object. Deserialized response json to TResult object  and return. error object  if any are null.
        /// Used for Guest Pay calls without user auth.
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="uri"></param>
        /// <param name="data">Object to be serialized</param>
        /// <returns></returns>
        Task<TResult> PostAsyncUnauth<TResult>(string uri, object data);

        /// <summary>
        /// Using to make a call to with without auth.
        /// Serializes the sent object. Deserialized response json to TResult object  and return. error object  if any are null.
        /// Used for Guest Pay calls without user auth.
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="uri"></param>
        /// <param name="data">Object to be serialized</param>
        /// <returns></returns>
        Task<TResult> GuestPayPostAsyncUnauth<TResult>(string uri, object data);
        /// <summary>
        /// Using to make a call to with current bearer token.
        /// Serializes the sent object. Returns just the status code as there is no body for resposne
        /// If returns true, 204 no content response.
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="uri"></param>
        /// <param name="data">Object to be serialized</param>
        /// <returns></returns>
        Task<bool> NoContentReturningPostAsync(string uri, object data);
        /// <summary>
        /// Unlike NoContentReturningPutAsync, takes no cache flag and expects a body to
        /// deserialize.
        /// </summary>
        Task<TResult> PutAsync<TResult>(string uri, object data);
        /// <summary>
        /// The non-generic overload ignores any response body.
        /// </summary>
        Task DeleteAsync(string uri);

        /// <summary>
        /// Generic overload for deletes whose response carries a body to deserialize.
        /// </summary>
        Task<TResult> DeleteAsync<TResult>(string uri);
        /// <summary>
        /// Saves the response under the given file name; the bool reports success.
        /// </summary>
        Task<bool> DownloadAsync(System.Uri requestUri, string filename);

        /// <summary>
        /// Drops cached responses so the next useCache call goes to the server.
        /// </summary>
        void ClearCache();

        /// <summary>
        /// Kept separate from GetAsync for web channel endpoints.
        /// </summary>
        Task<TResult> GetAsyncForWebChannel<TResult>(string uri, bool useCache = true);

        /// <summary>
        /// Returns only success; for puts whose response has no body.
        /// </summary>
        Task<bool> NoContentReturningPutAsync(string uri, object data, bool useCache = true);

        /// <summary>
        /// Switches the API key header to the one for the given environment; call this when the
        /// environment changes or requests go out with the old key.
        /// </summary>
        void SwitchApiKey(IEnvironmentSettings environment);

    }
}
