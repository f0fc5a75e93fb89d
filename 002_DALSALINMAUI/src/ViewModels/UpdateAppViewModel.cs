/*
 * Shows a platform-specific upgrade message and opens the matching app store. The constructor
 * picks the message once from the current device platform. OpenAppStoreCommand runs
 * OpenAppStoreAsync, which picks the store link for the same platform and hands it to the system
 * launcher. Only iOS and Android get a message or a link; on any other platform both stay empty.
 */
using CommunityToolkit.Mvvm.Input;
using Microsoft.Maui.Devices;
using Microsoft.Maui.ApplicationModel;
using DALSALIN.MAUI.Interfaces;
using DALSALIN.MAUI.Resx;
using System.Windows.Input;

namespace DALSALIN.MAUI.ViewModels
{
    /// <summary>
    /// View Model for the Update App Page
    /// </summary>
    public class UpdateAppViewModel : ExtendedViewModelBase
    {
        /// <summary>
        /// Message to be displayed
        /// </summary>
        public string? UpgradeAppMessage { get; }

        #region  Commands

        /// <summary>
        /// Open the App Store 
        /// </summary>
        public ICommand OpenAppStoreCommand
        {
            get
            {
                return new RelayCommand(async () => await OpenAppStoreAsync());
            }
        }

        #endregion

        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="navigationService">Navigation Service</param>
        /// <param name="dialogService">Dialog Service</param>
        public UpdateAppViewModel(IDalsalinNavigationService navigationService, IDialogService dialogService) : base(navigationService, dialogService)
        {
            UpgradeAppMessage = string.Empty;
            // The platform is read once here, so the message stays fixed for this view model's
            // lifetime.
            if (DeviceInfo.Current.Platform == DevicePlatform.iOS)
                UpgradeAppMessage = AppResources.iOSUpdateMsgText;
            else if (DeviceInfo.Current.Platform == DevicePlatform.Android)
                UpgradeAppMessage = AppResources.AndroidUpdateMsgText;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Open the Play/Apple store for update App version
        /// </summary>
        public async Task OpenAppStoreAsync()
        {
            string? appStoreUrl = string.Empty;
            if (DeviceInfo.Current.Platform == DevicePlatform.iOS)
                appStoreUrl = "itms-apps://itunes.apple.com/us/app/example-app/id000000000?mt=8";
            else if (DeviceInfo.Current.Platform == DevicePlatform.Android)
                appStoreUrl = "market://details?id=com.example.selfservice";
            // On platforms other than iOS and Android, the empty string reaches the Uri
            // constructor, which throws, and that exception is logged here like any launch
            // failure.
            try
            {
                await Launcher.OpenAsync(new Uri(appStoreUrl));
            }
            catch(Exception ex)
            {
                // Failures are only logged and not shown to the user, so the command completes
                // normally.
                App.Telemetry.Error(ex, GetType(), "OpenAppStoreAsync");
            }
        }

        /// <summary>
        /// Only runs the base appearing logic and adds no page-specific work.
        /// </summary>
        public override async Task OnAppearingAsync()
        {
            await base.OnAppearingAsync();
        }
        #endregion
    }
}
