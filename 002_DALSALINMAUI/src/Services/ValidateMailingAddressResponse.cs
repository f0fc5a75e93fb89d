/*
 * Mailing address validation result: the address returned and whether it is valid.
 */
using DALSALIN.MAUI.Models;
namespace DALSALIN.MAUI.Services
{
    public class ValidateMailingAddressResponse
    {
        public MailingAddressModel address { get; set; }
        public bool isValid { get; set; }
    }
}
