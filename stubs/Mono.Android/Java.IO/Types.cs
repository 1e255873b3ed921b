// Stand-in for Mono.Android's Java.IO bindings: in the stand-in JVM a java.io.OutputStream is a System.IO.Stream
// and a java.io.File is a System.IO.FileInfo.
using System;
using Android.Runtime;

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string pathname) : base(Jvm.NewRef(new System.IO.FileInfo(pathname)), JniHandleOwnership.TransferLocalRef) {}
    }

    public abstract class OutputStream : Java.Lang.Object
    {
        protected OutputStream(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) {}

        public virtual void Write(byte[] buffer) => ((System.IO.Stream)Jvm.Get(Handle)).Write(buffer);
    }

    public class FilterOutputStream : OutputStream
    {
        protected FilterOutputStream(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) {}
    }

    public interface ICloseable : IJavaObject
    {
        void Close();
    }
}

namespace Java.Util.Zip
{
    [Register("java/util/zip/Deflater", DoNotGenerateAcw = true)]
    public class Deflater : Java.Lang.Object
    {
        /// <summary>
        /// Only this handle constructor is here, unlike Mono.Android's Deflater, which also has
        /// public constructors taking a compression level and a nowrap flag.
        /// </summary>
        protected Deflater(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) {}
    }

    [Register("java/util/zip/Inflater", DoNotGenerateAcw = true)]
    public class Inflater : Java.Lang.Object
    {
        protected Inflater(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) {}
    }
}
