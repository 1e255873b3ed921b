// Stand-in for the Android platform (Mono.Android): android.app Application (the ready application context) and
// ActivityManager for one stand-in device.
using Android.Content;
using Android.Content.Res;

namespace Android.App
{
    public class Application : Context
    {
        static readonly Application application = new Application();
        readonly ActivityManager activityManager = new ActivityManager();

        public Application()
        {
        }

        // The application's context, ready as on a device once the app has started.
        public static Context Context => application;

        public override Resources Resources => Resources.System;

        public override Java.Lang.Object GetSystemService(string name) => name == ActivityService ? activityManager : null;
    }

    public class ActivityManager : Java.Lang.Object
    {
        internal ActivityManager()
        {
        }

        // Megabytes of heap an app with largeHeap gets on this device.
        public int LargeMemoryClass => 512;

        public void GetMemoryInfo(MemoryInfo outInfo)
        {
            outInfo.TotalMem = 4L * 1024 * 1024 * 1024;
        }

        public class MemoryInfo : Java.Lang.Object
        {
            public long TotalMem { get; set; }
        }
    }
}
