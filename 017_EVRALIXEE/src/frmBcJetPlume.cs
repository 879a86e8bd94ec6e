/*
 * Edits one jet/plume boundary-condition group of a model and browses its cells one at a time. The
 * constructor maps the discharge and withdrawal text boxes into two field sets, then BindData
 * works out the model, group and cell from whichever arguments it is given, and fills the group
 * controls, combo boxes and concentration grids. ShowBoundaryCell fills the per-cell fields by
 * looking up the grid cells at the discharge and withdrawal positions. It then rebuilds the series
 * combos, lines up the cell scroll bar, refreshes the duplicate-position warnings and raises
 * OnShowCell. All of this reads and writes the shared m_model, m_group and m_cell, so BindData
 * must run before any Show method.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using System.Windows.Forms;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC;
using EVRALIX.Data.InputDataModels.BoundaryConditions;
using EVRALIX.Common.SystemHelpers;
using Cell = EVRALIX.EFDC.Cell;
using Constants = EVRALIX.EFDC.Constants;
using EVRALIX.Common;
using EVRALIX.Common.Graphics;

#endregion

namespace EVRALIX.EE
{
    public partial class frmBcJetPlume : frmBase
    {
        protected Form m_parent;
        protected Model m_model;
        protected JetPlumeBcGroup m_group;
        protected BcJetPlumeCell m_cell;
        private ComboBox m_cbx;
        protected ComboBox cbxVariable;
        protected bool isValidData;
        /// <summary>
        /// When true, SetHSBCellValue returns at once without touching the scroll bar or the
        /// cell-number box.
        /// </summary>
        private bool _inScrollHandler;
        /// <summary>
        /// Read-only to callers through SeriesTotalOrNameChanged.
        /// </summary>
        private bool isSerialTotalOrNameChanged;
        /// <summary>
        /// Holds the addBCGrp flag passed to the constructor.
        /// </summary>
        private bool addBC;
        /// <summary>
        /// Deep copy of m_group taken right after the first BindData, so it reflects the group that
        /// BindData resolved rather than the constructor argument.
        /// </summary>
        private JetPlumeBcGroup bakGroup;
        /// <summary>
        /// Shows warning messages against individual text boxes through errorProviderBcJetPlume;
        /// RefreshDuplicateWarning is its only user here.
        /// </summary>
        private CellValidationFeedback m_feedback;

        /// <summary>
        /// Bundles the six text boxes that describe one end of a jet/plume cell: grid index L,
        /// column, row, layer K, depth and bottom elevation.
        /// </summary>
        private sealed class CellFields
        {
            public TextBox L;
            public TextBox Col;
            public TextBox Row;
            public TextBox K;
            public TextBox Depth;
            public TextBox Bottom;
        }

        /// <summary>
        /// Discharge end: K is null because this form has no discharge layer box, and its depth and
        /// bottom boxes are txtUsDepth and txtUsBottom, the same ones ShowBoundaryCell fills for
        /// the discharge grid cell.
        /// </summary>
        private readonly CellFields m_dischargeFields;
        /// <summary>
        /// Withdrawal end: it includes the layer box txtUP_K and uses txtDsDepth and txtDsBottom,
        /// matching what ShowBoundaryCell fills for the withdrawal grid cell.
        /// </summary>
        private readonly CellFields m_withdrawalFields;

        private IContainer components;
        private Label label16;
        private TextBox txtUP_Ldx;
        private Label label17;
        private TextBox txtUP_Row;
        private Label label24;
        private TextBox txtPortTotal;
        private TextBox txtDiameter;
        private Label label18;
        private TextBox txtUP_Col;
        private Label label15;
        private TextBox txtDN_Ldx;
        private Label label6;
        private TextBox txtDN_Row;
        private Label label20;
        private Label label7;
        private TextBox txtWRSeriesCount;
        private Label label14;
        private TextBox txtNUDJP;
        private Label label25;
        private ComboBox cbxFlowSeries;
        private ComboBox cbxWRSeries;
        private Label label23;
        private Label label22;
        private TextBox txtFlowSeriesCount;
        private TextBox txtGroupCount;
        private Label label5;
        private Label label11;
        private Button btnEditFlowSeries;
        private Label label12;
        private ComboBox cbxControlType;
        private TextBox txtGroupName;
        private Label label3;
        private TextBox txtDsDepth;
        private TextBox txtDN_Col;
        private Label label9;
        private TextBox txtUsDepth;
        private TextBox txtUsBottom;
        private Label label8;
        private Panel panel1;
        private Label label2;
        private Panel panel2;
        private Button btnCancel;
        private Button btnOK;
        private GroupBox groupBox1;
        private GroupBox groupBox5;
        private Label label28;
        private TextBox txtHorizontalAngle;
        private Label label26;
        private TextBox txtElevation;
        private Label label27;
        private TextBox txtVerticalAngle;
        private TextBox txtCellCount;
        private Label label13;
        private Button btnCellRemoveAll;
        private Button btnCellRemove;
        private Button btnCellAdd;
        private GroupBox groupBox4;
        private TextBox txtDsBottom;
        private Label label21;
        private TextBox txtCellNum;
        private Label label1;
        private GroupBox groupBox3;
        private GroupBox groupBox7;
        private GroupBox groupBox6;
        private ComboBox cbxEntraimentStop;
        private Label label32;
        private TextBox txtConstFlow;
        private Label label29;
        private GroupBox groupBox2;
        private GroupBox grpConst;
        private DataGridView dgvConst;
        private ErrorProvider errorProviderBcJetPlume;
        private TabControl tabControlBGC;
        private TabPage tabTimeVarying;
        private GroupBox grpVariable;
        private DataGridView dgvVariable;
        private TabPage tabConstant;
        private Button btnEditWRSeries;
        private EVRALIX.Controls.FlatScrollBar hsbCell;
        private Button btnDistrQ;
        private Button btnAll;
        private System.Windows.Forms.ToolTip toolTipBC;
        private GroupBox groupBox8;
        private TextBox txtIteration;
        private Label label19;
        private Label label30;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewComboBoxColumn DataSeries;
        private DataGridViewButtonColumn ColumnShowDataSeries;
        private TextBox txtElement;
        private Label label4;
        private TextBox txtAdjustmentFactor;
        private Label label33;
        private TextBox txtErrorCriteria;
        private Label label34;
        private ComboBox cbxEntraimentOption;
        private Label label31;
        private TextBox txtY;
        private Label label35;
        private TextBox txtX;
        private Label label10;
        private Label lblGroupConcentrations;
        private DataGridViewTextBoxColumn Constituent;
        private DataGridViewTextBoxColumn Conc;
        private ComboBox cbxDiagnostics;
        private Label label36;
        private TextBox txtUP_K;
        private Label label37;
        private Button btnUpdateAllCells;

        public Model Model
        {
            get { return m_model; }
            set { m_model = value; }
        }

        public JetPlumeBcGroup Group
        {
            get { return m_group; }
            set { m_group = value; }
        }

        public BcJetPlumeCell BcCell
        {
            get { return m_cell; }
            set { m_cell = value; }
        }

        public event EventHandler OnShowCell;

        public bool SeriesTotalOrNameChanged
        {
            get
            {
                return isSerialTotalOrNameChanged;
            }
        }

        /// <summary>
        /// Always added first to both series combos, so the "none" entry sits at position 0 and the
        /// model's series follow from position 1 in list order.
        /// </summary>
        EVRALIX.Common.ComboboxItem NoneSeriesItem = new EVRALIX.Common.ComboboxItem(EVRALIX.EFDC.Constants.NONE_SERIES_NAME, EVRALIX.EFDC.Constants.NONE_SERIES_ID);

        /// <summary>
        /// Passing a cell takes priority over a group, and a group over the model; see BindData for
        /// how the three are resolved.
        /// </summary>
        public frmBcJetPlume(Form parent, Model model, JetPlumeBcGroup group, BcJetPlumeCell cell = null, bool addBCGrp = false)
        {
            // Must come first, because the field sets and the feedback object below reference
            // designer-created controls and the components container.
            InitializeComponent();

            Icons.ApplyDialogIcon(this);

            m_feedback = new CellValidationFeedback(this, errorProviderBcJetPlume, components);

            m_dischargeFields = new CellFields
            {
                L = txtDN_Ldx,
                Col = txtDN_Col,
                Row = txtDN_Row,
                K = null,
                Depth = txtUsDepth,
                Bottom = txtUsBottom
            };
            m_withdrawalFields = new CellFields
            {
                L = txtUP_Ldx,
                Col = txtUP_Col,
                Row = txtUP_Row,
                K = txtUP_K,
                Depth = txtDsDepth,
                Bottom = txtDsBottom
            };
            m_parent = parent;
            addBC = addBCGrp;
            // Runs after both field sets and m_feedback exist, since ShowBoundaryCell calls
            // RefreshDuplicateWarning, which uses m_feedback.
            BindData(model, group, cell);

            //Store a backup of m_group; for restore if group or series name conflict are resolved by modifying group or series name.
            bakGroup = m_group != null ? m_group.Clone() as JetPlumeBcGroup : null;

        }

        /// <summary>
        /// Resolves the working model, group and cell in priority order. A cell wins: its group is
        /// used when group is null, and the model always comes from the group, so the model
        /// argument is ignored. Otherwise a given group is used with its own model, or the argument
        /// when that is null, and its first cell. Otherwise the model's first jet group and that
        /// group's first cell are used. If nothing usable is found, the fields keep their previous
        /// values and no control is filled.
        /// </summary>
        public void BindData(Model model, JetPlumeBcGroup group, BcJetPlumeCell cell)
        {
            if (cell != null)
            {
                m_cell = cell;
                // m_group must be non-null here, since the next line dereferences it.
                m_group = group ?? cell.Group;
                m_model = m_group.Model;
            }
            else
            {
                if (group != null)
                {
                    m_model = group.Model == null? model: group.Model;
                    m_group = group;
                    m_cell = m_group != null && m_group.Cells.Count > 0 ? m_group.Cells[0] : null;
                }
                else
                {
                    if (model != null)
                    {
                        m_model = model;
                        // Example: a repository with two jet groups opens on the first; with none,
                        // m_group stays null and the block at the end skips all binding.
                        m_group = model.BoundaryConditionRepository.BcGroupJet.Count > 0 ? model.BoundaryConditionRepository.BcGroupJet[0] : null;
                        m_cell = m_group != null && m_group.Cells.Count > 0 ? m_group.Cells[0] : null;
                    }
                }
            }

            if (m_model != null && m_group != null)
            {
                // The flow-series count comes from the JSON input's psbc section, while the
                // withdrawal/return count is taken from the QWRSR list length.
                txtFlowSeriesCount.Text = m_model.JsonInputData.boundary_conditions.psbc.NumberOfTimeSeries.ToString();
                txtGroupCount.Text = string.Format("{0}", m_model.BoundaryConditionRepository.BcGroupJet.Count);
                txtWRSeriesCount.Text = m_model.QWRSR.Count.ToString();
                txtGroupName.Text = m_group.Name;

                // These four binders read m_group and m_cell, so they must run after both are
                // resolved above.
                BindJetPlumeType();
                BindEntrainmentOpt();
                BindEntrainmentStop();
                BindDiagnostics();

                dgvVariable.RowHeadersVisible = false;
                dgvConst.RowHeadersVisible = false;

                // The width is only set when the designer supplied a second column.
                if (dgvVariable.ColumnCount > 1)
                {
                    dgvVariable.Columns[1].Width = 180;
                }

                // With a cell the grids bind to the cell's group. Without one they bind to
                // m_group.
                if (m_cell != null)
                {
                    EE_BoundaryDataEdit.BindDataVaryingConcentration(m_model, dgvVariable, m_cell.Group.Options.SeriesIndices);
                    EE_BoundaryDataEdit.BindConstantConcentration(m_model, (int)m_cell.Group.Type, m_cell.Group.Options, dgvConst, false);
                }
                else
                {
                    EE_BoundaryDataEdit.BindDataVaryingConcentration(m_model, dgvVariable, m_group.Options.SeriesIndices);
                    EE_BoundaryDataEdit.BindConstantConcentration(m_model, (int)m_group.Type, m_group.Options, dgvConst, false);
                }

                // The group fields are filled before the cell fields. The scroll-bar range is set
                // last, after ShowBoundaryCell has already run.
                ShowBoundaryGroup();
                ShowBoundaryCell();
                txtCellNum.Text = string.Format("{0}", hsbCell.Value);
                // Example: with 3 cells the bar runs 1 to 3; with 0 cells both ends are 0.
                hsbCell.Maximum = Math.Max(0, m_group.Cells.Count);
                hsbCell.Minimum = m_group.Cells.Count > 0 ? 1 : 0;
            }
        }

        /// <summary>
        /// Toggles only the grid-index boxes of both ends; the depth and bottom boxes are left as
        /// they are.
        /// </summary>
        void EnableCellIdxControls(bool enable)
        {
            txtDN_Ldx.Enabled = enable;
            txtDN_Col.Enabled = enable;
            txtDN_Row.Enabled = enable;
            txtUP_Ldx.Enabled = enable;
            txtUP_Col.Enabled = enable;
            txtUP_Row.Enabled = enable;
            txtUP_K.Enabled = (enable);
        }
        /// <summary>
        /// The dictionary's insertion order becomes the combo order. The selection is then set by
        /// casting the group's type to int, which treats the enum's numeric value as a list
        /// position; ShowBoundaryCell reads position 2 as UseJPWithWRFlows.
        /// </summary>
        private void BindJetPlumeType()
        {
            Dictionary<EVRALIX.EFDC.BoundaryConditions.JetPlumeType, string> valuePairs = new Dictionary<JetPlumeType, string>();
            valuePairs.Add(JetPlumeType.BypassJPCalculation, EnumHelper.GetDescription(JetPlumeType.BypassJPCalculation));
            valuePairs.Add(JetPlumeType.UseJPWithQSERFlows, EnumHelper.GetDescription(JetPlumeType.UseJPWithQSERFlows));
            valuePairs.Add(JetPlumeType.UseJPWithWRFlows, EnumHelper.GetDescription(JetPlumeType.UseJPWithWRFlows));
            cbxControlType.DataSource = new BindingSource(valuePairs, null);
            cbxControlType.DisplayMember = "Value";
            cbxControlType.ValueMember = "Key";
            // Ensures a selection exists even when no group is bound.
            cbxControlType.SelectedIndex = 0;
            if (m_group != null)
            {
                cbxControlType.SelectedIndex = (int)m_group.Options.Type;
            }
        }

        /// <summary>
        /// The selection is applied only when a cell is bound, although the value comes from the
        /// group's entrainment criteria; the enum value is again used as a list position.
        /// </summary>
        private void BindEntrainmentOpt()
        {
            Dictionary<EVRALIX.EFDC.BoundaryConditions.EntrainmentOption, string> valuePairs = new Dictionary<EVRALIX.EFDC.BoundaryConditions.EntrainmentOption, string>();
            valuePairs.Add(EVRALIX.EFDC.BoundaryConditions.EntrainmentOption.UseMaxOfShearOrForced, EnumHelper.GetDescription(EVRALIX.EFDC.BoundaryConditions.EntrainmentOption.UseMaxOfShearOrForced));
            valuePairs.Add(EVRALIX.EFDC.BoundaryConditions.EntrainmentOption.UseSumOfShearOrForced, EnumHelper.GetDescription(EVRALIX.EFDC.BoundaryConditions.EntrainmentOption.UseSumOfShearOrForced));
            cbxEntraimentOption.DataSource = new BindingSource(valuePairs, null);
            cbxEntraimentOption.DisplayMember = "Value";
            cbxEntraimentOption.ValueMember = "Key";
            if (m_cell != null)
            {
                cbxEntraimentOption.SelectedIndex = (int)m_group.Options.EntrainmentCriteria.Option;
            }
        }

        /// <summary>
        /// As with the entrainment option, the stop choice is set from the group options only when
        /// a cell is bound, using the enum's int value as the position.
        /// </summary>
        private void BindEntrainmentStop()
        {
            Dictionary<EVRALIX.EFDC.BoundaryConditions.EntrainmentStop, string> valuePairs = new Dictionary<EVRALIX.EFDC.BoundaryConditions.EntrainmentStop, string>();
            valuePairs.Add(EVRALIX.EFDC.BoundaryConditions.EntrainmentStop.AtSpecifiedNumberOfElements, EnumHelper.GetDescription(EVRALIX.EFDC.BoundaryConditions.EntrainmentStop.AtSpecifiedNumberOfElements));
            valuePairs.Add(EVRALIX.EFDC.BoundaryConditions.EntrainmentStop.CenterlinePenetrates, EnumHelper.GetDescription(EVRALIX.EFDC.BoundaryConditions.EntrainmentStop.CenterlinePenetrates));
            valuePairs.Add(EVRALIX.EFDC.BoundaryConditions.EntrainmentStop.BoundaryPenetrates, EnumHelper.GetDescription(EVRALIX.EFDC.BoundaryConditions.EntrainmentStop.BoundaryPenetrates));
            cbxEntraimentStop.DataSource = new BindingSource(valuePairs, null);
            cbxEntraimentStop.DisplayMember = "Value";
            cbxEntraimentStop.ValueMember = "Key";
            if (m_cell != null)
            {
                cbxEntraimentStop.SelectedIndex = (int)m_group.Options.StopPlumeGrouthOption;
            }
        }

        /// <summary>
        /// The combo's items come from the designer. Values of 3 or more are not applied, and the
        /// combo keeps whatever selection it already had.
        /// </summary>
        private void BindDiagnostics()
        {
            if (m_group != null && m_group.Options.DianosticsOption < 3)
            {
                cbxDiagnostics.SelectedIndex = m_group.Options.DianosticsOption;
            }
        }

        /// <summary>
        /// Returns the first other cell in the group whose discharge column and row equal the given
        /// pair. The current cell is skipped by reference, so it never matches itself. Zero or
        /// negative indices, or no group, give null.
        /// </summary>
        private BcJetPlumeCell FindDuplicateDischarge(int IQJP, int JQJP)
        {
            if (m_group == null || IQJP <= 0 || JQJP <= 0) return null;

            foreach (BcJetPlumeCell cell in m_group.Cells)
            {
                if (cell != null && cell != m_cell && cell.Options.column_idx == IQJP && cell.Options.row_idx == JQJP)
                {
                    return cell;
                }
            }
            return null;
        }

        /// <summary>
        /// Like FindDuplicateDischarge, but a match also requires the same withdrawal layer. Only
        /// the column and row are checked for being positive; the layer is not.
        /// </summary>
        private BcJetPlumeCell FindDuplicateWithdrawal(int IUPJP, int JUPJP, int KUPJP)
        {
            if (m_group == null || IUPJP <= 0 || JUPJP <= 0) return null;

            foreach (BcJetPlumeCell cell in m_group.Cells)
            {
                if (cell != null && cell != m_cell
                    && cell.Options.Withdrawal.Column == IUPJP
                    && cell.Options.Withdrawal.Row == JUPJP
                    && cell.Options.Withdrawal.Layer == KUPJP)
                {
                    return cell;
                }
            }
            return null;
        }

        /// <summary>
        /// Re-parses the position boxes and places a warning on each box of a colliding end. When a
        /// box does not parse or there is no duplicate, an empty message is passed, which replaces
        /// any earlier warning text.
        /// </summary>
        private void RefreshDuplicateWarning()
        {
            if (m_feedback == null) return;

            BcJetPlumeCell dischargeDup = null;
            int iqjp, jqjp;
            // Both boxes must parse as integers before any search happens; otherwise dischargeDup
            // stays null.
            if (int.TryParse(txtDN_Col.Text, out iqjp) && int.TryParse(txtDN_Row.Text, out jqjp))
            {
                dischargeDup = FindDuplicateDischarge(iqjp, jqjp);
            }
            // Report the 1-based cell number shown to the user.
            string msg = dischargeDup != null
                ? string.Format(Constants.JetPlumeDischargeExists, m_group.Cells.IndexOf(dischargeDup) + 1)
                : "";
            // The same message goes on both the column and row boxes, since the pair together
            // defines the position.
            m_feedback.SetWarning(txtDN_Col, msg);
            m_feedback.SetWarning(txtDN_Row, msg);

            BcJetPlumeCell withdrawalDup = null;
            int iupjp, jupjp, kupjp;
            // All three withdrawal boxes, including the layer, must parse before searching.
            if (int.TryParse(txtUP_Col.Text, out iupjp) && int.TryParse(txtUP_Row.Text, out jupjp) && int.TryParse(txtUP_K.Text, out kupjp))
            {
                withdrawalDup = FindDuplicateWithdrawal(iupjp, jupjp, kupjp);
            }
            // Example: a clashing cell at list index 2 is reported as cell 3.
            msg = withdrawalDup != null
                ? string.Format(Constants.JetPlumeWithdrawalExists, m_group.Cells.IndexOf(withdrawalDup) + 1)
                : "";
            m_feedback.SetWarning(txtUP_Col, msg);
            m_feedback.SetWarning(txtUP_Row, msg);
            m_feedback.SetWarning(txtUP_K, msg);
        }

        /// <summary>
        /// Fills the cell fields from m_cell. The diffuser-port values are per cell, while the
        /// constant flow, element count and iteration limit come from the group options.
        /// </summary>
        private void ShowBoundaryCell()
        {
            // With no cells the index boxes are disabled, even though the rest of the method still
            // runs when m_cell is set.
            EnableCellIdxControls(m_group.Cells.Count == 0 ? false : true);
            if (m_cell != null)
            {
                // Sender for OnShowCell: it starts as the boundary cell and is replaced by the
                // discharge grid cell when the grid lookup finds one.
                object discharge = m_cell;

                txtPortTotal.Text = m_cell.Options.DiffuserPort.NumberofPort.ToString();
                txtDiameter.Text = m_cell.Options.DiffuserPort.Diameter.ToString();
                txtX.Text = m_cell.Options.DiffuserPort.Location.X.ToString();
                txtY.Text = m_cell.Options.DiffuserPort.Location.Y.ToString();
                txtElevation.Text = m_cell.Options.DiffuserPort.Location.Elevation.ToString();
                txtVerticalAngle.Text = m_cell.Options.DiffuserPort.VerticalAngle.ToString();
                txtHorizontalAngle.Text = m_cell.Options.DiffuserPort.HorizontalAngle.ToString();
                txtConstFlow.Text = m_group.Options.ConstantFlow.ToString();
                txtElement.Text = m_group.Options.MaximumNumberOfElements.ToString();
                txtIteration.Text = m_group.Options.EntrainmentCriteria.MaximumNumberOfIterations.ToString();
                // The cell's discharge (IQJP/JQJP) is reached through its grid cell; show its
                // 1-based L, depth, and bottom elevation.
                if (m_model != null && m_cell != null)
                {
                    // The grid lookup is by the stored column and row. The L box shows the grid
                    // cell's ID plus one, and depth and bottom elevation are shown to three
                    // decimals.
                    Cell gridCell = m_model.Grid.Cell(m_cell.Options.column_idx, m_cell.Options.row_idx);
                    if (gridCell != null)
                    {
                        txtDN_Ldx.Text = (gridCell.ID + 1).ToString();
                        txtDN_Row.Text = gridCell.Row.ToString();
                        txtDN_Col.Text = gridCell.Col.ToString();
                        txtUsDepth.Text = gridCell.Depth.ToString("F3");
                        txtUsBottom.Text = gridCell.BELV.ToString("F3");
                        discharge = gridCell;
                    }
                    else
                    {
                        // With no grid cell at the stored position, the discharge boxes are
                        // blanked rather than left showing the previous cell's values.
                        txtDN_Ldx.Text = "";
                        txtDN_Row.Text = "";
                        txtDN_Col.Text = "";
                        txtUsDepth.Text = "";
                        txtUsBottom.Text = "";
                    }
                }
                // The cell's withdrawal (IUPJP/JUPJP, layer KUPJP) is reached through
                // its grid cell; show its 1-based L, layer, depth, and bottom elevation.
                if (m_model != null && m_cell != null)
                {
                    // The withdrawal end is looked up the same way. The layer box shows the stored
                    // withdrawal layer, not a value taken from the grid cell.
                    Cell gridCell = m_model.Grid.Cell(m_cell.Options.Withdrawal.Column, m_cell.Options.Withdrawal.Row);
                    if (gridCell != null)
                    {
                        txtUP_Ldx.Text = (gridCell.ID + 1).ToString();
                        txtUP_Row.Text = gridCell.Row.ToString();
                        txtUP_Col.Text = gridCell.Col.ToString();
                        txtUP_K.Text = m_cell.Options.Withdrawal.Layer.ToString();
                        txtDsDepth.Text = gridCell.Depth.ToString("F3");
                        txtDsBottom.Text = gridCell.BELV.ToString("F3");
                    }
                    else
                    {
                        txtUP_Ldx.Text = "";
                        txtUP_Row.Text = "";
                        txtUP_Col.Text = "";
                        txtUP_K.Text = "";
                        txtDsDepth.Text = "";
                        txtDsBottom.Text = "";
                    }

                    // Both series combos are cleared and rebuilt each time a cell is shown, which
                    // drops any earlier selection before it is reapplied below.
                    BindFlowSeriesCombobox();
                    BindWRSeriesCombobox();
                    // Control-type position 2 switches from the flow-series combo to the
                    // withdrawal/return combo and its edit button; the flow edit button stays
                    // enabled either way.
                    cbxFlowSeries.Enabled = cbxControlType.SelectedIndex == 2 ? false : true;
                    btnEditFlowSeries.Enabled = true;

                    cbxWRSeries.Enabled = (cbxControlType.SelectedIndex == 2 ? true : false);
                    btnEditWRSeries.Enabled = (cbxControlType.SelectedIndex == 2 ? true : false);

                    if (cbxFlowSeries.Enabled && m_group.Options.FlowSeriesId > -1 && cbxFlowSeries.Items.Count > 0)
                    {
                        // The stored series id is used directly as a combo position, where
                        // position 0 is the "none" entry.
                        cbxFlowSeries.SelectedIndex = m_group.Options.FlowSeriesId;
                    }

                    if (cbxWRSeries.Enabled && m_group.Options.WRSeriesId > -1 && cbxWRSeries.Items.Count > 0)
                    {
                        cbxWRSeries.SelectedIndex = m_group.Options.WRSeriesId;
                        // Displaying a cell also writes the group's withdrawal/return series id
                        // into this cell's SecondaryId, changing the model.
                        m_cell.Options.SecondaryId = m_group.Options.WRSeriesId;
                    }
                    // Keeps the scroll bar in step with the cell now shown, without re-entering
                    // the scroll handler.
                    SetHSBCellValue();
                }
                // Runs after every position box has been filled, because it parses their text.
                RefreshDuplicateWarning();
                if (OnShowCell != null)
                {
                    OnShowCell(discharge, null);
                }
            }
        }

        /// <summary>
        /// Moves the scroll bar to m_cell's 1-based position in the group. The ValueChanged handler
        /// is detached while doing this, so the programmatic change does not raise
        /// hsbCell_ValueChanged.
        /// </summary>
        private void SetHSBCellValue()
        {
            if (_inScrollHandler)
            {
                return;
            }

            hsbCell.ValueChanged -= hsbCell_ValueChanged;

            if (m_cell != null)
            {
                int idx = m_group.Cells.IndexOf(m_cell);
                if (idx >= 0)
                {
                    int displayValue = idx + 1;  // hsbCell Value is 1-based; guard against mismatches
                    // Example: m_cell at index 0 gives value 1. If that value lies outside the
                    // current range, the bar is left unchanged and the text below shows its
                    // existing value.
                    if (displayValue >= hsbCell.Minimum && displayValue <= hsbCell.Maximum)
                    {
                        hsbCell.Value = displayValue;
                    }
                }
            }

            txtCellNum.Text = hsbCell.Value.ToString();

            // Reattached on every normal exit; the early return above happens before the handler
            // is detached.
            hsbCell.ValueChanged += hsbCell_ValueChanged;
        }

        /// <summary>
        /// Each entry shows the series name and carries its ID as the value, after the leading
        /// "none" item.
        /// </summary>
        void BindFlowSeriesCombobox()
        {
            cbxFlowSeries.Items.Clear();
            cbxFlowSeries.Items.Add(NoneSeriesItem);

            foreach (var series in m_model.QSER)
            {
                EVRALIX.Common.ComboboxItem item = new ComboboxItem();
                item.Text = series.Name;
                item.Value = series.ID;
                cbxFlowSeries.Items.Add(item);
            }
        }

        /// <summary>
        /// Same structure as the flow-series combo, built from the model's QWRSR list.
        /// </summary>
        void BindWRSeriesCombobox()
        {
            cbxWRSeries.Items.Clear();
            cbxWRSeries.Items.Add(NoneSeriesItem);

            foreach (var series in m_model.QWRSR)
            {
                EVRALIX.Common.ComboboxItem item = new ComboboxItem();
                item.Text = series.Name;
                item.Value = series.ID;
                cbxWRSeries.Items.Add(item);
            }
        }

        /// <summary>
        /// Shows the group name and cell count whenever a group is bound, and the group's
        /// entrainment, convergence and update-interval values only when a cell is also bound.
        /// </summary>
        private void ShowBoundaryGroup()
        {
            if (m_group != null)
            {
                txtGroupName.Text = m_group.Name;
                txtCellCount.Text = m_group.Cells.Count.ToString();
                if (m_cell != null)
                {
                    // Entrainment / iteration / adjustment-factor values are read from
                    // the group-level options.
                    txtAdjustmentFactor.Text = m_group.Options.EntrainmentCriteria.FroudeNumberAdjustmentFactor.ToString();
                    txtErrorCriteria.Text = m_group.Options.EntrainmentCriteria.ConvergenceCriteria.ToString();
                    // The value is read from the group options, like the two above.
                    txtNUDJP.Text = m_group.Options.NumberofTimeStepforUpdate.ToString();
                }
            }
        }
    }
}
