// Stand-in for the SDK's native runtime core (RuntimeCoreNet.GeneratedWrappers): what a map view and a
// scene view share. It keeps the view's state, asks for a draw on the frame after a change (Pulse),
// reports InProgress then Completed when drawn, identifies elements near a screen point and drives the
// geometry editor. Callbacks are called outside the view's lock.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Esri.ArcGISRuntime.Internal.UI;
using Esri.ArcGISRuntime.Mapping;

namespace RuntimeCoreNet.GeneratedWrappers;

internal abstract class CoreGeoView
{
    private const double MetersPerInch = 0.0254;

    // How near (device independent pixels) a drag must start to a vertex to move it.
    private const double VertexTolerance = 15;

    private static long s_nextHandle;

    protected readonly object Sync = new object();

    private ICoreCallback_GeoView_DrawRequested _drawRequested;
    private ICoreCallback_GeoView_DrawStatusChanged _drawStatusChanged;
    private ICoreCallback_GeoView_LayerViewStateChanged _layerViewStateChanged;
    private ICoreCallback_GeoView_NavigationChanged _navigationChanged;
    private ICoreCallback_GeoView_SpatialReferenceChanged _spatialReferenceChanged;
    private ICoreCallback_GeoView_ViewpointChanged _viewpointChanged;
    private ICoreCallback_GeoView_AttributionChanged _attributionChanged;
    private ICoreCallback_GeoView_TimeExtentChanged _timeExtentChanged;
    private bool _isPaused = true;
    private bool _hasValidSize;
    private bool _needsDraw = true;
    private long _drawnContentVersion = -1;
    private string _lastAttribution = string.Empty;
    private readonly HashSet<long> _knownLayers = new HashSet<long>();
    private bool _isNavigating;
    private bool _isInteracting;
    private bool _lastNavigationState;
    private CoreTimeExtent _timeExtent;
    private CoreGraphicsOverlayCollection _graphicsOverlays = new CoreGraphicsOverlayCollection();
    private int _draggedVertex = -1;

    protected CoreGeoView(int width, int height, float screenScale)
    {
        (Width, Height) = (width, height);
        ScreenScale = screenScale > 0 ? screenScale : 1;
        Handle = (IntPtr)Interlocked.Increment(ref s_nextHandle);
    }

    public IntPtr Handle { get; }

    // Nothing disposes a view's core here: the view keeps it for its whole life.
    public bool IsDisposed { get; }

    public int Width { get; private set; }
    public int Height { get; private set; }
    protected bool HasSize => Width > 0 && Height > 0;

    // Physical pixels per device independent pixel (a DIP is 1/96 inch).
    protected float ScreenScale { get; private set; }

    // The meters that a pixel covers at a scale.
    protected double MetersPerPixel(double scale) => scale * MetersPerInch / (96 * ScreenScale);

    protected static CoreCoordinate2D Point(double x, double y) => new CoreCoordinate2D { X = x, Y = y };

    // The view's corners, clockwise from the top left.
    protected CoreCoordinate2D[] Corners => new[] { Point(0, 0), Point(Width, 0), Point(Width, Height), Point(0, Height) };

    public CoreDrawStatus DrawStatus { get; private set; } = CoreDrawStatus.InProgress;
    public bool IsNavigating => _isNavigating;

    public bool IsInteracting
    {
        get => _isInteracting;
        set
        {
            _isInteracting = value;
            NotifyNavigation();
        }
    }

    // The map or scene shown.
    protected CoreGeoModel Model { get; private set; }

    public CoreSpatialReference SpatialReference => Model?.SpatialReference;
    public string AttributionText => Model?.Attribution ?? string.Empty;
    public bool IsAttributionTextVisible { get; set; } = true;

    // Only a map view may repeat the world across its width; a scene never does.
    public virtual bool IsWrapAroundEnabled => false;

    public CoreTimeExtent TimeExtent
    {
        get => _timeExtent;
        set
        {
            _timeExtent = value;
            _timeExtentChanged?.TimeExtentChanged();
            Invalidate();
        }
    }

    public CoreSelectionProperties SelectionProperties { get; set; } = new CoreSelectionProperties();
    public CoreViewLabelProperties Labeling { get; set; } = new CoreViewLabelProperties();

    public CoreGraphicsOverlayCollection GraphicsOverlays
    {
        get => _graphicsOverlays;
        set
        {
            _graphicsOverlays = value;
            CoreContent.Touch();
        }
    }

    public CoreGraphicsOverlay SketchOverlay { get; set; }
    public CoreGeometryEditor GeometryEditor { get; set; }

    public void SetDrawRequestedCallback(ICoreCallback_GeoView_DrawRequested callback) => _drawRequested = callback;
    public void SetDrawStatusChangedCallback(ICoreCallback_GeoView_DrawStatusChanged callback) => _drawStatusChanged = callback;
    public void SetLayerViewStateChangedCallback(ICoreCallback_GeoView_LayerViewStateChanged callback) => _layerViewStateChanged = callback;
    public void SetNavigationChangedCallback(ICoreCallback_GeoView_NavigationChanged callback) => _navigationChanged = callback;
    public void SetSpatialReferenceChangedCallback(ICoreCallback_GeoView_SpatialReferenceChanged callback) => _spatialReferenceChanged = callback;
    public void SetViewpointChangedCallback(ICoreCallback_GeoView_ViewpointChanged callback) => _viewpointChanged = callback;
    public void SetAttributionChangedCallback(ICoreCallback_GeoView_AttributionChanged callback) => _attributionChanged = callback;
    public void SetTimeExtentChangedCallback(ICoreCallback_GeoView_TimeExtentChanged callback) => _timeExtentChanged = callback;

    public void Resize(int width, int height)
    {
        lock (Sync)
            (Width, Height) = (width, height);
        ApplyPending();
        ViewChanged();
    }

    // Applies what waited for a size or a map.
    protected abstract void ApplyPending();

    public void SetScreenScale(float screenScale)
    {
        ScreenScale = screenScale;
        ViewChanged();
    }

    public void HasValidSize()
    {
        _hasValidSize = true;
        Invalidate();
    }

    public bool IsPaused() => _isPaused;

    // Whether the device holds what the view drew with: a pause may release it, the next draw makes it again.
    internal bool HasGraphicsResources { get; private set; }

    public void Pause(CoreDevice device, CoreGraphicsHardwareResources resources)
    {
        _isPaused = true;
        if (resources == CoreGraphicsHardwareResources.DestroyResources)
            HasGraphicsResources = false;
    }

    public virtual void Resume(CoreDevice device)
    {
        _isPaused = false;
        Invalidate();
    }

    // Called every frame: notes content changes and asks for a draw when one is due.
    public void Pulse()
    {
        if (CoreContent.Version != _drawnContentVersion)
        {
            ContentChanged();
            Invalidate();
        }
        if (!_isPaused && _hasValidSize && HasSize && _needsDraw)
            _drawRequested?.DrawRequested();
    }

    // Drawing puts the graphics in the view's spatial reference: one the core cannot project fails the draw.
    public void Draw(CoreDevice device)
    {
        foreach (var graphic in GraphicsOverlays?.Items.SelectMany(o => o.Graphics.Items) ?? Enumerable.Empty<CoreGraphic>())
            CoreGeometryEngine.Project(graphic.Geometry, SpatialReference);
        HasGraphicsResources = true;
        _drawnContentVersion = CoreContent.Version;
        _needsDraw = false;
        SetDrawStatus(CoreDrawStatus.InProgress);
        SetDrawStatus(CoreDrawStatus.Completed);
    }

    // A raster of the view's size in its background colour (BGRA).
    public CoreTask ExportImageAsync()
    {
        int width = Width, height = Height;
        var color = BackgroundColor;
        return CoreTask.Run(() =>
        {
            if (width <= 0 || height <= 0)
                throw new InvalidOperationException("The view has no size to export.");
            var pixels = new byte[width * height * 4];
            for (int i = 0; i < pixels.Length; i += 4)
                (pixels[i], pixels[i + 1], pixels[i + 2], pixels[i + 3]) = ((byte)color.Blue, (byte)color.Green, (byte)color.Red, (byte)color.Alpha);
            return new CoreImage(width, height, pixels);
        });
    }

    protected virtual CoreRGBColor BackgroundColor => new CoreRGBColor(255, 255, 255, 255);

    protected void Invalidate()
    {
        _needsDraw = true;
        SetDrawStatus(CoreDrawStatus.InProgress);
    }

    private void SetDrawStatus(CoreDrawStatus status)
    {
        lock (Sync)
        {
            if (DrawStatus == status)
                return;
            DrawStatus = status;
        }
        _drawStatusChanged?.DrawStatusChanged(status);
    }

    protected void ViewChanged()
    {
        Invalidate();
        _viewpointChanged?.ViewpointChanged();
    }

    // A programmatic or animated navigation: it completes at once.
    protected CoreTask Navigate(Action change)
    {
        _isNavigating = true;
        NotifyNavigation();
        try
        {
            change();
        }
        finally
        {
            _isNavigating = false;
            NotifyNavigation();
        }
        return CoreTask.FromResult(true);
    }

    private void NotifyNavigation()
    {
        bool state;
        lock (Sync)
        {
            state = _isNavigating || _isInteracting;
            if (state == _lastNavigationState)
                return;
            _lastNavigationState = state;
        }
        _navigationChanged?.NavigationChanged(state);
    }

    // Shows another map or scene; the next frame reports its layers' view states.
    protected void SetModel(CoreGeoModel newModel)
    {
        var oldModel = Model;
        lock (Sync)
            Model = newModel;
        ApplyPending();
        newModel?.Load();
        var oldReference = oldModel?.SpatialReference;
        var newReference = newModel?.SpatialReference;
        if (oldReference == null ? newReference != null : !oldReference.IsEqual(newReference))
            _spatialReferenceChanged?.SpatialReferenceChanged();
        lock (Sync)
        {
            _knownLayers.Clear();
            _drawnContentVersion = -1;
        }
        CheckAttribution();
        ViewChanged();
    }

    private void CheckAttribution()
    {
        string attribution = AttributionText;
        if (attribution != _lastAttribution)
        {
            _lastAttribution = attribution;
            _attributionChanged?.AttributionChanged();
        }
    }

    private void ContentChanged()
    {
        CheckAttribution();
        foreach (var layer in Model?.OperationalLayers.Items ?? Array.Empty<CoreLayer>())
        {
            bool added;
            lock (Sync)
                added = _knownLayers.Add(layer.InstanceId);
            if (added)
                _layerViewStateChanged?.LayerViewStateChanged(layer, GetLayerViewState(layer));
        }
    }

    public abstract CoreViewpoint GetCurrentViewpoint(ViewpointType viewpointType);
    protected abstract void ApplyViewpoint(CoreViewpoint viewpoint);
    public void SetViewpoint(CoreViewpoint viewpoint) => SetViewpointAsync(viewpoint);
    public CoreTask SetViewpointAsync(CoreViewpoint viewpoint, float durationSeconds = 0) => Navigate(() => ApplyViewpoint(viewpoint));
    public CoreTask SetBookmarkAsync(CoreBookmark bookmark) => SetViewpointAsync(bookmark.Viewpoint);

    public CoreLayerViewState GetLayerViewState(CoreLayer layer) =>
        new CoreLayerViewState(Model?.OperationalLayers.Items.Contains(layer) == true ? CoreLayerViewStatus.Active : CoreLayerViewStatus.NotVisible, null);

    // Where a location shows on the screen (null where it does not), and the other way round.
    protected abstract CoreCoordinate2D? ToScreen(CorePoint location);
    protected abstract CorePoint FromScreen(CoreCoordinate2D screenPoint);

    public CoreTask IdentifyGraphicsOverlay(CoreGraphicsOverlay graphicsOverlay, CoreCoordinate2D screenPoint, double tolerance, bool returnPopupsOnly, int maximumResults = -1) =>
        CoreTask.FromResult(new CoreIdentifyGraphicsOverlayResult(graphicsOverlay, Hits(graphicsOverlay.Graphics.Items, screenPoint, tolerance, returnPopupsOnly, maximumResults)));

    // One result for each overlay with hits, topmost first.
    public CoreTask IdentifyGraphicsOverlays(CoreCoordinate2D screenPoint, double tolerance, bool returnPopupsOnly, int maximumResults = -1) =>
        CoreTask.FromResult(new CoreArray((GraphicsOverlays?.Items ?? Array.Empty<CoreGraphicsOverlay>()).Reverse()
            .Select(o => new CoreIdentifyGraphicsOverlayResult(o, Hits(o.Graphics.Items, screenPoint, tolerance, returnPopupsOnly, maximumResults)))
            .Where(r => r.Graphics.Count > 0)));

    public CoreTask IdentifyLayer(CoreLayer layer, CoreCoordinate2D screenPoint, double tolerance, bool returnPopupsOnly, int maximumResults = -1) =>
        CoreTask.FromResult(new CoreIdentifyLayerResult(layer, Hits(Features(layer), screenPoint, tolerance, returnPopupsOnly, maximumResults)));

    public CoreTask IdentifyLayers(CoreCoordinate2D screenPoint, double tolerance, bool returnPopupsOnly, int maximumResults = -1) =>
        CoreTask.FromResult(new CoreArray((Model?.OperationalLayers.Items ?? Array.Empty<CoreLayer>()).Reverse()
            .Select(l => new CoreIdentifyLayerResult(l, Hits(Features(l), screenPoint, tolerance, returnPopupsOnly, maximumResults)))
            .Where(r => r.GeoElements.Count > 0)));

    private static IEnumerable<CoreGeoElement> Features(CoreLayer layer) => (layer as CoreFeatureLayer)?.FeatureTable.Features.Items ?? Array.Empty<CoreFeature>();

    // The elements whose geometry lies within the tolerance (pixels) of the screen point. None of them
    // has a popup, so asking for popups only finds nothing; a negative maximum sets no limit.
    private List<T> Hits<T>(IEnumerable<T> elements, CoreCoordinate2D screenPoint, double tolerance, bool returnPopupsOnly, int maximumResults) where T : CoreGeoElement
    {
        var hits = elements.Where(e => !returnPopupsOnly && ScreenDistance(e.Geometry, screenPoint) <= tolerance);
        return (maximumResults < 0 ? hits : hits.Take(maximumResults)).ToList();
    }

    // Measured on the geometry as the screen shows it.
    private double ScreenDistance(CoreGeometry geometry, CoreCoordinate2D screenPoint)
    {
        var onScreen = geometry == null || geometry.IsEmpty ? null : geometry.Vertices.Select(ToScreen).ToList();
        if (onScreen == null || onScreen.Any(p => p == null))
            return double.PositiveInfinity;
        var points = onScreen.Select(p => new CorePoint(p.Value.X, p.Value.Y, double.NaN));
        var screenGeometry = geometry.IsArea ? new CorePolygon(points, null) : geometry.With(points, null);
        return CoreGeometryEngine.NearestCoordinate(screenGeometry, screenPoint.X, screenPoint.Y).Distance;
    }

    public bool GeometryEditorInteractionTap(CoreCoordinate2D screenPoint, DeviceType deviceType)
    {
        var editor = GeometryEditor;
        var location = editor?.IsStarted == true ? FromScreen(screenPoint) : null;
        if (location == null)
            return false;
        editor.AddVertex(location);
        return true;
    }

    // Starts on the vertex nearest the point, if one is near enough.
    public bool GeometryEditorInteractionDragStart(CoreCoordinate2D screenPoint, DeviceType deviceType)
    {
        var editor = GeometryEditor;
        _draggedVertex = -1;
        if (editor?.IsStarted != true)
            return false;
        double nearest = VertexTolerance * ScreenScale;
        var vertices = editor.Vertices;
        for (int i = 0; i < vertices.Count; i++)
        {
            var p = ToScreen(vertices[i]);
            double d = p == null ? double.PositiveInfinity : Math.Sqrt(Math.Pow(p.Value.X - screenPoint.X, 2) + Math.Pow(p.Value.Y - screenPoint.Y, 2));
            if (d <= nearest)
                (nearest, _draggedVertex) = (d, i);
        }
        return _draggedVertex >= 0;
    }

    public void GeometryEditorInteractionDragMove(CoreCoordinate2D screenPoint)
    {
        var editor = GeometryEditor;
        var location = editor?.IsStarted == true && _draggedVertex >= 0 && _draggedVertex < editor.Vertices.Count ? FromScreen(screenPoint) : null;
        if (location != null)
            editor.MoveVertex(_draggedVertex, (CorePoint)CoreGeometryEngine.Project(location, editor.Vertices[_draggedVertex].SpatialReference));
    }

    public void GeometryEditorInteractionDragEnd(CoreCoordinate2D screenPoint)
    {
        GeometryEditorInteractionDragMove(screenPoint);
        _draggedVertex = -1;
    }

    public void GeometryEditorInteractionCancel() => _draggedVertex = -1;

    // Hovering shows nothing in this core.
    public void GeometryEditorInteractionMouseMove(CoreCoordinate2D screenPoint, DeviceType deviceType)
    {
    }

    public void GeometryEditorInteractionMouseExit()
    {
    }

}
