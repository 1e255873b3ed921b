/*
 * Holds small shared SDK types: the load status values, a hook that runs before the first
 * generated wrapper is used, and a time extent that keeps its start and end as core date-times. A
 * TimeExtent is built either from two offsets or by wrapping an existing core extent.
 */
using System;
using Esri.ArcGISRuntime.Internal;
using RuntimeCoreNet.GeneratedWrappers;

namespace Esri.ArcGISRuntime
{
    public enum LoadStatus
    {
        Loaded = 0,
        FailedToLoad = 2,
        NotLoaded = 3,
    }

    public static class ArcGISRuntimeEnvironment
    {
        // The core stand-in is managed code: there is no native library to load before its first use.
        internal static void OnBeforeFirstUseOfGeneratedWrapper()
        {
        }
    }

    public sealed class TimeExtent
    {
        /// <summary>
        /// Both ends pass through ToCoreDateTime, which keeps whole Unix milliseconds, so any finer
        /// part of the offsets is dropped.
        /// </summary>
        public TimeExtent(DateTimeOffset startTime, DateTimeOffset endTime)
            : this(new CoreTimeExtent(startTime.ToCoreDateTime(), endTime.ToCoreDateTime()))
        {
        }

        private TimeExtent(CoreTimeExtent coreTimeExtent)
        {
            CoreTimeExtent = coreTimeExtent;
        }

        internal CoreTimeExtent CoreTimeExtent { get; }

        /// <summary>
        /// A null core extent yields null rather than an empty wrapper.
        /// </summary>
        internal static TimeExtent CreateFromCore(CoreTimeExtent coreTimeExtent) => coreTimeExtent == null ? null : new TimeExtent(coreTimeExtent);
    }
}
