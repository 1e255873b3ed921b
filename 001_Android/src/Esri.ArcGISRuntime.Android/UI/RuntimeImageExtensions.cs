using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Threading.Tasks;
using Android.Graphics;
using Esri.ArcGISRuntime.Internal;
using Java.Nio;
using RuntimeCoreNet.GeneratedWrappers;

namespace Esri.ArcGISRuntime.UI
{
    /// <summary>
    /// Provides runtime image extensions.
    /// </summary>
    public static class RuntimeImageExtensions
    {
        /// <summary>
        /// Converts an existing <see cref="Bitmap"/> to an Esri <see cref="RuntimeImage"/>.
        /// </summary>
        /// <param name="image">Existing <see cref="Bitmap"/>.</param>
        /// <returns><see cref="RuntimeImage"/> based on the existing <see cref="Bitmap"/>.</returns>
        public static async Task<RuntimeImage> ToRuntimeImageAsync(this Bitmap image)
        {
            CoreImage coreImage = null;
            CoreLoadableImage coreLoadableImage = null;

            using MemoryStream ms = new();
            // Encodes as lossless PNG, so the quality argument of 100 has no effect. The code
            // after this await does not touch any view, so it may continue off the UI thread.
            await image.CompressAsync(Bitmap.CompressFormat.Png, 100, ms).ConfigureAwait(false);

            coreImage = new CoreImage(ms.ToArray());

            if (coreImage != null)
            {
                // coreImage was just constructed, so this branch is always the one taken.
                return RuntimeImage.CreateFromCore(coreImage); // Default to 96 dxp
            }
            else if (coreLoadableImage != null)
            {
                return RuntimeImage.CreateFromCore(coreLoadableImage); // Default to 96 dxp
            }

            return null;
        }

        /// <summary>
        /// Converts an Esri <see cref="RuntimeImage"/> to an existing <see cref="Bitmap"/>.
        /// </summary>
        /// <param name="image">Esri's <see cref="RuntimeImage"/>.</param>
        /// <returns>Existing <see cref="Bitmap"/> based on the Esri <see cref="RuntimeImage"/>.</returns>
        [return: NotNullIfNotNull("image")]
        public static async Task<Bitmap> ToImageSourceAsync(this RuntimeImage image)
        {
            if (image == null)
            {
                return null;
            }

            // If the image isn't loaded, load it now.
            if (image.LoadStatus != LoadStatus.Loaded)
            {
                await image.LoadAsync();
            }

            var coreImage = image.CoreImage;
            var bytes = coreImage.GetBuffer();

            // Swap the red and blue channels into a new buffer
            byte[] swapped = new byte[bytes.Length];
            for (int i = 0; i < swapped.Length; i += 4)
            {
                swapped[i] = bytes[i + 2];
                swapped[i + 1] = bytes[i + 1];
                swapped[i + 2] = bytes[i];
                swapped[i + 3] = bytes[i + 3];
            }
            bytes = swapped;

            // Size comes from the core image. The buffer has to hold Width × Height × 4 bytes for
            // the copy into this ARGB_8888 bitmap.
            Bitmap img = Bitmap.CreateBitmap(coreImage.Width, coreImage.Height, Bitmap.Config.Argb8888);

            using (ByteBuffer buff = ByteBuffer.Wrap(bytes))
            {
                await img.CopyPixelsFromBufferAsync(buff);
            }

            return img;
        }
    }
}
