/*
 * Binds a Java source of measurement points. Measure takes no input and returns a MeasurementPoint
 * peer, the same type that lifecycle actions in this document use for their start and end points.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Prisatix.Android.Agent.Measurement;

[Register("com/prisatix/android/agent/measurement/MeasurementProvider", "", "Com.Prisatix.Android.Agent.Measurement.IMeasurementProviderInvoker")]
public interface IMeasurementProvider : IJavaObject, IDisposable, IJavaPeerable
{
    [Register("measure", "()Lcom/prisatix/android/agent/measurement/MeasurementPoint;", "GetMeasureHandler:Com.Prisatix.Android.Agent.Measurement.IMeasurementProviderInvoker, Prisatix.MAUI.Binding.Android")]
    MeasurementPoint Measure();
}
