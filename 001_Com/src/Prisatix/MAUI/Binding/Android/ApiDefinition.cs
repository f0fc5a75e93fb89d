/*
 * Lets managed code drive Java agent classes through JNI. Each wrapper holds a static
 * JniPeerMembers cache keyed by its Java class name. Every call builds a "name.signature" id,
 * packs its arguments into a stack array of JniArgumentValue, and invokes through that cache.
 * CommunicationManager also exposes overridable methods: Java enters through static n_ callbacks,
 * which find the managed peer and dispatch to the virtual method, so a managed subclass can
 * replace the Java behaviour. Object arguments travel as raw handles and are kept alive with
 * GC.KeepAlive until the Java call returns. Core is used almost entirely through static methods
 * and static fields.
 */
using System;
using Android.Runtime;
using Java.Interop;
using Java.Lang;
using Com.Prisatix.Agent.View;
using Com.Prisatix.Android.Lifecycle.Appstart;
using Com.Prisatix.Android.Agent.Lifecycle;

namespace Prisatix.MAUI.Binding.Android
{
    /// <summary>
    /// Register binds this class to an existing Java type, and DoNotGenerateAcw means no Java
    /// callable wrapper is produced for it. The Java class must therefore already be present at run
    /// time.
    /// </summary>
    [Register ("com/prisatix/android/agent/CommunicationManager", DoNotGenerateAcw = true)]
    public class CommunicationManager : global::Java.Lang.Object
    {
		/// <summary>
		/// Shared by all instances. It holds the JNI class reference and resolves method and field
		/// IDs from strings such as "flushEvents.()V", so each ID is resolved against this one Java
		/// class.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/prisatix/android/agent/CommunicationManager", typeof (CommunicationManager));

		/// <summary>
		/// Raw jclass handle taken from the cache, for code that needs the class itself rather than
		/// an instance.
		/// </summary>
		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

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
		/// Used by the runtime to wrap a Java instance that already exists. transfer says whether
		/// this wrapper takes over the passed reference or leaves it with the caller.
		/// </summary>
		protected CommunicationManager (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}

		/// <summary>
		/// Marshalling delegate for flushEvents, built on first request and then reused for the
		/// rest of the process.
		/// </summary>
		static global::System.Delegate? cb_flushEvents;

		/// <summary>
		/// Named as the third argument of FlushEvents' Register attribute. The runtime calls it
		/// when a managed subclass overrides FlushEvents and Java needs a native implementation to
		/// bind.
		/// </summary>
		static global::System.Delegate GetFlushEventsHandler ()
		{
			if (cb_flushEvents == null)
				cb_flushEvents = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_V (n_FlushEvents));
			return cb_flushEvents;
		}

		/// <summary>
		/// Java enters here. GetObject finds or creates the managed peer for native__this with
		/// DoNotTransfer, because the local reference belongs to the JNI frame. The virtual call
		/// then reaches any managed override.
		/// </summary>
		static void n_FlushEvents (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.CommunicationManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.FlushEvents ();
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='CommunicationManager']"
		[Register ("flushEvents", "()V", "GetFlushEventsHandler")]
		protected virtual unsafe void FlushEvents ()
		{
			// The id joins the Java method name and its JNI signature. "()V" means no parameters
			// and a void return, and the method is found only if both parts match the Java class
			// exactly.
			const string __id = "flushEvents.()V";
			try {
				// null is passed because the "()V" signature takes no arguments.
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for the agent-state callback, created once by the getter below.
		/// </summary>
		static global::System.Delegate? cb_handleAgentStateReceivedFromOneAgent_Ljava_lang_Object_;

		static global::System.Delegate GetHandleAgentStateReceivedFromOneAgent_Ljava_lang_Object_Handler ()
		{
			if (cb_handleAgentStateReceivedFromOneAgent_Ljava_lang_Object_ == null)
				cb_handleAgentStateReceivedFromOneAgent_Ljava_lang_Object_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_HandleAgentStateReceivedFromOneAgent_Ljava_lang_Object_));
			return cb_handleAgentStateReceivedFromOneAgent_Ljava_lang_Object_;
		}

		/// <summary>
		/// Besides env and this, Java passes one object handle for the state argument.
		/// </summary>
		static void n_HandleAgentStateReceivedFromOneAgent_Ljava_lang_Object_ (IntPtr jnienv, IntPtr native__this, IntPtr native_state)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.CommunicationManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The state handle is wrapped as a plain Java.Lang.Object without taking ownership. A
			// Java null arrives as IntPtr.Zero and becomes a null argument.
			var state = global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (native_state, JniHandleOwnership.DoNotTransfer);
			__this.HandleAgentStateReceivedFromOneAgent (state);
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='CommunicationManager']"
		[Register ("handleAgentStateReceivedFromOneAgent", "(Ljava/lang/Object;)V", "GetHandleAgentStateReceivedFromOneAgent_Ljava_lang_Object_Handler")]
		public virtual unsafe void HandleAgentStateReceivedFromOneAgent (global::Java.Lang.Object? state)
		{
			// "(Ljava/lang/Object;)V" describes one object parameter of type java.lang.Object and
			// a void return.
			const string __id = "handleAgentStateReceivedFromOneAgent.(Ljava/lang/Object;)V";
			try {
				// One slot for each Java parameter, allocated on the stack, so the array lives
				// only for the duration of this call.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// Null becomes IntPtr.Zero, which Java receives as null. Otherwise the wrapper's
				// own handle is passed, with no new reference created.
				__args [0] = new JniArgumentValue ((state == null) ? IntPtr.Zero : ((global::Java.Lang.Object) state).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Keeps state reachable until the Java call has returned, so its handle cannot be
				// released by collection while Java is still using it.
				global::System.GC.KeepAlive (state);
			}
		}

		/// <summary>
		/// Cached delegate for the configuration callback, filled in lazily by the getter below.
		/// </summary>
		static global::System.Delegate? cb_handleConfigReceivedFromOneAgent_Lcom_prisatix_android_agent_conf_ServerConfiguration_;

		static global::System.Delegate GetHandleConfigReceivedFromOneAgent_Lcom_prisatix_android_agent_conf_ServerConfiguration_Handler ()
		{
			if (cb_handleConfigReceivedFromOneAgent_Lcom_prisatix_android_agent_conf_ServerConfiguration_ == null)
				cb_handleConfigReceivedFromOneAgent_Lcom_prisatix_android_agent_conf_ServerConfiguration_ = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPL_V (n_HandleConfigReceivedFromOneAgent_Lcom_prisatix_android_agent_conf_ServerConfiguration_));
			return cb_handleConfigReceivedFromOneAgent_Lcom_prisatix_android_agent_conf_ServerConfiguration_;
		}

		/// <summary>
		/// Same shape as the state callback, but the single argument is a ServerConfiguration
		/// handle.
		/// </summary>
		static void n_HandleConfigReceivedFromOneAgent_Lcom_prisatix_android_agent_conf_ServerConfiguration_ (IntPtr jnienv, IntPtr native__this, IntPtr native_newServerConfig)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.CommunicationManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// GetObject is asked for the ServerConfiguration wrapper type, so the override
			// receives a typed object, or null when Java passed null.
			var newServerConfig = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.Conf.ServerConfiguration> (native_newServerConfig, JniHandleOwnership.DoNotTransfer);
			__this.HandleConfigReceivedFromOneAgent (newServerConfig);
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='CommunicationManager']"
		[Register ("handleConfigReceivedFromOneAgent", "(Lcom/prisatix/android/agent/conf/ServerConfiguration;)V", "GetHandleConfigReceivedFromOneAgent_Lcom_prisatix_android_agent_conf_ServerConfiguration_Handler")]
		public virtual unsafe void HandleConfigReceivedFromOneAgent (global::Prisatix.MAUI.Binding.Android.Conf.ServerConfiguration? newServerConfig)
		{
			// The L...; part of the signature names the exact Java class of the parameter, so a
			// method taking a different configuration type would not match this id.
			const string __id = "handleConfigReceivedFromOneAgent.(Lcom/prisatix/android/agent/conf/ServerConfiguration;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((newServerConfig == null) ? IntPtr.Zero : ((global::Java.Lang.Object) newServerConfig).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Holds newServerConfig alive past the JNI call for the same reason as in the
				// state handler.
				global::System.GC.KeepAlive (newServerConfig);
			}
		}

		/// <summary>
		/// Cached delegate for shutdown, whose single parameter is a Java long.
		/// </summary>
		static global::System.Delegate? cb_shutdown_J;

		static global::System.Delegate GetShutdown_JHandler ()
		{
			if (cb_shutdown_J == null)
				cb_shutdown_J = JNINativeWrapper.CreateDelegate (new _JniMarshal_PPJ_V (n_Shutdown_J));
			return cb_shutdown_J;
		}

		/// <summary>
		/// lStopTimeLimitSec arrives as a primitive 64-bit value and is forwarded as it is, with no
		/// handle lookup needed.
		/// </summary>
		static void n_Shutdown_J (IntPtr jnienv, IntPtr native__this, long lStopTimeLimitSec)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.CommunicationManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Shutdown (lStopTimeLimitSec);
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='CommunicationManager']"
		[Register ("shutdown", "(J)V", "GetShutdown_JHandler")]
		protected virtual unsafe void Shutdown (long lStopTimeLimitSec)
		{
			// "(J)V": J is the JNI code for Java long, a 64-bit integer that matches C# long
			// exactly.
			const string __id = "shutdown.(J)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A primitive value is copied into the slot, so there is no object to keep alive
				// in the finally block.
				__args [0] = new JniArgumentValue (lStopTimeLimitSec);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
			}
		}

		/// <summary>
		/// Cached delegate for stopTimerLoop, created on the first registration request.
		/// </summary>
		static global::System.Delegate? cb_stopTimerLoop;

		static global::System.Delegate GetStopTimerLoopHandler ()
		{
			if (cb_stopTimerLoop == null)
				cb_stopTimerLoop = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_V (n_StopTimerLoop));
			return cb_stopTimerLoop;
		}

		/// <summary>
		/// Entry from Java for stopTimerLoop. It finds the peer and calls the virtual method, which
		/// lets an override take effect.
		/// </summary>
		static void n_StopTimerLoop (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.CommunicationManager> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.StopTimerLoop ();
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='CommunicationManager']"
		[Register ("stopTimerLoop", "()V", "GetStopTimerLoopHandler")]
		protected virtual unsafe void StopTimerLoop ()
		{
			// No-argument, void-returning Java method, so the call below passes no argument array.
			const string __id = "stopTimerLoop.()V";
			try {
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
			} finally {
			}
		}

        /// <summary>
        /// "$" separates the outer and inner class in a Java binary name, so this wraps the nested
        /// Java class WriteLock inside CommunicationManager.
        /// </summary>
        [Register("com/prisatix/android/agent/CommunicationManager$WriteLock", DoNotGenerateAcw = true )]
		protected internal class WriteLock : global::Java.Lang.Object
		{
			/// <summary>
			/// A separate cache from the outer class, because method IDs belong to the class they
			/// are declared on.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/prisatix/android/agent/CommunicationManager$WriteLock", typeof (WriteLock));

			internal static IntPtr class_ref {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
			[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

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
			/// Runtime wrapping constructor, in the same form as the outer class.
			/// </summary>
			protected WriteLock (IntPtr javaReference, JniHandleOwnership transfer)
				: base (javaReference, transfer)
			{
			}

			/// <summary>
			/// Cached delegate for available, built lazily by GetAvailableHandler.
			/// </summary>
			static global::System.Delegate? cb_available;

			static global::System.Delegate GetAvailableHandler ()
			{
				if (cb_available == null)
					cb_available = JNINativeWrapper.CreateDelegate (new _JniMarshal_PP_Z (n_Available));
				return cb_available;
			}

			/// <summary>
			/// The bool from the managed method, which may be an override, goes back to Java as the
			/// result of available().
			/// </summary>
			static bool n_Available (IntPtr jnienv, IntPtr native__this)
			{
				var __this = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.CommunicationManager.WriteLock> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
				return __this.Available ();
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='CommunicationManager']/class[@name='WriteLock']/method[@name='available' and count(parameter)=0]"
			[Register ("available", "()Z", "GetAvailableHandler")]
			public virtual unsafe bool Available ()
			{
				// "()Z": no parameters and a boolean return.
				const string __id = "available.()Z";
				try {
					// The boolean result is returned straight from the Java call. The empty
					// finally has nothing to release.
					return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
				} finally {
				}
			}
		}

		/// <summary>
		/// Reads and writes the Java instance field "dao" on every access. No managed copy is
		/// cached, so changes made on either side are seen at once.
		/// </summary>
		[Register ("dao")]
		protected global::Prisatix.MAUI.Binding.Android.DB.DataAccessObject Dao {
			get {
				// GetObjectValue returns a new local reference, and TransferLocalRef lets the
				// wrapper take ownership of it and release it.
				return global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.DB.DataAccessObject> (_members.InstanceFields.GetObjectValue ("dao.Lcom/prisatix/android/agent/db/DataAccessObject;", this).Handle, JniHandleOwnership.TransferLocalRef)!;
			}
			set {
				// A fresh local reference is made for the value. The Java field keeps its own
				// reference after SetValue, so the local one is deleted in finally whether the set
				// succeeds or throws.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.InstanceFields.SetValue ("dao.Lcom/prisatix/android/agent/db/DataAccessObject;", this, new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}
    }

    /// <summary>
    /// Sealed and registered with an empty connector string, so Java never dispatches into managed
    /// overrides of this class; calls go only from managed code to Java.
    /// </summary>
    [Register ("com/prisatix/android/agent/ConnectionAttemptMonitor", DoNotGenerateAcw = true )]
    public sealed class ConnectionAttemptMonitor : global::Java.Lang.Object
    {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/prisatix/android/agent/ConnectionAttemptMonitor", typeof (ConnectionAttemptMonitor));

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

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
		/// Internal, so instances come only from the runtime wrapping Java objects, not from user
		/// code.
		/// </summary>
		internal ConnectionAttemptMonitor (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='ConnectionAttemptMonitor']/method[@name='notifyConnectionState' and count(parameter)=2 and parameter[1][@type='boolean'] and parameter[2][@type='boolean']]"
		[Register ("notifyConnectionState", "(ZZ)V", "")]
		public unsafe void NotifyConnectionState (bool connected, bool restartTimer)
		{
			// "(ZZ)V": two Java booleans, connected first and restartTimer second.
			const string __id = "notifyConnectionState.(ZZ)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// Slot order must follow the signature. Swapping the two lines would silently swap
				// the meaning of the flags, because both slots are booleans.
				__args [0] = new JniArgumentValue (connected);
				__args [1] = new JniArgumentValue (restartTimer);
				// Dispatches through ordinary Java virtual lookup, without the threshold check
				// used for the overridable methods.
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='ConnectionAttemptMonitor']/method[@name='notifyStateTooManyRequests' and count(parameter)=1 and parameter[1][@type='int']]"
		[Register ("notifyStateTooManyRequests", "(I)V", "")]
		public unsafe void NotifyStateTooManyRequests (int delay)
		{
			const string __id = "notifyStateTooManyRequests.(I)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (delay);
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, __args);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='ConnectionAttemptMonitor']/method[@name='restartTimer' and count(parameter)=0]"
		[Register ("restartTimer", "()V", "")]
		private unsafe void RestartTimer ()
		{
			// Private, so it is reachable only from within this wrapper class.
			const string __id = "restartTimer.()V";
			try {
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='ConnectionAttemptMonitor']/method[@name='stop' and count(parameter)=0]"
		[Register ("stop", "()V", "")]
		public unsafe void Stop ()
		{
			// No-argument void call on the monitor instance.
			const string __id = "stop.()V";
			try {
				_members.InstanceMethods.InvokeAbstractVoidMethod (__id, this, null);
			} finally {
			}
		}
    }

    /// <summary>
    /// Wraps a Java class used mostly through statics. Its state lives in Java static fields that
    /// every caller shares.
    /// </summary>
    [Register ("com/prisatix/android/agent/Core", DoNotGenerateAcw = true )]
    public sealed class Core : global::Java.Lang.Object
    {
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/prisatix/android/agent/Core", typeof (Core));

		// Metadata.xml XPath field reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Core']/field[@name='DEFAULT_PURGE_DATA_TIMEOUT_MS' and count(parameter)=0]"
		[Register ("DEFAULT_PURGE_DATA_TIMEOUT_MS")]
		public const int DefaultPurgeDataTimeoutMs = 540000;

		internal static IntPtr class_ref {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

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

		internal Core (IntPtr javaReference, JniHandleOwnership transfer)
			: base (javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Core']/constructor[@name='Core' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe Core ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// If a peer is already bound, the Java object must not be created a second time.
			if (Handle != IntPtr.Zero)
				return;

			// Starts creating a Java instance through its no-argument constructor "()V", for the
			// actual runtime type of this wrapper.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
			// The wrapper takes over the new local reference before the finishing step, so the
			// peer is already registered while construction completes.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// Completes construction with the same "()V" signature. It must run after SetHandle
			// because it works on this bound instance.
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Core']/field[@name='GUARDED_EVENT_DISPATCHER' and count(parameter)=0]"
		[Register ("GUARDED_EVENT_DISPATCHER")]
		public static global::Prisatix.MAUI.Binding.Android.GuardedEventDispatcher GuardedEventDispatcher {
			// Each read fetches the Java static field again, so a later change on the Java side is
			// visible at the next access.
			get {
				return global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.GuardedEventDispatcher> (_members.StaticFields.GetObjectValue ("GUARDED_EVENT_DISPATCHER.Lcom/prisatix/android/agent/GuardedEventDispatcher;").Handle, JniHandleOwnership.TransferLocalRef)!;
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Core']/method[@name='getApplicationStartMonitor' and count(parameter)=0]"
		public static unsafe global::Com.Prisatix.Android.Lifecycle.Appstart.ApplicationStartMonitor? ApplicationStartMonitor {
			// The Register attribute sits on the getter, which maps the Java method
			// getApplicationStartMonitor onto this property.
			[Register ("getApplicationStartMonitor", "()Lcom/prisatix/android/lifecycle/appstart/ApplicationStartMonitor;", "")]
			get {
				const string __id = "getApplicationStartMonitor.()Lcom/prisatix/android/lifecycle/appstart/ApplicationStartMonitor;";
				try {
					// Static call without arguments. The returned local reference is handed to the
					// wrapper with TransferLocalRef, and a Java null gives a null property value.
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
					return global::Java.Lang.Object.GetObject<global::Com.Prisatix.Android.Lifecycle.Appstart.ApplicationStartMonitor> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Core']/method[@name='getCalloutTable' and count(parameter)=0]"
		public static unsafe global::Prisatix.MAUI.Binding.Android.CalloutTable? CalloutTable {
			// Same pattern as above. Each access calls getCalloutTable in Java; no result is
			// cached on the managed side.
			[Register ("getCalloutTable", "()Lcom/prisatix/android/agent/CalloutTable;", "")]
			get {
				const string __id = "getCalloutTable.()Lcom/prisatix/android/agent/CalloutTable;";
				try {
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
					return global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.CalloutTable> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Core']/method[@name='getOneAgentLifecycleManagerBridge' and count(parameter)=0]"
		public static unsafe global::Com.Prisatix.Android.Agent.Lifecycle.IOneAgentLifecycleManagerBridge? OneAgentLifecycleManagerBridge {
			// The result is wrapped as an interface type, so GetObject supplies a managed object
			// that implements the interface over the Java handle.
			[Register ("getOneAgentLifecycleManagerBridge", "()Lcom/prisatix/android/agent/lifecycle/OneAgentLifecycleManagerBridge;", "")]
			get {
				const string __id = "getOneAgentLifecycleManagerBridge.()Lcom/prisatix/android/agent/lifecycle/OneAgentLifecycleManagerBridge;";
				try {
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
					return global::Java.Lang.Object.GetObject<global::Com.Prisatix.Android.Agent.Lifecycle.IOneAgentLifecycleManagerBridge> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Core']/method[@name='applyAgentStateFromOneAgent' and count(parameter)=1 and parameter[1][@type='java.lang.Object']]"
		[Register ("applyAgentStateFromOneAgent", "(Ljava/lang/Object;)V", "")]
		public static unsafe void ApplyAgentStateFromOneAgent (global::Java.Lang.Object? state)
		{
			// Static variant: there is no this argument, and InvokeVoidMethod calls on the class
			// itself.
			const string __id = "applyAgentStateFromOneAgent.(Ljava/lang/Object;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((state == null) ? IntPtr.Zero : ((global::Java.Lang.Object) state).Handle);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (state);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Core']/method[@name='applyConfigurationFromOneAgent' and count(parameter)=1 and parameter[1][@type='com.prisatix.android.agent.conf.ServerConfiguration']]"
		[Register ("applyConfigurationFromOneAgent", "(Lcom/prisatix/android/agent/conf/ServerConfiguration;)V", "")]
		public static unsafe void ApplyConfigurationFromOneAgent (global::Prisatix.MAUI.Binding.Android.Conf.ServerConfiguration? newConfiguration)
		{
			// Takes a typed ServerConfiguration, with the same signature form as the instance
			// handler on CommunicationManager.
			const string __id = "applyConfigurationFromOneAgent.(Lcom/prisatix/android/agent/conf/ServerConfiguration;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((newConfiguration == null) ? IntPtr.Zero : ((global::Java.Lang.Object) newConfiguration).Handle);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				// Keeps newConfiguration alive until the Java static call has finished with its
				// handle.
				global::System.GC.KeepAlive (newConfiguration);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Core']/method[@name='endVisit' and count(parameter)=0]"
		[Register ("endVisit", "()V", "")]
		private static unsafe void EndVisit ()
		{
			// Private static call with no arguments, so it can be invoked only from inside this
			// class.
			const string __id = "endVisit.()V";
			try {
				_members.StaticMethods.InvokeVoidMethod (__id, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Core']/method[@name='forceCloseActiveActions' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("forceCloseActiveActions", "(Ljava/lang/String;)V", "")]
		public static unsafe void ForceCloseActiveActions (string? reason)
		{
			const string __id = "forceCloseActiveActions.(Ljava/lang/String;)V";
			// NewString copies the managed string into a new Java string local reference, which
			// finally deletes after the call, even if the call throws.
			IntPtr native_reason = JNIEnv.NewString (reason);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_reason);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_reason);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Core']/method[@name='modifyUserAction' and count(parameter)=1 and parameter[1][@type='com.prisatix.android.agent.UserActionModifier']]"
		[Register ("modifyUserAction", "(Lcom/prisatix/android/agent/UserActionModifier;)V", "")]
		public static unsafe void ModifyUserAction (global::Prisatix.MAUI.Binding.Android.IUserActionModifier? modifier)
		{
			// The interface argument is cast to Java.Lang.Object to get its handle. An
			// implementation that does not derive from Java.Lang.Object would make this cast throw
			// InvalidCastException.
			const string __id = "modifyUserAction.(Lcom/prisatix/android/agent/UserActionModifier;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((modifier == null) ? IntPtr.Zero : ((global::Java.Lang.Object) modifier).Handle);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (modifier);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Core']/method[@name='removeFromCalloutTable' and count(parameter)=1 and parameter[1][@type='com.prisatix.android.agent.CustomSegment']]"
		[Register ("removeFromCalloutTable", "(Lcom/prisatix/android/agent/CustomSegment;)V", "")]
		public static unsafe void RemoveFromCalloutTable (global::Prisatix.MAUI.Binding.Android.CustomSegment? seg)
		{
			// The segment handle is passed as it is. removeFromCalloutTable and saveSegment use
			// the same "(Lcom/prisatix/android/agent/CustomSegment;)V" shape.
			const string __id = "removeFromCalloutTable.(Lcom/prisatix/android/agent/CustomSegment;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((seg == null) ? IntPtr.Zero : ((global::Java.Lang.Object) seg).Handle);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (seg);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Core']/method[@name='reportUserTag' and count(parameter)=1 and parameter[1][@type='com.prisatix.android.agent.data.Session']]"
		[Register ("reportUserTag", "(Lcom/prisatix/android/agent/data/Session;)V", "")]
		public static unsafe void ReportUserTag (global::Prisatix.MAUI.Binding.Android.Data.Session? session)
		{
			// One Session argument, passed as its handle, or as Java null when session is null.
			const string __id = "reportUserTag.(Lcom/prisatix/android/agent/data/Session;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((session == null) ? IntPtr.Zero : ((global::Java.Lang.Object) session).Handle);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (session);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Core']/method[@name='resetLifecycleData' and count(parameter)=0]"
		[Register ("resetLifecycleData", "()V", "")]
		public static unsafe void ResetLifecycleData ()
		{
			// Static void call with no arguments.
			const string __id = "resetLifecycleData.()V";
			try {
				_members.StaticMethods.InvokeVoidMethod (__id, null);
			} finally {
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Core']/method[@name='saveSegment' and count(parameter)=1 and parameter[1][@type='com.prisatix.android.agent.CustomSegment']]"
		[Register ("saveSegment", "(Lcom/prisatix/android/agent/CustomSegment;)V", "")]
		public static unsafe void SaveSegment (global::Prisatix.MAUI.Binding.Android.CustomSegment? oaSeg)
		{
			// Same marshalling as RemoveFromCalloutTable, but it binds to the saveSegment Java
			// method.
			const string __id = "saveSegment.(Lcom/prisatix/android/agent/CustomSegment;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((oaSeg == null) ? IntPtr.Zero : ((global::Java.Lang.Object) oaSeg).Handle);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (oaSeg);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Core']/method[@name='startNewSession' and count(parameter)=2 and parameter[1][@type='boolean'] and parameter[2][@type='com.prisatix.android.agent.conf.PrivacyRules']]"
		[Register ("startNewSession", "(ZLcom/prisatix/android/agent/conf/PrivacyRules;)V", "")]
		public static unsafe void StartNewSession (bool forceNewSession, global::Prisatix.MAUI.Binding.Android.Conf.PrivacyRules? privacyRules)
		{
			// First of three overloads. They share a Java name, and Java picks among them only by
			// the signature in the id.
			const string __id = "startNewSession.(ZLcom/prisatix/android/agent/conf/PrivacyRules;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// The boolean goes in slot 0 and the PrivacyRules handle in slot 1, matching
				// "(Z...;)V".
				__args [0] = new JniArgumentValue (forceNewSession);
				__args [1] = new JniArgumentValue ((privacyRules == null) ? IntPtr.Zero : ((global::Java.Lang.Object) privacyRules).Handle);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (privacyRules);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Core']/method[@name='startNewSession' and count(parameter)=3 and parameter[1][@type='boolean'] and parameter[2][@type='com.prisatix.android.agent.conf.PrivacyRules'] and parameter[3][@type='long']]"
		[Register ("startNewSession", "(ZLcom/prisatix/android/agent/conf/PrivacyRules;J)V", "")]
		public static unsafe void StartNewSession (bool forceNewSession, global::Prisatix.MAUI.Binding.Android.Conf.PrivacyRules? privacyRules, long sessionStartTime)
		{
			// Adds a trailing J, so sessionStartTime must be a 64-bit long in the third slot.
			const string __id = "startNewSession.(ZLcom/prisatix/android/agent/conf/PrivacyRules;J)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (forceNewSession);
				__args [1] = new JniArgumentValue ((privacyRules == null) ? IntPtr.Zero : ((global::Java.Lang.Object) privacyRules).Handle);
				// Stored as a primitive long. Only privacyRules needs KeepAlive in the finally
				// block.
				__args [2] = new JniArgumentValue (sessionStartTime);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (privacyRules);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Core']/method[@name='startNewSession' and count(parameter)=2 and parameter[1][@type='com.prisatix.android.agent.data.Session'] and parameter[2][@type='boolean']]"
		[Register ("startNewSession", "(Lcom/prisatix/android/agent/data/Session;Z)V", "")]
		public static unsafe void StartNewSession (global::Prisatix.MAUI.Binding.Android.Data.Session? currentSession, bool forceNewSession)
		{
			// Same Java name as the other overloads, but this signature starts with a Session
			// object followed by a boolean.
			const string __id = "startNewSession.(Lcom/prisatix/android/agent/data/Session;Z)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				// Here the session comes first and the flag second. The order must match
				// "(Lcom/prisatix/android/agent/data/Session;Z)V".
				__args [0] = new JniArgumentValue ((currentSession == null) ? IntPtr.Zero : ((global::Java.Lang.Object) currentSession).Handle);
				__args [1] = new JniArgumentValue (forceNewSession);
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::System.GC.KeepAlive (currentSession);
			}
		}

		/// <summary>
		/// Java static field "dao", shared across the whole process. Unlike the instance field on
		/// CommunicationManager, it is declared nullable here.
		/// </summary>
		[Register ("dao")]
		public static global::Prisatix.MAUI.Binding.Android.DB.DataAccessObject? Dao {
			get {
				// Static field read. The new local reference passes to the wrapper, and a null
				// field gives null.
				return global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.DB.DataAccessObject> (_members.StaticFields.GetObjectValue ("dao.Lcom/prisatix/android/agent/db/DataAccessObject;").Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// The Java static field holds its own reference after SetValue, so the temporary
				// local handle is freed in finally.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.StaticFields.SetValue ("dao.Lcom/prisatix/android/agent/db/DataAccessObject;", new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}

		/// <summary>
		/// Java static field of an interface type, read and written through JNI on every access.
		/// </summary>
		[Register ("viewContextStorage")]
		public static global::Com.Prisatix.Agent.View.IViewContextStorage? ViewContextStorage {
			get {
				return global::Java.Lang.Object.GetObject<global::Com.Prisatix.Agent.View.IViewContextStorage> (_members.StaticFields.GetObjectValue ("viewContextStorage.Lcom/prisatix/agent/view/ViewContextStorage;").Handle, JniHandleOwnership.TransferLocalRef);
			}
			set {
				// Converts the interface implementation into a fresh local handle for the field
				// store. It is deleted after the store, whether or not the store succeeds.
				IntPtr native_value = JNIEnv.ToLocalJniHandle (value);
				try {
					_members.StaticFields.SetValue ("viewContextStorage.Lcom/prisatix/agent/view/ViewContextStorage;", new JniObjectReference (native_value));
				} finally {
					JNIEnv.DeleteLocalRef (native_value);
				}
			}
		}
    }
}
