/*
 * Binds a Java service locator that hands out the agent's shared components. These are the
 * communication and lifecycle bridges, the startup object, a RUM event dispatcher and the view
 * context store. Each provide method takes no arguments and returns a .NET interface whose Java
 * class appears in the return part of its JNI signature.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Prisatix.Android.Agent.Mixed;

[Register("com/prisatix/android/agent/mixed/AgentServiceLocator", "", "Com.Prisatix.Android.Agent.Mixed.IAgentServiceLocatorInvoker")]
public interface IAgentServiceLocator : IJavaObject, IDisposable, IJavaPeerable
{
    /// <summary>
    /// Init and Shutdown are plain ()V calls with no arguments or result. Any required order
    /// between them and the provide methods is left to the Java implementation.
    /// </summary>
    [Register("init", "()V", "GetInitHandler:Com.Prisatix.Android.Agent.Mixed.IAgentServiceLocatorInvoker, Prisatix.MAUI.Binding.Android")]
    void Init();

    /// <summary>
    /// Returns the bridge whose methods push server configuration and server id updates.
    /// </summary>
    [Register("provideCommunicationManagerBridge", "()Lcom/prisatix/android/agent/communication/CommunicationManagerBridge;", "GetProvideCommunicationManagerBridgeHandler:Com.Prisatix.Android.Agent.Mixed.IAgentServiceLocatorInvoker, Prisatix.MAUI.Binding.Android")]
    Com.Prisatix.Android.Agent.Communication.ICommunicationManagerBridge ProvideCommunicationManagerBridge();

    /// <summary>
    /// Returns the bridge that carries the OnAppStart and OnAgentShutdown callbacks.
    /// </summary>
    [Register("provideOneAgentLifecycleManagerBridge", "()Lcom/prisatix/android/agent/lifecycle/OneAgentLifecycleManagerBridge;", "GetProvideOneAgentLifecycleManagerBridgeHandler:Com.Prisatix.Android.Agent.Mixed.IAgentServiceLocatorInvoker, Prisatix.MAUI.Binding.Android")]
    Com.Prisatix.Android.Agent.Lifecycle.IOneAgentLifecycleManagerBridge ProvideOneAgentLifecycleManagerBridge();

    /// <summary>
    /// OneAgentStartup, RumEventDispatcher and ViewContextStorage come from the com/prisatix/agent
    /// package, unlike the two bridges.
    /// </summary>
    [Register("provideOneAgentStartup", "()Lcom/prisatix/agent/OneAgentStartup;", "GetProvideOneAgentStartupHandler:Com.Prisatix.Android.Agent.Mixed.IAgentServiceLocatorInvoker, Prisatix.MAUI.Binding.Android")]
    Com.Prisatix.Agent.IOneAgentStartup ProvideOneAgentStartup();

    [Register("provideRumEventDispatcher", "()Lcom/prisatix/agent/RumEventDispatcher;", "GetProvideRumEventDispatcherHandler:Com.Prisatix.Android.Agent.Mixed.IAgentServiceLocatorInvoker, Prisatix.MAUI.Binding.Android")]
    Com.Prisatix.Agent.IRumEventDispatcher ProvideRumEventDispatcher();

    /// <summary>
    /// Returns the store whose StoreContext, ProvideContext and ClearContext calls are bound in
    /// Com.Prisatix.Agent.View.
    /// </summary>
    [Register("provideViewContextStorage", "()Lcom/prisatix/agent/view/ViewContextStorage;", "GetProvideViewContextStorageHandler:Com.Prisatix.Android.Agent.Mixed.IAgentServiceLocatorInvoker, Prisatix.MAUI.Binding.Android")]
    Com.Prisatix.Agent.View.IViewContextStorage ProvideViewContextStorage();

    [Register("shutdown", "()V", "GetShutdownHandler:Com.Prisatix.Android.Agent.Mixed.IAgentServiceLocatorInvoker, Prisatix.MAUI.Binding.Android")]
    void Shutdown();
}
