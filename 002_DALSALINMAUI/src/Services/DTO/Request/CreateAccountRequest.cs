/*
 * Body that CustomerService.CreateProfileAsync posts to create a profile: bill identity in
 * Customer, login in CustomerCredentials, phone, email, optional security answers and an optional
 * bpId. Every member is marked to be omitted when null, which is how CreateProfileAsync leaves out
 * bpId and the security answers when it doesn't set them.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace DALSALIN.MAUI.Services.DTO.Request
{
    public class CreateAccountRequest
    {
        #region Fields

        /// <summary>
        /// Set only when the BP lookup returns a non-empty id.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string bpId { set; get; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Customer customer { set; get; }
        /// <summary>
        /// Stays null, and so absent from the JSON, whenever email verification is enabled.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public List<SecurityQuestionResponses> securityQuestionResponses { set; get; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public CustomerCredentials customerCredentials { set; get; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public Phone phone { set; get; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string email { set; get; }
        #endregion
    }

    public class Customer
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string nameOnBill { set; get; }

        /// <summary>
        /// A long can never be null, so the Ignore setting has no effect here: the field is always
        /// written, as 0 if unset.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public long contractAccountNumber { set; get; }
    }

    public class SecurityQuestionResponses
    {
        /// <summary>
        /// sequence is an int and is likewise always written.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public int sequence { set; get; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string question { set; get; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string answer { set; get; }
    }

    public class CustomerCredentials
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string userName { set; get; }

        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string password { set; get; }
    }

    public class Phone
    {
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string type { set; get; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string number { set; get; }
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string extension { set; get; }
    }
}
