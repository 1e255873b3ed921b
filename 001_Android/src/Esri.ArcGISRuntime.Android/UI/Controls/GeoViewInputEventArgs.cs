using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Internal.UI;
using Android.Graphics;

namespace Esri.ArcGISRuntime.UI.Controls
{
    /// <summary>
    /// Provides data for user interaction events or gestures on Android SurfaceView.
    /// </summary>
    public class GeoViewInputEventArgs : System.EventArgs, IGeoViewInputEventArgs
    {
        private int _pointerCount;
        private int _pointerId;
        private Internal.UI.DeviceType _deviceType;

        /// <summary>
        /// Constructs new instance of GeoViewInputEventArgs.
        /// </summary>
        /// <param name="position">Position of the mouse/touch/stylus.</param>
        /// <param name="location">Corresponding Map/Scene point.</param>
        /// <param name="device">Device which is used to interact with the view </param>
        internal GeoViewInputEventArgs(PointF position, MapPoint location, DeviceIndependentPointingDevice device)
        {
            Position = position;
            // Location is stored without a check, so it may be null, as the remarks on the
            // property allow.
            Location = location;
            // device must not be null; its pointer id and pointer count are read once here, so
            // later reads of these args return the values from construction time.
            _deviceType = device.Type;
            _pointerId = device.PointerID;
            _pointerCount = device.PointerCount;
        }

        /// <summary>
        /// Explicit interface members: device type, pointer id and count are reachable only through
        /// IGeoViewInputEventArgs, not on the public surface of this class.
        /// </summary>
        Internal.UI.DeviceType IGeoViewInputEventArgs.DeviceType
        {
            get { return _deviceType; }
        }

        System.Drawing.Point IGeoViewInputEventArgs.Position
        {
            // Casting to int drops the fraction toward zero: (10.7, -0.6) becomes (10, 0). The
            // public Position keeps the float values.
            get { return new System.Drawing.Point((int)Position.X, (int)Position.Y); }
        }

        int IGeoViewInputEventArgs.PointerID
        {
            get { return _pointerId; }
        }

        int IGeoViewInputEventArgs.PointerCount
        {
            get { return _pointerCount; }
        }

        /// <summary>
        /// Gets the position of the event in the view.
        /// </summary>
        public PointF Position { get; private set; }

        /// <summary>
        /// Gets the corresponding <see cref="MapPoint"/>/<see cref="Esri.ArcGISRuntime.Geometry.MapPoint"/> for the position of the event.
        /// </summary>
        /// <remarks>
        /// Will return <see langword="null"/> if user is not interacting with the view.
        /// </remarks>
        public MapPoint Location { get; private set; }

        /// <summary>
        /// Indicates that the event is handled and that the default routed event processing should not occur.
        /// <para> Applications should always check if the currently handled event is already handled. We recommend using following pattern in the handlers:</para>
        /// <para/>
        /// if (e.Handled) return;
        /// <para/>
        /// This ensures that the interaction doesn't inadvertently conflict with what other parts of the code are doing. In particular, setting this flag to <see langword="true"/>
        /// will prevent built-in map and scene navigation via touch, mouse and keyboard.
        /// </summary>
        public bool Handled { get; set; }
    }
}
