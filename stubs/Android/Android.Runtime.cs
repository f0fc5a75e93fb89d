// Stand-in for Android.Runtime (Mono.Android's JNI environment). A handle names an entry of one
// table: a Java object (its JNI class, where it came from, its managed peer) or a Java string,
// array, map or stream holding the managed value. Handles live as long as the process.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using Java.Interop;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { Name = name; }
        public RegisterAttribute(string name, string signature, string connector) { Name = name; Signature = signature; Connector = connector; }
        public string Name { get; }
        public string Signature { get; }
        public string Connector { get; }
        public bool DoNotGenerateAcw { get; set; }
    }

    public enum JniHandleOwnership { DoNotTransfer = 0, TransferLocalRef = 1, TransferGlobalRef = 2 }

    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    public class XAPeerMembers : JniPeerMembers
    {
        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType) : base(jniPeerTypeName, managedPeerType) { }
    }

    public static class JNINativeWrapper
    {
        /// <summary>
        /// Gives the delegate back unchanged, whereas Mono.Android wraps it so that a managed
        /// exception thrown during a Java callback goes to the runtime's unhandled-exception
        /// handling instead of crossing into Java.
        /// </summary>
        public static Delegate CreateDelegate(Delegate dlg) => dlg;
    }

    [StructLayout(LayoutKind.Explicit)]
    public struct JValue
    {
        [FieldOffset(0)] readonly IntPtr l;
        public JValue(IntPtr value) : this() { l = value; }
    }

    public static class JNIEnv
    {
        sealed class Entry
        {
            public string Class, Label;
            public object Value;
            public Java.Lang.Object Peer;
        }

        sealed record MethodId(string Class, string Name, string Signature);

        static long last;
        static readonly ConcurrentDictionary<IntPtr, Entry> entries = new ConcurrentDictionary<IntPtr, Entry>();
        static readonly ConcurrentDictionary<string, IntPtr> classes = new ConcurrentDictionary<string, IntPtr>();

        internal static IntPtr NewObject(string cls, string label, object value = null)
        {
            var handle = (IntPtr)Interlocked.Increment(ref last);
            entries[handle] = new Entry { Class = cls, Label = label, Value = value };
            return handle;
        }

        static Entry Get(IntPtr handle) => handle == IntPtr.Zero ? null : entries[handle];

        internal static IntPtr FindClass(string name) => classes.GetOrAdd(name, n => NewObject("java/lang/Class", n, n));

        /// <summary>What a call gives back: nothing for a value, else a new object of the declared type.</summary>
        internal static JniObjectReference Result(string cls, (string Member, string Returns) call)
        {
            string t = call.Returns, label = cls + "." + call.Member;
            if (t == "Ljava/lang/String;")
                return new JniObjectReference(NewObject("java/lang/String", label, ""));
            return new JniObjectReference(t[0] == 'L' ? NewObject(t.Substring(1, t.Length - 2), label) : t[0] == '[' ? NewObject(t, label) : IntPtr.Zero);
        }

        internal static List<string> ParameterTypes(string signature)
        {
            var types = new List<string>();
            for (int i = 1; signature[i] != ')';)
            {
                int start = i;
                while (signature[i] == '[') i++;
                i = signature[i] == 'L' ? signature.IndexOf(';', i) + 1 : i + 1;
                types.Add(signature.Substring(start, i - start));
            }
            return types;
        }

        /// <summary>An argument as the call log shows it.</summary>
        internal static object Describe(string type, long raw)
        {
            switch (type[0])
            {
                case 'Z': return (raw & 0xff) != 0;
                case 'I': return (int)raw;
                case 'J': return raw;
                case 'F': return BitConverter.Int32BitsToSingle((int)raw);
                case 'D': return BitConverter.Int64BitsToDouble(raw);
            }
            var e = Get((IntPtr)raw);
            return e == null ? null : e.Value is string s && e.Class == "java/lang/String" ? s : new JniRef(e.Label);
        }

        internal static void Bind(IntPtr handle, Java.Lang.Object peer, string cls)
        {
            var e = entries.GetOrAdd(handle, h => new Entry { Class = cls, Label = "new " + cls });
            e.Peer ??= peer;
        }

        internal static object GetValue(IntPtr handle) => Get(handle)?.Value;

        internal static T GetPeer<T>(IntPtr handle) where T : class
        {
            var e = Get(handle);
            if (e == null)
                return null;
            if (e.Peer is T peer)
                return peer;
            var type = typeof(T);
            if (type.IsInterface || type.IsAbstract)
                type = type.Assembly.GetType(type.FullName + "Invoker") ?? throw new NotSupportedException("No invoker for " + type);
            return (T)Activator.CreateInstance(type, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { handle, JniHandleOwnership.DoNotTransfer }, null);
        }

        public static IntPtr NewString(string text) => text == null ? IntPtr.Zero : NewObject("java/lang/String", text, text);
        /// <summary>
        /// The ownership argument is ignored, while the real method also releases the local
        /// reference when it is given TransferLocalRef.
        /// </summary>
        public static string GetString(IntPtr handle, JniHandleOwnership transfer) => (string)GetValue(handle);
        /// <summary>
        /// Releases nothing, since handles here last for the whole process. In the same way,
        /// NewGlobalRef gives back the same handle instead of creating a new global reference.
        /// </summary>
        public static void DeleteLocalRef(IntPtr handle) { }
        public static IntPtr NewGlobalRef(IntPtr handle) => handle;
        public static void DeleteGlobalRef(IntPtr handle) { }
        public static IntPtr ToLocalJniHandle(IJavaObject value) => value == null ? IntPtr.Zero : value.Handle;
        public static IntPtr GetObjectClass(IntPtr handle) => FindClass(Get(handle).Class);
        public static string GetClassNameFromInstance(IntPtr handle) => Get(handle).Class.Replace('/', '.');
        /// <summary>
        /// Only an exact class match or java/lang/Object counts here, while JNI's IsInstanceOf also
        /// accepts superclasses and implemented interfaces.
        /// </summary>
        public static bool IsInstanceOf(IntPtr handle, IntPtr klass)
        {
            string cls = (string)GetValue(klass);
            return cls == "java/lang/Object" || Get(handle).Class == cls;
        }

        public static IntPtr GetMethodID(IntPtr klass, string name, string signature) => NewObject("java/lang/reflect/Method", name, new MethodId((string)GetValue(klass), name, signature));

        static unsafe (string Member, string Returns) Call(IntPtr handle, IntPtr method, JValue* args)
        {
            var m = (MethodId)GetValue(method);
            return JniCallLog.Call(m.Class, m.Name + "." + m.Signature, (long*)args);
        }

        public static unsafe void CallVoidMethod(IntPtr handle, IntPtr method, JValue* args) => Call(handle, method, args);
        /// <summary>
        /// Records the call and always gives false, where the real call returns the Java method's
        /// result.
        /// </summary>
        public static unsafe bool CallBooleanMethod(IntPtr handle, IntPtr method, JValue* args) { Call(handle, method, args); return false; }
        public static unsafe IntPtr CallObjectMethod(IntPtr handle, IntPtr method, JValue* args) =>
            Result(((MethodId)GetValue(method)).Class, Call(handle, method, args)).Handle;

        public static IntPtr NewArray<T>(T[] array) => array == null ? IntPtr.Zero : NewObject("[Ljava/lang/Object;", "array", array);
        public static void CopyArray<T>(IntPtr src, T[] dest) => ((T[])GetValue(src))?.CopyTo(dest, 0);
        public static Array GetArray(IntPtr handle, JniHandleOwnership transfer, Type elementType) =>
            handle == IntPtr.Zero ? null : GetValue(handle) as Array ?? Array.CreateInstance(elementType, 0);
    }

    public static class JavaDictionary<K, V>
    {
        public static IntPtr ToLocalJniHandle(IDictionary<K, V> dictionary) => dictionary == null ? IntPtr.Zero : JNIEnv.NewObject("java/util/Map", "map", dictionary);
        /// <summary>
        /// Gives back the very dictionary that was passed in, or an empty one for a handle that
        /// holds something else, rather than a wrapper over a Java map.
        /// </summary>
        public static IDictionary<K, V> FromJniHandle(IntPtr handle, JniHandleOwnership transfer) =>
            handle == IntPtr.Zero ? null : JNIEnv.GetValue(handle) as IDictionary<K, V> ?? new Dictionary<K, V>();
    }

    public static class JavaSet<T>
    {
        public static IntPtr ToLocalJniHandle(ICollection<T> items) => items == null ? IntPtr.Zero : JNIEnv.NewObject("java/util/Set", "set", items);
        public static ICollection<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer) =>
            handle == IntPtr.Zero ? null : JNIEnv.GetValue(handle) as ICollection<T> ?? new HashSet<T>();
    }

    public static class InputStreamAdapter
    {
        public static IntPtr ToLocalJniHandle(Stream stream) => stream == null ? IntPtr.Zero : JNIEnv.NewObject("java/io/InputStream", "stream", stream);
    }

    /// <summary>The device's answers the app reads; a host or test may change them.</summary>
    public static class DeviceState
    {
        public static string VersionName = "1.0";
        public static bool NotificationsEnabled = true;
        public static bool Use24HourClock = !CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern.Contains('h');
    }
}
