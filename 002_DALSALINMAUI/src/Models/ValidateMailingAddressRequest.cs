/*
 * An address to validate as plain properties: two address lines, city, postal code, state or
 * province, and country.
 */
namespace DALSALIN.MAUI.Models
{
    public class ValidateMailingAddressRequest
    {
        public string address1 { get; set; }

        public string address2 { get; set; }

        public string city { get; set; }

        public string postalCode { get; set; }

        public string stateOrProvince { get; set; }

        public string country { get; set; }
    }
}
