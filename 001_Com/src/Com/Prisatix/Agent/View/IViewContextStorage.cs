/*
 * Binds a Java view-context store with three calls. StoreContext passes a string in,
 * ProvideContext hands back an untyped object, and ClearContext takes and returns nothing.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Prisatix.Agent.View;

[Register("com/prisatix/agent/view/ViewContextStorage", "", "Com.Prisatix.Agent.View.IViewContextStorageInvoker")]
public interface IViewContextStorage : IJavaObject, IDisposable, IJavaPeerable
{
    [Register("clearContext", "()V", "GetClearContextHandler:Com.Prisatix.Agent.View.IViewContextStorageInvoker, Prisatix.MAUI.Binding.Android")]
    void ClearContext();

    /// <summary>
    /// The JNI return type is java.lang.Object, so callers must cast or convert the result
    /// themselves.
    /// </summary>
    [Register("provideContext", "()Ljava/lang/Object;", "GetProvideContextHandler:Com.Prisatix.Agent.View.IViewContextStorageInvoker, Prisatix.MAUI.Binding.Android")]
    Java.Lang.Object ProvideContext();

    [Register("storeContext", "(Ljava/lang/String;)V", "GetStoreContext_Ljava_lang_String_Handler:Com.Prisatix.Agent.View.IViewContextStorageInvoker, Prisatix.MAUI.Binding.Android")]
    void StoreContext(string p0);
}
