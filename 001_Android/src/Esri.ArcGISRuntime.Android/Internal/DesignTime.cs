/*
 * A process-wide design-mode flag that reads false until set; the first read while unset stores
 * false, and the setter can overwrite it at any time.
 */
namespace Esri.ArcGISRuntime.Internal
{
    internal static class DesignTime
    {
        static bool? s_isInDesignMode;
        public static bool IsDesignMode
        {
            get
            {
                if (!s_isInDesignMode.HasValue)
                {
                    s_isInDesignMode = false;
                }

                return s_isInDesignMode.Value;
            }
            set
            {
                s_isInDesignMode = value;
            }
        }
    }
}
