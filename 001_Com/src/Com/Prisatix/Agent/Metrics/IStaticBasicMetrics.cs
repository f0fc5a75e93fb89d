/*
 * Exposes a Java object's read-only device and app facts to .NET. Each property getter is tied by
 * its Register attribute to a Java getter, and the getter's JNI signature fixes the return type.
 * Calls on a Java-created instance go through the invoker class named on the interface.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Prisatix.Agent.Metrics;

/// <summary>
/// The third Register argument names the invoker type that wraps a Java instance of this interface,
/// so the .NET members can call into it.
/// </summary>
[Register("com/prisatix/agent/metrics/StaticBasicMetrics", "", "Com.Prisatix.Agent.Metrics.IStaticBasicMetricsInvoker")]
public interface IStaticBasicMetrics : IJavaObject, IDisposable, IJavaPeerable
{
    AppVersion AppVersion { [Register("getAppVersion", "()Lcom/prisatix/agent/metrics/AppVersion;", "GetGetAppVersionHandler:Com.Prisatix.Agent.Metrics.IStaticBasicMetricsInvoker, Prisatix.MAUI.Binding.Android")] get; }

    string Bundle { [Register("getBundle", "()Ljava/lang/String;", "GetGetBundleHandler:Com.Prisatix.Agent.Metrics.IStaticBasicMetricsInvoker, Prisatix.MAUI.Binding.Android")] get; }

    /// <summary>
    /// The JNI return type Z is a Java boolean, marshalled to a .NET bool. The other getters return
    /// java.lang.String or an AppVersion peer.
    /// </summary>
    bool DeviceIsRooted { [Register("getDeviceIsRooted", "()Z", "GetGetDeviceIsRootedHandler:Com.Prisatix.Agent.Metrics.IStaticBasicMetricsInvoker, Prisatix.MAUI.Binding.Android")] get; }

    string DeviceManufacturer { [Register("getDeviceManufacturer", "()Ljava/lang/String;", "GetGetDeviceManufacturerHandler:Com.Prisatix.Agent.Metrics.IStaticBasicMetricsInvoker, Prisatix.MAUI.Binding.Android")] get; }

    string DeviceModelIdentifier { [Register("getDeviceModelIdentifier", "()Ljava/lang/String;", "GetGetDeviceModelIdentifierHandler:Com.Prisatix.Agent.Metrics.IStaticBasicMetricsInvoker, Prisatix.MAUI.Binding.Android")] get; }

    string OsName { [Register("getOsName", "()Ljava/lang/String;", "GetGetOsNameHandler:Com.Prisatix.Agent.Metrics.IStaticBasicMetricsInvoker, Prisatix.MAUI.Binding.Android")] get; }

    string OsVersion { [Register("getOsVersion", "()Ljava/lang/String;", "GetGetOsVersionHandler:Com.Prisatix.Agent.Metrics.IStaticBasicMetricsInvoker, Prisatix.MAUI.Binding.Android")] get; }
}
