// Stand-in for Mono.Android's Android.Runtime interop types, over the stand-in JVM (Jvm.cs).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace Android.Runtime
{
    /// <summary>
    /// Mono.Android's interop entry points, each forwarded to Jvm: JNIEnv turns handles into
    /// objects and back, the adapters and invokers pass streams, lists and dictionaries across, and
    /// JniHandleOwnership tells Take whether to delete a handle after reading it.
    /// </summary>
    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Constructor | AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) => Name = name;

        /// <summary>
        /// The signature and connector are dropped; Mono.Android's attribute keeps them as
        /// Signature and Connector.
        /// </summary>
        public RegisterAttribute(string name, string signature, string connector) : this(name)
        {
        }

        public string Name { get; }
        public bool DoNotGenerateAcw { get; set; }
    }

    public class XAPeerMembers : Java.Interop.JniPeerMembers
    {
        public XAPeerMembers(string jniPeerTypeName, Type managedPeerType) : base(jniPeerTypeName, managedPeerType) {}
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct JValue
    {
        internal long value;

        public JValue(IntPtr value) => this.value = (long)value;
    }

    public static class JNINativeWrapper
    {
        // The stand-in JVM calls no registered natives, so the marshal delegate is handed back as it is.
        public static Delegate CreateDelegate(Delegate dlg) => dlg;
    }

    public static unsafe class JNIEnv
    {
        public static IntPtr NewGlobalRef(IntPtr jobject) => Jvm.NewRef(Jvm.Get(jobject), true);
        public static void DeleteGlobalRef(IntPtr jobject) => Jvm.Delete(jobject, true);
        public static void DeleteLocalRef(IntPtr jobject) => Jvm.Delete(jobject, false);
        public static IntPtr GetObjectClass(IntPtr jobject) => Jvm.NewRef(Jvm.Get(jobject).GetType());
        public static bool IsInstanceOf(IntPtr obj, IntPtr clazz) => ((Type)Jvm.Get(clazz)).IsInstanceOfType(Jvm.Get(obj));
        public static string GetClassNameFromInstance(IntPtr jobject) => Jvm.Get(jobject).GetType().FullName.Replace('+', '$');
        public static IntPtr GetMethodID(IntPtr kls, string name, string signature)
            => Jvm.NewRef(Jvm.Method((Type)Jvm.Get(kls), name, Jvm.ParameterTypes(signature)));
        public static void CallVoidMethod(IntPtr jobject, IntPtr jmethod, JValue* parms) => Jvm.Invoke((System.Reflection.MethodInfo)Jvm.Get(jmethod), Jvm.Get(jobject), (long*)parms);
        public static IntPtr CallObjectMethod(IntPtr jobject, IntPtr jmethod) => Jvm.NewRef(Jvm.Invoke((System.Reflection.MethodInfo)Jvm.Get(jmethod), Jvm.Get(jobject), null));
        public static IntPtr ToLocalJniHandle(IJavaObject value) => value == null ? IntPtr.Zero : Jvm.NewRef(Jvm.Get(value.Handle));
        public static IntPtr NewString(string text) => Jvm.NewRef(text);
        public static IntPtr NewArray(byte[] array) => Jvm.NewRef(array?.Clone());

        public static Array GetArray(IntPtr array_ptr, JniHandleOwnership transfer, Type element_type)
        {
            var java = (Array)Jvm.Take(array_ptr, transfer);
            if (java == null)
                return null;
            var array = Array.CreateInstance(element_type, java.Length);
            for (var i = 0; i < java.Length; i++)
                array.SetValue(Jvm.ToManaged(java.GetValue(i), element_type), i);
            return array;
        }
    }

    public static class InputStreamAdapter
    {
        public static IntPtr ToLocalJniHandle(Stream value) => Jvm.NewRef(value);
    }

    public static class OutputStreamAdapter
    {
        public static IntPtr ToLocalJniHandle(Stream value) => Jvm.NewRef(value);
    }

    public static class InputStreamInvoker
    {
        public static Stream FromJniHandle(IntPtr handle, JniHandleOwnership transfer) => (Stream)Jvm.Take(handle, transfer);
    }

    public static class OutputStreamInvoker
    {
        public static Stream FromJniHandle(IntPtr handle, JniHandleOwnership transfer) => (Stream)Jvm.Take(handle, transfer);
    }

    public static class JavaList
    {
        public static IntPtr ToLocalJniHandle(IList items) => items == null ? IntPtr.Zero : Jvm.NewRef(new ArrayList(items.Cast<object>().Select(Jvm.ToJava).ToArray()));

        public static IList FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
        {
            var java = (IList)Jvm.Take(handle, transfer);
            // Mono.Android returns a JavaList backed by the Java list; this stub returns a copy,
            // so changes to it do not reach the Java side.
            return java == null ? null : new ArrayList(java.Cast<object>().Select(e => Jvm.ToManaged(e, typeof(Java.Lang.Object))).ToArray());
        }
    }

    public static class JavaDictionary<K, V>
    {
        public static IntPtr ToLocalJniHandle(IDictionary<K, V> dictionary)
            => dictionary == null ? IntPtr.Zero : Jvm.NewRef(dictionary.ToDictionary(e => Jvm.ToJava(e.Key), e => Jvm.ToJava(e.Value)));

        public static IDictionary<K, V> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
        {
            var java = (IDictionary)Jvm.Take(handle, transfer);
            return java?.Keys.Cast<object>().ToDictionary(k => (K)Jvm.ToManaged(k, typeof(K)), k => (V)Jvm.ToManaged(java[k], typeof(V)));
        }
    }
}
