/*
 * Wraps a core image together with a load status. Images from a plain CoreImage start Loaded, and
 * those from a CoreLoadableImage start NotLoaded with its Image. LoadAsync settles the status by
 * reading the core image's width.
 */
using System;
using System.Threading.Tasks;
using RuntimeCoreNet.GeneratedWrappers;

namespace Esri.ArcGISRuntime.UI
{
    public sealed class RuntimeImage
    {
        private RuntimeImage(CoreImage coreImage, LoadStatus loadStatus)
        {
            CoreImage = coreImage;
            LoadStatus = loadStatus;
        }

        internal CoreImage CoreImage { get; }

        public LoadStatus LoadStatus { get; private set; }

        public int Width => CoreImage.Width;

        public int Height => CoreImage.Height;

        public Task LoadAsync()
        {
            try
            {
                // Reading Width is the whole load. If the core throws, the status becomes
                // FailedToLoad and the exception goes into a faulted task instead of being thrown
                // to the caller.
                _ = CoreImage.Width;
                LoadStatus = LoadStatus.Loaded;
                return Task.CompletedTask;
            }
            catch (Exception ex)
            {
                LoadStatus = LoadStatus.FailedToLoad;
                return Task.FromException(ex);
            }
        }

        internal static RuntimeImage CreateFromCore(CoreImage coreImage) => coreImage == null ? null : new RuntimeImage(coreImage, LoadStatus.Loaded);

        // Encoded image data, decoded when loaded.
        internal static RuntimeImage CreateFromCore(CoreLoadableImage coreImage) => coreImage == null ? null : new RuntimeImage(coreImage.Image, LoadStatus.NotLoaded);

        // An image made at the given resolution (dots per inch): its pixels are what the callers show.
        internal static RuntimeImage CreateFromCore(CoreImage coreImage, float dpi) => CreateFromCore(coreImage);
    }
}
