/*
 * Edits one structure boundary-condition group and one of its cells. BindData works out the model,
 * group and cell from whichever arguments are given, then fills the group-level controls (flow
 * control type, flow multiplier, time control) and the selected cell's upstream and downstream
 * grid values. The scroll bar picks a cell by its 1-based position in the group's Cells list, and
 * SetHSBCellValue keeps that position in step with m_cell. IsPhysicalEquation splits flow control
 * types into physical equations and lookup tables, which decides the enabled controls, the label
 * text and which cell factor is shown.
 */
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
using ControlType = EVRALIX.EFDC.BoundaryConditions.ControlType;

namespace EVRALIX.EE
{
    public partial class frmBcStructure : frmBase
    {
        /// <summary>
        /// Owning form supplied by the editing constructor.
        /// </summary>
        protected Form m_parent;
        /// <summary>
        /// Model, group and cell being edited; BindData sets them together and derives any that
        /// were not passed in.
        /// </summary>
        protected Model m_model;
        protected StructureBcGroup m_group;
        protected BcStructCell m_cell;
        protected bool isValidData = false;
        /// <summary>
        /// Backing value exposed read-only through SeriesTotalOrNameChanged.
        /// </summary>
        private bool isSerialTotalOrNameChanged;
        /// <summary>
        /// True while ShowBoundaryCell rewrites the controls; it is reset on both the early return
        /// and the normal exit.
        /// </summary>
        private bool isLoading = false;
        /// <summary>
        /// Combo item for the no-series choice, built from the shared NONE_SERIES constants.
        /// </summary>
        private ComboboxItem NoneSeriesItem = new ComboboxItem(Constants.NONE_SERIES_NAME, Constants.NONE_SERIES_ID);
        private int previousHsbCell = 1;
        /// <summary>
        /// Set from the constructor's optional addBCGrp argument.
        /// </summary>
        private bool addBC = false;
        /// <summary>
        /// Clone of the group taken at the end of the editing constructor, after binding, so it
        /// holds the group's state as the dialog opened.
        /// </summary>
        private StructureBcGroup bakGroup;

        private IContainer components;
        private Panel panel2;
        private Button btnCancel;
        private Button btnOK;
        private GroupBox groupBox1;
        private ComboBox cbxFlowMultiplier;
        private Label label23;
        private TextBox txtCellCount;
        private Label label13;
        private Button btnCellRemoveAll;
        private Button btnCellRemove;
        private Button btnCellAdd;
        private FlatScrollBar hsbCell;
        private GroupBox groupBox4;
        private TextBox txtDsWSEL;
        private Label label16;
        private TextBox txtDsIdx;
        private Label label17;
        private TextBox txtHQCTLD;
        private TextBox txtDsRow;
        private Label label24;
        private Label label18;
        private TextBox txtDsCol;
        private Label label19;
        private Label label20;
        private TextBox txtDsDepth;
        private TextBox txtDsBottom;
        private Label label21;
        private TextBox txtCellNum;
        private Label label1;
        private GroupBox groupBox3;
        private TextBox txtUsWSEL;
        private Label label2;
        private TextBox txtHQCTLU;
        private Label label15;
        private TextBox txtUsIdx;
        private Label label6;
        private TextBox txtUsRow;
        private Label label7;
        private TextBox txtUsCol;
        private Label label10;
        private Label label9;
        private TextBox txtUsDepth;
        private TextBox txtUsBottom;
        private Label label8;
        private Panel panel1;
        private GroupBox groupBox2;
        private TextBox txtTableCount;
        private TextBox txtGroupCount;
        private Label label5;
        private Label label11;
        private Label label12;
        private ComboBox cbxFlowControlType;
        private TextBox txtGroupName;
        private Label label3;
        private GroupBox groupBox5;
        private GroupBox grpRatingTable;
        private Label lblEquation;
        private Button btnApplyAll;
        private Button btnRatingTableEdit;
        private ComboBox cbxTable;
        private TextBox txtHCTLDA;
        private TextBox txtHCTLUA;
        private Label lblHCTLDA;
        private Label lblHCTLUA;
        private TextBox txtAccel;
        private Label lblAccel;
        private GroupBox groupBoxHLE;
        private Label lblHeadLookupEquation2;
        private Label lblHeadLookupEquation1;
        private Label lblLowChordElevation;
        private TextBox txtMinimumNumberTimeStep;
        private TextBox txtLowChordElevation;
        private Button btnLowChordEAll;
        private Label lblMinimumNumberTimeStep;
        private ErrorProvider errorProviderBcStructure;
        private System.Windows.Forms.ToolTip toolTipBCStructure;
        private ComboBox cbxTimeControlOption;
        private Label label4;
        private Button btnAllTimeCTLRules;
        private ComboBox cbxTimeControlRules;
        private Button btnInitTimeCTL;
        private Button btnEditRule;
        private Label lblTableCaption;
        private Button btnLocations;
        private Button btnAllTimeControl;
        private CheckBox chkStd_Masks;
        private Button btnUpdateAllCells;
        private GroupBox grpNavLockFlows;
        private ComboBox cbxDynFlowWRGrp;
        private Label label22;
        private TextBox txtTransit;
        private Label label14;
        private TextBox txtQCTLMU;
        private Label lblQCTLMU;
        private Button btnSet;
        private GroupBox groupBox6;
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
        /// <summary>
        /// Raised by ShowBoundaryCell with null event args; the sender is the grid cell when the
        /// upstream lookup finds one, otherwise the BcStructCell itself.
        /// </summary>
        public event System.EventHandler OnShowCell;

        /// <summary>
        /// Binds no data, so m_model, m_group and m_cell stay null.
        /// </summary>
        public frmBcStructure()
        {
            InitializeComponent();
            InitializeKeyHandlers();
            Icons.ApplyDialogIcon(this);
        }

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

            // BindData must have resolved a non-null group by this point, because the snapshot is
            // taken from m_group.
            bakGroup = (StructureBcGroup)m_group.Clone(); ;
            // Runs the flow control type change handler once, with no sender, so the layout
            // matches the type bound above.
            cbxFlowControlType_SelectedIndexChanged(null, null);
        }

        #region UI Binding
        /// <summary>
        /// Lists every FlowControlType not in the exclusion set, in numeric order, each paired with
        /// its description. The combo then selects the group's stored option if it is listed,
        /// otherwise the first entry, and selects nothing only when the list is empty.
        /// </summary>
        private void BindFlowControlType()
        {
            // The set is empty, so every enum value is listed.
            var excludedTypes = new HashSet<FlowControlType>
            {  //No longer need these flow control options as they will get mapped over to a standard version

            };
            var sources = Enum.GetValues(typeof(FlowControlType))
                    .Cast<FlowControlType>()
                    .Where(t => !excludedTypes.Contains(t))
                    .OrderBy(t => (int)t)
                    .Select(t => new KeyValuePair<FlowControlType, string>(t, EnumHelper.GetDescription(t)))
                    .ToList();
            cbxFlowControlType.DataSource = sources;

            cbxFlowControlType.DisplayMember = "Value";
            cbxFlowControlType.ValueMember = "Key";

            // Options.Option is stored as an integer and cast to the enum so it can be compared
            // with the list keys.
            var currentFlowControlType = (FlowControlType)m_group.Options.Option;

            if (sources.Any(e => e.Key.Equals(currentFlowControlType)))
            {
                cbxFlowControlType.SelectedValue = currentFlowControlType;
                return;
            }
            if (sources.Count > 0)
            {
                cbxFlowControlType.SelectedIndex = 0;
                return;
            }
            cbxFlowControlType.SelectedIndex = -1;
        }

        private void BindBoundaryFlowMultiplier()
        {
            Dictionary<BoundaryFlowMultiplier, string> flowmult = new Dictionary<BoundaryFlowMultiplier, string>();
            flowmult.Add(BoundaryFlowMultiplier.BoundaryFlowMultiplier1, EnumHelper.GetDescription(BoundaryFlowMultiplier.BoundaryFlowMultiplier1));
            flowmult.Add(BoundaryFlowMultiplier.BoundaryFlowMultiplier2, EnumHelper.GetDescription(BoundaryFlowMultiplier.BoundaryFlowMultiplier2));
            flowmult.Add(BoundaryFlowMultiplier.BoundaryFlowMultiplier3, EnumHelper.GetDescription(BoundaryFlowMultiplier.BoundaryFlowMultiplier3));
            flowmult.Add(BoundaryFlowMultiplier.BoundaryFlowMultiplier4, EnumHelper.GetDescription(BoundaryFlowMultiplier.BoundaryFlowMultiplier4));
            flowmult.Add(BoundaryFlowMultiplier.BoundaryFlowMultiplier5, EnumHelper.GetDescription(BoundaryFlowMultiplier.BoundaryFlowMultiplier5));

            // Wrapping the dictionary in a BindingSource exposes KeyValuePair items, which is why
            // DisplayMember and ValueMember are "Value" and "Key".
            cbxFlowMultiplier.DataSource = new System.Windows.Forms.BindingSource(flowmult, null);

            cbxFlowMultiplier.DisplayMember = "Value";
            cbxFlowMultiplier.ValueMember = "Key";
        }
        /// <summary>
        /// Selects the group's stored multiplier only when it differs from BoundaryFlowMultiplier1;
        /// otherwise it selects the first list item.
        /// </summary>
        private void SetFlowMultiplierFromModel()
        {
            //when switching between rules or timeseries types, we dont want to copy the multipliers unless they're set.
            //otherwise, apply defaults
            if (m_group.Options.FlowMultiplier != (int)BoundaryFlowMultiplier.BoundaryFlowMultiplier1)
            {
                cbxFlowMultiplier.SelectedValue = (BoundaryFlowMultiplier)m_group.Options.FlowMultiplier;
                return;
            }

            cbxFlowMultiplier.SelectedIndex = 0;
        }
        /// <summary>
        /// Does nothing when no flow control type is selected. Physical equations disable the
        /// multiplier and enable time control; lookup types do the reverse and reset time control
        /// to index 0. The multiplier selection is then reloaded from the model.
        /// </summary>
        private void SetBoundaryFlowMultiplier()
        {
            if (!(cbxFlowControlType.SelectedValue is FlowControlType flowControlType))
            {
                return;
            }
            bool isPhysical = IsPhysicalEquation(flowControlType);
            cbxFlowMultiplier.Enabled = !isPhysical;
            cbxTimeControlOption.Enabled = isPhysical;
            if (!isPhysical)
            {
                cbxTimeControlOption.SelectedIndex = 0;//set back to none.
            }
            if (flowControlType == FlowControlType.Lock)
            {
                // Lock always forces time control index 4, overriding the reset to index 0 above.
                cbxTimeControlOption.SelectedIndex = 4;
            }
            SetFlowMultiplierFromModel();

        }
        /// <summary>
        /// Arguments are resolved in order of precedence. A cell wins, and its own Group fills in a
        /// null group. Otherwise a group is used with its first cell. Otherwise the model's first
        /// structure group and that group's first cell are used. The four text boxes are first
        /// reset to "0" so they never keep values from a previous binding.
        /// </summary>
        public void BindData(Model model, StructureBcGroup group, BcStructCell cell)
        {
            txtHCTLUA.Text = "0";
            txtHCTLDA.Text = "0";

            txtLowChordElevation.Text = "0";
            txtMinimumNumberTimeStep.Text = "0";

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
                m_group = model.BoundaryConditionRepository.BcGroupStruct.Count > 0 ? model.BoundaryConditionRepository.BcGroupStruct[0] : null;
                m_cell = m_group != null && m_group.Cells.Count > 0 ? m_group.Cells[0] : null;
            }
            // With no group nothing else is bound, including the scroll range.
            if (m_group == null)
            {
                return;
            }
            // A group with 3 cells gives a range of 1..3; an empty group gives 0..0.
            hsbCell.Maximum = Math.Max(0, m_group.Cells.Count);
            hsbCell.Minimum = m_group.Cells.Count > 0 ? 1 : 0;
            for (int i = 0; i < m_group.Cells.Count; i++)
            {
                var c = m_group.Cells[i];
                if (m_cell != null && m_cell.CheckCellU(c))
                {
                    // Detaching around the assignment keeps hsbCell_Scroll from running for this
                    // programmatic position change.
                    hsbCell.Scroll -= new System.Windows.Forms.ScrollEventHandler(hsbCell_Scroll);
                    hsbCell.Value = i + 1;
                    hsbCell.Scroll += new System.Windows.Forms.ScrollEventHandler(hsbCell_Scroll);
                    break;
                }
            }

            // All remaining binding needs a model; without one the controls keep their defaults.
            if (m_model != null)
            {
                txtGroupCount.Text = string.Format("{0}", m_model.BoundaryConditionRepository.BcGroupStruct.Count);

                BindFlowControlType();
                BindBoundaryFlowMultiplier();
                // Runs after both combos are bound because it reads the selected flow type and
                // writes the multiplier selection.
                SetBoundaryFlowMultiplier();



                txtGroupName.Text = m_group.Options.Name;
                txtCellNum.Text = string.Format("{0}", m_group.Cells.Count > 0 ? hsbCell.Value : 0);
                ShowBoundaryGroup();
                ShowBoundaryCell(true);
                // Reapplied after ShowBoundaryCell, which may move the scroll bar through
                // SetHSBCellValue.
                hsbCell.Maximum = Math.Max(0, m_group.Cells.Count);
                hsbCell.Minimum = m_group.Cells.Count > 0 ? 1 : 0;

                if (cbxFlowControlType.SelectedValue is FlowControlType flowType)
                    lblEquation.Text = IsPhysicalEquation(flowType) ? "Physical Equation:" : "Lookup Table:";

                // Only an AutoMaskControl value of 1 checks the box; any other value leaves it
                // unchecked.
                chkStd_Masks.Checked= m_group.Options.AutoMaskControl == 1;
            }
        }
        /// <summary>
        /// The change handler is detached only while DataSource is assigned and is reattached
        /// before SelectedIndex is set, so selecting the stored TimeControl.Type does run
        /// cbxTimeControlOption_SelectedIndexChanged. Without a group, index 0 is used.
        /// </summary>
        private void bindTimeControl()
        {
            cbxTimeControlOption.SelectedIndexChanged -= cbxTimeControlOption_SelectedIndexChanged;
            cbxTimeControlOption.DataSource = Utilities.GetDescriptionOfType(typeof(ControlType));
            cbxTimeControlOption.SelectedIndexChanged += cbxTimeControlOption_SelectedIndexChanged;
            cbxTimeControlOption.SelectedIndex = m_group != null ? m_group.Options.TimeControl.Type : 0;

            // The list position is read back as a ControlType, so the position is treated as the
            // enum value.
            var cell = (ControlType)cbxTimeControlOption.SelectedIndex;

            // The locations button is shown only for Upstream and Difference control.
            btnLocations.Visible = cell == ControlType.Upstream || cell == ControlType.Difference;
            changeTimeControl();
            if (cbxFlowControlType.SelectedValue is FlowControlType flowType)
                lblTableCaption.Text = flowType == FlowControlType.Lock || cell == ControlType.TimeSeriesLinear ? "Table:" : "Control Rules:";

        }

        #endregion
        /// <summary>
        /// Needs m_model to be set; when FLOWTABLE is null the table count box is left without
        /// text.
        /// </summary>
        private void ShowBoundaryGroup()
        {
            if (m_group == null)
            {
                return;
            }

            txtGroupName.Text = m_group.Options.Name;
            txtCellCount.Text = m_group.Cells.Count.ToString();
            txtTableCount.Text = m_model.FLOWTABLE?.Count.ToString();
        }

        /// <summary>
        /// Every cell field is cleared first, so a failed grid lookup leaves blanks instead of
        /// values from the previously shown cell. updateHSBCell decides whether the scroll bar is
        /// moved to the located cell.
        /// </summary>
        private void ShowBoundaryCell(bool updateHSBCell = true)
        {
            isLoading = true;
            txtUsIdx.Text = txtUsRow.Text = txtUsCol.Text = "";
            txtUsWSEL.Text = txtUsDepth.Text = txtUsBottom.Text = "";
            txtDsIdx.Text = txtDsRow.Text = txtDsCol.Text = "";
            txtDsWSEL.Text = txtDsDepth.Text = txtDsBottom.Text = "";
            txtHQCTLU.Text = txtHQCTLD.Text = txtQCTLMU.Text = string.Empty;


            if (m_cell != null)
            {
                object c = m_cell;
                // With no flow type selected the method returns before binding time control or
                // rules.
                if (!(cbxFlowControlType.SelectedValue is FlowControlType flowControlType))
                {
                    isLoading = false;
                    return;
                }
                bool isPhysicalEquation = IsPhysicalEquation(flowControlType);


                // Offsets are shown unformatted first and replaced with F4 text when the matching
                // grid cell is found.
                txtHQCTLU.Text = m_cell.Options.Upstream.OffsetHead.ToString();
                txtHQCTLD.Text = m_cell.Options.Downstream.OffsetHead.ToString();
                if (m_model != null)
                {
                    // Grid.Cell takes the column first, then the row.
                    EFDC.Cell cell = m_model.Grid.Cell(m_cell.Options.column_idx, m_cell.Options.row_idx);
                    if (cell != null)
                    {
                        // Cell IDs are zero-based, and the index box shows them 1-based.
                        txtUsIdx.Text = (cell.ID + 1).ToString();
                        txtUsRow.Text = cell.Row.ToString();
                        txtUsCol.Text = cell.Col.ToString();
                        // Water surface is bottom elevation plus depth, for example 10.5 + 2.25
                        // shown as 12.750.
                        txtUsWSEL.Text = $"{cell.BELV + cell.Depth:F3}";
                        txtUsDepth.Text = cell.Depth.ToString("F3");
                        txtUsBottom.Text = cell.BELV.ToString("F3");
                        txtHQCTLU.Text = m_cell.Options.Upstream.OffsetHead.ToString("F4");
                        // The same box shows DischargeDistributionFactor for physical equations
                        // and FlowSplit for lookup types, in g6 format.
                        txtQCTLMU.Text = isPhysicalEquation ? m_cell.Options.DischargeDistributionFactor.ToString("g6") : m_cell.Options.FlowSplit.ToString("g6");
                        // From here on, OnShowCell is raised with the grid cell rather than the
                        // structure cell.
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
                        // TableControlId is a 1-based index into FLOWTABLE: id 3 with 5 tables
                        // reads FLOWTABLE[2]. An id of 0 or above the count leaves the HCTLUA and
                        // HCTLDA boxes as they were, because this method does not clear them.
                        if (m_model.FLOWTABLE?.Count > 0)
                        {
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

                    // Runs only when a model exists, so the cell number and scroll position are
                    // not updated without one.
                    SetHSBCellValue(updateHSBCell);
                }
                OnShowCell?.Invoke(c, null);
            }
            // Time control and rule or series binding run even when no cell is selected.
            bindTimeControl();
            BindQCRuleOrSeries();
            isLoading = false;
        }
        /// <summary>
        /// Finds the 1-based position of the first group cell that matches m_cell, testing the
        /// upstream check before the downstream check for each cell; a match at index 2 gives 3.
        /// The scroll bar moves only when a match is found and updateHSBCell is true, and the cell
        /// number box falls back to the current scroll value when nothing matches.
        /// </summary>
        private void SetHSBCellValue(bool updateHSBCell)
        {
            int idx = -1;
            for (int i = 0; i < m_group.Cells.Count; i++)
            {
                var c = m_group.Cells[i];
                if (m_cell != null && m_cell.CheckCellU(c))
                {
                    idx = i + 1;
                    break;
                }
                if (m_cell != null && c != null && m_cell.CheckCellD(c))
                {
                    idx = i + 1;
                    break;
                }
            }
            if (idx != -1 && updateHSBCell)
            {
                // Scroll is not detached here, unlike in BindData.
                hsbCell.Value = idx;
            }
            txtCellNum.Text = string.Format("{0}", idx != -1 ? idx : hsbCell.Value);
        }
    }
}
