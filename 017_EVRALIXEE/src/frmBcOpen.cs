/*
 * Runs the dialog that edits one open-boundary group of a model: its name, open face, boundary
 * type, residual flow method, smoothing steps, the grid position and level and harmonic series of
 * each cell, and its constant and time-varying constituent concentrations. SetUpData works out the
 * model, group and current cell from whichever arguments are given, then fills the combos, grids
 * and cell fields. The constructor then clones the group into bakGroup so Cancel can put it back.
 * Cells are browsed with a 1-based scroll bar, and the fields are written back to the outgoing
 * cell through UpdateCell before each switch, add, remove or interpolation. OK checks the group
 * and copies the form's values into it.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Controls;
using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Parameter.WaterQuality;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    public partial class frmBcOpen : frmBase
    {
        #region Properties
        public Model Model
        {
            get => m_model;
            set => m_model = value;
        }
        /// <summary>
        /// Owner passed on to the series dialogs and used to centre them; it stays null when the
        /// parameterless constructor is used.
        /// </summary>
        protected Form m_parent;
        protected Model m_model;
        /// <summary>
        /// The group being edited in place. Changes to it reach the model's list directly, which is
        /// why Cancel swaps in bakGroup rather than undoing fields.
        /// </summary>
        protected OpenBcGroup m_group;
        /// <summary>
        /// Cell whose values are shown in the cell fields. UpdateCell writes the fields back into
        /// it, and it is null when the group has no cells.
        /// </summary>
        protected BcLevelCell m_cell;
        /// <summary>
        /// Editing combo box of the time-varying grid that last changed selection.
        /// dgvVariable_CellEndEdit copies its index into the grid cell's Tag and then clears it.
        /// </summary>
        private ComboBox m_cbx;

        // add OpenBcGroup and BcLevelCell getters/setters
        public OpenBcGroup Group { get => m_group; set => m_group = value; }
        public BcLevelCell BcCell { get => m_cell; set => m_cell = value; }
        protected ComboBox cbxVariable;
        private bool m_isAddNew;
        /// <summary>
        /// Public field, so the series handlers can pass it as an out argument. The group name box,
        /// the harmonic editor and both interpolation buttons also set it.
        /// </summary>
        public bool IsDataSeriesChanged = false;
        protected bool isValidData = true;
        public bool SeriesTotalOrNameChanged => IsDataSeriesChanged;
        /// <summary>
        /// Set by btnFlatten_Click when at least one cell's bathymetry was changed.
        /// </summary>
        public bool BathymetryModified { get; private set; }

        #endregion

        #region Public event
        // add a public event to show a cell in the parent form
        public event EventHandler OnShowCell;
        /// <summary>
        /// Shared first entry of both series combos, so combo index 0 means no series and a series
        /// at list position k sits at combo index k+1.
        /// </summary>
        private ComboboxItem NoneSeriesItem = new ComboboxItem(Constants.NONE_SERIES_NAME, Constants.NONE_SERIES_ID);
        #endregion

        #region Constructors
        public frmBcOpen()
        {
            InitializeComponent();
            Icons.ApplyDialogIcon(this);
            m_feedback = new CellValidationFeedback(this, errorProviderBC, components);
        }
        /// <summary>
        /// True when the group was added just before this dialog opened; Cancel then removes it
        /// from the model's list.
        /// </summary>
        private bool addBC;
        public frmBcOpen(Form parent, Model model, OpenBcGroup group, BoundaryType type,
                         bool isAddNew = true, BcLevelCell cell = null, bool addBCGrp = false)
        {
            InitializeComponent();
            Icons.ApplyDialogIcon(this);
            m_feedback = new CellValidationFeedback(this, errorProviderBC, components);
            m_parent = parent;
            addBC = addBCGrp;
            SetUpData(model, group, cell, type, isAddNew);
            // The backup is taken after SetUpData, so it holds the group that was actually
            // resolved, including one found from the cell or the model.
            bakGroup = (OpenBcGroup)m_group.Clone();

        }

        private void EnableCellIdxControls(bool enable)
        {
            // Index boxes are disabled while the group has no cells, since edits there would have
            // no cell to go into.
            txtCellIdx.Enabled = enable;
            txtCellCol.Enabled = enable;
            txtCellRow.Enabled = enable;
        }

        public void SetUpData(Model model, OpenBcGroup group, BcLevelCell cell, BoundaryType type, bool isAddNew)
        {
            // Arguments are taken in priority order: a given cell decides the group and model,
            // then a given group, then the first level group of the model. Example: a cell with a
            // null group argument uses cell.Group, and that group's Model when the model is null
            // too.
            if (cell != null)
            {
                m_cell = cell;
                m_group = group ?? cell.Group;
                m_model = model ?? m_group.Model;
            }
            else if (group != null)
            {
                m_model = model ?? group.Model;
                m_group = group;
                m_cell = (m_group != null && m_group.Cells.Count > 0) ? m_group.Cells[0] : null;
            }
            else if (model != null)
            {
                m_model = model;
                m_group = (model.BoundaryConditionRepository.BcGroupLevel.Count > 0) ? model.BoundaryConditionRepository.BcGroupLevel[0] : null;
                m_cell = (m_group != null && m_group.Cells.Count > 0) ? m_group.Cells[0] : null;
            }
            // The steps below read m_group (series indices, concentrations, cell count), so a
            // group must have been found by this point.
            if (m_model != null)
            {
                m_isAddNew = isAddNew;
                txtGroupCount.Text = m_model.BoundaryConditionRepository.BcGroupLevel.Count.ToString();
                BindLevelSeriesCombobox();
                BindHarmonicSeriesCombobox();
                dgvVariable.RowHeadersVisible = false;
                dgvConst.RowHeadersVisible = false;
                if (dgvVariable.ColumnCount > 1) { dgvVariable.Columns[1].Width = 180; }
                EE_BoundaryDataEdit.BindDataVaryingConcentration(m_model, dgvVariable, m_group.Options.SeriesIndices, 0);
                BindConstantConcentrations();
                BindCbxOpenType();
                ShowBoundaryGroup(m_isAddNew);
                // Scroll range is 1..Count when there are cells and 0..0 when there are none, so
                // the scroll value is the 1-based position of the current cell. Example: 4 cells
                // give the range 1..4.
                hsbCell.Maximum = Math.Max(0, m_group.Cells.Count);
                hsbCell.Minimum = m_group.Cells.Count > 0 ? 1 : 0;
                // ShowBoundaryCell also moves the scroll bar to the current cell, so txtCellNum is
                // filled from the value it leaves behind.
                ShowBoundaryCell();
                txtCellNum.Text = string.Format("{0}", hsbCell.Value);
            }
        }

        private void BindConstantConcentrations()
        {
            // Rows are rebuilt in a fixed order (salinity, temperature, tracers, shellfish,
            // sediments, contaminants, water quality). The group's update call later reads them
            // back from this same grid.
            dgvConst.Rows.Clear();
            var m = m_model;
            // Each row pairs a value from ConstantConcentration with the matching value from
            // BottomConcentration, taken at the same index.
            var top = m_group.Options.ConstantConcentration;
            var bot = m_group.Options.BottomConcentration;
            if (m.IsSalinityOn)
                EE_BoundaryDataEdit.AddConstants(dgvConst, "Salinity (ppt)", top.Salinity, bot.Salinity, ConstituentType.Salinity);
            if (m.IsTemperatureOn)
                EE_BoundaryDataEdit.AddConstants(dgvConst, "Temperature (°C)", top.Temperature, bot.Temperature, ConstituentType.Temperature);
            if (m.TracerModule.Enabled)
                for (int n = 0; n < m.TracerModule.ClassCount; n++)
                    EE_BoundaryDataEdit.AddConstants(dgvConst, m.TracerModule.Classes[n].NameWithUnits(), top.Tracers[n], bot.Tracers[n], ConstituentType.Dye, n);
            if (m.IsShellfishOn)
                EE_BoundaryDataEdit.AddConstants(dgvConst, "Shellfish larvae (mg/L)", top.ShellfishLarvae, bot.ShellfishLarvae, ConstituentType.Zooplankton);
            if (m.SedimentModule.SedZLJ.Enabled || m.SedimentModule.SedOrg.Cohesives.Enabled)
            {
                for (int n = 0; n < m.NSED; n++)
                {
                    string label;
                    // Under SedZLJ a class is labelled cohesive when its effective diameter is
                    // below the bedload size cutoff. Example: diameter 0.05 with cutoff 0.2 gives
                    // "Sediment Class 1 Cohesive (mg/L)".
                    if (m.SedimentModule.IsSedZLJ)
                    {
                        var mod = m.SedimentModule.Classes[n].EffectiveDiameter < m.SedimentModule.SedZLJ.ControlData.Bedload.SizeCutoff ? "Cohesive" : "Non-Cohesive";
                        label = $"Sediment Class {n + 1} {mod} (mg/L)";
                    }
                    else
                        label = $"Cohesive sediment class {n + 1} (mg/L)";
                    EE_BoundaryDataEdit.AddConstants(dgvConst, label, top.CohesiveSediment[n], bot.CohesiveSediment[n], ConstituentType.Cohesive, n);
                }
            }
            if (m.SedimentModule.SedOrg.NonCohesives.Enabled)
                for (int ns = 0; ns < m.NSND; ns++)
                    EE_BoundaryDataEdit.AddConstants(dgvConst, $"Non-cohesive sediment class {ns + 1} (mg/L)", top.NonCohesiveSediment[ns], bot.NonCohesiveSediment[ns], ConstituentType.NonCohesive, ns);
            if (m.ChemFate.Enabled)
            {
                for (int n = 0; n < m.ChemFate.ClassCount; n++)
                    EE_BoundaryDataEdit.AddConstants(dgvConst, $"Contaminant {n + 1} (mg/L)", top.Chemfate[n], bot.Chemfate[n], ConstituentType.Toxic, n);
            }
            if (m.IsWaterQualityOn && m.WQModule != null)
            {
                List<string> lst = [];
                // Parameter names are read from offset 9 of this list, so lst[0] holds the name at
                // position 9.
                var wqParamNames = WqParamHelpers.GetParametersWQ(!m.WQModule.IsWQ102, false);
                int wqvNum;
                if (m.WQModule.IsWQ102)
                {
                    wqvNum = m.WQModule.Classes.Count;
                }
                else
                {
                    // The older water quality model always takes 19 names; the newer one takes one
                    // name per class.
                    wqvNum = 19;
                }

                for (int i = 0; i < wqvNum; i++)
                {
                    lst.Add($"{wqParamNames[i + 9].Name} ({wqParamNames[i + 9].Units})");
                }

                // Count of basic water quality rows. Extra classes such as algae and zooplankton
                // are stored in the concentration arrays after them.
                int basicWqvCount = 19;
                if (m.WQModule.IsWQ102)
                {

                    // The layout is chosen by the project version and by whether a .jnp file sits
                    // beside wq3dwc.inp in the work folder.
                    bool jnpExists = File.Exists(Path.ChangeExtension(Path.Combine(m.WorkPath, "wq3dwc.inp"), ".jnp"));

                    if (m.ProjEEVer < 10.3 || !jnpExists)
                    {
                        // Flat layout: row n uses name lst[n] and concentration n, for n from 0 to
                        // NWQV, and any name beyond the list is skipped.
                        for (int n = 0; n < m.WQModule.NWQV + 1; n++)
                            if (n < lst.Count)
                                EE_BoundaryDataEdit.AddConstants(dgvConst, $"{lst[n]}", top.Eutrophication[n], bot.Eutrophication[n], ConstituentType.WQ, n);
                    }
                    else
                    {
                        // Shifted layout: concentration n is labelled with lst[n + 3]. Example:
                        // concentration 0 gets the fourth name in lst.
                        for (int n = 0; n < basicWqvCount; n++)
                        {
                            if (n + 3 < lst.Count)
                                EE_BoundaryDataEdit.AddConstants(dgvConst, $"{lst[n + 3]}", top.Eutrophication[n], bot.Eutrophication[n], ConstituentType.WQ, n);
                        }
                        // last 3
                        for (int n = 0; n < 3; n++)
                            if (n < lst.Count)
                                EE_BoundaryDataEdit.AddConstants(dgvConst, $"{lst[n]}", top.Eutrophication[n + basicWqvCount], bot.Eutrophication[n + basicWqvCount], ConstituentType.WQ, n + basicWqvCount);
                    }
                }
                else
                { // old wq
                    // Older model: the 19 basic rows come first, and each is bounded by both the
                    // name list and the concentration array length.
                    for (int n = 0; n < basicWqvCount; n++)
                        if (n < lst.Count && n < top.Eutrophication.Count)
                            EE_BoundaryDataEdit.AddConstants(dgvConst, $"{lst[n]}", top.Eutrophication[n], bot.Eutrophication[n], ConstituentType.WQ, n);
                    // Phytoplankton rows take their names from the algae classes and their values
                    // from index 19 + n onward.
                    for (int n = 0; n < m.WQModule.SubModules.Phyto.Classes.Count; n++)
                    {
                        if (n < lst.Count && n + basicWqvCount < top.Eutrophication.Count)
                        {
                            string name = m.WQModule.SubModules.Phyto.Classes[n].NameWithUnits();
                            EE_BoundaryDataEdit.AddConstants(dgvConst, $"{name}", top.Eutrophication[n + basicWqvCount], bot.Eutrophication[n + basicWqvCount], ConstituentType.WQ, n + basicWqvCount);
                        }
                    }
                }
                if (m.IsZooplanktonOn)
                    for (int i = 0; i < m.WQModule.SubModules.Zoop.Classes.Count; i++)
                    {
                        // Zooplankton values follow the basic and algae entries. Example: with
                        // NALGAE = 3, the first zooplankton class uses index 19 + 3 + 0 = 22.
                        int index = basicWqvCount + m.NALGAE + i;
                        string name = (m.WQModule.SubModules.Zoop.Classes[i]).NameWithUnits();
                        EE_BoundaryDataEdit.AddConstants(dgvConst, name, top.Eutrophication[index], bot.Eutrophication[index], ConstituentType.WQ, index);
                    }
            }
            // Widths are adjusted after all rows exist so that the longest label is taken into
            // account.
            EE_BoundaryDataEdit.AdjustColumnWidths(dgvConst);
        }

        #endregion

        #region Methods

        #region Common (for new and edit)

        /// <summary>
        /// Binds the Level Series data from the current model's time-series repository (PSER) to the corresponding ComboBox and updates the displayed series count text.
        /// </summary>
        private void BindLevelSeriesCombobox()
        {
            // PSER position k becomes combo index k + 1 because the None item is added first.
            txtSeriesCount.Text = m_model.PSER.Count.ToString();

            cbxLevelSeries.Items.Clear();
            cbxLevelSeries.Items.Add(NoneSeriesItem);
            foreach (var item in m_model.PSER)
            {
                ComboboxItem cbxItem = new ComboboxItem();
                cbxItem.Text = item.Name;
                cbxItem.Value = item.ID;
                cbxLevelSeries.Items.Add(cbxItem);
            }
            // PrimaryId is used directly as the combo index, and an id outside the series range
            // falls back to None. Example: with 3 series, id 2 selects the second series and id 5
            // selects None.
            if (MathHelpers.IsBetween(m_group.PrimaryId, 1, cbxLevelSeries.Items.Count - 1))
                cbxLevelSeries.SelectedIndex = m_group.PrimaryId;
            else
                cbxLevelSeries.SelectedIndex = 0;
        }

        /// <summary>
        /// Finds another cell in the group at the same column (IBBC) and row (JBBC). The current
        /// cell is skipped so it never matches itself, and non-positive indices never match.
        /// </summary>
        private BcLevelCell FindDuplicateCell(int IBBC, int JBBC)
        {
            if (m_group == null) { return null; }
            if (IBBC <= 0 || JBBC <= 0) { return null; }

            foreach (var cell in m_group.Cells)
            {
                if (cell != null && cell != m_cell && cell.Options.column_idx == IBBC && cell.Options.row_idx == JBBC)
                    return cell;
            }
            return null;
        }

        private void RefreshDuplicateWarning()
        {
            // m_feedback is null until the constructor has created it, so nothing is shown before
            // then.
            if (m_feedback == null) { return; }

            BcLevelCell dup = null;
            int j;
            if (int.TryParse(txtCellCol.Text, out j) && int.TryParse(txtCellRow.Text, out j))
                dup = FindDuplicateCell(int.Parse(txtCellCol.Text), int.Parse(txtCellRow.Text));

            // An empty string clears the warning. Otherwise the message holds the duplicate's
            // 1-based position; a duplicate at list index 2 is reported as cell 3.
            string warning = dup == null ? "" : string.Format(Constants.BcCellExists, m_group.Cells.IndexOf(dup) + 1);
            // The warning goes on all three index boxes because a clash can be fixed by editing
            // any of them.
            m_feedback.SetWarning(txtCellIdx, warning);
            m_feedback.SetWarning(txtCellCol, warning);
            m_feedback.SetWarning(txtCellRow, warning);
        }


        private void BindHarmonicSeriesCombobox()
        {
            // Uses the same None-first layout as the level combo, so a SecondaryId is a combo
            // index.
            txtHarmonicCount.Text = m_model.HARSER.Count.ToString();

            cbxHarmonicSeries.Items.Clear();
            cbxHarmonicSeries.Items.Add(NoneSeriesItem);

            foreach (var item in m_model.HARSER)
            {
                ComboboxItem cbxItem = new ComboboxItem();
                cbxItem.Text = item.Name;
                cbxItem.Value = item.ID;
                cbxHarmonicSeries.Items.Add(cbxItem);
            }

            // With no current cell the combo is refilled but left without a selection.
            if (m_cell != null)
            {
                if (m_cell.Options.SecondaryId < cbxHarmonicSeries.Items.Count) { cbxHarmonicSeries.SelectedIndex = m_cell.Options.SecondaryId; }
            }
        }

        private void BindCbxOpenType()
        {
            // Entries are inserted in combo order, and cbxOpenType_SelectedIndexChanged depends on
            // this order through its position check.
            var openTypes = new Dictionary<OpenBCType, string>()
            {
                {OpenBCType.ElevationSpecified,     EnumHelper.GetDescription(OpenBCType.ElevationSpecified) },
                {OpenBCType.RadiationSeparationZeroTangential,     EnumHelper.GetDescription(OpenBCType.RadiationSeparationZeroTangential) },
                {OpenBCType.RadiationSeparationFreeTangential,      EnumHelper.GetDescription(OpenBCType.RadiationSeparationFreeTangential) },
                {OpenBCType.ElevationSpecifiedFreeTangential,      EnumHelper.GetDescription(OpenBCType.ElevationSpecifiedFreeTangential) },
                {OpenBCType.OutgoingWaveZeroTangential,      EnumHelper.GetDescription(OpenBCType.OutgoingWaveZeroTangential) },
                {OpenBCType.OutgoingWaveFreeTangential,  EnumHelper.GetDescription(OpenBCType.OutgoingWaveFreeTangential) }
            };
            cbxOpenType.DataSource = new BindingSource(openTypes, null);
            cbxOpenType.DisplayMember = "Value";
            cbxOpenType.ValueMember = "Key";
            // FlowMultiplier holds the type as an int. A value that is not a defined OpenBCType
            // falls back to the first entry, ElevationSpecified.
            cbxOpenType.SelectedValue = (Enum.IsDefined(typeof(OpenBCType), m_group.Options.FlowMultiplier)) ? (OpenBCType)m_group.Options.FlowMultiplier : openTypes.Keys.First();
            // Clamped to the three residual items. Example: 7 selects index 2 and -1 selects index
            // 0.
            cbxResidual.SelectedIndex = Math.Clamp(m_group.Options.ResidualFlowMethod, 0, 2);
        }



        /// <summary>
        /// Populates the UI fields for the current boundary group (id, name, cell count and face) and updates the face radio buttons.
        /// </summary>
        private void ShowBoundaryGroup(bool isAddNew = true)
        {
            if (m_group != null)
            {
                txtGroupNum.Text = m_group.Index.ToString();
                txtGroupName.Text = m_group.Options.Name;
                txtCellCount.Text = m_group.Cells.Count.ToString();
                // A face value not matched here leaves all face radio buttons as they were.
                switch (m_group.Options.Face)
                {

                    case FaceType.South:
                        rdbSouth.Checked = true;
                        break;

                    case FaceType.East:
                        rdbEast.Checked = true;
                        break;
                    case FaceType.West:
                        rdbWest.Checked = true;
                        break;
                    case FaceType.North:
                        rdbNorth.Checked = true;
                        break;
                    default:
                        break;
                }
            }
        }


        private void ShowBoundaryCell()
        {
            // Runs even when there is no current cell, so removing every cell still disables the
            // index boxes.
            EnableCellIdxControls(m_group.Cells.Count > 0);
            if (m_cell != null)
            {
                // Starts as the boundary cell and is replaced by the grid cell when one exists;
                // OnShowCell receives whichever was found.
                object cell = m_cell;

                txtCellRow.Text = m_cell.Options.row_idx.ToString();
                txtCellCol.Text = m_cell.Options.column_idx.ToString();

                txtTransition.Text = m_group.Options.SmoothTransitionSteps.ToString();

                if (m_model != null)
                {
                    // Looks the grid cell up by column and row; the L box shows its 0-based ID
                    // plus one.
                    var grid = m_model.Grid.Cell(m_cell.Options.column_idx, m_cell.Options.row_idx);
                    if (grid != null)
                    {
                        txtCellIdx.Text = string.Format("{0}", grid.ID + 1);
                        // Water surface is bottom elevation plus depth. Example: BELV -2.5 and
                        // Depth 3.0 show 0.500.
                        txtCellWSEL.Text = string.Format("{0:F3}", grid.BELV + grid.Depth);
                        txtCellDepth.Text = grid.Depth.ToString("F3");
                        txtCellBottom.Text = grid.BELV.ToString("F3");
                        cell = grid;
                    }
                    else
                    {
                        // A position that is not a grid cell leaves the derived boxes with their
                        // old text and marks the index box with an error.
                        isValidData = false;
                        m_feedback.SetError(txtCellIdx, Constants.CellNotValid);
                    }

                    // level series
                    if (m_cell.Options.PrimaryId < cbxLevelSeries.Items.Count)
                        cbxLevelSeries.SelectedIndex = m_cell.Options.PrimaryId;
                    // harmonic series
                    if (m_cell.Options.SecondaryId < cbxHarmonicSeries.Items.Count)
                        cbxHarmonicSeries.SelectedIndex = m_cell.Options.SecondaryId;
                }

                // The handler is detached so that setting the value does not run UpdateCell and
                // ShowBoundaryCell again from inside this method.
                hsbCell.ValueChanged -= hsbCell_ValueChanged;
                // Looks the position up by coordinates, so if two cells share a position the first
                // of them is the one selected.
                int index = m_group.Cells.FindIndex(cell => cell.Options.column_idx == m_cell.Options.column_idx && cell.Options.row_idx == m_cell.Options.row_idx);
                if (index != -1)
                    hsbCell.Value = index + 1;

                txtCellNum.Text = string.Format("{0}", hsbCell.Value);// this is better than "+1" for preventing exceptions
                hsbCell.ValueChanged += hsbCell_ValueChanged;

                RefreshDuplicateWarning();

                OnShowCell?.Invoke(cell, null);
            }
        }


        private void dgvVariable_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // The shared helper handles the edit button column and reports through
            // IsDataSeriesChanged whether series were changed.
            EE_BoundaryDataEdit.dgvVariable_CellClick(sender, e, m_model, m_parent, m_cell, dgvVariable, m_group.Options.SeriesIndices, out IsDataSeriesChanged);
        }

        private void dgvConst_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.RowIndex < 0) { return; }

            double d;
            Control ctrl = dgvConst.EditingControl;
            // Only checks while an editing control is open. Cancelling keeps the user in the cell
            // until the text parses as a number.
            if (ctrl != null && !double.TryParse(e.FormattedValue.ToString(), out d))
            {
                e.Cancel = true;
                errorProviderBC.SetError(ctrl, "Numeric value required");
                errorProviderBC.SetIconAlignment(ctrl, ErrorIconAlignment.MiddleLeft);
                // A negative padding draws the icon over the left edge of the editing control,
                // inside the grid.
                errorProviderBC.SetIconPadding(ctrl, -20);
            }
        }


        /// <summary>
        /// Opens the data series editor for the currently selected WSEL level series and, if the edit is valid, replaces or renumbers the selection in the level-series list.
        /// </summary>
        private void btnEditSeries_Click(object sender, EventArgs e)
        {
            // Combo index 0 is None, so idx - 1 is the PSER position of an existing series.
            int idx = cbxLevelSeries.SelectedIndex;
            DataSeries activeDataSeries = EE_BoundaryDataEdit.EditBoundaryDataSeriesSingle<WSELDataSeries>(this, m_model, ref m_model.PSER, DataSeriesType.WSEL,
                idx, out IsDataSeriesChanged, out IReadOnlyList<int> reindexMap);

            if (activeDataSeries != null)
            {
                int newIndex = idx; // Assume the index hasn't changed unless a shift occurred

                // Each entry in reindexMap shifts series ids once. The selection is renumbered to
                // follow it, and the backup group gets the same shift with code 11 so a later
                // Cancel refers to the right series.
                foreach (int pass in reindexMap)
                {
                    newIndex = BoundaryGroupBase.RenumberSeriesId(newIndex, pass);
                    bakGroup?.UpdateICSERGroup(11, pass);
                }

                // A new series has no earlier position, so it is located in PSER by reference and
                // moved past the None slot.
                if (idx <= 0) // If the series is new, 
                {
                    newIndex = m_model.PSER.FindIndex(s => s == activeDataSeries) + 1;
                }

                // Rebinding resets the selection to the group's id, so the computed index is set
                // again afterwards.
                BindLevelSeriesCombobox();
                cbxLevelSeries.SelectedIndex = newIndex;
            }
        }


        /// <summary>
        /// Opens the harmonic-series dialog and, if the edit is accepted, updates and reselects the active harmonic series in the list and ComboBox.
        /// </summary>
        private void btnEditHarmonicData_Click(object sender, EventArgs e)
        {
            int idx = cbxHarmonicSeries.SelectedIndex;
            HarmonicDataSeries activeHarmonicDataSeries;
            // Combo index k maps to HARSER[k - 1]. None or an index out of range gives null.
            activeHarmonicDataSeries = idx > 0 && idx <= m_model.HARSER.Count ? m_model.HARSER[idx - 1] : null;

            var initialItems = m_model.HARSER.Select(s => s.Name).ToArray();
            // The dialog gets the list position, which is -1 when None is selected.
            using (frmHarmonics frm = new frmHarmonics(m_parent, m_model, idx - 1))
            {
                EVRALIX.Common.Utilities.SetControlCenter(m_parent, frm);
                DialogResult result = frm.ShowDialog(m_parent);

                if (result == DialogResult.OK)
                {
                    if (frm.ActiveSeries != null)
                        activeHarmonicDataSeries = frm.ActiveSeries;
                }
                // Deleted series are passed to the backup group with code 12, even when the dialog
                // was not closed with OK.
                foreach (int i in frm.DeletedSeries)
                {
                    bakGroup?.UpdateICSERGroup(12, i);
                }
                BindHarmonicSeriesCombobox();
                // IndexOf returns -1 for a null or deleted series, so the selection falls back to
                // 0 (None). Example: the active series at HARSER[1] is selected at combo index 2.
                cbxHarmonicSeries.SelectedIndex = m_model.HARSER.IndexOf(activeHarmonicDataSeries) + 1;

                // Only a change in the sequence of names counts as a change of data series; edits
                // to the values inside a series do not.
                if (!initialItems.SequenceEqual(m_model.HARSER.Select(s => s.Name)))
                    IsDataSeriesChanged = true;
            }
        }

        private void hsbGroup_ValueChanged(object sender, EventArgs e)
        {

        }

        private void UpdateCell(BcLevelCell cell)
        {
            // All three index boxes must parse as integers, or the cell is left unchanged. This
            // keeps a blank new cell from being given zero indices.
            bool validRow = int.TryParse(txtCellIdx.Text, out int j);
            validRow &= int.TryParse(txtCellRow.Text, out j);
            validRow &= int.TryParse(txtCellCol.Text, out j);

            if (cell != null && validRow)
            {
                var ibbc = Parse.ParseInt(txtCellCol.Text, 0);
                var jbbc = Parse.ParseInt(txtCellRow.Text, 0);

                // The column and row are passed to the cell, which works out its own indices from
                // the model.
                cell.SetCellIndices(m_model, ibbc, jbbc);
                // The stored ids are combo indices, so 0 means None and k means series k.
                cell.Options.PrimaryId = cbxLevelSeries.SelectedIndex;
                cell.Options.SecondaryId = cbxHarmonicSeries.SelectedIndex;
            }
        }

        /// <summary>
        /// Loops through all cells in the current group and flags the first cell whose non-zero column and row indices
        /// do not match a grid cell as a non-valid boundary cell.
        /// </summary>
        private bool GroupQACheck()
        {

            // Cells with a zero column or row are skipped. Only cells whose non-zero position lies
            // outside the grid fail.
            for (int i = 0; i < m_group.Cells.Count; i++)
            {
                var cell = m_group.Cells[i];
                if (cell.Options.column_idx != 0 && cell.Options.row_idx != 0 && m_model.Grid.Cell(cell.Options.column_idx, cell.Options.row_idx) == null)
                {
                    // Setting the scroll value fires hsbCell_ValueChanged, which shows the failing
                    // cell before the error is set.
                    hsbCell.Value = i + 1;
                    m_feedback.SetError(txtCellIdx, Constants.CellNotValid);
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Validates the input before applying changes, and writes the new name, boundary type, open face, residual method, and cell data
        /// back to the open boundary group and related model data.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Returns without setting DialogResult, so the OK result set in the designer closes
            // the dialog.
            if (m_model == null || m_group == null) { return; } // QA

            if (m_group.Cells.Count == 0)
            {
                DialogService.Show(Constants.BoundaryGroupIsEmpty, EE_Config.ApplicationName());
                // The button's DialogResult is OK, so it is reset to None here to keep the dialog
                // open.
                DialogResult = DialogResult.None;
                return;
            }

            if (!GroupQACheck())
            {
                DialogResult = DialogResult.None;
                return;
            }

            // Check for unique boundary group name before applying changes
            string groupName = txtGroupName.Text.Trim();
            // The group's own ID is passed so that keeping its current name is not reported as a
            // clash.
            if (m_model.BoundaryConditionRepository.IsGroupNameExists(BoundaryType.Open, groupName, m_group.Options.ID))
            {
                DialogService.Show($"A boundary group named '{groupName}' already exists. Please use a unique name.", EE_Config.ApplicationName());
                DialogResult = DialogResult.None;
                return;
            }

            m_group.Options.Name = groupName;

            // Items come from a Dictionary through a BindingSource, so the selected item is a
            // key/value pair whose key is the type.
            if (cbxOpenType.SelectedItem is KeyValuePair<OpenBCType, string> boundaryType)
                m_group.Options.FlowMultiplier = (int)boundaryType.Key;

            m_group.Options.ResidualFlowMethod = cbxResidual.SelectedIndex;


            // If no face button is checked the group keeps its previous face.
            if (rdbSouth.Checked)
            {
                m_group.Options.Face = FaceType.South;
            }
            else if (rdbEast.Checked)
            {
                m_group.Options.Face = FaceType.East;
            }
            else if (rdbWest.Checked)
            {
                m_group.Options.Face = FaceType.West;
            }
            else if (rdbNorth.Checked)
            {
                m_group.Options.Face = FaceType.North;
            }

            // The current cell is saved before the grids are read, so its last edits are included.
            UpdateCell(m_cell);
            m_group.UpdateTimeVarying(dgvVariable, m_group.Options.SeriesIndices);
            m_group.UpdateConstantForOpenBCGroup(dgvConst, null);
            foreach (BcLevelCell cell in m_group.Cells)
            {
                // The same group value is set once per cell; the current value is passed as the
                // second argument of the parse. A blank box leaves the steps unchanged.
                if (txtTransition.Text.Trim() != "") { m_group.Options.SmoothTransitionSteps = Parse.ParseInt(txtTransition.Text, m_group.Options.SmoothTransitionSteps); }
                // Every cell takes on the group's type.
                cell.Type = m_group.Type;
            }
            if (m_model.IsWaterQualityOn)
            {
                // set WQ open BC
                WqBoundaryMethods.Set_WQ_OpenBCs(m_model, false, true);
            }
        }
        #endregion

        #region Add New

        private void hsbCell_ValueChanged(object sender, EventArgs e)
        {
            // Errors and warnings belong to the cell being left, so they are cleared before the
            // next cell is shown.
            m_feedback.ClearAll();

            if (m_group.Cells.Count > 0)
            {
                // Saves the fields into the outgoing cell before m_cell moves to the new one.
                UpdateCell(m_cell);
                // The scroll value is 1-based. Example: value 3 selects Cells[2].
                if (hsbCell.Value - 1 < m_group.Cells.Count)
                    m_cell = m_group.Cells[hsbCell.Value - 1];

                ShowBoundaryCell();
                txtCellNum.Text = string.Format("{0}", hsbCell.Value);
            }
        }

        private void txtCellNum_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                int cellNum = 0;
                int.TryParse(txtCellNum.Text, out cellNum);
                // Numbers outside 1..Count are ignored. Setting the value fires
                // hsbCell_ValueChanged, which switches cells.
                if (cellNum > 0 && cellNum <= m_group.Cells.Count)
                {
                    hsbCell.Value = cellNum;
                }
            }
        }


        /// <summary>
        /// Validates then adds a new boundary cell to the current open boundary group and updates the cell selector and UI.
        /// </summary>
        private void btnCellAdd_Click(object sender, EventArgs e)
        {
            m_feedback.ClearAll();

            // The previous cell is saved before the fields are cleared for the new one.
            UpdateCell(m_cell);

            txtCellIdx.Text = "";
            txtCellRow.Text = "";
            txtCellCol.Text = "";
            txtCellWSEL.Text = "";
            txtCellDepth.Text = "";
            txtCellBottom.Text = "";
            txtCellCount.Text = string.Format("{0}", m_group.Cells.Count + 1);

            m_cell = new BcLevelCell(m_model);
            // The ID is one more than the highest cell ID across every level group, not only this
            // one. Example: highest 41 gives 42.
            m_cell.ID = m_model.BoundaryConditionRepository.GetMaxCellIDInGroupByType(m_model.BoundaryConditionRepository.BcGroupLevel) + 1;
            m_cell.Group = m_group;
            m_group.Cells.Add(m_cell);

            hsbCell.Maximum = m_group.Cells.Count;
            // The minimum is raised from 0 only when this is the first cell; the range then
            // becomes 1..1.
            if (hsbCell.Maximum == 1)
                hsbCell.Minimum = 1;

            // Detached so that moving to the new blank cell does not go through ShowBoundaryCell,
            // which would look up a grid cell for empty indices.
            hsbCell.ValueChanged -= hsbCell_ValueChanged;
            hsbCell.Value = m_group.Cells.Count;
            hsbCell.ValueChanged += hsbCell_ValueChanged;

            // A new cell starts with no level or harmonic series, matching the fields UpdateCell
            // will later read.
            cbxHarmonicSeries.SelectedIndex = 0;

            cbxLevelSeries.SelectedIndex = 0;

            txtCellNum.Text = string.Format("{0}", m_group.Cells.Count);

            EnableCellIdxControls(m_group.Cells.Count > 0);
        }

        /// <summary>
        /// Prompts the user for confirmation and, if accepted, removes every cell from the currently selected open boundary group, clearing the cell UI.
        /// </summary>
        private void btnCellRemoveAll_Click(object sender, EventArgs e)
        {
            DialogResult result = DialogService.Show(Constants.AllCellsDeleteConfirmation, "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (result == DialogResult.Yes)
            {
                m_feedback.ClearAll();

                UpdateCell(m_cell);

                // The group itself stays in the model's list; only its cells are removed.
                m_group.Cells.Clear();
                m_cell = null;
                txtCellCount.Text = "0";
                txtCellNum.Text = "";
                txtCellIdx.Text = "";
                txtCellWSEL.Text = "";
                txtCellDepth.Text = "";
                txtCellBottom.Text = "";
                // With m_cell null this only disables the index boxes.
                ShowBoundaryCell();

                EnableCellIdxControls(false);

                // Uses the empty 0..0 range that SetUpData also uses for a group without cells.
                hsbCell.Minimum = 0;
                hsbCell.Maximum = 0;
            }
        }

        /// <summary>
        /// Prompts the user for confirmation and, if accepted, removes the currently selected cell from the open boundary group and updates the remaining cell display.
        /// </summary>
        private void btnCellRemove_Click(object sender, EventArgs e)
        {
            DialogResult result = DialogService.Show(Constants.CurrentCellDeleteConfirmation, "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (result == DialogResult.Yes)
            {
                UpdateCell(m_cell);

                // Removal is by reference, so only the current cell is taken out even if another
                // cell shares its position.
                m_group.Cells.Remove(m_cell);

                m_feedback.ClearAll();

                if (m_group.Cells.Count > 0)
                {
                    // After a removal the first cell becomes current, whichever cell was removed.
                    m_cell = m_group.Cells[0];

                    // Detached so that the range changes do not switch cells through
                    // hsbCell_ValueChanged. ShowBoundaryCell then sets the value for the first
                    // cell.
                    hsbCell.ValueChanged -= hsbCell_ValueChanged;
                    hsbCell.Minimum = 1;
                    hsbCell.Maximum = m_group.Cells.Count;
                    txtCellCount.Text = m_group.Cells.Count.ToString();
                    hsbCell.ValueChanged += hsbCell_ValueChanged;

                    ShowBoundaryCell();
                }
                else
                {
                    m_cell = null;
                    txtCellCount.Text = "0";
                    txtCellIdx.Text = "";
                    txtCellWSEL.Text = "";
                    txtCellDepth.Text = "";
                    txtCellBottom.Text = "";
                    ShowBoundaryCell();
                    hsbCell.Minimum = 0;
                    hsbCell.Maximum = 0;

                }

                EnableCellIdxControls(m_group.Cells.Count > 0);
            }
        }

        private void comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Remembers the editing combo and its index so CellEndEdit can copy the index into the
            // grid cell after editing ends.
            m_cbx = (ComboBox)sender;
            m_cbx.Tag = m_cbx.SelectedIndex;
        }

        //to resolve combobox cell editing issue
        private void comboBox_Clicked(object sender, EventArgs e)
        {
            (sender as ComboBox).Focus();
        }

        /// <summary>
        /// Attaches selection and click handlers to the editing combo box when the variable grid's data column editor is shown.
        /// </summary>
        private void dgvVariable_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (dgvVariable.CurrentCell.ColumnIndex == 1)
            {
                // The grid reuses its editing control, so each handler is removed before it is
                // added to avoid stacking duplicate subscriptions.
                if (e.Control is ComboBox cb)
                {
                    cb.SelectedIndexChanged -= comboBox_SelectedIndexChanged;
                    cb.SelectedIndexChanged += comboBox_SelectedIndexChanged;
                    cb.Click -= comboBox_Clicked;
                    cb.Click += comboBox_Clicked;
                }
            }
        }


        // Central method to fill the UI fields for a cell
        private void PopulateCellFields(Cell cell)
        {
            // The L box shows the 0-based cell ID plus one, the same as ShowBoundaryCell does.
            txtCellIdx.Text = (cell.ID + 1).ToString();
            txtCellCol.Text = cell.Col.ToString();
            txtCellRow.Text = cell.Row.ToString();
            txtCellWSEL.Text = $"{cell.BELV + cell.Depth:F3}";
            txtCellDepth.Text = cell.Depth.ToString("F3");
            txtCellBottom.Text = cell.BELV.ToString("F3");
            // A successful lookup clears any error left by a previous attempt on the three index
            // boxes.
            m_feedback.Clear(txtCellIdx, txtCellCol, txtCellRow);
        }

        private void ValidateCellRow()
        {
            m_feedback.SetError(txtCellRow, "");
            // Waits until both row and column are filled, since a cell needs both to be looked up.
            if (txtCellRow.Text.Trim() == "" || txtCellCol.Text.Trim() == "")
                return;

            // The row must be between 1 and JC. Example: with JC = 50, a row of 51 is rejected
            // with the J error.
            if (!int.TryParse(txtCellRow.Text, out int rowIdx) || rowIdx <= 0 || rowIdx > m_model.Grid.JC)
            {
                isValidData = false;
                m_feedback.SetError(txtCellRow, Constants.JNotValid);
                return;
            }
            var cell = m_model.Grid.Cell(Parse.ParseInt(txtCellCol.Text), rowIdx);
            if (cell == null)
            {
                isValidData = false;
                m_feedback.SetError(txtCellIdx, Constants.CellNotValid);
                return;
            }
            PopulateCellFields(cell);
        }

        private void ValidateCellColumn()
        {
            m_feedback.SetError(txtCellCol, "");
            if (txtCellRow.Text.Trim() == "" || txtCellCol.Text.Trim() == "")
                return;

            if (!int.TryParse(txtCellCol.Text, out int colIdx) || colIdx <= 0 || colIdx > m_model.Grid.IC)
            {
                isValidData = false;
                m_feedback.SetError(txtCellCol, Constants.INotValid);
                return;
            }
            var cell = m_model.Grid.Cell(colIdx, Parse.ParseInt(txtCellRow.Text));
            if (cell == null)
            {
                isValidData = false;
                m_feedback.SetError(txtCellIdx, Constants.CellNotValid);
                return;
            }
            PopulateCellFields(cell);
        }

        private void ValidateCellIndex()
        {
            m_feedback.SetError(txtCellIdx, "");
            if (txtCellIdx.Text.Trim() == "")
                return;

            // L is 1-based, so the lookup uses L - 1. Example: L = 1 fetches the cell with ID 0.
            if (!int.TryParse(txtCellIdx.Text, out int cellIdx) || cellIdx <= 0 || (cellIdx - 1) > m_model.Grid.LC)
            {
                isValidData = false;
                m_feedback.SetError(txtCellIdx, "L is invalid");
                return;
            }
            var cell = m_model.Grid.Cell(cellIdx - 1);
            if (cell == null)
            {
                isValidData = false;
                m_feedback.SetError(txtCellIdx, Constants.CellNotValid);
                return;
            }
            PopulateCellFields(cell);
        }


        private void txtCellRow_Leave(object sender, EventArgs e)
        {
            // The position is checked before duplicates, so the duplicate warning uses the latest
            // text.
            ValidateCellRow();
            RefreshDuplicateWarning();
        }

        private void txtCellCol_Leave(object sender, EventArgs e)
        {
            ValidateCellColumn();
            RefreshDuplicateWarning();
        }

        private void txtCellIdx_Leave(object sender, EventArgs e)
        {
            ValidateCellIndex();
            RefreshDuplicateWarning();
        }

        /// <summary>
        /// Captures the active combo box's selected index as the tag for the edited cell, releasing the combo box reference.
        /// </summary>
        private void dgvVariable_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (m_cbx != null && e.ColumnIndex == 1)
            {
                // The selected index is kept in the grid cell's Tag, where the time-varying data
                // can read the chosen series.
                dgvVariable[e.ColumnIndex, e.RowIndex].Tag = m_cbx.SelectedIndex;
                m_cbx = null;
            }
        }

        #endregion

        /// <summary>
        /// Marks the data series as changed when the group name text box is modified.
        /// </summary>
        private void txtGroupName_TextChanged(object sender, EventArgs e)
        {
            // Only typing counts, because ShowBoundaryGroup also sets this text when it loads a
            // group.
            if (txtGroupName.Focused)
                IsDataSeriesChanged = true;
        }

        /// <summary>
        /// Sets every cell's primary and secondary boundary series from the selected level and harmonic series, and reports the count of cells updated.
        /// </summary>
        private void btnAll_Click(object sender, EventArgs e)
        {
            foreach (var cell in m_group.Cells)
            {
                // Uses the same combo-index ids as UpdateCell, so every cell gets the current
                // selections.
                cell.Options.PrimaryId = cbxLevelSeries.SelectedIndex;
                cell.Options.SecondaryId = cbxHarmonicSeries.SelectedIndex;
            }
            DialogService.Show(string.Format(Constants.Change_N_Cells, m_group.Cells.Count), EE_Config.ApplicationName());
        }

        private void txtCellIdx_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // Enter runs the same check as leaving the box, so a position can be applied
                // without moving focus.
                txtCellIdx_Leave(sender, e);
            }
        }

        private void txtCellCol_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                txtCellCol_Leave(sender, e);
            }
        }

        private void txtCellRow_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                txtCellRow_Leave(sender, e);
            }
        }

        private void frmBcOpen_HelpButtonClicked(object sender, CancelEventArgs e) => CommonLib.ShowHelp(this);

        private void frmBcOpen_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            // The help shown is for the form as a whole, whichever control raised the request.
            Control control = (Control)sender;
            CommonLib.ShowHelp(this);
            // Marking it handled stops the request from going on to parent controls.
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Selects the cell offset matching the selected face and flattens the selected cells along that direction.
        /// </summary>
        private void btnFlatten_Click(object sender, EventArgs e)
        {
            // The offsets point from the boundary cell toward the interior. If no face is checked
            // both stay 0.
            int ofsi = 0, ofsj = 0, flat = 0;
            if (rdbSouth.Checked)
            {
                ofsj = 0;
                ofsi = +1;
            }
            else if (rdbEast.Checked)
            {
                ofsj = -1;
                ofsi = 0;

            }
            else if (rdbWest.Checked)
            {
                ofsj = +1;
                ofsi = 0;

            }
            else if (rdbNorth.Checked)
            {
                ofsj = 0;
                ofsi = -1;
            }

            foreach (var c in m_group.Cells)
                flat += m_model.Grid.FlattenCell(c.Options.column_idx, c.Options.row_idx, ofsj, ofsi);

            if (flat > 0)
                BathymetryModified = true;

            // Example: a total of 1 gives "Flattened 1 cell at or next to the boundary."
            string msg = flat == 0
   ? "The cells at and next to the boundary are already flat."
   : $"Flattened {flat} {(flat == 1 ? "cell" : "cells")} at or next to the boundary.";

            DialogService.Show(msg, "Information", MessageBoxButtons.OK, MessageBoxIcon.None);
        }

        /// <summary>
        /// Assigns interpolated level series to the current boundary group and refreshes the level series drop-down selections.
        /// </summary>
        private void btnInterpAssign_Click(object sender, EventArgs e)
        {
            // The current cell is saved first so that its series selection counts as a known
            // series.
            UpdateCell(m_cell);
            var results = m_group.AssignInterpolatedLevelSeries();
            // At least two cells with known series are needed as endpoints to interpolate between.
            if (results.KnownCells < 2)
            {
                DialogService.Show("You must have at least two defined/linked Cells with series.  Aborting.");
                return;
            }
            if (results.Interpolated == 0)
            {
                DialogService.Show("No cells were assigned an interpolated series.  Only cells with no water level series, or with a series whose name starts with 'I:', are interpolated.");
            }
            else
            {
                DialogService.Show($"Finished generating {results.Interpolated} interpolated series (# of new series={results.Added})");
                IsDataSeriesChanged = true;
            }
            // Interpolation can add series to PSER, so the combo is rebuilt and set to the current
            // cell's id.
            RefreshLevelSeriesCombos();
        }

        private void RefreshLevelSeriesCombos()
        {
            // Rebinding selects the group's id first, and then the current cell's id replaces it
            // when that id is in range.
            BindLevelSeriesCombobox();
            if (m_cell == null)
                return;
            if (m_cell.Options.PrimaryId < cbxLevelSeries.Items.Count)
                cbxLevelSeries.SelectedIndex = m_cell.Options.PrimaryId;
        }

        private void cbxLevelSeries_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// If confirmed, clears the interpolated level series in the current group, reporting how many were removed and refreshing the level series combo boxes.
        /// </summary>
        private void btnInterpReset_Click(object sender, EventArgs e)
        {
            if (DialogService.Show("Are you sure you want to reset the Interpolated series for this boundary group?", "", MessageBoxButtons.YesNo) != DialogResult.Yes)
                return;
            UpdateCell(m_cell);
            // Returns how many interpolated series were removed; only a count above zero marks the
            // data series as changed.
            int count = m_group.ResetInterpolatedLevelSeries();
            DialogService.Show("Finished resetting the current group.  Removed " + count.ToString() + " interpolated series.");
            if (count > 0)
                IsDataSeriesChanged = true;
            RefreshLevelSeriesCombos();
        }
        private OpenBcGroup bakGroup;


        /// <summary>
        /// If the boundary group was being added (addBC), removes that group from the
        /// open boundary group list first; then restores the saved original group (bakGroup)
        /// in place of any list entry whose index matches the current group.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            // A group added just before this dialog opened is removed by Index. After that the
            // restore loop finds no entry unless another group has the same Index.
            if (addBC)
            {
                int index = m_model.BoundaryConditionRepository.BcGroupLevel.FindIndex(item => item.Index.Equals(m_group.Index));
                if (index >= 0)
                {
                    m_model.BoundaryConditionRepository.BcGroupLevel.RemoveAt(index);
                }
            }
            // Restore the original group in the list.
            for (int i = 0; i < m_model.BoundaryConditionRepository.BcGroupLevel.Count; i++)
            {
                if (m_model.BoundaryConditionRepository.BcGroupLevel[i].Index == m_group.Index)
                {
                    // The edited object is swapped for the clone taken at construction. Series
                    // renumbering made during the dialog was already applied to the clone.
                    m_model.BoundaryConditionRepository.BcGroupLevel[i] = bakGroup;
                    break;
                }
            }
        }
        /// <summary>
        /// Created in both constructors and used for all error and warning icons on the cell
        /// fields.
        /// </summary>
        private CellValidationFeedback m_feedback;

        /// <summary>
        /// Enables Residual Flow Adjustment controls for open-boundary types 4 and above (wave methods), and disables them for simpler types.
        /// </summary>
        private void cbxOpenType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The residual controls start disabled and are enabled again only for the wave types
            // below.
            lblResidual.Enabled = false;
            cbxResidual.Enabled = false;

            // Combo positions follow the dictionary's insertion order, so only positions 4 and 5
            // (OutgoingWaveZeroTangential and OutgoingWaveFreeTangential) enable the residual controls.
            if (cbxOpenType.SelectedIndex > 3)
            {
                lblResidual.Enabled = true;
                cbxResidual.Enabled = true;
            }
        }

        /// <summary>
        /// Applies the current level and harmonic series selections to every cell in the current boundary group and reports the number of cells changed.
        /// </summary>
        private void btnUpdateAllCells_Click(object sender, EventArgs e)
        {
            foreach (var cell in m_group.Cells)
            {
                // Every cell in the group gets the current level and harmonic combo indices as its
                // series ids.
                cell.Options.PrimaryId = cbxLevelSeries.SelectedIndex;
                cell.Options.SecondaryId = cbxHarmonicSeries.SelectedIndex;
            }
            DialogService.Show(string.Format(Constants.Change_N_Cells, m_group.Cells.Count), EE_Config.ApplicationName());

        }

        private void dgvVariable_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // Handling this event keeps the grid from showing its default error dialog for a value
            // the combo column cannot display.
            e.Cancel = false;
        }
        #endregion
    }
}
