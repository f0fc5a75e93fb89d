/*
 * Binds a generic Java formatter that turns one value into another. The Java type parameters T and
 * R are erased, so both the input and the result appear as Java.Lang.Object, and the caller must
 * convert them.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Prisatix.Android.Agent.Events.Eventsapi.Format;

[global::Android.Runtime.Register("com/prisatix/android/agent/events/eventsapi/format/Formatter", "", "Com.Prisatix.Android.Agent.Events.Eventsapi.Format.IFormatterInvoker")]
[global::Java.Interop.JavaTypeParameters(new string[] { "T", "R" })]
public interface IFormatter : IJavaObject, IDisposable, IJavaPeerable
{
    [Register("format", "(Ljava/lang/Object;)Ljava/lang/Object;", "GetFormat_Ljava_lang_Object_Handler:Com.Prisatix.Android.Agent.Events.Eventsapi.Format.IFormatterInvoker, Prisatix.MAUI.Binding.Android")]
    Java.Lang.Object Format(Java.Lang.Object p0);
}
