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
        Xhigh = 320,
    }

    public enum ComplexUnitType
    {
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
    }

    public class TypedValue : Java.Lang.Object
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics)
            => value * (unit == ComplexUnitType.Sp ? metrics.ScaledDensity : metrics.Density);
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
