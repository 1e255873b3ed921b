using System;
using System.Threading.Tasks;
using RuntimeCoreNet.GeneratedWrappers;

namespace Esri.ArcGISRuntime.UI
{
    public sealed class RuntimeImage
    {
        // From encoded image data (PNG, JPEG ...), decoded when loaded.
        public RuntimeImage(byte[] imageData) : this(new CoreImage(imageData), LoadStatus.NotLoaded, 1)
        {
        }

        private RuntimeImage(CoreImage coreImage, LoadStatus loadStatus, float scale)
        {
            CoreImage = coreImage;
            LoadStatus = loadStatus;
            Scale = scale;
        }

        internal CoreImage CoreImage { get; }

        public LoadStatus LoadStatus { get; private set; }

        // Pixels per device independent pixel.
        public float Scale { get; }

        public int Width => CoreImage.Width;

        public int Height => CoreImage.Height;

        public Task LoadAsync()
        {
            try
            {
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

        internal static RuntimeImage CreateFromCore(CoreImage coreImage) => coreImage == null ? null : new RuntimeImage(coreImage, LoadStatus.Loaded, 1);

        internal static RuntimeImage CreateFromCore(CoreLoadableImage coreImage) => coreImage == null ? null : new RuntimeImage(coreImage.Image, LoadStatus.NotLoaded, 1);

        // An image made at the given resolution (dots per inch).
        internal static RuntimeImage CreateFromCore(CoreImage coreImage, float dpi) => coreImage == null ? null : new RuntimeImage(coreImage, LoadStatus.Loaded, dpi / 96f);
    }
}
