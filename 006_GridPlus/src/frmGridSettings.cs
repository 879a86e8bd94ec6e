using EVRALIX.Common.ViewLayers.Settings;

namespace GridPlus
{
    /// <summary>Curvilinear grid properties: the general layer options with its line pen.</summary>
    public class frmGridSettings : frmLayerOptions
    {
        public frmGridSettings(CurvilinearGrid grid) : base(grid)
        {
            Title = "Grid Properties";
            ShowSymbols = false;
            ShowLabels = false;
        }
    }
}
