using System;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Common;
using ControlType = EVRALIX.EFDC.BoundaryConditions.ControlType;

namespace EVRALIX.EE
{
    /// <summary>
    /// Dialog for the upstream and downstream reference cells of a time-controlled structure. The
    /// references are written back to the bound cell's Control only when OK is clicked.
    /// </summary>
    public class frmBcStrCtrlLocation : frmBase
    {
        protected BoundaryGroup grp;
        /// <summary>
        /// Set by the parameterized constructor; nothing else in this class reads it.
        /// </summary>
        protected System.Windows.Forms.Form m_parent = null;
        /// <summary>
        /// Source of the grid used for every lookup; must be non-null before any Leave handler or
        /// OK runs.
        /// </summary>
        protected Model m_model = null;
        protected BoundaryGroup m_group = null;
        /// <summary>
        /// The structure cell whose Control receives the references when OK succeeds.
        /// </summary>
        protected BcStructCell m_cell = null;
        /// <summary>
        /// Chooses whether the downstream boxes are shown, checked and saved.
        /// </summary>
        protected ControlType m_controlType;

        /// <summary>
        /// Replaces only the reference; the boxes are not refreshed until BindData is called.
        /// </summary>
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

        /// <summary>
        /// Shared by all the Leave handlers, which only ever set it to false; btnOK_Click is the
        /// one place that sets it back to true before rechecking.
        /// </summary>
        protected bool isValidData = true;

        /// <summary>
        /// Leaves the model, group and cell null, so a caller using this constructor must call
        /// BindData before showing the dialog.
        /// </summary>
        public frmBcStrCtrlLocation()
        {
            InitializeComponent();

            // Reuses the icon associated with the running executable, so the dialog matches the
            // application.
            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(System.Windows.Forms.Application.ExecutablePath);
        }

        /// <summary>
        /// Builds the controls first, so that BindData can write into the text boxes.
        /// </summary>
        public frmBcStrCtrlLocation(System.Windows.Forms.Form parent, Model model,
        BoundaryGroup group, BcStructCell cell, ControlType controlType)
        {
            InitializeComponent();
            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(System.Windows.Forms.Application.ExecutablePath);

            m_parent = parent;
            BindData(model, group, cell, controlType);
        }

        /// <summary>
        /// Fills the dialog from the model. The caller must pass a cell whose Control is set,
        /// unless controlType is DepthDiffDsUs or WSER, because the field reads below dereference
        /// Control directly.
        /// </summary>
        public void BindData(Model model, BoundaryGroup group, BcStructCell cell, ControlType controlType)
        {
            // Stored before any box is filled, because the lookups below go through m_model.Grid.
            m_model = model;
            m_group = group;
            m_cell = cell;
            m_controlType = controlType;

            // Only these two control types get a ControlStructure created on demand. For any other
            // type a null Control would fail on the next lines.
            if (controlType == ControlType.DepthDiffDsUs || controlType == ControlType.WSER)
            {
                // An existing Control is kept, so references already set on the cell survive
                // reopening the dialog.
                if (m_cell.Control == null)
                {
                    m_cell.Control = new ControlStructure();
                }
            }
           
            // The references are stored as I (column) and J (row). The text boxes round-trip them
            // as plain integers.
            txtUsRow.Text = m_cell.Control.JREFUP.ToString();
            txtUsCol.Text = m_cell.Control.IREFUP.ToString();

            // Grid.Cell takes column first, then row. A box that does not parse falls back to 0,
            // and the info boxes are then filled only if the grid returns a cell.
            Cell cellData = m_model.Grid.Cell(Utilities.ParseInt(txtUsCol.Text, 0), Utilities.ParseInt(txtUsRow.Text, 0));
            // When no cell matches the stored pair, for example 0 and 0 on a new Control, the L,
            // WSEL, depth and bottom boxes keep their designer defaults.
            if (cellData != null)
            {
                // Cell IDs are zero-based but the L box shows them one-based, so ID 0 shows as 1.
                // The L handlers subtract 1 when looking up.
                txtUsIdx.Text = (cellData.ID + 1).ToString();
                // The initial water surface is bottom plus depth. For example, BELV 10.250 and
                // Depth 1.500 show as 11.750.
                txtUsWSEL.Text = String.Format("{0:F3}",cellData.BELV + cellData.Depth);
                // F3 gives three decimals, so a depth of 1.5 shows as 1.500.
                txtUsDepth.Text = cellData.Depth.ToString("F3");
                txtUsBottom.Text = cellData.BELV.ToString("F3");
            }

            // The downstream group is only visible for DepthDiffDsUs, but its boxes are still
            // filled for every type.
            grpDownstreamCell.Visible = m_controlType == ControlType.DepthDiffDsUs;
            
            // Filled even when the group is hidden, so switching a caller to DepthDiffDsUs shows
            // the saved values.
            txtDsRow.Text = m_cell.Control.JREFDN.ToString();
            txtDsCol.Text = m_cell.Control.IREFDN.ToString();

            // Same lookup as the upstream pair; a null result leaves the downstream info boxes
            // unchanged.
            cellData = m_model.Grid.Cell(Utilities.ParseInt(txtDsCol.Text,0), Utilities.ParseInt(txtDsRow.Text,0));
            if (cellData != null)
            {
                txtDsIdx.Text = (cellData.ID + 1).ToString();
                txtDsWSEL.Text = String.Format("{0:F3}", cellData.BELV + cellData.Depth);
                txtDsDepth.Text = cellData.Depth.ToString("F3");
                txtDsBottom.Text = cellData.BELV.ToString("F3");
            }
        }

        /// <summary>
        /// The boxes are checked again here, so an earlier slip that was corrected does not block
        /// the save. While one is empty or outside the grid the dialog stays open. With Control null
        /// the references stay as they were.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // Reset first, because a handler that failed earlier while the user typed would
            // otherwise still block the save.
            isValidData = true;
            // The handlers are called directly with OK's sender; besides validating, they refresh
            // the L, depth and bottom boxes from the grid.
            txtUsCol_Leave(sender, e);
            txtUsRow_Leave(sender, e);
            // The downstream boxes are hidden for other types, so their content is neither checked
            // nor allowed to block the save.
            if (m_controlType == ControlType.DepthDiffDsUs)
            {
                txtDsCol_Leave(sender, e);
                txtDsRow_Leave(sender, e);
            }
            if (isValidData == false)
            {
                // The button's OK result is applied to the form before Click fires, so overriding
                // it with None here is what keeps the dialog open.
                DialogResult = DialogResult.None;
                return;
            }
            if (m_cell.Control == null)
                return;

            // TryParse writes straight into the Control fields, and a failed parse stores 0.
            int.TryParse(txtUsRow.Text, out m_cell.Control.JREFUP);
            // Both upstream fields are written before the type check, so they are saved for every
            // control type.
            int.TryParse(txtUsCol.Text, out m_cell.Control.IREFUP);

            // Only depth-difference control uses a downstream reference. Every other type has
            // IREFDN and JREFDN reset to 0 on save.
            if (m_controlType == ControlType.DepthDiffDsUs)
            {
                // Parsed from the boxes as they stand after the handlers above rewrote them.
                int.TryParse(txtDsRow.Text, out m_cell.Control.JREFDN);
                int.TryParse(txtDsCol.Text, out m_cell.Control.IREFDN);
            }
            else
            {
                // Clears the downstream reference even if an earlier save had set it.
                m_cell.Control.IREFDN = 0;
                m_cell.Control.JREFDN = 0;
            }
        }

        /// <summary>
        /// Looks up a cell by its one-based L index and copies its column, row, depth and bottom
        /// into the upstream boxes. Empty, unparseable or out-of-range input only sets isValidData
        /// to false.
        /// </summary>
        private void txtUsIdx_Leave(object sender, EventArgs e)
        {
            // Trimmed only for the empty check; TryParse below reads the untrimmed text.
            string sIDX = txtUsIdx.Text.Trim();
            if (sIDX == "")
            {
                isValidData = false;
                return;
            }
            // A typed "-1" also leaves idx at -1 and is rejected at once.
            int idx = -1;
            // idx starts at -1 so that a failed parse, which sets it to 0, is still caught by the
            // range check below.
            int.TryParse(txtUsIdx.Text, out idx);
            if (idx == -1)
            {
                isValidData = false;
                return;
            }
            // Valid L values run from 1 to LC inclusive. With LC of 500, 500 is accepted and 501
            // is rejected.
            if (idx <= 0 || idx > m_model.Grid.LC)
            {
                isValidData = false;
                return;
            }
            else
            {
                // Cleared before the lookup, so a value in range counts as accepted even when no
                // cell is found.
                errorProvider1.SetError(txtUsIdx, "");
                // Converts the one-based entry back to the zero-based ID used by the grid.
                Cell cell = m_model.Grid.Cell(idx-1);
                if (cell != null)
                {
                    // Only BindData fills the WSEL boxes; this and the other Leave handlers leave
                    // them as they were.
                    txtUsCol.Text = cell.Col.ToString();
                    txtUsRow.Text = cell.Row.ToString();
                    
                    txtUsDepth.Text = cell.Depth.ToString("F3");
                    txtUsBottom.Text = cell.BELV.ToString("F3");
                    
                    errorProvider1.SetError(txtUsIdx, "");
                    errorProvider1.SetError(txtUsCol, "");
                    errorProvider1.SetError(txtUsRow, "");
                }
            }
        }

        private void txtUsCol_Leave(object sender, EventArgs e)
        {
            if(txtUsCol.Text.Trim()=="" || txtUsRow.Text=="")
            {
                isValidData = false;
                return;
            }
            int idx = -1;
            int.TryParse(txtUsCol.Text, out idx);
            if (idx == -1)
            {
                isValidData = false;
                return;
            }
            if (idx <= 0 || idx > m_model.Grid.IC)
            {
                isValidData = false;
                return;
            }
            errorProvider1.SetError(txtUsCol, "");
            
            // The grid may return null for an I,J pair that is not an active cell. In that case
            // the other boxes keep their previous values.
            Cell cellData = m_model.Grid.Cell(Utilities.ParseInt(txtUsCol.Text, 0), Utilities.ParseInt(txtUsRow.Text, 0));
            if (cellData != null)
            {
                // Writes the grid's own Col and Row back, so text such as "07" becomes "7" and
                // matches what the grid stores.
                txtUsCol.Text = cellData.Col.ToString();
                txtUsRow.Text = cellData.Row.ToString();
                
                // Shown one-based, like the value BindData puts in the L box.
                txtUsIdx.Text = (cellData.ID + 1).ToString();
                txtUsDepth.Text = cellData.Depth.ToString("F3");
                txtUsBottom.Text = cellData.BELV.ToString("F3");

                errorProvider1.SetError(txtUsIdx, "");
                errorProvider1.SetError(txtUsCol, "");
                errorProvider1.SetError(txtUsRow, "");
            }
            
        }

        private void txtUsRow_Leave(object sender, EventArgs e)
        {
            if (txtUsCol.Text.Trim() == "" || txtUsRow.Text == "")
            {
                isValidData = false;
                return;
            }
            int idx = -1;
            int.TryParse(txtUsRow.Text, out idx);
            if (idx == -1)
            {
                isValidData = false;
                return;
            }
            // With JC of 60, 60 passes and 61 sets isValidData to false.
            if (idx <= 0 || idx > m_model.Grid.JC)
            {
                isValidData = false;
                return;
            }
            errorProvider1.SetError(txtUsCol, "");

            Cell cellData = m_model.Grid.Cell(Utilities.ParseInt(txtUsCol.Text, 0), Utilities.ParseInt(txtUsRow.Text, 0));
            if (cellData != null)
            {
                txtUsCol.Text = cellData.Col.ToString();
                txtUsRow.Text = cellData.Row.ToString();

                txtUsIdx.Text = (cellData.ID + 1).ToString();
                txtUsDepth.Text = cellData.Depth.ToString("F3");
                txtUsBottom.Text = cellData.BELV.ToString("F3");

                errorProvider1.SetError(txtUsIdx, "");
                errorProvider1.SetError(txtUsCol, "");
                errorProvider1.SetError(txtUsRow, "");
            }
        }

        /// <summary>
        /// Downstream counterpart of the upstream L handler, with the same 1 to LC range and
        /// one-based display.
        /// </summary>
        private void txtDsIdx_Leave(object sender, EventArgs e)
        {
            // No trim is kept here; the box is only checked for being blank.
            if (txtDsIdx.Text.Trim() == "")
            {
                isValidData = false;
                return;
            }
            int idx = -1;
            int.TryParse(txtDsIdx.Text, out idx);
            if (idx == -1)
            {
                isValidData = false;
                return;
            }
            // Same 1 to LC range as upstream; with LC of 500, 0 and 501 are rejected.
            if (idx <= 0 || idx > m_model.Grid.LC)
            {
                isValidData = false;
                return;
            }
            else
            {
                errorProvider1.SetError(txtDsIdx, "");
                // The one-based entry minus 1 gives the zero-based ID used by the grid.
                Cell cell = m_model.Grid.Cell(idx-1);
                if (cell != null)
                {
                    txtDsCol.Text = cell.Col.ToString();
                    txtDsRow.Text = cell.Row.ToString();

                    txtDsDepth.Text = cell.Depth.ToString("F3");
                    txtDsBottom.Text = cell.BELV.ToString("F3");

                    errorProvider1.SetError(txtDsIdx, "");
                    errorProvider1.SetError(txtDsCol, "");
                    errorProvider1.SetError(txtDsRow, "");
                }
            }
        }

        private void txtDsCol_Leave(object sender, EventArgs e)
        {
            if (txtDsCol.Text.Trim() == "" || txtDsRow.Text == "")
            {
                isValidData = false;
                return;
            }
            int idx = -1;
            int.TryParse(txtDsCol.Text, out idx);
            if (idx == -1)
            {
                isValidData = false;
                return;
            }
            if (idx <= 0 || idx > m_model.Grid.IC)
            {
                isValidData = false;
                return;
            }
            errorProvider1.SetError(txtDsCol, "");

            // Column first, then row, as in BindData. Unparseable text is looked up as 0.
            Cell cellData = m_model.Grid.Cell(Utilities.ParseInt(txtDsCol.Text, 0), Utilities.ParseInt(txtDsRow.Text, 0));
            if (cellData != null)
            {
                txtDsCol.Text = cellData.Col.ToString();
                txtDsRow.Text = cellData.Row.ToString();

                txtDsIdx.Text = (cellData.ID + 1).ToString();
                txtDsDepth.Text = cellData.Depth.ToString("F3");
                txtDsBottom.Text = cellData.BELV.ToString("F3");

                errorProvider1.SetError(txtDsIdx, "");
                errorProvider1.SetError(txtDsCol, "");
                errorProvider1.SetError(txtDsRow, "");
            }
        }

        /// <summary>
        /// Downstream J handler, checked against JC like the upstream J box.
        /// </summary>
        private void txtDsRow_Leave(object sender, EventArgs e)
        {
            if (txtDsCol.Text.Trim() == "" || txtDsRow.Text == "")
            {
                isValidData = false;
                return;
            }
            int idx = -1;
            int.TryParse(txtDsRow.Text, out idx);
            if (idx == -1)
            {
                isValidData = false;
                return;
            }
            if (idx <= 0 || idx > m_model.Grid.JC)
            {
                isValidData = false;
                return;
            }
            errorProvider1.SetError(txtDsCol, "");

            // A null result, for an inactive I,J pair, leaves the L, depth and bottom boxes as
            // they were.
            Cell cellData = m_model.Grid.Cell(Utilities.ParseInt(txtDsCol.Text, 0), Utilities.ParseInt(txtDsRow.Text, 0));
            if (cellData != null)
            {
                txtDsCol.Text = cellData.Col.ToString();
                txtDsRow.Text = cellData.Row.ToString();

                txtDsIdx.Text = (cellData.ID + 1).ToString();
                txtDsDepth.Text = cellData.Depth.ToString("F3");
                txtDsBottom.Text = cellData.BELV.ToString("F3");

                errorProvider1.SetError(txtDsIdx, "");
                errorProvider1.SetError(txtDsCol, "");
                errorProvider1.SetError(txtDsRow, "");
            }
        }

        /// <summary>
        /// Releases the designer container, which holds the error provider.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            // Called in every case, so the form's own handle and child controls are released even
            // when components is null.
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.grbCTL_Location = new System.Windows.Forms.GroupBox();
            this.grpDownstreamCell = new System.Windows.Forms.GroupBox();
            this.txtDsWSEL = new System.Windows.Forms.TextBox();
            this.label16 = new System.Windows.Forms.Label();
            this.txtDsRow = new System.Windows.Forms.TextBox();
            this.txtDsIdx = new System.Windows.Forms.TextBox();
            this.label17 = new System.Windows.Forms.Label();
            this.label18 = new System.Windows.Forms.Label();
            this.txtDsCol = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.txtDsDepth = new System.Windows.Forms.TextBox();
            this.txtDsBottom = new System.Windows.Forms.TextBox();
            this.label21 = new System.Windows.Forms.Label();
            this.grpUpstreamCell = new System.Windows.Forms.GroupBox();
            this.txtUsWSEL = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.txtUsIdx = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtUsRow = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtUsCol = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.txtUsDepth = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtUsBottom = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.grbCTL_Location.SuspendLayout();
            this.grpDownstreamCell.SuspendLayout();
            this.grpUpstreamCell.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // grbCTL_Location
            // 
            this.grbCTL_Location.Controls.Add(this.grpDownstreamCell);
            this.grbCTL_Location.Controls.Add(this.grpUpstreamCell);
            this.grbCTL_Location.Location = new System.Drawing.Point(14, 14);
            this.grbCTL_Location.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.grbCTL_Location.Name = "grbCTL_Location";
            this.grbCTL_Location.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.grbCTL_Location.Size = new System.Drawing.Size(422, 242);
            this.grbCTL_Location.TabIndex = 0;
            this.grbCTL_Location.TabStop = false;
            this.grbCTL_Location.Text = "Time Control Reference Locations";
            // 
            // grpDownstreamCell
            // 
            this.grpDownstreamCell.Controls.Add(this.txtDsWSEL);
            this.grpDownstreamCell.Controls.Add(this.label16);
            this.grpDownstreamCell.Controls.Add(this.txtDsRow);
            this.grpDownstreamCell.Controls.Add(this.txtDsIdx);
            this.grpDownstreamCell.Controls.Add(this.label17);
            this.grpDownstreamCell.Controls.Add(this.label18);
            this.grpDownstreamCell.Controls.Add(this.txtDsCol);
            this.grpDownstreamCell.Controls.Add(this.label19);
            this.grpDownstreamCell.Controls.Add(this.label20);
            this.grpDownstreamCell.Controls.Add(this.txtDsDepth);
            this.grpDownstreamCell.Controls.Add(this.txtDsBottom);
            this.grpDownstreamCell.Controls.Add(this.label21);
            this.grpDownstreamCell.Location = new System.Drawing.Point(216, 22);
            this.grpDownstreamCell.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.grpDownstreamCell.Name = "grpDownstreamCell";
            this.grpDownstreamCell.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.grpDownstreamCell.Size = new System.Drawing.Size(194, 202);
            this.grpDownstreamCell.TabIndex = 2;
            this.grpDownstreamCell.TabStop = false;
            this.grpDownstreamCell.Text = "Downstream Reference Cell";
            // 
            // txtDsWSEL
            // 
            this.txtDsWSEL.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtDsWSEL.Location = new System.Drawing.Point(114, 171);
            this.txtDsWSEL.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtDsWSEL.Name = "txtDsWSEL";
            this.txtDsWSEL.ReadOnly = true;
            this.txtDsWSEL.Size = new System.Drawing.Size(72, 23);
            this.txtDsWSEL.TabIndex = 11;
            this.txtDsWSEL.TabStop = false;
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(95, 21);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(19, 23);
            this.label16.TabIndex = 0;
            this.label16.Text = "L:";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDsRow
            // 
            this.txtDsRow.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtDsRow.Location = new System.Drawing.Point(114, 81);
            this.txtDsRow.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtDsRow.Name = "txtDsRow";
            this.txtDsRow.Size = new System.Drawing.Size(72, 23);
            this.txtDsRow.TabIndex = 5;
            this.txtDsRow.Leave += new System.EventHandler(this.txtDsRow_Leave);
            // 
            // txtDsIdx
            // 
            this.txtDsIdx.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtDsIdx.Location = new System.Drawing.Point(114, 21);
            this.txtDsIdx.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtDsIdx.Name = "txtDsIdx";
            this.txtDsIdx.Size = new System.Drawing.Size(72, 23);
            this.txtDsIdx.TabIndex = 1;
            this.txtDsIdx.Leave += new System.EventHandler(this.txtDsIdx_Leave);
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(98, 51);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(16, 23);
            this.label17.TabIndex = 2;
            this.label17.Text = "I:";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(96, 81);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(17, 23);
            this.label18.TabIndex = 4;
            this.label18.Text = "J:";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDsCol
            // 
            this.txtDsCol.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtDsCol.Location = new System.Drawing.Point(114, 51);
            this.txtDsCol.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtDsCol.Name = "txtDsCol";
            this.txtDsCol.Size = new System.Drawing.Size(72, 23);
            this.txtDsCol.TabIndex = 3;
            this.txtDsCol.Leave += new System.EventHandler(this.txtDsCol_Leave);
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(9, 171);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(104, 23);
            this.label19.TabIndex = 10;
            this.label19.Text = "Initial WSEL:";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label20
            // 
            this.label20.Location = new System.Drawing.Point(7, 141);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(106, 23);
            this.label20.TabIndex = 8;
            this.label20.Text = "Depth:";
            this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtDsDepth
            // 
            this.txtDsDepth.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtDsDepth.Location = new System.Drawing.Point(114, 141);
            this.txtDsDepth.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtDsDepth.Name = "txtDsDepth";
            this.txtDsDepth.ReadOnly = true;
            this.txtDsDepth.Size = new System.Drawing.Size(72, 23);
            this.txtDsDepth.TabIndex = 9;
            this.txtDsDepth.TabStop = false;
            // 
            // txtDsBottom
            // 
            this.txtDsBottom.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtDsBottom.Location = new System.Drawing.Point(114, 111);
            this.txtDsBottom.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtDsBottom.Name = "txtDsBottom";
            this.txtDsBottom.ReadOnly = true;
            this.txtDsBottom.Size = new System.Drawing.Size(72, 23);
            this.txtDsBottom.TabIndex = 7;
            this.txtDsBottom.TabStop = false;
            // 
            // label21
            // 
            this.label21.Location = new System.Drawing.Point(7, 111);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(106, 23);
            this.label21.TabIndex = 6;
            this.label21.Text = "Bottom:";
            this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grpUpstreamCell
            // 
            this.grpUpstreamCell.Controls.Add(this.txtUsWSEL);
            this.grpUpstreamCell.Controls.Add(this.label5);
            this.grpUpstreamCell.Controls.Add(this.label2);
            this.grpUpstreamCell.Controls.Add(this.txtUsIdx);
            this.grpUpstreamCell.Controls.Add(this.label6);
            this.grpUpstreamCell.Controls.Add(this.txtUsRow);
            this.grpUpstreamCell.Controls.Add(this.label7);
            this.grpUpstreamCell.Controls.Add(this.txtUsCol);
            this.grpUpstreamCell.Controls.Add(this.label4);
            this.grpUpstreamCell.Controls.Add(this.label3);
            this.grpUpstreamCell.Controls.Add(this.label10);
            this.grpUpstreamCell.Controls.Add(this.label9);
            this.grpUpstreamCell.Controls.Add(this.txtUsDepth);
            this.grpUpstreamCell.Controls.Add(this.label1);
            this.grpUpstreamCell.Controls.Add(this.txtUsBottom);
            this.grpUpstreamCell.Controls.Add(this.label8);
            this.grpUpstreamCell.Location = new System.Drawing.Point(7, 22);
            this.grpUpstreamCell.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.grpUpstreamCell.Name = "grpUpstreamCell";
            this.grpUpstreamCell.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.grpUpstreamCell.Size = new System.Drawing.Size(202, 202);
            this.grpUpstreamCell.TabIndex = 1;
            this.grpUpstreamCell.TabStop = false;
            this.grpUpstreamCell.Text = "Upstream Reference Cell";
            // 
            // txtUsWSEL
            // 
            this.txtUsWSEL.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtUsWSEL.Location = new System.Drawing.Point(123, 171);
            this.txtUsWSEL.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtUsWSEL.Name = "txtUsWSEL";
            this.txtUsWSEL.ReadOnly = true;
            this.txtUsWSEL.Size = new System.Drawing.Size(72, 23);
            this.txtUsWSEL.TabIndex = 11;
            this.txtUsWSEL.TabStop = false;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(7, 20);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(115, 23);
            this.label5.TabIndex = 0;
            this.label5.Text = "L:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(34, 21);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(72, 23);
            this.label2.TabIndex = 0;
            this.label2.Text = "L:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtUsIdx
            // 
            this.txtUsIdx.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtUsIdx.Location = new System.Drawing.Point(123, 21);
            this.txtUsIdx.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtUsIdx.Name = "txtUsIdx";
            this.txtUsIdx.Size = new System.Drawing.Size(72, 23);
            this.txtUsIdx.TabIndex = 1;
            this.txtUsIdx.Leave += new System.EventHandler(this.txtUsIdx_Leave);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(7, 51);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(115, 23);
            this.label6.TabIndex = 2;
            this.label6.Text = "I:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtUsRow
            // 
            this.txtUsRow.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtUsRow.Location = new System.Drawing.Point(123, 81);
            this.txtUsRow.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtUsRow.Name = "txtUsRow";
            this.txtUsRow.Size = new System.Drawing.Size(72, 23);
            this.txtUsRow.TabIndex = 5;
            this.txtUsRow.Leave += new System.EventHandler(this.txtUsRow_Leave);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(7, 81);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(115, 23);
            this.label7.TabIndex = 4;
            this.label7.Text = "J:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtUsCol
            // 
            this.txtUsCol.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtUsCol.Location = new System.Drawing.Point(123, 51);
            this.txtUsCol.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtUsCol.Name = "txtUsCol";
            this.txtUsCol.Size = new System.Drawing.Size(72, 23);
            this.txtUsCol.TabIndex = 3;
            this.txtUsCol.Leave += new System.EventHandler(this.txtUsCol_Leave);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(7, 170);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(115, 23);
            this.label4.TabIndex = 10;
            this.label4.Text = "Initial WSEL:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(7, 144);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(115, 23);
            this.label3.TabIndex = 8;
            this.label3.Text = "Depth:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(3, 171);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(115, 23);
            this.label10.TabIndex = 10;
            this.label10.Text = "Initial WSEL:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(21, 146);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(86, 23);
            this.label9.TabIndex = 8;
            this.label9.Text = "Depth:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtUsDepth
            // 
            this.txtUsDepth.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtUsDepth.Location = new System.Drawing.Point(123, 141);
            this.txtUsDepth.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtUsDepth.Name = "txtUsDepth";
            this.txtUsDepth.ReadOnly = true;
            this.txtUsDepth.Size = new System.Drawing.Size(72, 23);
            this.txtUsDepth.TabIndex = 9;
            this.txtUsDepth.TabStop = false;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(7, 110);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(115, 23);
            this.label1.TabIndex = 6;
            this.label1.Text = "Bottom:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtUsBottom
            // 
            this.txtUsBottom.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point);
            this.txtUsBottom.Location = new System.Drawing.Point(123, 111);
            this.txtUsBottom.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.txtUsBottom.Name = "txtUsBottom";
            this.txtUsBottom.ReadOnly = true;
            this.txtUsBottom.Size = new System.Drawing.Size(72, 23);
            this.txtUsBottom.TabIndex = 7;
            this.txtUsBottom.TabStop = false;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(7, 111);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(100, 23);
            this.label8.TabIndex = 6;
            this.label8.Text = "Bottom:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(350, 264);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(87, 26);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(254, 264);
            this.btnOK.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(87, 26);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // frmBcStrCtrlLocation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(452, 298);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.grbCTL_Location);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBcStrCtrlLocation";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Edit location";
            this.grbCTL_Location.ResumeLayout(false);
            this.grpDownstreamCell.ResumeLayout(false);
            this.grpDownstreamCell.PerformLayout();
            this.grpUpstreamCell.ResumeLayout(false);
            this.grpUpstreamCell.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Owns errorProvider1 and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox grbCTL_Location;
        /// <summary>
        /// Its visibility is set by BindData from the control type, not here.
        /// </summary>
        private System.Windows.Forms.GroupBox grpDownstreamCell;
        private System.Windows.Forms.TextBox txtDsWSEL;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.TextBox txtDsRow;
        private System.Windows.Forms.TextBox txtDsIdx;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.TextBox txtDsCol;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.TextBox txtDsDepth;
        private System.Windows.Forms.TextBox txtDsBottom;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.GroupBox grpUpstreamCell;
        private System.Windows.Forms.TextBox txtUsWSEL;
        private System.Windows.Forms.Label label2;
        /// <summary>
        /// Holds the one-based L index; the handlers subtract 1 to get the grid ID.
        /// </summary>
        private System.Windows.Forms.TextBox txtUsIdx;
        private System.Windows.Forms.Label label6;
        /// <summary>
        /// Holds the J (row) reference, saved to JREFUP.
        /// </summary>
        private System.Windows.Forms.TextBox txtUsRow;
        private System.Windows.Forms.Label label7;
        /// <summary>
        /// Holds the I (column) reference, saved to IREFUP.
        /// </summary>
        private System.Windows.Forms.TextBox txtUsCol;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtUsDepth;
        private System.Windows.Forms.TextBox txtUsBottom;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        /// <summary>
        /// Attached to this form; the handlers only ever clear its messages.
        /// </summary>
        private System.Windows.Forms.ErrorProvider errorProvider1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
    }
}
