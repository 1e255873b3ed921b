/*
 * Recognizes a quick tap made with two fingers and reports its position to a listener. When a
 * non-final finger lifts soon after the gesture began, a copy of that event is kept. If the last
 * finger then lifts in time, the listener gets the midpoint. Any other final lift discards the
 * stored event.
 */
using Android.Content;
using Android.Graphics;
using Android.Views;

namespace Esri.ArcGISRuntime.UI.Controls
{
    internal class TwoFingerTapDetector
    {
        public interface ITwoFingerTapListener
        {
            public bool OnTwoFingerTapped(PointF point);
        }

        private ITwoFingerTapListener _listener;
        /// <summary>
        /// Pooled copy of the qualifying PointerUp; it is recycled whenever it is replaced or
        /// cleared.
        /// </summary>
        private MotionEvent? _firstTap;

        public TwoFingerTapDetector(Context context, ITwoFingerTapListener listener)
        {
            _listener = listener;
        }

        public bool OnTouchEvent(MotionEvent e)
        {
            bool consumed = false;

            switch (e.ActionMasked)
            {
                case MotionEventActions.Up:
                    if (_firstTap != null
                        && IsConsideredDoubleTap(_firstTap, e))
                    {
                        // Midpoint of the pointer-0 positions of the two events; for example,
                        // (100,200) and (140,260) give (120,230).
                        float x = (_firstTap.GetX() + e.GetX()) / 2;
                        float y = (_firstTap.GetY() + e.GetY()) / 2;
                        // The listener's result is ignored; the event counts as consumed either
                        // way.
                        _ = _listener.OnTwoFingerTapped(new PointF(x, y));
                        _firstTap.Recycle();
                        _firstTap = null;
                        consumed = true;
                    }
                    else
                    {
                        _firstTap?.Recycle();
                        _firstTap = null;
                    }
                    break;
                case MotionEventActions.PointerUp:
                    _firstTap?.Recycle();
                    // Measured from the gesture's first down, so fingers held longer than the tap
                    // timeout never qualify.
                    if (IsConsideredTap(e))
                        _firstTap = MotionEvent.Obtain(e);
                    else
                        _firstTap = null;
                    break;
            }

            return consumed;
        }

        private bool IsConsideredTap(MotionEvent up)
        {
            return up.EventTime - up.DownTime < ViewConfiguration.TapTimeout;
        }

        private bool IsConsideredDoubleTap(MotionEvent pointerUp, MotionEvent up)
        {
            // Both limits must hold: the whole gesture within the tap timeout, and the last lift
            // within the double-tap timeout of the first.
            return IsConsideredTap(up) && up.EventTime - pointerUp.EventTime < ViewConfiguration.DoubleTapTimeout;
        }
    }
}
