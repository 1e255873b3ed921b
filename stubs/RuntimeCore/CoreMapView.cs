// Stand-in for the SDK's native runtime core (RuntimeCoreNet.GeneratedWrappers): the 2D map view, a plain
// planar projection of the map's spatial reference by a center, a scale and a rotation. A pixel covers
// scale * 0.0254 / (96 * screen scale) meters (a DIP is 1/96 inch; degrees are taken at the equator).
// Rotation R (degrees, 0..360) turns the view clockwise from north, the content counterclockwise:
//   map = center + dx * (cos R, -sin R) + dy * (sin R, cos R), (dx, dy) being the offset from the view's
//   center in map units, x right and y up. Every navigation completes at once.
using System;
using System.Linq;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI;

namespace RuntimeCoreNet.GeneratedWrappers;

internal sealed class CoreMapView : CoreGeoView
{
    private const double WorldWidthMeters = 2 * Math.PI * CoreGeometryEngine.EarthRadius;

    private CorePoint _center = new CorePoint(0, 0, double.NaN);
    private double _scale = double.NaN;
    private double _rotation;
    private CoreGeometry _pendingGeometry;
    private double _pendingPadding;
    private ICoreCallback_MapView_ScaleChanged _scaleChanged;
    private ICoreCallback_MapView_RotationChanged _rotationChanged;

    public CoreMapView(int width, int height, float dpiFactor, int reserved) : base(width, height, dpiFactor)
    {
    }

    public CoreMap Map
    {
        get => (CoreMap)Model;
        set => SetModel(value);
    }

    public double Scale => _scale;
    public double Rotation => _rotation;
    public double UnitsPerDIP => UnitsPerPixel * ScreenScale;
    public WrapAroundMode WrapAroundMode { get; set; } = WrapAroundMode.EnabledWhenSupported;
    public override bool IsWrapAroundEnabled => WrapAroundMode == WrapAroundMode.EnabledWhenSupported && (SpatialReference?.IsGeographic == true || SpatialReference?.IsWebMercator == true);
    public CoreLocationDisplay LocationDisplay { get; } = new CoreLocationDisplay();
    public CoreBackgroundGrid BackgroundGrid { get; set; }
    public CoreGrid Grid { get; set; }
    /// <summary>
    /// The insets are only stored here: centering, fitting and screen conversion all use the full
    /// view, whereas the SDK's map view centers within the area the insets leave.
    /// </summary>
    public CoreInsets ViewInsets { get; set; }
    public bool MagnifierEnabled { get; set; }
    public bool AllowMagnifierToPanMap { get; set; }

    // Where the magnifier shows, if it does.
    internal CoreCoordinate2D? MagnifierLocation { get; private set; }

    public CorePolygon VisibleArea
    {
        get
        {
            var corners = Corners.Select(ScreenToLocation).ToList();
            return corners[0] == null ? null : new CorePolygon(corners, SpatialReference);
        }
    }

    protected override CoreRGBColor BackgroundColor => BackgroundGrid?.IsVisible == true && BackgroundGrid.Color is CoreRGBColor color ? color : base.BackgroundColor;

    public void SetScaleChangedCallback(ICoreCallback_MapView_ScaleChanged callback) => _scaleChanged = callback;
    public void SetRotationChangedCallback(ICoreCallback_MapView_RotationChanged callback) => _rotationChanged = callback;

    // Nothing is drawn: the magnifier's pictures are not kept.
    public void SetMagnifierImages(CoreImage mask, CoreImage image, int width, int height)
    {
    }

    private double UnitsPerPixel => MetersPerPixel(_scale) / (SpatialReference?.MetersPerUnit ?? 1);
    private double ScaleForUnitsPerPixel(double unitsPerPixel) => unitsPerPixel * (SpatialReference?.MetersPerUnit ?? 1) / MetersPerPixel(1);
    private static double Normalized(double degrees) => ((degrees % 360) + 360) % 360;

    // The center in the view's spatial reference.
    private CorePoint Center => (CorePoint)CoreGeometryEngine.Project(_center, SpatialReference);

    public CorePoint ScreenToLocation(CoreCoordinate2D screenPoint)
    {
        lock (Sync)
        {
            if (SpatialReference == null || double.IsNaN(_scale) || !HasSize)
                return null;
            double unitsPerPixel = UnitsPerPixel, r = _rotation * Math.PI / 180;
            double dx = (screenPoint.X - Width / 2.0) * unitsPerPixel, dy = (Height / 2.0 - screenPoint.Y) * unitsPerPixel;
            var center = Center;
            return new CorePoint(center.X + dx * Math.Cos(r) + dy * Math.Sin(r), center.Y - dx * Math.Sin(r) + dy * Math.Cos(r), double.NaN, SpatialReference);
        }
    }

    public CoreCoordinate2D LocationToScreen(CorePoint location)
    {
        lock (Sync)
        {
            if (SpatialReference == null || double.IsNaN(_scale) || !HasSize)
                return Point(double.NaN, double.NaN);
            var p = (CorePoint)CoreGeometryEngine.Project(location, SpatialReference);
            var center = Center;
            double unitsPerPixel = UnitsPerPixel, r = _rotation * Math.PI / 180;
            double ex = p.X - center.X, ey = p.Y - center.Y;
            double dx = ex * Math.Cos(r) - ey * Math.Sin(r), dy = ex * Math.Sin(r) + ey * Math.Cos(r);
            return Point(Width / 2.0 + dx / unitsPerPixel, Height / 2.0 - dy / unitsPerPixel);
        }
    }

    protected override CoreCoordinate2D? ToScreen(CorePoint location)
    {
        var p = LocationToScreen(location);
        return double.IsNaN(p.X) ? null : p;
    }

    protected override CorePoint FromScreen(CoreCoordinate2D screenPoint) => ScreenToLocation(screenPoint);

    // Applies a change of the view and reports what it changed.
    private void Update(Action change)
    {
        CorePoint center;
        double scale, rotation;
        lock (Sync)
        {
            center = _center;
            scale = _scale;
            rotation = _rotation;
            change();
            if (double.IsNaN(_scale) && SpatialReference != null && Width > 0)
                _scale = ScaleForUnitsPerPixel(WorldWidthMeters / (SpatialReference.MetersPerUnit * Width));
        }
        bool scaleChanged = !scale.Equals(_scale), rotationChanged = !rotation.Equals(_rotation);
        if (scaleChanged)
            _scaleChanged?.ScaleChanged();
        if (rotationChanged)
            _rotationChanged?.RotationChanged();
        if (scaleChanged || rotationChanged || center != _center)
            ViewChanged();
    }

    protected override void ApplyPending() => Update(FitPending);

    private void MoveCenter(CorePoint location)
    {
        if (location != null && !location.IsEmpty)
            _center = location;
    }

    // Keeps the location under the anchor where it is while the scale and rotation change.
    private void AroundAnchor(CoreCoordinate2D anchor, double scale, double rotation)
    {
        var before = ScreenToLocation(anchor);
        _scale = scale;
        _rotation = Normalized(rotation);
        var after = ScreenToLocation(anchor);
        if (before != null && after != null)
        {
            var center = Center;
            _center = new CorePoint(center.X + before.X - after.X, center.Y + before.Y - after.Y, double.NaN, SpatialReference);
        }
    }

    // Centers on the geometry and scales it to fit the view less the padding (DIPs); it waits for a size and a map.
    private void Fit(CoreGeometry geometry, double padding)
    {
        if (geometry is CorePoint point)
        {
            MoveCenter(point);
            return;
        }
        _pendingGeometry = geometry;
        _pendingPadding = padding;
        FitPending();
    }

    private void FitPending()
    {
        if (_pendingGeometry == null || SpatialReference == null || !HasSize)
            return;
        var extent = CoreGeometryEngine.Extent(CoreGeometryEngine.Project(_pendingGeometry, SpatialReference).Vertices, SpatialReference);
        _pendingGeometry = null;
        if (extent.IsEmpty)
            return;
        _center = new CorePoint((extent.XMin + extent.XMax) / 2, (extent.YMin + extent.YMax) / 2, double.NaN, SpatialReference);
        double width = Math.Max(1, Width - 2 * _pendingPadding * ScreenScale), height = Math.Max(1, Height - 2 * _pendingPadding * ScreenScale);
        double unitsPerPixel = Math.Max((extent.XMax - extent.XMin) / width, (extent.YMax - extent.YMin) / height);
        if (unitsPerPixel > 0)
            _scale = ScaleForUnitsPerPixel(unitsPerPixel);
    }

    public override CoreViewpoint GetCurrentViewpoint(ViewpointType viewpointType)
    {
        lock (Sync)
        {
            if (viewpointType == ViewpointType.BoundingGeometry)
            {
                var area = VisibleArea;
                return area == null ? null : new CoreViewpoint(CoreGeometryEngine.Extent(area.Vertices, SpatialReference), double.NaN, _rotation);
            }
            return new CoreViewpoint(SpatialReference == null ? _center : Center, _scale, _rotation);
        }
    }

    protected override void ApplyViewpoint(CoreViewpoint viewpoint) => Update(() =>
    {
        if (viewpoint.TargetGeometry is CorePoint center && !double.IsNaN(viewpoint.TargetScale))
        {
            MoveCenter(center);
            _scale = viewpoint.TargetScale;
        }
        else if (viewpoint.TargetGeometry != null)
        {
            Fit(viewpoint.TargetGeometry, 0);
        }
        _rotation = Normalized(viewpoint.Rotation);
    });

    /// <summary>
    /// The duration and the animation curve are both ignored, so the viewpoint applies at once with
    /// no easing, unlike the SDK's animated navigation.
    /// </summary>
    public CoreTask SetViewpointAsync(CoreViewpoint viewpoint, float durationSeconds, AnimationCurve animationCurve) => SetViewpointAsync(viewpoint, durationSeconds);

    public CoreTask SetViewpointCenterAsync(CorePoint center) => Navigate(() => Update(() => MoveCenter(center)));

    public CoreTask SetViewpointCenterAsync(CorePoint center, double scale) => Navigate(() => Update(() =>
    {
        MoveCenter(center);
        _scale = scale;
    }));

    public CoreTask SetViewpointScaleAsync(double scale) => Navigate(() => Update(() => _scale = scale));
    public CoreTask SetViewpointRotationAsync(double angleDegrees) => Navigate(() => Update(() => _rotation = Normalized(angleDegrees)));
    public CoreTask SetViewpointGeometryAsync(CoreGeometry geometry) => SetViewpointGeometryAsync(geometry, 0);
    public CoreTask SetViewpointGeometryAsync(CoreGeometry geometry, double padding) => Navigate(() => Update(() => Fit(geometry, padding)));

    // Navigations complete at once: there is never an animation to stop.
    public void StopAnimations()
    {
    }

    // Pans so that the content follows a finger moved by (dx, dy) pixels.
    public void InteractionDrag(double dx, double dy) => Update(() => MoveCenter(ScreenToLocation(Point(Width / 2.0 - dx, Height / 2.0 - dy))));
    /// <summary>
    /// A fling here is a single drag by (dx, dy), whereas the SDK's map view keeps the map moving
    /// and slowing after the finger lifts.
    /// </summary>
    public void InteractionFlingAnimated(double dx, double dy) => Navigate(() => InteractionDrag(dx, dy));
    public void InteractionZoomInAnimated(CoreCoordinate2D anchor, double factor) => Navigate(() => Update(() => AroundAnchor(anchor, _scale / factor, _rotation)));
    public void InteractionZoomOutAnimated(CoreCoordinate2D anchor, double factor) => Navigate(() => Update(() => AroundAnchor(anchor, _scale * factor, _rotation)));
    public void InteractionZoomToScale(double scale, CoreCoordinate2D anchor) => Update(() => AroundAnchor(anchor, scale, _rotation));
    public void InteractionRotate(double angle, CoreCoordinate2D anchor) => Update(() => AroundAnchor(anchor, _scale, angle));

    public void ShowMagnifier(CoreCoordinate2D screenPoint)
    {
        MagnifierLocation = screenPoint;
        Invalidate();
    }

    public void HideMagnifier()
    {
        MagnifierLocation = null;
        Invalidate();
    }
}
