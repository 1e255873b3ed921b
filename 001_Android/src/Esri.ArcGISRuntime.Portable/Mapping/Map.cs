using System.Collections.Generic;
using System.Linq;
using Esri.ArcGISRuntime.Geometry;
using RuntimeCoreNet.GeneratedWrappers;

namespace Esri.ArcGISRuntime.Mapping
{
    // What a map and a scene share: their layers, kept in the core's model.
    public abstract class GeoModel
    {
        private protected GeoModel(CoreGeoModel coreGeoModel)
        {
            CoreGeoModel = coreGeoModel;
            OperationalLayers = new LayerCollection(coreGeoModel.OperationalLayers);
        }

        internal CoreGeoModel CoreGeoModel { get; }

        public LayerCollection OperationalLayers { get; }

        public IEnumerable<Layer> AllLayers => OperationalLayers.ToList();
    }

    public class Map : GeoModel
    {
        public Map() : this(SpatialReferences.WebMercator)
        {
        }

        public Map(SpatialReference spatialReference) : base(new CoreMap(spatialReference?.CoreSpatialReference))
        {
        }

        internal CoreMap CoreMap => (CoreMap)CoreGeoModel;

        // Loaded once shown in a view.
        public LoadStatus LoadStatus => CoreMap.LoadStatus;
    }

    // A scene is in WGS84.
    public class Scene : GeoModel
    {
        public Scene() : base(new CoreScene())
        {
        }

        internal CoreScene CoreScene => (CoreScene)CoreGeoModel;
    }
}
