using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Opengl;
using Android.Util;
using Android.Views;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Internal;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.UI.Controls;
using Esri.ArcGISRuntime.UI.GeoAnalysis;
using RuntimeCoreNet.GeneratedWrappers;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using Color = System.Drawing.Color;
using PointF = Android.Graphics.PointF;
using Size = System.Drawing.Size;

namespace Esri.ArcGISRuntime.UI.Controls
{
    /// <summary>
    /// Renders and controls the display of a <see cref="Scene"/>.
    /// </summary>
    /// <remarks>
    /// <para>
    /// The <c>SceneView</c> handles the presentation of a <see cref="Scene"/> in a view, providing controlled access to 
    /// the viewpoint of the scene. 
    /// </para>
    /// <para>
    /// When a <c>SceneView</c> has loaded <see cref="Scene"/>, the <see cref="Camera"/> will be displaying a portion of the 
    /// Scene. To set which portion of the <see cref="Scene"/> is displayed in the <c>SceneView</c> or to receive notifications of
    /// changes to the <c>SceneView</c>'s <c>Camera</c>, use the <see cref="SceneView.Camera"/> property.
    /// </para>
    /// </remarks>
    [global::Android.Runtime.Register("Esri.ArcGISRuntime.UI.Controls.SceneView")]
    public partial class SceneView : GeoView, ICoreCallback_SceneView_TotalMemoryRequestCallback
    {
        #region Fields

        /// <summary>
        /// Share of total device RAM used as a cap when the large memory class is not above 1 GiB.
        /// </summary>
        private const float MaxMemoryFactor = 0.45f;
        /// <summary>
        /// 1 GiB: 1024 * 1024 * 1024 bytes.
        /// </summary>
        private const long MinimumOptimalMemoryLimit = 1073741824L;
        private const double PanSpeed = 1d;
        private const double RotateSpeed = 20d;

        private static long s_memoryLimit = 0L;
        /// <summary>
        /// 256 MiB: the MemoryLimit setter rejects anything smaller.
        /// </summary>
        private static long s_minMemoryLimit = 268435456L;
        /// <summary>
        /// Keys that move the camera for as long as they are held. A/D change heading, W/S change
        /// pitch, U/J change altitude, and the arrow keys move the camera over the surface.
        /// </summary>
        private static string[] s_ContinuousKeys = new string[] { "Left", "Right", "Up", "Down", "A", "S", "D", "W", "U", "J" };

        private bool isRepeatNavigating;
        private PointF _lastWheelLocation;
        private double _currentPointerCount;
        private bool _isOriginSet;
        private MultitouchManipulationType _currentMultitouchType;
        private double _cumulativeZoomFactor;
        private double _cumulativeRotation;
        private double _cumulativeTranslationX;
        private double _cumulativeTranslationY;
        private Scene _scene;
        private AnalysisOverlayCollection _analysisOverlays;

        /// <summary>
        /// Chosen once per multitouch gesture by GetCurrentMultitouchManipulationType and kept
        /// until the gesture completes or the pointer count drops to one.
        /// </summary>
        private enum MultitouchManipulationType
        {
            None = 0,
            HeadingPitch = 1,
            RotatePinchZoom = 2,
        }

        #endregion Fields

        #region Memory

        /// <summary>
        /// Gets or sets the total memory the scene view may use, in bytes.
        /// </summary>
        public static long MemoryLimit
        {
            get
            {
                // Zero means the limit has not been computed yet. An explicit value set through
                // the setter skips the device query entirely.
                if (s_memoryLimit == 0L)
                {
                    InitializeMemoryLimit();
                }

                return s_memoryLimit;
            }

            set
            {
                // The lower bound applies only to values set by callers, not to the value computed
                // in InitializeMemoryLimit.
                if (value < s_minMemoryLimit)
                {
                    throw new ArgumentOutOfRangeException(nameof(MemoryLimit), Properties.Resources.GetString(Properties.ResourceKeys.SceneView_MemoryLimitTooSmall));
                }

                s_memoryLimit = value;
            }
        }

        /// <summary>
        /// Picks the limit in this order: the large memory class if it exceeds 1 GiB; otherwise 45%
        /// of total RAM if that is below 1 GiB; otherwise exactly 1 GiB. Example: a device with 2
        /// GiB RAM and a 512 MiB class gets 0.45 * 2 GiB, about 0.9 GiB. The same class with 4 GiB
        /// RAM gets 1 GiB.
        /// </summary>
        private static void InitializeMemoryLimit()
        {
            var activityManager = (ActivityManager)Application.Context.GetSystemService(Context.ActivityService);
            var memoryInfo = new ActivityManager.MemoryInfo();
            activityManager.GetMemoryInfo(memoryInfo);

            long bytesPerMegabyte = 1048576L;
            // LargeMemoryClass is reported in megabytes and is converted to bytes here.
            long largeMemoryClass = activityManager.LargeMemoryClass * bytesPerMegabyte;
            long maxMemory = (long)(MaxMemoryFactor * memoryInfo.TotalMem);

            if (largeMemoryClass > MinimumOptimalMemoryLimit)
            {
                s_memoryLimit = largeMemoryClass;
                return;
            }

            if (maxMemory < MinimumOptimalMemoryLimit)
            {
                s_memoryLimit = maxMemory;
                return;
            }

            s_memoryLimit = MinimumOptimalMemoryLimit;
        }

        #endregion Memory

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SceneView"/> class.
        /// </summary>
        public SceneView(Context context) : this(context, null) { }

        private Esri.ArcGISRuntime.UI.SceneViewInteractionOptions CurrentInteractionOptions { get; set; } = new Esri.ArcGISRuntime.UI.SceneViewInteractionOptions();

        /// <summary>
        /// Initializes a new instance of the <see cref="SceneView"/> class.
        /// </summary>
        /// <param name="context">Context for the view.</param>
        /// <param name="attr">Attributes to apply to the view.</param>
        public SceneView(Context context, IAttributeSet attr) : base(CreateCoreSceneView(), context, attr)
        {
            Initialize();
        }

        /// <summary>
        /// Used by the Android runtime to wrap an existing Java instance. It does not call
        /// Initialize, so the core view, callbacks and overlays are not set up on this path.
        /// </summary>
        internal SceneView(IntPtr javaReference, global::Android.Runtime.JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        #endregion Constructors

        #region Members

        /// <summary>
        /// Free our resources when destroyed
        /// </summary>
        protected override void Dispose(Boolean disposing)
        {
            if (disposing)
            {
                // Clearing Scene detaches the core scene and, because an old scene existed, forces
                // a garbage collection.
                this.Scene = null;
            }

            base.Dispose(disposing);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        /// <inheritdoc />
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            // The measured size is only the padding resolved against the spec. An exact spec
            // yields its full size, while wrap_content collapses to the padding.
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
            if (Internal.DesignTime.IsDesignMode)
            {
                return;
            }

            // Iterate through all child views looking for the GLSurfaceView
            for (int i = 0; i < ChildCount; i++)
            {
                var view = GetChildAt(i);
                if (view is GLSurfaceView)
                {
                    // Only the GLSurfaceView child is measured; other children are left untouched
                    // by this override.
                    MeasureChild(view, widthMeasureSpec, heightMeasureSpec);
                }
            }

            var desiredWidth = PaddingLeft + PaddingRight;
            var desiredHeight = PaddingTop + PaddingBottom;

            var width = ResolveSize(desiredWidth, widthMeasureSpec);
            var height = ResolveSize(desiredHeight, heightMeasureSpec);

            SetMeasuredDimension(width, height);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        /// <inheritdoc />
        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            base.OnLayout(changed, left, top, right, bottom);
            if (Internal.DesignTime.IsDesignMode)
            {
                return;
            }

            for (int i = 0; i < this.ChildCount; i++)
            {
                var child = this.GetChildAt(i);
                if (child is GLSurfaceView)
                {
                    // The surface is anchored at the padding origin and uses its own measured
                    // size.
                    child.Layout(
                        PaddingLeft,
                        PaddingTop,
                        PaddingLeft + child.MeasuredWidth,
                        PaddingTop + child.MeasuredHeight);
                }
            }
        }

        void ICoreCallback_SceneView_TotalMemoryRequestCallback.TotalMemoryRequestCallback()
        {
            // The core asks for its memory budget here. Reading MemoryLimit computes it from the
            // device on first use.
            CoreReference.SetTotalMemory((ulong)MemoryLimit);
        }

        internal override bool OnGeoViewKeyDown(string keyName, bool isRepeat, TimeSpan totalDuration, TimeSpan timeSinceLastRepeat, out bool startTracking)
        {
            // Tracking is requested only for the first press of a continuous key. Every other path
            // leaves it false.
            startTracking = false;
            if (SpatialReference == null)
            {
                return false;
            }

            // On a new key press, check for a one-time only input
            // Or set continuous input for any continuous key press
            if (!isRepeat)
            {
                // Point the camera straight ahead
                if (DeviceInteractionHandler.IsKeyPressed("N"))
                {
                    // N keeps pitch and roll and sets heading to 0. The change is animated and the
                    // method returns without any continuous movement.
                    using (CoreCamera cameraInformation = CoreReference.GetCurrentViewpointCamera())
                    {
                        using (CoreCamera updatedCamera = cameraInformation.RotateTo(0, cameraInformation.Pitch, cameraInformation.Roll))
                        {

                            CoreReference.SetViewpointCameraAsync(updatedCamera);
                            return true;
                        }
                    }
                }

                // Point the camera straight down
                if (DeviceInteractionHandler.IsKeyPressed("P"))
                {
                    using (CoreCamera cameraInformation = CoreReference.GetCurrentViewpointCamera())
                    {
                        using (CoreCamera updatedCamera = cameraInformation.RotateTo(cameraInformation.Heading, 0, cameraInformation.Roll))
                        {
                            CoreReference.SetViewpointCameraAsync(updatedCamera);
                            return true;
                        }
                    }
                }

                // Zoom in
                if (DeviceInteractionHandler.IsKeyPressed("Add"))
                {
                    // Keyboard zoom is centred on the middle of the view rather than on a pointer
                    // location.
                    CoreReference.InteractionZoomInAnimated(GetCenterOfView(), CurrentInteractionOptions.ZoomFactor);
                    return true;
                }

                // Zoom out
                if (DeviceInteractionHandler.IsKeyPressed("Subtract"))
                {
                    CoreReference.InteractionZoomOutAnimated(GetCenterOfView(), CurrentInteractionOptions.ZoomFactor);
                    return true;
                }
                // Check for continuous key presses to mark the DeviceIndependentInput as Repeatable
                else if (s_ContinuousKeys.Contains(keyName))
                {
                    // The first press of a continuous key only starts tracking. Movement is
                    // applied on later repeat events, where the elapsed time is known.
                    return startTracking = true;
                }
            }
            // Process any repeating key inputs
            // Check if it is a repeated key event OR is a continuation of the previous repeated key, via a stored value
            isRepeat = isRepeat || isRepeatNavigating;
            if (!s_ContinuousKeys.Contains(keyName) || !isRepeat)
            {
                return false;
            }

            var dZ = 0d;
            var dP = 0d;
            var dH = 0d;
            var dY = 0d;
            var dX = 0d;

            if (DeviceInteractionHandler.IsKeyPressed("A"))
            {
                dH -= RotateSpeed;
            }

            if (DeviceInteractionHandler.IsKeyPressed("D"))
            {
                dH += RotateSpeed;
            }

            if (DeviceInteractionHandler.IsKeyPressed("W"))
            {
                dP += RotateSpeed;
            }

            if (DeviceInteractionHandler.IsKeyPressed("S"))
            {
                dP -= RotateSpeed;
            }

            if (DeviceInteractionHandler.IsKeyPressed("U"))
            {
                dZ++;
            }

            if (DeviceInteractionHandler.IsKeyPressed("J"))
            {
                dZ--;
            }

            if (DeviceInteractionHandler.IsKeyPressed("Up"))
            {
                dY++;
            }

            if (DeviceInteractionHandler.IsKeyPressed("Down"))
            {
                dY--;
            }

            if (DeviceInteractionHandler.IsKeyPressed("Left"))
            {
                dX--;
            }

            if (DeviceInteractionHandler.IsKeyPressed("Right"))
            {
                dX++;
            }

            // A repeat with no elapsed time moves nothing but is still reported as handled.
            if (timeSinceLastRepeat.Ticks > 0)
            {
                double deltaTime = timeSinceLastRepeat.TotalMilliseconds;

                if (deltaTime > 0)
                {
                    // Get the current viewpoint camera
                    CoreCamera cameraInformation = CoreReference.GetCurrentViewpointCamera();

                    // All rates are per second. Example: D held for 50 ms adds 20 * 0.05 = 1
                    // degree of heading.
                    double dTimeInSeconds = 0.001 * deltaTime;

                    // Handle any rotation input
                    if ((dP != 0.0d) || (dH != 0.0d))
                    {
                        cameraInformation = cameraInformation.RotateTo(cameraInformation.Heading + dH * dTimeInSeconds, cameraInformation.Pitch + dP * dTimeInSeconds, cameraInformation.Roll);
                    }

                    // Handle any forward movement
                    if (dY != 0.0d)
                    {
                        // Pitch is set to 90 for the move so MoveForward travels level along the
                        // heading, and the original heading and pitch are then restored. Within
                        // this expression, cameraInformation still refers to the camera before the
                        // assignment. Distance scales with altitude: at Z = 1000, 50 ms of Up
                        // moves 1000 * 1 * 0.05 = 50 units.
                        cameraInformation = cameraInformation.RotateTo(cameraInformation.Heading, 90.0, cameraInformation.Roll).MoveForward(cameraInformation.Location.Z * (dY * dTimeInSeconds)).RotateTo(cameraInformation.Heading, cameraInformation.Pitch, cameraInformation.Roll);
                    }

                    // Handle any side to side movement
                    if (dX != 0.0d)
                    {
                        // Adding 90 to heading turns the forward move into a sideways one. Left
                        // gives a negative distance, which moves the camera the other way.
                        cameraInformation = cameraInformation.RotateTo(cameraInformation.Heading + 90.0, 90.0, cameraInformation.Roll).MoveForward(cameraInformation.Location.Z * (dX * dTimeInSeconds)).RotateTo(cameraInformation.Heading, cameraInformation.Pitch, cameraInformation.Roll);
                    }

                    // Handle any vertical movement
                    if (dZ != 0.0d)
                    {
                        // Altitude changes in proportion to itself. Example: U for 50 ms at Z =
                        // 1000 gives 1000 + 1000 * 1 * 0.05 = 1050.
                        cameraInformation = cameraInformation.MoveTo(new CorePoint(cameraInformation.Location.X, cameraInformation.Location.Y, cameraInformation.Location.Z + (cameraInformation.Location.Z * dZ * dTimeInSeconds)));
                    }

                    // Mark that the view is currently being manipulated by the keyboard
                    isRepeatNavigating = true;
                    SetIsInteracting(true, false);

                    // Set the view point once we've seen new input
                    CoreReference.SetViewpointCamera(cameraInformation);
                    // Only the final camera is disposed here.
                    cameraInformation.Dispose();
                }
            }

            return true;
        }

        internal override bool OnGeoViewKeyUp(string keyName)
        {
            if (SpatialReference == null)
            {
                return false;
            }

            // Find out if this is a key that relates to the scene view
            var isSceneViewHandledKey = s_ContinuousKeys.Contains(keyName);

            // If it is, check that the scene view key manipulation relates to this manager
            if (isSceneViewHandledKey && isRepeatNavigating)
            {
                // Check if any of the handled keys are still pressed
                if (s_ContinuousKeys.Any(s => DeviceInteractionHandler.IsKeyPressed(s)) == false)
                {
                    if (isRepeatNavigating)
                    {
                        // Mark the continuous keys are no longer in use, but for the last one
                        isRepeatNavigating = false;

                        // Finalize the repetition behavior
                        SetIsInteracting(false, false);
                    }
                }

                // Mark that we've handled this key
                return isSceneViewHandledKey;
            }
            else
            {
                // Check in with the base class
                return base.OnGeoViewKeyUp(keyName);
            }
        }

        /// <summary>
        /// Hides the base property to expose the scene-specific core type. The value is null in
        /// design mode.
        /// </summary>
        internal new CoreSceneView CoreReference => (CoreSceneView)CoreGeoView;

        private static CoreSceneView CreateCoreSceneView()
        {
            // A missing application context is treated as the designer. Design mode is switched on
            // and no core view is created, so every later method that checks IsDesignMode skips
            // core calls.
            if (Application.Context == null)
            {
                Internal.DesignTime.IsDesignMode = true;
                return null;
            }

            // The memory is left at zero here because the actual budget is supplied when the core
            // calls TotalMemoryRequestCallback.
            int initialMemory = 0;
            // The DPI is scaled against a 96 DPI baseline. Example: 480 DPI gives a factor of 5.0.
            float dpiFactor = GetInitialDpi() / 96.0f;
            return new CoreSceneView(initialMemory, initialMemory, dpiFactor, default);
        }

        #endregion Members

        #region Core view
        private void Initialize()
        {
            if (Internal.DesignTime.IsDesignMode)
            {
                return;
            }

            // Registered before any other core setup, so memory requests from the core can be
            // answered from this point on.
            CoreReference.SetTotalMemoryCallback(this);

            // Grab the current sun information
            DateTimeOffset sunTimeFromCore = CoreReference.SunTime.ToDateTimeOffset();

            // Grab the ambient light color from the core view
            Color ambientColorFromCore = CoreReference.AmbientLightColor.FromCoreToPlatformColor();

            // Create the analysis overlays
            AnalysisOverlayCollection analysisOverlaysCollection = new AnalysisOverlayCollection();

            // Wraps the core's existing image overlay collection. The setter's comparison
            // therefore finds the same core reference and does not reassign it.
            ImageOverlayCollection imageOverlayCollection = ImageOverlayCollection.CreateFromCore(CoreReference.ImageOverlays);

            SunTime = sunTimeFromCore;
            AmbientLightColor = ambientColorFromCore;
            AnalysisOverlays = analysisOverlaysCollection;
            this.ImageOverlays = imageOverlayCollection;
            InitializeCameraController();
        }

        internal override void ResizeCoreView(int width, int height)
        {
            CoreReference.Resize(width, height);
        }

        internal override Size GetCoreViewSize()
        {
            return new Size(CoreReference.Width, CoreReference.Height);
        }

        internal override Layer FindLayerByCoreLayer(CoreLayer coreLayer)
        {
            if (coreLayer == null)
            {
                return null;
            }

            var scene = Scene;
            if (scene == null)
            {
                return null;
            }

            // Layers are matched by core instance id rather than by wrapper reference. The result
            // is null when no layer in the scene matches.
            return scene.AllLayers.FirstOrDefault((l) => l.CoreLayer.InstanceId == coreLayer.InstanceId);
        }

        /// <summary>
        /// Converts a  screen point to surface location. Returns null if location is not on the surface.
        /// </summary>
        /// <param name="screenPoint">Point on the screen.</param>
        /// <returns>Map point location.</returns>
        public MapPoint ScreenToBaseSurface(PointF screenPoint)
        {
            if (screenPoint == null)
            {
                throw new ArgumentNullException(nameof(screenPoint));
            }

            // The screen point is converted with TransformToDrawSurface before it reaches the
            // core. The reverse conversion is applied in LocationToScreen.
            return MapPoint.CreateFromCore(this.CoreReference.ScreenToBaseSurface(TransformToDrawSurface(screenPoint)));
        }

        /// <summary>
        /// Converts a location to screen coordinates.
        /// </summary>
        /// <remarks>The return value will have <c>NaNs</c> for the X and Y values if the location is not visible in the SceneView.</remarks>
        /// <param name="location">Map location.</param>
        /// <returns>Point on the screen.</returns>
        public PointF LocationToScreen(MapPoint location)
        {
            return LocationToScreen(location, out _);
        }

        /// <summary>
        /// Converts a location to screen coordinates and indicates if the point is actually visible in the <c>SceneView</c>.
        /// </summary>
        /// <param name="location">The location being converted.</param>
        /// <param name="visibility">An enum indicating if this location is visible in the <c>SceneView</c>, below the terrain, or occluded (not visible).</param>
        /// <returns>Returns the screen point for the given location.</returns>
        /// <remarks>The returned point might have <c>NaN</c>s for X and Y if the location is not visible in the SceneView.</remarks>
        public PointF LocationToScreen(MapPoint location, out LocationVisibility visibility)
        {
            if (location == null)
            {
                throw new ArgumentNullException(nameof(location));
            }

            CoreLocationToScreenResult results = this.CoreReference.LocationToScreen(location.CorePoint);

            // If null is returned for the screen point, then return NaNs and null for the visibility.
            if (results == null)
            {
                visibility = LocationVisibility.None;
                // A null core result is reported as NaN coordinates with LocationVisibility.None.
                return new PointF(float.NaN, float.NaN);
            }
            else
            {
                // Populate the visibility.
                visibility = results.Visibility;
                return TransformFromDrawSurface(results.ScreenPoint);
            }
        }

        /// <summary>
        /// Asynchronously converts a  screen point to location. Returns null if location is not on the surface.
        /// </summary>
        /// <param name="screenPoint">Point on the screen.</param>
        /// <returns>Map point location.</returns>
        public async Task<MapPoint> ScreenToLocationAsync(PointF screenPoint)
        {
            if (screenPoint == null)
            {
                throw new ArgumentNullException(nameof(screenPoint));
            }

            // With ConfigureAwait(false) the continuation may run off the UI thread. The "as" cast
            // yields null for any result that is not a MapPoint.
            return await CoreReference.ScreenToLocationAsync(TransformToDrawSurface(screenPoint)).AsTask<Geometry.Geometry>().ConfigureAwait(false) as MapPoint;
        }

        /// <summary>
        /// Sets the scene view's field of view - the vertical angular value of the scene view's perspective during pitch.
        /// </summary>
        public void SetFieldOfView(double angle)
        {
            CoreReference.SetFieldOfView(angle);

            // Notify that the field of view values have changed.
            OnPropertyChanged("FieldOfView");
            OnPropertyChanged("FieldOfViewDistortionRatio");
        }

        /// <summary>
        /// Sets the scene view's field of view and distortion ratio - the horizontal to vertical angular value of the scene view's perspective during pointing up and down.
        /// </summary>
        public void SetFieldOfView(double angle, double distortionRatio)
        {
            CoreReference.SetFieldOfViewAndDistortionRatio(angle, distortionRatio);

            // Notify that the field of view values have changed.
            OnPropertyChanged("FieldOfView");
            OnPropertyChanged("FieldOfViewDistortionRatio");
        }

        public void SetFieldOfView(float xFocalLength, float yFocalLength, float xPrincipal, float yPrincipal, float xImageSize, float yImageSize, DeviceOrientation deviceOrientation)
        {
            CoreReference.SetFieldOfViewFromLensIntrinsics(xFocalLength, yFocalLength, xPrincipal, yPrincipal, xImageSize, yImageSize, deviceOrientation);

            // Notify that the field of view values have changed.
            OnPropertyChanged("FieldOfView");
            OnPropertyChanged("FieldOfViewDistortionRatio");
        }
        #endregion Core view

        #region DeviceInput

        internal override bool OnGeoViewDoubleTapped(PointF screenLocation, DeviceIndependentPointingDevice device)
        {
            if (SpatialReference == null)
            {
                return false;
            }

            // The base gets the first chance. Zoom runs only if the base left the tap unhandled
            // and zooming is allowed.
            bool handled = base.OnGeoViewDoubleTapped(screenLocation, device);
            if (!handled && CurrentInteractionOptions.CanZoom)
            {
                // Holding Control reverses the double-tap zoom direction.
                if (DeviceInteractionHandler.IsModifierKeyPressed("Control"))
                {
                    CoreReference.InteractionZoomOutAnimated(TransformToDrawSurface(screenLocation), CurrentInteractionOptions.ZoomFactor);
                }
                else
                {
                    CoreReference.InteractionZoomInAnimated(TransformToDrawSurface(screenLocation), CurrentInteractionOptions.ZoomFactor);
                }

                handled = true;
            }

            return handled;
        }

        internal override bool OnGeoViewTwoFingerTap(PointF screenLocation)
        {
            if (SpatialReference == null || !CurrentInteractionOptions.CanZoom)
            {
                return false;
            }

            CoreReference.InteractionZoomOutAnimated(TransformToDrawSurface(screenLocation), CurrentInteractionOptions.ZoomFactor);
            return true;
        }

        internal override bool OnGeoViewPointerDown()
        {
            // Any new pointer contact stops a running flick before the base handles it.
            CoreReference.InteractionCancelFlick();
            return base.OnGeoViewPointerDown();
        }

        internal override bool OnGeoViewPointerWheel(PointF screenLocation, double rollAmount, DeviceIndependentPointingDevice device)
        {
            if (SpatialReference == null || !CurrentInteractionOptions.CanMouseWheelZoom || rollAmount == 0)
            {
                return false;
            }

            // Inverted direction only flips the sign, so the step and fractional rules below apply
            // to the flipped value.
            if (CurrentInteractionOptions.WheelZoomDirection == WheelZoomDirection.Inverted)
            {
                rollAmount = -rollAmount;
            }

            // Whole notches or more give one animated step, whatever their magnitude.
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
                // Fractional rolls, such as from a touchpad, zoom continuously. The origin is
                // reset only when the pointer has moved since the last wheel event.
                if (!_isOriginSet || _lastWheelLocation != screenLocation)
                {
                    CoreReference.InteractionSetOrigin(TransformToDrawSurface(screenLocation));
                    _lastWheelLocation = screenLocation;
                    _isOriginSet = true;
                }

                SetIsInteracting(true, true);

                // Example: with ZoomFactor 2, a roll of 0.5 zooms by 2.5^0.5, about 1.58, and a
                // roll of -0.5 zooms by about 0.63.
                CoreReference.InteractionUpdateZoomToOrigin(Math.Pow(CurrentInteractionOptions.ZoomFactor + 0.5, rollAmount));
            }

            return true;
        }

        internal override bool OnGeoViewManipulationDelta(
            PointF origin,
            PointF screenLocation,
            double translateX,
            double translateY,
            double scale,
            double rotation,
            bool isFlick,
            DeviceIndependentPointingDevice device)
        {
            // The base gets the first chance. If it consumes the delta, none of the scene handling
            // below runs.
            if (base.OnGeoViewManipulationDelta(origin, screenLocation, translateX, translateY, scale, rotation, isFlick, device))
            {
                return true;
            }

            if (SpatialReference == null)
            {
                return false;
            }

            // Handle moving a flick forward
            if (isFlick)
            {
                if (CurrentInteractionOptions.IsFlickEnabled)
                {
                    // A flick is never reported as handled here, even when it is activated.
                    CoreReference.InteractionActivateFlick();
                }

                return false;
            }

            // Handle all other directly manaipulation cases only if the current operation matches this manager
            if ((ActiveManipulation == CurrentManipulation.PanZoomRotate) ||
                (ActiveManipulation == CurrentManipulation.None))
            {
                // Manage pinch zoom order of operations to avoid large jumps when two finger interactions begin
                if (_currentPointerCount != device.PointerCount)
                {
                    // Move the origin to the second touch location so that zooms work
                    CoreReference.InteractionSetOrigin(TransformToDrawSurface(origin));

                    // Mark that the origin has been set
                    _isOriginSet = true;

                    // Reset the detection of two finger rotation actions if we we've gone from a two finger rotation back to a single finger pan, so the user can transition between pan and rotation in the same manipulation operation
                    if (_currentPointerCount == 1.0 || device.PointerCount == 1)
                    {
                        _currentMultitouchType = MultitouchManipulationType.None;
                        _cumulativeTranslationX = 0;
                        _cumulativeTranslationY = 0;
                        _cumulativeRotation = 0;
                        _cumulativeZoomFactor = 0;
                    }

                    _currentPointerCount = device.PointerCount;
                }

                // Check if this action is one that this manager responds to
                // Some actions (Scale with NaN or 0) are indicated to be supported fm the input manager but are irrelevant in the current context and should be discarded
                bool isHandlingManipulationTypes = ((translateX != 0) || (translateY != 0) || (rotation != 0) || ((scale != 1) && (scale != 0) && (!double.IsNaN(scale)))) && (CurrentInteractionOptions.IsEnabled);
                if (isHandlingManipulationTypes)
                {
                    // Remember the current manipulation for use in subsequent move or complete actions
                    ActiveManipulation = CurrentManipulation.PanZoomRotate;

                    // Mark that the view is being directly manipulated
                    if (!_isOriginSet)
                    {
                        // Move the origin to the first screen location if it hasn't been set yet
                        CoreReference.InteractionSetOrigin(TransformToDrawSurface(origin));

                        // Mark that the origin has been set
                        _isOriginSet = true;
                    }

                    SetIsInteracting(true, false);

                    if (device.PointerCount > 1)
                    {
                        GetCurrentMultitouchManipulationType(origin, translateX, translateY, scale, rotation);
                        if (_currentMultitouchType == MultitouchManipulationType.None)
                        {
                            // Until a multitouch type is chosen, deltas are only accumulated and
                            // are reported as unhandled.
                            return false;
                        }

                        if (translateX != 0 || translateY != 0)
                        {
                            if (_currentMultitouchType == MultitouchManipulationType.RotatePinchZoom)
                            {
                                if (CurrentInteractionOptions.CanZoom)
                                {
                                    // Translation gathered during detection is added here so the
                                    // pan catches up with the fingers. Panning in this mode also
                                    // requires CanZoom.
                                    CoreReference.InteractionUpdatePanOrigin(translateX + _cumulativeTranslationX, translateY + _cumulativeTranslationY);
                                }
                            }
                            else if (_currentMultitouchType == MultitouchManipulationType.HeadingPitch)
                            {
                                // 480 pixels of vertical drag equal 90 degrees of pitch. Dragging
                                // up, which is negative Y, gives positive pitch.
                                double pitch = translateY / 480.0 * -90.0;
                                CoreReference.InteractionUpdateRotateAroundOrigin(0.0, pitch);
                            }
                        }

                        if ((rotation != 0) && (_currentMultitouchType == MultitouchManipulationType.RotatePinchZoom))
                        {
                            // Adjust the heading to match the angle division between 0 and 360 on a compass clockwise
                            CoreReference.InteractionUpdateRotateAroundOrigin(rotation + _cumulativeRotation, 0);
                        }

                        if ((scale != 1) && (scale != 0) && (!double.IsNaN(scale)) && (_currentMultitouchType == MultitouchManipulationType.RotatePinchZoom && CurrentInteractionOptions.CanZoom))
                        {
                            // Example: if detection accumulated 0.07 (the sum of scale - 1) and
                            // this delta's scale is 1.01, the core receives 1.08.
                            CoreReference.InteractionUpdateZoomToOrigin(scale + _cumulativeZoomFactor);
                        }

                        // Reset our cumulative behaviors since we've consumed these
                        _cumulativeTranslationX = 0;
                        _cumulativeTranslationY = 0;
                        _cumulativeRotation = 0;
                        _cumulativeZoomFactor = 0;

                        return true;
                    }
                    else
                    {
                        // Handles a single finger pan operation, only when one finger is in contact with the surface and there is some translation recovered for pan or tilt operations
                        if (translateX != 0 || translateY != 0)
                        {
                            switch (device.PointingDeviceButton)
                            {
                                // Middle-button drags are consumed without moving the camera.
                                case DeviceIndependentPointingDevice.Button.Middle:
                                    break;

                                case DeviceIndependentPointingDevice.Button.Right:
                                    // Right-button drags orbit the origin. 2000 pixels
                                    // horizontally give -360 degrees of heading, and 1500 pixels
                                    // vertically give -180 degrees of pitch.
                                    CoreReference.InteractionUpdateRotateAroundOrigin(-360.0 * translateX / 2000.0, -180.0 * (translateY) / 1500.0);
                                    break;

                                default:
                                    CoreReference.InteractionUpdatePanOrigin(translateX, translateY);
                                    break;
                            }
                        }

                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Despite its name, this method returns nothing. It sets _currentMultitouchType, and only
        /// while the type is still None.
        /// </summary>
        private void GetCurrentMultitouchManipulationType(PointF screenLocation, double translateX, double translateY, double scale, double rotation)
        {
            // Check the current value for multitouch manipulation type
            if (_currentMultitouchType == MultitouchManipulationType.None)
            {
                // Accumulate translations.
                _cumulativeTranslationX = _cumulativeTranslationX + translateX;
                _cumulativeTranslationY = _cumulativeTranslationY + translateY;
                if (scale != 0 && !double.IsNaN(scale))
                {
                    _cumulativeZoomFactor = _cumulativeZoomFactor + (scale - 1);
                }

                _cumulativeRotation = _cumulativeRotation + rotation;

                // Check for zoom factor and decide if this behavior should be chosen
                double thresholdZoomFactor = 0.06;
                double thresholdRotation = 6;
                double dragThreshold = 25;
                dragThreshold *= GetScaleFactor();
                if (Math.Abs(_cumulativeZoomFactor) > thresholdZoomFactor || Math.Abs(_cumulativeRotation) > thresholdRotation)
                {
                    _currentMultitouchType = MultitouchManipulationType.RotatePinchZoom;
                }
                else if (Math.Abs(_cumulativeTranslationX + _cumulativeTranslationY) > dragThreshold)
                {
                    // Check for translation and decide if this behavior should be chosen
                    _currentMultitouchType = MultitouchManipulationType.HeadingPitch;
                }

                // Configure the origin if we've choosen a multitouch behavior for this interaction
                if (_currentMultitouchType != MultitouchManipulationType.None && !_isOriginSet)
                {
                    // Move the origin to the first independent interaction location
                    CoreReference.InteractionSetOrigin(TransformToDrawSurface(screenLocation));

                    // Mark that the origin has been set
                    _isOriginSet = true;
                    _cumulativeZoomFactor = _cumulativeZoomFactor + 1;
                }
            }
        }

        internal override void OnGeoViewManipulationComplete(PointF screenLocation, DeviceIndependentPointingDevice device)
        {
            // Mark that the view is no longer being directly manipulated
            SetIsInteracting(false, false);

            // Mark that we need to update the origin when we start a new interaction.
            _isOriginSet = false;

            // Mark that we need to redetect the type of interaction we are doing
            _currentMultitouchType = MultitouchManipulationType.None;
            _cumulativeTranslationX = 0;
            _cumulativeTranslationY = 0;
            _cumulativeRotation = 0;
            _cumulativeZoomFactor = 0;

            base.OnGeoViewManipulationComplete(screenLocation, device);
        }

        internal override bool OnGeoViewDoubleTapSlideStart(PointF screenLocation)
        {
            // Heading and pitch changes during the slide pivot around the point that was
            // double-tapped.
            CoreReference.InteractionSetOrigin(TransformToDrawSurface(screenLocation));

            return base.OnGeoViewDoubleTapSlideStart(screenLocation);
        }

        internal override bool OnGeoViewDoubleTapSlideDrag(PointF screenLocation, double translateX, double translateY)
        {
            if (translateX != 0 || translateY != 0)
            {
                // Dividing by the scale factor makes the rate independent of screen density. After
                // scaling, 2000 units horizontally give 360 degrees of heading, and 1000 units
                // vertically give -180 degrees of pitch.
                float scaleFactor = GetScaleFactor();
                translateX /= scaleFactor;
                translateY /= scaleFactor;
                SetIsInteracting(true, false);

                CoreReference.InteractionUpdateHeadingAndPitch(360.0 * translateX / 2000.0, -180.0 * translateY / 1000.0);

                return true;
            }

            return base.OnGeoViewDoubleTapSlideDrag(screenLocation, translateX, translateY);
        }

        internal override bool OnGeoViewHoldEnded(PointF screenLocation, DeviceIndependentPointingDevice device)
        {
            // Mark that the view is not longer being directly manipulated
            SetIsInteracting(false, false);

            return base.OnGeoViewHoldEnded(screenLocation, device);
        }

        #endregion DeviceInput

        #region Viewpoint

        /// <summary>
        /// Sets the <c>SceneView's</c> <see cref="Camera"/> to a given camera.
        /// </summary>
        /// <param name="camera">The camera being set.</param>
        public void SetViewpointCamera(Camera camera)
        {
            if (camera == null)
            {
                throw new ArgumentNullException(nameof(camera));
            }

            // This is a silent no-op when there is no core view, whereas the async overloads throw
            // in that case.
            CoreReference?.SetViewpointCamera(camera.CoreCamera);
        }

        /// <summary>
        /// Animates the current <see cref="Camera"/> to a specified <see cref="Camera"/>.
        /// </summary>
        /// <param name="camera">The <c>Camera</c> to set.</param>
        /// <returns>A <see cref="Task{bool}"/> that will return <c>true</c> if the operation successfully completed,
        ///  <c>false</c> if interrupted due to user interaction or another SetViewpointCamera operation</returns>
        public Task<bool> SetViewpointCameraAsync(Camera camera)
        {
            if (camera == null)
            {
                throw new ArgumentNullException(nameof(camera));
            }

            if (this.CoreReference == null)
            {
                throw new InvalidOperationException("Cannot set viewpoint before view has initialized.");
            }

            return SetViewpoint_Internal(() => this.CoreReference.SetViewpointCameraAsync(camera.CoreCamera));
        }

        /// <summary>
        /// Animates the current <see cref="Camera"/> to a specified <see cref="Camera"/> with a certain duration.
        /// </summary>
        /// <param name="camera">The <c>Camera</c> to set.</param>
        /// <param name="duration">The duration of the animation to the given camera.</param>
        /// <returns>A <see cref="Task{bool}"/> that will return <c>true</c> if the operation successfully completed,
        /// <c>false</c> if interrupted due to user interaction or another SetViewpointCamera operation.</returns>
        public Task<bool> SetViewpointCameraAsync(Camera camera, TimeSpan duration)
        {
            if (camera == null)
            {
                throw new ArgumentNullException(nameof(camera));
            }

            if (this.CoreReference == null)
            {
                throw new InvalidOperationException("Cannot set viewpoint before view has initialized.");
            }

            // The duration is passed to the core as seconds in single precision.
            return SetViewpoint_Internal(() => this.CoreReference.SetViewpointCameraAsync(camera.CoreCamera, (float)duration.TotalSeconds));
        }

        /// <summary>
        /// Cancel any animated viewpoint animations for SceneView.
        /// </summary>
        /// <remarks>
        /// This method cancels any 'set viewpoint' operation that is currently in progress.
        /// Undo input devic initiated flicks.
        /// </remarks>
        public override void CancelSetViewpointOperations()
        {
            if (DeviceInteractionHandler != null)
            {
                // Make sure we cancel any input device related behaviors.
                DeviceInteractionHandler.CancelFlick();
            }

            try
            {
                if (CoreReference != null)
                {
                    // Re-setting the current camera synchronously replaces any animation in
                    // progress with the present position. Failures are swallowed so cancelling
                    // never throws.
                    using (CoreCamera camera = this.CoreReference.GetCurrentViewpointCamera())
                    {
                        this.CoreReference.SetViewpointCamera(camera);
                    }
                }
            }
            catch (Exception)
            {
                // Intentionally not to notify caller.
            }
        }

        internal override void OnRaiseViewpointChanged()
        {
            base.OnRaiseViewpointChanged();

            // Fire property changed for Camera property
            OnPropertyChanged("Camera");
        }

        #endregion Viewpoint

        #region Properties

        /// <summary>
        /// Gets or sets the <see cref="Scene"/> drawn in the <c>SceneView</c>.
        /// </summary>
        /// <value>
        /// The <see cref="Scene"/> that the  is rendering. The default value is <c>null</c>.
        /// </value>
        /// <remarks>
        /// Setting a new instance of a <c>Scene</c> causes the existing <c>Scene</c> to be cleared from the view.
        /// Setting a null value causes the view to be cleared. Setting a null value while the view is rendering
        /// can cause rendering errors (which are logged internally) and cause content to render incorrectly.
        /// </remarks>
        [TypeConverter(typeof(SceneConverter))]
        public Scene Scene
        {
            get
            {
                return _scene;
            }

            set
            {
                if (_scene != value)
                {
                    // The core is updated before the field. If the core assignment throws, _scene
                    // keeps the old value and no notification is raised.
                    UpdateCoreSceneOnScenePropertyChanged(_scene, value);
                    _scene = value;
                    OnPropertyChanged("Scene");
                }
            }
        }

        private void UpdateCoreSceneOnScenePropertyChanged(Scene oldScene, Scene newScene)
        {
            // Update the core scene.
            if (!Internal.DesignTime.IsDesignMode)
            {
                if (newScene != null)
                {
                    try
                    {
                        CoreReference.Scene = newScene.CoreScene;
                    }
                    catch
                    {
                        throw;
                    }
                }
                else
                {
                    CoreReference.Scene = null;
                }

                // Collect garbage if we reset the scene.
                if (oldScene != null)
                {
                    // Runs only after a non-null scene is replaced, and only outside design mode.
                    GCHelper.Collect();
                }
            }
        }

        /// <summary>
        /// Gets or sets the collection of <see cref="AnalysisOverlay"/> objects.
        /// </summary>
        /// <value>
        /// The collection of <see cref="AnalysisOverlay"/> objects on the <c>SceneView</c>. The default value is an emptry collection.
        /// </value>
        /// <remarks>Setting a new instance of an <c>AnalysisOverlayCollection</c> causes the existing <c>AnalysisOverlayCollection</c> to be cleared from the view.
        /// Setting a null value cause the view to be cleared, thereby not displaying any analysis.
        /// </remarks>
        public AnalysisOverlayCollection AnalysisOverlays
        {
            get { return _analysisOverlays; }
            set
            {
                if (_analysisOverlays != value)
                {
                    var lastOverlay = _analysisOverlays;
                    _analysisOverlays = value;
                    OnAnalysisOverlaysChanged(this, value, lastOverlay);
                }
            }
        }

        private static void OnAnalysisOverlaysChanged(SceneView sceneView, AnalysisOverlayCollection newOverlays, AnalysisOverlayCollection oldOverlays)
        {
            if (Internal.DesignTime.IsDesignMode)
            {
                return;
            }

            // Compared by core reference. The notification is raised only when the core actually
            // changes, so it never fires in design mode even though the field is updated.
            if (sceneView.CoreReference.AnalysisOverlays != (newOverlays?.CoreReference))
            {
                // A null collection detaches all overlays from the core.
                sceneView.CoreReference.AnalysisOverlays = newOverlays?.CoreReference;
                sceneView.OnPropertyChanged("AnalysisOverlays");
            }
        }

        private ImageOverlayCollection _imageOverlays;
        /// <summary>
        /// Gets or sets the collection of <see cref="ImageOverlay" /> objects.
        /// </summary>
        /// <value>
        /// The collection of <see cref="ImageOverlay" /> objects on the <c>SceneView</c>. The default value is an emptry collection.
        /// </value>
        /// <remarks>Setting a new instance of an <c>ImageOverlayCollection</c> causes the existing <c>ImageOverlayCollection</c> to be cleared from the view.
        /// Setting a null value cause the view to be cleared, thereby not displaying any ImageOverlays.
        /// </remarks>
        public ImageOverlayCollection ImageOverlays
        {
            get
            {
                return _imageOverlays;
            }
            set
            {
                if (_imageOverlays != value)
                {
                    var lastImageOverlay = _imageOverlays;
                    _imageOverlays = value;
                    OnImageOverlaysPropertyChanged(this, value, lastImageOverlay);
                }
            }
        }

        private static void OnImageOverlaysPropertyChanged(SceneView sceneView, ImageOverlayCollection newImageOverlays, ImageOverlayCollection oldImageOverlays)
        {
            if (Internal.DesignTime.IsDesignMode)
            {
                return;
            }

            // Same rule as for analysis overlays: the notification fires only when the core
            // collection actually changes.
            if (sceneView.CoreReference.ImageOverlays != (newImageOverlays?.CoreReference))
            {
                sceneView.CoreReference.ImageOverlays = newImageOverlays?.CoreReference;
                sceneView.OnPropertyChanged("ImageOverlays");
            }
        }

        /// <summary>
        /// Gets the <see cref="Camera"/> representing the current viewpoint of the Scene.
        /// </summary>
        /// <value>
        /// The <see cref="Camera"/> representing the current viewpoint of the Scene.
        /// </value>
        public Camera Camera => Camera.CreateFromCore(CoreReference.GetCurrentViewpointCamera());

        /// <summary>
        /// Gets the field of view.
        /// </summary>
        public double FieldOfView => CoreReference?.FieldOfView ?? double.NaN;

        /// <summary>
        /// Gets the distortion ratio.
        /// </summary>
        public double FieldOfViewDistortionRatio => CoreReference?.FieldOfViewDistortionRatio ?? 1.0;

        private CameraController _cameraController;
        /// <summary>
        /// Gets or sets the <see cref="CameraController"/>.
        /// </summary>
        public CameraController CameraController
        {
            get
            {
                return _cameraController;
            }

            set
            {
                if (_cameraController != value)
                {
                    // If the user passed null, default to globe camera.
                    var controllerToSet = (value != null) ? value : new GlobeCameraController();

                    // Set the core camera controller.
                    CoreReference.CameraController = controllerToSet.CoreCameraController;

                    // Store our camera controller.
                    _cameraController = controllerToSet;
                    OnPropertyChanged("CameraController");
                }
            }
        }

        /// <summary>
        /// Initialize camera controller after camera is initialized.
        /// </summary>
        private void InitializeCameraController()
        {
            // Wraps the controller the core already has, without assigning it or raising a
            // notification.
            _cameraController = CameraController.CreateFromCore(CoreReference?.CameraController);
        }

        /// <summary>
        /// Gets or sets the <see cref="Esri.ArcGISRuntime.UI.AtmosphereEffect"/>.
        /// </summary>
        /// <value>
        /// The <see cref="Esri.ArcGISRuntime.UI.AtmosphereEffect"/>. The default value for 
        /// this property is <c>Realistic</c>.
        /// </value>
        public AtmosphereEffect AtmosphereEffect
        {
            get
            {
                return CoreReference.AtmosphereEffect;
            }

            set
            {
                if (CoreReference.AtmosphereEffect != value)
                {
                    CoreReference.AtmosphereEffect = value;
                    OnPropertyChanged("AtmosphereEffect");
                }
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="LightingMode"/>.
        /// </summary>
        /// <value>
        /// The <see cref="LightingMode"/>. The default value for this 
        /// property is <c>LightingMode.LightingOff</c>.
        /// </value>
        public LightingMode SunLighting
        {
            get
            {
                return CoreReference.SunLighting;
            }

            set
            {
                if (CoreReference.SunLighting != value)
                {
                    CoreReference.SunLighting = value;
                    OnPropertyChanged("SunLighting");
                }
            }
        }

        /// <summary>
        /// Gets or sets a <see cref="DateTimeOffset"/> for the sun's current position.
        /// </summary>
        /// <value>
        /// A <see cref="DateTimeOffset"/> for the sun's current position.
        /// </value>
        public DateTimeOffset SunTime
        {
            get
            {
                return CoreReference.SunTime.ToDateTimeOffset();
            }

            set
            {
                if (value != CoreReference.SunTime.ToDateTimeOffset())
                {
                    CoreReference.SunTime = value.ToCoreDateTime();
                    OnPropertyChanged("SunTime");
                }
            }
        }

        /// <summary>
        /// Gets or sets the global ambient light color.
        /// </summary>
        /// <value>
        /// A <see cref="Color"/> representing the global ambient light color.
        /// </value>
        public Color AmbientLightColor
        {
            get
            {
                return CoreReference.AmbientLightColor.FromCoreToColor();
            }

            set
            {
                if (value != CoreReference.AmbientLightColor.FromCoreToColor())
                {
                    CoreReference.AmbientLightColor = value.FromColorToCore();
                    OnPropertyChanged("AmbientLightColor");
                }
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="SpaceEffect"/>.
        /// </summary>
        /// <value>
        /// The <see cref="SpaceEffect"/>.  The default value is <c>Stars</c>.
        /// </value>
        public SpaceEffect SpaceEffect
        {
            get
            {
                return CoreReference.SpaceEffect;
            }

            set
            {
                if (CoreReference.SpaceEffect != value)
                {
                    CoreReference.SpaceEffect = value;
                    OnPropertyChanged("SpaceEffect");
                }
            }
        }

        private SceneViewInteractionOptions _interactionOptions;
        /// <summary>
        /// Gets or sets the parameters affecting interactions in the scene.
        /// </summary>
        public SceneViewInteractionOptions InteractionOptions
        {
            get
            {
                return _interactionOptions;
            }

            set
            {
                if (_interactionOptions != value)
                {
                    _interactionOptions = value;
                    // _interactionOptions may be null, but CurrentInteractionOptions falls back to
                    // a default instance. Input handlers therefore always read options from a
                    // non-null object.
                    CurrentInteractionOptions = value ?? new Esri.ArcGISRuntime.UI.SceneViewInteractionOptions();
                    OnPropertyChanged("InteractionOptions");
                }
            }
        }

        #endregion Properties
    }
}
