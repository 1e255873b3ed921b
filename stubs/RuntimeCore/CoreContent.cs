// Stand-in for the SDK's native runtime core (RuntimeCoreNet.GeneratedWrappers): the content a view shows
// (maps, scenes, layers, features, graphics), viewpoints, cameras, results and the geometry editor.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Esri.ArcGISRuntime;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.UI;

namespace RuntimeCoreNet.GeneratedWrappers;

// Every change of content bumps one version; a view redraws when it sees a newer one.
internal static class CoreContent
{
    private static long s_version;
    public static long Version => Interlocked.Read(ref s_version);
    public static void Touch() => Interlocked.Increment(ref s_version);
}

// A core list as the SDK's collections reach it, whatever its items.
internal interface ICoreList
{
    void Insert(int index, object item);
    void RemoveAt(int index);
    void Set(int index, object item);
    void Clear();
}

internal class CoreList<T> : ICoreList
{
    private readonly List<T> _items = new List<T>();

    public T[] Items
    {
        get
        {
            lock (_items)
                return _items.ToArray();
        }
    }

    public void Add(T item) => Change(() => _items.Add(item));
    public void Insert(int index, T item) => Change(() => _items.Insert(index, item));
    public void RemoveAt(int index) => Change(() => _items.RemoveAt(index));
    public void Set(int index, T item) => Change(() => _items[index] = item);
    public void Clear() => Change(_items.Clear);
    void ICoreList.Insert(int index, object item) => Insert(index, (T)item);
    void ICoreList.Set(int index, object item) => Set(index, (T)item);

    private void Change(Action change)
    {
        lock (_items)
            change();
        CoreContent.Touch();
    }
}

internal class CoreLayer
{
    private static long s_nextInstanceId;
    private string _attribution;

    public long InstanceId { get; } = Interlocked.Increment(ref s_nextInstanceId);

    public string Attribution
    {
        get => _attribution;
        set
        {
            _attribution = value;
            CoreContent.Touch();
        }
    }
}

internal sealed class CoreFeatureLayer : CoreLayer
{
    public CoreFeatureLayer(CoreFeatureTable featureTable) => FeatureTable = featureTable;

    public CoreFeatureTable FeatureTable { get; }
}

internal sealed class CoreFeatureTable
{
    public CoreList<CoreFeature> Features { get; } = new CoreList<CoreFeature>();
}

internal abstract class CoreGeoElement
{
    private CoreGeometry _geometry;

    public CoreGeometry Geometry
    {
        get => _geometry;
        set
        {
            _geometry = value;
            CoreContent.Touch();
        }
    }
}

internal sealed class CoreGraphic : CoreGeoElement
{
}

internal sealed class CoreFeature : CoreGeoElement
{
}

internal sealed class CoreGraphicsOverlay
{
    public CoreList<CoreGraphic> Graphics { get; } = new CoreList<CoreGraphic>();
}

internal sealed class CoreGraphicsOverlayCollection : CoreList<CoreGraphicsOverlay>
{
}

// A map or a scene: a spatial reference, layers and a plain load.
internal abstract class CoreGeoModel
{
    protected CoreGeoModel(CoreSpatialReference spatialReference) => SpatialReference = spatialReference;

    public CoreSpatialReference SpatialReference { get; }
    public CoreList<CoreLayer> OperationalLayers { get; } = new CoreList<CoreLayer>();
    public LoadStatus LoadStatus { get; private set; } = LoadStatus.NotLoaded;

    // The sources of the content, as the attribution bar shows them.
    public string Attribution => string.Join(", ", OperationalLayers.Items.Select(l => l.Attribution).Where(a => !string.IsNullOrWhiteSpace(a)).Distinct());
    public void Load() => LoadStatus = LoadStatus.Loaded;
}

internal sealed class CoreMap : CoreGeoModel
{
    public CoreMap(CoreSpatialReference spatialReference) : base(spatialReference)
    {
    }
}

internal sealed class CoreScene : CoreGeoModel
{
    public CoreScene() : base(CoreSpatialReference.Wgs84)
    {
    }
}

// A target (a center with a scale, or a geometry to fit when the scale is NaN), a rotation and, in a scene, a camera.
internal sealed record CoreViewpoint(CoreGeometry TargetGeometry, double TargetScale, double Rotation, CoreCamera Camera = null);

internal sealed record CoreBookmark(string Name, CoreViewpoint Viewpoint);

// A camera over the globe: location in WGS84 (z in meters), heading clockwise from north, pitch from
// straight down (0) to the horizon (90), roll about the viewing direction.
internal sealed class CoreCamera : IDisposable
{
    public CoreCamera(CorePoint location, double heading, double pitch, double roll)
    {
        var p = (CorePoint)CoreGeometryEngine.Project(location, CoreSpatialReference.Wgs84);
        Location = new CorePoint(p.X, p.Y, p.HasZ ? p.Z : 0, CoreSpatialReference.Wgs84);
        (Heading, Pitch, Roll) = (heading, Math.Clamp(pitch, 0, 180), roll);
    }

    public CorePoint Location { get; }
    public double Heading { get; }
    public double Pitch { get; }
    public double Roll { get; }

    public CoreCamera RotateTo(double heading, double pitch, double roll) => new CoreCamera(Location, heading, pitch, roll);
    public CoreCamera MoveTo(CorePoint location) => new CoreCamera(location, Heading, Pitch, Roll);

    public CoreCamera MoveForward(double distance)
    {
        var f = Forward(Heading, Pitch);
        return MoveTo(Offset(Location, f.X * distance, f.Y * distance, f.Z * distance));
    }

    // The viewing direction as (east, north, up).
    internal static (double X, double Y, double Z) Forward(double heading, double pitch)
    {
        double h = heading * Math.PI / 180, p = pitch * Math.PI / 180;
        return (Math.Sin(p) * Math.Sin(h), Math.Sin(p) * Math.Cos(h), -Math.Cos(p));
    }

    // Moves a WGS84 location by meters east, north and up (a local flat frame).
    internal static CorePoint Offset(CorePoint location, double east, double north, double up) => new CorePoint(
        location.X + east / (CoreGeometryEngine.MetersPerDegree * Math.Cos(location.Y * Math.PI / 180)), location.Y + north / CoreGeometryEngine.MetersPerDegree, location.Z + up, CoreSpatialReference.Wgs84);

    public void Dispose()
    {
    }
}

internal sealed record CoreLayerViewState(CoreLayerViewStatus Status, CoreError Error);

internal sealed record CoreIdentifyGraphicsOverlayResult(CoreGraphicsOverlay GraphicsOverlay, IReadOnlyList<CoreGraphic> Graphics);

internal sealed record CoreIdentifyLayerResult(CoreLayer Layer, IReadOnlyList<CoreGeoElement> GeoElements);

internal sealed record CoreLocationToScreenResult(LocationVisibility Visibility, CoreCoordinate2D ScreenPoint);

// Builds a geometry from vertices: a tap adds one (a point's replaces it), a drag moves one.
internal sealed class CoreGeometryEditor
{
    private readonly List<CorePoint> _vertices = new List<CorePoint>();
    private CoreSpatialReference _spatialReference;

    public bool IsStarted { get; private set; }
    public GeometryType GeometryType { get; private set; }
    public IReadOnlyList<CorePoint> Vertices => _vertices.ToArray();

    public CoreGeometry Geometry => _vertices.Count == 0 ? null : GeometryType switch
    {
        GeometryType.Point => _vertices[_vertices.Count - 1],
        GeometryType.Multipoint => new CoreMultipoint(_vertices, _spatialReference),
        GeometryType.Polyline => new CorePolyline(_vertices, _spatialReference),
        GeometryType.Envelope => CoreGeometryEngine.Extent(_vertices, _spatialReference),
        _ => new CorePolygon(_vertices, _spatialReference),
    };

    public void Start(GeometryType geometryType) => Change(() =>
    {
        _vertices.Clear();
        (_spatialReference, GeometryType, IsStarted) = (null, geometryType, true);
    });

    public CoreGeometry Stop()
    {
        var geometry = Geometry;
        Change(() =>
        {
            IsStarted = false;
            _vertices.Clear();
        });
        return geometry;
    }

    internal void AddVertex(CorePoint location) => Change(() =>
    {
        if (GeometryType == GeometryType.Point)
            _vertices.Clear();
        _spatialReference = location.SpatialReference;
        _vertices.Add(location);
    });

    internal void MoveVertex(int index, CorePoint location) => Change(() => _vertices[index] = location);

    private static void Change(Action change)
    {
        change();
        CoreContent.Touch();
    }
}
