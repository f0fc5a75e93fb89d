/*
 * Binds a Java communication manager to .NET. Every member forwards through the invoker named in
 * its Register attribute to the Java method with the matching JNI signature. Start takes both a
 * ServerConfigurationV4 and an older ServerConfiguration, while UpdateV3Config takes a
 * ServerConfiguration alone.
 */
using Android.Content;
using Android.Runtime;
using Com.Prisatix.Agent.Storage.Preference;
using Prisatix.MAUI.Binding.Android.Conf;
using Java.Interop;
using Kotlin.Coroutines;

namespace Com.Prisatix.Agent.Communication
{
    [Register("com/prisatix/agent/communication/CommunicationManager", "", "Com.Prisatix.Agent.Communication.ICommunicationManagerInvoker")]
    public interface ICommunicationManager : IJavaObject, System.IDisposable, IJavaPeerable
    {
        /// <summary>
        /// The type is Java.Lang.Integer rather than int because the signature uses a boxed
        /// java/lang/Integer, so the value can be null.
        /// </summary>
        Java.Lang.Integer ServerId {
            [Register("getServerId", "()Ljava/lang/Integer;", "GetGetServerIdHandler:Com.Prisatix.Agent.Communication.ICommunicationManagerInvoker, Prisatix.MAUI.Binding.Android")] get;
            [Register("setServerId", "(Ljava/lang/Integer;)V", "GetSetServerId_Ljava_lang_Integer_Handler:Com.Prisatix.Agent.Communication.ICommunicationManagerInvoker, Prisatix.MAUI.Binding.Android")] set;
        }

        [Register("flush", "()V", "GetFlushHandler:Com.Prisatix.Agent.Communication.ICommunicationManagerInvoker, Prisatix.MAUI.Binding.Android")]
        void Flush();

        /// <summary>
        /// This follows the Kotlin suspend convention. The trailing Continuation p2 receives the
        /// eventual result, and the returned Object can be a suspension marker instead of the final
        /// value, so it cannot be read as the result directly.
        /// </summary>
        [Register("start", "(Lcom/prisatix/agent/storage/preference/ServerConfigurationV4;Lcom/prisatix/android/agent/conf/ServerConfiguration;Lkotlin/coroutines/Continuation;)Ljava/lang/Object;", "GetStart_Lcom_prisatix_agent_storage_preference_ServerConfigurationV4_Lcom_prisatix_android_agent_conf_ServerConfiguration_Lkotlin_coroutines_Continuation_Handler:Com.Prisatix.Agent.Communication.ICommunicationManagerInvoker, Prisatix.MAUI.Binding.Android")]
        Java.Lang.Object Start(ServerConfigurationV4 config, ServerConfiguration configV3, IContinuation p2);

        [Register("stopCommunication", "()V", "GetStopCommunicationHandler:Com.Prisatix.Agent.Communication.ICommunicationManagerInvoker, Prisatix.MAUI.Binding.Android")]
        void StopCommunication();

        [Register("updateV3Config", "(Lcom/prisatix/android/agent/conf/ServerConfiguration;)V", "GetUpdateV3Config_Lcom_prisatix_android_agent_conf_ServerConfiguration_Handler:Com.Prisatix.Agent.Communication.ICommunicationManagerInvoker, Prisatix.MAUI.Binding.Android")]
        void UpdateV3Config(ServerConfiguration config);
    }
}
