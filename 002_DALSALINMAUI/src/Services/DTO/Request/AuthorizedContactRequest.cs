/*
 * Request body for adding an authorized contact. It holds the tenant and contract-account ids, the
 * contact's details in AuthorizedContact with nested phone, mobile phone and address, and a
 * derived fullName.
 */
using Newtonsoft.Json;

namespace DALSALIN.MAUI.Services.DTO.Request
{
    public class AuthorizedContactRequest
    {

        public string tenantBpId { get; set; }
        public string contractAccountId { get; set; }
        /// <summary>
        /// This is a public field rather than a property, and Newtonsoft still serializes it as
        /// authorizedContact. The fullName getter reads from it, so it has to be set before the
        /// request is serialized.
        /// </summary>
        public AuthorizedContact authorizedContact;

        /// <summary>
        /// fullName is computed from first and last name, so "Ann" and "Lee" give "Ann Lee". It is
        /// never null, since two nulls give a single space, so the Ignore setting never drops it.
        /// The empty setter discards any assigned value, including one arriving during
        /// deserialization.
        /// </summary>
        [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
        public string fullName
        {
            get => authorizedContact.firstName + " " + authorizedContact.lastName;
            set { }
        }
    }

    public class AuthorizedContact
    {
        public string channel { get; set; }
        public string partnerCategory { get; set; }
        public string firstName { get; set; }
        public string middleName { get; set; }
        public string lastName { get; set; }
        public string orgName { get; set; }
        public string email { get; set; }
        public PhoneInfo phone { get; set; }
        public MobilePhone mobilePhone { get; set; }
        public string relationshipcategory { get; set; }
        public string addressType { get; set; }
        public Address address { get; set; }
    }

    public class PhoneInfo
    {
        public string type { get; set; }
        public string number { get; set; }
        public string extension { get; set; }
    }

    public class MobilePhone
    {
        public string type { get; set; }
        public string number { get; set; }
        public string extension { get; set; }
    }

    public class Address
    {
        /// <summary>
        /// These two are written under the hyphenated names valid-from-date and valid-to-date and
        /// omitted when null; the other Address members keep their C# names.
        /// </summary>
        [JsonProperty(PropertyName = "valid-from-date", NullValueHandling = NullValueHandling.Ignore)]
        public string valid_from_date { get; set; }

        [JsonProperty(PropertyName = "valid-to-date", NullValueHandling = NullValueHandling.Ignore)]
        public string valid_to_date { get; set; }
        public bool skipDqm { get; set; }
        public string line_1 { get; set; }
        public string line_2 { get; set; }
        public string city { get; set; }
        public string state { get; set; }
        public string country { get; set; }
        public string postal_code { get; set; }
        public string care_of { get; set; }
    }
}
