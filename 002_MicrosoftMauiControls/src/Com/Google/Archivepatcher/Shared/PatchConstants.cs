/*
 * Binds a Java constants class and its two nested Java enums, CompatibilityWindowId and
 * DeltaFormat, each carrying a Java byte named patchValue. Identifier is a plain C# const, so
 * reading it never crosses into Java, and because C# copies consts into calling assemblies at
 * compile time, changing it needs those callers rebuilt. The enum wrappers map in both directions:
 * PatchValue reads or writes the byte on one constant, FromPatchValue asks Java for the constant
 * that goes with a byte, and ValueOf and Values look constants up by name or list them. Each
 * nested class has its own _members table bound to the $-qualified Java name.
 */
using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Archivepatcher.Shared
{
	// Metadata.xml XPath class reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='PatchConstants']"
	[global::Android.Runtime.Register ("com/google/archivepatcher/shared/PatchConstants", DoNotGenerateAcw=true)]
	public partial class PatchConstants : global::Java.Lang.Object {
		// Metadata.xml XPath field reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='PatchConstants']/field[@name='IDENTIFIER']"
		[global::Android.Runtime.Register ("IDENTIFIER")]
		public const string Identifier = "GFbFv1_0";

		/// <summary>
		/// Table for the outer Java class only; each nested enum declares its own _members, which
		/// hides this one inside it.
		/// </summary>
		static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/archivepatcher/shared/PatchConstants", typeof (PatchConstants));

		/// <summary>
		/// The `new` hides the inherited class_ref so this type reports its own Java class handle.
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
		/// ThresholdClass and ThresholdType state which Java class and managed type this wrapper
		/// binds, for comparison with an instance's real type at dispatch.
		/// </summary>
		protected override IntPtr ThresholdClass {
			get { return _members.JniPeerType.PeerReference.Handle; }
		}

		protected override global::System.Type ThresholdType {
			get { return _members.ManagedPeerType; }
		}

		/// <summary>
		/// Wraps an existing Java object, with transfer deciding whether the wrapper takes
		/// ownership of the reference.
		/// </summary>
		protected PatchConstants (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

		[global::Android.Runtime.Register (".ctor", "()V", "")]
		public unsafe PatchConstants () : base (IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
		{
			// A handle that is already set means a Java object is attached, so no second one is
			// created.
			if (Handle != IntPtr.Zero)
				return;

			// The no-argument Java constructor takes null for its argument array; the handle is
			// attached before FinishCreateInstance so that callbacks made during Java construction
			// resolve to this wrapper.
			var __r = _members.InstanceMethods.StartCreateInstance ("()V", this.GetType (), null);
			SetHandle (__r.Handle, JniHandleOwnership.TransferLocalRef);
			_members.InstanceMethods.FinishCreateInstance ("()V", this, null);
		}
		// Metadata.xml XPath class reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='PatchConstants.CompatibilityWindowId']"
		[global::Android.Runtime.Register ("com/google/archivepatcher/shared/PatchConstants$CompatibilityWindowId", DoNotGenerateAcw=true)]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1711:Identifiers should not have incorrect suffix", Justification="Looks like Java Enum, can break things if renamed.")]
		public sealed partial class CompatibilityWindowId : global::Java.Lang.Enum {

			// Metadata.xml XPath field reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='PatchConstants.CompatibilityWindowId']/field[@name='DEFAULT_DEFLATE']"
			[global::Android.Runtime.Register ("DEFAULT_DEFLATE")]
			public static global::Com.Google.Archivepatcher.Shared.PatchConstants.CompatibilityWindowId DefaultDeflate {
				// Fetched from Java on every access rather than cached; the wrapper returned owns
				// the local reference it was given.
				get {
					const string __id = "DEFAULT_DEFLATE.Lcom/google/archivepatcher/shared/PatchConstants$CompatibilityWindowId;";
					
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Google.Archivepatcher.Shared.PatchConstants.CompatibilityWindowId> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='PatchConstants.CompatibilityWindowId']/field[@name='patchValue']"
			[global::Android.Runtime.Register ("patchValue")]
			public sbyte PatchValue {
				// Read through JNI on each access with field signature B, Java's signed byte,
				// which is why the type is sbyte: a Java byte holding 0xFF appears here as -1.
				get {
					const string __id = "patchValue.B";
					
					return _members.InstanceFields.GetSByteValue (__id, this);
				}
				// Writes straight into the Java field of this enum constant, which is a single
				// shared object in Java, so every holder of the constant sees the new value.
				set {
					const string __id = "patchValue.B";
					
					try {
						_members.InstanceFields.SetValue (__id, this, value);
					} finally {
					}
				}
			}

			/// <summary>
			/// Hides the outer PatchConstants table, so PatchValue and the static lookups here
			/// resolve against the $CompatibilityWindowId Java class.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/archivepatcher/shared/PatchConstants$CompatibilityWindowId", typeof (CompatibilityWindowId));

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
			/// Internal, so instances come only from wrapping constants that Java returns.
			/// </summary>
			internal CompatibilityWindowId (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='PatchConstants.CompatibilityWindowId']/method[@name='fromPatchValue' and count(parameter)=1 and parameter[1][@type='byte']]"
			[global::Android.Runtime.Register ("fromPatchValue", "(B)Lcom/google/archivepatcher/shared/PatchConstants$CompatibilityWindowId;", "")]
			public static unsafe global::Com.Google.Archivepatcher.Shared.PatchConstants.CompatibilityWindowId FromPatchValue (sbyte patchValue)
			{
				// Passes the byte to Java's static fromPatchValue and wraps the constant it
				// returns; the value is a primitive, so no reference needs deleting afterwards.
				const string __id = "fromPatchValue.(B)Lcom/google/archivepatcher/shared/PatchConstants$CompatibilityWindowId;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (patchValue);
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Google.Archivepatcher.Shared.PatchConstants.CompatibilityWindowId> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='PatchConstants.CompatibilityWindowId']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/google/archivepatcher/shared/PatchConstants$CompatibilityWindowId;", "")]
			public static unsafe global::Com.Google.Archivepatcher.Shared.PatchConstants.CompatibilityWindowId? ValueOf (string? name)
			{
				const string __id = "valueOf.(Ljava/lang/String;)Lcom/google/archivepatcher/shared/PatchConstants$CompatibilityWindowId;";
				// A Java string is created for name and deleted in finally, whether or not valueOf
				// throws.
				IntPtr native_name = global::Android.Runtime.JNIEnv.NewString (name);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_name);
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Google.Archivepatcher.Shared.PatchConstants.CompatibilityWindowId> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_name);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='PatchConstants.CompatibilityWindowId']/method[@name='values' and count(parameter)=0]"
			[global::Android.Runtime.Register ("values", "()[Lcom/google/archivepatcher/shared/PatchConstants$CompatibilityWindowId;", "")]
			public static unsafe global::Com.Google.Archivepatcher.Shared.PatchConstants.CompatibilityWindowId[] Values ()
			{
				const string __id = "values.()[Lcom/google/archivepatcher/shared/PatchConstants$CompatibilityWindowId;";
				try {
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
					// Converts the Java array from values() into a managed array, taking ownership
					// of the array's local reference.
					return (global::Com.Google.Archivepatcher.Shared.PatchConstants.CompatibilityWindowId[]) global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Google.Archivepatcher.Shared.PatchConstants.CompatibilityWindowId));
				} finally {
				}
			}
		}

		// Metadata.xml XPath class reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='PatchConstants.DeltaFormat']"
		[global::Android.Runtime.Register ("com/google/archivepatcher/shared/PatchConstants$DeltaFormat", DoNotGenerateAcw=true)]
		[global::System.Diagnostics.CodeAnalysis.SuppressMessage ("CodeQuality", "CA1711:Identifiers should not have incorrect suffix", Justification="Looks like Java Enum, can break things if renamed.")]
		public sealed partial class DeltaFormat : global::Java.Lang.Enum {

			// Metadata.xml XPath field reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='PatchConstants.DeltaFormat']/field[@name='BSDIFF']"
			[global::Android.Runtime.Register ("BSDIFF")]
			public static global::Com.Google.Archivepatcher.Shared.PatchConstants.DeltaFormat Bsdiff {
				// Same per-access static field read as DefaultDeflate; repeated reads all refer to
				// the same Java constant.
				get {
					const string __id = "BSDIFF.Lcom/google/archivepatcher/shared/PatchConstants$DeltaFormat;";
					
					var __rm = _members.StaticFields.GetObjectValue (__id);
					return global::Java.Lang.Object.GetObject<global::Com.Google.Archivepatcher.Shared.PatchConstants.DeltaFormat> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				}
			}

			// Metadata.xml XPath field reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='PatchConstants.DeltaFormat']/field[@name='patchValue']"
			[global::Android.Runtime.Register ("patchValue")]
			public sbyte PatchValue {
				// Same field name and signature as CompatibilityWindowId.PatchValue, but resolved
				// through this class's own _members, so it reads the DeltaFormat constant's byte.
				get {
					const string __id = "patchValue.B";
					
					return _members.InstanceFields.GetSByteValue (__id, this);
				}
				set {
					const string __id = "patchValue.B";
					
					try {
						// Changes the shared Java constant itself, not a per-wrapper copy.
						_members.InstanceFields.SetValue (__id, this, value);
					} finally {
					}
				}
			}

			/// <summary>
			/// Bound to the $DeltaFormat Java class; inside DeltaFormat it hides the outer table.
			/// </summary>
			static readonly JniPeerMembers _members = new XAPeerMembers ("com/google/archivepatcher/shared/PatchConstants$DeltaFormat", typeof (DeltaFormat));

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
			/// Internal, so DeltaFormat wrappers are created only around Java enum constants.
			/// </summary>
			internal DeltaFormat (IntPtr javaReference, JniHandleOwnership transfer) : base (javaReference, transfer) {}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='PatchConstants.DeltaFormat']/method[@name='fromPatchValue' and count(parameter)=1 and parameter[1][@type='byte']]"
			[global::Android.Runtime.Register ("fromPatchValue", "(B)Lcom/google/archivepatcher/shared/PatchConstants$DeltaFormat;", "")]
			public static unsafe global::Com.Google.Archivepatcher.Shared.PatchConstants.DeltaFormat FromPatchValue (sbyte patchValue)
			{
				// Sends the sbyte as a Java byte to fromPatchValue and wraps the constant that
				// comes back.
				const string __id = "fromPatchValue.(B)Lcom/google/archivepatcher/shared/PatchConstants$DeltaFormat;";
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (patchValue);
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Google.Archivepatcher.Shared.PatchConstants.DeltaFormat> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='PatchConstants.DeltaFormat']/method[@name='valueOf' and count(parameter)=1 and parameter[1][@type='java.lang.String']]"
			[global::Android.Runtime.Register ("valueOf", "(Ljava/lang/String;)Lcom/google/archivepatcher/shared/PatchConstants$DeltaFormat;", "")]
			public static unsafe global::Com.Google.Archivepatcher.Shared.PatchConstants.DeltaFormat? ValueOf (string? name)
			{
				const string __id = "valueOf.(Ljava/lang/String;)Lcom/google/archivepatcher/shared/PatchConstants$DeltaFormat;";
				// The name is converted to a Java string, and its local reference is freed in
				// finally after the lookup.
				IntPtr native_name = global::Android.Runtime.JNIEnv.NewString (name);
				try {
					JniArgumentValue* __args = stackalloc JniArgumentValue [1];
					__args [0] = new JniArgumentValue (native_name);
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, __args);
					return global::Java.Lang.Object.GetObject<global::Com.Google.Archivepatcher.Shared.PatchConstants.DeltaFormat> (__rm.Handle, JniHandleOwnership.TransferLocalRef);
				} finally {
					global::Android.Runtime.JNIEnv.DeleteLocalRef (native_name);
				}
			}

			// Metadata.xml XPath method reference: path="/api/package[@name='com.google.archivepatcher.shared']/class[@name='PatchConstants.DeltaFormat']/method[@name='values' and count(parameter)=0]"
			[global::Android.Runtime.Register ("values", "()[Lcom/google/archivepatcher/shared/PatchConstants$DeltaFormat;", "")]
			public static unsafe global::Com.Google.Archivepatcher.Shared.PatchConstants.DeltaFormat[] Values ()
			{
				const string __id = "values.()[Lcom/google/archivepatcher/shared/PatchConstants$DeltaFormat;";
				try {
					// values() returns a fresh Java array, which GetArray copies into DeltaFormat
					// wrappers.
					var __rm = _members.StaticMethods.InvokeObjectMethod (__id, null);
					return (global::Com.Google.Archivepatcher.Shared.PatchConstants.DeltaFormat[]) global::Android.Runtime.JNIEnv.GetArray (__rm.Handle, JniHandleOwnership.TransferLocalRef, typeof (global::Com.Google.Archivepatcher.Shared.PatchConstants.DeltaFormat));
				} finally {
				}
			}
		}

	}
}
