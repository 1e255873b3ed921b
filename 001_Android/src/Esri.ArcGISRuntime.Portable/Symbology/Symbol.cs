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
        Circle = 0,
        Square = 1,
    }

    public sealed class SimpleMarkerSymbol : Symbol
    {
        public SimpleMarkerSymbol(SimpleMarkerSymbolStyle style, Color color, double size)
        {
            Style = style;
            Color = color;
            Size = size;
        }

        public SimpleMarkerSymbolStyle Style { get; set; }

        public Color Color { get; set; }

        // In device independent pixels (1/96 inch).
        public double Size { get; set; }

        // The marker drawn into a square of its size (BGRA).
        internal override CoreImage CreateSwatch(float dpi)
        {
            int side = Math.Max(1, (int)Math.Round(Size * dpi / 96));
            var pixels = new byte[side * side * 4];
            double radius = side / 2.0;
            for (int y = 0; y < side; y++)
            {
                for (int x = 0; x < side; x++)
                {
                    double dx = x + 0.5 - radius, dy = y + 0.5 - radius;
                    if (Style == SimpleMarkerSymbolStyle.Circle && dx * dx + dy * dy > radius * radius)
                    {
                        continue;
                    }
                    int i = (y * side + x) * 4;
                    pixels[i] = Color.B;
                    pixels[i + 1] = Color.G;
                    pixels[i + 2] = Color.R;
                    pixels[i + 3] = Color.A;
                }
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
        public SimpleRenderer(Symbol symbol)
        {
            Symbol = symbol;
        }

        public Symbol Symbol { get; set; }

        public override Symbol GetSymbol(GeoElement geoElement, bool considerVisualVariables) => Symbol;
    }
}
