/*
 * Binds a Java startup entry point with a single method, Start. Start takes a ServerConfiguration
 * from the Conf binding namespace, returns nothing, and forwards through the invoker named in its
 * Register attribute.
 */
using Android.Content;
using Android.Runtime;
using Prisatix.MAUI.Binding.Android.Conf;
using Java.Interop;

namespace Com.Prisatix.Agent
{
    [Register("com/prisatix/agent/OneAgentStartup", "", "Com.Prisatix.Agent.IOneAgentStartupInvoker")]
    public interface IOneAgentStartup : IJavaObject, System.IDisposable, IJavaPeerable
    {
        [Register("start", "(Lcom/prisatix/android/agent/conf/ServerConfiguration;)V", "GetStart_Lcom_prisatix_android_agent_conf_ServerConfiguration_Handler:Com.Prisatix.Agent.IOneAgentStartupInvoker, Prisatix.MAUI.Binding.Android")]
        void Start(ServerConfiguration p0);
    }
}
