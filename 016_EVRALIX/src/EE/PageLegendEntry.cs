using EVRALIX.Common.Graphics;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.ViewLayers;
using Layer = EVRALIX.Common.ViewLayers.Layer;

namespace EVRALIX.EE
{
	/// <summary>One legend row: a semantic role plus its caption text.</summary>
	public readonly record struct PageLegendEntry(CalibrationSeriesRole Role, string Label, int Occurrence = 0);
}
