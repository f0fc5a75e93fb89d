/*
 * Binds a Java time source. .NET code reads the current time through it in milliseconds or
 * nanoseconds since the epoch, each returned as a Java long (()J), through the invoker named in
 * each Register attribute.
 */
using Android.Content;
using Android.Runtime;
using Java.Interop;

namespace Com.Prisatix.Agent.Common.Time
{
    [Register("com/prisatix/agent/common/time/TimeProvider", "", "Com.Prisatix.Agent.Common.Time.ITimeProviderInvoker")]
    public interface ITimeProvider : IJavaObject, System.IDisposable, IJavaPeerable
    {
        [Register("millisSinceEpoch", "()J", "GetMillisSinceEpochHandler:Com.Prisatix.Agent.Common.Time.ITimeProviderInvoker, Prisatix.MAUI.Binding.Android")]
        long MillisSinceEpoch();

        [Register("nanosSinceEpoch", "()J", "GetNanosSinceEpochHandler:Com.Prisatix.Agent.Common.Time.ITimeProviderInvoker, Prisatix.MAUI.Binding.Android")]
        long NanosSinceEpoch();
    }
}
