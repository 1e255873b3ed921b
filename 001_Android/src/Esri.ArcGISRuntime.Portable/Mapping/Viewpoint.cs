/*
 * Builds viewpoints, bookmarks and cameras as thin wrappers over core objects. A viewpoint is
 * either a center with a scale and rotation, or a bounding geometry with a NaN scale. The
 * latitude/longitude constructors build WGS84 points with longitude as X. Wrappers made from core
 * objects are new on each CreateFromCore.
 */
using Esri.ArcGISRuntime.Geometry;
using RuntimeCoreNet.GeneratedWrappers;

namespace Esri.ArcGISRuntime.Mapping
{
    public enum ViewpointType
    {
        CenterAndScale = 0,
        BoundingGeometry = 1,
    }

    public class Viewpoint
    {
        /// <summary>
        /// Rotation defaults to 0.
        /// </summary>
        public Viewpoint(MapPoint center, double scale) : this(center, scale, 0)
        {
        }

        public Viewpoint(MapPoint center, double scale, double rotation) : this(new CoreViewpoint(center.CorePoint, scale, rotation))
        {
        }

        /// <summary>
        /// The arguments come as latitude then longitude, but the point takes longitude as X and
        /// latitude as Y. For example, (34, -118, 5000) centers on X -118, Y 34 in WGS84.
        /// </summary>
        public Viewpoint(double latitude, double longitude, double scale) : this(new MapPoint(longitude, latitude, SpatialReferences.Wgs84), scale)
        {
        }

        /// <summary>
        /// Scale is NaN and rotation is 0, so the viewpoint frames the geometry.
        /// </summary>
        public Viewpoint(Geometry.Geometry targetExtent) : this(new CoreViewpoint(targetExtent.CoreGeometry, double.NaN, 0))
        {
        }

        private Viewpoint(CoreViewpoint coreViewpoint)
        {
            CoreViewpoint = coreViewpoint;
        }

        internal CoreViewpoint CoreViewpoint { get; }

        /// <summary>
        /// Builds a new wrapper on each read, so two reads give different instances.
        /// </summary>
        public Geometry.Geometry TargetGeometry => Geometry.Geometry.CreateFromCore(CoreViewpoint.TargetGeometry);

        // NaN for a bounding-geometry viewpoint.
        public double TargetScale => CoreViewpoint.TargetScale;

        internal static Viewpoint CreateFromCore(CoreViewpoint coreViewpoint) => coreViewpoint == null ? null : new Viewpoint(coreViewpoint);
    }

    public class Bookmark
    {
        public Bookmark(string name, Viewpoint viewpoint)
        {
            // The name and the viewpoint's core object go into the core bookmark.
            CoreBookmark = new CoreBookmark(name, viewpoint.CoreViewpoint);
        }

        internal CoreBookmark CoreBookmark { get; }
    }

    // A camera over a scene: heading clockwise from north, pitch from straight down (0) to the horizon (90).
    public sealed class Camera
    {
        public Camera(double latitude, double longitude, double altitude, double heading, double pitch, double roll)
            : this(new CoreCamera(new MapPoint(longitude, latitude, altitude, SpatialReferences.Wgs84).CorePoint, heading, pitch, roll))
        {
        }

        private Camera(CoreCamera coreCamera)
        {
            CoreCamera = coreCamera;
        }

        internal CoreCamera CoreCamera { get; }

        /// <summary>
        /// Returns a new MapPoint on each read, or null when the core camera has no location.
        /// </summary>
        public MapPoint Location => MapPoint.CreateFromCore(CoreCamera.Location);

        public double Heading => CoreCamera.Heading;

        public double Pitch => CoreCamera.Pitch;

        internal static Camera CreateFromCore(CoreCamera coreCamera) => coreCamera == null ? null : new Camera(coreCamera);
    }
}
