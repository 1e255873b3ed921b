// Stand-in for the Android platform (Mono.Android): android.view.ViewGroup (a real tree of child views, measured with
// Android's child measure specs and given touches by hit test), its LayoutParams and ActionMode.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views.Accessibility;

namespace Android.Views
{
    public abstract class ActionMode : Java.Lang.Object
    {
        public interface ICallback : IJavaObject
        {
        }
    }

    public abstract class ViewGroup : View, IViewParent
    {
        readonly List<View> children = new List<View>();
        View touchTarget;
        View focused;
        bool addStatesFromChildren;

        protected ViewGroup(Context context) : base(context)
        {
        }

        protected ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        protected ViewGroup(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected abstract override void OnLayout(bool changed, int l, int t, int r, int b);

        // Children

        public virtual int ChildCount => children.Count;

        public virtual View GetChildAt(int index) => index >= 0 && index < children.Count ? children[index] : null;

        public virtual int IndexOfChild(View child) => children.IndexOf(child);

        public virtual void AddView(View child) => AddView(child, -1);

        /// <summary>
        /// The default here is the base LayoutParams for every group. Android asks the group's
        /// generateDefaultLayoutParams, so a child of a vertical LinearLayout gets MatchParent
        /// width and a FrameLayout child gets MatchParent both ways, in that layout's own params
        /// type.
        /// </summary>
        public virtual void AddView(View child, int index) => AddView(child, index, child.LayoutParameters ?? new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent));

        public virtual void AddView(View child, int width, int height) => AddView(child, -1, new LayoutParams(width, height));

        public virtual void AddView(View child, LayoutParams @params) => AddView(child, -1, @params);

        // The other AddView overloads end here; it calls none of them, nor any other overridable member.
        public virtual void AddView(View child, int index, LayoutParams @params)
        {
            if (child.ParentGroup != null)
            {
                throw new Java.Lang.IllegalStateException("The specified child already has a parent. You must call removeView() on the child's parent first.");
            }
            RequestLayout();
            // The params are stored as given. Android's addView first runs checkLayoutParams and,
            // when it fails, replaces them through generateLayoutParams, so foreign params would
            // be converted to the group's own type there but not here.
            child.LayoutParameters = @params;
            children.Insert(index < 0 ? children.Count : index, child);
            child.ParentGroup = this;
            if (IsAttachedToWindow)
            {
                child.DispatchAttachedToWindow();
            }
        }

        void RemoveChildren(int start, int count)
        {
            RequestLayout();
            for (var i = start + count - 1; i >= start; i--)
            {
                var child = children[i];
                if (child.IsAttachedToWindow)
                {
                    child.DispatchDetachedFromWindow();
                }
                if (child == touchTarget)
                {
                    touchTarget = null;
                }
                if (child == focused)
                {
                    focused = null;
                }
                children.RemoveAt(i);
                child.ParentGroup = null;
            }
        }

        public virtual void RemoveView(View view)
        {
            var index = children.IndexOf(view);
            if (index >= 0)
            {
                RemoveChildren(index, 1);
            }
        }

        public virtual void RemoveViewAt(int index) => RemoveChildren(index, 1);

        public virtual void RemoveViews(int start, int count) => RemoveChildren(start, count);

        public virtual void RemoveAllViews() => RemoveChildren(0, children.Count);

        /// <summary>
        /// The InLayout removals request a layout in this stub too, whereas Android's
        /// removeViewInLayout, removeViewsInLayout and removeAllViewsInLayout do not.
        /// </summary>
        public virtual void RemoveViewInLayout(View view)
        {
            var index = children.IndexOf(view);
            if (index >= 0)
            {
                RemoveChildren(index, 1);
            }
        }

        public virtual void RemoveViewsInLayout(int start, int count) => RemoveChildren(start, count);

        public virtual void RemoveAllViewsInLayout() => RemoveChildren(0, children.Count);

        public virtual void BringChildToFront(View child)
        {
            if (children.Remove(child))
            {
                children.Add(child);
                RequestLayout();
            }
        }

        /// <summary>
        /// Any view and any params are accepted here. Android throws an IllegalArgumentException
        /// when the view is not this group's child or the params fail checkLayoutParams.
        /// </summary>
        public virtual void UpdateViewLayout(View view, LayoutParams @params) => view.LayoutParameters = @params;

        internal override void DispatchAttachedToWindow()
        {
            base.DispatchAttachedToWindow();
            foreach (var child in children.ToArray())
            {
                child.DispatchAttachedToWindow();
            }
        }

        internal override void DispatchDetachedFromWindow()
        {
            foreach (var child in children.ToArray())
            {
                child.DispatchDetachedFromWindow();
            }
            base.DispatchDetachedFromWindow();
        }

        // Measuring

        protected void MeasureChild(View child, int parentWidthMeasureSpec, int parentHeightMeasureSpec)
        {
            var lp = child.LayoutParameters;
            child.Measure(
                GetChildMeasureSpec(parentWidthMeasureSpec, PaddingLeft + PaddingRight, lp.Width),
                GetChildMeasureSpec(parentHeightMeasureSpec, PaddingTop + PaddingBottom, lp.Height));
        }

        public static int GetChildMeasureSpec(int spec, int padding, int childDimension)
        {
            var specMode = MeasureSpec.GetMode(spec);
            var size = Math.Max(0, MeasureSpec.GetSize(spec) - padding);
            if (childDimension >= 0)
            {
                return MeasureSpec.MakeMeasureSpec(childDimension, MeasureSpecMode.Exactly);
            }
            if (specMode == MeasureSpecMode.Unspecified)
            {
                return MeasureSpec.MakeMeasureSpec(0, MeasureSpecMode.Unspecified);
            }
            var mode = specMode == MeasureSpecMode.Exactly && childDimension == LayoutParams.MatchParent ? MeasureSpecMode.Exactly : MeasureSpecMode.AtMost;
            return MeasureSpec.MakeMeasureSpec(size, mode);
        }

        // Touch: a down goes to the topmost visible child under it that takes it, and the rest of the gesture follows;
        // when no child takes it, the group itself handles the gesture as a view.
        public override bool DispatchTouchEvent(MotionEvent e)
        {
            // There is no OnInterceptTouchEvent step, so a group never takes a gesture from its
            // target child. The hit test uses only the first pointer, and a PointerDown goes to
            // the Down's target instead of to the child under the new pointer, as Android's split
            // dispatch would send it.
            var action = e.ActionMasked;
            if (action == MotionEventActions.Down)
            {
                touchTarget = null;
                for (var i = children.Count - 1; i >= 0; i--)
                {
                    var child = children[i];
                    float x = e.GetX(), y = e.GetY();
                    if (child.Visibility == ViewStates.Visible && x >= child.Left && x < child.Right && y >= child.Top && y < child.Bottom
                        && DispatchToChild(e, child))
                    {
                        touchTarget = child;
                        return true;
                    }
                }
            }
            var handled = touchTarget != null ? DispatchToChild(e, touchTarget) : base.DispatchTouchEvent(e);
            if (action == MotionEventActions.Up || action == MotionEventActions.Cancel)
            {
                touchTarget = null;
            }
            return handled;
        }

        static bool DispatchToChild(MotionEvent e, View child)
        {
            var transformed = MotionEvent.Obtain(e);
            transformed.OffsetLocation(-child.Left, -child.Top);
            return child.DispatchTouchEvent(transformed);
        }

        // Focus, accessibility, context menus and action modes go up the tree as on Android; at the root there is no
        // focusable view, accessibility service, context menu or action mode to answer. Transitions and drawable state
        // are not modelled.

        public virtual View FocusedChild => focused;

        public virtual void RequestChildFocus(View child, View focused)
        {
            this.focused = child;
            ParentGroup?.RequestChildFocus(this, focused);
        }

        public virtual void ClearChildFocus(View child)
        {
            focused = null;
            ParentGroup?.ClearChildFocus(this);
        }

        public virtual void FocusableViewAvailable(View v)
        {
        }

        public virtual View FocusSearch(View focused, [GeneratedEnum] FocusSearchDirection direction) => ParentGroup?.FocusSearch(focused, direction);

        // Android's ViewGroup answers false: only a scrolling container can bring the rectangle on screen.
        public virtual bool RequestChildRectangleOnScreen(View child, Rect rectangle, bool immediate) => false;

        public virtual void AddChildrenForAccessibility(IList<View> outChildren)
        {
            foreach (var child in children)
            {
                if (child.Visibility == ViewStates.Visible)
                {
                    outChildren.Add(child);
                }
            }
        }

        public virtual bool RequestSendAccessibilityEvent(View child, AccessibilityEvent e)
            => ParentGroup != null && OnRequestSendAccessibilityEvent(child, e) && ParentGroup.RequestSendAccessibilityEvent(this, e);

        // As on Android, a group without an accessibility delegate lets its children's events go on up.
        public virtual bool OnRequestSendAccessibilityEvent(View child, AccessibilityEvent e) => true;

        public virtual void ClearDisappearingChildren()
        {
        }

        public virtual void StartViewTransition(View view)
        {
        }

        public virtual void EndViewTransition(View view)
        {
        }

        public virtual bool AddStatesFromChildren() => addStatesFromChildren;

        public virtual void SetAddStatesFromChildren(bool addsStates) => addStatesFromChildren = addsStates;

        public virtual void ChildDrawableStateChanged(View child)
        {
        }

        public virtual void SetClipChildren(bool clipChildren)
        {
        }

        // Android's ViewGroup answers true: not knowing whether it scrolls, it delays its children's pressed state.
        public virtual bool ShouldDelayChildPressedState() => true;

        public virtual bool ShowContextMenuForChild(View originalView) => ParentGroup != null && ParentGroup.ShowContextMenuForChild(originalView);

        public virtual ActionMode StartActionModeForChild(View originalView, ActionMode.ICallback callback)
            => ParentGroup?.StartActionModeForChild(originalView, callback);

        public virtual void RequestTransparentRegion(View child)
        {
        }

        public virtual void RecomputeViewAttributes(View child)
        {
        }

        public virtual IViewParent InvalidateChildInParent(int[] location, Rect dirty) => Parent;

        // As on Android: r, in the child's coordinates, is moved into this group's (offset moves with it), clipped to
        // this group's size when they meet, and handed on up the tree while it is visible.
        public virtual bool GetChildVisibleRect(View child, Rect r, Point offset)
        {
            r.Left += child.Left;
            r.Right += child.Left;
            r.Top += child.Top;
            r.Bottom += child.Top;
            if (offset != null)
            {
                offset.X += child.Left;
                offset.Y += child.Top;
            }
            var visible = r.Left < Width && r.Right > 0 && r.Top < Height && r.Bottom > 0;
            if (visible)
            {
                r.Left = Math.Max(r.Left, 0);
                r.Top = Math.Max(r.Top, 0);
                r.Right = Math.Min(r.Right, Width);
                r.Bottom = Math.Min(r.Bottom, Height);
            }
            return visible && ParentGroup != null ? ParentGroup.GetChildVisibleRect(this, r, offset) : visible;
        }

        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }

            public int Height { get; set; }
        }
    }
}
