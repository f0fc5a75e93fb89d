/*
 * Binds a Java collector that derives screen metrics from an Android activity. CollectMetrics
 * takes an Android.App.Activity and returns a ScreenMetrics peer, the same type that
 * IScreenMetricsListener receives in OnScreenMetrics.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Prisatix.Android.Lifecycle.Activitytracking.Metrics;

[Register("com/prisatix/android/lifecycle/activitytracking/metrics/ScreenMetricsCollector", "", "Com.Prisatix.Android.Lifecycle.Activitytracking.Metrics.IScreenMetricsCollectorInvoker")]
public interface IScreenMetricsCollector : IJavaObject, IDisposable, IJavaPeerable
{
    [Register("collectMetrics", "(Landroid/app/Activity;)Lcom/prisatix/android/lifecycle/activitytracking/metrics/ScreenMetrics;", "GetCollectMetrics_Landroid_app_Activity_Handler:Com.Prisatix.Android.Lifecycle.Activitytracking.Metrics.IScreenMetricsCollectorInvoker, Prisatix.MAUI.Binding.Android")]
    ScreenMetrics CollectMetrics(global::Android.App.Activity p0);
}
