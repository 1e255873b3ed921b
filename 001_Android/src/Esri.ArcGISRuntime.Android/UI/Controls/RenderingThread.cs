using System;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using Android.Graphics;
using Android.OS;
using Android.Opengl;
using Android.Util;
using Android.Views;
using Esri.ArcGISRuntime.Internal;
using Esri.ArcGISRuntime.Internal.Tracing;
using Java.Lang;
using Java.Util.Concurrent.Atomic;
using RuntimeCoreNet.GeneratedWrappers;

namespace Esri.ArcGISRuntime.UI.Controls
{
  /// <summary>
  /// A Java thread with its own Looper. All EGL and rendering work is posted to mHandler, so the
  /// EGL context is only ever made current on this thread. It also receives the TextureView surface
  /// callbacks on the UI thread.
  /// </summary>
  internal sealed class RenderingThread : Java.Lang.Thread, TextureView.ISurfaceTextureListener
  {
    private readonly FrameCallback _doFrameCallback;
    private readonly object _disposeLock = new object();
    private bool _isDisposing;
    private bool _fromRestore;

    private EGLDisplay mEglDisplay = EGL14.EglNoDisplay;

    private readonly AtomicBoolean mDisposed = new AtomicBoolean(false);
    private readonly AtomicBoolean mInitialised = new AtomicBoolean(false);
    private readonly AtomicBoolean mIsPausedByUser = new AtomicBoolean(false);
    private readonly AtomicBoolean mIsPulsing = new AtomicBoolean(false);
    private EGLConfig[] mConfigs = new EGLConfig[1];
    /// <summary>
    /// This is a weak reference, so the thread does not keep the view alive. Every use must allow
    /// GeoView to be null once the view has been collected.
    /// </summary>
    private System.WeakReference<GeoView> _geoView;
    private GeoView GeoView
    {
      get
      {
        GeoView geoView = null;
        if (_geoView?.TryGetTarget(out geoView) == true)
          return geoView;
        else
          return null;
      }
    }
    private Android.Graphics.SurfaceTexture mSurfaceTexture;
    private EGLSurface mEglSurface;
    private EGLContext mEglContext;

    private CoreDevice mCoreDevice;
    internal CoreDevice CoreDevice { get => mCoreDevice; }
    private Android.OS.Handler mHandler;

    private long renderBegin = -1, renderEnd = -1;

    private const string TAG = "TextureView";

    public RenderingThread(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) :
      base(javaReference, transfer)
    {
      // An instance created from an existing Java handle never creates a handler or callback.
      // Dispose therefore skips stopping the pulse and quitting the looper for it.
      _fromRestore = true;
    }

    public RenderingThread(GeoView geoView) : base()
    {
      Name = "Rendering thread";
      _geoView = new System.WeakReference<GeoView>(geoView);
      _doFrameCallback = new FrameCallback(DoFrame);
    }

    public void Draw()
    {
      if (mSurfaceTexture == null || GeoView == null)
      {
        return;
      }

      lock (_disposeLock)
      {
        // The context is made current before every draw. A new window surface may have been
        // created since the last frame.
        EGL14.EglMakeCurrent(mEglDisplay, mEglSurface, mEglSurface, mEglContext);

        renderBegin = Stopwatch.GetTimestamp();
        try
        {
          GeoView.CoreGeoView.Draw(mCoreDevice);
          renderEnd = Stopwatch.GetTimestamp();

          EGL14.EglSwapBuffers(mEglDisplay, mEglSurface);
        }
        catch (System.Exception e)
        {
          // Stop the render loop and show an error message
          StopPulse();
          // Shutdown is run through Dispatcher rather than on this thread. GeoView is re-read
          // inside the action because the view may have been collected by the time it runs.
          Dispatcher.RunAsyncAction(() =>
          {
            GeoView?.StopRendering(CoreGraphicsHardwareResources.Keep);
            GeoView?.CreateRenderingErrorMessage(e.Message);
          });
        }
      }
    }

    public void RenderFrame(TextureView textureView)
    {
      if (_isDisposing || textureView == null)
        return;

      var coreGeoView = GeoView?.CoreGeoView;
      if (coreGeoView == null || coreGeoView.IsDisposed || !textureView.IsAvailable)
        return;

      // Pulse runs on the rendering thread, where the context is current. Before Run has created
      // the handler, this call does nothing.
      mHandler?.Post(coreGeoView.Pulse);   // Call pulse to allow the GeoView to render the next frame.
    }

    protected override void Dispose(bool disposing)
    {
      Log.Info(TAG, "dispose");

      lock (_disposeLock)
      {
        _isDisposing = true;
      }

      // When performing manual rendering on Android, we stop rendering when the view
      // is no longer pulsing.
      // However, if the things that stop the UI pausing continue, we call dispose from
      // here to clean up. However, stopping rendering causes the Choreographer callback to stop,
      // although we check anyway to make sure. Therefore, if we disposed here via the choreographer callback,
      // we wouldn't be able to quit the thread later, hence the extra check.
      if (!_fromRestore && mDisposed.CompareAndSet(false, true))
      {
        StopPulse();

        mHandler?.Post(() =>
        {
          // Quitting the looper makes Loop in Run return, so EGL teardown happens on the thread
          // that owns the context. QuitSafely still runs messages that are already due.
          Android.OS.Looper.MyLooper().QuitSafely();
        });
      }

      base.Dispose(disposing);
    }

    public override void Run()
    {
      Android.OS.Looper.Prepare();
      mHandler = new Android.OS.Handler(Android.OS.Looper.MyLooper());
      // This call blocks until the looper is quit from Dispose.
      Android.OS.Looper.Loop();

      // With the handler cleared, any later Post through mHandler?. is skipped instead of going to
      // a dead looper.
      mHandler = null;

      Log.Info(TAG, "RenderingThread - Disposing started");

      OnRecycle();

      mCoreDevice?.Dispose();
      if (mEglDisplay != null && mEglDisplay != EGL14.EglNoDisplay)
      {
        // The context is released from this thread before it is destroyed.
        EGL14.EglMakeCurrent(mEglDisplay,
            EGL14.EglNoSurface, EGL14.EglNoSurface,
            EGL14.EglNoContext);
        EGL14.EglDestroyContext(mEglDisplay, mEglContext);
        EGL14.EglReleaseThread();
        EGL14.EglTerminate(mEglDisplay);
        EGL14.EglDestroySurface(mEglDisplay, mEglSurface);
        mEglSurface = EGL14.EglNoSurface;
      }
      mEglDisplay = EGL14.EglNoDisplay;
      mEglContext = EGL14.EglNoContext;

      Log.Info(TAG, "RenderingThread - disposed");
    }

    public void Pause()
    {
      // CompareAndSet makes repeated Pause calls no-ops. Resume only acts after a matching Pause.
      if (mIsPausedByUser.CompareAndSet(false, true))
      {
        Log.Info(TAG, "Paused by user");

        // mCoreDevice is null until the first surface has been initialised, so there is no
        // rendering to stop yet.
        if (mCoreDevice != null)
        {
          OnPaused();
        }

        StopPulse();
      }
    }

    public void Resume(TextureView textureView)
    {
      if (mIsPausedByUser.CompareAndSet(true, false))
      {
        Log.Info(TAG, "Resumed by user. Texture view available: " + textureView.IsAvailable);

        if (mCoreDevice != null)
        {
          OnResume();
        }

        if (textureView.IsAvailable)
        {
          StartPulse();
        }
      }
    }

    void TextureView.ISurfaceTextureListener.OnSurfaceTextureAvailable(Android.Graphics.SurfaceTexture surfaceTexture, int width, int height)
    {
      Log.Info(TAG, "onSurfaceTextureAvailable");

      // This callback runs on the UI thread. Only the field is set here, and all EGL work is
      // posted to the rendering thread.
      mSurfaceTexture = surfaceTexture;
      
      mHandler?.Post(() =>
      {
        lock (_disposeLock)
        {
          int[] eglAttributes = new[] { EGL14.EglNone };

          // Full EGL and device setup happens only for the first surface. Later surfaces reuse the
          // context and device and only replace the window surface.
          if (!mInitialised.GetAndSet(true))
          {
            Log.Info(TAG, "full init");

            mEglDisplay = EGL14.EglGetDisplay(EGL14.EglDefaultDisplay);
            if (mEglDisplay == null || mEglDisplay == EGL14.EglNoDisplay)
            {
              throw new IllegalStateException("unable to get EGL14 display");
            }

            int[] version = new int[2];
            // The major version is written to version[0] and the minor version to version[1].
            if (!EGL14.EglInitialize(mEglDisplay, version, 0, version, 1))
            {
              mEglDisplay = EGL14.EglNoDisplay;
              throw new IllegalStateException("unable to initialize EGL14");
            }

            // Check for OpenGLES 3.0, and use v2 if it's not available.

            // Initialize the default android render surface with the pixel format requirements.
            int[] eglConfigAttributes = new int[]{EGL14.EglRedSize,    8,
            EGL14.EglGreenSize,  8,
            EGL14.EglBlueSize,   8,
            EGL14.EglAlphaSize,  8,
            EGL14.EglDepthSize, 24, // matches Android default for GLSurfaceView
            EGL14.EglStencilSize, 8,
            EGL14.EglRenderableType, EGL14.EglOpenglEs2Bit,
            EGL14.EglNone};
            // A context is first created as ES 2 and used as a probe. If GL_VERSION reports
            // "OpenGL ES 3", it is replaced with an ES 3 context.
            int glesVersion = 2;
            // First try creating the OpenGLES v2 context.
            // Choose an EGL frame buffer configuration that matches the previously set geometry and is compatible with OpenGL ES 2.0
            int[] numConfigs = new int[1];
            int[] contextAttributes = new int[]{
            EGL14.EglContextClientVersion, 2, // 2 = OpenGLES v2
            EGL14.EglNone};

            // Choose an EGL frame buffer configuration that matches the previously set geometry and is compatible with OpenGL ES 2.0 or 3.0.
            if (EGL14.EglChooseConfig(mEglDisplay, eglConfigAttributes, 0, mConfigs, 0, mConfigs.Length, numConfigs, 0))
            {
              // mConfigs holds one slot, so only the first matching config is used. Later surfaces
              // must use the same config.
              mEglContext = EGL14.EglCreateContext(mEglDisplay, mConfigs[0], EGL14.EglNoContext, contextAttributes, 0);
              if (mEglContext == null || mEglContext == EGL14.EglNoContext)
              {
                Log.Info(TAG, "eglCreateContext failed for OpenGLES version 2");
                // For some reason we could not create an OpenGLES v2 context. We'll fall through and throw an exception.
                throw new IllegalStateException("Unable to create context");
              }

              // EGL create surface and make current so that we can see what version our device claims to support.
              mEglSurface = EGL14.EglCreateWindowSurface(mEglDisplay, mConfigs[0], surfaceTexture, eglAttributes, 0);
              // GL_VERSION can only be queried while a context is current.
              EGL14.EglMakeCurrent(mEglDisplay, mEglSurface, mEglSurface, mEglContext);
              string versionString = GLES20.GlGetString(GLES20.GlVersion);
              Log.Info(TAG, "Detected version: " + versionString);
              // Now release the current EGL context.
              EGL14.EglMakeCurrent(mEglDisplay, EGL14.EglNoSurface, EGL14.EglNoSurface, EGL14.EglNoContext);

              // If the current device supports OpenGLES 3, use an OpenGLES v3 context.
              if (versionString != null && versionString.StartsWith("OpenGL ES 3"))
              {
                // Replace the OpenGLES v2 context we previously created with a v3.
                EGL14.EglDestroyContext(mEglDisplay, mEglContext);
                contextAttributes = new int[]{
                EGL14.EglContextClientVersion, 3, // 3 = OpenGLES v3
                EGL14.EglNone};
                mEglContext = EGL14.EglCreateContext(mEglDisplay, mConfigs[0], EGL14.EglNoContext, contextAttributes, 0);

                if (mEglContext == null || mEglContext == EGL14.EglNoContext)
                {
                  Log.Info(TAG, "eglCreateContext failed for OpenGLES version 3");
                  // For some reason we could not create an OpenGLES v3 context. We'll fall through and throw an exception.
                  throw new IllegalStateException("Unable to create context");
                }

                // OpenGLES v3 context was created successfully.
                glesVersion = 3;
              }
              Log.Info(TAG, "eglCreateContext succeeded for OpenGLES version " + glesVersion);
            }
            else
            {
              Log.Info(TAG, "eglChooseConfig failed to return a config");
              throw new IllegalStateException("eglChooseConfig failed to return a config");
            }

            // Set the name of the OpenGL libraries in the CoreArcGISRuntimeEnvironment
            // The OpenGLES version depends on the the highest OpenGLES version supported by the current device.
            CoreArcGISRuntimeEnvironment.SetCustomOpenglLibFilename("libGLESv" + glesVersion + ".so");
            // glesVersion selects libGLESv2.so or libGLESv3.so. These names must be set before
            // CoreDevice.CreateOGL.
            CoreArcGISRuntimeEnvironment.SetCustomEglLibFilename("libEGL.so");

            // Initialize the core device.
            mCoreDevice = CoreDevice.CreateOGL();
          }
          else
          {
            // In this case, the context and device were already created and intialised
            // when the view first loaded - just can a new surface window.
            EGL14.EglDestroySurface(mEglDisplay, mEglSurface);
            mEglSurface = EGL14.EglCreateWindowSurface(mEglDisplay, mConfigs[0], surfaceTexture, eglAttributes, 0);
          }

          // The old size is always passed as empty (0 by 0).
          OnSurfaceSizeChanged(new System.Drawing.Size(), new System.Drawing.Size(width, height));
          OnResume();

          Log.Info(TAG, "onSurfaceTextureAvailable done");

          // A user pause survives the surface being recreated.
          if (!mIsPausedByUser.Get())
          {
            StartPulse();
          }
        }
      });
    }

    private bool IsContinuousRendering
    {
      // This is false when the view is gone, not only when it renders manually.
      get => GeoView?.IsManualRendering == false;
    }

    void TextureView.ISurfaceTextureListener.OnSurfaceTextureSizeChanged(SurfaceTexture surfaceTexture, int width, int height)
    {
      Log.Info(TAG, "onSurfaceTextureSizeChanged " + width + " " + height);

      // First stop the update loop
      StopPulse(true);

      // If we have a meaningful width and height, restart the renderer.
      if (width > 0 && height > 0)
      {
        OnSurfaceSizeChanged(new System.Drawing.Size(), new System.Drawing.Size(width, height));

        // Restart the pulse.
        StartPulse();

        // One frame is drawn right away at the new size instead of waiting for the next vsync.
        if (IsOkToPulse)
          mHandler?.Post(Draw);
      }
    }

    bool TextureView.ISurfaceTextureListener.OnSurfaceTextureDestroyed(SurfaceTexture surfaceTexture)
    {
      Log.Info(TAG, "onSurfaceTextureDestroyed");

      mSurfaceTexture = null;

      if (!mDisposed.Get())
      {
        Log.Info(TAG, "onSurfaceTextureDestroyed without dispose");

        StopPulse();
      }

      // Returning true lets TextureView release the SurfaceTexture itself.
      return true;
    }

    void TextureView.ISurfaceTextureListener.OnSurfaceTextureUpdated(SurfaceTexture surface)
    {
    }

    private void DoFrame(long frameTimeNanos)
    {
      if (IsOkToPulse)
      {
        // Choreographer callbacks fire once, so the callback is re-registered every frame. The
        // chain ends on the first frame where IsOkToPulse is false.
        Android.Views.Choreographer.Instance.PostFrameCallback(_doFrameCallback);

        // Reset performance counters
        renderBegin = -1;
        renderEnd = -1;

        var begin = Stopwatch.GetTimestamp();

        GeoView?.CoreGeoView.Pulse();

        if (RenderingMetrics.Log.IsEnabled())
        {
          var end = Stopwatch.GetTimestamp();
          // This converts Stopwatch ticks to milliseconds. For example, at a Frequency of
          // 1,000,000,000 each tick is 0.000001 ms.
          var timestampNormalizer = 1000.0 / Stopwatch.Frequency;
          RenderingMetrics.Log.FrameMetrics(
            begin * timestampNormalizer, end * timestampNormalizer,
            renderBegin > 0 ? renderBegin * timestampNormalizer : -1, renderEnd > 0 ? renderEnd * timestampNormalizer : -1,
            GeoView?.CoreGeoView.Handle ?? IntPtr.Zero);
        }
      }
    }

    internal void StartChoreographer(TextureView textureView)
    {
      if (textureView != null && textureView.IsAvailable)
      {
        // Start the pulse.
        StartPulse();
      }
    }

    private void StartPulse()
    {
      if (mIsPulsing.CompareAndSet(false, true))
      {
        // Choreographer.Instance belongs to the calling thread's looper. Posting makes the
        // callback fire on the rendering thread.
        mHandler?.Post(() =>
        {
          Log.Info(TAG, "Starting pulse");
          Android.Views.Choreographer.Instance.PostFrameCallback(_doFrameCallback);
        });
      }
    }

    private void StopPulse(bool isResize = false)
    {
      // The flag is cleared immediately, so a frame already in flight sees IsOkToPulse as false.
      // The callback removal is queued on the rendering thread.
      if (mIsPulsing.CompareAndSet(true, false))
      {
        mHandler?.Post(() =>
        {
          Log.Info(TAG, "Stopping pulse");
          Android.Views.Choreographer.Instance.RemoveFrameCallback(_doFrameCallback);
        });

        if (!isResize)
        {
          OnPaused();
        }
      }
    }

    private bool IsOkToPulse
    {
      get => IsContinuousRendering
          && GeoView?.CoreGeoView?.IsDisposed == false
          && !mDisposed.Get()
          && mIsPulsing.Get()
          && !mIsPausedByUser.Get();
    }

    private void OnSurfaceSizeChanged(System.Drawing.Size oldSize, System.Drawing.Size newSize)
    {
      GeoView?.OnSurfaceSizeChanged(oldSize.Width, oldSize.Height, newSize.Width, newSize.Height);
    }

    private void OnResume()
    {
      GeoView?.StartRendering();
    }

    private void OnPaused()
    {
      GeoView?.StopRendering(CoreGraphicsHardwareResources.Keep);
    }

    private void OnRecycle()
    {
      GeoView?.StopRendering(CoreGraphicsHardwareResources.Keep);
    }

    // Wraps a managed callback in a Java object implementing Choreographer.IFrameCallback.
    private class FrameCallback : Java.Lang.Object, Android.Views.Choreographer.IFrameCallback
    {
      /// <summary>
      /// The same FrameCallback instance must be passed to both PostFrameCallback and
      /// RemoveFrameCallback. It is created once and stored in _doFrameCallback.
      /// </summary>
      private Action<long> _callback;

      public FrameCallback(Action<long> callback)
      {
        // keeps a strong reference to the callback!
        _callback = callback;
      }

      public void DoFrame(long frameTimeNanos)
      {
        _callback(frameTimeNanos);
      }
    }
  }
}
