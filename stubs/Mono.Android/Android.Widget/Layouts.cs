// Stand-in for the Android platform (Mono.Android): android.widget FrameLayout, LinearLayout and RelativeLayout, each
// measuring and placing its children by the plainest form of Android's rules for it.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;

namespace Android.Widget
{
    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1,
    }

    public enum LayoutRules
    {
        RightOf = 1,
        AlignParentLeft = 9,
        CenterVertical = 15,
    }

    static class GravityPlacement
    {
        // Where a child of the given size goes between start and end along one axis.
        public static int Place(GravityFlags gravity, bool horizontal, int start, int end, int size)
        {
            // A value of 7 on an axis (Fill) places the child at start here, while Android's
            // Gravity.apply stretches it across the whole span. Start and End relative flags are
            // not resolved either.
            var axis = horizontal ? (int)gravity & 0x07 : ((int)gravity & 0x70) >> 4;
            return axis switch
            {
                1 => start + (end - start - size) / 2,
                5 => end - size,
                _ => start,
            };
        }
    }

    // Children are measured within the padding and stacked at the top left, or where their gravity puts them.
    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }

        /// <summary>
        /// This is a single pass. When two or more children are MatchParent under a spec that is
        /// not Exactly, Android's FrameLayout measures them again at the frame's final size; here
        /// they keep the AtMost size from this loop.
        /// </summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            int maxWidth = 0, maxHeight = 0;
            for (var i = 0; i < ChildCount; i++)
            {
                var child = GetChildAt(i);
                if (child.Visibility != ViewStates.Gone)
                {
                    MeasureChild(child, widthMeasureSpec, heightMeasureSpec);
                    maxWidth = Math.Max(maxWidth, child.MeasuredWidth);
                    maxHeight = Math.Max(maxHeight, child.MeasuredHeight);
                }
            }
            SetMeasuredDimension(ResolveSize(maxWidth + PaddingLeft + PaddingRight, widthMeasureSpec), ResolveSize(maxHeight + PaddingTop + PaddingBottom, heightMeasureSpec));
        }

        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            for (var i = 0; i < ChildCount; i++)
            {
                var child = GetChildAt(i);
                if (child.Visibility != ViewStates.Gone)
                {
                    var gravity = (child.LayoutParameters as LayoutParams)?.Gravity ?? GravityFlags.NoGravity;
                    var childLeft = GravityPlacement.Place(gravity, true, PaddingLeft, right - left - PaddingRight, child.MeasuredWidth);
                    var childTop = GravityPlacement.Place(gravity, false, PaddingTop, bottom - top - PaddingBottom, child.MeasuredHeight);
                    child.Layout(childLeft, childTop, childLeft + child.MeasuredWidth, childTop + child.MeasuredHeight);
                }
            }
        }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public GravityFlags Gravity { get; set; } = GravityFlags.NoGravity;
        }
    }

    // Children are stacked along the orientation; the space left over is shared by weight; the layout's gravity places
    // the stack, a child's gravity places it across.
    public class LinearLayout : ViewGroup
    {
        GravityFlags gravity = GravityFlags.NoGravity;
        int totalLength;

        public LinearLayout(Context context) : base(context)
        {
        }

        public Orientation Orientation { get; set; }

        public void SetGravity(GravityFlags gravity)
        {
            this.gravity = gravity;
            RequestLayout();
        }

        /// <summary>
        /// A child that is MatchParent across the stack, under a cross spec that is not Exactly,
        /// keeps the AtMost size it was measured with here. Android's LinearLayout measures such
        /// children again at the layout's final cross size.
        /// </summary>
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            var vertical = Orientation == Orientation.Vertical;
            var mainSpec = vertical ? heightMeasureSpec : widthMeasureSpec;
            var crossSpec = vertical ? widthMeasureSpec : heightMeasureSpec;
            int mainPadding = vertical ? PaddingTop + PaddingBottom : PaddingLeft + PaddingRight;
            int crossPadding = vertical ? PaddingLeft + PaddingRight : PaddingTop + PaddingBottom;

            float totalWeight = 0;
            int used = 0, maxCross = 0;
            for (var i = 0; i < ChildCount; i++)
            {
                var child = GetChildAt(i);
                if (child.Visibility == ViewStates.Gone)
                {
                    continue;
                }
                var weight = (child.LayoutParameters as LayoutParams)?.Weight ?? 0;
                totalWeight += weight;
                MeasureAlong(child, vertical, GetChildMeasureSpec(mainSpec, mainPadding + (totalWeight > 0 ? 0 : used), Main(child.LayoutParameters, vertical)), crossSpec, crossPadding);
                used += Main(child, vertical);
                maxCross = Math.Max(maxCross, Cross(child, vertical));
            }

            var mainSize = ResolveSize(used + mainPadding, mainSpec);
            var remaining = mainSize - mainPadding - used;
            if (remaining != 0 && totalWeight > 0)
            {
                used = 0;
                for (var i = 0; i < ChildCount; i++)
                {
                    var child = GetChildAt(i);
                    var weight = (child.LayoutParameters as LayoutParams)?.Weight ?? 0;
                    if (child.Visibility != ViewStates.Gone && weight > 0)
                    {
                        var share = (int)(remaining * weight / totalWeight);
                        remaining -= share;
                        totalWeight -= weight;
                        MeasureAlong(child, vertical, MeasureSpec.MakeMeasureSpec(Math.Max(0, Main(child, vertical) + share), MeasureSpecMode.Exactly), crossSpec, crossPadding);
                        maxCross = Math.Max(maxCross, Cross(child, vertical));
                    }
                    if (child.Visibility != ViewStates.Gone)
                    {
                        used += Main(child, vertical);
                    }
                }
            }
            totalLength = used;

            var crossSize = ResolveSize(maxCross + crossPadding, crossSpec);
            SetMeasuredDimension(vertical ? crossSize : mainSize, vertical ? mainSize : crossSize);
        }

        static int Main(ViewGroup.LayoutParams lp, bool vertical) => vertical ? lp.Height : lp.Width;

        static int Main(View child, bool vertical) => vertical ? child.MeasuredHeight : child.MeasuredWidth;

        static int Cross(View child, bool vertical) => vertical ? child.MeasuredWidth : child.MeasuredHeight;

        static void MeasureAlong(View child, bool vertical, int mainChildSpec, int crossSpec, int crossPadding)
        {
            var crossChildSpec = GetChildMeasureSpec(crossSpec, crossPadding, vertical ? child.LayoutParameters.Width : child.LayoutParameters.Height);
            child.Measure(vertical ? crossChildSpec : mainChildSpec, vertical ? mainChildSpec : crossChildSpec);
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            var vertical = Orientation == Orientation.Vertical;
            var position = vertical
                ? GravityPlacement.Place(gravity, false, PaddingTop, b - t - PaddingBottom, totalLength)
                : GravityPlacement.Place(gravity, true, PaddingLeft, r - l - PaddingRight, totalLength);
            for (var i = 0; i < ChildCount; i++)
            {
                var child = GetChildAt(i);
                if (child.Visibility == ViewStates.Gone)
                {
                    continue;
                }
                var childGravity = (child.LayoutParameters as LayoutParams)?.Gravity ?? GravityFlags.NoGravity;
                if (childGravity == GravityFlags.NoGravity)
                {
                    childGravity = gravity;
                }
                int w = child.MeasuredWidth, h = child.MeasuredHeight;
                if (vertical)
                {
                    var left = GravityPlacement.Place(childGravity, true, PaddingLeft, r - l - PaddingRight, w);
                    child.Layout(left, position, left + w, position + h);
                    position += h;
                }
                else
                {
                    var top = GravityPlacement.Place(childGravity, false, PaddingTop, b - t - PaddingBottom, h);
                    child.Layout(position, top, position + w, top + h);
                    position += w;
                }
            }
        }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public GravityFlags Gravity { get; set; } = GravityFlags.NoGravity;

            public float Weight { get; set; }
        }
    }

    // Children are placed by their rules, in child order: at the parent's left or right of an earlier sibling,
    // and at the top or centred vertically.
    public class RelativeLayout : ViewGroup
    {
        readonly Dictionary<View, int> lefts = new Dictionary<View, int>();

        public RelativeLayout(Context context) : base(context)
        {
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            var widthMode = MeasureSpec.GetMode(widthMeasureSpec);
            var heightMode = MeasureSpec.GetMode(heightMeasureSpec);
            var availableRight = widthMode == MeasureSpecMode.Unspecified ? -1 : MeasureSpec.GetSize(widthMeasureSpec) - PaddingRight;
            var availableBottom = heightMode == MeasureSpecMode.Unspecified ? -1 : MeasureSpec.GetSize(heightMeasureSpec) - PaddingBottom;

            lefts.Clear();
            int right = PaddingLeft, bottom = PaddingTop;
            for (var i = 0; i < ChildCount; i++)
            {
                var child = GetChildAt(i);
                if (child.Visibility == ViewStates.Gone)
                {
                    continue;
                }
                var lp = child.LayoutParameters;
                // Only siblings measured earlier in child order can be found as anchors. Android's
                // RelativeLayout sorts children by their rules first, so there the anchor may come
                // later in the child list.
                var anchor = (lp as LayoutParams)?.GetRule(LayoutRules.RightOf) ?? 0;
                var left = PaddingLeft;
                foreach (var placed in lefts)
                {
                    // A Gone anchor never enters lefts, so its dependant falls back to
                    // PaddingLeft. Android instead follows the Gone view's own RightOf rule on to
                    // a visible view.
                    if (anchor != 0 && placed.Key.Id == anchor)
                    {
                        left = placed.Value + placed.Key.MeasuredWidth;
                    }
                }
                child.Measure(ChildSpec(lp.Width, availableRight < 0 ? -1 : availableRight - left), ChildSpec(lp.Height, availableBottom < 0 ? -1 : availableBottom - PaddingTop));
                lefts[child] = left;
                right = Math.Max(right, left + child.MeasuredWidth);
                bottom = Math.Max(bottom, PaddingTop + child.MeasuredHeight);
            }
            SetMeasuredDimension(ResolveSize(right + PaddingRight, widthMeasureSpec), ResolveSize(bottom + PaddingBottom, heightMeasureSpec));
        }

        static int ChildSpec(int dimension, int available)
        {
            if (dimension >= 0)
            {
                return MeasureSpec.MakeMeasureSpec(dimension, MeasureSpecMode.Exactly);
            }
            if (available < 0)
            {
                return MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);
            }
            return MeasureSpec.MakeMeasureSpec(Math.Max(0, available), dimension == LayoutParams.MatchParent ? MeasureSpecMode.Exactly : MeasureSpecMode.AtMost);
        }

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            for (var i = 0; i < ChildCount; i++)
            {
                var child = GetChildAt(i);
                if (child.Visibility == ViewStates.Gone)
                {
                    continue;
                }
                var left = lefts.TryGetValue(child, out var measuredLeft) ? measuredLeft : PaddingLeft;
                var top = ((child.LayoutParameters as LayoutParams)?.GetRule(LayoutRules.CenterVertical) ?? 0) != 0
                    ? PaddingTop + (b - t - PaddingTop - PaddingBottom - child.MeasuredHeight) / 2
                    : PaddingTop;
                child.Layout(left, top, left + child.MeasuredWidth, top + child.MeasuredHeight);
            }
        }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            readonly int[] rules = new int[22];

            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            // A verb rule such as AlignParentLeft is on when its subject is -1 (Java's TRUE).
            public void AddRule(LayoutRules verb) => rules[(int)verb] = -1;

            public void AddRule(LayoutRules verb, int subject) => rules[(int)verb] = subject;

            public int GetRule(LayoutRules verb) => rules[(int)verb];
        }
    }
}
