using Android.Graphics;
using System.Collections.Generic;

namespace Esri.ArcGISRuntime.UI
{
    /// <summary>
    /// FlickCalculationHandler collects events in a queue and calculate the speed of the movement. Used to simulate flick events.
    /// </summary>
    internal class FlickCalculationHandler
    {
        /// <summary>
        /// One recorded movement: the event's timestamp in milliseconds and its delta since the
        /// previous event.
        /// </summary>
        private struct ManipulationState
        {
            public int Timestamp;
            public float DeltaTranslationX;
            public float DeltaTranslationY;
        }

        /// <summary>
        /// Handles event queue. 
        /// </summary>
        private readonly Queue<ManipulationState> _events;

        /// <summary>
        /// NaN in both coordinates is the "no flick" result; callers must test for NaN rather than
        /// zero.
        /// </summary>
        private static readonly PointF s_DefaultPoint = new(float.NaN, float.NaN);

        public FlickCalculationHandler()
        {
            _events = new Queue<ManipulationState>(10);
        }

        /// <summary>
        /// Resets movement history. 
        /// </summary>
        public void Reset()
        {
            _events.Clear();
        }

        /// <summary>
        /// Add a movement movement and timestamp to the event queue.
        /// </summary>
        /// <param name="timestamp">Timestamp in milliseconds from the event raiser.</param>
        /// <param name="deltaX">Movement in X direction.</param>
        /// <param name="deltaY">Movement in Y direction.</param>
        public void Enqueue(int timestamp, float deltaX, float deltaY)
        {
            ManipulationState state = new()
            {
                Timestamp = timestamp,
                DeltaTranslationX = deltaX,
                DeltaTranslationY = deltaY
            };

            // If the queue is full, remove the oldest event.
            if (_events.Count == 10)
            {
                _events.Dequeue();
            }

            _events.Enqueue(state);
        }

        /// <summary>
        /// Calculates the movement speed in X and Y direction in pixel per milliseconds. 
        /// </summary>
        public PointF GetFlickSpeed(int currentTime, int maxGestureAge)
        {
            ManipulationState[] states = _events.ToArray();

            // If there are fewer than 2 events, flicking is not anticipated.
            if (states.Length <= 1)
            {
                return s_DefaultPoint;
            }

            // If the user stopped the map more than maxGestureAge ago before releasing (mouse up, finger off),
            // flicking is not anticipated.
            if (currentTime - states[0].Timestamp > maxGestureAge)
            {
                return s_DefaultPoint;
            }

            var i = 0;

            double total_distance_x = 0;
            double total_distance_y = 0;

            double pt_weight = 0;

            var lastT = 0;
            foreach (ManipulationState args in states)
            {
                float x = args.DeltaTranslationX;
                float y = args.DeltaTranslationY;

                // The first event only supplies a starting timestamp; its own delta is never
                // counted.
                if (i > 0)
                {
                    var delta_t = args.Timestamp - lastT;

                    // An event with the same timestamp as the previous one is skipped without
                    // advancing i or lastT.
                    if (delta_t == 0)
                    {
                        continue;
                    }

                    // Each speed (delta / delta_t) is weighted by its position i, so later events
                    // count more.
                    pt_weight = (double)i / delta_t;

                    total_distance_x += pt_weight * x;
                    total_distance_y += pt_weight * y;
                }
                lastT = args.Timestamp;
                i++;
            }

            // Need more than one point to track speed
            if (i <= 1)
            {
                return s_DefaultPoint;
            }

            // Divides by 1 + 2 + ... + (i-1), making this a weighted average. Example: three
            // events at t=0, 10, 20 with X deltas 5, 10, 20 give (1·10/10 + 2·20/10) · 2/6 = 5/3
            // px/ms.
            pt_weight = 2.0 / (i * (i - 1));

            var dx = (float)(total_distance_x * pt_weight);
            var dy = (float)(total_distance_y * pt_weight);

            return new PointF(dx, dy);
        }
    }
}
