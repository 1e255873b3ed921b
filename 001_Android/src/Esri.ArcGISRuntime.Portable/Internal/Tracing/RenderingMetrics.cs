using System.Diagnostics.Tracing;

namespace Esri.ArcGISRuntime.Internal.Tracing
{
#if NETCOREAPP || NET5_0_ANDROID || NET5_0_IOS || NET5_0_MACCATALYST
    [EventSource(Name = "Esri-ArcGISRuntime-RenderingMetrics")]
#endif
    internal sealed class RenderingMetrics : EventSource
    {
        internal static RenderingMetrics Log { get; } = new RenderingMetrics();

        private RenderingMetrics()
        {
        }

        public void FrameMetrics(double pulseBegin, double pulseEnd, double renderBegin, double renderEnd, long instanceId)
        {
#if NETCOREAPP || NET5_0_ANDROID || NET5_0_IOS || NET5_0_MACCATALYST
            WriteEvent(1, pulseBegin, pulseEnd, renderBegin, renderEnd, instanceId);
#endif
        }
    }
}
