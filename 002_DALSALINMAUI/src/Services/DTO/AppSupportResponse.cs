namespace DALSALIN.MAUI.Services.DTO
{
    /// <summary>
    /// The app-support file: the oldest supported versions and an optional redirect to another
    /// app. redirectApp is "true" or "false" as text.
    /// </summary>
    public class AppSupportResponse
    {
        public MinSupportedVersion minSupportedVersion { get; set; }

        public string redirectApp { get; set; }

        public string redirectMessage { get; set; }

        public string redirectUrl { get; set; }
    }

    public class MinSupportedVersion
    {
        public string iOS { get; set; }

        public string android { get; set; }
    }
}
