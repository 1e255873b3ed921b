// Stand-in for the Android platform (Mono.Android): android.view.View, its measure specs and events, in the plainest
// form of Android's rules: Measure calls OnMeasure, Layout sets the frame then calls OnLayout, touches are dispatched
// to Touch handlers then OnTouchEvent, a clickable view raises Click on a down+up.
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Util;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Gone = 8,
    }

    public enum MeasureSpecMode
    {
        Unspecified = 0,
        Exactly = 0x40000000,
        AtMost = int.MinValue,
    }

    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0,
        Left = 0x03,
        Right = 0x05,
        Center = 0x11,
        Bottom = 0x50,
    }

    // The type of FocusSearch's direction; no member of it is used here.
    public enum FocusSearchDirection
    {
    }

    public interface IViewParent : IJavaObject
    {
        IViewParent Parent { get; }

        void RequestLayout();
    }

    public class View : Java.Lang.Object
    {
        const int MeasuredSizeMask = 0x00ffffff;

        [ThreadStatic]
        static bool createInEditMode;

        readonly bool isInEditMode;
        ViewGroup.LayoutParams layoutParameters;
        ViewStates visibility;
        int measuredWidth;
        int measuredHeight;
        bool pressed;
        EventHandler click;

        public View(Context context)
        {
            Context = context;
            isInEditMode = createInEditMode;
        }

        public View(Context context, IAttributeSet attrs) : this(context)
        {
        }

        protected View(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        // The designer hook: views constructed on a thread while this is true are in edit mode, as the views a layout
        // editor (layoutlib) builds are. Set it on the thread that creates the views, and reset it afterwards.
        public static bool CreateInEditMode
        {
            get => createInEditMode;
            set => createInEditMode = value;
        }

        public virtual bool IsInEditMode => isInEditMode;

        public Context Context { get; }

        public IViewParent Parent => ParentGroup;

        internal ViewGroup ParentGroup { get; set; }

        public bool IsAttachedToWindow { get; private set; }

        public virtual int Id { get; set; } = -1;

        public virtual ViewGroup.LayoutParams LayoutParameters
        {
            get => layoutParameters;
            // Null is stored here as it is, whereas Android's setLayoutParams throws a
            // NullPointerException for null.
            set
            {
                layoutParameters = value;
                RequestLayout();
            }
        }

        public virtual ViewStates Visibility
        {
            get => visibility;
            set
            {
                if (visibility != value)
                {
                    visibility = value;
                    RequestLayout();
                }
            }
        }

        public virtual Drawable Background { get; set; }

        public virtual void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);

        // Nothing is drawn on this host, so there is no foreground for the gravity to place.
        public virtual void SetForegroundGravity(GravityFlags gravity)
        {
        }

        public virtual bool Clickable { get; set; }

        public int PaddingLeft { get; private set; }

        public int PaddingTop { get; private set; }

        public int PaddingRight { get; private set; }

        public int PaddingBottom { get; private set; }

        public virtual void SetPadding(int left, int top, int right, int bottom)
        {
            PaddingLeft = left;
            PaddingTop = top;
            PaddingRight = right;
            PaddingBottom = bottom;
            RequestLayout();
        }

        public bool IsLayoutRequested { get; private set; } = true;

        /// <summary>
        /// Every call climbs to the root in this stub. Android's stops at a parent whose
        /// IsLayoutRequested is already true, though the flags end the same either way.
        /// </summary>
        public virtual void RequestLayout()
        {
            IsLayoutRequested = true;
            Parent?.RequestLayout();
        }

        // Measuring

        public int MeasuredWidth => measuredWidth & MeasuredSizeMask;

        public int MeasuredHeight => measuredHeight & MeasuredSizeMask;

        /// <summary>
        /// OnMeasure runs on every call, with no cache of earlier specs. Nothing checks that it
        /// called SetMeasuredDimension, which Android enforces by throwing an
        /// IllegalStateException.
        /// </summary>
        public void Measure(int widthMeasureSpec, int heightMeasureSpec) => OnMeasure(widthMeasureSpec, heightMeasureSpec);

        /// <summary>
        /// Under an Unspecified spec the default size here is 0. Android uses the view's minimum
        /// size, or its background's minimum size when that is larger.
        /// </summary>
        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
            => SetMeasuredDimension(GetDefaultSize(0, widthMeasureSpec), GetDefaultSize(0, heightMeasureSpec));

        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight)
        {
            this.measuredWidth = measuredWidth;
            this.measuredHeight = measuredHeight;
        }

        public static int GetDefaultSize(int size, int measureSpec)
            => MeasureSpec.GetMode(measureSpec) == MeasureSpecMode.Unspecified ? size : MeasureSpec.GetSize(measureSpec);

        public static int ResolveSize(int size, int measureSpec)
        {
            var specSize = MeasureSpec.GetSize(measureSpec);
            return MeasureSpec.GetMode(measureSpec) switch
            {
                MeasureSpecMode.AtMost => Math.Min(size, specSize),
                MeasureSpecMode.Exactly => specSize,
                _ => size,
            };
        }

        // Layout

        public int Left { get; private set; }

        public int Top { get; private set; }

        public int Right { get; private set; }

        public int Bottom { get; private set; }

        public int Width => Right - Left;

        public int Height => Bottom - Top;

        // A view without a parent that the host lays out is the root of a window: it is attached to the window first,
        // as Android's ViewRootImpl attaches its view before the first layout.
        public void Layout(int l, int t, int r, int b)
        {
            if (ParentGroup == null && !IsAttachedToWindow)
            {
                DispatchAttachedToWindow();
            }
            int oldWidth = Width, oldHeight = Height;
            var changed = l != Left || t != Top || r != Right || b != Bottom;
            Left = l;
            Top = t;
            Right = r;
            Bottom = b;
            if (Width != oldWidth || Height != oldHeight)
            {
                OnSizeChanged(Width, Height, oldWidth, oldHeight);
            }
            // OnLayout runs on every Layout call here. Android skips it when the frame is
            // unchanged and no layout was requested.
            OnLayout(changed, l, t, r, b);
            IsLayoutRequested = false;
        }

        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
        }

        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
        }

        public void OffsetLeftAndRight(int offset)
        {
            Left += offset;
            Right += offset;
        }

        public void OffsetTopAndBottom(int offset)
        {
            Top += offset;
            Bottom += offset;
        }

        // Window attachment

        public event EventHandler<ViewDetachedFromWindowEventArgs> ViewDetachedFromWindow;

        protected virtual void OnAttachedToWindow()
        {
        }

        protected virtual void OnDetachedFromWindow()
        {
        }

        internal virtual void DispatchAttachedToWindow()
        {
            IsAttachedToWindow = true;
            OnAttachedToWindow();
        }

        internal virtual void DispatchDetachedFromWindow()
        {
            OnDetachedFromWindow();
            ViewDetachedFromWindow?.Invoke(this, new ViewDetachedFromWindowEventArgs());
            IsAttachedToWindow = false;
        }

        // Touch and click

        public event EventHandler<TouchEventArgs> Touch;

        // Listening for clicks makes the view clickable, as setOnClickListener does.
        public event EventHandler Click
        {
            add
            {
                Clickable = true;
                click += value;
            }
            remove => click -= value;
        }

        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            var touch = Touch;
            if (touch != null)
            {
                // Like Xamarin.Android's listener, the event counts as handled unless a handler says otherwise.
                var args = new TouchEventArgs(true, e);
                touch(this, args);
                if (args.Handled)
                {
                    return true;
                }
            }
            return OnTouchEvent(e);
        }

        /// <summary>
        /// Clicks are simpler than on Android: Move is ignored, so an Up anywhere after a Down
        /// still clicks, where Android drops the pressed state once the pointer leaves the view by
        /// more than the touch slop. The click is also raised at once rather than posted to the
        /// message queue.
        /// </summary>
        public virtual bool OnTouchEvent(MotionEvent e)
        {
            if (!Clickable)
            {
                return false;
            }
            switch (e.ActionMasked)
            {
                case MotionEventActions.Down:
                    pressed = true;
                    break;
                case MotionEventActions.Up:
                    if (pressed)
                    {
                        pressed = false;
                        PerformClick();
                    }
                    break;
                case MotionEventActions.Cancel:
                    pressed = false;
                    break;
            }
            return true;
        }

        public virtual bool PerformClick()
        {
            var handler = click;
            if (handler == null)
            {
                return false;
            }
            handler(this, EventArgs.Empty);
            return true;
        }

        public class MeasureSpec : Java.Lang.Object
        {
            const int ModeMask = unchecked((int)0xC0000000);

            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & ~ModeMask) | ((int)mode & ModeMask);

            public static int GetSize(int measureSpec) => measureSpec & ~ModeMask;

            public static MeasureSpecMode GetMode(int measureSpec) => (MeasureSpecMode)(measureSpec & ModeMask);
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }

            public MotionEvent Event { get; }
        }

        public class ViewDetachedFromWindowEventArgs : EventArgs
        {
        }
    }
}
