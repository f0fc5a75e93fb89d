using System;
using System.Threading.Tasks;
using DALSALIN.MAUI.Interfaces;
using Microsoft.Maui.ApplicationModel;

namespace DALSALIN.MAUI.Utilities
{
    /// <summary>
    /// Asks for the notification permission when it is not granted yet. The request runs in the
    /// background; a failure is only logged.
    /// </summary>
    public class PermissionCheck : IPermissionCheck
    {
        public void CheckPushNotificationPermission()
        {
            _ = RequestPushNotificationPermissionAsync();
        }

        private async Task RequestPushNotificationPermissionAsync()
        {
            try
            {
                if (await Permissions.CheckStatusAsync<Permissions.PostNotifications>() != PermissionStatus.Granted)
                {
                    await Permissions.RequestAsync<Permissions.PostNotifications>();
                }
            }
            catch (Exception ex)
            {
                App.Telemetry.Error(ex, GetType(), nameof(CheckPushNotificationPermission));
            }
        }
    }
}
