#if __ANDROID__

using Android.OS;
using RuntimeCoreNet.GeneratedWrappers;
using System.Drawing;
using XamColor = RuntimeCoreNet.GeneratedWrappers.CoreColor;
using NetColor = System.Drawing.Color;
using PlatformGraphicsColor = Android.Graphics.Color;

namespace Esri.ArcGISRuntime.Internal
{
    internal static class ColorUtils
    {
        public static NetColor FromCoreToPlatformColor(this CoreColor coreColor)
        {
            if (coreColor is null)
            {
                return NetColor.FromArgb(0, 255, 255, 255);
            }

            if (coreColor is CoreRGBColor rgb)
            {
                return NetColor.FromArgb((int)rgb.Alpha, (int)rgb.Red, (int)rgb.Green, (int)rgb.Blue);
            }

            return NetColor.FromArgb(0, 255, 255, 255);
        }

        public static PlatformGraphicsColor ToPlatformColor(this NetColor color)
        {
            return PlatformGraphicsColor.Argb(color.A, color.R, color.G, color.B);
        }
    }
}
#endif
