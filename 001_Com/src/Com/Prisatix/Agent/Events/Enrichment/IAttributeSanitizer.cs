/*
 * Binds a Java attribute sanitizer with one method. It takes any Java object and returns a Java
 * object, so neither the input nor the sanitized result has a fixed type, and callers check the
 * runtime type.
 */
using Android.Content;
using Android.Runtime;
using Java.Interop;

namespace Com.Prisatix.Agent.Events.Enrichment
{
    [Register("com/prisatix/agent/events/enrichment/AttributeSanitizer", "", "Com.Prisatix.Agent.Events.Enrichment.IAttributeSanitizerInvoker")]
    public interface IAttributeSanitizer : IJavaObject, System.IDisposable, IJavaPeerable
    {
        [Register("sanitize", "(Ljava/lang/Object;)Ljava/lang/Object;", "GetSanitize_Ljava_lang_Object_Handler:Com.Prisatix.Agent.Events.Enrichment.IAttributeSanitizerInvoker, Prisatix.MAUI.Binding.Android")]
        Java.Lang.Object Sanitize(Java.Lang.Object p0);
    }
}
