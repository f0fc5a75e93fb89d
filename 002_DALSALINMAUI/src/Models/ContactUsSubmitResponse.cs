/*
 * The result of a Contact Us submission: a message, a success flag and an activity id, read from
 * camel-case JSON keys.
 */
using Newtonsoft.Json;

namespace DALSALIN.MAUI.Models
{
    public class ContactUsSubmitResponse
    {
        [JsonProperty("message")]
        public string Message { get; set; }

        [JsonProperty("isSuccessful")]
        public bool IsSuccessful { get; set; }

        [JsonProperty("activityId")]
        public string ActivityId { get; set; }
    }
}
