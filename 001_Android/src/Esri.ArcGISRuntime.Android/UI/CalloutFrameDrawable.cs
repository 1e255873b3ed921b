/*
 * Draws a shape in two passes: first it fills the shape with one color, then, when the border
 * width is positive, it strokes the outline with a second color and width. The colors and width
 * are fixed when the drawable is constructed.
 */
using Android.Graphics;
using Android.Graphics.Drawables.Shapes;
using Android.Runtime;
using Java.Lang;

namespace Esri.ArcGISRuntime.UI
{
    internal sealed class CalloutFrameDrawable : Android.Graphics.Drawables.ShapeDrawable
    {
        private Color _fillColor;
        private Color _borderColor;
        private float _borderWidth;

        public CalloutFrameDrawable(Shape shape, Color fillColor, Color borderColor, float borderWidth) : base(shape)
        {
            _fillColor = fillColor;
            _borderColor = borderColor;
            _borderWidth = borderWidth;
        }

        protected override void OnDraw(Shape shape, Canvas canvas, Paint paint)
        {
            // With no paint or no shape, nothing is drawn.
            if (paint == null || shape == null)
            {
                return;
            }

            // Turn on antialiasing
            paint.AntiAlias = true;

            // Fill with the background color
            paint.SetStyle(Paint.Style.FillAndStroke);
            paint.Color = _fillColor;
            shape.Draw(canvas, paint);

            // Stroke with the border color and width
            if (_borderWidth > 0.0f)
            {
                // Switching to Stroke makes this second pass draw only the outline over the fill.
                // The stroke is centered on the path edge, so half its width falls outside the
                // filled area.
                paint.SetStyle(Paint.Style.Stroke);
                paint.Color = _borderColor;
                paint.StrokeWidth = _borderWidth;
                shape.Draw(canvas, paint);
            }
        }
    }
}
