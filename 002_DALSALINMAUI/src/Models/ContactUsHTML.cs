/*
 * A name-and-value pair for one Contact Us constant.
 */
namespace DALSALIN.MAUI.Models
{
    public class ContactUsHTML
    {
        public string ConstantName { get; set; }

        public string Value { get; set; }
    }
}
