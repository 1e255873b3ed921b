/*
 * Declares the device types, pointer event data and view contracts that input handling and
 * sketching use to work with a map view without depending on a concrete view class. IMapView
 * offers screen-to-map conversion and identifying graphics at a screen point. It also exposes the
 * sketch overlay, view state such as rotation and wrap-around, and pointer move and release
 * events.
 */
using System;
using System.Threading.Tasks;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.UI;

namespace Esri.ArcGISRuntime.Internal.UI
{
    internal enum DeviceType
    {
        Mouse = 0,
        Touch = 1,
        Pen = 2,
    }

    internal interface IDeviceIndependentPointingDevice
    {
    }

    internal interface IGeoViewInputEventArgs
    {
        DeviceType DeviceType { get; }
        System.Drawing.Point Position { get; }
        int PointerID { get; }
        int PointerCount { get; }
    }

    /// <summary>
    /// Adds no members; it only marks arguments as belonging to a manipulation.
    /// </summary>
    internal interface IGeoViewManipulationInputEventArgs : IGeoViewInputEventArgs
    {
    }

    internal interface IGeoView
    {
        /// <summary>
        /// All three events share one argument type carrying the device, the position and the
        /// pointer counts.
        /// </summary>
        event EventHandler<IGeoViewInputEventArgs> GeoViewTapped;
        event EventHandler<IGeoViewInputEventArgs> GeoViewDoubleTapped;
        event EventHandler<IGeoViewInputEventArgs> DragCompleted;
    }

    internal interface IMapView
    {
        void RefreshSketchOverlay();
        double GetScaleFactor();
        MapPoint ScreenToLocation(float x, float y);
        Task<IdentifyGraphicsOverlayResult> IdentifyGraphicsOverlayAsync(GraphicsOverlay graphicsOverlay, float x, float y, double tolerance, bool returnPopupsOnly, int maximumResults);
        GraphicsOverlay SketchOverlay { get; }
        SpatialReference SpatialReference { get; }
        double MapRotation { get; }
        bool IsWrapAroundEnabled { get; }
        event EventHandler<IGeoViewManipulationInputEventArgs> MapViewPointerMoving;
        event EventHandler<IDeviceIndependentPointingDevice> MapViewPointerReleased;
    }
}
