/*
 * Turns raw Android touch events into the base class's gesture callbacks: tap, double tap,
 * double-tap slide, hold, two-finger tap, manipulation and flick. OnTouchEvent copies each event
 * and feeds it to the rotate, scale and basic detectors. Those detectors call back into this class
 * and set mode flags and pending scale, rotation and translation values. OnTouchEvent then reads
 * those values, reports at most one manipulation delta and resets them to identity. Double-tap
 * mode takes precedence over manipulation, and flick speed comes from translations queued during
 * unscaled pans.
 */
using System;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Views;
using Esri.ArcGISRuntime.Internal;
using Esri.ArcGISRuntime.UI.Controls;

namespace Esri.ArcGISRuntime.UI
{
    internal class AndroidDeviceInteractionHandler : UserInteractionHandler, GestureDetector.IOnDoubleTapListener, GestureDetector.IOnGestureListener
        , ScaleGestureDetector.IOnScaleGestureListener, RotateGestureDetector.IOnRotateGestureListener
        , TwoFingerTapDetector.ITwoFingerTapListener
    {
        /// <summary>
        /// Minimum flick speed, on either axis, in the units GetFlickSpeed returns, that OnFling
        /// needs before it reports a flick.
        /// </summary>
        private const float _flickSpeedThreshold = .45f;
        /// <summary>
        /// Multiplier that turns flick speed into the translation passed to OnManipulationDelta;
        /// for example, a speed of 0.5 becomes 110.
        /// </summary>
        private const int _flickSpeedToScreenCoordsFactor = 220;
        /// <summary>
        /// Age limit passed to GetFlickSpeed, measured against event times, so only recent pan
        /// samples count toward a flick.
        /// </summary>
        private const int _maxFlickGestureAge = 200;

        /// <summary>
        /// One touch device is reused for every callback, and its PointerCount is overwritten from
        /// each event before use.
        /// </summary>
        private DeviceIndependentPointingDevice _device = new DeviceIndependentPointingDevice(PointerDeviceType.Touch);

        /// <summary>
        /// Pending per-event manipulation values; identity is scale 1 with zero rotation and
        /// translation, and each value returns to identity after it is reported.
        /// </summary>
        private float _scale = 1;
        /// <summary>
        /// Anchor of the current manipulation; (NaN, NaN) means unset, and the first reported delta
        /// of a gesture replaces it with the scale detector's focus.
        /// </summary>
        private global::Android.Graphics.PointF _gestureOrigin = new global::Android.Graphics.PointF(float.NaN, float.NaN);
        private FlickCalculationHandler _flickCalculationHandler = new FlickCalculationHandler();

        private GestureDetector _basicGestureDetector;
        private ScaleGestureDetector _scaleDetector;
        private RotateGestureDetector _rotateDetector;
        private TwoFingerTapDetector _twoFingerTapDetector;
        /// <summary>
        /// Private copy of the latest event, kept so the next call can read the previous position;
        /// the old copy is recycled before it is replaced.
        /// </summary>
        private MotionEvent _currentEvent;

        private bool _isScrolling;
        private bool _isLongPress;

        /// <summary>
        /// Set once the finger moves more than 2 px after the second tap of a double tap, which
        /// switches from a plain double tap to a slide.
        /// </summary>
        private bool _isDoubleTapDrag;
        private float _translateX;
        private float _translateY;
        private double _rotation;
        private bool _isManipulating;
        /// <summary>
        /// Position of the Down that belongs to the double tap; slide deltas are anchored here.
        /// </summary>
        private PointF _doubleTapDragStart;
        private bool _isDoubleTap;

        public AndroidDeviceInteractionHandler(GeoView element, Context context) : base(element)
        {
            // Each detector gets this instance as its listener, so their callbacks land in the
            // methods below.
            _basicGestureDetector = new GestureDetector(context, this);
            _scaleDetector = new ScaleGestureDetector(context, this);
            _rotateDetector = new RotateGestureDetector(context, this);
            _twoFingerTapDetector = new TwoFingerTapDetector(context, this);
        }

        public bool OnTouchEvent(MotionEvent ev)
        {
            if (ev is null)
            {
                return false;
            }

            bool handled = true;
            _device.PointerCount = ev.PointerCount;
            Element.OnGeoViewTouchDown();

            // Previous event position, used for hold-drag and double-tap-slide deltas; it stays
            // null on the first event ever seen.
            global::Android.Graphics.PointF previousLocation = null;
            if (_currentEvent != null)
            {
                previousLocation = new PointF(_currentEvent.GetX(), _currentEvent.GetY());
            }

            _currentEvent?.Recycle();
            _currentEvent = MotionEvent.Obtain(ev);
            // The detectors run before the mode checks so that their callbacks have already
            // updated flags and pending values for this event.
            _rotateDetector.OnTouchEvent(_currentEvent);
            _scaleDetector.OnTouchEvent(_currentEvent);
            _basicGestureDetector.OnTouchEvent(_currentEvent);

            // During a hold, the basic detector stops reporting scrolls, so the move delta is
            // computed here; for example, a previous x of 100 and a current x of 110 give
            // _translateX 10.
            if (_isLongPress && previousLocation != null)
            {
                if (_currentEvent.Action == MotionEventActions.Move)
                {
                    _isManipulating = true;
                    _translateX = -(previousLocation.X - _currentEvent.GetX());
                    _translateY = -(previousLocation.Y - _currentEvent.GetY());
                }
            }

            // At identity there is nothing to report; a scroll with zero distance leaves all four
            // values at identity, so no delta is sent.
            bool isIdentityManipulation = _scale == 1 && _rotation == 0 && _translateX == 0 && _translateY == 0;

            // In double-tap mode, a Down records the start and the first move beyond 2 px starts a
            // slide. Later moves report per-event deltas, and Up either ends the slide or reports
            // a plain double tap.
            if (_isDoubleTap)
            {
                if (ev.Action == MotionEventActions.Down)
                {
                    _doubleTapDragStart = new global::Android.Graphics.PointF(ev.GetX(), ev.GetY());
                }
                else if (ev.Action == MotionEventActions.Move && ev.PointerCount == 1)
                {
                    float eventX = ev.GetX();
                    float eventY = ev.GetY();

                    // Check if the event is a double tap and drag to perform a zoom out gesture
                    // If it is; treat it different from normal dragging & pass it to the double tap drag start
                    if (!_isDoubleTapDrag && _doubleTapDragStart is object)
                    {
                        var doubleTapDifferenceX = eventX - _doubleTapDragStart.X;
                        var doubleTapDifferenceY = eventY - _doubleTapDragStart.Y;
                        // The 2 px test filters finger jitter; a move of (1.5, 2.5) starts the
                        // slide because 2.5 exceeds 2 on the Y axis.
                        if (!_isDoubleTapDrag && (System.Math.Abs(doubleTapDifferenceX) > 2f || Math.Abs(doubleTapDifferenceY) > 2f))
                        {
                            _isDoubleTapDrag = true;
                            return OnDoubleTapSlideStart(new PointF(eventX, eventY));
                        }
                    }
                    else if (previousLocation != null && _doubleTapDragStart != null)
                    {
                        var difX = eventX - previousLocation.X;
                        var difY = eventY - previousLocation.Y;

                        // The slide stays anchored at the start point, while the deltas are
                        // measured from the previous event.
                        return OnDoubleTapSlideDrag(_doubleTapDragStart, difX, difY);
                    }
                }
                else if (ev.Action == MotionEventActions.Up)
                {
                    if (_isDoubleTapDrag)
                    {
                        _isDoubleTapDrag = false;
                        // After a slide ends, control falls through to clear the double-tap flag
                        // and returns handled as true.
                        OnDoubleTapSlideEnd(new PointF(ev.GetX(), ev.GetY()), 0, 0);
                    }
                    else
                    {
                        _isDoubleTap = false;
                        return OnDoubleTapped(new PointF(ev.GetX(), ev.GetY()), _device);
                    }
                    _isDoubleTap = false;
                }
            }
            else if (_isManipulating && !isIdentityManipulation)
            {
                PointF focus = new PointF(_scaleDetector.FocusX, _scaleDetector.FocusY);
                // The first focus of a gesture is kept as its origin, so every delta within one
                // gesture shares the same anchor.
                _gestureOrigin = float.IsNaN(_gestureOrigin.X) && float.IsNaN(_gestureOrigin.Y) ? focus : _gestureOrigin;
                if (_translateX != 0f || _translateY != 0f)
                {
                    // Only pure pans feed flick samples, so the movement of a pinch never turns
                    // into a flick.
                    if (_scale == 1)
                    {
                        _flickCalculationHandler.Enqueue((int)_currentEvent.EventTime, _translateX, _translateY);
                    }
                }
                OnManipulationDelta(_gestureOrigin, focus, _translateX, _translateY, _scale, _rotation, false, _device);
                // The values are reset so that each delta is reported once; the detectors supply
                // fresh values on the next event.
                _scale = 1;
                _rotation = 0;
                _translateX = 0;
                _translateY = 0;
                handled = true;
            }
            else
            {
                // Two-finger taps are checked only outside double-tap mode and active
                // manipulation, and a detected tap consumes the event.
                if (_twoFingerTapDetector.OnTouchEvent(ev))
                    return true;

                if (_isScrolling || _isLongPress || _isManipulating)
                {
                    // The modes end only on Up or Cancel with a single pointer; a Cancel that
                    // arrives with several pointers down leaves them set.
                    if (ev.Action == MotionEventActions.Up || ev.Action == MotionEventActions.Cancel)
                    {
                        if (ev.PointerCount == 1)
                        {
                            _isScrolling = false;
                            _isLongPress = false;
                            _isManipulating = false;
                            if (!_isDoubleTap)
                            {
                                _gestureOrigin = new global::Android.Graphics.PointF(float.NaN, float.NaN);
                            }
                            // The final position comes from the stored copy, which at this point
                            // holds the current event.
                            OnInteractionCompleted(new PointF(_currentEvent.GetX(), _currentEvent.GetY()), _device);
                            handled = true;
                        }
                    }
                }
            }
            return handled;
        }

        #region Multi/Single-touch

        /// <summary>
        /// Entering manipulation clears the scroll flag, so a pinch or rotate that starts during a
        /// pan takes over. Repeated calls from later scroll events do nothing once manipulation is
        /// active.
        /// </summary>
        private void MultiTouchManipulationStarted()
        {
            if (!_isManipulating)
            {
                _isScrolling = false;
                _isManipulating = true;
            }
        }

        /// <summary>
        /// Called when scale or rotate ends; clearing the origin makes the next gesture pick a new
        /// anchor from its own first focus.
        /// </summary>
        private void MultiTouchManipulationEnded()
        {
            if (_isManipulating)
            {
                _isManipulating = false;
                _gestureOrigin = new PointF(float.NaN, float.NaN);
            }
        }

        #endregion Multi/Single-touch

        #region Double Tap

        /// <summary>
        /// Only sets double-tap mode. OnTouchEvent reports the double tap on the following Up, or a
        /// slide if the finger moves first.
        /// </summary>
        public bool OnDoubleTap(MotionEvent e)
        {
            if (e is null)
                return false;

            _device.PointerCount = e.PointerCount;
            _isDoubleTap = true;
            return false;
        }

        public bool OnDoubleTapEvent(MotionEvent e)
        {
            return false;
        }

        #endregion Double Tap

        /// <summary>
        /// A tap is reported only after the detector rules out a double tap, and it is still
        /// suppressed while double-tap mode is set.
        /// </summary>
        public bool OnSingleTapConfirmed(MotionEvent e)
        {
            if (e is null)
                return false;
            _device.PointerCount = e.PointerCount;
            if (_isDoubleTap)
                return false;
            return OnTapped(new PointF(e.GetX(), e.GetY()), _device);
        }

        /// <summary>
        /// Tells the base class about each Down the basic detector sees, before any gesture is
        /// recognised.
        /// </summary>
        public bool OnDown(MotionEvent e)
        {
            OnPointerDown();
            return true;
        }

        /// <summary>
        /// The detector's own velocities are not used. Speed comes from pan samples that
        /// OnTouchEvent queued within the age limit of the fling's end time, and the queue is
        /// cleared so those samples cannot affect the next fling.
        /// </summary>
        public bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY)
        {
            if (_isScrolling)
            {
                _isScrolling = false;
            }

            if (e1 is null || e2 is null)
                return false;

            var flickDelta = _flickCalculationHandler.GetFlickSpeed((int)e2.EventTime, _maxFlickGestureAge);
            _flickCalculationHandler.Reset();

            // A NaN component yields no flick. A speed of (0.6, 0.1) passes because 0.6 exceeds
            // 0.45, giving an inertial delta of (132, 22).
            if (!double.IsNaN(flickDelta.X) && !double.IsNaN(flickDelta.Y))
            {
                if (Math.Abs(flickDelta.X) > _flickSpeedThreshold || Math.Abs(flickDelta.Y) > _flickSpeedThreshold)
                {
                    PointF start = new PointF(e1.GetX(), e1.GetY());
                    PointF end = new PointF(e2.GetX(), e2.GetY());
                    return OnManipulationDelta(start, end, flickDelta.X * _flickSpeedToScreenCoordsFactor, flickDelta.Y * _flickSpeedToScreenCoordsFactor, 0, 0, true, _device);
                }
            }
            return false;
        }

        /// <summary>
        /// Ignored in double-tap mode, so holding the second tap becomes a slide rather than a
        /// hold. Otherwise it sets hold mode, and OnTouchEvent then turns later moves into
        /// translations.
        /// </summary>
        public void OnLongPress(MotionEvent e)
        {
            if (_isDoubleTap || e is null)
                return;

            _device.PointerCount = e.PointerCount;
            // Begin hold
            _isLongPress = true;
            OnHoldBegin(new PointF(e.GetX(), e.GetY()), _device);
        }

        /// <summary>
        /// The detector reports distance as previous minus current, so the values are negated to
        /// follow the finger: a move of 5 px to the right arrives as -5 and is stored as 5. Each
        /// call replaces the pending translation, which OnTouchEvent reports for the same event.
        /// </summary>
        public bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
        {
            if (!_isScrolling)
            {
                _isScrolling = true;
            }

            MultiTouchManipulationStarted(); // begin manipulation after the first scroll event, so the origin for each are the same

            _translateX = -distanceX;
            _translateY = -distanceY;
            return true;
        }

        public void OnShowPress(MotionEvent e)
        {
        }

        public bool OnSingleTapUp(MotionEvent e)
        {
            return false;
        }

        #region Scale & Rotate

        public bool OnScaleBegin(ScaleGestureDetector detector)
        {
            MultiTouchManipulationStarted();
            return true;
        }

        /// <summary>
        /// ScaleFactor is the ratio since the previous scale event, so each reported delta carries
        /// only that step's factor; a NaN factor falls back to identity.
        /// </summary>
        public bool OnScale(ScaleGestureDetector detector)
        {
            if (detector is null)
                return false;

            _scale = detector.ScaleFactor;
            if (Double.IsNaN(_scale))
            {
                _scale = 1;
            }

            return true;
        }

        public void OnScaleEnd(ScaleGestureDetector detector)
        {
            MultiTouchManipulationEnded();
        }

        public bool OnRotateBegin(RotateGestureDetector detector)
        {
            MultiTouchManipulationStarted();
            return true;
        }

        public bool OnRotate(RotateGestureDetector detector)
        {
            if (detector is null)
                return false;

            // Replaces the pending rotation, which OnTouchEvent reports and then resets to 0.
            _rotation = detector.Rotation;
            return true;
        }

        public void OnRotateEnd(RotateGestureDetector detector)
        {
            MultiTouchManipulationEnded();
        }

        #endregion Scale & Rotate

        #region Other gestures

        public bool OnTwoFingerTapped(global::Android.Graphics.PointF point)
        {
            return OnTwoFingerTap(point);
        }

        #endregion Other gestures

        #region Key events

        /// <summary>
        /// Touch input carries no keyboard state, so key and modifier queries report not pressed.
        /// </summary>
        public override bool IsKeyPressed(string keyName)
        {
            return false;
        }

        public override bool IsModifierKeyPressed(string modifierKeyName)
        {
            return false;
        }

        /// <summary>
        /// Reports false; flicks are produced here by OnFling as inertial manipulation deltas.
        /// </summary>
        public override bool SimulatesFlick
        {
            get { return false; }
        }

        #endregion Key events
    }
}
