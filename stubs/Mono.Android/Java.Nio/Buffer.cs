// Stand-in for the Android platform (Mono.Android): java.nio buffers, as arrays in memory.
using System;
using Android.Runtime;

namespace Java.Nio
{
    public abstract class Buffer : Java.Lang.Object
    {
        protected Buffer(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        internal abstract byte[] Bytes { get; }
    }

    public class ByteBuffer : Buffer
    {
        readonly byte[] array;

        ByteBuffer(byte[] array) : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
        {
            this.array = array;
        }

        // Like Java's wrap, the buffer is backed by the array itself.
        public static ByteBuffer Wrap(byte[] array) => new ByteBuffer(array ?? throw new ArgumentNullException(nameof(array)));

        internal override byte[] Bytes => array;
    }
}
