// Stand-in for the SDK's native runtime core (RuntimeCoreNet.GeneratedWrappers): the 3D scene view.
// A pinhole camera over a flat earth: locations (WGS84, z in meters) are taken to meters east, north
// and up of the camera, which looks along its heading (clockwise from north) and pitch (0 straight down,
// 90 at the horizon), rolled about that direction. The field of view spans the view's height; the
// distortion ratio stretches it across the width. The base surface is the plane z = 0.
// Every navigation completes at once.
using System;
using System.Linq;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI;
using Vector = (double X, double Y, double Z);

namespace RuntimeCoreNet.GeneratedWrappers;

internal sealed class CoreSceneView : CoreGeoView
{
    private CoreCamera _camera = new CoreCamera(new CorePoint(0, 0, 15000000), 0, 0, 0);
    private CorePoint _origin;
    private (double X, double Y) _lastPan;
    private CoreViewpoint _pendingViewpoint;
    private ulong _totalMemory;
    private ICoreCallback_SceneView_TotalMemoryRequestCallback _totalMemoryRequest;

    public CoreSceneView(int width, int height, float dpiFactor, int reserved) : base(width, height, dpiFactor)
    {
    }

    public CoreScene Scene
    {
        get => (CoreScene)Model;
        set => SetModel(value);
    }

    public double FieldOfView { get; private set; } = 55;
    public double FieldOfViewDistortionRatio { get; private set; } = 1;
    public CoreDateTime SunTime { get; set; } = new CoreDateTime(DateTimeOffset.UtcNow.ToUnixTimeMilliseconds());
    public CoreColor AmbientLightColor { get; set; } = new CoreRGBColor(220, 220, 220, 255);
    public CoreImageOverlayCollection ImageOverlays { get; set; } = new CoreImageOverlayCollection();
    public CoreAnalysisOverlayCollection AnalysisOverlays { get; set; }
    public CoreCameraController CameraController { get; set; } = new CoreCameraController();
    public AtmosphereEffect AtmosphereEffect { get; set; } = AtmosphereEffect.HorizonOnly;
    public LightingMode SunLighting { get; set; } = LightingMode.NoLight;
    public SpaceEffect SpaceEffect { get; set; } = SpaceEffect.Stars;

    public void SetTotalMemory(ulong totalMemory) => _totalMemory = totalMemory;
    public void SetTotalMemoryCallback(ICoreCallback_SceneView_TotalMemoryRequestCallback callback) => _totalMemoryRequest = callback;

    // When rendering starts the core asks once for its memory budget.
    public override void Resume(CoreDevice device)
    {
        if (_totalMemory == 0)
            _totalMemoryRequest?.TotalMemoryRequestCallback();
        base.Resume(device);
    }

    protected override void ApplyPending()
    {
        var pending = _pendingViewpoint;
        _pendingViewpoint = null;
        if (pending != null)
            ApplyViewpoint(pending);
    }

    public CoreCamera GetCurrentViewpointCamera() => _camera;
    public void SetViewpointCamera(CoreCamera camera) => SetViewpointCameraAsync(camera);
    public CoreTask SetViewpointCameraAsync(CoreCamera camera, float durationSeconds = 0) => Navigate(() => SetCamera(camera));

    private void SetCamera(CoreCamera camera)
    {
        lock (Sync)
            _camera = camera;
        ViewChanged();
    }

    public void SetFieldOfView(double angle) => SetFieldOfViewAndDistortionRatio(angle, FieldOfViewDistortionRatio);

    public void SetFieldOfViewAndDistortionRatio(double angle, double distortionRatio)
    {
        (FieldOfView, FieldOfViewDistortionRatio) = (angle, distortionRatio);
        ViewChanged();
    }

    // In portrait the image's x runs along the view's height.
    public void SetFieldOfViewFromLensIntrinsics(float xFocalLength, float yFocalLength, float xPrincipal, float yPrincipal, float xImageSize, float yImageSize, DeviceOrientation deviceOrientation)
    {
        bool portrait = deviceOrientation == DeviceOrientation.Portrait || deviceOrientation == DeviceOrientation.ReversePortrait;
        double focal = portrait ? xFocalLength : yFocalLength, size = portrait ? xImageSize : yImageSize;
        SetFieldOfViewAndDistortionRatio(2 * Math.Atan(size / 2 / focal) * 180 / Math.PI, (portrait ? yFocalLength : xFocalLength) / focal);
    }

    // Focal lengths in pixels.
    private double FocalY => Height / 2.0 / Math.Tan(FieldOfView * Math.PI / 360);
    private double FocalX => FocalY * FieldOfViewDistortionRatio;

    // The camera's right, up and forward axes as (east, north, up).
    private static (Vector Right, Vector Up, Vector Forward) Axes(CoreCamera camera)
    {
        var f = CoreCamera.Forward(camera.Heading, camera.Pitch);
        double h = camera.Heading * Math.PI / 180, c = Math.Cos(camera.Roll * Math.PI / 180), s = Math.Sin(camera.Roll * Math.PI / 180);
        Vector r = (Math.Cos(h), -Math.Sin(h), 0);
        Vector u = (r.Y * f.Z, -r.X * f.Z, r.X * f.Y - r.Y * f.X);
        return ((r.X * c + u.X * s, r.Y * c + u.Y * s, u.Z * s), (u.X * c - r.X * s, u.Y * c - r.Y * s, u.Z * c), f);
    }

    // A WGS84 location as meters east, north and up of the camera.
    private static Vector Local(CoreCamera camera, CorePoint location)
    {
        var c = camera.Location;
        return ((location.X - c.X) * CoreGeometryEngine.MetersPerDegree * Math.Cos(c.Y * Math.PI / 180), (location.Y - c.Y) * CoreGeometryEngine.MetersPerDegree, (location.HasZ ? location.Z : 0) - c.Z);
    }

    private static double Dot(Vector a, Vector b) => a.X * b.X + a.Y * b.Y + a.Z * b.Z;

    public CoreLocationToScreenResult LocationToScreen(CorePoint location)
    {
        lock (Sync)
        {
            if (!HasSize)
                return null;
            var p = (CorePoint)CoreGeometryEngine.Project(location, CoreSpatialReference.Wgs84);
            var axes = Axes(_camera);
            var d = Local(_camera, p);
            double depth = Dot(d, axes.Forward);
            if (depth <= 0)
                return new CoreLocationToScreenResult(LocationVisibility.Hidden, Point(double.NaN, double.NaN));
            var screen = Point(Width / 2.0 + FocalX * Dot(d, axes.Right) / depth, Height / 2.0 - FocalY * Dot(d, axes.Up) / depth);
            var visibility = screen.X < 0 || screen.Y < 0 || screen.X > Width || screen.Y > Height ? LocationVisibility.OutsideExtent
                : p.HasZ && p.Z < 0 ? LocationVisibility.Occluded : LocationVisibility.Visible;
            return new CoreLocationToScreenResult(visibility, screen);
        }
    }

    // Where the ray through the screen point meets the base surface, if it does.
    public CorePoint ScreenToBaseSurface(CoreCoordinate2D screenPoint)
    {
        lock (Sync)
        {
            var axes = Axes(_camera);
            double a = (screenPoint.X - Width / 2.0) / FocalX, b = (Height / 2.0 - screenPoint.Y) / FocalY;
            Vector ray = (axes.Forward.X + a * axes.Right.X + b * axes.Up.X, axes.Forward.Y + a * axes.Right.Y + b * axes.Up.Y, axes.Forward.Z + a * axes.Right.Z + b * axes.Up.Z);
            if (!HasSize || _camera.Location.Z <= 0 || ray.Z >= 0)
                return null;
            double t = -_camera.Location.Z / ray.Z;
            var hit = CoreCamera.Offset(_camera.Location, ray.X * t, ray.Y * t, 0);
            return new CorePoint(hit.X, hit.Y, 0, CoreSpatialReference.Wgs84);
        }
    }

    public CoreTask ScreenToLocationAsync(CoreCoordinate2D screenPoint) => CoreTask.FromResult(ScreenToBaseSurface(screenPoint));

    protected override CoreCoordinate2D? ToScreen(CorePoint location)
    {
        var result = LocationToScreen(location);
        return result == null || result.Visibility == LocationVisibility.Hidden ? null : result.ScreenPoint;
    }

    protected override CorePoint FromScreen(CoreCoordinate2D screenPoint) => ScreenToBaseSurface(screenPoint);

    // The ground at the view's center, else below the camera.
    private CorePoint Target => ScreenToBaseSurface(Point(Width / 2.0, Height / 2.0)) ?? new CorePoint(_camera.Location.X, _camera.Location.Y, 0, CoreSpatialReference.Wgs84);

    private double Distance(CorePoint location) => Math.Sqrt(Dot(Local(_camera, location), Local(_camera, location)));

    // The ground the view centers on, at the scale of a pixel there; or the extent of the ground the view shows at its
    // corners, the middles of its edges and its center.
    public override CoreViewpoint GetCurrentViewpoint(ViewpointType viewpointType)
    {
        lock (Sync)
        {
            var target = Target;
            if (viewpointType == ViewpointType.BoundingGeometry)
            {
                var shown = (from y in new[] { 0, Height / 2.0, Height } from x in new[] { 0, Width / 2.0, Width } select ScreenToBaseSurface(Point(x, y))).Where(p => p != null).ToList();
                return new CoreViewpoint(shown.Count > 1 ? CoreGeometryEngine.Extent(shown, CoreSpatialReference.Wgs84) : target, double.NaN, _camera.Heading, _camera);
            }
            double scale = Height > 0 ? Distance(target) / FocalY / MetersPerPixel(1) : double.NaN;
            return new CoreViewpoint(target, scale, _camera.Heading, _camera);
        }
    }

    // Looks straight down on the target: from the scale's distance, or far enough to see its extent.
    protected override void ApplyViewpoint(CoreViewpoint viewpoint)
    {
        if (viewpoint.Camera != null || !HasSize)
        {
            if (viewpoint.Camera != null)
                SetCamera(viewpoint.Camera);
            else
                _pendingViewpoint = viewpoint;
            return;
        }
        var extent = CoreGeometryEngine.Extent(CoreGeometryEngine.Project(viewpoint.TargetGeometry, CoreSpatialReference.Wgs84).Vertices, CoreSpatialReference.Wgs84);
        double x = (extent.XMin + extent.XMax) / 2, y = (extent.YMin + extent.YMax) / 2;
        double width = (extent.XMax - extent.XMin) * CoreGeometryEngine.MetersPerDegree * Math.Cos(y * Math.PI / 180), height = (extent.YMax - extent.YMin) * CoreGeometryEngine.MetersPerDegree;
        double distance = !double.IsNaN(viewpoint.TargetScale) ? MetersPerPixel(viewpoint.TargetScale) * FocalY : Math.Max(height / Height * FocalY, width / Width * FocalX);
        SetCamera(new CoreCamera(new CorePoint(x, y, distance > 0 ? distance : _camera.Location.Z), viewpoint.Rotation, 0, 0));
    }

    public void InteractionSetOrigin(CoreCoordinate2D screenPoint) => _origin = ScreenToBaseSurface(screenPoint) ?? Target;

    // Moves the camera toward the location: the distance to it is divided by the factor.
    private void ZoomTowards(CorePoint location, double factor)
    {
        var d = Local(_camera, location);
        double k = factor > 0 ? 1 - 1 / factor : 0;
        SetCamera(_camera.MoveTo(CoreCamera.Offset(_camera.Location, d.X * k, d.Y * k, d.Z * k)));
    }

    public void InteractionUpdateZoomToOrigin(double factor) => ZoomTowards(_origin ?? Target, factor);
    public void InteractionZoomInAnimated(CoreCoordinate2D screenPoint, double factor) => Navigate(() => ZoomTowards(ScreenToBaseSurface(screenPoint) ?? Target, factor));
    public void InteractionZoomOutAnimated(CoreCoordinate2D screenPoint, double factor) => Navigate(() => ZoomTowards(ScreenToBaseSurface(screenPoint) ?? Target, 1 / factor));

    // Moves the camera over the ground so that the origin follows a finger moved by (dx, dy) pixels: the camera
    // shifts by what lies between the origin and the ground that shows where the finger went.
    public void InteractionUpdatePanOrigin(double dx, double dy)
    {
        _lastPan = (dx, dy);
        var origin = _origin ?? Target;
        var at = ToScreen(origin);
        var to = at == null ? null : ScreenToBaseSurface(Point(at.Value.X + dx, at.Value.Y + dy));
        if (to != null)
            SetCamera(_camera.MoveTo(new CorePoint(_camera.Location.X + origin.X - to.X, _camera.Location.Y + origin.Y - to.Y, _camera.Location.Z, CoreSpatialReference.Wgs84)));
    }

    // Orbits the camera around the origin: turns it about the vertical through the origin, then tilts it about the
    // level line k through the origin across the view (Rodrigues' rotation), so the origin keeps its place on the screen.
    public void InteractionUpdateRotateAroundOrigin(double deltaHeading, double deltaPitch)
    {
        var origin = _origin ?? Target;
        double heading = _camera.Heading + deltaHeading, pitch = Math.Clamp(_camera.Pitch + deltaPitch, 0, 90);
        double a = deltaHeading * Math.PI / 180, h = heading * Math.PI / 180, t = (pitch - _camera.Pitch) * Math.PI / 180;
        var d = Local(_camera, origin);
        Vector v = (-d.X * Math.Cos(a) - d.Y * Math.Sin(a), d.X * Math.Sin(a) - d.Y * Math.Cos(a), -d.Z);
        Vector k = (Math.Cos(h), -Math.Sin(h), 0);
        double kv = Dot(k, v), c = Math.Cos(t), s = Math.Sin(t);
        Vector w = (v.X * c + k.Y * v.Z * s + k.X * kv * (1 - c), v.Y * c - k.X * v.Z * s + k.Y * kv * (1 - c), v.Z * c + (k.X * v.Y - k.Y * v.X) * s);
        SetCamera(new CoreCamera(CoreCamera.Offset(origin, w.X, w.Y, w.Z), heading, pitch, _camera.Roll));
    }

    public void InteractionUpdateHeadingAndPitch(double deltaHeading, double deltaPitch) => SetCamera(_camera.RotateTo(_camera.Heading + deltaHeading, _camera.Pitch + deltaPitch, _camera.Roll));

    // A flick carries the last pan on once more.
    public void InteractionActivateFlick()
    {
        var pan = _lastPan;
        if (pan != default)
            Navigate(() => InteractionUpdatePanOrigin(pan.X, pan.Y));
    }

    public void InteractionCancelFlick() => _lastPan = default;

}
