/*
 * A customer profile as plain properties: names, organization, email, mailing address, phones and
 * a fraud-check flag. It has ProfileInfo's fields but uses AddressInfo and PhoneNumberInfo types.
 */
namespace DALSALIN.MAUI.Models
{
    public class ProfileInfoMicro
    {
        public string CustomerName { get; set; }

        public string FirstName { get; set; }

        public string MiddleName { get; set; }

        public string LastName { get; set; }

        public string OrganizationName { get; set; }

        public string EmailAddress { get; set; }

        public AddressInfo MailingAddress { get; set; }

        public List<PhoneNumberInfo> Phones { get; set; }

        public bool FraudCheck { get; set; }
    }
}
