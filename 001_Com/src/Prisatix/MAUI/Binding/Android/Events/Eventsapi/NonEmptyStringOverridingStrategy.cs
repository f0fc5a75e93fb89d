/*
 * Wraps the Java class NonEmptyStringOverridingStrategy, whose isOverridableBy(Object) returns a
 * boolean. A .NET call to IsOverridableBy passes the value's Java handle and lets the Java method
 * decide. The method is virtual and registered with a connector, so a .NET subclass can override
 * it. Java then calls n_IsOverridableBy_Ljava_lang_Object_, which wraps the arguments and calls
 * the override. The public constructor creates a new Java instance, and the protected one wraps an
 * existing reference.
 */
using Android.Runtime;

namespace Prisatix.MAUI.Binding.Android.Events.Eventsapi;

// Metadata.xml XPath class reference: path="/api/package[@name='com.prisatix.android.agent.events.eventsapi']/class[@name='NonEmptyStringOverridingStrategy']"
[global::Android.Runtime.Register("com/prisatix/android/agent/events/eventsapi/NonEmptyStringOverridingStrategy", DoNotGenerateAcw = true)]
public partial class NonEmptyStringOverridingStrategy : global::Java.Lang.Object
{
	/// <summary>
	/// Keyed by the JNI class name. The constructor and IsOverridableBy look up their IDs through
	/// this table.
	/// </summary>
	static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/prisatix/android/agent/events/eventsapi/NonEmptyStringOverridingStrategy", typeof (NonEmptyStringOverridingStrategy));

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
	/// Lets subclasses and the runtime wrap a Java reference that already exists.
	/// </summary>
	protected NonEmptyStringOverridingStrategy (nint javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	[global::Android.Runtime.Register (".ctor", "()V", "")]
	public unsafe NonEmptyStringOverridingStrategy () : base (
			global::System.IntPtr.Zero,
			global::Android.Runtime.JniHandleOwnership.DoNotTransfer)
	{
		// A nonzero handle means a Java object is already attached, so creating another must be
		// skipped.
		if (Handle != global::System.IntPtr.Zero) {
			return;
		}

		// GetType() is passed so the runtime can choose the Java class that matches the actual
		// .NET type, including a subclass that overrides IsOverridableBy.
		var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
		// Takes over the new local reference so the wrapper holds a lasting one.
		SetHandle (__r.Handle, global::Android.Runtime.JniHandleOwnership.TransferLocalRef);
		_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
	}

	/// <summary>
	/// Callback delegate, built on the first request and then reused.
	/// </summary>
	static global::System.Delegate? cb_isOverridableBy_Ljava_lang_Object_;
#pragma warning disable 0169
	/// <summary>
	/// Named in the Register attribute on IsOverridableBy. The runtime uses it to route Java calls
	/// of isOverridableBy into a .NET override.
	/// </summary>
	static global::System.Delegate GetIsOverridableBy_Ljava_lang_Object_Handler ()
	{
		if (cb_isOverridableBy_Ljava_lang_Object_ is null) {
			cb_isOverridableBy_Ljava_lang_Object_ = global::Android.Runtime.JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_IsOverridableBy_Ljava_lang_Object_);
		}
		return cb_isOverridableBy_Ljava_lang_Object_;
	}

	/// <summary>
	/// Entry point from Java. It finds the managed peer for native__this, wraps the argument as a
	/// Java.Lang.Object without taking over its reference (null stays null), and returns the result
	/// of the virtual method.
	/// </summary>
	static bool n_IsOverridableBy_Ljava_lang_Object_ (global::System.IntPtr jnienv, global::System.IntPtr native__this, global::System.IntPtr native_overridingValue)
	{
		global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.NonEmptyStringOverridingStrategy __this = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.NonEmptyStringOverridingStrategy> (jnienv, native__this, global::Android.Runtime.JniHandleOwnership.DoNotTransfer)!;
		global::Java.Lang.Object? overridingValue = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_overridingValue, JniHandleOwnership.DoNotTransfer);
		var __ret = __this.IsOverridableBy (overridingValue);
		return __ret;
	}
#pragma warning restore 0169

	[global::Android.Runtime.Register ("isOverridableBy", "(Ljava/lang/Object;)Z", "GetIsOverridableBy_Ljava_lang_Object_Handler")]
	public virtual unsafe bool IsOverridableBy (global::Java.Lang.Object? overridingValue)
	{
		const string __id = "isOverridableBy.(Ljava/lang/Object;)Z";
		try {
			var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			// A null overridingValue is sent as a null Java reference, so the Java method receives
			// null.
			__args [0] = new global::Java.Interop.JniArgumentValue ((overridingValue == null) ? global::System.IntPtr.Zero : ((global::Java.Lang.Object) overridingValue).Handle);
			// Calls isOverridableBy on this object through JNI and returns the Java boolean
			// unchanged.
			var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
			return __rm;
		} finally {
			// Keeps the argument's wrapper alive until the Java call has used its handle.
			global::System.GC.KeepAlive (overridingValue);
		}
	}
}
