/*
 * Binds a generic Java identifier that maps a component of type T to a ComponentIdentity. Because
 * T is erased, ObtainIdentity accepts any Java.Lang.Object, and callers must pass an object of the
 * type the Java implementation expects.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Prisatix.Android.Lifecycle.Callback;

[global::Android.Runtime.Register("com/prisatix/android/lifecycle/callback/ComponentIdentifier", "", "Com.Prisatix.Android.Lifecycle.Callback.IComponentIdentifierInvoker")]
[global::Java.Interop.JavaTypeParameters(new string[] { "T" })]
public interface IComponentIdentifier : IJavaObject, IDisposable, IJavaPeerable
{
    [Register("obtainIdentity", "(Ljava/lang/Object;)Lcom/prisatix/android/lifecycle/callback/ComponentIdentity;", "GetObtainIdentity_Ljava_lang_Object_Handler:Com.Prisatix.Android.Lifecycle.Callback.IComponentIdentifierInvoker, Prisatix.MAUI.Binding.Android")]
    ComponentIdentity ObtainIdentity(Java.Lang.Object p0);
}
