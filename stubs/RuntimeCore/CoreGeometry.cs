// Stand-in for the SDK's native runtime core (RuntimeCoreNet.GeneratedWrappers): geometries, spatial
// references and a plain planar geometry engine (projection only between WGS84 and Web Mercator).
using System;
using System.Collections.Generic;
using System.Linq;

namespace RuntimeCoreNet.GeneratedWrappers;

internal sealed class CoreSpatialReference
{
    public static readonly CoreSpatialReference Wgs84 = new CoreSpatialReference(4326);

    public CoreSpatialReference(int wkid) => Wkid = wkid;

    public int Wkid { get; }
    /// <summary>
    /// Only WKID 4326 counts as geographic in this stub, unlike the SDK, where any geographic
    /// coordinate system (4269, for one) is geographic. Likewise, every other reference is taken to
    /// be in meters, while the SDK reads the unit from the coordinate system, and some projected
    /// systems use feet.
    /// </summary>
    public bool IsGeographic => Wkid == 4326;
    public bool IsWebMercator => Wkid == 3857 || Wkid == 102100;

    // Meters in one unit (degrees are taken at the equator).
    public double MetersPerUnit => IsGeographic ? CoreGeometryEngine.MetersPerDegree : 1.0;
    public bool IsEqual(CoreSpatialReference other) => other != null && (other.Wkid == Wkid || (IsWebMercator && other.IsWebMercator));
}

internal abstract class CoreGeometry
{
    protected CoreGeometry(CoreSpatialReference spatialReference) => SpatialReference = spatialReference;

    public CoreSpatialReference SpatialReference { get; }
    public abstract IReadOnlyList<CorePoint> Vertices { get; }
    public virtual bool IsEmpty => Vertices.Count == 0;

    // An area's vertices form a closed ring; line work joins consecutive vertices.
    internal virtual bool IsArea => false;
    internal virtual bool HasSegments => IsArea;

    // The same kind of geometry over other vertices.
    internal abstract CoreGeometry With(IEnumerable<CorePoint> vertices, CoreSpatialReference spatialReference);
}

internal sealed class CorePoint : CoreGeometry
{
    public CorePoint(double x, double y, double z, CoreSpatialReference spatialReference = null) : base(spatialReference) => (X, Y, Z) = (x, y, z);

    public double X { get; }
    public double Y { get; }
    public double Z { get; }
    public bool HasZ => !double.IsNaN(Z);
    public override bool IsEmpty => double.IsNaN(X) || double.IsNaN(Y);
    public override IReadOnlyList<CorePoint> Vertices => new[] { this };

    internal override CoreGeometry With(IEnumerable<CorePoint> vertices, CoreSpatialReference spatialReference)
    {
        var p = vertices.First();
        return new CorePoint(p.X, p.Y, p.Z, spatialReference);
    }
}

/// <summary>
/// Each polyline here is a single path and each polygon a single ring, unlike the SDK's polylines
/// and polygons, which can hold several parts.
/// </summary>
internal abstract class CoreMultipart : CoreGeometry
{
    private readonly CorePoint[] _vertices;
    protected CoreMultipart(IEnumerable<CorePoint> vertices, CoreSpatialReference spatialReference) : base(spatialReference) => _vertices = vertices.ToArray();
    public override IReadOnlyList<CorePoint> Vertices => _vertices;
}

internal sealed class CoreMultipoint : CoreMultipart
{
    public CoreMultipoint(IEnumerable<CorePoint> vertices, CoreSpatialReference spatialReference) : base(vertices, spatialReference)
    {
    }

    internal override CoreGeometry With(IEnumerable<CorePoint> vertices, CoreSpatialReference spatialReference) => new CoreMultipoint(vertices, spatialReference);
}

internal sealed class CorePolyline : CoreMultipart
{
    public CorePolyline(IEnumerable<CorePoint> vertices, CoreSpatialReference spatialReference) : base(vertices, spatialReference)
    {
    }

    internal override bool HasSegments => true;
    internal override CoreGeometry With(IEnumerable<CorePoint> vertices, CoreSpatialReference spatialReference) => new CorePolyline(vertices, spatialReference);
}

internal sealed class CorePolygon : CoreMultipart
{
    public CorePolygon(IEnumerable<CorePoint> vertices, CoreSpatialReference spatialReference) : base(vertices, spatialReference)
    {
    }

    internal override bool IsArea => true;
    internal override CoreGeometry With(IEnumerable<CorePoint> vertices, CoreSpatialReference spatialReference) => new CorePolygon(vertices, spatialReference);
}

internal sealed class CoreEnvelope : CoreGeometry
{
    public CoreEnvelope(double xMin, double yMin, double xMax, double yMax, CoreSpatialReference spatialReference) : base(spatialReference) =>
        (XMin, YMin, XMax, YMax) = (Math.Min(xMin, xMax), Math.Min(yMin, yMax), Math.Max(xMin, xMax), Math.Max(yMin, yMax));

    public double XMin { get; }
    public double YMin { get; }
    public double XMax { get; }
    public double YMax { get; }
    public override bool IsEmpty => double.IsNaN(XMin + YMin + XMax + YMax);
    public override IReadOnlyList<CorePoint> Vertices => new[] { Corner(XMin, YMin), Corner(XMin, YMax), Corner(XMax, YMax), Corner(XMax, YMin) };
    internal override bool IsArea => true;
    internal override CoreGeometry With(IEnumerable<CorePoint> vertices, CoreSpatialReference spatialReference) => CoreGeometryEngine.Extent(vertices, spatialReference);
    private CorePoint Corner(double x, double y) => new CorePoint(x, y, double.NaN, SpatialReference);
}

internal sealed record CoreProximityResult(CorePoint Coordinate, double Distance);

internal static class CoreGeometryEngine
{
    internal const double EarthRadius = 6378137.0;
    internal const double MetersPerDegree = Math.PI * EarthRadius / 180.0;
    private const double MaxMercatorLatitude = 85.0511287798066;

    // A geometry without a spatial reference is taken to be in the requested one.
    public static CoreGeometry Project(CoreGeometry geometry, CoreSpatialReference spatialReference)
    {
        var from = geometry?.SpatialReference;
        if (from == null || spatialReference == null || from.IsEqual(spatialReference))
            return geometry;
        Func<CorePoint, CorePoint> transform;
        // Only these two directions are handled, with no datum transformation, while the SDK's
        // engine projects between the many coordinate systems it supports.
        if (from.IsGeographic && spatialReference.IsWebMercator)
            transform = p => new CorePoint(p.X * MetersPerDegree, EarthRadius * Math.Log(Math.Tan(Math.PI / 4 + Math.Clamp(p.Y, -MaxMercatorLatitude, MaxMercatorLatitude) * Math.PI / 360)), p.Z);
        else if (from.IsWebMercator && spatialReference.IsGeographic)
            transform = p => new CorePoint(p.X / MetersPerDegree, (2 * Math.Atan(Math.Exp(p.Y / EarthRadius)) - Math.PI / 2) * 180 / Math.PI, p.Z);
        else
            throw new NotSupportedException($"Projection from {from.Wkid} to {spatialReference.Wkid} is not supported.");
        return geometry.With(geometry.Vertices.Select(transform), spatialReference);
    }

    public static CoreEnvelope Extent(IEnumerable<CorePoint> vertices, CoreSpatialReference spatialReference)
    {
        var v = vertices.ToList();
        return v.Count == 0 ? new CoreEnvelope(double.NaN, double.NaN, double.NaN, double.NaN, spatialReference)
            : new CoreEnvelope(v.Min(p => p.X), v.Min(p => p.Y), v.Max(p => p.X), v.Max(p => p.Y), spatialReference);
    }

    public static bool Within(CoreGeometry inner, CoreGeometry outer)
    {
        // This stub tests only the inner geometry's vertices, counting a vertex on the outer
        // boundary as inside, whereas the SDK's Within relates the whole geometries.
        return !inner.IsEmpty && !outer.IsEmpty && inner.Vertices.All(v => NearestCoordinate(outer, v.X, v.Y).Distance == 0);
    }

    // The point itself inside an area, else the nearest point of the line work (or of the vertices).
    public static CoreProximityResult NearestCoordinate(CoreGeometry geometry, double x, double y)
    {
        if (geometry.IsEmpty)
            return null;
        if (geometry.IsArea && Contains(geometry, x, y))
            return new CoreProximityResult(new CorePoint(x, y, double.NaN, geometry.SpatialReference), 0);
        var v = geometry.Vertices;
        if (!geometry.HasSegments || v.Count < 2)
            return NearestVertex(geometry, x, y);
        CoreProximityResult best = null;
        for (int i = 0; i < (geometry.IsArea ? v.Count : v.Count - 1); i++)
        {
            CorePoint a = v[i], b = v[(i + 1) % v.Count];
            double dx = b.X - a.X, dy = b.Y - a.Y, lengthSquared = dx * dx + dy * dy;
            double t = lengthSquared == 0 ? 0 : Math.Clamp(((x - a.X) * dx + (y - a.Y) * dy) / lengthSquared, 0, 1);
            var candidate = new CorePoint(a.X + t * dx, a.Y + t * dy, double.NaN, geometry.SpatialReference);
            double d = Math.Sqrt(Math.Pow(x - candidate.X, 2) + Math.Pow(y - candidate.Y, 2));
            if (best == null || d < best.Distance)
                best = new CoreProximityResult(candidate, d);
        }
        return best;
    }

    public static CoreProximityResult NearestVertex(CoreGeometry geometry, double x, double y) => geometry.IsEmpty ? null : geometry.Vertices
        .Select(p => new CoreProximityResult(new CorePoint(p.X, p.Y, p.Z, geometry.SpatialReference), Math.Sqrt(Math.Pow(x - p.X, 2) + Math.Pow(y - p.Y, 2))))
        .OrderBy(r => r.Distance).First();

    // Even-odd test of the area's ring.
    private static bool Contains(CoreGeometry area, double x, double y)
    {
        var v = area.Vertices;
        bool inside = false;
        for (int i = 0, j = v.Count - 1; i < v.Count; j = i++)
        {
            if ((v[i].Y > y) != (v[j].Y > y) && x < (v[j].X - v[i].X) * (y - v[i].Y) / (v[j].Y - v[i].Y) + v[i].X)
                inside = !inside;
        }
        return inside;
    }
}
