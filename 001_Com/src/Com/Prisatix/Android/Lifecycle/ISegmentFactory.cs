/*
 * Binds a generic Java segment factory with type parameters T and R, where R must extend
 * com.prisatix.android.agent.CustomSegment. CreateSegment takes a T, a Session and a Java int. The
 * Java method returns CustomSegment, but the binding types the result as Java.Lang.Object, so
 * callers need to convert it.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Prisatix.Android.Lifecycle;

[global::Android.Runtime.Register("com/prisatix/android/lifecycle/SegmentFactory", "", "Com.Prisatix.Android.Lifecycle.ISegmentFactoryInvoker")]
[global::Java.Interop.JavaTypeParameters(new string[] { "T", "R extends com.prisatix.android.agent.CustomSegment" })]
public interface ISegmentFactory : IJavaObject, IDisposable, IJavaPeerable
{
    [Register("createSegment", "(Ljava/lang/Object;Lcom/prisatix/android/agent/data/Session;I)Lcom/prisatix/android/agent/CustomSegment;", "GetCreateSegment_Ljava_lang_Object_Lcom_prisatix_android_agent_data_Session_IHandler:Com.Prisatix.Android.Lifecycle.ISegmentFactoryInvoker, Prisatix.MAUI.Binding.Android")]
    Java.Lang.Object CreateSegment(Java.Lang.Object p0, global::Prisatix.MAUI.Binding.Android.Data.Session p1, int p2);
}
