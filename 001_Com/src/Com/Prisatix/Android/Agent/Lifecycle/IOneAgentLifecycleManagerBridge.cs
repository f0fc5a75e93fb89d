/*
 * Binds a Java callback pair through which the agent signals app start and agent shutdown. Per
 * their ()V signatures, both methods take no arguments and return void.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Prisatix.Android.Agent.Lifecycle;

[Register("com/prisatix/android/agent/lifecycle/OneAgentLifecycleManagerBridge", "", "Com.Prisatix.Android.Agent.Lifecycle.IOneAgentLifecycleManagerBridgeInvoker")]
public interface IOneAgentLifecycleManagerBridge : IJavaObject, IDisposable, IJavaPeerable
{
    [Register("onAgentShutdown", "()V", "GetOnAgentShutdownHandler:Com.Prisatix.Android.Agent.Lifecycle.IOneAgentLifecycleManagerBridgeInvoker, Prisatix.MAUI.Binding.Android")]
    void OnAgentShutdown();

    [Register("onAppStart", "()V", "GetOnAppStartHandler:Com.Prisatix.Android.Agent.Lifecycle.IOneAgentLifecycleManagerBridgeInvoker, Prisatix.MAUI.Binding.Android")]
    void OnAppStart();
}
