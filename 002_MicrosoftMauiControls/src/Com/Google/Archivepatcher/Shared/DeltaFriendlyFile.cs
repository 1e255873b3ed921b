/*
 * Wraps the static Java generateDeltaFriendlyFile methods, which take a list of ranges, a Java
 * File and an output stream and return a Java list as a managed IList. Each overload converts the
 * managed list and stream into local JNI references. It passes the File's handle directly and
 * calls the static Java method. It then frees the two local references and keeps every argument
 * reachable until the call is done. The class also exposes DefaultCopyBufferSize, 32768 bytes,
 * that is 32 × 1024, as a value for the copyBufferSize parameter.
 */
using System;
using System.Collections.Generic;
using Android.Runtime;
using Java.Interop;
using Java.IO;
using System.Collections;
using System.IO;
namespace Com.Google.Archivepatcher.Shared {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='DeltaFriendlyFile']"
	[global::Android.Runtime.Register ("com/google/archivepatcher/shared/DeltaFriendlyFile", DoNotGenerateAcw=true)]
	public class DeltaFriendlyFile : global::Java.Lang.Object {
		// Metadata.xml XPath field reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='DeltaFriendlyFile']/field[@name='DEFAULT_COPY_BUFFER_SIZE']"
		[Register ("DEFAULT_COPY_BUFFER_SIZE")]
		public const int DefaultCopyBufferSize = 32768;

		/// <summary>
		/// JNI class handle of the Java class, taken from _members.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Returns the member table shared by the static methods and the constructor.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "https://github.com/dotnet/android/issues/3389")]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType both come from _members and name this exact Java class
		/// and managed type.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "https://github.com/dotnet/android/issues/3389")]
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "https://github.com/dotnet/android/issues/3389")]
		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object; transfer decides whether the wrapper owns the reference.
		/// </summary>
		protected DeltaFriendlyFile (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Runs the Java no-argument constructor unless a Java-created peer already supplied a
		/// handle.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute (".ctor", "()V", "")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "https://github.com/dotnet/android/issues/3389")]
		public unsafe DeltaFriendlyFile ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle already present means the Java object exists; constructing again would
			// create a second one.
			if (Handle != IntPtr.Zero)
				return;

			// Uses the runtime type so that subclasses get their matching Java class.
			var __o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='DeltaFriendlyFile']/method[@name='generateDeltaFriendlyFile' and count(parameter)=3]"
		[Register ("generateDeltaFriendlyFile", "(Ljava/util/List;Ljava/io/File;Ljava/io/OutputStream;)Ljava/util/List;", "")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "https://github.com/dotnet/android/issues/3389")]
		[Java.Interop.JavaTypeParameters (new global::System.String [] {"T"})]
		public static unsafe global::System.Collections.IList GenerateDeltaFriendlyFile (global::System.Collections.IList rangesToUncompress, global::Java.IO.File file, global::System.IO.Stream deltaFriendlyOut)
		{
			// Static call, so there is no managed override path and no callback handler; the
			// Register attribute's handler argument is empty.
			const string __id = "generateDeltaFriendlyFile.(Ljava/util/List;Ljava/io/File;Ljava/io/OutputStream;)Ljava/util/List;";
			// Copies or wraps the managed list as a Java list local reference; freed in the
			// finally block.
			IntPtr native_rangesToUncompress = global::Android.Runtime.JavaList.ToLocalJniHandle (rangesToUncompress);
			IntPtr native_deltaFriendlyOut = global::Android.Runtime.OutputStreamAdapter.ToLocalJniHandle (deltaFriendlyOut);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [3];
				__args [0] = new JniArgumentValue (native_rangesToUncompress);
				// A null File is passed as a zero handle, which Java sees as null. The File's own
				// handle is not a new local reference, so it is not deleted below.
				__args [1] = new JniArgumentValue (file == null ? IntPtr.Zero : file.Handle);
				__args [2] = new JniArgumentValue (native_deltaFriendlyOut);
				// Invoked as a static method on the Java class; no instance handle is involved.
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				// The returned IList wraps the Java list and takes ownership of its local
				// reference.
				return global::Android.Runtime.JavaList.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				// Only the two references created above are deleted; the File handle belongs to
				// its wrapper.
				JNIEnv.DeleteLocalRef (native_rangesToUncompress);
				JNIEnv.DeleteLocalRef (native_deltaFriendlyOut);
				// Keeps all three arguments reachable until after the Java call returns.
				GC.KeepAlive (rangesToUncompress);
				GC.KeepAlive (file);
				GC.KeepAlive (deltaFriendlyOut);
			}
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='DeltaFriendlyFile']/method[@name='generateDeltaFriendlyFile' and count(parameter)=5]"
		[Register ("generateDeltaFriendlyFile", "(Ljava/util/List;Ljava/io/File;Ljava/io/OutputStream;ZI)Ljava/util/List;", "")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "https://github.com/dotnet/android/issues/3389")]
		[Java.Interop.JavaTypeParameters (new global::System.String [] {"T"})]
		public static unsafe global::System.Collections.IList GenerateDeltaFriendlyFile (global::System.Collections.IList rangesToUncompress, global::Java.IO.File file, global::System.IO.Stream deltaFriendlyOut, bool generateInverse, int copyBufferSize)
		{
			// Same flow as the three-argument overload, plus generateInverse as a JNI boolean and
			// copyBufferSize as an int, for example DefaultCopyBufferSize (32768).
			const string __id = "generateDeltaFriendlyFile.(Ljava/util/List;Ljava/io/File;Ljava/io/OutputStream;ZI)Ljava/util/List;";
			IntPtr native_rangesToUncompress = global::Android.Runtime.JavaList.ToLocalJniHandle (rangesToUncompress);
			IntPtr native_deltaFriendlyOut = global::Android.Runtime.OutputStreamAdapter.ToLocalJniHandle (deltaFriendlyOut);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [5];
				__args [0] = new JniArgumentValue (native_rangesToUncompress);
				__args [1] = new JniArgumentValue (file == null ? IntPtr.Zero : file.Handle);
				__args [2] = new JniArgumentValue (native_deltaFriendlyOut);
				__args [3] = new JniArgumentValue (generateInverse);
				__args [4] = new JniArgumentValue (copyBufferSize);
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
				return global::Android.Runtime.JavaList.FromJniHandle (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
			} finally {
				JNIEnv.DeleteLocalRef (native_rangesToUncompress);
				JNIEnv.DeleteLocalRef (native_deltaFriendlyOut);
				GC.KeepAlive (rangesToUncompress);
				GC.KeepAlive (file);
				GC.KeepAlive (deltaFriendlyOut);
			}
		}

		/// <summary>
		/// Binds the static methods and the constructor to the Java class by its JNI name.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/archivepatcher/shared/DeltaFriendlyFile", typeof (global::Com.Google.Archivepatcher.Shared.DeltaFriendlyFile));
	}
}
