namespace DALSALIN.MAUI.Enums
{
    /// <summary>
    /// Member names are page keys.
    /// </summary>
    public enum AnalyticsPageView
    {
        StartServiceAccountAdditionsPage
    }
}
