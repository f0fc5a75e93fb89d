/*
 * Binds a Java factory that builds activity lifecycle actions. CreateActivityLifecycleAction takes
 * a string, a DTXAutoActionWrapper and a MeasurementPoint, and returns an ILifecycleAction. The
 * wrapper type is the one that DetermineUserAction on IAppStartAggregator and IActionAggregator
 * returns, so their results can be passed straight in.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Prisatix.Android.Lifecycle.Action;

[Register("com/prisatix/android/lifecycle/action/LifecycleActionFactory", "", "Com.Prisatix.Android.Lifecycle.Action.ILifecycleActionFactoryInvoker")]
public interface ILifecycleActionFactory : IJavaObject, IDisposable, IJavaPeerable
{
    [Register("createActivityLifecycleAction", "(Ljava/lang/String;Lcom/prisatix/android/useraction/DTXAutoActionWrapper;Lcom/prisatix/android/agent/measurement/MeasurementPoint;)Lcom/prisatix/android/lifecycle/action/LifecycleAction;", "GetCreateActivityLifecycleAction_Ljava_lang_String_Lcom_prisatix_android_useraction_DTXAutoActionWrapper_Lcom_prisatix_android_agent_measurement_MeasurementPoint_Handler:Com.Prisatix.Android.Lifecycle.Action.ILifecycleActionFactoryInvoker, Prisatix.MAUI.Binding.Android")]
    global::Com.Prisatix.Android.Lifecycle.Action.ILifecycleAction CreateActivityLifecycleAction(string p0, global::Com.Prisatix.Android.Useraction.DTXAutoActionWrapper p1, global::Com.Prisatix.Android.Agent.Measurement.MeasurementPoint p2);
}
