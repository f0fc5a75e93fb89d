using Microsoft.Maui.Storage;

namespace DALSALIN.MAUI.Helpers
{
    /// <summary>
    /// Tells the first launch after an install apart. Preferences go with an uninstall while
    /// SecureStorage can survive it, so the caller wipes SecureStorage on the first launch.
    /// </summary>
    public static class AppInstallHelper
    {
        private const string InstalledKey = "AppInstalled";

        public static bool IsFirstInstall()
        {
            if (Preferences.Default.ContainsKey(InstalledKey))
            {
                return false;
            }

            Preferences.Default.Set(InstalledKey, true);
            return true;
        }
    }
}
