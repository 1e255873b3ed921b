// Stand-in for the Android platform (Mono.Android): java.lang.Thread and the Java exceptions the code throws.
using System;
using Android.Runtime;

namespace Java.Lang
{
    public class Thread : Object
    {
        public Thread()
        {
        }

        protected Thread(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        /// <summary>
        /// Null until set here; a Java Thread() is named Thread-N.
        /// </summary>
        public string Name { get; set; }

        // Runs Run on a new thread. It is a daemon thread, so a thread left running does not keep the host process alive.
        public virtual void Start()
        {
            new System.Threading.Thread(Run) { Name = Name, IsBackground = true }.Start();
        }

        public virtual void Run()
        {
        }
    }

    // Java's Throwable and Exception are folded into System.Exception.
    public class RuntimeException : System.Exception
    {
        public RuntimeException(string detailMessage) : base(detailMessage)
        {
        }
    }

    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException(string detailMessage) : base(detailMessage)
        {
        }
    }
}
