/*
 * Lets managed code call a Java object that implements the Java MultiViewInputStreamFactory
 * interface, and lets Java call managed implementations of it. Construction validates the handle
 * against the interface and keeps a global reference to the object's concrete class until Dispose.
 * NewStream resolves the Java newStream method on that class once and returns each new Java
 * InputStream as a managed Java.Lang.Object.
 */
using System;
using Android.Runtime;
using Java.Interop;
namespace Com.Google.Archivepatcher.Shared {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.archivepatcher.shared']/interface[@name='MultiViewInputStreamFactory']"
	[global::Android.Runtime.Register ("com/google/archivepatcher/shared/MultiViewInputStreamFactory", DoNotGenerateAcw=true)]
	internal class IMultiViewInputStreamFactoryInvoker : global::Java.Lang.Object, global::Com.Google.Archivepatcher.Shared.IMultiViewInputStreamFactory {
		/// <summary>
		/// Global reference to the implementing class, created in the constructor and released in
		/// Dispose.
		/// </summary>
		IntPtr class_ref;

		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "https://github.com/dotnet/android/issues/3389")]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "https://github.com/dotnet/android/issues/3389")]
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "https://github.com/dotnet/android/issues/3389")]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Maps a JNI handle to its managed interface view, reusing an existing peer where there is
		/// one.
		/// </summary>
		public static global::Com.Google.Archivepatcher.Shared.IMultiViewInputStreamFactory? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Google.Archivepatcher.Shared.IMultiViewInputStreamFactory> (handle, transfer);
		}

		/// <summary>
		/// Rejects handles whose object does not implement the interface, before the base
		/// constructor adopts them.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.google.archivepatcher.shared.MultiViewInputStreamFactory"));
			return handle;
		}

		/// <summary>
		/// Releases the global class reference at most once, then lets the base release the object
		/// handle.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		/// <summary>
		/// Validate runs first as the base argument. The body then promotes the object's class
		/// reference to a global one and drops the local one.
		/// </summary>
		public IMultiViewInputStreamFactoryInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		static Delegate? cb_newStream;
#pragma warning disable 0169
		static Delegate GetNewStreamHandler ()
		{
			if (cb_newStream == null)
				cb_newStream = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_NewStream);
			return cb_newStream;
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Delegate is guaranteed to be marshalable.")]
		static IntPtr n_NewStream (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Archivepatcher.Shared.IMultiViewInputStreamFactory __this = global::Java.Lang.Object.GetObject<global::Com.Google.Archivepatcher.Shared.IMultiViewInputStreamFactory> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.NewStream ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Method ID cached per instance, since the implementing class can differ between
		/// instances.
		/// </summary>
		IntPtr id_newStream;
		public unsafe global::Java.Lang.Object? NewStream ()
		{
			// The signature string fixes the Java return type as InputStream, even though the
			// managed result is typed as Java.Lang.Object.
			if (id_newStream == IntPtr.Zero)
				id_newStream = JNIEnv.GetMethodID (class_ref, "newStream", "()Ljava/io/InputStream;");
			// The wrapper takes ownership of the local reference returned by the Java call.
			return global::Java.Lang.Object.GetObject<global::Java.Lang.Object> (JNIEnv.CallObjectMethod (Handle, id_newStream), JniHandleOwnership.TransferLocalRef);
		}

		/// <summary>
		/// Member table bound to the Java interface name and this invoker type.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/archivepatcher/shared/MultiViewInputStreamFactory", typeof (global::Com.Google.Archivepatcher.Shared.IMultiViewInputStreamFactoryInvoker));
	}
}
