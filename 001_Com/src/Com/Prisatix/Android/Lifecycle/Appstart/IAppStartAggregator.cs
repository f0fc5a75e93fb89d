/*
 * Binds a Java aggregator for app start work with two calls. AggregatePlaceholder takes an
 * AppStartPlaceholderSegment and returns nothing. DetermineUserAction takes a string and a
 * MeasurementPoint and returns a DTXAutoActionWrapper.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Prisatix.Android.Lifecycle.Appstart;

[Register("com/prisatix/android/lifecycle/appstart/AppStartAggregator", "", "Com.Prisatix.Android.Lifecycle.Appstart.IAppStartAggregatorInvoker")]
public interface IAppStartAggregator : IJavaObject, IDisposable, IJavaPeerable
{
    [Register("aggregatePlaceholder", "(Lcom/prisatix/android/useraction/AppStartPlaceholderSegment;)V", "GetAggregatePlaceholder_Lcom_prisatix_android_useraction_AppStartPlaceholderSegment_Handler:Com.Prisatix.Android.Lifecycle.Appstart.IAppStartAggregatorInvoker, Prisatix.MAUI.Binding.Android")]
    void AggregatePlaceholder(global::Com.Prisatix.Android.Useraction.AppStartPlaceholderSegment p0);

    /// <summary>
    /// This method has the same Java name and JNI signature as
    /// IActionAggregator.DetermineUserAction. Its DTXAutoActionWrapper result matches the second
    /// argument of ILifecycleActionFactory.CreateActivityLifecycleAction.
    /// </summary>
    [Register("determineUserAction", "(Ljava/lang/String;Lcom/prisatix/android/agent/measurement/MeasurementPoint;)Lcom/prisatix/android/useraction/DTXAutoActionWrapper;", "GetDetermineUserAction_Ljava_lang_String_Lcom_prisatix_android_agent_measurement_MeasurementPoint_Handler:Com.Prisatix.Android.Lifecycle.Appstart.IAppStartAggregatorInvoker, Prisatix.MAUI.Binding.Android")]
    global::Com.Prisatix.Android.Useraction.DTXAutoActionWrapper DetermineUserAction(string p0, global::Com.Prisatix.Android.Agent.Measurement.MeasurementPoint p1);
}
