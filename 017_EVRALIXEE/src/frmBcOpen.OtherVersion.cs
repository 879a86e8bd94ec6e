/*
 * Edits one open boundary group of a model's water-level boundaries in a modal dialog: the group's
 * name, face and open type, its list of boundary cells, each cell's level and harmonic series, and
 * its constituent concentrations. SetUpData resolves the model, group and current cell and fills
 * the combo boxes and grids, then ShowBoundaryCell shows the current cell. Moving to another cell
 * first writes the shown choices back through UpdateCell. Edits go straight into the live group
 * and cell objects, and a clone taken in the constructor lets Cancel put the earlier group back.
 * OK checks the located cells against the grid, then copies group settings and grid values onto
 * every cell, while other buttons compute tangential factors, flatten interior cells, and add or
 * remove interpolated series in the model's level series list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows.Forms;

using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Common;
using EVRALIX.Common.Numerical;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EE
{
    public partial class frmBcOpen : frmBase
    {
        /// <summary>
        /// Owner form passed to the dialogs opened from here, such as the harmonics editor and the
        /// shared series and cell-click helpers.
        /// </summary>
        protected Form m_parent;
        protected Model m_model;
        protected BoundaryGroup m_group;
        /// <summary>
        /// Cell whose values the controls show, or null when the group has no cells. UpdateCell
        /// writes the controls back into this object, so it must only be swapped after that call.
        /// </summary>
        protected BcLevelCell m_cell;
        /// <summary>
        /// Combo box editing control from the series column of dgvVariable.
        /// comboBox_SelectedIndexChanged remembers it, and dgvVariable_CellEndEdit reads it and
        /// clears it.
        /// </summary>
        private ComboBox m_cbx;
        protected ComboBox cbxVariable;

        /// <summary>
        /// When true, ShowBoundaryGroup checks the face radio button from the type passed in
        /// instead of the group's stored type.
        /// </summary>
        private bool m_isAddNew;
        /// <summary>
        /// Set by series edits, interpolation and typing in the group name. Several handlers pass
        /// it as an out argument, so the helper's result replaces the old value instead of being
        /// combined with it.
        /// </summary>
        public bool IsDataSeriesChanged;
        /// <summary>
        /// True when the group was created just for this dialog, so Cancel removes it from the
        /// model's group list.
        /// </summary>
        private bool addBC;
        /// <summary>
        /// Clone of the resolved group, taken in the constructor. Cancel puts it back into the
        /// model's list in place of the edited group.
        /// </summary>
        private BoundaryGroup bakGroup;

        public Model Model
        {
            get { return m_model; }
            set { m_model = value; }
        }

        public BoundaryGroup Group
        {
            get { return m_group; }
            set { m_group = value; }
        }

        public BcLevelCell BcCell
        {
            get { return m_cell; }
            set { m_cell = value; }
        }

        /// <summary>
        /// Raised by ShowBoundaryCell with null event args. The sender is the grid cell when one
        /// exists at the cell's indices, and otherwise the boundary cell itself.
        /// </summary>
        public event EventHandler OnShowCell;

        /// <summary>
        /// Read-only view of IsDataSeriesChanged for the caller once the dialog has closed.
        /// </summary>
        public bool SeriesTotalOrNameChanged
        {
            get { return IsDataSeriesChanged; }
        }

        /// <summary>
        /// Cleared by ShowBoundaryCell and by the location field handlers when a stored or typed
        /// location is rejected; no code in this class sets it back to true.
        /// </summary>
        protected bool isValidData = true;
        /// <summary>
        /// One shared item placed at index 0 of the level, series 2 and harmonic combo boxes.
        /// Because of it, a combo index equals the 1-based series ID stored on the cells, and index
        /// 0 means no series.
        /// </summary>
        private ComboboxItem NoneSeriesItem = new ComboboxItem(Constants.NONE_SERIES_NAME, Constants.NONE_SERIES_ID);

        /// <summary>
        /// Builds only the controls; no model or group is bound, so the handlers that read m_group
        /// need SetUpData to have run first.
        /// </summary>
        public frmBcOpen()
        {
            InitializeComponent();
            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
        }

        /// <summary>
        /// Binds the given objects through SetUpData and keeps a clone of the resolved group for
        /// Cancel. addBCGrp marks a group that Cancel should remove from the model.
        /// </summary>
        public frmBcOpen(Form parent, Model model, BoundaryGroup group, BoundaryType type, bool isAddNew = true, BcLevelCell cell = null, bool addBCGrp = false)
        {
            InitializeComponent();
            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);

            m_parent = parent;
            addBC = addBCGrp;
            SetUpData(model, group, cell, type, isAddNew);

            // The clone is taken after SetUpData, so it already holds any ISPR value that
            // BindCbxOpenType reset to 0.
            bakGroup = BoundaryGroup.Clone(m_group);
        }

        private void EnableCellIdxControls(bool enable)
        {
            txtCellIdx.Enabled = enable;
            txtCellCol.Enabled = enable;
            txtCellRow.Enabled = enable;
        }


        /// <summary>
        /// Resolves state in priority order. A given cell fixes the group (taken from the cell when
        /// none is passed), and the group supplies the model. Failing that, a given group supplies
        /// the model and its first cell. Failing that, the model's first level group and that
        /// group's first cell are used. Nothing is bound without a model, and the steps below read
        /// m_group without a null check, so a group must be resolved.
        /// </summary>
        public void SetUpData(Model model, BoundaryGroup group, BcLevelCell cell, BoundaryType type, bool isAddNew)
        {
            if (cell != null)
            {
                m_cell = cell;
                m_group = group != null ? group : (BoundaryGroup)cell.Group;
                m_model = model != null ? model : m_group.Model;
            }
            else if (group != null)
            {
                m_model = model != null ? model : group.Model;
                m_group = group;
                m_cell = m_group != null && m_group.Cells.Count > 0 ? (BcLevelCell)m_group.Cells[0] : null;
            }
            else if (model != null)
            {
                m_model = model;
                m_group = model.BcGroupLevel.Count > 0 ? model.BcGroupLevel[0] : null;
                m_cell = m_group != null && m_group.Cells.Count > 0 ? (BcLevelCell)m_group.Cells[0] : null;
            }

            if (m_model != null)
            {
                m_isAddNew = isAddNew;
                // group count
                txtGroupCount.Text = m_model.BcGroupLevel.Count.ToString();
                // Counts are shown once here and are not refreshed when series are added later.
                txtSeriesCount.Text = m_model.PSER.Count.ToString();
                // The combos are filled before ShowBoundaryCell, which selects items in them by
                // index.
                BindLevelSeriesCombobox();
                BindHarmonicSeriesCombobox();
                

                dgvVariable.RowHeadersVisible = false;
                dgvConst.RowHeadersVisible = false;

                if (dgvVariable.ColumnCount > 1)
                {
                    dgvVariable.Columns[1].Width = 180;
                }

                // bind dgvVariable & dgvConst
                if (m_cell != null)
                {
                    // Both grids show the current cell's data only; on OK their values are written
                    // to every cell of the group.
                    EE_BoundaryDataEdit.BindDataVaryingConcentration(m_model, dgvVariable, m_cell.ICSER,0);
                    BindConstantConcentration();
                }

                BindCbxOpenType();
                ShowBoundaryGroup(type, m_isAddNew);

                // The scroll bar is 1-based, like the number in txtCellNum.
                hsbCell.Minimum = 1;
                hsbCell.Maximum = m_group.Cells.Count;
                // boundary cell: IBBC, JBBC, NPFOR
                ShowBoundaryCell();
                txtCellNum.Text = string.Format("{0}", hsbCell.Value);
            }
        }

        /// <summary>
        /// Refills both level combos from PSER in list order behind the None item, so the item at
        /// index k is PSER[k-1]. The selection comes from the group's Primary by name, or else from
        /// PrimaryId when it lies between 1 and the last index. ShowBoundaryCell later overrides it
        /// with the cell's own NPSER[0].
        /// </summary>
        private void BindLevelSeriesCombobox()
        {
            cbxLevelSeries.Items.Clear();
            cbxLevelSeries.Items.Add(NoneSeriesItem);

            cbxLevelSeries2.Items.Clear();
            cbxLevelSeries2.Items.Add(NoneSeriesItem);

            // The same ComboboxItem object is added to both lists, so both lists keep the same
            // index for each series.
            foreach (WSELDataSeries item in m_model.PSER)
            {
                ComboboxItem cbxItem = new ComboboxItem();
                cbxItem.Text = ((EFDC_DataSeries)item).Name;
                cbxItem.Value = ((EFDC_DataSeries)item).ID;
                cbxLevelSeries.Items.Add(cbxItem);
                cbxLevelSeries2.Items.Add(cbxItem);
            }

            if (m_group.Primary != null)
            {
                // Selecting by text picks the first item with that display name, so when two
                // series share a name the earlier one is chosen.
                cbxLevelSeries.Text = m_group.Primary.Name;
            }
            else
            {
                if (Utilities.IsBetween((double)m_group.PrimaryId, 1, cbxLevelSeries.Items.Count - 1))
                {
                    cbxLevelSeries.SelectedIndex = m_group.PrimaryId;
                }
            }
        }

        /// <summary>
        /// Scans the group's cells from the first up to, but not including, the last list entry,
        /// and returns true at the first cell with the same IBBC and JBBC. An empty group gives
        /// false.
        /// </summary>
        private bool CheckCellExistInGroup(int IBBC, int JBBC)
        {
            if (m_group.Cells.Count > 0)
            {
                for (int i = 0; i < m_group.Cells.Count - 1; i++)
                {
                    BcLevelCell cell = m_group.Cells[i] as BcLevelCell;
                    if (IBBC == cell.IBBC && JBBC == cell.JBBC) { return true; }
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// Rebuilds the harmonic combo behind the None item, so a cell's NPFOR equals the combo
        /// index. When NPFOR lies outside the list, the cleared combo is left with no selection.
        /// </summary>
        private void BindHarmonicSeriesCombobox()
        {
            cbxHarmonicSeries.Items.Clear();
            cbxHarmonicSeries.Items.Add(NoneSeriesItem);

            foreach (HarmonicDataSeries item in m_model.HARSER)
            {
                ComboboxItem cbxItem = new ComboboxItem();
                cbxItem.Text = item.Name;
                cbxItem.Value = item.ID;
                cbxHarmonicSeries.Items.Add(cbxItem);
            }

            if (m_cell != null && m_cell.NPFOR < cbxHarmonicSeries.Items.Count) cbxHarmonicSeries.SelectedIndex = m_cell.NPFOR;
        }

        /// <summary>
        /// Copies every row of dgvConst onto every cell of the group, so all cells end up with the
        /// same constant concentrations. The tag on column 0 holds the constituent type and the tag
        /// on column 1 holds the class index, both set by AddConstants. In each array, index 0 is
        /// the bottom value and index 1 the surface value.
        /// </summary>
        private void updateConstant()
        {
            // loop cells in group
            foreach (var bc in m_group.Cells)
            {
                // read datagrid value
                for (int i = 0; i < dgvConst.Rows.Count; i++)
                {
                    DataGridViewTextBoxCell tagCell = (DataGridViewTextBoxCell)dgvConst.Rows[i].Cells[0];
                    DataGridViewTextBoxCell bottomCell = (DataGridViewTextBoxCell)dgvConst.Rows[i].Cells[1];
                    DataGridViewTextBoxCell surfaceCell = (DataGridViewTextBoxCell)dgvConst.Rows[i].Cells[2];

                    // The tags were stored as int by AddConstants; the surface cell's own tag,
                    // offset by 100, is not read here.
                    ConstituentType constituent = (ConstituentType)Convert.ToInt32(tagCell.Tag);
                    int idx = Convert.ToInt32(bottomCell.Tag);

                    switch (constituent)
                    {
                        case ConstituentType.Salinity:
                            // This continue moves on to the next grid row, not just out of the
                            // switch, so rows of a switched-off module change nothing.
                            if (!m_model.IsSalinityOn) continue;
                            // A null grid value writes 0. Otherwise the text is parsed, and the
                            // cell's current value is passed to ParseFltSafe as its second
                            // argument.
                            bc.SAL[0] = bottomCell.Value == null ? 0 : bottomCell.Value.ToString().ParseFltSafe(bc.SAL[0]);
                            bc.SAL[1] = surfaceCell.Value == null ? 0 : surfaceCell.Value.ToString().ParseFltSafe(bc.SAL[1]);
                            break;
                        case ConstituentType.Temperature:
                            if (!m_model.IsTemperatureOn) continue;
                            bc.TEM[0] = bottomCell.Value == null ? 0 : bottomCell.Value.ToString().ParseFltSafe(bc.TEM[0]);
                            bc.TEM[1] = surfaceCell.Value == null ? 0 : surfaceCell.Value.ToString().ParseFltSafe(bc.TEM[1]);
                            break;
                        case ConstituentType.Dye:
                            if (!m_model.IsDyeOn) continue;
                            bc.DYE[0, idx] = bottomCell.Value == null ? 0 : bottomCell.Value.ToString().ParseFltSafe(bc.DYE[0, idx]);
                            bc.DYE[1, idx] = surfaceCell.Value == null ? 0 : surfaceCell.Value.ToString().ParseFltSafe(bc.DYE[1, idx]);
                            break;
                        case ConstituentType.Shellfish:
                            if (!m_model.IsShellfishOn) continue;
                            bc.SFL[0] = bottomCell.Value == null ? 0 : bottomCell.Value.ToString().ParseFltSafe(bc.SFL[0]);
                            bc.SFL[1] = surfaceCell.Value == null ? 0 : surfaceCell.Value.ToString().ParseFltSafe(bc.SFL[1]);
                            break;
                        case ConstituentType.Cohesive:
                            if (!m_model.IsCohesiveOn) continue;
                            bc.SED[0, idx] = bottomCell.Value == null ? 0 : bottomCell.Value.ToString().ParseFltSafe(bc.SED[0, idx]);
                            bc.SED[1, idx] = surfaceCell.Value == null ? 0 : surfaceCell.Value.ToString().ParseFltSafe(bc.SED[1, idx]);
                            break;
                        case ConstituentType.NonCohesive:
                            if (!m_model.IsNoncohesiveOn) continue;
                            bc.SND[0, idx] = bottomCell.Value == null ? 0 : bottomCell.Value.ToString().ParseFltSafe(bc.SND[0, idx]);
                            bc.SND[1, idx] = surfaceCell.Value == null ? 0 : surfaceCell.Value.ToString().ParseFltSafe(bc.SND[1, idx]);
                            break;
                        case ConstituentType.Toxics:
                            if (!m_model.IsToxicsOn) continue;
                            bc.TOX[0, idx] = bottomCell.Value == null ? 0 : bottomCell.Value.ToString().ParseFltSafe(bc.TOX[0, idx]);
                            bc.TOX[1, idx] = surfaceCell.Value == null ? 0 : surfaceCell.Value.ToString().ParseFltSafe(bc.TOX[1, idx]);
                            break;
                        case ConstituentType.WaterQuality:
                            if (!m_model.IsWaterQualityOn) continue;
                            bc.CWQ[0, idx] = bottomCell.Value == null ? 0 : bottomCell.Value.ToString().ParseFltSafe(bc.CWQ[0, idx]);
                            bc.CWQ[1, idx] = surfaceCell.Value == null ? 0 : surfaceCell.Value.ToString().ParseFltSafe(bc.CWQ[1, idx]);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Binds the six open types and their descriptions through a BindingSource, with the enum
        /// as the value member. cbxOpenType_SelectedIndexChanged depends on this order, because
        /// indexes 4 and 5 are the two external-stage types.
        /// </summary>
        private void BindCbxOpenType()
        {
            Dictionary<OpenBCType, string> dicOpenBCType = new Dictionary<OpenBCType, string>();
            dicOpenBCType.Add(OpenBCType.Generic, Utilities.GetDescription(OpenBCType.Generic));
            dicOpenBCType.Add(OpenBCType.Outflow, Utilities.GetDescription(OpenBCType.Outflow));
            dicOpenBCType.Add(OpenBCType.Inflow, Utilities.GetDescription(OpenBCType.Inflow));
            dicOpenBCType.Add(OpenBCType.QuasiSteady, Utilities.GetDescription(OpenBCType.QuasiSteady));
            dicOpenBCType.Add(OpenBCType.OutflowExternalStage, Utilities.GetDescription(OpenBCType.OutflowExternalStage));
            dicOpenBCType.Add(OpenBCType.InflowExternalStage, Utilities.GetDescription(OpenBCType.InflowExternalStage));
            
            cbxOpenType.DataSource = new BindingSource(dicOpenBCType, null);
            cbxOpenType.DisplayMember = "Value";
            cbxOpenType.ValueMember = "Key";
            // Setting the index runs cbxOpenType_SelectedIndexChanged, which sets whether the
            // residual controls are enabled.
            cbxOpenType.SelectedIndex = 0; 

            if (m_group.OpenBcType != OpenBCType.Generic)
            {
                // SelectedValue finds the item whose Key equals the group's type.
                cbxOpenType.SelectedValue = m_group.OpenBcType;
            }
            else
            {
                cbxOpenType.SelectedIndex = 0; // default value
            }

            if (m_cell != null)
            {
                // cbxResidual has three items, so an ISPR outside 0 to 2 is reset to 0 on the cell
                // itself before it is shown. For example, an ISPR of 5 becomes 0.
                if (m_cell.ISPR < 0 || m_cell.ISPR > 2) m_cell.ISPR = 0;
                cbxResidual.SelectedIndex = m_cell.ISPR;
            }
        }

        /// <summary>
        /// Fills the group number, name and cell count and checks one face radio button. A type
        /// outside the four cases checks none, and btnOK_Click then leaves the group's type
        /// unchanged.
        /// </summary>
        private void ShowBoundaryGroup(BoundaryType type, bool isAddNew = true)
        {
            if (m_group != null)
            {
                // group id
                txtGroupNum.Text = m_group.ID.ToString();
                // group name
                txtGroupName.Text = m_group.Name;
                // # of cells
                txtCellCount.Text = m_group.Cells.Count.ToString();
                // group type
                switch (isAddNew ? type : m_group.Type)
                {
                    case BoundaryType.South:
                        rdbSouth.Checked = true;
                        break;
                    case BoundaryType.East:
                        rdbEast.Checked = true;
                        break;
                    case BoundaryType.West:
                        rdbWest.Checked = true;
                        break;
                    case BoundaryType.North:
                        rdbNorth.Checked = true;
                        break;
                }
            }
        }

        /// <summary>
        /// Shows m_cell: its indices, transition steps and tangential factor; the grid cell's
        /// number, surface, depth and bottom; and its series choices. It then moves the scroll bar
        /// to the cell's position in the group and raises OnShowCell. With no current cell, only
        /// the enabled state of the location fields changes.
        /// </summary>
        private void ShowBoundaryCell()
        {
            EnableCellIdxControls(m_group.Cells.Count > 0);

            if (m_cell != null)
            {
                object showCell = m_cell;

                // tangential coords
                txtCellRow.Text = m_cell.JBBC.ToString();
                txtCellCol.Text = m_cell.IBBC.ToString();
                txtTransition.Text = m_cell.NTSCR.ToString();
                txtCellFactor.Text = m_cell.TPCOORDS.ToString();

                // enable / disable the series 2 controls
               cbxLevelSeries2.Enabled =  (m_model.NPFORT > 0) ;  
               // The series 2 controls are usable only when NPFORT is above 0. NPSER[1] is read
               // and written under the same test everywhere in this class.
               btnEditSeries2.Enabled = (m_model.NPFORT > 0);

                if (m_model != null)
                { 
                    // If no grid cell exists at the stored indices, the location is flagged as
                    // invalid on the L field.
                    Cell cell4Area = m_model.Grid.Cell(m_cell.IBBC, m_cell.JBBC);

                    if (cell4Area != null)
                    {
                        // The L field shows the grid ID plus 1; txtCellIdx_Leave subtracts the 1
                        // again.
                        txtCellIdx.Text = string.Format("{0}", (cell4Area.ID + 1));
                        // wsel range
                        txtCellWSEL.Text =string.Format("{0:F3}", cell4Area.BELV + cell4Area.Depth);
                        //cell depth range
                        txtCellDepth.Text = cell4Area.Depth.ToString("F3");
                        //cell bottom range
                        txtCellBottom.Text = cell4Area.BELV.ToString("F3");

                        // OnShowCell receives the grid cell when one is found.
                        showCell = cell4Area;
                    }
                    else
                    {
                        isValidData = false;
                        errorProviderBC.SetError(txtCellIdx, Constants.CellNotValid);
                    }
                    //level series
                    cbxLevelSeries.SelectedIndex = m_cell.NPSER[0];
                    // The level index is taken straight from NPSER[0] because of the None item at
                    // index 0. The harmonic index is set only when NPFOR lies inside the list.
                    if (m_cell.NPFOR < cbxHarmonicSeries.Items.Count)
                        cbxHarmonicSeries.SelectedIndex = m_cell.NPFOR;
                    if (m_model.NPFORT > 0) {
                        cbxLevelSeries2.SelectedIndex = m_cell.NPSER[1];
                    }
                }
                 
                // The handler is detached while the scroll bar moves, so showing a cell does not
                // run UpdateCell and reload through hsbCell_ValueChanged.
                hsbCell.ValueChanged -= new EventHandler(hsbCell_ValueChanged);
                // The position is found by coordinates, so the first cell with the same IBBC and
                // JBBC wins. When none matches, the bar stays where it is.
                int cellIndex = m_group.Cells.FindIndex(cell => ((BcLevelCell)cell).IBBC == m_cell.IBBC && ((BcLevelCell)cell).JBBC == m_cell.JBBC);
                if (cellIndex != -1)
                {
                    hsbCell.Value = cellIndex + 1;
                }
                txtCellNum.Text = string.Format("{0}", hsbCell.Value);
                hsbCell.ValueChanged += new EventHandler(hsbCell_ValueChanged);
                if (OnShowCell != null)
                    OnShowCell(showCell, null);
            }
        }

        /// <summary>
        /// Adds one row to dgvConst. Column 0 shows the label and is tagged with the constituent
        /// type. Column 1 holds the bottom value, tagged with the class index. Column 2 holds the
        /// surface value, tagged with the class index plus 100. For example, dye class 3 (i = 2)
        /// gets tags 2 and 102.
        /// </summary>
        private void AddConstants(string text, float bottom, float surface,
            ConstituentType type, int idx = 0)
        {
            DataGridViewRow row = new DataGridViewRow();
            // tag
            row.Cells.Add(new DataGridViewTextBoxCell()
            {
                Value = text,
                Tag = (int)type //value
            });

            // bottom
            row.Cells.Add(new DataGridViewTextBoxCell()
            {
                Value = bottom, //value
                Tag = idx //index of array
            });

            // surface
            row.Cells.Add(new DataGridViewTextBoxCell()
            {
                Value = surface, //value
                Tag = idx + 100 //100 to differentiate the bottom and surface idx col
            });


            dgvConst.Rows.Add(row);
        }

        /// <summary>
        /// Rebuilds dgvConst with one row per active constituent and class. With a current cell,
        /// the rows hold that cell's values, or zeros when resetData is true; with no cell they
        /// hold zeros. Returns true only if at least one row was filled from the cell.
        /// </summary>
        private bool BindConstantConcentration(bool resetData = false)
        {
            bool bOutput = false;
            dgvConst.Rows.Clear();

            if (m_model.IsSalinityOn)
            {
                if (m_cell != null)
                {
                    if (resetData)
                    {
                        AddConstants("Salinity (ppt)", 0, 0, ConstituentType.Salinity, 0);
                    }
                    else
                    { 
                        AddConstants("Salinity (ppt)", m_cell.SAL[0], m_cell.SAL[1], ConstituentType.Salinity, 0);
                        bOutput = true;
                    }
                }
                else
                {
                    AddConstants("Salinity (ppt)", 0, 0, ConstituentType.Salinity, 0);
                }
            }

            if (m_model.IsTemperatureOn)
            {
                if (m_cell != null)
                {
                    if (resetData)
                    { 
                        AddConstants("Temperature (°C)", 0, 0, ConstituentType.Temperature, 0);
                    }
                    else
                    { 
                        AddConstants("Temperature (°C)", m_cell.TEM[0], m_cell.TEM[1], ConstituentType.Temperature, 0);
                        bOutput = true;
                    }

                }
                else
                {
                    AddConstants("Temperature (°C)", 0, 0, ConstituentType.Temperature, 0);
                }
            }

            if (m_model.IsDyeOn)
            {
                if (m_cell != null)
                {
                    for (int i = 0; i < m_model.NDYE; i++)
                    {
                        if (resetData)
                        { 
                            AddConstants(string.Format("Dye class {0} (mg/L)", i + 1), 0, 0, ConstituentType.Dye, i);
                        }
                        else
                        {
                            AddConstants(string.Format("Dye class {0} (mg/L)", i + 1), m_cell.DYE[0, i], m_cell.DYE[1, i], ConstituentType.Dye, i);
                            bOutput = true;
                        }
                    }
                }
                else
                {
                    // Without a current cell, dye gets a single row at class index 0 rather than
                    // one row per NDYE class.
                    AddConstants("Dye (mg/L)", 0, 0, ConstituentType.Dye, 0);
                }
            }

            if (m_model.IsShellfishOn)
            {
                if (m_cell != null)
                {
                    if (resetData)
                    { 
                        AddConstants("Shellfish larvae (mg/L)", 0, 0, ConstituentType.Shellfish, 0);
                    }
                    else
                    { 
                        AddConstants("Shellfish larvae (mg/L)", m_cell.SFL[0], m_cell.SFL[1], ConstituentType.Shellfish, 0);
                        bOutput = true;
                    }
                }
                else
                {
                    AddConstants("Shellfish larvae (mg/L)", 0, 0, ConstituentType.Shellfish, 0);
                }
            }

            if (m_model.IsCohesiveOn)
            {
                if (m_cell != null)
                {
                    for (int i = 0; i < m_model.NSED; i++)
                    {
                        if (resetData)
                        { 
                            AddConstants(string.Format("Cohesive sediment class {0} (mg/L)", i + 1), 0, 0, ConstituentType.Cohesive, i);
                        }
                        else
                        { 
                            AddConstants(string.Format("Cohesive sediment class {0} (mg/L)", i + 1), m_cell.SED[0, i], m_cell.SED[1, i], ConstituentType.Cohesive, i);
                            bOutput = true;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < m_model.NSED; i++)
                    {
                        AddConstants(string.Format("Cohesive sediment class {0} (mg/L)", i + 1), 0, 0, ConstituentType.Cohesive, i);
                    }
                }
            }

            if (m_model.IsNoncohesiveOn)
            {
                if (m_cell != null)
                {
                    for (int i = 0; i < m_model.NSND; i++)
                    {
                        if (resetData)
                        { 
                            AddConstants(string.Format("Non-cohesive sediment class {0} (mg/L)", i + 1), 0, 0, ConstituentType.NonCohesive, i);
                        }
                        else
                        { 
                            AddConstants(string.Format("Non-cohesive sediment class {0} (mg/L)", i + 1), m_cell.SND[0, i], m_cell.SND[1, i], ConstituentType.NonCohesive, i);
                            bOutput = true;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < m_model.NSND; i++)
                    {
                        AddConstants(string.Format("Non-cohesive sediment class {0} (mg/L)", i + 1), 0, 0, ConstituentType.NonCohesive, i);
                    }
                }
            }

            if (m_model.IsToxicsOn)
            {
                if (m_cell != null)
                {
                    for (int i = 0; i < m_model.NTOX; i++)
                    {
                        if (resetData)
                        { 
                            AddConstants(string.Format("Contaminant {0} (mg/L)", i + 1), 0, 0, ConstituentType.Toxics, i);
                        }
                        else
                        { 
                            AddConstants(string.Format("Contaminant {0} (mg/L)", i + 1), m_cell.TOX[0, i], m_cell.TOX[1, i], ConstituentType.Toxics, i);
                            bOutput = true;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < m_model.NTOX; i++)
                    {
                        AddConstants(string.Format("Contaminant {0} (mg/L)", i + 1), 0, 0, ConstituentType.Toxics, i);
                    }
                }
            }

            // Water quality rows appear only when there is a current cell. They are labelled from
            // QuantityGroupsWQ, which must hold at least NWQV names, and they always load the
            // cell's values whatever resetData is.
            if (m_model.IsWaterQualityOn)
            {
                if (m_cell != null)
                {
                    List<string> groups = new List<string>();
                    groups = m_model.Parameters.QuantityGroupsWQ(true);
                    for (int i = 0; i < m_model.WQModule.NWQV; i++)
                    {
                        AddConstants(string.Format("{0}", groups[i]), m_cell.CWQ[0, i], m_cell.CWQ[1, i], ConstituentType.WaterQuality, i);
                        bOutput = true;
                    }
                }
            }
            return bOutput;
        }
   

        /// <summary>
        /// The helper handles clicks in dgvVariable, such as the E button column. Because the flag
        /// is an out argument, every click overwrites IsDataSeriesChanged with whatever the helper
        /// reports.
        /// </summary>
        private void dgvVariable_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            EE_BoundaryDataEdit.dgvVariable_CellClick(sender, e, m_model, m_parent, m_cell, dgvVariable, out IsDataSeriesChanged);

        }

        private void dgvConst_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Header cells, which have a negative index, are not validated.
            if (e.ColumnIndex < 0 || e.RowIndex < 0) { return; }

            // Only a cell with an open editor is checked, so values that were only loaded, and
            // never typed, pass.
            Control editControl = dgvConst.EditingControl;
            if (editControl != null)
            {
                double c;
                if (!double.TryParse(e.FormattedValue.ToString(), out c))
                {
                    // Cancelling keeps the focus in the cell until the text parses as a double.
                    e.Cancel = true;
                    errorProviderBC.SetError(editControl, "Numeric value required");
                    errorProviderBC.SetIconAlignment(editControl, ErrorIconAlignment.MiddleLeft);
                    // The negative padding moves the error icon inside the left edge of the
                    // editor.
                    errorProviderBC.SetIconPadding(editControl, -20);
                }
            }
        }

        /// <summary>
        /// Opens the shared series editor on PSER at the selected index. When it returns a series,
        /// the combos are rebuilt and that series is selected at its list position plus 1. A series
        /// no longer in the list gives -1 + 1 = 0, the None item.
        /// </summary>
        private void btnEditSeries_Click(object sender, EventArgs e)
        {
            var activeDataSeries = EE_BoundaryDataEdit.EditBoundaryDataSeriesSingle<WSELDataSeries>(this, m_model, ref m_model.PSER, DataSeriesType.WSEL, cbxLevelSeries.SelectedIndex, out IsDataSeriesChanged);
            if (activeDataSeries != null)
            {
                BindLevelSeriesCombobox();
                cbxLevelSeries.SelectedIndex = m_model.PSER.FindIndex(x => x.ID == activeDataSeries.ID) + 1;
            }
        }

        private void btnEditHarmonicData_Click(object sender, EventArgs e)
        {
            // The editor opens only when the combo shows some text.
            if (cbxHarmonicSeries.Text.Trim() != "")
            { 
                // The starting index is the position of the series whose ToString equals the shown
                // text, or -1 when none matches.
                int selectIndex = m_model.HARSER.FindIndex(item => item.ToString().Equals(cbxHarmonicSeries.Text));
                frmHarmonics form = new frmHarmonics(m_parent, m_model, selectIndex);
                Utilities.SetControlCenter(m_parent, form);
                DialogResult diaResult = form.ShowDialog(m_parent);
                if (diaResult == DialogResult.OK)
                {
                    BindHarmonicSeriesCombobox();
                    // After OK, the combo is rebuilt and set to the editor's active series, offset
                    // by 1 for the None item.
                    cbxHarmonicSeries.SelectedIndex = m_model.HARSER.FindIndex(x => x.ID == form.ActiveSeries.ID) +1;
                }
            }
        }

        private void hsbGroup_ValueChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Writes the shown location and series choices into m_cell. The harmonic choice is also
        /// stored as the group's SecondaryId.
        /// </summary>
        private void UpdateCell(BcLevelCell flowCell)
        {
            int idx;
            // idx only serves the TryParse calls. All three fields must parse as integers or
            // nothing is written, and the values are then parsed again below with 0 as the
            // fallback.
            bool allValid = int.TryParse(txtCellIdx.Text, out idx) &&  
                int.TryParse(txtCellRow.Text, out idx) && int.TryParse(txtCellCol.Text, out idx);
            if (m_cell != null && allValid)
            {
                int IBBC = Utilities.ParseInt(txtCellCol.Text, 0);
                int JBBC = Utilities.ParseInt(txtCellRow.Text, 0);
                // The column (I) comes first and the row (J) second, matching the order Grid.Cell
                // uses.
                m_cell.SetCellIndices(m_model,IBBC, JBBC);
                m_group.SecondaryId = cbxHarmonicSeries.SelectedIndex;
                m_cell.NPSER[0] = cbxLevelSeries.SelectedIndex;
                m_cell.NPFOR = cbxHarmonicSeries.SelectedIndex;
                // Only update NPSERT if we have series 2
                if (m_model.NPFORT > 0) {    // has 2 level series
                    // Without a series 2, NPSER[1] is left as it was.
                    m_cell.NPSER[1] = cbxLevelSeries2.SelectedIndex;
                }
            }

        }


        /// <summary>
        /// Walks the group's cells in order and stops at the first one whose IBBC and JBBC match no
        /// grid cell. A cell with either index at 0, such as a newly added cell that has no
        /// location yet, is skipped.
        /// </summary>
        private bool GroupQACheck()
        {
            
            for (int i = 0; i < m_group.Cells.Count; i++)
            {
                BcLevelCell cell = (BcLevelCell)m_group.Cells[i];
                if(cell.IBBC!=0 && cell.JBBC != 0)
                if (m_model.Grid.Cell(cell.IBBC, cell.JBBC) == null)
                {
                    // Moving the scroll bar runs hsbCell_ValueChanged, which saves the shown cell
                    // and then shows the failing cell before the error is set.
                    hsbCell.Value = i + 1;
                    errorProviderBC.SetError(txtCellIdx, Constants.CellNotValid);
                    return false;
                }
            }
            return true;
        }


        /// <summary>
        /// The button's DialogResult closes the form with OK unless the check fails, in which case
        /// DialogResult is set to None to keep the form open. An empty group only shows a message.
        /// The order of steps matters: group fields first, then UpdateCell for the shown cell, then
        /// the group's primary series taken from the first cell, then the grid values and
        /// open-boundary settings copied onto every cell, and last the model-wide updates.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (m_model != null && m_group != null)
            {
                if (m_group.Cells.Count == 0) DialogService.Show(Constants.BoundaryGroupIsEmpty, EE_Config.ApplicationName(), MessageBoxButtons.OK);
                if (!GroupQACheck())
                {
                    this.DialogResult = DialogResult.None;
                    return;
                }
                //update group
                m_group.Name = txtGroupName.Text;

                if (cbxOpenType.SelectedItem != null)
                {
                    // The bound items are the dictionary's key and description pairs, so the key
                    // is the open type.
                    KeyValuePair<OpenBCType, string> pair = (KeyValuePair<OpenBCType, string>)cbxOpenType.SelectedItem;
                    m_group.OpenBcType = pair.Key;
                }

                if (rdbSouth.Checked)
                {
                    m_group.Type = BoundaryType.South;
                }
                else if (rdbEast.Checked)
                {
                    m_group.Type = BoundaryType.East;
                }
                else if (rdbWest.Checked)
                {
                    m_group.Type = BoundaryType.West;
                }
                else if (rdbNorth.Checked)
                {
                    m_group.Type = BoundaryType.North;
                }

                // Matches the shown level series by name, and the last match in the list wins.
                // PrimaryId is 1-based, so PSER[2] gives 3.
                for (int i = 0; i < m_model.PSER.Count; i++)
                {
                    if (m_model.PSER[i].Name.Equals(cbxLevelSeries.Text))
                    {
                        m_group.PrimaryId = i + 1;
                        m_group.Primary = m_model.PSER[i];
                    }
                }

                // This runs before cell 0 is read, so the shown cell's choices count if it is the
                // first cell.
                UpdateCell(m_cell);

                // update primary
                if (m_group.Cells.Count > 0)
                {
                    // When there are cells, the first cell's choices replace the name match above:
                    // PrimaryId becomes its NPSER[0] and Primary the series at PrimaryId - 1. When
                    // PrimaryId is 0, Primary keeps the value set above.
                    BcLevelCell cell = (BcLevelCell)m_group.Cells[0];
                    m_group.PrimaryId = cell.NPSER[0];
                    if (m_group.PrimaryId > 0)
                    {
                        m_group.Primary = m_model.PSER[m_group.PrimaryId - 1];
                    }
                    m_group.SecondaryId = cell.NPFOR;
                }

                //update cell
                EE_BoundaryDataEdit.updateTimeVarying(m_group, dgvVariable);

                //update const value
                updateConstant();

                //open bc parameter
                foreach (var bc in m_group.Cells)
                {
                    BcLevelCell cell = (BcLevelCell)bc;

                    // A blank transition field leaves each cell's NTSCR unchanged. Other text is
                    // parsed, with the cell's current value passed to ParseInt as its second
                    // argument.
                    if (txtTransition.Text.Trim() != "")
                    {
                        cell.NTSCR = Utilities.ParseInt(txtTransition.Text, cell.NTSCR);
                    }

                    // ISPBC stores the integer value of the open type enum.
                    cell.ISPBC = (int)m_group.OpenBcType;
                    cell.Type = m_group.Type;
                    // The residual method index goes onto every cell even while cbxResidual is
                    // disabled.
                    cell.ISPR = cbxResidual.SelectedIndex;
                }

                if (m_model.IsWaterQualityOn)
                {
                    WaterQualityModule.Set_WQ_OpenBCs(m_model, false, true);
                }

                // update level cells
                EE_BoundaryDataEdit.UpdateBC(m_model);
            }
        }

        /// <summary>
        /// Changes the current cell: clears errors, saves the shown controls into the old m_cell
        /// through UpdateCell, then takes the cell at Value - 1 and shows it. Nothing happens when
        /// the group is empty.
        /// </summary>
        private void hsbCell_ValueChanged(object sender, EventArgs e)
        {
            errorProviderBC.Clear();
            if (m_group.Cells.Count > 0)
            {
                UpdateCell(m_cell);

                // change data
                if (hsbCell.Value - 1 < m_group.Cells.Count)
                {
                    m_cell = (BcLevelCell)m_group.Cells[hsbCell.Value - 1];
                }

                // redraw cell information
                ShowBoundaryCell();

                txtCellNum.Text = string.Format("{0}", hsbCell.Value);
            }
        }

        private void txtCellNum_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                int inputCellNum = 0;

                // Text that does not parse leaves 0, which fails the range test below, so nothing
                // happens.
                int.TryParse(txtCellNum.Text, out inputCellNum);

                if (inputCellNum > 0 && inputCellNum <= m_group.Cells.Count)
                {
                    // The scroll bar is moved with its handler detached, so unlike
                    // hsbCell_ValueChanged this path does not call UpdateCell for the cell being
                    // left.
                    hsbCell.ValueChanged -= new EventHandler(hsbCell_ValueChanged);
                    hsbCell.Value = inputCellNum;
                    hsbCell.ValueChanged += new EventHandler(hsbCell_ValueChanged);
                    m_cell = (BcLevelCell)m_group.Cells[inputCellNum - 1];

                    // redraw cell information
                    ShowBoundaryCell();
                }
            }
        }

        /// <summary>
        /// Saves the shown cell, clears the location fields and appends a new cell, which becomes
        /// the current one. Its location stays at whatever the new cell holds until UpdateCell
        /// copies the typed values, when the user moves on or presses OK.
        /// </summary>
        private void btnCellAdd_Click(object sender, EventArgs e)
        {
            errorProviderBC.Clear();

            // update current cell
            UpdateCell(m_cell);

            // update UI
            txtCellIdx.Text = "";
            txtCellRow.Text = "";
            txtCellCol.Text = "";
            txtCellWSEL.Text = "";
            txtCellDepth.Text = "";
            txtCellBottom.Text = "";
            txtCellFactor.Text = "";
            txtCellCount.Text = string.Format("{0}", m_group.Cells.Count + 1);

            // create new cell and add to group
            m_cell = new BcLevelCell(m_model);

            // generate cell ID
            m_cell.ID = EE_BoundaryDataEdit.GetMaxCellIDInGroupByType(m_model.BcGroupLevel) + 1;
            // The new ID is one above the largest cell ID the helper finds across all level
            // groups. Entries 1 to 7 of ICSER are set to 0, so the array needs at least 8
            // elements.
            for (int n = 1; n <= 7; n++)
            {
                m_cell.ICSER[n] = 0;
            }

            // Arrays are allocated only when the constructor has not already done it.
            if (!m_cell.IsAllocated) m_cell.AllocArrays(m_model, 2);

            m_cell.Group = m_group;
            m_cell.GroupID = m_group.ID;
            m_group.Cells.Add(m_cell);


            // update max value of scroll bar
            hsbCell.Maximum = m_group.Cells.Count;
            // Remove All, and removing the last cell, leave the bar at 0 to 0; the minimum goes
            // back to 1 once there is one cell again.
            if (hsbCell.Maximum == 1)
            {
                hsbCell.Minimum = 1;
            }
            // The bar jumps to the new last position without running the handler, so the new cell
            // is not overwritten by UpdateCell.
            hsbCell.ValueChanged -= new EventHandler(hsbCell_ValueChanged);
            hsbCell.Value = m_group.Cells.Count;
            hsbCell.ValueChanged += new EventHandler(hsbCell_ValueChanged);

            // update selection
            cbxHarmonicSeries.SelectedIndex = 0;
            // The level and harmonic combos go back to the None item for the new cell; the series
            // 2 combo keeps its selection.
            cbxLevelSeries.SelectedIndex = 0;

            // update current Cell
            txtCellNum.Text = string.Format("{0}", m_group.Cells.Count);

            EnableCellIdxControls(m_group.Cells.Count > 0);
        }

        /// <summary>
        /// After confirmation, sets each cell's TPCOORDS to its running distance along the group
        /// divided by the total, so the last cell gets 1. Each step adds the straight-line distance
        /// between the centres of the current cell and the cell whose grid ID was recorded last.
        /// For example, positions 1 to 3 at x = 0, 4 and 10 give running sums 0, 4 and 10, and
        /// factors 0, 0.4 and 1.
        /// </summary>
        private void btnCellApply_Click(object sender, EventArgs e)
        {
            double[] dists = new double[m_group.Cells.Count];
            int cellIdx;
            int id = 0;

            var geomResult = DialogService.Show("Are you sure you want to overwrite the current Tangiential Coordinates ?", "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
            if (geomResult == DialogResult.Yes)
            {

                for (int i = 0; i < m_group.Cells.Count; i++)
                {
                    dists[i] = 0f;
                }

                for (int i = 1; i < m_group.Cells.Count; i++)
                {
                    BcLevelCell cell = (BcLevelCell)m_group.Cells[i];
                    Cell pt = m_model.Grid.Cell(cell.IBBC, cell.JBBC);
                    // A cell whose location matches no grid cell keeps a running sum of 0 and is
                    // not recorded as the next reference.
                    if (pt != null)
                    {
                        cellIdx = pt.ID;
                        // At i == 1 the reference is the cell itself, so the running sum starts
                        // from that cell.
                        if (i == 1) id = cellIdx;
                        Cell pt1 = m_model.Grid.Cell(id);
                        double dx = pt.Xc - pt1.Xc;
                        double dy = pt.Yc - pt1.Yc;
                        dists[i] = dists[i - 1] + Math.Sqrt(dx * dx + dy * dy);
                        id = cellIdx;
                    }
                }

                for (int i = 0; i < m_group.Cells.Count; i++)
                {
                    ((BcLevelCell)m_group.Cells[i]).TPCOORDS = (float)(dists[i] / dists[m_group.Cells.Count - 1]);
                }

                if (m_cell != null)
                {
                    // Only the current cell's factor is shown, with five decimals.
                    txtCellFactor.Text = m_cell.TPCOORDS.ToString("F5");
                }
            }
        }

        /// <summary>
        /// After confirmation, empties the group and clears m_cell. ShowBoundaryCell, called with
        /// no current cell, only disables the location fields. The bar ends at 0 to 0, and
        /// btnCellAdd_Click sets its minimum back to 1.
        /// </summary>
        private void btnCellRemoveAll_Click(object sender, EventArgs e)
        {
            var previous = DialogService.Show(Constants.AllCellsDeleteConfirmation, "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);
            if (previous == DialogResult.Yes)
            {
                errorProviderBC.Clear();
                // update current cell
                UpdateCell(m_cell);

                // clear cells
                m_group.Cells.Clear();
                m_cell = null;

                // update UI
                hsbCell.Minimum = 1;
                hsbCell.Maximum = 1;
                txtCellCount.Text = "0";
                txtCellNum.Text = "";
                txtCellIdx.Text = "";
                txtCellWSEL.Text = "";
                txtCellDepth.Text = "";
                txtCellBottom.Text = "";
                ShowBoundaryCell();

                EnableCellIdxControls(false);
                hsbCell.Maximum = 0;
                hsbCell.Minimum = 0;// taking cell out
            }
        }

        /// <summary>
        /// After confirmation, removes the shown cell and then shows the group's first cell, or
        /// clears the fields when no cells are left. The bar range is reset with its handler
        /// detached, and ShowBoundaryCell then moves the bar to position 1 without saving anything.
        /// </summary>
        private void btnCellRemove_Click(object sender, EventArgs e)
        {
            var previous = DialogService.Show(Constants.CurrentCellDeleteConfirmation, "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation);

            if (previous == DialogResult.Yes)
            {
                // update current cell
                UpdateCell(m_cell);

                // remove cell
                m_group.Cells.Remove(m_cell);

                errorProviderBC.Clear();

                // get new one
                if (m_group.Cells.Count > 0)
                {
                    m_cell = (BcLevelCell)m_group.Cells[0];

                    hsbCell.ValueChanged -= new EventHandler(hsbCell_ValueChanged);
                    hsbCell.Minimum = 1;
                    hsbCell.Maximum = m_group.Cells.Count;
                    txtCellCount.Text = m_group.Cells.Count.ToString();
                    hsbCell.ValueChanged += new EventHandler(hsbCell_ValueChanged);

                    // redraw cell information
                    ShowBoundaryCell();
                }
                else
                {
                    m_cell = null;
                    // clear UI 
                    hsbCell.Minimum = 1;
                    hsbCell.Maximum = 1;
                    txtCellCount.Text = "0";
                    txtCellIdx.Text = "";
                    txtCellWSEL.Text = "";
                    txtCellDepth.Text = "";
                    txtCellBottom.Text = "";

                    ShowBoundaryCell();
                }
                EnableCellIdxControls(m_group.Cells.Count > 0);
                if (m_group.Cells.Count == 0)
                {
                    hsbCell.Maximum = 0;
                    hsbCell.Minimum = 0;// removed last cell.
                }
            }
        }

        /// <summary>
        /// Remembers the series editor and copies its index into the editor's Tag.
        /// dgvVariable_CellEndEdit then moves the index into the grid cell.
        /// </summary>
        private void comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_cbx = (ComboBox)sender;
            m_cbx.Tag = m_cbx.SelectedIndex;
        }

        /// <summary>
        /// Clicking gives the combo editor the focus.
        /// </summary>
        private void comboBox_Clicked(object sender, EventArgs e)
        {
            (sender as ComboBox).Focus();
        }

        /// <summary>
        /// When an editor opens in the series column (index 1), these handlers are attached to its
        /// combo box so that the chosen series reaches dgvVariable_CellEndEdit.
        /// </summary>
        private void dgvVariable_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (dgvVariable.CurrentCell.ColumnIndex == 1)
            {
                ComboBox cbx = e.Control as ComboBox;
                if (cbx != null)
                {
                    // Add the event handler. 
                    cbx.SelectedIndexChanged += new
                        EventHandler(comboBox_SelectedIndexChanged);

                    // add the event handle
                    cbx.Click += new EventHandler(comboBox_Clicked);

                }

            }
        }

        private void txtCellRow_Leave(object sender, EventArgs e)
        {
            if (txtCellRow.Text.Trim() != "" && txtCellCol.Text != "")
            {
                int cellID = -1;
                // int.TryParse sets cellID to 0 when it fails, so the test against 0 is the one
                // that rejects bad text.
                int.TryParse(txtCellRow.Text, out cellID);

                if (cellID != -1 && cellID > 0 && cellID <= m_model.Grid.JC)
                {
                    errorProviderBC.SetError(txtCellRow, "");
                    // Grid.Cell takes the column first and then the row.
                    Cell cell = m_model.Grid.Cell(Utilities.ParseInt(txtCellCol.Text, 0), Utilities.ParseInt(txtCellRow.Text, 0));
                    if (cell != null)
                    {
                        if (!CheckCellExistInGroup(cell.Col, cell.Row))
                        {
                            txtCellRow.Text = cell.Row.ToString();
                            txtCellCol.Text = cell.Col.ToString();
                            txtCellIdx.Text = (cell.ID + 1).ToString();
                            txtCellWSEL.Text = string.Format("{0:F3}", cell.BELV + cell.Depth);
                            txtCellDepth.Text = cell.Depth.ToString("F3");
                            txtCellBottom.Text = cell.BELV.ToString("F3");
                            errorProviderBC.Clear();
                        }
                        else
                        {
                            isValidData = false;
                            errorProviderBC.SetError(txtCellRow, Constants.CellExists);
                        }
                    }
                    else
                    {
                        isValidData = false;
                        errorProviderBC.SetError(txtCellIdx, Constants.CellNotValid);
                    }
                }
                else
                {
                    isValidData = false;
                    errorProviderBC.SetError(txtCellRow, Constants.JNotValid);
                }
            }
        }

        private void txtCellCol_Leave(object sender, EventArgs e)
        {
            if (txtCellRow.Text.Trim() != "" && txtCellCol.Text != "")
            {
                int cellID = -1;
                int.TryParse(txtCellCol.Text, out cellID);

                if (cellID != -1 && cellID > 0 && cellID <= m_model.Grid.IC)
                {
                    errorProviderBC.SetError(txtCellCol, "");
                    Cell cell = m_model.Grid.Cell(Utilities.ParseInt(txtCellCol.Text, 0), Utilities.ParseInt(txtCellRow.Text, 0));
                    if (cell != null)
                    {
                        if (!CheckCellExistInGroup(cell.Col, cell.Row))
                        {
                            txtCellRow.Text = cell.Row.ToString();
                            txtCellCol.Text = cell.Col.ToString();
                            txtCellIdx.Text = (cell.ID + 1).ToString();
                            txtCellWSEL.Text = string.Format("{0:F3}", cell.BELV + cell.Depth);
                            txtCellDepth.Text = cell.Depth.ToString("F3");
                            txtCellBottom.Text = cell.BELV.ToString("F3");
                            errorProviderBC.Clear();
                        }
                        else
                        {
                            isValidData = false;
                            errorProviderBC.SetError(txtCellCol, Constants.CellExists);
                        }
                    }
                    else
                    {
                        isValidData = false;
                        errorProviderBC.SetError(txtCellIdx, Constants.CellNotValid);
                    }
                }
                else
                {
                    isValidData = false;
                    errorProviderBC.SetError(txtCellCol, Constants.INotValid);
                }
            }
        }

        /// <summary>
        /// Checks L, the 1-based grid number shown in the field. It must be at least 1 and at most
        /// Grid.LC + 1, and it is changed to the 0-based grid ID before the lookup; for example, an
        /// L of 25 looks up grid ID 24. On success, I, J and the depth fields are refilled.
        /// </summary>
        private void txtCellIdx_Leave(object sender, EventArgs e)
        {
            if (txtCellIdx.Text.Trim() != "")
            {
                int cellID = -1;
                int.TryParse(txtCellIdx.Text, out cellID);
                if (cellID != -1 && cellID > 0 && cellID -1 <= m_model.Grid.LC) // ID of cell
                {
                    cellID = cellID - 1;  // Want 0 based index
                    errorProviderBC.SetError(txtCellIdx, "");
                    Cell cell = m_model.Grid.Cell(cellID);
                    if (cell != null)
                    {
                        if (!CheckCellExistInGroup(cell.Col, cell.Row))
                        {
                            txtCellRow.Text = cell.Row.ToString();
                            txtCellCol.Text = cell.Col.ToString();
                            txtCellWSEL.Text = string.Format("{0:F3}", cell.BELV + cell.Depth);
                            txtCellDepth.Text = cell.Depth.ToString("F3");
                            txtCellBottom.Text = cell.BELV.ToString("F3");
                            errorProviderBC.Clear();
                        }
                        else
                        {
                            isValidData = false;
                            errorProviderBC.SetError(txtCellIdx, Constants.CellExists);
                        }
                    }
                    else
                    {
                        isValidData = false;
                        errorProviderBC.SetError(txtCellIdx, Constants.CellNotValid);
                    }
                }
                else
                {
                    isValidData = false;
                    errorProviderBC.SetError(txtCellIdx, "L is invalid");
                }
            }
        }

        /// <summary>
        /// Stores the remembered editor's index in the Tag of the series column cell, then forgets
        /// the editor. A commit in another column leaves the editor remembered.
        /// </summary>
        private void dgvVariable_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            if (m_cbx != null)
            {
                if (e.ColumnIndex == 1)
                {
                    dgvVariable[e.ColumnIndex, e.RowIndex].Tag = m_cbx.SelectedIndex;
                    m_cbx = null;
                }
            }
        }

        /// <summary>
        /// Does for series 2 what btnEditSeries_Click does for the level series, and selects the
        /// returned series in the series 2 combo.
        /// </summary>
        private void btnEditSeries2_Click(object sender, EventArgs e)
        {
            IsDataSeriesChanged = false;

            var activeDataSeries = EE_BoundaryDataEdit.EditBoundaryDataSeriesSingle<WSELDataSeries>(this, m_model, ref m_model.PSER, DataSeriesType.WSEL, cbxLevelSeries2.SelectedIndex, out IsDataSeriesChanged);
            if (activeDataSeries != null)
            {
                BindLevelSeriesCombobox();
                cbxLevelSeries2.SelectedIndex = m_model.PSER.FindIndex(x => x.ID == activeDataSeries.ID) + 1;
            }
        }

        /// <summary>
        /// Copies the shown level, harmonic and series 2 choices onto every cell of the group,
        /// series 2 only when NPFORT is above 0, then reports the number of cells. Locations and
        /// other fields are not applied.
        /// </summary>
        private void btnAll_Click(object sender, EventArgs e)
        {
            foreach (var bc in m_group.Cells)
            {
                BcLevelCell cell = (BcLevelCell)bc;
                cell.NPSER[0] = cbxLevelSeries.SelectedIndex;
                cell.NPFOR = cbxHarmonicSeries.SelectedIndex;
                // Only update NPSERT if we have series 2
                if (m_model.NPFORT > 0)
                {    // x=has 2 level series
                    cell.NPSER[1] = cbxLevelSeries2.SelectedIndex;
                }
            }
            DialogService.Show(string.Format(Constants.Change_N_Cells, m_group.Cells.Count),EE_Config.ApplicationName());
        }

        private void txtGroupName_TextChanged(object sender, EventArgs e)
        {
            TextBox txtName = (TextBox)sender;
            // Only typing counts; the text set by ShowBoundaryGroup happens without focus and does
            // not set the flag.
            if (txtName.Focused)
            {
                IsDataSeriesChanged = true;
            }
        }

        /// <summary>
        /// Enter runs the same check as leaving the field, so the user does not have to tab out.
        /// </summary>
        private void txtCellIdx_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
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

        private void frmBcOpen_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            CommonLib.ShowHelp(this);
        }

        private void frmBcOpen_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            CommonLib.ShowHelp(this);
            // Marking the request handled stops it from being passed on to parent controls.
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Picks the step that points from the open face into the grid: South is +1 in J, North -1
        /// in J, West +1 in I, and East -1 in I. FlattenCell is then called for each cell with that
        /// step and a count of 2. The sum of its return values is shown as the number of cells
        /// flattened. With no face checked, both steps stay 0.
        /// </summary>
        private void btnFlatten_Click(object sender, EventArgs e)
        {
            int IStep = 0;
            int JStep = 0;
            int nFailed = 0;

            if (rdbSouth.Checked)
            {
                IStep = 0;
                JStep = 1;
            }
            else if (rdbEast.Checked)
            {
                IStep = -1;
                JStep = 0;
            }
            else if (rdbWest.Checked)
            {
                IStep = 1;
                JStep = 0;
            }
            else if (rdbNorth.Checked)
            {
                IStep = 0;
                JStep = -1;
            }

            // Modify each cell in the group we are editing.    
            foreach (var bc in m_group.Cells)                 
            {
                BcLevelCell gcell = (BcLevelCell)bc;
                nFailed += m_model.Grid.FlattenCell(gcell.IBBC,gcell.JBBC,IStep,JStep,2);        
             }

            DialogService.Show(string.Format("{0} interior cells have been flattened.", nFailed), "Information", MessageBoxButtons.OK, MessageBoxIcon.None);
        }

        /// <summary>
        /// For each cell, takes the boundary cell and its two inward neighbours along the group's
        /// face and gives all of them the highest bottom among those deeper than HOFF, lowering
        /// each depth so that its water surface stays where it was.
        /// </summary>
        private void Flatten_OpenBC_Cells()
        {
            int[] IDXP = new int[3];
            foreach (var bc in m_group.Cells)
            {
                BcLevelCell gcell = (BcLevelCell)bc;

                if (m_group.Type == BoundaryType.South)
                {
                    // Each grid ID is stored less 1, and that number is later passed to Grid.Cell.
                    IDXP[0] = m_model.Grid.Cell(gcell.IBBC, gcell.JBBC).ID - 1;
                    IDXP[1] = m_model.Grid.Cell(gcell.IBBC, gcell.JBBC + 1).ID - 1;
                    IDXP[2] = m_model.Grid.Cell(gcell.IBBC, gcell.JBBC + 2).ID - 1;

                    // For the South face, the third cell is dropped (set to -1) when a cell with
                    // nonzero Masks is at its position in the grid list.
                    for (int i = 0; i < m_model.Grid.Cells.Count; i++)
                    {
                        if (m_model.Grid.Cells[i].Masks != 0)
                        {
                            if (i == IDXP[2])
                            {
                                IDXP[2] = -1;
                                break;
                            }
                        }
                    }
                }
                else if (m_group.Type == BoundaryType.East)
                {
                    IDXP[0] = m_model.Grid.Cell(gcell.IBBC, gcell.JBBC).ID - 1;
                    IDXP[1] = m_model.Grid.Cell(gcell.IBBC - 1, gcell.JBBC).ID - 1;
                    IDXP[2] = m_model.Grid.Cell(gcell.IBBC - 2, gcell.JBBC).ID - 1;
                    for (int i = 0; i < m_model.Grid.Cells.Count; i++)
                    {
                        // For the East face, the scan stops at the first cell with Masks 1
                        // anywhere in the list, or with Masks 3 at the third cell's position, and
                        // in both cases the third cell is dropped.
                        if (m_model.Grid.Cells[i].Masks == 1 || (m_model.Grid.Cells[i].Masks == 3 && i == IDXP[2]))
                        {
                            IDXP[2] = -1;
                            break;
                        }
                    }
                }
                else if (m_group.Type == BoundaryType.West)
                {
                    IDXP[0] = m_model.Grid.Cell(gcell.IBBC, gcell.JBBC).ID - 1;
                    IDXP[1] = m_model.Grid.Cell(gcell.IBBC + 1, gcell.JBBC).ID - 1;
                    IDXP[2] = m_model.Grid.Cell(gcell.IBBC + 2, gcell.JBBC).ID - 1;
                    for (int i = 0; i < m_model.Grid.Cells.Count; i++)
                    {
                        // Same drop rule as for the East face.
                        if (m_model.Grid.Cells[i].Masks == 1 || (m_model.Grid.Cells[i].Masks == 3 && i == IDXP[2]))
                        {
                            IDXP[2] = -1;
                            break;
                        }
                    }
                }
                else if (m_group.Type == BoundaryType.North)
                {
                    IDXP[0] = m_model.Grid.Cell(gcell.IBBC, gcell.JBBC).ID - 1;
                    IDXP[1] = m_model.Grid.Cell(gcell.IBBC, gcell.JBBC - 1).ID - 1;
                    IDXP[2] = m_model.Grid.Cell(gcell.IBBC, gcell.JBBC - 2).ID - 1;
                    for (int i = 0; i < m_model.Grid.Cells.Count; i++)
                    {
                        // For the North face, the third cell is dropped when the cell at its
                        // position has Masks above 1.
                        if (m_model.Grid.Cells[i].Masks > 1)
                        {
                            if (i == IDXP[2])
                            {
                                IDXP[2] = -1;
                                break;
                            }
                        }
                    }
                }

                // Highest bottom among the kept cells whose depth exceeds HOFF. When none
                // qualifies, the boundary cell's own bottom is used.
                double BMAX =  Double.MinValue;
                for (int i = 0; i < 3; i++)
                {
                    if (IDXP[i] >= 0)
                    {
                        Cell cell = m_model.Grid.Cell(IDXP[i]);
                        if ((cell.BELV > BMAX) && (cell.Depth > m_model.HOFF))
                        {
                            BMAX = cell.BELV;
                        }
                    }
                }
                if (BMAX == Double.MinValue)
                {
                    BMAX = m_model.Grid.Cell(IDXP[0]).BELV;
                }
                for (int i = 0; i < 3; i++)
                {
                    if (IDXP[i] >= 0)
                    { 
                        Cell cell = m_model.Grid.Cell(IDXP[i]);
                        // The surface is kept. For example, a bottom of -5 with depth 6 gives a
                        // surface of 1, and with BMAX -3 the depth becomes 4.
                        float sfc = cell.BELV + cell.Depth;
                        cell.BELV = (float)BMAX;
                        cell.Depth = (sfc - (float)BMAX);
                    }
                }
            }

            DialogService.Show(string.Format("Finished Flattening Interior Cells for BC Group: {0}", m_group.Name));
        }
                   
        /// <summary>
        /// Gives every group cell that has no known series a series blended from its two nearest
        /// known cells, using inverse-distance weights over time. Known cells are those whose
        /// series name does not start with "I:". The helper arrays are 1-based: entry k belongs to
        /// m_group.Cells[k-1].
        /// </summary>
        private void btnInterpAssign_Click(object sender, EventArgs e)
        {
            int nKnown = 0;
            int  SID = 0;
            int nGen = 0;
            // One extra slot, so entry 0 is never used and entry k matches list position k-1.
            int nG = m_group.Cells.Count+1;
            int[] ISPG = new int[nG];
            int nIZero = 0;
 
            //Loop over boundary cells and count how many cells have known series
            // and assign them an indicator (ISPG[i]).  We need to work with arrays so
            // convert cell index to array index. 
            UpdateCell(m_cell);
            foreach (var bc in m_group.Cells)                  // Find all known cells with series defined.
            {
                nIZero++;
                BcLevelCell gcell = (BcLevelCell)bc;
                SID = gcell.NPSER[0];
                // A cell is known when its series ID lies between 1 and NPSER and the series name
                // does not start with "I:". ISPG[k] = k marks it as known, and 0 marks it as
                // unknown.
                if ((SID >= 1) && SID <= m_model.NPSER)
                {
                    if (((WSELDataSeries)m_model.PSER[SID - 1]).Name.Substring(0, 2) != "I:")
                    {
                        nKnown++;
                        ISPG[nIZero] = nIZero;
                    }
                }
            }

            // Need at least 2 boundary cells that are not interpolated.
            if (nKnown < 2)
            {
                // At least two known cells are needed, so that every unknown cell can have two
                // neighbours to blend.
                DialogService.Show("You must have at least two defined/linked Cells with series.  Aborting.");
                return;
            }

            double[] D1 = new double[nG];
            double[] D2 = new double[nG];
            int[] ISP1 = new int[nG];
            int[] ISP2 = new int[nG];
            double[] DMIN = new double[nG];
            bool FirstSearch = true;
            nIZero = 0;

            // For each unknown cell, scans the known cells at other grid cells and keeps the
            // nearest in D1/ISP1 and the next nearest in D2/ISP2, as 1-based positions. A closer
            // distance goes into the second slot and is swapped into the first when it beats it.
            // For example, distances 5, 2 and 3 end with D1 = 2 and D2 = 3.
            foreach (var bc in m_group.Cells)               // Find the two nearest known cells for each unknown cell.
            {
                nIZero++;
                BcLevelCell gcell = (BcLevelCell)bc;
                Cell pt = m_model.Grid.Cell(gcell.IBBC, gcell.JBBC);

                if (ISPG[nIZero] == 0)
                {
                    D1[nIZero] = Single.MaxValue;
                    D2[nIZero] = Single.MaxValue;  // Not defined
                    ISP1[nIZero] = -1;
                    ISP2[nIZero] = -1;
                    FirstSearch = true;
                    // Linear Search through all Nodes
                    for (int j = 0; j < m_group.Cells.Count; j++)
                    {
                        BcLevelCell jbc = (BcLevelCell)m_group.Cells[j];
                        Cell ptj = m_model.Grid.Cell(jbc.IBBC, jbc.JBBC);
                        if (pt.ID != ptj.ID)
                        {
                            if (ISPG[j + 1] > 0)
                            {
                                double DXT = pt.Xc - ptj.Xc;
                                double DYT = pt.Yc - ptj.Yc;
                                double DIST = Math.Sqrt((DXT * DXT) + (DYT * DYT));
                                if (DIST < D2[nIZero])
                                {
                                    D2[nIZero] = DIST;
                                    ISP2[nIZero] = ISPG[j + 1];
                                    if (FirstSearch)
                                    { 
                                        // DMIN takes the first distance found; the next loop
                                        // overwrites it.
                                        DMIN[nIZero] = DIST;
                                    }
                                    if (D2[nIZero] < D1[nIZero])
                                    {
                                        Utilities.Swap(ref D2[nIZero], ref D1[nIZero]);
                                        Utilities.Swap(ref ISP2[nIZero], ref ISP1[nIZero]);
                                    }
                                    FirstSearch = false;
                                }
                            }
                        }
                    }
                }
            }
 
            // For each unknown cell, SID is the position of its nearest known cell. It is carried
            // over from the previous unknown cell while ISP1 + ISP2 stays the same. DMIN becomes
            // the distance from the cell to the SID cell and goes into the new series name.
            SID = -1;
            int SCNT = 9999;

            nIZero = 0;
            while(nIZero< m_group.Cells.Count)
            {
                if (ISPG[nIZero + 1] == 0)
                {
                    if (SCNT !=(ISP1[nIZero + 1]+ ISP2[nIZero + 1] )|| SID < 0)
                    {
                        SID = ISP1[nIZero + 1];
                        SCNT = ISP1[nIZero + 1] + ISP2[nIZero + 1];
                    }

                    if (SID != -1)
                    {
                        BcLevelCell bc = (BcLevelCell)m_group.Cells[SID - 1];
                        BcLevelCell Jbc = (BcLevelCell)m_group.Cells[nIZero];
                        Cell pt = m_model.Grid.Cell(bc.IBBC, bc.JBBC);
                        Cell ptj = m_model.Grid.Cell(Jbc.IBBC, Jbc.JBBC);
                        double DXT = pt.Xc - ptj.Xc;
                        double DYT = pt.Yc - ptj.Yc;
                        double DIST = Math.Sqrt((DXT * DXT) + (DYT * DYT));
                        DMIN[nIZero + 1] = DIST;
                    }
                }
                nIZero++;
            }

            int nNewSeries = 0;
            nGen = 0;
            nIZero = 0;
            // Third pass: fills or creates the series for each unknown cell.
            while (nIZero < m_group.Cells.Count)
            {
                BcLevelCell Ibc = (BcLevelCell)m_group.Cells[nIZero];
                if (ISPG[nIZero + 1] == 0)  // ISPG[i+1]  --->>> +1 Since old code is 1 based and this is 0 based language.
                {
                    nGen++;
                    SID = Ibc.NPSER[0];

                    // A cell without a valid series gets a new empty series appended to PSER:
                    // NPSER grows by one and the group's PrimaryId points at it. Otherwise the
                    // cell's own series is overwritten.
                    if (SID <= 0 || SID > m_model.NPSER)
                    {
                        m_model.NPSER++;
                        SID = m_model.NPSER;
                        m_model.PSER.Add(new WSELDataSeries(m_model.NPSER));
                        Ibc.NPSER[0] = SID;
                        m_group.PrimaryId = SID;
                        nNewSeries++;
                    }

                    int nZero1 = -1;
                    int nZero2 = -1;
                    // nZero1 and nZero2 become the series IDs of the two nearest known cells, or
                    // stay -1 when there is no neighbour. A position of 0 falls back to the first
                    // cell.
                    if (ISP1[nIZero + 1] != -1)
                    {
                        Ibc = ISP1[nIZero + 1] > 0 ? (BcLevelCell)m_group.Cells[ISP1[nIZero + 1] - 1] : (BcLevelCell)m_group.Cells[0];
                        nZero1 = Ibc.NPSER[0];
                    }
                    if (ISP2[nIZero + 1] != -1)
                    {
                        Ibc = ISP2[nIZero + 1] > 0 ? (BcLevelCell)m_group.Cells[ISP2[nIZero + 1] - 1] : (BcLevelCell)m_group.Cells[0];
                        nZero2 = Ibc.NPSER[0];
                    }

                    // convert to 0 based series index
                    SID--;
                    nZero1--;
                    nZero2--;

                    // The target slot is replaced with a deep copy of the nearest known series and
                    // renamed "I: <name>, <ratio>", where the ratio is DMIN/(D1+D2) to three
                    // decimals.
                    if (nZero1 != -1 && ISP2[nIZero + 1] != -1)
                    {
                        // Copy values from selected "known" series.
                        m_model.PSER[SID] = DeepCopyByExpressionTrees.DeepClone<WSELDataSeries>(m_model.PSER[nZero1], null);
                        ((EFDC_DataSeries)m_model.PSER[SID]).Name = string.Format("I: {0}, {1:F3}", ((EFDC_DataSeries)m_model.PSER[nZero1]).Name,
                                                        DMIN[nIZero+1] / (D1[nIZero+1] + D2[nIZero+1]));
                        // Generate new series to mirror all values of already defined series
                        double TDist = D1[nIZero+1] + D2[nIZero+1];
                        int ntPS;
                        int ntPS0;
                        // Last row and last time of the second series; rows of series 1 after that
                        // time are not blended.
                        int nps = ((EFDC_DataSeries)m_model.PSER[nZero2]).RowCnt;                 // Last time in series 
                        double time2 = ((EFDC_DataSeries)m_model.PSER[nZero2]).Times[nps - 1];  // Last time in series
                        // Counts rows of series 1 at or before the first time of series 2.
                        // Blending starts at that count, and earlier rows keep the copied values.
                        // For example, times 0, 1, 2 and 3 against a series 2 starting at 1.5 give
                        // ntPS0 = 2.
                        ntPS0 = 0;
                        for (ntPS = 0; ntPS < ((EFDC_DataSeries)m_model.PSER[nZero1]).RowCnt; ntPS++)
                        {
                            if (((EFDC_DataSeries)m_model.PSER[nZero1]).Times[ntPS] <= ((EFDC_DataSeries)m_model.PSER[nZero2]).Times[0])
                            {
                                ntPS0++;
                            }
                        }

                        int rowCnt1 = ((EFDC_DataSeries)m_model.PSER[nZero1]).RowCnt;
                        int rowCnt2 = ((EFDC_DataSeries)m_model.PSER[nZero2]).RowCnt;
                        double[] times1 = ((EFDC_DataSeries)m_model.PSER[nZero1]).Times;
                        double[] times2 = ((EFDC_DataSeries)m_model.PSER[nZero2]).Times;
                        float[,] values1 = ((EFDC_DataSeries)m_model.PSER[nZero1]).Values;
                        float[,] values2 = ((EFDC_DataSeries)m_model.PSER[nZero2]).Values;
                        float[] values = new float[rowCnt1];
                        bool[] stopFlags = new bool[rowCnt1];

                        // Each row is computed on its own into values. A row past the last time of
                        // series 2 is flagged and calls Break, which still lets every lower row
                        // finish, so all rows before the first flagged row are filled in.
                        System.Threading.Tasks.Parallel.For(ntPS0, rowCnt1, (l1, state) =>
                        {
                            if (stopFlags[l1])
                            {
                                state.Break();
                            }
                            else
                            {
                                int ntPS2 = 1;
                                // ntPS2 is 1 plus the number of series 2 times before this row's
                                // time. For example, series 2 times 1.5, 2.5 and 3.5 at time 3
                                // give 3, so rows 1 and 2 (times 2.5 and 3.5) are interpolated.
                                for (int tt = 0; tt < rowCnt2; tt++)
                                {
                                    if (times2[tt] < times1[l1])
                                    {
                                        ntPS2++;
                                    }
                                }
                                if (times1[l1] > time2)
                                {
                                    stopFlags[l1] = true;
                                    state.Break();
                                }
                                else
                                {
                                    float V1 = values1[l1, 0];
                                    double V2;
                                    // With no earlier time in series 2, row 0 is used as it is.
                                    if (ntPS2 < 2)
                                    {
                                        V2 = values2[ntPS2 - 1, 0];
                                    }
                                    else
                                    {
                                        V2 = Interpolation2D.Interpolate_Linear(times1[l1], times2[ntPS2 - 2], values2[ntPS2 - 2, 0],
                                                                             times2[ntPS2 - 1], values2[ntPS2 - 1, 0]);
                                    }
                                    if ((D1[nIZero+1] + D2[nIZero+1]) > 0.0)
                                    {      
                                        // Weights are (T-D1) for V1 and (T-D2) for V2 over T =
                                        // D1+D2, so the nearer cell counts more. For example, D1 =
                                        // 1, D2 = 3, V1 = 2 and V2 = 6 give (3·2 + 1·6)/4 = 3.
                                        values[l1] = (float)(((TDist - D1[nIZero + 1]) * V1 + (TDist - D2[nIZero + 1]) * V2) / (D1[nIZero+1] + D2[nIZero+1]));
                                    }
                                }
                            }
                        });

                        // now assign the temp values back to the big series array
                        for (ntPS = ntPS0; ntPS < rowCnt1; ntPS++)
                        {
                            // Copying stops at the first flagged row, so later rows keep the
                            // values copied from series 1.
                            if (stopFlags[ntPS] == true) { break; }
                            ((EFDC_DataSeries)m_model.PSER[SID]).Values[ntPS, 0] = values[ntPS];
                        }
                    }
                }
                nIZero++;
            }

              // nGen counts every unknown cell visited, including those where no blending took
              // place.
              if (nGen == 0  )
                    DialogService.Show("No cells were assigned an interpolated series.  Cells to be interpolated must not be already defined or have an 'I:' as the first two characters of its series ID.");
              else
                {
                    DialogService.Show(string.Format("Finished generating {0} interpolated series (# of new series={1})", nGen, nNewSeries));
                    IsDataSeriesChanged = true;
                }

              //Update all level series combo boxes
              int level1 = cbxLevelSeries.SelectedIndex;
              int level2 = cbxLevelSeries2.SelectedIndex;
            
              // Both lists are rebuilt so that new and renamed series appear. The earlier indexes
              // still fit, because series were only added.
              cbxLevelSeries.Items.Clear();
              cbxLevelSeries.Items.Add(NoneSeriesItem);
              cbxLevelSeries2.Items.Clear();
              cbxLevelSeries2.Items.Add(NoneSeriesItem);
              foreach (WSELDataSeries item in m_model.PSER)
              {
                ComboboxItem cbxItem = new ComboboxItem();
                cbxItem.Text = ((EFDC_DataSeries)item).Name;
                cbxItem.Value = ((EFDC_DataSeries)item).ID;
                cbxLevelSeries.Items.Add(cbxItem);
                cbxLevelSeries2.Items.Add(cbxItem);
              }

              cbxLevelSeries.SelectedIndex = level1;
              cbxLevelSeries2.SelectedIndex = level2;
        }

        private void cbxLevelSeries_SelectedIndexChanged(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// After confirmation, each group cell whose level series name starts with "I:" (any case)
        /// loses that series: the series is removed from PSER, NPSER drops by one, and the series
        /// references of every cell in every level group are renumbered. The combos are rebuilt
        /// afterwards whether or not the user confirmed.
        /// </summary>
        private void btnInterpReset_Click(object sender, EventArgs e)
        {
            int sel1, sel2;
            int GCELST, SID;

            if (DialogService.Show("Are you sure you want to reset the Interpolated series for this boundary group?", "", MessageBoxButtons.YesNo) == DialogResult.Yes)
            {
                UpdateCell(m_cell);
                GCELST = 0;
                for (int i = 0; i < m_group.Cells.Count; i++)
                {
                    BcLevelCell gcell = (BcLevelCell)m_group.Cells[i];
                    // SID is the 0-based position in PSER.
                    SID = gcell.NPSER[0] - 1;
                    if (SID > 0 && SID <= m_model.NPSER)
                    {
                        if (((EFDC_DataSeries)m_model.PSER[SID]).Name.Substring(0, 2).ToUpper() == "I:")
                        {
                            gcell.NPSER[0] = 0;
                            // Shifting every later entry down one place and then removing the last
                            // entry takes the series out of its position.
                            for (int j = SID; j < m_model.NPSER - 1; j++)
                            {
                                m_model.PSER[j] = m_model.PSER[j + 1];
                            }
                            m_model.NPSER--;
                            GCELST++;
                            m_model.PSER.RemoveAt(m_model.PSER.Count - 1);
                            if (m_group.PrimaryId == SID)
                            {
                                m_group.PrimaryId = 0;
                            }

                            // Series IDs are 1-based, so the removed ID is SID + 1. For example,
                            // removing ID 4 turns a reference to 6 into 5 and a reference to 4
                            // into 0.
                            foreach (BoundaryGroup G in m_model.BcGroupLevel)
                            {
                                for (int j2 = 0; j2 < G.Cells.Count; j2++)
                                {
                                    BcLevelCell BC = (BcLevelCell)G.Cells[j2];
                                    if (BC.NPSER[0] > SID + 1)
                                    {
                                        BC.NPSER[0]--;
                                    }
                                    else if (BC.NPSER[0] == SID + 1)
                                    {
                                        BC.NPSER[0] = 0;
                                    }
                                }
                            }
                        }
                    }
                }
                // The shown cell's series, renumbered above, is selected while the old items are
                // still listed, so the rebuilt lists below keep it.
                if (m_cell != null) cbxLevelSeries.SelectedIndex = m_cell.NPSER[0];
                DialogService.Show("Finished reseting the current group.  Removed " + GCELST.ToString() + " interpolated series.");
            }

            // Update all level series combo boxes
            sel1 = cbxLevelSeries.SelectedIndex;
            sel2 = cbxLevelSeries2.SelectedIndex;

            cbxLevelSeries.Items.Clear();
            cbxLevelSeries.Items.Add(NoneSeriesItem);
            cbxLevelSeries2.Items.Clear();
            cbxLevelSeries2.Items.Add(NoneSeriesItem);
            foreach (WSELDataSeries item in m_model.PSER)
            {
                ComboboxItem cbxItem = new ComboboxItem();
                cbxItem.Text = ((EFDC_DataSeries)item).Name;
                cbxItem.Value = ((EFDC_DataSeries)item).ID;
                cbxLevelSeries.Items.Add(cbxItem);
                cbxLevelSeries2.Items.Add(cbxItem);
            }
            cbxLevelSeries.SelectedIndex = sel1;
            // The list may have shrunk, so the series 2 index is clamped to the last item.
            cbxLevelSeries2.SelectedIndex = Math.Min(sel2, cbxLevelSeries2.Items.Count - 1);
        }

        /// <summary>
        /// Discards the dialog's group edits: a group created for this dialog is removed, and
        /// otherwise the model's entry with the same ID is replaced by the clone taken at
        /// construction.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (addBC)
            {
                m_model.BcGroupLevel.RemoveAt(m_model.BcGroupLevel.FindIndex(item => item.ID.Equals(m_group.ID)));
            }

            // Only the list entry is swapped for the clone; changes made here to PSER or to grid
            // cells are not undone by this method.
            for (int i = 0; i < m_model.BcGroupLevel.Count; i++)
            {
                if (m_model.BcGroupLevel[i].ID == m_group.ID)
                {
                    m_model.BcGroupLevel[i] = bakGroup;
                    break;
                }
            }
        }

        /// <summary>
        /// The residual controls are enabled only for indexes 4 and 5, the two external-stage types
        /// in the order BindCbxOpenType adds them.
        /// </summary>
        private void cbxOpenType_SelectedIndexChanged(object sender, EventArgs e)
        {
            lblResidual.Enabled = false;
            cbxResidual.Enabled = false;

            if (cbxOpenType.SelectedIndex > 3) //external stage types
            {
                lblResidual.Enabled = true;
                cbxResidual.Enabled = true;
            }
        }

        /// <summary>
        /// Does the same work as btnAll_Click: copies the shown level, harmonic and series 2
        /// choices onto every cell and reports the number of cells.
        /// </summary>
        private void btnUpdateAllCells_Click(object sender, EventArgs e)
        {
            foreach (var bc in m_group.Cells)
            {
                BcLevelCell cell = (BcLevelCell)bc;
                cell.NPSER[0] = cbxLevelSeries.SelectedIndex;
                cell.NPFOR = cbxHarmonicSeries.SelectedIndex;
                // Only update NPSERT if we have series 2
                if (m_model.NPFORT > 0)
                {    // x=has 2 level series
                    cell.NPSER[1] = cbxLevelSeries2.SelectedIndex;
                }
            }
            DialogService.Show(string.Format(Constants.Change_N_Cells, m_group.Cells.Count), EE_Config.ApplicationName());
        }
    }
}
