using System;
using Android.Runtime;
using Java.Interop;

namespace Com.Google.Archivepatcher.Shared {

	// Metadata.xml XPath interface reference: path="/api/package[@name='com.google.archivepatcher.shared']/interface[@name='MultiViewInputStreamFactory']"
	[Register ("com/google/archivepatcher/shared/MultiViewInputStreamFactory", "", "Com.Google.Archivepatcher.Shared.IMultiViewInputStreamFactoryInvoker")]
	public partial interface IMultiViewInputStreamFactory : IJavaObject, IJavaPeerable {
		// Metadata.xml XPath method reference: path="/api/package[@name='com.google.archivepatcher.shared']/interface[@name='MultiViewInputStreamFactory']/method[@name='newStream' and count(parameter)=0]"
		[Register ("newStream", "()Ljava/io/InputStream;", "GetNewStreamHandler:Com.Google.Archivepatcher.Shared.IMultiViewInputStreamFactoryInvoker")]
		global::Java.Lang.Object NewStream ();

	}
}
