using System.Collections.Generic;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    // The option dialogs the layer settings editor (WinFormsLayerSettingsEditor) opens and that
    // stood nowhere: each shows the plain settings of the layer or object it edits (frmFieldEditor).

    /// <summary>Options of the sediment bed core view layer.</summary>
    public class frmSedBedCoreOpt : frmFieldEditor
    {
        public frmSedBedCoreOpt(object layer) : base("Sediment Bed Cores", null, null) => AddFields("Layer", layer, false);
    }

    /// <summary>Options of a station layer.</summary>
    public class frmStationLayer : frmFieldEditor
    {
        public frmStationLayer(object layer) : base("Stations", null, null) => AddFields("Layer", layer, false);
    }

    /// <summary>Options of the subdomain boundary layer.</summary>
    public class frmSubDomainBoundaryOptions : frmFieldEditor
    {
        public frmSubDomainBoundaryOptions(object layer) : base("Subdomain Boundaries", null, null) => AddFields("Layer", layer, false);
    }

    /// <summary>Options of a habitat layer.</summary>
    public class frmHabitatOptions : frmFieldEditor
    {
        public frmHabitatOptions(object layer) : base("Habitat", null, null) => AddFields("Layer", layer, false);
    }

    /// <summary>Settings of a color bar.</summary>
    public class frmColorBarSettings : frmFieldEditor
    {
        public frmColorBarSettings(object colorBar) : base("Color Bar", null, null) => AddFields("Color Bar", colorBar, false);
    }

    /// <summary>The surface layer a composite is made from (the primary layer's settings).</summary>
    public class frmCompositeLayer : frmFieldEditor
    {
        public frmCompositeLayer(object manager, object model, EFDC_Layer primary) : base("Composite Layer", null, null) => AddFields(primary.Name, primary, false);
    }

    /// <summary>The cells of a mask block: their columns and rows, shown.</summary>
    public class frmLayerBlock : frmFieldEditor
    {
        public frmLayerBlock(Model model, List<Cell> cells) : base("Mask Block", model, null)
        {
            foreach (Cell cell in cells ?? new List<Cell>())
                AddFields("Cell", cell, true, "Col", "Row");
        }
    }

    /// <summary>A sediment bed core: its settings; Core is the edited core.</summary>
    public class frmSedBedCores : frmFieldEditor
    {
        public BedCore Core { get; }

        public frmSedBedCores(BedCore core) : base("Sediment Bed Core", null, null)
        {
            Core = core;
            AddFields("Core", core, false);
        }
    }

    /// <summary>A ship's particulars (ShipInfoData) and its track's settings, the track's times taken from its points.</summary>
    public class frmShipTrack : frmFieldEditor
    {
        public frmShipTrack(ShipInfo ship) : base("Ship Track", null, null)
        {
            ship.GetShipTime();
            AddFields("Ship", ship.ShipInfoData, false);
            AddFields("Track", ship, false);
        }
    }
}
