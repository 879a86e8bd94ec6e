/*
 * Provides a dialog for editing the prop-wash settings and ship records of an EVRALIX.EFDC.Model.
 * The constructor fills the controls from the model: SetValues copies every ship into the working
 * list m_ships, sorted by name, and fills the mesh and parameter text boxes, so edits touch only
 * the copies until OK is clicked. Selecting a ship in lstShips first writes the text boxes back
 * into the previously selected m_ship through GetShipInfo, then shows the new one through
 * ShowShipInfo; the bloading flag suppresses that handler while the lists are rebound. On OK,
 * GetValues parses and clamps the text boxes into the model's PropWash object, the working list
 * goes to UpdateShips, and the refresh callback is raised.
 */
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
        /// <summary>
        /// Model being edited; a null model makes SetValues, GetValues and btnOK_Click return
        /// without doing anything.
        /// </summary>
        protected EVRALIX.EFDC.Model m_model;
        /// <summary>
        /// Ship whose fields the text boxes currently show; null when no ship or more than one ship
        /// is selected, in which case ShowShipInfo and GetShipInfo do nothing.
        /// </summary>
        protected EVRALIX.EFDC.ShipInfo m_ship;
        /// <summary>
        /// Working copies of the model's ships, built in SetValues and bound to both list boxes; it
        /// is handed to the model only in btnOK_Click.
        /// </summary>
        protected List<EVRALIX.EFDC.ShipInfo> m_ships;
        /// <summary>
        /// True while BindShipList swaps list data sources, so lstShips_SelectedIndexChanged
        /// ignores the selection events that the rebind raises.
        /// </summary>
        protected bool bloading;
        /// <summary>
        /// Caller-supplied callback, raised after OK has written the values into the model; may be
        /// null.
        /// </summary>
        protected EventHandler OnRefresh;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TabPage tabPageShip;
        private System.Windows.Forms.ListBox lstShips;
        private System.Windows.Forms.Button btnDelete;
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
        private System.Windows.Forms.TextBox txtUSCG;
        private System.Windows.Forms.TextBox txtIMO;
        private System.Windows.Forms.TextBox txtMMSI;
        private System.Windows.Forms.TabPage tabPagePropeller;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.Label label42;
        private System.Windows.Forms.TextBox txtNumProps;
        private System.Windows.Forms.TextBox txtDistBetweenProps;
        private System.Windows.Forms.TextBox txtPropOffset;
        private System.Windows.Forms.TextBox txtPropHubDiam;
        private System.Windows.Forms.TextBox txtPropDiam;
        private System.Windows.Forms.TextBox txtThrustCoeff;
        private System.Windows.Forms.TextBox txtNumBlades;
        private System.Windows.Forms.Label label44;
        private System.Windows.Forms.Label label43;
        private System.Windows.Forms.TextBox txtPitch;
        private System.Windows.Forms.TextBox txtBladeAreaRatio;
        private System.Windows.Forms.ToolStripMenuItem addNewShipToolStripMenuItem;
        private System.Windows.Forms.Label label45;
        private System.Windows.Forms.TextBox txtDucted;
        private System.Windows.Forms.TextBox txtTotalShips;
        private System.Windows.Forms.Label label47;
        private System.Windows.Forms.TextBox txtTotalTracks;
        private System.Windows.Forms.Label label48;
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
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.TextBox txtFindText;
        private System.Windows.Forms.Button btnSearch;
        private System.Windows.Forms.Label label68;
        private System.Windows.Forms.TextBox txtEff_Mag_Factor;
        private System.Windows.Forms.Button btnShift_Track;
        private System.Windows.Forms.Button btnFixedCells;
        private System.Windows.Forms.Label label73;
        private System.Windows.Forms.Button btnImportTracks;
        private System.Windows.Forms.ToolTip toolTip2;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtFastMultiplier;
        private System.Windows.Forms.TextBox txtFastFraction;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtMFEZ1;
        private System.Windows.Forms.TextBox txtMFEZ2;
        private System.Windows.Forms.TextBox txtMEZ;
        private System.Windows.Forms.GroupBox groupBox1;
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
        private System.Windows.Forms.TextBox txtShipFindText;
        private System.Windows.Forms.Button btnShipSearch;
        private System.Windows.Forms.GroupBox grpSpecificTracks;
        private System.Windows.Forms.NumericUpDown nudShipTrack;
        private System.Windows.Forms.TextBox txtTrackPoints;
        private System.Windows.Forms.TextBox txtTrackTotal;
        private System.Windows.Forms.TextBox txtTrkInvalid;
        private System.Windows.Forms.TextBox txtTrkMissing;
        private System.Windows.Forms.TextBox txtTrkMaxDist;
        private System.Windows.Forms.TextBox txtTrkMaxDT;
        private System.Windows.Forms.Label label77;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.TextBox txtTrkEnd;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.Label label66;
        private System.Windows.Forms.Label label69;
        private System.Windows.Forms.Label label70;
        private System.Windows.Forms.TextBox txtTrkBegin;
        private System.Windows.Forms.GroupBox grpAllTracks;
        private System.Windows.Forms.Button btnDeleteCurrenTrack;
        private System.Windows.Forms.TextBox txtCurrentShipPointTotal;
        private System.Windows.Forms.Label label71;
        private System.Windows.Forms.Button btnProcessTracks;
        private System.Windows.Forms.Button btnFillTracks;
        private System.Windows.Forms.Button btnViewTrackTable;
        private System.Windows.Forms.TextBox txtCriteria3;
        private System.Windows.Forms.ComboBox cbxCriteria1;
        private System.Windows.Forms.ComboBox cbxCriteria3;
        private System.Windows.Forms.Label label56;
        private System.Windows.Forms.Label label57;
        private System.Windows.Forms.ComboBox cbxOperator3;
        private System.Windows.Forms.ComboBox cbxOperator1;
        private System.Windows.Forms.Label label60;
        private System.Windows.Forms.ComboBox cbxOperator2;
        private System.Windows.Forms.ComboBox cbxCriteria2;
        private System.Windows.Forms.TextBox txtCriteria2;
        private System.Windows.Forms.TextBox txtCriteria1;
        private System.Windows.Forms.Label label72;
        private System.Windows.Forms.ComboBox cbxVesselType;
        private System.Windows.Forms.TextBox txtAllTracksMissingPoints;
        private System.Windows.Forms.TextBox txtAllTracksMaxDist;
        private System.Windows.Forms.TextBox txtDateEnd;
        private System.Windows.Forms.Label label80;
        private System.Windows.Forms.Label label78;
        private System.Windows.Forms.Label label75;
        private System.Windows.Forms.Label label79;
        private System.Windows.Forms.Label label76;
        private System.Windows.Forms.Label label74;
        private System.Windows.Forms.TextBox txtAllTracksInvalid;
        private System.Windows.Forms.TextBox txtAllTracksMaxDT;
        private System.Windows.Forms.TextBox txtDateBegin;
        private System.Windows.Forms.Button btnPWAdd;
        private System.Windows.Forms.Button btnPWDelete;
        private System.Windows.Forms.ListBox lstPWShips;
        private System.Windows.Forms.RadioButton rdbREV;
        private System.Windows.Forms.RadioButton rdbHP;
        /// <summary>
        /// Overlay layer created with the form.
        /// </summary>
        EVRALIX.Common.ViewLayers.OverlayLayer m_polygons = new Common.ViewLayers.OverlayLayer();
        /// <summary>
        /// Connection string, decoded from an encoded value when the form is constructed.
        /// </summary>
        String MongoDBURL = Common.EncodeDecode.DecodeString("<ENCODED_MONGODB_CONNECTION_STRING>");


        /// <summary>
        /// InitializeComponent must run first because SetValues, BindOnlineData and SetToolTips all
        /// read or fill the designer controls; SetValues also creates the model's PropWash object
        /// when it is missing.
        /// </summary>
        public frmPropWash(EVRALIX.EFDC.Model model, EventHandler OnRefreshEventHandler)
        {
            this.InitializeComponent();
            this.m_model = model;
            this.OnRefresh = OnRefreshEventHandler;
            this.SetValues();
            BindOnlineData();
            this.SetToolTips();
        }

        /// <summary>
        /// Fills cbxOnline with two entries, each pairing a display label with a web address, and
        /// preselects the first entry.
        /// </summary>
        private void BindOnlineData() {
            List<ComboboxItem> lstSource = new();
            lstSource.Add(new ComboboxItem("EEMS Ship Database", "https://www.shipdata.example/"));
            lstSource.Add(new ComboboxItem("Online", "https://www.vesselfinder.com/api/pub/click/"));

            cbxOnline.DataSource = lstSource;
            cbxOnline.SelectedIndex = 0;
            cbxOnline.Enabled = true;
        }
        /// <summary>
        /// Rebinds both ship lists to m_ships and restores a valid selection. The previous index is
        /// clamped into range: with 5 ships, an index of -1 becomes 0 and an index of 7 becomes 4.
        /// An empty list leaves m_ship and the text boxes as they were.
        /// </summary>
        private void BindShipList()
        {
            int indx = this.lstShips.SelectedIndex;
            int cnt = this.m_ships.Count;
            bloading = true;
            // Setting DataSource to null before assigning a new BindingSource makes the list box
            // rebuild its items from the current m_ships contents.
            this.lstShips.DataSource = null;
            this.lstShips.DataSource = new BindingSource(m_ships, null);
            this.lstPWShips.DataSource = null;
            this.lstPWShips.DataSource = new BindingSource(m_ships, null);
            // Cleared before SelectedIndex is set, so a resulting selection change runs
            // lstShips_SelectedIndexChanged, which saves the text boxes into the old m_ship before
            // the selection moves.
            bloading = false;
            if (cnt > 0)
            {
                if (indx < 0)
                {
                    indx = 0;
                }
                if (indx >= cnt)
                {
                    indx = cnt - 1;
                }
                this.lstShips.SelectedIndex = indx;
                // m_ship and the text boxes are set here as well, because assigning the same index
                // may raise no selection change event.
                this.m_ship = (EVRALIX.EFDC.ShipInfo)this.lstShips.SelectedItem;
                this.ShowShipInfo();
                // Called directly with null arguments so the prop-wash ship list reacts to the
                // rebind as if its selection had changed.
                lstPWShips_SelectedIndexChanged(null, null);
            }
        }

        /// <summary>
        /// Sums the track count and the point count over every track of every working ship and
        /// writes both totals. For example, ship A with tracks of 10 and 20 points and ship B with
        /// one track of 5 points gives 3 tracks and 35 points.
        /// </summary>
        private void DisplayTotalTracksAndPoints()
        {
            int npoints = 0;
            int ntracks = 0;
            foreach (EVRALIX.EFDC.ShipInfo ship in this.m_ships)
            {
                ntracks += ship.Tracks.Count;
                foreach (EVRALIX.EFDC.ShipTrack track in ship.Tracks)
                {
                    npoints += track.track.Count;
                }
            }
            this.txtTotalTracks.Text = ntracks.ToString();
            this.txtTotalPoints.Text = npoints.ToString();
        }

        /// <summary>
        /// Loads the dialog from the model. A missing PropWash object is created and activated
        /// first, so the model's PropWash is not null from here on, which GetValues and btnOK_Click
        /// depend on. The ship copies are sorted by name and bound before the mesh and parameter
        /// boxes are filled.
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
            foreach (EVRALIX.EFDC.ShipInfo ship in propWashModel.Ships)
            {
                EVRALIX.EFDC.ShipInfo ship2 = new EVRALIX.EFDC.ShipInfo(this.m_model);
                ship2.GetProperties(ship);
                this.m_ships.Add(ship2);
            }
            // OrderBy keeps ships with equal names in their original model order.
            this.m_ships = this.m_ships.OrderBy(s => s.name).ToList();
            // Binding here selects the first ship and shows its fields.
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

            // Rewrites the track total together with the point total.
            this.DisplayTotalTracksAndPoints();
            // The three multipliers are shown with three decimals, for example 0.5 appears as
            // "0.500".
            txtEff_Mag_Factor.Text = propWashModel.parms.efflux_mag_mult.ToString("f3");
            txtFastFraction.Text = propWashModel.parms.fraction_fast.ToString("f3");
            txtFastMultiplier.Text = propWashModel.parms.fast_multiplier.ToString("f3");

            this.cbxCriteria1.SelectedIndex = 0;
            this.cbxCriteria2.SelectedIndex = 0;
            this.cbxCriteria3.SelectedIndex = 0;
            this.BindVesselType();
            // The track detail page is taken out of tabControl2, so it is not shown.
            this.tabControl2.TabPages.Remove(this.tabPageTrackInfo);
        }

        /// <summary>
        /// Copies the text boxes into the model's PropWash object. float.TryParse and int.TryParse
        /// write 0 when the text does not parse, so a blank or invalid box stores 0 rather than
        /// keeping the old value. Only the three multipliers are clamped; mesh sizes and zone
        /// multipliers are stored as parsed. Ends by saving the shown ship into its working copy.
        /// </summary>
        private void GetValues()
        {
            if (this.m_model == null)
            {
                return;
            }
            EVRALIX.EFDC.PropWashModel propWashModel = this.m_model.PropWash;
            float.TryParse(this.txtEff_Mag_Factor.Text, out propWashModel.parms.efflux_mag_mult);
            // Clamps the efflux magnitude factor to the range 0 to 1: an entry of 1.5 is stored as
            // 1 and -0.2 as 0.
            propWashModel.parms.efflux_mag_mult = propWashModel.parms.efflux_mag_mult < 0.0 ? 0.0f : propWashModel.parms.efflux_mag_mult;
            propWashModel.parms.efflux_mag_mult = propWashModel.parms.efflux_mag_mult > 1.0 ? 1f : propWashModel.parms.efflux_mag_mult;
            // The prop-wash mode follows the factor: any value above 0 sets ISPROPWASH to 2, and a
            // factor of 0, including unparsable text, sets it to 1.
            this.m_model.ISPROPWASH = propWashModel.parms.efflux_mag_mult > 0.0 ? 2 : 1;



            float.TryParse(this.txtFastFraction.Text, out propWashModel.parms.fraction_fast);
            // The fast fraction is clamped to 0 to 1 and the fast multiplier to 0 to 10000, so
            // 12000 is stored as 10000.
            propWashModel.parms.fraction_fast = propWashModel.parms.fraction_fast < 0.0 ? 0.0f : propWashModel.parms.fraction_fast;
            propWashModel.parms.fraction_fast = propWashModel.parms.fraction_fast > 1.0 ? 1f : propWashModel.parms.fraction_fast;
            float.TryParse(this.txtFastMultiplier.Text, out propWashModel.parms.fast_multiplier);
            propWashModel.parms.fast_multiplier = propWashModel.parms.fast_multiplier < 0.0 ? 0.0f : propWashModel.parms.fast_multiplier;
            propWashModel.parms.fast_multiplier = propWashModel.parms.fast_multiplier > 10000.0 ? 10000.0f : propWashModel.parms.fast_multiplier;
            float gap = 0;
            // The track gap is always reset to 0 when values are saved.
            propWashModel.Data.track_gap = gap;

            int.TryParse(this.txtNAE.Text, out  propWashModel.mesh.num_axial_elems);
            int.TryParse(this.txtNRE.Text, out  propWashModel.mesh.num_radial_elems);
            float.TryParse(this.txtMeshLength.Text, out  propWashModel.mesh.mesh_length);
            float.TryParse(this.txtMeshWidth.Text, out  propWashModel.mesh.mesh_width);
            float.TryParse(this.txtMEZ.Text, out  propWashModel.parms.efflux_zone_mult);
            float.TryParse(this.txtMFEZ1.Text, out  propWashModel.parms.flow_est_zone1_mult);
            float.TryParse(this.txtMFEZ2.Text, out  propWashModel.parms.flow_est_zone2_mult);
            this.GetShipInfo();
        }

        /// <summary>
        /// Fills the ship and propeller boxes from m_ship and flags a zero MMSI with the error
        /// provider. Maximum revolutions are stored per second but shown per minute: a max_rps of
        /// 2.5 is shown as "150", and the value -999 is shown unchanged as "-999".
        /// </summary>
        private void ShowShipInfo()
        {
            if (this.m_ship == null)
            {
                return;
            }
            int ntracks = this.m_ship.Tracks.Count;
            this.chkUse.Checked = this.m_ship.active_flag > 0;
            this.txtMMSI.Text = this.m_ship.mmsi.ToString();
            //MMSI must be nonzero
            if (this.m_ship.mmsi == 0L)
            {
                this.errorProvider1.SetError(this.txtMMSI, "Unique numeric code, typically the MMSI code is invalid!");
            }
            else
            {
                this.errorProvider1.SetError(this.txtMMSI, "");
            }
            this.txtIMO.Text = this.m_ship.IMO;
            this.txtUSCG.Text = this.m_ship.USCG;
            this.txtName.Text = this.m_ship.name;
            this.txtCallSign.Text = this.m_ship.call_sign;
            this.txtType.Text = this.m_ship.type.ToString();
            this.txtLOA.Text = this.m_ship.length.ToString();
            this.txtBreadth.Text = this.m_ship.beam.ToString();
            this.txtDepth.Text = this.m_ship.hull_depth.ToString();
            this.txtGross.Text = this.m_ship.gross_tonnage.ToString();
            this.txtDeadweight.Text = this.m_ship.deadweight_tonnage.ToString();
            this.txtYearBuilt.Text = this.m_ship.year_built.ToString();
            this.txtMaxDraught.Text = this.m_ship.max_draft.ToString();
            this.txtMinDraught.Text = this.m_ship.min_draft.ToString();
            this.txtAIS.Text = this.m_ship.ais_to_stern.ToString();
            this.txtDistFromStern.Text = this.m_ship.dist_from_stern.ToString();
            this.txtFreqOut.Text = this.m_ship.freq_out.ToString();
            this.txtTracks.Text = ntracks.ToString();
            this.txtMaxRevolution.Text = this.m_ship.max_rps == -999.0 ? "-999" : (60 * this.m_ship.max_rps).ToString();
            this.txtMaxHorsePower.Text = this.m_ship.max_power.ToString();

            // A power_source of 0 selects the horsepower option; any other value selects the
            // revolution option.
            if(this.m_ship.power_source == 0) {
                rdbHP.Checked = true;
                rdbREV.Checked = false;
            } else { 
                rdbREV.Checked = true;
                rdbHP.Checked = false;
            }

            this.txtDistBetweenProps.Text = this.m_ship.dist_between_props.ToString();
            this.txtPropOffset.Text = this.m_ship.prop_offset.ToString();
            this.txtNumProps.Text = this.m_ship.num_props.ToString();
            this.txtNumBlades.Text = this.m_ship.num_blades.ToString();
            this.txtDucted.Text = this.m_ship.ducted.ToString();
            this.txtThrustCoeff.Text = this.m_ship.thrust_coeff.ToString();
            this.txtPropDiam.Text = this.m_ship.prop_diam.ToString();
            this.txtPropHubDiam.Text = this.m_ship.prop_hub_diam.ToString();
            this.txtBladeAreaRatio.Text = this.m_ship.blade_area_ratio.ToString();
            this.txtPitch.Text = this.m_ship.pitch_ratio.ToString();
            this.txtShipTracks.Text = ntracks.ToString();
            // The track selector is reset to the first track and limited to the ship's track
            // count; Value is set to 1 before Maximum, and since Maximum is at least 1 here the
            // value stays valid. A ship with no tracks leaves the selector unchanged.
            if (ntracks > 0)
            {
                this.nudTrack.Value = 1;
                this.nudTrack.Maximum = ntracks;
                this.nudTrack.Minimum = 1;

            }
            
        }

        /// <summary>
        /// Reverse of ShowShipInfo: writes the boxes back into m_ship. Floating-point fields go
        /// through GetShipField and the propeller and blade counts through GetShipField2, each with
        /// 0 as its third argument. An MMSI that fails to parse becomes 0 and is flagged by the
        /// error provider.
        /// </summary>
        private void GetShipInfo()
        {
            if (this.m_ship == null)
            {
                return;
            }
            this.m_ship.active_flag = (this.chkUse.Checked ? 1 : 0);
            long.TryParse(this.txtMMSI.Text, out this.m_ship.mmsi);
            this.m_ship.IMO = this.txtIMO.Text;
            this.m_ship.USCG = this.txtUSCG.Text;
            this.m_ship.name = this.txtName.Text;
            this.m_ship.call_sign = this.txtCallSign.Text;
            this.m_ship.type = this.txtType.Text;

            // Year built is stored as the raw text, without parsing.
            this.m_ship.year_built = this.txtYearBuilt.Text;

            this.m_ship.GetShipField(ref this.m_ship.length, this.txtLOA, 0.0f);
            this.m_ship.GetShipField(ref this.m_ship.beam, this.txtBreadth, 0.0f);
            this.m_ship.GetShipField(ref this.m_ship.hull_depth, this.txtDepth, 0.0f);
            this.m_ship.GetShipField(ref this.m_ship.gross_tonnage, this.txtGross, 0.0f);
            this.m_ship.GetShipField(ref this.m_ship.deadweight_tonnage, this.txtDeadweight, 0.0f);
            float rev = 0.000f;
            float.TryParse(this.txtMaxRevolution.Text, out rev);
            // Converts revolutions per minute back to per second: an entry of 150 stores 2.5, -999
            // is kept as -999, and unparsable text stores 0.
            this.m_ship.max_rps = rev == -999.0f ? -999.0f : rev /60;
            this.m_ship.GetShipField(ref this.m_ship.max_power, this.txtMaxHorsePower, 0.0f);
            this.m_ship.GetShipField(ref this.m_ship.max_draft, this.txtMaxDraught, 0.0f);
            this.m_ship.GetShipField(ref this.m_ship.min_draft, this.txtMinDraught, 0.0f);
            this.m_ship.GetShipField(ref this.m_ship.ais_to_stern, this.txtAIS, 0.0f);
            this.m_ship.GetShipField(ref this.m_ship.freq_out, this.txtFreqOut, 0.0f);

            // Only the two radio buttons decide the power source: horsepower stores 0, otherwise
            // 1.
            if(this.rdbHP.Checked) {
                this.m_ship.power_source = 0;
            } else {
                this.m_ship.power_source = 1;
            }
            this.m_ship.GetShipField(ref this.m_ship.dist_from_stern, this.txtDistFromStern, 0.0f);
            this.m_ship.GetShipField(ref this.m_ship.dist_between_props, this.txtDistBetweenProps, 0.0f);
            this.m_ship.GetShipField(ref this.m_ship.prop_offset, this.txtPropOffset, 0.0f);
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

        /// <summary>
        /// GetValues runs before the null check because it performs its own null check. Saving
        /// copies the working ships into the model through UpdateShips, then raises the refresh
        /// callback with null event arguments.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            this.GetValues();
            if (this.m_model == null)
            {
                return;
            }
            this.m_model.PropWash.UpdateShips(this.m_ships);
            if (this.OnRefresh != null)
            {
                this.OnRefresh(this, null);
            }
        }

        /// <summary>
        /// Handles a change of selection in the ship list. The edits in the text boxes are saved
        /// into the previously shown ship before m_ship is replaced, so switching ships keeps what
        /// was typed. With several ships selected, m_ship becomes null, the track group and the
        /// ship and propeller pages are disabled, and lblSelected shows the count. Any exception is
        /// sent to Sentry and swallowed, so the dialog stays open.
        /// </summary>
        private void lstShips_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.bloading)
            {
                return;
            }
            int indx = 0;
            try
            {
                int cnt = this.lstShips.SelectedItems.Count;
                this.GetShipInfo();
                this.m_ship = (cnt == 1 ? (EVRALIX.EFDC.ShipInfo)this.lstShips.SelectedItem : null);
                this.ShowShipInfo();
                this.groupBox10.Enabled = (cnt == 1);
                this.lblSelected.Text = cnt.ToString();
                // Refreshes the track fields for the newly selected ship.
                nudTrack_ValueChanged(sender, e);
                // The selection is copied to lstPWShips only when lstShips has focus, that is,
                // when the user made the change, so selections set from code are not mirrored back
                // and forth.
                if (this.lstShips.SelectedIndices.Count > 0 && this.lstShips.Focused)
                {
                    this.lstPWShips.ClearSelected();
                    foreach (int i in this.lstShips.SelectedIndices)
                    {
                        int.TryParse(((object)i).ToString(), out indx);
                        // Indices beyond the end of lstPWShips are skipped so SetSelected is not
                        // called out of range.
                        if (indx < this.lstPWShips.Items.Count)
                            this.lstPWShips.SetSelected(int.Parse(((object)i).ToString()), true);
                    }
                }

                this.tabPageShipInfo.Enabled = this.lstShips.SelectedIndices.Count >1? false : true;
                this.tabPagePropeller.Enabled = this.lstShips.SelectedIndices.Count > 1 ? false : true;
            }
            catch (Exception ex)
            {
                Sentry.SentrySdk.CaptureException(ex);
            }
        }


        
    }
}
