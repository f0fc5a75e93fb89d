/*
 * A phone number entry with its previous value and an IsSelected flag, held as plain properties
 * without logic.
 */
namespace DALSALIN.MAUI.Models
{
    public class ListOfPhoneNumbers
    {
        public string Number { get; set; }

        public string Extension { get; set; }

        public string LocationCode { get; set; }

        public string Type { get; set; }

        public string PreviousNumber { get; set; }

        public bool IsSelected { get; set; }
    }
}
