/*
 * Wraps the Java class com/google/archivepatcher/shared/CountingOutputStream, a FilterOutputStream
 * subclass, so .NET code can build it around a System.IO.Stream and read its byte count. The
 * constructor adapts the managed stream to a Java OutputStream and creates the Java object through
 * the shared _members table. NumBytesWritten calls the Java getter through that same table. The
 * cached handler and its n_ callback let a Java call reach a managed override of that getter.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Archivepatcher.Shared
{
    // Metadata.xml XPath class reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='CountingOutputStream']"
    [global::Android.Runtime.Register("com/google/archivepatcher/shared/CountingOutputStream", DoNotGenerateAcw = true)]
    public class CountingOutputStream : global::Java.IO.FilterOutputStream
    {
        /// <summary>
        /// Java class handle for this binding, taken from _members, the same source ThresholdClass
        /// uses.
        /// </summary>
        internal static new IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Returning _members makes inherited JNI calls resolve against this Java class instead of
        /// FilterOutputStream.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        /// <summary>
        /// ThresholdClass and ThresholdType give the runtime this binding's Java class handle and
        /// managed type, both read from _members.
        /// </summary>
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

        /// <summary>
        /// The runtime uses this to wrap an existing Java object; transfer says whether the wrapper
        /// takes over the given reference.
        /// </summary>
        protected CountingOutputStream(IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='CountingOutputStream']/constructor[@name='CountingOutputStream' and count(parameter)=1 and parameter[1][@type='java.io.OutputStream']]"
        [Register (".ctor", "(Ljava/io/OutputStream;)V", "")]
        public unsafe CountingOutputStream (global::System.IO.Stream @out)
            : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // If a Java instance is already attached to this peer, no second one is created.
            if (Handle != IntPtr.Zero)
                return;

            // The managed stream is adapted to a Java OutputStream local reference, which the
            // finally block releases once construction is done with it.
            IntPtr native_out = global::Android.Runtime.OutputStreamAdapter.ToLocalJniHandle (@out);
            try {
                JniArgumentValue* __args = stackalloc JniArgumentValue [1];
                __args [0] = new JniArgumentValue (native_out);
                // The steps run in a fixed order: allocate the object, attach the handle, then run
                // the constructor, so the peer owns the reference before the Java constructor
                // runs.
                var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/io/OutputStream;)V", GetType (), __args);
                SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
                _members.InstanceMethods.FinishCreateInstance ("(Ljava/io/OutputStream;)V", this, __args);
            } finally {
                JNIEnv.DeleteLocalRef (native_out);
                // Keeps the managed stream reachable until the JNI call has finished with its
                // adapter.
                GC.KeepAlive (@out);
            }

        }

        static Delegate cb_getNumBytesWritten;
        /// <summary>
        /// Creates the delegate on first request and caches it; the Register attribute on
        /// NumBytesWritten names this method.
        /// </summary>
        static Delegate GetGetNumBytesWrittenHandler ()
        {
            if (cb_getNumBytesWritten is null)
                cb_getNumBytesWritten = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_J) n_GetNumBytesWritten);
            return cb_getNumBytesWritten;
        }

        static long n_GetNumBytesWritten (IntPtr jnienv, IntPtr native__this)
        {
            // Finds the managed peer for the Java object and reads the property, so a subclass
            // override answers the Java call.
            return Java.Lang.Object.GetObject<CountingOutputStream> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.NumBytesWritten;
        }

        public virtual unsafe long NumBytesWritten {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='CountingOutputStream']/method[@name='getNumBytesWritten' and count(parameter)=0]"
            [Register ("getNumBytesWritten", "()J", "GetGetNumBytesWrittenHandler")]
            get {
                const string __id = "getNumBytesWritten.()J";
                
                try {
                    // Calls Java getNumBytesWritten by its id string.
                    return _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
                } finally {
                }
            }
        }

        /// <summary>
        /// Per-class JNI member table that every member above uses for lookups by id string.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/archivepatcher/shared/CountingOutputStream", typeof (CountingOutputStream));
    }
}
