/*
 * Binds a Java listener for screen metrics. OnScreenMetrics receives a ScreenMetrics peer, such as
 * the one IScreenMetricsCollector.CollectMetrics returns, and passes nothing back.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Prisatix.Android.Lifecycle.Activitytracking.Metrics;

[Register("com/prisatix/android/lifecycle/activitytracking/metrics/ScreenMetricsListener", "", "Com.Prisatix.Android.Lifecycle.Activitytracking.Metrics.IScreenMetricsListenerInvoker")]
public interface IScreenMetricsListener : IJavaObject, IDisposable, IJavaPeerable
{
    [Register("onScreenMetrics", "(Lcom/prisatix/android/lifecycle/activitytracking/metrics/ScreenMetrics;)V", "GetOnScreenMetrics_Lcom_prisatix_android_lifecycle_activitytracking_metrics_ScreenMetrics_Handler:Com.Prisatix.Android.Lifecycle.Activitytracking.Metrics.IScreenMetricsListenerInvoker, Prisatix.MAUI.Binding.Android")]
    void OnScreenMetrics(ScreenMetrics p0);
}
