using System;
using System.Drawing;
using Esri.ArcGISRuntime.Data;
using RuntimeCoreNet.GeneratedWrappers;

namespace Esri.ArcGISRuntime.Symbology
{
    public abstract class Symbol
    {
        private protected Symbol()
        {
        }

        // A picture of the symbol at the given resolution (dots per inch).
        internal abstract CoreImage CreateSwatch(float dpi);
    }

    public enum SimpleMarkerSymbolStyle
    {
        Square = 1,
    }

    // A marker of one style: a square.
    public sealed class SimpleMarkerSymbol : Symbol
    {
        private readonly Color _color;

        // In device independent pixels (1/96 inch).
        private readonly double _size;

        public SimpleMarkerSymbol(SimpleMarkerSymbolStyle style, Color color, double size)
        {
            _color = color;
            _size = size;
        }

        // The square filled with the marker's color (BGRA).
        internal override CoreImage CreateSwatch(float dpi)
        {
            int side = Math.Max(1, (int)Math.Round(_size * dpi / 96));
            var pixels = new byte[side * side * 4];
            for (int i = 0; i < pixels.Length; i += 4)
            {
                pixels[i] = _color.B;
                pixels[i + 1] = _color.G;
                pixels[i + 2] = _color.R;
                pixels[i + 3] = _color.A;
            }
            return new CoreImage(side, side, pixels);
        }
    }

    public abstract class Renderer
    {
        private protected Renderer()
        {
        }

        public abstract Symbol GetSymbol(GeoElement geoElement, bool considerVisualVariables);
    }

    // Draws every element with one symbol.
    public sealed class SimpleRenderer : Renderer
    {
        private readonly Symbol _symbol;

        public SimpleRenderer(Symbol symbol)
        {
            _symbol = symbol;
        }

        public override Symbol GetSymbol(GeoElement geoElement, bool considerVisualVariables) => _symbol;
    }
}
