/*
 * Binds the Java generic class TypedRange<T>: a range given by a long offset and a long length,
 * plus metadata of the erased type T, which appears here as Java.Lang.Object. The constructor
 * passes all three values to the Java constructor. The Offset, Length and Metadata getters and the
 * typed CompareTo each call their Java method through the shared _members table. Comparison is
 * exposed in two forms: the Java.Lang.IComparable form handles null and identity itself and sends
 * every other case to the typed CompareTo, which asks Java. Each getter and CompareTo also has a
 * cached delegate and an n_ callback so Java calls can reach a managed override.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Archivepatcher.Shared
{
    // Metadata.xml XPath class reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='TypedRange']"
    [global::Android.Runtime.Register("com/google/archivepatcher/shared/TypedRange", DoNotGenerateAcw = true)]
    [global::Java.Interop.JavaTypeParameters (new string [] {"T"})]
    public class TypedRange : Java.Lang.Object, Java.Lang.IComparable
    {
        // Implements Java.Lang.IComparable. A null argument gives 1, so this range sorts after it,
        // and the same reference gives 0 without any JNI call. Any other object is cast to
        // TypedRange and compared by the Java compareTo.
        public int CompareTo(Java.Lang.Object o) {
            if (o == null)
                return 1;

            if (this == o) return 0;

            return CompareTo ((TypedRange) o);
        }

        // Java class handle for this binding, resolved through _members.
        internal static new IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        // Points inherited JNI calls at this class's member table.
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        // ThresholdClass and ThresholdType report this binding's Java class handle and managed
        // type, both read from _members.
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        // Wraps an existing Java TypedRange reference without creating a new object.
        protected TypedRange(IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        // Cached delegate for the getLength callback, filled on first request by
        // GetGetLengthHandler.
        static Delegate? cb_getLength;

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='TypedRange']/constructor[@name='TypedRange' and count(parameter)=3 and parameter[1][@type='long'] and parameter[2][@type='long'] and parameter[3][@type='T']]"
        [Register (".ctor", "(JJLjava/lang/Object;)V", "")]
        public unsafe TypedRange (long offset, long length, Java.Lang.Object? metadata)
            : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // No new Java object is created when one is already attached.
            if (Handle != IntPtr.Zero)
                return;

            // Metadata is passed as a local reference, which the finally block deletes after
            // construction.
            IntPtr native_metadata = JNIEnv.ToLocalJniHandle (metadata);
            try {
                // Arguments follow the JNI signature (JJLjava/lang/Object;)V in order: offset,
                // length, then metadata.
                JniArgumentValue* __args = stackalloc JniArgumentValue [3];
                __args [0] = new JniArgumentValue (offset);
                __args [1] = new JniArgumentValue (length);
                __args [2] = new JniArgumentValue (native_metadata);
                var __r = _members.InstanceMethods.StartCreateInstance ("(JJLjava/lang/Object;)V", GetType (), __args);
                // The new local reference becomes this peer's handle before the Java constructor
                // runs.
                SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance ("(JJLjava/lang/Object;)V", this, __args);
            } finally {
                JNIEnv.DeleteLocalRef (native_metadata);
                // Keeps metadata alive until the JNI call no longer uses its handle.
                GC.KeepAlive (metadata);
            }

        }

        // Creates the getLength delegate on first request; the Register attribute on Length names
        // this method.
        static Delegate GetGetLengthHandler ()
        {
            if (cb_getLength is null)
                cb_getLength = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_J) n_GetLength);
            return cb_getLength;
        }

        static long n_GetLength (IntPtr jnienv, IntPtr native__this)
        {
            // Java-to-managed path: finds the peer and reads Length, so a managed override answers
            // Java.
            return Java.Lang.Object.GetObject<TypedRange> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.Length;
        }

        public virtual unsafe long Length {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='TypedRange']/method[@name='getLength' and count(parameter)=0]"
            [Register ("getLength", "()J", "GetGetLengthHandler")]
            get {
                const string __id = "getLength.()J";
                
                try {
                    // Calls Java getLength by its id string.
                    return _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
                } finally {
                }
            }
        }

        static Delegate cb_getMetadata;
#pragma warning disable 0169
        // Same lazy caching, here for getMetadata.
        static Delegate GetGetMetadataHandler ()
        {
            if (cb_getMetadata is null)
                cb_getMetadata = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetMetadata);
            return cb_getMetadata;
        }

        static IntPtr n_GetMetadata (IntPtr jnienv, IntPtr native__this)
        {
            // Turns the managed Metadata back into a Java local reference for the Java caller.
            return JNIEnv.ToLocalJniHandle (Java.Lang.Object.GetObject<TypedRange> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.Metadata);
        }
#pragma warning restore 0169

        public virtual unsafe Java.Lang.Object? Metadata {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='TypedRange']/method[@name='getMetadata' and count(parameter)=0]"
            [Register ("getMetadata", "()Ljava/lang/Object;", "GetGetMetadataHandler")]
            get {
                const string __id = "getMetadata.()Ljava/lang/Object;";
                
                try {
                    
                    // Wraps the returned reference and passes ownership of the local reference to
                    // GetObject; the result may be null.
                    return Java.Lang.Object.GetObject<Java.Lang.Object> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
                } finally {
                }
            }
        }

        static Delegate cb_getOffset;
        // Caches the getOffset delegate named in the Register attribute on Offset.
        static Delegate GetGetOffsetHandler ()
        {
            if (cb_getOffset is null)
                cb_getOffset = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_J) n_GetOffset);
            return cb_getOffset;
        }

        static long n_GetOffset (IntPtr jnienv, IntPtr native__this)
        {
            // Finds the peer and reads Offset, so a managed override answers the Java call.
            return Java.Lang.Object.GetObject<TypedRange> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.Offset;
        }

        public virtual unsafe long Offset {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='TypedRange']/method[@name='getOffset' and count(parameter)=0]"
            [Register ("getOffset", "()J", "GetGetOffsetHandler")]
            get {
                const string __id = "getOffset.()J";
                
                try {
                    // Calls Java getOffset by its id string.
                    return _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
                } finally {
                }
            }
        }

        static Delegate cb_compareTo_Lcom_google_archivepatcher_shared_TypedRange_;
#pragma warning disable 0169
        // Caches the compareTo delegate; its name matches the Register attribute on
        // CompareTo(TypedRange).
        static Delegate GetCompareTo_Lcom_google_archivepatcher_shared_TypedRange_Handler ()
        {
            if (cb_compareTo_Lcom_google_archivepatcher_shared_TypedRange_ is null)
                cb_compareTo_Lcom_google_archivepatcher_shared_TypedRange_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPL_I) n_CompareTo_Lcom_google_archivepatcher_shared_TypedRange_);
            return cb_compareTo_Lcom_google_archivepatcher_shared_TypedRange_;
        }

        static int n_CompareTo_Lcom_google_archivepatcher_shared_TypedRange_ (IntPtr jnienv, IntPtr native__this, IntPtr native_other)
        {
            // Both sides are resolved to managed peers, so a managed override of CompareTo decides
            // the order.
            var __this = Java.Lang.Object.GetObject<TypedRange> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
            var other = Java.Lang.Object.GetObject<TypedRange> (native_other, JniHandleOwnership.DoNotTransfer);
            return __this.CompareTo (other);
        }
#pragma warning restore 0169

        // Metadata.xml XPath method reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='TypedRange']/method[@name='compareTo' and count(parameter)=1 and parameter[1][@type='com.google.archivepatcher.shared.TypedRange&lt;T&gt;']]"
        [Register ("compareTo", "(Lcom/google/archivepatcher/shared/TypedRange;)I", "GetCompareTo_Lcom_google_archivepatcher_shared_TypedRange_Handler")]
        public virtual unsafe int CompareTo (global::Com.Google.Archivepatcher.Shared.TypedRange? other)
        {
            const string __id = "compareTo.(Lcom/google/archivepatcher/shared/TypedRange;)I";
            
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                // A null other is passed to Java as a zero handle.
                __args [0] = new JniArgumentValue (other == null ? IntPtr.Zero : other.Handle);
                return _members.InstanceMethods.InvokeVirtualInt32Method (__id, this, __args);
            } finally {
                // Keeps other alive until the Java call has used its handle.
                GC.KeepAlive (other);
            }
        }

        // Per-class member table that every JNI call in this binding uses.
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/archivepatcher/shared/TypedRange", typeof (TypedRange));
    }
}
