using System;
using RuntimeCoreNet.GeneratedWrappers;

namespace Esri.ArcGISRuntime
{
    public enum LoadStatus
    {
        Loaded = 0,
        Loading = 1,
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
        public TimeExtent(DateTimeOffset startTime, DateTimeOffset endTime)
            : this(new CoreTimeExtent(new CoreDateTime(startTime.ToUnixTimeMilliseconds()), new CoreDateTime(endTime.ToUnixTimeMilliseconds())))
        {
        }

        private TimeExtent(CoreTimeExtent coreTimeExtent)
        {
            CoreTimeExtent = coreTimeExtent;
        }

        public DateTimeOffset StartTime => DateTimeOffset.FromUnixTimeMilliseconds(CoreTimeExtent.StartTime.UnixMilliseconds);

        public DateTimeOffset EndTime => DateTimeOffset.FromUnixTimeMilliseconds(CoreTimeExtent.EndTime.UnixMilliseconds);

        internal CoreTimeExtent CoreTimeExtent { get; }

        internal static TimeExtent CreateFromCore(CoreTimeExtent coreTimeExtent) => coreTimeExtent == null ? null : new TimeExtent(coreTimeExtent);
    }
}
