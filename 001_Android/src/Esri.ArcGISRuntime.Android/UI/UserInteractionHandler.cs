using Android.Graphics;
using Esri.ArcGISRuntime.UI.Controls;
using System;
using System.Collections.Generic;
using Java.Lang;
using System.Linq;
using Android.Animation;
using Android.Views;
using Android.Runtime;

namespace Esri.ArcGISRuntime.UI
{
    /// <summary>
    /// Handles the input handling for a <see cref="GeoView"/>
    /// </summary>
    internal abstract class UserInteractionHandler : Java.Lang.Object
    {
        /// <summary>
        /// Key names passed to OnKeyDown and OnKeyUp. They are compared as exact, case-sensitive
        /// strings in repeatKeys.
        /// </summary>
        internal const string AddKeyName = "Add";
        internal const string SubtractKeyName = "Subtract";

        internal const string LeftKeyName = "Left";
        internal const string RightKeyName = "Right";
        internal const string UpKeyName = "Up";
        internal const string DownKeyName = "Down";

        internal const string ControlKeyName = "Control";
        internal const string AltKeyName = "Alt";
        internal const string ShiftKeyName = "Shift";

        private GeoView _element;
        /// <summary>
        /// Keys in this list are treated as repeating. While a key is listed, its key-down is not
        /// forwarded to the GeoView.
        /// </summary>
        private List<string> repeatKeys = new List<string>();

        protected UserInteractionHandler(GeoView element)
        {
            _element = element;
        }

        protected GeoView Element => _element;

        protected bool OnTapped(PointF screenLocation, DeviceIndependentPointingDevice device)
        {
            return Element.OnGeoViewTapped(screenLocation, device);
        }

        protected bool OnDoubleTapped(PointF screenLocation, DeviceIndependentPointingDevice device)
        {
            return Element.OnGeoViewDoubleTapped(screenLocation, device);
        }

        protected bool OnTwoFingerTap(PointF screenLocation)
        {
            return Element.OnGeoViewTwoFingerTap(screenLocation);
        }

        protected bool OnDoubleTapSlideStart(PointF screenLocation)
        {
            return Element.OnGeoViewDoubleTapSlideStart(screenLocation);
        }

        protected bool OnDoubleTapSlideDrag(PointF screenLocation, double translateX, double translateY)
        {
            return Element.OnGeoViewDoubleTapSlideDrag(screenLocation, translateX, translateY);
        }

        protected void OnDoubleTapSlideEnd(PointF screenLocation, double translateX, double translateY)
        {
            Element.OnGeoViewDoubleTapSlideEnd(screenLocation, translateX, translateY);
        }

        protected bool OnPointerDown()
        {
            return Element.OnGeoViewPointerDown();
        }

        protected bool OnPointerWheel(PointF screenLocation, double rollAmount, DeviceIndependentPointingDevice device)
        {
            return Element.OnGeoViewPointerWheel(screenLocation, rollAmount, device);
        }

        protected bool OnManipulationDelta(PointF origin, PointF screenLocation, double translateX, double translateY,
            double scale, double rotation, bool isFlick, DeviceIndependentPointingDevice device)
        {
            return Element.OnGeoViewManipulationDelta(origin, screenLocation, translateX, translateY, scale, rotation, isFlick, device);
        }

        protected void OnInteractionCompleted(PointF screenLocation, DeviceIndependentPointingDevice device)
        {
            Element.OnGeoViewManipulationComplete(screenLocation, device);
        }

        protected void OnMouseMove(PointF screenLocation, DeviceIndependentPointingDevice device)
        {
            Element.OnGeoViewMouseMove(screenLocation, device);
        }

        protected void OnMouseLeave(PointF screenLocation, DeviceIndependentPointingDevice device)
        {
            Element.OnGeoViewMouseLeave(screenLocation, device);
        }

        protected bool OnKeyDown(string keyName, bool isRepeat)
        {
            // A key already in repeatKeys returns true at once, so the GeoView's key-down handler
            // is not called again for that key.
            var cancelBehavior = repeatKeys.Contains(keyName);
            if (!cancelBehavior)
            {
                bool delayedExecution;
                // Both time spans are passed as zero. The key loop starts only when the GeoView
                // reports delayedExecution.
                cancelBehavior = Element.OnGeoViewKeyDown(keyName, isRepeat, TimeSpan.Zero, TimeSpan.Zero, out delayedExecution);
                if (delayedExecution)
                {
                    StartKeyLoop(keyName);
                }
            }
            return cancelBehavior;
        }

        protected bool OnKeyUp(string keyName)
        {

            // The key loop ends only when the last repeating key is released. Releasing one of
            // several held keys keeps it running.
            if (repeatKeys.Remove(keyName) && repeatKeys.Count == 0)
            {
                EndKeyLoop();
            }

            // Key-up is always forwarded, whether or not the key was listed as repeating.
            return Element.OnGeoViewKeyUp(keyName);
        }

        private void StartKeyLoop(string keyName)
        {
        }

        private void EndKeyLoop()
        {
        }

        protected bool OnHoldBegin(PointF screenLocation, DeviceIndependentPointingDevice device)
        {
            return Element.OnGeoViewHolding(screenLocation, device);
        }

        protected bool OnHoldEnd(PointF screenLocation, DeviceIndependentPointingDevice device)
        {
            return Element.OnGeoViewHoldEnded(screenLocation, device);
        }

        /// <summary>
        /// Does nothing by default. Handlers that produce flick motion override this to stop it.
        /// </summary>
        public virtual void CancelFlick()
        {
        }

        /// <summary>
        /// This method determines if the specified key is pressed.
        /// </summary>
        /// <param name="keyName">Identifies the key which must be produced.</param>
        /// <returns>True if the specified key or any character which is produced using that key is in a currently pressed state, false otherwise</returns>
        /// <seealso cref="SimulatesFlick"/>
        /// <seealso cref="IsModifierKeyPressed"/>
        public abstract bool IsKeyPressed(string keyName);

        /// <summary>
        /// This method determines if the specified modifier key is currently pressed
        /// </summary>
        /// <param name="modifierKeyName">Identifies the modifier key.</param>
        /// <returns>true if the specified modifier key is pressed, false if not</returns>
        /// <seealso cref="SimulatesFlick"/>
        /// <seealso cref="IsKeyPressed"/>
        public abstract bool IsModifierKeyPressed(string modifierKeyName);

        /// <summary>
        /// Indicates whether Flick events are simulated by the operating system / .net framework.
        /// </summary>
        /// <value>True if flick events are simulated. </value>
        /// <seealso cref="IsKeyPressed(string)"/>
        /// <seealso cref="IsModifierKeyPressed(string)"/>
        public abstract bool SimulatesFlick { get; }
    }
}
