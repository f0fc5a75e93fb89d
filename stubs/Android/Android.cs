// Stand-in for the Android and Java platform classes (Mono.Android, AndroidX.Core) that the
// binding and the app's plain classes name. The device's answers come from
// Android.Runtime.DeviceState and Build.VERSION.SdkInt, which a host or test may change.
using System;
using System.Collections.Generic;
using Android.Runtime;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public const string AppOpsService = "appops";
        public const string NotificationService = "notification";

        public string PackageName => "com.dalsalin.maui";
        public Context ApplicationContext => Android.App.Application.Context;
        public PM.ApplicationInfo ApplicationInfo { get; } = new PM.ApplicationInfo();
        public PM.PackageManager PackageManager { get; } = new PM.PackageManager();

        /// <summary>
        /// Any other service name gives null here, while Android returns many more system services.
        /// </summary>
        public Java.Lang.Object GetSystemService(string name) => name switch
        {
            NotificationService => new Android.App.NotificationManager(),
            AppOpsService => new Android.App.AppOpsManager(),
            _ => null
        };
    }

    public class ContextWrapper : Context { }
}

namespace Android.Content.PM
{
    public class ApplicationInfo : Java.Lang.Object
    {
        public int Uid => 10000;
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string VersionName { get; internal set; }
    }

    public class PackageManager : Java.Lang.Object
    {
        /// <summary>
        /// Ignores the package name and the flags and never throws, while Android throws
        /// NameNotFoundException for a package that is not installed.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, int flags) => new PackageInfo { VersionName = DeviceState.VersionName };
    }
}

namespace Android.App
{
    public class Activity : Android.Content.ContextWrapper { }

    public class Application : Android.Content.ContextWrapper
    {
        public static Android.Content.Context Context { get; } = new Application();
    }

    public enum NotificationImportance { None = 0, Min = 1, Low = 2, Default = 3, High = 4 }

    public class NotificationChannel : Java.Lang.Object
    {
        /// <summary>
        /// The name is dropped here, unlike Android, which keeps it as the channel's user-visible
        /// name.
        /// </summary>
        public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; Importance = importance; }
        public string Id { get; }
        public NotificationImportance Importance { get; set; }
    }

    public class NotificationManager : Java.Lang.Object
    {
        static readonly Dictionary<string, NotificationChannel> channels = new Dictionary<string, NotificationChannel>();

        public void CreateNotificationChannel(NotificationChannel channel) { lock (channels) channels[channel.Id] = channel; }

        public NotificationChannel GetNotificationChannel(string channelId) { lock (channels) return channels.GetValueOrDefault(channelId); }
    }

    public enum AppOpsManagerMode { Allowed = 0, Ignored = 1, Errored = 2, Default = 3 }

    public class AppOpsManager : Java.Lang.Object
    {
        [Register("OP_POST_NOTIFICATION")] internal const int OpPostNotification = 11;

        /// <summary>Hidden Android API, reached by the app through Java reflection.</summary>
        [Register("checkOpNoThrow")]
        internal int CheckOpNoThrow(int op, int uid, string packageName) =>
            (int)(op != OpPostNotification || DeviceState.NotificationsEnabled ? AppOpsManagerMode.Allowed : AppOpsManagerMode.Ignored);
    }
}

namespace Android.OS
{
    public enum BuildVersionCodes { NMr1 = 25, UpsideDownCake = 34 }

    public static class Build
    {
        public static class VERSION
        {
            /// <summary>
            /// Settable here so a test can choose the API level, while on a device the value is
            /// read-only.
            /// </summary>
            public static BuildVersionCodes SdkInt { get; set; } = BuildVersionCodes.UpsideDownCake;
        }
    }
}

namespace Android.Text.Format
{
    public class DateFormat : Java.Lang.Object
    {
        /// <summary>
        /// The context is ignored and the answer comes only from DeviceState, while Android reads
        /// the user's clock setting and falls back to the locale.
        /// </summary>
        public static bool Is24HourFormat(Android.Content.Context context) => DeviceState.Use24HourClock;
    }
}

namespace Android.Util
{
    /// <summary>Named by the app's usings; nothing of it is called.</summary>
    public static class Log { }
}

namespace Android.Webkit
{
    public class WebView : Java.Lang.Object { }
}

namespace Android.Locations
{
    public class Location : Java.Lang.Object { }
}

namespace AndroidX.Core.App
{
    public class NotificationManagerCompat : Java.Lang.Object
    {
        public static NotificationManagerCompat From(Android.Content.Context context) => new NotificationManagerCompat();

        public bool AreNotificationsEnabled() => DeviceState.NotificationsEnabled;
    }
}

namespace AndroidX.Core.Content
{
    /// <summary>Named by the app's usings; nothing of it is called.</summary>
    public static class ContextCompat { }
}

namespace Java.Net
{
    public class HttpURLConnection : Java.Lang.Object { }
}

namespace Java.Util
{
    public class LinkedList : Java.Lang.Object
    {
        LinkedList(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }
}

namespace Java.Util.Concurrent.Atomic
{
    public class AtomicBoolean : Java.Lang.Object { }
}

namespace Org.Json
{
    public class JSONObject : Java.Lang.Object
    {
        JSONObject(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }
}

namespace Kotlin.Coroutines
{
    public interface IContinuation : IJavaObject, Java.Interop.IJavaPeerable { }
}
