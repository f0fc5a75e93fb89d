/*
 * Exposes a Java network connectivity checker to .NET. Each property getter forwards through the
 * invoker named in its Register attribute to the matching Java getter, to report whether a network
 * is connected and which NetworkType applies.
 */
using Android.Content;
using Android.Runtime;
using Java.Interop;

namespace Com.Prisatix.Agent.Common.Connectivity
{
    [Register("com/prisatix/agent/common/connectivity/NetworkConnectivityChecker", "", "Com.Prisatix.Agent.Common.Connectivity.INetworkConnectivityCheckerInvoker")]
    public interface INetworkConnectivityChecker : IJavaObject, System.IDisposable, IJavaPeerable
    {
        bool IsNetworkConnected {
            // The JNI signature ()Z takes no arguments and returns a Java boolean, which appears
            // in C# as a read-only bool.
            [Register("isNetworkConnected", "()Z", "GetIsNetworkConnectedHandler:Com.Prisatix.Agent.Common.Connectivity.INetworkConnectivityCheckerInvoker, Prisatix.MAUI.Binding.Android")] get;
        }

        NetworkType NetworkType {
            [Register("getNetworkType", "()Lcom/prisatix/agent/common/connectivity/NetworkType;", "GetGetNetworkTypeHandler:Com.Prisatix.Agent.Common.Connectivity.INetworkConnectivityCheckerInvoker, Prisatix.MAUI.Binding.Android")] get;
        }
    }
}
