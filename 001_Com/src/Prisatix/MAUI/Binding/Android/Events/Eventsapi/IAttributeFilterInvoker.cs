/*
 * Acts as the managed object for any Java object that implements the AttributeFilter interface but
 * has no .NET class of its own, so such objects can be used as IAttributeFilter. The constructor
 * first uses Validate to check that the handle really is an AttributeFilter. It then stores a
 * global reference to the object's concrete Java class in class_ref, which ThresholdClass and the
 * method lookup in KeepAttribute both rely on. Dispose releases that reference. KeepAttribute
 * calls the Java keepAttribute method with a converted string, while
 * n_KeepAttribute_Ljava_lang_String_ carries Java calls into a managed IAttributeFilter.
 */
using System;
using Android.Runtime;

namespace Prisatix.MAUI.Binding.Android.Events.Eventsapi;

// Metadata.xml XPath interface reference: path="/api/package[@name='com.prisatix.android.agent.events.eventsapi']/interface[@name='AttributeFilter']"
[global::Android.Runtime.Register("com/prisatix/android/agent/events/eventsapi/AttributeFilter", DoNotGenerateAcw=true)]
internal partial class IAttributeFilterInvoker : global::Java.Lang.Object, global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.IAttributeFilter
{
	static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/prisatix/android/agent/events/eventsapi/AttributeFilter", typeof (IAttributeFilterInvoker));

	/// <summary>
	/// Handle of the AttributeFilter interface itself, used by Validate. class_ref, by contrast,
	/// holds the wrapped object's concrete class.
	/// </summary>
	static IntPtr java_class_ref {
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
	protected override IntPtr ThresholdClass {
		// Returns the concrete class of the wrapped object, not the interface.
		get { return class_ref; }
	}

	[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
	protected override global::System.Type ThresholdType {
		get { return _members.ManagedPeerType; }
	}

	IntPtr class_ref;

	/// <summary>
	/// Wraps a Java handle as IAttributeFilter. The transfer value decides who owns the reference.
	/// </summary>
	public static new global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.IAttributeFilter? GetObject (IntPtr handle, JniHandleOwnership transfer)
	{
		return global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.IAttributeFilter> (handle, transfer);
	}

	static IntPtr Validate (IntPtr handle)
	{
		// Runs before the base constructor stores the handle. An object that is not an
		// AttributeFilter is refused, with its Java class name in the message, instead of being
		// wrapped.
		if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
			throw new InvalidCastException ("Unable to convert instance of type '" + JNIEnv.GetClassNameFromInstance (handle) +
					"' to type 'com.prisatix.android.agent.events.eventsapi.AttributeFilter'.");
		return handle;
	}

	protected override void Dispose (bool disposing)
	{
		// class_ref is a global reference owned by this invoker. Setting it to zero afterward
		// makes a second Dispose skip the delete.
		if (this.class_ref != IntPtr.Zero)
			JNIEnv.DeleteGlobalRef (this.class_ref);
		this.class_ref = IntPtr.Zero;
		base.Dispose (disposing);
	}

	public IAttributeFilterInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
	{
		// GetObjectClass returns a local reference. It is made global so it stays valid after the
		// constructor returns, and the local one is then freed.
		IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
		this.class_ref = JNIEnv.NewGlobalRef (local_ref);
		JNIEnv.DeleteLocalRef (local_ref);
	}

	static Delegate? cb_keepAttribute_Ljava_lang_String_;
#pragma warning disable 0169
	/// <summary>
	/// Builds the callback delegate on the first request and reuses it after that.
	/// </summary>
	static Delegate GetKeepAttribute_Ljava_lang_String_Handler ()
	{
		if (cb_keepAttribute_Ljava_lang_String_ is null)
			cb_keepAttribute_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_KeepAttribute_Ljava_lang_String_);
		return cb_keepAttribute_Ljava_lang_String_;
	}

	/// <summary>
	/// Path from Java to .NET. It finds the managed IAttributeFilter behind native__this, copies
	/// the Java string without taking over its reference, and returns the filter's answer to Java.
	/// </summary>
	static bool n_KeepAttribute_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
	{
		global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.IAttributeFilter __this = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.IAttributeFilter> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		string? p0 = JNIEnv.GetString (native_p0, JniHandleOwnership.DoNotTransfer)!;
		bool __ret = __this.KeepAttribute (p0);
		return __ret;
	}
#pragma warning restore 0169

	/// <summary>
	/// Method ID, looked up on the first KeepAttribute call from class_ref (the concrete class) and
	/// cached for each invoker.
	/// </summary>
	IntPtr id_keepAttribute_Ljava_lang_String_;
	public unsafe bool KeepAttribute (string? p0)
	{
		if (id_keepAttribute_Ljava_lang_String_ == IntPtr.Zero)
			id_keepAttribute_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "keepAttribute", "(Ljava/lang/String;)Z");
		// Local reference for the argument, deleted once CallBooleanMethod returns.
		IntPtr native_p0 = JNIEnv.NewString (p0);
		JValue* __args = stackalloc JValue [1];
		__args [0] = new JValue (native_p0);
		bool __ret = JNIEnv.CallBooleanMethod  (((global::Java.Lang.Object) this).Handle, id_keepAttribute_Ljava_lang_String_, __args);
		JNIEnv.DeleteLocalRef (native_p0);
		return __ret;
	}

}
