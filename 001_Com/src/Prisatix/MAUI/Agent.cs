using Android.App;
using Prisatix.MAUI.Binding.Android.Conf;
using Native = global::Prisatix.MAUI.Binding.Android.Prisatix;
using NativeLevel = global::Prisatix.MAUI.Binding.Android.Conf.DataCollectionLevel;

namespace Prisatix.MAUI
{
    /// <summary>
    /// The agent as the app sees it: starts the Java agent and hands it the user's privacy choices,
    /// through the binding's static Prisatix class.
    /// </summary>
    public sealed class Agent
    {
        public static Agent Instance { get; } = new Agent();

        Agent() { }

        public void Start()
        {
            Native.Startup((Application)Application.Context, new Configuration());
        }

        public void ApplyUserPrivacyOptions(UserPrivacyOptions options)
        {
#pragma warning disable CS0618
            Native.DataCollectionLevel = options.DataCollectionLevel switch
            {
                DataCollectionLevel.Off => NativeLevel.Off,
                DataCollectionLevel.Performance => NativeLevel.Performance,
                _ => NativeLevel.UserBehavior
            };
            Native.CrashReportingOptedIn = options.CrashReportingOptedIn;
#pragma warning restore CS0618
        }
    }
}
