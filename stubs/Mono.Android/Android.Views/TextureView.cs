// Stand-in for the Android platform (Mono.Android): android.view TextureView. Its surface becomes available in the
// window's next frame on the main thread after it is first laid out with a non-zero size, and later size changes are
// reported, as in a hardware-accelerated window. Leaving the window destroys the surface; the next layout in a window
// makes a new one.
using Android.Content;
using Android.Graphics;
using Android.Runtime;

namespace Android.Views
{
    public class TextureView : View
    {
        SurfaceTexture surface;
        bool surfacePending;

        public TextureView(Context context) : base(context)
        {
        }

        public ISurfaceTextureListener SurfaceTextureListener { get; set; }

        public bool IsAvailable => surface != null;

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            if (surface != null)
            {
                SurfaceTextureListener?.OnSurfaceTextureSizeChanged(surface, w, h);
            }
        }

        protected override void OnLayout(bool changed, int left, int top, int right, int bottom)
        {
            if (surface == null && !surfacePending && Width > 0 && Height > 0)
            {
                surfacePending = true;
                new Android.OS.Handler(Android.OS.Looper.MainLooper).PostDelayed(() =>
                {
                    surface = new SurfaceTexture(0);
                    SurfaceTextureListener?.OnSurfaceTextureAvailable(surface, Width, Height);
                }, 16);
            }
        }

        protected override void OnDetachedFromWindow()
        {
            if (surface != null)
            {
                // The returned flag is ignored here, whereas Android itself releases the
                // SurfaceTexture when the listener returns true.
                SurfaceTextureListener?.OnSurfaceTextureDestroyed(surface);
                (surface, surfacePending) = (null, false);
            }
        }

        public interface ISurfaceTextureListener : IJavaObject
        {
            void OnSurfaceTextureAvailable(SurfaceTexture surface, int width, int height);

            bool OnSurfaceTextureDestroyed(SurfaceTexture surface);

            void OnSurfaceTextureSizeChanged(SurfaceTexture surface, int width, int height);

            void OnSurfaceTextureUpdated(SurfaceTexture surface);
        }
    }
}
