/*
 * Keeps a mailing address record together with two preformatted address strings. The empty
 * constructor leaves all three null.
 */
namespace DALSALIN.MAUI.Models
{
    public class FormattedMailingAddress
    {
        public FormattedMailingAddress()
        {
            
        }


        public UpdateMailingAddressInfo MailingAddressInfo { get; set; }


        public string FormattedmailingAddress { get; set; }
        public string FormattedEnteredmailingAddress { get; set; }
    }

}
