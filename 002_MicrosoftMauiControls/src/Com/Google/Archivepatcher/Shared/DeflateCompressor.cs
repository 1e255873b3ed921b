/*
 * Lets .NET code drive a Java deflate compressor object through JNI, and lets Java calls reach
 * .NET overrides. In the .NET-to-Java direction, each property and method looks up a
 * "name.signature" string in the shared _members table and invokes the matching Java method on the
 * peer object. In the Java-to-.NET direction, each static n_* callback wraps the incoming handles
 * and calls the virtual .NET member. The Get*Handler methods build those callbacks on first use
 * and keep them, and the runtime finds each one by the name given as the third Register argument.
 * The instance holds no .NET fields, so compression level, strategy, buffer sizes, nowrap and
 * caching all live only on the Java object.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Archivepatcher.Shared
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='DeflateCompressor']"
	[global::Android.Runtime.Register("com/google/archivepatcher/shared/DeflateCompressor", DoNotGenerateAcw=true)]
	public class DeflateCompressor : global::Java.Lang.Object, global::Com.Google.Archivepatcher.Shared.ICompressor
	{
		/// <summary>
		/// Keyed by the Java class name and shared by every instance, so each method ID below is
		/// resolved from its "name.signature" string once per class rather than once per object.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers("com/google/archivepatcher/shared/DeflateCompressor", typeof(DeflateCompressor));

		/// <summary>
		/// Raw JNI handle of the Java class, taken from the same member table as the ThresholdClass
		/// property below.
		/// </summary>
		internal static IntPtr class_ref
		{
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		/// <summary>
		/// Returning this class's own table makes the inherited Java.Lang.Object machinery resolve
		/// members against this Java class rather than the base class.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		public override global::Java.Interop.JniPeerMembers JniPeerMembers
		{
			get { return _members; }
		}

		/// <summary>
		/// Paired with ThresholdType, this tells the runtime which Java class and managed type this
		/// binding stands for, so that calls on a managed subclass can be told apart from calls on
		/// this exact type.
		/// </summary>
		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override IntPtr ThresholdClass
		{
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		[global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
		[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
		protected override global::System.Type ThresholdType
		{
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Used when the runtime wraps a Java object that already exists; transfer says whether
		/// this wrapper takes over the given reference or leaves it with the caller.
		/// </summary>
		protected DeflateCompressor(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{
		}

		// Metadata.xml XPath constructor reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='DeflateCompressor']/constructor[@name='DeflateCompressor' and count(parameter)=0]"
		[Register(".ctor", "()V", "")]
		public unsafe DeflateCompressor() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// JNI signature of the Java no-argument constructor.
			const string __id = "()V";

			// A handle can already be set when a managed subclass is being built for a Java object
			// that already exists; creating a second Java object would orphan the first.
			if (Handle != IntPtr.Zero)
				return;

			// Passing GetType() rather than this class lets a managed subclass be created with its
			// own Java class instead of this one.
			var __r = _members.InstanceMethods.StartCreateInstance(__id, GetType(), null);
			// The new local reference is handed to the wrapper, which takes ownership of it, so
			// nothing here deletes it.
			SetHandle(__r.Handle, JniHandleOwnership.TransferLocalRef);
			// Creation is split in two so that the handle is registered before the Java
			// constructor runs, so callbacks made during construction can find this managed
			// object.
			_members.InstanceMethods.FinishCreateInstance(__id, this, null);
		}

		/// <summary>
		/// Holds the callback delegate once built; keeping it in a static field stops it from being
		/// collected while native code holds a pointer to it.
		/// </summary>
		static Delegate cb_isCaching;
		/// <summary>
		/// Named in the Register attribute on the Caching getter; the runtime calls it when binding
		/// the native method of a Java subclass.
		/// </summary>
		static Delegate GetIsCachingHandler()
		{
			if (cb_isCaching == null)
				cb_isCaching = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_Z(n_IsCaching));
			return cb_isCaching;
		}

		/// <summary>
		/// Entry point for Java calling isCaching: it finds the managed peer and reads the virtual
		/// Caching property, so a managed override answers the call.
		/// </summary>
		static bool n_IsCaching(IntPtr jnienv, IntPtr native__this)
		{
			// DoNotTransfer because the reference belongs to the JNI caller and must not be
			// released by the wrapper.
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Archivepatcher.Shared.DeflateCompressor>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Caching;
		}

		static Delegate cb_setCaching_Z;
		static Delegate GetSetCaching_ZHandler()
		{
			if (cb_setCaching_Z == null)
				cb_setCaching_Z = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPZ_V(n_SetCaching_Z));
			return cb_setCaching_Z;
		}

		static void n_SetCaching_Z(IntPtr jnienv, IntPtr native__this, bool caching)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Archivepatcher.Shared.DeflateCompressor>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Caching = caching;
		}

		/// <summary>
		/// Both accessors forward to the Java isCaching and setCaching methods; the value is stored
		/// only on the Java side.
		/// </summary>
		public virtual unsafe bool Caching
		{
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='DeflateCompressor']/method[@name='isCaching' and count(parameter)=0]"
			[Register("isCaching", "()Z", "GetIsCachingHandler")]
			get
			{
				const string __id = "isCaching.()Z";
				// A null argument pointer stands for a call with no parameters.
				return _members.InstanceMethods.InvokeVirtualBooleanMethod(__id, this, null);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='DeflateCompressor']/method[@name='setCaching' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[Register("setCaching", "(Z)V", "GetSetCaching_ZHandler")]
			set
			{
				const string __id = "setCaching.(Z)V";
				// A single argument slot is placed on the stack; it only has to live until the
				// invoke returns, so no heap allocation is needed.
				JniArgumentValue* __args = stackalloc JniArgumentValue[1];
				__args[0] = new JniArgumentValue(value);
				_members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
			}
		}

		static Delegate cb_getCompressionLevel;
		static Delegate GetGetCompressionLevelHandler()
		{
			if (cb_getCompressionLevel == null)
				cb_getCompressionLevel = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_I(n_GetCompressionLevel));
			return cb_getCompressionLevel;
		}

		/// <summary>
		/// Java-to-managed bridge for getCompressionLevel, dispatching through the virtual property
		/// so that overrides apply.
		/// </summary>
		static int n_GetCompressionLevel(IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Archivepatcher.Shared.DeflateCompressor>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.CompressionLevel;
		}

		static Delegate cb_setCompressionLevel_I;
		static Delegate GetSetCompressionLevel_IHandler()
		{
			if (cb_setCompressionLevel_I == null)
				cb_setCompressionLevel_I = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPI_V(n_SetCompressionLevel_I));
			return cb_setCompressionLevel_I;
		}

		static void n_SetCompressionLevel_I(IntPtr jnienv, IntPtr native__this, int compressionLevel)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Archivepatcher.Shared.DeflateCompressor>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.CompressionLevel = compressionLevel;
		}

		/// <summary>
		/// Forwards to the Java getter and setter; this setter does no range check of its own, so
		/// the Java method alone decides which values it accepts.
		/// </summary>
		public virtual unsafe int CompressionLevel
		{
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='DeflateCompressor']/method[@name='getCompressionLevel' and count(parameter)=0]"
			[Register("getCompressionLevel", "()I", "GetGetCompressionLevelHandler")]
			get
			{
				const string __id = "getCompressionLevel.()I";
				return _members.InstanceMethods.InvokeVirtualInt32Method(__id, this, null);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='DeflateCompressor']/method[@name='setCompressionLevel' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register("setCompressionLevel", "(I)V", "GetSetCompressionLevel_IHandler")]
			set
			{
				const string __id = "setCompressionLevel.(I)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue[1];
				__args[0] = new JniArgumentValue(value);
				_members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
			}
		}

		static Delegate cb_getInputBufferSize;
		static Delegate GetGetInputBufferSizeHandler()
		{
			if (cb_getInputBufferSize == null)
				cb_getInputBufferSize = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_I(n_GetInputBufferSize));
			return cb_getInputBufferSize;
		}

		/// <summary>
		/// Java-to-managed bridge for getInputBufferSize, reading the virtual property on the
		/// managed peer.
		/// </summary>
		static int n_GetInputBufferSize(IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Archivepatcher.Shared.DeflateCompressor>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.InputBufferSize;
		}

		static Delegate cb_setInputBufferSize_I;
		static Delegate GetSetInputBufferSize_IHandler()
		{
			if (cb_setInputBufferSize_I == null)
				cb_setInputBufferSize_I = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPI_V(n_SetInputBufferSize_I));
			return cb_setInputBufferSize_I;
		}

		static void n_SetInputBufferSize_I(IntPtr jnienv, IntPtr native__this, int inputBufferSize)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Archivepatcher.Shared.DeflateCompressor>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.InputBufferSize = inputBufferSize;
		}

		/// <summary>
		/// Forwards to the Java getInputBufferSize and setInputBufferSize; the int is passed
		/// through unchanged, with no check here for zero or negative sizes.
		/// </summary>
		public virtual unsafe int InputBufferSize
		{
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='DeflateCompressor']/method[@name='getInputBufferSize' and count(parameter)=0]"
			[Register("getInputBufferSize", "()I", "GetGetInputBufferSizeHandler")]
			get
			{
				const string __id = "getInputBufferSize.()I";
				return _members.InstanceMethods.InvokeVirtualInt32Method(__id, this, null);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='DeflateCompressor']/method[@name='setInputBufferSize' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register("setInputBufferSize", "(I)V", "GetSetInputBufferSize_IHandler")]
			set
			{
				const string __id = "setInputBufferSize.(I)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue[1];
				__args[0] = new JniArgumentValue(value);
				_members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
			}
		}

		static Delegate cb_isNowrap;
		static Delegate GetIsNowrapHandler()
		{
			if (cb_isNowrap == null)
				cb_isNowrap = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_Z(n_IsNowrap));
			return cb_isNowrap;
		}

		/// <summary>
		/// Java-to-managed bridge for isNowrap, reading the virtual Nowrap property.
		/// </summary>
		static bool n_IsNowrap(IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Archivepatcher.Shared.DeflateCompressor>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Nowrap;
		}

		static Delegate cb_setNowrap_Z;
		static Delegate GetSetNowrap_ZHandler()
		{
			if (cb_setNowrap_Z == null)
				cb_setNowrap_Z = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPZ_V(n_SetNowrap_Z));
			return cb_setNowrap_Z;
		}

		static void n_SetNowrap_Z(IntPtr jnienv, IntPtr native__this, bool nowrap)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Archivepatcher.Shared.DeflateCompressor>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Nowrap = nowrap;
		}

		/// <summary>
		/// Forwards to the Java isNowrap and setNowrap; the boolean is converted to a JNI boolean
		/// by JniArgumentValue.
		/// </summary>
		public virtual unsafe bool Nowrap
		{
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='DeflateCompressor']/method[@name='isNowrap' and count(parameter)=0]"
			[Register("isNowrap", "()Z", "GetIsNowrapHandler")]
			get
			{
				const string __id = "isNowrap.()Z";
				return _members.InstanceMethods.InvokeVirtualBooleanMethod(__id, this, null);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='DeflateCompressor']/method[@name='setNowrap' and count(parameter)=1 and parameter[1][@type='boolean']]"
			[Register("setNowrap", "(Z)V", "GetSetNowrap_ZHandler")]
			set
			{
				const string __id = "setNowrap.(Z)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue[1];
				__args[0] = new JniArgumentValue(value);
				_members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
			}
		}

		static Delegate cb_getOutputBufferSize;
		static Delegate GetGetOutputBufferSizeHandler()
		{
			if (cb_getOutputBufferSize == null)
				cb_getOutputBufferSize = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_I(n_GetOutputBufferSize));
			return cb_getOutputBufferSize;
		}

		/// <summary>
		/// Java-to-managed bridge for getOutputBufferSize.
		/// </summary>
		static int n_GetOutputBufferSize(IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Archivepatcher.Shared.DeflateCompressor>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.OutputBufferSize;
		}

		static Delegate cb_setOutputBufferSize_I;
		static Delegate GetSetOutputBufferSize_IHandler()
		{
			if (cb_setOutputBufferSize_I == null)
				cb_setOutputBufferSize_I = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPI_V(n_SetOutputBufferSize_I));
			return cb_setOutputBufferSize_I;
		}

		static void n_SetOutputBufferSize_I(IntPtr jnienv, IntPtr native__this, int outputBufferSize)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Archivepatcher.Shared.DeflateCompressor>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.OutputBufferSize = outputBufferSize;
		}

		/// <summary>
		/// Forwards to the Java output buffer size getter and setter; as with the input size, no
		/// validation happens on this side.
		/// </summary>
		public virtual unsafe int OutputBufferSize
		{
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='DeflateCompressor']/method[@name='getOutputBufferSize' and count(parameter)=0]"
			[Register("getOutputBufferSize", "()I", "GetGetOutputBufferSizeHandler")]
			get
			{
				const string __id = "getOutputBufferSize.()I";
				return _members.InstanceMethods.InvokeVirtualInt32Method(__id, this, null);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='DeflateCompressor']/method[@name='setOutputBufferSize' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register("setOutputBufferSize", "(I)V", "GetSetOutputBufferSize_IHandler")]
			set
			{
				const string __id = "setOutputBufferSize.(I)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue[1];
				__args[0] = new JniArgumentValue(value);
				_members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
			}
		}

		static Delegate cb_getStrategy;
		static Delegate GetGetStrategyHandler()
		{
			if (cb_getStrategy == null)
				cb_getStrategy = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_I(n_GetStrategy));
			return cb_getStrategy;
		}

		/// <summary>
		/// Java-to-managed bridge for getStrategy, returning the virtual Strategy property of the
		/// managed peer.
		/// </summary>
		static int n_GetStrategy(IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Archivepatcher.Shared.DeflateCompressor>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return __this.Strategy;
		}

		static Delegate cb_setStrategy_I;
		static Delegate GetSetStrategy_IHandler()
		{
			if (cb_setStrategy_I == null)
				cb_setStrategy_I = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPI_V(n_SetStrategy_I));
			return cb_setStrategy_I;
		}

		static void n_SetStrategy_I(IntPtr jnienv, IntPtr native__this, int strategy)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Archivepatcher.Shared.DeflateCompressor>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Strategy = strategy;
		}

		/// <summary>
		/// Forwards to the Java getStrategy and setStrategy; the int is passed unchanged and its
		/// meaning is defined by the Java side.
		/// </summary>
		public virtual unsafe int Strategy
		{
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='DeflateCompressor']/method[@name='getStrategy' and count(parameter)=0]"
			[Register("getStrategy", "()I", "GetGetStrategyHandler")]
			get
			{
				const string __id = "getStrategy.()I";
				return _members.InstanceMethods.InvokeVirtualInt32Method(__id, this, null);
			}
			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='DeflateCompressor']/method[@name='setStrategy' and count(parameter)=1 and parameter[1][@type='int']]"
			[Register("setStrategy", "(I)V", "GetSetStrategy_IHandler")]
			set
			{
				const string __id = "setStrategy.(I)V";
				JniArgumentValue* __args = stackalloc JniArgumentValue[1];
				__args[0] = new JniArgumentValue(value);
				_members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
			}
		}

		static Delegate cb_compress_Ljava_io_InputStream_Ljava_io_OutputStream_;
		static Delegate GetCompress_Ljava_io_InputStream_Ljava_io_OutputStream_Handler()
		{
			if (cb_compress_Ljava_io_InputStream_Ljava_io_OutputStream_ == null)
				cb_compress_Ljava_io_InputStream_Ljava_io_OutputStream_ = JNINativeWrapper.CreateDelegate(new _JniMarshal_PPLL_V(n_Compress_Ljava_io_InputStream_Ljava_io_OutputStream_));
			return cb_compress_Ljava_io_InputStream_Ljava_io_OutputStream_;
		}

		/// <summary>
		/// Java-to-managed bridge for compress: the two Java stream handles are wrapped as .NET
		/// Streams before the virtual Compress is called.
		/// </summary>
		static void n_Compress_Ljava_io_InputStream_Ljava_io_OutputStream_(IntPtr jnienv, IntPtr native__this, IntPtr native_uncompressedIn, IntPtr native_compressedOut)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Archivepatcher.Shared.DeflateCompressor>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			// Wraps the Java InputStream handle as a readable .NET Stream without taking ownership
			// of the caller's reference; the next line does the same for the output stream.
			var uncompressedIn = global::Android.Runtime.InputStreamInvoker.FromJniHandle(native_uncompressedIn, JniHandleOwnership.DoNotTransfer);
			var compressedOut = global::Android.Runtime.OutputStreamInvoker.FromJniHandle(native_compressedOut, JniHandleOwnership.DoNotTransfer);
			__this.Compress(uncompressedIn, compressedOut);
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='DeflateCompressor']/method[@name='compress' and count(parameter)=2 and parameter[1][@type='java.io.InputStream'] and parameter[2][@type='java.io.OutputStream']]"
		[Register("compress", "(Ljava/io/InputStream;Ljava/io/OutputStream;)V", "GetCompress_Ljava_io_InputStream_Ljava_io_OutputStream_Handler")]
		public virtual unsafe void Compress(global::System.IO.Stream uncompressedIn, global::System.IO.Stream compressedOut)
		{
			// Used both to look up the method ID and as its cache key in _members.
			const string __id = "compress.(Ljava/io/InputStream;Ljava/io/OutputStream;)V";
			// Each stream is turned into a new Java stream object, and a local reference to it is
			// returned; both references must be freed below.
			IntPtr native_uncompressedIn = global::Android.Runtime.InputStreamAdapter.ToLocalJniHandle(uncompressedIn);
			IntPtr native_compressedOut = global::Android.Runtime.OutputStreamAdapter.ToLocalJniHandle(compressedOut);
			// The try makes sure that the local references are deleted even when the Java method
			// throws, because local references are limited per native frame.
			try
			{
				JniArgumentValue* __args = stackalloc JniArgumentValue[2];
				__args[0] = new JniArgumentValue(native_uncompressedIn);
				__args[1] = new JniArgumentValue(native_compressedOut);
				// Compression happens entirely in Java, which reads from and writes to the
				// adapters, and these in turn call back into the .NET streams.
				_members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, __args);
			}
			finally
			{
				// Deleting the local references releases only this frame's handles to the adapter
				// objects; the .NET streams themselves are not closed here.
				JNIEnv.DeleteLocalRef(native_uncompressedIn);
				JNIEnv.DeleteLocalRef(native_compressedOut);
				// Keeps the managed streams from being collected while Java may still be using the
				// adapters built around them during the call.
				global::System.GC.KeepAlive(uncompressedIn);
				global::System.GC.KeepAlive(compressedOut);
			}
		}

		static Delegate cb_createOrResetDeflater;
		static Delegate GetCreateOrResetDeflaterHandler()
		{
			if (cb_createOrResetDeflater == null)
				cb_createOrResetDeflater = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_L(n_CreateOrResetDeflater));
			return cb_createOrResetDeflater;
		}

		/// <summary>
		/// Bridge for Java calling createOrResetDeflater: the managed result is returned to Java as
		/// a new local reference.
		/// </summary>
		static IntPtr n_CreateOrResetDeflater(IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Archivepatcher.Shared.DeflateCompressor>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			return JNIEnv.ToLocalJniHandle(__this.CreateOrResetDeflater());
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='DeflateCompressor']/method[@name='createOrResetDeflater' and count(parameter)=0]"
		[Register("createOrResetDeflater", "()Ljava/util/zip/Deflater;", "GetCreateOrResetDeflaterHandler")]
		protected virtual unsafe global::Java.Util.Zip.Deflater CreateOrResetDeflater()
		{
			// Its signature says the Java method returns a java.util.zip.Deflater, and the method
			// is protected, so it is reachable only from subclasses.
			const string __id = "createOrResetDeflater.()Ljava/util/zip/Deflater;";
			var __rm = _members.InstanceMethods.InvokeVirtualObjectMethod(__id, this, null);
			// TransferLocalRef lets the wrapper take ownership of the returned local reference, so
			// the caller must not delete it.
			return global::Java.Lang.Object.GetObject<global::Java.Util.Zip.Deflater>(__rm.Handle, JniHandleOwnership.TransferLocalRef);
		}

		static Delegate cb_release;
		static Delegate GetReleaseHandler()
		{
			if (cb_release == null)
				cb_release = JNINativeWrapper.CreateDelegate(new _JniMarshal_PP_V(n_Release));
			return cb_release;
		}

		/// <summary>
		/// Bridge for Java calling release; it runs the virtual Release, so a managed override runs
		/// instead of the Java method.
		/// </summary>
		static void n_Release(IntPtr jnienv, IntPtr native__this)
		{
			var __this = global::Java.Lang.Object.GetObject<global::Com.Google.Archivepatcher.Shared.DeflateCompressor>(jnienv, native__this, JniHandleOwnership.DoNotTransfer);
			__this.Release();
		}

		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='DeflateCompressor']/method[@name='release' and count(parameter)=0]"
		[Register("release", "()V", "GetReleaseHandler")]
		public virtual unsafe void Release()
		{
			// No arguments and no result; whatever release does to the compressor's state happens
			// inside the Java method.
			const string __id = "release.()V";
			_members.InstanceMethods.InvokeVirtualVoidMethod(__id, this, null);
		}
	}
}
