using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.EE;
using MongoDB.Bson;
using MongoDB.Bson.Serialization.Attributes;
using MongoDB.Driver;

namespace EVRALIX.EE
{
    public partial class frmPropWash : EVRALIX.Common.frmBase
    {
        protected EVRALIX.EFDC.Model m_model;
        protected EVRALIX.EFDC.ShipInfo m_ship;
        protected List<EVRALIX.EFDC.ShipInfo> m_ships;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem removeToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem removeAllItemsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem moveUpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem moveDownToolStripMenuItem;
        private System.Windows.Forms.TabControl tabControl2;
        private System.Windows.Forms.TabPage tabPageShipInfo;
        private System.Windows.Forms.Label lblMaxHorsepower;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox txtFreqOut;
        private System.Windows.Forms.TextBox txtMaxHorsePower;
        private System.Windows.Forms.TextBox txtAIS;
        private System.Windows.Forms.TextBox txtTracks;
        private System.Windows.Forms.TextBox txtDeadweight;
        private System.Windows.Forms.TextBox txtGross;
        private System.Windows.Forms.TextBox txtLOA;
        private System.Windows.Forms.TextBox txtDepth;
        private System.Windows.Forms.TextBox txtCallSign;
        private System.Windows.Forms.TextBox txtMinDraught;
        private System.Windows.Forms.TextBox txtYearBuilt;
        private System.Windows.Forms.TextBox txtBreadth;
        private System.Windows.Forms.TextBox txtMaxDraught;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.TextBox txtType;
        private System.Windows.Forms.ToolStripMenuItem addNewShipToolStripMenuItem;
        private System.Windows.Forms.TabPage tabPageTrackInfo;
        private System.Windows.Forms.GroupBox groupBox10;
        private System.Windows.Forms.NumericUpDown nudTrack;
        private System.Windows.Forms.TextBox txtShipTracks;
        private System.Windows.Forms.TextBox txtMissing;
        private System.Windows.Forms.TextBox txtMaxDT;
        private System.Windows.Forms.Label label50;
        private System.Windows.Forms.Label label51;
        private System.Windows.Forms.Label label52;
        private System.Windows.Forms.TextBox txtTrackEnd;
        private System.Windows.Forms.TextBox txtPoints;
        private System.Windows.Forms.Label label53;
        private System.Windows.Forms.Label label54;
        private System.Windows.Forms.Label label58;
        private System.Windows.Forms.Label label59;
        private System.Windows.Forms.TextBox txtTrackBegin;
        private System.Windows.Forms.Button btnAdd;
        private System.Windows.Forms.TabPage tabPageEditParam;
        private System.Windows.Forms.TextBox txtMaxDist;
        private System.Windows.Forms.Label label55;
        private System.Windows.Forms.Button btnSelect;
        private System.Windows.Forms.GroupBox groupBox16;
        private System.Windows.Forms.TextBox txtDefaultValue;
        private System.Windows.Forms.ComboBox cbxField;
        private System.Windows.Forms.Button btnAssign;
        private System.Windows.Forms.Label label62;
        private System.Windows.Forms.Label label61;
        private System.Windows.Forms.GroupBox groupBox15;
        private System.Windows.Forms.Label lblSelected;
        private System.Windows.Forms.Label label63;
        private System.Windows.Forms.TextBox txtInvalid;
        private System.Windows.Forms.Label label46;
        private System.Windows.Forms.CheckBox chkUse;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Button btnDelTrack;
        private System.Windows.Forms.Label label67;
        private System.Windows.Forms.TextBox txtDistFromStern;
        private System.Windows.Forms.Label lblMaxRevolution;
        private System.Windows.Forms.TextBox txtMaxRevolution;
        private System.Windows.Forms.ToolStripMenuItem orderNameByAcessingToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem orderNameByDescendingToolStripMenuItem;
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.Label label68;
        private System.Windows.Forms.TextBox txtEff_Mag_Factor;
        private System.Windows.Forms.Button btnShift_Track;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtMeshWidth;
        private System.Windows.Forms.TextBox txtNRE;
        private System.Windows.Forms.TextBox txtMeshLength;
        private System.Windows.Forms.TextBox txtNAE;
        private System.Windows.Forms.Button btnImportShips;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.Button btnDownload;
        private System.Windows.Forms.ComboBox cbxOnline;
        private System.Windows.Forms.Label label64;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn4;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn5;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn6;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn7;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn8;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn9;
        private System.Windows.Forms.DataGridViewTextBoxColumn dataGridViewTextBoxColumn10;
        private System.Windows.Forms.TextBox txtTotalPoints;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.TabPage tabPageTrack;
        private System.Windows.Forms.Button btnFillTracks;
        EVRALIX.Common.ViewLayers.OverlayLayer m_polygons = new Common.ViewLayers.OverlayLayer();


        /// <summary>
        /// Rebinds both ship lists to the same m_ships list, so an index in lstShips means the same
        /// ship in lstPWShips. The old selection is kept where it can be, and the edit panel is
        /// refreshed.
        /// </summary>
        private void BindShipList()
        {
            int indx = this.lstShips.SelectedIndex;
            int cnt = this.m_ships.Count;
            // bloading stays true while the DataSource is swapped, because each swap fires
            // SelectedIndexChanged. Without it, lstShips_SelectedIndexChanged would call
            // GetShipInfo and write the form's values into whatever ship the half-rebound list
            // reports.
            bloading = true;
            // Setting DataSource to null first makes the list rebind even when it is handed the
            // same m_ships instance again.
            this.lstShips.DataSource = null;
            this.lstShips.DataSource = new BindingSource(m_ships, null);
            this.lstPWShips.DataSource = null;
            this.lstPWShips.DataSource = new BindingSource(m_ships, null);
            bloading = false;
            // An empty list keeps no selection and leaves m_ship as it was.
            if (cnt > 0)
            {
                // The old index is clamped into range, because ships may have been removed since.
                // For example, with 3 ships and a previous index of 5, the selection goes to index
                // 2. An index of -1 (nothing selected) becomes 0.
                if (indx < 0)
                {
                    indx = 0;
                }
                if (indx >= cnt)
                {
                    indx = cnt - 1;
                }
                this.lstShips.SelectedIndex = indx;
                // m_ship is set directly here. The change event was suppressed, so nothing else
                // would point m_ship at the new selection.
                this.m_ship = (EVRALIX.EFDC.ShipInfo)this.lstShips.SelectedItem;
                this.ShowShipInfo();
                lstPWShips_SelectedIndexChanged(null, null);
            }
        }

        /// <summary>
        /// Loads the working state from the model. A missing PropWash model is created and
        /// activated here, so the model is changed even if the user later cancels.
        /// </summary>
        private void SetValues()
        {
            if (this.m_model == null)
            {
                return;
            }
            if (this.m_model.PropWash == null)
            {
                this.m_model.PropWash = new EVRALIX.EFDC.PropWashModel(this.m_model);
                this.m_model.PropWash.ActiveParameters();
            }
            EVRALIX.EFDC.PropWashModel propWashModel = this.m_model.PropWash;
            //copy ships, so we don't modify the Model ships until the user clicks OK
            //also, sort alphabetically by ship name
            this.m_ships = new List<EVRALIX.EFDC.ShipInfo>();
            // Each ship is rebuilt through GetProperties into a new ShipInfo. Edits in the dialog
            // therefore touch only these copies until btnOK_Click hands them to UpdateShips.
            foreach (EVRALIX.EFDC.ShipInfo ship in propWashModel.Ships)
            {
                EVRALIX.EFDC.ShipInfo ship2 = new EVRALIX.EFDC.ShipInfo(this.m_model);
                ship2.GetProperties(ship);
                this.m_ships.Add(ship2);
            }
            // The list is sorted by name before binding, so list positions follow name order, not
            // the model's order.
            this.m_ships = this.m_ships.OrderBy(s => s.name).ToList();
            this.BindShipList();

            this.txtNAE.Text = propWashModel.mesh.num_axial_elems.ToString();
            this.txtNRE.Text = propWashModel.mesh.num_radial_elems.ToString();
            this.txtMeshLength.Text = propWashModel.mesh.mesh_length.ToString();
            this.txtMeshWidth.Text = propWashModel.mesh.mesh_width.ToString();
            this.txtMEZ.Text = propWashModel.parms.efflux_zone_mult.ToString();
            this.txtMFEZ1.Text = propWashModel.parms.flow_est_zone1_mult.ToString();
            this.txtMFEZ2.Text = propWashModel.parms.flow_est_zone2_mult.ToString();
            this.txtTotalShips.Text = this.m_ships.Count.ToString();
            int ntracks = 0;
            foreach (EVRALIX.EFDC.ShipInfo ship in this.m_ships)
            {
                ntracks += ship.Tracks.Count;
            }
            this.txtTotalTracks.Text = ntracks.ToString();

            this.DisplayTotalTracksAndPoints();
            // These three values are shown with three decimals. The mesh and zone values above use
            // the default number format.
            txtEff_Mag_Factor.Text = propWashModel.parms.efflux_mag_mult.ToString("f3");
            txtFastFraction.Text = propWashModel.parms.fraction_fast.ToString("f3");
            txtFastMultiplier.Text = propWashModel.parms.fast_multiplier.ToString("f3");

            this.cbxCriteria1.SelectedIndex = 0;
            this.cbxCriteria2.SelectedIndex = 0;
            this.cbxCriteria3.SelectedIndex = 0;
            this.BindVesselType();
            // The track info tab is taken out of tabControl2 every time the dialog loads, so it is
            // never shown.
            this.tabControl2.TabPages.Remove(this.tabPageTrackInfo);
        }

        /// <summary>
        /// Copies the form into m_ship. The caller must run this before m_ship is pointed at
        /// another ship, or the edits are lost.
        /// </summary>
        private void GetShipInfo()
        {
            if (this.m_ship == null)
            {
                return;
            }
            this.m_ship.active_flag = (this.chkUse.Checked ? 1 : 0);
            // If the MMSI text is not numeric, mmsi becomes 0 and the error marker below is
            // raised.
            long.TryParse(this.txtMMSI.Text, out this.m_ship.mmsi);
            this.m_ship.IMO = this.txtIMO.Text;
            this.m_ship.USCG = this.txtUSCG.Text;
            this.m_ship.name = this.txtName.Text;
            this.m_ship.call_sign = this.txtCallSign.Text;
            this.m_ship.type = this.txtType.Text;

            this.m_ship.year_built = this.txtYearBuilt.Text;

            this.m_ship.GetShipField(ref this.m_ship.length, this.txtLOA, 0.0f);
            this.m_ship.GetShipField(ref this.m_ship.beam, this.txtBreadth, 0.0f);
            this.m_ship.GetShipField(ref this.m_ship.hull_depth, this.txtDepth, 0.0f);
            this.m_ship.GetShipField(ref this.m_ship.gross_tonnage, this.txtGross, 0.0f);
            this.m_ship.GetShipField(ref this.m_ship.deadweight_tonnage, this.txtDeadweight, 0.0f);
            // The form value is per minute and max_rps is per second. For example, 150 becomes
            // 2.5.
            float rev = 0.000f;
            float.TryParse(this.txtMaxRevolution.Text, out rev);
            this.m_ship.max_rps = rev /60;
            this.m_ship.GetShipField(ref this.m_ship.max_power, this.txtMaxHorsePower, 0.0f);
            this.m_ship.GetShipField(ref this.m_ship.max_draft, this.txtMaxDraught, 0.0f);
            this.m_ship.GetShipField(ref this.m_ship.min_draft, this.txtMinDraught, 0.0f);
            this.m_ship.GetShipField(ref this.m_ship.ais_to_stern, this.txtAIS, 0.0f);
            this.m_ship.GetShipField(ref this.m_ship.freq_out, this.txtFreqOut, 0.0f);

            // The radio buttons are saved as 0 for horsepower and 1 for revolutions, matching how
            // ShowShipInfo reads power_source.
            if(this.rdbHP.Checked) {
                this.m_ship.power_source = 0;
            } else {
                this.m_ship.power_source = 1;
            }
            this.m_ship.GetShipField(ref this.m_ship.dist_from_stern, this.txtDistFromStern, 0.0f);
            this.m_ship.GetShipField(ref this.m_ship.dist_between_props, this.txtDistBetweenProps, 0.0f);
            this.m_ship.GetShipField(ref this.m_ship.prop_offset, this.txtPropOffset, 0.0f);
            // The propeller and blade counts go through GetShipField2, with an integer default of
            // 0. The other numeric fields use GetShipField with a float default.
            this.m_ship.GetShipField2(ref this.m_ship.num_props, this.txtNumProps, 0);
            this.m_ship.GetShipField2(ref this.m_ship.num_blades, this.txtNumBlades, 0);
            this.m_ship.GetShipField(ref this.m_ship.ducted, this.txtDucted, 0.0f);
            this.m_ship.GetShipField(ref this.m_ship.thrust_coeff, this.txtThrustCoeff, 0.0f);
            this.m_ship.GetShipField(ref this.m_ship.prop_diam, this.txtPropDiam, 0.0f);
            this.m_ship.GetShipField(ref this.m_ship.prop_hub_diam, this.txtPropHubDiam, 0.0f);
            this.m_ship.GetShipField(ref this.m_ship.blade_area_ratio, this.txtBladeAreaRatio, 0.0f);
            this.m_ship.GetShipField(ref this.m_ship.pitch_ratio, this.txtPitch, 0.0f);
   
            //MMSI must be nonzero
            if (this.m_ship.mmsi == 0L)
            {
                this.errorProvider1.SetError(this.txtMMSI, "Unique numeric code, typically the MMSI code is invalid!");
            }
            else
            {
                this.errorProvider1.SetError(this.txtMMSI, "");
            }
        }

    }
}
