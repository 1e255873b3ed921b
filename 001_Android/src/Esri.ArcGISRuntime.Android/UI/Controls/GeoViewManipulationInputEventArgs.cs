using Android.Graphics;
using Esri.ArcGISRuntime.Internal.UI;
using Esri.ArcGISRuntime.Geometry;

namespace Esri.ArcGISRuntime.UI.Controls
{
    /// <summary>
    /// Provides data for manipulation events or gestures on Android SurfaceView.
    /// </summary>
    internal class GeoViewManipulationInputEventArgs : GeoViewInputEventArgs, IGeoViewManipulationInputEventArgs
    {
        /// <summary>
        /// Constructs new instance of GeoViewInputEventArgs.
        /// </summary>
        /// <param name="position">Position of the mouse/touch/stylus.</param>
        /// <param name="location">Corresponding Map/Scene point.</param>
        /// <param name="device">Device which is used to interact with the view </param>
        /// <param name="translateX">Amount of translation in screen pixels in X.</param>
        /// <param name="translateY">Amount of translation in screen pixels in Y.</param>
        /// <param name="scale">Amount of scale as a ratio to the scale before the manipulation started.</param>
        /// <param name="rotation">Amount of rotation in degrees before the manipulation started.</param>
        /// <param name="isFlick">Boolean indicating whether the Pan manipulation should continue in a flick new panning manipulation</param>
        internal GeoViewManipulationInputEventArgs(PointF position, MapPoint location, DeviceIndependentPointingDevice device,
            double translateX, double translateY, double scale, double rotation, bool isFlick)
            : base (position, location, device)
        {
            // The base constructor has already dereferenced device, so it is non-null here. Scale
            // is a ratio to the start of the manipulation: 1.0 means unchanged, 2.0 means twice
            // the starting scale.
            Scale = scale;
            Rotation = rotation;
            Device = device;
            IsFlick = isFlick;
            // Translation is kept in screen pixels as passed in; no conversion to map units
            // happens here.
            TranslationX = translateX;
            TranslationY = translateY;
        }

        /// <summary>
        /// Gets the amount of translation in screen pixels in X.
        /// </summary>
        public double TranslationX { get; }

        /// <summary>
        /// Gets the amount of translation in screen pixels in Y.
        /// </summary>
        public double TranslationY { get; }

        /// <summary>
        /// Gets the amount of scale as a ratio to the scale before the manipulation started.
        /// </summary>
        public double Scale { get; }

        /// <summary>
        /// Gets the amount of rotation in degrees before the manipulation started.
        /// </summary>
        public double Rotation { get; }

        /// <summary>
        /// Gets a boolean indicating whether the Pan manipulation should continue in a flick new panning manipulation.
        /// </summary>
        public bool IsFlick { get; }

        /// <summary>
        /// The base stores only the device's type, pointer id and count; this property keeps the
        /// device object itself for internal callers.
        /// </summary>
        internal DeviceIndependentPointingDevice Device { get; }
    }
}
