/*
 * xUnit tests that drive an Android MapView with synthetic touches and property changes. They
 * check gesture rules, interaction options, viewpoint setters, how properties reach the view's
 * core, draw-error handling and settings shared by every view. Each test builds a view with
 * Views.Drawn or Host.LayOut and sends gestures through the Host methods. It then asserts on
 * MapScale, MapRotation, screen positions of a remembered map location, or core values read with
 * Host.Core and Host.Internal. The second class changes the shared UI-mode configuration and
 * View.CreateInEditMode, and restores both in finally blocks so later views see the old values.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using AndroidX.Lifecycle;
using Esri.ArcGISRuntime;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.UI.Controls;
using Xunit;

namespace Tests.MapViewJobs
{
    // The rules, branches and error paths MapView's jobs rest on.
    public class MapViewRuleTests
    {
        [Fact]
        public void TouchDoesNothingUntilTheViewHasAMap()
        {
            // With no Map set, a double tap raises no GeoViewDoubleTapped event, so the counter
            // stays at 0.
            using var view = Host.LayOut(new MapView(Application.Context));
            var doubleTapped = 0;
            view.GeoViewDoubleTapped += (s, e) => doubleTapped++;
            Host.DoubleTap(view, 400, 300);
            Assert.Equal(0, doubleTapped);

            // After a map is set and drawn, the same double tap raises the event once and zooms in
            // by two, so a scale of 1e8 becomes 5e7 (compared to 6 digits).
            view.Map = new Map();
            Host.WaitUntil(() => view.DrawStatus == DrawStatus.Completed, "the map view has drawn");
            var scale = view.MapScale;
            Host.DoubleTap(view, 400, 300);
            Assert.Equal(1, doubleTapped);
            Assert.Equal(scale / 2, view.MapScale, 6);
        }

        [Fact]
        public void AHandledEventStopsTheDefaultBehaviour()
        {
            using var view = Views.Drawn();
            var tapped = 0;
            // Compared with the test above, where a double tap halved the scale, marking it
            // handled leaves the scale unchanged.
            view.GeoViewDoubleTapped += (s, e) => e.Handled = true;
            view.GeoViewHolding += (s, e) => e.Handled = true;
            // The tuple assignment marks the tap handled and counts it in one expression, so the
            // test can wait for the tap before checking the editor.
            view.GeoViewTapped += (s, e) => (e.Handled, tapped) = (true, tapped + 1);
            var scale = view.MapScale;
            Host.DoubleTap(view, 400, 300);
            Assert.Equal(scale, view.MapScale);

            // A handled hold shows no magnifier: the held finger pans.
            var at = view.ScreenToLocation(new PointF(400, 300));
            // Press returns the down time, and the later Touch calls reuse it to time the move
            // (+600) and the lift (+700) of the same gesture.
            var start = Host.Press(view, 400, 300);
            Assert.Null(Magnifier(view));
            Host.Touch(view, MotionEventActions.Move, start, start + 600, (450, 300));
            Host.Touch(view, MotionEventActions.Up, start, start + 700, (450, 300));
            // The location first under 400,300 now sits under 450,300, so the held finger dragged
            // the map 50 px right.
            Views.AtScreen(view, at, 450, 300);

            // A handled tap does not reach the geometry editor.
            view.GeometryEditor.Start(GeometryType.Point);
            Host.Tap(view, 300, 300);
            // The tap is reported later than its touch, so the test waits for the counter before
            // checking that the editor added no point.
            Host.WaitUntil(() => tapped == 1, "the tap is confirmed");
            Assert.Null(view.GeometryEditor.Geometry);
        }

        [Fact]
        public void PressAndHoldShowsTheMagnifierWhichFollowsTheFingerUntilItLifts()
        {
            using var view = Views.Drawn();
            var at = view.ScreenToLocation(new PointF(400, 300));
            var start = Host.Press(view, 400, 300);
            // The magnifier appears only once the press is recognised as a hold, hence the wait
            // rather than an immediate check.
            Host.WaitUntil(() => Magnifier(view) != null, "the magnifier shows");
            // Magnifier reads the core's magnifier location as a pair of doubles, so it matches
            // the finger's screen point exactly.
            Assert.Equal((400d, 300d), Magnifier(view));
            // With default options the core is told that the magnifier may pan the map.
            Assert.True((bool)Host.Core(view, "AllowMagnifierToPanMap"));
            Host.Touch(view, MotionEventActions.Move, start, start + 600, (450, 320));
            Assert.Equal((450d, 320d), Magnifier(view));
            Host.Touch(view, MotionEventActions.Up, start, start + 700, (450, 320));
            Assert.Null(Magnifier(view));
            // Although the finger moved to 450,320, the remembered location is still under
            // 400,300, so moving the magnifier did not pan the map.
            Views.AtScreen(view, at, 400, 300);

            // The magnifier may pan the map only where panning is allowed.
            view.InteractionOptions = new MapViewInteractionOptions { CanPan = false };
            start = Host.Press(view, 400, 300);
            Host.WaitUntil(() => Magnifier(view) != null, "the magnifier shows");
            Assert.False((bool)Host.Core(view, "AllowMagnifierToPanMap"));
            // Lifting the finger ends this hold before the options change again.
            Host.Touch(view, MotionEventActions.Up, start, start + 700, (400, 300));

            // Without the magnifier the held finger pans.
            view.InteractionOptions = new MapViewInteractionOptions { IsMagnifierEnabled = false };
            // With IsMagnifierEnabled false the press shows no magnifier, and the 50 px move pans
            // the map as it did for a handled hold.
            start = Host.Press(view, 400, 300);
            Assert.Null(Magnifier(view));
            Host.Touch(view, MotionEventActions.Move, start, start + 600, (450, 300));
            Host.Touch(view, MotionEventActions.Up, start, start + 700, (450, 300));
            Views.AtScreen(view, at, 450, 300);
        }

        [Fact]
        public void OnlyADragFasterThanTheFlickSpeedFlicksAndOnlyWhenFlicksAreEnabled()
        {
            // Each case is the pixels per move over five moves, whether a flick is expected, and
            // the options; null options behave like the defaults, since 24 px steps flick with
            // them.
            foreach (var (step, flicks, options) in new[] { (12, false, null), (24, true, null), (24, false, new MapViewInteractionOptions { IsFlickEnabled = false }) })
            {
                using var view = Views.Drawn();
                view.InteractionOptions = options;
                var at = view.ScreenToLocation(new PointF(200, 300));
                // For step 24 the finger ends at x 320; for step 12 it ends at 260.
                Host.Drag(view, (200, 300), (200 + 5 * step, 300), 5, 40);
                var x = view.LocationToScreen(at).X;
                if (flicks)
                {
                    // A flick must carry the location at least 50 px past where the finger
                    // stopped, so beyond 370 for step 24.
                    Assert.True(x > 200 + 5 * step + 50, $"a flick carries the map on, to {x}");
                }
                else
                {
                    // Without a flick the location stops exactly under the finger (within 0.01
                    // px), at 260 or 320.
                    Assert.Equal(200 + 5 * step, x, 0.01f);
                }
            }
        }

        [Fact]
        public void ATwistRotatesPastItsThresholdAndSnapsBackToNorthWhenAsked()
        {
            // Each case is the twist in degrees, a setup, and the expected MapRotation. A 30°
            // twist shows as 330 and 4° stays under the threshold at 0. With ResetRotation, 8°
            // snaps back to 0 while 30° is kept. CanRotate false, or location display in
            // Navigation auto-pan mode, keeps rotation at 0.
            foreach (var (degrees, setUp, rotation) in new (double, Action<MapView>, double)[]
            {
                (30, v => { }, 330),
                (4, v => { }, 0),
                (30, v => v.InteractionOptions = new MapViewInteractionOptions { ResetRotation = true }, 330),
                (8, v => v.InteractionOptions = new MapViewInteractionOptions { ResetRotation = true }, 0),
                (30, v => v.InteractionOptions = new MapViewInteractionOptions { CanRotate = false }, 0),
                (30, v => (v.LocationDisplay.IsEnabled, v.LocationDisplay.AutoPanMode) = (true, LocationDisplayAutoPanMode.Navigation), 0),
            })
            {
                using var view = Views.Drawn();
                setUp(view);
                Host.Twist(view, 400, 300, degrees, shift: 20); // the middle moves, so the gesture ends as one
                Host.WaitUntil(() => !view.IsNavigating, "the twist completes as its fingers lift still turning");
                // Rotation is compared to 6 digits, so 330 here means the twist's 30° measured the
                // other way round.
                Assert.Equal(rotation, view.MapRotation, 6);
            }
        }

        [Fact]
        public void TwoFingerGesturesStartOnlyAsTheirDetectorsAllow()
        {
            // Fingers held past the tap timeout are no two-finger tap.
            using var view = Views.Drawn();
            var scale = view.MapScale;
            // Both fingers stay at 300,300 and 500,300 across four steps, so there is neither a
            // pinch nor a two-finger tap and the scale is unchanged.
            Host.TwoFingers(view, ((300, 300), (500, 300)), ((300, 300), (500, 300)), 4, 50);
            Assert.Equal(scale, view.MapScale);

            // A twist with a finger at the screen's edge is sloppy: it does not rotate.
            Host.TwoFingers(view, ((10, 300), (410, 300)), ((10, 300), (10 + 400 * (float)Math.Cos(0.5), 300 + 400 * (float)Math.Sin(0.5))));
            // The second finger swung 0.5 rad (about 28.6°) around the first, which sits at x 10,
            // and kept its 400 px distance, yet the rotation stays 0.
            Assert.Equal(0, view.MapRotation);

            // Once a pinch passed its threshold, a twist no longer rotates.
            using var pinched = Views.Drawn();
            // A second view is used so the rotation check starts from a fresh state.
            scale = pinched.MapScale;
            // The fingers start 400 px apart and end about 645 px apart (640 across, 80 down), a
            // spread of about 1.6. The line also turns by atan(80/640), about 7°.
            Host.TwoFingers(pinched, ((200, 300), (600, 300)), ((100 - 20, 300 - 40), (700 + 20, 300 + 40)));
            // The spread zooms in past the 1.1 bound, while the 7° turn that came with it leaves
            // rotation at 0.
            Assert.True(pinched.MapScale < scale / 1.1);
            Assert.Equal(0, pinched.MapRotation);
        }

        [Fact]
        public void InteractionOptionsTurnGesturesOff()
        {
            using var view = Views.Drawn();
            var at = view.ScreenToLocation(new PointF(400, 300));
            var scale = view.MapScale;
            // With all interaction disabled and with only panning disabled, a 100 px drag leaves
            // the remembered location under 400,300.
            foreach (var options in new[] { new MapViewInteractionOptions { IsEnabled = false }, new MapViewInteractionOptions { CanPan = false } })
            {
                view.InteractionOptions = options;
                Host.Drag(view, (400, 300), (500, 300));
                Views.AtScreen(view, at, 400, 300);
            }
            view.InteractionOptions = new MapViewInteractionOptions { IsEnabled = false };
            // With IsEnabled false, taps, drags, a double tap and a two-finger tap all leave the
            // scale as it was.
            Host.Tap(view, 400, 300);
            Host.Drag(view, (400, 300), (400, 400));
            Host.DoubleTap(view, 400, 300);
            Assert.Equal(scale, view.MapScale);
            Host.TwoFingerTap(view, (300, 300), (500, 300));
            Assert.Equal(scale, view.MapScale);

            // CanZoom false blocks each zoom gesture: the double tap, the two-finger tap and a
            // pinch that widens the fingers from 400 to 600 px.
            view.InteractionOptions = new MapViewInteractionOptions { CanZoom = false };
            Host.DoubleTap(view, 400, 300);
            Host.TwoFingerTap(view, (300, 300), (500, 300));
            Host.TwoFingers(view, ((200, 300), (600, 300)), ((100, 300), (700, 300)));
            Assert.Equal(scale, view.MapScale);
        }

        [Fact]
        public async Task MapViewsViewpointSettersMoveTheViewAndNullsThrow()
        {
            using var view = Views.Drawn();
            // At takes latitude first but builds the MapPoint with x as longitude, matching the
            // argument order of the latitude-first setters below.
            MapPoint At(double latitude, double longitude) => new MapPoint(longitude, latitude, SpatialReferences.Wgs84);
            void Shows(MapPoint center, double scale, double rotation)
            {
                // The expected center is projected into the view's spatial reference before
                // comparing, since the view may show a different reference than WGS84.
                Views.Near(GeometryEngine.Project(center, view.SpatialReference), view.GetCurrentViewpoint(ViewpointType.CenterAndScale).TargetGeometry);
                Assert.Equal(scale, view.MapScale, 6);
                Assert.Equal(rotation, view.MapRotation, 9);
            }

            // The viewpoint's rotation of 90 is applied along with center and scale over a
            // one-second animation.
            await view.SetViewpointAsync(new Viewpoint(At(5, 5), 4e6, 90), TimeSpan.FromSeconds(1));
            Shows(At(5, 5), 4e6, 90);
            // A viewpoint made without a rotation sets MapRotation back to 0.
            await view.SetViewpointAsync(new Viewpoint(6, 6, 5e6), TimeSpan.FromSeconds(1), AnimationCurve.EaseInOutCubic);
            Shows(At(6, 6), 5e6, 0);
            // The numeric overload is latitude then longitude, so 41,-4 lands at latitude 41,
            // longitude -4.
            await view.SetViewpointCenterAsync(41, -4, 6e6);
            Shows(At(41, -4), 6e6, 0);
            // Setting only the center keeps the 6e6 scale from the previous call.
            await view.SetViewpointCenterAsync(At(42, -5));
            Shows(At(42, -5), 6e6, 0);
            // Setting only the scale keeps the previous center.
            await view.SetViewpointScaleAsync(7e6);
            Shows(At(42, -5), 7e6, 0);
            // A bookmark moves the view to its viewpoint.
            await view.SetBookmarkAsync(new Bookmark("Home", new Viewpoint(At(1, 2), 8e6)));
            Shows(At(1, 2), 8e6, 0);

            // A geometry fills the view, less the padding (DIPs) on each side.
            var box = new Envelope(0, 0, 4e6, 3e6, SpatialReferences.WebMercator);
            // Without padding, the 4e6 by 3e6 m box on 800 by 600 px needs 5000 m per px both
            // ways, so its corners land exactly on the view's corners.
            await view.SetViewpointGeometryAsync(box);
            // The box's lower-left corner is at the view's bottom-left pixel, 0,600.
            Views.AtScreen(view, new MapPoint(0, 0, box.SpatialReference), 0, 600);
            Views.AtScreen(view, new MapPoint(4e6, 3e6, box.SpatialReference), 800, 0);
            await view.SetViewpointGeometryAsync(box, 50);
            // The expected numbers take 50 DIPs as 100 px. The height then leaves 400 px for 3e6
            // m, which is 7500 m per px, and the width only needs 6667. At 7500 the box is 533 px
            // wide and 400 px high around the center, so its lower-left corner is at x 133.3 and y
            // 500.
            Views.AtScreen(view, new MapPoint(0, 0, box.SpatialReference), 400 - 4e6f / 7500 / 2, 500);

            // Each async setter overload, and both screen conversions below, reject a null
            // argument with ArgumentNullException.
            await Assert.ThrowsAsync<ArgumentNullException>(() => view.SetViewpointAsync(null, TimeSpan.Zero));
            await Assert.ThrowsAsync<ArgumentNullException>(() => view.SetViewpointAsync(null, TimeSpan.Zero, AnimationCurve.Linear));
            await Assert.ThrowsAsync<ArgumentNullException>(() => view.SetViewpointCenterAsync(null));
            await Assert.ThrowsAsync<ArgumentNullException>(() => view.SetViewpointCenterAsync(null, 1));
            await Assert.ThrowsAsync<ArgumentNullException>(() => view.SetViewpointGeometryAsync(null));
            await Assert.ThrowsAsync<ArgumentNullException>(() => view.SetViewpointGeometryAsync(null, 1));
            await Assert.ThrowsAsync<ArgumentNullException>(() => view.SetBookmarkAsync(null));
            Assert.Throws<ArgumentNullException>(() => view.ScreenToLocation(null));
            Assert.Throws<ArgumentNullException>(() => view.LocationToScreen(null));
        }

        [Fact]
        public async Task ViewPropertiesReachTheCoreAndTheirChangesAreReported()
        {
            // The layer is backed by an empty feature collection table, so it can be added without
            // loading any service data.
            var layer = new FeatureLayer(new FeatureCollectionTable());
            using var view = Views.Drawn(new Map(SpatialReferences.Wgs84));
            var changed = Host.PropertyChanges(view);
            var spatialReferenceChanged = 0;
            LayerViewStateChangedEventArgs layerViewState = null;
            view.SpatialReferenceChanged += (s, e) => spatialReferenceChanged++;
            view.LayerViewStateChanged += (s, e) => layerViewState = e;

            view.Map.OperationalLayers.Add(layer);
            // The state event is raised asynchronously after the layer is added, so the test waits
            // for it before checking the layer and its Active status.
            Host.WaitUntil(() => layerViewState != null, "the new layer's view state is reported");
            Assert.Same(layer, layerViewState.Layer);
            Assert.Equal(LayerViewStatus.Active, layerViewState.LayerViewState.Status);
            Assert.Equal(4326, view.SpatialReference.Wkid);
            // Replacing the map with a Web Mercator one must raise SpatialReferenceChanged exactly
            // once and report the property.
            view.Map = new Map(SpatialReferences.WebMercator);
            Host.WaitUntil(() => spatialReferenceChanged == 1 && changed.Contains("SpatialReference"), "the new spatial reference is reported");
            Assert.Equal(3857, view.SpatialReference.Wkid);

            // Wrap-around is on by default, and setting WrapAroundMode to Disabled turns it off.
            Assert.True(view.IsWrapAroundEnabled);
            view.WrapAroundMode = WrapAroundMode.Disabled;
            Assert.False(view.IsWrapAroundEnabled);

            var overlay = new GraphicsOverlay();
            // The graphic is placed at the map location under the view's center, so identifying
            // there with a 5 px tolerance finds exactly one overlay.
            overlay.Graphics.Add(new Graphic(view.ScreenToLocation(new PointF(400, 300))));
            view.GraphicsOverlays = new GraphicsOverlayCollection { overlay };
            Assert.Same(overlay, Assert.Single(await view.IdentifyGraphicsOverlaysAsync(new PointF(400, 300), 5, false)).GraphicsOverlay);

            var time = new TimeExtent(DateTimeOffset.UnixEpoch, DateTimeOffset.UnixEpoch.AddDays(1));
            var grid = new LatitudeLongitudeGrid();
            // The core's selection and labeling objects are captured before they are replaced.
            var (selection, labeling) = (Host.Core(view, "SelectionProperties"), Host.Core(view, "Labeling"));
            // The view's wrapper objects hold those same core objects.
            Assert.Same(selection, Host.Internal(view.SelectionProperties, "CoreSelectionProperties"));
            Assert.Same(labeling, Host.Internal(view.Labeling, "CoreViewLabelProperties"));
            (view.TimeExtent, view.SelectionProperties, view.Labeling, view.Grid) = (time, null, null, grid);
            Assert.Same(time, view.TimeExtent);
            Assert.Same(Host.Internal(time, "CoreTimeExtent"), Host.Core(view, "TimeExtent"));
            // IsAssignableFrom<object> also proves the value is not null: assigning null gives the
            // core a new object rather than none or the old one.
            Assert.NotSame(selection, Assert.IsAssignableFrom<object>(Host.Core(view, "SelectionProperties")));
            Assert.NotSame(labeling, Assert.IsAssignableFrom<object>(Host.Core(view, "Labeling")));
            // The grid reaches the core as the grid's own core object.
            Assert.Same(Host.Internal(grid, "CoreGrid"), Host.Core(view, "Grid"));
            Host.WaitUntil(() => new[] { "TimeExtent", "SelectionProperties", "Labeling", "Grid" }.All(changed.Contains), "the changes are reported");

            // A new background grid reaches the core; without one the view is white.
            view.BackgroundGrid = null;
            // With no background grid the top-left pixel of the exported image is white.
            Assert.Equal(Color.White.ToArgb(), await Pixel(view));
            // The arguments are the fill color, the line color, the line width and the grid size;
            // the top-left pixel then shows the red fill.
            view.BackgroundGrid = new BackgroundGrid(System.Drawing.Color.Red, System.Drawing.Color.Black, 1, 10);
            Assert.Equal(Color.Rgb(255, 0, 0).ToArgb(), await Pixel(view));
            Host.WaitUntil(() => changed.Contains("BackgroundGrid"), "the new background grid is reported");

            var child = new View(Application.Context);
            var parameters = new ViewGroup.LayoutParams(1, 1);
            // Each child-view overload a ViewGroup offers throws NotSupportedException, and the
            // message names the overload's method.
            foreach (var (name, call) in new (string, Action)[]
            {
                ("AddView", () => view.AddView(child)), ("AddView", () => view.AddView(child, 0)), ("AddView", () => view.AddView(child, 1, 1)),
                ("AddView", () => view.AddView(child, parameters)), ("AddView", () => view.AddView(child, 0, parameters)),
                ("RemoveView", () => view.RemoveView(child)), ("RemoveViewAt", () => view.RemoveViewAt(0)), ("RemoveViews", () => view.RemoveViews(0, 1)),
                ("RemoveAllViews", view.RemoveAllViews), ("RemoveAllViewsInLayout", view.RemoveAllViewsInLayout),
                ("RemoveViewInLayout", () => view.RemoveViewInLayout(child)), ("RemoveViewsInLayout", () => view.RemoveViewsInLayout(0, 1)),
            })
            {
                Assert.Equal(name + " is not supported for a GeoView.", Assert.Throws<NotSupportedException>(call).Message);
            }
        }

        // The core's Draw fails for content it cannot project into the map's spatial reference (NZTM here).
        [Fact]
        public void ADrawThatFailsShowsItsErrorAndStopsRenderingUntilStartedAgain()
        {
            // The map uses spatial reference 2193, and the WGS84 point below has no projection
            // into it.
            using var view = Views.Drawn(new Map(new SpatialReference(2193)));
            var overlay = new GraphicsOverlay();
            view.GraphicsOverlays.Add(overlay);
            overlay.Graphics.Add(new Graphic(new MapPoint(174.78, -41.29, SpatialReferences.Wgs84)));
            // Error searches the view's descendants for the text view whose text starts with
            // "Projection", or returns null.
            TextView Error() => Views.Descendants(view).OfType<TextView>().FirstOrDefault(t => t.Text.StartsWith("Projection"));
            Host.WaitUntil(() => Error() != null, "the error is shown");
            // Laying out again gives the error view its bounds before they are checked.
            Host.LayOut(view);
            Assert.Equal("Projection from 4326 to 2193 is not supported.", Error().Text);
            // The error sits inside the 800 by 600 view, below its top edge and spanning its full
            // width.
            Assert.True(Error().Top > 0 && Error().Bottom <= 600 && Error().Width == 800, "the error shows over the map");
            // DrawStatus stays InProgress while the error is shown.
            Assert.Equal(DrawStatus.InProgress, view.DrawStatus);

            // Removing the graphic that cannot be projected alone is not enough; the lifecycle
            // resume below restarts rendering and clears the error.
            overlay.Graphics.Clear();
            ((IDefaultLifecycleObserver)view).OnResume(null);
            Host.WaitUntil(() => Error() == null, "the error is cleared");

            // The device turns: the new surface size restarts the frames.
            Host.LayOut(view, 600, 800);
            // Resizing to 600 by 800 must bring the view back to a completed draw.
            Host.WaitUntil(() => view.DrawStatus == DrawStatus.Completed, "the view draws again");
        }

        /// <summary>
        /// Magnifier returns null while the core has no magnifier location, and otherwise returns
        /// its X and Y read as doubles.
        /// </summary>
        static (double X, double Y)? Magnifier(MapView view) => Host.Core(view, "MagnifierLocation") is object p
            ? ((double)Host.Internal(p, "X"), (double)Host.Internal(p, "Y")) : null;

        /// <summary>
        /// The view is exported to an image and converted to a platform bitmap, and its top-left
        /// pixel is returned as an ARGB int.
        /// </summary>
        static async Task<int> Pixel(MapView view) => (await (await view.ExportImageAsync()).ToImageSourceAsync()).GetPixel(0, 0);
    }

    // Tests that change what every view reads (the UI mode, the designer's edit mode) and so run alone.
    [Collection("Host settings")]
    public class MapViewHostSettingsTests
    {
        [Fact]
        public void TheAttributionBarTakesLightOrDarkColoursFromTheUiMode()
        {
            var configuration = Application.Context.Resources.Configuration;
            // The original UI mode is saved so the finally block can restore it for later tests.
            var mode = configuration.UiMode;
            try
            {
                // Light mode expects a white bar at alpha 166 with text at 50,50,50; night mode
                // expects black at alpha 134 with white text.
                foreach (var (uiMode, background, text) in new[]
                {
                    (UiMode.TypeNormal | UiMode.NightNo, Color.Argb(166, 255, 255, 255), Color.Rgb(50, 50, 50)),
                    (UiMode.TypeNormal | UiMode.NightYes, Color.Argb(134, 0, 0, 0), Color.White),
                })
                {
                    configuration.UiMode = uiMode;
                    // Each view is built after its mode is set, because it reads the colours when
                    // it is created.
                    using var view = new MapView(Application.Context);
                    var powered = Views.Descendants(view).OfType<TextView>().Single(t => t.Text == "Powered by Esri");
                    Assert.Equal(text.ToArgb(), powered.CurrentTextColor);
                    // The background colour belongs to the text view's parent, not to the text
                    // view itself.
                    Assert.Equal(background.ToArgb(), ((ColorDrawable)((View)powered.Parent).Background).Color.ToArgb());
                }
            }
            finally
            {
                configuration.UiMode = mode;
            }
        }

        [Fact]
        public void InADesignerTheViewShowsOnlyItsDesignImage()
        {
            View.CreateInEditMode = true;
            try
            {
                // Even with a Map set, a view created in edit mode holds a single child: an
                // ImageView filling the full 800 by 600 layout.
                using var view = Host.LayOut(new MapView(Application.Context) { Map = new Map() });
                var image = Assert.IsType<ImageView>(Assert.Single(Views.Descendants(view)));
                Assert.Equal((800, 600), (image.Width, image.Height));
                // The image's bitmap must have a width, so the design image was actually loaded.
                Assert.True(((BitmapDrawable)image.Drawable).Bitmap.Width > 0);
            }
            finally
            {
                // The flag is reset in finally so a failing assertion cannot leave later views in
                // edit mode.
                View.CreateInEditMode = false;
                new MapView(Application.Context).Dispose(); // a view made outside a designer resets the shared design mode
            }
        }
    }
}
