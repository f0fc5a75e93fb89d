namespace DALSALIN.MAUI.Utilities
{
    /// <summary>
    /// Keys of the start-service pages, as App configures them in the navigation service.
    /// </summary>
    public static class PageCatalog
    {
        public const string LeasedServiceTermsAndConditionPage = "LeasedServiceTermsAndConditionPage";
        public const string LeasedServicesInstallationPage = "LeasedServicesInstallationPage";
        public const string ManageApplicationsPage = "ManageApplicationsPage";
        public const string StartServiceStartDateRenewablePage = "StartServiceStartDateRenewablePage";
    }
}
