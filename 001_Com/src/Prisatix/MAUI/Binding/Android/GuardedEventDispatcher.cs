/*
 * Exposes a Java class to .NET through JNI. Each public virtual method packs its arguments into
 * JniArgumentValue slots and calls the Java method with the matching signature on the peer object.
 * Each static n_ method runs the other way: Java calls it, and it reaches the managed override.
 * All of them share the static _members table, which looks up method IDs by signature string and
 * supplies the Java class handle. The Get...Handler methods build and cache the delegates that the
 * Register attributes name by string, and a nested invoker lets Java GuardedOperation objects be
 * typed as IGuardedOperation.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Prisatix.MAUI.Binding.Android
{
    [global::Android.Runtime.Register("com/prisatix/android/agent/GuardedEventDispatcher", DoNotGenerateAcw=true)]
    public partial class GuardedEventDispatcher : global::Java.Lang.Object
    {
        /// <summary>
        /// Peer-member table shared by every instance of this class. Every method below resolves
        /// its JNI method ID through it using its __id signature string. It uses the same Java
        /// class name as the Register attribute above.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers("com/prisatix/android/agent/GuardedEventDispatcher", typeof(GuardedEventDispatcher));

        /// <summary>
        /// Cached callback delegates, one per overridable Java method. Each starts null, is filled
        /// by its Get...Handler method on the first request, and is reused afterwards.
        /// </summary>
        static Delegate cb_addEventModifier_Lcom_prisatix_agent_events_EventModifier_;
        static Delegate cb_executeWithVerification_Lcom_prisatix_android_agent_data_Session_Lcom_prisatix_android_agent_GuardedEventDispatcher_GuardedOperation_;
        static Delegate cb_removeEventModifier_Lcom_prisatix_agent_events_EventModifier_;
        static Delegate cb_resetEventDispatcher;

        internal static IntPtr class_ref
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public override JniPeerMembers JniPeerMembers
        {
            get { return _members; }
        }

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass
        {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override Type ThresholdType
        {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Wraps an existing Java object handle. The transfer argument states whether this wrapper
        /// takes over the reference or leaves it with the caller.
        /// </summary>
        protected GuardedEventDispatcher(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        [global::Android.Runtime.Register(".ctor", "()V", "")]
        public unsafe GuardedEventDispatcher() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            const string __id = "()V";

            // A non-zero Handle means a handle was already attached before this body ran, so a
            // second Java object is not created.
            if (Handle != IntPtr.Zero)
                return;

            // Creation runs in two steps so the new handle is attached to this wrapper between
            // them. GetType() lets a managed subclass be created as its own type. TransferLocalRef
            // hands ownership of the returned local reference to the wrapper.
            JniObjectReference __r = _members.InstanceMethods.StartCreateInstance(__id, GetType(), null);
            SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance(__id, this, null);
        }

        /// <summary>
        /// Builds the delegate for AddEventModifier on the first request and returns the cached one
        /// afterwards. This method's name is the connector string in that method's Register
        /// attribute.
        /// </summary>
        static Delegate GetAddEventModifier_Lcom_prisatix_agent_events_EventModifier_Handler()
        {
            if (cb_addEventModifier_Lcom_prisatix_agent_events_EventModifier_ == null)
                cb_addEventModifier_Lcom_prisatix_agent_events_EventModifier_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_Z(n_AddEventModifier_Lcom_prisatix_agent_events_EventModifier_));
            return cb_addEventModifier_Lcom_prisatix_agent_events_EventModifier_;
        }

        /// <summary>
        /// Entry point from Java. It looks up the managed wrappers for the Java this pointer and
        /// for the modifier argument, taking ownership of neither reference. It then dispatches
        /// through the virtual method, so a managed override receives the call.
        /// </summary>
        static bool n_AddEventModifier_Lcom_prisatix_agent_events_EventModifier_(IntPtr jnienv, IntPtr native__this, IntPtr native_eventModifier)
        {
            var __this = global::Java.Lang.Object.GetObject<GuardedEventDispatcher>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var eventModifier = global::Java.Lang.Object.GetObject<global::Com.Prisatix.Agent.Events.IEventModifier>(native_eventModifier, JniHandleOwnership.DoNotTransfer);
            return __this.AddEventModifier(eventModifier);
        }

        /// <summary>
        /// Forwards to Java addEventModifier and returns its boolean result unchanged. A null
        /// modifier is sent as a zero handle.
        /// </summary>
        [global::Android.Runtime.Register("addEventModifier", "(Lcom/prisatix/agent/events/EventModifier;)Z", "GetAddEventModifier_Lcom_prisatix_agent_events_EventModifier_Handler")]
        public virtual unsafe bool AddEventModifier(global::Com.Prisatix.Agent.Events.IEventModifier eventModifier)
        {
            const string __id = "addEventModifier.(Lcom/prisatix/agent/events/EventModifier;)Z";
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                // The cast is needed because IEventModifier is an interface. An implementation
                // that is not a Java.Lang.Object makes this cast throw InvalidCastException.
                __args[0] = new JniArgumentValue(eventModifier == null ? IntPtr.Zero : ((global::Java.Lang.Object)eventModifier).Handle);
                return _members.InstanceMethods.InvokeVirtualBooleanMethod(__id, this, __args);
            }
            finally
            {
                // Keeps the modifier reachable until the Java call returns, so its handle stays
                // valid for the whole call.
                GC.KeepAlive(eventModifier);
            }
        }

        /// <summary>
        /// Builds the two-argument delegate for ExecuteWithVerification on the first request; later
        /// calls reuse the cached one.
        /// </summary>
        static Delegate GetExecuteWithVerification_Lcom_prisatix_android_agent_data_Session_Lcom_prisatix_android_agent_GuardedEventDispatcher_GuardedOperation_Handler()
        {
            if (cb_executeWithVerification_Lcom_prisatix_android_agent_data_Session_Lcom_prisatix_android_agent_GuardedEventDispatcher_GuardedOperation_ == null)
                cb_executeWithVerification_Lcom_prisatix_android_agent_data_Session_Lcom_prisatix_android_agent_GuardedEventDispatcher_GuardedOperation_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPLL_V(n_ExecuteWithVerification_Lcom_prisatix_android_agent_data_Session_Lcom_prisatix_android_agent_GuardedEventDispatcher_GuardedOperation_));
            return cb_executeWithVerification_Lcom_prisatix_android_agent_data_Session_Lcom_prisatix_android_agent_GuardedEventDispatcher_GuardedOperation_;
        }

        /// <summary>
        /// Same pattern as the add callback, with two arguments. The session resolves to its bound
        /// Data.Session wrapper, and the operation to IGuardedOperation. For the interface type, a
        /// Java object without a managed peer comes back wrapped in the nested invoker.
        /// </summary>
        static void n_ExecuteWithVerification_Lcom_prisatix_android_agent_data_Session_Lcom_prisatix_android_agent_GuardedEventDispatcher_GuardedOperation_(IntPtr jnienv, IntPtr native__this, IntPtr native_session, IntPtr native_guardedOperation)
        {
            var __this = global::Java.Lang.Object.GetObject<GuardedEventDispatcher>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var session = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.Data.Session>(native_session, JniHandleOwnership.DoNotTransfer);
            var guardedOperation = global::Java.Lang.Object.GetObject<IGuardedOperation>(native_guardedOperation, JniHandleOwnership.DoNotTransfer);
            __this.ExecuteWithVerification(session, guardedOperation);
        }

        [global::Android.Runtime.Register("executeWithVerification", "(Lcom/prisatix/android/agent/data/Session;Lcom/prisatix/android/agent/GuardedEventDispatcher$GuardedOperation;)V", "GetExecuteWithVerification_Lcom_prisatix_android_agent_data_Session_Lcom_prisatix_android_agent_GuardedEventDispatcher_GuardedOperation_Handler")]
        public virtual unsafe void ExecuteWithVerification(global::Prisatix.MAUI.Binding.Android.Data.Session session, IGuardedOperation guardedOperation)
        {
            // The descriptor uses $ because GuardedOperation is a nested Java type. The argument
            // slots below must follow its parameter order: session first, then the operation.
            const string __id = "executeWithVerification.(Lcom/prisatix/android/agent/data/Session;Lcom/prisatix/android/agent/GuardedEventDispatcher$GuardedOperation;)V";
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[2];
                __args[0] = new JniArgumentValue(session == null ? IntPtr.Zero : session.Handle);
                // Same interface cast as in AddEventModifier: a guardedOperation that is not a
                // Java.Lang.Object throws InvalidCastException.
                __args[1] = new JniArgumentValue(guardedOperation == null ? IntPtr.Zero : ((global::Java.Lang.Object)guardedOperation).Handle);
                _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
            }
            finally
            {
                // Both arguments stay reachable until the void Java call has returned.
                GC.KeepAlive(session);
                GC.KeepAlive(guardedOperation);
            }
        }

        /// <summary>
        /// Builds the delegate for RemoveEventModifier on the first request; it has the same shape
        /// as the add handler.
        /// </summary>
        static Delegate GetRemoveEventModifier_Lcom_prisatix_agent_events_EventModifier_Handler()
        {
            if (cb_removeEventModifier_Lcom_prisatix_agent_events_EventModifier_ == null)
                cb_removeEventModifier_Lcom_prisatix_agent_events_EventModifier_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPL_Z(n_RemoveEventModifier_Lcom_prisatix_agent_events_EventModifier_));
            return cb_removeEventModifier_Lcom_prisatix_agent_events_EventModifier_;
        }

        /// <summary>
        /// Mirror of the add callback. It returns whatever the managed RemoveEventModifier returns.
        /// </summary>
        static bool n_RemoveEventModifier_Lcom_prisatix_agent_events_EventModifier_(IntPtr jnienv, IntPtr native__this, IntPtr native_eventModifier)
        {
            var __this = global::Java.Lang.Object.GetObject<GuardedEventDispatcher>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            var eventModifier = global::Java.Lang.Object.GetObject<global::Com.Prisatix.Agent.Events.IEventModifier>(native_eventModifier, JniHandleOwnership.DoNotTransfer);
            return __this.RemoveEventModifier(eventModifier);
        }

        [global::Android.Runtime.Register("removeEventModifier", "(Lcom/prisatix/agent/events/EventModifier;)Z", "GetRemoveEventModifier_Lcom_prisatix_agent_events_EventModifier_Handler")]
        public virtual unsafe bool RemoveEventModifier(global::Com.Prisatix.Agent.Events.IEventModifier eventModifier)
        {
            // Returns the boolean from Java removeEventModifier as is; nothing here interprets it.
            const string __id = "removeEventModifier.(Lcom/prisatix/agent/events/EventModifier;)Z";
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                __args[0] = new JniArgumentValue(eventModifier == null ? IntPtr.Zero : ((global::Java.Lang.Object)eventModifier).Handle);
                return _members.InstanceMethods.InvokeVirtualBooleanMethod(__id, this, __args);
            }
            finally
            {
                GC.KeepAlive(eventModifier);
            }
        }

        /// <summary>
        /// The marshaling delegate takes only the JNI environment and the this pointer, because
        /// resetEventDispatcher has no parameters.
        /// </summary>
        static Delegate GetResetEventDispatcherHandler()
        {
            if (cb_resetEventDispatcher == null)
                cb_resetEventDispatcher = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_V(n_ResetEventDispatcher));
            return cb_resetEventDispatcher;
        }

        static void n_ResetEventDispatcher(IntPtr jnienv, IntPtr native__this)
        {
            var __this = global::Java.Lang.Object.GetObject<GuardedEventDispatcher>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
            __this.ResetEventDispatcher();
        }

        [global::Android.Runtime.Register("resetEventDispatcher", "()V", "GetResetEventDispatcherHandler")]
        public virtual unsafe void ResetEventDispatcher()
        {
            const string __id = "resetEventDispatcher.()V";
            // With no arguments, null is passed instead of an argument array.
            _members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, null);
        }

        /// <summary>
        /// Wraps a Java object that implements GuardedOperation so .NET code can hold it as
        /// IGuardedOperation.
        /// </summary>
        [global::Android.Runtime.Register("com/prisatix/android/agent/GuardedEventDispatcher$GuardedOperation", DoNotGenerateAcw=true)]
        internal class IGuardedOperationInvoker : global::Java.Lang.Object, IGuardedOperation
        {
            /// <summary>
            /// This table belongs to the Java interface type and is separate from the outer class's
            /// _members.
            /// </summary>
            static readonly JniPeerMembers _members = new XAPeerMembers("com/prisatix/android/agent/GuardedEventDispatcher$GuardedOperation", typeof(IGuardedOperationInvoker));

            /// <summary>
            /// Global reference to the runtime class of the wrapped object, not the interface
            /// class. The constructor creates it and Dispose deletes it.
            /// </summary>
            IntPtr class_ref;

            /// <summary>
            /// The interface's own class handle; Validate uses it for the type check.
            /// </summary>
            static IntPtr java_class_ref
            {
                get { return _members.JniPeerType.PeerReference.Handle; }
            }

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
            public override JniPeerMembers JniPeerMembers
            {
                get { return _members; }
            }

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
            protected override IntPtr ThresholdClass
            {
                // Unlike the outer class, this returns the wrapped object's concrete class held in
                // the instance field.
                get { return class_ref; }
            }

            [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
            [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
            protected override Type ThresholdType
            {
                get { return _members.ManagedPeerType; }
            }

            /// <summary>
            /// Returns the managed wrapper for the handle; transfer decides who owns the reference.
            /// </summary>
            public static IGuardedOperation GetObject(IntPtr handle, JniHandleOwnership transfer)
            {
                return global::Java.Lang.Object.GetObject<IGuardedOperation>(handle, transfer);
            }

            /// <summary>
            /// Runs inside the base-constructor argument, so a handle whose object does not
            /// implement GuardedOperation is rejected before any wrapper state exists. The message
            /// names the object's actual Java class.
            /// </summary>
            static IntPtr Validate(IntPtr handle)
            {
                if (!JNIEnv.IsInstanceOf(handle, java_class_ref))
                    throw new InvalidCastException("Unable to convert instance of type '" + JNIEnv.GetClassNameFromInstance(handle) + "' to type 'com.prisatix.android.agent.GuardedEventDispatcher.GuardedOperation'.");
                return handle;
            }

            protected override void Dispose(bool disposing)
            {
                // Deletes the global class reference at most once: zeroing the field makes later
                // Dispose calls skip the delete. The base then releases the object handle.
                if (class_ref != IntPtr.Zero)
                    JNIEnv.DeleteGlobalRef(class_ref);
                class_ref = IntPtr.Zero;
                base.Dispose(disposing);
            }

            public IGuardedOperationInvoker(IntPtr handle, JniHandleOwnership transfer) : base(Validate(handle), transfer)
            {
                // GetObjectClass returns a local reference that is valid only for the current JNI
                // frame. It is promoted to a global reference for the wrapper's lifetime, and the
                // local one is freed at once.
                IntPtr local_ref = JNIEnv.GetObjectClass(Handle);
                class_ref = JNIEnv.NewGlobalRef(local_ref);
                JNIEnv.DeleteLocalRef(local_ref);
            }
        }
    }
}
