// Stand-in for the Android platform (Mono.Android): android.widget TextView and ImageView. Text is measured with a
// fixed character width of half the text size and a line height of 1.2 text sizes, wrapping at the width it is given.
using System;
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Text;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class TextView : View
    {
        string text = "";
        float textSize;
        int maxLines = int.MaxValue;
        int maxWidth = int.MaxValue;
        bool horizontallyScrolling;

        public TextView(Context context) : base(context)
        {
            SetTextSize(ComplexUnitType.Sp, 14);
        }

        public string Text
        {
            get => text;
            set
            {
                text = value ?? "";
                RequestLayout();
            }
        }

        public TextUtils.TruncateAt Ellipsize { get; set; }

        // The number of lines of the last measured text; 0 before it is measured.
        public int LineCount { get; private set; }

        public int CurrentTextColor { get; private set; } = unchecked((int)0xFF000000);

        public void SetTextColor(Color color) => CurrentTextColor = color.ToArgb();

        public void SetTextSize(ComplexUnitType unit, float size)
        {
            textSize = TypedValue.ApplyDimension(unit, size, Context.Resources.DisplayMetrics);
            RequestLayout();
        }

        public void SetHorizontallyScrolling(bool whether)
        {
            horizontallyScrolling = whether;
            RequestLayout();
        }

        public void SetSingleLine() => SetSingleLine(true);

        public void SetSingleLine(bool singleLine)
        {
            horizontallyScrolling = singleLine;
            maxLines = singleLine ? 1 : int.MaxValue;
            RequestLayout();
        }

        public void SetMaxLines(int maxLines)
        {
            this.maxLines = maxLines;
            RequestLayout();
        }

        public void SetMaxWidth(int maxPixels)
        {
            maxWidth = maxPixels;
            RequestLayout();
        }

        // As on Android, selectable text takes clicks and unselectable text does not.
        public void SetTextIsSelectable(bool selectable) => Clickable = selectable;

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            var charWidth = textSize / 2;
            var lineHeight = (int)Math.Ceiling(textSize * 1.2f);
            var horizontalPadding = PaddingLeft + PaddingRight;

            var limit = maxWidth == int.MaxValue ? int.MaxValue : maxWidth - horizontalPadding;
            if (MeasureSpec.GetMode(widthMeasureSpec) != MeasureSpecMode.Unspecified)
            {
                limit = Math.Min(limit, MeasureSpec.GetSize(widthMeasureSpec) - horizontalPadding);
            }
            var charsPerLine = horizontallyScrolling || limit == int.MaxValue ? int.MaxValue : Math.Max(1, (int)(limit / charWidth));

            int lines = 0, longest = 0;
            foreach (var paragraph in text.Split('\n'))
            {
                // Each paragraph wraps purely by character count in this stub, unlike Android,
                // whose text layout breaks lines at word boundaries.
                lines += charsPerLine == int.MaxValue ? 1 : Math.Max(1, (paragraph.Length + charsPerLine - 1) / charsPerLine);
                longest = Math.Max(longest, Math.Min(paragraph.Length, charsPerLine));
            }
            LineCount = Math.Min(lines, maxLines);

            var width = Math.Min((int)Math.Ceiling(longest * charWidth) + horizontalPadding, maxWidth);
            var height = LineCount * lineHeight + PaddingTop + PaddingBottom;
            SetMeasuredDimension(ResolveSize(width, widthMeasureSpec), ResolveSize(height, heightMeasureSpec));
        }
    }

    // Sized by its bitmap and padding; with adjusted view bounds, no larger than its maximum size.
    public class ImageView : View
    {
        Bitmap bitmap;
        bool adjustViewBounds;
        int maxWidth = int.MaxValue;
        int maxHeight = int.MaxValue;

        public ImageView(Context context) : base(context)
        {
        }

        public void SetImageBitmap(Bitmap bm)
        {
            bitmap = bm;
            Drawable = new Android.Graphics.Drawables.BitmapDrawable(bm);
            RequestLayout();
        }

        public Android.Graphics.Drawables.Drawable Drawable { get; private set; }

        public void SetMaxWidth(int maxWidth)
        {
            this.maxWidth = maxWidth;
            RequestLayout();
        }

        public void SetMaxHeight(int maxHeight)
        {
            this.maxHeight = maxHeight;
            RequestLayout();
        }

        public void SetAdjustViewBounds(bool adjustViewBounds)
        {
            this.adjustViewBounds = adjustViewBounds;
            RequestLayout();
        }

        /// <summary>
        /// The scale type is ignored in this stub, unlike Android, where it controls how the
        /// drawable is scaled and positioned in the view.
        /// </summary>
        public void SetScaleType(ScaleType scaleType)
        {
        }

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            int width = bitmap?.Width ?? 0, height = bitmap?.Height ?? 0;
            // This stub caps width and height separately, so the bitmap's aspect ratio is not
            // kept, unlike Android, where adjusted view bounds preserve the drawable's aspect
            // ratio.
            if (adjustViewBounds)
            {
                width = Math.Min(width, maxWidth);
                height = Math.Min(height, maxHeight);
            }
            SetMeasuredDimension(
                ResolveSize(width + PaddingLeft + PaddingRight, widthMeasureSpec),
                ResolveSize(height + PaddingTop + PaddingBottom, heightMeasureSpec));
        }

        public sealed class ScaleType : Java.Lang.Enum
        {
            ScaleType() : base(IntPtr.Zero, JniHandleOwnership.DoNotTransfer)
            {
            }

            public static ScaleType CenterCrop { get; } = new ScaleType();

            public static ScaleType CenterInside { get; } = new ScaleType();
        }
    }
}
