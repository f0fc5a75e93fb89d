/*
 * Binds a Java aggregator that works on lifecycle and user actions. AggregateAction takes an
 * ILifecycleAction, an IUserAction and a LifecycleController and returns nothing.
 * DetermineUserAction maps a string and a MeasurementPoint to a DTXAutoActionWrapper.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Prisatix.Android.Lifecycle;

[Register("com/prisatix/android/lifecycle/ActionAggregator", "", "Com.Prisatix.Android.Lifecycle.IActionAggregatorInvoker")]
public interface IActionAggregator : IJavaObject, IDisposable, IJavaPeerable
{
    /// <summary>
    /// The JNI signature fixes the argument order as lifecycle action, then user action, then
    /// controller. The names p0 to p2 carry no meaning of their own.
    /// </summary>
    [Register("aggregateAction", "(Lcom/prisatix/android/lifecycle/action/LifecycleAction;Lcom/prisatix/android/useraction/UserAction;Lcom/prisatix/android/lifecycle/LifecycleController;)V", "GetAggregateAction_Lcom_prisatix_android_lifecycle_action_LifecycleAction_Lcom_prisatix_android_useraction_UserAction_Lcom_prisatix_android_lifecycle_LifecycleController_Handler:Com.Prisatix.Android.Lifecycle.IActionAggregatorInvoker, Prisatix.MAUI.Binding.Android")]
    void AggregateAction(global::Com.Prisatix.Android.Lifecycle.Action.ILifecycleAction p0, global::Com.Prisatix.Android.Useraction.IUserAction p1, global::Com.Prisatix.Android.Lifecycle.LifecycleController p2);

    [Register("determineUserAction", "(Ljava/lang/String;Lcom/prisatix/android/agent/measurement/MeasurementPoint;)Lcom/prisatix/android/useraction/DTXAutoActionWrapper;", "GetDetermineUserAction_Ljava_lang_String_Lcom_prisatix_android_agent_measurement_MeasurementPoint_Handler:Com.Prisatix.Android.Lifecycle.IActionAggregatorInvoker, Prisatix.MAUI.Binding.Android")]
    global::Com.Prisatix.Android.Useraction.DTXAutoActionWrapper DetermineUserAction(string p0, global::Com.Prisatix.Android.Agent.Measurement.MeasurementPoint p1);
}
