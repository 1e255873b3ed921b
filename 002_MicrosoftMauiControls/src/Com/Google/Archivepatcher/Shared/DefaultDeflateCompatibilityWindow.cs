/*
 * Binds the Java class DefaultDeflateCompatibilityWindow. It exposes three maps keyed by
 * JreDeflateParameters with string values, a compatibility flag and a corpus byte array. Each
 * getter calls the matching Java method through the shared _members table and converts the result:
 * maps become JavaDictionary wrappers and the byte array becomes a managed byte[]. For each
 * getter, a cached delegate and an n_ callback form the reverse path, which lets Java reach a
 * managed override and turns its result back into a JNI handle. The constructor must have attached
 * a Java instance before any getter is called, since each call runs against that instance.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Archivepatcher.Shared
{
    // Metadata.xml XPath class reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='DefaultDeflateCompatibilityWindow']"
    [global::Android.Runtime.Register("com/google/archivepatcher/shared/DefaultDeflateCompatibilityWindow", DoNotGenerateAcw = true)]
    public class DefaultDeflateCompatibilityWindow : Java.Lang.Object
    {
        /// <summary>
        /// Java class handle for this binding, resolved through _members.
        /// </summary>
        internal static new IntPtr class_ref {
            get {
                return _members.JniPeerType.PeerReference.Handle;
            }
        }

        /// <summary>
        /// Returning _members makes inherited JNI calls look up methods on this Java class.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        public override global::Java.Interop.JniPeerMembers JniPeerMembers {
            get { return _members; }
        }

        /// <summary>
        /// Gives the runtime this binding's Java class handle, from the same source as class_ref.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override IntPtr ThresholdClass {
            get { return _members.JniPeerType.PeerReference.Handle; }
        }

        /// <summary>
        /// Managed type paired with ThresholdClass; it is the type registered in _members,
        /// DefaultDeflateCompatibilityWindow, even when the instance is a subclass.
        /// </summary>
        [global::System.Diagnostics.DebuggerBrowsable (global::System.Diagnostics.DebuggerBrowsableState.Never)]
        [global::System.ComponentModel.EditorBrowsable (global::System.ComponentModel.EditorBrowsableState.Never)]
        protected override global::System.Type ThresholdType {
            get { return _members.ManagedPeerType; }
        }

        /// <summary>
        /// Wraps an existing Java object instead of creating a new one; transfer decides who owns
        /// the passed reference.
        /// </summary>
        protected DefaultDeflateCompatibilityWindow(IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

        // Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='DefaultDeflateCompatibilityWindow']/constructor[@name='DefaultDeflateCompatibilityWindow' and count(parameter)=0]"
        [Register (".ctor", "()V", "")]
        public unsafe DefaultDeflateCompatibilityWindow ()
            : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            // Skips creation when a Java instance is already attached to this peer.
            if (Handle != IntPtr.Zero)
                return;

            
            // Allocates the Java object for the runtime type, attaches its local reference as this
            // peer's handle, then runs the Java no-argument constructor. Attaching first means the
            // peer already owns the reference when the constructor executes.
            var __r = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
            SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
            _members.InstanceMethods.FinishCreateInstance ("()V", this, null);
        }

        static Delegate cb_getBaselineValues;
        /// <summary>
        /// Builds the delegate once and keeps it in cb_getBaselineValues; the Register attribute on
        /// BaselineValues names this method so the runtime can find it.
        /// </summary>
        static Delegate GetGetBaselineValuesHandler ()
        {
            if (cb_getBaselineValues is null)
                cb_getBaselineValues = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetBaselineValues);
            return cb_getBaselineValues;
        }

        static IntPtr n_GetBaselineValues (IntPtr jnienv, IntPtr native__this)
        {
            // Reads the managed property, which a subclass may override, and turns the dictionary
            // into a Java Map local reference for the Java caller.
            return JavaDictionary<global::Com.Google.Archivepatcher.Shared.JreDeflateParameters, string>.ToLocalJniHandle (Java.Lang.Object.GetObject<DefaultDeflateCompatibilityWindow> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.BaselineValues);
        }

        public virtual unsafe global::System.Collections.Generic.IDictionary<global::Com.Google.Archivepatcher.Shared.JreDeflateParameters, string> BaselineValues {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='DefaultDeflateCompatibilityWindow']/method[@name='getBaselineValues' and count(parameter)=0]"
            [Register ("getBaselineValues", "()Ljava/util/Map;", "GetGetBaselineValuesHandler")]
            get {
                const string __id = "getBaselineValues.()Ljava/util/Map;";
                
                try {
                    
                    // The returned Map reference goes to JavaDictionary with TransferLocalRef, so
                    // the wrapper takes ownership and the caller frees nothing.
                    return JavaDictionary<global::Com.Google.Archivepatcher.Shared.JreDeflateParameters, string>.FromJniHandle (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
                } finally {
                }
            }
        }

        static Delegate cb_getIncompatibleValues;
        /// <summary>
        /// Same lazy caching as the other handlers, here for IncompatibleValues.
        /// </summary>
        static Delegate GetGetIncompatibleValuesHandler ()
        {
            if (cb_getIncompatibleValues is null)
                cb_getIncompatibleValues = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetIncompatibleValues);
            return cb_getIncompatibleValues;
        }

        static IntPtr n_GetIncompatibleValues (IntPtr jnienv, IntPtr native__this)
        {
            // Reverse path for getIncompatibleValues: reads the managed dictionary and returns a
            // Java Map reference.
            return JavaDictionary<global::Com.Google.Archivepatcher.Shared.JreDeflateParameters, string>.ToLocalJniHandle (Java.Lang.Object.GetObject<DefaultDeflateCompatibilityWindow> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.IncompatibleValues);
        }

        public virtual unsafe global::System.Collections.Generic.IDictionary<global::Com.Google.Archivepatcher.Shared.JreDeflateParameters, string> IncompatibleValues {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='DefaultDeflateCompatibilityWindow']/method[@name='getIncompatibleValues' and count(parameter)=0]"
            [Register ("getIncompatibleValues", "()Ljava/util/Map;", "GetGetIncompatibleValuesHandler")]
            get {
                const string __id = "getIncompatibleValues.()Ljava/util/Map;";
                
                try {
                    
                    // Same conversion as BaselineValues, applied to the result of
                    // getIncompatibleValues.
                    return JavaDictionary<global::Com.Google.Archivepatcher.Shared.JreDeflateParameters, string>.FromJniHandle (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
                } finally {
                }
            }
        }

        static Delegate cb_isCompatible;
        /// <summary>
        /// Caches the isCompatible delegate on first request, as named in the Register attribute on
        /// IsCompatible.
        /// </summary>
        static Delegate GetIsCompatibleHandler ()
        {
            if (cb_isCompatible is null)
                cb_isCompatible = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsCompatible);
            return cb_isCompatible;
        }

        /// <summary>
        /// A boolean needs no conversion, so the managed value goes straight back to Java.
        /// </summary>
        static bool n_IsCompatible (IntPtr jnienv, IntPtr native__this)
        {
            return Java.Lang.Object.GetObject<DefaultDeflateCompatibilityWindow> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.IsCompatible;
        }

        public virtual unsafe bool IsCompatible {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='DefaultDeflateCompatibilityWindow']/method[@name='isCompatible' and count(parameter)=0]"
            [Register ("isCompatible", "()Z", "GetIsCompatibleHandler")]
            get {
                const string __id = "isCompatible.()Z";
                
                try {
                    // Calls Java isCompatible and returns its boolean result directly.
                    return _members.InstanceMethods.InvokeVirtualBooleanMethod (__id, this, null);
                } finally {
                }
            }
        }

        /// <summary>
        /// Lazy delegate cache for getSystemValues, following the same pattern as the other map
        /// getters.
        /// </summary>
        static Delegate cb_getSystemValues;
        static Delegate GetGetSystemValuesHandler ()
        {
            if (cb_getSystemValues is null)
                cb_getSystemValues = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetSystemValues);
            return cb_getSystemValues;
        }

        static IntPtr n_GetSystemValues (IntPtr jnienv, IntPtr native__this)
        {
            // Converts the possibly overridden SystemValues dictionary into a Java Map local
            // reference.
            return JavaDictionary<global::Com.Google.Archivepatcher.Shared.JreDeflateParameters, string>.ToLocalJniHandle (Java.Lang.Object.GetObject<DefaultDeflateCompatibilityWindow> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.SystemValues);
        }

        public virtual unsafe global::System.Collections.Generic.IDictionary<global::Com.Google.Archivepatcher.Shared.JreDeflateParameters, string> SystemValues {
            // Metadata.xml XPath method reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='DefaultDeflateCompatibilityWindow']/method[@name='getSystemValues' and count(parameter)=0]"
            [Register ("getSystemValues", "()Ljava/util/Map;", "GetGetSystemValuesHandler")]
            get {
                const string __id = "getSystemValues.()Ljava/util/Map;";
                
                try {
                    
                    // Wraps the returned Map and passes ownership of its local reference to the
                    // JavaDictionary.
                    return JavaDictionary<global::Com.Google.Archivepatcher.Shared.JreDeflateParameters, string>.FromJniHandle (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef);
                } finally {
                }
            }
        }

        static Delegate cb_getCorpus;
        /// <summary>
        /// Caches the delegate that the Register attribute on GetCorpus names.
        /// </summary>
        static Delegate GetGetCorpusHandler ()
        {
            if (cb_getCorpus is null)
                cb_getCorpus = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_GetCorpus);
            return cb_getCorpus;
        }

        static IntPtr n_GetCorpus (IntPtr jnienv, IntPtr native__this)
        {
            // Creates a Java byte array from the managed GetCorpus result so it can be returned
            // across JNI.
            return JNIEnv.NewArray (Java.Lang.Object.GetObject<DefaultDeflateCompatibilityWindow> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!.GetCorpus ());
        }

        // Metadata.xml XPath method reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='DefaultDeflateCompatibilityWindow']/method[@name='getCorpus' and count(parameter)=0]"
        [Register ("getCorpus", "()[B", "GetGetCorpusHandler")]
        public virtual unsafe byte[] GetCorpus ()
        {
            const string __id = "getCorpus.()[B";
            
            try {
                // Turns the returned Java byte[] reference into a managed byte array;
                // TransferLocalRef hands that reference to GetArray.
                return (byte[]) JNIEnv.GetArray (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef, typeof (byte));
            } finally {
            }
        }

        /// <summary>
        /// Member table for this Java class; every id string above is looked up here.
        /// </summary>
        static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/archivepatcher/shared/DefaultDeflateCompatibilityWindow", typeof (DefaultDeflateCompatibilityWindow));
    }
}
