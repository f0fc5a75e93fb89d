namespace DALSALIN.MAUI.Models
{
    /// <summary>
    /// A phone as the profile service sends and takes it: type in lower case, number "0" when empty.
    /// </summary>
    public class PhoneNumberInfo
    {
        public string number { get; set; }

        public string extension { get; set; }

        public string type { get; set; }
    }
}
