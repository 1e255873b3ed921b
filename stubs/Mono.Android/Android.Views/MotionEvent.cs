// Stand-in for the Android platform (Mono.Android): android.view.MotionEvent, built by hosts and tests with
// Obtain (times are SystemClock.UptimeMillis() milliseconds), and ViewConfiguration's timeouts and slops.
using System;
using Android.Content;

namespace Android.Views
{
    [Flags]
    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
        Cancel = 3,
        PointerDown = 5,
        PointerUp = 6,
        Mask = 0xff,
        PointerIndexMask = 0xff00,
        PointerIndexShift = 8,
    }

    // Types of the full Obtain overload; no member of them is used here.
    [Flags]
    public enum MetaKeyStates
    {
    }

    [Flags]
    public enum Edge
    {
    }

    [Flags]
    public enum InputSourceType
    {
    }

    [Flags]
    public enum MotionEventFlags
    {
    }

    public sealed class MotionEvent : Java.Lang.Object
    {
        readonly int[] ids;
        readonly float[] xs;
        readonly float[] ys;

        MotionEvent(long downTime, long eventTime, MotionEventActions action, int[] ids, float[] xs, float[] ys)
        {
            DownTime = downTime;
            EventTime = eventTime;
            Action = action;
            this.ids = ids;
            this.xs = xs;
            this.ys = ys;
        }

        // A single-pointer event (pointer id 0).
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, MetaKeyStates metaState)
            => new MotionEvent(downTime, eventTime, action, new[] { 0 }, new[] { x }, new[] { y });

        // A multi-pointer event: for PointerDown/PointerUp put the pointer's index in the action,
        // MotionEventActions.PointerDown | (MotionEventActions)(index << 8). Pass 0 for the other arguments.
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, int pointerCount, int[] pointerIds,
            PointerCoords[] pointerCoords, MetaKeyStates metaState, float xPrecision, float yPrecision, int deviceId, Edge edgeFlags,
            InputSourceType source, MotionEventFlags flags)
        {
            var xs = new float[pointerCount];
            var ys = new float[pointerCount];
            for (var i = 0; i < pointerCount; i++)
            {
                xs[i] = pointerCoords[i].X;
                ys[i] = pointerCoords[i].Y;
            }
            return new MotionEvent(downTime, eventTime, action, (int[])pointerIds.Clone(), xs, ys);
        }

        public static MotionEvent Obtain(MotionEvent other)
            => new MotionEvent(other.DownTime, other.EventTime, other.Action, (int[])other.ids.Clone(), (float[])other.xs.Clone(), (float[])other.ys.Clone());

        // Events are not pooled here: a recycled one is left to the garbage collector.
        public void Recycle() {}

        public long DownTime { get; }

        public long EventTime { get; }

        public MotionEventActions Action { get; }

        public MotionEventActions ActionMasked => Action & MotionEventActions.Mask;

        public int ActionIndex => ((int)Action & (int)MotionEventActions.PointerIndexMask) >> (int)MotionEventActions.PointerIndexShift;

        public int PointerCount => ids.Length;

        public int GetPointerId(int pointerIndex) => ids[pointerIndex];

        public float GetX() => xs[0];

        public float GetY() => ys[0];

        public float GetX(int pointerIndex) => xs[pointerIndex];

        public float GetY(int pointerIndex) => ys[pointerIndex];

        public void OffsetLocation(float deltaX, float deltaY)
        {
            for (var i = 0; i < xs.Length; i++)
            {
                xs[i] += deltaX;
                ys[i] += deltaY;
            }
        }

        public sealed class PointerCoords : Java.Lang.Object
        {
            public float X { get; set; }

            public float Y { get; set; }
        }
    }

    public class ViewConfiguration : Java.Lang.Object
    {
        readonly float density;

        ViewConfiguration(float density)
        {
            this.density = density;
        }

        /// <summary>
        /// A new instance is built on each call from the context's display density. Android's Get
        /// caches one per density and reads its slops from device resources, so there they need not
        /// equal the fixed dp values below.
        /// </summary>
        public static ViewConfiguration Get(Context context) => new ViewConfiguration(context.Resources.DisplayMetrics.Density);

        public static int TapTimeout => 100;

        public static int DoubleTapTimeout => 300;

        /// <summary>
        /// This is a fixed value in this stub, whereas Android's LongPressTimeout reads the user's
        /// long-press timeout setting.
        /// </summary>
        public static int LongPressTimeout => 500;

        int Dp(float dp) => (int)(dp * density + 0.5f);

        public int ScaledTouchSlop => Dp(8);

        public int ScaledDoubleTapSlop => Dp(100);

        public int ScaledEdgeSlop => Dp(12);

        public int ScaledMinimumFlingVelocity => Dp(50);

        public int ScaledMaximumFlingVelocity => Dp(8000);

        // Android's config_minScalingSpan, 27 mm, in pixels.
        internal int ScaledMinimumScalingSpan(Context context) => (int)(27 / 25.4f * context.Resources.DisplayMetrics.Xdpi + 0.5f);
    }
}
