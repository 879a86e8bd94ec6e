/*
 * Backs a dialog that edits a structure boundary group and steps through its cells. The
 * constructor runs BindData, which works out the model, group and current cell from whichever
 * arguments are non-null. BindData then binds the flow-control and multiplier combos and fills the
 * group and cell fields through ShowBoundaryGroup and ShowBoundaryCell. ShowBoundaryCell reads the
 * upstream and downstream grid cells and calls bindTimeControl before BindQCRuleOrSeries, because
 * the second reads the time-control option the first selects. Where a scrollbar or combo value is
 * set from code, its change handler is detached first and reattached after, so the handler does
 * not run for that change.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EE
{
    public partial class frmBcStructure : EVRALIX.Common.frmBase
    {
        #region variables
        /// <summary>
        /// Form passed to the full constructor; it is stored as given.
        /// </summary>
        protected Form m_parent;
        protected Model m_model;
        protected BoundaryGroup m_group;
        protected BcStructCell m_cell;
        /// <summary>
        /// Starts false.
        /// </summary>
        protected bool isValidData = false;
        /// <summary>
        /// Starts false and is exposed read-only through SeriesTotalOrNameChanged.
        /// </summary>
        private bool isSerialTotalOrNameChanged = false;
        /// <summary>
        /// Starts true. ShowBoundaryCell sets it to true while it fills the cell fields and back to
        /// false when it finishes.
        /// </summary>
        private bool isLoading = true;
        /// <summary>
        /// Copied from the constructor's addBCGrp argument, which defaults to false.
        /// </summary>
        private bool addBC = false;
        /// <summary>
        /// Snapshot of the group taken by BoundaryGroup.Clone at the end of the constructor, after
        /// BindData has chosen m_group.
        /// </summary>
        private BoundaryGroup bakGroup;
        /// <summary>
        /// Always added as item 0 of cbxTimeControlRules. Because of this, a cell's Control.Idx
        /// maps directly to a combo index: Idx 0 selects None, and Idx 2 selects the second series
        /// or rule.
        /// </summary>
        private ComboboxItem NoneSeriesItem = new ComboboxItem(Constants.NONE_SERIES_NAME, Constants.NONE_SERIES_ID);
        private int previousHsbCell = 1;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.ComboBox cbxFlowMultiplier;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.TextBox txtCellCount;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Button btnCellRemoveAll;
        private System.Windows.Forms.Button btnCellRemove;
        private System.Windows.Forms.Button btnCellAdd;
        /// <summary>
        /// Holds the 1-based position of the current cell within the group. BindData sets Minimum
        /// to 1 and Maximum to the group's cell count.
        /// </summary>
        private System.Windows.Forms.HScrollBar hsbCell;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.TextBox txtDsWSEL;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox txtDsIdx;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox txtHQCTLD;
        private System.Windows.Forms.TextBox txtDsRow;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox txtDsCol;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.TextBox txtDsDepth;
        private System.Windows.Forms.TextBox txtDsBottom;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.TextBox txtCellNum;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TextBox txtUsWSEL;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtHQCTLU;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.TextBox txtUsIdx;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TextBox txtUsRow;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtUsCol;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtUsDepth;
        private System.Windows.Forms.TextBox txtUsBottom;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox txtTableCount;
        private System.Windows.Forms.TextBox txtGroupCount;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.ComboBox cbxFlowControlType;
        private System.Windows.Forms.TextBox txtGroupName;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.GroupBox grpRatingTable;
        private System.Windows.Forms.Label lblEquation;
        private System.Windows.Forms.Button btnApplyAll;
        private System.Windows.Forms.Button btnRatingTableEdit;
        private System.Windows.Forms.ComboBox cbxTable;
        private System.Windows.Forms.TextBox txtHCTLDA;
        private System.Windows.Forms.TextBox txtHCTLUA;
        private System.Windows.Forms.Label lblHCTLDA;
        private System.Windows.Forms.Label lblHCTLUA;
        private System.Windows.Forms.TextBox txtAccel;
        private System.Windows.Forms.Label lblAccel;
        private System.Windows.Forms.GroupBox groupBoxHLE;
        private System.Windows.Forms.Label lblHeadLookupEquation2;
        private System.Windows.Forms.Label lblHeadLookupEquation1;
        private System.Windows.Forms.Label lblLowChordElevation;
        private System.Windows.Forms.TextBox txtMinimumNumberTimeStep;
        private System.Windows.Forms.TextBox txtLowChordElevation;
        private System.Windows.Forms.Button btnLowChordEAll;
        private System.Windows.Forms.Label lblMinimumNumberTimeStep;
        private System.Windows.Forms.ErrorProvider errorProviderBcStructure;
        private System.Windows.Forms.ToolTip toolTipBCStructure;
        private System.Windows.Forms.ComboBox cbxTimeControlOption;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.Button btnAllTimeCTLRules;
        private System.Windows.Forms.ComboBox cbxTimeControlRules;
        private System.Windows.Forms.Button btnInitTimeCTL;
        private System.Windows.Forms.Button btnEditRule;
        private System.Windows.Forms.Label lblTableCaption;
        private System.Windows.Forms.Button btnLocations;
        private System.Windows.Forms.Button btnAllTimeControl;
        private System.Windows.Forms.CheckBox chkStd_Masks;
        private System.Windows.Forms.Button btnUpdateAllCells;
        /// <summary>
        /// The constructor moves this box onto groupBoxHLE's location, so the two boxes share one
        /// place on the form.
        /// </summary>
        private System.Windows.Forms.GroupBox grpNavLockFlows;
        private System.Windows.Forms.TextBox txtFilling;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.TextBox txtTransit;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.TextBox txtQCTLMU;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.Button btnSet;
        #endregion

        #region events
        /// <summary>
        /// Raised at the end of ShowBoundaryCell when a cell is shown. The sender is the upstream
        /// grid Cell if it was found, otherwise the BcStructCell itself, and the EventArgs is null.
        /// </summary>
        public event System.EventHandler OnShowCell;
        #endregion

        #region propoerties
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
        public BcStructCell BcCell
        {
            get { return m_cell; }
            set { m_cell = value; }
        }
        public bool SeriesTotalOrNameChanged
        {
            get { return isSerialTotalOrNameChanged; }
        }
        #endregion

        #region constructors
        /// <summary>
        /// Builds the designer controls, then uses the icon associated with the running executable
        /// as the form icon.
        /// </summary>
        public frmBcStructure()
        {
            this.InitializeComponent();
            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
        }
        /// <summary>
        /// The order matters. BindData has to run before the clone, because m_group is only set
        /// inside BindData. The navigation-lock box is placed after binding, reusing the
        /// lookup-equation box's position.
        /// </summary>
        public frmBcStructure(Form parent, Model model, BoundaryGroup group, BcStructCell cell, bool addBCGrp = false)
            : this()
        {
            m_parent = parent;
            addBC = addBCGrp;
            BindData(model, group, cell);
            grpNavLockFlows.Location = groupBoxHLE.Location;
            bakGroup = BoundaryGroup.Clone(m_group);
        }
        #endregion

        #region eventhandle
        /// <summary>
        /// The dictionary's Add order is the order the combo shows. Other methods test
        /// SelectedIndex against 6 and 11, which match HeadLookupEquation and
        /// SendingReceivingNavigationLock in this order. Indexes 7 to 10 are the Houston and Uther
        /// equation types.
        /// </summary>
        private void BindFlowControlType()
        {
            Dictionary<FlowControlType, string> dic = new Dictionary<FlowControlType, string>();
            dic.Add(FlowControlType.UpstreamHeadWithLowChord, Utilities.GetDescription(FlowControlType.UpstreamHeadWithLowChord));
            dic.Add(FlowControlType.HeadDifferenceWithLowChord, Utilities.GetDescription(FlowControlType.HeadDifferenceWithLowChord));
            dic.Add(FlowControlType.UpstreamHeadTable, Utilities.GetDescription(FlowControlType.UpstreamHeadTable));
            dic.Add(FlowControlType.HeadDifferenceTable, Utilities.GetDescription(FlowControlType.HeadDifferenceTable));
            dic.Add(FlowControlType.UpstreamHeadWithAccelTable, Utilities.GetDescription(FlowControlType.UpstreamHeadWithAccelTable));
            dic.Add(FlowControlType.HeadDifferenceWithAccelTable, Utilities.GetDescription(FlowControlType.HeadDifferenceWithAccelTable));
            dic.Add(FlowControlType.HeadLookupEquation, Utilities.GetDescription(FlowControlType.HeadLookupEquation));
            dic.Add(FlowControlType.HoustonDWC_Weir_Opening_HU, Utilities.GetDescription(FlowControlType.HoustonDWC_Weir_Opening_HU));
            dic.Add(FlowControlType.HoustonDWC_Weir_Opening_HD, Utilities.GetDescription(FlowControlType.HoustonDWC_Weir_Opening_HD));
            dic.Add(FlowControlType.UtherVerticalOrificeFlow, Utilities.GetDescription(FlowControlType.UtherVerticalOrificeFlow));
            dic.Add(FlowControlType.UtherGateWithWeirEquation, Utilities.GetDescription(FlowControlType.UtherGateWithWeirEquation));
            dic.Add(FlowControlType.SendingReceivingNavigationLock, Utilities.GetDescription(FlowControlType.SendingReceivingNavigationLock));
            // A BindingSource over a dictionary yields KeyValuePair items. That is why
            // DisplayMember is "Value", ValueMember is "Key", and SetBoundaryFlowMultiplier casts
            // SelectedItem to KeyValuePair.
            cbxFlowControlType.DataSource = new BindingSource(dic, null);
            cbxFlowControlType.DisplayMember = "Value";
            cbxFlowControlType.ValueMember = "Key";
            // Preselects the group's stored flow-control type.
            cbxFlowControlType.SelectedValue = m_group.FlowControlType;
        }
        /// <summary>
        /// Fills the multiplier combo with None first. No selection is made here;
        /// SetBoundaryFlowMultiplier makes it.
        /// </summary>
        private void BindBoundaryFlowMultiplier()
        {
            Dictionary<BoundaryFlowMultiplier, string> dic = new Dictionary<BoundaryFlowMultiplier, string>();
            dic.Add(BoundaryFlowMultiplier.None, Utilities.GetDescription(BoundaryFlowMultiplier.None));
            dic.Add(BoundaryFlowMultiplier.InflowMultiplier, Utilities.GetDescription(BoundaryFlowMultiplier.InflowMultiplier));
            dic.Add(BoundaryFlowMultiplier.OutflowMultiplier, Utilities.GetDescription(BoundaryFlowMultiplier.OutflowMultiplier));
            dic.Add(BoundaryFlowMultiplier.FlowSplit, Utilities.GetDescription(BoundaryFlowMultiplier.FlowSplit));
            dic.Add(BoundaryFlowMultiplier.FlowNetMultiplier, Utilities.GetDescription(BoundaryFlowMultiplier.FlowNetMultiplier));
            cbxFlowMultiplier.DataSource = new BindingSource(dic, null);
            cbxFlowMultiplier.DisplayMember = "Value";
            cbxFlowMultiplier.ValueMember = "Key";
        }

        /// <summary>
        /// Enables either the flow multiplier or the time-control option, depending on the
        /// flow-control type, then selects the group's multiplier.
        /// </summary>
        private void SetBoundaryFlowMultiplier()
        {
            if (cbxFlowControlType.SelectedItem != null)
            {
                var item = (KeyValuePair<FlowControlType, string>)cbxFlowControlType.SelectedItem;
                // The four Houston/Uther equation types use time control instead of a flow
                // multiplier. Every other type gets the multiplier, and its time-control option is
                // reset to index 0.
                if (item.Key == FlowControlType.HoustonDWC_Weir_Opening_HU
                        || item.Key == FlowControlType.HoustonDWC_Weir_Opening_HD
                        || item.Key == FlowControlType.UtherVerticalOrificeFlow
                        || item.Key == FlowControlType.UtherGateWithWeirEquation
                    )
                {

                    cbxFlowMultiplier.Enabled = false;
                    cbxTimeControlOption.Enabled = true;
                }
                else
                {
                    cbxFlowMultiplier.Enabled = true;
                    cbxTimeControlOption.Enabled = false;
                    cbxTimeControlOption.SelectedIndex = 0;
                }
                // The index is read after the branch above. For the navigation lock, which falls
                // in the else branch, it is 0, and the next line replaces it with 4. Every other
                // type keeps whatever the branch left.
                var index = cbxTimeControlOption.SelectedIndex;
                cbxTimeControlOption.SelectedIndex = item.Key == FlowControlType.SendingReceivingNavigationLock ? 4 : index;
            }

            // None and any other value both end up selecting their own entry, since None was added
            // first and sits at index 0. For example, InflowMultiplier selects by value and lands
            // on index 1.
            if (m_group.FlowMultiplier != BoundaryFlowMultiplier.None)
            {
                cbxFlowMultiplier.SelectedValue = m_group.FlowMultiplier;
            }
            else
            {
                cbxFlowMultiplier.SelectedIndex = 0;
            }
        }
        /// <summary>
        /// Works out model, group and cell, positions the scrollbar on the cell, then fills every
        /// field.
        /// </summary>
        public void BindData(Model model, BoundaryGroup group, BcStructCell cell)
        {
            // Defaults so these four fields read "0" when no cell or flow table later overwrites
            // them.
            this.txtHCTLUA.Text = "0";
            this.txtHCTLDA.Text = "0";
            this.txtLowChordElevation.Text = "0";
            this.txtMinimumNumberTimeStep.Text = "0";
            // Precedence of the arguments. With a cell, the group falls back to cell.Group and the
            // model to the group's model. With only a group, the group's own model wins over the
            // argument. With only a model, its first structure group and that group's first cell
            // are used.
            if (cell != null)
            {
                m_cell = cell;
                m_group = (group ?? cell.Group);
                m_model = model ?? m_group.Model;
            }
            else if (group != null)
            {
                m_model   = group.Model == null ? model : group.Model;
                m_group   = group;
                m_cell    = (m_group != null && m_group.Cells.Count > 0) ? (BcStructCell)m_group.Cells[0] : null;
            }
            else if (model != null)
            {
                m_model = model;
                m_group = model.BcGroupStruct.Count > 0 ? model.BcGroupStruct[0] : null;
                m_cell = (m_group != null && m_group.Cells.Count > 0) ? (BcStructCell)m_group.Cells[0] : null;
            }

            // Finds the current cell's 1-based position by matching upstream I/J. Scroll is
            // detached so that setting Value from code does not run hsbCell_Scroll.
            for (int i = 0; i < m_group.Cells.Count; i++)
            {
                BcStructCell bcCell = (BcStructCell)m_group.Cells[i];
                if (m_cell != null && bcCell.IQCTLU == m_cell.IQCTLU && bcCell.JQCTLU == m_cell.JQCTLU)
                {
                    this.hsbCell.Scroll -= new System.Windows.Forms.ScrollEventHandler(this.hsbCell_Scroll);
                    this.hsbCell.Value = i + 1;
                    this.hsbCell.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hsbCell_Scroll);
                    break;
                }
            }

            // Everything below needs the model, including the flow-table count.
            if (m_model != null)
            {
                this.txtGroupCount.Text = m_model.BcGroupStruct.Count.ToString();
                BindFlowControlType();
                BindBoundaryFlowMultiplier();
                SetBoundaryFlowMultiplier();

                
                this.txtGroupName.Text = m_group.Name;
                // Shows 0 for a group with no cells, otherwise the scrollbar position set by the
                // loop above.
                this.txtCellNum.Text = string.Format("{0}", m_group.Cells.Count > 0 ? this.hsbCell.Value : 0);
                ShowBoundaryGroup();
                ShowBoundaryCell();

                // The bounds are applied after ShowBoundaryCell, so a group of 4 cells gives
                // positions 1 to 4.
                this.hsbCell.Minimum = 1;
                this.hsbCell.Maximum = m_group.Cells.Count;

                // Runs after ShowBoundaryCell, so this text is what finally shows. Any index above
                // 6, the last five types including the navigation lock, gives "Equation:".
                lblEquation.Text = cbxFlowControlType.SelectedIndex > 6 ? "Equation:" : "Table:";
                this.chkStd_Masks.Checked = m_group.UseDefaultMasks;
            }
        }

        /// <summary>
        /// Rebinds the time-control option list and sets the table caption.
        /// </summary>
        private void bindTimeControl()
        {
            // Rebinding the DataSource changes the selection, so the handler is detached for that
            // step. It is attached again before the cell's Control.Type is selected, so that
            // selection can raise it.
            cbxTimeControlOption.SelectedIndexChanged -= new System.EventHandler(cbxTimeControl_SelectedIndexChanged);
            cbxTimeControlOption.DataSource = Utilities.GetDescriptionOfType(typeof(ControlType));
            cbxTimeControlOption.SelectedIndexChanged += new System.EventHandler(cbxTimeControl_SelectedIndexChanged);
            if (m_cell != null)
            {
                cbxTimeControlOption.SelectedIndex = m_cell.Control.Type;
            }

            // The Locations button shows only for options 2 and 3, the options whose list
            // BindQCRuleOrSeries fills from QCTRULES.
            btnLocations.Visible = cbxTimeControlOption.SelectedIndex == 2
                || cbxTimeControlOption.SelectedIndex == 3;
            changeTimeControl();

            // The navigation-lock type always captions "Table:". For any option other than 0 or 1,
            // the caption keeps its previous text.
            if (cbxFlowControlType.SelectedIndex == 11)
            {
                lblTableCaption.Text = "Table:";
            }
            else if (cbxTimeControlOption.SelectedIndex == 0)
            {
                lblTableCaption.Text = "Control Rules:";
            }
            else if (cbxTimeControlOption.SelectedIndex == 1)
            {
                lblTableCaption.Text = "Table:";
            }
            
        }

        private void btnEditSeries_Click(object sender, EventArgs e)
        {
        }

        #endregion

        
        /// <summary>
        /// Shows the group name, its cell count and the model's flow-table count. It does nothing
        /// when there is no group.
        /// </summary>
        private void ShowBoundaryGroup()
        {
            if (m_group != null)
            {
                this.txtGroupName.Text = m_group.Name;
                this.txtCellCount.Text = m_group.Cells.Count.ToString();
                this.txtTableCount.Text = m_model.FLOWTABLE.Count.ToString();
            }
        }

        /// <summary>
        /// Clears all cell fields, then, if there is a current cell, refills them from the upstream
        /// and downstream grid cells and the cell's settings. With no cell the fields stay blank.
        /// updateHSBCell is passed on to SetHSBCellValue.
        /// </summary>
        private void ShowBoundaryCell(bool updateHSBCell=true)
        {
            isLoading = true;

            this.txtUsIdx.Text = "";
            this.txtUsRow.Text = "";
            this.txtUsCol.Text = "";
            this.txtUsWSEL.Text = "";
            this.txtUsDepth.Text = "";
            this.txtUsBottom.Text = "";

            this.txtDsIdx.Text = "";
            this.txtDsRow.Text = "";
            this.txtDsCol.Text = "";
            this.txtDsWSEL.Text = "";
            this.txtDsDepth.Text = "";
            this.txtDsBottom.Text = "";

            this.txtHQCTLU.Text = string.Empty;
            this.txtQCTLMU.Text = string.Empty;
            this.txtHQCTLD.Text = string.Empty;
            if (m_cell != null)
            {
                object obj = m_cell;
                // Plain formatting as a fallback. The "F4" form below replaces it only when the
                // matching grid cell is found.
                this.txtHQCTLU.Text = m_cell.HQCTLU.ToString();
                this.txtHQCTLD.Text = m_cell.HQCTLD.ToString();

                if (m_model != null)
                {
                    // Grid lookup by the upstream I/J. A null result leaves the upstream fields
                    // blank.
                    Cell cell = m_model.Grid.Cell(m_cell.IQCTLU, m_cell.JQCTLU);
                    if (cell != null)
                    {
                        // ID is shown plus one, so grid ID 0 is displayed as 1.
                        this.txtUsIdx.Text = (cell.ID + 1).ToString();
                        this.txtUsRow.Text = cell.Row.ToString();
                        this.txtUsCol.Text = cell.Col.ToString();
                        // The water surface is bottom plus depth. For example, BELV 10.5 and depth
                        // 2.25 display as "12.750".
                        this.txtUsWSEL.Text = String.Format("{0:F3}", cell.BELV + cell.Depth);
                        this.txtUsDepth.Text = cell.Depth.ToString("F3");
                        this.txtUsBottom.Text = cell.BELV.ToString("F3");
                        this.txtHQCTLU.Text = m_cell.HQCTLU.ToString("F4");
                        // The equation types at indexes 7 to 10 store their factor in HS_FACTOR.
                        // The navigation lock and the table types show QCTLMU.
                        if (cbxFlowControlType.SelectedIndex > 6 && cbxFlowControlType.SelectedIndex != 11)
                        {
                            this.txtQCTLMU.Text = m_cell.HS_FACTOR.ToString("g6");
                        }
                        else
                        {
                            this.txtQCTLMU.Text = m_cell.QCTLMU.ToString("g6");
                        }
                        // Makes the upstream grid cell the sender of OnShowCell.
                        obj = cell;
                    }

                    cell = m_model.Grid.Cell(m_cell.IQCTLD, m_cell.JQCTLD);
                    if (cell != null)
                    {
                        this.txtDsIdx.Text = (cell.ID + 1).ToString();
                        this.txtDsRow.Text = cell.Row.ToString();
                        this.txtDsCol.Text = cell.Col.ToString();
                        this.txtDsWSEL.Text = String.Format("{0:F3}", cell.BELV + cell.Depth);
                        this.txtDsDepth.Text = cell.Depth.ToString("F3");
                        this.txtDsBottom.Text = cell.BELV.ToString("F3");
                        this.txtHQCTLD.Text = m_cell.HQCTLD.ToString("F4");
                    }

                    // Must come before BindQCRuleOrSeries, which branches on the option selected
                    // here.
                    bindTimeControl();
                    BindQCRuleOrSeries();
                    if (cbxFlowControlType.SelectedIndex > 6 && cbxFlowControlType.SelectedIndex != 11)
                    {
                        lblEquation.Text = "Equation:";                        
                    }
                    else
                    {
                        lblEquation.Text = "Table:";
                        // The HCTLUA/HCTLDA fields are not cleared in this method. When no table
                        // applies they keep their earlier text: "0" from BindData, or the previous
                        // cell's values.
                        if (m_model.FLOWTABLE.Count > 0)
                        {
                            LookupTableDataSeries table = null;
                            // NQCTLQ is a 1-based table number. For example, 3 with five tables
                            // reads FLOWTABLE[2]. A value of 0, or one above the count, picks no
                            // table.
                            var tablenum = m_cell.NQCTLQ;

                            if (m_model.FLOWTABLE.Count > 0 && tablenum > 0 && tablenum <= m_model.FLOWTABLE.Count)
                            {
                                table = m_model.FLOWTABLE[tablenum - 1];
                                
                            }

                            if (table != null)
                            {
                                this.txtHCTLUA.Text = table.HCTLUA.ToString();

                                this.txtHCTLDA.Text = table.HCTLDA.ToString();
                            }
                        }
                    }

                    this.txtLowChordElevation.Text = m_cell.BQCLCE.ToString();
                    this.txtMinimumNumberTimeStep.Text = m_cell.NQCMINS.ToString();

                    // Runs only when there is a model, after all fields are filled.
                    SetHSBCellValue(updateHSBCell);
                }
                if (OnShowCell != null)
                {
                    OnShowCell(obj, null);
                }
            }
            isLoading = false;
        }

        /// <summary>
        /// Recomputes the current cell's 1-based scrollbar position and updates the cell-number
        /// field. ValueChanged is detached throughout, so hsbCell_ValueChanged does not run for
        /// this change.
        /// </summary>
        private void SetHSBCellValue(bool updateHSBCell)
        {
            this.hsbCell.ValueChanged -= new System.EventHandler(this.hsbCell_ValueChanged);
            int idx = -1;

            for (int i = 0; i < m_group.Cells.Count; i++)
            {
                BcStructCell bcCell = (BcStructCell)m_group.Cells[i];
                // Matches first on the upstream I/J, then on the downstream I/J, skipping zero
                // coordinates. For example, a current cell that is the group's third entry gives
                // 3.
                if (m_cell != null && bcCell != null && bcCell.IQCTLU != 0 && m_cell.JQCTLU != 0 && bcCell.IQCTLU == m_cell.IQCTLU && bcCell.JQCTLU == m_cell.JQCTLU)
                {
                    idx = i + 1;
                    break;
                }
                else if (bcCell != null && bcCell != null && bcCell.IQCTLD != 0 && m_cell.JQCTLD != 0 && bcCell.IQCTLD == m_cell.IQCTLD && bcCell.JQCTLD == m_cell.JQCTLD)
                {
                    idx = i + 1;
                    break;
                }
            }
            // If no match is found, or updateHSBCell is false, the scrollbar keeps its value. The
            // text below still shows that value.
            if (idx != -1 && updateHSBCell)
            {
                this.hsbCell.Value = idx;
            }

            this.txtCellNum.Text = string.Format("{0}", this.hsbCell.Value);
            this.hsbCell.ValueChanged += new System.EventHandler(this.hsbCell_ValueChanged);
        }

        /// <summary>
        /// Fills the rule/series combo for the selected time-control option and preselects the
        /// cell's Control.Idx. Options 1 and 4 list QCTLSER series, valued by ID. Options 2 and 3
        /// list QCTRULES, valued by name. For any other option the combo is left as it was.
        /// </summary>
        private void BindQCRuleOrSeries()
        {
            if (cbxTimeControlOption.SelectedIndex == 1 ||
                cbxTimeControlOption.SelectedIndex == 4)
            {
                cbxTimeControlRules.Items.Clear();
                //add None Item
                cbxTimeControlRules.Items.Add(NoneSeriesItem);
                foreach (ControlDataSeries ds in m_model.QCTLSER)
                {
                    ComboboxItem item = new ComboboxItem();
                    item.Text = ds.Name;
                    item.Value = ds.ID;
                    this.cbxTimeControlRules.Items.Add(item);
                }

                // The selection is made with SelectedIndexChanged detached, so filling the combo
                // does not run cbxTimeCTL_SelectedIndexChanged.
                if (m_cell != null && Utilities.IsBetween(m_cell.Control.Idx, 0, m_model.QCTLSER.Count))
                {
                    this.cbxTimeControlRules.SelectedIndexChanged -= new EventHandler(cbxTimeCTL_SelectedIndexChanged);
                    cbxTimeControlRules.SelectedIndex = m_cell.Control.Idx;
                    this.cbxTimeControlRules.SelectedIndexChanged += new EventHandler(cbxTimeCTL_SelectedIndexChanged);
                }
            }
            else if (cbxTimeControlOption.SelectedIndex == 3 ||
                     cbxTimeControlOption.SelectedIndex == 2)
            {
                // QCTRULES may be null. In that case only the None item is listed and no selection
                // is made.
                List<ControlRules> list = m_model.QCTRULES;
                cbxTimeControlRules.Items.Clear();
                //add None Item
                cbxTimeControlRules.Items.Add(NoneSeriesItem);
                if (list != null)
                {
                    foreach (ControlRules r in list)
                    {
                        ComboboxItem item = new ComboboxItem();
                        item.Text = r.Name;
                        item.Value = r.Name;
                        this.cbxTimeControlRules.Items.Add(item);
                    }
                }

                if (m_cell != null && list != null && Utilities.IsBetween(m_cell.Control.Idx, 0, list.Count))
                {
                    this.cbxTimeControlRules.SelectedIndexChanged -= new EventHandler(cbxTimeCTL_SelectedIndexChanged);
                    cbxTimeControlRules.SelectedIndex = m_cell.Control.Idx;
                    this.cbxTimeControlRules.SelectedIndexChanged += new EventHandler(cbxTimeCTL_SelectedIndexChanged);
                }
            }



        }
    }
}
