/*
 * Binds a Java dispatcher that holds event modifiers. AddEventModifier registers an IEventModifier
 * and RemoveEventModifier unregisters one, and each returns the Java boolean result from the Java
 * side.
 */
using Android.Content;
using Android.Runtime;
using Java.Interop;

namespace Com.Prisatix.Agent
{
    [Register("com/prisatix/agent/RumEventDispatcher", "", "Com.Prisatix.Agent.IRumEventDispatcherInvoker")]
    public interface IRumEventDispatcher : IJavaObject, System.IDisposable, IJavaPeerable
    {
        /// <summary>
        /// The L...; parameter in the signature means p0 crosses to Java as a reference to its Java
        /// peer, and the trailing Z maps to the C# bool result.
        /// </summary>
        [Register("addEventModifier", "(Lcom/prisatix/agent/events/EventModifier;)Z", "GetAddEventModifier_Lcom_prisatix_agent_events_EventModifier_Handler:Com.Prisatix.Agent.IRumEventDispatcherInvoker, Prisatix.MAUI.Binding.Android")]
        bool AddEventModifier(Com.Prisatix.Agent.Events.IEventModifier p0);

        [Register("removeEventModifier", "(Lcom/prisatix/agent/events/EventModifier;)Z", "GetRemoveEventModifier_Lcom_prisatix_agent_events_EventModifier_Handler:Com.Prisatix.Agent.IRumEventDispatcherInvoker, Prisatix.MAUI.Binding.Android")]
        bool RemoveEventModifier(Com.Prisatix.Agent.Events.IEventModifier p0);
    }
}
