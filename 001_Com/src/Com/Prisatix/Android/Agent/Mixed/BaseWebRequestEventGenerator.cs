/*
 * Wraps an abstract Java class that builds a JSON web request event from request state. The state
 * can be set two ways: through Java setter methods, or by reading and writing the protected Java
 * fields directly through JNI. The field properties bypass any logic in the setters.
 * GenerateRumRequestEvent calls the Java method, and populateJson is abstract, so a managed
 * subclass must supply it, and Java reaches that code through a cached callback delegate. The
 * invoker class fills in the abstract member for Java instances whose managed type would otherwise
 * be abstract, forwarding it to the Java object.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Prisatix.Android.Agent.Mixed {
	[global::Android.Runtime.Register ("com/prisatix/android/agent/mixed/BaseWebRequestEventGenerator", DoNotGenerateAcw=true)]
	public abstract class BaseWebRequestEventGenerator : global::Java.Lang.Object {
		/// <summary>
		/// Member table for this Java class. It resolves the "name.signature" keys used by the
		/// method calls and field accesses below.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/prisatix/android/agent/mixed/BaseWebRequestEventGenerator", typeof (BaseWebRequestEventGenerator));

		static Delegate? cb_generateRumRequestEvent;
#pragma warning disable 0169
		static Delegate GetGenerateRumRequestEventHandler ()
		{
			if (cb_generateRumRequestEvent is null)
				cb_generateRumRequestEvent = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GenerateRumRequestEvent);
			return cb_generateRumRequestEvent;
		}

		/// <summary>
		/// Called from Java with no arguments. It wraps the receiver without taking ownership and
		/// returns a new local reference to the managed result, or zero when it is null.
		/// </summary>
		static IntPtr n_GenerateRumRequestEvent (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Prisatix.Android.Agent.Mixed.BaseWebRequestEventGenerator __this = global::Java.Lang.Object.GetObject<global::Com.Prisatix.Android.Agent.Mixed.BaseWebRequestEventGenerator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.GenerateRumRequestEvent ());
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("generateRumRequestEvent", "()Lorg/json/JSONObject;", "GetGenerateRumRequestEventHandler")]
		public virtual unsafe global::Org.Json.JSONObject? GenerateRumRequestEvent ()
		{
			// The key combines the Java method name with its JNI signature: no parameters,
			// returning a JSONObject.
			const string __id = "generateRumRequestEvent.()Lorg/json/JSONObject;";
			try {
				// No arguments are needed, so the argument pointer is null.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Takes ownership of the returned local reference; a null Java result gives null.
				return global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
			}
		}

		static Delegate? cb_populateJson_Lorg_json_JSONObject_;
#pragma warning disable 0169
		static Delegate GetPopulateJson_Lorg_json_JSONObject_Handler ()
		{
			if (cb_populateJson_Lorg_json_JSONObject_ is null)
				cb_populateJson_Lorg_json_JSONObject_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_PopulateJson_Lorg_json_JSONObject_);
			return cb_populateJson_Lorg_json_JSONObject_;
		}

		/// <summary>
		/// Callback for populateJson. It unwraps both handles without owning them, runs the managed
		/// implementation and returns its result as a new local reference.
		/// </summary>
		static IntPtr n_PopulateJson_Lorg_json_JSONObject_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0)
		{
			global::Com.Prisatix.Android.Agent.Mixed.BaseWebRequestEventGenerator __this = global::Java.Lang.Object.GetObject<global::Com.Prisatix.Android.Agent.Mixed.BaseWebRequestEventGenerator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Org.Json.JSONObject? p0 = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (native_p0, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.PopulateJson (p0));
		}
#pragma warning restore 0169

		/// <summary>
		/// Managed subclasses must implement this. When Java calls populateJson on such an object,
		/// the call arrives through the n_ callback above.
		/// </summary>
		[global::Android.Runtime.Register ("populateJson", "(Lorg/json/JSONObject;)Lorg/json/JSONObject;", "GetPopulateJson_Lorg_json_JSONObject_Handler")]
		protected abstract global::Org.Json.JSONObject? PopulateJson (global::Org.Json.JSONObject? p0);

		// Metadata.xml XPath field reference: path="/api/package[@name='com.prisatix.android.agent.mixed']/class[@name='BaseWebRequestEventGenerator']/field[@name='networkProtocolName']"
		[Register ("networkProtocolName")]
		protected string? NetworkProtocolName {
			get {
				const string __id = "networkProtocolName.Ljava/lang/String;";

				// Reads the Java field directly and gets back a local reference.
				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				// Converts that reference to a managed string and releases it; a null field gives
				// null.
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "networkProtocolName.Ljava/lang/String;";

				// The new local string reference is only needed until the field is set. After that
				// the Java field holds the string, so the local reference can be deleted.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.prisatix.android.agent.mixed']/class[@name='BaseWebRequestEventGenerator']/field[@name='reasonPhrase']"
		[Register ("reasonPhrase")]
		protected string? ReasonPhrase {
			get {
				const string __id = "reasonPhrase.Ljava/lang/String;";

				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				// Same pattern as NetworkProtocolName: read the field reference, convert it to a
				// string, and release the temporary reference.
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "reasonPhrase.Ljava/lang/String;";

				// A null value becomes a null Java string, which clears the field.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.prisatix.android.agent.mixed']/class[@name='BaseWebRequestEventGenerator']/field[@name='statusCode']"
		[Register ("statusCode")]
		protected int StatusCode {
			get {
				// "I" is the JNI code for int, so the value is read as a primitive and no
				// reference needs managing.
				const string __id = "statusCode.I";
				return _members.InstanceFields.GetInt32Value (__id, this);
			}
			set {
				const string __id = "statusCode.I";
				// Writes the int field directly, without calling setStatusCode.
				_members.InstanceFields.SetValue (__id, this, value);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.prisatix.android.agent.mixed']/class[@name='BaseWebRequestEventGenerator']/field[@name='url']"
		[Register ("url")]
		protected string? Url {
			get {
				const string __id = "url.Ljava/lang/String;";

				var __v = _members.InstanceFields.GetObjectValue (__id, this);
				// The URL field is read as a local reference, converted, and released in one step.
				return JNIEnv.GetString (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				const string __id = "url.Ljava/lang/String;";

				// The temporary Java string is deleted once it has been stored in the field.
				IntPtr native_value = JNIEnv.NewString (value);
				try {
					_members.InstanceFields.SetValue (__id, this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Hides the class_ref inherited from Java.Lang.Object and reports this class's handle
		/// instead.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Used with ThresholdType to decide whether calls are dispatched virtually or straight to
		/// this Java class's implementation, depending on whether the instance is a managed
		/// subclass.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// The only constructor. Being protected, it lets subclasses and the invoker wrap an
		/// existing Java reference.
		/// </summary>
		protected BaseWebRequestEventGenerator (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		static Delegate? cb_setNetworkProtocolName_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetNetworkProtocolName_Ljava_lang_String_Handler ()
		{
			if (cb_setNetworkProtocolName_Ljava_lang_String_ is null)
				cb_setNetworkProtocolName_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetNetworkProtocolName_Ljava_lang_String_);
			return cb_setNetworkProtocolName_Ljava_lang_String_;
		}

		static void n_SetNetworkProtocolName_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_networkProtocolName)
		{
			global::Com.Prisatix.Android.Agent.Mixed.BaseWebRequestEventGenerator __this = global::Java.Lang.Object.GetObject<global::Com.Prisatix.Android.Agent.Mixed.BaseWebRequestEventGenerator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The borrowed Java string is copied to a managed string before the managed setter
			// runs.
			string? networkProtocolName = JNIEnv.GetString (native_networkProtocolName, JniHandleOwnership.DoNotTransfer);
			__this.SetNetworkProtocolName (networkProtocolName);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("setNetworkProtocolName", "(Ljava/lang/String;)V", "GetSetNetworkProtocolName_Ljava_lang_String_Handler")]
		public virtual unsafe void SetNetworkProtocolName (string? networkProtocolName)
		{
			// Creates a local Java string for the call and deletes it in the finally block.
			IntPtr native_networkProtocolName = JNIEnv.NewString (networkProtocolName);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_networkProtocolName);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setNetworkProtocolName.(Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_networkProtocolName);
			}
		}

		static Delegate? cb_setReasonPhrase_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetReasonPhrase_Ljava_lang_String_Handler ()
		{
			if (cb_setReasonPhrase_Ljava_lang_String_ is null)
				cb_setReasonPhrase_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetReasonPhrase_Ljava_lang_String_);
			return cb_setReasonPhrase_Ljava_lang_String_;
		}

		static void n_SetReasonPhrase_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_reasonPhrase)
		{
			global::Com.Prisatix.Android.Agent.Mixed.BaseWebRequestEventGenerator __this = global::Java.Lang.Object.GetObject<global::Com.Prisatix.Android.Agent.Mixed.BaseWebRequestEventGenerator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// A null reason phrase arrives as null and is passed on unchanged.
			string? reasonPhrase = JNIEnv.GetString (native_reasonPhrase, JniHandleOwnership.DoNotTransfer);
			__this.SetReasonPhrase (reasonPhrase);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("setReasonPhrase", "(Ljava/lang/String;)V", "GetSetReasonPhrase_Ljava_lang_String_Handler")]
		public virtual unsafe void SetReasonPhrase (string? reasonPhrase)
		{
			// The string is marshalled the same way as in SetNetworkProtocolName.
			IntPtr native_reasonPhrase = JNIEnv.NewString (reasonPhrase);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_reasonPhrase);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setReasonPhrase.(Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_reasonPhrase);
			}
		}

		static Delegate? cb_setStatusCode_I;
#pragma warning disable 0169
		static Delegate GetSetStatusCode_IHandler ()
		{
			if (cb_setStatusCode_I is null)
				cb_setStatusCode_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetStatusCode_I);
			return cb_setStatusCode_I;
		}

		/// <summary>
		/// The int arrives as a plain value, so it needs no conversion or reference handling.
		/// </summary>
		static void n_SetStatusCode_I (IntPtr jnienv, IntPtr native__this, int statusCode)
		{
			global::Com.Prisatix.Android.Agent.Mixed.BaseWebRequestEventGenerator __this = global::Java.Lang.Object.GetObject<global::Com.Prisatix.Android.Agent.Mixed.BaseWebRequestEventGenerator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.SetStatusCode (statusCode);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("setStatusCode", "(I)V", "GetSetStatusCode_IHandler")]
		public virtual unsafe void SetStatusCode (int statusCode)
		{
			// There is no try/finally here because a primitive argument creates no JNI reference
			// that would need deleting.
			const string __id = "setStatusCode.(I)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (statusCode);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate? cb_setUrl_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetUrl_Ljava_lang_String_Handler ()
		{
			if (cb_setUrl_Ljava_lang_String_ is null)
				cb_setUrl_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetUrl_Ljava_lang_String_);
			return cb_setUrl_Ljava_lang_String_;
		}

		static void n_SetUrl_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_url)
		{
			global::Com.Prisatix.Android.Agent.Mixed.BaseWebRequestEventGenerator __this = global::Java.Lang.Object.GetObject<global::Com.Prisatix.Android.Agent.Mixed.BaseWebRequestEventGenerator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The URL is copied from the borrowed Java string before the managed setter is called.
			string? url = JNIEnv.GetString (native_url, JniHandleOwnership.DoNotTransfer);
			__this.SetUrl (url);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("setUrl", "(Ljava/lang/String;)V", "GetSetUrl_Ljava_lang_String_Handler")]
		public virtual unsafe void SetUrl (string? url)
		{
			// A null URL gives a null Java reference; otherwise the local string is released once
			// the call returns.
			IntPtr native_url = JNIEnv.NewString (url);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_url);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setUrl.(Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_url);
			}
		}
	}

	/// <summary>
	/// Registered under the same Java class name as the abstract wrapper. This lets a Java instance
	/// of that class be wrapped even though the managed base type cannot be instantiated.
	/// </summary>
	[global::Android.Runtime.Register ("com/prisatix/android/agent/mixed/BaseWebRequestEventGenerator", DoNotGenerateAcw=true)]
	internal class BaseWebRequestEventGeneratorInvoker : BaseWebRequestEventGenerator {
		/// <summary>
		/// Keyed to the invoker's own type, so its threshold type differs from any user subclass
		/// and its calls go to the Java object.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/prisatix/android/agent/mixed/BaseWebRequestEventGenerator", typeof (BaseWebRequestEventGeneratorInvoker));

		/// <summary>
		/// Public so the runtime can wrap an existing Java handle; ownership follows the transfer
		/// value.
		/// </summary>
		public BaseWebRequestEventGeneratorInvoker (IntPtr handle, JniHandleOwnership transfer) : base (handle, transfer) {}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		[global::Android.Runtime.Register ("populateJson", "(Lorg/json/JSONObject;)Lorg/json/JSONObject;", "GetPopulateJson_Lorg_json_JSONObject_Handler")]
		protected override unsafe global::Org.Json.JSONObject? PopulateJson (global::Org.Json.JSONObject? p0)
		{
			const string __id = "populateJson.(Lorg/json/JSONObject;)Lorg/json/JSONObject;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null JSON object is passed to Java as a null reference.
				__args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
				// Calls populateJson virtually on the Java object, so the concrete Java subclass's
				// implementation runs.
				var __rm = _members.InstanceMethods.InvokeAbstractObjectMethod (__id, this, __args);
				// The returned local reference is taken over and wrapped, or null if Java returned
				// null.
				return global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the argument's wrapper from being collected before Java has finished with
				// its handle.
				global::System.GC.KeepAlive (p0);
			}
		}
	}
}
