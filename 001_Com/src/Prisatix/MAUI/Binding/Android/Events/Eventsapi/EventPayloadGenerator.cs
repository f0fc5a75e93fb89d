/*
 * Wraps the Java class EventPayloadGenerator, whose generatePayload turns a set of
 * EnrichmentAttribute values, an optional JSON object and a flag into a string. Calls from .NET
 * convert their arguments to JNI references, invoke the Java method, and then free the temporary
 * references. GeneratePayload is virtual and registered with a connector, so a .NET subclass can
 * override it. Java calls then enter through
 * n_GeneratePayload_Ljava_util_Set_Lorg_json_JSONObject_Z, which turns the JNI arguments back into
 * managed objects and calls the override. The constructor takes an optional IAttributeFilter and
 * passes its Java handle to the Java constructor.
 */
using Android.Runtime;

namespace Prisatix.MAUI.Binding.Android.Events.Eventsapi;

// Metadata.xml XPath class reference: path="/api/package[@name='com.prisatix.android.agent.events.eventsapi']/class[@name='EventPayloadGenerator']"
[global::Android.Runtime.Register("com/prisatix/android/agent/events/eventsapi/EventPayloadGenerator", DoNotGenerateAcw = true)]
public partial class EventPayloadGenerator : global::Java.Lang.Object
{
	// Metadata.xml XPath field reference: path="/api/package[@name='com.prisatix.android.agent.events.eventsapi']/class[@name='EventPayloadGenerator']/field[@name='DT_OVERRIDDEN_KEYS']"
	[global::Android.Runtime.Register ("DT_OVERRIDDEN_KEYS")]
	public const string DtOverriddenKeys = "dt.overridden_keys";

	/// <summary>
	/// Keyed by the JNI class name. All constructor and method calls look up their IDs through this
	/// table.
	/// </summary>
	static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/prisatix/android/agent/events/eventsapi/EventPayloadGenerator", typeof (EventPayloadGenerator));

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
	/// Lets subclasses and the runtime wrap an existing Java reference without creating a new Java
	/// object.
	/// </summary>
	protected EventPayloadGenerator (nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	[global::Android.Runtime.Register (".ctor", "(Lcom/prisatix/android/agent/events/eventsapi/AttributeFilter;)V", "")]
	public unsafe EventPayloadGenerator (global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.IAttributeFilter? copyFilter) : base (
			global::System.IntPtr.Zero,
			global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
	{
		try {
			// A null filter reaches the Java constructor as a null reference. Otherwise the
			// filter's existing handle is passed, and no new reference is made.
			var __p0 = new global::Java.Interop.JniArgumentValue ((copyFilter is null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) copyFilter).Handle);
			// A nonzero handle means a Java object is already attached to this peer, so a second
			// one must not be created.
			if (Handle != global::System.IntPtr.Zero) {
				return;
			}

			// The signature string picks the Java constructor that takes an AttributeFilter, and
			// __p0 supplies that one argument.
			var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/prisatix/android/agent/events/eventsapi/AttributeFilter;)V", GetType (), &__p0);
			SetHandle (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("(Lcom/prisatix/android/agent/events/eventsapi/AttributeFilter;)V", this, &__p0);
		} finally {
			// Keeps the filter's managed wrapper alive until the Java constructor has returned, so
			// the handle stored in __p0 stays valid during the call.
			global::System.GC.KeepAlive (copyFilter);
		}
	}

	/// <summary>
	/// Holds the native callback delegate. It is built on the first request and reused after that.
	/// </summary>
	static global::System.Delegate? cb_generatePayload_Ljava_util_Set_Lorg_json_JSONObject_Z;
#pragma warning disable 0169
	/// <summary>
	/// This method is named in the Register attribute on GeneratePayload. The runtime uses it when
	/// a .NET subclass overrides that method, so that Java calls to generatePayload reach the
	/// managed code.
	/// </summary>
	static global::System.Delegate GetGeneratePayload_Ljava_util_Set_Lorg_json_JSONObject_ZHandler ()
	{
		if (cb_generatePayload_Ljava_util_Set_Lorg_json_JSONObject_Z is null) {
			cb_generatePayload_Ljava_util_Set_Lorg_json_JSONObject_Z = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLZ_L) n_GeneratePayload_Ljava_util_Set_Lorg_json_JSONObject_Z);
		}
		return cb_generatePayload_Ljava_util_Set_Lorg_json_JSONObject_Z;
	}

	/// <summary>
	/// Entry point from Java. It finds the managed peer for native__this, and wraps the Java Set as
	/// an ICollection without taking over its reference. It wraps the JSON object, where null stays
	/// null, then calls the virtual GeneratePayload.
	/// </summary>
	static global::System.IntPtr n_GeneratePayload_Ljava_util_Set_Lorg_json_JSONObject_Z (global::System.IntPtr jnienv, global::System.IntPtr native__this, global::System.IntPtr native_enrichmentAttributes, global::System.IntPtr native_payloadAttributes, bool useOverriddenKeys)
	{
		global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.EventPayloadGenerator __this = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.EventPayloadGenerator> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
		global::System.Collections.Generic.ICollection<global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.EnrichmentAttribute> enrichmentAttributes = global::Android.Runtime.JavaSet<global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.EnrichmentAttribute>.FromJniHandle (native_enrichmentAttributes, JniHandleOwnership.DoNotTransfer)!;
		global::Org.Json.JSONObject? payloadAttributes = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (native_payloadAttributes, JniHandleOwnership.DoNotTransfer);
		// NewString creates a Java string local reference, which becomes the value returned to
		// Java.
		var __ret = global::Android.Runtime.JNIEnv.NewString (__this.GeneratePayload (enrichmentAttributes, payloadAttributes, useOverriddenKeys));
		return __ret;
	}
#pragma warning restore 0169

	[global::Android.Runtime.Register ("generatePayload", "(Ljava/util/Set;Lorg/json/JSONObject;Z)Ljava/lang/String;", "GetGeneratePayload_Ljava_util_Set_Lorg_json_JSONObject_ZHandler")]
	public virtual unsafe string GeneratePayload (global::System.Collections.Generic.ICollection<global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.EnrichmentAttribute> enrichmentAttributes, global::Org.Json.JSONObject? payloadAttributes, bool useOverriddenKeys)
	{
		const string __id = "generatePayload.(Ljava/util/Set;Lorg/json/JSONObject;Z)Ljava/lang/String;";
		// Turns the managed collection into a Java Set local reference. The finally block below
		// deletes it whether or not the call succeeds.
		var native_enrichmentAttributes = global::Android.Runtime.JavaSet<global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.EnrichmentAttribute>.ToLocalJniHandle (enrichmentAttributes);
		try {
			var __args = stackalloc global::Java.Interop.JniArgumentValue [3];
			__args [0] = new global::Java.Interop.JniArgumentValue (native_enrichmentAttributes);
			// A null payloadAttributes is sent as a null Java reference.
			__args [1] = new global::Java.Interop.JniArgumentValue ((payloadAttributes == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) payloadAttributes).Handle);
			__args [2] = new global::Java.Interop.JniArgumentValue (useOverriddenKeys);
			// Java returns a local string reference. GetString with TransferLocalRef copies it
			// into a .NET string and releases the reference.
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
			return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
		} finally {
			global::Android.Runtime.JNIEnv.DeleteLocalRef (native_enrichmentAttributes);
			// Keeps both managed arguments alive until the Java call has finished with their
			// handles.
			global::System.GC.KeepAlive (enrichmentAttributes);
			global::System.GC.KeepAlive (payloadAttributes);
		}
	}
}
