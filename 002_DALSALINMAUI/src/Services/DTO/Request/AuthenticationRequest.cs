/*
 * Login body with the legacy fields plus Email, serialized under the lowercase name "email"; if
 * both are set, the JSON carries EmailAddress and email side by side, and null fields are omitted.
 */
using Newtonsoft.Json;

namespace DALSALIN.MAUI.Services.DTO.Request
{
    public class AuthenticationRequest
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Username { set; get; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string Password { set; get; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string EmailAddress { set; get; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore, PropertyName ="email")]
        public string Email { set; get; }
    }
}
