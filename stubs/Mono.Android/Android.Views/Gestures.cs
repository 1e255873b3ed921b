// Stand-in for the Android platform (Mono.Android): android.view GestureDetector and ScaleGestureDetector, computing
// the gestures from the event stream as Android does, with ViewConfiguration's timeouts and slops. The timeouts run
// through a Handler on the creating thread's looper.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Runtime;

namespace Android.Views
{
    public class GestureDetector : Java.Lang.Object
    {
        readonly IOnGestureListener listener;
        readonly IOnDoubleTapListener doubleTapListener;
        readonly Handler handler;
        readonly Action showPress;
        readonly Action longPress;
        readonly Action tap;
        readonly int touchSlopSquare;
        readonly int doubleTapSlopSquare;
        readonly int minimumFlingVelocity;
        readonly int maximumFlingVelocity;
        readonly List<(long Time, int Id, float X, float Y)> samples = new List<(long, int, float, float)>();
        MotionEvent currentDownEvent;
        MotionEvent previousUpEvent;
        bool stillDown;
        bool deferConfirmSingleTap;
        bool inLongPress;
        bool alwaysInTapRegion;
        bool alwaysInBiggerTapRegion;
        bool isDoubleTapping;
        float lastFocusX;
        float lastFocusY;
        float downFocusX;
        float downFocusY;

        // A thread without a looper (a test's thread, say) has its timeouts run on the main looper; the gate then keeps
        // them and the events it is given one at a time, as on Android's single UI thread.
        readonly object gate = new object();

        public GestureDetector(Context context, IOnGestureListener listener)
        {
            this.listener = listener ?? throw new ArgumentNullException(nameof(listener));
            doubleTapListener = listener as IOnDoubleTapListener;
            // Android's detector, when built on a thread with no looper, throws a RuntimeException
            // instead, since its timeouts need a Handler on that thread.
            handler = new Handler(Looper.MyLooper() ?? Looper.MainLooper);
            var configuration = ViewConfiguration.Get(context);
            touchSlopSquare = configuration.ScaledTouchSlop * configuration.ScaledTouchSlop;
            doubleTapSlopSquare = configuration.ScaledDoubleTapSlop * configuration.ScaledDoubleTapSlop;
            minimumFlingVelocity = configuration.ScaledMinimumFlingVelocity;
            maximumFlingVelocity = configuration.ScaledMaximumFlingVelocity;
            showPress = () =>
            {
                lock (gate)
                {
                    if (stillDown)
                    {
                        listener.OnShowPress(currentDownEvent);
                    }
                }
            };
            longPress = () =>
            {
                lock (gate)
                {
                    if (stillDown && alwaysInTapRegion && !inLongPress)
                    {
                        handler.RemoveCallbacks(tap);
                        deferConfirmSingleTap = false;
                        inLongPress = true;
                        listener.OnLongPress(currentDownEvent);
                    }
                }
            };
            tap = () =>
            {
                lock (gate)
                {
                    if (doubleTapListener != null)
                    {
                        if (!stillDown)
                        {
                            doubleTapListener.OnSingleTapConfirmed(currentDownEvent);
                        }
                        else
                        {
                            deferConfirmSingleTap = true;
                        }
                    }
                }
            };
        }

        public bool OnTouchEvent(MotionEvent ev)
        {
            lock (gate)
            {
                return HandleTouchEvent(ev);
            }
        }

        bool HandleTouchEvent(MotionEvent ev)
        {
            var action = ev.ActionMasked;
            if (action == MotionEventActions.Down)
            {
                samples.Clear();
            }
            for (var i = 0; i < ev.PointerCount; i++)
            {
                // Each event adds only its pointers' current positions. Android's VelocityTracker
                // also takes the historical positions batched into a move event, so it can see
                // more samples within the same 100 ms window.
                samples.Add((ev.EventTime, ev.GetPointerId(i), ev.GetX(i), ev.GetY(i)));
            }

            // The focal point of the pointers still down.
            var pointerUp = action == MotionEventActions.PointerUp;
            var skipIndex = pointerUp ? ev.ActionIndex : -1;
            float sumX = 0, sumY = 0;
            for (var i = 0; i < ev.PointerCount; i++)
            {
                if (i != skipIndex)
                {
                    sumX += ev.GetX(i);
                    sumY += ev.GetY(i);
                }
            }
            var div = pointerUp ? ev.PointerCount - 1 : ev.PointerCount;
            float focusX = sumX / div, focusY = sumY / div;

            var handled = false;
            switch (action)
            {
                case MotionEventActions.PointerDown:
                    downFocusX = lastFocusX = focusX;
                    downFocusY = lastFocusY = focusY;
                    CancelTaps();
                    break;

                case MotionEventActions.PointerUp:
                    downFocusX = lastFocusX = focusX;
                    downFocusY = lastFocusY = focusY;

                    // A finger that lifts moving against one that stays leaves no velocity to fling with.
                    var up = Velocity(ev.GetPointerId(ev.ActionIndex), ev.EventTime);
                    for (var i = 0; i < ev.PointerCount; i++)
                    {
                        var other = Velocity(ev.GetPointerId(i), ev.EventTime);
                        if (i != skipIndex && up.X * other.X + up.Y * other.Y < 0)
                        {
                            samples.Clear();
                            break;
                        }
                    }
                    break;

                case MotionEventActions.Down:
                    if (doubleTapListener != null)
                    {
                        var hadTapMessage = handler.HasCallbacks(tap);
                        handler.RemoveCallbacks(tap);
                        if (currentDownEvent != null && previousUpEvent != null && hadTapMessage && IsConsideredDoubleTap(currentDownEvent, previousUpEvent, ev))
                        {
                            isDoubleTapping = true;
                            handled |= doubleTapListener.OnDoubleTap(currentDownEvent);
                            handled |= doubleTapListener.OnDoubleTapEvent(ev);
                        }
                        else
                        {
                            handler.PostDelayed(tap, ViewConfiguration.DoubleTapTimeout);
                        }
                    }
                    downFocusX = lastFocusX = focusX;
                    downFocusY = lastFocusY = focusY;
                    currentDownEvent = MotionEvent.Obtain(ev);
                    alwaysInTapRegion = true;
                    alwaysInBiggerTapRegion = true;
                    stillDown = true;
                    inLongPress = false;
                    deferConfirmSingleTap = false;
                    handler.RemoveCallbacks(longPress);
                    // Both timeouts count from the moment this event is handled. Android counts
                    // the long-press and show-press timeouts from the down event's own time, so an
                    // event handled late fires sooner there.
                    handler.PostDelayed(longPress, ViewConfiguration.LongPressTimeout);
                    handler.PostDelayed(showPress, ViewConfiguration.TapTimeout);
                    handled |= listener.OnDown(ev);
                    break;

                case MotionEventActions.Move:
                    if (inLongPress)
                    {
                        break;
                    }
                    float scrollX = lastFocusX - focusX, scrollY = lastFocusY - focusY;
                    if (isDoubleTapping)
                    {
                        handled |= doubleTapListener.OnDoubleTapEvent(ev);
                    }
                    else if (alwaysInTapRegion)
                    {
                        var deltaX = (int)(focusX - downFocusX);
                        var deltaY = (int)(focusY - downFocusY);
                        var distance = deltaX * deltaX + deltaY * deltaY;
                        if (distance > touchSlopSquare)
                        {
                            handled = listener.OnScroll(currentDownEvent, ev, scrollX, scrollY);
                            lastFocusX = focusX;
                            lastFocusY = focusY;
                            alwaysInTapRegion = false;
                            alwaysInBiggerTapRegion = false;
                            handler.RemoveCallbacks(tap);
                            handler.RemoveCallbacks(showPress);
                            handler.RemoveCallbacks(longPress);
                        }
                    }
                    else if (Math.Abs(scrollX) >= 1 || Math.Abs(scrollY) >= 1)
                    {
                        handled = listener.OnScroll(currentDownEvent, ev, scrollX, scrollY);
                        lastFocusX = focusX;
                        lastFocusY = focusY;
                    }
                    break;

                case MotionEventActions.Up:
                    stillDown = false;
                    var currentUpEvent = MotionEvent.Obtain(ev);
                    if (isDoubleTapping)
                    {
                        handled |= doubleTapListener.OnDoubleTapEvent(ev);
                    }
                    else if (inLongPress)
                    {
                        handler.RemoveCallbacks(tap);
                        inLongPress = false;
                    }
                    else if (alwaysInTapRegion)
                    {
                        handled = listener.OnSingleTapUp(ev);
                        if (deferConfirmSingleTap && doubleTapListener != null)
                        {
                            doubleTapListener.OnSingleTapConfirmed(ev);
                        }
                    }
                    else
                    {
                        var (velocityX, velocityY) = Velocity(ev.GetPointerId(0), ev.EventTime);
                        if (Math.Abs(velocityY) > minimumFlingVelocity || Math.Abs(velocityX) > minimumFlingVelocity)
                        {
                            handled = listener.OnFling(currentDownEvent, ev, velocityX, velocityY);
                        }
                    }
                    previousUpEvent = currentUpEvent;
                    isDoubleTapping = false;
                    deferConfirmSingleTap = false;
                    handler.RemoveCallbacks(showPress);
                    handler.RemoveCallbacks(longPress);
                    break;

                case MotionEventActions.Cancel:
                    CancelTaps();
                    handler.RemoveCallbacks(showPress);
                    stillDown = false;
                    samples.Clear();
                    break;
            }
            return handled;
        }

        void CancelTaps()
        {
            handler.RemoveCallbacks(showPress);
            handler.RemoveCallbacks(longPress);
            handler.RemoveCallbacks(tap);
            isDoubleTapping = false;
            alwaysInTapRegion = false;
            alwaysInBiggerTapRegion = false;
            deferConfirmSingleTap = false;
            inLongPress = false;
        }

        bool IsConsideredDoubleTap(MotionEvent firstDown, MotionEvent firstUp, MotionEvent secondDown)
        {
            // Only the upper time bound is checked, so a second down arriving at any time up to
            // the double-tap timeout counts. Android also rejects a second down that comes sooner
            // than its double-tap minimum time after the first up.
            if (!alwaysInBiggerTapRegion || secondDown.EventTime - firstUp.EventTime > ViewConfiguration.DoubleTapTimeout)
            {
                return false;
            }
            var deltaX = (int)firstDown.GetX() - (int)secondDown.GetX();
            var deltaY = (int)firstDown.GetY() - (int)secondDown.GetY();
            return deltaX * deltaX + deltaY * deltaY < doubleTapSlopSquare;
        }

        // The pointer's velocity in pixels per second over the last 100 ms of its movement, as a VelocityTracker gives.
        (float X, float Y) Velocity(int pointerId, long time)
        {
            // The velocity is the straight line from the oldest to the newest sample in the
            // window: for example, 120 px in 60 ms gives 2000 px/s, before clamping to the maximum
            // fling velocity. Android's VelocityTracker fits a curve through all the samples
            // instead, so the two can differ when the motion speeds up or slows down.
            var points = samples.FindAll(s => s.Id == pointerId && s.Time >= time - 100);
            if (points.Count < 2 || points[^1].Time == points[0].Time)
            {
                return (0, 0);
            }
            var seconds = (points[^1].Time - points[0].Time) / 1000f;
            float Clamp(float v) => Math.Clamp(v, -maximumFlingVelocity, maximumFlingVelocity);
            return (Clamp((points[^1].X - points[0].X) / seconds), Clamp((points[^1].Y - points[0].Y) / seconds));
        }

        public interface IOnGestureListener : IJavaObject
        {
            bool OnDown(MotionEvent e);

            bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);

            void OnLongPress(MotionEvent e);

            bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);

            void OnShowPress(MotionEvent e);

            bool OnSingleTapUp(MotionEvent e);
        }

        public interface IOnDoubleTapListener : IJavaObject
        {
            bool OnDoubleTap(MotionEvent e);

            bool OnDoubleTapEvent(MotionEvent e);

            bool OnSingleTapConfirmed(MotionEvent e);
        }
    }

    public class ScaleGestureDetector : Java.Lang.Object
    {
        readonly IOnScaleGestureListener listener;
        readonly int spanSlop;
        readonly int minSpan;
        bool inProgress;
        float initialSpan;
        float previousSpan;
        float currentSpan;

        /// <summary>
        /// Only two-finger scaling is detected. Android's detector, for current target SDKs, also
        /// reports quick scale by default, where a double tap followed by a drag scales about the
        /// tap.
        /// </summary>
        public ScaleGestureDetector(Context context, IOnScaleGestureListener listener)
        {
            this.listener = listener;
            var configuration = ViewConfiguration.Get(context);
            spanSlop = configuration.ScaledTouchSlop * 2;
            minSpan = configuration.ScaledMinimumScalingSpan(context);
        }

        public float FocusX { get; private set; }

        public float FocusY { get; private set; }

        public float ScaleFactor => previousSpan > 0 ? currentSpan / previousSpan : 1;

        public bool OnTouchEvent(MotionEvent e)
        {
            var action = e.ActionMasked;
            var streamComplete = action == MotionEventActions.Up || action == MotionEventActions.Cancel;
            if (action == MotionEventActions.Down || streamComplete)
            {
                if (inProgress)
                {
                    listener.OnScaleEnd(this);
                    inProgress = false;
                    initialSpan = 0;
                }
                if (streamComplete)
                {
                    return true;
                }
            }

            var configChanged = action == MotionEventActions.Down || action == MotionEventActions.PointerUp || action == MotionEventActions.PointerDown;
            var pointerUp = action == MotionEventActions.PointerUp;
            var skipIndex = pointerUp ? e.ActionIndex : -1;
            var count = e.PointerCount;
            var div = pointerUp ? count - 1 : count;

            // The focal point, and the span as twice the pointers' average distance from it on each axis.
            float sumX = 0, sumY = 0;
            for (var i = 0; i < count; i++)
            {
                if (i != skipIndex)
                {
                    sumX += e.GetX(i);
                    sumY += e.GetY(i);
                }
            }
            float focusX = sumX / div, focusY = sumY / div;
            float devSumX = 0, devSumY = 0;
            for (var i = 0; i < count; i++)
            {
                if (i != skipIndex)
                {
                    devSumX += Math.Abs(e.GetX(i) - focusX);
                    devSumY += Math.Abs(e.GetY(i) - focusY);
                }
            }
            var span = (float)Math.Sqrt(Math.Pow(devSumX / div * 2, 2) + Math.Pow(devSumY / div * 2, 2));

            var wasInProgress = inProgress;
            FocusX = focusX;
            FocusY = focusY;
            if (inProgress && (span < minSpan || configChanged))
            {
                listener.OnScaleEnd(this);
                inProgress = false;
                initialSpan = span;
            }
            if (configChanged)
            {
                initialSpan = previousSpan = currentSpan = span;
            }
            if (!inProgress && span >= minSpan && (wasInProgress || Math.Abs(span - initialSpan) > spanSlop))
            {
                previousSpan = currentSpan = span;
                inProgress = listener.OnScaleBegin(this);
            }
            if (action == MotionEventActions.Move)
            {
                currentSpan = span;
                if (!inProgress || listener.OnScale(this))
                {
                    previousSpan = currentSpan;
                }
            }
            return true;
        }

        public interface IOnScaleGestureListener : IJavaObject
        {
            bool OnScale(ScaleGestureDetector detector);

            bool OnScaleBegin(ScaleGestureDetector detector);

            void OnScaleEnd(ScaleGestureDetector detector);
        }
    }
}
