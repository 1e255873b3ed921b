// Stand-in for the Android platform (Mono.Android): android.graphics Bitmap (ARGB_8888 pixels in memory, laid out as
// R, G, B, A bytes as on Android) and BitmapFactory. PNG/JPEG decoding is StbImageSharp's, PNG encoding
// StbImageWriteSharp's.
using System;
using System.IO;
using System.Threading.Tasks;
using Android.Runtime;

namespace Android.Graphics
{
    public sealed class Bitmap : Java.Lang.Object
    {
        readonly byte[] pixels;

        Bitmap(int width, int height, byte[] pixels)
        {
            Width = width;
            Height = height;
            this.pixels = pixels;
        }

        public int Width { get; }

        public int Height { get; }

        public static Bitmap CreateBitmap(int width, int height, Config config)
        {
            if (width <= 0 || height <= 0)
            {
                throw new ArgumentException("width and height must be > 0");
            }
            return new Bitmap(width, height, new byte[width * height * 4]);
        }

        internal static Bitmap FromRgba(int width, int height, byte[] rgba) => new Bitmap(width, height, rgba);

        // The color of a pixel, as 0xAARRGGBB.
        public int GetPixel(int x, int y)
        {
            var i = (y * Width + x) * 4;
            return (pixels[i + 3] << 24) | (pixels[i] << 16) | (pixels[i + 1] << 8) | pixels[i + 2];
        }

        public void SetPixel(int x, int y, Color color)
        {
            var i = (y * Width + x) * 4;
            (pixels[i], pixels[i + 1], pixels[i + 2], pixels[i + 3]) = (color.R, color.G, color.B, color.A);
        }

        // Copies the buffer's bytes into the pixels as they are, as Android does.
        public void CopyPixelsFromBuffer(Java.Nio.Buffer src)
        {
            var bytes = src.Bytes;
            if (bytes.Length < pixels.Length)
            {
                throw new Java.Lang.RuntimeException("Buffer not large enough for pixels");
            }
            Array.Copy(bytes, pixels, pixels.Length);
        }

        public Task CopyPixelsFromBufferAsync(Java.Nio.Buffer src) => Task.Run(() => CopyPixelsFromBuffer(src));

        // PNG is the only format the code asks for; like Android, PNG ignores the quality.
        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            new StbImageWriteSharp.ImageWriter().WritePng(pixels, Width, Height, StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha, stream);
            return true;
        }

        public Task<bool> CompressAsync(CompressFormat format, int quality, Stream stream) => Task.Run(() => Compress(format, quality, stream));

        public sealed class CompressFormat : Java.Lang.Enum
        {
            CompressFormat() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
            {
            }

            public static CompressFormat Png { get; } = new CompressFormat();
        }

        public sealed class Config : Java.Lang.Enum
        {
            Config() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
            {
            }

            public static Config Argb8888 { get; } = new Config();
        }
    }

    public class BitmapFactory : Java.Lang.Object
    {
        // Like Android, null for a null stream or data that cannot be decoded.
        public static Bitmap DecodeStream(Stream stream)
        {
            if (stream == null)
            {
                return null;
            }
            StbImageSharp.ImageResult image;
            try
            {
                image = StbImageSharp.ImageResult.FromStream(stream, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
            }
            catch (Exception)
            {
                return null;
            }
            return Bitmap.FromRgba(image.Width, image.Height, image.Data);
        }
    }
}
