using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.Content;
using Android.Graphics;
using Android.Opengl;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Internal;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.UI.Editing;
using RuntimeCoreNet.GeneratedWrappers;

namespace Esri.ArcGISRuntime.UI.Controls
{
  /// <summary>Displays a 2-dimensional view of a <see cref="Map"/>.</summary>
  /// <remarks><para>This is the most common visual representation of a map. It typically is used in navigation or reporting applications. The <c>MapView</c> bases its user interactions on the device it is used from. This means that a different set of touch gestures may be available depending on the platform. A successfully-opened <c>MapView</c> requires a valid <c>ArcGISRuntimeEnvironment.ClientID</c> or <c>ArcGISRuntimeEnvironment.ApiKey</c> or <c>ArcGISRuntimeEnvironment.AuthenticationManager</c> (see 'Using the SDK' documentation for more information) and a map (see <c>Map</c> and its <c>OperationalLayers</c> collection). An optional spatial reference (see <c>Map.SpatialReference</c>) will be used as this Map view's initial spatial reference. Clearing the Map property will clear the map and remove all graphics (see also the <c>OverlayManager</c> class).</para>
  /// <para>A <c>LocationDisplay</c> exists on the <c>MapView</c> to enable displaying the current device location. This overlay is symbolized with the standard blue circle, which can be customized. Use the <c>LocationDisplay.Start</c> method for automatic positioning.</para></remarks>
  [Register("Esri.ArcGISRuntime.UI.Controls.MapView")]
  public partial class MapView : GeoView, ICoreCallback_MapView_RotationChanged, ICoreCallback_MapView_ScaleChanged, IMapView, IGeoView
  {
    #region Constants

    /// <summary>
    /// Accumulated rotation, in degrees, a gesture must exceed before the map rotates.
    /// </summary>
    private const double ROTATIONTHRESHOLD = 5.0;
    /// <summary>
    /// Ratio the accumulated pinch must leave (above 1.1 or below 1/1.1) to count as a zoom.
    /// </summary>
    private const double SCALEROTATIONTHRESHOLD = 1.1;
    /// <summary>
    /// Pixels per second for keyboard panning.
    /// </summary>
    private const double ContinuousTranslateSpeed = 300.0;
    /// <summary>
    /// Scale change factor per second for keyboard zooming.
    /// </summary>
    private const double ContinuousZoomSpeed = 2.0;

    #endregion Constants

    #region Members

    /// <summary>
    /// Per-gesture state, reset in OnGeoViewManipulationComplete.
    /// </summary>
    private double _totalRotation;
    private bool _hasExceededRotationThreshold;
    private bool _hasExceededScaleThreshold;
    /// <summary>
    /// Starts at 1.0 because the deltas are multiplied into it.
    /// </summary>
    private double _totalScale = 1.0;
    private bool _isMagnifierVisible;
    private bool isRepeatNavigating;
    private Map _map;
    private LocationDisplay _lazyLocationDisplay;
    private BackgroundGrid _backgroundGrid;
    private WeakEventListener<MapView, System.ComponentModel.INotifyPropertyChanged, object, System.ComponentModel.PropertyChangedEventArgs> _backgroundGridWeakEventListener;
    private Grid _grid;

    #endregion Members

    /// <summary>Provides a flattened <see cref="MapViewInteractionOptions"/> used by the <see cref="MapView"/>.</summary>
    /// <remarks>
    /// This property flattens the <see cref="MapViewInteractionOptions.IsEnabled"/> property values of the parent
    /// <see cref="InteractionOptions"/> and it's child options into a single set of options.
    /// </remarks>
    internal MapViewInteractionOptions CurrentInteractionOptions { get; set; } = new MapViewInteractionOptions();

    /// <summary>Creates a new <see cref="MapView"/></summary>
    /// <param name="context">Form context in which the current <see cref="MapView"/> is created.</param>
    public MapView(Context context) : this(context, null) { }

    /// <summary>Creates a new <see cref="MapView"/></summary>
    /// <param name="context">Form context in which the current <see cref="MapView"/> is created.</param>
    /// <param name="attr">Attributes applied to the <see cref="MapView"/> during creation.</param>
    public MapView(Context context, IAttributeSet attr) : base(CreateCoreMapView(), context, attr)
    {
      Initialize();
    }

    /// <summary>Gets the core map view backing this view.</summary>
    internal CoreMapView CoreReference => (CoreMapView)CoreGeoView;

    #region Native view creation

    // Creates a core instance of a CoreMapView
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1404:Code analysis suppression should have justification", Justification = "Resharper Code Analysis")]
    private static CoreMapView CreateCoreMapView()
    {
      // Check in case we're rendering in the designer
      if (Android.App.Application.Context == null)
      {
        // A null application context is treated as the designer. The view then has no core, and
        // Initialize, OnMeasure and OnLayout all return early.
        DesignTime.IsDesignMode = true;
        return null;
      }
      else
      {
        // Scale factor relative to a 96 DPI baseline. For example, 480 DPI gives 5.
        return new CoreMapView(0, 0, GetInitialDpi() / 96f, 0);
      }
    }

    /// <summary>
    /// Constructor called from JNI. Jni handles ownership of javaReference.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1404:Code analysis suppression should have justification", Justification = "Resharper Code Analysis")]
    internal MapView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

    /// <summary>
    /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
    /// </summary>
    /// <param name="disposing">True to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        // Detaching the map from the core happens before the base disposes the native view, and
        // only on explicit disposal.
        Map = null;
      }

      base.Dispose(disposing);
    }

    // Ensures that the base native view is sized appropriately
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1404:Code analysis suppression should have justification", Justification = "Resharper Code Analysis")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
    {
      // Allow base View to perform measuring.
      base.OnMeasure(widthMeasureSpec, heightMeasureSpec);

      // Exit if mapview is being rendered in the designer
      if (DesignTime.IsDesignMode) return;

      // Iterate through immediate child elements of MapView.
      for (int i = 0; i < ChildCount; i++)
      {
        View child = GetChildAt(i);

        // Measure the GLSurfaceView child
        if (child is GLSurfaceView)
        {
          MeasureChild(child, widthMeasureSpec, heightMeasureSpec);
        }
      }
    }

    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1404:Code analysis suppression should have justification", Justification = "Resharper Code Analysis")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
    {
      // Allow base View to perform layout
      base.OnLayout(changed, left, top, right, bottom);

      // Exit if mapview is being rendered in the designer
      if (DesignTime.IsDesignMode) return;

      // Iterate through immediate child elements of MapView.
      for (int i = 0; i < ChildCount; i++)
      {
        View child = GetChildAt(i);

        if (child is GLSurfaceView)
        {
          // Set the layout for the GLSurfaceView
          child.Layout(this.PaddingLeft, this.PaddingTop, this.PaddingLeft + child.MeasuredWidth, this.PaddingTop + child.MeasuredHeight);
        }
      }
    }

    #endregion

    #region Initialization

    private void Initialize()
    {
      // Exit if mapview is being rendered in the designer
      if (DesignTime.IsDesignMode) return;

      // Setup the magnifier
      InitializeMagnifier();

      // Default background grid and core callbacks
      BackgroundGrid = new BackgroundGrid(
              System.Drawing.Color.FromArgb(255, 192, 192, 192),
              System.Drawing.Color.FromArgb(255, 0, 0, 0),
              0.1f,
              12);
      CoreReference.SetScaleChangedCallback(this);
      CoreReference.SetRotationChangedCallback(this);

      SketchOverlay = new GraphicsOverlay();

      SketchEditor = new SketchEditor();
      // The core's existing geometry editor is wrapped when there is one. Otherwise a new editor
      // is used.
      GeometryEditor = GeometryEditor.CreateFromCore(CoreReference.GeometryEditor) ?? new GeometryEditor();
    }

    private void InitializeMagnifier()
    {
      // NullReferenceException guard
      if (CoreReference == null) return;

      CoreImage magnifierImage, magnifierMask;
      // retrieve the magnifier image from internal embedded resource of the library
      using (var magImageStream = typeof(MapView).GetTypeInfo().Assembly
          .GetManifestResourceStream("Esri.ArcGISRuntime.Esri.ArcGISRuntime.Magnifier.scale-200.png") ?? throw new InvalidOperationException("Magnifier resource missing"))
      {
        var bytes = new byte[magImageStream.Length];
        magImageStream.Read(bytes, 0, bytes.Length);
        magnifierImage = new CoreImage(bytes);
      }

      // retrieve the magnifier mask image from internal embedded resource of the library
      using (var magImageStream = typeof(MapView).GetTypeInfo().Assembly
          .GetManifestResourceStream("Esri.ArcGISRuntime.Esri.ArcGISRuntime.MagnifierMask.scale-200.png") ?? throw new InvalidOperationException("Magnifier mask resource missing"))
      {
        var bytes = new byte[magImageStream.Length];
        magImageStream.Read(bytes, 0, bytes.Length);
        magnifierMask = new CoreImage(bytes);
      }

      CoreReference.SetMagnifierImages(magnifierMask, magnifierImage, 141, 141);

      magnifierMask.Dispose();
      magnifierImage.Dispose();
    }

    #endregion Initialization

    /// <inheritdoc />
    internal override void ResizeCoreView(int width, int height)
    {
      CoreReference?.Resize(width, height);
    }

    /// <inheritdoc />
    internal override System.Drawing.Size GetCoreViewSize()
    {
      return new System.Drawing.Size(CoreReference.Width, CoreReference.Height);
    }

    /// <inheritdoc />
    internal override Layer FindLayerByCoreLayer(CoreLayer coreLayer)
    {
      if (coreLayer == null) { return null; }

      Map map = Map;
      if (map == null) { return null; }

      // Matches by core instance id across all layers. Returns null when no layer matches.
      return map.AllLayers.FirstOrDefault(l => l.CoreLayer.InstanceId == coreLayer.InstanceId);
    }

    /// <summary>Converts a point in screen coordinates to a map location using the <see cref="MapView"/>'s current extent.</summary>
    /// <param name="screenPoint">Point, in screen coordinates (relative to the <see cref="MapView"/>), to convert.</param>
    /// <returns>A map location that corresponds to the specified screen point.</returns>
    /// <remarks><para>The returned <c>MapPoint</c> will have the same spatial reference as the <see cref="MapView"/>.</para></remarks>
    public MapPoint ScreenToLocation(PointF screenPoint)
    {
      if (screenPoint == null) throw new ArgumentNullException(nameof(screenPoint));

      return MapPoint.CreateFromCore(
          CoreReference.ScreenToLocation(TransformToDrawSurface(screenPoint)), false);
    }

    /// <summary>Converts a point from a specific map location into a screen point on the current <see cref="MapView"/>.</summary>
    /// <param name="location">Map location to convert into a screen point.</param>
    /// <returns>A screen point relative to the <see cref="MapView"/>.</returns>
    public PointF LocationToScreen(MapPoint location)
    {
      if (location == null) throw new ArgumentNullException(nameof(location));

      return TransformFromDrawSurface(CoreReference.LocationToScreen(location.CorePoint));
    }

    /// <summary>Controls whether the map is interactive and handles gesture events.</summary>
    private bool IsMapActive => Map != null && Map.LoadStatus == LoadStatus.Loaded && CoreViewHasSize;

    #region GeoView input handling

    /// <inheritdoc />
    internal override bool OnGeoViewDoubleTapped(PointF screenLocation, DeviceIndependentPointingDevice device)
    {
      if (!IsMapActive) return false;

      bool handled = base.OnGeoViewDoubleTapped(screenLocation, device);

      // Only touch (no button) or left-button double taps zoom.
      if (!handled && (device.PointingDeviceButton == DeviceIndependentPointingDevice.Button.None || device.PointingDeviceButton == DeviceIndependentPointingDevice.Button.Left))
      {
        if (CurrentInteractionOptions.CanZoom)
        {
          // Ctrl+Double-Click zooms out
          if (DeviceInteractionHandler.IsModifierKeyPressed("Control"))
          {
            CoreReference.InteractionZoomOutAnimated(this.TransformToDrawSurface(screenLocation), CurrentInteractionOptions.ZoomFactor);
          }
          // Otherwise, double-click zooms in
          else
          {
            CoreReference.InteractionZoomInAnimated(this.TransformToDrawSurface(screenLocation), CurrentInteractionOptions.ZoomFactor);
          }

          handled = true;
        }
      }

      return handled;
    }

    /// <inheritdoc />
    internal override bool OnGeoViewTwoFingerTap(PointF screenLocation)
    {
      // A two-finger tap always zooms out by one ZoomFactor step.
      if (!IsMapActive || !CurrentInteractionOptions.CanZoom)
        return false;

      CoreReference.InteractionZoomOutAnimated(TransformToDrawSurface(screenLocation), CurrentInteractionOptions.ZoomFactor);

      return true;
    }

    /// <inheritdoc />
    internal override bool OnGeoViewPointerWheel(PointF screenLocation, double rollAmount, DeviceIndependentPointingDevice device)
    {
      if (!IsMapActive || !CurrentInteractionOptions.CanMouseWheelZoom || rollAmount == 0)
        return false;

      // Reversing the sign swaps the zoom-in and zoom-out branches below.
      if (CurrentInteractionOptions.WheelZoomDirection == WheelZoomDirection.Reverse)
        rollAmount = -rollAmount;

      // Zoom the map from the device/mouse location by [rollAmount] steps and using zoom factor setting
      if (rollAmount >= 1)
      {
        CoreReference.InteractionZoomInAnimated(TransformToDrawSurface(screenLocation), CurrentInteractionOptions.ZoomFactor);
      }
      else if (rollAmount <= -1)
      {
        CoreReference.InteractionZoomOutAnimated(TransformToDrawSurface(screenLocation), CurrentInteractionOptions.ZoomFactor);
      }
      else
      {
        // Fractional wheel steps zoom without animation. For example, with ZoomFactor 2 and
        // rollAmount 0.5, the scale is divided by about 1.414. With -0.5, it is multiplied by
        // about 1.414.
        double newScale = CoreReference.Scale / Math.Pow(CurrentInteractionOptions.ZoomFactor, rollAmount);
        SetIsInteracting(true, true);
        CoreReference.InteractionZoomToScale(newScale, TransformToDrawSurface(screenLocation));
      }
      return true;
    }

    /// <inheritdoc />
    internal override bool OnGeoViewManipulationDelta(PointF origin, PointF screenLocation, double translateX, double translateY, double scale, double rotation, bool isFlick, DeviceIndependentPointingDevice device)
    {
      // Ignore event if the map isn't ready
      if (!IsMapActive) return false;

      // Raised for every delta before any early return, including while the magnifier is shown.
      _mapViewPointerMoving?.Invoke(this, new GeoViewManipulationInputEventArgs(screenLocation, ScreenToLocation(screenLocation), device, translateX, translateY, scale, rotation, isFlick));

      // While the magnifier is shown, a drag moves the magnifier instead of the map. A flick hides
      // it and leaves the event unhandled. The event only falls through to the base handler when
      // the geometry editor is started.
      if (_isMagnifierVisible && (translateX != 0 || translateY != 0))
      {
        if (isFlick == true)
        {
          CoreReference.HideMagnifier();
          _isMagnifierVisible = false;
          return false;
        }

        CoreReference.ShowMagnifier(TransformToDrawSurface(screenLocation));
        if (GeometryEditor?.IsStarted != true) return true;
      }

      // If the base handles it, that means they have custom actions for the delta, so we don't do anything else
      if (base.OnGeoViewManipulationDelta(origin, screenLocation, translateX, translateY, scale, rotation, isFlick, device)) return true;

      // Ignore manipulation if the magnifier is visible (i.e this manipulation is pointing)
      if (_isMagnifierVisible) return true;

      // Ignore manipulation if the sketch editor disables navigation
      if (SketchEditor != null && SketchEditor.DisableNavigationOnPointerMove) return false;

      // Check if there are any differences to the original point, and if the interaction options are enabled
      bool isHandled = (translateX != 0 || translateY != 0 || rotation != 0 || (scale != 1.0 && scale != 0 && !double.IsNaN(scale)))
                                  && CurrentInteractionOptions.IsEnabled;

      if (isHandled)
      {
        // Tell the core we are interacting (it won't hurt to tell it even already interacting)
        if (!CoreReference.IsInteracting && ActiveManipulation == CurrentManipulation.None)
        {
          SetIsInteracting(true, false);
        }

        // Because && binds tighter than ||, this reads as: no manipulation is active yet and
        // neither Control nor Alt is held, or this gesture is already a pan/zoom/rotate. A gesture
        // started with Control or Alt held is never panned, zoomed or rotated here.
        if (ActiveManipulation == CurrentManipulation.None && !(DeviceInteractionHandler.IsModifierKeyPressed("Control") || DeviceInteractionHandler.IsModifierKeyPressed("Alt")) ||
             ActiveManipulation == CurrentManipulation.PanZoomRotate)
        {
          // Panning
          if (translateX != 0 || translateY != 0)
          {
            if (CurrentInteractionOptions.CanPan)
            {
              if (isFlick && !CurrentInteractionOptions.IsFlickEnabled)
              {
                // Ignore any flicks if flick interactions aren't enabled
                return false;
              }
              else if (isFlick && !DeviceInteractionHandler.SimulatesFlick)
              {
                // Flick/Velocity based panning is only for touch events on devices where the DeviceHandler does not handle simulated flicks.
                CoreReference.InteractionFlingAnimated(translateX, translateY);
                ActiveManipulation = CurrentManipulation.PanZoomRotate;
              }
              else if (device.Type != DeviceType.Mouse || device.PointingDeviceButton == DeviceIndependentPointingDevice.Button.Left)
              {
                // Otherwise it's just a drag/drop event. This is used to emulate flicks
                // when the DeviceHandler does not provide them, and otherwise to
                // produce normal click-and-drag panning.
                CoreReference.InteractionDrag(translateX, translateY);
                ActiveManipulation = CurrentManipulation.PanZoomRotate;
              }
            }
          }

          // Zooming
          if (scale != 0 && !double.IsNaN(scale))
          {
            _totalScale *= scale;
          }

          // First check whether to show zoom and rotation controls.
          // Must deal with situation where pinch to zoom is much faster than rotation tracking (both can be initiated simultaneously).
          // Also check whether the rotation control has already appeared.  If so, don't update before rotation is entered.
          _hasExceededScaleThreshold = _hasExceededScaleThreshold || (_totalScale > SCALEROTATIONTHRESHOLD || _totalScale < 1.0 / SCALEROTATIONTHRESHOLD);

          // Next check if the overall rotation (or spin) of the view is enough to mark as an intended rotation by the user
          if (rotation != 0)
          {
            // Rotation only accumulates while no zoom has been recognised, or once rotation was
            // already recognised. A gesture that crosses the scale threshold first therefore never
            // starts rotating until the totals are reset on completion.
            if (!_hasExceededScaleThreshold || _hasExceededRotationThreshold)
            {
              _totalRotation += rotation;
              // The threshold is on the accumulated rotation, not on one delta. For example,
              // deltas of 2, 2 and 2 reach 6 and exceed 5. The flag then stays set for the rest of
              // the gesture.
              _hasExceededRotationThreshold = _hasExceededRotationThreshold || Math.Abs(_totalRotation) > ROTATIONTHRESHOLD;

              // Finally do the rotation, if exceeded threshold and is enabled, unless the location display is navigating
              if (_hasExceededRotationThreshold && CurrentInteractionOptions.CanRotate)
              {
                if (!(LocationDisplay != null && LocationDisplay.IsEnabled
                      && (LocationDisplay.AutoPanMode == LocationDisplayAutoPanMode.CompassNavigation
                      || LocationDisplay.AutoPanMode == LocationDisplayAutoPanMode.Navigation)))
                {
                  // The gesture delta is subtracted from the current rotation, so the map turns
                  // opposite in sign to the reported gesture rotation.
                  CoreReference.InteractionRotate(CoreReference.Rotation - rotation, TransformToDrawSurface(screenLocation));
                  ActiveManipulation = CurrentManipulation.PanZoomRotate;
                }
              }
            }
          }

          if (scale != 1 && scale != 0 && !double.IsNaN(scale) && CurrentInteractionOptions.CanZoom)
          {
            // A gesture scale is a magnification and Scale is a scale denominator, so dividing
            // zooms in for scale > 1. For example, 100000 / 1.25 = 80000.
            CoreReference.InteractionZoomToScale(CoreReference.Scale / scale, TransformToDrawSurface(screenLocation));
            ActiveManipulation = CurrentManipulation.PanZoomRotate;
          }
        }
      }

      return isHandled;
    }

    /// <inheritdoc />
    internal override void OnGeoViewManipulationComplete(PointF screenLocation, DeviceIndependentPointingDevice device)
    {
      // Interaction ends before the magnifier and snap handling below.
      SetIsInteracting(false, false);
      // Was the magnifier visible?
      bool magnifierWasVisible = false;

      // Handle magnifier visibility and watch for changes
      if (_isMagnifierVisible)
      {
        CoreReference.HideMagnifier();
        magnifierWasVisible = true;
        _isMagnifierVisible = false;
      }

      // If rotation exceeded the threshold, return to 0 rotation - but only if set to do in settings
      if (_hasExceededRotationThreshold && CurrentInteractionOptions.ResetRotation)
      {
        // Animate rotation back to 0 degrees, if within user defined snap to north threshold
        if (MapRotation < CurrentInteractionOptions.SnapToNorthThreshold || MapRotation > (360 - CurrentInteractionOptions.SnapToNorthThreshold))
        {
          CoreReference.SetViewpointRotationAsync(0);
        }
      }

      // Clear total values
      _totalRotation = 0.0;
      _totalScale = 1.0;
      _hasExceededScaleThreshold = _hasExceededRotationThreshold = false;

      // If the magnifier was visible, raise the geoview drag completed event
      if (magnifierWasVisible)
      {
        RaiseDragCompleted(new GeoViewInputEventArgs(screenLocation, ScreenToLocation(screenLocation), device));
      }

      _mapViewPointerReleased?.Invoke(this, device);

      base.OnGeoViewManipulationComplete(screenLocation, device);
    }

    internal override bool OnGeoViewDoubleTapSlideDrag(PointF screenLocation, double translateX, double translateY)
    {
      // If y is not zero, handle the event
      if (translateY != 0 && CurrentInteractionOptions.IsEnabled && CurrentInteractionOptions.CanZoom)
      {
        // Scale the translation value to device independent pixels so that it's somewhat uniform between Android & iOS
        translateY /= GetScaleFactor();

        const double moveFactor = 150;
        // Doubles the scale every 150 DIP of vertical slide. For example, +150 gives 2, so Scale
        // halves (zoom in). -150 gives 0.5, so Scale doubles (zoom out). 0 never reaches here.
        double scale = Math.Pow(2, translateY / moveFactor);

        SetIsInteracting(true, false);

        // Zoom to the new scale, around the touch location
        CoreReference.InteractionZoomToScale(CoreReference.Scale / scale, TransformToDrawSurface(screenLocation));

        return true;
      }

      return base.OnGeoViewDoubleTapSlideDrag(screenLocation, translateX, translateY);
    }

    internal override bool OnGeoViewDoubleTapSlideEnd(PointF screenLocation, double translateX, double translateY)
    {
      SetIsInteracting(false, false);

      return base.OnGeoViewDoubleTapSlideEnd(screenLocation, translateX, translateY);
    }

    /// <inheritdoc />
    internal override bool OnGeoViewHolding(PointF screenLocation, DeviceIndependentPointingDevice device)
    {
      if (!IsMapActive) return false;

      // Check if the event was handled in the core first
      bool handled = base.OnGeoViewHolding(screenLocation, device);

      if (!handled)
      {
        // Set the magnifier properties
        CoreReference.MagnifierEnabled = CurrentInteractionOptions.IsMagnifierEnabled;

        // Check if the magnifier is usable
        if (CurrentInteractionOptions.IsMagnifierEnabled
                    && CurrentInteractionOptions.IsEnabled
                    && device != null && device.Type == DeviceType.Touch)
        {
          _isMagnifierVisible = true;

          // The magnifier may pan the map only when panning is enabled
          CoreReference.AllowMagnifierToPanMap = CurrentInteractionOptions.AllowMagnifierToPan && CurrentInteractionOptions.CanPan;

          CoreReference.ShowMagnifier(TransformToDrawSurface(screenLocation));

          handled = true;
        }
      }

      return handled;
    }

    /// <inheritdoc />
    internal override bool OnGeoViewHoldEnded(PointF screenLocation, DeviceIndependentPointingDevice device)
    {
      if (_isMagnifierVisible == true)
      {
        CoreReference.HideMagnifier();
        // The hold manipulation has ended, so raise the geoview drag completed event
        RaiseDragCompleted(new GeoViewInputEventArgs(screenLocation, ScreenToLocation(screenLocation), device));
        _isMagnifierVisible = false;
      }

      return base.OnGeoViewHoldEnded(screenLocation, device);
    }

    private static readonly string[] s_ContinuousPanKeys = { "Left", "Right", "Up", "Down" };
    private static readonly string[] s_ContinuousZoomKeys = { "Add", "Subtract" };

    /// <inheritdoc />
    [SuppressMessage("StyleCop.CSharp.MaintainabilityRules", "SA1403:FileMayOnlyContainASingleNamespace", Justification = "Resharper Code Analysis")]
    internal override bool OnGeoViewKeyDown(string keyName, bool isRepeat, TimeSpan totalDuration, TimeSpan timeSinceLastRepeat, out bool startTracking)
    {
      startTracking = false;

      // Ignore event if the map isn't ready
      if (!IsMapActive) return false;

      // Start tracking non-repeat events for continuous pan or zoom gestures
      if (!isRepeat)
      {
        if ((CurrentInteractionOptions.CanPan && s_ContinuousPanKeys.Contains(keyName))
            || (CurrentInteractionOptions.CanZoom && s_ContinuousZoomKeys.Contains(keyName)))
        {
          // LOGIC: Start tracking repeated events
          return startTracking = true;
        }
      }

      // Correct "isRepeat" if already running repeat navigations -- isRepeat is flakey on old Android OS
      isRepeat = isRepeat || isRepeatNavigating;

      // Handle repeated key events (from start and stop handlers)
      double zoomDelta = 1.0, translateX = 0, translateY = 0;
      bool isHandled = false;

      if (CurrentInteractionOptions.CanZoom)
      {
        if (DeviceInteractionHandler.IsKeyPressed("Add"))
        {
          // Zoom in 2x per second
          zoomDelta = 0.5;
          isHandled = true;
        }
        else if (DeviceInteractionHandler.IsKeyPressed("Subtract"))
        {
          // Zoom out 2x per second
          zoomDelta = 2;
          isHandled = true;
        }
      }

      if (CurrentInteractionOptions.CanPan)
      {
        // Opposite keys cancel (Up+Down gives 0), yet the event still counts as handled.
        if (DeviceInteractionHandler.IsKeyPressed("Up"))
        {
          translateY++;
          isHandled = true;
        }

        if (DeviceInteractionHandler.IsKeyPressed("Down"))
        {
          translateY--;
          isHandled = true;
        }

        if (DeviceInteractionHandler.IsKeyPressed("Left"))
        {
          translateX++;
          isHandled = true;
        }

        if (DeviceInteractionHandler.IsKeyPressed("Right"))
        {
          translateX--;
          isHandled = true;
        }
      }

      // Process the zoom and pan deltas when a repeated key event is raised (or running)
      if (isHandled && isRepeat && timeSinceLastRepeat.Ticks > 0)
      {
        // Get time duration since last repeat key event
        double deltaTimeMs = timeSinceLastRepeat.TotalMilliseconds;

        // Process the repeat delta only if positive and non-zero duration
        if (deltaTimeMs > 0)
        {
          // Process a pan delta
          if (translateX != 0 || translateY != 0)
          {
            // 300 px per a second
            double pxPerMs = ContinuousTranslateSpeed / 1000.0;
            // 0.3 px per ms. For example, a 50 ms repeat interval drags 15 px on each axis whose
            // key is held.
            double deltaPx = pxPerMs * deltaTimeMs;
            CoreReference.InteractionDrag((translateX * deltaPx), (translateY * deltaPx));
          }

          // Process a zoom delta
          if (zoomDelta != 1)
          {
            // Exponent addition keeps the rate independent of the repeat interval. For example,
            // 0.5^0.25 ≈ 0.841 per 250 ms, and four of these multiply to 0.5 per second. With
            // zoomDelta 2 the scale doubles per second instead.
            double deltaScale = Math.Pow(zoomDelta, deltaTimeMs / 1000.0);
            CoreReference.InteractionZoomToScale(
                deltaScale * CoreReference.Scale, GetCenterOfView());
          }

          // Flag that for OnGeoViewKeyUp to clear the repeat timer
          isRepeatNavigating = true;
          SetIsInteracting(true, false);
        }
      }

      return isHandled;
    }

    /// <inheritdoc />
    internal override bool OnGeoViewKeyUp(string keyName)
    {
      // Ignore event if the map isn't ready
      if (!IsMapActive) return false;

      // Handle only candidate key events
      bool isCandidateKey = ((CurrentInteractionOptions.CanPan && s_ContinuousPanKeys.Contains(keyName))
                      || (CurrentInteractionOptions.CanZoom && s_ContinuousZoomKeys.Contains(keyName)));

      if (isCandidateKey && isRepeatNavigating)
      {
        // Clear Repeat Timer Interaction if relevant dpad/zoom buttons are all not pressed (Essentially an idle condition)
        if (!((CurrentInteractionOptions.CanZoom && s_ContinuousZoomKeys.Where(s => DeviceInteractionHandler.IsKeyPressed(s)).Any())
            || (CurrentInteractionOptions.CanPan && s_ContinuousPanKeys.Where(s => DeviceInteractionHandler.IsKeyPressed(s)).Any()))
            && isRepeatNavigating)
        {
          // LOGIC: Stop Tracking key events
          isRepeatNavigating = false;

          SetIsInteracting(false, false);
        }

        // A candidate key is reported handled even when navigation continues because another key
        // is still held.
        return isCandidateKey;
      }

      // Non-candidate keys, or keys released while not repeat-navigating, go to the base handler.
      return base.OnGeoViewKeyUp(keyName);
    }

    #endregion GeoView input handling

    #region View methods

    /// <inheritdoc/>
    public Task<bool> SetViewpointAsync(Viewpoint viewpoint, TimeSpan duration, AnimationCurve animationCurve)
    {
      if (viewpoint == null)
        throw new ArgumentNullException(nameof(viewpoint));

      if (CoreReference == null)
        throw new InvalidOperationException("Cannot set viewpoint before view has initialized.");

      // The duration goes to the core in seconds as a float. For example, 1500 ms becomes 1.5.
      return SetViewpoint_Internal(() => CoreReference.SetViewpointAsync(viewpoint.CoreViewpoint, (float)duration.TotalSeconds, animationCurve));
    }

    /// <summary>Changes the map's viewpoint to the provided center point but maintains the current viewpoint scale.</summary>
    /// <param name="center">Center point of the new viewpoint.</param>
    /// <returns>Task that can be used to determine when the center change is complete.</returns>
    /// <remarks><para>This method does not affect the <see cref="GeoView.IsNavigating"/> property.</para></remarks>
    public Task<bool> SetViewpointCenterAsync(MapPoint center)
    {
      if (center == null) throw new ArgumentNullException(nameof(center));

      if (CoreReference == null)
        throw new InvalidOperationException("Cannot set viewpoint before view has initialized.");

      return SetViewpoint_Internal(() => CoreReference.SetViewpointCenterAsync(center.CorePoint));
    }

    /// <summary>Changes the map's viewpoint to the provided center point but maintains the current viewpoint scale.</summary>
    /// <param name="latitude">Latitude (in degrees) of the new viewpoint center.</param>
    /// <param name="longitude">Longitude (in degrees) of the new viewpoint center.</param>
    /// <returns>Task that can be used to determine when the center change is complete.</returns>
    /// <remarks><para>This method does not affect the <see cref="GeoView.IsNavigating"/> property.</para></remarks>
    public Task<bool> SetViewpointCenterAsync(double latitude, double longitude)
    {
      // MapPoint takes x then y, so longitude is passed before latitude.
      return SetViewpointCenterAsync(new MapPoint(longitude, latitude, SpatialReferences.Wgs84));
    }

    /// <inheritdoc />
    public Task<bool> SetViewpointCenterAsync(MapPoint center, double scale)
    {
      if (center == null) throw new ArgumentNullException(nameof(center));

      if (CoreReference == null)
        throw new InvalidOperationException("Cannot set viewpoint before view has initialized.");

      return SetViewpoint_Internal(() => CoreReference.SetViewpointCenterAsync(center.CorePoint, scale));
    }

    /// <inheritdoc />
    public Task<bool> SetViewpointCenterAsync(double latitude, double longitude, double scale)
    {
      return SetViewpointCenterAsync(new MapPoint(longitude, latitude, SpatialReferences.Wgs84), scale);
    }

    /// <summary>Changes the map's viewpoint to provided scale but maintains the current viewpoint center.</summary>
    /// <param name="scale">The scale denominator of the new viewpoint.</param>
    /// <returns>Task that can be used to determine when the scale change is complete.</returns>
    /// <remarks><para>This method does not affect the <see cref="GeoView.IsNavigating"/> property.</para></remarks>
    public Task<bool> SetViewpointScaleAsync(double scale)
    {
      if (CoreReference == null)
        throw new InvalidOperationException("Cannot set viewpoint before view has initialized.");

      return SetViewpoint_Internal(() => CoreReference.SetViewpointScaleAsync(scale));
    }

    /// <summary>Changes the map's viewpoint rotation in degrees from the upward direction.</summary>
    /// <param name="angleDegrees">The angle in degrees to set the new viewpoint's rotation to (positive values are clockwise).</param>
    /// <returns>Task that can be used to determine when the rotation change is complete.</returns>
    /// <remarks><para>This method does not affect the <see cref="GeoView.IsNavigating"/> property.</para></remarks>
    public Task<bool> SetViewpointRotationAsync(double angleDegrees)
    {
      if (CoreReference == null)
        throw new InvalidOperationException("Cannot set viewpoint before view has initialized.");

      return SetViewpoint_Internal(() => CoreReference.SetViewpointRotationAsync(angleDegrees));
    }

    /// <summary>Changes the map's current viewpoint to the provided bounding <see cref="Geometry">geometry</see>.</summary>
    /// <param name="boundingGeometry"><b>Geometry</b> representing the desired bounding area for the <see cref="MapView"/>, i.e. point with a reference scale, envelope, polyline, polygon, etc.</param>
    /// <returns>Task that can be used to determine when the geometry change is complete.</returns>
    public Task<bool> SetViewpointGeometryAsync(Geometry.Geometry boundingGeometry)
    {
      if (boundingGeometry == null)
      {
        throw new ArgumentNullException(nameof(boundingGeometry));
      }

      if (CoreReference == null)
        throw new InvalidOperationException("Cannot set viewpoint before view has initialized.");

      return SetViewpoint_Internal(() => CoreReference.SetViewpointGeometryAsync(boundingGeometry.CoreGeometry));
    }

    /// <summary>Changes the map's viewpoint to the provided bounding <see cref="Geometry">geometry</see>, with possible padding.</summary>
    /// <param name="boundingGeometry"><b>Geometry</b> representing the desired bounding area for the <see cref="MapView"/>, i.e. point with a reference scale, envelope, polyline, polygon, etc.</param>
    /// <param name="padding">The padding that would be added to the <paramref name="boundingGeometry"/>, the unit is in device independent pixels.</param>
    /// <returns>Task that can be used to determine when the geometry change is complete.</returns>
    public Task<bool> SetViewpointGeometryAsync(Geometry.Geometry boundingGeometry, double padding)
    {
      if (boundingGeometry == null)
      {
        throw new ArgumentNullException(nameof(boundingGeometry));
      }

      if (CoreReference == null)
        throw new InvalidOperationException("Cannot set viewpoint before view has initialized.");

      return SetViewpoint_Internal(() => CoreReference.SetViewpointGeometryAsync(boundingGeometry.CoreGeometry, padding));
    }

    /// <inheritdoc />
    public override void CancelSetViewpointOperations()
    {
      CoreReference?.StopAnimations();
      // Also cancels a flick in progress, so a fling does not keep moving the view after
      // animations are stopped.
      DeviceInteractionHandler?.CancelFlick();
    }

    /// <summary>Notifies the <see cref="MapView"/> that the current viewpoint has changed due to scale, center or rotation changes.</summary>
    internal override void OnRaiseViewpointChanged()
    {
      base.OnRaiseViewpointChanged();

      // VisibleArea is derived from the viewpoint and has no core callback, so it is raised
      // whenever the viewpoint changes.
      OnPropertyChanged(nameof(VisibleArea));
    }
    #endregion View methods

    #region Public properties

    /// <summary>Gets or sets the <see cref="Map"/> associated with this MapView.</summary>
    /// <returns>An ArcGIS <see cref="Map"/> that defines all map layers</returns>
    /// <remarks><para>The <c>Map</c> is the container for all layers contained in the map.</para></remarks>
    [TypeConverter(typeof(MapConverter))]
    public Map Map
    {
      get { return _map; }
      set
      {
        if (_map != value)
        {
          // Update the Map attached to the core view for this view
          UpdateCoreMapOnMapPropertyChanged(_map, value);

          // Keep reference to the Map
          _map = value;

          // Raise Property Changed
          OnPropertyChanged(nameof(Map));
        }
      }
    }

    private void UpdateCoreMapOnMapPropertyChanged(Map oldMap, Map newMap)
    {
      // Exit if mapview is being rendered in the designer
      if (DesignTime.IsDesignMode) return;

      // Set the core map
      if (newMap != null)
      {
        try
        {
          CoreReference.Map = newMap.CoreMap;
        }
        catch { throw; }
      }
      else
      {
        CoreReference.Map = null;
      }

      // Runs only when a previous map was replaced or cleared.
      if (oldMap != null) { GCHelper.Collect(); }
    }

    /// <summary>Gets the map scale associated with this map view.</summary>
    /// <returns>An <see cref="double"/> containing the map scale</returns>
    public double MapScale
    {
      get
      {
        return CoreReference.Scale;
      }
    }

    /// <summary>Gets the map rotation angle, in degrees, clockwise displayed with view from the north) associated with this map view.</summary>
    /// <returns>An <see cref="double"/> containing the map rotation angle, in degrees, and displayed in clockwise direction</returns>
    public double MapRotation
    {
      get
      {
        return CoreReference.Rotation;
      }
    }

    /// <summary>Gets the conversion factor of map units per device-independent pixel unit in the screen for this map view.</summary>
    /// <returns>An <see cref="double"/> containing the map units per device independent pixel</returns>
    public double UnitsPerPixel
    {
      get
      {
        return CoreReference.UnitsPerDIP;
      }
    }

    /// <summary>Gets an <see cref="Polygon"/> (may not be rectangular) representing the geographic area that is currently visible within this map view.</summary>
    /// <returns>An <see cref="Polygon"/> containing Visible area information</returns>
    public Polygon VisibleArea
    {
      get
      {
        return Polygon.CreateFromCore(CoreReference?.VisibleArea);
      }
    }

    /// <summary>Enables or disables wraparound for this map view.</summary>
    /// <returns>An <see cref="WrapAroundMode"/> containing the status of wrap around mode for this map view</returns>
    public WrapAroundMode WrapAroundMode
    {
      get
      {
        return CoreReference.WrapAroundMode;
      }

      set
      {
        CoreReference.WrapAroundMode = value;
      }
    }

    /// <summary>Gets a <see cref="Esri.ArcGISRuntime.UI.LocationDisplay"/> object that you can use to show the device's location on the MapView.</summary>
    /// <returns>An <see cref="LocationDisplay"/> object that represents the user interface for the location data source.</returns>
    /// <remarks><para>The <c>LocationDisplay</c> object manages the visualization of the device location on the <c>MapView</c>. You can use <c>LocationDisplay</c> to center and zoom the <c>MapView</c> on the location, visualize the location with a symbol, or visualize the direction that the device is pointing. Set the <c>DataSource</c> to specify the location data source that provides the device location and related information. Call the <c>Start</c> method to start the visualization and receive location updates. If you don't need the user location, call the <c>Stop</c> method to stop receiving updates.</para></remarks>
    public LocationDisplay LocationDisplay
    {
      get
      {
        // Created once on first access, under the lock, wrapping the core's location display.
        return RuntimeLazy.GetNonNull(ref _lazyLocationDisplay, _thisLock, CoreReference, (c) => LocationDisplay.CreateFromCore(c.LocationDisplay));
      }
    }

    /// <summary>Gets or sets a <see cref="BackgroundGrid"/>.</summary>
    /// <returns>An <see cref="BackgroundGrid"/> object representing the <c>BackgroundGrid</c> for this <c>MapView</c></returns>
    /// <remarks><para>When no grid is set, an invisible grid is applied to the view.</para></remarks>
    public BackgroundGrid BackgroundGrid
    {
      get { return _backgroundGrid; }

      set
      {
        var oldValue = _backgroundGrid;
        UpdateBackgroundGrid(oldValue, value);

        if (oldValue != value)
        {
          OnPropertyChanged(nameof(BackgroundGrid));
        }
      }
    }

    private void UpdateBackgroundGrid(BackgroundGrid oldValue, BackgroundGrid newValue)
    {
      // Set core value (or default to an invisible grid, so it is removed)
      var coreGrid = newValue?.CoreBackgroundGrid;
      // A null grid is replaced by an invisible core grid rather than null, so the previous grid
      // stops drawing.
      if (coreGrid == null)
        coreGrid = new CoreBackgroundGrid(
            GraphicUtils.FromColorToCore(System.Drawing.Color.Black),
            GraphicUtils.FromColorToCore(System.Drawing.Color.Black),
            0, 10)
        { IsVisible = false };
      CoreReference.BackgroundGrid = coreGrid;

      _backgroundGrid = newValue;

      // The old listener is detached before a new one is attached, so at most one listener exists.
      // When the same grid is set again, it is detached and reattached, and no property change is
      // raised.
      if (oldValue != null)
      {
        _backgroundGridWeakEventListener?.Detach();
        _backgroundGridWeakEventListener = null;
      }

      if (newValue != null)
      {
        // The weak listener keeps the grid's PropertyChanged subscription from holding this view
        // alive.
        _backgroundGridWeakEventListener = new WeakEventListener<MapView, System.ComponentModel.INotifyPropertyChanged, object, System.ComponentModel.PropertyChangedEventArgs>(this, newValue)
        {
          OnEventAction = (instance, sender, e) => instance.BackgroundGrid_PropertyChanged(sender),
          OnDetachAction = (instance, originalSource, weakEventListener) => originalSource.PropertyChanged -= weakEventListener.OnEvent
        };

        newValue.PropertyChanged += _backgroundGridWeakEventListener.OnEvent;
      }
    }

    private void BackgroundGrid_PropertyChanged(object sender)
    {
      var grid = sender as BackgroundGrid;
      // Any property change on the grid re-pushes its whole core grid.
      if (grid != null && CoreReference != null)
      {
        // Update the core reference
        CoreReference.BackgroundGrid = grid.CoreBackgroundGrid;
      }
    }

    /// <summary>Gets or sets a <see cref="Grid"/>.</summary>
    /// <returns>An <see cref="Grid"/> object representing the <c>Grid</c> for this <c>MapView</c></returns>
    /// <remarks><para>This can be a <c>GeographicGrid</c>, <c>MgrsGrid</c>, <c>UsngGrid</c> or <c>UtmGrid</c>.</para></remarks>
    public Grid Grid
    {
      get { return _grid; }

      set
      {
        var oldValue = _grid;
        UpdateGrid(oldValue, value);

        if (oldValue != value)
        {
          OnPropertyChanged(nameof(Grid));
        }
      }
    }

    private void UpdateGrid(Grid oldValue, Grid newValue)
    {
      // Set core value
      CoreReference.Grid = newValue?.CoreGrid;
      _grid = newValue;
    }

    /// <summary>Gets or sets the <see cref="Esri.ArcGISRuntime.UI.SketchEditor"/></summary>
    /// <returns>An <see cref="SketchEditor"/> which defines an area to use for creating new geometries and editing existing geometries.</returns>
    /// <remarks>Deprecated, use <c>GeometryEditor</c> instead.</remarks>
    [Obsolete("Use GeometryEditor instead")]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public SketchEditor SketchEditor
    {
      get { return _sketchEditor; }

      set
      {
        if (_sketchEditor != value)
        {
          // The old editor's back-reference is cleared before the new editor is attached, so only
          // the current editor points at this view.
          if (_sketchEditor != null)
          {
            _sketchEditor.MapView = null;
          }

          _sketchEditor = value;

          if (_sketchEditor != null)
          {
            _sketchEditor.MapView = this;
          }

          OnPropertyChanged(nameof(SketchEditor));
        }
      }
    }

    private SketchEditor _sketchEditor;

    /// <summary>Gets or sets the <see cref="Esri.ArcGISRuntime.UI.Editing.GeometryEditor"/></summary>
    /// <returns>A <see cref="GeometryEditor"/> which defines an area to use for creating new geometries and editing existing geometries.</returns>
    public Esri.ArcGISRuntime.UI.Editing.GeometryEditor GeometryEditor
    {
      get { return _geometryEditor; }

      set
      {
        if (_geometryEditor != value)
        {
          _geometryEditor = value;
          // Setting null clears the core editor. No property change is raised for this property.
          CoreReference.GeometryEditor = value?.CoreGeometryEditor;
        }
      }
    }

    private GeometryEditor _geometryEditor;

    /// <summary>Gets or sets how the <see cref="MapView"/> can be navigated by a user. Navigation means the way a viewer can pan (move side-to-side), zoom (move towards or away from the map), or rotate the <see cref="MapView"/>.</summary>
    /// <returns>Current <see cref="Esri.ArcGISRuntime.UI.MapViewInteractionOptions"/>.</returns>
    public MapViewInteractionOptions InteractionOptions
    {
      get { return _interactionOptions; }

      set
      {
        if (_interactionOptions != value)
        {
          _interactionOptions = value;
          // The public property may be null, but input handling always reads a non-null set of
          // options from CurrentInteractionOptions.
          CurrentInteractionOptions = value ?? new MapViewInteractionOptions();

          OnPropertyChanged(nameof(InteractionOptions));
        }
      }
    }

    private MapViewInteractionOptions _interactionOptions;

    #endregion Public properties

    #region IMapView Implementation

    void IMapView.RefreshSketchOverlay() => RefreshSketchOverlay();
    double IMapView.GetScaleFactor() => GetScaleFactor();
    MapPoint IMapView.ScreenToLocation(float x, float y) => ScreenToLocation(new PointF(x, y));
    Task<IdentifyGraphicsOverlayResult> IMapView.IdentifyGraphicsOverlayAsync(GraphicsOverlay overlay, float x, float y, double tolerance, bool popups, int count) => IdentifyGraphicsOverlayAsync(overlay, new PointF(x, y), tolerance, popups, count);
    GraphicsOverlay IMapView.SketchOverlay => SketchOverlay;
    SpatialReference IMapView.SpatialReference => SpatialReference;
    double IMapView.MapRotation => MapRotation;
    bool IMapView.IsWrapAroundEnabled => IsWrapAroundEnabled;

    /// <summary>
    /// Raised from the manipulation delta and completion handlers for IMapView subscribers.
    /// </summary>
    private EventHandler<IGeoViewManipulationInputEventArgs> _mapViewPointerMoving;
    private EventHandler<IDeviceIndependentPointingDevice> _mapViewPointerReleased;

    event EventHandler<IGeoViewManipulationInputEventArgs> IMapView.MapViewPointerMoving
    {
      add => _mapViewPointerMoving += value;
      remove => _mapViewPointerMoving -= value;
    }

    event EventHandler<IDeviceIndependentPointingDevice> IMapView.MapViewPointerReleased
    {
      add => _mapViewPointerReleased += value;
      remove => _mapViewPointerReleased -= value;
    }
    #endregion
    /// <inheritdoc />
    void ICoreCallback_MapView_RotationChanged.RotationChanged()
    {
      OnPropertyChanged(nameof(MapRotation));
    }

    /// <inheritdoc />
    void ICoreCallback_MapView_ScaleChanged.ScaleChanged()
    {
      OnPropertyChanged(nameof(MapScale));
      // UnitsPerPixel depends on scale, so it is raised together with MapScale.
      OnPropertyChanged(nameof(UnitsPerPixel));
    }
  }
}
