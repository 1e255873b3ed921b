// Stand-in for the Android platform (Mono.Android): android.text.TextUtils and its TruncateAt enum.
using System;
using Android.Runtime;

namespace Android.Text
{
    public class TextUtils : Java.Lang.Object
    {
        /// <summary>
        /// Only End is defined here, and it has no Java object behind it; the platform enum also
        /// has Start, Middle and Marquee.
        /// </summary>
        public sealed class TruncateAt : Java.Lang.Enum
        {
            TruncateAt() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
            {
            }

            public static TruncateAt End { get; } = new TruncateAt();
        }
    }
}
