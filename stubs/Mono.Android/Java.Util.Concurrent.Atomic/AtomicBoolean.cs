// Stand-in for the Android platform (Mono.Android): java.util.concurrent.atomic.AtomicBoolean.
using System.Threading;

namespace Java.Util.Concurrent.Atomic
{
    public class AtomicBoolean : Java.Lang.Object
    {
        int value;

        public AtomicBoolean(bool initialValue)
        {
            value = initialValue ? 1 : 0;
        }

        public bool Get() => Volatile.Read(ref value) != 0;

        public bool GetAndSet(bool newValue) => Interlocked.Exchange(ref value, newValue ? 1 : 0) != 0;

        public bool CompareAndSet(bool expect, bool update)
            => Interlocked.CompareExchange(ref value, update ? 1 : 0, expect ? 1 : 0) == (expect ? 1 : 0);
    }
}
