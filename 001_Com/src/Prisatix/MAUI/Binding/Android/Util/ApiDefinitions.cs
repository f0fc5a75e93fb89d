/*
 * Exposes two Java classes to .NET through JNI: one holding logging tag constants and one with
 * static helpers for parsing, truncating, encoding, reading streams and logging. Each class keeps
 * a single JniPeerMembers keyed by its Java class path. Every wrapper method finds its Java target
 * by a name-plus-signature string, packs its arguments into a stack-allocated JniArgumentValue
 * array, makes the call, and turns the returned local reference into a managed value. Local
 * references made for arguments are deleted in finally blocks. Managed objects passed only by raw
 * handle are held alive until the call returns.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Prisatix.MAUI.Binding.Android.Util {
	
	/// <summary>
	/// Binds this type to the named Java class. DoNotGenerateAcw marks that Java class as already
	/// existing, so no Java callable wrapper is made for it. The class is sealed and has only an
	/// internal constructor, so outside code uses its constants and never builds instances.
	/// </summary>
	[global::Android.Runtime.Register ("com/prisatix/android/agent/util/OneAgentLoggingKt", DoNotGenerateAcw=true)]
	public sealed class OneAgentLoggingKt : global::Java.Lang.Object {

		/// <summary>
		/// Resolves the Java class from this path on first use and caches the class and member
		/// lookups. Every member below goes through it, so a wrong path shows up only at run time,
		/// as a failed class lookup, not at compile time.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/prisatix/android/agent/util/OneAgentLoggingKt", typeof (OneAgentLoggingKt));

		/// <summary>
		/// Raw JNI handle of the Java class, taken from the shared peer members. It hides the base
		/// member of the same name so that code in this assembly gets this class rather than the
		/// base one.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hands the base Java.Lang.Object machinery this class's member cache, so that calls made
		/// through the base resolve against this Java class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports this binding's Java class to the base object machinery, which uses it to tell
		/// bound types apart from managed subclasses.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Managed counterpart of the threshold class; both must describe the same binding, or
		/// dispatch decisions in the base type would mix up the two.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java reference. The transfer value decides whether this peer takes
		/// over that reference or leaves it to the caller.
		/// </summary>
		internal OneAgentLoggingKt (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}


		// Metadata.xml XPath field reference: path="/api/package[@name='com.prisatix.android.agent.util']/class[@name='OneAgentLoggingKt']/field[@name='TAG_COMMUNICATION']"
		[Register ("TAG_COMMUNICATION")]
		public const string TagCommunication = "dtxCommunication";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.prisatix.android.agent.util']/class[@name='OneAgentLoggingKt']/field[@name='TAG_CRASH_TRACKER']"
		[Register ("TAG_CRASH_TRACKER")]
		public const string TagCrashTracker = "dtxCrashTracker";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.prisatix.android.agent.util']/class[@name='OneAgentLoggingKt']/field[@name='TAG_ENRICHMENT']"
		[Register ("TAG_ENRICHMENT")]
		public const string TagEnrichment = "dtxEnrichment";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.prisatix.android.agent.util']/class[@name='OneAgentLoggingKt']/field[@name='TAG_EVENT_DISPATCHING']"
		[Register ("TAG_EVENT_DISPATCHING")]
		public const string TagEventDispatching = "dtxDispatchingEvents";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.prisatix.android.agent.util']/class[@name='OneAgentLoggingKt']/field[@name='TAG_EVENT_GENERATION']"
		[Register ("TAG_EVENT_GENERATION")]
		public const string TagEventGeneration = "dtxEventGeneration";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.prisatix.android.agent.util']/class[@name='OneAgentLoggingKt']/field[@name='TAG_LEGACY_COMMUNICATION']"
		[Register ("TAG_LEGACY_COMMUNICATION")]
		public const string TagLegacyCommunication = "dtxLegacyCommunication";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.prisatix.android.agent.util']/class[@name='OneAgentLoggingKt']/field[@name='TAG_LIFECYCLE']"
		[Register ("TAG_LIFECYCLE")]
		public const string TagLifecycle = "dtxLifecycle";

		// Metadata.xml XPath field reference: path="/api/package[@name='com.prisatix.android.agent.util']/class[@name='OneAgentLoggingKt']/field[@name='TAG_START_STOP_AGENT']"
		[Register ("TAG_START_STOP_AGENT")]
		public const string TagStartStopAgent = "dtxStartStop";
	}

	/// <summary>
	/// Static Java helper class, with a public parameterless constructor and a protected wrapping
	/// constructor, so it can be subclassed. Its GlobalCharLimit is a C# const, so callers compile
	/// the value 250 into their own code and do not read it from Java.
	/// </summary>
	[global::Android.Runtime.Register ("com/prisatix/android/agent/util/Utility", DoNotGenerateAcw=true)]
	public class Utility : global::Java.Lang.Object {

		// Metadata.xml XPath field reference: path="/api/package[@name='com.prisatix.android.agent.util']/class[@name='Utility']/field[@name='GLOBAL_CHAR_LIMIT']"
		[Register ("GLOBAL_CHAR_LIMIT")]
		public const int GlobalCharLimit = 250;

		/// <summary>
		/// Member cache for the Java helper class. Every static call below looks up its method here
		/// by the id string, which must match the Java name and JNI signature exactly, for example
		/// "getEventSeqNum.()I" for a method taking nothing and returning int.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/prisatix/android/agent/util/Utility", typeof (Utility));

		/// <summary>
		/// JNI handle of the Java helper class, read through the shared cache rather than a
		/// separate lookup.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Lets base-class code resolve members against the Java helper class instead of the base
		/// Java object class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Java class this binding stands for, reported to the base type so it can tell bound calls
		/// from calls on managed subclasses.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Managed type paired with the threshold class; the two overrides must stay consistent.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when a Java object already exists and only a managed peer is needed. Being
		/// protected, it is reachable from subclasses for the same purpose.
		/// </summary>
		protected Utility (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.prisatix.android.agent.util']/class[@name='Utility']/constructor[@name='Utility' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe Utility () : base (global::System.IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// The base constructor leaves the handle at zero. A non-zero handle here means a Java
			// object was attached to this peer before the body ran, so the method returns without
			// creating a second Java instance.
			if (Handle != IntPtr.Zero)
				return;

			// Name and JNI signature of the Java no-argument constructor; "()V" takes nothing and
			// returns void, which is why null is passed as the argument list below.
			const string __id = "()V";
			// Passing GetType() rather than a fixed type lets a managed subclass be matched to its
			// own Java type when the instance is created.
			var __o = _members.InstanceMethods.StartCreateInstance (__id, GetType (), null);
			// TransferLocalRef hands the new local reference to this peer, which takes ownership
			// of it; the code must not delete that reference itself afterwards.
			SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
			// Runs the Java constructor on the already allocated object. The handle has to be set
			// in the step before so that the object and its managed peer are linked before Java
			// code runs.
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}

		/// <summary>
		/// Each read is a fresh static Java call with no caching, so two reads can return different
		/// text.
		/// </summary>
		public static unsafe string CPUInfo {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent.util']/class[@name='Utility']/method[@name='getCPUInfo' and count(parameter)=0]"
			[Register ("getCPUInfo", "()Ljava/lang/String;", "")]
			get {
				// The "()Ljava/lang/String;" part selects the overload that takes nothing and
				// returns a Java string.
				const string __id = "getCPUInfo.()Ljava/lang/String;";
				// Returns a JNI local reference to the Java string, or a zero handle if Java
				// returned null.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				// Converts the Java string to a .NET string and, through TransferLocalRef, frees
				// the local reference in the same step.
				return JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		/// <summary>
		/// Reads a Java int on every access, without caching. ResetEventSeqNum below calls into the
		/// same Java class, so reads made before and after a reset need not agree.
		/// </summary>
		public static unsafe int EventSeqNum {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent.util']/class[@name='Utility']/method[@name='getEventSeqNum' and count(parameter)=0]"
			[Register ("getEventSeqNum", "()I", "")]
			get {
				// "()I" is the JNI signature for no arguments returning a 32-bit int, which maps
				// to the C# int here.
				const string __id = "getEventSeqNum.()I";
				return _members.StaticMethods.InvokeInt32Method (__id, null);
			}
		}

		/// <summary>
		/// Each read calls Java again and returns a JNI boolean mapped to bool; nothing is cached
		/// on the managed side.
		/// </summary>
		public static unsafe bool IsIsolatedProcess {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent.util']/class[@name='Utility']/method[@name='isIsolatedProcess' and count(parameter)=0]"
			[Register ("isIsolatedProcess", "()Z", "")]
			get {
				const string __id = "isIsolatedProcess.()Z";
				return _members.StaticMethods.InvokeBooleanMethod (__id, null);
			}
		}

		/// <summary>
		/// Each read calls into Java, so repeated reads can return different values; the value is a
		/// Java long, read as a 64-bit C# long.
		/// </summary>
		public static unsafe long NextTagId {
			// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent.util']/class[@name='Utility']/method[@name='getNextTagId' and count(parameter)=0]"
			[Register ("getNextTagId", "()J", "")]
			get {
				const string __id = "getNextTagId.()J";
				// "()J" means no arguments and a Java long result, which is why the Int64 invoke
				// is used.
				return _members.StaticMethods.InvokeInt64Method (__id, null);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent.util']/class[@name='Utility']/method[@name='devLog' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("devLog", "(Ljava/lang/String;Ljava/lang/String;)V", "")]
		public static unsafe void DevLog (string logTag, string logMessage)
		{
			// Each string argument becomes a JNI local reference; a null string gives a zero
			// handle, which Java receives as null.
			var native_logTag = global::Android.Runtime.JNIEnv.NewString (logTag);
			var native_logMessage = global::Android.Runtime.JNIEnv.NewString (logMessage);
			// The try starts only after both strings are converted, so the finally below deletes
			// exactly the references made above.
			try {
				// stackalloc keeps the argument array on the stack for this call only, so it needs
				// no cleanup and must not outlive the method.
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_logTag);
				__args [1] = new JniArgumentValue (native_logMessage);
				const string __id = "devLog.(Ljava/lang/String;Ljava/lang/String;)V";
				// Argument order in the array must follow the JNI signature, tag first and message
				// second; swapping them would pass the wrong strings without any error.
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				// Deleted in finally so the local references are released even when the Java call
				// throws; JNI local reference tables have limited room, which matters when logging
				// in a loop.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_logTag);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_logMessage);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent.util']/class[@name='Utility']/method[@name='devLog' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.Throwable']]"
		[Register ("devLog", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/Throwable;)V", "")]
		public static unsafe void DevLog (string logTag, string logMessage, global::Java.Lang.Throwable e)
		{
			// Same marshalling as the two-argument form, with a Java throwable added as a third
			// argument.
			var native_logTag = global::Android.Runtime.JNIEnv.NewString (logTag);
			var native_logMessage = global::Android.Runtime.JNIEnv.NewString (logMessage);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_logTag);
				__args [1] = new JniArgumentValue (native_logMessage);
				// A null throwable is sent as a zero handle, which Java sees as null. Otherwise
				// only the raw handle of the existing peer is passed, so no new local reference is
				// made and none is deleted for it below.
				__args [2] = new JniArgumentValue (e == null ? IntPtr.Zero : ((global::Java.Lang.Object) e).Handle);
				const string __id = "devLog.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/Throwable;)V";
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_logTag);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_logMessage);
				// The args array holds only the raw handle of e, which does not keep the managed
				// object reachable; KeepAlive stops it from being collected, and its Java
				// reference released, while the call is still running.
				global::System.GC.KeepAlive (e);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent.util']/class[@name='Utility']/method[@name='getAppTargetSdk' and count(parameter)=1 and parameter[1][@type='android.content.Context']]"
		[Register ("getAppTargetSdk", "(Landroid/content/Context;)I", "")]
		public static unsafe int GetAppTargetSdk (global::Android.Content.Context? context)
		{
			// No string is converted in this method, so the finally only has to keep the context
			// alive; there is no local reference to delete.
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				// A null context is passed to Java as null rather than rejected here; what Java
				// does with it is up to the called method.
				__args [0] = new JniArgumentValue (context == null ? IntPtr.Zero : ((global::Java.Lang.Object) context).Handle);
				const string __id = "getAppTargetSdk.(Landroid/content/Context;)I";
				return _members.StaticMethods.InvokeInt32Method (__id, __args);
			} finally {
				// Keeps the context reachable until Java has returned, because only its handle was
				// placed in the argument array.
				global::System.GC.KeepAlive (context);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent.util']/class[@name='Utility']/method[@name='isValidEventName' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='int']]"
		[Register ("isValidEventName", "(Ljava/lang/String;I)Z", "")]
		public static unsafe bool IsValidEventName (string eventName, int maxLen)
		{
			// The event name becomes a local reference; maxLen is passed by value below and needs
			// no cleanup.
			var native_eventName = global::Android.Runtime.JNIEnv.NewString (eventName);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_eventName);
				// maxLen is handed to Java unchanged. Zero or negative values are not checked on
				// this side.
				__args [1] = new JniArgumentValue (maxLen);
				const string __id = "isValidEventName.(Ljava/lang/String;I)Z";
				// "(Ljava/lang/String;I)Z" means a string and an int in, a boolean out; both the
				// overload lookup and the result type depend on this exact text.
				return _members.StaticMethods.InvokeBooleanMethod (__id, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_eventName);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent.util']/class[@name='Utility']/method[@name='parseFloat' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='float'] and parameter[4][@type='float']]"
		[Register ("parseFloat", "(Ljava/lang/String;Ljava/lang/String;FF)Ljava/lang/Float;", "")]
		public static unsafe global::Java.Lang.Float? ParseFloat (string floatName, string floatStr, float lowerLimit, float upperLimit)
		{
			// The first string is a name, the second the text to parse; both become local
			// references that are deleted in the finally.
			var native_floatName = global::Android.Runtime.JNIEnv.NewString (floatName);
			var native_floatStr = global::Android.Runtime.JNIEnv.NewString (floatStr);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (native_floatName);
				__args [1] = new JniArgumentValue (native_floatStr);
				// The two limits go over as Java floats in the order lower then upper; this
				// wrapper does not check that lower is at most upper.
				__args [2] = new JniArgumentValue (lowerLimit);
				__args [3] = new JniArgumentValue (upperLimit);
				const string __id = "parseFloat.(Ljava/lang/String;Ljava/lang/String;FF)Ljava/lang/Float;";
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// The Java method returns a boxed Float, so a null result comes back as a null
				// Java.Lang.Float here rather than as 0; callers must check for null before
				// reading the value.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Float> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				// Only the two string references made here are deleted; the result reference was
				// already taken over by the conversion above.
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_floatName);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_floatStr);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent.util']/class[@name='Utility']/method[@name='parseInt' and count(parameter)=5 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='int']]"
		[Register ("parseInt", "(Ljava/lang/String;Ljava/lang/String;III)I", "")]
		public static unsafe int ParseInt (string debugName, string value, int lowerLimit, int upperLimit, int defaultValue)
		{
			// Unlike ParseFloat and ParseLong, this overload returns a plain int, so the result
			// cannot be null and the caller always gets a number.
			var native_debugName = global::Android.Runtime.JNIEnv.NewString (debugName);
			var native_value = global::Android.Runtime.JNIEnv.NewString (value);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (native_debugName);
				__args [1] = new JniArgumentValue (native_value);
				__args [2] = new JniArgumentValue (lowerLimit);
				__args [3] = new JniArgumentValue (upperLimit);
				// Arguments are positional: lower limit, upper limit, then default value. Passing
				// them in another order still type-checks, since all three are int.
				__args [4] = new JniArgumentValue (defaultValue);
				const string __id = "parseInt.(Ljava/lang/String;Ljava/lang/String;III)I";
				return _members.StaticMethods.InvokeInt32Method (__id, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_debugName);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent.util']/class[@name='Utility']/method[@name='parseInt' and count(parameter)=6 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='int'] and parameter[6][@type='boolean']]"
		[Register ("parseInt", "(Ljava/lang/String;Ljava/lang/String;IIIZ)I", "")]
		public static unsafe int ParseInt (string debugName, string value, int lowerLimit, int upperLimit, int defaultValue, bool useDefaultValueForExceededLimit)
		{
			// Differs from the five-argument form only by the trailing flag, which goes to Java as
			// a JNI boolean; the signature string ends in "Z" to pick this overload.
			var native_debugName = global::Android.Runtime.JNIEnv.NewString (debugName);
			var native_value = global::Android.Runtime.JNIEnv.NewString (value);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue (native_debugName);
				__args [1] = new JniArgumentValue (native_value);
				__args [2] = new JniArgumentValue (lowerLimit);
				__args [3] = new JniArgumentValue (upperLimit);
				__args [4] = new JniArgumentValue (defaultValue);
				// The flag is passed through unchanged; how it changes the result is decided on
				// the Java side.
				__args [5] = new JniArgumentValue (useDefaultValueForExceededLimit);
				const string __id = "parseInt.(Ljava/lang/String;Ljava/lang/String;IIIZ)I";
				return _members.StaticMethods.InvokeInt32Method (__id, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_debugName);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent.util']/class[@name='Utility']/method[@name='parseInt' and count(parameter)=5 and parameter[1][@type='java.util.Map'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='int']]"
		[Register ("parseInt", "(Ljava/util/Map;Ljava/lang/String;III)I", "")]
		public static unsafe int ParseInt (global::System.Collections.Generic.IDictionary<string, string> map, string key, int lowerLimit, int upperLimit, int defaultValue)
		{
			// Turns the managed dictionary into a local reference to a Java Map so Java can look
			// up the key in it; that reference is deleted in the finally like the string ones.
			var native_map = global::Android.Runtime.JavaDictionary<string, string>.ToLocalJniHandle (map);
			var native_key = global::Android.Runtime.JNIEnv.NewString (key);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (native_map);
				__args [1] = new JniArgumentValue (native_key);
				__args [2] = new JniArgumentValue (lowerLimit);
				__args [3] = new JniArgumentValue (upperLimit);
				__args [4] = new JniArgumentValue (defaultValue);
				const string __id = "parseInt.(Ljava/util/Map;Ljava/lang/String;III)I";
				return _members.StaticMethods.InvokeInt32Method (__id, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_map);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_key);
				// Keeps the managed dictionary reachable until the call ends, since Java works
				// with a handle obtained from it.
				global::System.GC.KeepAlive (map);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent.util']/class[@name='Utility']/method[@name='parseInt' and count(parameter)=6 and parameter[1][@type='java.util.Map'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='int'] and parameter[4][@type='int'] and parameter[5][@type='int'] and parameter[6][@type='boolean']]"
		[Register ("parseInt", "(Ljava/util/Map;Ljava/lang/String;IIIZ)I", "")]
		public static unsafe int ParseInt (global::System.Collections.Generic.IDictionary<string, string> map, string key, int lowerLimit, int upperLimit, int defaultValue, bool useDefaultValueForExceededLimit)
		{
			// Same Map-based lookup as the overload above, plus the boolean flag at the end of the
			// argument list.
			var native_map = global::Android.Runtime.JavaDictionary<string, string>.ToLocalJniHandle (map);
			var native_key = global::Android.Runtime.JNIEnv.NewString (key);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [6];
				__args [0] = new JniArgumentValue (native_map);
				__args [1] = new JniArgumentValue (native_key);
				__args [2] = new JniArgumentValue (lowerLimit);
				__args [3] = new JniArgumentValue (upperLimit);
				__args [4] = new JniArgumentValue (defaultValue);
				// Sixth argument, matching the trailing "Z" in the signature; leaving it out would
				// mean a different id string and a different Java method.
				__args [5] = new JniArgumentValue (useDefaultValueForExceededLimit);
				const string __id = "parseInt.(Ljava/util/Map;Ljava/lang/String;IIIZ)I";
				return _members.StaticMethods.InvokeInt32Method (__id, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_map);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_key);
				global::System.GC.KeepAlive (map);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent.util']/class[@name='Utility']/method[@name='parseKeyValueString' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("parseKeyValueString", "(Ljava/lang/String;)Ljava/util/Map;", "")]
		public static unsafe global::System.Collections.Generic.IDictionary<string, string>? ParseKeyValueString (string keyValueString)
		{
			// Returns a Java Map of string to string wrapped as a managed dictionary, or null when
			// Java returns null.
			var native_keyValueString = global::Android.Runtime.JNIEnv.NewString (keyValueString);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_keyValueString);
				const string __id = "parseKeyValueString.(Ljava/lang/String;)Ljava/util/Map;";
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// FromJniHandle takes over the returned local reference; with a zero handle it
				// gives null, which is why the return type is nullable.
				return global::Android.Runtime.JavaDictionary<string, string>.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_keyValueString);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent.util']/class[@name='Utility']/method[@name='parseLong' and count(parameter)=4 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='long'] and parameter[4][@type='long']]"
		[Register ("parseLong", "(Ljava/lang/String;Ljava/lang/String;JJ)Ljava/lang/Long;", "")]
		public static unsafe global::Java.Lang.Long? ParseLong (string longName, string longStr, long lowerLimit, long upperLimit)
		{
			// Same pattern as ParseFloat with 64-bit values; a null Java Long becomes a null
			// result rather than 0.
			var native_longName = global::Android.Runtime.JNIEnv.NewString (longName);
			var native_longStr = global::Android.Runtime.JNIEnv.NewString (longStr);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [4];
				__args [0] = new JniArgumentValue (native_longName);
				__args [1] = new JniArgumentValue (native_longStr);
				__args [2] = new JniArgumentValue (lowerLimit);
				__args [3] = new JniArgumentValue (upperLimit);
				const string __id = "parseLong.(Ljava/lang/String;Ljava/lang/String;JJ)Ljava/lang/Long;";
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// Wraps the boxed Java Long returned by the call; because the local reference is
				// transferred, the wrapper owns it and it must not be deleted again.
				return global::Java.Lang.Object.GetObject<global::Java.Lang.Long> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_longName);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_longStr);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent.util']/class[@name='Utility']/method[@name='readStream' and count(parameter)=1 and parameter[1][@type='java.io.InputStream']]"
		[Register ("readStream", "(Ljava/io/InputStream;)[B", "")]
		public static unsafe byte[]? ReadStream (global::System.IO.Stream? @is)
		{
			// Wraps the managed stream as a Java InputStream local reference so Java can read from
			// it; the verbatim @is name is needed because is is a C# keyword.
			var native_is = global::Android.Runtime.InputStreamAdapter.ToLocalJniHandle (@is);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_is);
				const string __id = "readStream.(Ljava/io/InputStream;)[B";
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// GetArray with typeof(byte) turns the Java byte array into a managed array and
				// frees the local reference; a null Java array gives null.
				return (byte[]?) global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_is);
				// Java read through a handle tied to the stream, so the managed stream object is
				// kept reachable until the call has finished.
				global::System.GC.KeepAlive (@is);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent.util']/class[@name='Utility']/method[@name='resetEventSeqNum' and count(parameter)=0]"
		[Register ("resetEventSeqNum", "()V", "")]
		public static unsafe void ResetEventSeqNum ()
		{
			// Takes no arguments, so null is passed in place of an argument array; any effect on
			// EventSeqNum reads depends on the Java side.
			const string __id = "resetEventSeqNum.()V";
			_members.StaticMethods.InvokeVoidMethod (__id, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent.util']/class[@name='Utility']/method[@name='truncateString' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='int']]"
		[Register ("truncateString", "(Ljava/lang/String;I)Ljava/lang/String;", "")]
		public static unsafe string? TruncateString (string value, int maxLen)
		{
			// The input string becomes a local reference; maxLen is passed as a plain int with no
			// range check here.
			var native_value = global::Android.Runtime.JNIEnv.NewString (value);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_value);
				__args [1] = new JniArgumentValue (maxLen);
				const string __id = "truncateString.(Ljava/lang/String;I)Ljava/lang/String;";
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// A null Java result comes back as a null .NET string, and the returned local
				// reference is freed during the conversion.
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_value);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent.util']/class[@name='Utility']/method[@name='truncateWebRequest' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("truncateWebRequest", "(Ljava/lang/String;)Ljava/lang/String;", "")]
		public static unsafe string? TruncateWebRequest (string url)
		{
			// Single string in and string out; the result may be null, as the nullable return type
			// allows.
			var native_url = global::Android.Runtime.JNIEnv.NewString (url);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_url);
				const string __id = "truncateWebRequest.(Ljava/lang/String;)Ljava/lang/String;";
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// Converts the returned string and releases its local reference in one step
				// through TransferLocalRef.
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_url);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent.util']/class[@name='Utility']/method[@name='urlEncode' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
		[Register ("urlEncode", "(Ljava/lang/String;)Ljava/lang/String;", "")]
		public static unsafe string? UrlEncode (string? data)
		{
			// Unlike the other string wrappers, this parameter is declared nullable; a null value
			// is sent to Java as a zero handle.
			var native_data = global::Android.Runtime.JNIEnv.NewString (data);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (native_data);
				const string __id = "urlEncode.(Ljava/lang/String;)Ljava/lang/String;";
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Android.Runtime.JNIEnv.GetString (__rm.Handle, JniHandleOwnership.TransferLocalRef);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_data);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent.util']/class[@name='Utility']/method[@name='zlogD' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("zlogD", "(Ljava/lang/String;Ljava/lang/String;)V", "")]
		public static unsafe void ZlogD (string logTag, string logMessage)
		{
			// Same tag-and-message marshalling as DevLog, calling a different Java method. Only
			// the D and E variants here have an overload that also takes a throwable.
			var native_logTag = global::Android.Runtime.JNIEnv.NewString (logTag);
			var native_logMessage = global::Android.Runtime.JNIEnv.NewString (logMessage);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_logTag);
				__args [1] = new JniArgumentValue (native_logMessage);
				const string __id = "zlogD.(Ljava/lang/String;Ljava/lang/String;)V";
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_logTag);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_logMessage);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent.util']/class[@name='Utility']/method[@name='zlogD' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.Throwable']]"
		[Register ("zlogD", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/Throwable;)V", "")]
		public static unsafe void ZlogD (string logTag, string logMessage, global::Java.Lang.Throwable e)
		{
			// Three-argument form: tag and message as local references, the throwable passed by
			// its existing handle and kept alive in the finally.
			var native_logTag = global::Android.Runtime.JNIEnv.NewString (logTag);
			var native_logMessage = global::Android.Runtime.JNIEnv.NewString (logMessage);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_logTag);
				__args [1] = new JniArgumentValue (native_logMessage);
				// A null throwable goes to Java as null, so this overload can be called without an
				// exception object.
				__args [2] = new JniArgumentValue (e == null ? IntPtr.Zero : ((global::Java.Lang.Object) e).Handle);
				const string __id = "zlogD.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/Throwable;)V";
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_logTag);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_logMessage);
				global::System.GC.KeepAlive (e);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent.util']/class[@name='Utility']/method[@name='zlogE' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("zlogE", "(Ljava/lang/String;Ljava/lang/String;)V", "")]
		public static unsafe void ZlogE (string logTag, string logMessage)
		{
			// Two-string variant, with both local references deleted in the finally even if the
			// Java call throws.
			var native_logTag = global::Android.Runtime.JNIEnv.NewString (logTag);
			var native_logMessage = global::Android.Runtime.JNIEnv.NewString (logMessage);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_logTag);
				__args [1] = new JniArgumentValue (native_logMessage);
				const string __id = "zlogE.(Ljava/lang/String;Ljava/lang/String;)V";
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_logTag);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_logMessage);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent.util']/class[@name='Utility']/method[@name='zlogE' and count(parameter)=3 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String'] and parameter[3][@type='java.lang.Throwable']]"
		[Register ("zlogE", "(Ljava/lang/String;Ljava/lang/String;Ljava/lang/Throwable;)V", "")]
		public static unsafe void ZlogE (string logTag, string logMessage, global::Java.Lang.Throwable e)
		{
			// Throwable overload of ZlogE; only the two string references are deleted, and e is
			// kept alive until the call ends because only its raw handle was passed.
			var native_logTag = global::Android.Runtime.JNIEnv.NewString (logTag);
			var native_logMessage = global::Android.Runtime.JNIEnv.NewString (logMessage);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_logTag);
				__args [1] = new JniArgumentValue (native_logMessage);
				__args [2] = new JniArgumentValue (e == null ? IntPtr.Zero : ((global::Java.Lang.Object) e).Handle);
				const string __id = "zlogE.(Ljava/lang/String;Ljava/lang/String;Ljava/lang/Throwable;)V";
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_logTag);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_logMessage);
				global::System.GC.KeepAlive (e);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent.util']/class[@name='Utility']/method[@name='zlogI' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("zlogI", "(Ljava/lang/String;Ljava/lang/String;)V", "")]
		public static unsafe void ZlogI (string logTag, string logMessage)
		{
			// Has no throwable overload; marshalling and cleanup match the other two-string
			// wrappers.
			var native_logTag = global::Android.Runtime.JNIEnv.NewString (logTag);
			var native_logMessage = global::Android.Runtime.JNIEnv.NewString (logMessage);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_logTag);
				__args [1] = new JniArgumentValue (native_logMessage);
				const string __id = "zlogI.(Ljava/lang/String;Ljava/lang/String;)V";
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_logTag);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_logMessage);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.prisatix.android.agent.util']/class[@name='Utility']/method[@name='zlogW' and count(parameter)=2 and parameter[1][@type='java.lang.String'] and parameter[2][@type='java.lang.String']]"
		[Register ("zlogW", "(Ljava/lang/String;Ljava/lang/String;)V", "")]
		public static unsafe void ZlogW (string logTag, string logMessage)
		{
			// Last of the logging wrappers, and also without a throwable overload; both string
			// references are released in the finally.
			var native_logTag = global::Android.Runtime.JNIEnv.NewString (logTag);
			var native_logMessage = global::Android.Runtime.JNIEnv.NewString (logMessage);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_logTag);
				__args [1] = new JniArgumentValue (native_logMessage);
				const string __id = "zlogW.(Ljava/lang/String;Ljava/lang/String;)V";
				_members.StaticMethods.InvokeVoidMethod (__id, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_logTag);
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_logMessage);
			}
		}
	}
}
