/*
 * Binds a Java storage interface whose three methods read, write and clear a saved server
 * configuration. All three are Kotlin suspending functions, so each .NET call must supply a
 * continuation and handle an untyped Object result.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Prisatix.Agent.Storage.Preference;

[Register("com/prisatix/agent/storage/preference/ServerConfigurationDataSource", "", "Com.Prisatix.Agent.Storage.Preference.IServerConfigurationDataSourceInvoker")]
public interface IServerConfigurationDataSource : IJavaObject, IDisposable, IJavaPeerable
{
    /// <summary>
    /// Under Kotlin's suspend convention, the returned object is either the result itself or a
    /// marker that the call suspended. In the suspended case the continuation receives the outcome
    /// later, so callers must tell the two cases apart.
    /// </summary>
    [Register("clearPreferences", "(Lkotlin/coroutines/Continuation;)Ljava/lang/Object;", "GetClearPreferences_Lkotlin_coroutines_Continuation_Handler:Com.Prisatix.Agent.Storage.Preference.IServerConfigurationDataSourceInvoker, Prisatix.MAUI.Binding.Android")]
    Java.Lang.Object ClearPreferences(Kotlin.Coroutines.IContinuation p0);

    [Register("getServerConfiguration", "(Lkotlin/coroutines/Continuation;)Ljava/lang/Object;", "GetGetServerConfiguration_Lkotlin_coroutines_Continuation_Handler:Com.Prisatix.Agent.Storage.Preference.IServerConfigurationDataSourceInvoker, Prisatix.MAUI.Binding.Android")]
    Java.Lang.Object GetServerConfiguration(Kotlin.Coroutines.IContinuation p0);

    /// <summary>
    /// This is the only method that takes data: a ServerConfigurationV4 peer, followed by the
    /// continuation, which Kotlin places last.
    /// </summary>
    [Register("setServerConfiguration", "(Lcom/prisatix/agent/storage/preference/ServerConfigurationV4;Lkotlin/coroutines/Continuation;)Ljava/lang/Object;", "GetSetServerConfiguration_Lcom_prisatix_agent_storage_preference_ServerConfigurationV4_Lkotlin_coroutines_Continuation_Handler:Com.Prisatix.Agent.Storage.Preference.IServerConfigurationDataSourceInvoker, Prisatix.MAUI.Binding.Android")]
    Java.Lang.Object SetServerConfiguration(ServerConfigurationV4 configurationV4, Kotlin.Coroutines.IContinuation p1);
}
