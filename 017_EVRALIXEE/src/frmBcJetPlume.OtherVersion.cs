/*
 * Edits a group of jet/plume boundary cells in a dialog. BindData picks the model, group and
 * current cell from whichever argument is given, fills the option combos and concentration grids,
 * then ShowBoundaryGroup and ShowBoundaryCell copy values from m_group and m_cell into the
 * controls. Moving to another cell through hsbCell, txtCellNum, Add or Remove first calls
 * UpdateCell, which validates the text boxes and writes them back into the cell being left, and
 * only then switches m_cell. OK copies the group-wide settings to every cell, saves the current
 * cell, pushes both concentration grids into the group and calls UpdateBC, while Cancel puts the
 * bakGroup object back into the model's jet group list. The hsbCell ValueChanged handler is
 * detached around value changes made in code, so those changes do not save and reload a cell a
 * second time.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Common;

namespace EVRALIX.EE
{
    /// <summary>
    /// Displays the jet/plume boundary properties for editing.
    /// </summary>
    public partial class frmBcJetPlume : EVRALIX.Common.frmBase
    {
        #region Member Vars

        /// <summary>
        /// Represents the parent form
        /// </summary>
        protected Form m_parent = null;

        /// <summary>
        /// Represents the datamodel
        /// </summary>
        protected Model m_model = null;


        /// <summary>
        /// The boundary condition group to display 
        /// </summary>
        protected EVRALIX.EFDC.BoundaryConditions.BoundaryGroup m_group = null;

        /// <summary>
        /// The boundary cell to display
        /// </summary>
        protected EVRALIX.EFDC.BoundaryConditions.BcJetPlumeCell m_cell = null;

        /// <summary>
        /// Editing combo box of the Data Series column. comboBox_SelectedIndexChanged sets it and
        /// dgvVariable_CellEndEdit reads it once, copying its SelectedIndex into the grid cell's
        /// Tag and then setting it back to null. It stays null when an edit ends without a
        /// selection change, so no Tag is written in that case.
        /// </summary>
        private ComboBox m_cbx;

        /// <summary>
        /// Represent the selected variable combobox item
        /// </summary>
        protected System.Windows.Forms.ComboBox cbxVariable = null;

        /// <summary>
        /// Whether the data input are valid. If not valid, then don't save the boundary
        /// </summary>
        protected bool isValidData = false;


        /// <summary>
        /// Does any change happened that may affect other bounday edit window or the boundary groupset
        /// </summary>
        private bool isSerialTotalOrNameChanged = false;

        /// <summary>
        /// Set from the constructor's addBCGrp flag. When true, btnCancel_Click removes the group
        /// whose ID matches m_group from model.BcGroupJet before its restore loop runs.
        /// </summary>
        private bool addBC = false;
        /// <summary>
        /// Object returned by BoundaryGroup.Clone for m_group at the end of the constructor.
        /// btnCancel_Click stores it in model.BcGroupJet at the position of the group with the same
        /// ID.
        /// </summary>
        private BoundaryGroup bakGroup;
        #endregion

        #region Public Methods and Properties

        /// <summary>
        /// Series total or name was changed
        /// </summary>
        public bool SeriesTotalOrNameChanged { get { return isSerialTotalOrNameChanged; } }


        #endregion
        /// <summary>
        /// Represents the NONE time series option
        /// </summary>
        EVRALIX.Common.ComboboxItem NoneSeriesItem = new EVRALIX.Common.ComboboxItem(EFDC.Constants.NONE_SERIES_NAME, EFDC.Constants.NONE_SERIES_ID);
        
        #region Constructor.Methods and Functions
        /// <summary>
        /// Initializes a new instance of the <see cref="frmBcJetPlume"/> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="model">The model.</param>
        /// <param name="group">The group.</param>
        /// <param name="cell">The cell.</param>
        public frmBcJetPlume(Form parent, EVRALIX.EFDC.Model model, EVRALIX.EFDC.BoundaryConditions.BoundaryGroup group, EVRALIX.EFDC.BoundaryConditions.BcJetPlumeCell cell = null, bool addBCGrp = false)
        {
            // This call is required by the designer.
            InitializeComponent();


            //Icon
            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(System.Windows.Forms.Application.ExecutablePath);
            // The parent is the owner passed to the series editors and the total-flow dialog, and
            // it is used to centre that dialog.
            m_parent = parent;
            this.addBC = addBCGrp;
            // Must run before the clone below, because BindData is what sets m_group.
            // ShowBoundaryCell, reached from here, can already write PrimaryId and Primary into
            // the current cell before the snapshot is taken.
            this.BindData(model, group, cell);

            // The snapshot is taken after binding, so it reflects the group as BindData left it.
            // When no group was resolved, m_group is null at this point.
            bakGroup = BoundaryGroup.Clone(this.m_group);
        }

        /// <summary>
        /// Binds the specified model.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="group">The group.</param>
        /// <param name="cell">The cell.</param>
        public void BindData(EVRALIX.EFDC.Model model, EVRALIX.EFDC.BoundaryConditions.BoundaryGroup group, EVRALIX.EFDC.BoundaryConditions.BcJetPlumeCell cell)
        {
            // A cell wins over a group, and a group wins over the model. With a cell, the group
            // falls back to cell.Group and the model is read from that group, so the model
            // argument is not used on this path.
            if (cell != null)
            {
                this.m_cell = cell;
                this.m_group = group == null ? cell.Group : group;
                this.m_model = m_group.Model;
            }
            else if (group != null)
            {
                // The group's own Model is preferred. The model argument is used only when the
                // group has none.
                this.m_model = group.Model == null ? model : group.Model;
                this.m_group = group;

                // The first cell becomes current. A group with no cells leaves m_cell null, and
                // the cell boxes stay empty.
                this.m_cell = this.m_group != null && this.m_group.Cells.Count > 0 ? (BcJetPlumeCell)(this.m_group.Cells[0]) : null;
            }
            else if (model != null)
            {
                this.m_model = model;
                // With only a model, the first jet/plume group is edited, or none when BcGroupJet
                // is empty.
                this.m_group = model.BcGroupJet.Count > 0 ? model.BcGroupJet[0] : null;

                this.m_cell = this.m_group != null && this.m_group.Cells.Count > 0 ? (BcJetPlumeCell)(this.m_group.Cells[0]) : null;
            }

            // Get the flow series and W/R series count.
            if ( m_model!=null)
            {
                // NQSER is displayed as the flow series count, while the flow combo box is filled
                // from the QSER list.
                this.txtFlowSeriesCount.Text = this.m_model.NQSER.ToString();
                // Totals the five group lists of the model. For example, 2 flow, 1 jet, 0 level, 0
                // structure and 3 withdrawal/return groups give 6.
                this.txtGroupCount.Text = string.Format("{0}", this.m_model.BcGroupFlow.Count + this.m_model.BcGroupJet.Count + this.m_model.BcGroupLevel.Count + this.m_model.BcGroupStruct.Count + this.m_model.BcGroupWR.Count);
                this.txtWRSeriesCount.Text = m_model.QWRSR.Count.ToString();

                // m_group is dereferenced here and throughout this block, so a model without a
                // resolved group must not reach it.
                this.txtGroupName.Text = m_group.Name;

               
                //Bind the jet/plume type
                BindJetPlumeType();

                //Setting entrainment and diagnostics options
                BindEntrainmentOpt();
                // The option combos are bound before ShowBoundaryCell, because ShowBoundaryCell
                // reads cbxControlType.SelectedIndex to decide which series combo to enable.
                BindEntrainmentStop();
                BindDiagnostics();

                //Bind the variable data grid header
                dgvVariable.RowHeadersVisible = false;
                // Row headers are hidden in both grids. The Data Series column is widened to 180
                // only if the grid already has a second column.
                dgvConst.RowHeadersVisible = false;
                
                if (dgvVariable.ColumnCount > 1) {
                    dgvVariable.Columns[1].Width = 180;
                }

                //Add a list of variable to represent all the constituent
                if (m_cell != null)
                {
                    // Both grids are filled only when there is a current cell. The time-varying
                    // grid is filled from the cell's ICSER array, and the constant grid from the
                    // cell with the false flag; ForcingApproach passes true instead.
                    EE_BoundaryDataEdit.BindDataVaryingConcentration(m_model, this.dgvVariable, this.m_cell.ICSER, 0);
                    EE_BoundaryDataEdit.BindConstantConcentration(m_model, group, this.m_cell, this.dgvConst, false);
                }


                // Group fields are shown before the cell. ShowBoundaryCell then positions hsbCell
                // through SetHSBCellValue while Minimum and Maximum still hold the values they had
                // before the lines below.
                ShowBoundaryGroup();
                //Show the Qser data
                ShowBoundaryCell();



                // Shows hsbCell.Value as it is before the range is set.
                this.txtCellNum.Text = string.Format("{0}", this.hsbCell.Value);
                this.hsbCell.Minimum = 1;
                // With LargeChange set to 1, the user can reach every value from 1 to Maximum. A
                // group of 3 cells therefore gives positions 1, 2 and 3, which
                // hsbCell_ValueChanged maps to Cells[Value - 1].
                this.hsbCell.Maximum = m_group.Cells.Count;
            }
        }
        /// <summary>
        /// Enables the cell index controls.
        /// </summary>
        /// <param name="enable">if set to <c>true</c> [enable].</param>
        private void EnableCellIdxControls(bool enable)
        {
            // The three discharge and four withdrawal index boxes are switched together. Callers
            // pass false when the group has no cells, so indices cannot be typed while there is no
            // cell to receive them.
            this.txtDN_Ldx.Enabled = enable;
            this.txtDN_Col.Enabled = enable;
            this.txtDN_Row.Enabled = enable;


            this.txtUP_Ldx.Enabled = enable;
            this.txtUP_Col.Enabled = enable;
            this.txtUP_Row.Enabled = enable;
            this.txtUP_K.Enabled = enable;

        }
        /// <summary>
        /// Binds the type of the jet plume.
        /// </summary>
        private void BindJetPlumeType()
        {
            // Entries go in the order Bypass, QSER, W/R. Combo positions 0, 1 and 2 therefore
            // correspond to the ICAL values written in btnOK_Click and to the position-2 test that
            // enables the W/R controls.
            var dict = new Dictionary<JetPlumeType, string>();
            dict.Add(JetPlumeType.BypassJPCal, Utilities.GetDescription<JetPlumeType>(JetPlumeType.BypassJPCal));
            dict.Add(JetPlumeType.QSERSeriesJPCal, Utilities.GetDescription<JetPlumeType>(JetPlumeType.QSERSeriesJPCal));
            dict.Add(JetPlumeType.WRSeriesJPCal, Utilities.GetDescription<JetPlumeType>(JetPlumeType.WRSeriesJPCal));
            // A BindingSource over a dictionary lists KeyValuePair items. DisplayMember Value
            // shows the description text and ValueMember Key gives the enum, which btnOK_Click
            // recovers by casting SelectedItem.
            this.cbxControlType.DataSource = new System.Windows.Forms.BindingSource(dict, null);
            this.cbxControlType.DisplayMember = "Value";
            this.cbxControlType.ValueMember = "Key";
            this.cbxControlType.SelectedIndex = 0;
            if (m_cell != null)
            {
                // The cell's ICAL is used directly as the combo position, so it must lie between 0
                // and 2.
                this.cbxControlType.SelectedIndex = this.m_cell.ICAL;
            }
        }

        /// <summary>
        /// Binds the entrainment calculation options.
        /// </summary>
        private void BindEntrainmentOpt()
        {
            // Two entries, JetPlume at position 0 and FCB at position 1. These match the ISENT
            // values 0 and 1 that UpdateCell derives from the displayed text.
            var collection = new Dictionary<EntrainmentOption, string>();
            collection.Add(EntrainmentOption.JetPlume, Utilities.GetDescription<EntrainmentOption>(EntrainmentOption.JetPlume));
            collection.Add(EntrainmentOption.FCB, Utilities.GetDescription<EntrainmentOption>(EntrainmentOption.FCB));
            this.cbxEntraimentOption.DataSource = new System.Windows.Forms.BindingSource(collection, null);
            this.cbxEntraimentOption.DisplayMember = "Value";
            this.cbxEntraimentOption.ValueMember = "Key";
            if (m_cell != null)
            {
                // ISENT selects the position directly. Without a current cell, the selection made
                // by data binding stays.
                this.cbxEntraimentOption.SelectedIndex = m_cell.ISENT;
            }

        }
        /// <summary>
        /// Three entries in the order Never, WithDownWellingVelocity, CeaseDirectlyAfter. Positions
        /// 0, 1 and 2 therefore line up with the ISTJP values set in UpdateCell and with the index
        /// copied in btnOK_Click.
        /// </summary>
        private void BindEntrainmentStop()
        {
            var collection = new Dictionary<EntrainmentStop, string>();

            collection.Add(EntrainmentStop.Never, Utilities.GetDescription<EntrainmentStop>(EntrainmentStop.Never));
            collection.Add(EntrainmentStop.WithDownWellingVelocity, Utilities.GetDescription<EntrainmentStop>(EntrainmentStop.WithDownWellingVelocity));
            collection.Add(EntrainmentStop.CeaseDirectlyAfter, Utilities.GetDescription<EntrainmentStop>(EntrainmentStop.CeaseDirectlyAfter));


            this.cbxEntraimentStop.DataSource = new System.Windows.Forms.BindingSource(collection, null);
            this.cbxEntraimentStop.DisplayMember = "Value";
            this.cbxEntraimentStop.ValueMember = "Key";
            if (m_cell != null)
            {
                // ISTJP selects the position directly and must be between 0 and 2.
                this.cbxEntraimentStop.SelectedIndex = m_cell.ISTJP;
            }
        }

        /// <summary>
        /// The combo has three fixed items. An IOUTJP of 3 or more leaves the current selection as
        /// it is, which on a fresh form is no selection, so SelectedIndex later reads -1.
        /// </summary>
        private void BindDiagnostics()
        {
            if (m_cell != null)
            {
                if (m_cell.IOUTJP < 3)
                {
                    this.cbxDiagnostics.SelectedIndex = m_cell.IOUTJP;
                }
            }
        }

        /// <summary>
        /// Checks to see if the cell is already in the group. 
        /// </summary>
        /// <param name="IQJP"></param>
        /// <param name="JQJP"></param>
        /// <param name="IUPJP"></param>
        /// <param name="JUPJP"></param>
        /// <returns></returns>
        private bool CheckCellExistInGroup(int IQJP, int JQJP, int IUPJP, int JUPJP)
        {
            // Returns true when a scanned cell has the same discharge pair and the same withdrawal
            // pair. All four values must match, so a cell that shares only its discharge cell with
            // another is not reported.
            if (m_group.Cells.Count > 0)
            {

                for (int i = 0; i < m_group.Cells.Count - 1; i++)
                {
                    var cell = m_group.Cells[i] as BcJetPlumeCell;
                    if (IQJP == cell.IQJP && JQJP == cell.JQJP && IUPJP == cell.IUPJP && JUPJP == cell.JUPJP)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Shows the data from the JETPLUME cell object to the forms controls
        /// </summary>
        private void ShowBoundaryCell()
        {
            // Index boxes are enabled only while the group has cells. After the last cell is
            // removed, this call disables them even though m_cell is null.
            EnableCellIdxControls(m_group.Cells.Count != 0);

            if (m_cell != null)
            {
                // Sender for OnShowCell. It starts as the boundary cell and is replaced by the
                // discharge grid cell when that cell is found.
                object baseObject = m_cell;

                //Cell info
                //Diffuser port settings
                this.txtPortTotal.Text = this.m_cell.NPORT.ToString();

                // Values are written with the current culture's ToString, and CheckValidData
                // parses them back with double.TryParse in the same culture.
                this.txtDiameter.Text = this.m_cell.DJET.ToString();

                this.txtX.Text = m_cell.XJET.ToString();
                this.txtY.Text = m_cell.YJET.ToString();
                this.txtElevation.Text = m_cell.ZJET.ToString();
                this.txtVerticalAngle.Text = m_cell.PHJET.ToString();
                this.txtHorizontalAngle.Text = m_cell.THJET.ToString();

                this.txtConstFlow.Text = m_cell.QQJP.ToString();

                // NJEL and NJPMX are shown from the current cell, but btnOK_Click and
                // btnUpdateAllCells_Click write these box values into every cell of the group.
                this.txtElement.Text = m_cell.NJEL.ToString();
                this.txtIteration.Text = m_cell.NJPMX.ToString();

                if (m_model != null && m_cell != null)
                {
                    // The discharge cell is looked up by the cell's IQJP and JQJP. The L box shows
                    // ID + 1, so an ID of 41 appears as 42, and txtUsIdx_Leave subtracts the 1
                    // again before its lookup.
                    Cell cell = m_model.Grid.Cell(m_cell.IQJP, m_cell.JQJP);


                    if (cell != null)
                    {
                        this.txtDN_Ldx.Text = (cell.ID + 1).ToString();
                        this.txtDN_Row.Text = cell.Row.ToString();
                        this.txtDN_Col.Text = cell.Col.ToString();
                        // Depth and bottom are shown with three decimals, so 2.5 shows as 2.500.
                        this.txtUsDepth.Text = cell.Depth.ToString("F3");
                        this.txtUsBottom.Text = cell.BELV.ToString("F3");
                        baseObject = cell;
                    }
                    else
                    {
                        // No grid cell exists at those indices, so the discharge boxes are cleared
                        // rather than left showing the previous cell.
                        this.txtDN_Ldx.Text = "";
                        this.txtDN_Row.Text = "";
                        this.txtDN_Col.Text = "";
                        this.txtUsDepth.Text = "";
                        this.txtUsBottom.Text = "";
                    }

                }

                if (m_model != null && m_cell != null)
                {
                    // The withdrawal cell is looked up by IUPJP and JUPJP. The K box is filled
                    // from the boundary cell's KUPJP, not from the grid cell.
                    Cell cell = m_model.Grid.Cell(m_cell.IUPJP, m_cell.JUPJP);
                    if (cell != null)
                    {
                        this.txtUP_Ldx.Text = (cell.ID + 1).ToString();
                        this.txtUP_Row.Text = cell.Row.ToString();
                        this.txtUP_Col.Text = cell.Col.ToString();
                        this.txtUP_K.Text = m_cell.KUPJP.ToString();
                        this.txtDsDepth.Text = cell.Depth.ToString("F3");
                        this.txtDsBottom.Text = cell.BELV.ToString("F3");
                    }
                    else
                    {
                        this.txtUP_Ldx.Text = "";
                        this.txtUP_Row.Text = "";
                        this.txtUP_Col.Text = "";
                        this.txtUP_K.Text = "";
                        this.txtDsDepth.Text = "";
                        this.txtDsBottom.Text = "";
                    }

                    // Both series combos are rebuilt on each show so that series added or renamed
                    // in the editors appear. Rebuilding clears the selection, which the blocks
                    // below restore.
                    BindFlowSeriesCombobox();
                    BindWRSeriesCombobox();

                    // Position 2 of cbxControlType is the W/R type. It disables the flow series
                    // combo and enables the W/R combo and its Edit button, while the flow Edit
                    // button is enabled in every case here.
                    this.cbxFlowSeries.Enabled = this.cbxControlType.SelectedIndex != 2;
                    this.btnEditFlowSeries.Enabled = true;

                    this.cbxWRSeries.Enabled = this.cbxControlType.SelectedIndex == 2;
                    this.btnEditWRSeries.Enabled = this.cbxControlType.SelectedIndex == 2;

                    //Flow series
                    if (this.cbxFlowSeries.Enabled && m_cell.NQSERJP > -1 && this.cbxFlowSeries.Items.Count > 0)
                    {
                        // NQSERJP is used as the combo position: 0 is the NONE item and n is
                        // QSER[n-1], so NQSERJP 2 selects the second flow series. It must be below
                        // the item count, or setting SelectedIndex throws.
                        this.cbxFlowSeries.SelectedIndex = m_cell.NQSERJP;
                        // Showing a cell also writes into it. PrimaryId is set from NQSERJP, and
                        // Primary becomes the first QSER entry whose Name equals the selected
                        // text, or null for NONE or when no name matches.
                        m_cell.PrimaryId = m_cell.NQSERJP;
                        if (this.cbxFlowSeries.SelectedIndex != 0)
                            m_cell.Primary = m_model.QSER.Find(x => x.Name.Equals(this.cbxFlowSeries.Text));
                        else m_cell.Primary = null;
                    }
                    //withdrawal/return series
                    if (this.cbxWRSeries.Enabled && m_cell.NQWRSERJP > -1 && this.cbxWRSeries.Items.Count > 0)
                    {
                        // Same mapping for the W/R combo: NQWRSERJP is the position, 0 is NONE and
                        // n is QWRSR[n-1]. SecondaryId and Secondary are updated in the cell in
                        // the same way.
                        this.cbxWRSeries.SelectedIndex = m_cell.NQWRSERJP;
                        m_cell.SecondaryId = m_cell.NQWRSERJP;

                        if (this.cbxWRSeries.SelectedIndex != 0)
                            m_cell.Secondary = m_model.QWRSR.Find(x => x.Name.Equals(this.cbxWRSeries.Text));
                        else m_cell.Secondary = null;
                    }

                    // This call sits inside the model block, so hsbCell is repositioned only when
                    // a model is present.
                    SetHSBCellValue();
                }

                // Subscribers receive the discharge grid cell as sender, or the boundary cell when
                // the discharge cell was not found, along with null event arguments.
                if (OnShowCell != null)
                    OnShowCell(baseObject, null);
            }
        }

        /// <summary>
        /// locates the global cell index.
        /// </summary>
        /// <returns></returns>
        private int FindJetPlumeCellIndex()
        {
            // Walks the jet groups until one has the same Name as m_group and returns temp plus
            // the scroll position. temp is the Cells.Count of the group visited just before the
            // match, and 0 is returned when no name matches. For example, if m_group is the second
            // group and the first has 3 cells, position 2 gives 5.
            int temp = 0;
            int index = 0;
            for (int i = 0; i < m_model.BcGroupJet.Count; i++)
            {
                if (m_group.Name.Equals(m_model.BcGroupJet[i].Name))
                {
                    index = temp + hsbCell.Value;
                    break;
                }

                temp = m_model.BcGroupJet[i].Cells.Count;
            }

            return index;
        }



        /// <summary>
        /// Adjusts the horizontal scroll bar's value to reflects the cell ID.
        /// </summary>
        private void SetHSBCellValue()
        {
            // Detached while the position is set from code. Otherwise hsbCell_ValueChanged would
            // run UpdateCell, switch m_cell and call ShowBoundaryCell, which re-enters this
            // method.
            hsbCell.ValueChanged -= hsbCell_ValueChanged;
            // curIndex is a 1-based position in m_group.Cells, and it stays -1 while nothing has
            // matched.
            int curIndex = -1;
            for (int i = 0; i < m_group.Cells.Count; i++)
            {
                // First pass looks for the cell whose ID equals the value from
                // FindJetPlumeCellIndex. That value is recomputed on each iteration but reads the
                // same scroll position throughout.
                if (((BcJetPlumeCell)m_group.Cells[i]).ID == FindJetPlumeCellIndex())
                {
                    curIndex = i + 1;
                    break;
                }
            }

            // The fallback pass compares m_cell with each cell by withdrawal and discharge
            // indices, KUPJP and ID. It requires nonzero withdrawal indices, so cells without them
            // are not matched here.
            if (curIndex == -1)
            {
                for (int i = 0; i < m_group.Cells.Count; i++)
                {
                    BcJetPlumeCell cell = (BcJetPlumeCell)m_group.Cells[i];

                    if (m_cell != null &&
                        cell.IUPJP != 0 && m_cell.JUPJP != 0 && cell.IUPJP == m_cell.IUPJP && cell.JUPJP == m_cell.JUPJP &&
                        cell.IQJP == m_cell.IQJP && cell.JUPJP == m_cell.JUPJP && cell.KUPJP == m_cell.KUPJP && cell.ID == m_cell.ID)
                    {
                        curIndex = i + 1;
                        break;
                    }


                }
            }

            // The position changes only when a match was found and it lies below Maximum.
            // Otherwise the bar keeps its value.
            if (curIndex != -1 && curIndex < hsbCell.Maximum)
            {
                hsbCell.Value = curIndex;
            }

            // txtCellNum mirrors whatever position the bar ended up with.
            this.txtCellNum.Text = string.Format("{0}", this.hsbCell.Value);

            // The handler is reattached on every path through this method. An early return added
            // above would leave the bar without its handler.
            hsbCell.ValueChanged += hsbCell_ValueChanged;
        }


        /// <summary>
        /// Binds the flow data series combobox
        /// </summary>
        private void BindFlowSeriesCombobox()
        {


            // Position 0 always holds the shared NONE item, and position n holds QSER[n-1] in list
            // order. btnEditFlowSeries_Click relies on this layout when it selects FindIndex + 1.
            this.cbxFlowSeries.Items.Clear();

            this.cbxFlowSeries.Items.Add(this.NoneSeriesItem);
            foreach (var item in this.m_model.QSER)
            {
                EVRALIX.Common.ComboboxItem newItem = new EVRALIX.Common.ComboboxItem();
                newItem.Text = item.Name;
                newItem.Value = item.ID;
                this.cbxFlowSeries.Items.Add(newItem);
            }
        }
        /// <summary>
        /// Binds the withdrawal/return data series combobox
        /// </summary>
        private void BindWRSeriesCombobox()
        {
            // Same layout as the flow combo: NONE at position 0, then the QWRSR entries in list
            // order.
            this.cbxWRSeries.Items.Clear();

            this.cbxWRSeries.Items.Add(this.NoneSeriesItem);
            foreach (var item in this.m_model.QWRSR)
            {
                EVRALIX.Common.ComboboxItem newItem = new EVRALIX.Common.ComboboxItem();
                newItem.Text = item.Name;
                newItem.Value = item.ID;
                this.cbxWRSeries.Items.Add(newItem);
            }
        }

        /// <summary>
        /// Shows the group.
        /// </summary>
        private void ShowBoundaryGroup()
        {


            // Nothing is written when m_group is null.
            if (m_group != null)
            {
                this.txtGroupName.Text = m_group.Name;
                this.txtCellCount.Text = m_group.Cells.Count.ToString();

                if (m_cell != null)
                {
                    
                    // CFRD, DJPER and NUDJP appear in the group area but are read from the current
                    // cell. btnOK_Click copies CFRD and DJPER into every cell, so after OK those
                    // two agree across the group.
                    this.txtAdjustmentFactor.Text = m_cell.CFRD.ToString();
                    this.txtErrorCriteria.Text = m_cell.DJPER.ToString();
                    this.txtNUDJP.Text = m_cell.NUDJP.ToString();
                }
                
            }
        }

        /// <summary>
        /// Applies the 'Forcing approach' changes to the form.
        /// </summary>
        private void ForcingApproach()
        {
            // Resets the flow inputs to constant forcing. It selects the NONE flow series, puts
            // NONE with Tag 0 in every time-varying row, sets the constant flow to zero and
            // rebinds the constant grid with the true flag.
            if (this.cbxFlowSeries.Items.Count > 0)
            {
                this.cbxFlowSeries.SelectedIndex = 0;
            }



            // Tag 0 matches the NONE position, the same convention dgvVariable_CellEndEdit uses
            // when it stores the selected combo index in Tag. The cast requires column 1 to be the
            // combo column.
            for (int i = 0; i < dgvVariable.Rows.Count; i++)
            {
                ((DataGridViewComboBoxCell)dgvVariable.Rows[i].Cells[1]).Tag = 0;
                dgvVariable.Rows[i].Cells[1].Value = EFDC.Constants.NONE_SERIES_NAME;
            }
            this.txtConstFlow.Text = "0";

            // The constant grid is rebuilt only when there is a current cell, since the helper is
            // given m_cell.
            if (this.m_cell != null)
                EE_BoundaryDataEdit.BindConstantConcentration(this.m_model, this.Group, this.m_cell, this.dgvConst, true);
           

            // Every flow and concentration control below ends up enabled, including both tab
            // pages.
            bool isEnabled = true;
            

            tabControlBGC.TabPages[0].Enabled = true;
            tabControlBGC.TabPages[1].Enabled = true;
            btnEditFlowSeries.Enabled = isEnabled;
            cbxFlowSeries.Enabled = isEnabled;
            tabControlBGC.TabPages[0].Enabled = isEnabled;
            grpVariable.Enabled = isEnabled;
            tabControlBGC.TabPages[1].Enabled = isEnabled;
            txtConstFlow.Enabled = isEnabled;
            btnDistrQ.Enabled = isEnabled;
            grpConst.Enabled = isEnabled;

            
        }

        /// <summary>
        /// Checks to see if the current data is valid
        /// </summary>
        /// <returns></returns>
        private bool CheckValidData()
        {
            // Each listed box may be empty, but a non-empty one must parse as a double. The first
            // box that fails takes focus and makes the method return false.
            double v1 = 0;

            if (this.txtPortTotal.Text.Trim() != "" && !double.TryParse(this.txtPortTotal.Text, out v1))
            {
                this.txtPortTotal.Focus();
                return false;
            }

            if (this.txtVerticalAngle.Text.Trim() != "" && !double.TryParse(this.txtVerticalAngle.Text, out v1))
            {
                this.txtVerticalAngle.Focus();
                return false;
            }

            if (this.txtHorizontalAngle.Text.Trim() != "" && !double.TryParse(this.txtHorizontalAngle.Text, out v1))
            {
                this.txtHorizontalAngle.Focus();
                return false;
            }

            if (this.txtElevation.Text.Trim() != "" && !double.TryParse(this.txtElevation.Text, out v1))
            {
                this.txtElevation.Focus();
                return false;
            }

            if (this.txtX.Text.Trim() != "" && !double.TryParse(this.txtX.Text, out v1))
            {
                this.txtX.Focus();
                return false;
            }
            if (this.txtY.Text.Trim() != "" && !double.TryParse(this.txtY.Text, out v1))
            {
                this.txtY.Focus();
                return false;
            }


            // NUDJP passes here as any double, but UpdateCell reads it with int.TryParse. An entry
            // such as 2.5 is therefore accepted here and stored as 0.
            if (this.txtNUDJP.Text.Trim() != "" && !double.TryParse(this.txtNUDJP.Text, out v1))
            {
                this.txtNUDJP.Focus();
                return false;
            }

            if (this.txtAdjustmentFactor.Text.Trim() != "" && !double.TryParse(this.txtAdjustmentFactor.Text, out v1))
            {
                this.txtAdjustmentFactor.Focus();
                return false;
            }

            if (this.txtErrorCriteria.Text.Trim() != "" && !double.TryParse(this.txtErrorCriteria.Text, out v1))
            {
                this.txtErrorCriteria.Focus();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Assign data to the current cell.
        /// </summary>
        /// <returns></returns>
        private bool UpdateCell()
        {

            // Validation runs first, so an invalid box leaves the cell untouched. A null m_cell
            // also returns false without writing anything.
            if (!CheckValidData()) return false;

            if (m_cell == null) return false;

            int nValue = 0;


            bool isDN_Index = false;
            bool isUP_Index = false;

            int IQJP = 0;
            int JQJP = 0;
            int KQJP = 0;

            int IUPJP = 0;
            int JUPJP = 0;
            int KUPJP = 0;
            
            // isUPOkay is true when the three txtDN boxes all parse as integers, and isDNOkay when
            // the four txtUP boxes do; nValue is only a scratch target. The method stops here only
            // when neither set parses.
            bool isUPOkay = int.TryParse(this.txtDN_Ldx.Text, out nValue) &&
               int.TryParse(this.txtDN_Row.Text, out nValue) && int.TryParse(this.txtDN_Col.Text, out nValue);

            bool isDNOkay = int.TryParse(this.txtUP_Ldx.Text, out nValue) &&
                int.TryParse(this.txtUP_Row.Text, out nValue) && int.TryParse(this.txtUP_Col.Text, out nValue) && int.TryParse(this.txtUP_K.Text, out nValue);

            if (!isUPOkay && !isDNOkay)
                return false;


            // int.TryParse writes straight into the field and stores 0 when the text does not
            // parse, so an empty box sets NUDJP to 0.
            int.TryParse(this.txtNUDJP.Text, out m_cell.NUDJP);

            // Each port field is parsed by a Utilities helper, with the cell's current value
            // passed as the helper's second argument.
            m_cell.NPORT = Utilities.ParseInt(this.txtPortTotal.Text, m_cell.NPORT);
            m_cell.DJET = Utilities.ParseFlt(this.txtDiameter.Text, m_cell.DJET);
            m_cell.PHJET = Utilities.ParseFlt(this.txtVerticalAngle.Text, m_cell.PHJET);
            m_cell.THJET = Utilities.ParseFlt(this.txtHorizontalAngle.Text, m_cell.THJET);
            m_cell.XJET = Utilities.ParseFlt(this.txtX.Text, m_cell.XJET);
            m_cell.YJET = Utilities.ParseFlt(this.txtY.Text, m_cell.YJET);
            m_cell.ZJET = Utilities.ParseFlt(this.txtElevation.Text, m_cell.ZJET);

            // NZPRJP is set to 20 on every save, and no control feeds it.
            m_cell.NZPRJP = 20;

            // float.TryParse stores 0 in QQJP when the text does not parse.
            float.TryParse(this.txtConstFlow.Text, out m_cell.QQJP);

            // Set entrainment options
            if( Utilities.GetDescription<EntrainmentOption>(EntrainmentOption.JetPlume).Equals(this.cbxEntraimentOption.Text))
            {
                // ISENT is chosen by comparing the combo text with each enum description, giving 0
                // for JetPlume and 1 for FCB. Any other text leaves ISENT unchanged.
                m_cell.ISENT = 0;
            } else if (Utilities.GetDescription<EntrainmentOption>(EntrainmentOption.FCB).Equals(this.cbxEntraimentOption.Text)){
                m_cell.ISENT = 1;
            }

            // Set entrainment stop options
            if (Utilities.GetDescription<EntrainmentStop>(EntrainmentStop.CeaseDirectlyAfter).Equals(this.cbxEntraimentStop.Text))
            {
                // Text matching gives ISTJP 2 for CeaseDirectlyAfter and 1 for
                // WithDownWellingVelocity, the same numbers as their combo positions.
                m_cell.ISTJP = 2;
            }
            else if (Utilities.GetDescription<EntrainmentStop>(EntrainmentStop.WithDownWellingVelocity).Equals(this.cbxEntraimentStop.Text))
            {
                m_cell.ISTJP = 1;
            }

            // Set diagnostics 
            m_cell.IOUTJP = cbxDiagnostics.SelectedIndex;



            //Refresh the ID
            if (this.txtDN_Row.Text.Trim() != "")
            {
                // IQJP is read from txtDN_Col once the row box parses. A non-numeric row shows
                // InvalidNumericValue, focuses the L box and returns false, and the fields already
                // written above stay in the cell.
                int temp = 0;
                if (int.TryParse(this.txtDN_Row.Text.Trim(), out temp))
                {
                    isDN_Index = int.TryParse(this.txtDN_Col.Text, out IQJP);
                }
                else
                {
                    EVRALIX.Common.SystemHelpers.DialogService.Show(EVRALIX.EFDC.Constants.InvalidNumericValue, EVRALIX.EE.EE_Config.ApplicationName(), MessageBoxButtons.OK);

                    this.txtDN_Ldx.Focus();
                    return false;
                }

            }

            // JQJP is read from txtDN_Row once the column box parses. isDN_Index ends as the
            // result of whichever of these two parses ran last.
            if (this.txtDN_Col.Text.Trim() != "")
            {
                int temp = 0;
                if (int.TryParse(this.txtDN_Col.Text.Trim(), out temp))
                {
                    isDN_Index = int.TryParse(this.txtDN_Row.Text, out JQJP);
                }
                else
                {
                    EVRALIX.Common.SystemHelpers.DialogService.Show(EVRALIX.EFDC.Constants.InvalidNumericValue, EVRALIX.EE.EE_Config.ApplicationName(), MessageBoxButtons.OK);

                    this.txtDN_Ldx.Focus();
                    return false;
                }

            }

            // Withdrawal indices follow the same pattern: IUPJP from txtUP_Col, JUPJP from
            // txtUP_Row and KUPJP from txtUP_K.
            if (this.txtUP_Row.Text.Trim() != "")
            {


                int temp = 0;
                if (int.TryParse(this.txtUP_Row.Text.Trim(), out temp))
                {
                    isUP_Index = int.TryParse(this.txtUP_Col.Text, out IUPJP);

                }
                else
                {
                    EVRALIX.Common.SystemHelpers.DialogService.Show(EVRALIX.EFDC.Constants.InvalidNumericValue, EVRALIX.EE.EE_Config.ApplicationName(), MessageBoxButtons.OK);

                    this.txtUP_Ldx.Focus();
                    return false;
                }

            }
            if (this.txtUP_Col.Text.Trim() != "")
            {
                int temp = 0;
                if (int.TryParse(this.txtUP_Col.Text.Trim(), out temp))
                {
                    isUP_Index = int.TryParse(this.txtUP_Row.Text, out JUPJP);

                }
                else
                {
                    EVRALIX.Common.SystemHelpers.DialogService.Show(EVRALIX.EFDC.Constants.InvalidNumericValue, EVRALIX.EE.EE_Config.ApplicationName(), MessageBoxButtons.OK);

                    this.txtUP_Ldx.Focus();
                    return false;
                }

            }
            // isUP_Index is overwritten by each non-empty box in turn. When K is filled, its parse
            // decides whether the withdrawal indices are stored.
            if (this.txtUP_K.Text.Trim() != "")
            {
                int temp = 0;
                if (int.TryParse(this.txtUP_K.Text.Trim(), out temp))
                {
                    isUP_Index = int.TryParse(this.txtUP_K.Text, out KUPJP);

                }
                else
                {
                    EVRALIX.Common.SystemHelpers.DialogService.Show(EVRALIX.EFDC.Constants.InvalidNumericValue, EVRALIX.EE.EE_Config.ApplicationName(), MessageBoxButtons.OK);

                    this.txtUP_K.Focus();
                    return false;
                }

            }



            // When the withdrawal grid cell exists and its KL is greater than KUPJP, a warning is
            // shown, for example with KL 3 and KUPJP 1. The indices and KUPJP are stored
            // regardless.
            if (isUP_Index)
            {
                Cell upCell = m_model.Grid.Cell(IUPJP, JUPJP);
                if (upCell != null)
                {
                    int activeBottomLayer = upCell.KL;
                    if (activeBottomLayer > KUPJP)
                    {
                        EVRALIX.Common.SystemHelpers.DialogService.Show("Withdrawal layer is below active layer bottom (KL = " + activeBottomLayer.ToString() + ") for this cell!", EVRALIX.EE.EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
                m_cell.SetUpstreamCellIndices(m_model, IUPJP, JUPJP);
                m_cell.KUPJP = KUPJP;
            }
            if (isDN_Index)
            {
                // Two warnings bracket the outlet elevation: one below BELV and one above BELV +
                // Depth. With BELV -5 and Depth 4, a ZJET of -6 or 0 warns and -3 does not, and
                // neither warning stops the save.
                Cell dnCell = m_model.Grid.Cell(IQJP, JQJP);
                if (dnCell != null)
                {
                    int cellNumber = dnCell.ID + 1;
                    if (m_cell.ZJET < dnCell.BELV)
                    {
                        EVRALIX.Common.SystemHelpers.DialogService.Show("JetPlume diffuser outlet is below cell bottom elevation for this cell (L = " + cellNumber.ToString() + ")!", EVRALIX.EE.EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    if (m_cell.ZJET > dnCell.BELV + dnCell.Depth)
                    {
                        EVRALIX.Common.SystemHelpers.DialogService.Show("JetPlume diffuser outlet is above the water surface elevation for this cell (L = " + cellNumber.ToString() + ")!", EVRALIX.EE.EE_Config.ApplicationName(), MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    // KQJP is taken from GetWCLayer for ZJET. When no grid cell exists, it stays 0
                    // and is stored as 0.
                    KQJP = m_model.Grid.GetWCLayer(dnCell, m_cell.ZJET);
                }
                m_cell.SetDownstreamCellIndices(m_model, IQJP, JQJP);
                m_cell.KQJP = KQJP;
            }
            // Flow series assignment runs last and uses whichever series combo is enabled.
            AssignFlow(m_cell);



            // Returns true once the values are written, even if warnings were shown.
            return true;
        }

        /// <summary>
        /// The flow combo takes precedence: when it is enabled, the W/R selection is not saved, and
        /// when neither combo is enabled nothing changes. Each branch also writes the chosen
        /// position into the group's PrimaryId or SecondaryId, so the last cell processed decides
        /// the group's value.
        /// </summary>
        private void AssignFlow(BcJetPlumeCell jetPlumeCell)
        {
            //Flow series
            if (this.cbxFlowSeries.Enabled)
            {
                jetPlumeCell.NQSERJP = this.cbxFlowSeries.SelectedIndex;
                jetPlumeCell.PrimaryId = this.cbxFlowSeries.SelectedIndex;
                m_group.PrimaryId = this.cbxFlowSeries.SelectedIndex;
                // For a real series, the cell's Primary is the first QSER entry with that Name.
                // NONE clears Primary on both the group and the cell.
                if (this.cbxFlowSeries.SelectedIndex != 0)
                {
                    jetPlumeCell.Primary = m_model.QSER.Find(x => x.Name.Equals(this.cbxFlowSeries.Text));
                }
                else {
                    this.m_group.Primary = null;
                    jetPlumeCell.Primary = null;
                }
            }

            // Withdrawal/Return Series
            else if (this.cbxWRSeries.Enabled)
            {
                
                jetPlumeCell.NQWRSERJP = this.cbxWRSeries.SelectedIndex;
                jetPlumeCell.SecondaryId = this.cbxWRSeries.SelectedIndex;
                m_group.SecondaryId = this.cbxWRSeries.SelectedIndex;
                if (this.cbxWRSeries.SelectedIndex != 0)
                {
                    // Cell and group Secondary both get the first QWRSR entry whose Name matches
                    // the selected text, or null when none matches.
                    jetPlumeCell.Secondary = m_model.QWRSR.Find(x => x.Name.Equals(this.cbxWRSeries.Text));
                    this.m_group.Secondary = m_model.QWRSR.Find(x => x.Name.Equals(this.cbxWRSeries.Text));
                }
                else {
                    this.m_group.Secondary = null;
                    jetPlumeCell.Secondary = null;

                }

            
            }

        }
        #endregion
        #region Events

        /// <summary>
        /// Represents the ok button click event handler.
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The event argument</param>
        private void btnOK_Click(object sender, EventArgs e)
        {

            // An empty group only shows a message, and the save continues.
            if (m_group.Cells.Count == 0)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show(EVRALIX.EFDC.Constants.BoundaryGroupIsEmpty, EVRALIX.EE.EE_Config.ApplicationName(), MessageBoxButtons.OK);
            }

            // DialogResult.None keeps the dialog open when any cell fails the grid check.
            if (!GroupQACheck())
            {
                this.DialogResult = DialogResult.None;
                return;
            }


            // Name and type are written before the cells, and they stay written even if UpdateCell
            // later fails.
            m_group.Name = this.txtGroupName.Text;
            m_group.Type = BoundaryType.JPLUME;


            // Group-level controls are copied into every cell. An unparsable Froude factor,
            // convergence, element or iteration box stores 0 in that field of each cell.
            for(int i = 0; i < m_group.Cells.Count; i++)
            {
                var jetCell = (BcJetPlumeCell)m_group.Cells[i];

                float.TryParse(this.txtAdjustmentFactor.Text, out jetCell.CFRD);
                float.TryParse(this.txtErrorCriteria.Text, out jetCell.DJPER);

                // Combo positions are stored directly: ICAL 0 to 2, ISENT 0 or 1, ISTJP 0 to 2,
                // and IOUTJP -1 when no diagnostics entry is selected.
                jetCell.ICAL = this.cbxControlType.SelectedIndex;
                jetCell.IOUTJP = this.cbxDiagnostics.SelectedIndex;
                jetCell.ISENT = this.cbxEntraimentOption.SelectedIndex;
                jetCell.ISTJP = this.cbxEntraimentStop.SelectedIndex;

                int.TryParse(this.txtElement.Text, out jetCell.NJEL);
                int.TryParse(this.txtIteration.Text, out jetCell.NJPMX);

                // Set constant options
                if (m_cell != null)
                {
                    // These resets hit the current cell once per loop pass, before UpdateCell
                    // re-reads QQJP and IOUTJP from the form. AssignFlow then rewrites NQSERJP and
                    // PrimaryId only when the flow combo is enabled, so with the W/R type selected
                    // they stay 0.
                    m_cell.QQJP = 0;
                    m_cell.NQSERJP = 0;
                    m_cell.PrimaryId = 0;
                    m_cell.IOUTJP = 0;
                }
            }
            // The group's PrimaryId is reset as well. AssignFlow, reached through UpdateCell, sets
            // it again when the flow combo is enabled.
            m_group.PrimaryId = 0;
                    


            // The cast relies on the dictionary binding from BindJetPlumeType, whose items are
            // KeyValuePair values.
            var item = (KeyValuePair<JetPlumeType, string>)this.cbxControlType.SelectedItem;
            m_group.JetPlumeType = item.Key;


            //Validate data and update the current cell
            if (m_cell != null && !UpdateCell()) return;


            // Grids are written into the group only after the current cell was saved. If
            // UpdateCell failed above, the method returned and the dialog stays open, since btnOK
            // has no DialogResult of its own.
            EE_BoundaryDataEdit.updateTimeVarying(m_group, dgvVariable);
            EE_BoundaryDataEdit.updateConstant(m_group, dgvConst, null);

            // UpdateBC receives the whole model, not just this group.
            EE_BoundaryDataEdit.UpdateBC(m_model);

            // Setting DialogResult closes the modal dialog with OK.
            this.DialogResult = DialogResult.OK;
        }


        /// <summary>
        /// Reset the data of a cell.
        /// </summary>
        private void ResetCellData()
        {
            // m_cell becomes null, so UpdateCell returns false until a new cell is assigned. The
            // cell count shows 0 until the caller writes the real count.
            m_cell = null;

            this.txtCellCount.Text = "0";

            // Index, depth and bottom boxes are blanked and the port boxes set to 0. txtUP_K is
            // not touched here.
            this.txtDN_Ldx.Text = "";
            this.txtDN_Row.Text = "";
            this.txtDN_Col.Text = "";
            this.txtUsDepth.Text = "";
            this.txtUsBottom.Text = "";

            this.txtUP_Ldx.Text = "";
            this.txtUP_Row.Text = "";
            this.txtUP_Col.Text = "";
            this.txtDsDepth.Text = "";
            this.txtDsBottom.Text = "";

            this.txtPortTotal.Text = "0";

            this.txtDiameter.Text = "0";
            this.txtX.Text = "0";
            this.txtY.Text = "0";
            this.txtElevation.Text = "0";
            this.txtVerticalAngle.Text = "0";
            this.txtHorizontalAngle.Text = "0";

            this.txtConstFlow.Text = "0";



            // The series combos return to NONE only if they are enabled and filled.
            if (this.cbxFlowSeries.Enabled && this.cbxFlowSeries.Items.Count > 0)
            {
                this.cbxFlowSeries.SelectedIndex = 0;
            }

            if (this.cbxWRSeries.Enabled && this.cbxWRSeries.Items.Count > 0)
            {
                this.cbxWRSeries.SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Represents the add cell click event handler.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event argument.</param>
        private void btnCellAdd_Click(object sender, EventArgs e)
        {
            // The cell on screen is saved before the form is cleared. A false result on invalid
            // input is ignored, so the new cell is added anyway.
            UpdateCell();
            // The K box starts at "1" for the new cell.
            this.txtUP_K.Text = "1";

            // ResetCellData does not reset txtUP_K, so the 1 written just above stays for the new
            // cell.
            ResetCellData();
            // Shows the count the group will have once the new cell is added below.
            this.txtCellCount.Text = string.Format("{0}", this.m_group.Cells.Count + 1);

            this.m_cell = new BcJetPlumeCell(m_model);
            // The new ID is one more than the largest cell ID across all jet groups, so a maximum
            // of 7 gives 8. The ID shown briefly in txtCellNum is replaced by the cell's position
            // at the end of this method.
            m_cell.ID = EE_BoundaryDataEdit.GetMaxCellIDInGroupByType(m_model.BcGroupJet) + 1;
            this.txtCellNum.Text = string.Format("{0}", this.m_cell.ID);
            m_cell.Type = BoundaryType.JPLUME;
            // Only the W/R combo is rebuilt; the flow combo keeps its items.
            BindWRSeriesCombobox();
            // ICSER entries 1 to 7 are zeroed and entry 0 is left as it is, so the array must have
            // at least 8 elements.
            for (int i = 1; i <= 7; ++i)
            {
                m_cell.ICSER[i] = 0;
            }

            // Arrays are allocated only once per cell.
            if (!m_cell.IsAllocated)
            {
                m_cell.AllocArrays(m_model, 2);
            }

            // The cell is linked to the group in both directions before it joins the list.
            m_cell.Group = m_group;
            m_cell.GroupID = m_group.ID;
            this.m_group.Cells.Add(m_cell);

            // Maximum follows the cell count. Minimum is raised to 1 when this is the first cell,
            // since Remove All leaves both bounds at 0.
            this.hsbCell.Maximum = this.m_group.Cells.Count;
            if (this.hsbCell.Maximum == 1) this.hsbCell.Minimum = 1;
            // The handler is detached so that moving to the new last position does not run
            // UpdateCell and ShowBoundaryCell on the blank cell.
            hsbCell.ValueChanged -= hsbCell_ValueChanged;
            this.hsbCell.Value = this.m_group.Cells.Count;
            hsbCell.ValueChanged += hsbCell_ValueChanged;
            // The cell number box shows the position, for example 4 after adding a cell to a group
            // of 3.
            this.txtCellNum.Text = string.Format("{0}", this.m_group.Cells.Count);

            EnableCellIdxControls(m_group.Cells.Count > 0);
        }

        /// <summary>
        /// Represents the remove cell click event handler.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event argument.</param>
        private void btnCellRemove_Click(object sender, EventArgs e)
        {
            // Nothing changes unless the user answers Yes.
            if (System.Windows.Forms.DialogResult.Yes == EVRALIX.Common.SystemHelpers.DialogService.Show(EVRALIX.EFDC.Constants.CurrentCellDeleteConfirmation, "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
            {

                // The current cell is saved before removal, so the removed object carries the last
                // edits.
                UpdateCell();

                // The cell is removed by reference, and the first remaining cell becomes current
                // rather than a neighbour.
                this.m_group.Cells.Remove(m_cell);

                if (this.m_group.Cells.Count > 0)
                {
                    this.m_cell = (BcJetPlumeCell)this.m_group.Cells[0];

                    // The handler is detached while the range is reset, so any value change the
                    // reset causes does not run UpdateCell.
                    this.hsbCell.ValueChanged -= hsbCell_ValueChanged;
                    this.hsbCell.Minimum = 1;
                    this.hsbCell.Maximum = m_group.Cells.Count;
                    this.txtCellCount.Text = m_group.Cells.Count.ToString();
                    this.hsbCell.ValueChanged += hsbCell_ValueChanged;
                    ShowBoundaryCell();

                }
                else
                {
                    // With no cells left, ResetCellData nulls m_cell, so ShowBoundaryCell only
                    // disables the index boxes.
                    this.ResetCellData();
                    ShowBoundaryCell();
                }
                EnableCellIdxControls(m_group.Cells.Count != 0);

                if (this.m_group.Cells.Count == 0)
                {
                    // Both bounds drop to 0. btnCellAdd_Click raises Minimum to 1 again when the
                    // next cell is added.
                    this.hsbCell.Maximum = 0;
                    this.hsbCell.Minimum = 0;
                }

            }
        }

        /// <summary>
        /// Represents the remove all cells click event handler.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event argument.</param>
        private void btnCellRemoveAll_Click(object sender, EventArgs e)
        {
            // All cells are cleared, but the group itself stays in the model.
            if (System.Windows.Forms.DialogResult.Yes == EVRALIX.Common.SystemHelpers.DialogService.Show(EVRALIX.EFDC.Constants.AllCellsDeleteConfirmation, "Confirmation", MessageBoxButtons.YesNo, MessageBoxIcon.Warning))
            {

                // The current cell is saved before it is dropped with the others.
                UpdateCell();
                this.m_group.Cells.Clear();
                ResetCellData();

                ShowBoundaryCell();
                EnableCellIdxControls(false);

                this.hsbCell.Maximum = 0;
                this.hsbCell.Minimum = 0;

            }
        }

        /// <summary>
        /// Represents the cell click event handler.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event argument.</param>
        private void dgvVariable_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // The helper gets the model, parent, current cell and grid. Its out argument replaces
            // isSerialTotalOrNameChanged on each click, so a true value set earlier can be
            // overwritten.
            EE_BoundaryDataEdit.dgvVariable_CellClick(sender, e, m_model, m_parent, m_cell, dgvVariable, out isSerialTotalOrNameChanged);
        }

        /// <summary>
        /// Represents the cell end edit event handler.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event argument.</param>
        private void dgvVariable_CellEndEdit(object sender, DataGridViewCellEventArgs e)
        {
            // Only the Data Series column, index 1, stores the captured combo's selected index in
            // the grid cell's Tag.
            if (m_cbx != null && e.ColumnIndex == 1)
            {
                dgvVariable[e.ColumnIndex, e.RowIndex].Tag = m_cbx.SelectedIndex;
                m_cbx = null;
            }
        }



        /// <summary>
        /// Represents the editing control showing event handler.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event argument.</param>
        private void dgvVariable_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // A handler is attached each time an edit starts in column 1, so the combo's selection
            // is captured into m_cbx as soon as it changes.
            if (this.dgvVariable.CurrentCell.ColumnIndex == 1)
            {
                ((System.Windows.Forms.ComboBox)(e.Control)).SelectedIndexChanged += comboBox_SelectedIndexChanged;
            }
        }
        /// <summary>
        /// Represents the combobox selected index changed event handler.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event argument.</param>
        void comboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Stores the combo itself for CellEndEdit and also keeps the index in the combo's own
            // Tag.
            m_cbx = (ComboBox)sender;
            m_cbx.Tag = m_cbx.SelectedIndex;
        }

        /// <summary>
        /// Validate the upstream index
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event argument.</param>
        private void txtUsIdx_Leave(object sender, EventArgs e)
        {
            // Validates the L box of the discharge cell, txtDN_Ldx, either when focus leaves it or
            // on Enter through txtUsIdx_KeyDown. An empty box is ignored.
            if (this.txtDN_Ldx.Text.Trim() != "")
            {
                int IW = -1;

                int.TryParse(this.txtDN_Ldx.Text, out IW);

                // Accepts IW from 1 up to Grid.LC + 1, and IW-- turns the shown number into the
                // value passed to Grid.Cell, so 42 looks up 41. A non-numeric entry parses to 0
                // and takes the invalid branch.
                if (IW != -1 && IW > 0 && (IW - 1) <= this.m_model.Grid.LC)
                {
                    IW--;
                    EVRALIX.EFDC.Cell cell = this.m_model.Grid.Cell(IW);
                    if (cell != null)
                    {

                        int nCol = 0;
                        int nRow = 0;
                        int.TryParse(this.txtUP_Col.Text, out nCol);
                        int.TryParse(this.txtUP_Row.Text, out nRow);

                        // The duplicate check uses the candidate as the discharge pair and the
                        // column and row typed in the txtUP boxes as the withdrawal pair.
                        if (!CheckCellExistInGroup(cell.Col, cell.Row, nCol, nRow))
                        {
                            this.txtDN_Col.Text = cell.Col.ToString();
                            this.txtDN_Row.Text = cell.Row.ToString();
                            this.txtUsDepth.Text = cell.Depth.ToString("F3");
                            this.txtUsBottom.Text = cell.BELV.ToString("F3");
                            // Clear removes every error icon on the form, not just the icon on
                            // this box.
                            this.errorProviderBcJetPlume.Clear();
                        }
                        else
                        {
                            // A rejected entry clears isValidData, and the rejected text stays in
                            // the box.
                            isValidData = false;
                            this.errorProviderBcJetPlume.SetError(this.txtDN_Ldx, EVRALIX.EFDC.Constants.CellExists);
                        }
                    }
                    else
                    {
                        this.errorProviderBcJetPlume.SetError(this.txtDN_Ldx, EVRALIX.EFDC.Constants.CellNotValid);
                    }
                }
                else
                {
                    isValidData = false;
                }
            }
        }

        /// <summary>
        /// Validate the upstream column
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event argument.</param>
        private void txtUsCol_Leave(object sender, EventArgs e)
        {
            // Column and row must both be filled. Only the column is range-checked against Grid.IC
            // before the grid lookup by column and row, and on success the L box is filled with ID
            // + 1.
            if (this.txtDN_Col.Text.Trim() != "" && this.txtDN_Row.Text != "")
            {
                int IW = -1;

                int.TryParse(this.txtDN_Col.Text, out IW);

                if (IW != -1 && IW > 0 && IW <= this.m_model.Grid.IC)
                {

                    EVRALIX.EFDC.Cell cell = this.m_model.Grid.Cell(Utilities.ParseInt(this.txtDN_Col.Text, 0), Utilities.ParseInt(this.txtDN_Row.Text, 0));
                    if (cell != null)
                    {
                        int nCol = 0;
                        int nRow = 0;
                        int.TryParse(this.txtUP_Col.Text, out nCol);
                        int.TryParse(this.txtUP_Row.Text, out nRow);

                        if (!CheckCellExistInGroup(cell.Col, cell.Row, nCol, nRow))
                        {
                            this.txtDN_Col.Text = cell.Col.ToString();
                            this.txtDN_Row.Text = cell.Row.ToString();
                            this.txtDN_Ldx.Text = (cell.ID + 1).ToString();
                            this.txtUsDepth.Text = cell.Depth.ToString("F3");
                            this.txtUsBottom.Text = cell.BELV.ToString("F3");
                            this.errorProviderBcJetPlume.Clear();
                        }
                        else
                        {
                            isValidData = false;
                            this.errorProviderBcJetPlume.SetError(this.txtDN_Col, EVRALIX.EFDC.Constants.CellExists);
                        }
                    }
                    else
                    {
                        this.errorProviderBcJetPlume.SetError(this.txtDN_Ldx, EVRALIX.EFDC.Constants.CellNotValid);
                    }
                }
                else
                {
                    isValidData = false;
                }
            }
        }

        /// <summary>
        /// Validate the common upstream and downstream cell row
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event argument.</param>
        private void txtUsRow_Leave(object sender, EventArgs e)
        {
            // Same check as txtUsCol_Leave, triggered from the row box. Here a missing grid cell
            // also clears isValidData, and the duplicate error is placed on the row box.
            if (this.txtDN_Col.Text.Trim() != "" && this.txtDN_Row.Text != "")
            {
                int IW = -1;

                int.TryParse(this.txtDN_Col.Text, out IW);

                if (IW != -1 && IW > 0 && IW <= this.m_model.Grid.IC)
                {

                    EVRALIX.EFDC.Cell cell = this.m_model.Grid.Cell(Utilities.ParseInt(this.txtDN_Col.Text, 0), Utilities.ParseInt(this.txtDN_Row.Text, 0));
                    if (cell != null)
                    {
                        int nCol = 0;
                        int nRow = 0;
                        int.TryParse(this.txtUP_Col.Text, out nCol);
                        int.TryParse(this.txtUP_Row.Text, out nRow);

                        if (!CheckCellExistInGroup(cell.Col, cell.Row, nCol, nRow))
                        {
                            this.txtDN_Col.Text = cell.Col.ToString();
                            this.txtDN_Row.Text = cell.Row.ToString();
                            this.txtDN_Ldx.Text = (cell.ID + 1).ToString();
                            this.txtUsDepth.Text = cell.Depth.ToString("F3");
                            this.txtUsBottom.Text = cell.BELV.ToString("F3");
                            this.errorProviderBcJetPlume.Clear();
                        }
                        else
                        {
                            isValidData = false;
                            this.errorProviderBcJetPlume.SetError(this.txtDN_Row, EVRALIX.EFDC.Constants.CellExists);
                        }
                    }
                    else
                    {
                        isValidData = false;
                        this.errorProviderBcJetPlume.SetError(this.txtDN_Ldx, EVRALIX.EFDC.Constants.CellNotValid);
                    }
                }
                else
                {
                    isValidData = false;
                }
            }
        }

        /// <summary>
        /// Validate the downstream index
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event argument.</param>
        private void txtDsIdx_Leave(object sender, EventArgs e)
        {
            // Mirror of txtUsIdx_Leave for the withdrawal boxes. The candidate fills the
            // withdrawal pair of the duplicate check, and the typed discharge column and row fill
            // the other pair.
            if (this.txtUP_Ldx.Text.Trim() != "")
            {
                int IW = -1;

                int.TryParse(this.txtUP_Ldx.Text, out IW);

                if (IW != -1 && IW > 0 && (IW - 1) <= this.m_model.Grid.LC)
                {
                    IW--;
                    EVRALIX.EFDC.Cell cell = this.m_model.Grid.Cell(IW);
                    int nCol = 0;
                    int nRow = 0;
                    int.TryParse(this.txtDN_Col.Text, out nCol);
                    int.TryParse(this.txtDN_Row.Text, out nRow);
                    if (cell != null)
                    {

                        if (!CheckCellExistInGroup(nCol, nRow, cell.Col, cell.Row))
                        {
                            this.txtUP_Col.Text = cell.Col.ToString();
                            this.txtUP_Row.Text = cell.Row.ToString();
                            this.txtDsDepth.Text = cell.Depth.ToString("F3");
                            this.txtDsBottom.Text = cell.BELV.ToString("F3");
                            this.errorProviderBcJetPlume.Clear();
                        }
                        else
                        {
                            isValidData = false;
                            this.errorProviderBcJetPlume.SetError(this.txtUP_Ldx, EVRALIX.EFDC.Constants.CellExists);
                        }
                    }
                    else
                    {

                        this.errorProviderBcJetPlume.SetError(this.txtUP_Ldx, EVRALIX.EFDC.Constants.CellNotValid);
                    }
                }
                else
                {
                    isValidData = false;
                }
            }
        }

        /// <summary>
        /// Validate the downstream column
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event argument.</param>
        private void txtDsCol_Leave(object sender, EventArgs e)
        {
            // Withdrawal counterpart of txtUsCol_Leave. On success it fills the L, column, row,
            // depth and bottom boxes of the withdrawal group.
            if (this.txtUP_Col.Text.Trim() != "" && this.txtUP_Row.Text != "")
            {
                int IW = -1;

                int.TryParse(this.txtUP_Col.Text, out IW);

                if (IW != -1 && IW > 0 && IW <= this.m_model.Grid.IC)
                {

                    EVRALIX.EFDC.Cell cell = this.m_model.Grid.Cell(Utilities.ParseInt(this.txtUP_Col.Text, 0), Utilities.ParseInt(this.txtUP_Row.Text, 0));
                    int nCol = 0;
                    int nRow = 0;
                    int.TryParse(this.txtDN_Col.Text, out nCol);
                    int.TryParse(this.txtDN_Row.Text, out nRow);
                    if (cell != null)
                    {
                        if (!CheckCellExistInGroup(nCol, nRow, cell.Col, cell.Row))
                        {
                            this.txtUP_Col.Text = cell.Col.ToString();
                            this.txtUP_Row.Text = cell.Row.ToString();
                            this.txtUP_Ldx.Text = (cell.ID + 1).ToString();
                            this.txtDsDepth.Text = cell.Depth.ToString("F3");
                            this.txtDsBottom.Text = cell.BELV.ToString("F3");
                            this.errorProviderBcJetPlume.Clear();
                        }
                        else
                        {
                            isValidData = false;
                            this.errorProviderBcJetPlume.SetError(this.txtUP_Col, EVRALIX.EFDC.Constants.CellExists);
                        }
                    }
                    else
                    {
                        this.errorProviderBcJetPlume.SetError(this.txtUP_Ldx, EVRALIX.EFDC.Constants.CellNotValid);
                    }
                }
                else
                {
                    isValidData = false;
                }
            }
        }

        /// <summary>
        /// Validate the common upstream and downstream row
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event argument.</param>
        private void txtDsRow_Leave(object sender, EventArgs e)
        {
            // Also wired to the K box, so leaving txtUP_K or pressing Enter in it re-validates the
            // withdrawal column and row. K itself is not checked here.
            if (this.txtUP_Col.Text.Trim() != "" && this.txtUP_Row.Text != "")
            {
                int IW = -1;

                int.TryParse(this.txtUP_Col.Text, out IW);

                if (IW != -1 && IW > 0 && IW <= this.m_model.Grid.IC)
                {

                    EVRALIX.EFDC.Cell cell = this.m_model.Grid.Cell(Utilities.ParseInt(this.txtUP_Col.Text, 0), Utilities.ParseInt(this.txtUP_Row.Text, 0));
                    int nCol = 0;
                    int nRow = 0;
                    int.TryParse(this.txtDN_Col.Text, out nCol);
                    int.TryParse(this.txtDN_Row.Text, out nRow);
                    if (cell != null)
                    {
                        if (!CheckCellExistInGroup(nCol, nRow, cell.Col, cell.Row))
                        {
                            this.txtUP_Col.Text = cell.Col.ToString();
                            this.txtUP_Row.Text = cell.Row.ToString();
                            this.txtUP_Ldx.Text = (cell.ID + 1).ToString();
                            this.txtDsDepth.Text = cell.Depth.ToString("F3");
                            this.txtDsBottom.Text = cell.BELV.ToString("F3");
                            this.errorProviderBcJetPlume.Clear();
                        }
                        else
                        {
                            isValidData = false;
                            this.errorProviderBcJetPlume.SetError(this.txtUP_Row, EVRALIX.EFDC.Constants.CellExists);
                        }
                    }
                    else
                    {
                        this.errorProviderBcJetPlume.SetError(this.txtUP_Ldx, EVRALIX.EFDC.Constants.CellNotValid);
                    }
                }
                else
                {
                    isValidData = false;
                }
            }
        }

        /// <summary>
        /// QA the current boundry group.
        /// </summary>
        /// <returns></returns>
        private bool GroupQACheck()
        {
            // Cells with zero withdrawal or discharge indices are skipped, so unassigned cells
            // pass. The first cell whose nonzero indices match no grid cell stops the check.
            for (int i = 0; i < m_group.Cells.Count; i++)
            {
                BcJetPlumeCell cell = (BcJetPlumeCell)(m_group.Cells[i]);
                if (cell.IUPJP != 0 && cell.JUPJP != 0 && m_model.Grid.Cell(cell.IUPJP, cell.JUPJP) == null)
                {
                    // Setting the position fires hsbCell_ValueChanged, which saves the cell on
                    // screen and shows the failing one before the error icon is set; if the bar is
                    // already at that position, no event fires. For example, a bad third cell
                    // moves the bar to 3.
                    this.hsbCell.Value = i + 1;
                    this.errorProviderBcJetPlume.SetError(this.txtUP_Ldx, EVRALIX.EFDC.Constants.CellNotValid);
                    return false;
                }
                if (cell.IQJP != 0 && cell.JQJP != 0 && m_model.Grid.Cell(cell.IQJP, cell.JQJP) == null)
                {
                    this.hsbCell.Value = i + 1;
                    this.errorProviderBcJetPlume.SetError(this.txtDN_Ldx, EVRALIX.EFDC.Constants.CellNotValid);
                    return false;
                }
            }


            return true;
        }

        /// <summary>
        /// Represents the edit flow series click event handler.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event argument.</param>
        private void btnEditFlowSeries_Click(object sender, EventArgs e)
        {
            // m_model.QSER is passed by ref, so the editor may replace the list. The current combo
            // position is passed in, and the change flag comes back through out.
            var selectedFlowSeries = EE_BoundaryDataEdit.EditBoundaryLayerDataSeries<EFDC.BoundaryConditions.FlowDataSeries>(m_parent, m_model,
                ref m_model.QSER, Common.Enums.DataSeriesType.Flow, this.cbxFlowSeries.SelectedIndex, out this.isSerialTotalOrNameChanged);
            if (selectedFlowSeries != null)
            {
                BindFlowSeriesCombobox();
                // FindIndex + 1 skips the NONE item, so a series at list index 2 is position 3. A
                // series that is not found gives -1 + 1 = 0, which selects NONE.
                this.cbxFlowSeries.SelectedIndex = this.m_model.QSER.FindIndex(x => x.ID == selectedFlowSeries.ID) + 1;

            }

        }


        /// <summary>
        /// Represents the withdrawal return series dialog.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event argument.</param>
        private void btnEditWRSeries_Click(object sender, EventArgs e)
        {

            // Same flow for withdrawal/return series, using the QWRSR list and the single-series
            // editor.
            var selectedSeries = EE_BoundaryDataEdit.EditBoundaryDataSeriesSingle<EFDC.BoundaryConditions.WithdrawlReturnDataSeries>(m_parent, m_model,
                ref m_model.QWRSR, EFDC.BoundaryConditions.DataSeriesType.WD, this.cbxWRSeries.SelectedIndex, out this.isSerialTotalOrNameChanged);
            if (selectedSeries != null)
            {
                BindWRSeriesCombobox();
                this.cbxWRSeries.SelectedIndex = this.m_model.QWRSR.FindIndex(x => x.ID == selectedSeries.ID) + 1;

            }
        }

        /// <summary>
        /// sets the current cell by cell id entered
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event argument.</param>
        private void txtCellNum_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter jumps to the typed position. Values outside 1 to Cells.Count are ignored, and
            // Enter is swallowed in both cases.
            if (e.KeyCode == Keys.Enter)
            {
                int sn = 0;
                int.TryParse(this.txtCellNum.Text, out sn);
                if (sn > 0 && sn <= m_group.Cells.Count)
                {
                    // The cell being left is saved first. The handler is then detached, so it is
                    // not passed through UpdateCell a second time.
                    UpdateCell();
                    this.hsbCell.ValueChanged -= hsbCell_ValueChanged;
                    this.hsbCell.Value = sn;
                    this.hsbCell.ValueChanged += hsbCell_ValueChanged;
                    // Position sn maps to Cells[sn - 1], and m_cell changes only after the old
                    // cell was saved.
                    this.m_cell = (BcJetPlumeCell)this.m_group.Cells[sn - 1];
                    ShowBoundaryCell();
                }
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// Represents the distribute flow click event handler.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event argument.</param>
        private void btnDistrQ_Click(object sender, EventArgs e)
        {
            // Asks for a total flow and hands it to DistributeConstFlows for the whole group. The
            // box then shows the total that was entered.
            frmEnterVal dlg = new frmEnterVal();
            dlg.m_frmType = FormTemplateType.TotalFlow;

            EVRALIX.Common.Utilities.SetControlCenter(m_parent, dlg);
            if (dlg.ShowDialog(m_parent) == DialogResult.OK)
            {
                float flow = dlg.totalFlow;
                EE_BoundaryDataEdit.DistributeConstFlows(this.m_group, flow);
                this.txtConstFlow.Text = flow.ToString();
            }
        }

        /// <summary>
        /// Represents the apply flow to all cells click event handler.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event argument.</param>
        private void btnAll_Click(object sender, EventArgs e)
        {

            // Applies the current series selection to every cell through AssignFlow. Other cell
            // settings are left as they are.
            foreach (BcJetPlumeCell cell in m_group.Cells)
            {
                AssignFlow(cell);
            }
    
            // Reports the number of cells using the Change_N_Cells format string.
            EVRALIX.Common.SystemHelpers.DialogService.Show(string.Format(EVRALIX.EFDC.Constants.Change_N_Cells, m_group.Cells.Count), EVRALIX.EE.EE_Config.ApplicationName());
        }

        /// <summary>
        /// Represents the jet/plume type change event handler.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event argument.</param>
        private void cbxControlType_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Reacts only to user changes while the combo has focus, so binding in
            // BindJetPlumeType does not toggle the series controls. Position 2 selects the W/R
            // series controls.
            if (this.cbxControlType.Focused)
            {
                this.cbxFlowSeries.Enabled = this.cbxControlType.SelectedIndex != 2;
                this.btnEditFlowSeries.Enabled = this.cbxControlType.SelectedIndex != 2;

                this.cbxWRSeries.Enabled = this.cbxControlType.SelectedIndex == 2;
                this.btnEditWRSeries.Enabled = this.cbxControlType.SelectedIndex == 2;
            }
        }

        /// <summary>
        /// Represents the horizontal scroll bar value changed.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event argument.</param>
        private void hsbCell_ValueChanged(object sender, EventArgs e)
        {
            // UpdateCell must run while m_cell is still the cell being left. Swapping the order
            // would write the previous screen into the newly selected cell.
            if (m_group.Cells.Count > 0)
            {
                
                UpdateCell();
                // Position 0, which is possible after the bounds were reset, falls back to the
                // first cell.
                if (this.hsbCell.Value > 0)
                {
                    m_cell = (BcJetPlumeCell)(this.m_group.Cells[this.hsbCell.Value - 1]);
                }
                else
                {
                    m_cell = (BcJetPlumeCell)(this.m_group.Cells[0]);
                }

                this.txtCellNum.Text = string.Format("{0}", this.hsbCell.Value);
                ShowBoundaryCell();
            }
        }

        /// <summary>
        /// Represents the group name text box text changed event handler.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event argument.</param>
        private void txtGroupName_TextChanged(object sender, EventArgs e)
        {
            // Only user typing sets the flag. Names written from code while the box lacks focus
            // leave it unchanged.
            if (this.txtGroupName.Focused)
            {
                isSerialTotalOrNameChanged = true;
            }
        }

        #region Key up Events
        /// <summary>
        /// Represents the txtUsIdx keyup event. 
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arugment.</param>
        private void txtUsIdx_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter runs the same validation as leaving the box, and SuppressKeyPress stops the
            // key from reaching the text box.
            if (e.KeyCode == Keys.Enter)
            {
                txtUsIdx_Leave(sender, e);
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// Represents the txtUsCol keyup event. 
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arugment.</param>
        private void txtUsCol_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                txtUsCol_Leave(sender, e);
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// Represents the txtUsRow keyup event. 
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arugment.</param>
        private void txtUsRow_KeyUp(object sender, KeyEventArgs e)
        {
            // Wired to KeyUp, so validation runs after the key was already processed and no
            // suppression is applied.
            if (e.KeyCode == Keys.Enter)
            {
                txtUsRow_Leave(sender, e);
            }
        }

        /// <summary>
        /// Represents the txtDsIdx keyup event. 
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arugment.</param>
        private void txtDsIdx_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter validates the withdrawal L box as if focus had left it.
            if (e.KeyCode == Keys.Enter)
            {
                txtDsIdx_Leave(sender, e);
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// Represents the txtDsCol keyup event. 
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arugment.</param>
        private void txtDsCol_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter validates the withdrawal column box as if focus had left it.
            if (e.KeyCode == Keys.Enter)
            {
                txtDsCol_Leave(sender, e);
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// Represents the txtDsRow keyup event. 
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arugment.</param>
        private void txtDsRow_KeyDown(object sender, KeyEventArgs e)
        {
            // Shared by the withdrawal row box and the K box; Enter runs the withdrawal row
            // validation.
            if (e.KeyCode == Keys.Enter)
            {
                txtDsRow_Leave(sender, e);
                e.SuppressKeyPress = true;
            }
        }

        #endregion
        #endregion

        /// <summary>
        /// Both help paths open help for this form.
        /// </summary>
        private void frmBcJetPlume_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            EVRALIX.Common.CommonLib.ShowHelp(this);
        }

        private void frmBcJetPlume_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            Control control = (Control)sender;
            EVRALIX.Common.CommonLib.ShowHelp(this);
            // Handled set to true stops the help request from being passed on to parent controls.
            hlpevent.Handled = true;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // For a group the caller just created, Cancel removes it from BcGroupJet by ID. The
            // restore loop below then finds no group with that ID unless another one shares it.
            if (this.addBC)
            {
                this.m_model.BcGroupJet.RemoveAt(this.m_model.BcGroupJet.FindIndex(item => item.ID.Equals(this.m_group.ID)));
            }

            // Otherwise the edited group object is replaced in the list by bakGroup, matched by
            // ID. The button's DialogResult of Cancel closes the dialog after this handler runs.
            for (int i = 0; i < m_model.BcGroupJet.Count; i++)
            {
                if (m_model.BcGroupJet[i].ID == m_group.ID)
                {
                    m_model.BcGroupJet[i] = bakGroup;
                    break;
                }
            }
        }

        /// <summary>
        /// Enter is only swallowed here. The value is read later by UpdateCell or the OK handler.
        /// </summary>
        private void txtPortTotal_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {

                e.SuppressKeyPress = true;
            }
        }

        private void txtDiameter_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {

                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// Enter in the group name is swallowed, and the name is written to the group only in
        /// btnOK_Click.
        /// </summary>
        private void txtGroupName_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {

                e.SuppressKeyPress = true;
            }
        }

        private void txtAdjustmentFactor_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {

                e.SuppressKeyPress = true;
            }
        }

        private void txtErrorCriteria_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {

                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// Swallows Enter; NUDJP is read when the cell is saved.
        /// </summary>
        private void txtNUDJP_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {

                e.SuppressKeyPress = true;
            }
        }

        private void txtElevation_TextChanged(object sender, EventArgs e)
        {

        }

        private void txtVerticalAngle_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {

                e.SuppressKeyPress = true;
            }
        }
        private void txtHorizontalAngle_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {

                e.SuppressKeyPress = true;
            }
        }

        private void txtConstFlow_TextChanged(object sender, EventArgs e)
        {

        }

        private void txtConstFlow_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {

                e.SuppressKeyPress = true;
            }
        }

        private void txtElement_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {

                e.SuppressKeyPress = true;
            }
        }


        /// <summary>
        /// Represents the txtIteration keyup event. 
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arugment.</param>
        private void txtIteration_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter is swallowed, and the iteration count is copied into every cell on OK or
            // Update All.
            if (e.KeyCode == Keys.Enter)
            {
                e.SuppressKeyPress = true;
            }
        }

        private void btnUpdateAllCells_Click(object sender, EventArgs e)
        {

            // Copies every form setting into each cell of the group: the group-level options as in
            // btnOK_Click, plus the port, elevation, flow and series values that UpdateCell
            // writes. Grid indices and K are not copied and stay per cell.
            for (int i = 0; i < m_group.Cells.Count; i++)
            {
                BcJetPlumeCell cell = (BcJetPlumeCell)(m_group.Cells[i]);

                float.TryParse(this.txtAdjustmentFactor.Text, out cell.CFRD);
                float.TryParse(this.txtErrorCriteria.Text, out cell.DJPER);

                cell.ICAL = this.cbxControlType.SelectedIndex;
                cell.IOUTJP = this.cbxDiagnostics.SelectedIndex;
                cell.ISENT = this.cbxEntraimentOption.SelectedIndex;
                cell.ISTJP = this.cbxEntraimentStop.SelectedIndex;

                int.TryParse(this.txtElement.Text, out cell.NJEL);
                int.TryParse(this.txtIteration.Text, out cell.NJPMX);

                // Set constant options
                cell.QQJP = 0f;
                cell.NQSERJP = 0;
                cell.PrimaryId = 0;
                // These reset values are overwritten further down: QQJP by the constant flow box,
                // IOUTJP by the diagnostics combo, and NQSERJP and PrimaryId by AssignFlow when
                // the flow combo is enabled.
                cell.IOUTJP = 0;


                // Unparsable text stores 0, as in UpdateCell.
                int.TryParse(this.txtNUDJP.Text, out cell.NUDJP);

                cell.NPORT = Utilities.ParseInt(this.txtPortTotal.Text, cell.NPORT);
                cell.DJET = Utilities.ParseFlt(this.txtDiameter.Text, cell.DJET);
                cell.PHJET = Utilities.ParseFlt(this.txtVerticalAngle.Text, cell.PHJET);
                cell.THJET = Utilities.ParseFlt(this.txtHorizontalAngle.Text, cell.THJET);
                cell.XJET = Utilities.ParseFlt(this.txtX.Text, cell.XJET);
                cell.YJET = Utilities.ParseFlt(this.txtY.Text, cell.YJET);
                cell.ZJET = Utilities.ParseFlt(this.txtElevation.Text, cell.ZJET);

                cell.NZPRJP = 20;

                float.TryParse(this.txtConstFlow.Text, out cell.QQJP);

                // Set entrainment options
                if (Utilities.GetDescription<EntrainmentOption>(EntrainmentOption.JetPlume).Equals(this.cbxEntraimentOption.Text))
                {
                    // Text matching reassigns ISENT and ISTJP with the same numbers as the combo
                    // positions copied above.
                    cell.ISENT = 0;
                }
                else if (Utilities.GetDescription<EntrainmentOption>(EntrainmentOption.FCB).Equals(this.cbxEntraimentOption.Text))
                {
                    cell.ISENT = 1;
                }

                // Set entrainment stop options
                if (Utilities.GetDescription<EntrainmentStop>(EntrainmentStop.CeaseDirectlyAfter).Equals(this.cbxEntraimentStop.Text))
                {
                    cell.ISTJP = 2;
                }
                else if (Utilities.GetDescription<EntrainmentStop>(EntrainmentStop.WithDownWellingVelocity).Equals(this.cbxEntraimentStop.Text))
                {
                    cell.ISTJP = 1;
                }

                // Set diagnostics 
                cell.IOUTJP = this.cbxDiagnostics.SelectedIndex;


                // Series are assigned per cell, so the group's PrimaryId or SecondaryId ends with
                // this same selection.
                AssignFlow(cell);
            }


            // Reports the count of cells in the group; UpdateBC is not called here.
            EVRALIX.Common.SystemHelpers.DialogService.Show(string.Format(EVRALIX.EFDC.Constants.Change_N_Cells, m_group.Cells.Count), EVRALIX.EE.EE_Config.ApplicationName());

        }
    }
}
