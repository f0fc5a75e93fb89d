/*
 * Exposes a Java class of the same registered name to managed code: you can create one, fill it
 * with request and response details, and let Java or a managed subclass build its JSON. Each Java
 * method has two halves. The first is a managed virtual method that marshals its argument into a
 * one-slot stackalloc buffer and calls into Java. The second is a static n_ callback that Java
 * reaches through a lazily cached delegate, and it unwraps the raw handles before calling the
 * managed method. Temporary local references made for strings and maps are deleted in finally
 * blocks, and GC.KeepAlive holds wrapper arguments until the Java call has returned.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;

namespace Com.Prisatix.Android.Agent.Mixed {
	[global::Android.Runtime.Register ("com/prisatix/android/agent/mixed/AutoWebRequestEventGenerator", DoNotGenerateAcw=true)]
	public class AutoWebRequestEventGenerator : global::Com.Prisatix.Android.Agent.Mixed.BaseWebRequestEventGenerator {
		/// <summary>
		/// Ties the JNI class name to this managed type. Every method call in this class looks up
		/// its Java target here by a "name.signature" key, and instance creation goes through it
		/// too.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/prisatix/android/agent/mixed/AutoWebRequestEventGenerator", typeof (AutoWebRequestEventGenerator));

		/// <summary>
		/// Hides the base class's class_ref, so code that asks this type for its class gets this
		/// Java class rather than the parent's.
		/// </summary>
		internal new static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returning this class's own member table makes inherited wrapper code resolve methods and
		/// fields against this Java class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Together with ThresholdType, this lets the runtime tell whether the instance is exactly
		/// this type or a managed subclass. That decides whether a Java call is dispatched
		/// virtually or directly to this class's implementation, so a subclass calling the base
		/// method does not loop back into its own override.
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
		/// Wraps an existing Java reference. The transfer value says whether the wrapper takes
		/// ownership of that reference or leaves it with the caller.
		/// </summary>
		protected AutoWebRequestEventGenerator (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.prisatix.android.agent.mixed']/class[@name='AutoWebRequestEventGenerator']/constructor[@name='AutoWebRequestEventGenerator' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe AutoWebRequestEventGenerator () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means a Java instance is already attached, for example when the
			// Java side created the object and then activated this wrapper. Creating a second
			// instance here would orphan the first.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			const string __id = "()V";
			// Passes the runtime type instead of this class, so a managed subclass gets an
			// instance of its own Java counterpart. The "()V" key selects the no-argument Java
			// constructor.
			global::Java.Interop.JniObjectReference native__p = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			// TransferLocalRef lets the wrapper take over the new local reference and manage its
			// lifetime.
			SetHandle (native__p.Handle, JniHandleOwnership.TransferLocalRef);
			// Finishes the two-step construction; the Java constructor runs only after the handle
			// has been attached.
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		/// <summary>
		/// Created at most once, on the first handler lookup, then reused for every later
		/// registration.
		/// </summary>
		static Delegate? cb_populateJson_Lorg_json_JSONObject_;
#pragma warning disable 0169
		/// <summary>
		/// The Register attribute names this method, and the runtime calls it to get the native
		/// callback for Java's populateJson.
		/// </summary>
		static Delegate GetPopulateJson_Lorg_json_JSONObject_Handler ()
		{
			if (cb_populateJson_Lorg_json_JSONObject_ is null)
				cb_populateJson_Lorg_json_JSONObject_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_PopulateJson_Lorg_json_JSONObject_);
			return cb_populateJson_Lorg_json_JSONObject_;
		}

		/// <summary>
		/// Called from Java. It wraps the receiver and the argument without taking ownership,
		/// because Java still owns those references. It then runs the managed PopulateJson, which
		/// may be an override, and returns a fresh local reference to the result, or zero when the
		/// result is null.
		/// </summary>
		static IntPtr n_PopulateJson_Lorg_json_JSONObject_ (IntPtr jnienv, IntPtr native__this, IntPtr native_jsonObject)
		{
			global::Com.Prisatix.Android.Agent.Mixed.AutoWebRequestEventGenerator __this = global::Java.Lang.Object.GetObject<global::Com.Prisatix.Android.Agent.Mixed.AutoWebRequestEventGenerator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Org.Json.JSONObject? jsonObject = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (native_jsonObject, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle (__this.PopulateJson (jsonObject));
		}
#pragma warning restore 0169

		/// <summary>
		/// Overrides the abstract slot declared in the base class with a call to this Java class's
		/// populateJson, so managed code reaches the Java implementation.
		/// </summary>
		[global::Android.Runtime.Register ("populateJson", "(Lorg/json/JSONObject;)Lorg/json/JSONObject;", "GetPopulateJson_Lorg_json_JSONObject_Handler")]
		protected override unsafe global::Org.Json.JSONObject? PopulateJson (global::Org.Json.JSONObject? jsonObject)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null argument becomes IntPtr.Zero so that Java receives null. The cast reaches
				// the Handle defined on Java.Lang.Object.
				__args [0] = new JniArgumentValue (jsonObject == null ? IntPtr.Zero : ((global::Java.Lang.Object) jsonObject).Handle);
				global::Java.Interop.JniObjectReference native__p = _members.InstanceMethods.InvokeVirtualObjectMethod ("populateJson.(Lorg/json/JSONObject;)Lorg/json/JSONObject;", this, __args);
				// The wrapper takes ownership of the returned local reference; a null Java result
				// comes back as null.
				return global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (native__p.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Keeps the argument's wrapper alive until here, so its handle cannot be released
				// while Java is still using it.
				global::System.GC.KeepAlive (jsonObject);
			}
		}

		static Delegate? cb_setException_Ljava_lang_Throwable_;
#pragma warning disable 0169
		static Delegate GetSetException_Ljava_lang_Throwable_Handler ()
		{
			if (cb_setException_Ljava_lang_Throwable_ is null)
				cb_setException_Ljava_lang_Throwable_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetException_Ljava_lang_Throwable_);
			return cb_setException_Ljava_lang_Throwable_;
		}

		static void n_SetException_Ljava_lang_Throwable_ (IntPtr jnienv, IntPtr native__this, IntPtr native_exception)
		{
			// The exception arrives as a borrowed reference and is wrapped without taking
			// ownership.
			global::Com.Prisatix.Android.Agent.Mixed.AutoWebRequestEventGenerator __this = global::Java.Lang.Object.GetObject<global::Com.Prisatix.Android.Agent.Mixed.AutoWebRequestEventGenerator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::Java.Lang.Throwable? exception = global::Java.Lang.Object.GetObject<global::Java.Lang.Throwable> (native_exception, JniHandleOwnership.DoNotTransfer);
			__this.SetException (exception);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("setException", "(Ljava/lang/Throwable;)V", "GetSetException_Ljava_lang_Throwable_Handler")]
		public virtual unsafe void SetException (global::Java.Lang.Throwable? exception)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null exception is passed to Java as a null reference.
				__args [0] = new JniArgumentValue (exception == null ? IntPtr.Zero : exception.Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setException.(Ljava/lang/Throwable;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (exception);
			}
		}

		static Delegate? cb_setHttpRequestHeaders_Ljava_util_Map_;
#pragma warning disable 0169
		static Delegate GetSetHttpRequestHeaders_Ljava_util_Map_Handler ()
		{
			if (cb_setHttpRequestHeaders_Ljava_util_Map_ is null)
				cb_setHttpRequestHeaders_Ljava_util_Map_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetHttpRequestHeaders_Ljava_util_Map_);
			return cb_setHttpRequestHeaders_Ljava_util_Map_;
		}

		static void n_SetHttpRequestHeaders_Ljava_util_Map_ (IntPtr jnienv, IntPtr native__this, IntPtr native_headers)
		{
			global::Com.Prisatix.Android.Agent.Mixed.AutoWebRequestEventGenerator __this = global::Java.Lang.Object.GetObject<global::Com.Prisatix.Android.Agent.Mixed.AutoWebRequestEventGenerator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Presents the incoming Java map as a dictionary of header names to value lists. The
			// map is borrowed, not owned.
			global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IList<string>>? headers = global::Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IList<string>>.FromJniHandle (native_headers, JniHandleOwnership.DoNotTransfer);
			__this.SetHttpRequestHeaders (headers);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("setHttpRequestHeaders", "(Ljava/util/Map;)V", "GetSetHttpRequestHeaders_Ljava_util_Map_Handler")]
		public virtual unsafe void SetHttpRequestHeaders (global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IList<string>>? headers)
		{
			// Builds a local Java reference for the dictionary, which must be deleted after the
			// call; a null dictionary gives zero.
			IntPtr native_headers = global::Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IList<string>>.ToLocalJniHandle (headers);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_headers);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setHttpRequestHeaders.(Ljava/util/Map;)V", this, __args);
			} finally {
				// Deleting the local reference right away stops repeated calls from piling up
				// entries in the JNI local reference table. KeepAlive then protects the managed
				// dictionary until this point.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_headers);
				global::System.GC.KeepAlive (headers);
			}
		}

		static Delegate? cb_setHttpRequestMethod_Ljava_lang_String_;
#pragma warning disable 0169
		static Delegate GetSetHttpRequestMethod_Ljava_lang_String_Handler ()
		{
			if (cb_setHttpRequestMethod_Ljava_lang_String_ is null)
				cb_setHttpRequestMethod_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetHttpRequestMethod_Ljava_lang_String_);
			return cb_setHttpRequestMethod_Ljava_lang_String_;
		}

		static void n_SetHttpRequestMethod_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_httpRequestMethod)
		{
			global::Com.Prisatix.Android.Agent.Mixed.AutoWebRequestEventGenerator __this = global::Java.Lang.Object.GetObject<global::Com.Prisatix.Android.Agent.Mixed.AutoWebRequestEventGenerator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Copies the Java string into a managed string; a null Java string becomes null.
			string? httpRequestMethod = JNIEnv.GetString (native_httpRequestMethod, JniHandleOwnership.DoNotTransfer);
			__this.SetHttpRequestMethod (httpRequestMethod);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("setHttpRequestMethod", "(Ljava/lang/String;)V", "GetSetHttpRequestMethod_Ljava_lang_String_Handler")]
		public virtual unsafe void SetHttpRequestMethod (string? httpRequestMethod)
		{
			// NewString makes a new Java string and a local reference to it, which the finally
			// block releases whether or not the call throws.
			IntPtr native_httpRequestMethod = JNIEnv.NewString (httpRequestMethod);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_httpRequestMethod);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setHttpRequestMethod.(Ljava/lang/String;)V", this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_httpRequestMethod);
			}
		}

		static Delegate? cb_setHttpResponseHeaders_Ljava_util_Map_;
#pragma warning disable 0169
		static Delegate GetSetHttpResponseHeaders_Ljava_util_Map_Handler ()
		{
			if (cb_setHttpResponseHeaders_Ljava_util_Map_ is null)
				cb_setHttpResponseHeaders_Ljava_util_Map_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetHttpResponseHeaders_Ljava_util_Map_);
			return cb_setHttpResponseHeaders_Ljava_util_Map_;
		}

		static void n_SetHttpResponseHeaders_Ljava_util_Map_ (IntPtr jnienv, IntPtr native__this, IntPtr native_headers)
		{
			global::Com.Prisatix.Android.Agent.Mixed.AutoWebRequestEventGenerator __this = global::Java.Lang.Object.GetObject<global::Com.Prisatix.Android.Agent.Mixed.AutoWebRequestEventGenerator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Same conversion as for the request headers: the Java map is wrapped as a borrowed
			// dictionary.
			global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IList<string>>? headers = global::Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IList<string>>.FromJniHandle (native_headers, JniHandleOwnership.DoNotTransfer);
			__this.SetHttpResponseHeaders (headers);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("setHttpResponseHeaders", "(Ljava/util/Map;)V", "GetSetHttpResponseHeaders_Ljava_util_Map_Handler")]
		public virtual unsafe void SetHttpResponseHeaders (global::System.Collections.Generic.IDictionary<string, global::System.Collections.Generic.IList<string>>? headers)
		{
			// The response headers are marshalled exactly like the request headers: a temporary
			// local map reference is created, then deleted in the finally block.
			IntPtr native_headers = global::Android.Runtime.JavaDictionary<string, global::System.Collections.Generic.IList<string>>.ToLocalJniHandle (headers);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_headers);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setHttpResponseHeaders.(Ljava/util/Map;)V", this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_headers);
				global::System.GC.KeepAlive (headers);
			}
		}

		static Delegate? cb_setWebRequestTraceContext_Lcom_prisatix_android_agent_mixed_WebRequestTraceContext_;
#pragma warning disable 0169
		static Delegate GetSetWebRequestTraceContext_Lcom_prisatix_android_agent_mixed_WebRequestTraceContext_Handler ()
		{
			if (cb_setWebRequestTraceContext_Lcom_prisatix_android_agent_mixed_WebRequestTraceContext_ is null)
				cb_setWebRequestTraceContext_Lcom_prisatix_android_agent_mixed_WebRequestTraceContext_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_SetWebRequestTraceContext_Lcom_prisatix_android_agent_mixed_WebRequestTraceContext_);
			return cb_setWebRequestTraceContext_Lcom_prisatix_android_agent_mixed_WebRequestTraceContext_;
		}

		static void n_SetWebRequestTraceContext_Lcom_prisatix_android_agent_mixed_WebRequestTraceContext_ (IntPtr jnienv, IntPtr native__this, IntPtr native_traceContext)
		{
			global::Com.Prisatix.Android.Agent.Mixed.AutoWebRequestEventGenerator __this = global::Java.Lang.Object.GetObject<global::Com.Prisatix.Android.Agent.Mixed.AutoWebRequestEventGenerator> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The trace context is looked up or wrapped as a managed peer without taking ownership
			// of the reference.
			global::Com.Prisatix.Android.Agent.Mixed.WebRequestTraceContext? traceContext = global::Java.Lang.Object.GetObject<global::Com.Prisatix.Android.Agent.Mixed.WebRequestTraceContext> (native_traceContext, JniHandleOwnership.DoNotTransfer);
			__this.SetWebRequestTraceContext (traceContext);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("setWebRequestTraceContext", "(Lcom/prisatix/android/agent/mixed/WebRequestTraceContext;)V", "GetSetWebRequestTraceContext_Lcom_prisatix_android_agent_mixed_WebRequestTraceContext_Handler")]
		public virtual unsafe void SetWebRequestTraceContext (global::Com.Prisatix.Android.Agent.Mixed.WebRequestTraceContext? traceContext)
		{
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null context is sent to Java as a null reference; otherwise its existing
				// handle is passed, with no copy made.
				__args [0] = new JniArgumentValue (traceContext == null ? IntPtr.Zero : traceContext.Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setWebRequestTraceContext.(Lcom/prisatix/android/agent/mixed/WebRequestTraceContext;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (traceContext);
			}
		}
	}
}
