using System.Drawing;
using EVRALIX.Common.Geometry;
using EVRALIX.Visualization.Layers;

namespace EVRALIX.Common.ViewLayers
{
    /// <summary>
    /// Maps the lab's data-symbol types (<see cref="SymbolObject"/>/<see cref="SymbolStyle"/>) to engine
    /// <see cref="LegendGlyph"/>s so legacy layers can describe their legend symbol without the legend window
    /// knowing EVRALIX.Common types. Keep mappings next to the legacy symbol types (this file), not in the UI.
    /// </summary>
    public static class LegendGlyphs
    {
        /// <summary>
        /// Used by FromStyle and FromDrifterSymbol; FromMarker uses the marker's own size.
        /// </summary>
        private const float DefaultSize = 8f;
        private const float LegendScale = 0.5f;     // 4px glyph in a ~14px row reads as a tidy native-sized swatch
        /// <summary>
        /// Used only by FromStyle; the other builders take the symbol's outline width.
        /// </summary>
        private const float DefaultOutlineWidth = 1f;

        /// <summary>Glyph from a bare shape style with an explicit fill (clusters, argos-path, "node" states).</summary>
        public static LegendGlyph FromStyle(SymbolStyle style, Color fillColor)
            => new LegendGlyph(style.ToLibrary(), DefaultSize, LegendScale, fillColor, fillColor, DefaultOutlineWidth);

        /// <summary>Glyph from a concrete point symbol (the literal symbol a map draws), <see langword="null"/>
        /// without one. MarkerDTO and MarkerBasicDTO both expose the same data-symbol members structurally.</summary>
        public static LegendGlyph FromMarker(SymbolObject marker)
            => marker == null ? null
                : new LegendGlyph(marker.Style.ToLibrary(), marker.Size, LegendScale,
                    marker.FillColor, marker.Outline.Color, marker.Outline.Width);

        /// <summary>
        /// Drifter-track data symbol (MarkerBasicDTO: Symbol/SymbolSize/SymbolOutlineColor/
        /// SymbolOutlineWidth/Fillcolor). <paramref name="forceCircle"/> replicates the legacy drifter
        /// circle rule: "Circle" join style, or an image symbol with no usable fill and no outline.
        /// </summary>
        public static LegendGlyph FromDrifterSymbol(SymbolObject symbol, bool forceCircle)
        {
            // A null symbol or style None gives no glyph.
            if (symbol == null || symbol.Style == SymbolStyle.None) return null;
            var style = forceCircle ? SymbolStyle.Circle : symbol.Style;
            // A forced circle takes the fill color as its outline too, so it reads as a solid
            // disc. The outline width still comes from the symbol.
            var outline = forceCircle ? symbol.FillColor : symbol.Outline.Color;
            // Uses the default size rather than the symbol's own, unlike FromMarker.
            return new LegendGlyph(style.ToLibrary(), DefaultSize, LegendScale,
                symbol.FillColor, outline, symbol.Outline.Width);
        }
    }
}
