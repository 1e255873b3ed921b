// Stand-in for the Android platform (Mono.Android): android.graphics.drawable(s) and their shapes. Nothing is drawn
// on this host: Draw hands the shape and paint over as Android does, to a Canvas that keeps nothing.
using Android.Graphics.Drawables.Shapes;

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
        public abstract void Draw(Canvas canvas);

        public abstract void SetAlpha(int alpha);
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; set; }

        public override void Draw(Canvas canvas)
        {
        }

        public override void SetAlpha(int alpha) => Color = new Color(Color.R, Color.G, Color.B, (byte)alpha);
    }

    // Draws its bitmap; an ImageView shows a bitmap through one.
    public class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Bitmap bitmap)
        {
            Bitmap = bitmap;
        }

        public Bitmap Bitmap { get; }

        public override void Draw(Canvas canvas)
        {
        }

        public override void SetAlpha(int alpha)
        {
        }
    }

    public class ShapeDrawable : Drawable
    {
        public ShapeDrawable(Shape shape)
        {
            Shape = shape;
        }

        public Shape Shape { get; set; }

        public Paint Paint { get; } = new Paint();

        public override void Draw(Canvas canvas) => OnDraw(Shape, canvas, Paint);

        public override void SetAlpha(int alpha) => Paint.Alpha = alpha;

        protected virtual void OnDraw(Shape shape, Canvas canvas, Paint paint) => shape.Draw(canvas, paint);
    }
}

namespace Android.Graphics.Drawables.Shapes
{
    public abstract class Shape : Java.Lang.Object
    {
        public abstract void Draw(Canvas canvas, Paint paint);
    }

    // Draws its path with the paint (Android first scales it from the standard size to the shape's size).
    public class PathShape : Shape
    {
        readonly Path path;

        public PathShape(Path path, float stdWidth, float stdHeight)
        {
            this.path = path;
        }

        public override void Draw(Canvas canvas, Paint paint) => canvas.DrawPath(path, paint);
    }
}
