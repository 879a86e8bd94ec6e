namespace EVRALIX.Common.ViewLayers.Settings
{
	/// <summary>Scatter layer properties: the general layer options with its symbol and labels.</summary>
	public class frmScatterDataOptions : frmLayerOptions
	{
		public frmScatterDataOptions(ScatterLayer layer) : base(layer)
		{
			Title = "Scatter Data Properties";
			ShowLines = false;
		}
	}
}
