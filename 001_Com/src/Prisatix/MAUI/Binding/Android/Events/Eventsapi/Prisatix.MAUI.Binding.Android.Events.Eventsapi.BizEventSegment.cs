/*
 * Exposes a Java event-segment class and its nested builder to .NET, with each property or method
 * forwarding through JNI to the Java member of the same name. Calls from .NET go through the
 * static _members table, which pairs a Java class name with a managed type and dispatches virtual
 * JNI calls by a "name.signature" key. Calls from Java into managed overrides enter through the
 * static n_ methods, reached via lazily cached delegates whose factory names appear in the
 * Register attributes. A segment is normally obtained by creating a Builder, chaining its With
 * calls, and finishing with Build, since the segment type has no public constructor.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Prisatix.MAUI.Binding.Android.Events.Eventsapi
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.prisatix.android.agent.events.eventsapi']/class[@name='BizEventSegment']"
	[global::Android.Runtime.Register("com/prisatix/android/agent/events/eventsapi/BizEventSegment", DoNotGenerateAcw = true)]
	public class BizEventSegment : global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.CustomSegment
	{

		/// <summary>
		/// Holds the Java-callable delegate for getEventName, created on first request and reused
		/// for every call after that.
		/// </summary>
		static Delegate? cb_getEventName;
#pragma warning disable 0169
		/// <summary>
		/// Named as the connector in the Register attribute on EventName, so the runtime can look
		/// it up by that name when a managed subclass overrides the getter for Java callers.
		/// </summary>
		static Delegate GetGetEventNameHandler()
		{
			if (cb_getEventName == null)
				cb_getEventName = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetEventName);
			return cb_getEventName;
		}

		/// <summary>
		/// Looks up the managed wrapper for the Java object without taking ownership of the
		/// incoming handle, which stays with the calling JNI frame. It then reads the virtual
		/// EventName, so an override's value is what Java receives, converted to a new Java string.
		/// </summary>
		static nint n_GetEventName(nint jnienv, nint native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.BizEventSegment>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.EventName);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent.events.eventsapi']/class[@name='BizEventSegment']/method[@name='getEventName' and count(parameter)=0]"
		public unsafe virtual string? EventName {
			[global::Android.Runtime.Register("getEventName", "()Ljava/lang/String;", "GetGetEventNameHandler")]
			get {
				// The key joins the Java method name with its JNI signature, here no arguments and
				// a String result, which is how _members finds the Java method.
				const string __id = "getEventName.()Ljava/lang/String;";
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// TransferLocalRef lets GetString release the local reference returned by the call
				// once the text is copied into a .NET string.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Holds the delegate for getForwardToGrail, built on first use like the other handler
		/// caches.
		/// </summary>
		static Delegate? cb_getForwardToGrail;
#pragma warning disable 0169
		static Delegate GetGetForwardToGrailHandler()
		{
			if (cb_getForwardToGrail == null)
				cb_getForwardToGrail = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_Z)n_GetForwardToGrail);
			return cb_getForwardToGrail;
		}

		/// <summary>
		/// Returns the managed property's value to Java as a JNI boolean; no reference is created,
		/// so there is nothing to release.
		/// </summary>
		static bool n_GetForwardToGrail(nint jnienv, nint native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.BizEventSegment>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.ForwardToGrail;
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent.events.eventsapi']/class[@name='BizEventSegment']/method[@name='getForwardToGrail' and count(parameter)=0]"
		public unsafe virtual bool ForwardToGrail {
			[global::Android.Runtime.Register("getForwardToGrail", "()Z", "GetGetForwardToGrailHandler")]
			get {
				const string __id = "getForwardToGrail.()Z";
				// A boolean result comes back as a primitive, so no reference is returned and
				// nothing needs freeing, unlike the string getters.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			}
		}

		/// <summary>
		/// Holds the delegate for getUrlEncodedJsonPayload, created on first request.
		/// </summary>
		static Delegate? cb_getUrlEncodedJsonPayload;
#pragma warning disable 0169
		static Delegate GetGetUrlEncodedJsonPayloadHandler()
		{
			if (cb_getUrlEncodedJsonPayload == null)
				cb_getUrlEncodedJsonPayload = JNINativeWrapper.CreateDelegate((_JniMarshal_PP_L)n_GetUrlEncodedJsonPayload);
			return cb_getUrlEncodedJsonPayload;
		}

		/// <summary>
		/// Reads the virtual UrlEncodedJsonPayload on the managed wrapper and hands it back to Java
		/// as a new string reference.
		/// </summary>
		static nint n_GetUrlEncodedJsonPayload(nint jnienv, nint native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.BizEventSegment>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.NewString (__this.UrlEncodedJsonPayload);
		}
#pragma warning restore 0169

		// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent.events.eventsapi']/class[@name='BizEventSegment']/method[@name='getUrlEncodedJsonPayload' and count(parameter)=0]"
		public unsafe virtual string? UrlEncodedJsonPayload {
			[global::Android.Runtime.Register("getUrlEncodedJsonPayload", "()Ljava/lang/String;", "GetGetUrlEncodedJsonPayloadHandler")]
			get {
				const string __id = "getUrlEncodedJsonPayload.()Ljava/lang/String;";
				// Same call pattern as EventName: the object result is a local reference that the
				// next line consumes.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Hides the base class's class_ref so binding code that asks this type for its Java class
		/// gets the handle of this Java class, not the parent's.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Binds the Java class name to this managed type; every member lookup and virtual
		/// invocation in this class goes through this one static table.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/prisatix/android/agent/events/eventsapi/BizEventSegment", typeof (global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.BizEventSegment));

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			// Hands the base object this class's member table, so calls made through the base
			// resolve against this Java class.
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Reports the same Java class handle that _members holds.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// Reports the managed type recorded in _members, which is this class.
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object; with no public constructor here, segment instances come
		/// from Builder.Build or from Java code.
		/// </summary>
		protected BizEventSegment (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Fluent builder for the segment: each With call sets one value on the Java builder and
		/// returns a builder, and Build produces the segment.
		/// </summary>
		[global::Android.Runtime.Register ("com/prisatix/android/agent/events/eventsapi/BizEventSegment$Builder", DoNotGenerateAcw=true)]
		public class Builder : global::Java.Lang.Object
		{

			/// <summary>
			/// Holds the delegate for build, created the first time the runtime asks for it.
			/// </summary>
			static Delegate? cb_build;
#pragma warning disable 0169
			static Delegate GetBuildHandler()
			{
				if (cb_build == null)
					cb_build = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_Build);
				return cb_build;
			}

			/// <summary>
			/// Calls the virtual Build on the managed builder and returns its result to Java as a
			/// local reference.
			/// </summary>
			static IntPtr n_Build (IntPtr jnienv, IntPtr native__this)
			{
				global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.BizEventSegment.Builder? __this = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.BizEventSegment.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				return JNIEnv.ToLocalJniHandle (__this.Build ());
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent.events.eventsapi']/class[@name='BizEventSegment.Builder']/method[@name='build' and count(parameter)=0]"
			[global::Android.Runtime.Register ("build", "()Lcom/prisatix/android/agent/events/eventsapi/BizEventSegment;", "GetBuildHandler")]
			public unsafe virtual global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.BizEventSegment? Build ()
			{
				const string __id = "build.()Lcom/prisatix/android/agent/events/eventsapi/BizEventSegment;";
				// Invokes the Java build method on this builder with no arguments.
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null);
				// Returns the managed wrapper for the Java segment, taking over the local
				// reference the call returned.
				return global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.BizEventSegment> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Holds the delegate for withEventName, created on first use.
			/// </summary>
			static Delegate? cb_withEventName_Ljava_lang_String_;
#pragma warning disable 0169
			static Delegate GetWithEventName_Ljava_lang_String_Handler()
			{
				if (cb_withEventName_Ljava_lang_String_ == null)
					cb_withEventName_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_WithEventName_Ljava_lang_String_);
				return cb_withEventName_Ljava_lang_String_;
			}

			/// <summary>
			/// Copies the Java string argument into .NET without taking ownership of it, then calls
			/// the managed WithEventName so an override sees the value.
			/// </summary>
			static IntPtr n_WithEventName_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_eventName)
			{
				global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.BizEventSegment.Builder? __this = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.BizEventSegment.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				string? eventName = JNIEnv.GetString (native_eventName, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.WithEventName (eventName));
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent.events.eventsapi']/class[@name='BizEventSegment.Builder']/method[@name='withEventName' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[global::Android.Runtime.Register ("withEventName", "(Ljava/lang/String;)Lcom/prisatix/android/agent/events/eventsapi/BizEventSegment$Builder;", "GetWithEventName_Ljava_lang_String_Handler")]
			public unsafe virtual global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.BizEventSegment.Builder? WithEventName (string? eventName)
			{
				// Creates a Java string holding the name; the finally block deletes it so the
				// local reference does not outlive the call.
				IntPtr native_eventName = JNIEnv.NewString (eventName);
				const string __id = "withEventName.(Ljava/lang/String;)Lcom/prisatix/android/agent/events/eventsapi/BizEventSegment$Builder;";
				try {
					// One JNI argument slot on the stack is enough for the single parameter.
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_eventName);
					// Invokes the Java method, which returns a builder.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					// Wraps that returned builder; callers chain further calls on this value.
					return global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.BizEventSegment.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Runs even when the call throws, so the string's local reference is always
					// freed.
					JNIEnv.DeleteLocalRef (native_eventName);
				}
			}

			/// <summary>
			/// Holds the delegate for withForwardToGrail, created on first use.
			/// </summary>
			static Delegate? cb_withForwardToGrail_Z;
#pragma warning disable 0169
			static Delegate GetWithForwardToGrail_ZHandler()
			{
				if (cb_withForwardToGrail_Z == null)
					cb_withForwardToGrail_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_L) n_WithForwardToGrail_Z);
				return cb_withForwardToGrail_Z;
			}

			/// <summary>
			/// The boolean arrives as a primitive and is passed straight to the managed method.
			/// </summary>
			static IntPtr n_WithForwardToGrail_Z (IntPtr jnienv, IntPtr native__this, bool forwardToGrail)
			{
				global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.BizEventSegment.Builder? __this = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.BizEventSegment.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				return JNIEnv.ToLocalJniHandle (__this.WithForwardToGrail (forwardToGrail));
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent.events.eventsapi']/class[@name='BizEventSegment.Builder']/method[@name='withForwardToGrail' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[global::Android.Runtime.Register ("withForwardToGrail", "(Z)Lcom/prisatix/android/agent/events/eventsapi/BizEventSegment$Builder;", "GetWithForwardToGrail_ZHandler")]
			public unsafe virtual global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.BizEventSegment.Builder? WithForwardToGrail (bool forwardToGrail)
			{
				const string __id = "withForwardToGrail.(Z)Lcom/prisatix/android/agent/events/eventsapi/BizEventSegment$Builder;";
				// A primitive argument needs no JNI reference, so unlike the string setters there
				// is no try/finally cleanup.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (forwardToGrail);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.BizEventSegment.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Holds the delegate for withServerId, created on first use.
			/// </summary>
			static Delegate? cb_withServerId_I;
#pragma warning disable 0169
			static Delegate GetWithServerId_IHandler()
			{
				if (cb_withServerId_I == null)
					cb_withServerId_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_L) n_WithServerId_I);
				return cb_withServerId_I;
			}

			/// <summary>
			/// Forwards the Java int unchanged to the managed WithServerId and returns the
			/// resulting builder to Java.
			/// </summary>
			static IntPtr n_WithServerId_I (IntPtr jnienv, IntPtr native__this, int serverId)
			{
				global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.BizEventSegment.Builder? __this = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.BizEventSegment.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				return JNIEnv.ToLocalJniHandle (__this.WithServerId (serverId));
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent.events.eventsapi']/class[@name='BizEventSegment.Builder']/method[@name='withServerId' and count(parameter)=1 and parameter[1][@type='int']]"
			[global::Android.Runtime.Register ("withServerId", "(I)Lcom/prisatix/android/agent/events/eventsapi/BizEventSegment$Builder;", "GetWithServerId_IHandler")]
			public unsafe virtual global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.BizEventSegment.Builder? WithServerId (int serverId)
			{
				const string __id = "withServerId.(I)Lcom/prisatix/android/agent/events/eventsapi/BizEventSegment$Builder;";
				// The int goes into the single argument slot as a primitive, with nothing to free
				// afterward.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (serverId);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				return global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.BizEventSegment.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}

			/// <summary>
			/// Holds the delegate for withSession, created on first use.
			/// </summary>
			static Delegate? cb_withSession_Lcom_prisatix_android_agent_data_Session_;
#pragma warning disable 0169
			static Delegate GetWithSession_Lcom_prisatix_android_agent_data_Session_Handler()
			{
				if (cb_withSession_Lcom_prisatix_android_agent_data_Session_ == null)
					cb_withSession_Lcom_prisatix_android_agent_data_Session_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_WithSession_Lcom_prisatix_android_agent_data_Session_);
				return cb_withSession_Lcom_prisatix_android_agent_data_Session_;
			}

			/// <summary>
			/// Wraps the incoming Session handle without owning it; a null handle from Java leads
			/// to a null session, which the null-forgiving operator passes on unchanged.
			/// </summary>
			static IntPtr n_WithSession_Lcom_prisatix_android_agent_data_Session_ (IntPtr jnienv, IntPtr native__this, IntPtr native_session)
			{
				global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.BizEventSegment.Builder? __this = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.BizEventSegment.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				global::Prisatix.MAUI.Binding.Android.Data.Session? session = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.Data.Session> (native_session, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.WithSession (session!));
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent.events.eventsapi']/class[@name='BizEventSegment.Builder']/method[@name='withSession' and count(parameter)=1 and parameter[1][@type='com.prisatix.android.agent.data.Session']]"
			[global::Android.Runtime.Register ("withSession", "(Lcom/prisatix/android/agent/data/Session;)Lcom/prisatix/android/agent/events/eventsapi/BizEventSegment$Builder;", "GetWithSession_Lcom_prisatix_android_agent_data_Session_Handler")]
			public unsafe virtual global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.BizEventSegment.Builder? WithSession (global::Prisatix.MAUI.Binding.Android.Data.Session? session)
			{
				// The try block exists so the finally can keep session reachable during the call.
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					// A null session is sent as a zero handle, which Java sees as null; otherwise
					// the wrapper's existing handle is passed and no new reference is made.
					__args [0] = new JniArgumentValue (((object?) session) == null ? IntPtr.Zero : ((global::Java.Lang.Object) session).Handle);
					const string __id = "withSession.(Lcom/prisatix/android/agent/data/Session;)Lcom/prisatix/android/agent/events/eventsapi/BizEventSegment$Builder;";
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.BizEventSegment.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Keeps the managed Session wrapper from being collected before the Java call
					// returns, so its handle is still valid while Java uses it.
					global::System.GC.KeepAlive (session);
				}
			}

			/// <summary>
			/// Holds the delegate for withUrlEncodedJsonPayload, created on first use.
			/// </summary>
			static Delegate? cb_withUrlEncodedJsonPayload_Ljava_lang_String_;
#pragma warning disable 0169
			static Delegate GetWithUrlEncodedJsonPayload_Ljava_lang_String_Handler()
			{
				if (cb_withUrlEncodedJsonPayload_Ljava_lang_String_ == null)
					cb_withUrlEncodedJsonPayload_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_L) n_WithUrlEncodedJsonPayload_Ljava_lang_String_);
				return cb_withUrlEncodedJsonPayload_Ljava_lang_String_;
			}

			/// <summary>
			/// Copies the Java payload string into .NET and calls the managed
			/// WithUrlEncodedJsonPayload with it.
			/// </summary>
			static IntPtr n_WithUrlEncodedJsonPayload_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_urlEncodedJsonPayload)
			{
				global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.BizEventSegment.Builder? __this = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.BizEventSegment.Builder> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				string? urlEncodedJsonPayload = JNIEnv.GetString (native_urlEncodedJsonPayload, JniHandleOwnership.DoNotTransfer);
				return JNIEnv.ToLocalJniHandle (__this.WithUrlEncodedJsonPayload (urlEncodedJsonPayload));
			}
#pragma warning restore 0169

			// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent.events.eventsapi']/class[@name='BizEventSegment.Builder']/method[@name='withUrlEncodedJsonPayload' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[global::Android.Runtime.Register ("withUrlEncodedJsonPayload", "(Ljava/lang/String;)Lcom/prisatix/android/agent/events/eventsapi/BizEventSegment$Builder;", "GetWithUrlEncodedJsonPayload_Ljava_lang_String_Handler")]
			public unsafe virtual global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.BizEventSegment.Builder? WithUrlEncodedJsonPayload (string? urlEncodedJsonPayload)
			{
				// Makes a Java string for the payload; its local reference is deleted in the
				// finally block below.
				IntPtr native_urlEncodedJsonPayload = JNIEnv.NewString (urlEncodedJsonPayload);
				const string __id = "withUrlEncodedJsonPayload.(Ljava/lang/String;)Lcom/prisatix/android/agent/events/eventsapi/BizEventSegment$Builder;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_urlEncodedJsonPayload);
					// Invokes the Java setter with the payload string.
					var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
					return global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.BizEventSegment.Builder> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					// Frees the payload string's local reference whether or not the call
					// succeeded.
					JNIEnv.DeleteLocalRef (native_urlEncodedJsonPayload);
				}
			}

			/// <summary>
			/// Hides the base class_ref so this nested type reports the Java builder class handle.
			/// </summary>
			internal static new IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			/// <summary>
			/// Member table for the Java builder class, kept apart from the outer class's table;
			/// calls inside Builder resolve through this one.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/prisatix/android/agent/events/eventsapi/BizEventSegment$Builder", typeof (global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.BizEventSegment.Builder));

			[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				// Lets the base object resolve calls against the builder class.
				get { return _members; }
			}

			[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override IntPtr ThresholdClass {
				// Same class handle as held in the builder's _members.
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
			protected override global::System.Type ThresholdType {
				// Same managed type as recorded in the builder's _members.
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Wraps an existing Java builder, as when a With or Build call returns one.
			/// </summary>
			protected Builder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			// Metadata.xml XPath constructor reference: path="/api/package[@name='com.prisatix.android.agent.events.eventsapi']/class[@name='BizEventSegment.Builder']/constructor[@name='BizEventSegment.Builder' and count(parameter)=0]"
			[global::Android.Runtime.Register (".ctor", "()V", "")]
			public unsafe Builder () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
			{
				// A non-zero handle means the Java object already exists and this wrapper is
				// already bound to it, so creating a second Java instance is skipped.
				if (Handle != IntPtr.Zero)
					return;

				const string __id = "()V";

					// Passes the runtime type, not Builder, so a managed subclass is created with
					// its own Java counterpart.
					var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
					// Binds the new Java object to this wrapper, taking over the local reference
					// from the start step.
					SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
					// Completes creation by running the Java no-argument constructor on the bound
					// object; it must follow SetHandle, which gives it a handle to act on.
					_members.InstanceMethods.FinishCreateInstance (__id, this, null);
			}

		}
	}
}
