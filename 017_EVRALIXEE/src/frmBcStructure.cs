using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EE
{
    public partial class frmBcStructure : frmBase
    {
        protected Form m_parent;
        protected Model m_model;
        protected StructureBcGroup m_group;
        protected BcStructCell m_cell;
        protected bool isValidData = false;
        private bool isLoading = false;
        private ComboboxItem NoneSeriesItem = new ComboboxItem(Constants.NONE_SERIES_NAME, Constants.NONE_SERIES_ID);
        private int previousHsbCell = 1;
        private bool addBC = false;
        private StructureBcGroup bakGroup;

        private ComboBox cbxDynFlowWRGrp;
        private Label lblQCTLMU;
        private Button btnCreateHFSnapshots;
        private CheckBox chkDynamicFlows;

        public Model Model
        {
            get { return m_model; }
            set { m_model = value; }
        }

        public StructureBcGroup Group
        {
            get { return m_group; }
            set { m_group = value; }
        }

        public BcStructCell BcCell
        {
            get { return m_cell; }
            set { m_cell = value; }
        }

        public bool SeriesTotalOrNameChanged { get { return isSerialTotalOrNameChanged; } }
        public event System.EventHandler OnShowCell;

        public frmBcStructure(Form parent, Model model, StructureBcGroup group, BcStructCell cell, bool addBCGrp = false)
        {
            InitializeComponent();
            Icons.ApplyDialogIcon(this);

            m_parent = parent;
            addBC = addBCGrp;
            this.BindData(model, group, cell);

            // move things on GUI control to reusable data.
            // Switching between flow control options swaps GUI items for these child controls.
            grpNavLockFlows.Location = groupBoxHLE.Location;

            // The snapshot is taken after BindData has resolved m_group and before the handler
            // below runs, so nothing that handler writes is in the copy. BindData must leave
            // m_group set, because Clone dereferences it.
            bakGroup = (StructureBcGroup)m_group.Clone(); ;
            // Called directly with null sender and args, so the handler must not use either.
            cbxFlowControlType_SelectedIndexChanged(null, null);
        }

        #region UI Binding
        private void BindBoundaryFlowMultiplier()
        {
            // Entries appear in the order added. None must stay first, because
            // SetFlowMultiplierFromModel selects index 0 for it.
            Dictionary<BoundaryFlowMultiplier, string> flowmult = new Dictionary<BoundaryFlowMultiplier, string>();
            flowmult.Add(BoundaryFlowMultiplier.None, EnumHelper.GetDescription(BoundaryFlowMultiplier.None));
            flowmult.Add(BoundaryFlowMultiplier.constant, EnumHelper.GetDescription(BoundaryFlowMultiplier.constant));
            flowmult.Add(BoundaryFlowMultiplier.ramped, EnumHelper.GetDescription(BoundaryFlowMultiplier.ramped));
            flowmult.Add(BoundaryFlowMultiplier.harmonic, EnumHelper.GetDescription(BoundaryFlowMultiplier.harmonic));
            flowmult.Add(BoundaryFlowMultiplier.manual, EnumHelper.GetDescription(BoundaryFlowMultiplier.manual));

            cbxFlowMultiplier.DataSource = new System.Windows.Forms.BindingSource(flowmult, null);

            cbxFlowMultiplier.DisplayMember = "Value";
            cbxFlowMultiplier.ValueMember = "Key";
        }
        private void SetFlowMultiplierFromModel()
        {
            //when switching between rules or timeseries types, we dont want to copy the multipliers unless they're set.
            //otherwise, apply defaults
            if (m_group.Options.FlowMultiplier != BoundaryFlowMultiplier.None)
            {
                cbxFlowMultiplier.SelectedValue = (BoundaryFlowMultiplier)m_group.Options.FlowMultiplier;
                return;
            }

            // Index 0 is the None entry.
            cbxFlowMultiplier.SelectedIndex = 0;
        }
        public void BindData(Model model, StructureBcGroup group, BcStructCell cell)
        {
            // These defaults are set before any early return, and the lookup fields keep "0" when
            // the cell uses a physical equation or has no valid table id.
            txtHCTLUA.Text = "0";
            txtHCTLDA.Text = "0";

            txtLowChordElevation.Text = "0";
            txtMinimumNumberTimeStep.Text = "0";

            // A cell takes precedence, then a group, then the model alone. With a cell, the group
            // and model arguments win over the cell's own; with a group only, group.Model wins
            // over the model argument.
            if (cell != null)
            {
                m_cell = cell;
                m_group = group ?? cell.Group;
                m_model = model ?? m_group.Model;
            }
            else if (group != null)
            {
                m_model = group.Model == null ? model : group.Model;
                m_group = group;
                m_cell = m_group != null && m_group.Cells.Count > 0 ? m_group.Cells[0] : null;
            }
            else if (model != null)
            {
                m_model = model;
                // With only a model, the first structure group and its first cell are shown.
                m_group = model.BoundaryConditionRepository.BcGroupStruct.Count > 0 ? model.BoundaryConditionRepository.BcGroupStruct[0] : null;
                m_cell = m_group != null && m_group.Cells.Count > 0 ? m_group.Cells[0] : null;
            }
            if (m_group == null)
            {
                return;
            }
            for (int i = 0; i < m_group.Cells.Count; i++)
            {
                var c = m_group.Cells[i];
                if (m_cell != null && m_cell.CheckCellU(c))
                {
                    // Detached so moving the bar in code is not handled as a user scroll.
                    // Positions are 1-based: the cell at index 0 is position 1.
                    hsbCell.Scroll -= new System.Windows.Forms.ScrollEventHandler(hsbCell_Scroll);
                    hsbCell.Value = i + 1;
                    hsbCell.Scroll += new System.Windows.Forms.ScrollEventHandler(hsbCell_Scroll);
                    break;
                }
            }

            if (m_model != null)
            {
                txtGroupCount.Text = string.Format("{0}", m_model.BoundaryConditionRepository.BcGroupStruct.Count);

                BindFlowControlType();
                BindBoundaryFlowMultiplier();
                SetBoundaryFlowMultiplier();



                txtGroupName.Text = m_group.Options.Name;
                txtCellNum.Text = string.Format("{0}", m_group.Cells.Count > 0 ? hsbCell.Value : 0);
                ShowBoundaryGroup();
                ShowBoundaryCell(true);
                // With cells the range is 1..Count (three cells gives 1..3). An empty group gives
                // 0..0, matching the "0" shown in txtCellNum.
                hsbCell.Maximum = Math.Max(0, m_group.Cells.Count);
                hsbCell.Minimum = m_group.Cells.Count > 0 ? 1 : 0;

                if (cbxFlowControlType.SelectedValue is FlowControlType flowType)
                    lblEquation.Text = IsPhysicalEquation(flowType) ? "Physical Equation:" : "Lookup Table:";

                // Only the value 1 checks the box; any other value leaves it clear.
                chkStd_Masks.Checked= m_group.Options.AutoMaskControl == 1;
            }
        }

        #endregion
        private void ShowBoundaryGroup()
        {
            if (m_group == null)
            {
                return;
            }

            txtGroupName.Text = m_group.Options.Name;
            txtCellCount.Text = m_group.Cells.Count.ToString();
            // When FLOWTABLE is null the text is set to null and the box shows empty.
            txtTableCount.Text = m_model.FLOWTABLE?.Count.ToString();
        }

        private void ShowBoundaryCell(bool updateHSBCell = true)
        {
            // Set while fields are filled in code. Every exit path must clear it again, including
            // the early return below.
            isLoading = true;
            // Cleared first so a cell that is missing from the grid shows blanks instead of the
            // previous cell's values.
            txtUsIdx.Text = txtUsRow.Text = txtUsCol.Text = "";
            txtUsWSEL.Text = txtUsDepth.Text = txtUsBottom.Text = "";
            txtDsIdx.Text = txtDsRow.Text = txtDsCol.Text = "";
            txtDsWSEL.Text = txtDsDepth.Text = txtDsBottom.Text = "";
            txtHQCTLU.Text = txtHQCTLD.Text = txtQCTLMU.Text = string.Empty;


            if (m_cell != null)
            {
                // OnShowCell receives the grid cell when one is found, otherwise the structure
                // cell itself.
                object c = m_cell;
                // Before the list is bound, or before ValueMember is set, SelectedValue is not a
                // FlowControlType. Returning here also skips bindTimeControl and
                // BindQCRuleOrSeries.
                if (!(cbxFlowControlType.SelectedValue is FlowControlType flowControlType))
                {
                    isLoading = false;
                    return;
                }
                bool isPhysicalEquation = IsPhysicalEquation(flowControlType);


                // Unformatted fallback, replaced by the F4 text below when the grid cell exists.
                txtHQCTLU.Text = m_cell.Options.Upstream.OffsetHead.ToString();
                txtHQCTLD.Text = m_cell.Options.Downstream.OffsetHead.ToString();
                if (m_model != null)
                {
                    // Grid.Cell takes the column first, then the row.
                    EFDC.Cell cell = m_model.Grid.Cell(m_cell.Options.column_idx, m_cell.Options.row_idx);
                    if (cell != null)
                    {
                        // The ID is zero-based and shown one-based: ID 0 displays as "1".
                        txtUsIdx.Text = (cell.ID + 1).ToString();
                        txtUsRow.Text = cell.Row.ToString();
                        txtUsCol.Text = cell.Col.ToString();
                        // Water surface elevation is bottom plus depth, e.g. 10.250 + 1.500 gives
                        // "11.750".
                        txtUsWSEL.Text = $"{cell.BELV + cell.Depth:F3}";
                        txtUsDepth.Text = cell.Depth.ToString("F3");
                        txtUsBottom.Text = cell.BELV.ToString("F3");
                        txtHQCTLU.Text = m_cell.Options.Upstream.OffsetHead.ToString("F4");
                        // The same box shows DischargeDistributionFactor for physical equations
                        // and FlowSplit otherwise, each to six significant digits.
                        txtQCTLMU.Text = isPhysicalEquation ? m_cell.Options.DischargeDistributionFactor.ToString("g6") : m_cell.Options.FlowSplit.ToString("g6");
                        c = cell;
                    }
                    cell = m_model.Grid.Cell(m_cell.Options.Downstream.Column, m_cell.Options.Downstream.Row);
                    if (cell != null)
                    {
                        txtDsIdx.Text = (cell.ID + 1).ToString();
                        txtDsRow.Text = cell.Row.ToString();
                        txtDsCol.Text = cell.Col.ToString();
                        txtDsWSEL.Text = $"{cell.BELV + cell.Depth:F3}";
                        txtDsDepth.Text = cell.Depth.ToString("F3");
                        txtDsBottom.Text = cell.BELV.ToString("F3");
                        txtHQCTLD.Text = m_cell.Options.Downstream.OffsetHead.ToString("F4");
                    }

                    lblEquation.Text = isPhysicalEquation ? "Physical Equation:" : "Lookup Table:";

                    if (!isPhysicalEquation)
                    {
                        if (m_model.FLOWTABLE?.Count > 0)
                        {
                            // TableControlId is 1-based: id 2 reads FLOWTABLE[1], and 0 or an id
                            // past the end reads nothing. The HCTLUA and HCTLDA boxes are not
                            // cleared above, so in that case they keep earlier text.
                            int idx = m_cell.Options.TableControlId;
                            if (idx > 0 && idx <= m_model.FLOWTABLE.Count)
                            {
                                LookupTableDataSeries lookupTableDataSeries = m_model.FLOWTABLE[idx - 1];
                                txtHCTLUA.Text = lookupTableDataSeries.HCTLUA.ToString();
                                txtHCTLDA.Text = lookupTableDataSeries.HCTLDA.ToString();
                            }
                        }
                    }

                    //low chord Elevation and Minimum number of timesteps above structrure bc cell
                    txtLowChordElevation.Text = m_cell.Options.LowChord.Elevation.ToString();
                    txtMinimumNumberTimeStep.Text = m_cell.Options.LowChord.MinNumberTimestepAbove.ToString();

                    SetHSBCellValue(updateHSBCell);
                }
                OnShowCell?.Invoke(c, null);
            }
            // These run even without a cell, so the time control and rule lists still refresh for
            // an empty group.
            bindTimeControl();
            BindQCRuleOrSeries();
            isLoading = false;
        }
    }
}
