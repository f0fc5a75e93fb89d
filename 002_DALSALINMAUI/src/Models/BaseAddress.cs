/*
 * Holds city, two street lines and a postal code; ServiceAddress builds on it with premise
 * identifiers.
 */
namespace DALSALIN.MAUI.Models
{
    public class BaseAddress
    {
        public string City { get; set; }
        public string Address { get; set; }
        public string Address2 { get; set; }
        public string PostalCode { get; set; }
    }
}
