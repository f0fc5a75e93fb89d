// Stand-in for Java.Interop (Mono.Android's JNI peer layer). There is no Java VM here: a member
// call is recorded in the JniCallLog (JNI class, member, signature, arguments); a value call
// returns the type's default, an object call a new Java object of the declared type.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using Android.Runtime;

namespace Java.Interop
{
    /// <summary>
    /// Has no members here, unlike Java.Interop's interface, which exposes the peer reference and
    /// the peer's lifetime methods.
    /// </summary>
    public interface IJavaPeerable { }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method)]
    public sealed class JavaTypeParametersAttribute : Attribute
    {
        public JavaTypeParametersAttribute(string[] typeParameters) { TypeParameters = typeParameters; }
        public string[] TypeParameters { get; }
    }

    public struct JniObjectReference
    {
        public JniObjectReference(IntPtr handle) { Handle = handle; }
        public IntPtr Handle { get; }
    }

    /// <summary>
    /// Has no byte, char, short or double constructors, which the library's struct provides.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct JniArgumentValue
    {
        [FieldOffset(0)] readonly bool z;
        [FieldOffset(0)] readonly int i;
        [FieldOffset(0)] readonly long j;
        [FieldOffset(0)] readonly float f;
        [FieldOffset(0)] readonly IntPtr l;
        public JniArgumentValue(bool value) : this() { z = value; }
        public JniArgumentValue(int value) : this() { i = value; }
        public JniArgumentValue(long value) : this() { j = value; }
        public JniArgumentValue(float value) : this() { f = value; }
        public JniArgumentValue(IntPtr value) : this() { l = value; }
    }

    /// <summary>One JNI call: the Java class, the member, its JNI signature and the arguments
    /// (strings as strings, objects as a <see cref="JniRef"/> saying where they came from).</summary>
    public sealed record JniCall(string Class, string Member, string Signature, IReadOnlyList<object> Arguments)
    {
        public override string ToString()
        {
            var args = string.Join(", ", Arguments.Select(a => a switch { null => "null", string s => "\"" + s + "\"", bool b => b ? "true" : "false", _ => Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture) }));
            return Signature.StartsWith("(") ? $"{Class}.{Member}{Signature}({args})" : $"{Class}.{Member}:{Signature}" + (Arguments.Count > 0 ? " = " + args : "");
        }
    }

    public sealed record JniRef(string Label)
    {
        public override string ToString() => Label;
    }

    /// <summary>The JNI calls made in this flow (and the tasks it starts) since <see cref="Start"/>.</summary>
    public sealed class JniCallLog
    {
        static readonly AsyncLocal<JniCallLog> current = new AsyncLocal<JniCallLog>();
        readonly List<JniCall> calls = new List<JniCall>();

        public static JniCallLog Start() => current.Value = new JniCallLog();

        public IReadOnlyList<JniCall> Calls { get { lock (calls) return calls.ToArray(); } }

        /// <summary>Records the call; gives back the member name and the JNI type it returns.</summary>
        internal static unsafe (string Member, string Returns) Call(string cls, string encodedMember, long* args, bool isField = false)
        {
            int dot = isField ? encodedMember.IndexOf('.') : encodedMember.IndexOf(".(", StringComparison.Ordinal);
            string member = encodedMember.Substring(0, dot), signature = encodedMember.Substring(dot + 1);
            var types = isField ? new List<string>() : JNIEnv.ParameterTypes(signature);
            Add(new JniCall(cls, member, signature, types.Select((t, n) => JNIEnv.Describe(t, args[n])).ToList()));
            return (member, isField ? signature : signature.Substring(signature.IndexOf(')') + 1));
        }

        internal static void Add(JniCall call)
        {
            var log = current.Value;
            if (log != null)
                lock (log.calls) log.calls.Add(call);
        }
    }

    public class JniType
    {
        /// <summary>
        /// Any class name resolves to a handle here, while Java.Interop's lookup throws for a class
        /// the VM cannot find.
        /// </summary>
        internal JniType(string name) { Name = name; PeerReference = new JniObjectReference(JNIEnv.FindClass(name)); }
        public string Name { get; }
        public JniObjectReference PeerReference { get; }
    }

    public class JniPeerMembers
    {
        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
        {
            JniPeerType = new JniType(jniPeerTypeName);
            ManagedPeerType = managedPeerType;
            InstanceMethods = new JniInstanceMethods(jniPeerTypeName);
            StaticMethods = new JniStaticMethods(jniPeerTypeName);
            InstanceFields = new JniInstanceFields(jniPeerTypeName);
            StaticFields = new JniStaticFields(jniPeerTypeName);
        }
        public JniType JniPeerType { get; }
        public Type ManagedPeerType { get; }
        public JniInstanceMethods InstanceMethods { get; }
        public JniStaticMethods StaticMethods { get; }
        public JniInstanceFields InstanceFields { get; }
        public JniStaticFields StaticFields { get; }
    }

    public unsafe class JniInstanceMethods
    {
        readonly string cls;
        internal JniInstanceMethods(string cls) { this.cls = cls; }
        void Call(string id, JniArgumentValue* args) => JniCallLog.Call(cls, id, (long*)args);
        JniObjectReference Ref(string id, JniArgumentValue* args) => JNIEnv.Result(cls, JniCallLog.Call(cls, id, (long*)args));

        /// <summary>
        /// Ignores the constructor signature and the arguments and only makes a handle. The
        /// constructor call itself is logged later by FinishCreateInstance.
        /// </summary>
        public JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters) =>
            new JniObjectReference(JNIEnv.NewObject(cls, "new " + cls));
        public void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters) => Call("<init>." + constructorSignature, parameters);
        public void InvokeVirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Call(encodedMember, parameters);
        public void InvokeAbstractVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Call(encodedMember, parameters);
        public bool InvokeVirtualBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) { Call(encodedMember, parameters); return false; }
        public long InvokeVirtualInt64Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) { Call(encodedMember, parameters); return 0; }
        public JniObjectReference InvokeVirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Ref(encodedMember, parameters);
        public JniObjectReference InvokeAbstractObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Ref(encodedMember, parameters);
    }

    public unsafe class JniStaticMethods
    {
        readonly string cls;
        internal JniStaticMethods(string cls) { this.cls = cls; }
        void Call(string id, JniArgumentValue* args) => JniCallLog.Call(cls, id, (long*)args);

        public void InvokeVoidMethod(string encodedMember, JniArgumentValue* parameters) => Call(encodedMember, parameters);
        public bool InvokeBooleanMethod(string encodedMember, JniArgumentValue* parameters) { Call(encodedMember, parameters); return false; }
        public int InvokeInt32Method(string encodedMember, JniArgumentValue* parameters) { Call(encodedMember, parameters); return 0; }
        public long InvokeInt64Method(string encodedMember, JniArgumentValue* parameters) { Call(encodedMember, parameters); return 0; }
        public JniObjectReference InvokeObjectMethod(string encodedMember, JniArgumentValue* parameters) => JNIEnv.Result(cls, JniCallLog.Call(cls, encodedMember, (long*)parameters));
    }

    /// <summary>Fields hold what was set; an object field never set holds one new object of its type.</summary>
    public class JniFields
    {
        readonly string cls;
        readonly Dictionary<(IntPtr, string), object> values = new Dictionary<(IntPtr, string), object>();
        internal JniFields(string cls) { this.cls = cls; }

        internal unsafe T Get<T>(string encodedMember, IntPtr self)
        {
            lock (values)
            {
                var call = JniCallLog.Call(cls, encodedMember, null, true);
                if (!values.TryGetValue((self, encodedMember), out var stored))
                    values[(self, encodedMember)] = stored = typeof(T) == typeof(IntPtr) ? JNIEnv.Result(cls, call).Handle : default(T);
                return (T)stored;
            }
        }

        internal void Set(string encodedMember, IntPtr self, object value, string type)
        {
            int dot = encodedMember.IndexOf('.');
            JniCallLog.Add(new JniCall(cls, encodedMember.Substring(0, dot), encodedMember.Substring(dot + 1), new[] { JNIEnv.Describe(type, value is IntPtr p ? (long)p : Convert.ToInt64(value)) }));
            lock (values) values[(self, encodedMember)] = value;
        }
    }

    public class JniInstanceFields : JniFields
    {
        internal JniInstanceFields(string cls) : base(cls) { }
        /// <summary>
        /// Gets the handle by casting the peer to IJavaObject, so a peer that implements only
        /// IJavaPeerable throws InvalidCastException here, while the library reads the peer's own
        /// reference.
        /// </summary>
        public JniObjectReference GetObjectValue(string encodedMember, IJavaPeerable self) => new JniObjectReference(Get<IntPtr>(encodedMember, ((IJavaObject)self).Handle));
        public int GetInt32Value(string encodedMember, IJavaPeerable self) => Get<int>(encodedMember, ((IJavaObject)self).Handle);
        public void SetValue(string encodedMember, IJavaPeerable self, JniObjectReference value) => Set(encodedMember, ((IJavaObject)self).Handle, value.Handle, "L");
        public void SetValue(string encodedMember, IJavaPeerable self, int value) => Set(encodedMember, ((IJavaObject)self).Handle, value, "I");
    }

    public class JniStaticFields : JniFields
    {
        internal JniStaticFields(string cls) : base(cls) { }
        public JniObjectReference GetObjectValue(string encodedMember) => new JniObjectReference(Get<IntPtr>(encodedMember, IntPtr.Zero));
        public void SetValue(string encodedMember, JniObjectReference value) => Set(encodedMember, IntPtr.Zero, value.Handle, "L");
    }
}
