using Android.App;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.UI.Controls;
using Xunit;

namespace Tests.GeoView
{
    public class RenderingTests
    {
        [Fact]
        public void MapViewWithAMapDrawsToCompletion()
        {
            var view = new MapView(Application.Context) { Map = new Map() };
            var completed = false;
            view.DrawStatusChanged += (s, e) => completed |= e.Status == DrawStatus.Completed;
            Host.LayOut(view);
            Host.WaitUntil(() => completed, "the map view has drawn");
            Assert.Equal(DrawStatus.Completed, view.DrawStatus);
        }

        [Fact]
        public void SceneViewWithASceneDrawsToCompletion()
        {
            var view = new SceneView(Application.Context) { Scene = new Scene() };
            var completed = false;
            view.DrawStatusChanged += (s, e) => completed |= e.Status == DrawStatus.Completed;
            Host.LayOut(view);
            Host.WaitUntil(() => completed, "the scene view has drawn");
            Assert.Equal(DrawStatus.Completed, view.DrawStatus);
        }
    }
}
