using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Archivepatcher.Shared {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.archivepatcher.shared']/interface[@name='Uncompressor']"
	[Register ("com/google/archivepatcher/shared/Uncompressor", DoNotGenerateAcw=true)]
	public partial interface IUncompressor : IJavaObject, IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.archivepatcher.shared']/interface[@name='Uncompressor']/method[@name='uncompress' and count(parameter)=2 and parameter[1][@type='java.io.InputStream'] and parameter[2][@type='java.io.OutputStream']]"
		[Register ("uncompress", "(Ljava/io/InputStream;Ljava/io/OutputStream;)V", "GetUncompress_Ljava_io_InputStream_Ljava_io_OutputStream_Handler")]
		void Uncompress (global::System.IO.Stream compressedIn, global::System.IO.Stream uncompressedOut);

	}
}
