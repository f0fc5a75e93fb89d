/*
 * Decides which page the app opens on, using a server-supplied minimum supported version per
 * platform and a redirect flag. Initialize fetches that data and caches the comparison with the
 * installed version. The key and page getters then read the cached flags, so they depend on
 * Initialize having run. Without network, both getters return the not-connected choice, and until
 * Initialize succeeds the support flag stays false.
 */
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Devices;
using DALSALIN.MAUI.Services.DTO;
using DALSALIN.MAUI.Utilities.Interfaces;
using DALSALIN.MAUI.Views;
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace DALSALIN.MAUI.Utilities
{
    public class VersionValidationManager : IVersionValidationManager
    {
        private AppSupportResponse AppSupportInfo;
        private System.Version iosSupportedVersion = new System.Version("1.0.0");
        private System.Version androidSupportedVersion = new System.Version("1.0.0");
        private System.Version localAppVersion = new System.Version("1.0.0");
        private bool isAppRedirected;
        private bool isOptedForRememberMe;
        private bool isAppSupported;
        /// <summary>
        /// Set only after a full successful fetch; it stays false when Initialize runs offline.
        /// </summary>
        public bool isInitialize = false;

        public VersionValidationManager()
        {
        }

        public async Task Initialize(bool IsOptedForRememberMe)
        {
            // Offline, nothing is fetched and all cached fields keep their previous values.
            if (NetworkHelper.hasNetworkAccess())
            {
                AppSupportInfo = await App.Locator.AppManager.GetAppSupportInfoAsync();

                _ = System.Version.TryParse(AppSupportInfo.minSupportedVersion.iOS, out iosSupportedVersion);
                _ = System.Version.TryParse(AppSupportInfo.minSupportedVersion.android, out androidSupportedVersion);
                _ = System.Version.TryParse(AppInfo.VersionString, out localAppVersion);
                // A missing or unparsable redirect flag reads as false, which later picks
                // UpdatePage over RedirectPage.
                _ = bool.TryParse(AppSupportInfo.redirectApp, out isAppRedirected);

                // Every platform other than iOS is compared against the Android minimum. For
                // example, installed 2.3.0 against a minimum of 2.4.0 gives false, while 2.4.0 or
                // 2.4.1 gives true.
                if (DeviceInfo.Current.Platform == DevicePlatform.iOS)
                {
                    isAppSupported = localAppVersion >= iosSupportedVersion;
                }
                else
                {
                    isAppSupported = localAppVersion >= androidSupportedVersion;
                }

                isOptedForRememberMe = IsOptedForRememberMe;

                isInitialize = true;
            }
        }

        /// <summary>
        /// An empty string means supported, so no redirect; otherwise the key is RedirectPage when
        /// the server flag is true and UpdatePage when it is false.
        /// </summary>
        private string redirectPageKey
        {
            get
            {
                string versionController = string.Empty;
                if (!isAppSupported)
                {
                    if (isAppRedirected)
                    {
                        versionController = "RedirectPage";
                    }
                    else
                    {
                        versionController = "UpdatePage";
                    }
                }

                return versionController;
            }
        }

        private Page redirectPage()
        {
            if (!isAppSupported)
            {
                if (isAppRedirected)
                {
                    return new RedirectPage();
                }
                return new UpdatePage();
            }
            // A supported app goes to LandingPage only when the user did not opt for remember-me
            // and the remember-me session has expired; otherwise it goes to HomePage.
            if (!isOptedForRememberMe && App.Locator.AuthenticationService.IsRememberMeSessionExpired)
            {
                return new LandingPage();
            }
            return new HomePage();
        }

        public bool IsAppSupported()
        {
            return isAppSupported;
        }

        public string GetAppSupportRedirectPageKey()
        {
            App.Telemetry.Debug("GetAppSupportRedirectPageKey", typeof(VersionValidationManager), nameof(GetAppSupportRedirectPageKey));
            string source;

            // When offline, returns the NotConnectedPage key without reading the cached flags; an
            // exception while reading the key is logged and gives an empty string, the same result
            // as a supported app.
            if (NetworkHelper.hasNetworkAccess())
            {
                try
                {
                    source = redirectPageKey;
                }
                catch (Exception ex)
                {
                    App.Telemetry.Error(ex, typeof(VersionValidationManager), nameof(GetAppSupportRedirectPageKey));
                    source = string.Empty;
                }
            }
            else
                return "NotConnectedPage";

            return source;
        }

        public Page GetAppSupportRedirectPage()
        {
            App.Telemetry.Debug("GetAppSupportRedirectPage", typeof(VersionValidationManager), nameof(GetAppSupportRedirectPage));
            Page source;
            if (NetworkHelper.hasNetworkAccess())
            {
                try
                {
                    source = redirectPage();
                }
                catch (Exception ex)
                {
                    App.Telemetry.Error(ex, typeof(VersionValidationManager), nameof(GetAppSupportRedirectPage));
                    // A failure while building the page yields null, so callers must handle a
                    // missing page.
                    source = null;
                }
            }
            else
            {
                return new NotConnectedPage();
            }
            return source;
        }
    }
}
