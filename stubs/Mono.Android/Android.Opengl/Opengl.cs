// Stand-in for the Android platform (Mono.Android): android.opengl EGL14, GLES20 and GLSurfaceView, a device whose
// EGL calls succeed; nothing is drawn, and a surface only records that it was destroyed.
using Android.Content;
using Android.Views;

namespace Android.Opengl
{
    /// <summary>
    /// EGL objects here are empty tokens: no call touches a real display or surface, and destroying
    /// a surface only sets its Destroyed flag.
    /// </summary>
    public class EGLDisplay : Java.Lang.Object
    {
    }

    public class EGLConfig : Java.Lang.Object
    {
    }

    public class EGLContext : Java.Lang.Object
    {
    }

    public class EGLSurface : Java.Lang.Object
    {
        internal bool Destroyed { get; set; }
    }

    public class EGL14 : Java.Lang.Object
    {
        public const int EglDefaultDisplay = 0;
        public const int EglAlphaSize = 0x3021;
        public const int EglBlueSize = 0x3022;
        public const int EglGreenSize = 0x3023;
        public const int EglRedSize = 0x3024;
        public const int EglDepthSize = 0x3025;
        public const int EglStencilSize = 0x3026;
        public const int EglNone = 0x3038;
        public const int EglRenderableType = 0x3040;
        public const int EglContextClientVersion = 0x3098;
        public const int EglOpenglEs2Bit = 0x0004;

        static readonly EGLDisplay display = new EGLDisplay();

        public static EGLDisplay EglNoDisplay { get; } = new EGLDisplay();

        public static EGLSurface EglNoSurface { get; } = new EGLSurface();

        public static EGLContext EglNoContext { get; } = new EGLContext();

        public static EGLDisplay EglGetDisplay(int displayId) => display;

        public static bool EglInitialize(EGLDisplay dpy, int[] major, int majorOffset, int[] minor, int minorOffset)
        {
            major[majorOffset] = 1;
            minor[minorOffset] = 4;
            return true;
        }

        /// <summary>
        /// EGL counts the configs that match attrib_list; this stub ignores the attributes and
        /// always reports one.
        /// </summary>
        public static bool EglChooseConfig(EGLDisplay dpy, int[] attrib_list, int attrib_listOffset, EGLConfig[] configs, int configsOffset, int config_size, int[] num_config, int num_configOffset)
        {
            if (configs != null && config_size > 0)
            {
                configs[configsOffset] = new EGLConfig();
            }
            num_config[num_configOffset] = 1;
            return true;
        }

        public static EGLContext EglCreateContext(EGLDisplay dpy, EGLConfig config, EGLContext share_context, int[] attrib_list, int offset) => new EGLContext();

        public static EGLSurface EglCreateWindowSurface(EGLDisplay dpy, EGLConfig config, Java.Lang.Object win, int[] attrib_list, int offset) => new EGLSurface();

        public static bool EglMakeCurrent(EGLDisplay dpy, EGLSurface draw, EGLSurface read, EGLContext ctx) => true;

        public static bool EglSwapBuffers(EGLDisplay dpy, EGLSurface surface) => true;

        public static bool EglDestroyContext(EGLDisplay dpy, EGLContext ctx) => true;

        public static bool EglDestroySurface(EGLDisplay dpy, EGLSurface surface)
        {
            if (surface != null)
            {
                surface.Destroyed = true;
            }
            return surface != null;
        }

        public static bool EglReleaseThread() => true;

        public static bool EglTerminate(EGLDisplay dpy) => true;
    }

    public class GLES20 : Java.Lang.Object
    {
        public const int GlVersion = 0x1F02;

        /// <summary>
        /// Only GL_VERSION gets a string here; real GLES also answers other names.
        /// </summary>
        public static string GlGetString(int name) => name == GlVersion ? "OpenGL ES 2.0" : null;
    }

    // Only its type is asked about: the views look for one among their children.
    public class GLSurfaceView : View
    {
        public GLSurfaceView(Context context) : base(context)
        {
        }
    }
}
