// Stand-in for the Android platform (Mono.Android): android.util DisplayMetrics, Log, IAttributeSet and the
// unit conversions of TypedValue.
using Android.Runtime;

namespace Android.Util
{
    public interface IAttributeSet : IJavaObject
    {
    }

    public enum DisplayMetricsDensity
    {
        Medium = 160,
        Default = 160,
        High = 240,
        Xhigh = 320,
        Xxhigh = 480,
    }

    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
    }

    // Java's public fields, hence settable.
    public class DisplayMetrics : Java.Lang.Object
    {
        public int WidthPixels { get; set; }

        public int HeightPixels { get; set; }

        public float Density { get; set; }

        public float ScaledDensity { get; set; }

        public DisplayMetricsDensity DensityDpi { get; set; }

        public float Xdpi { get; set; }

        public float Ydpi { get; set; }
    }

    public class TypedValue : Java.Lang.Object
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics) => unit switch
        {
            ComplexUnitType.Dip => value * metrics.Density,
            ComplexUnitType.Sp => value * metrics.ScaledDensity,
            _ => value,
        };
    }

    // Log lines go to System.Diagnostics.Trace, this host's logcat.
    public sealed class Log
    {
        public static int Info(string tag, string msg)
        {
            var line = "I/" + tag + ": " + msg;
            System.Diagnostics.Trace.WriteLine(line);
            return line.Length;
        }
    }
}
