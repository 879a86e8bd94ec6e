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
        /// True while <see cref="BindShipList(IEnumerable{int})"/> rebinds the ship lists.
        /// </summary>
        protected bool bloading;
        private bool m_updatingShips;
        private bool m_stopUpdateRequested;
        private bool m_showingPropInfo;

        protected EventHandler OnRefresh;

        private const string ShipDatabaseSource = "EEMS Ship Database";
        private const string OnlineSource = "Online";
        private const string CombinedSource = "EEMS Ship Database + Online";
        private const string TugboatSource = "Tugboat Information";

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
        private System.Windows.Forms.Label lblShipSelection;
        private System.Windows.Forms.Label lblPWShipSelection;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Label lblVesselGroup;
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
        private ToolStripSeparator toolStripSeparatorShipAdd;
        private ToolStripSeparator toolStripSeparatorShipRemove;
        private ToolStripSeparator toolStripSeparatorShipMove;
        private System.Windows.Forms.Label label45;
        private System.Windows.Forms.TextBox txtDucted;
        private System.Windows.Forms.TextBox txtTotalShips;
        private System.Windows.Forms.Label label47;
        private System.Windows.Forms.TextBox txtTotalTracks;
        private System.Windows.Forms.Label label48;
        private GroupBox groupBoxFillMissing;
        private RadioButton rdbFillMissingOnly;
        private RadioButton rdbFillRecalculate;
        private Button btnFillMissing;
        private ToolStripSeparator toolStripSeparatorShipFill;
        private ToolStripMenuItem fillMissingFieldsToolStripMenuItem;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.TextBox txtFindText;
        private System.Windows.Forms.Button btnSearch;
        private System.Windows.Forms.Button btnFixedCells;
        private System.Windows.Forms.Label label73;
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
        private Button btnUpdateSelected;
        private Label lblDownloadStatus;
        private ProgressBar pbDownload;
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
        private System.Windows.Forms.Button btnAssignTrackParameters;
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
        private System.Windows.Forms.Button btnImportTracks;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.Button btnCreateHFSnapshots;
        private Label lblPW_Mesh;
        private CheckBox chkDiablePW_Mesh;
        #region Members

        private string MongoDBURL = SystemHelpers.EncodeDecode.DecodeString("REPLACE_WITH_ENCODED_CONNECTION_STRING");

        #endregion
        #region Constructors

        public frmPropWash(Model model, EventHandler OnRefreshEventHandler)
        {
            InitializeComponent();
            Icons.ApplyDialogIcon(this);
            Icons.Bind(this,
                (btnSearch, "search"),
                (btnShipSearch, "search"));
            m_model = model;
            OnRefresh = OnRefreshEventHandler;

            // Count and diameter share one change handler. Because these are wired before
            // SetValues, text set while loading also raises them.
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
            var sources = new List<ComboboxItem>();
            sources.Add(new ComboboxItem(ShipDatabaseSource, "https://www.vesselsource.example/"));
            sources.Add(new ComboboxItem(OnlineSource, "https://www.vesselfinder.com/api/pub/click/"));
            sources.Add(new ComboboxItem(CombinedSource, "https://www.vesselsource.example/"));
            cbxOnline.DataSource = sources;
            // The ship database source is the initial choice.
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
            int count = m_ships.Count;
            // Out-of-range indices are dropped, duplicates removed and the rest sorted, so
            // indices[0] is the topmost selected row. For example {5, -1, 2, 2} with 4 ships gives
            // {2}.
            List<int> indices = (selectIndices ?? Enumerable.Empty<int>())
                .Where(i => i >= 0 && i < count).Distinct().OrderBy(i => i).ToList();
            // An empty request falls back to the first ship. With no ships the list stays empty
            // and nothing is selected.
            if (indices.Count == 0 && count > 0) indices.Add(0);

            // Set before the data source changes, because rebinding and each SetSelected call
            // raise selection events. The finally block clears the flag even if a selection call
            // throws.
            bloading = true;
            try
            {
                foreach (ListBox listBox in new ListBox[] { lstShips, lstPWShips })
                {
                    // Read before the data source is cleared, because clearing the items loses the
                    // scroll position that should be kept.
                    int topIndex = listBox.TopIndex;
                    listBox.DataSource = null;
                    listBox.DataSource = new BindingSource(m_ships, null);
                    // Binding can leave a default row selected, so clear first; afterwards only
                    // the requested rows are selected.
                    listBox.ClearSelected();
                    foreach (int i in indices)
                    {
                        listBox.SetSelected(i, true);
                    }
                    if (indices.Count > 0)
                    {
                        // Whole rows that fit in the list, at least 1. The inner Max avoids
                        // dividing by a zero item height. For example, 200 px / 16 px = 12 rows.
                        int visibleItems = Math.Max(1, listBox.ClientSize.Height / Math.Max(1, listBox.ItemHeight));
                        // The old scroll position is kept only while the first selected row is
                        // still inside the visible window.
                        if (indices[0] < topIndex || indices[0] >= topIndex + visibleItems)
                        {
                            // Centres the first selected row. For example, row 40 with 12 visible
                            // rows gives top row 34.
                            topIndex = Math.Max(0, indices[0] - visibleItems / 2);
                        }
                        // Clamped to the last row. count is at least 1 here because indices is
                        // only non-empty when ships exist.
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
            // Called with null sender and event args, so this handler must not depend on either.
            lstPWShips_SelectedIndexChanged(null, null);
        }

        /// <summary>
        /// Rebinds the ship lists, re-selecting the rows that reference the supplied ship objects.
        /// </summary>
        private void BindShipList(IEnumerable<ShipInfo> ships)
        {
            // Ships no longer in m_ships map to -1, which the index overload then drops.
            BindShipList(ships.Select(s => m_ships.IndexOf(s)).ToList());
        }

        /// <summary>
        /// The ships selected in <paramref name="source"/>, preserving its order.
        /// List indices reference <see cref="m_ships"/> positionally (the list is bound
        /// directly to the list, not via any view), so no object search is needed.
        /// </summary>
        private List<ShipInfo> SelectedShips(ListBox source)
        {
            // Selected indices come back in ascending order, so ships are returned top to bottom.
            // The bound check skips indices past the end of m_ships.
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
            // SourceControl is the list the context menu was last opened on, so a menu item acts
            // on that list rather than always on lstShips.
            if (sender is ToolStripItem && contextMenuStrip1.SourceControl is ListBox sourceList) return sourceList;
            if (sender == btnPWDelete) return lstPWShips;
            // Any other sender, including the main delete button, acts on lstShips.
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
            // Lists of zero or one ship always count as sorted.
            for (int i = 1; i < ships.Count; i++)
            {
                // Multiplying by direction reverses the test for descending order. A zero
                // comparison passes, so equal neighbouring names count as sorted both ways. For
                // example, "A" then "B" gives -1: sorted for +1, not for -1. The default comparer
                // places a null name before any string.
                if (Comparer<string>.Default.Compare(ships[i - 1].ShipInfoData.name,
                    ships[i].ShipInfoData.name) * direction > 0) return false;
            }
            return true;
        }

        private void contextMenuStrip1_Opening(object sender, CancelEventArgs e)
        {
            int shipCount = m_ships.Count;
            // The menu item is passed so ShipListFor resolves to the list the menu is opening on.
            int selectedCount = ShipListFor(removeToolStripMenuItem).SelectedIndices.Count;

            removeToolStripMenuItem.Enabled = selectedCount > 0;
            removeAllItemsToolStripMenuItem.Enabled = shipCount > 0;
            fillMissingFieldsToolStripMenuItem.Enabled = selectedCount > 0;
            // Moving needs at least one selected ship and somewhere to move it to.
            moveUpToolStripMenuItem.Enabled = selectedCount > 0 && shipCount > 1;
            moveDownToolStripMenuItem.Enabled = selectedCount > 0 && shipCount > 1;
            orderNameByAcessingToolStripMenuItem.Enabled = shipCount > 1;
            orderNameByDescendingToolStripMenuItem.Enabled = shipCount > 1;

            // Sorting needs at least two ships to have any meaning.
            bool ascending = shipCount > 1 && IsSortedByName(m_ships, 1);
            orderNameByAcessingToolStripMenuItem.Checked = ascending;
            // Descending is checked only when ascending is not. If all names are equal, only the
            // ascending entry is checked.
            orderNameByDescendingToolStripMenuItem.Checked =
                shipCount > 1 && !ascending && IsSortedByName(m_ships, -1);
        }

        private void DisplayTotalTracksAndPoints()
        {
            int trackPointTotal = 0;
            int total_tracks = 0;

            // Totals are counted from the working copies in m_ships, not from the model's ships.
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
            // Text that does not parse leaves 0. The value is then clamped to [0, 1], so 1.5
            // becomes 1 and -0.2 becomes 0.
            float.TryParse(txtEff_Mag_Factor.Text, out magMult);
            magMult = (magMult < 0f) ? 0f : magMult;
            magMult = (magMult > 1.0f) ? 1f : magMult;
            modelParameters.EffluxMagMult = magMult;
            if (m_model.IsPropWashOn)
            {
                // Option 2 when the efflux multiplier is positive and 1 when it is zero. It is
                // written only while prop wash is on.
                model.ControlData.Option = modelParameters.EffluxMagMult > 0 ? 2 : 1;
            }


            //High Currents (adjustment for medium and high currents)
            float fractionFast;
            // Same rule as the efflux multiplier: unparsable text gives 0, and the value is
            // clamped to [0, 1].
            float.TryParse(txtFastFraction.Text, out fractionFast);
            fractionFast = (fractionFast < 0f) ? 0f : fractionFast;
            fractionFast = (fractionFast > 1f) ? 1f : fractionFast;
            modelParameters.FractionFast = fractionFast;

            float fastMultiplier;
            // Unparsable text gives 0, and the value is clamped to [0, 10000]; for example 25000
            // is stored as 10000.
            float.TryParse(txtFastMultiplier.Text, out fastMultiplier);
            fastMultiplier = (fastMultiplier < 0f) ? 0f : fastMultiplier;
            fastMultiplier = (fastMultiplier > 10000f) ? 10000f : fastMultiplier;
            modelParameters.FastMultiplier = fastMultiplier;

            modelParameters.DisablePwMesh = chkDiablePW_Mesh.Checked;

            //Track Data
            float TrackGap = 0;
            model.Data.track_gap = TrackGap;

            //Mesh
            var mesh = model.ControlData.Mesh;
            // Unlike the multipliers above, mesh and zone values keep their previous value when
            // the text does not parse, and no range is applied.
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

            // Ship data is read after all control parameters have been written.
            GetShipInfo();


        }
        #endregion
    }
}
