/*
 * A Contact Us form submission serialized with Newtonsoft.Json. Each JsonProperty attribute sets
 * that property's key in the JSON, and most keys are camel case.
 */
using Newtonsoft.Json;

namespace DALSALIN.MAUI.Models
{
    public class ContactUsRequest
    {
        [JsonProperty("messageBody")]
        public string MessageBody { get; set; }

        [JsonProperty("emailSubject")]
        public string EmailSubject { get; set; }

        [JsonProperty("customerEmail")]
        public string CustomerEmail { get; set; }

        [JsonProperty("toEmail")]
        public string ToEmail { get; set; }

        [JsonProperty("firstName")]
        public string FirstName { get; set; }

        [JsonProperty("lastName")]
        public string LastName { get; set; }


        [JsonProperty("contractAccountId")]
        public string ContractAccountId { get; set; }

        [JsonProperty("businessPartnerId")]
        public string BusinessPartnerId { get; set; }

        [JsonProperty("interactionRecordReasonID")]
        public string InteractionRecordReasonID { get; set; }

        /// <summary>
        /// Unlike the other keys, this one starts with a capital F, and that casing is what appears
        /// in the serialized output.
        /// </summary>
        [JsonProperty("FormType")]
        public string FormType { get; set; }
    }
}
