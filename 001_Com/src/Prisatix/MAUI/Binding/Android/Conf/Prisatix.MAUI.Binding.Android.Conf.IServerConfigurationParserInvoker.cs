/*
 * Lets managed code call a Java object that implements the ServerConfigurationParser interface,
 * and lets Java call back into a managed implementation of that interface. Calls made from managed
 * code resolve a JNI method ID against the wrapped instance's runtime class, pack the arguments
 * into a JValue array and invoke the Java method. Calls coming in from Java land on the static n_
 * methods, which wrap each raw handle in a managed peer, forward to the interface method and hand
 * any result back as a local reference. The constructor must run Validate and capture class_ref
 * before any method call, because every method ID lookup reads class_ref, and Dispose releases
 * that reference.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using Android.Runtime;
using Java.Interop;
using Org.Json;

namespace Prisatix.MAUI.Binding.Android.Conf;

/// <summary>
/// Maps this managed type onto the Java interface's JNI name, and no Java wrapper class is produced
/// for it.
/// </summary>
[global::Android.Runtime.RegisterAttribute("com/prisatix/android/agent/conf/ServerConfigurationParser", DoNotGenerateAcw=true)]
internal class IServerConfigurationParserInvoker : global::Java.Lang.Object, global::Prisatix.MAUI.Binding.Android.Conf.IServerConfigurationParser {

	/// <summary>
	/// Shared peer metadata for the Java interface type. It is static, so every invoker instance
	/// uses the same lookup.
	/// </summary>
	static readonly JniPeerMembers _members = new XAPeerMembers ("com/prisatix/android/agent/conf/ServerConfigurationParser", typeof (IServerConfigurationParserInvoker));

	/// <summary>
	/// Handle of the interface class itself, as opposed to the implementing class. It is used only
	/// by Validate's instance-of check.
	/// </summary>
	static IntPtr java_class_ref {
		get { return _members.JniPeerType.PeerReference.Handle; }
	}

	/// <summary>
	/// Global reference to the runtime class of the wrapped Java object. All method IDs are looked
	/// up on it, and it stays non-zero until Dispose clears it.
	/// </summary>
	IntPtr class_ref;

	/// <summary>
	/// Returns an existing or new managed peer for a raw handle, and passes the caller's ownership
	/// choice through unchanged.
	/// </summary>
	[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
	public static new IServerConfigurationParser? GetObject (IntPtr handle, JniHandleOwnership transfer)
	{
		return global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.Conf.IServerConfigurationParser> (handle, transfer);
	}

	/// <summary>
	/// Runs inside the base constructor argument, so a handle whose object does not implement the
	/// interface throws InvalidCastException before the base class takes ownership of it.
	/// </summary>
	static IntPtr Validate (IntPtr handle)
	{
		if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
			throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
					JNIEnv.GetClassNameFromInstance (handle), "com.prisatix.android.agent.conf.ServerConfigurationParser"));
		return handle;
	}

	/// <summary>
	/// Releases the per-instance class reference before the base class disposes the Java object
	/// handle.
	/// </summary>
	protected override void Dispose (bool disposing)
	{
		if (this.class_ref != IntPtr.Zero)
			JNIEnv.DeleteGlobalRef (this.class_ref);
		// Zeroing after the delete means a second Dispose call skips DeleteGlobalRef instead of
		// freeing the same reference twice.
		this.class_ref = IntPtr.Zero;
		base.Dispose (disposing);
	}

	/// <summary>
	/// Points the base class at the interface's shared peer members.
	/// </summary>
	[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
	public override global::Java.Interop.JniPeerMembers JniPeerMembers => _members;

	/// <summary>
	/// Reports the implementing object's runtime class rather than the static interface class.
	/// </summary>
	[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
	protected override IntPtr ThresholdClass => this.class_ref;

	/// <summary>
	/// Reports the managed type recorded in _members.
	/// </summary>
	[global::System.Diagnostics.DebuggerBrowsableAttribute (global::System.Diagnostics.DebuggerBrowsableState.Never)]
	[global::System.ComponentModel.EditorBrowsableAttribute (global::System.ComponentModel.EditorBrowsableState.Never)]
	protected override global::System.Type ThresholdType => _members.ManagedPeerType;

	/// <summary>
	/// Wraps an existing Java object handle. Ownership follows the transfer argument.
	/// </summary>
	public IServerConfigurationParserInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
	{
		// GetObjectClass yields a local reference, which lasts only for the current JNI frame. It
		// is promoted to a global reference so it can be used for later method lookups, then the
		// local copy is deleted at once.
		IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
		this.class_ref = JNIEnv.NewGlobalRef (local_ref);
		JNIEnv.DeleteLocalRef (local_ref);
	}

	/// <summary>
	/// Cached delegate that Java's fromJSON is routed through. It is created on first request and
	/// reused afterwards.
	/// </summary>
	static Delegate? cb_fromJSON_Lcom_prisatix_android_agent_conf_ServerConfiguration_Ljava_lang_String_;
#pragma warning disable 0169
	/// <summary>
	/// Lazily builds the callback delegate. The cast selects the marshal delegate type that matches
	/// n_FromJSON's parameters: two object arguments and an object result.
	/// </summary>
	static Delegate GetFromJSON_Lcom_prisatix_android_agent_conf_ServerConfiguration_Ljava_lang_String_Handler ()
	{
		if (cb_fromJSON_Lcom_prisatix_android_agent_conf_ServerConfiguration_Ljava_lang_String_ == null)
			cb_fromJSON_Lcom_prisatix_android_agent_conf_ServerConfiguration_Ljava_lang_String_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n_FromJSON_Lcom_prisatix_android_agent_conf_ServerConfiguration_Ljava_lang_String_);
		return cb_fromJSON_Lcom_prisatix_android_agent_conf_ServerConfiguration_Ljava_lang_String_;
	}

	/// <summary>
	/// Entry point when Java calls fromJSON on a managed implementation. Each argument handle is
	/// borrowed from Java, so DoNotTransfer leaves its ownership with the caller.
	/// </summary>
	static IntPtr n_FromJSON_Lcom_prisatix_android_agent_conf_ServerConfiguration_Ljava_lang_String_ (IntPtr jnienv, IntPtr native__this, IntPtr native_oldConfiguration, IntPtr native_json)
	{
		// The null-forgiving operator assumes the receiver handle always maps to a managed
		// implementation of the interface.
		global::Prisatix.MAUI.Binding.Android.Conf.IServerConfigurationParser __this = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.Conf.IServerConfigurationParser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		global::Prisatix.MAUI.Binding.Android.Conf.ServerConfiguration? oldConfiguration = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.Conf.ServerConfiguration> (native_oldConfiguration, JniHandleOwnership.DoNotTransfer);
		// Copies the Java string into a managed string. A null handle gives a null json.
		string? json = JNIEnv.GetString (native_json, JniHandleOwnership.DoNotTransfer);
		global::Prisatix.MAUI.Binding.Android.Conf.ServerConfiguration? __ret = __this.FromJSON (oldConfiguration, json);
		// Turns the managed result into a fresh local reference that Java receives as the return
		// value.
		return JNIEnv.ToLocalJniHandle (__ret);
	}
#pragma warning restore 0169

	/// <summary>
	/// Method ID for fromJSON. It is an instance field because it is resolved against this object's
	/// own class_ref. It is zero until the first call.
	/// </summary>
	IntPtr id_fromJSON_Lcom_prisatix_android_agent_conf_ServerConfiguration_Ljava_lang_String_;
	/// <summary>
	/// Calls the Java fromJSON. The signature takes a ServerConfiguration and a String and returns
	/// a ServerConfiguration, so slot 0 holds oldConfiguration and slot 1 holds the new Java
	/// string.
	/// </summary>
	public unsafe global::Prisatix.MAUI.Binding.Android.Conf.ServerConfiguration? FromJSON (global::Prisatix.MAUI.Binding.Android.Conf.ServerConfiguration? oldConfiguration, string? json)
	{
		if (id_fromJSON_Lcom_prisatix_android_agent_conf_ServerConfiguration_Ljava_lang_String_ == IntPtr.Zero)
			id_fromJSON_Lcom_prisatix_android_agent_conf_ServerConfiguration_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "fromJSON", "(Lcom/prisatix/android/agent/conf/ServerConfiguration;Ljava/lang/String;)Lcom/prisatix/android/agent/conf/ServerConfiguration;");
		// Creates a Java string that this method owns. It must stay alive until CallObjectMethod
		// returns, which is why it is deleted only afterwards.
		IntPtr native_json = JNIEnv.NewString (json);
		JValue* __args = stackalloc JValue [2];
		// A null configuration is passed as a zero handle, which Java sees as null. The cast to
		// Java.Lang.Object is needed to reach Handle.
		__args [0] = new JValue (oldConfiguration == null ? IntPtr.Zero : ((global::Java.Lang.Object) oldConfiguration).Handle);
		__args [1] = new JValue (native_json);
		// TransferLocalRef gives the returned local reference to the managed wrapper, so this
		// method does not delete it itself.
		global::Prisatix.MAUI.Binding.Android.Conf.ServerConfiguration? __ret = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.Conf.ServerConfiguration> (JNIEnv.CallObjectMethod  (Handle, id_fromJSON_Lcom_prisatix_android_agent_conf_ServerConfiguration_Ljava_lang_String_, __args), JniHandleOwnership.TransferLocalRef);
		// Frees the argument string after the call. Skipping this would leak one local reference
		// per call.
		JNIEnv.DeleteLocalRef (native_json);
		return __ret;
	}

	/// <summary>
	/// Cached delegate for Java's fromMap, created once on demand.
	/// </summary>
	static Delegate? cb_fromMap_Ljava_util_Map_Lcom_prisatix_android_agent_conf_AgentMode_;
#pragma warning disable 0169
	/// <summary>
	/// Same lazy pattern as the fromJSON handler, with the same parameter and result shape.
	/// </summary>
	static Delegate GetFromMap_Ljava_util_Map_Lcom_prisatix_android_agent_conf_AgentMode_Handler ()
	{
		if (cb_fromMap_Ljava_util_Map_Lcom_prisatix_android_agent_conf_AgentMode_ == null)
			cb_fromMap_Ljava_util_Map_Lcom_prisatix_android_agent_conf_AgentMode_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_L) n_FromMap_Ljava_util_Map_Lcom_prisatix_android_agent_conf_AgentMode_);
		return cb_fromMap_Ljava_util_Map_Lcom_prisatix_android_agent_conf_AgentMode_;
	}

	/// <summary>
	/// Java-to-managed entry for fromMap. The map handle is wrapped as a string-keyed dictionary
	/// without taking ownership.
	/// </summary>
	static IntPtr n_FromMap_Ljava_util_Map_Lcom_prisatix_android_agent_conf_AgentMode_ (IntPtr jnienv, IntPtr native__this, IntPtr native_keyValueString, IntPtr native_agentMode)
	{
		global::Prisatix.MAUI.Binding.Android.Conf.IServerConfigurationParser __this = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.Conf.IServerConfigurationParser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		// The dictionary view wraps the Java map rather than copying it here, and is marked as
		// assumed non-null.
		global::System.Collections.Generic.IDictionary<string, string?> keyValueString = global::Android.Runtime.JavaDictionary<string, string?>.FromJniHandle (native_keyValueString, JniHandleOwnership.DoNotTransfer)!;
		global::Prisatix.MAUI.Binding.Android.Conf.AgentMode? agentMode = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.Conf.AgentMode> (native_agentMode, JniHandleOwnership.DoNotTransfer);
		global::Prisatix.MAUI.Binding.Android.Conf.ServerConfiguration? __ret = __this.FromMap (keyValueString, agentMode);
		return JNIEnv.ToLocalJniHandle (__ret);
	}
#pragma warning restore 0169

	/// <summary>
	/// Per-instance method ID for fromMap, resolved on first use.
	/// </summary>
	IntPtr id_fromMap_Ljava_util_Map_Lcom_prisatix_android_agent_conf_AgentMode_;
	/// <summary>
	/// Calls the Java fromMap with a string dictionary and an optional agent mode. Slot 0 holds the
	/// map handle and slot 1 holds agentMode, or zero when agentMode is null.
	/// </summary>
	public unsafe global::Prisatix.MAUI.Binding.Android.Conf.ServerConfiguration? FromMap (global::System.Collections.Generic.IDictionary<string, string?>? keyValueString, global::Prisatix.MAUI.Binding.Android.Conf.AgentMode? agentMode)
	{
		if (id_fromMap_Ljava_util_Map_Lcom_prisatix_android_agent_conf_AgentMode_ == IntPtr.Zero)
			id_fromMap_Ljava_util_Map_Lcom_prisatix_android_agent_conf_AgentMode_ = JNIEnv.GetMethodID (class_ref, "fromMap", "(Ljava/util/Map;Lcom/prisatix/android/agent/conf/AgentMode;)Lcom/prisatix/android/agent/conf/ServerConfiguration;");
		IntPtr native_keyValueString = global::Android.Runtime.JavaDictionary<string, string?>.ToLocalJniHandle (keyValueString);
		JValue* __args = stackalloc JValue [2];
		__args [0] = new JValue (native_keyValueString);
		__args [1] = new JValue (agentMode == null ? IntPtr.Zero : ((global::Java.Lang.Object) agentMode).Handle);
		global::Prisatix.MAUI.Binding.Android.Conf.ServerConfiguration? __ret = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.Conf.ServerConfiguration> (JNIEnv.CallObjectMethod  (Handle, id_fromMap_Ljava_util_Map_Lcom_prisatix_android_agent_conf_AgentMode_, __args), JniHandleOwnership.TransferLocalRef);
		JNIEnv.DeleteLocalRef (native_keyValueString);
		return __ret;
	}

	/// <summary>
	/// Cached delegate for Java's parseAppConfigV3. This method returns nothing, so its delegate
	/// type has a void result.
	/// </summary>
	static Delegate? cb_parseAppConfigV3_Lcom_prisatix_android_agent_conf_ServerConfiguration_Builder_Lcom_prisatix_android_agent_conf_ReplayConfiguration_Builder_Lorg_json_JSONObject_;
#pragma warning disable 0169
	/// <summary>
	/// Builds the delegate on the first request and returns the cached one afterwards.
	/// </summary>
	static Delegate GetParseAppConfigV3_Lcom_prisatix_android_agent_conf_ServerConfiguration_Builder_Lcom_prisatix_android_agent_conf_ReplayConfiguration_Builder_Lorg_json_JSONObject_Handler ()
	{
		if (cb_parseAppConfigV3_Lcom_prisatix_android_agent_conf_ServerConfiguration_Builder_Lcom_prisatix_android_agent_conf_ReplayConfiguration_Builder_Lorg_json_JSONObject_ == null)
			cb_parseAppConfigV3_Lcom_prisatix_android_agent_conf_ServerConfiguration_Builder_Lcom_prisatix_android_agent_conf_ReplayConfiguration_Builder_Lorg_json_JSONObject_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_V) n_ParseAppConfigV3_Lcom_prisatix_android_agent_conf_ServerConfiguration_Builder_Lcom_prisatix_android_agent_conf_ReplayConfiguration_Builder_Lorg_json_JSONObject_);
		return cb_parseAppConfigV3_Lcom_prisatix_android_agent_conf_ServerConfiguration_Builder_Lcom_prisatix_android_agent_conf_ReplayConfiguration_Builder_Lorg_json_JSONObject_;
	}

	/// <summary>
	/// Java-to-managed entry for parseAppConfigV3. The two builders and the JSON object are
	/// borrowed handles. The managed implementation is expected to fill in the builders, since
	/// nothing is returned.
	/// </summary>
	static void n_ParseAppConfigV3_Lcom_prisatix_android_agent_conf_ServerConfiguration_Builder_Lcom_prisatix_android_agent_conf_ReplayConfiguration_Builder_Lorg_json_JSONObject_ (IntPtr jnienv, IntPtr native__this, IntPtr native_serverConfigBuilder, IntPtr native_replayConfigBuilder, IntPtr native_appConfigJson)
	{
		global::Prisatix.MAUI.Binding.Android.Conf.IServerConfigurationParser __this = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.Conf.IServerConfigurationParser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		global::Prisatix.MAUI.Binding.Android.Conf.ServerConfiguration.Builder? serverConfigBuilder = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.Conf.ServerConfiguration.Builder> (native_serverConfigBuilder, JniHandleOwnership.DoNotTransfer)!;
		global::Prisatix.MAUI.Binding.Android.Conf.ReplayConfiguration.Builder? replayConfigBuilder = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.Conf.ReplayConfiguration.Builder> (native_replayConfigBuilder, JniHandleOwnership.DoNotTransfer)!;
		// Unlike the builders, the JSON object is not marked non-null, so a Java null reaches the
		// implementation as null.
		global::Org.Json.JSONObject? appConfigJson = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (native_appConfigJson, JniHandleOwnership.DoNotTransfer);
		__this.ParseAppConfigV3 (serverConfigBuilder, replayConfigBuilder, appConfigJson);
	}
#pragma warning restore 0169

	IntPtr id_parseAppConfigV3_Lcom_prisatix_android_agent_conf_ServerConfiguration_Builder_Lcom_prisatix_android_agent_conf_ReplayConfiguration_Builder_Lorg_json_JSONObject_;
	/// <summary>
	/// Calls Java parseAppConfigV3 with three arguments, in signature order: server builder, replay
	/// builder, JSON object. Results come back only through changes to the builders.
	/// </summary>
	public unsafe void ParseAppConfigV3 (global::Prisatix.MAUI.Binding.Android.Conf.ServerConfiguration.Builder? serverConfigBuilder, global::Prisatix.MAUI.Binding.Android.Conf.ReplayConfiguration.Builder? replayConfigBuilder, global::Org.Json.JSONObject? appConfigJson)
	{
		if (id_parseAppConfigV3_Lcom_prisatix_android_agent_conf_ServerConfiguration_Builder_Lcom_prisatix_android_agent_conf_ReplayConfiguration_Builder_Lorg_json_JSONObject_ == IntPtr.Zero)
			id_parseAppConfigV3_Lcom_prisatix_android_agent_conf_ServerConfiguration_Builder_Lcom_prisatix_android_agent_conf_ReplayConfiguration_Builder_Lorg_json_JSONObject_ = JNIEnv.GetMethodID (class_ref, "parseAppConfigV3", "(Lcom/prisatix/android/agent/conf/ServerConfiguration$Builder;Lcom/prisatix/android/agent/conf/ReplayConfiguration$Builder;Lorg/json/JSONObject;)V");
		// Three slots, matching the three parameters of the JNI signature. No local references are
		// created here, so there is nothing to delete after the call.
		JValue* __args = stackalloc JValue [3];
		__args [0] = new JValue (serverConfigBuilder == null ? IntPtr.Zero : ((global::Java.Lang.Object) serverConfigBuilder).Handle);
		__args [1] = new JValue (replayConfigBuilder == null ? IntPtr.Zero : ((global::Java.Lang.Object) replayConfigBuilder).Handle);
		__args [2] = new JValue (appConfigJson == null ? IntPtr.Zero : ((global::Java.Lang.Object) appConfigJson).Handle);
			// A void call: the Java method works only on the passed builders.
			JNIEnv.CallVoidMethod (Handle, id_parseAppConfigV3_Lcom_prisatix_android_agent_conf_ServerConfiguration_Builder_Lcom_prisatix_android_agent_conf_ReplayConfiguration_Builder_Lorg_json_JSONObject_, __args);
	}

	/// <summary>
	/// Cached delegate for Java's parseDynamicConfigV3, which takes one builder and one JSON
	/// object.
	/// </summary>
	static Delegate? cb_parseDynamicConfigV3_Lcom_prisatix_android_agent_conf_ServerConfiguration_Builder_Lorg_json_JSONObject_;
#pragma warning disable 0169
	/// <summary>
	/// Lazily creates the two-argument, void-result callback delegate.
	/// </summary>
	static Delegate GetParseDynamicConfigV3_Lcom_prisatix_android_agent_conf_ServerConfiguration_Builder_Lorg_json_JSONObject_Handler ()
	{
		if (cb_parseDynamicConfigV3_Lcom_prisatix_android_agent_conf_ServerConfiguration_Builder_Lorg_json_JSONObject_ == null)
			cb_parseDynamicConfigV3_Lcom_prisatix_android_agent_conf_ServerConfiguration_Builder_Lorg_json_JSONObject_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_ParseDynamicConfigV3_Lcom_prisatix_android_agent_conf_ServerConfiguration_Builder_Lorg_json_JSONObject_);
		return cb_parseDynamicConfigV3_Lcom_prisatix_android_agent_conf_ServerConfiguration_Builder_Lorg_json_JSONObject_;
	}

	/// <summary>
	/// Java-to-managed entry for parseDynamicConfigV3. It forwards the borrowed builder and JSON
	/// object to the managed implementation.
	/// </summary>
	static void n_ParseDynamicConfigV3_Lcom_prisatix_android_agent_conf_ServerConfiguration_Builder_Lorg_json_JSONObject_ (IntPtr jnienv, IntPtr native__this, IntPtr native_serverConfigBuilder, IntPtr native_dynamicConfigJson)
	{
		global::Prisatix.MAUI.Binding.Android.Conf.IServerConfigurationParser __this = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.Conf.IServerConfigurationParser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		global::Prisatix.MAUI.Binding.Android.Conf.ServerConfiguration.Builder? serverConfigBuilder = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.Conf.ServerConfiguration.Builder> (native_serverConfigBuilder, JniHandleOwnership.DoNotTransfer)!;
		global::Org.Json.JSONObject? dynamicConfigJson = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (native_dynamicConfigJson, JniHandleOwnership.DoNotTransfer);
		__this.ParseDynamicConfigV3 (serverConfigBuilder, dynamicConfigJson);
	}
#pragma warning restore 0169

	IntPtr id_parseDynamicConfigV3_Lcom_prisatix_android_agent_conf_ServerConfiguration_Builder_Lorg_json_JSONObject_;
	/// <summary>
	/// Calls Java parseDynamicConfigV3. Slot 0 holds the server builder and slot 1 holds the JSON
	/// object, and a null for either becomes a zero handle.
	/// </summary>
	public unsafe void ParseDynamicConfigV3 (global::Prisatix.MAUI.Binding.Android.Conf.ServerConfiguration.Builder? serverConfigBuilder, global::Org.Json.JSONObject? dynamicConfigJson)
	{
		if (id_parseDynamicConfigV3_Lcom_prisatix_android_agent_conf_ServerConfiguration_Builder_Lorg_json_JSONObject_ == IntPtr.Zero)
			id_parseDynamicConfigV3_Lcom_prisatix_android_agent_conf_ServerConfiguration_Builder_Lorg_json_JSONObject_ = JNIEnv.GetMethodID (class_ref, "parseDynamicConfigV3", "(Lcom/prisatix/android/agent/conf/ServerConfiguration$Builder;Lorg/json/JSONObject;)V");
		JValue* __args = stackalloc JValue [2];
		__args [0] = new JValue (serverConfigBuilder == null ? IntPtr.Zero : ((global::Java.Lang.Object) serverConfigBuilder).Handle);
		__args [1] = new JValue (dynamicConfigJson == null ? IntPtr.Zero : ((global::Java.Lang.Object) dynamicConfigJson).Handle);
			JNIEnv.CallVoidMethod (Handle, id_parseDynamicConfigV3_Lcom_prisatix_android_agent_conf_ServerConfiguration_Builder_Lorg_json_JSONObject_, __args);
	}

	/// <summary>
	/// Cached delegate for Java's parseMobileAgentConfigV3, which has the same three-argument shape
	/// as parseAppConfigV3.
	/// </summary>
	static Delegate? cb_parseMobileAgentConfigV3_Lcom_prisatix_android_agent_conf_ServerConfiguration_Builder_Lcom_prisatix_android_agent_conf_ReplayConfiguration_Builder_Lorg_json_JSONObject_;
#pragma warning disable 0169
	/// <summary>
	/// Lazily creates the three-argument, void-result callback delegate.
	/// </summary>
	static Delegate GetParseMobileAgentConfigV3_Lcom_prisatix_android_agent_conf_ServerConfiguration_Builder_Lcom_prisatix_android_agent_conf_ReplayConfiguration_Builder_Lorg_json_JSONObject_Handler ()
	{
		if (cb_parseMobileAgentConfigV3_Lcom_prisatix_android_agent_conf_ServerConfiguration_Builder_Lcom_prisatix_android_agent_conf_ReplayConfiguration_Builder_Lorg_json_JSONObject_ == null)
			cb_parseMobileAgentConfigV3_Lcom_prisatix_android_agent_conf_ServerConfiguration_Builder_Lcom_prisatix_android_agent_conf_ReplayConfiguration_Builder_Lorg_json_JSONObject_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLLL_V) n_ParseMobileAgentConfigV3_Lcom_prisatix_android_agent_conf_ServerConfiguration_Builder_Lcom_prisatix_android_agent_conf_ReplayConfiguration_Builder_Lorg_json_JSONObject_);
		return cb_parseMobileAgentConfigV3_Lcom_prisatix_android_agent_conf_ServerConfiguration_Builder_Lcom_prisatix_android_agent_conf_ReplayConfiguration_Builder_Lorg_json_JSONObject_;
	}

	/// <summary>
	/// Java-to-managed entry for parseMobileAgentConfigV3. Both builders are assumed non-null, and
	/// the agent JSON object may be null.
	/// </summary>
	static void n_ParseMobileAgentConfigV3_Lcom_prisatix_android_agent_conf_ServerConfiguration_Builder_Lcom_prisatix_android_agent_conf_ReplayConfiguration_Builder_Lorg_json_JSONObject_ (IntPtr jnienv, IntPtr native__this, IntPtr native_serverConfigBuilder, IntPtr native_replayConfigBuilder, IntPtr native_agentJsonObject)
	{
		global::Prisatix.MAUI.Binding.Android.Conf.IServerConfigurationParser __this = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.Conf.IServerConfigurationParser> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
		global::Prisatix.MAUI.Binding.Android.Conf.ServerConfiguration.Builder? serverConfigBuilder = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.Conf.ServerConfiguration.Builder> (native_serverConfigBuilder, JniHandleOwnership.DoNotTransfer)!;
		global::Prisatix.MAUI.Binding.Android.Conf.ReplayConfiguration.Builder? replayConfigBuilder = global::Java.Lang.Object.GetObject<global::Prisatix.MAUI.Binding.Android.Conf.ReplayConfiguration.Builder> (native_replayConfigBuilder, JniHandleOwnership.DoNotTransfer)!;
		global::Org.Json.JSONObject? agentJsonObject = global::Java.Lang.Object.GetObject<global::Org.Json.JSONObject> (native_agentJsonObject, JniHandleOwnership.DoNotTransfer);
		__this.ParseMobileAgentConfigV3 (serverConfigBuilder, replayConfigBuilder, agentJsonObject);
	}
#pragma warning restore 0169

	IntPtr id_parseMobileAgentConfigV3_Lcom_prisatix_android_agent_conf_ServerConfiguration_Builder_Lcom_prisatix_android_agent_conf_ReplayConfiguration_Builder_Lorg_json_JSONObject_;
	/// <summary>
	/// Calls Java parseMobileAgentConfigV3 in the order server builder, replay builder, agent JSON.
	/// The method ID is resolved once per instance on first use.
	/// </summary>
	public unsafe void ParseMobileAgentConfigV3 (global::Prisatix.MAUI.Binding.Android.Conf.ServerConfiguration.Builder? serverConfigBuilder, global::Prisatix.MAUI.Binding.Android.Conf.ReplayConfiguration.Builder? replayConfigBuilder, global::Org.Json.JSONObject? agentJsonObject)
	{
		if (id_parseMobileAgentConfigV3_Lcom_prisatix_android_agent_conf_ServerConfiguration_Builder_Lcom_prisatix_android_agent_conf_ReplayConfiguration_Builder_Lorg_json_JSONObject_ == IntPtr.Zero)
			id_parseMobileAgentConfigV3_Lcom_prisatix_android_agent_conf_ServerConfiguration_Builder_Lcom_prisatix_android_agent_conf_ReplayConfiguration_Builder_Lorg_json_JSONObject_ = JNIEnv.GetMethodID (class_ref, "parseMobileAgentConfigV3", "(Lcom/prisatix/android/agent/conf/ServerConfiguration$Builder;Lcom/prisatix/android/agent/conf/ReplayConfiguration$Builder;Lorg/json/JSONObject;)V");
		JValue* __args = stackalloc JValue [3];
		__args [0] = new JValue (serverConfigBuilder == null ? IntPtr.Zero : ((global::Java.Lang.Object) serverConfigBuilder).Handle);
		__args [1] = new JValue (replayConfigBuilder == null ? IntPtr.Zero : ((global::Java.Lang.Object) replayConfigBuilder).Handle);
		__args [2] = new JValue (agentJsonObject == null ? IntPtr.Zero : ((global::Java.Lang.Object) agentJsonObject).Handle);
			// A void call, so any parsed values are visible only through the builders the caller
			// passed in.
			JNIEnv.CallVoidMethod (Handle, id_parseMobileAgentConfigV3_Lcom_prisatix_android_agent_conf_ServerConfiguration_Builder_Lcom_prisatix_android_agent_conf_ReplayConfiguration_Builder_Lorg_json_JSONObject_, __args);
	}

}
