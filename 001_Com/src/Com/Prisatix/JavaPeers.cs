// Java types of the agent that the bound Com.Prisatix interfaces name, in the binding generator's form: the
// handle constructor only, as none of their own members is bound.
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Prisatix.Agent.Common.Connectivity {

	[global::Android.Runtime.Register ("com/prisatix/agent/common/connectivity/NetworkType", DoNotGenerateAcw=true)]
	public partial class NetworkType : global::Java.Lang.Object {
		/// <summary>
		/// The runtime calls this handle constructor when a Java NetworkType reference reaches
		/// managed code with no peer yet. It wraps that reference in a managed object.
		/// </summary>
		protected NetworkType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}

namespace Com.Prisatix.Agent.Storage.Preference {

	[global::Android.Runtime.Register ("com/prisatix/agent/storage/preference/ServerConfigurationV4", DoNotGenerateAcw=true)]
	public partial class ServerConfigurationV4 : global::Java.Lang.Object {
		/// <summary>
		/// transfer tells the base class what to do with javaReference. TransferLocalRef takes the
		/// local reference over, and DoNotTransfer leaves it to the caller.
		/// </summary>
		protected ServerConfigurationV4 (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}

namespace Com.Prisatix.Agent.Metrics {

	[global::Android.Runtime.Register ("com/prisatix/agent/metrics/AppVersion", DoNotGenerateAcw=true)]
	public partial class AppVersion : global::Java.Lang.Object {
		/// <summary>
		/// Being protected, this constructor lets managed code wrap Java AppVersion objects but not
		/// create them. They can only come from the Java side.
		/// </summary>
		protected AppVersion (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}

namespace Com.Prisatix.Android.Agent.Measurement {

	[global::Android.Runtime.Register ("com/prisatix/android/agent/measurement/MeasurementPoint", DoNotGenerateAcw=true)]
	public partial class MeasurementPoint : global::Java.Lang.Object {
		/// <summary>
		/// DoNotGenerateAcw=true tells the build to make no Java wrapper class for this type. The
		/// Java class named in Register already exists and is used as it is.
		/// </summary>
		protected MeasurementPoint (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}

namespace Com.Prisatix.Android.Agent.Mixed {

	[global::Android.Runtime.Register ("com/prisatix/android/agent/mixed/WebRequestTraceContext", DoNotGenerateAcw=true)]
	public partial class WebRequestTraceContext : global::Java.Lang.Object {
		/// <summary>
		/// Without this constructor the runtime could not make a peer for a WebRequestTraceContext
		/// handed over from Java, and wrapping it would fail.
		/// </summary>
		protected WebRequestTraceContext (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}

namespace Com.Prisatix.Android.Useraction {

	[global::Android.Runtime.Register ("com/prisatix/android/useraction/UserAction", "", "Com.Prisatix.Android.Useraction.IUserActionInvoker")]
	public partial interface IUserAction : IJavaObject, IJavaPeerable {
	}

	[global::Android.Runtime.Register ("com/prisatix/android/useraction/DTXAutoActionWrapper", DoNotGenerateAcw=true)]
	public partial class DTXAutoActionWrapper : global::Java.Lang.Object {
		/// <summary>
		/// The Register name must match the Java class path exactly, with slashes, because the
		/// runtime uses it to choose this type as the peer for a reference of that class.
		/// </summary>
		protected DTXAutoActionWrapper (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	[global::Android.Runtime.Register ("com/prisatix/android/useraction/LifecyclePlaceholderSegment", DoNotGenerateAcw=true)]
	public partial class LifecyclePlaceholderSegment : global::Java.Lang.Object {
		/// <summary>
		/// The base class holds the Java object through its handle for as long as this peer lives.
		/// The constructor itself makes no JNI call.
		/// </summary>
		protected LifecyclePlaceholderSegment (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	[global::Android.Runtime.Register ("com/prisatix/android/useraction/AppStartPlaceholderSegment", DoNotGenerateAcw=true)]
	public partial class AppStartPlaceholderSegment : global::Java.Lang.Object {
		/// <summary>
		/// Disposing the peer releases its reference to the Java object, not the Java object
		/// itself.
		/// </summary>
		protected AppStartPlaceholderSegment (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}

namespace Com.Prisatix.Android.Lifecycle {

	[global::Android.Runtime.Register ("com/prisatix/android/lifecycle/LifecycleController", DoNotGenerateAcw=true)]
	public partial class LifecycleController : global::Java.Lang.Object {
		/// <summary>
		/// No field or method of LifecycleController is bound, so a peer can only be passed back to
		/// Java or used through the Java.Lang.Object members.
		/// </summary>
		protected LifecycleController (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}

namespace Com.Prisatix.Android.Lifecycle.Event {

	[global::Android.Runtime.Register ("com/prisatix/android/lifecycle/event/LifecycleEvent", DoNotGenerateAcw=true)]
	public partial class LifecycleEvent : global::Java.Lang.Object {
		/// <summary>
		/// When the same Java object crosses into managed code again, the runtime can return the
		/// peer it already made instead of calling this constructor.
		/// </summary>
		protected LifecycleEvent (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}

namespace Com.Prisatix.Android.Lifecycle.Appstart {

	[global::Android.Runtime.Register ("com/prisatix/android/lifecycle/appstart/AppStartAction", DoNotGenerateAcw=true)]
	public partial class AppStartAction : global::Java.Lang.Object {
		/// <summary>
		/// A Java AppStartAction reaches managed code only as a value of some bound member whose
		/// type is this class. It is wrapped through this constructor.
		/// </summary>
		protected AppStartAction (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	[global::Android.Runtime.Register ("com/prisatix/android/lifecycle/appstart/ApplicationStartMonitor", DoNotGenerateAcw=true)]
	public partial class ApplicationStartMonitor : global::Java.Lang.Object {
		protected ApplicationStartMonitor (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}

namespace Com.Prisatix.Android.Lifecycle.Activitytracking.Metrics {

	[global::Android.Runtime.Register ("com/prisatix/android/lifecycle/activitytracking/metrics/ScreenMetrics", DoNotGenerateAcw=true)]
	public partial class ScreenMetrics : global::Java.Lang.Object {
		/// <summary>
		/// Like every peer in this file, ScreenMetrics has nothing but this constructor, so it
		/// carries no behaviour of its own beyond Java.Lang.Object.
		/// </summary>
		protected ScreenMetrics (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}

namespace Com.Prisatix.Android.Lifecycle.Callback {

	[global::Android.Runtime.Register ("com/prisatix/android/lifecycle/callback/ComponentIdentity", DoNotGenerateAcw=true)]
	public partial class ComponentIdentity : global::Java.Lang.Object {
		protected ComponentIdentity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}

namespace Com.Prisatix.Android.Ragetap.Detection {

	[global::Android.Runtime.Register ("com/prisatix/android/ragetap/detection/RageTap", DoNotGenerateAcw=true)]
	public partial class RageTap : global::Java.Lang.Object {
		/// <summary>
		/// A RageTap peer is never built by managed code. The runtime calls this constructor with
		/// the reference and the ownership mode it was given.
		/// </summary>
		protected RageTap (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}
