/*
 * Recognizes a two-finger rotation from Android touch events and reports it to a listener.
 * OnTouchEvent runs a small state machine. A second pointer going down snapshots the event. Moves
 * are ignored while either of the first two pointers lies within the edge slop of the display.
 * Once the angle turned since that snapshot reaches the threshold, the listener gets
 * OnRotateBegin, then OnRotate on each move, and OnRotateEnd when a pointer lifts or the gesture
 * is cancelled.
 */
using System;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Esri.ArcGISRuntime.UI.Controls
{
    internal class RotateGestureDetector
    {
        /// <summary>
        /// Callbacks the detector raises; OnRotateBegin fires once per gesture before the first
        /// OnRotate, and OnRotateEnd only for a gesture that got that far.
        /// </summary>
        public interface IOnRotateGestureListener
        {
            public bool OnRotate(RotateGestureDetector detector);

            public bool OnRotateBegin(RotateGestureDetector detector);

            public void OnRotateEnd(RotateGestureDetector detector);
        }

        public bool IsInProgress { get; private set; }

        /// <summary>
        /// Degrees turned between the stored previous event and the latest move; ResetState sets it
        /// back to zero.
        /// </summary>
        public double Rotation { get; private set; }

        /// <summary>
        /// Degrees the fingers must turn, measured from the second pointer's down event, before any
        /// rotation is reported.
        /// </summary>
        private const double InitialRotationThreshold = 5.0d;

        private IOnRotateGestureListener _listener;

        private float _edgeSlop;

        /// <summary>
        /// Pooled copy from MotionEvent.Obtain; it is recycled before being replaced or dropped.
        /// </summary>
        private MotionEvent _prevEvent;

        private bool _isStarting;

        private bool _isSloppyGesture;

        public RotateGestureDetector(Context context, IOnRotateGestureListener listener)
        {
            _listener = listener;

            var config = ViewConfiguration.Get(context);
            // Edge slop in pixels, scaled for the device density.
            _edgeSlop = config.ScaledEdgeSlop;
        }

        public bool OnTouchEvent(MotionEvent ev)
        {
            // Events with fewer than two pointers are reported as not handled, including a Cancel
            // with one pointer.
            if (ev == null || ev.PointerCount < 2)
                return false;

            bool handled = true;

            switch (ev.Action & MotionEventActions.Mask)
            {
                case MotionEventActions.PointerDown:
                    // A new pointer discards any earlier gesture without calling OnRotateEnd.
                    ResetState();
                    _prevEvent = MotionEvent.Obtain(ev);
                    _isStarting = true;
                    break;
                case MotionEventActions.Cancel:
                case MotionEventActions.PointerUp:
                    // The lift is consumed only if this detector was tracking something.
                    if (IsInProgress || _isStarting || _isSloppyGesture)
                    {
                        if (IsInProgress)
                            _listener.OnRotateEnd(this);

                        ResetState();
                    }
                    else
                        handled = false;
                    break;
                case MotionEventActions.Move:
                    handled = false;

                    // Re-evaluated on each move, so a gesture that moves away from the edges is
                    // tracked again.
                    _isSloppyGesture = IsSloppyGesture(ev);
                    if (!_isSloppyGesture)
                    {
                        if (_isStarting)
                        {
                            // Example: fingers at (0,0)-(10,0) at the down event and (0,0)-(10,1)
                            // now give about 5.7 degrees, enough to begin.
                            if (Math.Abs(CalculateRotation(ev)) >= InitialRotationThreshold)
                            {
                                _isStarting = false;
                                IsInProgress = true;
                                _listener.OnRotateBegin(this);
                            }
                            handled = true;
                        }
                        if (IsInProgress)
                        {
                            // The first OnRotate still measures from the down snapshot, so it
                            // carries the whole angle turned so far; later calls carry only the
                            // change since the previous move.
                            Rotation = CalculateRotation(ev);
                            handled = _listener.OnRotate(this);

                            // Moving the snapshot forward makes Rotation a per-move change rather
                            // than a running total.
                            _prevEvent?.Recycle();
                            _prevEvent = MotionEvent.Obtain(ev);
                            handled = true;
                        }
                    }
                    break;
                default:
                    handled = false;
                    break;
            }

            return handled;
        }

        private void ResetState()
        {
            _prevEvent?.Recycle();
            _prevEvent = null;
            _isStarting = false;
            _isSloppyGesture = false;
            Rotation = 0.0d;
            IsInProgress = false;
        }

        private double CalculateRotation(MotionEvent currentEvent)
        {
            double rotation = 0.0d;

            // Returns zero if there is no snapshot or either event lacks a second pointer.
            if (_prevEvent != null && _prevEvent.PointerCount > 1 && currentEvent != null && currentEvent.PointerCount > 1)
            {
                float prevFirstFingerX = _prevEvent.GetX(0);
                float prevFirstFingerY = _prevEvent.GetY(0);
                float prevSecondFingerX = _prevEvent.GetX(1);
                float prevSecondFingerY = _prevEvent.GetY(1);
                var prevVectorX = prevSecondFingerX - prevFirstFingerX;
                var prevVectorY = prevSecondFingerY - prevFirstFingerY;

                float firstFingerX = currentEvent.GetX(0);
                float firstFingerY = currentEvent.GetY(0);
                float secondFingerX = currentEvent.GetX(1);
                float secondFingerY = currentEvent.GetY(1);
                var vectorX = secondFingerX - firstFingerX;
                var vectorY = secondFingerY - firstFingerY;

                // Difference between the angles of the first-to-second finger vector, in degrees;
                // screen y grows downward, so positive values turn clockwise. Example: a vector
                // moving from (10,0) to (10,10) gives 45.
                rotation = (Math.Atan2(vectorY, vectorX) - Math.Atan2(prevVectorY, prevVectorX)) * 180 / Math.PI;
            }

            return rotation;
        }

        private bool IsSloppyGesture(MotionEvent e)
        {
            // Only pointers 0 and 1 are checked; either one within _edgeSlop of any display edge
            // marks the gesture as sloppy.
            var metrics = GeoView.GetDisplayMetrics();
            float sloppyMaxX = metrics.WidthPixels - _edgeSlop;
            float sloppyMaxY = metrics.HeightPixels - _edgeSlop;
            float firstTouchX = e.GetX(0);
            float firstTouchY = e.GetY(0);
            float secondTouchX = e.GetX(1);
            float secondTouchY = e.GetY(1);

            bool firstTouchSloppy = firstTouchX < _edgeSlop || firstTouchY < _edgeSlop ||
                                firstTouchX > sloppyMaxX || firstTouchY > sloppyMaxY;
            bool secondTouchSloppy = secondTouchX < _edgeSlop || secondTouchY < _edgeSlop ||
                                 secondTouchX > sloppyMaxX || secondTouchY > sloppyMaxY;

            return firstTouchSloppy || secondTouchSloppy;
        }
    }
}
