/*
 * Describes what a callout shows and how it looks. CalloutDefinition holds the text, detail text,
 * images, button action and leader offsets. It can fill its text from a geo element's attributes
 * or draw its icon from a symbol. CalloutStyle holds colors (each paired with a Dark variant),
 * sizes and the allowed leader sides, and raises PropertyChanged on every property set. Filling
 * from an expression replaces each "{name}" with that attribute's value, and the results come back
 * as already completed tasks, so awaiting them runs no work elsewhere.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Esri.ArcGISRuntime.Data;
using Esri.ArcGISRuntime.Symbology;

namespace Esri.ArcGISRuntime.UI
{
    public sealed class CalloutDefinition
    {
        /// <summary>
        /// Matches a brace pair with at least one non-brace character inside, and group 1 is the
        /// attribute name. A name can hold no brace, so in "{a{b}}" only "{b}" matches, and the
        /// result is "{a" + value of b + "}". An empty "{}" is left as it is.
        /// </summary>
        private static readonly Regex s_placeholder = new Regex(@"\{([^{}]+)\}");

        public CalloutDefinition(string text) : this(text, null)
        {
        }

        public CalloutDefinition(string text, string detailText)
        {
            Text = text;
            DetailText = detailText;
        }

        public string Text { get; set; }

        public string DetailText { get; set; }

        // Text with "{attributeName}" placeholders, filled from the geo element the callout shows.
        public string TextExpression { get; set; }

        public string DetailTextExpression { get; set; }

        public RuntimeImage Icon { get; set; }

        public RuntimeImage ButtonImage { get; set; }

        public double MaxWidth { get; set; } = double.NaN;

        public Action<object> OnButtonClick { get; set; }

        public object Tag { get; set; }

        public double LeaderOffsetX { get; set; }

        public double LeaderOffsetY { get; set; }

        // Sets the icon to a picture of the symbol at the given resolution (dots per inch).
        public Task SetIconFromSymbolAsync(Symbol symbol, float dpi)
        {
            // CreateSwatch runs at once, so the returned task is already complete when Icon is
            // set. For a SimpleMarkerSymbol of size 10 at 144 dpi, the side is Round(10 * 144 /
            // 96) = 15, which gives a 15 by 15 pixel icon.
            Icon = RuntimeImage.CreateFromCore(symbol.CreateSwatch(dpi));
            return Task.CompletedTask;
        }

        internal Task<string> UpdateTextFromExpression(GeoElement geoElement) => Task.FromResult(Fill(TextExpression, geoElement));

        internal Task<string> UpdateDetailTextFromExpression(GeoElement geoElement) => Task.FromResult(Fill(DetailTextExpression, geoElement));

        /// <summary>
        /// A null expression gives null text. The geo element is only read when a placeholder
        /// matches, so with no placeholders a null element is never touched. A missing attribute,
        /// or null Attributes, fills the placeholder with an empty string, and so does a null
        /// value. Other values are formatted with the current culture, so 1234.5 becomes "1234,5"
        /// under a culture that uses a decimal comma.
        /// </summary>
        private static string Fill(string expression, GeoElement geoElement) => expression == null ? null : s_placeholder.Replace(expression, match =>
            geoElement.Attributes != null && geoElement.Attributes.TryGetValue(match.Groups[1].Value, out var value) ? Convert.ToString(value, CultureInfo.CurrentCulture) : string.Empty);
    }

    [Flags]
    public enum CalloutLeaderPosition
    {
        Left = 1,
        Top = 2,
        Right = 4,
        Bottom = 8,
    }

    public sealed class CalloutStyle : INotifyPropertyChanged
    {
        private Color _textColor = Color.Black;
        private Color _darkTextColor = Color.White;
        private Color _backgroundColor = Color.White;
        private Color _darkBackgroundColor = Color.FromArgb(255, 48, 48, 48);
        private Color _borderColor = Color.FromArgb(255, 192, 192, 192);
        private Color _darkBorderColor = Color.FromArgb(255, 96, 96, 96);
        private double _cornerRadius = 5;
        private double _borderWidth = 1;
        private double _leaderHeight = 10;
        private double _leaderWidth = 20;
        private double _maxWidth;
        /// <summary>
        /// All four bits (1|2|4|8 = 15) are set by default, so no side is excluded.
        /// </summary>
        private CalloutLeaderPosition _leaderPosition = CalloutLeaderPosition.Left | CalloutLeaderPosition.Top | CalloutLeaderPosition.Right | CalloutLeaderPosition.Bottom;

        public event PropertyChangedEventHandler PropertyChanged;

        public Color TextColor { get => _textColor; set => Set(ref _textColor, value); }
        public Color DarkTextColor { get => _darkTextColor; set => Set(ref _darkTextColor, value); }
        public Color BackgroundColor { get => _backgroundColor; set => Set(ref _backgroundColor, value); }
        public Color DarkBackgroundColor { get => _darkBackgroundColor; set => Set(ref _darkBackgroundColor, value); }
        public Color BorderColor { get => _borderColor; set => Set(ref _borderColor, value); }
        public Color DarkBorderColor { get => _darkBorderColor; set => Set(ref _darkBorderColor, value); }

        // Sizes in device independent pixels.
        public double CornerRadius { get => _cornerRadius; set => Set(ref _cornerRadius, value); }
        public double BorderWidth { get => _borderWidth; set => Set(ref _borderWidth, value); }
        public double LeaderHeight { get => _leaderHeight; set => Set(ref _leaderHeight, value); }
        public double LeaderWidth { get => _leaderWidth; set => Set(ref _leaderWidth, value); }

        // In device independent pixels; 0 sets no limit.
        public double MaxWidth { get => _maxWidth; set => Set(ref _maxWidth, value); }

        // One side, or several to let the callout choose the one that fits.
        public CalloutLeaderPosition LeaderPosition { get => _leaderPosition; set => Set(ref _leaderPosition, value); }

        /// <summary>
        /// Raises PropertyChanged even when the new value equals the old one. CallerMemberName
        /// fills in the calling setter's name, for example "LeaderWidth".
        /// </summary>
        private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
