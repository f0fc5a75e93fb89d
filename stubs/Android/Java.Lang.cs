// Stand-in for Java.Lang and Java.Lang.Reflect (Mono.Android): Java objects as managed peers of
// JNI handles, and the Java reflection the app uses, resolved over this assembly's types by
// their Java names ([Register] names for hidden members).
using System;
using System.Linq;
using System.Reflection;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
    public class Object : IJavaObject, IJavaPeerable
    {
        /// <summary>A Java object made from managed code.</summary>
        public Object() : this(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            var cls = JniName(GetType());
            SetHandle(JNIEnv.NewObject(cls, "new " + cls), JniHandleOwnership.TransferLocalRef);
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            if (handle != IntPtr.Zero)
                SetHandle(handle, transfer);
        }

        public IntPtr Handle { get; private set; }

        public virtual JniPeerMembers JniPeerMembers => null;

        protected virtual IntPtr ThresholdClass => IntPtr.Zero;

        protected virtual Type ThresholdType => GetType();

        public Class Class => new Class(JNIEnv.GetClassNameFromInstance(Handle).Replace('.', '/'));

        protected void SetHandle(IntPtr handle, JniHandleOwnership transfer)
        {
            Handle = handle;
            JNIEnv.Bind(handle, this, JniName(GetType()));
        }

        public void Dispose() => Dispose(true);

        /// <summary>
        /// Empty here, so nothing is released; Mono.Android's Dispose frees the object's JNI
        /// reference.
        /// </summary>
        protected virtual void Dispose(bool disposing) { }

        /// <summary>
        /// Ignores transfer, which Mono.Android uses to decide whether to delete the passed
        /// reference.
        /// </summary>
        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject => JNIEnv.GetPeer<T>(handle);

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject => JNIEnv.GetPeer<T>(handle);

        internal static string JniName(Type type) =>
            type.GetCustomAttribute<RegisterAttribute>(false)?.Name ?? type.Namespace.ToLowerInvariant().Replace('.', '/') + "/" + type.Name;
    }

    public class Throwable : Object
    {
        protected Throwable(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    public sealed class Float : Object
    {
        Float(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    public sealed class Long : Object
    {
        Long(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    public sealed class Integer : Object
    {
        public static Class Type { get; } = new Class("int");
    }

    public sealed class StringBuilder : Object
    {
        StringBuilder(IntPtr handle, JniHandleOwnership transfer) : base(handle, transfer) { }
    }

    public sealed class String : Object { }

    public sealed class Class : Object
    {
        readonly string name;

        internal Class(string name) { this.name = name; }

        internal System.Type Type => typeof(Object).Assembly.GetTypes().FirstOrDefault(t => t.IsSubclassOf(typeof(Object)) && JniName(t) == name)
            ?? throw new TypeLoadException(name.Replace('/', '.'));

        /// <summary>
        /// Unknown names don't throw here, unlike Java's forName; the TypeLoadException waits for a
        /// member lookup.
        /// </summary>
        public static Class ForName(string className) => new Class(className.Replace('.', '/'));

        /// <summary>
        /// Ignores parameterTypes and takes the first method by name, hidden ones too; Java's
        /// getMethod matches parameters and public methods only.
        /// </summary>
        public Reflect.Method GetMethod(string name, params Class[] parameterTypes) => new Reflect.Method(Find(Type.GetMethods(All), name));

        public Reflect.Field GetDeclaredField(string name) => new Reflect.Field(Find(Type.GetFields(All), name));

        const BindingFlags All = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static;

        static T Find<T>(T[] members, string name) where T : MemberInfo =>
            members.FirstOrDefault(m => (m.GetCustomAttribute<RegisterAttribute>()?.Name ?? m.Name) == name) ?? throw new MissingMemberException(name);
    }
}

namespace Java.Lang.Reflect
{
    public sealed class Method : Object
    {
        readonly MethodInfo method;
        internal Method(MethodInfo method) { this.method = method; }
        public object Invoke(object obj, params object[] args) => method.Invoke(obj, args);
    }

    public sealed class Field : Object
    {
        readonly FieldInfo field;
        internal Field(FieldInfo field) { this.field = field; }
        public int GetInt(Object obj) => (int)field.GetValue(field.IsStatic ? null : obj);
    }
}
