/*
 * Defines the public enums, event args and small wrappers that map and scene views use. DrawStatus
 * takes its numbers from CoreDrawStatus, so the two convert by plain casts. Several wrappers keep
 * a core object, and several are made by CreateFromCore through CoreWrappers.GetOrCreate. The
 * interaction options and SketchEditor are plain settings held in .NET.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using Esri.ArcGISRuntime.Internal;
using Esri.ArcGISRuntime.UI.Controls;
using RuntimeCoreNet.GeneratedWrappers;

namespace Esri.ArcGISRuntime.UI
{
    public enum DrawStatus
    {
        /// <summary>
        /// These members use the core's numbers, which is what lets DrawStatusChangedEventArgs
        /// convert with a cast.
        /// </summary>
        InProgress = (int)CoreDrawStatus.InProgress,
        Completed = (int)CoreDrawStatus.Completed,
    }

    public sealed class DrawStatusChangedEventArgs : EventArgs
    {
        internal DrawStatusChangedEventArgs(CoreDrawStatus status)
        {
            // Converts by number, so a core value with no matching member still casts and yields
            // an unnamed DrawStatus.
            Status = (DrawStatus)status;
        }

        public DrawStatus Status { get; }
    }

    public enum AnimationCurve
    {
        Linear = 0,
        EaseInOutCubic = 3,
    }

    public enum AtmosphereEffect
    {
        HorizonOnly = 1,
        Realistic = 2,
    }

    public enum LightingMode
    {
        NoLight = 0,
        LightAndShadows = 2,
    }

    public enum SpaceEffect
    {
        Stars = 1,
        Transparent = 2,
    }

    public enum DeviceOrientation
    {
        Portrait = 0,
        ReversePortrait = 2,
        LandscapeLeft = 3,
    }

    public enum LocationVisibility
    {
        None = 0,
        Invalid = 1,
        Visible = 2,
        Hidden = 3,
        OutsideExtent = 4,
        ObscuredByMagnifier = 5,
        Unknown = 6,
        Clipped = 7,
        Occluded = 8,
    }

    public enum WrapAroundMode
    {
        EnabledWhenSupported = 0,
        Disabled = 1,
    }

    // Inverted and Reverse name the same direction.
    public enum WheelZoomDirection
    {
        Reverse = 1,
        Inverted = Reverse,
    }

    public enum LocationDisplayAutoPanMode
    {
        Navigation = 2,
        CompassNavigation = 3,
    }

    // While IsEnabled is false, every Can… option reads false.
    public sealed class MapViewInteractionOptions
    {
        public bool IsEnabled { get; set; } = true;
        /// <summary>
        /// The stored value is kept while IsEnabled is false. For example, with CanPan left true,
        /// setting IsEnabled to false makes CanPan read false, and setting it back to true makes
        /// CanPan read true again.
        /// </summary>
        public bool CanPan { get => IsEnabled && field; set; } = true;
        public bool CanZoom { get => IsEnabled && field; set; } = true;
        public bool CanRotate { get => IsEnabled && field; set; } = true;
        public bool CanMouseWheelZoom { get => IsEnabled && field; set; } = true;
        /// <summary>
        /// Unlike the Can… options, this one and the magnifier settings are not gated by IsEnabled.
        /// </summary>
        public bool IsFlickEnabled { get; set; } = true;
        public bool IsMagnifierEnabled { get; set; } = true;
        public bool AllowMagnifierToPan { get; set; } = true;
        public double ZoomFactor { get; set; } = 2;
        public WheelZoomDirection WheelZoomDirection { get; set; }

        // Whether a rotation ending within SnapToNorthThreshold degrees of north snaps back to north.
        public bool ResetRotation { get; set; }
        public double SnapToNorthThreshold { get; set; } = 10;
    }

    public sealed class SceneViewInteractionOptions
    {
        public bool IsEnabled { get; set; } = true;
        /// <summary>
        /// These are gated by IsEnabled in the same way as the map options; IsFlickEnabled is not.
        /// </summary>
        public bool CanZoom { get => IsEnabled && field; set; } = true;
        public bool CanMouseWheelZoom { get => IsEnabled && field; set; } = true;
        public bool IsFlickEnabled { get; set; } = true;
        public double ZoomFactor { get; set; } = 2;
        public WheelZoomDirection WheelZoomDirection { get; set; }
    }

    public sealed class BackgroundGrid : INotifyPropertyChanged
    {
        public BackgroundGrid(Color color, Color gridLineColor, double gridLineWidth, double gridSize)
        {
            // Both colors are converted to core form here, and the grid line width and grid size
            // are passed on as given.
            CoreBackgroundGrid = new CoreBackgroundGrid(color.FromColorToCore(), gridLineColor.FromColorToCore(), gridLineWidth, gridSize);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        internal CoreBackgroundGrid CoreBackgroundGrid { get; }

        public Color Color
        {
            // Converted from the core on each read, so the getter reflects whatever the core
            // holds.
            get => CoreBackgroundGrid.Color.FromCoreToColor();
            set
            {
                // Writes to the core first and then raises PropertyChanged, even when the value is
                // unchanged.
                CoreBackgroundGrid.Color = value.FromColorToCore();
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Color)));
            }
        }
    }

    public abstract class Grid
    {
        private protected Grid()
        {
        }

        /// <summary>
        /// Each Grid gets its own new CoreGrid when constructed; the private protected constructor
        /// limits subclasses to this assembly.
        /// </summary>
        internal CoreGrid CoreGrid { get; } = new CoreGrid();
    }

    // Lines of latitude and longitude.
    public sealed class LatitudeLongitudeGrid : Grid
    {
    }

    public sealed class LocationDisplay
    {
        private readonly CoreLocationDisplay _coreLocationDisplay;

        private LocationDisplay(CoreLocationDisplay coreLocationDisplay)
        {
            _coreLocationDisplay = coreLocationDisplay;
        }

        /// <summary>
        /// Reads and writes go straight to the core display; nothing is cached here.
        /// </summary>
        public bool IsEnabled
        {
            get => _coreLocationDisplay.IsEnabled;
            set => _coreLocationDisplay.IsEnabled = value;
        }

        public LocationDisplayAutoPanMode AutoPanMode
        {
            get => _coreLocationDisplay.AutoPanMode;
            set => _coreLocationDisplay.AutoPanMode = value;
        }

        internal static LocationDisplay CreateFromCore(CoreLocationDisplay coreLocationDisplay) =>
            CoreWrappers.GetOrCreate(coreLocationDisplay, c => new LocationDisplay(c));
    }

    public sealed class SketchEditor
    {
        internal MapView MapView { get; set; }

        public bool DisableNavigationOnPointerMove { get; set; }
    }

    public sealed class SelectionProperties
    {
        private SelectionProperties(CoreSelectionProperties coreSelectionProperties)
        {
            CoreSelectionProperties = coreSelectionProperties;
        }

        internal CoreSelectionProperties CoreSelectionProperties { get; }

        internal static SelectionProperties CreateFromCore(CoreSelectionProperties coreSelectionProperties) =>
            CoreWrappers.GetOrCreate(coreSelectionProperties, c => new SelectionProperties(c));
    }

    public sealed class ViewLabelProperties
    {
        private ViewLabelProperties(CoreViewLabelProperties coreViewLabelProperties)
        {
            CoreViewLabelProperties = coreViewLabelProperties;
        }

        internal CoreViewLabelProperties CoreViewLabelProperties { get; }

        internal static ViewLabelProperties CreateFromCore(CoreViewLabelProperties coreViewLabelProperties) =>
            CoreWrappers.GetOrCreate(coreViewLabelProperties, c => new ViewLabelProperties(c));
    }

    public abstract class CameraController
    {
        private protected CameraController(CoreCameraController coreCameraController)
        {
            CoreCameraController = coreCameraController;
            // Registering in the base constructor means both GlobeCameraController constructors
            // register their wrapper.
            CoreWrappers.Register(coreCameraController, this);
        }

        internal CoreCameraController CoreCameraController { get; }

        /// <summary>
        /// The type arguments are spelled out because the factory returns a GlobeCameraController
        /// while the result type is CameraController. Whenever the factory runs, it makes a
        /// GlobeCameraController.
        /// </summary>
        internal static CameraController CreateFromCore(CoreCameraController coreCameraController) =>
            CoreWrappers.GetOrCreate<CoreCameraController, CameraController>(coreCameraController, c => new GlobeCameraController(c));
    }

    // Moves the camera freely around the globe.
    public sealed class GlobeCameraController : CameraController
    {
        public GlobeCameraController() : this(new CoreCameraController())
        {
        }

        internal GlobeCameraController(CoreCameraController coreCameraController) : base(coreCameraController)
        {
        }
    }

    public sealed class AnalysisOverlayCollection
    {
        /// <summary>
        /// Each collection creates its own new core collection when constructed.
        /// </summary>
        internal CoreAnalysisOverlayCollection CoreReference { get; } = new CoreAnalysisOverlayCollection();
    }

    public sealed class ImageOverlayCollection
    {
        private ImageOverlayCollection(CoreImageOverlayCollection coreReference)
        {
            CoreReference = coreReference;
        }

        internal CoreImageOverlayCollection CoreReference { get; }

        /// <summary>
        /// The private constructor does not register with CoreWrappers; the factory is called
        /// through GetOrCreate.
        /// </summary>
        internal static ImageOverlayCollection CreateFromCore(CoreImageOverlayCollection coreReference) =>
            CoreWrappers.GetOrCreate(coreReference, c => new ImageOverlayCollection(c));
    }
}
