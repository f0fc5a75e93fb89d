/*
 * Lets .NET code create the Java EventWriter class and call its toBeaconString method through JNI,
 * and lets Java calls to that method reach a .NET override. One static peer-members object, keyed
 * by the Java class name, resolves the class handle, the constructor and the method for every
 * member here. Managed-to-Java calls go through ToBeaconString, which invokes the Java method
 * virtually. Java-to-managed calls arrive through the handler named in its Register attribute,
 * which unwraps the JNI references and calls the managed method.
 */
using System;
using Android.Runtime;
using Java.Interop;
using Java.Lang;

namespace Prisatix.MAUI.Binding.Android.Events.Eventsapi
{
    // Metadata.xml XPath class reference: path="/api/package[@name='com.prisatix.android.agent.events.eventsapi']/class[@name='EventWriter']"
    [Register("com/prisatix/android/agent/events/eventsapi/EventWriter", DoNotGenerateAcw = true)]
    public class EventWriter : global::Java.Lang.Object
    {
        /// <summary>
        /// Hides the base member and returns the JNI handle of the Java class that the shared
        /// _members resolved.
        /// </summary>
        internal new static nint class_ref
        {
            get => _members.JniPeerType.PeerReference.Handle;
        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "It is not safe for trimming.")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("AOT", "IL3050:RequiresDynamicCode", Justification = "It is not safe for AOT.")]
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers
        {
            get => _members;
        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "It is not safe for trimming.")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("AOT", "IL3050:RequiresDynamicCode", Justification = "It is not safe for AOT.")]
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override nint ThresholdClass
        {
            // The runtime reads this with ThresholdType to tell whether an instance is exactly
            // this binding type or a managed subclass of it.
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "It is not safe for trimming.")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("AOT", "IL3050:RequiresDynamicCode", Justification = "It is not safe for AOT.")]
        [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType
        {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Wraps a Java object that already exists; transfer decides whether this wrapper takes
        /// over the given reference or leaves it with the caller.
        /// </summary>
        protected EventWriter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.prisatix.android.agent.events.eventsapi']/class[@name='EventWriter']/constructor[@name='EventWriter' and count(parameter)=0]"
        [Register(".ctor", "()V", "")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "It is not safe for trimming.")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("AOT", "IL3050:RequiresDynamicCode", Justification = "It is not safe for AOT.")]
        public unsafe EventWriter() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A handle that is already set means a Java object already backs this instance, so
            // creating a second one is skipped.
            if (Handle != IntPtr.Zero)
                return;

            // JNI signature of the Java constructor that takes no arguments and returns void.
            const string __id = "()V";
            // Passing GetType() rather than the declaring type lets a managed subclass allocate
            // the Java class registered for that subclass.
            var __o = _members.InstanceMethods.StartCreateInstance(__id, GetType(), null);
            // The new object arrives as a local reference, and TransferLocalRef makes this wrapper
            // take ownership of it.
            SetHandle(__o.Handle, JniHandleOwnership.TransferLocalRef);
            // Runs the Java constructor on the allocated object, which can only happen once the
            // handle is bound to this wrapper.
            _members.InstanceMethods.FinishCreateInstance(__id, this, null);
        }

        /// <summary>
        /// Cached delegate for the Java-to-managed entry point, built on first request and then
        /// reused.
        /// </summary>
        static Delegate? cb_toBeaconString_Lcom_prisatix_android_agent_events_eventsapi_BizEventSegment_;
#pragma warning disable CA1416, CA1417
        /// <summary>
        /// The Register attribute on ToBeaconString names this method, and the runtime calls it to
        /// get the native callback for Java.
        /// </summary>
        static Delegate GetToBeaconString_Lcom_prisatix_android_agent_events_eventsapi_BizEventSegment_Handler()
        {
            if (cb_toBeaconString_Lcom_prisatix_android_agent_events_eventsapi_BizEventSegment_ is null)
                cb_toBeaconString_Lcom_prisatix_android_agent_events_eventsapi_BizEventSegment_ = JNINativeWrapper.CreateDelegate((_JniMarshal_PPL_L)n_ToBeaconString_Lcom_prisatix_android_agent_events_eventsapi_BizEventSegment_);
            return cb_toBeaconString_Lcom_prisatix_android_agent_events_eventsapi_BizEventSegment_;
        }

        /// <summary>
        /// Java calls this with its environment pointer, the receiver reference and the argument
        /// reference, and expects a local reference back.
        /// </summary>
        static nint n_ToBeaconString_Lcom_prisatix_android_agent_events_eventsapi_BizEventSegment_(nint jnienv, nint native__this, nint native_bizEventSegment)
        {
            // DoNotTransfer is used because JNI owns the incoming references for the length of the
            // call.
            var __this = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.EventWriter>(jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var bizEventSegment = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.BizEventSegment>(native_bizEventSegment, JniHandleOwnership.DoNotTransfer)!;
            // Dispatches to the managed ToBeaconString, so a managed override takes effect when
            // Java makes the call.
            var __ret = __this.ToBeaconString(bizEventSegment);
            // Converts the managed result into a new local JNI reference for Java to use.
            return JNIEnv.ToLocalJniHandle(__ret);
        }
#pragma warning restore CA1416, CA1417

        // Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent.events.eventsapi']/class[@name='EventWriter']/method[@name='toBeaconString' and count(parameter)=1 and parameter[1][@type='com.prisatix.android.agent.events.eventsapi.BizEventSegment']]"
        [Register("toBeaconString", "(Lcom/prisatix/android/agent/events/eventsapi/BizEventSegment;)Ljava/lang/StringBuilder;", "GetToBeaconString_Lcom_prisatix_android_agent_events_eventsapi_BizEventSegment_Handler")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "It is not safe for trimming.")]
        [global::System.Diagnostics.CodeAnalysis.SuppressMessage("AOT", "IL3050:RequiresDynamicCode", Justification = "It is not safe for AOT.")]
        public virtual unsafe global::Java.Lang.StringBuilder ToBeaconString(global::Prisatix.MAUI.Binding.Android.Events.Eventsapi.BizEventSegment bizEventSegment)
        {
            try
            {
                JniArgumentValue* __args = stackalloc JniArgumentValue[1];
                // A null argument is passed as a zero handle, which Java receives as null.
                __args[0] = new JniArgumentValue(bizEventSegment is null ? IntPtr.Zero : ((global::Java.Lang.Object)bizEventSegment).Handle);
                // A virtual call dispatches on the Java object's runtime class, so a Java
                // subclass's override runs.
                var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod("toBeaconString.(Lcom/prisatix/android/agent/events/eventsapi/BizEventSegment;)Ljava/lang/StringBuilder;", this, __args);
                // The returned local reference is handed to the new StringBuilder wrapper, which
                // owns it from then on.
                return global::Java.Lang.Object.GetObject<global::Java.Lang.StringBuilder>(__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
            }
            finally
            {
                // Keeps the argument's wrapper alive until the call returns, so its Java reference
                // is not released while Java is still using it.
                global::System.GC.KeepAlive(bizEventSegment);
            }
        }

        /// <summary>
        /// Shared by all members above; it ties the Java class path to this managed type for every
        /// lookup.
        /// </summary>
        private static readonly JniPeerMembers _members = new XAPeerMembers("com/prisatix/android/agent/events/eventsapi/EventWriter", typeof(EventWriter));
    }
}
