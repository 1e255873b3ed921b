using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Diagnostics;
using System.Text;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.Accessibility;
using Android.Widget;
using Java.Interop;
using System.Linq;
using RuntimeCoreNet.GeneratedWrappers;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Internal;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.Mapping.Popups;
using Esri.ArcGISRuntime.Properties;
using Esri.ArcGISRuntime.RealTime;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.Tasks.Geoprocessing;
using Esri.ArcGISRuntime.Tasks.Offline;
using Esri.ArcGISRuntime.UI;
using System.Timers;
using AndroidX.Lifecycle;
using Dispatcher = Esri.ArcGISRuntime.Internal.Dispatcher;
using GraphicsOverlayCollection = Esri.ArcGISRuntime.UI.GraphicsOverlayCollection;

namespace Esri.ArcGISRuntime.UI.Controls
{
    /// <summary>
    /// Defines a view that displays geographically referenced data.
    /// </summary>
    /// <remarks>
    /// GeoViews display content from a Map or Scene. The GeoView is the base class for MapView and SceneView.
    /// Most usage of the runtime will interact directly with either MapView or SceneView.
    /// </remarks>
    public abstract class GeoView : Android.Views.ViewGroup,
        ICoreCallback_GeoView_DrawRequested,
        AndroidX.Lifecycle.IDefaultLifecycleObserver,
        ICoreCallback_GeoView_NavigationChanged,
        ICoreCallback_GeoView_DrawStatusChanged,
        ICoreCallback_GeoView_LayerViewStateChanged,
        ICoreCallback_GeoView_SpatialReferenceChanged,
        ICoreCallback_GeoView_ViewpointChanged,
        ICoreCallback_GeoView_AttributionChanged,
        ICoreCallback_GeoView_TimeExtentChanged,
        IGeoView,
        INotifyPropertyChanged
    {
        // Private members

        // Attribution text showing the sources for the data being displayed in the map
        private LinearLayout _attributionView;

        // The powered by esri textblock pinned at the bottom left of the map view
        private TextView _poweredByEsriTextView;
        private TextView _esriAttributionTextView;

        // An overlay that displays an image showing a 'preview' of the content of the geoview as an image when in design mode
        private ImageView _previewImageView;

        // Current DrawStatus, used to listen for transitions to 'Completed' status
        private CoreDrawStatus _lastDrawStatus = CoreDrawStatus.InProgress;

        // Watches view size changes to schedule rendering surface resize
        private DispatcherTimer _resizeDelayTimer;

        /// <summary>
        /// The surface the renderer draws to. Its measured size drives attribution, error and
        /// callout layout.
        /// </summary>
        private TextureView mTextureView;
        /// <summary>
        /// Listens to the texture view's surface and owns the CoreDevice. Null in design mode.
        /// </summary>
        private RenderingThread mRenderer;

        private bool _isManualRendering;
        private TextView _errorTextView;
    
        // For listeners.
        private bool _lastIsNavigatingState;

        /// <summary>
        /// 500 ms. After SetIsInteracting(true, autoReset: true) the core's IsInteracting is
        /// cleared unless another call stops the timer. This timer raises Elapsed on a thread-pool
        /// thread.
        /// </summary>
        private readonly Timer _isInteractingResetTimer = new Timer(500);

        // String constants
        private const string PoweredByString = "Powered by Esri";

        // Internal thread synchronization object (used in this and derived classes).
        private protected readonly object _thisLock = new object();

        /// <summary>
        /// Set once by the main constructor. The JNI constructor leaves it null, which is why
        /// several members null-check it.
        /// </summary>
        private readonly CoreGeoView _coreReference;


        #region Static methods
        private static readonly CoreGraphicAPIType s_GraphicAPIType;
        #endregion

        // Manipulation types to distinguish between OnGeoView[Manipulation][Comete] callbacks
        internal enum CurrentManipulation
        {
            /// <summary>
            /// None between gestures. Editor while a drag started a geometry edit. Reset to None
            /// when a manipulation completes.
            /// </summary>
            None,
            PanZoomRotate,
            ZoomBox,
            Editor,
        }

        // The current view manipulation
        private CurrentManipulation _activeManipulation = CurrentManipulation.None;

        private protected CurrentManipulation ActiveManipulation
        {
            get => _activeManipulation;
            set => _activeManipulation = value;
        }

        #region Input Handling

        /// <summary>
        /// Null in design mode and after the JNI constructor, so callers use ?. on it.
        /// </summary>
        internal readonly UserInteractionHandler DeviceInteractionHandler;

        #region Device Input API
        private UserInteractionHandler CreateInteractionHandler()
        {
            return new AndroidDeviceInteractionHandler(this, Context);
        }

        /// <summary>
        /// Order: the public GeoViewTapped first, interface subscribers only if it is still
        /// unhandled, then the geometry editor only if still unhandled.
        /// </summary>
        internal virtual bool OnGeoViewTapped(PointF screenLocation, DeviceIndependentPointingDevice device)
        {
            // Collapse the attribution text so it doesn't grow too long, and so it stops responding to the user tapping on it 
            // (which lets the user more easily tap through to the basemap).
            CollapseAttribution();

            bool handled = false;

            // Screen-to-location conversion is skipped when nobody listens.
            if (GeoViewTapped != null || _geoViewTapped != null)
            {
                MapPoint mapLocation = ScreenToLocationInternal(screenLocation);
                GeoViewInputEventArgs args = new GeoViewInputEventArgs(screenLocation, mapLocation, device);
                GeoViewTapped?.Invoke(this, args);
                if (!args.Handled)
                {
                    _geoViewTapped?.Invoke(this, args);
                }

                handled = args.Handled;
            }

            // A mouse tap reaches the editor only with the left button. Touch and pen taps always
            // pass.
            if (!handled && (this is MapView mapView && mapView.GeometryEditor?.IsStarted == true))
            {
                if (device.Type != DeviceType.Mouse || device.PointingDeviceButton == DeviceIndependentPointingDevice.Button.Left)
                {
                    handled = GeometryEditorInteractionTap(screenLocation, device.Type);
                }
            }

            return handled;
        }

        internal virtual bool OnGeoViewDoubleTapped(PointF screenLocation, DeviceIndependentPointingDevice device)
        {
            if (GeoViewDoubleTapped != null || _geoViewDoubleTapped != null)
            {
                MapPoint mapLocation = ScreenToLocationInternal(screenLocation);
                GeoViewInputEventArgs args = new GeoViewInputEventArgs(screenLocation, mapLocation, device);
                GeoViewDoubleTapped?.Invoke(this, args);
                if (!args.Handled)
                {
                    _geoViewDoubleTapped?.Invoke(this, args);
                }
                return args.Handled;
            }
            return false;
        }

        internal virtual bool OnGeoViewHolding(PointF screenLocation, DeviceIndependentPointingDevice device)
        {
            if (GeoViewHolding != null)
            {
                MapPoint mapLocation = ScreenToLocationInternal(screenLocation);
                GeoViewInputEventArgs args = new GeoViewInputEventArgs(screenLocation, mapLocation, device);
                GeoViewHolding(this, args);
                return args.Handled;
            }
            return false;
        }

        internal virtual bool OnGeoViewPointerDown()
        {
            return false;
        }

        internal virtual bool OnGeoViewKeyDown(string keyName, bool isRepeat, TimeSpan totalDuration, TimeSpan timeSinceLastRepeat, out bool startTracking)
        {
            startTracking = false;
            return false;
        }

        internal void OnGeoViewTouchDown()
        {
            CollapseAttribution();
        }

        internal virtual bool OnGeoViewKeyUp(string keyName)
        {
            return false;
        }

        /// <summary>
        /// Maps screen point to the current map location.
        /// </summary>
        /// <param name="screenLocation">A point on the screen.</param>
        /// <returns></returns>
        private MapPoint ScreenToLocationInternal(PointF screenLocation)
        {
            // A map view maps onto the map and a scene view onto the base surface. Any other
            // subclass throws.
            if (this is MapView mapView)
            {
                return mapView.ScreenToLocation(screenLocation);
            }
            else if (this is SceneView sceneView)
            {
                return sceneView.ScreenToBaseSurface(screenLocation);
            }
            else
            {
                throw new NotSupportedException();
            }
        }

        internal virtual bool OnGeoViewHoldEnded(PointF screenLocation, DeviceIndependentPointingDevice device)
        {
            return false;
        }

        internal virtual bool OnGeoViewPointerWheel(PointF screenLocation, double rollAmount, DeviceIndependentPointingDevice device)
        {
            return false;
        }

        internal virtual bool OnGeoViewManipulationDelta(
            PointF origin,
            PointF screenLocation,
            double translateX,
            double translateY,
            double scale,
            double rotation,
            bool isFlick,
            DeviceIndependentPointingDevice device)
        {
            if (this is MapView mapView && mapView.GeometryEditor?.IsStarted == true)
            {
                // If there are any components of input that we cannot handle, don't handle it at all and let the MapView do default behaviour.
                if ((scale != 1.0 && scale != 0.0) || rotation != 0 || device.PointerCount > 1)
                {
                    // Pinch, rotate or multi-finger input is left to the view's navigation. A
                    // scale of 0 is treated like 1, with no scaling.
                    return false;
                }

                // If this is a flick, stop flicking the mapview and return handled.
                if (isFlick && ActiveManipulation == CurrentManipulation.Editor)
                {
                    // During an editor drag, a flick only stops the inertia, so the map does not
                    // pan under the edit.
                    DeviceInteractionHandler?.CancelFlick();
                    return true;
                }

                // An edit can start only on the first delta of a gesture. If the drag start fails,
                // the gesture stays None and the map pans as usual.
                if (ActiveManipulation == CurrentManipulation.None)
                {
                    if (device.Type != DeviceType.Mouse || device.PointingDeviceButton == DeviceIndependentPointingDevice.Button.Left)
                    {
                        // Attempt to start an edit
                        var started = GeometryEditorInteractionDragStart(origin, device.Type);
                        if (started)
                        {
                            ActiveManipulation = CurrentManipulation.Editor;
                        }
                    }
                }

                if (ActiveManipulation == CurrentManipulation.Editor)
                {
                    // Continue the edit
                    GeometryEditorInteractionDragMove(screenLocation);
                    return true;
                }
            }

            return false;
        }

        internal virtual void OnGeoViewManipulationComplete(PointF screenLocation, DeviceIndependentPointingDevice device)
        {
            if (this is MapView mapView && mapView.GeometryEditor?.IsStarted == true)
            {
                if (device.Type != DeviceType.Mouse || device.PointingDeviceButton == DeviceIndependentPointingDevice.Button.Left)
                {
                    // End edit or cancel edit if it was started by this manipulation.
                    if (ActiveManipulation == CurrentManipulation.Editor)
                    {
                        GeometryEditorInteractionDragEnd(screenLocation);
                    }
                    // The editor interaction is always cancelled at gesture end, after DragEnd
                    // when a drag was running.
                    GeometryEditorInteractionCancel();
                }
            }

            // Reset on every gesture end, so the next gesture starts from None.
            ActiveManipulation = CurrentManipulation.None;
        }

        internal virtual void OnGeoViewMouseMove(PointF screenLocation, DeviceIndependentPointingDevice device)
        {
            if (this is MapView mapView && mapView.GeometryEditor?.IsStarted == true && device.Type == DeviceType.Mouse && device.PointingDeviceButton == DeviceIndependentPointingDevice.Button.None ||
                device.Type == DeviceType.Pen)
            {
                GeometryEditorInteractionMouseMove(screenLocation, device.Type);
            }
        }

        internal virtual void OnGeoViewMouseLeave(PointF screenLocation, DeviceIndependentPointingDevice device)
        {
            if (this is MapView mapView && mapView.GeometryEditor?.IsStarted == true && device.Type == DeviceType.Mouse && device.PointingDeviceButton == DeviceIndependentPointingDevice.Button.None ||
                device.Type == DeviceType.Pen)
            {
                GeometryEditorInteractionMouseExit();
            }
        }

        internal virtual bool OnGeoViewTwoFingerTap(PointF screenLocation)
        {
            return false;
        }

        internal virtual bool OnGeoViewDoubleTapSlideStart(PointF screenLocation)
        {
            return false;
        }

        internal virtual bool OnGeoViewDoubleTapSlideDrag(PointF screenLocation, double translateX, double translateY)
        {
            return false;
        }

        internal virtual bool OnGeoViewDoubleTapSlideEnd(PointF screenLocation, double translateX, double translateY)
        {
            return false;
        }
        #endregion // Device input API

        #region Input events

        public event EventHandler<GeoViewInputEventArgs> GeoViewTapped;

        public event EventHandler<GeoViewInputEventArgs> GeoViewDoubleTapped;

        public event EventHandler<GeoViewInputEventArgs> GeoViewHolding;
        #endregion // Input events

        #region Interactive callout handling
        /// <summary>
        /// Raised after the interactive callout is dragged.
        /// </summary>
        /// <seealso cref="IGeoView.DragCompleted"/>
        /// <remarks>
        /// This event is triggered after the callout is moved by drag and drop.
        /// Applications may use this event to store the new position of the callout so
        /// that it is persisted for later use.
        /// </remarks>
        internal event EventHandler<GeoViewInputEventArgs> DragCompleted;

        /// <summary>
        /// Internal subscribers run first. Interface subscribers run only if the drag is still
        /// unhandled.
        /// </summary>
        internal void RaiseDragCompleted(GeoViewInputEventArgs eventArgs)
        {
            DragCompleted?.Invoke(this, eventArgs);
            if (!eventArgs.Handled)
            {
                _geoViewDragCompleted?.Invoke(this, eventArgs);
            }
        }

        #endregion // Interactive callout handling

        #endregion // Input Handling


        /// <summary> Initializes a new instance of the <see cref="GeoView"/> class for the specified <paramref name="context"/>.</summary>
        /// <param name="geoView"></param>
        /// <param name="context"></param>
        /// <param name="attr"></param>
        internal GeoView(CoreGeoView geoView, Context context, IAttributeSet attr) : base(context, attr)
        {
            // Design mode is recorded first, because static and property code below checks it.
            DesignTime.IsDesignMode = IsInEditMode;
            _coreReference = geoView;

            if (LayoutParameters == null)
            {
                // If the subclass didn't define any attributes, basic layout parameters
                LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);
            }

            // In design mode only the preview image is added. The renderer, interaction handler,
            // callout and core callbacks stay unset, and members null-check for that.
            if (IsInEditMode)
            {
                AddDesignTimePreviewImage();
                return;
            }

            if (Context == null)
            {
                throw new System.ArgumentNullException(nameof(context));
            }

            DeviceInteractionHandler = CreateInteractionHandler();

            mTextureView = new TextureView(Context);
            // Touch on the texture view goes to the interaction handler. Handled tells Android
            // whether the event was consumed.
            mTextureView.Touch += (s, e) => { e.Handled = ((AndroidDeviceInteractionHandler)DeviceInteractionHandler).OnTouchEvent(e.Event); };

            mRenderer = new RenderingThread(this);

            mTextureView.SurfaceTextureListener = mRenderer;
            // Index 0 keeps the texture beneath the attribution, callout and error views.
            // base.AddView is used because this class's AddView overloads throw.
            base.AddView(mTextureView,0, new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent));
            mRenderer.Start();
            
            AddAttributionView();

            // Add callout during view initialization so it is always at the end of view.
            _callout = new Callout(Context);
            var calloutParams = new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
            // Added last so the callout draws above the texture and attribution bar.
            AddViewInternal(_callout, calloutParams);

            // Core callbacks are registered only after every child exists, so callbacks that
            // arrange the callout or attribution find them.
            Initialize(geoView);
        }

        /// <summary>
        /// The JNI handle constructor leaves every field unset, including the core reference.
        /// </summary>
        private protected GeoView(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        #region Private Methods
        /// <summary>
        /// Adds the view to the layout with the parameters already defined. Used internally because direct calls are not permitted.
        /// </summary>
        /// <param name="child"></param>
        internal void AddViewInternal(View child)
        {
            base.AddView(child, -1, LayoutParameters);
        }

        /// <summary>
        /// Adds the view to the layout with the parameters defined in the params object. Used internally because direct calls are not permitted.
        /// </summary>
        /// <param name="child"></param>
        /// <param name="layoutParams"></param>
        internal void AddViewInternal(View child, LayoutParams layoutParams)
        {
            base.AddView(child, -1, layoutParams);
        }

        /// <summary>
        /// Removes the view from the layout. Used internally because direct calls are not permitted.
        /// </summary>
        /// <param name="child"></param>
        internal void RemoveViewInternal(View child)
        {
            base.RemoveView(child);
        }

        // When the system switches between light and dark mode, update the color scheme for the UI
        private void ApplyUserInterfaceStyle()
        {
            if (_attributionView == null)
                return;

            // NightMask isolates the night bits. A missing configuration falls back to the light
            // colours.
            UiMode uiMode = Context?.Resources?.Configuration?.UiMode & UiMode.NightMask ?? default(UiMode);
            Color backgroundColor, textColor;
            if (uiMode == UiMode.NightYes)
            {
                backgroundColor = Color.Argb(134, 0, 0, 0); // Semi-transparent black
                textColor = Color.White;
            }
            else
            {
                backgroundColor = Color.Argb(166, 255, 255, 255); // Semi-transparent white
                textColor = Color.Rgb(50, 50, 50); // Dark grey
            }
            // Child 0 is the horizontal panel that holds both text views.
            _attributionView.GetChildAt(0).SetBackgroundColor(backgroundColor);
            _esriAttributionTextView.SetTextColor(textColor);
            _poweredByEsriTextView.SetTextColor(textColor);
        }

        // Creates the view with 'Powered by Esri' text at the bottom of the MapView to indicate the maps are powered by Esri
        internal void AddAttributionView()
        {
            _attributionView = new LinearLayout(Context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent),
                Visibility = DesignTime.IsDesignMode ? ViewStates.Visible : IsAttributionTextVisible ? ViewStates.Visible : ViewStates.Gone,
                Orientation = Orientation.Vertical

            };

            _attributionView.SetGravity(GravityFlags.Bottom);

            LinearLayout horizontalPanel = new LinearLayout(Context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent),
                Orientation = Orientation.Horizontal
            };

            _attributionView.AddView(horizontalPanel);

            _esriAttributionTextView = new TextView(Context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent)
                {
                    Gravity = GravityFlags.Left,
                    Weight = 1 // Set WEIGHT so it takes up all available horizonatal space after accounting for padding.  This causes its text to be horizonatally aligned left.
                },

                Ellipsize = Android.Text.TextUtils.TruncateAt.End, // specifies where a long line will be truncated if it does not fit--truncate at "end"
                Text = _coreReference?.AttributionText // Assign the generated sources data
            };

            float scaleFactor = GetScaleFactor();
            // Padding truncates toward zero; e.g. scale 2.625 gives 5 px.
            int pad = (int)(2 * scaleFactor);

            _esriAttributionTextView.SetPadding(pad, pad, pad, pad);
            _esriAttributionTextView.SetTextSize(Android.Util.ComplexUnitType.Dip, 15);
            _esriAttributionTextView.SetTextIsSelectable(false);
            _esriAttributionTextView.SetSingleLine(true); // Only one row by default
            // A tap expands a one-line text and collapses a multi-line one. Expanded text that
            // fits one line stays expanded.
            _esriAttributionTextView.Click += (s, e) => { _esriAttributionTextView.SetSingleLine(_esriAttributionTextView.LineCount != 1); };
            horizontalPanel.AddView(_esriAttributionTextView);

            _poweredByEsriTextView = new TextView(Context)
            {
                LayoutParameters = new LinearLayout.LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent)
                {
                    Gravity = GravityFlags.Right
                },

                Text = PoweredByString
            };

            // For example, scale 3 gives 30 px of side padding.
            int poweredPad = (int)(10 * scaleFactor);
            _poweredByEsriTextView.SetPadding(poweredPad, pad, poweredPad, pad);
            _poweredByEsriTextView.SetTextSize(Android.Util.ComplexUnitType.Dip, 15);
            horizontalPanel.AddView(_poweredByEsriTextView);

            // Colours are applied only after both text views exist.
            ApplyUserInterfaceStyle();

            // Add attribution.
            AddViewInternal(_attributionView, new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent) { });
            _attributionView.RequestLayout();
        }

        // Update sources text with latest data
        private void UpdateAttributionText()
        {
            if (_esriAttributionTextView != null)
            {
                _esriAttributionTextView.Text = _coreReference.AttributionText;
            }
        }

        private bool ExpandAttribution()
        {
            _esriAttributionTextView?.SetSingleLine(false);
            return false; // Returns false so the handler doesn't reschedule
        }

        private void CollapseAttribution()
        {
            _esriAttributionTextView?.SetSingleLine(true);
        }

        #endregion

        #region Measured view implementation

        #region Width override methods

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            base.OnMeasure(widthMeasureSpec, heightMeasureSpec);
            if (DesignTime.IsDesignMode)
            {
                MeasureChild(_previewImageView, widthMeasureSpec, heightMeasureSpec);
            }
            else if (mTextureView != null)
            {
                MeasureChild(mTextureView, widthMeasureSpec, heightMeasureSpec);
                if (_attributionView != null)
                {
                    // The attribution bar gets exactly the texture width and at most the full
                    // height, so it can size itself to its text.
                    MeasureChild(_attributionView, MeasureSpec.MakeMeasureSpec(mTextureView.MeasuredWidth, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(MeasureSpec.GetSize(heightMeasureSpec), MeasureSpecMode.AtMost));
                }
                if (_errorTextView != null)
                {
                    MeasureChild(_errorTextView, MeasureSpec.MakeMeasureSpec(mTextureView.MeasuredWidth, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(MeasureSpec.GetSize(heightMeasureSpec), MeasureSpecMode.AtMost));
                }
            }

            int widthPaddingSum = PaddingLeft + PaddingRight;
            int heightPaddingSum = PaddingTop + PaddingBottom;

            // ResolveSize with a padding-only size gives the spec size under Exactly. Under AtMost
            // or Unspecified it gives just the padding, so the view needs an exact size from its
            // parent to fill space.
            int measuredWidth = ResolveSize(widthPaddingSum, widthMeasureSpec);
            int measuredHeight = ResolveSize(heightPaddingSum, heightMeasureSpec);

            // Inform Android of the requested dimensions.
            SetMeasuredDimension(measuredWidth, measuredHeight);
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            if (IsInEditMode)
            {
                _previewImageView.Layout(PaddingLeft, PaddingTop, PaddingLeft + _previewImageView.MeasuredWidth, PaddingTop + _previewImageView.MeasuredHeight);
                return;
            }
            else
            {
                // Place the child at the top left then add children to the bottom in reverse order
                mTextureView?.Layout(PaddingLeft, PaddingTop, PaddingLeft + mTextureView.MeasuredWidth, PaddingTop + mTextureView.MeasuredHeight);
                // The attribution bar is bottom-aligned to the texture; e.g. texture 1920 high,
                // bar 60 high, no padding gives a top of 1860 and a bottom of 1920.
                _attributionView?.Layout(PaddingLeft, PaddingTop + (mTextureView?.MeasuredHeight ?? 0) - _attributionView.MeasuredHeight, PaddingLeft + (mTextureView?.MeasuredWidth ?? 0), PaddingTop + (mTextureView?.MeasuredHeight ?? 0));
                if (_errorTextView != null && mTextureView != null)
                {
                    // The error text is vertically centred; e.g. (1920 - 100) / 2 puts a 100 px
                    // message at 910.
                    _errorTextView?.Layout(PaddingLeft, PaddingTop + (mTextureView.MeasuredHeight - _errorTextView.MeasuredHeight) / 2, PaddingLeft + mTextureView.MeasuredWidth, PaddingTop + mTextureView.MeasuredHeight);
                }
            }
            // Insets are recomputed on every layout, because the attribution height is only known
            // after layout.
            UpdateViewInsets();

            if (_callout != null)
            {
                // The callout is placed after the children are laid out, because it reads the
                // measured sizes.
                ArrangeCallout();
            }
        }

        private void ApplyAttributionVisibilityToView()
        {
            if (_attributionView != null)
            {
                _attributionView.Visibility = IsAttributionTextVisible
                    ? ViewStates.Visible
                    : ViewStates.Gone;
            }

            UpdateViewInsets();
        }

        #endregion

        #endregion

        #region Design Tools
        /// <summary>
        /// Adds a graphical preview of what the control can do.
        /// </summary>
        internal void AddDesignTimePreviewImage()
        {
            // The resource name comes from the runtime type, so each subclass needs its own
            // "<TypeName>DesignImage.jpg" resource.
            string designImagePath = "Esri.ArcGISRuntime.UI.Controls." + GetType().Name + "DesignImage.jpg";
            Bitmap designBitmap;
            using (var stream = GetType().Assembly.GetManifestResourceStream(designImagePath))
            {
                designBitmap = BitmapFactory.DecodeStream(stream);
            }

            _previewImageView = new ImageView(Context)
            {
                LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent)
            };
            _previewImageView.SetAdjustViewBounds(true);
            _previewImageView.SetScaleType(ImageView.ScaleType.CenterCrop);
            _previewImageView.SetImageBitmap(designBitmap);
            AddViewInternal(_previewImageView);
        }
        #endregion

        #region ICoreCallback_GeoView_DrawRequested implementation
        /// <summary>
        /// Called when the core wants a frame. Nothing draws in design mode, where there is no
        /// renderer.
        /// </summary>
        void ICoreCallback_GeoView_DrawRequested.DrawRequested() => mRenderer?.Draw();
        #endregion

        #region IDefaultLifecycleObserver
        void IDefaultLifecycleObserver.OnCreate(ILifecycleOwner owner) { }
        /// <summary>
        /// Destroy keeps graphics resources, while pause releases them.
        /// </summary>
        void IDefaultLifecycleObserver.OnDestroy(ILifecycleOwner owner) => StopRendering(CoreGraphicsHardwareResources.Keep);
        void IDefaultLifecycleObserver.OnPause(ILifecycleOwner owner) => StopRendering(CoreGraphicsHardwareResources.DestroyResources);
        void IDefaultLifecycleObserver.OnResume(ILifecycleOwner owner)
        {
            // Rendering resumes only once the renderer has created its device. StartRendering
            // throws without one.
            if (CoreDevice != null && mTextureView != null && mRenderer != null)
                StartRendering();
        }
        void IDefaultLifecycleObserver.OnStart(ILifecycleOwner owner) { }
        void IDefaultLifecycleObserver.OnStop(ILifecycleOwner owner) { }

        #endregion

        #region Callout API
        /// <summary>
        /// The internal Callout control and info pane of the MapView.
        /// </summary>
        private Callout _callout;
        private CalloutStyle _calloutStyle;
        private Action _calloutOnCloseAction;

        /// <summary>
        /// Show a Callout containing info for a given GeoElement, with a specified location, positioned with a separate screen offset (in pixels).
        /// </summary>
        /// <param name="element">The GeoElement to display info on.</param>
        /// <param name="tapPosition">The screen position that triggered the callout.</param>
        /// <param name="definition">The definition/contents to show on the callout.</param>
        /// <remarks>This method will asynchronously draw the Callout. If you set a value, wait and then get a value directly after this method the changes may not be reflected. Provide a callback for SetGeoViewAt for post draw actions.</remarks>
        public async void ShowCalloutForGeoElement(GeoElement element, PointF tapPosition, CalloutDefinition definition)
        {
            if (element == null)
            {
                throw new System.ArgumentNullException(nameof(element));
            }

            if (definition == null)
            {
                throw new System.ArgumentNullException(nameof(definition));
            }

            MapPoint tapLocation = this is MapView ? (this as MapView).ScreenToLocation(tapPosition) : (this as SceneView).ScreenToBaseSurface(tapPosition);
            // A tap off the map surface gives no location. Then the element's own point is used,
            // or no callout is shown if the geometry is not a point.
            if (tapLocation == null)
            {
                if (element.Geometry is MapPoint elementPoint)
                    tapLocation = elementPoint;
                else
                    return;
            }

            MapPoint anchorPosition = CalculateCalloutAnchorPosition(element, tapLocation);
            if (anchorPosition == null)
                return;

            if (definition.Icon == null)
            {
                Symbol symbol = null;
                if (element is Feature f)
                {
                    symbol = (f.FeatureTable?.Layer as FeatureLayer)?.Renderer?.GetSymbol(f, true);
                }
                else if (element is Graphic g)
                {
                    symbol = g.Symbol ?? g.GraphicsOverlay?.Renderer?.GetSymbol(element, true);
                }

                if (symbol != null && definition.Icon == null)
                {
                    // The icon is awaited before the contents are built, because
                    // CalloutDefinitionView reads Icon only when it is constructed.
                    await definition.SetIconFromSymbolAsync(symbol, GetDpi());
                }
            }

            var contents = GenerateCalloutContents(definition);
            // This token is cancelled by the close action when the callout is dismissed or
            // replaced. After that, late expression results and element change events no longer
            // touch the callout.
            var tokenSource = new System.Threading.CancellationTokenSource();
            var cancellationToken = tokenSource.Token;

            void UpdateContents(System.Threading.CancellationToken cancellationToken)
            {
                // Expressions are evaluated only when the matching static text is empty. Results
                // are applied on the dispatcher, and faulted evaluations are ignored.
                if (!string.IsNullOrEmpty(definition.TextExpression))
                {
                    if (string.IsNullOrEmpty(definition.Text))
                        definition.UpdateTextFromExpression(element).ContinueWith(task =>
                            RunOnDispatcher(() =>
                            {
                                if (!cancellationToken.IsCancellationRequested)
                                {
                                    contents.SetText(task.Result);
                                }
                            }), TaskContinuationOptions.NotOnFaulted);
                }
                if (!string.IsNullOrEmpty(definition.DetailTextExpression))
                {
                    if (string.IsNullOrEmpty(definition.DetailText))
                        definition.UpdateDetailTextFromExpression(element).ContinueWith(task =>
                            RunOnDispatcher(() =>
                            {
                                if (!cancellationToken.IsCancellationRequested)
                                {
                                    contents.SetDetailsText(task.Result);
                                }
                            }), TaskContinuationOptions.NotOnFaulted);
                }
            }

            // Expressions start before the callout is shown. Their results arrive later through
            // the dispatcher.
            UpdateContents(cancellationToken);

            // Show the callout.
            ShowCalloutAtInternal(anchorPosition, contents, new PointF((float)definition.LeaderOffsetX, (float)definition.LeaderOffsetY));
            // The tracking below is attached after ShowCalloutAtInternal, because that call runs
            // and clears any previous close action. Attaching it first would cancel this callout's
            // own tracking.
            if (element is RealTime.DynamicEntity de)
            {
                // Track the dynamic entity.

                EventHandler<DynamicEntityChangedEventArgs> changedHandler = (s, e) =>
                {
                    if (cancellationToken.IsCancellationRequested)
                        return;

                    // The original tap location is reused, so a polygon anchor stays near where
                    // the user tapped while the entity moves.
                    MapPoint anchorPosition = CalculateCalloutAnchorPosition(de, tapLocation);
                    if (anchorPosition != null)
                    {
                        UpdateCalloutLocation(anchorPosition, cancellationToken);
                    }

                    UpdateContents(tokenSource.Token);
                };

                de.DynamicEntityChanged += changedHandler;
                // Closing cancels the token and unhooks the handler, so the entity stops updating
                // this callout.
                _calloutOnCloseAction = () => { tokenSource.Cancel(); de.DynamicEntityChanged -= changedHandler; };
            }
            else
            {
                // Track the geoelement.

                var notifyingElement = element as INotifyPropertyChanged;
                // Elements that do not raise PropertyChanged are not tracked and get no close
                // action.
                if (notifyingElement != null)
                {
                    PropertyChangedEventHandler changedHandler = (s, e) =>
                    {
                        if (cancellationToken.IsCancellationRequested)
                            return;

                        var ge = s as GeoElement;
                        if (ge != null)
                        {
                            if (e.PropertyName == nameof(GeoElement.Geometry))
                            {
                                MapPoint newAnchorPosition = CalculateCalloutAnchorPosition(ge, tapLocation);
                                if (newAnchorPosition != null)
                                {
                                    UpdateCalloutLocation(newAnchorPosition, cancellationToken);
                                }
                            }
                            else if (e.PropertyName == nameof(GeoElement.Attributes))
                            {
                                // Update the contents.
                                UpdateContents(cancellationToken);
                            }
                        }
                    };

                    notifyingElement.PropertyChanged += changedHandler;

                    EventHandler attributeChanged = null;

                    // Attribute-level changes are only watched when an expression needs them.
                    // Static text never depends on attributes.
                    var notifyingAttributes = element.Attributes as INotifyAttributeChanged;
                    if (notifyingAttributes != null)
                    {
                        if (!string.IsNullOrEmpty(definition.TextExpression) || !string.IsNullOrEmpty(definition.DetailTextExpression))
                        {
                            attributeChanged = (s, e) =>
                            {
                                UpdateContents(cancellationToken);
                            };

                            notifyingAttributes.AttributeChanged += attributeChanged;
                        }
                    }

                    _calloutOnCloseAction = () =>
                    {
                        tokenSource.Cancel();

                        notifyingElement.PropertyChanged -= changedHandler;
                        if (attributeChanged != null && notifyingAttributes != null)
                        {
                            notifyingAttributes.AttributeChanged -= attributeChanged;
                        }
                    };
                }
            }
        }

        /// <summary>
        /// Calculates the anchor position of the callout.
        /// </summary>
        /// <param name="element">The graphic or feature.</param>
        /// <param name="tapLocation">A map point.</param>
        /// <returns></returns>
        private static MapPoint CalculateCalloutAnchorPosition(GeoElement element, MapPoint tapLocation)
        {
            // With no geometry, the tap location is used, so the callout anchors where the user
            // tapped.
            var geometry = element.Geometry ?? tapLocation;

            // When one of the locations has no SR, give the tap location the geometry SR.
            if (geometry.SpatialReference == null || tapLocation.SpatialReference == null)
            {
                // When exactly one side lacks a spatial reference, the tap location takes the
                // geometry's, so the projection below is skipped. When both are null, nothing
                // changes.
                if (tapLocation.SpatialReference != geometry.SpatialReference)
                {
                    tapLocation = new MapPoint(tapLocation.X, tapLocation.Y, geometry.SpatialReference);
                }
            }

            // Ensure that the locations are in the same SR.
            if (geometry.SpatialReference != null && tapLocation.SpatialReference != null)
            {
                // The geometry is projected into the tap location's reference, not the other way
                // round, so a returned anchor is in the tap's reference.
                if (!geometry.SpatialReference.IsEqual(tapLocation.SpatialReference))
                {
                    // Project the geometry into tap location SR.
                    geometry = GeometryEngine.Project(geometry, tapLocation.SpatialReference);
                }
            }

            MapPoint anchorPosition = null;

            if (geometry is MapPoint singlePointGeometry)
            {
                anchorPosition = singlePointGeometry;
            }
            else if (geometry is Polygon || geometry is Envelope) // Interiors
            {
                // Inside a polygon or envelope, the callout anchors at the tap. Outside, it
                // anchors at the nearest boundary coordinate.
                if (GeometryEngine.Within(tapLocation, geometry))
                {
                    anchorPosition = tapLocation;
                }
                else
                {
                    anchorPosition = (GeometryEngine.NearestCoordinate(geometry, tapLocation))?.Coordinate;
                }
            }
            else if (geometry is Multipoint) // Multi vertice
            {
                // A multipoint anchors at its nearest vertex.
                anchorPosition = (GeometryEngine.NearestVertex(geometry, tapLocation))?.Coordinate;
            }
            else if (geometry is Polyline) // Line work
            {
                anchorPosition = (GeometryEngine.NearestCoordinate(geometry, tapLocation))?.Coordinate;
            }

            // Any other geometry type leaves this null, and callers then show or move nothing.
            return anchorPosition;
        }

        /// <summary>
        /// Show a Callout containing info for a given GeoElement, with a specified location, positioned with a screen offset (in pixels).
        /// </summary>
        /// <param name="location">A position on the map to center the callout.</param>
        /// <param name="definition">The definition/contents to show on the callout.</param>
        /// <remarks>This method will asynchronously draw the Callout. If you set a value, wait and then get a value directly after this method the changes may not be reflected. Provide a callback for SetGeoViewAt for post draw actions.</remarks>
        public void ShowCalloutAt(MapPoint location, CalloutDefinition definition)
        {
            if (location == null)
            {
                throw new System.ArgumentNullException(nameof(location));
            }

            if (definition == null)
            {
                throw new System.ArgumentNullException(nameof(definition));
            }

            ShowCalloutAtInternal(location, GenerateCalloutContents(definition), new PointF((float)definition.LeaderOffsetX, (float)definition.LeaderOffsetY));
        }

        /// <summary>
        /// Show a Callout containing info for a given GeoElement, with a specified location, positioned with a screen offset (in pixels).
        /// </summary>
        /// <param name="location">A position on the map to center the callout.</param>
        /// <param name="calloutContent">Content for the callout.</param>
        /// <param name="leaderOffset">offset of the leader (pointy end or main focus of the callout) (X, Y).</param>
        /// <remarks>This method will asynchronously draw the Callout. If you set a value, wait and then get a value directly after this method the changes may not be reflected. Provide a callback for SetGeoViewAt for post draw actions.</remarks>
        public void ShowCalloutAt(MapPoint location, View calloutContent, PointF leaderOffset = null)
        {
            if (location == null)
            {
                throw new System.ArgumentNullException(nameof(location));
            }

            if (calloutContent == null)
            {
                throw new System.ArgumentNullException(nameof(calloutContent));
            }
            ShowCalloutAtInternal(location, calloutContent, leaderOffset);
        }

        /// <summary>
        /// Updates the callout in regards to movement on a graphic or map element.
        /// </summary>
        /// <param name="anchorLocation"></param>
        /// <param name="cancellationToken"></param>
        internal void UpdateCalloutLocation(MapPoint anchorLocation, System.Threading.CancellationToken cancellationToken)
        {
            if (_callout == null)
            {
                return;
            }

            // Element change events may arrive off the UI thread. The token is checked again
            // inside, because it can be cancelled between queueing and running.
            RunOnDispatcher(() =>
            {
                if (_callout != null && !cancellationToken.IsCancellationRequested)
                {
                    _callout.AnchorLocation = anchorLocation;
                }
            });
        }

        /// <summary>Dismisses the callout if it is showing.</summary>
        public void DismissCallout()
        {
            // The close action runs before the callout hides and is cleared, so a second dismiss
            // does not run it again.
            _calloutOnCloseAction?.Invoke();
            _calloutOnCloseAction = null;
            DismissCalloutInternal();
        }

        /// <summary>
        /// Gets whether or not the callout is visible.
        /// </summary>
        public bool IsCalloutVisible => IsCalloutVisibleInternal;

        private void ShowCalloutAtInternal(MapPoint location, View calloutContent, PointF leaderOffset)
        {
            // Release the tracking of a previously shown callout.
            _calloutOnCloseAction?.Invoke();
            _calloutOnCloseAction = null;

            if (location == null)
            {
                throw new System.ArgumentNullException(nameof(location));
            }

            // The callout may not have been created.
            if (_callout == null)
                return;

            // Make sure the location is in the same spatial reference as the view
            var spatialReference = SpatialReference;

            // Before the view has a spatial reference, no callout is shown and no error is raised.
            if (spatialReference == null)
                return;

            // A location without a spatial reference is taken to be in the view's reference
            // already. Z is kept when present.
            if (location.SpatialReference != null && !location.SpatialReference.IsEqual(spatialReference))
            {
                location = (MapPoint)GeometryEngine.Project(location, spatialReference);
            }
            else if (location.SpatialReference == null)
            {
                if (location.HasZ)
                {
                    location = new MapPoint(location.X, location.Y, location.Z, spatialReference);
                }
                else
                {
                    location = new MapPoint(location.X, location.Y, spatialReference);
                }
            }

            // Bad location
            if (location.IsEmpty)
                return;

            // Content, offsets and anchor are set before ArrangeCallout, which reads all three.
            _callout.Content = calloutContent;
            _callout.LeaderOffsetX = leaderOffset?.X ?? 0;
            _callout.LeaderOffsetY = leaderOffset?.Y ?? 0;
            _callout.AnchorLocation = location;

            ArrangeCallout();
        }

        private CalloutDefinitionView GenerateCalloutContents(CalloutDefinition calloutDefinition)
        {
            return new CalloutDefinitionView(Context, calloutDefinition);
        }

        /// <summary>Dismisses the <see cref="Callout"/> if it is showing. Does nothing otherwise.</summary>
        private void DismissCalloutInternal()
        {
            if (_callout != null)
            {
                // Clearing Content is what IsCalloutVisibleInternal checks.
                _callout.Visibility = ViewStates.Gone;
                _callout.Content = null;
            }
        }

        /// <summary>
        /// Whether or not the callout is visible
        /// </summary>
        [System.Diagnostics.CodeAnalysis.MemberNotNullWhen(true, nameof(_callout))]
        private bool IsCalloutVisibleInternal => _callout?.Content != null;

        /// <summary>
        /// Helper method for auto-placement of callout.
        /// This method is called by appropriate (Scene/Map) concrete classes when their view state changes.
        /// </summary>
        private void ArrangeCallout()
        {
            if (IsCalloutVisibleInternal)
            {
                LocationVisibility visibility = LocationVisibility.Invalid;

                System.Drawing.Size size = GetCoreViewSize();
                MapPoint location = _callout.AnchorLocation;

                if (location == null)
                {
                    return;
                }

                int width = size.Width;
                int height = size.Height;

                PointF screenLocation = new PointF(0, 0);

                if (this is MapView mapView)
                {
                    screenLocation = mapView.LocationToScreen(location);
                    // On a map, a point outside 0..width and 0..height is Invalid and hides the
                    // callout. Points exactly on an edge still count as visible.
                    visibility = screenLocation.X < 0 || screenLocation.Y < 0 || screenLocation.X > width || screenLocation.Y > height ? LocationVisibility.Invalid : LocationVisibility.Visible;
                }
                else if (this is SceneView sceneView)
                {
                    screenLocation = sceneView.LocationToScreen(location, out visibility);
                    if (visibility is LocationVisibility.Clipped or LocationVisibility.Occluded)
                    {
                        // When the camera's Z is above 10000, a scene callout is shown even when
                        // its point is clipped or occluded.
                        if (sceneView.Camera.Location.Z > 10000)
                        {
                            visibility = LocationVisibility.Visible;
                        }
                    }
                }

                _callout.UpdateVisibility(visibility);

                if (visibility != LocationVisibility.Invalid)
                {
                    var scale = GetScaleFactor();
                    int viewWidth = MeasuredWidth;
                    int viewHeight = MeasuredHeight;

                    // Before the first layout the measured size is 0, so the texture view's size
                    // is used instead.
                    if (viewWidth == 0 && mTextureView != null) viewWidth = mTextureView.MeasuredWidth;
                    if (viewHeight == 0 && mTextureView != null) viewHeight = mTextureView.MeasuredHeight;
                    // The safe area is the measured size less each inset times the scale factor,
                    // rounded; e.g. width 1080, left and right insets 10 at scale 3 gives 1080 -
                    // 30 - 30 = 1020.
                    System.Drawing.Size safeAreaSize = new System.Drawing.Size((int)(viewWidth - Math.Round(ViewInsetsLeft * scale) - Math.Round(ViewInsetsRight * scale)), (int)(viewHeight - Math.Round(ViewInsetsTop * scale) - Math.Round(ViewInsetsBottom * scale)));
                    _callout.Update(size, safeAreaSize, screenLocation, false);
                }
            }
        }

        #endregion

        #region Obsolete view methods

        /// <summary>
        /// Not supported.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override void AddView(View child) => throw new NotSupportedException(string.Format(Esri.ArcGISRuntime.Properties.Resources.GetString(ResourceKeys.GeoView_NotSupportedForGeoView), nameof(AddView)));

        /// <summary>
        /// Not supported.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] public override void AddView(View child, int index) => throw new NotSupportedException(string.Format(Esri.ArcGISRuntime.Properties.Resources.GetString(ResourceKeys.GeoView_NotSupportedForGeoView), nameof(AddView)));

        /// <summary>
        /// Not supported.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] public override void AddView(View child, int index, ViewGroup.LayoutParams @params) => throw new NotSupportedException(string.Format(Esri.ArcGISRuntime.Properties.Resources.GetString(ResourceKeys.GeoView_NotSupportedForGeoView), nameof(AddView)));

        /// <summary>
        /// Not supported.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] public override void AddView(View child, int width, int height) => throw new NotSupportedException(string.Format(Esri.ArcGISRuntime.Properties.Resources.GetString(ResourceKeys.GeoView_NotSupportedForGeoView), nameof(AddView)));

        /// <summary>
        /// Not supported.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] public override void AddView(View child, ViewGroup.LayoutParams @params) => throw new NotSupportedException(string.Format(Esri.ArcGISRuntime.Properties.Resources.GetString(ResourceKeys.GeoView_NotSupportedForGeoView), nameof(AddView)));

        /// <summary>
        /// Not supported.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] public override void RemoveAllViews() => throw new NotSupportedException(string.Format(Esri.ArcGISRuntime.Properties.Resources.GetString(ResourceKeys.GeoView_NotSupportedForGeoView), nameof(RemoveAllViews)));

        /// <summary>
        /// Not supported.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] public override void RemoveView(View view) => throw new NotSupportedException(string.Format(Esri.ArcGISRuntime.Properties.Resources.GetString(ResourceKeys.GeoView_NotSupportedForGeoView), nameof(RemoveView)));

        /// <summary>
        /// Not supported.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] public override void RemoveViewAt(int index) => throw new NotSupportedException(string.Format(Esri.ArcGISRuntime.Properties.Resources.GetString(ResourceKeys.GeoView_NotSupportedForGeoView), nameof(RemoveViewAt)));

        /// <summary>
        /// Not supported.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] public override void RemoveViews(int start, int count) => throw new NotSupportedException(string.Format(Esri.ArcGISRuntime.Properties.Resources.GetString(ResourceKeys.GeoView_NotSupportedForGeoView), nameof(RemoveViews)));

        /// <summary>
        /// Not supported.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] public override void RemoveAllViewsInLayout() => throw new NotSupportedException(string.Format(Esri.ArcGISRuntime.Properties.Resources.GetString(ResourceKeys.GeoView_NotSupportedForGeoView), nameof(RemoveAllViewsInLayout)));

        /// <summary>
        /// Not supported.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] public override void RemoveViewInLayout(View view) => throw new NotSupportedException(string.Format(Esri.ArcGISRuntime.Properties.Resources.GetString(ResourceKeys.GeoView_NotSupportedForGeoView), nameof(RemoveViewInLayout)));

        /// <summary>
        /// Not supported.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] public override void RemoveViewsInLayout(int start, int count) => throw new NotSupportedException(string.Format(Esri.ArcGISRuntime.Properties.Resources.GetString(ResourceKeys.GeoView_NotSupportedForGeoView), nameof(RemoveViewsInLayout)));

        /// <summary>
        /// Calls the base implementation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] public override void BringChildToFront(View child) => base.BringChildToFront(child);

        /// <summary>
        /// Calls the base implementation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] public override View GetChildAt(int index) => base.GetChildAt(index);

        /// <summary>
        /// Calls the base implementation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] public override int IndexOfChild(View child) => base.IndexOfChild(child);

        /// <summary>
        /// Calls the base implementation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] public override int ChildCount => base.ChildCount;

        /// <summary>
        /// Calls the base implementation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] public override View FocusedChild => base.FocusedChild;

        /// <summary>
        /// Calls the base implementation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] public override void AddChildrenForAccessibility(IList<View> children) => base.AddChildrenForAccessibility(children);

        /// <summary>
        /// Calls the base implementation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] public override void RequestChildFocus(View child, View focused) => base.RequestChildFocus(child, focused);

        /// <summary>
        /// Calls the base implementation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] public override bool RequestChildRectangleOnScreen(View child, Rect rectangle, bool immediate) => base.RequestChildRectangleOnScreen(child, rectangle, immediate);

        /// <summary>
        /// Calls the base implementation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] public override void ClearChildFocus(View child) => base.ClearChildFocus(child);

        /// <summary>
        /// Calls the base implementation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] public override void ClearDisappearingChildren() => base.ClearDisappearingChildren();

        /// <summary>
        /// Calls the base implementation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] public override bool AddStatesFromChildren() => base.AddStatesFromChildren();

        /// <summary>
        /// Calls the base implementation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] public override void ChildDrawableStateChanged(View child) => base.ChildDrawableStateChanged(child);

        /// <summary>
        /// Calls the base implementation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] public override bool GetChildVisibleRect(View child, Rect r, Point offset) => base.GetChildVisibleRect(child, r, offset);

        /// <summary>
        /// Calls the base implementation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] public override void SetAddStatesFromChildren(bool addsStates) => base.SetAddStatesFromChildren(addsStates);

        /// <summary>
        /// Calls the base implementation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] public override void SetClipChildren(bool clipChildren) => base.SetClipChildren(clipChildren);

        /// <summary>
        /// Calls the base implementation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] public override bool ShouldDelayChildPressedState() => base.ShouldDelayChildPressedState();

        /// <summary>
        /// Calls the base implementation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] public override bool ShowContextMenuForChild(View originalView) => base.ShowContextMenuForChild(originalView);

        /// <summary>
        /// Calls the base implementation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] public override ActionMode StartActionModeForChild(View originalView, ActionMode.ICallback callback) => base.StartActionModeForChild(originalView, callback);

        /// <summary>
        /// Calls the base implementation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] public override void FocusableViewAvailable(View v) => base.FocusableViewAvailable(v);

        /// <summary>
        /// Calls the base implementation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] public override void RequestTransparentRegion(View child) => base.RequestTransparentRegion(child);

        /// <summary>
        /// Calls the base implementation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] public override bool RequestSendAccessibilityEvent(View child, AccessibilityEvent e) => base.RequestSendAccessibilityEvent(child, e);

        /// <summary>
        /// Calls the base implementation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] public override void RecomputeViewAttributes(View child) => base.RecomputeViewAttributes(child);

        /// <summary>
        /// Calls the base implementation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] public override bool OnRequestSendAccessibilityEvent(View child, AccessibilityEvent e) => base.OnRequestSendAccessibilityEvent(child, e);

        /// <summary>
        /// Calls the base implementation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] public override void EndViewTransition(View view) => base.EndViewTransition(view);

        /// <summary>
        /// Calls the base implementation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] public override View FocusSearch(Android.Views.View focused, [GeneratedEnum] FocusSearchDirection direction) => base.FocusSearch(focused, direction);

        /// <summary>
        /// Calls the base implementation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete]
        public override IViewParent InvalidateChildInParent(int[] location, Rect dirty) => base.InvalidateChildInParent(location, dirty);

        /// <summary>
        /// Calls the base implementation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] public override void StartViewTransition(View view) => base.StartViewTransition(view);

        /// <summary>
        /// Calls the base implementation.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)] public override void UpdateViewLayout(View view, ViewGroup.LayoutParams @params) => base.UpdateViewLayout(view, @params);

        /// <summary>
        /// Disposes the rendering thread and the view.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The rendering thread is disposed before the view.
            mRenderer?.Dispose();
            base.Dispose(disposing);
        }
        #endregion Obsolete view methods

        #region Helper methods

        /// <summary>
        /// Gets the device resolution in pixels per inch.
        /// </summary>
        internal static float GetInitialDpi() => 96 * GetScaleFactor();

        /// <summary>
        /// The DPI is 96 times the scale; e.g. scale 3 gives 288.
        /// </summary>
        internal float GetDpi() => GetInitialDpi();

        /// <summary>
        /// Gets the device resolution scale factor.
        /// </summary>
        /// <returns></returns>
        internal static float GetScaleFactor()
        {
            // The scale is the density relative to 160; e.g. 480 gives 3.0 and 420 gives 2.625. A
            // zero or negative density falls back to 1.
            int dpiScale = Application.Context?.Resources?.Configuration?.DensityDpi ?? (int)Android.Content.Res.Resources.System.DisplayMetrics.DensityDpi;
            if (dpiScale > 0)
            {
                return dpiScale / 160f;
            }
            return 1; // fallback to a scale of 1
        }

        /// <summary>
        /// Gets Android DisplayMetrics
        /// </summary>
        /// <returns><see cref="Android.Util.DisplayMetrics"/></returns>
        internal static Android.Util.DisplayMetrics GetDisplayMetrics()
        {
            return Application.Context?.Resources?.DisplayMetrics ?? Android.Content.Res.Resources.System.DisplayMetrics;
        }
        #endregion

        /// <summary>Gets or sets a custom callout theme for the view.</summary>
        public CalloutStyle CalloutStyle
        {
            get => _calloutStyle;
            set
            {
                if (_calloutStyle != value)
                {
                    _calloutStyle = value;
                    if (_callout != null)
                    {
                        // A null style gives the callout a fresh default style, while this
                        // property keeps returning null.
                        _callout.CalloutStyle = value ?? new CalloutStyle();
                    }
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets the core view wrapped by this view.
        /// </summary>
        internal CoreGeoView CoreGeoView => _coreReference;

        #region ICoreCallback_GeoView_NavigationChanged implementation
        void ICoreCallback_GeoView_NavigationChanged.NavigationChanged(bool isNavigating)
        {
            // After a 50 ms delay the core is read again, because the isNavigating argument may
            // already be stale.
            async void notifyNavigationChanged()
            {
                // if a navigation completed, wait a frame then let subscribers know its done
                await System.Threading.Tasks.Task.Delay(50);

                var isInteractingOrNavigating = _coreReference.IsNavigating || _coreReference.IsInteracting;
                if (!isNavigating && !isInteractingOrNavigating)
                {
                    // NavigationCompleted needs both the callback flag and the current core state
                    // to be idle.
                    NavigationCompleted?.Invoke(this, EventArgs.Empty);
                }

                // Notify if IsNavigatingState has changed.
                if (_lastIsNavigatingState != isInteractingOrNavigating)
                {
                    OnPropertyChanged(nameof(IsNavigating));
                    // IsNavigating changes only when the combined navigating-or-interacting state
                    // flips, not on every callback.
                    _lastIsNavigatingState = isInteractingOrNavigating;
                }

                if (_coreReference.IsInteracting)
                {
                    CollapseAttribution();
                }
            }

            RunOnDispatcher(notifyNavigationChanged);
        }
        #endregion  

        #region ICoreCallback_GeoView_DrawStatusChanged implementation
        /// <summary>Occurs when draw status changes</summary>
        public event EventHandler<DrawStatusChangedEventArgs> DrawStatusChanged;

        void ICoreCallback_GeoView_DrawStatusChanged.DrawStatusChanged(CoreDrawStatus status)
        {
            // The status argument is ignored. RaiseDrawStatusChanged reads the current status and
            // drops repeats.
            RunOnDispatcher(RaiseDrawStatusChanged);
        }
        #endregion

        #region ICoreCallback_GeoView_LayerViewStateChanged implementation
        /// <summary>
        /// Occurs when the view state changes for a layer
        /// </summary>
        public event EventHandler<LayerViewStateChangedEventArgs> LayerViewStateChanged;

        void ICoreCallback_GeoView_LayerViewStateChanged.LayerViewStateChanged(CoreLayer coreLayer, CoreLayerViewState layerViewState)
        {
            // The handler is captured at callback time. Subscribers added before the dispatch runs
            // do not get this notification.
            var handler = LayerViewStateChanged;

            // Errors are logged at once on the callback thread. The error object is disposed when
            // logging is done.
            if (layerViewState.Status.HasFlag(CoreLayerViewStatus.Error))
            {
                using (var error = layerViewState.Error)
                {
                    if (error != null)
                    {
                        // A wrapper is created here only to name the layer type in the log.
                        var layer = Layer.CreateFromCore(coreLayer, null);

                        Trace.WriteLine("LayerViewState Error: " + layer?.GetType().Name
                                                                 + "\n\t" + error.Message,
                            "ArcGIS Maps SDK");
                    }
                }
            }

            void RaiseLayerViewStateChanged()
            {
                if (handler != null)
                {
                    // Layers this view cannot match are skipped without raising the event.
                    var layer = FindLayerByCoreLayer(coreLayer);
                    if (layer != null)
                    {
                        handler(this, new LayerViewStateChangedEventArgs(
                            layer,
                            LayerViewState.CreateFromCore(layerViewState)));
                    }
                }
            }

            RunOnDispatcher(RaiseLayerViewStateChanged);
        }

        /// <summary>
        /// Finds a layer with the given core layer.
        /// </summary>
        /// <param name="coreLayer">The core layer.</param>
        /// <returns></returns>
        internal abstract Layer FindLayerByCoreLayer(CoreLayer coreLayer);
        #endregion

        #region ICoreCallback_GeoView_SpatialReferenceChanged
        void ICoreCallback_GeoView_SpatialReferenceChanged.SpatialReferenceChanged()
        {
            // The cached reference is cleared under the lock, so the next read fetches it from the
            // core again.
            RuntimeLazy.Clear(out _spatialReference, out _spatialReferenceInitialized, _thisLock);
            OnPropertyChanged(nameof(SpatialReference));

            var handler = SpatialReferenceChanged;
            void Dispatch() => handler?.Invoke(this, EventArgs.Empty);
            RunOnDispatcher(Dispatch);
        }

        /// <summary>
        /// Raised when spatial reference of the view changes.
        /// </summary>
        public event EventHandler SpatialReferenceChanged;
        #endregion

        #region ICoreCallback_GeoView_ViewpointChanged implementation
        void ICoreCallback_GeoView_ViewpointChanged.ViewpointChanged()
        {
            RunOnDispatcher(OnRaiseViewpointChanged);
        }

        /// <summary>
        /// Raised when viewpoint is changed either by navigating interactively, programmatically, or by screen rotation/resize.
        /// </summary>
        /// <seealso cref="IGeoView.ViewpointChanged"/>
        /// <remarks><para>When navigating interactively, only a single viewpoint changed event will be raised
        /// for each completed navigation action. A navigation action is continuous pan/zoom/rotate gesture(s) terminated when all fingers or the mouse button is released.
        /// For programmatic navigation (e.g. using
        /// <see cref="IGeoView.SetViewpointAsync(Mapping.Viewpoint)"/>),
        /// the event will be raised at the end of each individual programmatic navigation event.
        /// When rotating or resizing the screen, the event will be raised at the end of every change that results
        /// in a change to the <see cref="IGeoView.GetCurrentViewpoint"/>.</para></remarks>
        public event EventHandler ViewpointChanged;

        /// <summary>
        /// The event is raised before the callout is repositioned.
        /// </summary>
        internal virtual void OnRaiseViewpointChanged()
        {
            ViewpointChanged?.Invoke(this, System.EventArgs.Empty);

            // Reposition the callout (if visible).
            ArrangeCallout();
        }

        /// <summary>
        /// Invokes the specified action on the view's dispatcher.
        /// </summary>
        /// <param name="action"></param>
        private void RunOnDispatcher(System.Action action)
        {
            Dispatcher.RunAsyncAction(action, false);
        }

        #endregion

        #region ICoreCallback_GeoView_AttributionChanged
        void ICoreCallback_GeoView_AttributionChanged.AttributionChanged()
        {
            // The attribution text changes on the UI thread. PropertyChanged is dispatched
            // separately.
            RunOnDispatcher(UpdateAttributionText);
            OnPropertyChanged(nameof(AttributionText));
        }
        #endregion

        #region ICoreCallback_GeoView_TimeExtentChanged implementation
        private bool _suppressTimeExtentChangedEvent;

        void ICoreCallback_GeoView_TimeExtentChanged.TimeExtentChanged()
        {
            // The TimeExtent setter sets this flag around its own core write, so its own write
            // keeps the new cache and raises PropertyChanged only once.
            if (_suppressTimeExtentChangedEvent)
                return;

            // Clear cached TimeExtent.
            lock (_thisLock)
            {
                _lazyTimeExtent = null;
                _lazyTimeExtentInitialized = false;
            }

            // Raise PropertyChanged
            OnPropertyChanged(nameof(TimeExtent));
        }
        #endregion

        #region Rendering.
        /// <summary>
        /// Exports an image of the current content of the view.
        /// </summary>
        public async Task<RuntimeImage> ExportImageAsync()
        {
            return RuntimeImage.CreateFromCore(await CoreGeoView.ExportImageAsync().AsTask<CoreImage>(), GetDpi());
        }

        internal void Initialize(CoreGeoView geoView)
        {
            if (IsInEditMode)
                return;

            // Cancel viewpoint operations when the view is detached.
            ViewDetachedFromWindow += (s, e) => CancelSetViewpointOperations();

            // Initialize event handlers.
            geoView.SetDrawRequestedCallback(this);

            // Wrappers are built from the core's current values before the change callbacks are
            // registered.
            InitializeDependencyProperties();

            geoView.SetDrawStatusChangedCallback(this);
            geoView.SetLayerViewStateChangedCallback(this);
            geoView.SetNavigationChangedCallback(this);
            geoView.SetSpatialReferenceChangedCallback(this);
            geoView.SetViewpointChangedCallback(this);
            geoView.SetAttributionChangedCallback(this);
            geoView.SetTimeExtentChangedCallback(this);

            _isInteractingResetTimer.Elapsed += IsInteractingResetTimer_Elapsed;
        }

        static GeoView()
        {
            // In design mode no graphics API is set, and s_GraphicAPIType stays at its default.
            if (DesignTime.IsDesignMode)
            {
                return;
            }

            #region Static properties
            // This must run before the graphics API is set on the core environment.
            ArcGISRuntimeEnvironment.OnBeforeFirstUseOfGeneratedWrapper();

            // Use OpenGL as the graphics API for the platform
            s_GraphicAPIType = CoreGraphicAPIType.OpenGL;
#endregion

            CoreArcGISRuntimeEnvironment.SetGraphicsAPI(s_GraphicAPIType);
        }
        #endregion  

        #region GraphicsOverlay rendering

        /// <summary>
        /// Updates when GraphicsOverlays change.
        /// </summary>

        public GraphicsOverlayCollection GraphicsOverlays
        {
            get => _graphicsOverlays;
            set
            {
                if (_graphicsOverlays != value)
                {
                    var old = _graphicsOverlays;
                    _graphicsOverlays = value;
                    OnGraphicsOverlaysPropertyChanged(this, value, old);
                }
            }
        }

        private GraphicsOverlayCollection _graphicsOverlays;

        private static void OnGraphicsOverlaysPropertyChanged(GeoView geoView, GraphicsOverlayCollection newGraphicsOverlays, GraphicsOverlayCollection oldGraphicsOverlays)
        {
            if (DesignTime.IsDesignMode || geoView.CoreGeoView == null)
                return;

            // While InitializeDependencyProperties runs, the collection came from the core itself,
            // so it is not written back.
            if (!geoView._initializingDependencyProperties)
                geoView.CoreGeoView.GraphicsOverlays = newGraphicsOverlays?.CoreReference;
            geoView.OnPropertyChanged(nameof(GraphicsOverlays));
        }

        #endregion GraphicsOverlay rendering

        #region Viewpoint API
        /// <summary>
        /// Returns an object describing the center point and rotation (Camera) of this view.
        /// </summary>
        /// <param name="viewpointType">The type of <see cref="Viewpoint"/> to be returned.</param>
        /// <seealso cref="SetViewpoint(Viewpoint)"/>
        /// <seealso cref="SetViewpointAsync(Viewpoint)"/>
        public Viewpoint GetCurrentViewpoint(ViewpointType viewpointType)
        {
            return Viewpoint.CreateFromCore(_coreReference?.GetCurrentViewpoint(viewpointType));
        }

        public abstract void CancelSetViewpointOperations();


        /// <summary>
        /// Wraps method.
        /// </summary>
        /// <param name="setViewpointAction"></param>
        /// <returns></returns>
        internal Task<bool> SetViewpoint_Internal(Func<CoreTask> setViewpointAction)
        {
            // cancel ongoing flick, since any programmatic viewpoint set should stop the interactive animation
            DeviceInteractionHandler?.CancelFlick();

            return setViewpointAction().AsTask<bool>();
        }

        /// <summary>
        /// Sets the <see cref="IGeoView"/>'s current viewpoint.
        /// </summary>
        /// <param name="viewpoint">Viewpoint for map navigation</param>
        /// <remarks>
        /// If you want to know when <see cref="SetViewpoint"/> is complete, <see cref="SetViewpointAsync(Mapping.Viewpoint,TimeSpan)"/> Task will be resolved when view navigation is completed.
        /// </remarks>
        /// <seealso cref="GetCurrentViewpoint(Mapping.ViewpointType)"/>
        /// <seealso cref="SetViewpointAsync(Mapping.Viewpoint)"/>
        /// <exception cref="System.ArgumentNullException"><paramref name="viewpoint"/> is <c>null</c>.</exception>
        public void SetViewpoint(Viewpoint viewpoint)
        {
            if (viewpoint == null)
            {
                throw new System.ArgumentNullException(nameof(viewpoint));
            }
            // Without a core view this does nothing. The async variants throw instead.
            _coreReference?.SetViewpoint(viewpoint.CoreViewpoint);
        }

        /// <summary>
        /// Sets the <see cref="IGeoView"/>'s current viewpoint.
        /// </summary>
        /// <param name="viewpoint">Viewpoint for map navigation</param>
        /// <returns>A cancellable future that resolves when navigation is complete.</returns>
        /// <seealso cref="GetCurrentViewpoint(Mapping.ViewpointType)"/>
        /// <seealso cref="SetViewpointAsync(Mapping.Viewpoint)"/>
        /// <exception cref="System.ArgumentNullException"><paramref name="viewpoint"/> is <c>null</c>.</exception>
        /// <exception cref="System.InvalidOperationException">The <see cref="IGeoView"/> has not yet been initialized. Do not call this method until the control has been loaded.</exception>
        public Task<bool> SetViewpointAsync(Viewpoint viewpoint)
        {
            if (viewpoint == null)
            {
                throw new System.ArgumentNullException(nameof(viewpoint));
            }
            if (_coreReference == null)
            {
                throw new InvalidOperationException("Cannot set viewpoint before view has initialized.");
            }
            return SetViewpoint_Internal(() => _coreReference.SetViewpointAsync(viewpoint.CoreViewpoint));
        }

        /// <summary>
        /// Sets the <see cref="IGeoView"/>'s current viewpoint.
        /// </summary>
        /// <param name="viewpoint">Viewpoint for map navigation</param>
        /// <param name="duration">The time the animation takes</param>
        /// <returns>A cancellable future that resolves when navigation is complete.</returns>
        /// <seealso cref="GetCurrentViewpoint(Mapping.ViewpointType)"/>
        /// <seealso cref="SetViewpointAsync(Mapping.Viewpoint)"/>
        /// <exception cref="System.ArgumentNullException"><paramref name="viewpoint"/> is <c>null</c>.</exception>
        /// <exception cref="System.InvalidOperationException">The <see cref="IGeoView"/> has not yet been initialized. Do not call this method until the control has been loaded.</exception>
        public Task<bool> SetViewpointAsync(Viewpoint viewpoint, TimeSpan duration)
        {
            if (viewpoint == null)
            {
                throw new System.ArgumentNullException(nameof(viewpoint));
            }
            if (_coreReference == null)
            {
                throw new InvalidOperationException("Cannot set viewpoint before view has initialized.");
            }
            // The duration goes to the core as float seconds; e.g. 1.5 s.
            return SetViewpoint_Internal(() => _coreReference.SetViewpointAsync(viewpoint.CoreViewpoint,
                (float)duration.TotalSeconds));
        }

        /// <summary>
        /// Sets the current viewpoint to a bookmark.
        /// </summary>
        /// <param name="bookmark">Source for viewpoint</param>
        /// <returns>A cancellable future that resolves when navigation is complete.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="bookmark"/> is <c>null</c>.</exception>
        /// <exception cref="System.InvalidOperationException">The <see cref="IGeoView"/> has not yet been initialized. Do not call this method until the control has been loaded.</exception>
        public Task<bool> SetBookmarkAsync(Bookmark bookmark)
        {
            if (bookmark == null)
            {
                throw new System.ArgumentNullException(nameof(bookmark));
            }
            if (_coreReference == null)
            {
                throw new InvalidOperationException("Cannot set bookmark before view has initialized.");
            }
            return SetViewpoint_Internal(() => _coreReference.SetBookmarkAsync(bookmark.CoreBookmark));
        }
        #endregion

        #region LayerViewState API

        /// <summary>
        /// Returns the view state for the specified layer from this <see cref="IGeoView"/>.
        /// </summary>
        /// <param name="layer">One of the layers in either the Map of this MapView or the OperationalLayers of this SceneView.</param>
        /// <returns>A <see cref="LayerViewState"/> object that has information about the state of a layer as it applies to this MapView or SceneView.</returns>
        /// <exception cref="System.ArgumentNullException"><paramref name="layer"/> is <c>null</c>.</exception>
        /// <seealso cref="LayerViewState"/>
        /// <seealso cref="LayerSceneProperties.SurfacePlacement"/>
        public LayerViewState GetLayerViewState(Layer layer)
        {
            if (layer == null)
            {
                throw new System.ArgumentNullException(nameof(layer));
            }
            return LayerViewState.CreateFromCore(_coreReference?.GetLayerViewState(layer.CoreLayer));
        }

        #endregion

        #region Identify API

        /// <summary>
        /// Identifies graphics at the given screen point.
        /// </summary>
        /// <param name="graphicsOverlay">The overlay to identify graphics from</param>
        /// <param name="screenPoint">The point to identify graphics at</param>
        /// <param name="tolerance">The tolerance around the point that will be used to identify the graphics</param>
        /// <param name="returnPopupsOnly">Whether or not to only return graphics that have popups defined</param>
        /// <remarks>Screen coordinates are DPI-dependent, such that an (x,y) pair identifies a different real-world position depending on the physical size of a virtual pixel on the device.</remarks>
        /// <seealso cref="IdentifyGraphicsOverlayAsync(GraphicsOverlay, PointF, double, bool, long)"/>
        /// <exception cref="System.ArgumentNullException"><paramref name="graphicsOverlay"/> is <c>null</c>.</exception>
        /// <exception cref="System.ArgumentNullException"><paramref name="screenPoint" /> is <c>null</c>.</exception>
        public async Task<IdentifyGraphicsOverlayResult> IdentifyGraphicsOverlayAsync(GraphicsOverlay graphicsOverlay, PointF screenPoint, double tolerance, bool returnPopupsOnly)
        {
            if (graphicsOverlay == null)
            {
                throw new System.ArgumentNullException(nameof(graphicsOverlay));
            }
            if (screenPoint == null)
            {
                throw new System.ArgumentNullException(nameof(screenPoint));
            }

            // ConfigureAwait(false): the result is not returned on the UI thread.
            return IdentifyGraphicsOverlayResult.CreateFromCore(await _coreReference.IdentifyGraphicsOverlay(graphicsOverlay.CoreGraphicsOverlay, TransformToDrawSurface(screenPoint), tolerance, returnPopupsOnly).AsTask<CoreIdentifyGraphicsOverlayResult>().ConfigureAwait(false));
        }

        /// <summary>
        /// Identifies graphics at the given screen point.
        /// </summary>
        /// <param name="graphicsOverlay">The overlay to identify graphics from</param>
        /// <param name="screenPoint">The point to identify graphics at</param>
        /// <param name="tolerance">The tolerance around the point that will be used to identify the graphics</param>
        /// <param name="returnPopupsOnly">Whether or not to only return graphics that have popups defined</param>
        /// <param name="maximumResults">The maximum number of results to be returned by the identify</param>
        /// <remarks>Screen coordinates are DPI-dependent, such that an (x,y) pair identifies a different real-world position depending on the physical size of a virtual pixel on the device.</remarks>
        /// <seealso cref="IdentifyGraphicsOverlayAsync(GraphicsOverlay, PointF, double, bool)"/>
        /// <exception cref="System.ArgumentNullException"><paramref name="graphicsOverlay"/> is <c>null</c>.</exception>
        /// <exception cref="System.ArgumentNullException"><paramref name="screenPoint" /> is <c>null</c>.</exception>
        public async Task<IdentifyGraphicsOverlayResult> IdentifyGraphicsOverlayAsync(GraphicsOverlay graphicsOverlay, PointF screenPoint, double tolerance, bool returnPopupsOnly, long maximumResults)
        {
            if (graphicsOverlay == null)
            {
                throw new System.ArgumentNullException(nameof(graphicsOverlay));
            }
            if (screenPoint == null)
            {
                throw new System.ArgumentNullException(nameof(screenPoint));
            }

            // maximumResults is narrowed to int. In an unchecked context, values above
            // int.MaxValue wrap.
            return IdentifyGraphicsOverlayResult.CreateFromCore(await _coreReference.IdentifyGraphicsOverlay(graphicsOverlay.CoreGraphicsOverlay, TransformToDrawSurface(screenPoint), tolerance, returnPopupsOnly, (int)maximumResults).AsTask<CoreIdentifyGraphicsOverlayResult>().ConfigureAwait(false));
        }

        /// <summary>
        /// Identifies graphics in all GraphicsOverlay objects of the GraphicsOverlays collection that are visible in this view.
        /// </summary>
        /// <param name="screenPoint">The point at which to identify <see cref="Graphic"/> objects</param>
        /// <param name="tolerance">The tolerance around the point that will be used to identify the <see cref="Graphic"/> objects</param>
        /// <param name="returnPopupsOnly">A boolean value indicating whether or not to only return <see cref="Graphic"/> objects that have <see cref="PopupDefinition"/> objects defined for them</param>
        /// <remarks>Screen coordinates are DPI-dependent, such that an (x,y) pair identifies a different real-world position depending on the physical size of a virtual pixel on the device.</remarks>
        /// <seealso cref="IdentifyGraphicsOverlaysAsync(PointF, double, bool, long)"/>
        /// <exception cref="System.ArgumentNullException"><paramref name="screenPoint" /> is <c>null</c>.</exception>
        public async Task<IReadOnlyList<IdentifyGraphicsOverlayResult>> IdentifyGraphicsOverlaysAsync(PointF screenPoint, double tolerance, bool returnPopupsOnly)
        {
            if (screenPoint == null)
            {
                throw new System.ArgumentNullException(nameof(screenPoint));
            }

            return new IdentifyGraphicsOverlayResultList(await _coreReference.IdentifyGraphicsOverlays(TransformToDrawSurface(screenPoint), tolerance, returnPopupsOnly).AsTask<CoreArray>().ConfigureAwait(false));
        }

        /// <summary>
        /// Identifies graphics in all GraphicsOverlay objects of the GraphicsOverlays collection that are visible in this view.
        /// </summary>
        /// <param name="screenPoint">The point at which to identify <see cref="Graphic"/> objects</param>
        /// <param name="tolerance">The tolerance around the point that will be used to identify the <see cref="Graphic"/> objects</param>
        /// <param name="returnPopupsOnly">A boolean value indicating whether or not to only return <see cref="Graphic"/> objects that have <see cref="PopupDefinition"/> objects defined for them</param>
        /// <param name="maximumResultsPerOverlay">The maximum number of results to be returned by each <see cref="GraphicsOverlay"/> in order to limit the number of returned <see cref="Graphic"/> objects</param>
        /// <remarks>Screen coordinates are DPI-dependent, such that an (x,y) pair identifies a different real-world position depending on the physical size of a virtual pixel on the device.</remarks>
        /// <seealso cref="IdentifyGraphicsOverlaysAsync(PointF, double, bool)"/>
        /// <exception cref="System.ArgumentNullException"><paramref name="screenPoint" /> is <c>null</c>.</exception>
        public async Task<IReadOnlyList<IdentifyGraphicsOverlayResult>> IdentifyGraphicsOverlaysAsync(PointF screenPoint, double tolerance, bool returnPopupsOnly, long maximumResultsPerOverlay)
        {
            if (screenPoint == null)
            {
                throw new System.ArgumentNullException(nameof(screenPoint));
            }

            return new IdentifyGraphicsOverlayResultList(await _coreReference.IdentifyGraphicsOverlays(TransformToDrawSurface(screenPoint), tolerance, returnPopupsOnly, (int)maximumResultsPerOverlay).AsTask<CoreArray>().ConfigureAwait(false));
        }

        /// <summary>
        /// Identify the elements contained in <paramref name="layer"/> at the specified screen <paramref name="screenPoint"/>.
        /// </summary>
        /// <param name="layer">A layer to select elements from</param>
        /// <param name="screenPoint">A point at which to identify the elements. Screen coordinates are DPI-dependent, such that vertex (x,y) identifies a different world location depending on the device</param>
        /// <param name="tolerance">A maximum distance in screen pixels from the specified screenPoint for identifying elements</param>
        /// <param name="returnPopupsOnly">Determines if this method only returns elements with popups</param>
        /// <remarks>Returns an type <see cref="IdentifyLayerResult"/> object used wrap the identified elements, any sublayer results</remarks>
        /// <seealso cref="IdentifyLayerAsync(Layer, PointF, double, bool, long)"/>
        /// <exception cref="System.ArgumentNullException"><paramref name="layer"/> is <c>null</c>.</exception>
        /// <exception cref="System.ArgumentNullException"><paramref name="screenPoint" /> is <c>null</c>.</exception>
        public Task<IdentifyLayerResult> IdentifyLayerAsync(Layer layer, PointF screenPoint, double tolerance, bool returnPopupsOnly)
        {
            return IdentifyLayerInternal(layer, screenPoint, tolerance, returnPopupsOnly, System.Threading.CancellationToken.None);
        }


        /// <summary>
        /// Identify the elements contained in <paramref name="layer"/> at the specified screen <paramref name="screenPoint"/>.
        /// </summary>
        /// <param name="layer">A layer to select elements from</param>
        /// <param name="screenPoint">A point at which to identify the elements. Screen coordinates are DPI-dependent, such that vertex (x,y) identifies a different world location depending on the device</param>
        /// <param name="tolerance">A maximum distance in screen pixels from the specified <paramref name="screenPoint"/> for identifying elements</param>
        /// <param name="returnPopupsOnly">Determines if this method only returns elements with popups</param>
        /// <param name="cancellationToken">A token used to cancel this method before completion</param>
        /// <remarks>Returns an type <see cref="IdentifyLayerResult"/> object used wrap the identified elements, any sublayer results</remarks>
        /// <seealso cref="IdentifyLayerAsync(Layer, PointF, double, bool, long)"/>
        /// <exception cref="System.ArgumentNullException"><paramref name="layer"/> is <c>null</c>.</exception>
        /// <exception cref="System.ArgumentNullException"><paramref name="screenPoint" /> is <c>null</c>.</exception>
        public Task<IdentifyLayerResult> IdentifyLayerAsync(Layer layer, PointF screenPoint, double tolerance, bool returnPopupsOnly, System.Threading.CancellationToken cancellationToken)
        {
            return IdentifyLayerInternal(layer, screenPoint, tolerance, returnPopupsOnly, cancellationToken);
        }

        private async Task<IdentifyLayerResult> IdentifyLayerInternal(Layer layer, PointF screenPoint, double tolerance, bool returnPopupsOnly, System.Threading.CancellationToken cancellationToken)
        {
            if (layer == null)
            {
                throw new System.ArgumentNullException(nameof(layer));
            }
            if (screenPoint == null)
            {
                throw new System.ArgumentNullException(nameof(screenPoint));
            }

            return IdentifyLayerResult.CreateFromCore(await _coreReference.IdentifyLayer(layer.CoreLayer, TransformToDrawSurface(screenPoint), tolerance, returnPopupsOnly).AsTask<CoreIdentifyLayerResult>(cancellationToken).ConfigureAwait(false));
        }

        /// <summary>
        /// Identify the elements contained in <paramref name="layer"/> at the specified screen <paramref name="screenPoint"/>.
        /// </summary>
        /// <param name="layer">A layer to select elements from</param>
        /// <param name="screenPoint">A point at which to identify the elements. Screen coordinates are DPI-dependent, such that vertex (x,y) identifies a different world location depending on the device</param>
        /// <param name="tolerance">A maximum distance in screen pixels from the specified screenPoint for identifying elements</param>
        /// <param name="returnPopupsOnly">Determines if this method only returns elements with popups</param>
        /// <param name="maximumResults">The maximum number of results to be returned by the identify method.</param>
        /// <remarks>Returns an type <see cref="Mapping.IdentifyLayerResult"/> object used wrap the identified elements, any sublayer results</remarks>
        /// <seealso cref="IdentifyLayerAsync(Layer, PointF, double, bool)"/>
        /// <exception cref="System.ArgumentNullException"><paramref name="layer"/> is <c>null</c>.</exception>
        /// <exception cref="System.ArgumentNullException"><paramref name="screenPoint" /> is <c>null</c>.</exception>
        public Task<IdentifyLayerResult> IdentifyLayerAsync(Layer layer, PointF screenPoint, double tolerance, bool returnPopupsOnly, long maximumResults)
        {
            return IdentifyLayerInternal(layer, screenPoint, tolerance, returnPopupsOnly, maximumResults, System.Threading.CancellationToken.None);
        }

        /// <summary>
        /// Identify the elements contained in <paramref name="layer"/> at the specified screen <paramref name="screenPoint"/>.
        /// </summary>
        /// <param name="layer">A layer to select elements from</param>
        /// <param name="screenPoint">A point at which to identify the elements. Screen coordinates are DPI-dependent, such that vertex (x,y) identifies a different world location depending on the device</param>
        /// <param name="tolerance">A maximum distance in screen pixels from the specified screenPoint for identifying elements</param>
        /// <param name="returnPopupsOnly">Determines if this method only returns elements with popups</param>
        /// <param name="maximumResults">The maximum number of results to be returned by the identify method.</param>
        /// <param name="cancellationToken">A token used to cancel this method before completion</param>
        /// <remarks>Returns an type <see cref="IdentifyLayerResult"/> object used wrap the identified elements, any sublayer results</remarks>
        /// <seealso cref="IdentifyLayerAsync(Layer, PointF, double, bool)"/>
        /// <exception cref="System.ArgumentNullException"><paramref name="layer"/> is <c>null</c>.</exception>
        /// <exception cref="System.ArgumentNullException"><paramref name="screenPoint" /> is <c>null</c>.</exception>
        public Task<IdentifyLayerResult> IdentifyLayerAsync(Layer layer, PointF screenPoint, double tolerance, bool returnPopupsOnly, long maximumResults, System.Threading.CancellationToken cancellationToken)
        {
            return IdentifyLayerInternal(layer, screenPoint, tolerance, returnPopupsOnly, maximumResults, cancellationToken);
        }

        private async Task<IdentifyLayerResult> IdentifyLayerInternal(Layer layer, PointF screenPoint, double tolerance, bool returnPopupsOnly, long maximumResults, System.Threading.CancellationToken cancellationToken)
        {
            if (layer == null)
            {
                throw new System.ArgumentNullException(nameof(layer));
            }
            if (screenPoint == null)
            {
                throw new System.ArgumentNullException(nameof(screenPoint));
            }

            return IdentifyLayerResult.CreateFromCore(await _coreReference.IdentifyLayer(layer.CoreLayer, TransformToDrawSurface(screenPoint), tolerance, returnPopupsOnly, (int)maximumResults).AsTask<CoreIdentifyLayerResult>(cancellationToken).ConfigureAwait(false));
        }

        /// <summary>
        /// Identify the elements contained in all Layer objects in <see cref="Map.OperationalLayers"/> collection at the specified screen <paramref name="screenPoint"/>.
        /// </summary>
        /// <param name="screenPoint">A point at which to identify the elements. Screen coordinates are DPI-dependent, such that vertex (x,y) identifies a different world location depending on the device</param>
        /// <param name="tolerance">A maximum distance in screen pixels from the specified screenPoint for identifying elements</param>
        /// <param name="returnPopupsOnly">Determines if this method only returns elements with popups</param>
        /// <remarks>Returns a read only list of <see cref="Mapping.IdentifyLayerResult"/> objects used wrap the identified elements, any sublayer results. This list will have the same number of results as the count of layers identified. It will be zero in the case of no results.</remarks>
        /// <seealso cref="IdentifyLayersAsync(PointF, double, bool, long)"/>
        /// <exception cref="System.ArgumentNullException"><paramref name="screenPoint" /> is <c>null</c>.</exception>
        public Task<IReadOnlyList<IdentifyLayerResult>> IdentifyLayersAsync(PointF screenPoint, double tolerance, bool returnPopupsOnly)
        {
            return IdentifyLayersInternal(screenPoint, tolerance, returnPopupsOnly, System.Threading.CancellationToken.None);
        }

        /// <summary>
        /// Identify the elements contained in all Layer objects in <see cref="Map.OperationalLayers"/> collection at the specified screen <paramref name="screenPoint"/>.
        /// </summary>
        /// <param name="screenPoint">A point at which to identify the elements. Screen coordinates are DPI-dependent, such that vertex (x,y) identifies a different world location depending on the device</param>
        /// <param name="tolerance">A maximum distance in screen pixels from the specified screenPoint for identifying elements</param>
        /// <param name="returnPopupsOnly">Determines if this method only returns elements with popups</param>
        /// <param name="cancellationToken">A token used to cancel this method before completion</param>
        /// <remarks>Returns a read only list of <see cref="Mapping.IdentifyLayerResult"/> objects used wrap the identified elements, any sublayer results. This list will have the same number of results as the count of layers identified. It will be zero in the case of no results.</remarks>
        /// <seealso cref="IdentifyLayersAsync(PointF, double, bool, long)"/>
        /// <exception cref="System.ArgumentNullException"><paramref name="screenPoint" /> is <c>null</c>.</exception>
        public Task<IReadOnlyList<IdentifyLayerResult>> IdentifyLayersAsync(PointF screenPoint, double tolerance, bool returnPopupsOnly, System.Threading.CancellationToken cancellationToken)
        {
            return IdentifyLayersInternal(screenPoint, tolerance, returnPopupsOnly, cancellationToken);
        }

        private async Task<IReadOnlyList<IdentifyLayerResult>> IdentifyLayersInternal(PointF screenPoint, double tolerance, bool returnPopupsOnly, System.Threading.CancellationToken cancellationToken)
        {
            if (screenPoint == null)
            {
                throw new System.ArgumentNullException(nameof(screenPoint));
            }

            return new IdentifyLayerResultList(await _coreReference.IdentifyLayers(TransformToDrawSurface(screenPoint), tolerance, returnPopupsOnly).AsTask<CoreArray>(cancellationToken).ConfigureAwait(false));
        }

        /// <summary>
        /// Identify the elements contained in all Layer objects in <see cref="Map.OperationalLayers"/> collection at the specified screen <paramref name="screenPoint"/>.
        /// </summary>
        /// <param name="screenPoint">A point at which to identify the elements. Screen coordinates are DPI-dependent, such that vertex (x,y) identifies a different world location depending on the device</param>
        /// <param name="tolerance">A maximum distance in screen pixels from the specified screenPoint for identifying elements</param>
        /// <param name="returnPopupsOnly">Determines if this method only returns elements with popups</param>
        /// <param name="maximumResultsPerLayer">The maximum number of results to be returned by the identify method for each <see cref="Layer"/>.</param>
        /// <remarks>Returns a read only list of <see cref="Mapping.IdentifyLayerResult"/> objects used wrap the identified elements, any sublayer results. This list will have the same number of results as the count of layers identified. It will be zero in the case of no results.</remarks>
        /// <seealso cref="IdentifyLayersAsync(PointF, double, bool)"/>
        /// <exception cref="System.ArgumentNullException"><paramref name="screenPoint" /> is <c>null</c>.</exception>
        public Task<IReadOnlyList<IdentifyLayerResult>> IdentifyLayersAsync(PointF screenPoint, double tolerance, bool returnPopupsOnly, long maximumResultsPerLayer)
        {
            return IdentifyLayersInternal(screenPoint, tolerance, returnPopupsOnly, maximumResultsPerLayer, System.Threading.CancellationToken.None);
        }

        /// <summary>
        /// Identify the elements contained in all Layer objects in <see cref="Map.OperationalLayers"/> collection at the specified screen <paramref name="screenPoint"/>.
        /// </summary>
        /// <param name="screenPoint">A point at which to identify the elements. Screen coordinates are DPI-dependent, such that vertex (x,y) identifies a different world location depending on the device</param>
        /// <param name="tolerance">A maximum distance in screen pixels from the specified screenPoint for identifying elements</param>
        /// <param name="returnPopupsOnly">Determines if this method only returns elements with popups</param>
        /// <param name="maximumResultsPerLayer">The maximum number of results to be returned by the identify method for each <see cref="Layer"/>.</param>
        /// <param name="cancellationToken">A token used to cancel this method before completion</param>
        /// <remarks>Returns a read only list of <see cref="Mapping.IdentifyLayerResult"/> objects used wrap the identified elements, any sublayer results. This list will have the same number of results as the count of layers identified. It will be zero in the case of no results.</remarks>
        /// <seealso cref="IdentifyLayersAsync(PointF, double, bool)"/>
        /// <exception cref="System.ArgumentNullException"><paramref name="screenPoint" /> is <c>null</c>.</exception>
        public Task<IReadOnlyList<IdentifyLayerResult>> IdentifyLayersAsync(PointF screenPoint, double tolerance, bool returnPopupsOnly, long maximumResultsPerLayer, System.Threading.CancellationToken cancellationToken)
        {
            return IdentifyLayersInternal(screenPoint, tolerance, returnPopupsOnly, maximumResultsPerLayer, cancellationToken);
        }

        private async Task<IReadOnlyList<IdentifyLayerResult>> IdentifyLayersInternal(PointF screenPoint, double tolerance, bool returnPopupsOnly, long maximumResultsPerLayer, System.Threading.CancellationToken cancellationToken)
        {
            if (screenPoint == null)
            {
                throw new System.ArgumentNullException(nameof(screenPoint));
            }

            return new IdentifyLayerResultList(await _coreReference.IdentifyLayers(TransformToDrawSurface(screenPoint), tolerance, returnPopupsOnly, (int)maximumResultsPerLayer).AsTask<CoreArray>(cancellationToken).ConfigureAwait(false));
        }

        #endregion

        #region helpers

        /// <summary>
        /// Transforms a screen point <see cref="PointF"/> to a <see cref="CoreCoordinate2D"/>.
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        internal CoreCoordinate2D TransformToDrawSurface(PointF p)
        {
            return TransformToDrawSurface(p.X, p.Y);
        }

        /// <summary>
        /// Transforms a screen x/y-values to a <see cref="CoreCoordinate2D"/>.
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        internal CoreCoordinate2D TransformToDrawSurface(double x, double y)
        {
            // Screen values pass through unchanged in view pixels, with no scaling.
            return new CoreCoordinate2D() { X = x, Y = y };
        }

        /// <summary>
        /// Maps screen point to the current map location.
        /// </summary>
        /// <param name="corePoint"></param>
        /// <returns></returns>
        internal PointF TransformFromDrawSurface(CoreCoordinate2D corePoint)
        {
            return new PointF((float)corePoint.X, (float)corePoint.Y);
        }

        internal CoreCoordinate2D GetCenterOfView()
        {
            var size = GetCoreViewSize();
            // For example, 1080 by 1920 gives (540, 960).
            return TransformToDrawSurface(size.Width / 2.0, size.Height / 2.0);
        }

        #endregion helpers

        #region GeometryEditor helpers

        /// <summary>
        /// Cancel any ongoing geometry editor operation.
        /// </summary>
        internal void GeometryEditorInteractionCancel()
        {
            CoreGeoView?.GeometryEditorInteractionCancel();
        }

        /// <summary>
        /// Update the geometry editor drag end operation with the given screen location.
        /// </summary>
        /// <param name="screenPoint">The new screen location.</param>
        internal void GeometryEditorInteractionDragEnd(PointF screenPoint)
        {
            CoreGeoView?.GeometryEditorInteractionDragEnd(TransformToDrawSurface(screenPoint));
        }

        /// <summary>
        /// Update the geometry editor drag move operation with the given screen location.
        /// </summary>
        /// <param name="screenPoint">The new screen location.</param>
        internal void GeometryEditorInteractionDragMove(PointF screenPoint)
        {
            CoreGeoView?.GeometryEditorInteractionDragMove(TransformToDrawSurface(screenPoint));
        }

        /// <summary>
        /// Start a geometry editor drag operation at the given screen location with the given device type.
        /// </summary>
        /// <param name="screenPoint">The screen location.</param>
        /// <param name="deviceType">The device type.</param>
        /// <returns>True if a drag operation was able to be started</returns>
        internal bool GeometryEditorInteractionDragStart(PointF screenPoint, DeviceType deviceType)
        {
            // Without a core view this returns false, so no drag starts and the map navigates.
            return CoreGeoView?.GeometryEditorInteractionDragStart(TransformToDrawSurface(screenPoint), deviceType) ?? false;
        }

        /// <summary>
        /// Dispatch a tap on the geometry editor operation for a given device type at a given screen point.
        /// </summary>
        /// <param name="screenPoint">The screen location.</param>
        /// <param name="deviceType">The device type.</param>
        /// <returns>True if the tap was handled by the GeometryEditor</returns>
        internal bool GeometryEditorInteractionTap(PointF screenPoint, DeviceType deviceType)
        {
            return CoreGeoView?.GeometryEditorInteractionTap(TransformToDrawSurface(screenPoint), deviceType) ?? false;
        }

        /// <summary>
        /// Pass on a mouse move to the geometry editor with the given position and device type.
        /// </summary>
        /// <param name="screenPoint">The new screen location.</param>
        /// <param name="deviceType">The device type.</param>
        internal void GeometryEditorInteractionMouseMove(PointF screenPoint, DeviceType deviceType)
        {
            CoreGeoView?.GeometryEditorInteractionMouseMove(TransformToDrawSurface(screenPoint), deviceType);
        }

        /// <summary>
        /// Pass on a mouse exit to the geometry editor.
        /// </summary>
        internal void GeometryEditorInteractionMouseExit()
        {
            CoreGeoView?.GeometryEditorInteractionMouseExit();
        }

        #endregion

        #region IsInteracting helpers

        internal void SetIsInteracting(bool isInteracting, bool autoReset = false)
        {
            // Any pending auto-reset is stopped first, so it cannot clear the state set by this
            // call.
            _isInteractingResetTimer.Stop();

            if (isInteracting)
            {
                _coreReference.IsInteracting = true;
                if (autoReset)
                {
                    _isInteractingResetTimer.Start();
                }  
            }
            else
            {
                _coreReference.IsInteracting = false;
            }
        }

        internal void IsInteractingResetTimer_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Elapsed runs on a thread-pool thread. Enabled is false if SetIsInteracting stopped
            // the timer after this tick was queued, and then nothing is reset.
            if (_isInteractingResetTimer.Enabled)
            {
                _isInteractingResetTimer.Stop();
                // The timer can fire after the core view is disposed, so its state is not touched
                // then.
                if (!_coreReference.IsDisposed)
                {
                    _coreReference.IsInteracting = false;
                }
            }
        }
        #endregion

        private bool _initializingDependencyProperties;

        private bool _lazySketchOverlayInitialized;
        private GraphicsOverlay _lazySketchOverlay;

        #region INotifyPropertyChanged

        private PropertyChangedEventHandler _propertyChanged;

        #endregion

        private SpatialReference _spatialReference;

        #region IGeoView

        private bool _spatialReferenceInitialized;

        private EventHandler<IGeoViewInputEventArgs> _geoViewDoubleTapped;
        private EventHandler<IGeoViewInputEventArgs> _geoViewTapped;
        private EventHandler<IGeoViewInputEventArgs> _geoViewDragCompleted;

        /// <summary>
        /// A GeoView-specific implementation of the IGeoView interface's GeoViewDoubleTapped event.
        /// Raised after a double tap or double click on this GeoView.
        /// </summary>
        /// <seealso cref="GeoViewDoubleTapped">GeoViewDoubleTapped Event</seealso>
        event EventHandler<IGeoViewInputEventArgs> IGeoView.GeoViewDoubleTapped
        {
            add
            {
                _geoViewDoubleTapped += value;
            }
            remove
            {
                _geoViewDoubleTapped -= value;
            }
        }

        /// <summary>
        /// A GeoView-specific implementation of the IGeoView interface's GeoViewTapped event.
        /// Raised after a single tap or click on this GeoView.
        /// </summary>
        /// <seealso cref="GeoViewTapped">GeoViewTapped Event</seealso>
        event EventHandler<IGeoViewInputEventArgs> IGeoView.GeoViewTapped
        {
            add
            {
                _geoViewTapped += value;
            }
            remove
            {
                _geoViewTapped -= value;
            }
        }

        /// <summary>
        /// A GeoView-specific implementation of the IGeoView interface's DragCompleted event.
        /// Raised when dragging this GeoView has finished.
        /// </summary>
        /// <seealso cref="DragCompleted">DragCompleted Event</seealso>
        event EventHandler<IGeoViewInputEventArgs> IGeoView.DragCompleted
        {
            add
            {
                _geoViewDragCompleted += value;
            }
            remove
            {
                _geoViewDragCompleted -= value;
            }
        }

        private void InitializeDependencyProperties()
        {
            _initializingDependencyProperties = true; // To avoid re-entrant call to _coreReference.SetGraphicsOverlays when this property is initialized.
            GraphicsOverlays = GraphicsOverlayCollection.CreateFromCore(_coreReference.GraphicsOverlays, System.Threading.SynchronizationContext.Current) ?? new GraphicsOverlayCollection();
            SelectionProperties = SelectionProperties.CreateFromCore(_coreReference.SelectionProperties);
            Labeling = ViewLabelProperties.CreateFromCore(_coreReference.Labeling);
            _initializingDependencyProperties = false;
        }

        /// <summary>
        /// Acquires a <see cref="GraphicsOverlay">GraphicsOverlay</see> for the purposes of sketching on this <see cref="GeoView">GeoView</see>.
        /// </summary>
        internal GraphicsOverlay SketchOverlay
        {
            // The wrapper is created on first read, under the lock.
            get => RuntimeLazy.Get(ref _lazySketchOverlay, ref _lazySketchOverlayInitialized, _thisLock, _coreReference,
                c => GraphicsOverlay.CreateFromCore(c.SketchOverlay));
            set
            {
                lock (_thisLock)
                {
                    // The core and the cache change together under the lock, so readers never see
                    // them out of step.
                    _coreReference.SketchOverlay = value?.CoreGraphicsOverlay;
                    _lazySketchOverlay = value;
                    _lazySketchOverlayInitialized = true;
                }
            }
        }

        internal void RefreshSketchOverlay()
        {
            lock (_thisLock)
            {
                // The next read builds a new wrapper from the core.
                _lazySketchOverlay = null;
                _lazySketchOverlayInitialized = false;
            }
        }

        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add => _propertyChanged += value;
            remove => _propertyChanged -= value;
        }

        internal void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            void Dispatch()
            {
                _propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
            // PropertyChanged is always raised through the dispatcher.
            RunOnDispatcher(Dispatch);
        }

        /// <summary>
        /// Gets or sets if attribution text is visible.
        /// </summary>
        public bool IsAttributionTextVisible
        {
            get => _coreReference.IsAttributionTextVisible;
            set
            {
                // Only a real change updates the view and raises PropertyChanged.
                if (_coreReference.IsAttributionTextVisible != value)
                {
                    _coreReference.IsAttributionTextVisible = value;
                    ApplyAttributionVisibilityToView();
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// Gets the attribution text.
        /// </summary>
        public string AttributionText => CoreGeoView.AttributionText;

        /// <summary>
        /// Gets the spatial reference for this view.
        /// </summary>
        public SpatialReference SpatialReference => RuntimeLazy.Get(ref _spatialReference, ref _spatialReferenceInitialized, _thisLock, _coreReference,
            c => SpatialReference.CreateFromCore(c.SpatialReference));

        /// <summary>
        /// Gets a value indicating if wrap around is enabled. 
        /// </summary>
        /// <remarks>The map/scene wraps around the dateline when it includes two copies of the worlds basemap displayed side by side.
        /// This will occur at larger zoom scales and allow users to pan continuously between each edge of the dateline.</remarks>
        public bool IsWrapAroundEnabled => _coreReference.IsWrapAroundEnabled;

        /// <summary>
        /// Gets a bool value that indicates whether the GeoView is currently navigating or is in the process of
        /// navigating as a result of setting viewpoint, panning, rotating, zooming, identifying (interactive only) or flicking.
        /// </summary>
        /// <seealso cref="IGeoView.NavigationCompleted">IGeoView.NavigationCompleted</seealso>
        public bool IsNavigating => _coreReference != null && (_coreReference.IsNavigating || _coreReference.IsInteracting);

        /// <summary>
        /// Event raised when the geoview is done navigating. This will only be raised once for each navigation event, and not at each movement/rotation.
        /// </summary>
        /// <seealso cref="IGeoView.NavigationCompleted">IGeoView.NavigationCompleted</seealso>
        public event EventHandler NavigationCompleted;

        /// <summary>Gets the current rendering status of the view.</summary>
        public DrawStatus DrawStatus => (DrawStatus)_coreReference.DrawStatus;

        #endregion

        #region Padding methods

        /// <summary>
        /// Sets the insets of the view's safe area.
        /// </summary>
        /// <param name="left">The left padding inset</param>
        /// <param name="top">The top padding inset</param>
        /// <param name="right">The right padding inset</param>
        /// <param name="bottom">The bottom padding inset</param>
        public void SetViewInsets(int left, int top, int right, int bottom)
        {
            // The raw values also pad the attribution bar, and UpdateViewInsets scales them for
            // the core.
            _viewInsetsLeft = left;
            _viewInsetsTop = top;
            _viewInsetsRight = right;
            _viewInsetsBottom = bottom;

            UpdateViewInsets();
        }

        private int _viewInsetsLeft;
        private int _viewInsetsTop;
        private int _viewInsetsRight;
        private int _viewInsetsBottom;

        /// <summary>
        /// Gets the left padding inset
        /// </summary>
        public int ViewInsetsLeft => _viewInsetsLeft;

        /// <summary>
        /// Gets the top padding inset
        /// </summary>
        public int ViewInsetsTop => _viewInsetsTop;

        /// <summary>
        /// Gets the right padding inset
        /// </summary>
        public int ViewInsetsRight => _viewInsetsRight;

        /// <summary>
        /// Gets the bottom padding inset
        /// </summary>
        public int ViewInsetsBottom => _viewInsetsBottom;

        private void UpdateViewInsets()
        {
            double scaleFactor = GetScaleFactor();
            // The core gets each inset divided by the scale factor; e.g. 30 at scale 3 becomes 10.
            var left = _viewInsetsLeft / scaleFactor;
            var top = _viewInsetsTop / scaleFactor;
            var right = _viewInsetsRight / scaleFactor;
            var bottom = _viewInsetsBottom / scaleFactor;

            if (_attributionView != null)
            {
                // The attribution bar sits at the bottom, so it takes the left, right and bottom
                // insets but never the top.
                _attributionView.SetPadding(_viewInsetsLeft, 0, _viewInsetsRight, _viewInsetsBottom);
            }

            // CoreInsets take left, right, top, bottom, unlike SetViewInsets. The bottom includes
            // the attribution height, so content stays above the attribution bar. Negative values
            // are clamped to 0. Only map views receive the insets.
            var safeAreaInsets = new CoreInsets(Math.Max(0, left), Math.Max(0, right), Math.Max(0, top), Math.Max(0, GetAttributionHeight() + bottom));

            if (CoreGeoView is CoreMapView view)
            {
                view.ViewInsets = safeAreaInsets;
            }
        }

        /// <summary>
        /// Height divided by scale; e.g. 60 px at scale 3 gives 20. It is 0 while hidden or before
        /// the first layout.
        /// </summary>
        private double GetAttributionHeight()
        {
            // The attribution text will be 0 in the case it isn't visible or may not be sized yet.
            return IsAttributionTextVisible ? (_poweredByEsriTextView?.Height ?? 0) / GetScaleFactor() : 0;
        }
        #endregion

        #region TimeExtent

        private TimeExtent _lazyTimeExtent;
        private bool _lazyTimeExtentInitialized;

        /// <summary>
        /// Gets or sets the active TimeExtent.
        /// </summary>
        /// <remarks>
        /// This value is used to filter the amount of data that is displayed from layers that
        /// are wired up to a dataset with time on a map or scene.
        /// </remarks>
        /// <seealso cref="Esri.ArcGISRuntime.TimeExtent"/>
        public TimeExtent TimeExtent
        {
            get => RuntimeLazy.Get(ref _lazyTimeExtent, ref _lazyTimeExtentInitialized, _thisLock, _coreReference,
                c => TimeExtent.CreateFromCore(c.TimeExtent));
            set
            {
                var changed = false;
                lock (_thisLock)
                {
                    // Until the first read or write, the value is always written to the core, even
                    // if it matches.
                    if (!_lazyTimeExtentInitialized || _lazyTimeExtent != value)
                    {
                        // The flag makes TimeExtentChanged ignore the callback caused by this
                        // write. Otherwise the cache just set here would be cleared.
                        _suppressTimeExtentChangedEvent = true;
                        _coreReference.TimeExtent = value?.CoreTimeExtent;
                        _suppressTimeExtentChangedEvent = false;
                        _lazyTimeExtent = value;
                        _lazyTimeExtentInitialized = true;
                        changed = true;
                    }
                }
                if (changed)
                {
                    OnPropertyChanged();
                }
            }
        }
        #endregion

        #region SelectionProperties

        private SelectionProperties _lazySelectionProperties;
        private bool _lazySelectionPropertiesInitialized;

        /// <summary>
        /// Gets or sets the SelectionProperties for the view.
        /// </summary>
        public SelectionProperties SelectionProperties
        {
            get => RuntimeLazy.Get(ref _lazySelectionProperties, ref _lazySelectionPropertiesInitialized, _thisLock, CoreGeoView,
                c => SelectionProperties.CreateFromCore(c.SelectionProperties));
            set
            {
                var changed = false;
                lock (_thisLock)
                {
                    if (!_lazySelectionPropertiesInitialized || _lazySelectionProperties != value)
                    {
                        // The same guard: during initialization the value came from the core, so
                        // it is not pushed back.
                        if (!_initializingDependencyProperties)
                        {
                            // Null writes a fresh default object to the core, while the cached
                            // value stays null.
                            CoreGeoView.SelectionProperties = value?.CoreSelectionProperties ?? new CoreSelectionProperties();
                        }
                        _lazySelectionProperties = value;
                        _lazySelectionPropertiesInitialized = true;
                        changed = true;
                    }
                }
                if (changed)
                {
                    OnPropertyChanged();
                }
            }
        }

        #endregion

        #region ViewLabelProperties

        private ViewLabelProperties _lazyViewLabelProperties;

        /// <summary>
        /// Gets or sets the ViewLabelProperties for the view.
        /// </summary>
        public ViewLabelProperties Labeling
        {
            get => RuntimeLazy.GetNonNull(ref _lazyViewLabelProperties, _thisLock, _coreReference,
                c => ViewLabelProperties.CreateFromCore(c.Labeling));
            set
            {
                var changed = false;
                lock (_thisLock)
                {
                    // Together these checks come down to a reference inequality. Null writes a
                    // default object to the core.
                    if ((_lazyViewLabelProperties == null && value != null) || _lazyViewLabelProperties != value)
                    {
                        _coreReference.Labeling = value?.CoreViewLabelProperties ?? new CoreViewLabelProperties();
                        _lazyViewLabelProperties = value;
                        changed = true;
                    }
                }
                if (changed)
                {
                    OnPropertyChanged();
                }
            }
        }
        #endregion

        internal CoreDevice CoreDevice => mRenderer?.CoreDevice;

        #region OnSurfaceSizeChanged and ResizeRenderSurface

        /// <summary>
        /// Updates rendering surface size if appropriate after the GeoView size changes.
        /// </summary>
        /// <param name="oldWidth">Width before size change</param>
        /// <param name="oldHeight">Height before size change</param>
        /// <param name="newWidth">Width after size change</param>
        /// <param name="newHeight">Height after size change</param>
        /// <param name="notifyResizeCompleteCallback">Callback invoked after rendering surface resize has been scheduled.</param>
        internal void OnSurfaceSizeChanged(double oldWidth, double oldHeight, double newWidth, double newHeight, Action notifyResizeCompleteCallback = null)
        {
            // Handle initial size setting
            if (oldWidth == 0 && oldHeight == 0 && _resizeDelayTimer == null)
            {
                // The first size is applied at once. Later changes are debounced by the timer
                // below.
                ResizeSurface(newWidth, newHeight);
                return;
            }

            // Stop and nullify the current timer if there is one, in order to reschedule it
            if (_resizeDelayTimer != null)
            {
                _resizeDelayTimer.Stop();
                _resizeDelayTimer = null;
                // With the timer cleared, the recursive call always takes the else branch and
                // starts a new 0.2 s timer. Continuous resizing keeps postponing the resize, and
                // only the latest size and callback are used. Earlier callbacks are dropped.
                OnSurfaceSizeChanged(oldWidth, oldHeight, newWidth, newHeight, notifyResizeCompleteCallback);
            }
            else // Delay resizing the surface
            {
                _resizeDelayTimer = new DispatcherTimer { Interval = TimeSpan.FromSeconds(.2) };

                _resizeDelayTimer.Tick += (s, t) =>
                {
                    _resizeDelayTimer?.Stop();
                    _resizeDelayTimer = null;

                    ResizeSurface(newWidth, newHeight);

                    notifyResizeCompleteCallback?.Invoke();
                };

                _resizeDelayTimer.Start();
            }
        }

        internal abstract void ResizeCoreView(int width, int height);
        internal abstract System.Drawing.Size GetCoreViewSize();

        private void ResizeSurface(double width, double height)
        {
            // A zero dimension or a missing core view is ignored, so the core never receives an
            // empty size.
            if (width == 0 || height == 0 || _coreReference == null)
                return;

            // Scale 1 passes the size through unchanged; only the cast truncates fractions, e.g.
            // 1079.6 becomes 1079.
            double scale = 1;
            int scaledWidth = (int)(width * scale);
            int scaledHeight = (int)(height * scale);

            // Check the actual size of the GeoView - the app may have forced a resize constraint, if so the surface should be sized to that
            System.Drawing.Size geoviewActualSize = GetCoreViewSize();
            // Size.Empty (0 by 0) means the core view has never been sized, so the resize always
            // runs then.
            if (geoviewActualSize == System.Drawing.Size.Empty || scaledWidth != geoviewActualSize.Width || scaledHeight != geoviewActualSize.Height)
            {
                // The screen scale is set before the resize, so the core lays out the new size at
                // the right density.
                SetCoreScreenScale((float)GetScaleFactor());
                ResizeCoreView(scaledWidth, scaledHeight);
                OnSizeAppliedToCoreView();
            }
        }

        /// <summary>
        /// Whether or not the device has had a valid size assigned to it
        /// </summary>
        internal bool CoreViewHasSize { get; private set; }
        private float _currentCoreScreenScale = 1.0f;

        private void SetCoreScreenScale(float scaleFactor)
        {
            // Redundant calls are skipped. The field starts at 1.0, so on a scale-1 device
            // SetScreenScale is never called.
            if (_currentCoreScreenScale != scaleFactor)
            {
                _currentCoreScreenScale = scaleFactor;
                _coreReference.SetScreenScale(scaleFactor);
            }
        }

        internal virtual void OnSizeAppliedToCoreView()
        {
            CoreViewHasSize = true;
            _coreReference.HasValidSize();
        }

        #endregion

        #region Rendering error management

        /// <summary>
        /// Displays an error message after a render failure, replacing any previous error message
        /// </summary>
        /// <param name="message">The new error message to display</param>
        internal void CreateRenderingErrorMessage(string message)
        {
            // Logged at once. The text view is created on the UI thread and reused for later
            // errors.
            Trace.WriteLine("Rendering failed: " + message, "ArcGIS Maps SDK");
            RunOnDispatcher(() =>
            {
                if (_errorTextView == null)
                {
                    _errorTextView = new TextView(Context) { LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent) };
                    _errorTextView.SetTextSize(ComplexUnitType.Dip, 18);
                    _errorTextView.SetForegroundGravity(GravityFlags.Center);
                    _errorTextView.SetSingleLine(false);
                    AddViewInternal(_errorTextView, new LayoutParams(LayoutParams.MatchParent, LayoutParams.WrapContent));
                }
                _errorTextView.Text = message;
                _errorTextView.RequestLayout();
            });
        }

        /// <summary>
        /// Removes any existing rendering error message
        /// </summary>
        private void ClearRenderingErrorMessage()
        {
            if (_errorTextView != null)
            {
                RemoveViewInternal(_errorTextView);
                _errorTextView = null;
            }
        }
        #endregion

        #region StopRendering and StartRendering methods

        internal void StopRendering(CoreGraphicsHardwareResources resourceRetention = CoreGraphicsHardwareResources.Keep)
        {
            // Pausing needs a device. An already paused view is left alone.
            if (CoreGeoView != null && !CoreGeoView.IsPaused() && CoreDevice != null)
                CoreGeoView.Pause(CoreDevice, resourceRetention);
        }

        internal void StartRendering()
        {
            // Throws before anything is dispatched.
            if (CoreDevice == null) { throw new InvalidOperationException("Device not initialized"); }
            // A leftover error message is removed on the UI thread.
            RunOnDispatcher(ClearRenderingErrorMessage); // Clear any rendering error message from earlier
            if (CoreGeoView != null && CoreGeoView.IsPaused() && (CoreDevice != null))
            {
                CoreGeoView.Resume(CoreDevice);
            }
        }

        /// <summary>
        /// In-case we need to manually render
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected internal bool IsManualRendering
        {
            get { return _isManualRendering; }
            set
            {
                if (IsManualRendering != value)
                {
                    _isManualRendering = value;
                    if (CoreDevice != null)
                    {
                        // Leaving manual mode restarts choreographer-driven rendering. Entering it
                        // only sets the flag.
                        if (!value && mRenderer != null) mRenderer.StartChoreographer(mTextureView);
                    }
                }
            }
        }

        /// <summary>
        /// Manually renders a frame. The view can be in manual rendering mode.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected void RenderFrame()
        {
            // RenderFrame is allowed only in manual mode.
            if (!IsManualRendering)
            {
                throw new InvalidOperationException("View is not in manual rendering mode");
            }
            mRenderer?.RenderFrame(mTextureView);
        }
        #endregion

        #region Rendering

        private void RaiseDrawStatusChanged()
        {
            CoreDrawStatus current = _coreReference.DrawStatus;
            // Repeats are dropped. Because the field starts at InProgress, a first InProgress
            // status raises nothing.
            if (current != _lastDrawStatus)
            {
                _lastDrawStatus = current;
                // This already runs on the dispatcher, so the handler is called directly instead
                // of through OnPropertyChanged.
                _propertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(DrawStatus)));
                DrawStatusChanged?.Invoke(this, new DrawStatusChangedEventArgs(current));
            }
        }
        #endregion
    }
}
