/*
 * Holds a pointing device's type, which is set once at construction, plus a pressed button and a
 * pointer count that callers set later.
 */
using System;
using Esri.ArcGISRuntime.UI.Controls;

namespace Esri.ArcGISRuntime.UI
{
    internal sealed class DeviceIndependentPointingDevice : IDeviceIndependentPointingDevice
    {
        internal enum Button
        {
            None = 0,
            Left,
            Middle,
            Right
        }

        public DeviceIndependentPointingDevice(PointerDeviceType type)
        {
            // The cast converts by numeric value, so the two enums must keep matching numbers.
            Type = (DeviceType)type;
        }

        internal int PointerID { get; private set; }
        public Button PointingDeviceButton { get; set; }
        public DeviceType Type { get; private set; }
        public int PointerCount { get; set; }
    }
}
