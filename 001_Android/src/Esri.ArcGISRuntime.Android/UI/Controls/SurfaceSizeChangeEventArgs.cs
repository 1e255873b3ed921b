using System.Drawing;

namespace Esri.ArcGISRuntime.UI.Controls;

/// <summary>
/// Provides information about the change in Surface's size.
/// </summary>
internal class SurfaceSizeChangeEventArgs : System.EventArgs
{
    /// <summary>
    /// Constructs a new <see cref="SurfaceSizeChangeEventArgs"/> object.
    /// </summary>
    /// <param name="oldSize">The size before the change.</param>
    /// <param name="newSize">The size after the change.</param>
    public SurfaceSizeChangeEventArgs(Size oldSize, Size newSize)
    {
        // Both sizes are stored as given; equal old and new sizes are accepted, so a handler
        // cannot assume the size changed.
        OldSize = oldSize;
        NewSize = newSize;
    }

    /// <summary>
    /// Gets the old size.
    /// </summary>
    /// <value>The old size.</value>
    public Size OldSize { get; }

    /// <summary>
    /// Gets the new size.
    /// </summary>
    /// <value>The new size.</value>
    public Size NewSize { get; }
}
