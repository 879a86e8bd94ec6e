/*
 * Immutable, value-compared point-symbol style; omitted arguments give a 4-pixel square.
 */
using System.Drawing;

namespace EVRALIX.Visualization.Styles;

public readonly record struct SymbolStyle(Color Color, float SizePx = 4f, SymbolShape Shape = SymbolShape.Square);
