/*
 * A mailing address as plain properties, with a country code and a care-of line, and no validation
 * or formatting.
 */
namespace DALSALIN.MAUI.Models
{
    public class LegacyAddressInfo
    {
        public string Line1 { get; set; }

        public string Line2 { get; set; }

        public string City { get; set; }

        public string StateOrProvinceCode { get; set; }

        public string ZipOrPostalCode { get; set; }

        public string CountryCd { get; set; }

        public string CareOf { get; set; }
    }
}
