/*
 * Binds a Java listener for rage taps. OnRageTap receives the Session, the RageTap peer and a
 * boolean flag, matching the JNI signature that ends in Z, and returns void.
 */
using Android.Runtime;
using Java.Interop;
using System;

namespace Com.Prisatix.Android.Ragetap.Detection;

[Register("com/prisatix/android/ragetap/detection/RageTapListener", "", "Com.Prisatix.Android.Ragetap.Detection.IRageTapListenerInvoker")]
public interface IRageTapListener : IJavaObject, IDisposable, IJavaPeerable
{
    [Register("onRageTap", "(Lcom/prisatix/android/agent/data/Session;Lcom/prisatix/android/ragetap/detection/RageTap;Z)V", "GetOnRageTap_Lcom_prisatix_android_agent_data_Session_Lcom_prisatix_android_ragetap_detection_RageTap_ZHandler:Com.Prisatix.Android.Ragetap.Detection.IRageTapListenerInvoker, Prisatix.MAUI.Binding.Android")]
    void OnRageTap(global::Prisatix.MAUI.Binding.Android.Data.Session p0, RageTap p1, bool p2);
}
