/*
 * Binds a Java listener that is told when the active activity changes. OnActiveActivityChanged
 * receives a single string argument and returns void.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Prisatix.Android.Lifecycle.Activitytracking;

[Register("com/prisatix/android/lifecycle/activitytracking/ActiveActivityListener", "", "Com.Prisatix.Android.Lifecycle.Activitytracking.IActiveActivityListenerInvoker")]
public interface IActiveActivityListener : IJavaObject, IDisposable, IJavaPeerable
{
    [Register("onActiveActivityChanged", "(Ljava/lang/String;)V", "GetOnActiveActivityChanged_Ljava_lang_String_Handler:Com.Prisatix.Android.Lifecycle.Activitytracking.IActiveActivityListenerInvoker, Prisatix.MAUI.Binding.Android")]
    void OnActiveActivityChanged(string p0);
}
