/*
 * Exposes a Java pipe object to .NET. The constructor hands a .NET output Stream to Java as a
 * java.io.OutputStream plus a buffer size. Pipe hands over an input Stream and a Mode and returns
 * the Java method's long result, NumBytesWritten reads a long back, and Close forwards to Java's
 * close. Every call resolves through the shared _members table, which names the Java class and
 * looks up members by name plus JNI signature. The n_ methods and their Get...Handler factories
 * work in the opposite direction, so that calls made from Java reach managed overrides of these
 * virtual members.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Archivepatcher.Shared
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='PartiallyUncompressingPipe']"
	[global::Android.Runtime.Register ("com/google/archivepatcher/shared/PartiallyUncompressingPipe", DoNotGenerateAcw=true)]
	public partial class PartiallyUncompressingPipe : global::Java.Lang.Object, global::Java.IO.ICloseable {
		/// <summary>
		/// All member lookups below are resolved against the Java class named here, so the string
		/// has to match that class's JNI name exactly.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/archivepatcher/shared/PartiallyUncompressingPipe", typeof (global::Com.Google.Archivepatcher.Shared.PartiallyUncompressingPipe));

		/// <summary>
		/// The `new` hides the inherited class_ref, so this type reports the handle of its own Java
		/// class rather than a base class's handle.
		/// </summary>
		internal static new IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType give the base Object the Java class and managed type
		/// this wrapper binds, for comparison with an instance's actual type when calls are
		/// dispatched.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps a Java object that already exists; transfer says whether the wrapper takes over
		/// the passed reference or leaves it with the caller.
		/// </summary>
		protected PartiallyUncompressingPipe (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::Android.Runtime.Register (".ctor", "(Ljava/io/OutputStream;I)V", "")]
		public unsafe PartiallyUncompressingPipe (global::System.IO.Stream @out, int copyBufferSize) : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A non-zero handle means a Java object is already attached, and creating another
			// would leave two Java objects behind one wrapper.
			if (Handle != IntPtr.Zero)
				return;

			// The stream becomes a Java OutputStream as a local reference, which is valid only in
			// this native frame, so the finally block below deletes it.
			IntPtr native_out = global::Android.Runtime.OutputStreamAdapter.ToLocalJniHandle (@out);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_out);
				__args [1] = new JniArgumentValue (copyBufferSize);
				// Passing GetType() lets a managed subclass get an instance of its own Java type;
				// the handle is attached before FinishCreateInstance runs the Java constructor, so
				// any callbacks made during construction find this object.
				var __r = _members.InstanceMethods.StartCreateInstance ("(Ljava/io/OutputStream;I)V", this.GetType (), __args);
				SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
				_members.InstanceMethods.FinishCreateInstance ("(Ljava/io/OutputStream;I)V", this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_out);
				// Keeps the managed stream reachable until the Java constructor has returned.
				global::System.GC.KeepAlive (@out);
			}
		}

		/// <summary>
		/// Delegate cached on first request, so every Java call to getNumBytesWritten shares one
		/// instance.
		/// </summary>
		static Delegate? cb_getNumBytesWritten;
#pragma warning disable 0169
		static Delegate GetGetNumBytesWrittenHandler ()
		{
			if (cb_getNumBytesWritten == null)
				cb_getNumBytesWritten = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, long>) n_GetNumBytesWritten);
			return cb_getNumBytesWritten;
		}

		/// <summary>
		/// Runs when Java calls getNumBytesWritten on an object with a managed peer: it finds the
		/// existing wrapper without taking ownership of the reference, then reads the possibly
		/// overridden property.
		/// </summary>
		static long n_GetNumBytesWritten (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Archivepatcher.Shared.PartiallyUncompressingPipe __this = global::Java.Lang.Object.GetObject<global::Com.Google.Archivepatcher.Shared.PartiallyUncompressingPipe> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.NumBytesWritten;
		}
#pragma warning restore 0169

		public virtual unsafe long NumBytesWritten {
			[global::Android.Runtime.Register ("getNumBytesWritten", "()J", "GetGetNumBytesWrittenHandler")]
			get {
				const string __id = "getNumBytesWritten.()J";
				// Takes no arguments, so null stands in for the argument array; the Java long is
				// returned unchanged.
				return _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, null);
			}
		}

		static Delegate? cb_close;
#pragma warning disable 0169
		static Delegate GetCloseHandler ()
		{
			if (cb_close == null)
				cb_close = JNINativeWrapper.CreateDelegate ((Action<IntPtr, IntPtr>) n_Close);
			return cb_close;
		}

		/// <summary>
		/// Same callback pattern as n_GetNumBytesWritten, routing a Java close() to the virtual
		/// Close.
		/// </summary>
		static void n_Close (IntPtr jnienv, IntPtr native__this)
		{
			global::Com.Google.Archivepatcher.Shared.PartiallyUncompressingPipe __this = global::Java.Lang.Object.GetObject<global::Com.Google.Archivepatcher.Shared.PartiallyUncompressingPipe> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Close ();
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("close", "()V", "GetCloseHandler")]
		public virtual unsafe void Close ()
		{
			const string __id = "close.()V";
			// Invoked virtually, so a Java subclass's close runs if the object is one.
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		static Delegate? cb_pipe_Ljava_io_InputStream_Lcom_google_archivepatcher_shared_PartiallyUncompressingPipe_Mode_;
#pragma warning disable 0169
		static Delegate GetPipe_Ljava_io_InputStream_Lcom_google_archivepatcher_shared_PartiallyUncompressingPipe_Mode_Handler ()
		{
			if (cb_pipe_Ljava_io_InputStream_Lcom_google_archivepatcher_shared_PartiallyUncompressingPipe_Mode_ == null)
				cb_pipe_Ljava_io_InputStream_Lcom_google_archivepatcher_shared_PartiallyUncompressingPipe_Mode_ = JNINativeWrapper.CreateDelegate ((Func<IntPtr, IntPtr, IntPtr, IntPtr, long>) n_Pipe_Ljava_io_InputStream_Lcom_google_archivepatcher_shared_PartiallyUncompressingPipe_Mode_);
			return cb_pipe_Ljava_io_InputStream_Lcom_google_archivepatcher_shared_PartiallyUncompressingPipe_Mode_;
		}

		/// <summary>
		/// Both Java arguments become managed objects, the InputStream becoming a Stream, before
		/// dispatching to the virtual Pipe; the `!` marks only silence nullability checks, so a
		/// null Java argument reaches Pipe as null.
		/// </summary>
		static long n_Pipe_Ljava_io_InputStream_Lcom_google_archivepatcher_shared_PartiallyUncompressingPipe_Mode_ (IntPtr jnienv, IntPtr native__this, IntPtr native__in, IntPtr native_mode)
		{
			global::Com.Google.Archivepatcher.Shared.PartiallyUncompressingPipe __this = global::Java.Lang.Object.GetObject<global::Com.Google.Archivepatcher.Shared.PartiallyUncompressingPipe> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			global::System.IO.Stream? p0 = global::Android.Runtime.InputStreamInvoker.FromJniHandle (native__in, JniHandleOwnership.DoNotTransfer);
			global::Com.Google.Archivepatcher.Shared.PartiallyUncompressingPipe.Mode? p1 = global::Java.Lang.Object.GetObject<global::Com.Google.Archivepatcher.Shared.PartiallyUncompressingPipe.Mode> (native_mode, JniHandleOwnership.DoNotTransfer);
			return __this.Pipe (p0!, p1!);
		}
#pragma warning restore 0169

		[global::Android.Runtime.Register ("pipe", "(Ljava/io/InputStream;Lcom/google/archivepatcher/shared/PartiallyUncompressingPipe$Mode;)J", "GetPipe_Ljava_io_InputStream_Lcom_google_archivepatcher_shared_PartiallyUncompressingPipe_Mode_Handler")]
		public virtual unsafe long Pipe (global::System.IO.Stream? @in, global::Com.Google.Archivepatcher.Shared.PartiallyUncompressingPipe.Mode? mode)
		{
			const string __id = "pipe.(Ljava/io/InputStream;Lcom/google/archivepatcher/shared/PartiallyUncompressingPipe$Mode;)J";
			// The input Stream is adapted to a Java InputStream local reference for the duration
			// of the call only.
			IntPtr native_in = global::Android.Runtime.InputStreamAdapter.ToLocalJniHandle (@in);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_in);
				// A null mode is sent as a JNI null reference.
				__args [1] = new JniArgumentValue ((mode == null) ? IntPtr.Zero : mode.Handle);
				return _members.InstanceMethods.InvokeVirtualInt64Method (__id, this, __args);
			} finally {
				global::Android.Runtime.JNIEnv.DeleteLocalRef (native_in);
				global::System.GC.KeepAlive (@in);
				// Both managed arguments stay reachable until the Java call has returned.
				global::System.GC.KeepAlive (mode);
			}
		}

		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1711:Identifiers should not have incorrect suffix", Justification = "Looks like Java Enum, can break things if renamed.")]
		[global::Android.Runtime.Register ("com/google/archivepatcher/shared/PartiallyUncompressingPipe$Mode", DoNotGenerateAcw=true)]
		public sealed partial class Mode : global::Java.Lang.Enum {

			/// <summary>
			/// Each constant reads the Java static field on every access; the wrapper returned
			/// takes ownership of the local reference.
			/// </summary>
			[global::Android.Runtime.Register ("COPY")]
			public static global::Com.Google.Archivepatcher.Shared.PartiallyUncompressingPipe.Mode Copy {
				get {
					const string __id = "COPY.Lcom/google/archivepatcher/shared/PartiallyUncompressingPipe$Mode;";
					
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Google.Archivepatcher.Shared.PartiallyUncompressingPipe.Mode> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			[global::Android.Runtime.Register ("UNCOMPRESS_NOWRAP")]
			public static global::Com.Google.Archivepatcher.Shared.PartiallyUncompressingPipe.Mode UncompressNowrap {
				get {
					const string __id = "UNCOMPRESS_NOWRAP.Lcom/google/archivepatcher/shared/PartiallyUncompressingPipe$Mode;";
					
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Google.Archivepatcher.Shared.PartiallyUncompressingPipe.Mode> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			[global::Android.Runtime.Register ("UNCOMPRESS_WRAPPED")]
			public static global::Com.Google.Archivepatcher.Shared.PartiallyUncompressingPipe.Mode UncompressWrapped {
				get {
					const string __id = "UNCOMPRESS_WRAPPED.Lcom/google/archivepatcher/shared/PartiallyUncompressingPipe$Mode;";
					
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Google.Archivepatcher.Shared.PartiallyUncompressingPipe.Mode> (__rm.Handle, JniHandleOwnership.TransferLocalRef)!;
				}
			}

			internal static new IntPtr class_ref {
				get {
					return _members.JniPeerType.PeerReference.Handle;
				}
			}

			public override global::Java.Interop.JniPeerMembers JniPeerMembers {
				get { return _members; }
			}

			protected override IntPtr ThresholdClass {
				get { return _members.JniPeerType.PeerReference.Handle; }
			}

			protected override global::System.Type ThresholdType {
				get { return _members.ManagedPeerType; }
			}

			/// <summary>
			/// Internal, so Mode instances come only from wrapping Java enum constants.
			/// </summary>
			internal Mode (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/google/archivepatcher/shared/PartiallyUncompressingPipe$Mode;", "")]
			public static unsafe global::Com.Google.Archivepatcher.Shared.PartiallyUncompressingPipe.Mode? ValueOf (string? name)
			{
				const string __id = "valueOf.(Ljava/lang/String;)Lcom/google/archivepatcher/shared/PartiallyUncompressingPipe$Mode;";
				// The Java string for name is deleted in finally, whether or not valueOf throws.
				IntPtr native_name = JNIEnv.NewString (name);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_name);
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Google.Archivepatcher.Shared.PartiallyUncompressingPipe.Mode> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					JNIEnv.DeleteLocalRef (native_name);
				}
			}

			[global::Android.Runtime.Register ("values", "()[Lcom/google/archivepatcher/shared/PartiallyUncompressingPipe$Mode;", "")]
			public static unsafe global::Com.Google.Archivepatcher.Shared.PartiallyUncompressingPipe.Mode[] Values ()
			{
				const string __id = "values.()[Lcom/google/archivepatcher/shared/PartiallyUncompressingPipe$Mode;";
				var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
				// Copies the array that values() returns into a managed array of Mode wrappers.
				return (global::Com.Google.Archivepatcher.Shared.PartiallyUncompressingPipe.Mode[]) JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Google.Archivepatcher.Shared.PartiallyUncompressingPipe.Mode));
			}

			/// <summary>
			/// Inside Mode this field hides the outer class's _members, so every lookup in Mode
			/// targets the nested $Mode Java class.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/archivepatcher/shared/PartiallyUncompressingPipe$Mode", typeof (Mode));
		}
	}
}
