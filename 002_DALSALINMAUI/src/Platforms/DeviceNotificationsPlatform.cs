/*
 * Reports whether the user allows this app's notifications on Android. From API 26 on, it combines
 * the app-wide switch with the importance of the app's own channel. Older versions have no
 * channels, so it reads the post-notification app op through Java reflection, and any failure
 * there is logged and treated as disabled.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Java.Interop;
using Java.Lang;
using J = Java.Lang;
using DALSALIN.MAUI.Interfaces;
using AndroidX.Core.App;
using AndroidX.Core.Content;

namespace DALSALIN.MAUI.Platforms
{
    public class DeviceNotificationsPlatform : IDeviceNotifications
    {
        Context _context = Android.App.Application.Context;
        /// <summary>
        /// The channel looked up by AreNotificationsEnabled; if no channel with this ID has been
        /// created, only the app-wide setting counts.
        /// </summary>
        internal static readonly string CHANNEL_ID = "myDALSALIN_Channel";

        private const string CHECK_OP_NO_THROW = "checkOpNoThrow";
        private const string OP_POST_NOTIFICATION = "OP_POST_NOTIFICATION";

        public bool AreNotificationsEnabled()
        {
            // NMr1 is API 25, so this branch covers API 26 and later, where notification channels
            // exist.
            if (Build.VERSION.SdkInt > BuildVersionCodes.NMr1)
            {
                var mNotificationManager = (NotificationManager)_context.GetSystemService(Context.NotificationService);
                NotificationChannel mChannel = mNotificationManager.GetNotificationChannel(CHANNEL_ID);
                if (mChannel != null)
                    return NotificationManagerCompat.From(Android.App.Application.Context).AreNotificationsEnabled() && mChannel.Importance != NotificationImportance.None;
                else
                    return NotificationManagerCompat.From(Android.App.Application.Context).AreNotificationsEnabled();
            }

            var appOps = (AppOpsManager)_context.GetSystemService(Context.AppOpsService);

            var appInfo = _context.ApplicationInfo;
            var pkg = _context.ApplicationContext.PackageName;
            var uid = appInfo.Uid;
            try
            {
                var appOpsClass = J.Class.ForName("android.app.AppOpsManager");
                // Uses reflection to look up checkOpNoThrow(int, int, String) and the static
                // OP_POST_NOTIFICATION constant, then calls it for this app's uid and package; the
                // int it returns is an app op mode.
                var checkOpNoThrowMethod = appOpsClass.GetMethod(CHECK_OP_NO_THROW, J.Integer.Type, J.Integer.Type, new J.String().Class);
                var opPostNotificationValue = appOpsClass.GetDeclaredField(OP_POST_NOTIFICATION).GetInt(J.Integer.Type);
                int isNotificationManagerOn = (int)checkOpNoThrowMethod.Invoke(appOps, opPostNotificationValue, uid, pkg);

                return (isNotificationManagerOn == (int)AppOpsManagerMode.Allowed);//0 - enabled
            }
            catch (System.Exception ex)
            {
                App.Telemetry.Error("Notification services is off or not supported", ex, GetType(), nameof(AreNotificationsEnabled));
                return false;
            }
        }
    }
}
