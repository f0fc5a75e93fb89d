/*
 * Binds a Java lifecycle action that is generic over an enum type T. StartPoint and EndPoint hold
 * MeasurementPoint peers, and the action links to a parent IUserAction and a
 * LifecyclePlaceholderSegment. AddEvent takes LifecycleEvent peers, LifecycleEvents returns a Java
 * map, and IsFinalized returns an atomic flag object rather than a plain bool.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Prisatix.Android.Lifecycle.Action;

[global::Android.Runtime.Register("com/prisatix/android/lifecycle/action/LifecycleAction", "", "Com.Prisatix.Android.Lifecycle.Action.ILifecycleActionInvoker")]
[global::Java.Interop.JavaTypeParameters(new string[] { "T extends java.lang.Enum<T>" })]
public interface ILifecycleAction : IJavaObject, IDisposable, IJavaPeerable
{
    // EndPoint is the only property with a setter, so the end measurement can be assigned after
    // the action exists, while StartPoint is read-only here.
    global::Com.Prisatix.Android.Agent.Measurement.MeasurementPoint EndPoint { [Register("getEndPoint", "()Lcom/prisatix/android/agent/measurement/MeasurementPoint;", "GetGetEndPointHandler:Com.Prisatix.Android.Lifecycle.Action.ILifecycleActionInvoker, Prisatix.MAUI.Binding.Android")] get; [Register("setEndPoint", "(Lcom/prisatix/android/agent/measurement/MeasurementPoint;)V", "GetSetEndPoint_Lcom_prisatix_android_agent_measurement_MeasurementPoint_Handler:Com.Prisatix.Android.Lifecycle.Action.ILifecycleActionInvoker, Prisatix.MAUI.Binding.Android")] set; }

    // The java.util.Map arrives as a non-generic IDictionary, so keys and values need casting. The
    // enum type parameter T is erased, so it does not appear in the .NET signature.
    System.Collections.IDictionary LifecycleEvents { [Register("getLifecycleEvents", "()Ljava/util/Map;", "GetGetLifecycleEventsHandler:Com.Prisatix.Android.Lifecycle.Action.ILifecycleActionInvoker, Prisatix.MAUI.Binding.Android")] get; }

    string Name { [Register("getName", "()Ljava/lang/String;", "GetGetNameHandler:Com.Prisatix.Android.Lifecycle.Action.ILifecycleActionInvoker, Prisatix.MAUI.Binding.Android")] get; }

    global::Com.Prisatix.Android.Useraction.IUserAction ParentAction { [Register("getParentAction", "()Lcom/prisatix/android/useraction/UserAction;", "GetGetParentActionHandler:Com.Prisatix.Android.Lifecycle.Action.ILifecycleActionInvoker, Prisatix.MAUI.Binding.Android")] get; }

    global::Com.Prisatix.Android.Useraction.LifecyclePlaceholderSegment PlaceholderSegment { [Register("getPlaceholderSegment", "()Lcom/prisatix/android/useraction/LifecyclePlaceholderSegment;", "GetGetPlaceholderSegmentHandler:Com.Prisatix.Android.Lifecycle.Action.ILifecycleActionInvoker, Prisatix.MAUI.Binding.Android")] get; }

    global::Com.Prisatix.Android.Agent.Measurement.MeasurementPoint StartPoint { [Register("getStartPoint", "()Lcom/prisatix/android/agent/measurement/MeasurementPoint;", "GetGetStartPointHandler:Com.Prisatix.Android.Lifecycle.Action.ILifecycleActionInvoker, Prisatix.MAUI.Binding.Android")] get; }

    [Register("addEvent", "(Lcom/prisatix/android/lifecycle/event/LifecycleEvent;)V", "GetAddEvent_Lcom_prisatix_android_lifecycle_event_LifecycleEvent_Handler:Com.Prisatix.Android.Lifecycle.Action.ILifecycleActionInvoker, Prisatix.MAUI.Binding.Android")]
    void AddEvent(global::Com.Prisatix.Android.Lifecycle.Event.LifecycleEvent p0);

    // Returns the AtomicBoolean itself, not its value. Callers can read it with Get or change it
    // atomically with CompareAndSet, and any code holding the same instance sees the change.
    [Register("isFinalized", "()Ljava/util/concurrent/atomic/AtomicBoolean;", "GetIsFinalizedHandler:Com.Prisatix.Android.Lifecycle.Action.ILifecycleActionInvoker, Prisatix.MAUI.Binding.Android")]
    global::Java.Util.Concurrent.Atomic.AtomicBoolean IsFinalized();
}
