/*
 * Binds a Java bridge that pushes configuration changes into the agent. One call hands over a
 * whole ServerConfiguration peer, and the other passes only an integer server id.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Prisatix.Android.Agent.Communication;

[Register("com/prisatix/android/agent/communication/CommunicationManagerBridge", "", "Com.Prisatix.Android.Agent.Communication.ICommunicationManagerBridgeInvoker")]
public interface ICommunicationManagerBridge : IJavaObject, IDisposable, IJavaPeerable
{
    /// <summary>
    /// The .NET parameter type lives in the Prisatix.MAUI.Binding.Android.Conf namespace, although
    /// its Java class is com/prisatix/android/agent/conf/ServerConfiguration.
    /// </summary>
    [Register("updateConfigurationInOneAgent", "(Lcom/prisatix/android/agent/conf/ServerConfiguration;)V", "GetUpdateConfigurationInOneAgent_Lcom_prisatix_android_agent_conf_ServerConfiguration_Handler:Com.Prisatix.Android.Agent.Communication.ICommunicationManagerBridgeInvoker, Prisatix.MAUI.Binding.Android")]
    void UpdateConfigurationInOneAgent(global::Prisatix.MAUI.Binding.Android.Conf.ServerConfiguration serverConfigurationV3);

    [Register("updateServerId", "(I)V", "GetUpdateServerId_IHandler:Com.Prisatix.Android.Agent.Communication.ICommunicationManagerBridgeInvoker, Prisatix.MAUI.Binding.Android")]
    void UpdateServerId(int serverId);
}
