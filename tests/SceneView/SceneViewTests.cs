/*
 * xUnit tests for the Android SceneView that build a drawn view over a fixed camera and check the
 * results. They cover camera and viewpoint setters, screen-to-scene conversion and field of view,
 * touch navigation and how two-finger gestures are told apart. They also cover interaction
 * options, navigation before a spatial reference exists, and settings and overlays reaching the
 * core. The helpers Shown, At and State build the starting view and round screen points and camera
 * values so exact tuple comparisons do not fail on floating-point noise. The design test sets the
 * shared View.CreateInEditMode flag and resets it in finally.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xunit;

namespace Tests.SceneViews
{
    using Android.App;
    using Android.Graphics;
    using Android.Views;
    using Esri.ArcGISRuntime.Geometry;
    using Esri.ArcGISRuntime.Mapping;
    using Esri.ArcGISRuntime.UI;
    using Esri.ArcGISRuntime.UI.Controls;

    public class SceneViewTests
    {
        // A scene view laid out at 800x600 that has drawn, its camera 1 km over Redlands looking north, pitched from straight down.
        static SceneView Shown(double pitch = 0, SceneView view = null, bool withScene = true)
        {
            // A passed view is reused, and its Scene is always replaced: a new empty Scene, or
            // null when withScene is false.
            view ??= new SceneView(Application.Context);
            view.Scene = withScene ? new Scene() : null;
            // Camera arguments are latitude, longitude, altitude, heading, pitch and roll, as the
            // assertions on Camera.Location in the tests below show.
            view.SetViewpointCamera(new Camera(34, -117, 1000, 0, pitch, 0));
            return Host.Drawn(view);
        }

        /// <summary>
        /// The range check is inclusive, so a value exactly one tolerance away passes.
        /// </summary>
        static void Near(double expected, double actual, double tolerance = 1e-6) => Assert.InRange(actual, expected - tolerance, expected + tolerance);

        [Fact]
        public async Task ShowsASceneAndSetsTheCamera()
        {
            // The constructor with a null attribute set must work like the plain one.
            var view = Shown(0, new SceneView(Application.Context, null));
            var changes = Host.PropertyChanges(view);
            var viewpointChanges = 0;
            view.ViewpointChanged += (s, e) => viewpointChanges++;

            var camera = new Camera(34.1, -117.2, 2500, 30, 60, 0);
            view.SetViewpointCamera(camera);
            // Both the ViewpointChanged event and the Camera property report must arrive before
            // the camera is read.
            Host.WaitUntil(() => viewpointChanges > 0 && changes.Contains("Camera"), "the camera change is reported");
            // Location X holds longitude and Y holds latitude, so the camera made with 34.1,-117.2
            // reads back as -117.2,34.1.
            Assert.Equal((-117.2, 34.1, 2500.0, 30.0, 60.0), (view.Camera.Location.X, view.Camera.Location.Y, view.Camera.Location.Z, view.Camera.Heading, view.Camera.Pitch));

            await view.SetViewpointCameraAsync(new Camera(34, -117, 1000, 90, 45, 0));
            Assert.Equal((90.0, 45.0), (view.Camera.Heading, view.Camera.Pitch));
            await view.SetViewpointCameraAsync(camera, TimeSpan.FromSeconds(2));
            Assert.Equal((30.0, 60.0), (view.Camera.Heading, view.Camera.Pitch));
            // Cancelling after both moves have completed leaves the camera where the last one put
            // it.
            view.CancelSetViewpointOperations();

            // A viewpoint puts the camera straight over its center, at the distance that shows its scale.
            view.SetViewpoint(new Viewpoint(34.05, -117.1, 50000));
            // A center-and-scale viewpoint set on the scene reads back with the same center, and
            // the scale within 1e-3.
            var viewpoint = view.GetCurrentViewpoint(ViewpointType.CenterAndScale);
            var center = (MapPoint)viewpoint.TargetGeometry;
            Near(-117.1, center.X);
            Near(34.05, center.Y);
            Near(50000, viewpoint.TargetScale, 1e-3);
            // The camera stands over the viewpoint's center looking straight down, with pitch 0.
            Assert.Equal((-117.1, 34.05, 0.0), (view.Camera.Location.X, view.Camera.Location.Y, view.Camera.Pitch));
            // The envelope is 0.2° of longitude by 0.1° of latitude.
            await view.SetViewpointAsync(new Viewpoint(new Envelope(-117.2, 34, -117, 34.1, SpatialReferences.Wgs84)));
            var extent = view.GetCurrentViewpoint(ViewpointType.BoundingGeometry).TargetGeometry.Extent;
            Near(-117.2, extent.XMin, 1e-9);
            Near(-117, extent.XMax, 1e-9);
            // At latitude 34 the envelope is about 18.4 km by 11.1 km, a ratio of about 1.66,
            // which is wider than the view's 800/600. The longitude edges therefore fit exactly
            // while latitude gets extra room at both ends.
            Assert.True(extent.YMin < 34 && extent.YMax > 34.1);
            // Pitched so that the top corners see sky, the extent still holds the ground at the view's center.
            view.SetViewpointCamera(new Camera(46.54, 7.96, 3200, 120, 65, 0));
            var target = (MapPoint)view.GetCurrentViewpoint(ViewpointType.CenterAndScale).TargetGeometry;
            extent = view.GetCurrentViewpoint(ViewpointType.BoundingGeometry).TargetGeometry.Extent;
            // The target is compared against the extent's four edges strictly, not against its
            // corners.
            Assert.True(extent.XMin < target.X && target.X < extent.XMax && extent.YMin < target.Y && target.Y < extent.YMax);

            // Each camera and viewpoint setter rejects null with ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => view.SetViewpointCamera(null));
            await Assert.ThrowsAsync<ArgumentNullException>(() => view.SetViewpointCameraAsync(null));
            await Assert.ThrowsAsync<ArgumentNullException>(() => view.SetViewpointCameraAsync(null, TimeSpan.Zero));
            Assert.Throws<ArgumentNullException>(() => view.SetViewpoint(null));
            await Assert.ThrowsAsync<ArgumentNullException>(() => view.SetViewpointAsync(null));
        }

        [Fact]
        public async Task ConvertsBetweenScreenAndSceneThroughItsLens()
        {
            var view = Shown();
            var changes = Host.PropertyChanges(view);

            // Straight down: the view's center shows the ground under the camera, and a ground point goes back to its pixel.
            var center = view.ScreenToBaseSurface(new PointF(400, 300));
            // Looking straight down, the center pixel maps to the ground under the camera: -117,
            // 34 at height 0, rounded to 9 places.
            Assert.Equal((-117.0, 34.0, 0.0), (Math.Round(center.X, 9), Math.Round(center.Y, 9), center.Z));
            var ground = view.ScreenToBaseSurface(new PointF(100, 500));
            var pixel = view.LocationToScreen(ground, out var visibility);
            // Converting the ground point back gives pixel 100,500 to 3 decimals, and the point is
            // reported as visible.
            Assert.Equal((100.0, 500.0, LocationVisibility.Visible), (Math.Round(pixel.X, 3), Math.Round(pixel.Y, 3), visibility));
            var located = await view.ScreenToLocationAsync(new PointF(100, 500));
            // The async location lookup gives the same x and y as the base surface for that pixel.
            Assert.Equal((ground.X, ground.Y), (located.X, located.Y));
            // With heading 0 (north up), a pixel left of and below the center lies west and south
            // of it.
            Assert.True(ground.X < center.X && ground.Y < center.Y);

            // Looking at the horizon, the sky above it is no surface.
            view.SetViewpointCamera(new Camera(34, -117, 1000, 0, 90, 0));
            // With pitch 90 the camera looks at the horizon, so pixel 400,200, above the center,
            // is sky and gives null both here and from the async lookup.
            Assert.Null(view.ScreenToBaseSurface(new PointF(400, 200)));
            Assert.Null(await view.ScreenToLocationAsync(new PointF(400, 200)));

            view.SetFieldOfView(30);
            // The one-argument overload sets the distortion ratio back to 1.
            Assert.Equal((30.0, 1.0), (view.FieldOfView, view.FieldOfViewDistortionRatio));
            view.SetFieldOfView(40, 1.5);
            Assert.Equal((40.0, 1.5), (view.FieldOfView, view.FieldOfViewDistortionRatio));
            // The two calls set both lens values, and four reports for the two properties are
            // expected in all.
            Host.WaitUntil(() => changes.Count(c => c == "FieldOfView" || c == "FieldOfViewDistortionRatio") == 4, "the lens changes are reported");

            // Lens intrinsics: the angle spans the image side that runs along the view's height.
            view.SetFieldOfView(1000, 1200, 960, 540, 1920, 1080, DeviceOrientation.LandscapeLeft);
            // The focal lengths are 1000 and 1200 px, the principal point 960,540, and the image
            // 1920 by 1080. The expected angle is 2·atan(540/1200), about 48.5°. The ratio is
            // 1000/1200, about 0.833.
            Near(2 * Math.Atan(540 / 1200.0) * 180 / Math.PI, view.FieldOfView);
            Near(1000 / 1200.0, view.FieldOfViewDistortionRatio);

            // Each screen conversion rejects a null argument.
            Assert.Throws<ArgumentNullException>(() => view.ScreenToBaseSurface(null));
            Assert.Throws<ArgumentNullException>(() => view.LocationToScreen(null));
            await Assert.ThrowsAsync<ArgumentNullException>(() => view.ScreenToLocationAsync(null));
        }

        // Where a location shows, to the pixel.
        static (double X, double Y) At(SceneView view, MapPoint location)
        {
            var p = view.LocationToScreen(location);
            // Rounding to whole pixels lets screen positions be compared as exact tuples.
            return (Math.Round(p.X), Math.Round(p.Y));
        }

        static (double X, double Y, double Z, double Heading, double Pitch) State(SceneView view)
        {
            var c = view.Camera;
            // Coordinates are rounded to 9 places and altitude and angles to 6, so exact
            // comparisons hold despite small floating-point error.
            return (Math.Round(c.Location.X, 9), Math.Round(c.Location.Y, 9), Math.Round(c.Location.Z, 6), Math.Round(c.Heading, 6), Math.Round(c.Pitch, 6));
        }

        [Fact]
        public void TouchNavigatesAndReportsTheSurfaceLocation()
        {
            // Taps and the hold report where they touch the scene's surface.
            var view = Shown();
            // Each handler stores its last event arguments so the test can read the touched
            // location afterwards.
            GeoViewInputEventArgs tapped = null, doubleTapped = null, held = null;
            view.GeoViewTapped += (s, e) => tapped = e;
            view.GeoViewDoubleTapped += (s, e) => doubleTapped = e;
            view.GeoViewHolding += (s, e) => held = e;
            Host.Tap(view, 200, 100);
            Host.WaitUntil(() => tapped != null, "the tap is confirmed");
            var expected = view.ScreenToBaseSurface(new PointF(200, 100));
            // The tap reports both its screen position and the base-surface location under it.
            Assert.Equal((200f, 100f, expected.X, expected.Y), (tapped.Position.X, tapped.Position.Y, tapped.Location.X, tapped.Location.Y));
            // The press is lifted at the down time plus 600 so that it counts as a hold, and the
            // held location matches the surface under 600,500.
            var down = Host.Press(view, 600, 500);
            Host.Touch(view, MotionEventActions.Up, down, down + 600, (600, 500));
            Assert.Equal(view.ScreenToBaseSurface(new PointF(600, 500)).Y, held.Location.Y);

            // A double tap zooms in on its point by the zoom factor: the camera quarters its distance to the ground there; a two-finger tap zooms out.
            view.InteractionOptions = new SceneViewInteractionOptions { ZoomFactor = 4 };
            // With ZoomFactor 4, a double tap at the center cuts the camera's 1000 m altitude to
            // 1000/4 = 250 and keeps it over -117,34.
            Host.DoubleTap(view, 400, 300);
            Assert.Equal((-117.0, 34.0), (Math.Round(doubleTapped.Location.X, 9), Math.Round(doubleTapped.Location.Y, 9)));
            Assert.Equal((-117.0, 34.0, 250.0, 0.0, 0.0), State(view));
            // A two-finger tap zooms out by the same factor: 250 × 4 = 1000.
            Host.TwoFingerTap(view, (400, 300), (600, 300));
            Assert.Equal((-117.0, 34.0, 1000.0, 0.0, 0.0), State(view));

            // A drag carries the ground under the finger along; a flick carries it on past the finger.
            var ground = view.ScreenToBaseSurface(new PointF(400, 300));
            // The drag moves 100 px right and 100 px up, and the ground point follows the finger
            // exactly to 500,200.
            Host.Drag(view, (400, 300), (500, 200));
            Assert.Equal((500, 200), At(view, ground));
            // A 200 px drag to the left in five steps, with 10 as the last argument, is fast
            // enough to flick: the ground point ends left of 300.
            Host.Drag(view, (500, 200), (300, 200), 5, 10);
            Assert.True(At(view, ground).X < 300);

            // A pinch zooms and a twist turns the camera around the ground under the fingers; two fingers dragged up tilt it.
            view = Shown(45);
            // The ground point under 300,250 is remembered on a view pitched 45°.
            ground = view.ScreenToBaseSurface(new PointF(300, 250));
            // A twist of 0° with 600 as its last argument acts as a pinch. The camera drops below
            // 1000 m, heading and pitch stay unchanged, and the ground point stays under 300,250.
            Host.Twist(view, 300, 250, 0, 600);
            Assert.True(State(view) is { Z: < 1000, Heading: 0, Pitch: 45 });
            Assert.Equal((300, 250), At(view, ground));
            view = Shown(45);
            // A 30° twist turns the heading past 25° while the pitch stays 45.
            Host.Twist(view, 300, 250, 30);
            Assert.True(State(view) is { Heading: > 25, Pitch: 45 });
            Assert.Equal((300, 250), At(view, ground));
            view = Shown(45);
            Host.TwoFingers(view, ((300, 450), (500, 450)), ((300, 250), (500, 250)));
            // Moving both fingers 200 px up raises the pitch from 45° to 75°, compared to 3
            // places.
            Assert.Equal((0.0, 75.0), (State(view).Heading, Math.Round(State(view).Pitch, 3)));

            // A double tap then a drag turns the camera where it stands.
            view = Shown();
            // A tap followed straight away by a drag makes a double-tap drag, which turns the
            // camera while it stays at -117, 34, 1000 m.
            Host.Tap(view, 400, 300);
            Host.Drag(view, (400, 300), (500, 200));
            Assert.True(State(view) is { X: -117, Y: 34, Z: 1000, Heading: > 0, Pitch: > 0 });
        }

        [Fact]
        public void TwoFingersTiltOrPinchAndTwistByHowTheyFirstMove()
        {
            // Fingers that barely move choose neither and leave the camera be.
            var view = Shown(45);
            // The starting state is captured to show that nothing changed afterwards.
            var start = State(view);
            // Both fingers move only 40 px up, too little to choose tilt or pinch and twist.
            Host.TwoFingers(view, ((300, 450), (500, 450)), ((300, 410), (500, 410)));
            Assert.Equal(start, State(view));

            // Moving together before they turn, they tilt the camera and the turn is ignored.
            view = Shown();
            // The midpoint moves 300 px up, from 400,500 to 400,200. The finger line turns by
            // atan(200/346.4), which is 30°, and its 400 px length is kept. The tilt wins, so the
            // heading stays 0.
            Host.TwoFingers(view, ((200, 500), (600, 500)), ((400 - 173.2f, 100), (400 + 173.2f, 300)));
            Assert.True(State(view) is { Heading: 0, Pitch: > 0 });

            // Turning as soon as they move together, they turn the camera and the drag does not tilt it.
            view = Shown(45);
            // The same 30° turn comes with 200 px upward; here the turn wins, so the heading
            // changes and the pitch stays 45.
            Host.TwoFingers(view, ((200, 450), (600, 450)), ((400 - 173.2f, 150), (400 + 173.2f, 350)));
            Assert.True(State(view) is { Heading: > 0, Pitch: 45 });

            // Each gesture turns around its own origin: after a drag, a pinch elsewhere keeps the ground under its fingers.
            Host.Drag(view, (400, 300), (300, 300));
            var ground = view.ScreenToBaseSurface(new PointF(500, 350));
            Host.Twist(view, 500, 350, 0, 600);
            // The pinch at 500,350 keeps the ground under that point, not under the earlier drag's
            // origin.
            Assert.Equal((500, 350), At(view, ground));
        }

        [Fact]
        public void InteractionOptionsGovernTouch()
        {
            var view = Shown();
            // With interaction disabled, a drag, a double tap and a two-finger tap leave the
            // camera at its starting state.
            view.InteractionOptions = new SceneViewInteractionOptions { IsEnabled = false };
            Host.Drag(view, (400, 300), (500, 200));
            Host.DoubleTap(view, 400, 300);
            Assert.Equal((-117.0, 34.0, 1000.0, 0.0, 0.0), State(view));
            Host.TwoFingerTap(view, (400, 300), (600, 300));
            Assert.Equal((-117.0, 34.0, 1000.0, 0.0, 0.0), State(view));

            view.InteractionOptions = new SceneViewInteractionOptions { IsFlickEnabled = false };
            var ground = view.ScreenToBaseSurface(new PointF(400, 300));
            // The same fast five-step drag that flicked earlier now stops with the ground exactly
            // under the finger at 200,300.
            Host.Drag(view, (400, 300), (200, 300), 5, 10);
            Assert.Equal((200, 300), At(view, ground));

            view.InteractionOptions = new SceneViewInteractionOptions { CanZoom = false };
            // The state is captured before the gestures that CanZoom false must block: the double
            // tap, the two-finger tap and the pinch.
            var start = State(view);
            Host.DoubleTap(view, 400, 300);
            Host.TwoFingerTap(view, (400, 300), (600, 300));
            Host.Twist(view, 400, 300, 0, 600);
            Assert.Equal(start, State(view));

            // No options are the defaults.
            view.InteractionOptions = null;
            Host.DoubleTap(view, 400, 300);
            // After null options, a double tap halves the 1000 m altitude to 500, so the default
            // zoom factor is 2.
            Assert.Equal(500, State(view).Z);
        }

        [Fact]
        public void NothingNavigatesBeforeTheViewHasASpatialReference()
        {
            // Without a scene the view has no spatial reference, so a drag, a double tap, a
            // two-finger tap and a twist all leave the camera unchanged.
            var view = Shown(withScene: false);
            var start = State(view);
            Host.Drag(view, (400, 300), (500, 200));
            Host.DoubleTap(view, 400, 300);
            Host.TwoFingerTap(view, (400, 300), (600, 300));
            Host.Twist(view, 400, 300, 30, 600);
            Assert.Equal(start, State(view));

            // Once a scene is set, the same drag moves the camera.
            view.Scene = new Scene();
            Host.Drag(view, (400, 300), (500, 200));
            Assert.NotEqual(start, State(view));
        }

        [Fact]
        public void SettingsReachTheCore()
        {
            // A 512 MB large heap on a 4 GB device: the optimal 1 GB, under 45% of the device's memory. The core asks for it as it starts rendering.
            Assert.Equal(1L << 30, SceneView.MemoryLimit);
            var view = Shown();
            // Shown has drawn the view, so the core already holds the limit as an unsigned byte
            // count.
            Assert.Equal((ulong)SceneView.MemoryLimit, Host.Core(view, "_totalMemory"));
            // A 255 MB limit is rejected with the parameter name, and the limit stays at 1 GB.
            var error = Assert.Throws<ArgumentOutOfRangeException>(() => SceneView.MemoryLimit = 255L << 20);
            Assert.Equal(("MemoryLimit", 1L << 30), (error.ParamName, SceneView.MemoryLimit));
            Assert.StartsWith("The memory limit is too small.", error.Message);

            var changes = Host.PropertyChanges(view);
            var sunTime = new DateTimeOffset(2024, 6, 21, 12, 0, 0, TimeSpan.Zero);
            var color = System.Drawing.Color.FromArgb(255, 10, 20, 30);
            // Every setting is assigned twice with equal values; the second pass must add no
            // reports, so these five properties give five reports.
            for (var i = 0; i < 2; i++)
            {
                view.SunTime = sunTime;
                view.SunLighting = LightingMode.LightAndShadows;
                view.AmbientLightColor = color;
                view.AtmosphereEffect = AtmosphereEffect.Realistic;
                view.SpaceEffect = SpaceEffect.Transparent;
            }
            Assert.Equal((sunTime, LightingMode.LightAndShadows, color, AtmosphereEffect.Realistic, SpaceEffect.Transparent),
                (view.SunTime, view.SunLighting, view.AmbientLightColor, view.AtmosphereEffect, view.SpaceEffect));

            var analysisOverlays = new AnalysisOverlayCollection();
            view.AnalysisOverlays = analysisOverlays;
            // The analysis overlay collection reaches the core as its own core reference.
            Assert.Same(Host.Internal(analysisOverlays, "CoreReference"), Host.Core(view, "AnalysisOverlays"));
            Assert.Same(Host.Internal(view.ImageOverlays, "CoreReference"), Host.Core(view, "ImageOverlays"));
            // Setting ImageOverlays to null leaves the core with none.
            view.ImageOverlays = null;
            Assert.Null(Host.Core(view, "ImageOverlays"));

            var globe = Assert.IsType<GlobeCameraController>(view.CameraController);
            Assert.Same(Host.Internal(globe, "CoreCameraController"), Host.Core(view, "CameraController"));
            var controller = new GlobeCameraController();
            view.CameraController = controller;
            Assert.Same(Host.Internal(controller, "CoreCameraController"), Host.Core(view, "CameraController"));
            view.CameraController = null;
            // Setting a null controller gives a new default globe controller, whose core object
            // differs from the one set before.
            Assert.Same(Host.Internal(Assert.IsType<GlobeCameraController>(view.CameraController), "CoreCameraController"), Host.Core(view, "CameraController"));
            Assert.NotSame(Host.Internal(controller, "CoreCameraController"), Host.Core(view, "CameraController"));
            // Nine reports: the five settings, the two overlay changes and the two controller
            // changes, in that order.
            Host.WaitUntil(() => changes.Count == 9, "the changes are reported");
            Assert.Equal(new[] { "SunTime", "SunLighting", "AmbientLightColor", "AtmosphereEffect", "SpaceEffect", "AnalysisOverlays", "ImageOverlays", "CameraController", "CameraController" }, changes);
        }
    }

    [Collection("Host settings")]
    public class SceneViewDesignTests
    {
        [Fact]
        public void ShowsItsDesignImageInADesigner()
        {
            // The flag is shared by every view, so it is reset in finally even if an assertion
            // fails.
            View.CreateInEditMode = true;
            try
            {
                // A designer measures the view to fit its content: the image it shows.
                var view = new SceneView(Application.Context) { Scene = new Scene() };
                // Both dimensions are measured AtMost, 800 by 600.
                view.Measure(View.MeasureSpec.MakeMeasureSpec(800, MeasureSpecMode.AtMost), View.MeasureSpec.MakeMeasureSpec(600, MeasureSpecMode.AtMost));
                // The design image is read from the control's assembly resources so its natural
                // size can be compared with the preview.
                using var stream = typeof(SceneView).Assembly.GetManifestResourceStream("Esri.ArcGISRuntime.UI.Controls.SceneViewDesignImage.jpg");
                var image = BitmapFactory.DecodeStream(stream);
                Assert.Equal(1, view.ChildCount);
                var preview = Assert.IsType<Android.Widget.ImageView>(view.GetChildAt(0));
                // The single child is an ImageView whose measured size equals the design image's
                // width and height.
                Assert.Equal((image.Width, image.Height), (preview.MeasuredWidth, preview.MeasuredHeight));
            }
            finally
            {
                View.CreateInEditMode = false;
            }
        }
    }
}
