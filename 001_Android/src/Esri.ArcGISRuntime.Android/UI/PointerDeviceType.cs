/*
 * Lists the kinds of pointer device, each with a fixed number.
 */
namespace Esri.ArcGISRuntime.UI
{
    internal enum PointerDeviceType
    {
        Touch = 1,
        /// <summary>
        /// Being zero, Mouse is the value of any unset PointerDeviceType.
        /// </summary>
        Mouse = 0,
        Stylus = 2
    }
}
