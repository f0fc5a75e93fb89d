/*
 * Exposes the Java class EventMetricsAggregatorFactory to .NET as a peer object. Every call goes
 * through the shared _members table, which finds the Java class and its method IDs by JNI name and
 * signature. The static CreateEventMetricsAggregator runs the Java factory method and returns a
 * managed EventMetricsAggregator wrapper. The public constructor builds a new Java instance, while
 * the internal one wraps a Java reference that already exists.
 */
using Android.Runtime;

namespace Prisatix.MAUI.Binding.Android.Events.Eventsapi;

// Metadata.xml XPath class reference: path="/api/package[@name='com.prisatix.android.agent.events.eventsapi']/class[@name='EventMetricsAggregatorFactory']"
[global::Android.Runtime.Register("com/prisatix/android/agent/events/eventsapi/EventMetricsAggregatorFactory", DoNotGenerateAcw = true)]
public sealed partial class EventMetricsAggregatorFactory : global::Java.Lang.Object
{
	/// <summary>
	/// Keyed by the JNI class name, so this string must match the Java class exactly. Every
	/// property and call below looks up its class and method IDs through this table.
	/// </summary>
	static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/prisatix/android/agent/events/eventsapi/EventMetricsAggregatorFactory", typeof (EventMetricsAggregatorFactory));

	/// <summary>
	/// Handle of the Java class itself, taken from the shared peer table.
	/// </summary>
	internal new static nint class_ref {
		get {
			return _members.JniPeerType.PeerReference.Handle;
		}
	}

	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	public override global::Java.Interop.JniPeerMembers JniPeerMembers {
		get { return _members; }
	}

	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	protected override nint ThresholdClass {
		get { return _members.JniPeerType.PeerReference.Handle; }
	}

	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	protected override global::System.Type ThresholdType {
		get { return _members.ManagedPeerType; }
	}

	/// <summary>
	/// Wraps an existing Java object. The transfer value says whether this wrapper takes over the
	/// reference passed in.
	/// </summary>
	internal EventMetricsAggregatorFactory (global::System.IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	[global::Android.Runtime.Register (".ctor", "()V", "")]
	public unsafe EventMetricsAggregatorFactory () : base (
			global::System.IntPtr.Zero,
			global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
	{
		// A nonzero handle means a Java object is already attached to this peer, so no second Java
		// instance is created.
		if (Handle != global::System.IntPtr.Zero) {
			return;
		}

		var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
		// TransferLocalRef lets the wrapper take over the new local reference, keeping a lasting
		// reference to the object while the temporary one is released.
		SetHandle (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
		_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
	}

	[global::Android.Runtime.Register ("createEventMetricsAggregator", "()Lcom/prisatix/android/agent/events/eventsapi/EventMetricsAggregator;", "")]
	public static unsafe global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.EventMetricsAggregator? CreateEventMetricsAggregator ()
	{
		const string __id = "createEventMetricsAggregator.()Lcom/prisatix/android/agent/events/eventsapi/EventMetricsAggregator;";
		// Static call with no arguments, made on the class rather than on an instance.
		var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
		// The returned local reference is handed to the wrapper, which releases it. A null Java
		// result becomes null here.
		return global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.EventMetricsAggregator> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
	}
}
