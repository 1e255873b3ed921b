using Android.App;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.UI.Controls;
using Xunit;

namespace Tests.GeoViews
{
    public class RenderingTests
    {
        [Fact]
        public void MapViewWithAMapDrawsToCompletion()
            => Assert.Equal(DrawStatus.Completed, Host.Drawn(new MapView(Application.Context) { Map = new Map() }).DrawStatus);

        [Fact]
        public void SceneViewWithASceneDrawsToCompletion()
            => Assert.Equal(DrawStatus.Completed, Host.Drawn(new SceneView(Application.Context) { Scene = new Scene() }).DrawStatus);
    }
}
