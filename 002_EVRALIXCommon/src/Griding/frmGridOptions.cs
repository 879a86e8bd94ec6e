using EVRALIX.Common.ViewLayers.Settings;

namespace EVRALIX.Common.Griding
{
	/// <summary>Grid layer properties: the general layer options with its line pen.</summary>
	public class frmGridOptions : frmLayerOptions
	{
		public frmGridOptions(EVRALIX.Common.ViewLayers.Layer grid) : base(grid)
		{
			Title = "Grid Properties";
			ShowSymbols = false;
			ShowLabels = false;
		}
	}
}
