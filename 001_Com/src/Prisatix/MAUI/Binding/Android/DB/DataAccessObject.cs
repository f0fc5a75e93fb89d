/*
 * Wraps a Java class behind JNI so .NET code can create it and call its methods, and so Java can
 * call back into a .NET subclass. Each public member looks up the matching Java method through the
 * shared static _members table, using a "name.signature" key, and invokes it on this object's
 * handle. For each Java method there is a static n_ callback and a lazily cached delegate. A
 * delegate is handed out when the runtime binds a .NET subclass, so Java-side calls reach the
 * overriding .NET member. Arguments travel in stackalloc'ed JniArgumentValue buffers, and object
 * arguments are kept alive until the Java call returns.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Prisatix.MAUI.Binding.Android.DB {

	/// <summary>
	/// Maps this type to the Java class named here. DoNotGenerateAcw=true means no Android callable
	/// wrapper is built for it, because the Java class itself already exists.
	/// </summary>
	[global::Android.Runtime.Register ("com/prisatix/android/agent/db/DataAccessObject", DoNotGenerateAcw=true)]
	public class DataAccessObject : global::Java.Lang.Object {
		/// <summary>
		/// Hides the base member and gives the JNI class reference held by _members. Code that
		/// needs this class's jclass for raw JNI calls can use it.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}


		/// <summary>
		/// Builds a new Java instance through its (Context) constructor. The base constructor
		/// leaves Handle at zero, so a nonzero Handle here means a peer was already attached;
		/// creation is then skipped so no second Java object is made.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Managed peer would be abstract, we are never loading it.")]
		[global::Android.Runtime.Register (".ctor", "(Landroid/content/Context;)V", "")]
		public unsafe DataAccessObject (global::Android.Content.Context? context) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null context is sent as a null JNI reference (IntPtr.Zero), so the Java
				// constructor receives null rather than the call failing here.
				__args [0] = new JniArgumentValue ((context == null) ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				// Passing GetType() rather than this class lets a .NET subclass get an instance of
				// its own Java peer class. The step only allocates; the constructor runs in
				// FinishCreateInstance.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Landroid/content/Context;)V", GetType (), __args);
				// The handle must be set before FinishCreateInstance, which runs the Java
				// constructor on this object. TransferLocalRef makes the wrapper take over the
				// local reference returned by the allocation.
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Landroid/content/Context;)V", this, __args);
			} finally {
				// Keeps the managed context reachable until the Java call has returned. Without
				// it, the GC could finalize it while JNI still uses its raw handle taken above.
				global::System.GC.KeepAlive (context);
			}
		}


		/// <summary>
		/// Same two-step creation as the Context constructor, but with two helper objects sent in
		/// signature order. Either helper may be null and is then passed as a null reference.
		/// </summary>
		[global::Android.Runtime.Register (".ctor", "(Lcom/prisatix/android/agent/db/EventsDbHelper;Lcom/prisatix/android/agent/db/ParmDbHelper;)V", "")]
		public unsafe DataAccessObject (global::Prisatix.MAUI.Binding.Android.DB.EventsDbHelper? eventsHelper, global::Prisatix.MAUI.Binding.Android.DB.ParmDbHelper? parmHelper) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			if (Handle != IntPtr.Zero)
				return;

			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((eventsHelper == null) ? IntPtr.Zero : ((global::Java.Lang.Object) eventsHelper).Handle);
				__args [1] = new JniArgumentValue ((parmHelper == null) ? IntPtr.Zero : ((global::Java.Lang.Object) parmHelper).Handle);
				var __r = _members.InstanceMethods.StartCreateInstance ("(Lcom/prisatix/android/agent/db/EventsDbHelper;Lcom/prisatix/android/agent/db/ParmDbHelper;)V", GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Lcom/prisatix/android/agent/db/EventsDbHelper;Lcom/prisatix/android/agent/db/ParmDbHelper;)V", this, __args);
			} finally {
				global::System.GC.KeepAlive (eventsHelper);
				// Both helpers are kept alive for the whole call, because each was handed to Java
				// only as a raw handle.
				global::System.GC.KeepAlive (parmHelper);
			}
		}

		/// <summary>
		/// Cache for the delegate built by GetGetVisitorIdHandler. It is filled on first request
		/// and reused after that.
		/// </summary>
		static Delegate? cb_getVisitorId;
#pragma warning disable 0169 // The field 'GetGetVisitorIdHandler' is never used
#pragma warning restore 0169

		/// <summary>
		/// The third argument of the Register attribute on VisitorId names this method. The runtime
		/// calls it to get the native entry point when it binds a .NET subclass that overrides the
		/// property.
		/// </summary>
		static Delegate GetGetVisitorIdHandler ()
		{
			if (cb_getVisitorId == null)
				cb_getVisitorId = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_J) n_GetVisitorId);
			return cb_getVisitorId;
		}

		/// <summary>
		/// Entry point used when Java calls getVisitorId on an object backed by a .NET subclass. It
		/// finds the managed peer for native__this without taking over the reference
		/// (DoNotTransfer), then reads the virtual property so an override runs.
		/// </summary>
		static long n_GetVisitorId (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.DB.DataAccessObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.VisitorId;
		}

		/// <summary>
		/// Reads the Java long returned by getVisitorId(); the "J" in "()J" is the JNI code for
		/// long. Being virtual, an override can replace it, and base.VisitorId still reaches the
		/// Java method.
		/// </summary>
		public virtual unsafe long VisitorId {
			[Register ("getVisitorId", "()J", "GetGetVisitorIdHandler")]
			get {
				const string __id = "getVisitorId.()J";
				// No arguments are needed, so null is passed instead of an argument buffer.
				var __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
				return __rm;
			}
		}

		static Delegate? cb_deleteAllEvents;
#pragma warning disable 0169 // The field 'GetDeleteAllEventsHandler' is never used
#pragma warning restore 0169

		/// <summary>
		/// Same lazy-cache pattern as GetGetVisitorIdHandler, here with a callback shape that
		/// returns a Java boolean.
		/// </summary>
		static Delegate GetDeleteAllEventsHandler ()
		{
			if (cb_deleteAllEvents == null)
				cb_deleteAllEvents = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_DeleteAllEvents);
			return cb_deleteAllEvents;
		}

		static bool n_DeleteAllEvents (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.DB.DataAccessObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.DeleteAllEvents ();
		}

		/// <summary>
		/// Calls deleteAllEvents() and returns its Java boolean result ("Z") unchanged.
		/// </summary>
		[Register ("deleteAllEvents", "()Z", "GetDeleteAllEventsHandler")]
		public virtual unsafe bool DeleteAllEvents ()
		{
			const string __id = "deleteAllEvents.()Z";
			var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
			return __rm;
		}

		static Delegate? cb_deleteEventsFromVisit_JJ;
#pragma warning disable 0169 // The field 'GetDeleteEventsFromVisit_JJHandler' is never used
#pragma warning restore 0169

		static Delegate GetDeleteEventsFromVisit_JJHandler ()
		{
			if (cb_deleteEventsFromVisit_JJ == null)
				cb_deleteEventsFromVisit_JJ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJJ_V) n_DeleteEventsFromVisit_JJ);
			return cb_deleteEventsFromVisit_JJ;
		}

		/// <summary>
		/// The two Java longs arrive in signature order (visitorId, then sessionId) and go straight
		/// to the virtual method.
		/// </summary>
		static void n_DeleteEventsFromVisit_JJ (IntPtr jnienv, IntPtr native__this, long visitorId, long sessionId)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.DB.DataAccessObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.DeleteEventsFromVisit (visitorId, sessionId);
		}

		/// <summary>
		/// The argument order in the buffer must match "(JJ)V". Swapping the two slots would send
		/// the session id as the visitor id without any error, since both are longs.
		/// </summary>
		[Register ("deleteEventsFromVisit", "(JJ)V", "GetDeleteEventsFromVisit_JJHandler")]
		public virtual unsafe void DeleteEventsFromVisit (long visitorId, long sessionId)
		{
			const string __id = "deleteEventsFromVisit.(JJ)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (visitorId);
			__args [1] = new JniArgumentValue (sessionId);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate? cb_deleteEventsWithMismatchAppId_Ljava_lang_String_;
#pragma warning disable 0169 // The field 'GetDeleteEventsWithMismatchAppId_Ljava_lang_String_Handler' is never used
#pragma warning restore 0169

		static Delegate GetDeleteEventsWithMismatchAppId_Ljava_lang_String_Handler ()
		{
			if (cb_deleteEventsWithMismatchAppId_Ljava_lang_String_ == null)
				cb_deleteEventsWithMismatchAppId_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_DeleteEventsWithMismatchAppId_Ljava_lang_String_);
			return cb_deleteEventsWithMismatchAppId_Ljava_lang_String_;
		}

		static void n_DeleteEventsWithMismatchAppId_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_appId)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.DB.DataAccessObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The Java string is read into a .NET string without releasing the caller's reference,
			// because that reference belongs to the Java caller.
			string? appId = JNIEnv.GetString (native_appId, JniHandleOwnership.DoNotTransfer)!;
			__this.DeleteEventsWithMismatchAppId (appId!);
		}

		[Register ("deleteEventsWithMismatchAppId", "(Ljava/lang/String;)V", "GetDeleteEventsWithMismatchAppId_Ljava_lang_String_Handler")]
		public virtual unsafe void DeleteEventsWithMismatchAppId (string appId)
		{
			const string __id = "deleteEventsWithMismatchAppId.(Ljava/lang/String;)V";
			// NewString creates a Java string as a local reference. The finally block deletes it
			// after the call, so repeated calls do not fill the JNI local reference table.
			var native_appId = JNIEnv.NewString (appId);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_appId);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				JNIEnv.DeleteLocalRef (native_appId);
			}
		}

		static Delegate? cb_deleteOldCrashes_I;
#pragma warning disable 0169 // The field 'GetDeleteOldCrashes_IHandler' is never used
#pragma warning restore 0169

		static Delegate GetDeleteOldCrashes_IHandler ()
		{
			if (cb_deleteOldCrashes_I == null)
				cb_deleteOldCrashes_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_DeleteOldCrashes_I);
			return cb_deleteOldCrashes_I;
		}

		/// <summary>
		/// The Java int arrives as a .NET int with no conversion, since both are 32-bit.
		/// </summary>
		static void n_DeleteOldCrashes_I (IntPtr jnienv, IntPtr native__this, int limit)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.DB.DataAccessObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.DeleteOldCrashes (limit);
		}

		[Register ("deleteOldCrashes", "(I)V", "GetDeleteOldCrashes_IHandler")]
		public virtual unsafe void DeleteOldCrashes (int limit)
		{
			const string __id = "deleteOldCrashes.(I)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [1];
			__args [0] = new JniArgumentValue (limit);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate? cb_deleteOldEvents_JZ;
#pragma warning disable 0169 // The field 'GetDeleteOldEvents_JZHandler' is never used
#pragma warning restore 0169

		static Delegate GetDeleteOldEvents_JZHandler ()
		{
			if (cb_deleteOldEvents_JZ == null)
				cb_deleteOldEvents_JZ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJZ_V) n_DeleteOldEvents_JZ);
			return cb_deleteOldEvents_JZ;
		}

		/// <summary>
		/// The jboolean from Java is already turned into a .NET bool by the callback's delegate
		/// type before it gets here.
		/// </summary>
		static void n_DeleteOldEvents_JZ (IntPtr jnienv, IntPtr native__this, long now, bool keepCrashes)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.DB.DataAccessObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.DeleteOldEvents (now, keepCrashes);
		}

		[Register ("deleteOldEvents", "(JZ)V", "GetDeleteOldEvents_JZHandler")]
		public virtual unsafe void DeleteOldEvents (long now, bool keepCrashes)
		{
			const string __id = "deleteOldEvents.(JZ)V";
			JniArgumentValue* __args = stackalloc JniArgumentValue [2];
			__args [0] = new JniArgumentValue (now);
			__args [1] = new JniArgumentValue (keepCrashes);
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
		}

		static Delegate? cb_deleteSentEvents_Lcom_prisatix_android_agent_db_MonitoringDataEntity_;
#pragma warning disable 0169 // The field 'GetDeleteSentEvents_Lcom_prisatix_android_agent_db_MonitoringDataEntity_Handler' is never used
#pragma warning restore 0169

		static Delegate GetDeleteSentEvents_Lcom_prisatix_android_agent_db_MonitoringDataEntity_Handler ()
		{
			if (cb_deleteSentEvents_Lcom_prisatix_android_agent_db_MonitoringDataEntity_ == null)
				cb_deleteSentEvents_Lcom_prisatix_android_agent_db_MonitoringDataEntity_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_V) n_DeleteSentEvents_Lcom_prisatix_android_agent_db_MonitoringDataEntity_);
			return cb_deleteSentEvents_Lcom_prisatix_android_agent_db_MonitoringDataEntity_;
		}

		static void n_DeleteSentEvents_Lcom_prisatix_android_agent_db_MonitoringDataEntity_ (IntPtr jnienv, IntPtr native__this, IntPtr native_entity)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.DB.DataAccessObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// Wraps the Java entity argument without owning its reference. If the Java caller
			// passes null, GetObject yields null.
			var entity = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.DB.MonitoringDataEntity> (native_entity, JniHandleOwnership.DoNotTransfer)!;
			__this.DeleteSentEvents (entity!);
		}

		[Register ("deleteSentEvents", "(Lcom/prisatix/android/agent/db/MonitoringDataEntity;)V", "GetDeleteSentEvents_Lcom_prisatix_android_agent_db_MonitoringDataEntity_Handler")]
		public virtual unsafe void DeleteSentEvents (global::Prisatix.MAUI.Binding.Android.DB.MonitoringDataEntity entity)
		{
			const string __id = "deleteSentEvents.(Lcom/prisatix/android/agent/db/MonitoringDataEntity;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((entity == null) ? IntPtr.Zero : ((global::Java.Lang.Object) entity).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				global::System.GC.KeepAlive (entity);
			}
		}

		static Delegate? cb_deleteVisitorInformation;
#pragma warning disable 0169 // The field 'GetDeleteVisitorInformationHandler' is never used
#pragma warning restore 0169

		static Delegate GetDeleteVisitorInformationHandler ()
		{
			if (cb_deleteVisitorInformation == null)
				cb_deleteVisitorInformation = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_DeleteVisitorInformation);
			return cb_deleteVisitorInformation;
		}

		static void n_DeleteVisitorInformation (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.DB.DataAccessObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.DeleteVisitorInformation ();
		}

		[Register ("deleteVisitorInformation", "()V", "GetDeleteVisitorInformationHandler")]
		public virtual unsafe void DeleteVisitorInformation ()
		{
			const string __id = "deleteVisitorInformation.()V";
			// Takes no arguments and returns nothing, so the only effect of this wrapper is the
			// Java call itself.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		static Delegate? cb_fetchEvents_JLcom_prisatix_android_agent_BasicSegment_UpdatableDataGenerator_J;
#pragma warning disable 0169 // The field 'GetFetchEvents_JLcom_prisatix_android_agent_BasicSegment_UpdatableDataGenerator_JHandler' is never used
#pragma warning restore 0169

		static Delegate GetFetchEvents_JLcom_prisatix_android_agent_BasicSegment_UpdatableDataGenerator_JHandler ()
		{
			if (cb_fetchEvents_JLcom_prisatix_android_agent_BasicSegment_UpdatableDataGenerator_J == null)
				cb_fetchEvents_JLcom_prisatix_android_agent_BasicSegment_UpdatableDataGenerator_J = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPJLJ_L) n_FetchEvents_JLcom_prisatix_android_agent_BasicSegment_UpdatableDataGenerator_J);
			return cb_fetchEvents_JLcom_prisatix_android_agent_BasicSegment_UpdatableDataGenerator_J;
		}

		/// <summary>
		/// Turns the managed result into a fresh local JNI reference that Java owns on return. A
		/// null result becomes IntPtr.Zero, which Java sees as null.
		/// </summary>
		static IntPtr n_FetchEvents_JLcom_prisatix_android_agent_BasicSegment_UpdatableDataGenerator_J (IntPtr jnienv, IntPtr native__this, long maxSendLength, IntPtr native_generator, long now)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.DB.DataAccessObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var generator = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.BasicSegment.UpdatableDataGenerator> (native_generator, JniHandleOwnership.DoNotTransfer)!;
			var __ret = __this.FetchEvents (maxSendLength, generator!, now);
			return JNIEnv.ToLocalJniHandle (__ret);
		}

		[Register ("fetchEvents", "(JLcom/prisatix/android/agent/BasicSegment$UpdatableDataGenerator;J)Lcom/prisatix/android/agent/db/MonitoringDataEntity;", "GetFetchEvents_JLcom_prisatix_android_agent_BasicSegment_UpdatableDataGenerator_JHandler")]
		public virtual unsafe global::Prisatix.MAUI.Binding.Android.DB.MonitoringDataEntity FetchEvents (long maxSendLength, global::Prisatix.MAUI.Binding.Android.BasicSegment.UpdatableDataGenerator? generator, long now)
		{
			const string __id = "fetchEvents.(JLcom/prisatix/android/agent/BasicSegment$UpdatableDataGenerator;J)Lcom/prisatix/android/agent/db/MonitoringDataEntity;";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				// Slot order long, object, long must match the signature
				// "(J...UpdatableDataGenerator;J)". The two long slots are not checked against
				// each other, so mixing up maxSendLength and now would not fail.
				__args [0] = new JniArgumentValue (maxSendLength);
				__args [1] = new JniArgumentValue ((generator == null) ? IntPtr.Zero : ((global::Java.Lang.Object) generator).Handle);
				__args [2] = new JniArgumentValue (now);
				var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, __args);
				// TransferLocalRef makes the wrapper take over the local reference returned by
				// Java, so it is released through the wrapper's lifetime. A null Java result
				// becomes a null reference here.
				return global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.DB.MonitoringDataEntity> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				// Only generator needs KeepAlive, because it is the sole object argument; the two
				// longs are passed by value.
				global::System.GC.KeepAlive (generator);
			}
		}

		static Delegate? cb_generateVisitorId;
#pragma warning disable 0169 // The field 'GetGenerateVisitorIdHandler' is never used
#pragma warning restore 0169

		static Delegate GetGenerateVisitorIdHandler ()
		{
			if (cb_generateVisitorId == null)
				cb_generateVisitorId = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_J) n_GenerateVisitorId);
			return cb_generateVisitorId;
		}

		static long n_GenerateVisitorId (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.DB.DataAccessObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.GenerateVisitorId ();
		}

		[Register ("generateVisitorId", "()J", "GetGenerateVisitorIdHandler")]
		public virtual unsafe long GenerateVisitorId ()
		{
			const string __id = "generateVisitorId.()J";
			var __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
			return __rm;
		}

		static Delegate? cb_insertBatchEvents_Ljava_util_LinkedList_Lcom_prisatix_android_agent_conf_ServerConfiguration_;
#pragma warning disable 0169 // The field 'GetInsertBatchEvents_Ljava_util_LinkedList_Lcom_prisatix_android_agent_conf_ServerConfiguration_Handler' is never used
#pragma warning restore 0169

		static Delegate GetInsertBatchEvents_Ljava_util_LinkedList_Lcom_prisatix_android_agent_conf_ServerConfiguration_Handler ()
		{
			if (cb_insertBatchEvents_Ljava_util_LinkedList_Lcom_prisatix_android_agent_conf_ServerConfiguration_ == null)
				cb_insertBatchEvents_Ljava_util_LinkedList_Lcom_prisatix_android_agent_conf_ServerConfiguration_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_InsertBatchEvents_Ljava_util_LinkedList_Lcom_prisatix_android_agent_conf_ServerConfiguration_);
			return cb_insertBatchEvents_Ljava_util_LinkedList_Lcom_prisatix_android_agent_conf_ServerConfiguration_;
		}

		static void n_InsertBatchEvents_Ljava_util_LinkedList_Lcom_prisatix_android_agent_conf_ServerConfiguration_ (IntPtr jnienv, IntPtr native__this, IntPtr native_writeQueue, IntPtr native_configuration)
		{
			// Both Java arguments are wrapped without taking over their references, since the Java
			// caller still owns them.
			var __this = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.DB.DataAccessObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			var writeQueue = global::Java.Lang.Object.GetObject<global::Java.Util.LinkedList> (native_writeQueue, JniHandleOwnership.DoNotTransfer)!;
			var configuration = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.Conf.ServerConfiguration> (native_configuration, JniHandleOwnership.DoNotTransfer);
			__this.InsertBatchEvents (writeQueue!, configuration!);
		}

		[Register ("insertBatchEvents", "(Ljava/util/LinkedList;Lcom/prisatix/android/agent/conf/ServerConfiguration;)V", "GetInsertBatchEvents_Ljava_util_LinkedList_Lcom_prisatix_android_agent_conf_ServerConfiguration_Handler")]
		public virtual unsafe void InsertBatchEvents (global::Java.Util.LinkedList? writeQueue, global::Prisatix.MAUI.Binding.Android.Conf.ServerConfiguration configuration)
		{
			const string __id = "insertBatchEvents.(Ljava/util/LinkedList;Lcom/prisatix/android/agent/conf/ServerConfiguration;)V";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue ((writeQueue == null) ? IntPtr.Zero : ((global::Java.Lang.Object) writeQueue).Handle);
				__args [1] = new JniArgumentValue ((configuration == null) ? IntPtr.Zero : ((global::Java.Lang.Object) configuration).Handle);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Both arguments are kept reachable until the Java call returns, because JNI only
				// saw their raw handles.
				global::System.GC.KeepAlive (writeQueue);
				global::System.GC.KeepAlive (configuration);
			}
		}

		static Delegate? cb_updateSessionId;
#pragma warning disable 0169 // The field 'GetUpdateSessionIdHandler' is never used
#pragma warning restore 0169

		static Delegate GetUpdateSessionIdHandler ()
		{
			if (cb_updateSessionId == null)
				cb_updateSessionId = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_J) n_UpdateSessionId);
			return cb_updateSessionId;
		}

		static long n_UpdateSessionId (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.DB.DataAccessObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.UpdateSessionId ();
		}

		[Register ("updateSessionId", "()J", "GetUpdateSessionIdHandler")]
		public virtual unsafe long UpdateSessionId ()
		{
			const string __id = "updateSessionId.()J";
			var __rm = _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
			return __rm;
		}

		static Delegate? cb_updateSessionProperties_Lcom_prisatix_android_agent_data_Session_;
#pragma warning disable 0169 // The field 'GetUpdateSessionProperties_Lcom_prisatix_android_agent_data_Session_Handler' is never used
#pragma warning restore 0169

		static Delegate GetUpdateSessionProperties_Lcom_prisatix_android_agent_data_Session_Handler ()
		{
			if (cb_updateSessionProperties_Lcom_prisatix_android_agent_data_Session_ == null)
				cb_updateSessionProperties_Lcom_prisatix_android_agent_data_Session_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_Z) n_UpdateSessionProperties_Lcom_prisatix_android_agent_data_Session_);
			return cb_updateSessionProperties_Lcom_prisatix_android_agent_data_Session_;
		}

		static bool n_UpdateSessionProperties_Lcom_prisatix_android_agent_data_Session_ (IntPtr jnienv, IntPtr native__this, IntPtr native_session)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.DB.DataAccessObject> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The Java session argument is wrapped without ownership before it is passed to the
			// virtual method, so an override receives a managed Session.
			var session = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.Data.Session> (native_session, JniHandleOwnership.DoNotTransfer)!;
			return __this.UpdateSessionProperties (session!);
		}

		[Register ("updateSessionProperties", "(Lcom/prisatix/android/agent/data/Session;)Z", "GetUpdateSessionProperties_Lcom_prisatix_android_agent_data_Session_Handler")]
		public virtual unsafe bool UpdateSessionProperties (global::Prisatix.MAUI.Binding.Android.Data.Session? session)
		{
			const string __id = "updateSessionProperties.(Lcom/prisatix/android/agent/data/Session;)Z";
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue ((session == null) ? IntPtr.Zero : ((global::Java.Lang.Object) session).Handle);
				var __rm = _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, __args);
				return __rm;
			} finally {
				global::System.GC.KeepAlive (session);
			}
		}

		/// <summary>
		/// Per-class table keyed by the Java class name. It resolves and caches the JNI method IDs
		/// behind each "name.signature" key used in this class, and every constructor, call and
		/// class_ref above goes through it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/prisatix/android/agent/db/DataAccessObject", typeof (DataAccessObject));

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			// Gives the JNI class handle of this type. The binding runtime compares it with an
			// instance's own class when choosing virtual or non-virtual dispatch.
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			// The managed type matching ThresholdClass, used alongside it in the same dispatch
			// check.
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java instance without creating a new one. The runtime uses this shape
		/// when GetObject has to make a peer, and transfer says whether the wrapper takes over the
		/// reference.
		/// </summary>
		protected DataAccessObject (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) { }
	}
}
