// Stand-in for the Android platform (Mono.Android): android.graphics geometry, Color, Paint, Path, Canvas and
// SurfaceTexture. Nothing is drawn on this host, so Canvas and Path keep no pixels or outlines.
using System;
using Android.Runtime;

namespace Android.Graphics
{
    public class PointF : Java.Lang.Object
    {
        public PointF(float x, float y)
        {
            X = x;
            Y = y;
        }

        public float X { get; set; }

        public float Y { get; set; }
    }

    public class Point : Java.Lang.Object
    {
        public int X { get; set; }

        public int Y { get; set; }
    }

    public sealed class Rect : Java.Lang.Object
    {
        public int Left { get; set; }

        public int Top { get; set; }

        public int Right { get; set; }

        public int Bottom { get; set; }
    }

    // Path keeps no outlines, so nothing reads the oval's sides.
    public class RectF : Java.Lang.Object
    {
        /// <summary>
        /// The four sides are dropped. Android's RectF keeps them as its left, top, right and
        /// bottom fields.
        /// </summary>
        public RectF(float left, float top, float right, float bottom)
        {
        }
    }

    public struct Color
    {
        readonly int argb;

        public Color(int argb)
        {
            this.argb = argb;
        }

        public Color(byte r, byte g, byte b, byte a)
        {
            argb = (a << 24) | (r << 16) | (g << 8) | b;
        }

        public byte A => (byte)(argb >> 24);

        public byte R => (byte)(argb >> 16);

        public byte G => (byte)(argb >> 8);

        public byte B => (byte)argb;

        public static Color White => new Color(unchecked((int)0xFFFFFFFF));

        public static Color Transparent => new Color(0);

        public static Color Argb(int alpha, int red, int green, int blue) => new Color((byte)red, (byte)green, (byte)blue, (byte)alpha);

        public static Color Rgb(int red, int green, int blue) => Argb(255, red, green, blue);

        public int ToArgb() => argb;
    }

    public class Paint : Java.Lang.Object
    {
        Style style = Style.Fill;

        public bool AntiAlias { get; set; }

        public Color Color { get; set; } = new Color(unchecked((int)0xFF000000));

        public float StrokeWidth { get; set; }

        /// <summary>
        /// Alpha and Color are kept apart here: setting one leaves the other unchanged. On Android,
        /// setting the alpha changes the alpha byte of the paint's color, and reading the color
        /// gives that alpha back.
        /// </summary>
        public int Alpha { get; set; } = 255;

        public void SetStyle(Style style) => this.style = style;

        public Style GetStyle() => style;

        public sealed class Style : Java.Lang.Enum
        {
            Style() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
            {
            }

            public static Style Fill { get; } = new Style();

            public static Style Stroke { get; } = new Style();

            public static Style FillAndStroke { get; } = new Style();
        }
    }

    public class Path : Java.Lang.Object
    {
        public void MoveTo(float x, float y)
        {
        }

        public void LineTo(float x, float y)
        {
        }

        public void ArcTo(RectF oval, float startAngle, float sweepAngle)
        {
        }

        public void Close()
        {
        }
    }

    public class Canvas : Java.Lang.Object
    {
        public virtual void DrawPath(Path path, Paint paint)
        {
        }
    }

    public class SurfaceTexture : Java.Lang.Object
    {
        /// <summary>
        /// The texture name is ignored. Android streams image frames into that OpenGL texture.
        /// </summary>
        public SurfaceTexture(int texName)
        {
        }
    }
}
