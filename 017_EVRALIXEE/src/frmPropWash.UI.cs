/*
 * A dialog for editing the model's prop-wash settings and ship list. On construction it copies
 * each ship from the model's prop-wash module into a name-sorted working list, binds that list to
 * two list boxes, and fills the mesh and parameter text boxes. The list boxes are bound to the
 * working list by position, so the selection helpers turn selected indices straight into ship
 * objects, and each rebind restores the selection and scroll position. GetValues writes the edited
 * text back into the module: bounded parameters are clamped, mesh values change only when they
 * parse, and ship data is collected last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;
using EVRALIX.Data.InputDataModels.Propwash;
using ShipInfo = EVRALIX.EFDC.ShipInfo;

namespace EVRALIX.EE
{
    public partial class frmPropWash : frmBase
    {

        /// <summary>
        /// The model whose prop-wash module the dialog edits; SetValues and GetValues return at
        /// once when it is null.
        /// </summary>
        protected Model m_model;
        protected ShipInfo m_ship;
        /// <summary>
        /// A working list of copies of the model's ships, sorted by name. Both ship list boxes are
        /// bound to it by position, so a list index is also an index into this list.
        /// </summary>
        protected List<ShipInfo> m_ships;

        /// <summary>
        /// True while <see cref="BindShipList(IEnumerable{int})"/> rebinds the ship lists.
        /// </summary>
        protected bool bloading;
        private bool m_updatingShips;
        private bool m_stopUpdateRequested;
        private bool m_showingPropInfo;

        /// <summary>
        /// The callback passed to the constructor.
        /// </summary>
        protected EventHandler OnRefresh;

        private const string ShipDatabaseSource = "EEMS Ship Database";
        private const string OnlineSource = "Online";
        private const string CombinedSource = "EEMS Ship Database + Online";
        private const string TugboatSource = "Tugboat Information";

        private System.Windows.Forms.Button btnDelete;
        private TextBox txtFreqOut;
        private TextBox txtLOA;
        private TabPage tabPageTrackInfo;
        private Button btnAdd;
        private Label label67;
        private TextBox txtDistFromStern;
        private System.Windows.Forms.Button btnFixedCells;
        private System.Windows.Forms.ToolTip toolTip2;
        private System.Windows.Forms.TextBox txtMFEZ1;
        private System.Windows.Forms.GroupBox groupBox1;
        private TextBox txtMeshWidth;
        private TextBox txtMeshLength;
        private System.Windows.Forms.Label label77;
        private System.Windows.Forms.TextBox txtTrkBegin;
        private System.Windows.Forms.Label label80;
        private System.Windows.Forms.Label label78;
        private System.Windows.Forms.Label label79;
        private System.Windows.Forms.RadioButton rdbREV;
        private System.Windows.Forms.RadioButton rdbHP;
        #region Members

        private OverlayLayer m_polygons = new OverlayLayer();

        private static string MongoDBURL = Common.SystemHelpers.EncodeDecode.DecodeString("REPLACE_WITH_ENCODED_CONNECTION_STRING");

        #endregion
        #region Constructors

        /// <summary>
        /// The model and callback are stored before SetValues runs, because SetValues reads m_model
        /// and may create its prop-wash module.
        /// </summary>
        public frmPropWash(Model model, EventHandler OnRefreshEventHandler)
        {
            InitializeComponent();
            Icons.ApplyDialogIcon(this);
            Icons.Bind(this,
                (btnSearch, "search"),
                (btnShipSearch, "search"));
            m_model = model;
            OnRefresh = OnRefreshEventHandler;

            txtNumProps.TextChanged += PropCountOrDiameter_TextChanged;
            txtNumProps.Leave += txtNumProps_Leave;
            txtPropDiam.TextChanged += PropCountOrDiameter_TextChanged;

            SetValues();
            BindOnlineData();

            SetToolTips();


        }

        #endregion

        #region Properties

        /// <summary>
        /// Binds the ship data source combobox to its sources and selects the first one.
        /// </summary>
        private void BindOnlineData()
        {
            // Each item pairs a display label with an address. The database and combined sources
            // share the same address.
            var sources = new List<ComboboxItem>();
            sources.Add(new ComboboxItem(ShipDatabaseSource, "https://www.vesselsource.example/"));
            sources.Add(new ComboboxItem(OnlineSource, "https://www.vesselfinder.com/api/pub/click/"));
            sources.Add(new ComboboxItem(CombinedSource, "https://www.vesselsource.example/"));
            cbxOnline.DataSource = sources;
            cbxOnline.SelectedIndex = 0;
            cbxOnline.Enabled = true;
        }

        /// <summary>
        /// Binds all ship rows to both ship lists and re-selects the given rows, defaulting to
        /// the first ship when nothing valid is selected. Keeps the first selected row in view
        /// and refreshes the selection views once per rebind.
        /// </summary>
        private void BindShipList(IEnumerable<int> selectIndices = null)
        {
            // Requested indices are filtered to the list's range, de-duplicated and sorted. For
            // example, with 5 ships and a request of {7, 2, 2, -1}, only [2] remains. If nothing
            // valid is left and ships exist, row 0 is selected.
            int count = m_ships.Count;
            List<int> indices = (selectIndices ?? Enumerable.Empty<int>())
                .Where(i => i >= 0 && i < count).Distinct().OrderBy(i => i).ToList();
            if (indices.Count == 0 && count > 0) indices.Add(0);

            // The finally block clears the flag even if binding throws, so it can never be left
            // set.
            bloading = true;
            try
            {
                foreach (ListBox listBox in new ListBox[] { lstShips, lstPWShips })
                {
                    // The scroll position is read before the data source is reset, because
                    // rebinding can move it.
                    int topIndex = listBox.TopIndex;
                    listBox.DataSource = null;
                    // A fresh BindingSource over m_ships makes the list pick up added, removed or
                    // reordered ships.
                    listBox.DataSource = new BindingSource(m_ships, null);
                    listBox.ClearSelected();
                    foreach (int i in indices)
                    {
                        listBox.SetSelected(i, true);
                    }
                    if (indices.Count > 0)
                    {
                        // The number of rows in view is the client height divided by the row
                        // height, each kept at least 1. If the first selected row lies outside the
                        // old view, the view is centred on it. For example, with 7 visible rows,
                        // topIndex 0 and a selected row of 20, the new topIndex is 20 - 3 = 17,
                        // capped at count - 1.
                        int visibleItems = Math.Max(1, listBox.ClientSize.Height / Math.Max(1, listBox.ItemHeight));
                        if (indices[0] < topIndex || indices[0] >= topIndex + visibleItems)
                        {
                            topIndex = Math.Max(0, indices[0] - visibleItems / 2);
                        }
                        listBox.TopIndex = Math.Min(topIndex, count - 1);
                    }
                }
            }
            finally
            {
                bloading = false;
            }

            // A rebind re-selects rows from a clean slate, so refresh the views once
            // instead of once per restored row.
            m_ship = null;
            lstShips_SelectedIndexChanged(lstShips, EventArgs.Empty);
            lstPWShips_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// Rebinds the ship lists, re-selecting the rows that reference the supplied ship objects.
        /// </summary>
        private void BindShipList(IEnumerable<ShipInfo> ships)
        {
            // Each ship is matched by reference through IndexOf. Ships not in the list give -1,
            // which the index overload drops.
            BindShipList(ships.Select(s => m_ships.IndexOf(s)).ToList());
        }

        /// <summary>
        /// The ships selected in <paramref name="source"/>, preserving its order.
        /// List indices reference <see cref="m_ships"/> positionally (the list is bound
        /// directly to the list, not via any view), so no object search is needed.
        /// </summary>
        private List<ShipInfo> SelectedShips(ListBox source)
        {
            // SelectedIndices is ascending, so the result follows list order. Indices at or beyond
            // the list's end are skipped rather than throwing.
            return source.SelectedIndices.Cast<int>().Where(i => i < m_ships.Count)
                .Select(i => m_ships[i]).ToList();
        }

        /// <summary>
        /// The ship list the current context-menu action applies to: the list whose
        /// context menu was opened (<see cref="ContextMenuStrip.SourceControl"/>), else the
        /// list the clicked control belongs to.
        /// </summary>
        private ListBox ShipListFor(object sender)
        {
            var listBox = sender as ListBox;
            if (listBox != null) return listBox;
            // A menu item has no list of its own, so the list is taken from the control the
            // context menu was opened on. Otherwise the PW delete button maps to the PW list and
            // everything else to the main list.
            if (sender is ToolStripItem && contextMenuStrip1.SourceControl is ListBox sourceList) return sourceList;
            if (sender == btnPWDelete) return lstPWShips;
            return lstShips;
        }

        #endregion

        #region Methods

        /// <summary>
        /// True when the ships are already ordered by name in the given direction
        /// (+1 ascending, -1 descending) under the default string comparison.
        /// </summary>
        private static bool IsSortedByName(List<ShipInfo> ships, int direction)
        {
            // Adjacent names are compared, and the comparison's sign is flipped for descending
            // order. For example, with ["A","B","B"] the list counts as ascending, but as
            // descending "A" vs "B" gives a positive product, so it returns false. Equal
            // neighbours pass in both directions, and lists of 0 or 1 ship always count as sorted.
            for (int i = 1; i < ships.Count; i++)
            {
                if (Comparer<string>.Default.Compare(ships[i - 1].ShipInfoData.name,
                    ships[i].ShipInfoData.name) * direction > 0) return false;
            }
            return true;
        }

        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            int shipCount = m_ships.Count;
            // removeToolStripMenuItem is passed so that ShipListFor resolves the list from the
            // menu's source control.
            int selectedCount = ShipListFor(removeToolStripMenuItem).SelectedIndices.Count;

            removeToolStripMenuItem.Enabled = selectedCount > 0;
            removeAllItemsToolStripMenuItem.Enabled = shipCount > 0;
            fillMissingFieldsToolStripMenuItem.Enabled = selectedCount > 0;
            moveUpToolStripMenuItem.Enabled = selectedCount > 0 && shipCount > 1;
            moveDownToolStripMenuItem.Enabled = selectedCount > 0 && shipCount > 1;
            orderNameByAcessingToolStripMenuItem.Enabled = shipCount > 1;
            orderNameByDescendingToolStripMenuItem.Enabled = shipCount > 1;

            // The ascending check wins. If every name is equal, both checks would hold, so
            // descending is checked only when ascending is not.
            bool ascending = shipCount > 1 && IsSortedByName(m_ships, 1);
            orderNameByAcessingToolStripMenuItem.Checked = ascending;
            orderNameByDescendingToolStripMenuItem.Checked =
                shipCount > 1 && !ascending && IsSortedByName(m_ships, -1);
        }

        /// <summary>
        /// Counts every track of every ship, and every point in each track.
        /// </summary>
        private void DisplayTotalTracksAndPoints()
        {
            int trackPointTotal = 0;
            int total_tracks = 0;

            foreach (var item in m_ships)
            {
                total_tracks += item.Tracks.Count;

                foreach (var track in item.Tracks)
                {
                    trackPointTotal += track.track.Count;
                }
            }
            txtTotalTracks.Text = total_tracks.ToString();
            txtTotalPoints.Text = trackPointTotal.ToString();
        }

        private void SetValues()
        {

            if (m_model == null)
            {
                return;
            }

            // A missing prop-wash module is created and its parameters activated, so later reads
            // of ControlData never see a null module.
            if (m_model.PropWash == null)
            {
                m_model.PropWash = new PropWashModule(m_model);
                m_model.PropWash.ActiveParameters();
            }

            var model = m_model.PropWash;

            // Work on copies of the model's ships.
            m_ships = new List<ShipInfo>();
            // The copies are edited instead of the model's ships, so the model's ships stay
            // untouched while the dialog is open.
            foreach (var ship in model.Ships)
            {
                var copy = new ShipInfo(m_model);
                copy.GetProperties(ship);
                m_ships.Add(copy);
            }

            // Order the ships by name
            m_ships = m_ships.OrderBy(s => s.ShipInfoData.name).ToList();

            // Runs before the text boxes are filled; with no indices it selects row 0 when ships
            // exist.
            BindShipList();

            txtNAE.Text = model.ControlData.Mesh.NumAxialElems.ToString();
            txtNRE.Text = model.ControlData.Mesh.NumRadialElems.ToString();
            txtMeshLength.Text = model.ControlData.Mesh.Length.ToString();
            txtMeshWidth.Text = model.ControlData.Mesh.Width.ToString();
            txtMEZ.Text = model.ControlData.Parms.EffluxZoneMult.ToString();
            txtMFEZ1.Text = model.ControlData.Parms.FlowEstZone1Mult.ToString();
            txtMFEZ2.Text = model.ControlData.Parms.FlowEstZone2Mult.ToString();

            txtTotalShips.Text = m_ships.Count.ToString();

            int total_tracks = 0;
            foreach (var item in m_ships)
            {
                total_tracks += item.Tracks.Count;
            }
            txtTotalTracks.Text = total_tracks.ToString();

            DisplayTotalTracksAndPoints();

            // These three parameters are shown to three decimals.
            txtEff_Mag_Factor.Text = model.ControlData.Parms.EffluxMagMult.ToString("f3");
            chkDiablePW_Mesh.Checked = model.ControlData.Parms.DisablePwMesh;
            btnCreateHFSnapshots.Enabled = !model.ControlData.Parms.DisablePwMesh;
            txtFastFraction.Text = model.ControlData.Parms.FractionFast.ToString("f3");
            txtFastMultiplier.Text = model.ControlData.Parms.FastMultiplier.ToString("f3");


            //ship track filter values
            cbxCriteria1.SelectedIndex = 0;
            cbxCriteria2.SelectedIndex = 0;
            cbxCriteria3.SelectedIndex = 0;

            BindVesselType();

            // The track-info tab is removed from the tab control, so it is not shown.
            tabControl2.TabPages.Remove(tabPageTrackInfo);
        }

        private void GetValues()
        {
            if (m_model == null)
            {
                return;
            }

            var model = m_model.PropWash;
            var modelParameters = model.ControlData.Parms;

            //converted efflux velocities to magnitudes
            float magMult;
            // A failed parse leaves 0, and the value is then clamped to 0..1. For example, "1.5"
            // becomes 1 and "abc" becomes 0.
            float.TryParse(txtEff_Mag_Factor.Text, out magMult);
            magMult = (magMult < 0f) ? 0f : magMult;
            magMult = (magMult > 1.0f) ? 1f : magMult;
            modelParameters.EffluxMagMult = magMult;
            if (m_model.IsPropWashOn)
            {
                // Option 2 is used when the magnitude multiplier is above zero, otherwise option
                // 1. It is updated only while prop wash is on.
                model.ControlData.Option = modelParameters.EffluxMagMult > 0 ? 2 : 1;
            }


            //High Currents (adjustment for medium and high currents)
            float fractionFast;
            // Clamped to 0..1 the same way, with unparsable text becoming 0.
            float.TryParse(txtFastFraction.Text, out fractionFast);
            fractionFast = (fractionFast < 0f) ? 0f : fractionFast;
            fractionFast = (fractionFast > 1f) ? 1f : fractionFast;
            modelParameters.FractionFast = fractionFast;

            float fastMultiplier;
            float.TryParse(txtFastMultiplier.Text, out fastMultiplier);
            // The upper bound here is 10000 rather than 1.
            fastMultiplier = (fastMultiplier < 0f) ? 0f : fastMultiplier;
            fastMultiplier = (fastMultiplier > 10000f) ? 10000f : fastMultiplier;
            modelParameters.FastMultiplier = fastMultiplier;

            modelParameters.DisablePwMesh = chkDiablePW_Mesh.Checked;

            //Track Data
            float TrackGap = 0;
            // The track gap is always written as zero.
            model.Data.track_gap = TrackGap;

            //Mesh
            var mesh = model.ControlData.Mesh;
            // Unlike the clamped parameters above, mesh and zone values are written only when they
            // parse. Invalid text keeps the module's previous value instead of becoming zero.
            if (int.TryParse(txtNAE.Text, out int numAxialElems))
            {
                mesh.NumAxialElems = numAxialElems;
            }
            if (int.TryParse(txtNRE.Text, out int numRadialElems))
            {
                mesh.NumRadialElems = numRadialElems;
            }
            if (float.TryParse(txtMeshLength.Text, out float meshLength))
            {
                mesh.Length = meshLength;
            }
            if (float.TryParse(txtMeshWidth.Text, out float meshWidth))
            {
                mesh.Width = meshWidth;
            }
            if (float.TryParse(txtMEZ.Text, out float efiluxZoneMult))
            {
                modelParameters.EffluxZoneMult = efiluxZoneMult;
            }
            if (float.TryParse(txtMFEZ1.Text, out float flowEstZone1Mult))
            {
                modelParameters.FlowEstZone1Mult = flowEstZone1Mult;
            }
            if (float.TryParse(txtMFEZ2.Text, out float flowEstZone2Mult))
            {
                modelParameters.FlowEstZone2Mult = flowEstZone2Mult;
            }

            // Ship data is collected after all control parameters are written.
            GetShipInfo();


        }
        #endregion
    }
}
