/*
 * Exposes a Java deflate uncompressor to .NET as a managed peer. Every public member forwards to
 * the Java method of the same name through the shared _members table, passing arguments as JNI
 * values. Java can also call back into managed code. Each cb_* field lazily caches a delegate
 * around an n_* callback, and the matching Get*Handler method is named in a Register attribute.
 * The callback finds the managed peer for the incoming handle and calls the virtual member, so a
 * managed subclass override handles calls that start in Java. Configuration setters should run
 * before Uncompress if they are to affect it.
 */
using System;
using Android.Runtime;
using Java.Interop;
namespace Com.Google.Archivepatcher.Shared {
	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='DeflateUncompressor']"
	[global::Android.Runtime.Register ("com/google/archivepatcher/shared/DeflateUncompressor", DoNotGenerateAcw=true)]
	public class DeflateUncompressor : global::Java.Lang.Object, global::Com.Google.Archivepatcher.Shared.IUncompressor {
		/// <summary>
		/// JNI class handle of the Java class, read from _members, for other bindings in the
		/// assembly that need this class reference.
		/// </summary>
		internal static IntPtr class_ref {
			get {
				return _members.JniPeerType.PeerReference.Handle;
			}
		}

		/// <summary>
		/// Hands the base Java.Lang.Object this class's member table, so every invocation below
		/// resolves methods against this Java class.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "https://github.com/dotnet/android/issues/3389")]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers {
			get { return _members; }
		}

		/// <summary>
		/// ThresholdClass and ThresholdType report the Java class and managed type this binding
		/// level corresponds to; both come from _members.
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
		/// Wraps an existing Java object; transfer states whether this wrapper takes over the given
		/// JNI reference or leaves it with the caller.
		/// </summary>
		protected DeflateUncompressor (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		/// <summary>
		/// Creates a new Java object with its no-argument constructor and binds it to this managed
		/// instance.
		/// </summary>
		[global::Android.Runtime.RegisterAttribute (".ctor", "()V", "")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "https://github.com/dotnet/android/issues/3389")]
		public unsafe DeflateUncompressor ()
			: base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle is already set when the Java side created this object and is now activating
			// its managed peer; creating a second Java object would orphan one of them.
			if (Handle != IntPtr.Zero)
				return;

			// GetType() rather than the declared type, so a managed subclass gets its own Java
			// counterpart class instead of the base Java class.
			var __o = _members.InstanceMethods.StartCreateInstance ("()V", GetType (), null);
			// The peer takes ownership of the local reference and registers its handle before the
			// Java constructor runs in the next step.
			SetHandle (__o.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}

		/// <summary>
		/// Delegate cache for the Java-to-managed isCaching callback; it stays null until the
		/// handler is first requested.
		/// </summary>
		static Delegate? cb_isCaching;
#pragma warning disable 0169
		/// <summary>
		/// Named by the Register attribute on the Caching getter; builds the wrapped delegate once
		/// and returns the same instance on every later call.
		/// </summary>
		static Delegate GetIsCachingHandler ()
		{
			if (cb_isCaching == null)
				cb_isCaching = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsCaching);
			return cb_isCaching;
		}

		/// <summary>
		/// Called from Java. It looks up the managed peer without taking ownership of the reference
		/// and reads the virtual Caching, so an override's value is what Java receives.
		/// </summary>
		static bool n_IsCaching (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Archivepatcher.Shared.DeflateUncompressor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Caching;
		}
#pragma warning restore 0169

		/// <summary>
		/// Cache and handler for Java calls to setCaching, wired to the setter's Register attribute
		/// in the same way as the getter above.
		/// </summary>
		static Delegate? cb_setCaching_Z;
#pragma warning disable 0169
		static Delegate GetSetCaching_ZHandler ()
		{
			if (cb_setCaching_Z == null)
				cb_setCaching_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetCaching_Z);
			return cb_setCaching_Z;
		}

		static void n_SetCaching_Z (IntPtr jnienv, IntPtr native__this, bool caching)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Archivepatcher.Shared.DeflateUncompressor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Caching = caching;
		}
#pragma warning restore 0169

		/// <summary>
		/// Both accessors call the Java isCaching/setCaching virtually, by name plus JNI signature,
		/// so a Java subclass implementation is honoured.
		/// </summary>
		public virtual unsafe bool Caching {
			[Register ("isCaching", "()Z", "GetIsCachingHandler")]
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "https://github.com/dotnet/android/issues/3389")]
			get {
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("isCaching.()Z", this, null);
			}
			[Register ("setCaching", "(Z)V", "GetSetCaching_ZHandler")]
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "https://github.com/dotnet/android/issues/3389")]
			set {
				// One stack slot holds the boolean argument; the slot lives only for the duration
				// of this call.
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setCaching.(Z)V", this, __args);
			}
		}

		/// <summary>
		/// The getInputBufferSize/setInputBufferSize callbacks follow the same lazy-delegate and
		/// peer-lookup pattern, but for an int value.
		/// </summary>
		static Delegate? cb_getInputBufferSize;
#pragma warning disable 0169
		static Delegate GetGetInputBufferSizeHandler ()
		{
			if (cb_getInputBufferSize == null)
				cb_getInputBufferSize = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetInputBufferSize);
			return cb_getInputBufferSize;
		}

		static int n_GetInputBufferSize (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Archivepatcher.Shared.DeflateUncompressor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.InputBufferSize;
		}
#pragma warning restore 0169

		static Delegate? cb_setInputBufferSize_I;
#pragma warning disable 0169
		static Delegate GetSetInputBufferSize_IHandler ()
		{
			if (cb_setInputBufferSize_I == null)
				cb_setInputBufferSize_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetInputBufferSize_I);
			return cb_setInputBufferSize_I;
		}

		static void n_SetInputBufferSize_I (IntPtr jnienv, IntPtr native__this, int inputBufferSize)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Archivepatcher.Shared.DeflateUncompressor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.InputBufferSize = inputBufferSize;
		}
#pragma warning restore 0169

		/// <summary>
		/// Reads and writes the Java getInputBufferSize/setInputBufferSize through JNI; any range
		/// check on the size is left to the Java side.
		/// </summary>
		public virtual unsafe int InputBufferSize {
			[Register ("getInputBufferSize", "()I", "GetGetInputBufferSizeHandler")]
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "https://github.com/dotnet/android/issues/3389")]
			get {
				return _members.InstanceMethods.InvokeVirtualInt32Method ("getInputBufferSize.()I", this, null);
			}
			[Register ("setInputBufferSize", "(I)V", "GetSetInputBufferSize_IHandler")]
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "https://github.com/dotnet/android/issues/3389")]
			set {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setInputBufferSize.(I)V", this, __args);
			}
		}

		/// <summary>
		/// Delegate caches and callbacks for isNowrap/setNowrap, matching the Caching pair.
		/// </summary>
		static Delegate? cb_isNowrap;
#pragma warning disable 0169
		static Delegate GetIsNowrapHandler ()
		{
			if (cb_isNowrap == null)
				cb_isNowrap = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_Z) n_IsNowrap);
			return cb_isNowrap;
		}

		static bool n_IsNowrap (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Archivepatcher.Shared.DeflateUncompressor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.Nowrap;
		}
#pragma warning restore 0169

		static Delegate? cb_setNowrap_Z;
#pragma warning disable 0169
		static Delegate GetSetNowrap_ZHandler ()
		{
			if (cb_setNowrap_Z == null)
				cb_setNowrap_Z = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPZ_V) n_SetNowrap_Z);
			return cb_setNowrap_Z;
		}

		static void n_SetNowrap_Z (IntPtr jnienv, IntPtr native__this, bool nowrap)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Archivepatcher.Shared.DeflateUncompressor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Nowrap = nowrap;
		}
#pragma warning restore 0169

		/// <summary>
		/// Forwards to the Java isNowrap/setNowrap; the value travels as a JNI boolean in both
		/// directions.
		/// </summary>
		public virtual unsafe bool Nowrap {
			[Register ("isNowrap", "()Z", "GetIsNowrapHandler")]
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "https://github.com/dotnet/android/issues/3389")]
			get {
				return _members.InstanceMethods.InvokeVirtualBooleanMethod ("isNowrap.()Z", this, null);
			}
			[Register ("setNowrap", "(Z)V", "GetSetNowrap_ZHandler")]
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "https://github.com/dotnet/android/issues/3389")]
			set {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setNowrap.(Z)V", this, __args);
			}
		}

		/// <summary>
		/// Delegate caches and callbacks for getOutputBufferSize/setOutputBufferSize, in the same
		/// shape as the input buffer pair.
		/// </summary>
		static Delegate? cb_getOutputBufferSize;
#pragma warning disable 0169
		static Delegate GetGetOutputBufferSizeHandler ()
		{
			if (cb_getOutputBufferSize == null)
				cb_getOutputBufferSize = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_I) n_GetOutputBufferSize);
			return cb_getOutputBufferSize;
		}

		static int n_GetOutputBufferSize (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Archivepatcher.Shared.DeflateUncompressor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return __this.OutputBufferSize;
		}
#pragma warning restore 0169

		static Delegate? cb_setOutputBufferSize_I;
#pragma warning disable 0169
		static Delegate GetSetOutputBufferSize_IHandler ()
		{
			if (cb_setOutputBufferSize_I == null)
				cb_setOutputBufferSize_I = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPI_V) n_SetOutputBufferSize_I);
			return cb_setOutputBufferSize_I;
		}

		static void n_SetOutputBufferSize_I (IntPtr jnienv, IntPtr native__this, int outputBufferSize)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Archivepatcher.Shared.DeflateUncompressor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.OutputBufferSize = outputBufferSize;
		}
#pragma warning restore 0169

		/// <summary>
		/// Forwards to the Java getOutputBufferSize/setOutputBufferSize with a single int argument.
		/// </summary>
		public virtual unsafe int OutputBufferSize {
			[Register ("getOutputBufferSize", "()I", "GetGetOutputBufferSizeHandler")]
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "https://github.com/dotnet/android/issues/3389")]
			get {
				return _members.InstanceMethods.InvokeVirtualInt32Method ("getOutputBufferSize.()I", this, null);
			}
			[Register ("setOutputBufferSize", "(I)V", "GetSetOutputBufferSize_IHandler")]
			[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "https://github.com/dotnet/android/issues/3389")]
			set {
				JniArgumentValue* __args = stackalloc JniArgumentValue [1];
				__args [0] = new JniArgumentValue (value);
				_members.InstanceMethods.InvokeVirtualVoidMethod ("setOutputBufferSize.(I)V", this, __args);
			}
		}

		static Delegate? cb_createOrResetInflater;
#pragma warning disable 0169
		static Delegate GetCreateOrResetInflaterHandler ()
		{
			if (cb_createOrResetInflater == null)
				cb_createOrResetInflater = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_L) n_CreateOrResetInflater);
			return cb_createOrResetInflater;
		}

		/// <summary>
		/// The managed result is turned into a fresh local reference, because Java expects a JNI
		/// reference to an Inflater as the return value.
		/// </summary>
		static IntPtr n_CreateOrResetInflater (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Archivepatcher.Shared.DeflateUncompressor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			return JNIEnv.ToLocalJniHandle (__this.CreateOrResetInflater ());
		}
#pragma warning restore 0169

		/// <summary>
		/// Protected and virtual, so subclasses can call it or supply their own Inflater; the base
		/// version asks the Java method for one.
		/// </summary>
		[Register ("createOrResetInflater", "()Ljava/util/zip/Inflater;", "GetCreateOrResetInflaterHandler")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "https://github.com/dotnet/android/issues/3389")]
		protected virtual unsafe global::Java.Util.Zip.Inflater CreateOrResetInflater ()
		{
			const string __id = "createOrResetInflater.()Ljava/util/zip/Inflater;";
			// The wrapper takes over the returned local reference (TransferLocalRef); the trailing
			// ! asserts that a non-null wrapper comes back.
			return global::Java.Lang.Object.GetObject<global::Java.Util.Zip.Inflater> (_members.InstanceMethods.InvokeVirtualObjectMethod (__id, this, null).Handle, JniHandleOwnership.TransferLocalRef)!;
		}

		static Delegate? cb_release;
#pragma warning disable 0169
		static Delegate GetReleaseHandler ()
		{
			if (cb_release == null)
				cb_release = JNINativeWrapper.CreateDelegate ((_JniMarshal_PP_V) n_Release);
			return cb_release;
		}

		/// <summary>
		/// Routes a Java release() call to the virtual Release, so a managed override runs.
		/// </summary>
		static void n_Release (IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Archivepatcher.Shared.DeflateUncompressor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			__this.Release ();
		}
#pragma warning restore 0169

		/// <summary>
		/// Calls the Java release() on this object; no arguments, no result.
		/// </summary>
		[Register ("release", "()V", "GetReleaseHandler")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "https://github.com/dotnet/android/issues/3389")]
		public virtual unsafe void Release ()
		{
			const string __id = "release.()V";
			_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, null);
		}

		static Delegate? cb_uncompress_Ljava_io_InputStream_Ljava_io_OutputStream_;
#pragma warning disable 0169
		static Delegate GetUncompress_Ljava_io_InputStream_Ljava_io_OutputStream_Handler ()
		{
			if (cb_uncompress_Ljava_io_InputStream_Ljava_io_OutputStream_ == null)
				cb_uncompress_Ljava_io_InputStream_Ljava_io_OutputStream_ = JNINativeWrapper.CreateDelegate ((_JniMarshal_PPLL_V) n_Uncompress_Ljava_io_InputStream_Ljava_io_OutputStream_);
			return cb_uncompress_Ljava_io_InputStream_Ljava_io_OutputStream_;
		}

		/// <summary>
		/// Called from Java with two stream references; each is wrapped as a managed Stream before
		/// the virtual Uncompress runs.
		/// </summary>
		static void n_Uncompress_Ljava_io_InputStream_Ljava_io_OutputStream_ (IntPtr jnienv, IntPtr native__this, IntPtr native_compressedIn, IntPtr native_uncompressedOut)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Archivepatcher.Shared.DeflateUncompressor> (jnienv, native__this, JniHandleOwnership.DoNotTransfer)!;
			// The invokers do not take ownership of the incoming references, which remain with the
			// Java caller.
			var compressedIn = global::Android.Runtime.InputStreamInvoker.FromJniHandle (native_compressedIn, JniHandleOwnership.DoNotTransfer)!;
			var uncompressedOut = global::Android.Runtime.OutputStreamInvoker.FromJniHandle (native_uncompressedOut, JniHandleOwnership.DoNotTransfer)!;
			__this.Uncompress (compressedIn, uncompressedOut);
		}
#pragma warning restore 0169

		/// <summary>
		/// Decompresses compressedIn into uncompressedOut by running the Java uncompress on Java
		/// stream adapters around the two managed streams.
		/// </summary>
		[Register ("uncompress", "(Ljava/io/InputStream;Ljava/io/OutputStream;)V", "GetUncompress_Ljava_io_InputStream_Ljava_io_OutputStream_Handler")]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("Trimming", "IL2026:RequiresUnreferencedCode", Justification = "https://github.com/dotnet/android/issues/3389")]
		public virtual unsafe void Uncompress (global::System.IO.Stream compressedIn, global::System.IO.Stream uncompressedOut)
		{
			const string __id = "uncompress.(Ljava/io/InputStream;Ljava/io/OutputStream;)V";
			// Each adapter call produces a local JNI reference to a Java stream that reads from or
			// writes to the managed stream.
			IntPtr native_compressedIn = global::Android.Runtime.InputStreamAdapter.ToLocalJniHandle (compressedIn);
			IntPtr native_uncompressedOut = global::Android.Runtime.OutputStreamAdapter.ToLocalJniHandle (uncompressedOut);
			try {
				JniArgumentValue* __args = stackalloc JniArgumentValue [2];
				__args [0] = new JniArgumentValue (native_compressedIn);
				__args [1] = new JniArgumentValue (native_uncompressedOut);
				_members.InstanceMethods.InvokeVirtualVoidMethod (__id, this, __args);
			} finally {
				// Local references are released in finally, so they are freed even when the Java
				// call throws.
				JNIEnv.DeleteLocalRef (native_compressedIn);
				JNIEnv.DeleteLocalRef (native_uncompressedOut);
				// Keeps the managed streams reachable until the Java call has returned, since the
				// adapters read from and write to them during that call.
				GC.KeepAlive (compressedIn);
				GC.KeepAlive (uncompressedOut);
			}
		}

		/// <summary>
		/// Binds this type to the Java class by its JNI name; every property, method and
		/// constructor above looks its Java member up through this table.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/archivepatcher/shared/DeflateUncompressor", typeof (global::Com.Google.Archivepatcher.Shared.DeflateUncompressor));
	}
}
