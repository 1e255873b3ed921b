using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Internal;
using Esri.ArcGISRuntime.UI.Controls;
using System;
using System.ComponentModel;
using ColorUtils = Esri.ArcGISRuntime.Internal.ColorUtils;

namespace Esri.ArcGISRuntime.UI
{
    /// <summary>
    /// Frame layout that hosts the content view and draws a rounded frame with a leader pointing at
    /// the anchor. Property changes only set _hasChanged. Measuring and rebuilding the border
    /// happen later, in Update.
    /// </summary>
    internal sealed class Callout : FrameLayout
    {
        // The content of the callout.
        private View _contentView;

        // The layout style of the callout.
        private CalloutStyle _calloutStyle;

        // The geometry the callout is anchored to.
        private MapPoint _anchorLocation; // This is in the target spatial reference coordinates.

        // Current external measures.
        private CalloutLeaderPosition _currentLeaderPosition;

        // Current external offsets for the leader.
        private double _leaderOffsetX;
        private double _leaderOffsetY;

        // Current external settings for the max width of the content.
        private int _contentMaxWidth;

        /// <summary>
        /// Guards swapping the style listener between the style setter and window attach or detach.
        /// </summary>
        private object _thisLock = new object();

        // The current anchor position.
        private PointF _currentAnchorPosition = new PointF(0, 0);

        // Track the current visiblity, to give the callout an opacity when appropriate.
        private LocationVisibility _currentVisiblity;

        // Whether there has been a change to the callout in external properties.
        private bool _hasChanged; // Default initialized to false

        // Create a new instance of a Callout.
        internal Callout(Context context) : base(context)
        {
            // Create an initial style. This will also set up default paddings.
            _calloutStyle = new CalloutStyle();

            // Subscribe to the style change event.
            HookStyleChangeHandler();

            // Mark as handled so MapView doesn't show an identify.
            Touch += (s, e) => e.Handled = true;
        }

        internal CalloutStyle CalloutStyle
        {
            get => _calloutStyle;
            set
            {
                // The style is never null, because measuring, border building and alignment read
                // it directly.
                if (value == null)
                {
                    throw new ArgumentNullException(nameof(CalloutStyle));
                }

                lock (_thisLock)
                {
                    // The listener must be detached first. HookStyleChangeHandler does nothing
                    // while a listener exists, so skipping this would keep the old style hooked
                    // and the new one unhooked.
                    UnhookStyleChangeHandler();
                    _calloutStyle = value;
                    HookStyleChangeHandler();
                }

                // Notify that the callout has been updated
                CalloutChanged();
            }
        }

        internal View Content
        {
            get => _contentView;
            set
            {
                if (_contentView != null)
                {
                    // Clean up old content
                    RemoveView(_contentView);
                    // Only one child is ever hosted; the previous content is removed before the
                    // new one is added.
                    _contentView = null;
                }

                _contentView = value;

                if (_contentView != null)
                {
                    // Inherit MaxWidth from the content view
                    _contentMaxWidth = 0;

                    // The limit is cleared first, so content without its own MaxWidth never
                    // inherits the previous content's limit.
                    if (_contentView is CalloutDefinitionView calloutDefinitionView)
                    {
                        // Inherit MaxWidth from the content view
                        int maxWidth = (int)calloutDefinitionView.CalloutDefinition.MaxWidth;
                        if (maxWidth > 0)
                        {
                            // MaxWidth is scaled by display density into pixels. For example, 200
                            // at density 2.5 gives 500. The int cast above drops any fraction
                            // before scaling.
                            _contentMaxWidth = (int)Math.Round(maxWidth * GeoView.GetScaleFactor());
                        }

                        // Inherit LeaderOffsets from the content view
                        _leaderOffsetX = calloutDefinitionView.CalloutDefinition.LeaderOffsetX;
                        // Only a CalloutDefinitionView overwrites the leader offsets. Other
                        // content keeps the offsets already set.
                        _leaderOffsetY = calloutDefinitionView.CalloutDefinition.LeaderOffsetY;
                    }

                    LayoutParams p = new(LayoutParams.WrapContent, LayoutParams.WrapContent) { Gravity = GravityFlags.Center };
                    AddView(_contentView, p);
                }

                // Notify that the callout has been updated
                CalloutChanged();
            }
        }

        internal int ContentMaxWidth
        {
            get => _contentMaxWidth;
            set
            {
                _contentMaxWidth = value;

                // Notify that the callout has been updated
                CalloutChanged();
            }
        }

        internal MapPoint AnchorLocation
        {
            get => _anchorLocation;
            set
            {
                _anchorLocation = value;

                // Notify that the callout has been updated
                CalloutChanged();
            }
        }

        internal double LeaderOffsetX
        {
            get => _leaderOffsetX;
            set
            {
                _leaderOffsetX = value;

                // Notify that the callout has been updated
                CalloutChanged();
            }
        }

        internal double LeaderOffsetY
        {
            get => _leaderOffsetY;
            set
            {
                _leaderOffsetY = value;

                // Notify that the callout has been updated
                CalloutChanged();
            }
        }

        private WeakEventListener<Callout, INotifyPropertyChanged, object, PropertyChangedEventArgs> _calloutStyleWeakEventListener;
        /// <summary>
        /// A weak listener lets the style hold no strong reference to the callout. Hooking is
        /// skipped when a listener already exists, so the constructor and attach can both call it.
        /// </summary>
        private void HookStyleChangeHandler()
        {
            if (_calloutStyleWeakEventListener == null)
            {
                _calloutStyleWeakEventListener = new WeakEventListener<Callout, INotifyPropertyChanged, object, PropertyChangedEventArgs>(this, _calloutStyle)
                {
                    OnEventAction = static (instance, source, eventArgs) => instance.CalloutStyle_PropertyChanged(source, eventArgs),
                    OnDetachAction = static (instance, source, weakEventListener) => source.PropertyChanged -= weakEventListener.OnEvent
                };

                _calloutStyle.PropertyChanged += _calloutStyleWeakEventListener.OnEvent;
            }
        }

        private void UnhookStyleChangeHandler()
        {
            if (_calloutStyleWeakEventListener != null)
            {
                _calloutStyleWeakEventListener.Detach();
                _calloutStyleWeakEventListener = null;
            }
        }

        protected override void OnAttachedToWindow()
        {
            lock (_thisLock)
            {
                // Re-hooked on attach, because detach unhooks. A reattached callout then follows
                // style changes again.
                HookStyleChangeHandler();
            }

            base.OnAttachedToWindow();
        }

        protected override void OnDetachedFromWindow()
        {
            lock (_thisLock)
            {
                UnhookStyleChangeHandler();
            }

            base.OnDetachedFromWindow();
        }

        // When the style changes, we will recalculate the layout.
        private void CalloutStyle_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Notify that the callout has been updated
            CalloutChanged();
        }

        /// <summary>
        /// Only marks the callout dirty. Layout is requested only while visible, and the real work
        /// happens in Update. Text colour is refreshed here because it depends on dark mode as well
        /// as the style.
        /// </summary>
        internal void CalloutChanged()
        {
            // Mark as having changed
            _hasChanged = true;

            if (Visibility == ViewStates.Visible)
            {
                RequestLayout();
            }

            if (_contentView is CalloutDefinitionView defView)
            {
                defView.TextColor = IsDarkMode ? ColorUtils.ToPlatformColor(_calloutStyle.DarkTextColor) : ColorUtils.ToPlatformColor(_calloutStyle.TextColor);
            }
        }

        /// <summary>
        /// Reads the night bits of the current configuration. A missing context, resources or
        /// configuration counts as light mode.
        /// </summary>
        private bool IsDarkMode => (Context?.Resources?.Configuration?.UiMode & UiMode.NightMask) == UiMode.NightYes;

        // Update called to update the Callout during each Draw
        internal void Update(System.Drawing.Size surfaceSize, System.Drawing.Size maxCalloutSize, PointF anchorPosition, bool isInUpdate = false)
        {
            // Lays out the callout if there has been changes
            if (_hasChanged)
            {
                // Measure the maximum frame of the leader
                MeasureFrame(maxCalloutSize.Width, maxCalloutSize.Height);

                // Create the border.
                BuildBorder();

                // Clear flag.
                _hasChanged = false;
            }

            // Position almost each draw
            OffsetCallout(surfaceSize.Width, surfaceSize.Height, anchorPosition);

            // Callout may have changed our visual size since we last measured, so we need
            // to re-measure and re-align the content before rendering.
            // Note: Because we requested layout during the measure, another check is performed
            // before the next rendering occurs, so reentry is limited to a single time.
            if (_hasChanged && !isInUpdate)
            {
                // Recursively call update until the callout really doesn't have changes to
                // enforce a static state before rendering.
                Update(surfaceSize, maxCalloutSize, anchorPosition, true);
            }
        }

        /// <summary>
        /// Padding reserves border plus radius on every side, and the leader height on the leader
        /// side. For radius 5, border 1, leader 10 at density 2, that is 12 pixels, and 32 on the
        /// leader side.
        /// </summary>
        private void MeasureFrame(int maxWidth, int maxHeight)
        {
            float systemDensity = GeoView.GetScaleFactor(); // Determine the scale factor for the display
            int scaledRadius = (int)Math.Round(CalloutStyle.CornerRadius * systemDensity); // radius of the rounded corners of the callout
            int scaledBorderWidth = (int)Math.Round(CalloutStyle.BorderWidth * systemDensity); // width of the border that is drawn around the callout
            int scaledLeaderHeight = (int)Math.Round(CalloutStyle.LeaderHeight * systemDensity); // height of the leader

            // We will need two times the border and the radius when calculating the size of the content. (kept together here)
            int borderAndRadius = scaledRadius + scaledBorderWidth;

            // Update the padding to account for the leader position, ensuring that our content will be aligned appropriately.
            SetPadding(_currentLeaderPosition == CalloutLeaderPosition.Left ? scaledLeaderHeight + borderAndRadius : borderAndRadius,
                _currentLeaderPosition == CalloutLeaderPosition.Top ? scaledLeaderHeight + borderAndRadius : borderAndRadius,
                _currentLeaderPosition == CalloutLeaderPosition.Right ? scaledLeaderHeight + borderAndRadius : borderAndRadius,
                _currentLeaderPosition == CalloutLeaderPosition.Bottom ? scaledLeaderHeight + borderAndRadius : borderAndRadius);

            // Compute the maximum width/height of the callout depending on the leader position and MaxWidth settings.
            maxWidth -= (3 * scaledLeaderHeight);
            // Three leader heights are removed from each axis of the available size. With width
            // 1080 and a 20-pixel leader, this leaves 1020.
            maxHeight -= (3 * scaledLeaderHeight);

            // check the max width of the callout
            if (CalloutStyle.MaxWidth > 0 && CalloutStyle.MaxWidth * systemDensity < maxWidth)
            {
                // Style MaxWidth only ever tightens the limit and is scaled by density.
                // ContentMaxWidth below is compared as pixels, unscaled.
                maxWidth = (int)Math.Round(CalloutStyle.MaxWidth * systemDensity);
            }

            // check the max width of the content 
            if (ContentMaxWidth > 0 && ContentMaxWidth < maxWidth)
            {
                maxWidth = ContentMaxWidth;
            }

            // Measure the content itself
            var maxContentSize = new System.Drawing.Size(0, 0);
            // Without content, the frame is padding only.
            if (_contentView != null)
            {
                // Let the content adopt its natural size within the maximum bounds
                _contentView.Measure(MeasureSpec.MakeMeasureSpec(maxWidth, MeasureSpecMode.AtMost), MeasureSpec.MakeMeasureSpec(maxHeight, MeasureSpecMode.AtMost));

                // Save modified measurements
                maxContentSize.Width = _contentView.MeasuredWidth;
                maxContentSize.Height = _contentView.MeasuredHeight;
            }

            // Measure the total frame size
            int width = maxContentSize.Width + PaddingLeft + PaddingRight;
            int height = maxContentSize.Height + PaddingTop + PaddingBottom;

            // Measure the total frame size with layout
            Measure(MeasureSpec.MakeMeasureSpec(width, MeasureSpecMode.Exactly), MeasureSpec.MakeMeasureSpec(height, MeasureSpecMode.Exactly));
        }

        /// <summary>
        /// Traces the frame clockwise from the top-left corner and inserts the leader on its edge.
        /// It also stores the leader tip, in callout coordinates, as _currentAnchorPosition.
        /// </summary>
        private void BuildBorder()
        {
            // Local for the new size
            var measuredSize = new System.Drawing.Size(MeasuredWidth, MeasuredHeight);
            // Before the first measurement there is no size to draw, so the previous background
            // stays.
            if (measuredSize.Width <= 0 || measuredSize.Height <= 0)
            {
                return;
            }

            // Use local variables for the sizing.
            float systemDensity = GeoView.GetScaleFactor(); // Determine the scale factor for the display
            int scaledRadius = (int)Math.Round(CalloutStyle.CornerRadius * systemDensity); // radius of the rounded corners of the callout
            int scaledDiameter = scaledRadius * 2;
            int scaledBorderWidth = (int)Math.Round(CalloutStyle.BorderWidth * systemDensity); // width of the border that is drawn around the callout
            // A stroke is centred on its path, so insetting by half the border keeps it inside the
            // bounds. A 3-pixel border gives 1.5.
            float offset = scaledBorderWidth * 0.5f;
            int scaledLeaderHeight = (int)Math.Round(CalloutStyle.LeaderHeight * systemDensity); // height of the leader
            int scaledLeaderWidth = (int)Math.Round(CalloutStyle.LeaderWidth * systemDensity); // width of the leader

            //ReSharper disable once PossibleLossOfFraction
            int halfWidth = measuredSize.Width / 2;
            float left = offset;
            float top = offset;
            float right = measuredSize.Width - offset;
            float bottom = measuredSize.Height - offset;

            // Adjust the frame for leaders
            switch (_currentLeaderPosition)
            {
                case CalloutLeaderPosition.Bottom:
                    bottom -= scaledLeaderHeight;
                    // Every known position jumps to the shared path code. The default case returns
                    // without rebuilding, leaving the previous background.
                    goto case 0;
                case CalloutLeaderPosition.Right:
                    // For side leaders, halfWidth holds half the height and becomes the vertical
                    // middle of the leader.
                    halfWidth = measuredSize.Height / 2;
                    right -= scaledLeaderHeight;
                    goto case 0;
                case CalloutLeaderPosition.Top:
                    top += scaledLeaderHeight;
                    goto case 0;
                case CalloutLeaderPosition.Left:
                    halfWidth = measuredSize.Height / 2;
                    left += scaledLeaderHeight;
                    goto case 0;
                default:
                    return; // Unexpected enumeration instance.
                case 0: // None position indicator (no leader position)
                    // Create a new path
                    Path path = new();
                    path.MoveTo(left, top + scaledRadius);
                    // Each ArcTo sweeps 90 degrees of one corner. Start angles 180, 270, 0 and 90
                    // walk the corners clockwise.
                    path.ArcTo(new RectF(left, top, left + scaledDiameter, top + scaledDiameter), 180, 90);
                    if (_currentLeaderPosition == CalloutLeaderPosition.Top)
                    {
                        // The tip is pulled in by half the stroke, so the outer edge of the drawn
                        // tip lands on the anchor.
                        _currentAnchorPosition = new PointF(halfWidth, top - scaledLeaderHeight + offset);
                        path.LineTo(halfWidth - scaledLeaderWidth * 0.5f, top);
                        path.LineTo(halfWidth, top - scaledLeaderHeight + offset);
                        path.LineTo(halfWidth + scaledLeaderWidth * 0.5f, top);
                    }
                    path.LineTo(right - scaledRadius, top);
                    path.ArcTo(new RectF(right - scaledDiameter, top, right, top + scaledDiameter), 270, 90);
                    if (_currentLeaderPosition == CalloutLeaderPosition.Right)
                    {
                        _currentAnchorPosition = new PointF(right + scaledLeaderHeight - offset, halfWidth);
                        path.LineTo(right, halfWidth - scaledLeaderWidth * 0.5f);
                        path.LineTo(right + scaledLeaderHeight - offset, halfWidth);
                        path.LineTo(right, halfWidth + scaledLeaderWidth * 0.5f);
                    }
                    path.LineTo(right, bottom - scaledRadius);
                    path.ArcTo(new RectF(right - scaledDiameter, bottom - scaledDiameter, right, bottom), 0, 90);
                    if (_currentLeaderPosition == CalloutLeaderPosition.Bottom)
                    {
                        _currentAnchorPosition = new PointF(halfWidth, bottom + scaledLeaderHeight - offset);
                        path.LineTo(halfWidth + scaledLeaderWidth * 0.5f, bottom);
                        path.LineTo(halfWidth, bottom + scaledLeaderHeight - offset);
                        path.LineTo(halfWidth - scaledLeaderWidth * 0.5f, bottom);
                    }
                    path.LineTo(left + scaledRadius, bottom);
                    path.ArcTo(new RectF(left, bottom - scaledDiameter, left + scaledDiameter, bottom), 90, 90);
                    if (_currentLeaderPosition == CalloutLeaderPosition.Left)
                    {
                        _currentAnchorPosition = new PointF(left - scaledLeaderHeight + offset, halfWidth);
                        path.LineTo(left, halfWidth + scaledLeaderWidth * 0.5f);
                        path.LineTo(left - scaledLeaderHeight + offset, halfWidth);
                        path.LineTo(left, halfWidth - scaledLeaderWidth * 0.5f);
                    }
                    path.Close();

                    // Set the frameLayer path
                    var frameLayer = new Android.Graphics.Drawables.Shapes.PathShape(path, measuredSize.Width, measuredSize.Height);
                    var backgroundColor = CalloutStyle.BackgroundColor;
                    var borderColor = CalloutStyle.BorderColor;

                    // Dark mode swaps both frame colours, matching the text colour chosen in
                    // CalloutChanged.
                    if (IsDarkMode)
                    {
                        backgroundColor = CalloutStyle.DarkBackgroundColor;
                        borderColor = CalloutStyle.DarkBorderColor;
                    }

                    Background = new CalloutFrameDrawable(frameLayer,
                        ColorUtils.ToPlatformColor(backgroundColor),
                        ColorUtils.ToPlatformColor(borderColor),
                        scaledBorderWidth);
                    break;
            }
        }

        /// <summary>
        /// Moves the callout so its leader tip lands on anchorPosition. A null anchor gives zero
        /// offsets and skips alignment.
        /// </summary>
        private void OffsetCallout(int surfaceWidth, int surfaceHeight, PointF anchorPosition)
        {
            float systemDensity = GeoView.GetScaleFactor(); // Determine the scale factor for the display

            // Position the callout
            int xOffset = 0;
            int yOffset = 0;

            if (anchorPosition != null)
            {
                xOffset = (int)(anchorPosition.X - _currentAnchorPosition.X);
                yOffset = (int)(anchorPosition.Y - _currentAnchorPosition.Y);
            }

            OffsetLeftAndRight(xOffset);
            OffsetTopAndBottom(yOffset);

            // Align the callout
            UpdateAlignment(surfaceWidth, surfaceHeight, anchorPosition);

            // Skipped when alignment has just changed the leader position. The measurements are
            // stale then, and Update runs again.
            if (!_hasChanged)
            {
                // The position which the callout points to may be off from the anchor position in certain cases (ie. leader at the bottom).
                // Apply offsets for the callout if they haven't been applied

                // Determine the leader offsets and multiply it by the system density
                int x = (int)Math.Round(LeaderOffsetX * systemDensity);
                if (_currentLeaderPosition == CalloutLeaderPosition.Right)
                {
                    // Offsets are mirrored for right and top leaders, and y is subtracted below.
                    // With LeaderOffsetY 4 at density 2, a bottom leader moves the callout up 8
                    // pixels, and a top leader moves it down 8.
                    x = -x;
                }
                int y = (int)Math.Round(LeaderOffsetY * systemDensity);
                if (_currentLeaderPosition == CalloutLeaderPosition.Top)
                {
                    y = -y;
                }

                Layout(xOffset + x, yOffset - y, xOffset + MeasuredWidth + x, yOffset + MeasuredHeight - y);
            }
        }

        internal void UpdateVisibility(LocationVisibility visibility)
        {
            // Hidden and off-extent callouts take no layout space. The remembered visibility is
            // left unchanged for these states.
            if (visibility is LocationVisibility.Hidden or LocationVisibility.OutsideExtent)
            {
                // Make the callout hidden
                Visibility = ViewStates.Gone;
                return;
            }

            // Callout is visible, adjust the alpha
            Visibility = ViewStates.Visible;
            // Alpha is only touched when the visibility state changes.
            if (_currentVisiblity != visibility)
            {
                if (visibility == LocationVisibility.ObscuredByMagnifier)
                {
                    // 76 of 255 is about 0.3.
                    Background?.SetAlpha(76); // 0.3 alpha
                }
                else if (visibility is LocationVisibility.Visible or LocationVisibility.Unknown)
                {
                    //restore the alpha to its proper value
                    System.Drawing.Color backgroundColor = IsDarkMode ? CalloutStyle.DarkBackgroundColor : CalloutStyle.BackgroundColor;
                    // Restores the alpha of the style's background for the current light or dark
                    // mode.
                    Background?.SetAlpha(backgroundColor.A);
                }
                _currentVisiblity = visibility;
            }
        }

        /// <summary>
        /// A single leader position, or 0, is used as is. A flag combination picks one allowed
        /// position by the space around the anchor. Nothing changes while there is no anchor, no
        /// size or the callout is gone.
        /// </summary>
        internal void UpdateAlignment(double viewWidth, double viewHeight, PointF anchor)
        {
            // Only measure if there is something to layout
            var measuredSize = new System.Drawing.Size(MeasuredWidth, MeasuredHeight);
            if (anchor == null || measuredSize.Width == 0 || measuredSize.Height == 0 ||
                viewWidth == 0 || viewHeight == 0 || Visibility == ViewStates.Gone)
            {
                return;
            }

            // If a specific orientation is chosen just use it
            CalloutLeaderPosition pos = CalloutStyle.LeaderPosition;
            // Anything other than one position or 0 is treated as a set of allowed positions.
            if (pos != CalloutLeaderPosition.Bottom && pos != CalloutLeaderPosition.Left && pos != CalloutLeaderPosition.Right &&
                pos != CalloutLeaderPosition.Top && pos != 0)
            {
                // Check if the callout fits in the surface with the specified orientation
                bool enoughRightSpace = (viewWidth - anchor.X) > (measuredSize.Width * 0.5) && pos.HasFlag(CalloutLeaderPosition.Left);
                bool enoughLeftSpace = anchor.X > (measuredSize.Width * 0.5) && pos.HasFlag(CalloutLeaderPosition.Right);
                // A bottom leader puts the callout above the anchor, so it needs the full height
                // plus the leader above it.
                bool enoughTopSpace = anchor.Y > (measuredSize.Height + CalloutStyle.LeaderHeight) && pos.HasFlag(CalloutLeaderPosition.Bottom);
                bool enoughBottomSpace = anchor.Y < (viewHeight - measuredSize.Height - CalloutStyle.LeaderHeight) && pos.HasFlag(CalloutLeaderPosition.Top);

                // Adjust the orientation depending on the position of the callout in the screen to fit it
                // on the correct orientation
                if (enoughTopSpace && (enoughLeftSpace || !pos.HasFlag(CalloutLeaderPosition.Right)) && (enoughRightSpace || !pos.HasFlag(CalloutLeaderPosition.Left)))
                {
                    pos = CalloutLeaderPosition.Bottom;
                }
                else if (enoughBottomSpace && (enoughLeftSpace || !pos.HasFlag(CalloutLeaderPosition.Right)) && (enoughRightSpace || !pos.HasFlag(CalloutLeaderPosition.Left)))
                {
                    pos = CalloutLeaderPosition.Top;
                }
                else if (enoughLeftSpace)
                {
                    pos = CalloutLeaderPosition.Right;
                }
                else if (enoughRightSpace)
                {
                    pos = CalloutLeaderPosition.Left;
                }
                else
                {
                    pos = CalloutLeaderPosition.Bottom;
                }
            }

            // Notify of a change if the orientation has changed
            if (pos != _currentLeaderPosition)
            {
                _currentLeaderPosition = pos;
                // A new position forces re-measuring. OffsetCallout then skips its layout until
                // Update re-enters.
                _hasChanged = true;
            }
        }
    }
}
