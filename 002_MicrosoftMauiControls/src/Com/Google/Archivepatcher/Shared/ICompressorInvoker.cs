/*
 * Lets managed code call a Java object that implements the Java Compressor interface, and lets
 * Java call managed implementations of it. The constructor first checks that the handle really
 * implements the interface. It then keeps a global reference to the object's concrete class.
 * Compress looks up the method ID on that class once and reuses it. Dispose releases the global
 * class reference. The static n_Compress callback handles the opposite direction by turning Java
 * streams into managed streams for a managed ICompressor.
 */
using System;
using Android.Runtime;
using Java.Interop;
namespace Com.Google.Archivepatcher.Shared {
	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.archivepatcher.shared']/interface[@name='Compressor']"
	[global::Android.Runtime.Register ("com/google/archivepatcher/shared/Compressor", DoNotGenerateAcw=true)]
	internal class ICompressorInvoker : global::Java.Lang.Object, global::Com.Google.Archivepatcher.Shared.ICompressor {
		/// <summary>
		/// Global reference to the object's runtime class, not the interface class. It is created
		/// in the constructor and deleted in Dispose.
		/// </summary>
		IntPtr class_ref;

		/// <summary>
		/// Class handle of the interface itself, used only by Validate for the instance-of check.
		/// </summary>
		static IntPtr java_class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "https://github.com/dotnet/android/issues/3389")]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// Reports the concrete class held in class_ref, so the threshold class is the implementing
		/// class rather than the interface.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "https://github.com/dotnet/android/issues/3389")]
		protected override IntPtr ThresholdClass {
			get { return class_ref; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "https://github.com/dotnet/android/issues/3389")]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Returns the existing managed object for the handle, or a wrapper for it, typed as the
		/// interface.
		/// </summary>
		public static global::Com.Google.Archivepatcher.Shared.ICompressor? GetObject (IntPtr handle, JniHandleOwnership transfer)
		{
			return global::Java.Lang.Object.GetObject<global::Com.Google.Archivepatcher.Shared.ICompressor> (handle, transfer);
		}

		/// <summary>
		/// Runs before the base constructor takes the handle. A Java object that does not implement
		/// Compressor causes an InvalidCastException naming its actual class.
		/// </summary>
		static IntPtr Validate (IntPtr handle)
		{
			if (!JNIEnv.IsInstanceOf (handle, java_class_ref))
				throw new InvalidCastException (string.Format ("Unable to convert instance of type '{0}' to type '{1}'.",
						JNIEnv.GetClassNameFromInstance (handle), "com.google.archivepatcher.shared.Compressor"));
			return handle;
		}

		/// <summary>
		/// Deletes the global class reference once and zeroes it, so a second Dispose does not
		/// delete it again; it then hands off to the base.
		/// </summary>
		protected override void Dispose (bool disposing)
		{
			if (this.class_ref != IntPtr.Zero)
				JNIEnv.DeleteGlobalRef (this.class_ref);
			this.class_ref = IntPtr.Zero;
			base.Dispose (disposing);
		}

		public ICompressorInvoker (IntPtr handle, JniHandleOwnership transfer) : base (Validate (handle), transfer)
		{
			// The class comes back as a local reference; it is promoted to a global one so that it
			// outlives this JNI frame, and the local one is released at once.
			IntPtr local_ref = JNIEnv.GetObjectClass (Handle);
			class_ref = JNIEnv.NewGlobalRef (local_ref);
			JNIEnv.DeleteLocalRef (local_ref);
		}

		/// <summary>
		/// Lazily cached delegate for Java calls to compress() on a managed ICompressor.
		/// </summary>
		static Delegate? cb_compress_Ljava_io_InputStream_Ljava_io_OutputStream_;
#pragma warning disable 0169
		static Delegate GetCompress_Ljava_io_InputStream_Ljava_io_OutputStream_Handler ()
		{
			if (cb_compress_Ljava_io_InputStream_Ljava_io_OutputStream_ == null)
				cb_compress_Ljava_io_InputStream_Ljava_io_OutputStream_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_Compress_Ljava_io_InputStream_Ljava_io_OutputStream_);
			return cb_compress_Ljava_io_InputStream_Ljava_io_OutputStream_;
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "Delegate is guaranteed to be marshalable.")]
		static void n_Compress_Ljava_io_InputStream_Ljava_io_OutputStream_ (IntPtr jnienv, IntPtr native__this, IntPtr native_p0, IntPtr native_p1)
		{
			global::Com.Google.Archivepatcher.Shared.ICompressor __this = global::Java.Lang.Object.GetObject<global::Com.Google.Archivepatcher.Shared.ICompressor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::System.IO.Stream? p0 = global::Android.Runtime.InputStreamInvoker.FromJniHandle (native_p0, JniHandleOwnership.DoNotTransfer)!;
			global::System.IO.Stream? p1 = global::Android.Runtime.OutputStreamInvoker.FromJniHandle (native_p1, JniHandleOwnership.DoNotTransfer)!;
			__this.Compress (p0, p1);
		}
#pragma warning restore 0169

		/// <summary>
		/// Per-instance method ID cache, because class_ref differs between instances of different
		/// implementing classes.
		/// </summary>
		IntPtr id_compress_Ljava_io_InputStream_Ljava_io_OutputStream_;
		public unsafe void Compress (global::System.IO.Stream p0, global::System.IO.Stream p1)
		{
			// Looks up compress on the concrete class the first time it is needed; later calls
			// reuse the cached ID.
			if (id_compress_Ljava_io_InputStream_Ljava_io_OutputStream_ == IntPtr.Zero)
				id_compress_Ljava_io_InputStream_Ljava_io_OutputStream_ = JNIEnv.GetMethodID (class_ref, "compress", "(Ljava/io/InputStream;Ljava/io/OutputStream;)V");
			// Wraps the managed streams as Java InputStream/OutputStream local references for the
			// duration of the call.
			IntPtr native_p0 = global::Android.Runtime.InputStreamAdapter.ToLocalJniHandle (p0);
			IntPtr native_p1 = global::Android.Runtime.OutputStreamAdapter.ToLocalJniHandle (p1);
			JValue* __args = stackalloc JValue [2];
			__args [0] = new JValue (native_p0);
			__args [1] = new JValue (native_p1);
			// Calls compress through a plain JNI call on this object with the two stream
			// references, then deletes those references.
			JNIEnv.CallVoidMethod (Handle, id_compress_Ljava_io_InputStream_Ljava_io_OutputStream_, __args);
			JNIEnv.DeleteLocalRef (native_p0);
			JNIEnv.DeleteLocalRef (native_p1);
		}

		/// <summary>
		/// Member table tied to the Java Compressor interface name and this invoker type.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/archivepatcher/shared/Compressor", typeof (global::Com.Google.Archivepatcher.Shared.ICompressorInvoker));
	}
}
