/*
 * Each test builds a MapView through Views.Drawn, which lays it out at 800 by 600 and waits for a
 * completed draw, then acts on it as an app or a user would: touches through the Host helpers,
 * awaited viewpoint, identify and export calls, collection edits or lifecycle calls. Results are
 * checked through the public API, through Views' geometry and screen assertions, or through
 * Host.Core and Host.Internal, which read the core view and the renderer by reflection.
 * FrameListener collects FrameMetrics events from every view in the process and filters them by
 * the core view's handle. ManualMapView exposes RenderFrame, so a test can draw a frame on demand.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.Tracing;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.UI.Controls;
using Xunit;

namespace Tests.MapViewJobs
{
    // One test per MapView job, through the view as an app uses it.
    public class MapViewJobTests
    {
        [Fact]
        public void ShowsAMapOnceLaidOut()
        {
            // Attributes is an empty attribute set, so this goes through the constructor that
            // takes attributes, with none given.
            using var view = Host.Drawn(new MapView(Application.Context, new Attributes()) { Map = new Map() });

            // The core view got the view's size: its visible area spans the view.
            var extent = view.VisibleArea.Extent;
            // The extent's top-left corner (XMin, YMax) must land on screen (0, 0) and its
            // bottom-right corner on (800, 600), because screen y grows downward while map y grows
            // upward.
            Views.AtScreen(view, new MapPoint(extent.XMin, extent.YMax, extent.SpatialReference), 0, 0);
            Views.AtScreen(view, new MapPoint(extent.XMax, extent.YMin, extent.SpatialReference), 800, 600);
        }

        [Fact]
        public void ManualRenderingDrawsOnlyOnRenderFrameWhileOtherViewsReportFrameMetrics()
        {
            // The listener is created before any view, so it records their frames from the start.
            using var frames = new FrameListener();
            using var automatic = Views.Drawn();
            using var manual = new ManualMapView { Map = new Map() };
            Host.LayOut(manual);
            // Host.Drawn can't be used here, because a manual view never reports a completed draw
            // until Render is called; a non-null VisibleArea is taken as the sign that it has a
            // surface and a size.
            Host.WaitUntil(() => manual.VisibleArea != null, "the manual view has its surface and size");

            // Counting the automatic view's frames shows the render loop is still pulsing, so the
            // manual view stays InProgress because it is never drawn, not because the loop has
            // stalled.
            var seen = frames.Of(automatic).Count;
            Host.WaitUntil(() => frames.Of(automatic).Count > seen + 5, "the automatic view pulsed five more frames");
            Assert.Equal(DrawStatus.InProgress, manual.DrawStatus);
            Assert.Empty(frames.Of(manual));
            // Tuple fields come from FrameListener's payload order; at least one frame must have
            // its render span inside its pulse span.
            Assert.Contains(frames.Of(automatic), f => f.PulseBegin <= f.RenderBegin && f.RenderBegin <= f.RenderEnd && f.RenderEnd <= f.PulseEnd);

            manual.Render();
            Host.WaitUntil(() => manual.DrawStatus == DrawStatus.Completed, "RenderFrame drew the manual view");
        }

        [Fact]
        public void TouchGesturesRaiseEventsAndNavigate()
        {
            using var view = Views.Drawn();
            GeoViewInputEventArgs tapped = null, doubleTapped = null;
            // Each handler keeps only the last event's arguments; null means the event hasn't come
            // yet.
            view.GeoViewTapped += (s, e) => tapped = e;
            view.GeoViewDoubleTapped += (s, e) => doubleTapped = e;

            var expected = view.ScreenToLocation(new PointF(100, 150));
            Host.Tap(view, 100, 150);
            // The tapped event arrives after Tap returns, so the test polls for it.
            Host.WaitUntil(() => tapped != null, "the tap is confirmed");
            Assert.Equal((100f, 150f), (tapped.Position.X, tapped.Position.Y));
            Views.Near(expected, tapped.Location);

            // A double tap zooms in by the zoom factor around the point.
            view.InteractionOptions = new MapViewInteractionOptions { ZoomFactor = 4 };
            var scale = view.MapScale;
            var at = view.ScreenToLocation(new PointF(200, 150));
            // The assertions follow DoubleTap directly, so they expect the zoom to be applied by
            // the time the touches are dispatched. With ZoomFactor 4, a scale of 1:100,000 becomes
            // 1:25,000.
            Host.DoubleTap(view, 200, 150);
            Assert.Equal((200f, 150f), (doubleTapped.Position.X, doubleTapped.Position.Y));
            Assert.Equal(scale / 4, view.MapScale, 6);
            // The location under the double tap stays under it.
            Views.AtScreen(view, at, 200, 150);

            // A drag pans by its distance.
            at = view.ScreenToLocation(new PointF(400, 300));
            // Ten moves 100 ms apart shift the map by (100, 50), so what was at (400, 300) ends up
            // at (500, 350).
            Host.Drag(view, (400, 300), (500, 350));
            Views.AtScreen(view, at, 500, 350);

            // A double tap followed by a drag down zooms in around where it started.
            scale = view.MapScale;
            at = view.ScreenToLocation(new PointF(300, 200));
            Host.Tap(view, 300, 200);
            // The drag starts right after the tap, so the two read as a double tap and then a
            // drag. Dragging 100 down must zoom in by a factor between 1.1 and 2, keeping the
            // starting point fixed.
            Host.Drag(view, (300, 200), (300, 300));
            Assert.InRange(view.MapScale, scale / 2, scale / 1.1);
            Views.AtScreen(view, at, 300, 200);

            // A two-finger tap zooms out by the zoom factor.
            scale = view.MapScale;
            // With steps 0 no moves are sent: both fingers go down and lift at the same
            // timestamps, which makes a two-finger tap that zooms out four times.
            Host.TwoFingerTap(view, (300, 300), (500, 300));
            Assert.Equal(scale * 4, view.MapScale, 6);

            // Fingers spreading apart zoom in around their focus.
            scale = view.MapScale;
            at = view.ScreenToLocation(new PointF(400, 300));
            // The fingers go from 400 to 600 apart, at most a 1.5 times zoom, so the range allows
            // for part of the spread being used up before the pinch starts. The midpoint (400,
            // 300) stays fixed.
            Host.TwoFingers(view, ((200, 300), (600, 300)), ((100, 300), (700, 300)));
            Assert.InRange(view.MapScale, scale / 1.5, scale / 1.1);
            Views.AtScreen(view, at, 400, 300);
        }

        [Fact]
        public async Task SetsAndReportsTheViewpoint()
        {
            using var view = Views.Drawn();
            var changed = Host.PropertyChanges(view);
            int viewpointChanged = 0, navigationCompleted = 0;
            view.ViewpointChanged += (s, e) => viewpointChanged++;
            view.NavigationCompleted += (s, e) => navigationCompleted++;

            var paris = new MapPoint(2.35, 48.86, SpatialReferences.Wgs84);
            await view.SetViewpointCenterAsync(paris, 1_000_000);
            Assert.Equal(1_000_000, view.MapScale);
            Assert.True(view.SpatialReference.IsEqual(SpatialReferences.WebMercator));
            // (400, 300) is the centre of the 800 by 600 view.
            Views.AtScreen(view, paris, 400, 300);
            Views.Near(GeometryEngine.Project(paris, view.SpatialReference), view.GetCurrentViewpoint(ViewpointType.CenterAndScale).TargetGeometry);
            // The events and property changes may arrive after the awaited task ends, so they are
            // polled. Exactly one navigation completed is expected at this point.
            Host.WaitUntil(() => viewpointChanged > 0 && navigationCompleted == 1 && changed.Contains("MapScale") && changed.Contains("VisibleArea"),
                "the viewpoint change is reported");

            // Screen and map conversions are each other's inverse; a DIP is two pixels on this device.
            var corner = view.ScreenToLocation(new PointF(100, 50));
            Views.AtScreen(view, corner, 100, 50);
            // This runs before the rotation is set, so a horizontal screen offset maps purely to
            // X. The points are 100 pixels apart, which is 50 DIPs, so X differs by 50 ×
            // UnitsPerPixel.
            Assert.Equal(50 * view.UnitsPerPixel, view.ScreenToLocation(new PointF(200, 50)).X - corner.X, 6);

            await view.SetViewpointRotationAsync(30);
            Assert.Equal(30, view.MapRotation, 9);
            Host.WaitUntil(() => changed.Contains("MapRotation") && navigationCompleted == 2, "the rotation is reported");
            var bounds = view.GetCurrentViewpoint(ViewpointType.BoundingGeometry).TargetGeometry.Extent;
            var visible = view.VisibleArea.Extent;
            // At a 30° rotation, the bounding geometry's extent must still equal the visible
            // area's extent.
            Assert.Equal((visible.XMin, visible.YMin, visible.XMax, visible.YMax), (bounds.XMin, bounds.YMin, bounds.XMax, bounds.YMax));

            // A user's drag navigates until the finger lifts.
            var start = SystemClock.UptimeMillis();
            // With lift false the finger stays down, so the view stays navigating until the Up
            // below. Up is sent at start+1000, after the drag's ten 100 ms moves.
            Host.Drag(view, (400, 300), (450, 300), lift: false);
            Host.WaitUntil(() => view.IsNavigating && changed.Contains("IsNavigating"), "the drag navigates");
            Host.Touch(view, MotionEventActions.Up, start, start + 1000, (450, 300));
            Host.WaitUntil(() => !view.IsNavigating && navigationCompleted == 3, "the drag completed");
        }

        [Fact]
        public async Task IdentifiesWhatLiesWithinTheTolerance()
        {
            var table = new FeatureCollectionTable();
            var layer = new FeatureLayer(table);
            var map = new Map();
            map.OperationalLayers.Add(layer);
            using var view = Views.Drawn(map);
            var overlay = new GraphicsOverlay();
            view.GraphicsOverlays.Add(overlay);
            // Places a graphic at a screen point by converting it through the current view, so its
            // screen offsets are known exactly.
            Graphic Add(float x, float y)
            {
                var graphic = new Graphic(view.ScreenToLocation(new PointF(x, y)));
                overlay.Graphics.Add(graphic);
                return graphic;
            }
            // Graphics sit at offsets 0 and 6 from the identify point, plus one far away; the
            // features sit 4 to the left and 4 to the right.
            Graphic near = Add(400, 300), nextTo = Add(406, 300);
            Add(100, 100);
            Feature left = table.CreateFeature(null, view.ScreenToLocation(new PointF(396, 300))), right = table.CreateFeature(null, view.ScreenToLocation(new PointF(404, 300)));
            await table.AddFeatureAsync(left);
            await table.AddFeatureAsync(right);
            var at = new PointF(400, 300);

            // A tolerance of 10 catches both nearby graphics, nearest first. A tolerance of 3
            // leaves only the one at the point, and a maximum of 1 result does the same.
            Assert.Equal(new[] { near, nextTo }, (await view.IdentifyGraphicsOverlayAsync(overlay, at, 10, false)).Graphics);
            Assert.Equal(new[] { near }, (await view.IdentifyGraphicsOverlayAsync(overlay, at, 3, false)).Graphics);
            Assert.Equal(new[] { near }, (await view.IdentifyGraphicsOverlayAsync(overlay, at, 10, false, 1)).Graphics);
            Assert.Same(overlay, Assert.Single(await view.IdentifyGraphicsOverlaysAsync(at, 10, false)).GraphicsOverlay);
            Assert.Single(Assert.Single(await view.IdentifyGraphicsOverlaysAsync(at, 10, false, 1)).Graphics);

            // Removing and replacing graphics and overlays reach what is identified.
            overlay.Graphics.Remove(near);
            // After the removal the collection holds nextTo and the far graphic; setting index 0
            // replaces nextTo with near, so only near is found.
            overlay.Graphics[0] = near;
            Assert.Equal(new[] { near }, (await view.IdentifyGraphicsOverlayAsync(overlay, at, 10, false)).Graphics);
            view.GraphicsOverlays.Remove(overlay);
            Assert.Empty(await view.IdentifyGraphicsOverlaysAsync(at, 10, false));
            view.GraphicsOverlays.Add(new GraphicsOverlay());
            // Setting index 0 replaces the empty overlay just added with the original one.
            view.GraphicsOverlays[0] = overlay;
            Assert.Same(overlay, Assert.Single(await view.IdentifyGraphicsOverlaysAsync(at, 10, false)).GraphicsOverlay);

            var result = await view.IdentifyLayerAsync(layer, at, 10, false);
            Assert.Same(layer, result.LayerContent);
            // A tolerance of 10 reaches both features at distance 4, left before right; a
            // tolerance of 3 reaches neither.
            Assert.Equal(new[] { left, right }, result.GeoElements);
            Assert.Empty((await view.IdentifyLayerAsync(layer, at, 3, false, default(System.Threading.CancellationToken))).GeoElements);
            Assert.Equal(new[] { left }, (await view.IdentifyLayerAsync(layer, at, 10, false, 1)).GeoElements);
            // A maximum of 5 exceeds the two features there, so both come back.
            Assert.Equal(2, (await view.IdentifyLayerAsync(layer, at, 10, false, 5, default)).GeoElements.Count);
            Assert.Same(layer, Assert.Single(await view.IdentifyLayersAsync(at, 10, false)).LayerContent);
            Assert.Empty(await view.IdentifyLayersAsync(at, 3, false, default(System.Threading.CancellationToken)));
            Assert.Single(Assert.Single(await view.IdentifyLayersAsync(at, 10, false, 1)).GeoElements);
            Assert.Equal(2, Assert.Single(await view.IdentifyLayersAsync(at, 10, false, 2, default)).GeoElements.Count);

            // The token is cancelled from the start; ThrowsAnyAsync also accepts derived
            // exceptions such as TaskCanceledException.
            var cancelled = new System.Threading.CancellationToken(true);
            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => view.IdentifyLayerAsync(layer, at, 10, false, cancelled));
            await Assert.ThrowsAnyAsync<OperationCanceledException>(() => view.IdentifyLayersAsync(at, 10, false, 1, cancelled));
        }

        [Fact]
        public async Task ExportsTheViewAndConvertsImages()
        {
            using var view = Views.Drawn();
            // The grid colour is set before the export, and the bottom-right pixel (799, 599) is
            // expected to show it.
            view.BackgroundGrid.Color = System.Drawing.Color.FromArgb(255, 10, 20, 30);
            var image = await view.ExportImageAsync();
            Assert.Equal((800, 600), (image.Width, image.Height));
            var bitmap = await image.ToImageSourceAsync();
            Assert.Equal((800, 600), (bitmap.Width, bitmap.Height));
            Assert.Equal(Color.Rgb(10, 20, 30).ToArgb(), bitmap.GetPixel(799, 599));

            var source = Bitmap.CreateBitmap(3, 2, Bitmap.Config.Argb8888);
            for (var x = 0; x < 3; x++)
            {
                for (var y = 0; y < 2; y++)
                {
                    // Every channel stays between 0 and 250; the pixel at (2, 1), for example, is
                    // (160, 200, 70). The round trip below must return each pixel unchanged.
                    source.SetPixel(x, y, Color.Rgb(80 * x, 200 * y, 250 - 40 * x - 100 * y));
                }
            }
            var back = await (await source.ToRuntimeImageAsync()).ToImageSourceAsync();
            for (var x = 0; x < 3; x++)
            {
                for (var y = 0; y < 2; y++)
                {
                    Assert.Equal(source.GetPixel(x, y), back.GetPixel(x, y));
                }
            }
        }

        [Fact]
        public void AttributionBarShowsTheMapsSourcesAndTakesItsHeightFromTheInsets()
        {
            var map = new Map();
            var layer = new FeatureLayer(new FeatureCollectionTable()) { Attribution = "Map data from the first survey of the coast, with corrections" };
            map.OperationalLayers.Add(layer);
            map.OperationalLayers.Add(new FeatureLayer(new FeatureCollectionTable()) { Attribution = "Soundings by the harbour office" });
            using var view = Views.Drawn(map);
            // Finds a TextView anywhere in the view whose text is exactly the given string, or
            // returns null.
            TextView Shown(string text) => Views.Descendants(view).OfType<TextView>().FirstOrDefault(t => t.Text == text);
            Host.WaitUntil(() => Shown(view.AttributionText) != null, "the attribution text is shown");
            var text = Shown(view.AttributionText);
            // The view joins the layers' attributions in layer order, with ", " between them.
            Assert.Equal(layer.Attribution + ", Soundings by the harbour office", view.AttributionText);

            // Tapping the text shows all of it, tapping again one line; a tap on the map collapses it.
            Host.LayOut(view);
            Assert.Equal(1, text.LineCount);
            // Inside gives a point 5 pixels in from the text's left edge at half its height, in
            // the map view's coordinates. It is recomputed for each later tap, because expanding
            // the text moves it.
            var (x, y) = Views.Inside(text, view);
            Host.Tap(view, x, y);
            Host.LayOut(view);
            Assert.True(text.LineCount > 1);
            Host.Tap(view, x, Views.Inside(text, view).Y);
            Host.LayOut(view);
            Assert.Equal(1, text.LineCount);
            Host.Tap(view, x, Views.Inside(text, view).Y);
            // The text is expanded, then a tap on the map above the bar collapses it again.
            Host.Tap(view, 400, 100);
            Host.LayOut(view);
            Assert.Equal(1, text.LineCount);

            // The insets reach the core in DIPs, the bottom one with the attribution bar's height.
            view.SetViewInsets(20, 40, 60, 80);
            // The bar is the text's grandparent; hiding the attribution hides this whole bar.
            var bar = (View)text.Parent.Parent;
            // SetViewInsets takes left, top, right, bottom in pixels, and the core gets them
            // halved as DIPs. The bottom one also gets the powered-by label's height halved: a
            // 48-pixel label makes it 40 + 24.
            Assert.Equal($"CoreInsets {{ Left = 10, Right = 30, Top = 20, Bottom = {40 + Shown("Powered by Esri").Height / 2.0} }}", Host.Core(view, "ViewInsets").ToString());
            view.IsAttributionTextVisible = false;
            Assert.Equal(ViewStates.Gone, bar.Visibility);
            // With the bar gone, the bottom inset is 80 pixels only.
            Assert.Equal("CoreInsets { Left = 10, Right = 30, Top = 20, Bottom = 40 }", Host.Core(view, "ViewInsets").ToString());
            view.IsAttributionTextVisible = true;
            Assert.Equal(ViewStates.Visible, bar.Visibility);

            // Removing and replacing layers reach the text.
            map.OperationalLayers.RemoveAt(0);
            // RemoveAt(0) leaves the second layer; setting index 0 then replaces it with the
            // first, so the text ends up naming only the first layer's source.
            map.OperationalLayers[0] = layer;
            Host.WaitUntil(() => view.AttributionText == layer.Attribution, "the text names only the remaining layer's source");
        }

        [Fact]
        public void PausingStopsDrawingAndReleasesTheDevicesResourcesAndDisposeEndsTheRenderingThread()
        {
            using var frames = new FrameListener();
            // Not in a using statement, because it is disposed explicitly at the end.
            var view = Views.Drawn();
            // The view acts as a lifecycle observer; the test calls it with no owner.
            var lifecycle = (AndroidX.Lifecycle.IDefaultLifecycleObserver)view;
            Assert.True((bool)Host.Core(view, "HasGraphicsResources"));
            lifecycle.OnPause(null);
            Assert.False((bool)Host.Core(view, "HasGraphicsResources"));
            // Changing the viewpoint asks for a redraw. The render loop keeps pulsing frames, but
            // a paused view stays InProgress.
            view.SetViewpoint(new Viewpoint(10, 10, 5_000_000));
            var seen = frames.Of(view).Count;
            Host.WaitUntil(() => frames.Of(view).Count > seen + 5, "five more frames were pulsed");
            Assert.Equal(DrawStatus.InProgress, view.DrawStatus);

            lifecycle.OnResume(null);
            Host.WaitUntil(() => view.DrawStatus == DrawStatus.Completed, "the resumed view has drawn");
            Assert.True((bool)Host.Core(view, "HasGraphicsResources"));

            // Taken out of its window and put back, a view draws on a new surface and the old EGL surface is destroyed.
            var frame = new FrameLayout(Application.Context);
            using var framed = new MapView(Application.Context) { Map = new Map() };
            frame.AddView(framed);
            Host.LayOut(frame);
            Host.WaitUntil(() => framed.DrawStatus == DrawStatus.Completed, "the framed view has drawn");
            // The renderer is read once and kept; the surface is compared by reference, so any new
            // surface object shows up.
            var framedRenderer = Host.Internal(framed, "mRenderer");
            var surface = Host.Internal(framedRenderer, "mEglSurface");
            frame.RemoveView(framed);
            frame.AddView(framed);
            Host.LayOut(frame);
            // Removing the view and adding it back must replace the EGL surface and mark the old
            // one destroyed.
            Host.WaitUntil(() => Host.Internal(framedRenderer, "mEglSurface") != surface, "the framed view has a new surface");
            Assert.True((bool)Host.Internal(surface, "Destroyed"));

            // Taken before Dispose so the renderer can still be inspected; a null mHandler marks
            // the end of the rendering thread's loop.
            var renderer = Host.Internal(view, "mRenderer");
            view.Dispose();
            Host.WaitUntil(() => Host.Internal(renderer, "mHandler") == null, "the rendering thread's loop has ended");
        }

        [Fact]
        public void WhileTheGeometryEditorRunsTapsAddVerticesAndDragsMoveThem()
        {
            using var view = Views.Drawn();
            var editor = view.GeometryEditor;
            // With a multipoint, each tap adds one vertex.
            editor.Start(GeometryType.Multipoint);
            MapPoint a = view.ScreenToLocation(new PointF(300, 300)), b = view.ScreenToLocation(new PointF(500, 200));
            Host.Tap(view, 300, 300);
            Host.WaitUntil(() => editor.Geometry != null, "the first vertex is added");
            Host.Tap(view, 500, 200);
            // The second vertex shows up as the extent growing past a's X.
            Host.WaitUntil(() => editor.Geometry?.Extent.XMax > a.X, "the second vertex is added");
            Views.Near(new Envelope(a.X, b.Y, b.X, a.Y, a.SpatialReference), editor.Geometry.Extent);

            // A drag from a vertex moves it, not the map.
            var c = view.ScreenToLocation(new PointF(550, 150));
            Host.Drag(view, (500, 200), (550, 150));
            Views.Near(new Envelope(a.X, a.Y, c.X, c.Y, a.SpatialReference), editor.Geometry.Extent);
            // c was taken at (550, 150) before the drag and still shows there, so the drag moved
            // the vertex and not the map.
            Views.AtScreen(view, c, 550, 150);

            // A drag elsewhere and two fingers still navigate.
            Host.Drag(view, (100, 500), (150, 500));
            // This drag starts away from any vertex, so it pans by 50 and c moves to x 600.
            Views.AtScreen(view, c, 600, 150);
            var scale = view.MapScale;
            Host.TwoFingers(view, ((200, 300), (600, 300)), ((100, 300), (700, 300)));
            Assert.True(view.MapScale < scale);
            // Stop returns the edited geometry; navigating did not change its vertices.
            Views.Near(new Envelope(a.X, a.Y, c.X, c.Y, a.SpatialReference), Assert.IsType<Multipoint>(editor.Stop()).Extent);
        }
    }

    // Helpers doing an app's part.
    static class Views
    {
        /// <summary>
        /// Uses a new empty map when none is given.
        /// </summary>
        public static MapView Drawn(Map map = null) => Host.Drawn(new MapView(Application.Context) { Map = map ?? new Map() });

        public static void Near(Geometry expected, Geometry actual)
        {
            Envelope e = expected.Extent, a = actual.Extent;
            Assert.True(expected.SpatialReference.IsEqual(actual.SpatialReference));
            foreach (var (x, y) in new[] { (e.XMin, a.XMin), (e.YMin, a.YMin), (e.XMax, a.XMax), (e.YMax, a.YMax) })
            {
                // The tolerance is 1e-9 of the expected value, but never below 1e-6; an X of
                // 2,000,000 is allowed 0.002.
                Assert.Equal(x, y, Math.Max(1e-6, Math.Abs(x) * 1e-9));
            }
        }

        // Where the view shows a location, to a hundredth of a pixel.
        public static void AtScreen(MapView view, MapPoint location, float x, float y)
        {
            var p = view.LocationToScreen(location);
            Assert.Equal(x, p.X, 0.01f);
            Assert.Equal(y, p.Y, 0.01f);
        }

        /// <summary>
        /// Depth-first, each child before its own descendants.
        /// </summary>
        public static IEnumerable<View> Descendants(ViewGroup group) => Enumerable.Range(0, group.ChildCount)
            .Select(group.GetChildAt).SelectMany(c => c is ViewGroup g ? new[] { c }.Concat(Descendants(g)) : new[] { c });

        // A point inside a view, in the coordinates of one of its ancestors.
        public static (float X, float Y) Inside(View view, View ancestor)
        {
            // Each view's Left and Top are relative to its parent, so adding them up the parent
            // chain until the ancestor converts the point. Text at Left 10 inside a bar at Top 550
            // gives x 15.
            float x = 5, y = view.Height / 2f;
            for (var v = view; v != ancestor; v = (View)v.Parent)
            {
                (x, y) = (x + v.Left, y + v.Top);
            }
            return (x, y);
        }
    }

    sealed class Attributes : Java.Lang.Object, IAttributeSet
    {
    }

    // An app's map view that renders frames itself.
    sealed class ManualMapView : MapView
    {
        public ManualMapView() : base(Application.Context)
        {
            // Set in the constructor, before the view gets a surface, so no frame is drawn
            // automatically.
            IsManualRendering = true;
        }

        public void Render() => RenderFrame();
    }

    // Receives the RenderingMetrics FrameMetrics events, as a tracing tool does.
    sealed class FrameListener : EventListener
    {
        /// <summary>
        /// One entry per reported frame: the core view's handle, then the pulse and render begin
        /// and end times.
        /// </summary>
        readonly ConcurrentQueue<(long View, double PulseBegin, double PulseEnd, double RenderBegin, double RenderEnd)> frames = new();

        public List<(long View, double PulseBegin, double PulseEnd, double RenderBegin, double RenderEnd)> Of(GeoView view)
        {
            // The core view's native handle, as a long, matches payload item 4 of each event.
            var handle = (long)(IntPtr)Host.Core(view, "Handle");
            return frames.Where(f => f.View == handle).ToList();
        }

        protected override void OnEventSourceCreated(EventSource source)
        {
            // Only the rendering-metrics source is enabled, at Verbose, so it is the only source
            // whose events arrive here.
            if (source.Name == "Esri-ArcGISRuntime-RenderingMetrics")
            {
                EnableEvents(source, EventLevel.Verbose);
            }
        }

        protected override void OnEventWritten(EventWrittenEventArgs e)
        {
            if (e.EventName == "FrameMetrics")
            {
                // Payload order: 0 and 1 are pulse begin and end, 2 and 3 are render begin and
                // end, 4 is the view's handle.
                frames.Enqueue(((long)e.Payload[4], (double)e.Payload[0], (double)e.Payload[1], (double)e.Payload[2], (double)e.Payload[3]));
            }
        }
    }
}
