namespace DALSALIN.MAUI.Models
{
    /// <summary>
    /// LocationCode is the upper-case phone type (HOME, CELL, WORK); PreviousNumber and IsModified track an edit.
    /// </summary>
    public class LegacyPhoneNumberInfo
    {
        public string Number { get; set; }

        public string Extension { get; set; }

        public string LocationCode { get; set; }

        public string Type { get; set; }

        public string PreviousNumber { get; set; }

        public bool IsModified { get; set; }
    }
}
