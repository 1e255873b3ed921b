using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Esri.ArcGISRuntime.Geometry;
using RuntimeCoreNet.GeneratedWrappers;

namespace Esri.ArcGISRuntime.Mapping
{
    public class Map
    {
        public Map() : this(SpatialReferences.WebMercator)
        {
        }

        public Map(SpatialReference spatialReference)
        {
            CoreMap = new CoreMap(spatialReference?.CoreSpatialReference);
            OperationalLayers = new LayerCollection(CoreMap.OperationalLayers);
        }

        internal CoreMap CoreMap { get; }

        public LayerCollection OperationalLayers { get; }

        public IEnumerable<Layer> AllLayers => OperationalLayers.ToList();

        public SpatialReference SpatialReference => SpatialReference.CreateFromCore(CoreMap.SpatialReference);

        // Loaded once loaded or shown in a view.
        public LoadStatus LoadStatus => CoreMap.LoadStatus;

        public Task LoadAsync()
        {
            CoreMap.Load();
            return Task.CompletedTask;
        }
    }

    // A scene is in WGS84.
    public class Scene
    {
        public Scene()
        {
            CoreScene = new CoreScene();
            OperationalLayers = new LayerCollection(CoreScene.OperationalLayers);
        }

        internal CoreScene CoreScene { get; }

        public LayerCollection OperationalLayers { get; }

        public IEnumerable<Layer> AllLayers => OperationalLayers.ToList();

        public SpatialReference SpatialReference => SpatialReference.CreateFromCore(CoreScene.SpatialReference);

        public LoadStatus LoadStatus => CoreScene.LoadStatus;

        public Task LoadAsync()
        {
            CoreScene.Load();
            return Task.CompletedTask;
        }
    }
}
