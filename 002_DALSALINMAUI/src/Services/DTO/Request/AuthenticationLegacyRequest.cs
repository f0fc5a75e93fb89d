/*
 * Login request body with username, password and email address; NullValueHandling.Ignore leaves
 * any unset field out of the JSON instead of writing null.
 */
using Newtonsoft.Json;

namespace DALSALIN.MAUI.Services.DTO.Request
{
    public class AuthenticationLegacyRequest
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Username { set; get; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Password { set; get; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string EmailAddress { set; get; }
    }
}
