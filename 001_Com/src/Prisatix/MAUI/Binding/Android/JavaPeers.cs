// Java types of the agent that the bound members name, in the binding generator's form: the
// handle constructor only, as none of their own members is bound.
using System;
using Android.Runtime;
using Java.Interop;

namespace Prisatix.MAUI.Binding.Android {

	[global::Android.Runtime.Register ("com/prisatix/android/agent/DTXAction", "", "Prisatix.MAUI.Binding.Android.IDTXActionInvoker")]
	public partial interface IDTXAction : IJavaObject, IJavaPeerable {
	}

	[global::Android.Runtime.Register ("com/prisatix/android/agent/UserActionModifier", "", "Prisatix.MAUI.Binding.Android.IUserActionModifierInvoker")]
	public partial interface IUserActionModifier : IJavaObject, IJavaPeerable {
	}

	[global::Android.Runtime.Register ("com/prisatix/android/agent/WebRequestTiming", DoNotGenerateAcw=true)]
	public partial class WebRequestTiming : global::Java.Lang.Object {
		/// <summary>
		/// WebRequestTiming is bound by name only. The handle constructor lets the runtime wrap a
		/// Java instance, and with no public constructor managed code cannot create one.
		/// </summary>
		protected WebRequestTiming (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	[global::Android.Runtime.Register ("com/prisatix/android/agent/CalloutTable", DoNotGenerateAcw=true)]
	public partial class CalloutTable : global::Java.Lang.Object {
		/// <summary>
		/// As for each peer here, transfer says whether the base class takes over javaReference
		/// (TransferLocalRef) or leaves it to the caller (DoNotTransfer).
		/// </summary>
		protected CalloutTable (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	[global::Android.Runtime.Register ("com/prisatix/android/agent/CustomSegment", DoNotGenerateAcw=true)]
	public partial class CustomSegment : global::Java.Lang.Object {
		/// <summary>
		/// Events.Eventsapi.CustomSegment derives from this type, so its handle constructor chains
		/// to this one.
		/// </summary>
		protected CustomSegment (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	[global::Android.Runtime.Register ("com/prisatix/android/agent/BasicSegment", DoNotGenerateAcw=true)]
	public partial class BasicSegment : global::Java.Lang.Object {
		protected BasicSegment (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::Android.Runtime.Register ("com/prisatix/android/agent/BasicSegment$UpdatableDataGenerator", DoNotGenerateAcw=true)]
		public partial class UpdatableDataGenerator : global::Java.Lang.Object {
			/// <summary>
			/// The $ in the registered name is how JNI names a nested Java class, and the managed
			/// nesting mirrors it.
			/// </summary>
			protected UpdatableDataGenerator (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}
	}

	public partial class GuardedEventDispatcher {

		[global::Android.Runtime.Register ("com/prisatix/android/agent/GuardedEventDispatcher$GuardedOperation", "", "Prisatix.MAUI.Binding.Android.GuardedEventDispatcher/IGuardedOperationInvoker")]
		public partial interface IGuardedOperation : IJavaObject, IJavaPeerable {
		}
	}
}

namespace Prisatix.MAUI.Binding.Android.Conf {

	[global::Android.Runtime.Register ("com/prisatix/android/agent/conf/Configuration", DoNotGenerateAcw=true)]
	public partial class Configuration : global::Java.Lang.Object {
		/// <summary>
		/// The runtime uses this when it wraps a Configuration that came from Java. The public
		/// constructor below is the one Agent.Start calls to make a new Java object.
		/// </summary>
		protected Configuration (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Caches the JNI class and the method and field IDs this type looks up by signature.
		/// typeof(Configuration) marks it as the declaring type, which StartCreateInstance compares
		/// the runtime type with.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/prisatix/android/agent/conf/Configuration", typeof (Configuration));

		/// <summary>
		/// Overriding JniPeerMembers makes calls that the base class routes through it resolve
		/// against the Configuration Java class instead of java.lang.Object.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.prisatix.android.agent.conf']/class[@name='Configuration']/constructor[@name='Configuration' and count(parameter)=0]"
		[Register (".ctor", "()V", "")]
		public unsafe Configuration () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			const string __id = "()V";

			// Handle is already set when the peer was bound to a Java object before this body
			// runs, as when the runtime activates a managed subclass for an object Java created.
			// Returning then avoids making a second Java object.
			if (((global::Java.Lang.Object) this).Handle != IntPtr.Zero)
				return;

			// When the runtime type is Configuration itself, this calls the Java no-argument
			// constructor "()V". For a managed subclass it instead allocates that subclass's Java
			// class without running a constructor yet.
			var __r = _members.InstanceMethods.StartCreateInstance (__id, ((object) this).GetType (), null);
			// The call returns a local reference. TransferLocalRef lets the peer turn it into its
			// own global reference and release the local one, so the peer outlives this JNI frame.
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			// For a managed subclass this runs the Java constructor on the object allocated by
			// StartCreateInstance. For Configuration itself the object is already built.
			_members.InstanceMethods.FinishCreateInstance (__id, this, null);
		}
	}

	[global::Android.Runtime.Register ("com/prisatix/android/agent/conf/DataCollectionLevel", DoNotGenerateAcw=true)]
	public partial class DataCollectionLevel : global::Java.Lang.Object {
		protected DataCollectionLevel (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Lookups for the DataCollectionLevel Java class. The three static field reads below go
		/// through its StaticFields.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/prisatix/android/agent/conf/DataCollectionLevel", typeof (DataCollectionLevel));

		[global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.prisatix.android.agent.conf']/class[@name='DataCollectionLevel']/field[@name='OFF']"
		[Register ("OFF")]
		public static DataCollectionLevel Off {
			get {
				// The field ID is the Java field name, a dot and its JNI type descriptor. The
				// descriptor must match the Java field's type for the lookup to succeed.
				const string __id = "OFF.Lcom/prisatix/android/agent/conf/DataCollectionLevel;";

				// Each get reads the Java static field again and stores no value in a managed
				// field, so every use of Off costs a JNI call.
				var __v = _members.StaticFields.GetObjectValue (__id);
				// GetObject returns the peer already registered for that Java object when there is
				// one, and otherwise wraps the object through the handle constructor.
				// TransferLocalRef hands it the local reference from GetObjectValue.
				return global::Java.Lang.Object.GetObject<DataCollectionLevel> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.prisatix.android.agent.conf']/class[@name='DataCollectionLevel']/field[@name='PERFORMANCE']"
		[Register ("PERFORMANCE")]
		public static DataCollectionLevel Performance {
			get {
				// Agent.ApplyUserPrivacyOptions maps DataCollectionLevel.Performance here. That
				// choice reads the PERFORMANCE field and assigns the resulting peer to the
				// binding's static Prisatix.DataCollectionLevel.
				const string __id = "PERFORMANCE.Lcom/prisatix/android/agent/conf/DataCollectionLevel;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<DataCollectionLevel> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}

		// Metadata.xml XPath field reference: path="/api/package[@name='com.prisatix.android.agent.conf']/class[@name='DataCollectionLevel']/field[@name='USER_BEHAVIOR']"
		[Register ("USER_BEHAVIOR")]
		public static DataCollectionLevel UserBehavior {
			get {
				// Agent maps Off and Performance explicitly and sends any other value,
				// UserBehavior included, to this field.
				const string __id = "USER_BEHAVIOR.Lcom/prisatix/android/agent/conf/DataCollectionLevel;";

				var __v = _members.StaticFields.GetObjectValue (__id);
				return global::Java.Lang.Object.GetObject<DataCollectionLevel> (__v.Handle, JniHandleOwnership.TransferLocalRef);
			}
		}
	}

	[global::Android.Runtime.Register ("com/prisatix/android/agent/conf/UserPrivacyOptions", DoNotGenerateAcw=true)]
	public partial class UserPrivacyOptions : global::Java.Lang.Object {
		protected UserPrivacyOptions (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	[global::Android.Runtime.Register ("com/prisatix/android/agent/conf/ServerConfiguration", DoNotGenerateAcw=true)]
	public partial class ServerConfiguration : global::Java.Lang.Object {
		/// <summary>
		/// ServerConfiguration and its Builder have only handle constructors, so the builders taken
		/// by IServerConfigurationParser's methods can only come from Java.
		/// </summary>
		protected ServerConfiguration (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::Android.Runtime.Register ("com/prisatix/android/agent/conf/ServerConfiguration$Builder", DoNotGenerateAcw=true)]
		public partial class Builder : global::Java.Lang.Object {
			protected Builder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}
	}

	[global::Android.Runtime.Register ("com/prisatix/android/agent/conf/ReplayConfiguration", DoNotGenerateAcw=true)]
	public partial class ReplayConfiguration : global::Java.Lang.Object {
		protected ReplayConfiguration (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::Android.Runtime.Register ("com/prisatix/android/agent/conf/ReplayConfiguration$Builder", DoNotGenerateAcw=true)]
		public partial class Builder : global::Java.Lang.Object {
			protected Builder (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
		}
	}

	[global::Android.Runtime.Register ("com/prisatix/android/agent/conf/PrivacyRules", DoNotGenerateAcw=true)]
	public partial class PrivacyRules : global::Java.Lang.Object {
		protected PrivacyRules (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	[global::Android.Runtime.Register ("com/prisatix/android/agent/conf/AgentMode", DoNotGenerateAcw=true)]
	public partial class AgentMode : global::Java.Lang.Object {
		/// <summary>
		/// AgentMode is taken by IServerConfigurationParser.FromMap and is bound with no members of
		/// its own.
		/// </summary>
		protected AgentMode (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	[global::Android.Runtime.Register ("com/prisatix/android/agent/conf/ServerConfigurationParser", "", "Prisatix.MAUI.Binding.Android.Conf.IServerConfigurationParserInvoker")]
	public partial interface IServerConfigurationParser : IJavaObject, IJavaPeerable {
		/// <summary>
		/// The third Register argument names the connector, the handler and invoker type the
		/// runtime uses to pass a Java call to a managed implementation of this interface. The JNI
		/// signature must match the Java method, which takes a ServerConfiguration and a String and
		/// returns a ServerConfiguration.
		/// </summary>
		[Register ("fromJSON", "(Lcom/prisatix/android/agent/conf/ServerConfiguration;Ljava/lang/String;)Lcom/prisatix/android/agent/conf/ServerConfiguration;", "GetFromJSON_Lcom_prisatix_android_agent_conf_ServerConfiguration_Ljava_lang_String_Handler:Prisatix.MAUI.Binding.Android.Conf.IServerConfigurationParserInvoker, Prisatix.MAUI.Binding.Android")]
		ServerConfiguration FromJSON (ServerConfiguration oldConfiguration, string json);

		/// <summary>
		/// The Java parameter is a raw java.util.Map, and the binding presents it as
		/// IDictionary&lt;string, string&gt;, so managed callers and implementers see string keys
		/// and values.
		/// </summary>
		[Register ("fromMap", "(Ljava/util/Map;Lcom/prisatix/android/agent/conf/AgentMode;)Lcom/prisatix/android/agent/conf/ServerConfiguration;", "GetFromMap_Ljava_util_Map_Lcom_prisatix_android_agent_conf_AgentMode_Handler:Prisatix.MAUI.Binding.Android.Conf.IServerConfigurationParserInvoker, Prisatix.MAUI.Binding.Android")]
		ServerConfiguration FromMap (global::System.Collections.Generic.IDictionary<string, string> keyValueString, AgentMode agentMode);

		/// <summary>
		/// The signature ends in V, so the method returns nothing. Any result can only reach the
		/// caller through the objects passed in.
		/// </summary>
		[Register ("parseAppConfigV3", "(Lcom/prisatix/android/agent/conf/ServerConfiguration$Builder;Lcom/prisatix/android/agent/conf/ReplayConfiguration$Builder;Lorg/json/JSONObject;)V", "GetParseAppConfigV3_Lcom_prisatix_android_agent_conf_ServerConfiguration_Builder_Lcom_prisatix_android_agent_conf_ReplayConfiguration_Builder_Lorg_json_JSONObject_Handler:Prisatix.MAUI.Binding.Android.Conf.IServerConfigurationParserInvoker, Prisatix.MAUI.Binding.Android")]
		void ParseAppConfigV3 (ServerConfiguration.Builder serverConfigBuilder, ReplayConfiguration.Builder replayConfigBuilder, global::Org.Json.JSONObject appConfigJson);

		/// <summary>
		/// Same connector scheme: before the colon is the static handler getter, and after it come
		/// the invoker type and the assembly that holds it.
		/// </summary>
		[Register ("parseDynamicConfigV3", "(Lcom/prisatix/android/agent/conf/ServerConfiguration$Builder;Lorg/json/JSONObject;)V", "GetParseDynamicConfigV3_Lcom_prisatix_android_agent_conf_ServerConfiguration_Builder_Lorg_json_JSONObject_Handler:Prisatix.MAUI.Binding.Android.Conf.IServerConfigurationParserInvoker, Prisatix.MAUI.Binding.Android")]
		void ParseDynamicConfigV3 (ServerConfiguration.Builder serverConfigBuilder, global::Org.Json.JSONObject dynamicConfigJson);

		/// <summary>
		/// Takes the same two builders as ParseAppConfigV3 but a different JSON object. A change to
		/// either signature needs the matching Register string changed with it.
		/// </summary>
		[Register ("parseMobileAgentConfigV3", "(Lcom/prisatix/android/agent/conf/ServerConfiguration$Builder;Lcom/prisatix/android/agent/conf/ReplayConfiguration$Builder;Lorg/json/JSONObject;)V", "GetParseMobileAgentConfigV3_Lcom_prisatix_android_agent_conf_ServerConfiguration_Builder_Lcom_prisatix_android_agent_conf_ReplayConfiguration_Builder_Lorg_json_JSONObject_Handler:Prisatix.MAUI.Binding.Android.Conf.IServerConfigurationParserInvoker, Prisatix.MAUI.Binding.Android")]
		void ParseMobileAgentConfigV3 (ServerConfiguration.Builder serverConfigBuilder, ReplayConfiguration.Builder replayConfigBuilder, global::Org.Json.JSONObject agentJsonObject);
	}
}

namespace Prisatix.MAUI.Binding.Android.Crash {

	[global::Android.Runtime.Register ("com/prisatix/android/agent/crash/PlatformType", DoNotGenerateAcw=true)]
	public partial class PlatformType : global::Java.Lang.Object {
		protected PlatformType (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}

namespace Prisatix.MAUI.Binding.Android.Data {

	[global::Android.Runtime.Register ("com/prisatix/android/agent/data/Session", DoNotGenerateAcw=true)]
	public partial class Session : global::Java.Lang.Object {
		/// <summary>
		/// Session is bound without members. The handle constructor is what lets a Java Session
		/// reach managed code.
		/// </summary>
		protected Session (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}

namespace Prisatix.MAUI.Binding.Android.DB {

	[global::Android.Runtime.Register ("com/prisatix/android/agent/db/EventsDbHelper", DoNotGenerateAcw=true)]
	public partial class EventsDbHelper : global::Java.Lang.Object {
		protected EventsDbHelper (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	[global::Android.Runtime.Register ("com/prisatix/android/agent/db/ParmDbHelper", DoNotGenerateAcw=true)]
	public partial class ParmDbHelper : global::Java.Lang.Object {
		protected ParmDbHelper (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	[global::Android.Runtime.Register ("com/prisatix/android/agent/db/MonitoringDataEntity", DoNotGenerateAcw=true)]
	public partial class MonitoringDataEntity : global::Java.Lang.Object {
		protected MonitoringDataEntity (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}
}

namespace Prisatix.MAUI.Binding.Android.Events.Eventsapi {

	[global::Android.Runtime.Register ("com/prisatix/android/agent/CustomSegment", DoNotGenerateAcw=true)]
	public partial class CustomSegment : global::Prisatix.MAUI.Binding.Android.CustomSegment {
		/// <summary>
		/// Registered under the same Java class as the base CustomSegment it derives from, so both
		/// managed types stand for com/prisatix/android/agent/CustomSegment.
		/// </summary>
		protected CustomSegment (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	[global::Android.Runtime.Register ("com/prisatix/android/agent/events/eventsapi/EnrichmentAttribute", DoNotGenerateAcw=true)]
	public partial class EnrichmentAttribute : global::Java.Lang.Object {
		protected EnrichmentAttribute (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	[global::Android.Runtime.Register ("com/prisatix/android/agent/events/eventsapi/EventMetricsAggregator", DoNotGenerateAcw=true)]
	public partial class EventMetricsAggregator : global::Java.Lang.Object {
		protected EventMetricsAggregator (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}
	}

	[global::Android.Runtime.Register ("com/prisatix/android/agent/events/eventsapi/AttributeFilter", "", "Prisatix.MAUI.Binding.Android.Events.Eventsapi.IAttributeFilterInvoker")]
	public partial interface IAttributeFilter : IJavaObject, IJavaPeerable {
		/// <summary>
		/// Z in the signature is a Java boolean. A managed implementation returns it through the
		/// connector named in the third argument.
		/// </summary>
		[Register ("keepAttribute", "(Ljava/lang/String;)Z", "GetKeepAttribute_Ljava_lang_String_Handler:Prisatix.MAUI.Binding.Android.Events.Eventsapi.IAttributeFilterInvoker, Prisatix.MAUI.Binding.Android")]
		bool KeepAttribute (string p0);
	}
}
