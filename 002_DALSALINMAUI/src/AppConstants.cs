namespace DALSALIN.MAUI
{
    public static class AppConstants
    {
        /// <summary>
        /// Put before the server's reason on the payment arrangement ineligible page.
        /// </summary>
        public const string IneligibleReasonPrefix = "Reason:";
    }
}
