/*
 * Exposes a Java agent class to .NET code on Android. Each member here forwards to the matching
 * Java method through JNI, finding it by name and type descriptor in the shared _members table.
 * Managed arguments travel as Java handles, with IntPtr.Zero for null. Strings, arrays and
 * dictionaries become temporary JNI local references. Results come back as managed strings or
 * wrapped peer objects. Each call frees the local references it made and keeps the peers it passed
 * alive until the Java call returns, and no agent state is kept on the managed side apart from the
 * _members table.
 */
using Android.Runtime;
using System.Collections.Generic;
using System;
using Android.App;
using Android.Content;
using Java.Interop;
using Java.Lang;
using Org.Json;
using Android.Webkit;
using Android.Locations;
using Com.Prisatix.Agent.Events;
using Java.Net;
using Prisatix.MAUI.Binding.Android.Conf;
using Prisatix.MAUI.Binding.Android.Crash;


namespace Prisatix.MAUI.Binding.Android {

    // Metadata.xml XPath class reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Prisatix']"
    [global::Android.Runtime.Register ("com/prisatix/android/agent/Prisatix", DoNotGenerateAcw=true)]
    public class Prisatix : global::Java.Lang.Object {
        /// <summary>
        /// Returns the JNI handle of the Java class that _members resolved from its class name. The
        /// new modifier hides the base class's own class_ref, so code in this type gets this Java
        /// class and not java.lang.Object.
        /// </summary>
        internal static new IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Hands the runtime the same _members table, so calls the base Object makes for this peer
        /// resolve against this Java class. The attributes only hide the property from debugger
        /// views and editor completion.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        /// <summary>
        /// Together with ThresholdType, this tells the base Object which Java class and which
        /// managed type this binding level stands for. The runtime compares them with an instance's
        /// actual type to tell a plain instance of this class from a managed subclass.
        /// </summary>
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
        /// Wraps an existing Java object handle instead of creating a new Java object. transfer
        /// says whether this peer takes over, copies or leaves alone the JNI reference it is given.
        /// The runtime uses this path when a Java-side instance has to be surfaced as a managed
        /// object.
        /// </summary>
        protected Prisatix (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Prisatix']/constructor[@name='Prisatix' and count(parameter)=0]"
        [global::Android.Runtime.Register (".ctor", "()V", "")]
        public unsafe Prisatix () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // A non-zero handle means this object is already bound to a Java instance. Creating a
            // second Java object here would leave two Java objects for one managed peer, so
            // construction stops.
            if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
                return;

            global::Java.Interop.JniObjectReference o;
            // Creation is split into two steps. StartCreateInstance makes the Java object for the
            // runtime type of this, which may be a managed subclass, and returns a local
            // reference. FinishCreateInstance then completes construction with the no-argument
            // "()V" constructor.
            o = _members.InstanceMethods.StartCreateInstance ("()V", ((object) this).GetType (), null);
            // The handle must be attached before FinishCreateInstance runs, so that a callback
            // from the Java constructor into managed code finds this peer. TransferLocalRef lets
            // the peer take over the local reference returned by StartCreateInstance and release
            // it.
            SetHandle (o.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance ("()V", this, null);
        }
        /// <summary>
        /// Calls the Java getter on every read and caches nothing, so two reads can differ if the
        /// Java side changes in between. The lookup key joins the Java method name and its JNI
        /// descriptor with a dot: "()Z" means no parameters and a boolean result.
        /// </summary>
        public static unsafe bool CaptureStatus {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Prisatix']/method[@name='getCaptureStatus' and count(parameter)=0]"
            [global::Android.Runtime.Register ("getCaptureStatus", "()Z", "")]
            get {
                return _members.StaticMethods.InvokeBooleanMethod ("getCaptureStatus.()Z", null);
            }
        }

        /// <summary>
        /// Pairs the Java is/set methods as one property, and callers are warned that it is
        /// deprecated. The getter returns the Java boolean directly. The setter sends value through
        /// the one-slot buffer below, where "(Z)V" means one boolean in and no result.
        /// </summary>
        [global::System.Obsolete ("deprecated")]
        public static unsafe bool CrashReportingOptedIn {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Prisatix']/method[@name='isCrashReportingOptedIn' and count(parameter)=0]"
            [global::Android.Runtime.Register ("isCrashReportingOptedIn", "()Z", "")]
            get {
                return _members.StaticMethods.InvokeBooleanMethod ("isCrashReportingOptedIn.()Z", null);
            }
            // Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Prisatix']/method[@name='setCrashReportingOptedIn' and count(parameter)=1 and parameter[1][@type='boolean']]"
            [global::Android.Runtime.Register ("setCrashReportingOptedIn", "(Z)V", "")]
            set {
                // Arguments go into a stack buffer sized to the Java parameter count. It lives
                // only for this call, so nothing has to be freed afterwards, and each setter and
                // method below uses the same layout.
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (value);
                _members.StaticMethods.InvokeVoidMethod ("setCrashReportingOptedIn.(Z)V", __args);
            }
        }

        /// <summary>
        /// The getter wraps the returned Java object in a managed DataCollectionLevel peer.
        /// TransferLocalRef hands the call's local reference to GetObject so it is released there,
        /// and a null Java result comes back as null.
        /// </summary>
        [global::System.Obsolete ("deprecated")]
        public static unsafe global::Prisatix.MAUI.Binding.Android.Conf.DataCollectionLevel DataCollectionLevel {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Prisatix']/method[@name='getDataCollectionLevel' and count(parameter)=0]"
            [global::Android.Runtime.Register ("getDataCollectionLevel", "()Lcom/prisatix/android/agent/conf/DataCollectionLevel;", "")]
            get {
                return global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.Conf.DataCollectionLevel> (_members.StaticMethods.InvokeObjectMethod ("getDataCollectionLevel.()Lcom/prisatix/android/agent/conf/DataCollectionLevel;", null).Handle, JniHandleOwnership.TransferLocalRef);
            }
            // Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Prisatix']/method[@name='setDataCollectionLevel' and count(parameter)=1 and parameter[1][@type='com.prisatix.android.agent.conf.DataCollectionLevel']]"
            [global::Android.Runtime.Register ("setDataCollectionLevel", "(Lcom/prisatix/android/agent/conf/DataCollectionLevel;)V", "")]
            set {
                try {
                    JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                    // A null value is sent as a null Java reference. Otherwise the peer's existing
                    // handle is passed without making a new reference, so there is nothing to
                    // delete afterwards.
                    __args [0] = new JniArgumentValue (((object) value) == null ? IntPtr.Zero : ((global::Java.Lang.Object) value).Handle);
                    _members.StaticMethods.InvokeVoidMethod ("setDataCollectionLevel.(Lcom/prisatix/android/agent/conf/DataCollectionLevel;)V", __args);
                } finally {
                    // Stops the garbage collector from collecting value, and with it possibly
                    // releasing its Java handle, while the raw handle is still in use by the Java
                    // call.
                    global::System.GC.KeepAlive (value);
                }
            }
        }

        public static unsafe string RequestTag {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Prisatix']/method[@name='getRequestTag' and count(parameter)=0]"
            [global::Android.Runtime.Register ("getRequestTag", "()Ljava/lang/String;", "")]
            get {
                // JNIEnv.GetString copies the Java string into a managed string. With
                // TransferLocalRef it also deletes the returned local reference, and a null Java
                // string gives null.
                return global::Android.Runtime.JNIEnv.GetString (_members.StaticMethods.InvokeObjectMethod ("getRequestTag.()Ljava/lang/String;", null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        public static unsafe string RequestTagHeader {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Prisatix']/method[@name='getRequestTagHeader' and count(parameter)=0]"
            [global::Android.Runtime.Register ("getRequestTagHeader", "()Ljava/lang/String;", "")]
            get {
                // Takes the same path as RequestTag but calls getRequestTagHeader, and it is read
                // fresh on each access as well.
                return global::Android.Runtime.JNIEnv.GetString (_members.StaticMethods.InvokeObjectMethod ("getRequestTagHeader.()Ljava/lang/String;", null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        /// <summary>
        /// This binding has only a getter for this property. The way to push options to the Java
        /// side is ApplyUserPrivacyOptions. The returned object is wrapped as a managed peer, and a
        /// null result gives null.
        /// </summary>
        public static unsafe global::Prisatix.MAUI.Binding.Android.Conf.UserPrivacyOptions UserPrivacyOptions {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Prisatix']/method[@name='getUserPrivacyOptions' and count(parameter)=0]"
            [global::Android.Runtime.Register ("getUserPrivacyOptions", "()Lcom/prisatix/android/agent/conf/UserPrivacyOptions;", "")]
            get {
                return global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.Conf.UserPrivacyOptions> (_members.StaticMethods.InvokeObjectMethod ("getUserPrivacyOptions.()Lcom/prisatix/android/agent/conf/UserPrivacyOptions;", null).Handle, JniHandleOwnership.TransferLocalRef);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Prisatix']/method[@name='addEventModifier' and count(parameter)=1 and parameter[1][@type='com.prisatix.agent.events.EventModifier']]"
        [global::Android.Runtime.Register ("addEventModifier", "(Lcom/prisatix/agent/events/EventModifier;)Z", "")]
        public static unsafe bool AddEventModifier (global::Com.Prisatix.Agent.Events.IEventModifier? eventModifier)
        {
            // The interface value is cast to Java.Lang.Object to reach its handle. An
            // implementation that is not a Java.Lang.Object therefore throws InvalidCastException
            // at that cast. The bool result is whatever the Java method returns, and
            // RemoveEventModifier handles its argument the same way.
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (eventModifier == null ? IntPtr.Zero : ((global::Java.Lang.Object) eventModifier).Handle);
                return _members.StaticMethods.InvokeBooleanMethod ("addEventModifier.(Lcom/prisatix/agent/events/EventModifier;)Z", __args);
            } finally {
                global::System.GC.KeepAlive (eventModifier);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Prisatix']/method[@name='applyUserPrivacyOptions' and count(parameter)=1 and parameter[1][@type='com.prisatix.android.agent.conf.UserPrivacyOptions']]"
        [global::Android.Runtime.Register ("applyUserPrivacyOptions", "(Lcom/prisatix/android/agent/conf/UserPrivacyOptions;)V", "")]
        public static unsafe void ApplyUserPrivacyOptions (global::Prisatix.MAUI.Binding.Android.Conf.UserPrivacyOptions? userPrivacyOptions)
        {
            // Passes the options object's handle, or a null reference, to the Java method. No new
            // reference is made, so the finally block only keeps the peer alive.
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (userPrivacyOptions == null ? IntPtr.Zero : ((global::Java.Lang.Object) userPrivacyOptions).Handle);
                _members.StaticMethods.InvokeVoidMethod ("applyUserPrivacyOptions.(Lcom/prisatix/android/agent/conf/UserPrivacyOptions;)V", __args);
            } finally {
                global::System.GC.KeepAlive (userPrivacyOptions);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Prisatix']/method[@name='endVisit' and count(parameter)=0]"
        [global::Android.Runtime.Register ("endVisit", "()V", "")]
        public static unsafe void EndVisit ()
        {
            // The Java method takes no arguments, so null is passed in place of an argument
            // buffer. FlushEvents, RestoreCookies, StopView, Shutdown and CreateNewSession follow
            // the same pattern.
            _members.StaticMethods.InvokeVoidMethod ("endVisit.()V", null);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Prisatix']/method[@name='enterAction' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [global::Android.Runtime.Register ("enterAction", "(Ljava/lang/String;)Lcom/prisatix/android/agent/DTXAction;", "")]
        public static unsafe global::Prisatix.MAUI.Binding.Android.IDTXAction EnterAction (string? actionName)
        {
            // Copies the managed string into a new Java string whose local reference this method
            // owns. The finally block deletes it even if the Java call throws, because unfreed
            // local references build up in a bounded table.
            IntPtr native_actionName = global::Android.Runtime.JNIEnv.NewString (actionName);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_actionName);
                var __rm = _members.StaticMethods.InvokeObjectMethod ("enterAction.(Ljava/lang/String;)Lcom/prisatix/android/agent/DTXAction;", __args);
                // Wraps the returned Java object as IDTXAction, the managed binding of the Java
                // DTXAction return type. TransferLocalRef makes GetObject release the call's local
                // reference.
                return global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.IDTXAction> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_actionName);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Prisatix']/method[@name='enterAction' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='com.prisatix.android.agent.DTXAction']]"
        [global::Android.Runtime.Register ("enterAction", "(Ljava/lang/String;Lcom/prisatix/android/agent/DTXAction;)Lcom/prisatix/android/agent/DTXAction;", "")]
        public static unsafe global::Prisatix.MAUI.Binding.Android.IDTXAction EnterAction (string? actionName, global::Prisatix.MAUI.Binding.Android.IDTXAction? parentAction)
        {
            // Only the string reference is created here and later deleted. The handle of
            // parentAction belongs to its peer, so in the finally block that peer is kept alive
            // rather than released.
            IntPtr native_actionName = global::Android.Runtime.JNIEnv.NewString (actionName);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue (native_actionName);
                // A null parentAction is sent as a null Java reference. The descriptor's second
                // parameter, DTXAction, selects this two-argument Java overload over the
                // one-argument form.
                __args [1] = new JniArgumentValue (parentAction == null ? IntPtr.Zero : ((global::Java.Lang.Object) parentAction).Handle);
                var __rm = _members.StaticMethods.InvokeObjectMethod ("enterAction.(Ljava/lang/String;Lcom/prisatix/android/agent/DTXAction;)Lcom/prisatix/android/agent/DTXAction;", __args);
                return global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.IDTXAction> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_actionName);
                global::System.GC.KeepAlive (parentAction);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Prisatix']/method[@name='flushEvents' and count(parameter)=0]"
        [global::Android.Runtime.Register ("flushEvents", "()V", "")]
        public static unsafe void FlushEvents ()
        {
            // Calls the Java method with no arguments and no result.
            _members.StaticMethods.InvokeVoidMethod ("flushEvents.()V", null);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Prisatix']/method[@name='getWebRequestTiming' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [global::Android.Runtime.Register ("getWebRequestTiming", "(Ljava/lang/String;)Lcom/prisatix/android/agent/WebRequestTiming;", "")]
        public static unsafe global::Prisatix.MAUI.Binding.Android.WebRequestTiming GetWebRequestTiming (string? tag)
        {
            // The two overloads reach two Java methods with the same name. The descriptor in the
            // lookup key, a String parameter here, picks which one runs. The result is wrapped as
            // a WebRequestTiming peer, or null if the Java method returns null.
            IntPtr native_tag = global::Android.Runtime.JNIEnv.NewString (tag);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_tag);
                var __rm = _members.StaticMethods.InvokeObjectMethod ("getWebRequestTiming.(Ljava/lang/String;)Lcom/prisatix/android/agent/WebRequestTiming;", __args);
                return global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.WebRequestTiming> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_tag);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Prisatix']/method[@name='getWebRequestTiming' and count(parameter)=1 and parameter[1][@type='java.net.HttpURLConnection']]"
        [global::Android.Runtime.Register ("getWebRequestTiming", "(Ljava/net/HttpURLConnection;)Lcom/prisatix/android/agent/WebRequestTiming;", "")]
        public static unsafe global::Prisatix.MAUI.Binding.Android.WebRequestTiming GetWebRequestTiming (global::Java.Net.HttpURLConnection? connection)
        {
            // This overload passes the connection's existing handle, so there is no local
            // reference to delete. Only KeepAlive is needed, to hold the connection peer until the
            // call returns.
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (connection == null ? IntPtr.Zero : ((global::Java.Lang.Object) connection).Handle);
                var __rm = _members.StaticMethods.InvokeObjectMethod ("getWebRequestTiming.(Ljava/net/HttpURLConnection;)Lcom/prisatix/android/agent/WebRequestTiming;", __args);
                return global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.WebRequestTiming> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
            } finally {
                global::System.GC.KeepAlive (connection);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Prisatix']/method[@name='identifyUser' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
        [global::Android.Runtime.Register ("identifyUser", "(Ljava/lang/String;)V", "")]
        public static unsafe void IdentifyUser (string? userId)
        {
            // The user id string becomes a Java string local reference that is freed in finally
            // whatever the Java call does.
            IntPtr native_userId = global::Android.Runtime.JNIEnv.NewString (userId);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_userId);
                _members.StaticMethods.InvokeVoidMethod ("identifyUser.(Ljava/lang/String;)V", __args);
            } finally {
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_userId);
            }
        }

        /// <summary>
        /// This deprecated overload adds a parent action and so needs a two-slot buffer. It cleans
        /// up the same way as EnterAction with a parent: the string is deleted and the peer is kept
        /// alive.
        /// </summary>
        [global::System.Obsolete ("deprecated")]
        // Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Prisatix']/method[@name='identifyUser' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='com.prisatix.android.agent.DTXAction']]"
        [global::Android.Runtime.Register ("identifyUser", "(Ljava/lang/String;Lcom/prisatix/android/agent/DTXAction;)V", "")]
        public static unsafe void IdentifyUser (string? userId, global::Prisatix.MAUI.Binding.Android.IDTXAction? parentAction)
        {
            IntPtr native_userId = global::Android.Runtime.JNIEnv.NewString (userId);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue (native_userId);
                __args [1] = new JniArgumentValue (parentAction == null ? IntPtr.Zero : ((global::Java.Lang.Object) parentAction).Handle);
                _members.StaticMethods.InvokeVoidMethod ("identifyUser.(Ljava/lang/String;Lcom/prisatix/android/agent/DTXAction;)V", __args);
            } finally {
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_userId);
                global::System.GC.KeepAlive (parentAction);
            }
        }

        /// <summary>
        /// Passes the WebView's handle. A null WebView is sent as a null Java reference.
        /// </summary>
        [global::Android.Runtime.Register ("instrumentWebView", "(Landroid/webkit/WebView;)V", "")]
        public static unsafe void InstrumentWebView (global::Android.Webkit.WebView? webView)
        {
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (webView == null ? IntPtr.Zero : ((global::Java.Lang.Object) webView).Handle);
                _members.StaticMethods.InvokeVoidMethod ("instrumentWebView.(Landroid/webkit/WebView;)V", __args);
            } finally {
                global::System.GC.KeepAlive (webView);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Prisatix']/method[@name='modifyUserAction' and count(parameter)=1 and parameter[1][@type='com.prisatix.android.agent.UserActionModifier']]"
        [global::Android.Runtime.Register ("modifyUserAction", "(Lcom/prisatix/android/agent/UserActionModifier;)V", "")]
        public static unsafe void ModifyUserAction (global::Prisatix.MAUI.Binding.Android.IUserActionModifier? modifier)
        {
            // Like AddEventModifier, the modifier must be a Java.Lang.Object for the cast that
            // reaches its handle to succeed.
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (modifier == null ? IntPtr.Zero : ((global::Java.Lang.Object) modifier).Handle);
                _members.StaticMethods.InvokeVoidMethod ("modifyUserAction.(Lcom/prisatix/android/agent/UserActionModifier;)V", __args);
            } finally {
                global::System.GC.KeepAlive (modifier);
            }
        }

        /// <summary>
        /// Declared protected static, so only subclasses of this binding can call it. Resume below
        /// is its protected counterpart and takes the same no-argument path.
        /// </summary>
        [global::Android.Runtime.Register ("pause", "()V", "")]
        protected static unsafe void Pause ()
        {
            _members.StaticMethods.InvokeVoidMethod ("pause.()V", null);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Prisatix']/method[@name='removeEventModifier' and count(parameter)=1 and parameter[1][@type='com.prisatix.agent.events.EventModifier']]"
        [global::Android.Runtime.Register ("removeEventModifier", "(Lcom/prisatix/agent/events/EventModifier;)Z", "")]
        public static unsafe bool RemoveEventModifier (global::Com.Prisatix.Agent.Events.IEventModifier? eventModifier)
        {
            // Returns the Java method's boolean result unchanged. It builds its argument the same
            // way as AddEventModifier.
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (eventModifier == null ? IntPtr.Zero : ((global::Java.Lang.Object) eventModifier).Handle);
                return _members.StaticMethods.InvokeBooleanMethod ("removeEventModifier.(Lcom/prisatix/agent/events/EventModifier;)Z", __args);
            } finally {
                global::System.GC.KeepAlive (eventModifier);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Prisatix']/method[@name='reportError' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='int']]"
        [global::Android.Runtime.Register ("reportError", "(Ljava/lang/String;I)V", "")]
        public static unsafe void ReportError (string? errorName, int errorCode)
        {
            // The descriptor "(Ljava/lang/String;I)V" means a String, an int and no result. For
            // example, ReportError("x", 42) puts the new string's handle in slot 0 and 42 in slot
            // 1, then deletes the string reference.
            IntPtr native_errorName = global::Android.Runtime.JNIEnv.NewString (errorName);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue (native_errorName);
                __args [1] = new JniArgumentValue (errorCode);
                _members.StaticMethods.InvokeVoidMethod ("reportError.(Ljava/lang/String;I)V", __args);
            } finally {
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_errorName);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Prisatix']/method[@name='reportError' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.Throwable']]"
        [global::Android.Runtime.Register ("reportError", "(Ljava/lang/String;Ljava/lang/Throwable;)V", "")]
        public static unsafe void ReportError (string? errorName, global::Java.Lang.Throwable? throwable)
        {
            // Same Java name as the int overload, but the descriptor's Throwable parameter picks a
            // different Java method. The throwable's handle is borrowed from its peer, so it is
            // only kept alive.
            IntPtr native_errorName = global::Android.Runtime.JNIEnv.NewString (errorName);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue (native_errorName);
                __args [1] = new JniArgumentValue (throwable == null ? IntPtr.Zero : ((global::Java.Lang.Object) throwable).Handle);
                _members.StaticMethods.InvokeVoidMethod ("reportError.(Ljava/lang/String;Ljava/lang/Throwable;)V", __args);
            } finally {
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_errorName);
                global::System.GC.KeepAlive (throwable);
            }
        }

        [global::Android.Runtime.Register ("restoreCookies", "()V", "")]
        public static unsafe void RestoreCookies ()
        {
            // Calls the Java method with no arguments and no result.
            _members.StaticMethods.InvokeVoidMethod ("restoreCookies.()V", null);
        }

        [global::Android.Runtime.Register ("resume", "()V", "")]
        protected static unsafe void Resume ()
        {
            // Counterpart of Pause. It is also protected, so only subclasses can reach it.
            _members.StaticMethods.InvokeVoidMethod ("resume.()V", null);
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Prisatix']/method[@name='sendBizEvent' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='org.json.JSONObject']]"
        [global::Android.Runtime.Register ("sendBizEvent", "(Ljava/lang/String;Lorg/json/JSONObject;)V", "")]
        public static unsafe void SendBizEvent (string? type, global::Org.Json.JSONObject? attributes)
        {
            // The type string is a local reference owned here and deleted in finally. The
            // JSONObject is passed by its existing handle and kept alive.
            IntPtr native_type = global::Android.Runtime.JNIEnv.NewString (type);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue (native_type);
                __args [1] = new JniArgumentValue (attributes == null ? IntPtr.Zero : ((global::Java.Lang.Object) attributes).Handle);
                _members.StaticMethods.InvokeVoidMethod ("sendBizEvent.(Ljava/lang/String;Lorg/json/JSONObject;)V", __args);
            } finally {
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_type);
                global::System.GC.KeepAlive (attributes);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Prisatix']/method[@name='sendEvent' and count(parameter)=2 and parameter[1][@type='org.json.JSONObject'] and parameter[2][@type='java.lang.Object...']]"
        [global::Android.Runtime.Register ("sendEvent", "(Lorg/json/JSONObject;[Ljava/lang/Object;)V", "")]
        public static unsafe void SendEvent (global::Org.Json.JSONObject? fields, global::Java.Lang.Object?[]? eventContext)
        {
            // NewArray builds a Java Object[] from the managed array, filled with the elements'
            // handles, and returns a local reference to it.
            IntPtr native_eventContext = global::Android.Runtime.JNIEnv.NewArray (eventContext);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue (fields == null ? IntPtr.Zero : ((global::Java.Lang.Object) fields).Handle);
                __args [1] = new JniArgumentValue (native_eventContext);
                _members.StaticMethods.InvokeVoidMethod ("sendEvent.(Lorg/json/JSONObject;[Ljava/lang/Object;)V", __args);
            } finally {
                // After the call, the Java array is copied back into eventContext, so any slot the
                // Java method replaced shows up in the managed array. For a null array, both the
                // copy and the delete are skipped.
                if (eventContext != null) {
                    global::Android.Runtime.JNIEnv.CopyArray (native_eventContext, eventContext);
                    global::Android.Runtime.JNIEnv.DeleteLocalRef (native_eventContext);
                }
                global::System.GC.KeepAlive (fields);
                global::System.GC.KeepAlive (eventContext);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Prisatix']/method[@name='setBeaconHeaders' and count(parameter)=1 and parameter[1][@type='java.util.Map&lt;java.lang.String, java.lang.String&gt;']]"
        [global::Android.Runtime.Register ("setBeaconHeaders", "(Ljava/util/Map;)V", "")]
        public static unsafe void SetBeaconHeaders (global::System.Collections.Generic.IDictionary<string, string>? headers)
        {
            // ToLocalJniHandle turns the dictionary into a Java Map and returns a local reference
            // to it. That reference is deleted in finally, and headers is kept alive until the
            // call ends.
            IntPtr native_headers = global::Android.Runtime.JavaDictionary<string, string>.ToLocalJniHandle (headers);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_headers);
                _members.StaticMethods.InvokeVoidMethod ("setBeaconHeaders.(Ljava/util/Map;)V", __args);
            } finally {
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_headers);
                global::System.GC.KeepAlive (headers);
            }
        }

        [global::Android.Runtime.Register ("setGpsLocation", "(Landroid/location/Location;)V", "")]
        public static unsafe void SetGpsLocation (global::Android.Locations.Location? location)
        {
            // The Location's handle is borrowed from its peer. A null location is sent as a null
            // Java reference.
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (location == null ? IntPtr.Zero : ((global::Java.Lang.Object) location).Handle);
                _members.StaticMethods.InvokeVoidMethod ("setGpsLocation.(Landroid/location/Location;)V", __args);
            } finally {
                global::System.GC.KeepAlive (location);
            }
        }

        [global::System.Obsolete ("deprecated")]
        [global::Android.Runtime.Register ("shutdown", "()V", "")]
        public static unsafe void Shutdown ()
        {
            // Deprecated, so callers are warned. It calls the Java method with no arguments.
            _members.StaticMethods.InvokeVoidMethod ("shutdown.()V", null);
        }

        [global::Android.Runtime.Register ("startView", "(Ljava/lang/String;)V", "")]
        public static unsafe void StartView (string? name)
        {
            // The view name becomes a Java string local reference that is deleted in finally.
            IntPtr native_name = global::Android.Runtime.JNIEnv.NewString (name);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_name);
                _members.StaticMethods.InvokeVoidMethod ("startView.(Ljava/lang/String;)V", __args);
            } finally {
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_name);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Prisatix']/method[@name='startup' and count(parameter)=2 and parameter[1][@type='android.app.Activity'] and parameter[2][@type='com.prisatix.android.agent.conf.Configuration']]"
        [global::Android.Runtime.Register ("startup", "(Landroid/app/Activity;Lcom/prisatix/android/agent/conf/Configuration;)V", "")]
        public static unsafe void Startup (global::Android.App.Activity? activity, global::Prisatix.MAUI.Binding.Android.Conf.Configuration? configuration)
        {
            // The three Startup overloads differ only in the Java type of their first parameter.
            // C# picks one from the static type of the argument, and the descriptor sends the call
            // to the matching Java overload. Activity and Application both derive from Context, so
            // an Activity variable binds here rather than to the deprecated Context overload.
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue (activity == null ? IntPtr.Zero : ((global::Java.Lang.Object) activity).Handle);
                __args [1] = new JniArgumentValue (configuration == null ? IntPtr.Zero : ((global::Java.Lang.Object) configuration).Handle);
                _members.StaticMethods.InvokeVoidMethod ("startup.(Landroid/app/Activity;Lcom/prisatix/android/agent/conf/Configuration;)V", __args);
            } finally {
                global::System.GC.KeepAlive (activity);
                global::System.GC.KeepAlive (configuration);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Prisatix']/method[@name='startup' and count(parameter)=2 and parameter[1][@type='android.app.Application'] and parameter[2][@type='com.prisatix.android.agent.conf.Configuration']]"
        [global::Android.Runtime.Register ("startup", "(Landroid/app/Application;Lcom/prisatix/android/agent/conf/Configuration;)V", "")]
        public static unsafe void Startup (global::Android.App.Application? application, global::Prisatix.MAUI.Binding.Android.Conf.Configuration? configuration)
        {
            // Chosen when the argument's static type is Application. Both handles are borrowed
            // from their peers, so both peers are kept alive until the call returns.
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue (application == null ? IntPtr.Zero : ((global::Java.Lang.Object) application).Handle);
                __args [1] = new JniArgumentValue (configuration == null ? IntPtr.Zero : ((global::Java.Lang.Object) configuration).Handle);
                _members.StaticMethods.InvokeVoidMethod ("startup.(Landroid/app/Application;Lcom/prisatix/android/agent/conf/Configuration;)V", __args);
            } finally {
                global::System.GC.KeepAlive (application);
                global::System.GC.KeepAlive (configuration);
            }
        }

        [global::System.Obsolete ("deprecated")]
        [global::Android.Runtime.Register ("startup", "(Landroid/content/Context;Lcom/prisatix/android/agent/conf/Configuration;)V", "")]
        public static unsafe void Startup (global::Android.Content.Context? context, global::Prisatix.MAUI.Binding.Android.Conf.Configuration? configuration)
        {
            // Deprecated overload, reached only when the argument's static type is Context or
            // another subtype that neither Activity nor Application covers.
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [2];
                __args [0] = new JniArgumentValue (context == null ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
                __args [1] = new JniArgumentValue (configuration == null ? IntPtr.Zero : ((global::Java.Lang.Object) configuration).Handle);
                _members.StaticMethods.InvokeVoidMethod ("startup.(Landroid/content/Context;Lcom/prisatix/android/agent/conf/Configuration;)V", __args);
            } finally {
                global::System.GC.KeepAlive (context);
                global::System.GC.KeepAlive (configuration);
            }
        }

        [global::Android.Runtime.Register ("stopView", "()V", "")]
        public static unsafe void StopView ()
        {
            // Calls the Java method with no arguments and no result.
            _members.StaticMethods.InvokeVoidMethod ("stopView.()V", null);
        }

        [global::System.Obsolete ("deprecated")]
        // Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Prisatix']/method[@name='tagRequest' and count(parameter)=1 and parameter[1][@type='java.net.HttpURLConnection']]"
        [global::Android.Runtime.Register ("tagRequest", "(Ljava/net/HttpURLConnection;)V", "")]
        public static unsafe void TagRequest (global::Java.Net.HttpURLConnection? conn)
        {
            // Deprecated, so callers are warned. It passes the connection's handle, which is
            // borrowed from its peer and kept alive until the call ends.
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (conn == null ? IntPtr.Zero : ((global::Java.Lang.Object) conn).Handle);
                _members.StaticMethods.InvokeVoidMethod ("tagRequest.(Ljava/net/HttpURLConnection;)V", __args);
            } finally {
                global::System.GC.KeepAlive (conn);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Prisatix']/method[@name='reportCrash' and count(parameter)=4 and parameter[1][@type='com.prisatix.android.agent.crash.PlatformType'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String']]"
        [global::Android.Runtime.Register ("reportCrash", "(Lcom/prisatix/android/agent/crash/PlatformType;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "")]
        public static unsafe void ReportCrash (global::Prisatix.MAUI.Binding.Android.Crash.PlatformType? p0, string? p1, string? p2, string? p3)
        {
            // Makes one Java string local reference for each string argument, all before the try.
            // The finally block deletes all three and keeps p0 alive, since p0 is only borrowed.
            IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
            IntPtr native_p2 = global::Android.Runtime.JNIEnv.NewString (p2);
            IntPtr native_p3 = global::Android.Runtime.JNIEnv.NewString (p3);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [4];
                __args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
                __args [1] = new JniArgumentValue (native_p1);
                __args [2] = new JniArgumentValue (native_p2);
                __args [3] = new JniArgumentValue (native_p3);
                _members.StaticMethods.InvokeVoidMethod ("reportCrash.(Lcom/prisatix/android/agent/crash/PlatformType;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", __args);
            } finally {
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p2);
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p3);
                global::System.GC.KeepAlive (p0);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Prisatix']/method[@name='reportError' and count(parameter)=5 and parameter[1][@type='com.prisatix.android.agent.crash.PlatformType'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.String'] and parameter[4][@type='java.lang.String'] and parameter[5][@type='java.lang.String']]"
        [global::Android.Runtime.Register ("reportError", "(Lcom/prisatix/android/agent/crash/PlatformType;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", "")]
        public static unsafe void ReportError (global::Prisatix.MAUI.Binding.Android.Crash.PlatformType? p0, string? p1, string? p2, string? p3, string? p4)
        {
            // The descriptor, with PlatformType first and four Strings, separates this reportError
            // from the two-argument overloads. It makes four string local references and deletes
            // all four in finally.
            IntPtr native_p1 = global::Android.Runtime.JNIEnv.NewString (p1);
            IntPtr native_p2 = global::Android.Runtime.JNIEnv.NewString (p2);
            IntPtr native_p3 = global::Android.Runtime.JNIEnv.NewString (p3);
            IntPtr native_p4 = global::Android.Runtime.JNIEnv.NewString (p4);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [5];
                __args [0] = new JniArgumentValue (p0 == null ? IntPtr.Zero : ((global::Java.Lang.Object) p0).Handle);
                __args [1] = new JniArgumentValue (native_p1);
                __args [2] = new JniArgumentValue (native_p2);
                __args [3] = new JniArgumentValue (native_p3);
                __args [4] = new JniArgumentValue (native_p4);
                _members.StaticMethods.InvokeVoidMethod ("reportError.(Lcom/prisatix/android/agent/crash/PlatformType;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;Ljava/lang/String;)V", __args);
            } finally {
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p1);
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p2);
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p3);
                global::Android.Runtime.JNIEnv.DeleteLocalRef (native_p4);
                global::System.GC.KeepAlive (p0);
            }
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent']/class[@name='Prisatix']/method[@name='createNewSession' and count(parameter)=0]"
        [global::Android.Runtime.Register ("createNewSession", "()V", "")]
        public static unsafe void CreateNewSession ()
        {
            // Calls the Java method with no arguments and no result.
            _members.StaticMethods.InvokeVoidMethod ("createNewSession.()V", null);
        }

        /// <summary>
        /// Static table that every member above goes through. It resolves the Java class by its JNI
        /// name and looks up each method by its "name.descriptor" key, keeping what it finds for
        /// later calls. As a static readonly initializer, it is set before any static member of
        /// this class runs, even though it is declared last.
        /// </summary>
        static readonly JniPeerMembers _members =             new XAPeerMembers ("com/prisatix/android/agent/Prisatix", typeof (Prisatix));
    }
}
