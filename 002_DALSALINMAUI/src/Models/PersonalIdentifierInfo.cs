/*
 * Identifier record whose JsonProperty attributes map camelCase JSON keys to the C# names,
 * including identifierNo onto IdenetifierNumber and bpId onto BPID.
 */
using Newtonsoft.Json;

namespace DALSALIN.MAUI.Models
{
    public class PersonalIdentifierInfo
    {
        [JsonProperty("identifierType")]
        public string IdentifierType { get; set; }

        [JsonProperty("bpId")]
        public string BPID { get; set; }

        [JsonProperty("identifierNo")]
        public string IdenetifierNumber { get; set; }

        [JsonProperty("idEntryDate")]
        public string IdEntryDate { get; set; }
    }
}
