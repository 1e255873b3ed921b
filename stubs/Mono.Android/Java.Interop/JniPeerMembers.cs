// Stand-in for Java.Interop's peer members: the generated bindings reach Java constructors, methods and fields
// through these by JNI name and signature; the stand-in JVM (Android.Runtime.Jvm)carries them out.
using System;
using System.Runtime.InteropServices;
using Android.Runtime;

namespace Java.Interop
{
    public interface IJavaPeerable : IDisposable
    {
        JniObjectReference PeerReference { get; }
    }

    public struct JniObjectReference
    {
        public JniObjectReference(IntPtr handle) => Handle = handle;

        public IntPtr Handle { get; }
    }

    // One JNI argument: every value is kept in 64 bits, as jvalue does.
    [StructLayout(LayoutKind.Sequential)]
    public struct JniArgumentValue
    {
        internal long value;

        public JniArgumentValue(IntPtr value) => this.value = (long)value;
        public JniArgumentValue(int value) => this.value = value;
        public JniArgumentValue(long value) => this.value = value;
        public JniArgumentValue(bool value) => this.value = value ? 1 : 0;
        public JniArgumentValue(sbyte value) => this.value = value;
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method)]
    public sealed class JavaTypeParametersAttribute : Attribute
    {
        /// <summary>
        /// The type parameter names are dropped here, whereas Java.Interop's attribute keeps them
        /// in its TypeParameters property.
        /// </summary>
        public JavaTypeParametersAttribute(string[] typeParameters)
        {
        }
    }

    public sealed class JniType
    {
        readonly string name;
        IntPtr classRef;

        internal JniType(string name) => this.name = name;

        // The class is looked up on first use and its reference kept, as a global class reference is.
        public JniObjectReference PeerReference
        {
            get
            {
                if (classRef == IntPtr.Zero)
                    classRef = Jvm.NewRef(Jvm.FindClass(name), true);
                return new JniObjectReference(classRef);
            }
        }
    }

    public class JniPeerMembers
    {
        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType)
        {
            JniPeerType = new JniType(jniPeerTypeName);
            ManagedPeerType = managedPeerType;
            InstanceMethods = new JniInstanceMethods(this);
            StaticMethods = new JniStaticMethods(this);
            InstanceFields = new JniInstanceFields();
            StaticFields = new JniStaticFields(this);
        }

        public JniType JniPeerType { get; }
        public Type ManagedPeerType { get; }
        public JniInstanceMethods InstanceMethods { get; }
        public JniStaticMethods StaticMethods { get; }
        public JniInstanceFields InstanceFields { get; }
        public JniStaticFields StaticFields { get; }

        Type JavaClass => (Type)Jvm.Get(JniPeerType.PeerReference.Handle);

        static object Target(IJavaPeerable self) => Jvm.Get(self.PeerReference.Handle);

        static JniObjectReference Ref(object value) => new JniObjectReference(Jvm.NewRef(value));

        public sealed unsafe class JniInstanceMethods
        {
            readonly JniPeerMembers members;

            internal JniInstanceMethods(JniPeerMembers members) => this.members = members;

            /// <summary>
            /// The object is built in full here with the peer's own class, and declaringType is
            /// ignored; Java.Interop uses it to decide whether to allocate the object now and run
            /// the constructor later in FinishCreateInstance.
            /// </summary>
            public JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters)
                => new JniObjectReference(Jvm.New(members.JavaClass, constructorSignature, (long*)parameters));

            /// <summary>
            /// Empty here because StartCreateInstance has already run the constructor.
            /// </summary>
            public void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters) {}

            public void InvokeVirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
                => Jvm.Call(Target(self), null, encodedMember, (long*)parameters);

            public bool InvokeVirtualBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
                => (bool)Jvm.Call(Target(self), null, encodedMember, (long*)parameters);

            public int InvokeVirtualInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
                => (int)Jvm.Call(Target(self), null, encodedMember, (long*)parameters);

            public long InvokeVirtualInt64Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
                => (long)Jvm.Call(Target(self), null, encodedMember, (long*)parameters);

            public JniObjectReference InvokeVirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters)
                => Ref(Jvm.Call(Target(self), null, encodedMember, (long*)parameters));
        }

        public sealed unsafe class JniStaticMethods
        {
            readonly JniPeerMembers members;

            internal JniStaticMethods(JniPeerMembers members) => this.members = members;

            public JniObjectReference InvokeObjectMethod(string encodedMember, JniArgumentValue* parameters)
                => Ref(Jvm.Call(null, members.JavaClass, encodedMember, (long*)parameters));
        }

        public sealed class JniStaticFields
        {
            readonly JniPeerMembers members;

            internal JniStaticFields(JniPeerMembers members) => this.members = members;

            public JniObjectReference GetObjectValue(string encodedMember) => Ref(Jvm.Field(members.JavaClass, encodedMember).GetValue(null));
        }

        /// <summary>
        /// Fields are looked up on the runtime type of the target object, not through the peer's
        /// JniPeerType class as in Java.Interop. For that reason this class keeps no reference to
        /// its JniPeerMembers.
        /// </summary>
        public sealed class JniInstanceFields
        {
            static object Get(string encodedMember, IJavaPeerable self)
            {
                var target = Target(self);
                return Jvm.Field(target.GetType(), encodedMember).GetValue(target);
            }

            static void Set(string encodedMember, IJavaPeerable self, object value)
            {
                var target = Target(self);
                Jvm.Field(target.GetType(), encodedMember).SetValue(target, value);
            }

            public int GetInt32Value(string encodedMember, IJavaPeerable self) => (int)Get(encodedMember, self);
            public bool GetBooleanValue(string encodedMember, IJavaPeerable self) => (bool)Get(encodedMember, self);
            public sbyte GetSByteValue(string encodedMember, IJavaPeerable self) => (sbyte)Get(encodedMember, self);
            public void SetValue(string encodedMember, IJavaPeerable self, int value) => Set(encodedMember, self, value);
            public void SetValue(string encodedMember, IJavaPeerable self, bool value) => Set(encodedMember, self, value);
            public void SetValue(string encodedMember, IJavaPeerable self, sbyte value) => Set(encodedMember, self, value);
        }
    }
}
