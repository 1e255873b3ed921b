// Stand-in for Mono.Android's Java.Lang bindings used by the archive-patcher bindings.
using System;
using Android.Runtime;

namespace Java.Lang
{
    public abstract class Enum : Object
    {
        protected Enum(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) {}
    }

    public interface IComparable : IJavaObject
    {
        int CompareTo(Object o);
    }
}
