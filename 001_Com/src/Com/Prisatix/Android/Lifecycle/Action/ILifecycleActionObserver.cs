/*
 * Binds a Java observer for activity lifecycle actions. OnActivityLifecycleAction is handed an
 * ILifecycleAction, such as one built by ILifecycleActionFactory, and returns nothing.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Prisatix.Android.Lifecycle.Action;

[Register("com/prisatix/android/lifecycle/action/LifecycleActionObserver", "", "Com.Prisatix.Android.Lifecycle.Action.ILifecycleActionObserverInvoker")]
public interface ILifecycleActionObserver : IJavaObject, IDisposable, IJavaPeerable
{
    [Register("onActivityLifecycleAction", "(Lcom/prisatix/android/lifecycle/action/LifecycleAction;)V", "GetOnActivityLifecycleAction_Lcom_prisatix_android_lifecycle_action_LifecycleAction_Handler:Com.Prisatix.Android.Lifecycle.Action.ILifecycleActionObserverInvoker, Prisatix.MAUI.Binding.Android")]
    void OnActivityLifecycleAction(global::Com.Prisatix.Android.Lifecycle.Action.ILifecycleAction p0);
}
