/*
 * Drives the callout of the Android map and scene views end to end. It covers showing the callout
 * from a CalloutDefinition or a custom view, tracking a graphic or dynamic entity, and choosing
 * the anchor, icon and leader side. It also covers sizing against width limits, restyling with
 * light and dark colours, touch handling, and visibility in a scene. Each test builds its view on
 * the main thread through Ui and lets Host report it drawn. It then asserts on the callout's child
 * views, waiting through Host.WaitUntil where the views update later. Frame runs a pending layout
 * so moves are seen at once, and PointsAt works out from the callout's bounds and padding where
 * its leader tip lands.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Widget;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.RealTime;
using Esri.ArcGISRuntime.Symbology;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.UI.Controls;
using Xunit;
using Color = System.Drawing.Color;
using Position = Esri.ArcGISRuntime.UI.CalloutLeaderPosition;

namespace Tests.Callout
{
    // The app's calls run on the main thread, as on a device; the test thread waits for them and reads the views.
    // The callout is the GeoView's last child; its content is the callout's child; the device has density 2.
    [Collection("Host settings")]
    public class CalloutTests
    {
        [Fact]
        public void ShowCalloutAtShowsTheDefinitionAtItsLocation()
        {
            var view = NewMapView();
            object clicked = null;
            // MaxWidth and the leader offsets are in DIPs, so at density 2 they become 200 px and
            // (10, 6) px.
            var definition = new CalloutDefinition("Title", "Detail")
            {
                Icon = Image(Color.Red), ButtonImage = Image(Color.Blue), Tag = "tag", OnButtonClick = tag => clicked = tag,
                MaxWidth = 100, LeaderOffsetX = 5, LeaderOffsetY = 3,
            };
            // Projecting to WGS84 gives the location a spatial reference other than the view's,
            // yet the callout must still be placed at screen (300, 200).
            var location = GeometryEngine.Project(At(view, 300, 200), SpatialReferences.Wgs84);
            Ui(() => view.ShowCalloutAt((MapPoint)location, definition));
            // The images load later, so the test waits for the red and blue pixels before reading
            // the rest.
            Host.WaitUntil(() => Pixel(Icon(view)) == Color.Red.ToArgb() && Pixel(Button(view)) == Color.Blue.ToArgb(), "the icon and button show their images");
            Assert.True(view.IsCalloutVisible);
            Assert.Equal(("Title", "Detail"), (Title(view).Text, Detail(view).Text));
            // A MaxWidth of 100 DIPs is 200 px, the upper bound on the content width.
            Assert.InRange(Content(view).Width, 1, 200);
            // The offset moves the tip from (300, 200) to (300 + 10, 200 − 6), that is, 5 DIPs
            // right and 3 DIPs up at density 2.
            PointsAt(view, 310, 194);
            // PerformClick returns true only when a click listener is set; the definition's
            // callback receives the definition's Tag.
            Assert.True(Button(view).PerformClick());
            Assert.Equal("tag", clicked);

            // A location without a spatial reference is in the view's.
            var plain = At(view, 200, 150);
            Ui(() => view.ShowCalloutAt(new MapPoint(plain.X, plain.Y), new CalloutDefinition("Plain")));
            PointsAt(view, 200, 150);

            Ui(view.DismissCallout);
            Assert.False(view.IsCalloutVisible);
            // Dismissing hides the callout and removes its content view.
            Assert.Equal((ViewStates.Gone, 0), (Callout(view).Visibility, Callout(view).ChildCount));
        }

        [Fact]
        public void ShowCalloutAtRejectsMissingArguments()
        {
            var view = NewMapView();
            var location = At(view, 400, 300);
            // Both overloads check the location and the content for null, and nothing is shown.
            Assert.Throws<ArgumentNullException>(() => view.ShowCalloutAt(null, new CalloutDefinition("x")));
            Assert.Throws<ArgumentNullException>(() => view.ShowCalloutAt(location, (CalloutDefinition)null));
            Assert.Throws<ArgumentNullException>(() => view.ShowCalloutAt(null, new TextView(Application.Context)));
            Assert.Throws<ArgumentNullException>(() => view.ShowCalloutAt(location, (View)null));
            Assert.False(view.IsCalloutVisible);
        }

        [Fact]
        public void ShowCalloutAtShowsACustomView()
        {
            var view = NewMapView();
            var content = new TextView(Application.Context) { Text = "Custom content" };
            // An offset of (4, −3) DIPs is (8, −6) px at density 2.
            Ui(() => view.ShowCalloutAt(At(view, 400, 30), content, new PointF(4, -3)));
            var callout = Callout(view);
            Assert.True(view.IsCalloutVisible);
            Assert.Same(content, callout.GetChildAt(0));
            // The callout is as wide as the measured custom view plus the callout's own left and
            // right padding.
            Assert.Equal(content.MeasuredWidth + callout.PaddingLeft + callout.PaddingRight, callout.Width);
            // The leader offset (in DIPs) turns with the leader: here at the top, then at the right.
            PointsAt(view, 408, 24);
            Ui(() => view.ShowCalloutAt(At(view, 780, 300), content, new PointF(4, -3)));
            // Near the right edge the offset applies reversed: (780 − 8, 300 + 6) = (772, 306).
            PointsAt(view, 772, 306);
        }

        [Fact]
        public void ShowCalloutForGeoElementAnchorsFillsAndFollowsTheGraphic()
        {
            var view = NewMapView();
            // The square covers screen (300, 200) to (500, 400), so the tap at (350, 250) lies
            // inside it and becomes the anchor.
            var graphic = new Graphic(Square(view, 300, 200, 500, 400), Marker(Color.Lime));
            graphic.Attributes["name"] = "Bob";
            // With a null text, the title and detail come from the expressions, with {name}
            // replaced by the graphic's attribute.
            Ui(() => view.ShowCalloutForGeoElement(graphic, new PointF(350, 250), new CalloutDefinition(null) { TextExpression = "Hi {name}", DetailTextExpression = "{name}!" }));
            // The icon shows the graphic's own lime symbol.
            Host.WaitUntil(() => Title(view).Text == "Hi Bob" && Detail(view).Text == "Bob!" && Pixel(Icon(view)) == Color.Lime.ToArgb(), "the callout shows the graphic");
            PointsAt(view, 350, 250);

            graphic.Attributes["name"] = "Al";
            // Changing an attribute updates the text with no further call.
            Host.WaitUntil(() => Title(view).Text == "Hi Al", "the text follows the attributes");
            graphic.Geometry = At(view, 600, 350);
            // The geometry change only requests a layout; Frame runs it so the callout's new
            // position can be read.
            Frame(view);
            PointsAt(view, 600, 350);

            // Another callout ends the tracking.
            Ui(() => view.ShowCalloutAt(At(view, 200, 300), new CalloutDefinition("Other")));
            graphic.Geometry = At(view, 650, 350);
            Frame(view);
            // The graphic has moved to (650, 350), but the callout stays at (200, 300).
            PointsAt(view, 200, 300);
        }

        [Fact]
        public void ShowCalloutForGeoElementFollowsADynamicEntity()
        {
            var view = NewMapView();
            var entity = new DynamicEntity(At(view, 300, 300), new Dictionary<string, object> { ["speed"] = 5 });
            // The tap at (0, 0) is far from the point, yet the callout anchors at the entity's
            // point itself.
            Ui(() => view.ShowCalloutForGeoElement(entity, new PointF(0, 0), new CalloutDefinition(null) { TextExpression = "{speed} kn" }));
            Host.WaitUntil(() => Title(view).Text == "5 kn", "the text is filled");
            PointsAt(view, 300, 300);

            entity.Geometry = At(view, 500, 250);
            // A move needs a layout pass before it shows, while a new speed needs only the wait.
            Frame(view);
            PointsAt(view, 500, 250);
            entity.Attributes["speed"] = 7;
            Host.WaitUntil(() => Title(view).Text == "7 kn", "the text follows the entity");

            Ui(() => view.ShowCalloutAt(At(view, 200, 200), new CalloutDefinition("Other")));
            entity.Geometry = At(view, 600, 300);
            Frame(view);
            // Once another callout is shown, the entity's move to (600, 300) no longer moves the
            // callout.
            PointsAt(view, 200, 200);
        }

        [Fact]
        public void CalloutAnchorDependsOnTheGeometryType()
        {
            var view = NewMapView();
            // Shows a fresh graphic with the given geometry, tapped at (tapX, tapY), and expects
            // the tip at (x, y).
            void Anchors(Geometry geometry, float tapX, float tapY, float x, float y)
            {
                Ui(() => view.ShowCalloutForGeoElement(new Graphic(geometry), new PointF(tapX, tapY), new CalloutDefinition("Anchor")));
                PointsAt(view, x, y);
            }

            // A point anchors at itself, so the tap at (600, 400) makes no difference.
            Anchors(At(view, 250, 200), 600, 400, 250, 200);
            var corner = At(view, 300, 200);
            var opposite = At(view, 500, 400);
            // Screen y grows downward, so opposite has the smaller map Y and the envelope spans
            // screen (300, 200) to (500, 400). The tap at (600, 300), outside it, lands at (500,
            // 300) on its right edge.
            Anchors(new Envelope(corner.X, opposite.Y, opposite.X, corner.Y, view.SpatialReference), 600, 300, 500, 300);
            var line = new[] { At(view, 300, 300), At(view, 500, 300) };
            // A multipoint anchors at a vertex: (300, 300), the nearer of its two points to the
            // tap at (380, 320).
            Anchors(new Multipoint(line), 380, 320, 300, 300);
            // The same points as a polyline anchor on the line itself, straight above the tap, at
            // (380, 300).
            Anchors(new Polyline(line), 380, 320, 380, 300);
        }

        [Fact]
        public void CalloutIconComesFromTheSymbolElseTheRenderer()
        {
            var view = NewMapView();
            var location = At(view, 400, 300);
            var overlay = new GraphicsOverlay { Renderer = new SimpleRenderer(Marker(Color.Blue)) };
            var withSymbol = new Graphic(location, Marker(Color.Lime));
            var withoutSymbol = new Graphic(location);
            overlay.Graphics.Add(withSymbol);
            overlay.Graphics.Add(withoutSymbol);
            var table = new FeatureCollectionTable();
            _ = new FeatureLayer(table) { Renderer = new SimpleRenderer(Marker(Color.Red)) };
            // Waits for the icon's top-left pixel to take the given colour; icon, when given, goes
            // into the definition.
            void Shows(GeoElement element, Color color, RuntimeImage icon = null)
            {
                Ui(() => view.ShowCalloutForGeoElement(element, new PointF(400, 300), new CalloutDefinition("Icon") { Icon = icon }));
                Host.WaitUntil(() => Pixel(Icon(view)) == color.ToArgb(), "the icon is " + color.Name);
            }

            // Without its own symbol, a graphic takes the blue symbol of its overlay's renderer.
            Shows(withoutSymbol, Color.Blue);
            // A feature created from the table takes the red symbol of the layer built on that
            // table, though the test keeps no reference to the layer.
            Shows(table.CreateFeature(null, location), Color.Red);
            // A definition Icon takes precedence over the graphic's lime symbol.
            Shows(withSymbol, Color.Yellow, Image(Color.Yellow));
        }

        [Fact]
        public void CalloutKeepsPointingAtItsLocationAsTheViewpointChanges()
        {
            var view = NewMapView();
            var location = At(view, 400, 300);
            Ui(() => view.ShowCalloutAt(location, new CalloutDefinition("Here")));
            // The new viewpoint centres on screen (300, 200), halves the scale and rotates by 30
            // degrees. The wait makes sure the location has moved before the tip is checked
            // against its new screen position.
            Ui(() => view.SetViewpoint(new Viewpoint(At(view, 300, 200), view.MapScale / 2, 30)));
            Host.WaitUntil(() => view.LocationToScreen(location).X > 500, "the map has moved");
            PointsAt(view, view.LocationToScreen(location).X, view.LocationToScreen(location).Y);
        }

        [Fact]
        public void LeaderGoesOnTheAllowedSideThatFits()
        {
            var view = NewMapView();
            void Side(float x, float y, Position side)
            {
                Ui(() => view.ShowCalloutAt(At(view, x, y), new CalloutDefinition("Leader")));
                Host.WaitUntil(() => LeaderSide(Callout(view)) == side, "the leader is at the " + side);
                PointsAt(view, x, y);
            }

            // With the default sides, the callout sits right of a point at x = 20, with its leader
            // on its left.
            Side(20, 300, Position.Left);
            Ui(() => view.CalloutStyle = new CalloutStyle { LeaderPosition = Position.Left | Position.Right });
            // With only Left and Right allowed, a point in the middle gets the leader on the
            // right.
            Side(400, 300, Position.Right);
            Ui(() => view.CalloutStyle = new CalloutStyle { LeaderPosition = Position.Top });
            // With only Top allowed, the leader is on top, even at y = 500.
            Side(400, 500, Position.Top);
        }

        [Fact]
        public void CalloutMeasuresItsContentAgainstTheMaxWidths()
        {
            var view = NewMapView();
            // The smallest limit applies: the view's width less its left and right insets and three leader heights,
            // the style's MaxWidth and the definition's (both in DIPs). Each character of the detail text is 14 px wide.
            void Measures(double maxWidth, int limit)
            {
                // The detail is 100 characters, 1400 px wide unwrapped, so each limit below is
                // reached.
                Ui(() => view.ShowCalloutAt(At(view, 400, 300), new CalloutDefinition("T", new string('x', 100)) { MaxWidth = maxWidth }));
                // Wrapping at whole 14 px characters can leave up to 13 px unused, hence the range
                // from limit − 13 to limit.
                Assert.InRange(Content(view).Width, limit - 13, limit);
            }

            // No other limit applies: 800 − 3 × 20 = 740 px.
            Measures(double.NaN, 800 - 3 * 20);
            Ui(() => view.SetViewInsets(10, 0, 20, 0));
            // Insets of 10 and 20 DIPs are 20 and 40 px, so the limit is 800 − 60 − 60 = 680.
            Measures(double.NaN, 800 - 2 * (10 + 20) - 3 * 20);
            Ui(() => view.CalloutStyle = new CalloutStyle { MaxWidth = 150 });
            // The style's 150 DIPs is 300 px and the definition's 100 DIPs is 200 px; the smaller
            // gives 200.
            Measures(100, 200);
            // The definition's 200 DIPs is 400 px, so the style's 300 px applies.
            Measures(200, 300);
        }

        [Fact]
        public void CalloutStyleChangesRedrawTheCalloutAndDarkModeUsesTheDarkColors()
        {
            // The shared configuration's UiMode is changed below, so it is saved here and restored
            // in finally.
            var configuration = Application.Context.Resources.Configuration;
            var uiMode = configuration.UiMode;
            try
            {
                var view = NewMapView();
                var style = new CalloutStyle { BackgroundColor = Color.Yellow, BorderColor = Color.Blue, TextColor = Color.Red, BorderWidth = 2, CornerRadius = 4 };
                Ui(() =>
                {
                    view.CalloutStyle = style;
                    view.ShowCalloutAt(At(view, 400, 300), new CalloutDefinition("Title", new string('x', 30)));
                });
                var callout = Callout(view);
                // The frame is one filled path in the background colour and one stroked path in
                // the border colour, 2 DIPs = 4 px wide.
                Assert.Equal(new[] { (Color.Yellow.ToArgb(), 0f), (Color.Blue.ToArgb(), 4f) }, Drawn(callout));
                Assert.Equal(Color.Red.ToArgb(), Title(view).CurrentTextColor);
                // The bottom padding exceeds the top by the leader height: 32 − 12 = 20 px.
                Assert.Equal((12, 32), (callout.PaddingTop, callout.PaddingBottom));
                // A 4 px border insets the tip by 4 px.
                PointsAt(view, 400, 300, 4);

                Ui(() =>
                {
                    // The changes go to the style object already set on the view; Frame then runs
                    // the layout they request.
                    style.BackgroundColor = Color.Lime;
                    style.TextColor = Color.Green;
                    style.BorderWidth = 0;
                    style.CornerRadius = 10;
                    style.LeaderHeight = 20;
                    style.MaxWidth = 75;
                });
                Frame(view);
                // A border width of 0 drops the stroked path.
                Assert.Equal(new[] { (Color.Lime.ToArgb(), 0f) }, Drawn(callout));
                Assert.Equal(Color.Green.ToArgb(), Title(view).CurrentTextColor);
                // A LeaderHeight of 20 DIPs is 40 px, so 60 − 20 = 40.
                Assert.Equal((20, 60), (callout.PaddingTop, callout.PaddingBottom));
                // A MaxWidth of 75 DIPs caps the content at 150 px.
                Assert.InRange(Content(view).Width, 1, 150);
                PointsAt(view, 400, 300, 0);

                // Night mode is switched on in the configuration; the style change in the next
                // call makes the callout redraw with the Dark colours.
                configuration.UiMode = UiMode.TypeNormal | UiMode.NightYes;
                Ui(() =>
                {
                    style.BorderWidth = 1;
                    style.DarkBackgroundColor = Color.Black;
                    style.DarkBorderColor = Color.Gray;
                    style.DarkTextColor = Color.White;
                });
                Frame(view);
                // A border width of 1 DIP gives a 2 px stroke.
                Assert.Equal(new[] { (Color.Black.ToArgb(), 0f), (Color.Gray.ToArgb(), 2f) }, Drawn(callout));
                Assert.Equal(Color.White.ToArgb(), Title(view).CurrentTextColor);
            }
            finally
            {
                configuration.UiMode = uiMode;
            }
        }

        [Fact]
        public void TouchesOnTheCalloutDoNotReachTheMap()
        {
            var view = NewMapView();
            var taps = new List<PointF>();
            view.GeoViewTapped += (s, e) => taps.Add(e.Position);
            Ui(() => view.ShowCalloutAt(At(view, 400, 300), new CalloutDefinition("Tap me")));
            var callout = Callout(view);
            // The middle of the callout, in the map view's coordinates.
            float x = callout.Left + callout.Width / 2f, y = callout.Top + callout.Height / 2f;
            var center = At(view, 400, 300);

            Host.Tap(view, x, y);
            // A drag that starts on the callout must not pan the map either.
            Host.Drag(view, (x, y), (100, 100));
            // A tap is confirmed on the main thread once the double-tap timeout has passed.
            var waited = false;
            new Handler(Looper.MainLooper).PostDelayed(() => waited = true, ViewConfiguration.DoubleTapTimeout + 100);
            Host.WaitUntil(() => waited, "the double-tap timeout has passed");
            // Neither the tap nor the drag reached GeoViewTapped, and screen (400, 300) still
            // shows the same map point.
            Assert.Empty(taps);
            Assert.Equal((center.X, center.Y), (At(view, 400, 300).X, At(view, 400, 300).Y));

            // A tap at (100, 100), off the callout, must reach the map.
            Host.Tap(view, 100, 100);
            Host.WaitUntil(() => taps.Count == 1, "a tap beside the callout reaches the map");
        }

        [Fact]
        public void CalloutOnASceneViewShowsWhereTheLocationIsVisible()
        {
            SceneView view = null;
            Ui(() => view = new SceneView(Application.Context) { Scene = new Scene() });
            Host.Drawn(view, Ui);
            var callout = Callout(view);
            var location = new MapPoint(10, 20);
            // Moves the camera and waits for the callout to show or hide; when it is shown, the
            // tip must be at the location's current screen position.
            void Shows(Camera camera, bool visible)
            {
                Ui(() => view.SetViewpointCamera(camera));
                Host.WaitUntil(() => callout.Visibility == (visible ? ViewStates.Visible : ViewStates.Gone), "the callout is shown: " + visible);
                if (visible)
                {
                    PointsAt(view, view.LocationToScreen(location).X, view.LocationToScreen(location).Y);
                }
            }

            Ui(() => view.ShowCalloutAt(location, new CalloutDefinition("Scene")));
            // Camera takes latitude, longitude, altitude, heading, pitch and roll, and
            // MapPoint(10, 20) is longitude 10, latitude 20. A camera looking straight down from
            // near the point shows the callout.
            Shows(new Camera(18, 12, 2e6, 0, 0, 0), true);
            // At longitude 100 the camera is 90 degrees of longitude away, and the callout is
            // hidden.
            Shows(new Camera(20, 100, 2e6, 0, 0, 0), false);
            // Back over the point and lower, the callout shows again.
            Shows(new Camera(20, 10, 1e6, 0, 0, 0), true);

            // The tap is taken to the base surface.
            var area = new Polygon(new[] { new MapPoint(5, 15), new MapPoint(15, 15), new MapPoint(15, 25), new MapPoint(5, 25) });
            // For an area, the tip goes where the tap lands rather than to a vertex.
            Ui(() => view.ShowCalloutForGeoElement(new Graphic(area), new PointF(450, 250), new CalloutDefinition("Area")));
            PointsAt(view, 450, 250);
        }

        // Calls the app makes run on the main thread.
        static void Ui(Action action)
        {
            // done is set after the catch, so the wait ends even when the action throws; the error
            // is then rethrown on the test thread inside an AggregateException.
            Exception error = null;
            var done = false;
            new Handler(Looper.MainLooper).Post(() =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    error = e;
                }
                done = true;
            });
            Host.WaitUntil(() => done, "the main thread has run the call");
            if (error != null)
            {
                throw new AggregateException(error);
            }
        }

        // The window's next layout pass, which Android runs on the main thread when a view has requested one.
        static void Frame(View view) => Ui(() =>
        {
            // Without a pending layout request there is nothing to lay out, and the call does
            // nothing.
            if (view.IsLayoutRequested)
            {
                Host.LayOut(view);
            }
        });

        static MapView NewMapView()
        {
            MapView view = null;
            // The view is given a map to draw and is created on the main thread, like every view
            // call here.
            Ui(() => view = new MapView(Application.Context) { Map = new Map() });
            return Host.Drawn(view, Ui);
        }

        /// <summary>
        /// The map point under a screen pixel, so that tests can state places in pixels.
        /// </summary>
        static MapPoint At(MapView view, float x, float y) => view.ScreenToLocation(new PointF(x, y));

        static Polygon Square(MapView view, float left, float top, float right, float bottom) =>
            new Polygon(new[] { At(view, left, top), At(view, right, top), At(view, right, bottom), At(view, left, bottom) });

        static SimpleMarkerSymbol Marker(Color color) => new SimpleMarkerSymbol(SimpleMarkerSymbolStyle.Square, color, 10);

        static RuntimeImage Image(Color color)
        {
            // 16 × 16 pixels of 4 bytes each, in R, G, B, A order, which is how an Argb8888 bitmap
            // holds its pixels in memory.
            var pixels = new byte[16 * 16 * 4];
            for (var i = 0; i < pixels.Length; i += 4)
            {
                (pixels[i], pixels[i + 1], pixels[i + 2], pixels[i + 3]) = (color.R, color.G, color.B, color.A);
            }
            var bitmap = Bitmap.CreateBitmap(16, 16, Bitmap.Config.Argb8888);
            bitmap.CopyPixelsFromBuffer(Java.Nio.ByteBuffer.Wrap(pixels));
            // Blocks until the runtime image is ready.
            return bitmap.ToRuntimeImageAsync().Result;
        }

        static ViewGroup Callout(ViewGroup view) => (ViewGroup)view.GetChildAt(view.ChildCount - 1);

        static ViewGroup Content(ViewGroup view) => (ViewGroup)Callout(view).GetChildAt(0);

        /// <summary>
        /// The content's children are the icon, a group holding the title and detail, and the
        /// button.
        /// </summary>
        static ImageView Icon(ViewGroup view) => (ImageView)Content(view).GetChildAt(0);

        static ImageView Button(ViewGroup view) => (ImageView)Content(view).GetChildAt(2);

        static TextView Title(ViewGroup view) => (TextView)((ViewGroup)Content(view).GetChildAt(1)).GetChildAt(0);

        static TextView Detail(ViewGroup view) => (TextView)((ViewGroup)Content(view).GetChildAt(1)).GetChildAt(1);

        /// <summary>
        /// The top-left pixel of the image, or null while the view shows no bitmap.
        /// </summary>
        static int? Pixel(ImageView image) => (image.Drawable as BitmapDrawable)?.Bitmap.GetPixel(0, 0);

        // The leader's side is the one padded for it.
        static Position LeaderSide(View c)
        {
            // The side with the most padding wins; ties resolve in the order bottom, top, left,
            // right.
            var most = Math.Max(Math.Max(c.PaddingLeft, c.PaddingTop), Math.Max(c.PaddingRight, c.PaddingBottom));
            return most == c.PaddingBottom ? Position.Bottom : most == c.PaddingTop ? Position.Top : most == c.PaddingLeft ? Position.Left : Position.Right;
        }

        // The leader's tip is in the middle of its side, inset by the border's width in pixels.
        static void PointsAt(ViewGroup view, float x, float y, int border = 2)
        {
            var c = Callout(view);
            Host.WaitUntil(() =>
            {
                // The tip for each side, inset by border px from that edge of the callout.
                var (tipX, tipY) = LeaderSide(c) switch
                {
                    Position.Bottom => (c.Left + c.Width / 2, c.Bottom - border),
                    Position.Top => (c.Left + c.Width / 2, c.Top + border),
                    Position.Left => (c.Left + border, c.Top + c.Height / 2),
                    _ => (c.Right - border, c.Top + c.Height / 2),
                };
                // The callout must also be visible, and a tip within 1.5 px of the point counts.
                return c.Visibility == ViewStates.Visible && Math.Abs(tipX - x) <= 1.5 && Math.Abs(tipY - y) <= 1.5;
            }, $"the callout points at ({x}, {y})");
        }

        // The colors the callout's frame is drawn with, and the border's width.
        static (int, float)[] Drawn(View callout)
        {
            // Only DrawPath calls are recorded, in the order the background draws them.
            var canvas = new RecordingCanvas();
            callout.Background.Draw(canvas);
            return canvas.Paths.ToArray();
        }

        sealed class RecordingCanvas : Canvas
        {
            public readonly List<(int, float)> Paths = new List<(int, float)>();

            /// <summary>
            /// A stroked paint records its stroke width; a filled one records 0.
            /// </summary>
            public override void DrawPath(Path path, Paint paint) =>
                Paths.Add((paint.Color.ToArgb(), paint.GetStyle() == Paint.Style.Stroke ? paint.StrokeWidth : 0));
        }
    }

    /// <summary>
    /// Tests in this collection do not run alongside any other tests, since they change shared
    /// state such as the configuration's UiMode.
    /// </summary>
    [CollectionDefinition("Host settings", DisableParallelization = true)]
    public class HostSettingsCollection
    {
    }
}
