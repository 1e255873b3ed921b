// Does the host's part for a MapView, as a device and an app would: the application context, a map with a graphics
// overlay holding two point graphics, laid out at 800x600 px; then it taps, drags, pinches, identifies, sets the
// viewpoint center, exports an image and shows a callout at a tapped graphic; then a SceneView with a camera.
// It prints what came back.
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Android.App;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Esri.ArcGISRuntime.Geometry;
using Esri.ArcGISRuntime.Mapping;
using Esri.ArcGISRuntime.UI;
using Esri.ArcGISRuntime.UI.Controls;

var overlay = new GraphicsOverlay();
// MapPoint takes x first, so longitude comes before latitude. The name attribute is read later by
// identify and by the callout.
foreach (var (name, latitude, longitude) in new[] { ("Paris", 48.8566, 2.3522), ("Berlin", 52.52, 13.405) })
{
    var graphic = new Graphic(new MapPoint(longitude, latitude, SpatialReferences.Wgs84));
    graphic.Attributes["name"] = name;
    overlay.Graphics.Add(graphic);
}

// The map uses Web Mercator while the graphics are in WGS84.
using var view = new MapView(Application.Context) { Map = new Map(SpatialReferences.WebMercator) };
view.GraphicsOverlays.Add(overlay);
// The view is sized to 800x600 before drawing, so every pixel position used below falls inside it.
LayOut(view);
WaitUntil(() => view.DrawStatus == DrawStatus.Completed, "the map is drawn");
view.SetViewpoint(new Viewpoint(50, 8, 40_000_000));
Console.WriteLine($"Drawn at 800x600 px: {Where()}");

GeoViewInputEventArgs tapped = null;
view.GeoViewTapped += (s, e) => tapped = e;
// A Down and an Up at the same point 50 ms apart make a tap; both events share the same down time.
var now = SystemClock.UptimeMillis();
Touch(MotionEventActions.Down, now, now, (200, 150));
Touch(MotionEventActions.Up, now, now + 50, (200, 150));
WaitUntil(() => tapped != null, "the tap is confirmed");
Console.WriteLine($"Tap at ({tapped.Position.X}, {tapped.Position.Y}) px: location {LatLon(tapped.Location)}");

var before = Where();
now = SystemClock.UptimeMillis();
Touch(MotionEventActions.Down, now, now, (400, 300));
// Ten moves of (10, 5) px, 100 ms apart, take the finger from (400, 300) to (500, 350), the (100,
// 50) px drag that is printed.
for (var i = 1; i <= 10; i++)
{
    Touch(MotionEventActions.Move, now, now + i * 100, (400 + 10 * i, 300 + 5 * i));
}
Touch(MotionEventActions.Up, now, now + 1000, (500, 350));
Console.WriteLine($"Drag by (100, 50) px: {before} -> {Where()}");

before = Where();
now = SystemClock.UptimeMillis();
Touch(MotionEventActions.Down, now, now, (200, 300));
// The second finger goes down. Android keeps the pointer index in the action bits above bit 8, so
// (1 << 8) names pointer 1.
Touch(MotionEventActions.PointerDown | (MotionEventActions)(1 << 8), now, now, (200, 300), (600, 300));
for (var i = 1; i <= 10; i++)
{
    // Each step moves both fingers 10 px outward, so their 400 px gap grows by 20 px per step to
    // 600 px after ten steps.
    Touch(MotionEventActions.Move, now, now + i * 50, (200 - 10 * i, 300), (600 + 10 * i, 300));
}
Touch(MotionEventActions.PointerUp | (MotionEventActions)(1 << 8), now, now + 500, (100, 300), (700, 300));
// The second finger lifts first, and then the last finger sends a plain Up.
Touch(MotionEventActions.Up, now, now + 500, (100, 300));
Console.WriteLine($"Pinch from 400 to 600 px apart: {before} -> {Where()}");

var berlin = view.LocationToScreen(overlay.Graphics[1].Geometry as MapPoint);
var identified = view.IdentifyGraphicsOverlayAsync(overlay, berlin, 10, false).Result;
Console.WriteLine($"Identify at ({berlin.X:F1}, {berlin.Y:F1}) px: {string.Join(", ", identified.Graphics.Select(g => g.Attributes["name"]))}");

// A second handler; the first one still stores each tap in tapped.
view.GeoViewTapped += async (s, e) =>
{
    var hit = await view.IdentifyGraphicsOverlayAsync(overlay, e.Position, 10, false);
    if (hit.Graphics.Count > 0)
        view.ShowCalloutForGeoElement(hit.Graphics[0], e.Position, new CalloutDefinition((string)hit.Graphics[0].Attributes["name"]));
};
now = SystemClock.UptimeMillis();
Touch(MotionEventActions.Down, now, now, (berlin.X, berlin.Y));
Touch(MotionEventActions.Up, now, now + 50, (berlin.X, berlin.Y));
// Takes the view's last child as the callout view.
var callout = view.GetChildAt(view.ChildCount - 1);
// Each poll lays the view out on the main thread so the callout gets a size, and the loop ends
// once it is visible with a nonzero width.
WaitUntil(() => { OnMain(() => LayOut(view)); return view.IsCalloutVisible && callout.Width > 0; }, "the callout is shown and laid out");
Console.WriteLine($"Callout for the graphic tapped at ({berlin.X:F1}, {berlin.Y:F1}) px: placed at ({callout.Left}, {callout.Top}), {callout.Width}x{callout.Height} px");

view.SetViewpointCenterAsync(40.4168, -3.7038).Wait();
// LatLon prints latitude first, matching the order the center was given in.
Console.WriteLine($"Center set to 40.4168, -3.7038: the view's center (400, 300) px is at {LatLon(view.ScreenToLocation(new PointF(400, 300)))}");

var image = view.ExportImageAsync().Result;
Console.WriteLine($"Exported image: {image.Width}x{image.Height} px");

using var sceneView = new SceneView(Application.Context) { Scene = new Scene() };
sceneView.SetViewpointCamera(new Camera(34.0, -117.0, 1000, 0, 0, 0));
LayOut(sceneView);
WaitUntil(() => sceneView.DrawStatus == DrawStatus.Completed, "the scene is drawn");
var ground = sceneView.ScreenToBaseSurface(new PointF(400, 300));
// Y is printed before X, giving latitude then longitude, with the height last.
Console.WriteLine($"Scene camera 1000 m over 34, -117: ScreenToBaseSurface at the view's center is {ground.Y:F4}, {ground.X:F4}, {ground.Z}");

string Where()
{
    var viewpoint = view.GetCurrentViewpoint(ViewpointType.CenterAndScale);
    // Asks for a center-and-scale viewpoint, so TargetGeometry is the center point, which is
    // projected for printing.
    return $"center {LatLon((MapPoint)viewpoint.TargetGeometry)}, scale 1:{viewpoint.TargetScale:N0}";
}

// Runs an app's action on the main thread, as a window's next frame would, and waits for it.
static void OnMain(Action action)
{
    using var done = new ManualResetEventSlim();
    // Posts the action to the main looper and blocks this thread until it has run; the event is
    // disposed after the wait.
    new Handler(Looper.MainLooper).Post(() => { action(); done.Set(); });
    done.Wait();
}

static void LayOut(View view)
{
    view.Measure(View.MeasureSpec.MakeMeasureSpec(800, MeasureSpecMode.Exactly), View.MeasureSpec.MakeMeasureSpec(600, MeasureSpecMode.Exactly));
    view.Layout(0, 0, 800, 600);
}

static string LatLon(MapPoint location)
{
    // Projects to WGS84 so that Y is latitude and X is longitude, then prints latitude first to
    // four decimals.
    var p = (MapPoint)GeometryEngine.Project(location, SpatialReferences.Wgs84);
    return $"{p.Y:F4}, {p.X:F4}";
}

void Touch(MotionEventActions action, long downTime, long eventTime, params (float X, float Y)[] fingers)
{
    // A single finger uses the simple Obtain overload. Several fingers get pointer ids 0 to n - 1,
    // each with its own coordinates.
    var e = fingers.Length == 1
        ? MotionEvent.Obtain(downTime, eventTime, action, fingers[0].X, fingers[0].Y, 0)
        : MotionEvent.Obtain(downTime, eventTime, action, fingers.Length, Enumerable.Range(0, fingers.Length).ToArray(),
            fingers.Select(f => new MotionEvent.PointerCoords { X = f.X, Y = f.Y }).ToArray(), 0, 1, 1, 0, 0, 0, 0);
    view.DispatchTouchEvent(e);
}

static void WaitUntil(Func<bool> condition, string what)
{
    // Polls every 5 ms and throws a TimeoutException, naming what was awaited, once 15 seconds
    // pass without the condition turning true.
    var watch = Stopwatch.StartNew();
    while (!condition())
    {
        if (watch.Elapsed > TimeSpan.FromSeconds(15))
        {
            throw new TimeoutException("Timed out waiting until " + what);
        }
        Thread.Sleep(5);
    }
}
