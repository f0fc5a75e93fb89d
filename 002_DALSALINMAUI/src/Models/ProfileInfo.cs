namespace DALSALIN.MAUI.Models
{
    /// <summary>
    /// The customer's profile as the app uses it, mapped from ProfileInfoMicro.
    /// </summary>
    public class ProfileInfo
    {
        public string CustomerName { get; set; }

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        public string LastName { get; set; }

        public string OrganizationName { get; set; }

        public string EmailAddress { get; set; }

        public LegacyAddressInfo MailingAddress { get; set; }

        public List<LegacyPhoneNumberInfo> PhoneNumbers { get; set; }

        public bool FraudCheck { get; set; }

        /// <summary>
        /// A business customer is one whose profile names an organization.
        /// </summary>
        public bool IsBusinessCustomer => !string.IsNullOrEmpty(OrganizationName);
    }
}
