namespace DALSALIN.MAUI.Services
{
    /// <summary>
    /// The fields of an address search hit.
    /// </summary>
    public class CloudSearchAddress
    {
        public string full_address { get; set; }

        public string house { get; set; }

        public string street { get; set; }

        public string unit { get; set; }

        public string city { get; set; }

        public string postal { get; set; }
    }
}
