/*
 * Gives .NET access to two static string helpers of the Java class EventPayloadUtility. Each
 * helper turns its managed string into a Java string local reference and calls the static Java
 * method through _members. It turns the returned Java string back into a .NET string. The
 * argument's local reference is deleted in finally, even when the call throws. Only an internal
 * wrapping constructor exists, so .NET code uses the class through these statics rather than by
 * creating instances.
 */
using Android.Runtime;

namespace Prisatix.MAUI.Binding.Android.Events.Eventsapi;

// Metadata.xml XPath class reference: path="/api/package[@name='com.prisatix.android.agent.events.eventsapi']/class[@name='EventPayloadUtility']"
[global::Android.Runtime.Register("com/prisatix/android/agent/events/eventsapi/EventPayloadUtility", DoNotGenerateAcw = true)]
public sealed partial class EventPayloadUtility : global::Java.Lang.Object
{
	static readonly global::Java.Interop.JniPeerMembers _members = new global::Android.Runtime.XAPeerMembers ("com/prisatix/android/agent/events/eventsapi/EventPayloadUtility", typeof (EventPayloadUtility));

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
	/// Only wraps a Java reference that already exists. No constructor here creates a new Java
	/// object.
	/// </summary>
	internal EventPayloadUtility (global::System.IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer) : base (javaReference, transfer)
	{
	}

	[global::Android.Runtime.Register ("replaceMacroWithTime", "(Ljava/lang/String;J)Ljava/lang/String;", "")]
	public static unsafe string? ReplaceMacroWithTime (string? stringWithMacros, long macroValue)
	{
		const string __id = "replaceMacroWithTime.(Ljava/lang/String;J)Ljava/lang/String;";
		// Local reference to the argument string, deleted in the finally block.
		var native_stringWithMacros = global::Android.Runtime.JNIEnv.NewString (stringWithMacros);
		try {
			var __args = stackalloc global::Java.Interop.JniArgumentValue [2];
			__args [0] = new global::Java.Interop.JniArgumentValue (native_stringWithMacros);
			// macroValue is sent as a 64-bit Java long, which matches the J in the signature, so
			// the value is not narrowed.
			__args [1] = new global::Java.Interop.JniArgumentValue (macroValue);
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			// TransferLocalRef copies the result into a .NET string and frees the returned
			// reference. A null Java result comes back as null.
			return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		} finally {
			global::Android.Runtime.JNIEnv.DeleteLocalRef (native_stringWithMacros);
		}
	}

	[global::Android.Runtime.Register ("replacePlaceholderWithMacro", "(Ljava/lang/String;)Ljava/lang/String;", "")]
	public static unsafe string? ReplacePlaceholderWithMacro (string? urlEncodedPayload)
	{
		const string __id = "replacePlaceholderWithMacro.(Ljava/lang/String;)Ljava/lang/String;";
		// Local reference to the payload string, deleted in finally even if the Java call throws.
		var native_urlEncodedPayload = global::Android.Runtime.JNIEnv.NewString (urlEncodedPayload);
		try {
			var __args = stackalloc global::Java.Interop.JniArgumentValue [1];
			__args [0] = new global::Java.Interop.JniArgumentValue (native_urlEncodedPayload);
			// Static call: the class is the target, and no instance is involved.
			var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
			return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
		} finally {
			global::Android.Runtime.JNIEnv.DeleteLocalRef (native_urlEncodedPayload);
		}
	}
}
