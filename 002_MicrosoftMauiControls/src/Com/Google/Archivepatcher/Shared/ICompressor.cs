using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Archivepatcher.Shared {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.archivepatcher.shared']/interface[@name='Compressor']"
	[Register ("com/google/archivepatcher/shared/Compressor", "", "Com.Google.Archivepatcher.Shared.ICompressorInvoker")]
	public partial interface ICompressor : IJavaObject, IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.archivepatcher.shared']/interface[@name='Compressor']/method[@name='compress' and count(parameter)=2 and parameter[1][@type='java.io.InputStream'] and parameter[2][@type='java.io.OutputStream']]"
		[Register ("compress", "(Ljava/io/InputStream;Ljava/io/OutputStream;)V", "GetCompress_Ljava_io_InputStream_Ljava_io_OutputStream_Handler:Com.Google.Archivepatcher.Shared.ICompressorInvoker")]
		void Compress (global::System.IO.Stream uncompressedIn, global::System.IO.Stream compressedOut);

	}
}
