// Stand-in for the SDK's native runtime core (RuntimeCoreNet.GeneratedWrappers): plain managed state and
// math in place of the native engine and renderer. Basic types, tasks, images and callback interfaces.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace RuntimeCoreNet.GeneratedWrappers;

internal enum CoreDrawStatus
{
    InProgress = 0,
    Completed = 1,
}

internal enum CoreGraphicAPIType
{
    OpenGL = 0,
}

internal enum CoreGraphicsHardwareResources
{
    Keep = 0,
    DestroyResources = 1,
}

[Flags]
internal enum CoreLayerViewStatus
{
    Active = 1,
    NotVisible = 2,
    Error = 4,
}

internal struct CoreCoordinate2D
{
    public double X { get; set; }
    public double Y { get; set; }
}

internal class CoreColor
{
}

internal sealed class CoreRGBColor : CoreColor
{
    public CoreRGBColor(double red, double green, double blue, double alpha)
    {
        (Red, Green, Blue, Alpha) = (red, green, blue, alpha);
    }

    public double Red { get; }
    public double Green { get; }
    public double Blue { get; }
    public double Alpha { get; }
}

// Milliseconds since the Unix epoch (UTC).
internal sealed record CoreDateTime(long UnixMilliseconds);

internal sealed record CoreTimeExtent(CoreDateTime StartTime, CoreDateTime EndTime);

internal sealed record CoreError(string Message) : IDisposable
{
    public void Dispose()
    {
    }
}

// The view's safe area insets, in device independent pixels.
internal sealed record CoreInsets(double Left, double Right, double Top, double Bottom);

// The graphics library to load: nothing is loaded, as nothing is drawn.
internal static class CoreArcGISRuntimeEnvironment
{
    public static void SetGraphicsAPI(CoreGraphicAPIType type)
    {
    }

    public static void SetCustomOpenglLibFilename(string fileName)
    {
    }

    public static void SetCustomEglLibFilename(string fileName)
    {
    }
}

// The rendering device: nothing is drawn with it.
internal sealed class CoreDevice : IDisposable
{
    public static CoreDevice CreateOGL() => new CoreDevice();

    public void Dispose()
    {
    }
}

// Completes when the core's work does.
internal sealed class CoreTask
{
    private readonly TaskCompletionSource<object> _completion = new TaskCompletionSource<object>(TaskCreationOptions.RunContinuationsAsynchronously);
    public Task<object> Completion => _completion.Task;

    public static CoreTask FromResult(object result)
    {
        var task = new CoreTask();
        task._completion.TrySetResult(result);
        return task;
    }

    // Work done on a worker thread.
    public static CoreTask Run(Func<object> work)
    {
        var task = new CoreTask();
        ThreadPool.QueueUserWorkItem(_ =>
        {
            try
            {
                task._completion.TrySetResult(work());
            }
            catch (Exception ex)
            {
                task._completion.TrySetException(ex);
            }
        });
        return task;
    }

    public void Cancel() => _completion.TrySetCanceled();
}

internal sealed class CoreArray
{
    private readonly List<object> _items;
    public CoreArray(IEnumerable<object> items) => _items = new List<object>(items);
    public int Size => _items.Count;
    public object At(int index) => _items[index];
}

// Pixels are 32-bit BGRA, the core's order; encoded images (PNG, JPEG) are decoded on first use.
internal sealed class CoreImage : IDisposable
{
    private byte[] _encoded;
    private byte[] _pixels;
    private int _width;
    private int _height;
    public CoreImage(byte[] encodedImage) => _encoded = encodedImage ?? throw new ArgumentNullException(nameof(encodedImage));
    public CoreImage(int width, int height, byte[] bgraPixels) => (_width, _height, _pixels) = (width, height, bgraPixels);
    public int Width => Decode()._width;
    public int Height => Decode()._height;
    public byte[] GetBuffer() => (byte[])Decode()._pixels.Clone();

    private CoreImage Decode()
    {
        lock (this)
        {
            if (_pixels == null)
            {
                var image = StbImageSharp.ImageResult.FromMemory(_encoded, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
                var pixels = image.Data;
                for (int i = 0; i < pixels.Length; i += 4)
                {
                    (pixels[i], pixels[i + 2]) = (pixels[i + 2], pixels[i]);
                }
                (_width, _height, _pixels, _encoded) = (image.Width, image.Height, pixels, null);
            }
            return this;
        }
    }

    public void Dispose()
    {
    }
}

internal sealed record CoreLoadableImage(CoreImage Image);

internal sealed class CoreSelectionProperties
{
}

internal sealed class CoreViewLabelProperties
{
}

// Only the background colour shows (in an exported image): no grid lines are drawn, so none are kept.
internal sealed class CoreBackgroundGrid
{
    public CoreBackgroundGrid(CoreColor color, CoreColor gridLineColor, double lineWidth, double gridSize) => Color = color;

    public CoreColor Color { get; set; }
    public bool IsVisible { get; set; } = true;
}

internal class CoreGrid
{
}

internal sealed class CoreLocationDisplay
{
    public bool IsEnabled { get; set; }
    public Esri.ArcGISRuntime.UI.LocationDisplayAutoPanMode AutoPanMode { get; set; }
}

internal class CoreCameraController
{
}

internal sealed class CoreImageOverlayCollection
{
}

internal sealed class CoreAnalysisOverlayCollection
{
}

internal interface ICoreCallback_GeoView_AttributionChanged
{
    void AttributionChanged();
}

internal interface ICoreCallback_GeoView_DrawRequested
{
    void DrawRequested();
}

internal interface ICoreCallback_GeoView_DrawStatusChanged
{
    void DrawStatusChanged(CoreDrawStatus status);
}

internal interface ICoreCallback_GeoView_LayerViewStateChanged
{
    void LayerViewStateChanged(CoreLayer layer, CoreLayerViewState layerViewState);
}

internal interface ICoreCallback_GeoView_NavigationChanged
{
    void NavigationChanged(bool isNavigating);
}

internal interface ICoreCallback_GeoView_SpatialReferenceChanged
{
    void SpatialReferenceChanged();
}

internal interface ICoreCallback_GeoView_TimeExtentChanged
{
    void TimeExtentChanged();
}

internal interface ICoreCallback_GeoView_ViewpointChanged
{
    void ViewpointChanged();
}

internal interface ICoreCallback_MapView_RotationChanged
{
    void RotationChanged();
}

internal interface ICoreCallback_MapView_ScaleChanged
{
    void ScaleChanged();
}

internal interface ICoreCallback_SceneView_TotalMemoryRequestCallback
{
    void TotalMemoryRequestCallback();
}
