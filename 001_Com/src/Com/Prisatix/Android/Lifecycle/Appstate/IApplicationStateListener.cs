/*
 * Binds a Java listener for application state changes with two void callbacks that take no
 * arguments, OnBackground and OnForeground. Each is dispatched through its own handler in the
 * invoker class.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Prisatix.Android.Lifecycle.Appstate;

[Register("com/prisatix/android/lifecycle/appstate/ApplicationStateListener", "", "Com.Prisatix.Android.Lifecycle.Appstate.IApplicationStateListenerInvoker")]
public interface IApplicationStateListener : IJavaObject, IDisposable, IJavaPeerable
{
    [Register("onBackground", "()V", "GetOnBackgroundHandler:Com.Prisatix.Android.Lifecycle.Appstate.IApplicationStateListenerInvoker, Prisatix.MAUI.Binding.Android")]
    void OnBackground();

    [Register("onForeground", "()V", "GetOnForegroundHandler:Com.Prisatix.Android.Lifecycle.Appstate.IApplicationStateListenerInvoker, Prisatix.MAUI.Binding.Android")]
    void OnForeground();
}
