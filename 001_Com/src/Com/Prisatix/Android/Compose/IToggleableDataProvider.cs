/*
 * Binds a Java provider with a single call, ProvidesSourceName, which takes no arguments and
 * returns a Java string marshalled to a .NET string.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Prisatix.Android.Compose;

[Register("com/prisatix/android/compose/ToggleableDataProvider", "", "Com.Prisatix.Android.Compose.IToggleableDataProviderInvoker")]
public interface IToggleableDataProvider : IJavaObject, IDisposable, IJavaPeerable
{
    [Register("providesSourceName", "()Ljava/lang/String;", "GetProvidesSourceNameHandler:Com.Prisatix.Android.Compose.IToggleableDataProviderInvoker, Prisatix.MAUI.Binding.Android")]
    string ProvidesSourceName();
}
