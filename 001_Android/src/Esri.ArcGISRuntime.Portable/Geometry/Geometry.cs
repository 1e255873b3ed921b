/*
 * Wraps core geometries in SDK types. Each Geometry holds one core geometry and reads its values
 * from it, and CreateFromCore maps a core object back to the matching wrapper class. Multi-vertex
 * geometries take their spatial reference from their first point. SpatialReference wrappers are
 * registered in CoreWrappers, so a core reference that is handed back yields the same SDK
 * instance. GeometryEngine passes core geometries to the core engine and projects an input into
 * the other's spatial reference before comparing or measuring.
 */
using System.Collections.Generic;
using System.Linq;
using Esri.ArcGISRuntime.Internal;
using RuntimeCoreNet.GeneratedWrappers;

namespace Esri.ArcGISRuntime.Geometry
{
    public enum GeometryType
    {
        Point = 1,
        Envelope = 2,
        Polyline = 3,
        Multipoint = 5,
    }

    public abstract class Geometry
    {
        private protected Geometry(CoreGeometry coreGeometry)
        {
            CoreGeometry = coreGeometry;
        }

        internal CoreGeometry CoreGeometry { get; }

        /// <summary>
        /// Through CreateFromCore this returns the wrapper that was built with the reference; for
        /// example, a geometry made with SpatialReferences.Wgs84 hands back that same instance. A
        /// null core reference gives null.
        /// </summary>
        public SpatialReference SpatialReference => SpatialReference.CreateFromCore(CoreGeometry.SpatialReference);

        public bool IsEmpty => CoreGeometry.IsEmpty;

        /// <summary>
        /// The extent is computed from the vertices on each read, giving a new Envelope every time.
        /// </summary>
        public Envelope Extent => new Envelope(CoreGeometryEngine.Extent(CoreGeometry.Vertices, CoreGeometry.SpatialReference));

        /// <summary>
        /// A null core geometry, or a core type not listed here, yields null.
        /// </summary>
        internal static Geometry CreateFromCore(CoreGeometry coreGeometry) => coreGeometry switch
        {
            CorePoint point => new MapPoint(point),
            CoreEnvelope envelope => new Envelope(envelope),
            CorePolygon polygon => new Polygon(polygon),
            CorePolyline polyline => new Polyline(polyline),
            CoreMultipoint multipoint => new Multipoint(multipoint),
            _ => null,
        };

        // The spatial reference of a multi-vertex geometry is that of its first point.
        private protected static CoreSpatialReference SpatialReferenceOf(IEnumerable<MapPoint> points) => points.FirstOrDefault()?.CoreGeometry.SpatialReference;
    }

    public sealed class MapPoint : Geometry
    {
        /// <summary>
        /// Gives a point with no spatial reference and no Z; Z is NaN.
        /// </summary>
        public MapPoint(double x, double y) : this(x, y, null)
        {
        }

        public MapPoint(double x, double y, SpatialReference spatialReference) : this(x, y, double.NaN, spatialReference)
        {
        }

        public MapPoint(double x, double y, double z, SpatialReference spatialReference) : base(new CorePoint(x, y, z, spatialReference?.CoreSpatialReference))
        {
        }

        internal MapPoint(CorePoint corePoint) : base(corePoint)
        {
        }

        internal CorePoint CorePoint => (CorePoint)CoreGeometry;

        public double X => CorePoint.X;

        public double Y => CorePoint.Y;

        public double Z => CorePoint.Z;

        public bool HasZ => CorePoint.HasZ;

        internal static MapPoint CreateFromCore(CorePoint corePoint) => corePoint == null ? null : new MapPoint(corePoint);

        /// <summary>
        /// When hasZ is false, a point carrying Z is rebuilt without it; for example, core (1, 2,
        /// 5) gives a MapPoint at (1, 2) with Z NaN. Otherwise the core point is wrapped as is.
        /// </summary>
        internal static MapPoint CreateFromCore(CorePoint corePoint, bool hasZ) => corePoint == null ? null
            : hasZ || !corePoint.HasZ ? new MapPoint(corePoint) : new MapPoint(new CorePoint(corePoint.X, corePoint.Y, double.NaN, corePoint.SpatialReference));
    }

    public sealed class Envelope : Geometry
    {
        public Envelope(double xMin, double yMin, double xMax, double yMax, SpatialReference spatialReference)
            : base(new CoreEnvelope(xMin, yMin, xMax, yMax, spatialReference?.CoreSpatialReference))
        {
        }

        internal Envelope(CoreEnvelope coreEnvelope) : base(coreEnvelope)
        {
        }

        public double XMin => ((CoreEnvelope)CoreGeometry).XMin;

        public double YMin => ((CoreEnvelope)CoreGeometry).YMin;

        public double XMax => ((CoreEnvelope)CoreGeometry).XMax;

        public double YMax => ((CoreEnvelope)CoreGeometry).YMax;
    }

    public sealed class Polygon : Geometry
    {
        /// <summary>
        /// The spatial reference comes from the first point; an empty sequence gives a null spatial
        /// reference.
        /// </summary>
        public Polygon(IEnumerable<MapPoint> points)
            : base(new CorePolygon(points.Select(p => p.CorePoint), SpatialReferenceOf(points)))
        {
        }

        internal Polygon(CorePolygon corePolygon) : base(corePolygon)
        {
        }

        internal static Polygon CreateFromCore(CorePolygon corePolygon) => corePolygon == null ? null : new Polygon(corePolygon);
    }

    public sealed class Polyline : Geometry
    {
        public Polyline(IEnumerable<MapPoint> points)
            : base(new CorePolyline(points.Select(p => p.CorePoint), SpatialReferenceOf(points)))
        {
        }

        internal Polyline(CorePolyline corePolyline) : base(corePolyline)
        {
        }
    }

    public sealed class Multipoint : Geometry
    {
        public Multipoint(IEnumerable<MapPoint> points)
            : base(new CoreMultipoint(points.Select(p => p.CorePoint), SpatialReferenceOf(points)))
        {
        }

        internal Multipoint(CoreMultipoint coreMultipoint) : base(coreMultipoint)
        {
        }
    }

    public sealed class SpatialReference
    {
        public SpatialReference(int wkid) : this(new CoreSpatialReference(wkid))
        {
        }

        private SpatialReference(CoreSpatialReference coreSpatialReference)
        {
            CoreSpatialReference = coreSpatialReference;
            // Registering makes CreateFromCore return this instance for the core reference.
            CoreWrappers.Register(coreSpatialReference, this);
        }

        internal CoreSpatialReference CoreSpatialReference { get; }

        public int Wkid => CoreSpatialReference.Wkid;

        /// <summary>
        /// Returns false for null; otherwise the core decides equality.
        /// </summary>
        public bool IsEqual(SpatialReference spatialReference) => spatialReference != null && CoreSpatialReference.IsEqual(spatialReference.CoreSpatialReference);

        internal static SpatialReference CreateFromCore(CoreSpatialReference coreSpatialReference) =>
            CoreWrappers.GetOrCreate(coreSpatialReference, c => new SpatialReference(c));
    }

    public static class SpatialReferences
    {
        /// <summary>
        /// Built once, so each use shares this instance and its core reference.
        /// </summary>
        public static SpatialReference Wgs84 { get; } = new SpatialReference(4326);

        public static SpatialReference WebMercator { get; } = new SpatialReference(3857);
    }

    public sealed class ProximityResult
    {
        internal ProximityResult(MapPoint coordinate)
        {
            Coordinate = coordinate;
        }

        public MapPoint Coordinate { get; }
    }

    // Planar operations; projection between WGS84 and Web Mercator.
    public static class GeometryEngine
    {
        /// <summary>
        /// The result is a new wrapper, chosen by CreateFromCore from the core result's type.
        /// </summary>
        public static Geometry Project(Geometry geometry, SpatialReference outputSpatialReference) =>
            Geometry.CreateFromCore(CoreGeometryEngine.Project(geometry.CoreGeometry, outputSpatialReference.CoreSpatialReference));

        /// <summary>
        /// geometry2 is first projected into geometry1's spatial reference, so a WGS84 input and a
        /// Web Mercator input can be compared.
        /// </summary>
        public static bool Within(Geometry geometry1, Geometry geometry2) =>
            CoreGeometryEngine.Within(geometry1.CoreGeometry, CoreGeometryEngine.Project(geometry2.CoreGeometry, geometry1.CoreGeometry.SpatialReference));

        /// <summary>
        /// The point is projected into the geometry's spatial reference before its X and Y are
        /// passed on; a null core result gives null.
        /// </summary>
        public static ProximityResult NearestCoordinate(Geometry geometry, MapPoint point) =>
            Result(CoreGeometryEngine.NearestCoordinate(geometry.CoreGeometry, Point(point, geometry).X, Point(point, geometry).Y));

        public static ProximityResult NearestVertex(Geometry geometry, MapPoint point) =>
            Result(CoreGeometryEngine.NearestVertex(geometry.CoreGeometry, Point(point, geometry).X, Point(point, geometry).Y));

        /// <summary>
        /// The cast relies on a projected point coming back as a core point.
        /// </summary>
        private static CorePoint Point(MapPoint point, Geometry geometry) => (CorePoint)CoreGeometryEngine.Project(point.CorePoint, geometry.CoreGeometry.SpatialReference);

        private static ProximityResult Result(CoreProximityResult result) => result == null ? null : new ProximityResult(MapPoint.CreateFromCore(result.Coordinate));
    }
}
