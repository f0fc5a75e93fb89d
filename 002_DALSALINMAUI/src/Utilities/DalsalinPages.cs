namespace DALSALIN.MAUI.Utilities
{
    /// <summary>
    /// Keys of the root pages, as App configures them in the navigation service.
    /// </summary>
    public static class DalsalinPages
    {
        public const string LandingPage = "LandingPage";
        public const string OutagesPage = "OutagesPage";
        public const string SignInPage = "SignInPage";
    }
}
