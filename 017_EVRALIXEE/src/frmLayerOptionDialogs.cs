using System.Collections.Generic;
using EVRALIX.Common.ViewLayers;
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

    /// <summary>Options of a habitat layer: its settings and its habitat criteria (WCCriticalType).</summary>
    public class frmHabitatOptions : frmFieldEditor
    {
        public frmHabitatOptions(object layer) : base("Habitat", null, null)
        {
            AddFields("Layer", layer, false);
            AddFields("Criteria", (layer as HabitatLayer)?.Critical, false);
        }
    }

    /// <summary>Settings of a color bar.</summary>
    public class frmColorBarSettings : frmFieldEditor
    {
        public frmColorBarSettings(object colorBar) : base("Color Bar", null, null) => AddFields("Color Bar", colorBar, false);
    }

    /// <summary>
    /// Combines a surface layer (the base) with another surface layer of the view (ComposeType):
    /// OK adds the composite layer, with the values of the two layers combined, to the view.
    /// </summary>
    public class frmCompositeLayer : Form
    {
        private readonly LayerManager m_manager;
        private readonly EE_Surface m_primary;
        private readonly TextBox txtName = new TextBox { Left = 120, Top = 12, Width = 260 };
        private readonly ComboBox cbxLayer = new ComboBox { Left = 120, Top = 42, Width = 260, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox cbxKind = new ComboBox { Left = 120, Top = 72, Width = 260, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly CheckBox chkSameGrid = new CheckBox { Text = "Same grid", Left = 120, Top = 102, Width = 260, Checked = true };

        public frmCompositeLayer(LayerManager manager, object model, EE_Surface primary)
        {
            m_manager = manager;
            m_primary = primary;
            Text = "Composite Layer";
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            ClientSize = new System.Drawing.Size(392, 168);
            txtName.Text = primary.Name + " (combined)";
            // The second layer: a surface layer of the view, another than the base where there is one.
            foreach (object layer in manager.Layers)
                if (layer is EE_Surface) cbxLayer.Items.Add(layer);
            cbxLayer.SelectedItem = cbxLayer.Items.Cast<object>().FirstOrDefault(l => l != primary) ?? primary;
            cbxKind.Items.AddRange(EVRALIX.Common.Utilities.GetDescriptionOfType(typeof(ComposeType)).ToArray());
            cbxKind.SelectedIndex = 0;
            var btnOK = new Button { Text = "OK", Left = 224, Top = 134, Width = 75 };
            var btnCancel = new Button { Text = "Cancel", Left = 305, Top = 134, Width = 75, DialogResult = DialogResult.Cancel };
            btnOK.Click += btnOK_Click;
            Controls.AddRange(new Control[] { new Label { Text = "Name", Left = 12, Top = 15, Width = 100 }, txtName,
                new Label { Text = "Combine with", Left = 12, Top = 45, Width = 100 }, cbxLayer,
                new Label { Text = "Operation", Left = 12, Top = 75, Width = 100 }, cbxKind, chkSameGrid, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            if (!(cbxLayer.SelectedItem is EE_Surface second)) return;
            // Set up as the comparison layers of the view options: the data are assigned once the
            // layers, the kind and the grid flag are set.
            var layer = new CompositeLayer(m_manager.Layers.Count + 1)
            {
                LayerOption = m_primary.LayerOption,
                ClassOption = m_primary.ClassOption,
                IsUserChanged = true,
                BaseLayer = m_primary,
                Type = LayerType.Composite,
                Name = txtName.Text,
                IsSelectable = true,
                IsEditable = false,
                SameGrid = chkSameGrid.Checked,
                SecondaryLayer = second,
                Kind = (ComposeType)cbxKind.SelectedIndex,
                Parameter = m_primary.Parameter,
                FixedTime = m_primary.FixedTime,
                Time = m_primary.Time,
                TimeIdx = m_primary.TimeIdx
            };
            layer.AssignData();
            m_manager.AddLayer(layer, true, true);
            DialogResult = DialogResult.OK;
        }
    }

    /// <summary>The cells of a mask block: their columns and rows, shown, and their block values (anchor, draft, sill of the U and V faces), edited.</summary>
    public class frmLayerBlock : frmFieldEditor
    {
        public frmLayerBlock(Model model, List<Cell> cells) : base("Mask Block", model, null)
        {
            foreach (Cell cell in cells ?? new List<Cell>())
            {
                AddFields("Cell", cell, true, "Col", "Row");
                AddFields("Cell", cell, false, "BLANCHORU", "BLDRAFTU", "BLSILLU", "BLANCHORV", "BLDRAFTV", "BLSILLV");
            }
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
