/*
 * Binds a Java observer that is notified when an app start action completes. OnAppStartCompleted
 * receives the AppStartAction peer from the same Appstart namespace and returns void.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Prisatix.Android.Lifecycle.Appstart;

[Register("com/prisatix/android/lifecycle/appstart/AppStartActionObserver", "", "Com.Prisatix.Android.Lifecycle.Appstart.IAppStartActionObserverInvoker")]
public interface IAppStartActionObserver : IJavaObject, IDisposable, IJavaPeerable
{
    [Register("onAppStartCompleted", "(Lcom/prisatix/android/lifecycle/appstart/AppStartAction;)V", "GetOnAppStartCompleted_Lcom_prisatix_android_lifecycle_appstart_AppStartAction_Handler:Com.Prisatix.Android.Lifecycle.Appstart.IAppStartActionObserverInvoker, Prisatix.MAUI.Binding.Android")]
    void OnAppStartCompleted(AppStartAction p0);
}
