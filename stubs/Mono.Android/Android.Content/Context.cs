// Stand-in for the Android platform (Mono.Android): android.content Context and android.content.res Resources and
// Configuration, describing one stand-in device.
using Android.Util;

namespace Android.Content
{
    public abstract class Context : Java.Lang.Object
    {
        public const string ActivityService = "activity";

        public abstract Res.Resources Resources { get; }

        public abstract Java.Lang.Object GetSystemService(string name);
    }
}

namespace Android.Content.Res
{
    [System.Flags]
    public enum UiMode
    {
        TypeNormal = 0x01,
        NightNo = 0x10,
        NightYes = 0x20,
        NightMask = 0x30,
    }

    // Java's public fields, hence settable: a host switches the device to dark mode with
    // Application.Context.Resources.Configuration.UiMode = UiMode.TypeNormal | UiMode.NightYes.
    public class Configuration : Java.Lang.Object
    {
        public UiMode UiMode { get; set; } = UiMode.TypeNormal | UiMode.NightNo;

        public int DensityDpi { get; set; } = 320;
    }

    // The device's resources; the system's and the application's are the same here.
    public class Resources : Java.Lang.Object
    {
        /// <summary>
        /// Android's Resources has a public constructor, but this stub's is private.
        /// </summary>
        Resources()
        {
        }

        public static Resources System { get; } = new Resources();

        public Configuration Configuration { get; } = new Configuration();

        // A 1080 x 1920 pixels screen at 320 dpi (xhdpi: density 2).
        public DisplayMetrics DisplayMetrics { get; } = new DisplayMetrics
        {
            WidthPixels = 1080,
            HeightPixels = 1920,
            Density = 2f,
            ScaledDensity = 2f,
            DensityDpi = DisplayMetricsDensity.Xhigh,
            Xdpi = 320f,
        };
    }
}
