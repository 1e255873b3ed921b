// Stand-in for Mono.Android's Java.Lang.Object: the managed peer of a Java object held in the stand-in JVM's handle table.
using System;
using Android.Runtime;
using Java.Interop;

namespace Java.Lang
{
    [Register("java/lang/Object", DoNotGenerateAcw = true)]
    public class Object : IJavaObject, IJavaPeerable, IDisposable
    {
        static readonly JniPeerMembers _members = new XAPeerMembers("java/lang/Object", typeof(Object));

        IntPtr handle;
        readonly bool managedBorn;

        // An object made in .NET is its own Java object, as an Android callable wrapper is.
        public Object()
        {
            managedBorn = true;
        }

        public Object(IntPtr handle, JniHandleOwnership transfer)
        {
            if (handle != IntPtr.Zero)
                SetHandle(handle, transfer);
        }

        public IntPtr Handle
        {
            get
            {
                // An object made in .NET gets its Java side here, on the first read of Handle.
                // Mono.Android instead creates it in the constructor.
                if (handle == IntPtr.Zero && managedBorn)
                    SetHandle(Jvm.NewRef(this), JniHandleOwnership.TransferLocalRef);
                return handle;
            }
        }

        public JniObjectReference PeerReference => new JniObjectReference(Handle);

        public virtual JniPeerMembers JniPeerMembers => _members;

        protected virtual IntPtr ThresholdClass => JniPeerMembers.JniPeerType.PeerReference.Handle;

        protected virtual Type ThresholdType => JniPeerMembers.ManagedPeerType;

        protected void SetHandle(IntPtr value, JniHandleOwnership transfer)
        {
            // The peer keeps a global reference; a local one handed over is released, as Mono.Android does.
            handle = transfer == JniHandleOwnership.TransferGlobalRef ? value : JNIEnv.NewGlobalRef(value);
            if (transfer == JniHandleOwnership.TransferLocalRef)
                JNIEnv.DeleteLocalRef(value);
            Jvm.Bind(Jvm.Get(handle), this);
        }

        public static T GetObject<T>(IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            return (T)Jvm.GetPeer(handle, transfer, typeof(T));
        }

        public static T GetObject<T>(IntPtr jnienv, IntPtr handle, JniHandleOwnership transfer) where T : class, IJavaObject
        {
            return GetObject<T>(handle, transfer);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (handle == IntPtr.Zero)
                return;
            Jvm.Unbind(Jvm.Get(handle), this);
            JNIEnv.DeleteGlobalRef(handle);
            handle = IntPtr.Zero;
        }

        // Like Mono.Android, identity, equality and text are the Java object's.
        object JavaObject => handle == IntPtr.Zero || managedBorn ? this : Jvm.Get(handle);

        public override bool Equals(object obj)
        {
            var java = JavaObject;
            return ReferenceEquals(java, this) ? ReferenceEquals(obj, this) : obj is Object other && java.Equals(other.JavaObject);
        }

        public override int GetHashCode()
        {
            var java = JavaObject;
            return ReferenceEquals(java, this) ? base.GetHashCode() : java.GetHashCode();
        }

        public override string ToString()
        {
            var java = JavaObject;
            return ReferenceEquals(java, this) ? base.ToString() : java.ToString();
        }
    }
}
