/*
 * Binds a Java event modifier. ModifyEvent receives an event as an org.json JSONObject plus an
 * array of context objects, and returns a JSONObject. IRumEventDispatcher accepts implementations
 * of this interface through AddEventModifier.
 */
using Android.Content;
using Android.Runtime;
using Org.Json;
using Java.Interop;

namespace Com.Prisatix.Agent.Events
{
    [Register("com/prisatix/agent/events/EventModifier", "", "Com.Prisatix.Agent.Events.IEventModifierInvoker")]
    public interface IEventModifier : IJavaObject, System.IDisposable, IJavaPeerable
    {
        [Register("modifyEvent", "(Lorg/json/JSONObject;[Ljava/lang/Object;)Lorg/json/JSONObject;", "GetModifyEvent_Lorg_json_JSONObject_arrayLjava_lang_Object_Handler:Com.Prisatix.Agent.Events.IEventModifierInvoker, Prisatix.MAUI.Binding.Android")]
        JSONObject ModifyEvent(JSONObject e, Java.Lang.Object[] eventContext);
    }
}
