using EVRALIX.Common;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;

using System;
using System.Windows.Forms;
using WRControlType = EVRALIX.EFDC.BoundaryConditions.WRControlType;

namespace EVRALIX.EE
{
    public class frmBcWRCtrlLocation : frmBase
    {
        protected BoundaryGroup grpDownstreamCell;
        protected System.Windows.Forms.Form m_parent;
        protected Model m_model;
        protected BoundaryGroup m_group;
        protected BcWRCell m_cell;
        protected int m_idxCell;
        /// <summary>
        /// Holds the outcome of the most recent Leave handler: false after a blank or out-of-range
        /// entry, true after a cell was found. It starts true so OK closes the dialog when nothing
        /// was edited. An entry that passes the range test but finds no cell leaves the flag
        /// unchanged.
        /// </summary>
        protected bool isValidData = true;
        protected WRControlType m_controlType;

        public Model Model { get { return m_model; } set { m_model = value; } }

        public BoundaryGroup Group
        {
            get { return m_group; }
            set { m_group = value; }
        }

        public BcWRCell BcCell
        {
            get { return m_cell; }
            set { m_cell = value; }
        }

        public frmBcWRCtrlLocation()
        {
            InitializeComponent();
            Icon = System.Drawing.Icon.ExtractAssociatedIcon(System.Windows.Forms.Application.ExecutablePath);

        }
        /// <summary>
        /// InitializeComponent runs before BindData so the text boxes exist when BindData writes to
        /// them.
        /// </summary>
        public frmBcWRCtrlLocation(System.Windows.Forms.Form parent, Model model, BoundaryGroup group, BcWRCell cell, WRControlType controlType)
        {
            InitializeComponent();
            Icon = System.Drawing.Icon.ExtractAssociatedIcon(System.Windows.Forms.Application.ExecutablePath);

            m_parent = parent;
            BindData(model, group, cell, controlType);
        }

        /// <summary>
        /// Model and cell must be non-null because their members are read directly; group is only
        /// stored. When a lookup returns null, that side's L, bottom, depth and WSEL boxes keep
        /// whatever text they already had.
        /// </summary>
        public void BindData(Model model, BoundaryGroup group, BcWRCell cell, WRControlType controlType)
        {
            m_model = model;
            m_group = group;
            m_cell = cell;
            m_controlType = controlType;

            //Upstream
            txtUsRow.Text = m_cell.JWRU.ToString();
            txtUsCol.Text = m_cell.IWRU.ToString();

            Cell c = m_model.Grid.Cell(m_cell.IWRU, m_cell.JWRU);
            if (c != null)
            {
                txtUsIdx.Text = (c.ID + 1).ToString();
                // WSEL is bottom elevation plus depth; for example, BELV 10.25 and Depth 1.5 print
                // as 11.750.
                txtUsWSEL.Text = string.Format("{0:F3}", (c.BELV + c.Depth));
                txtUsDepth.Text = c.Depth.ToString("F3");
                txtUsBottom.Text = c.BELV.ToString("F3");
            }

            //Downstream
            txtDsRow.Text = m_cell.JWRD.ToString();
            txtDsCol.Text = m_cell.IWRD.ToString();

            // The same lookup is repeated for the downstream pair IWRD, JWRD, reusing the variable
            // c.
            c = m_model.Grid.Cell(m_cell.IWRD, m_cell.JWRD);
            if (c != null)
            {
                txtDsIdx.Text = (c.ID + 1).ToString();
                txtDsWSEL.Text = string.Format("{0:F3}", (c.BELV + c.Depth));
                txtDsDepth.Text = c.Depth.ToString("F3");
                txtDsBottom.Text = c.BELV.ToString("F3");
            }

        }


        /// <summary>
        /// btnOK carries DialogResult.OK, so WinForms would close the form on click. Resetting the
        /// result to None here keeps the form open while the last Leave check failed.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (false == isValidData)
            {
                this.DialogResult = System.Windows.Forms.DialogResult.None;
                return;
            }
        }
        /// <summary>
        /// Resolves the upstream cell from the one-based L index the user typed. It then rewrites
        /// I, J, L and the read-only values from that cell so all upstream boxes agree.
        /// </summary>
        private void txtUsIdx_Leave(object sender, EventArgs e)
        {
            if (txtUsIdx.Text.Trim() != "")
            {
                int idx = -1;
                // When parsing fails, TryParse sets idx to 0, so text such as "x" is rejected by
                // the idx <= 0 test. The accepted range is 1 to Grid.LC inclusive.
                int.TryParse(txtUsIdx.Text, out idx);
                if (idx == -1 || idx <= 0 || idx > m_model.Grid.LC)
                {
                    isValidData = false;
                }
                else
                {
                    errorProvider1.SetError(txtUsIdx, "");

                    // This overload takes the zero-based ID, so typing 5 looks up the cell with ID
                    // 4.
                    Cell c = m_model.Grid.Cell(idx - 1);
                    if (c != null)
                    {
                        txtUsCol.Text = c.Col.ToString();
                        txtUsRow.Text = c.Row.ToString();

                        txtUsIdx.Text = (c.ID + 1).ToString();
                        txtUsDepth.Text = c.Depth.ToString("F3");
                        txtUsWSEL.Text = string.Format("{0:F3}", (c.BELV + c.Depth));
                        isValidData = true;
                        txtUsBottom.Text = c.BELV.ToString("F3");

                        // SetError with an empty string clears any marker on each of the three
                        // input boxes.
                        errorProvider1.SetError(txtUsIdx, "");
                        errorProvider1.SetError(txtUsCol, "");
                        errorProvider1.SetError(txtUsRow, "");
                    }
                }
            }
            else
            {
                // A blank L box marks the data invalid, so OK stays blocked until a later Leave
                // handler succeeds.
                isValidData = false;
            }
        }

        private void txtUsCol_Leave(object sender, EventArgs e)
        {
            if (txtUsCol.Text.Trim() != "" && txtUsRow.Text != "")
            {
                int idx = -1;
                int.TryParse(txtUsCol.Text, out idx);
                if (idx == -1 || idx <= 0 || idx > m_model.Grid.IC)
                {
                    isValidData = false;
                }
                else
                {
                    errorProvider1.SetError(txtUsCol, "");

                    Cell c = m_model.Grid.Cell(Utilities.ParseInt(txtUsCol.Text, 0), Utilities.ParseInt(txtUsRow.Text, 0));
                    if (c != null)
                    {
                        txtUsCol.Text = c.Col.ToString();
                        txtUsRow.Text = c.Row.ToString();

                        txtUsIdx.Text = (c.ID + 1).ToString();
                        txtUsDepth.Text = c.Depth.ToString("F3");
                        txtUsWSEL.Text = string.Format("{0:F3}", (c.BELV + c.Depth));
                        isValidData = true;
                        txtUsBottom.Text = c.BELV.ToString("F3");

                        errorProvider1.SetError(txtUsIdx, "");
                        errorProvider1.SetError(txtUsCol, "");
                        errorProvider1.SetError(txtUsRow, "");
                    }
                }
            }
            else
            {
                isValidData = false;
            }
        }

        private void txtUsRow_Leave(object sender, EventArgs e)
        {
            if (txtUsCol.Text.Trim() != "" && txtUsRow.Text != "")
            {
                int idx = -1;
                int.TryParse(txtUsCol.Text, out idx);
                if (idx == -1 || idx <= 0 || idx > m_model.Grid.IC)
                {
                    isValidData = false;
                }
                else
                {
                    errorProvider1.SetError(txtUsCol, "");

                    Cell c = m_model.Grid.Cell(Utilities.ParseInt(txtUsCol.Text, 0), Utilities.ParseInt(txtUsRow.Text, 0));
                    if (c != null)
                    {
                        txtUsCol.Text = c.Col.ToString();
                        txtUsRow.Text = c.Row.ToString();

                        txtUsIdx.Text = (c.ID + 1).ToString();
                        txtUsDepth.Text = c.Depth.ToString("F3");
                        txtUsWSEL.Text = string.Format("{0:F3}", (c.BELV + c.Depth));
                        isValidData = true;
                        txtUsBottom.Text = c.BELV.ToString("F3");

                        errorProvider1.SetError(txtUsIdx, "");
                        errorProvider1.SetError(txtUsCol, "");
                        errorProvider1.SetError(txtUsRow, "");
                    }
                }
            }
            else
            {
                isValidData = false;
            }
        }

        /// <summary>
        /// Downstream counterpart of txtUsIdx_Leave: it checks L against 1 to Grid.LC, looks up ID
        /// L minus 1 and refreshes only the Ds boxes.
        /// </summary>
        private void txtDsIdx_Leave(object sender, EventArgs e)
        {
            if (txtDsIdx.Text.Trim() != "")
            {
                int idx = -1;
                int.TryParse(txtDsIdx.Text, out idx);
                if (idx == -1 || idx <= 0 || idx > m_model.Grid.LC)
                {
                    isValidData = false;
                }
                else
                {
                    errorProvider1.SetError(txtDsIdx, "");

                    Cell c = m_model.Grid.Cell(idx - 1);
                    if (c != null)
                    {
                        txtDsCol.Text = c.Col.ToString();
                        txtDsRow.Text = c.Row.ToString();

                        txtDsIdx.Text = (c.ID + 1).ToString();
                        txtDsDepth.Text = c.Depth.ToString("F3");
                        txtDsWSEL.Text = string.Format("{0:F3}", (c.BELV + c.Depth));
                        isValidData = true;
                        txtDsBottom.Text = c.BELV.ToString("F3");

                        errorProvider1.SetError(txtDsIdx, "");
                        errorProvider1.SetError(txtDsCol, "");
                        errorProvider1.SetError(txtDsRow, "");
                    }
                }
            }
            else
            {
                // A blank downstream L box clears the shared flag, which also blocks OK for
                // upstream input that was valid.
                isValidData = false;
            }
        }



        private void txtDsCol_Leave(object sender, EventArgs e)
        {
            if (txtDsCol.Text.Trim() != "" && txtDsRow.Text != "")
            {
                int idx = -1;
                int.TryParse(txtDsCol.Text, out idx);
                if (idx == -1 || idx <= 0 || idx > m_model.Grid.IC)
                {
                    isValidData = false;
                }
                else
                {
                    errorProvider1.SetError(txtDsCol, "");

                    Cell c = m_model.Grid.Cell(Utilities.ParseInt(txtDsCol.Text, 0), Utilities.ParseInt(txtDsRow.Text, 0));
                    if (c != null)
                    {
                        txtDsCol.Text = c.Col.ToString();
                        txtDsRow.Text = c.Row.ToString();

                        txtDsIdx.Text = (c.ID + 1).ToString();
                        txtDsDepth.Text = c.Depth.ToString("F3");
                        txtDsWSEL.Text = string.Format("{0:F3}", (c.BELV + c.Depth));
                        isValidData = true;
                        txtDsBottom.Text = c.BELV.ToString("F3");

                        errorProvider1.SetError(txtDsIdx, "");
                        errorProvider1.SetError(txtDsCol, "");
                        errorProvider1.SetError(txtDsRow, "");
                    }
                }
            }
            else
            {
                isValidData = false;
            }
        }

        private void txtDsRow_Leave(object sender, EventArgs e)
        {
            if (txtDsCol.Text.Trim() != "" && txtDsRow.Text != "")
            {
                int idx = -1;
                int.TryParse(txtDsCol.Text, out idx);
                if (idx == -1 || idx <= 0 || idx > m_model.Grid.IC)
                {
                    isValidData = false;
                }
                else
                {
                    errorProvider1.SetError(txtDsCol, "");

                    Cell c = m_model.Grid.Cell(Utilities.ParseInt(txtDsCol.Text, 0), Utilities.ParseInt(txtDsRow.Text, 0));
                    if (c != null)
                    {
                        txtDsCol.Text = c.Col.ToString();
                        txtDsRow.Text = c.Row.ToString();

                        txtDsIdx.Text = (c.ID + 1).ToString();
                        txtDsDepth.Text = c.Depth.ToString("F3");
                        txtDsWSEL.Text = string.Format("{0:F3}", (c.BELV + c.Depth));
                        isValidData = true;
                        txtDsBottom.Text = c.BELV.ToString("F3");

                        errorProvider1.SetError(txtDsIdx, "");
                        errorProvider1.SetError(txtDsCol, "");
                        errorProvider1.SetError(txtDsRow, "");
                    }
                }
            }
            else
            {
                isValidData = false;
            }
        }


        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Owns errorProvider1, which is created with this container, so Dispose releases it
        /// through components.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.grbCTL_Location = new System.Windows.Forms.GroupBox();
            this.grbDnstream = new System.Windows.Forms.GroupBox();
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
            this.grpUpstream = new System.Windows.Forms.GroupBox();
            this.txtUsWSEL = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtUsIdx = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.txtUsRow = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.txtUsCol = new System.Windows.Forms.TextBox();
            this.label10 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.txtUsDepth = new System.Windows.Forms.TextBox();
            this.txtUsBottom = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.errorProvider1 = new System.Windows.Forms.ErrorProvider(this.components);
            this.grbCTL_Location.SuspendLayout();
            this.grbDnstream.SuspendLayout();
            this.grpUpstream.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).BeginInit();
            this.SuspendLayout();
            // 
            // grbCTL_Location
            // 
            this.grbCTL_Location.Controls.Add(this.grbDnstream);
            this.grbCTL_Location.Controls.Add(this.grpUpstream);
            this.grbCTL_Location.Location = new System.Drawing.Point(15, 15);
            this.grbCTL_Location.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.grbCTL_Location.Name = "grbCTL_Location";
            this.grbCTL_Location.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.grbCTL_Location.Size = new System.Drawing.Size(540, 315);
            this.grbCTL_Location.TabIndex = 0;
            this.grbCTL_Location.TabStop = false;
            this.grbCTL_Location.Text = "Time Control Reference Locations";
            // 
            // grbDnstream
            // 
            this.grbDnstream.Controls.Add(this.txtDsWSEL);
            this.grbDnstream.Controls.Add(this.label16);
            this.grbDnstream.Controls.Add(this.txtDsRow);
            this.grbDnstream.Controls.Add(this.txtDsIdx);
            this.grbDnstream.Controls.Add(this.label17);
            this.grbDnstream.Controls.Add(this.label18);
            this.grbDnstream.Controls.Add(this.txtDsCol);
            this.grbDnstream.Controls.Add(this.label19);
            this.grbDnstream.Controls.Add(this.label20);
            this.grbDnstream.Controls.Add(this.txtDsDepth);
            this.grbDnstream.Controls.Add(this.txtDsBottom);
            this.grbDnstream.Controls.Add(this.label21);
            this.grbDnstream.Location = new System.Drawing.Point(278, 29);
            this.grbDnstream.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.grbDnstream.Name = "grbDnstream";
            this.grbDnstream.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.grbDnstream.Size = new System.Drawing.Size(250, 269);
            this.grbDnstream.TabIndex = 2;
            this.grbDnstream.TabStop = false;
            this.grbDnstream.Text = "Downstream Reference Cell";
            // 
            // txtDsWSEL
            // 
            this.txtDsWSEL.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDsWSEL.Location = new System.Drawing.Point(150, 228);
            this.txtDsWSEL.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtDsWSEL.Name = "txtDsWSEL";
            this.txtDsWSEL.ReadOnly = true;
            this.txtDsWSEL.Size = new System.Drawing.Size(92, 26);
            this.txtDsWSEL.TabIndex = 5;
            this.txtDsWSEL.TabStop = false;
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(68, 28);
            this.label16.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(80, 31);
            this.label16.TabIndex = 3;
            this.label16.Text = "L:";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtDsRow
            // 
            this.txtDsRow.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDsRow.Location = new System.Drawing.Point(150, 108);
            this.txtDsRow.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtDsRow.Name = "txtDsRow";
            this.txtDsRow.Size = new System.Drawing.Size(92, 26);
            this.txtDsRow.TabIndex = 2;
            this.txtDsRow.Leave += new System.EventHandler(this.txtDsRow_Leave);
            // 
            // txtDsIdx
            // 
            this.txtDsIdx.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDsIdx.Location = new System.Drawing.Point(150, 28);
            this.txtDsIdx.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtDsIdx.Name = "txtDsIdx";
            this.txtDsIdx.Size = new System.Drawing.Size(92, 26);
            this.txtDsIdx.TabIndex = 0;
            this.txtDsIdx.Leave += new System.EventHandler(this.txtDsIdx_Leave);
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(68, 68);
            this.label17.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(80, 31);
            this.label17.TabIndex = 5;
            this.label17.Text = "I:";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(68, 108);
            this.label18.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(80, 31);
            this.label18.TabIndex = 7;
            this.label18.Text = "J:";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtDsCol
            // 
            this.txtDsCol.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDsCol.Location = new System.Drawing.Point(150, 68);
            this.txtDsCol.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtDsCol.Name = "txtDsCol";
            this.txtDsCol.Size = new System.Drawing.Size(92, 26);
            this.txtDsCol.TabIndex = 1;
            this.txtDsCol.Leave += new System.EventHandler(this.txtDsCol_Leave);
            // 
            // label19
            // 
            this.label19.Location = new System.Drawing.Point(9, 228);
            this.label19.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(138, 31);
            this.label19.TabIndex = 9;
            this.label19.Text = "Initial WSEL:";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label20
            // 
            this.label20.Location = new System.Drawing.Point(30, 188);
            this.label20.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(117, 31);
            this.label20.TabIndex = 11;
            this.label20.Text = "Depth:";
            this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtDsDepth
            // 
            this.txtDsDepth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDsDepth.Location = new System.Drawing.Point(150, 188);
            this.txtDsDepth.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtDsDepth.Name = "txtDsDepth";
            this.txtDsDepth.ReadOnly = true;
            this.txtDsDepth.Size = new System.Drawing.Size(92, 26);
            this.txtDsDepth.TabIndex = 4;
            this.txtDsDepth.TabStop = false;
            // 
            // txtDsBottom
            // 
            this.txtDsBottom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDsBottom.Location = new System.Drawing.Point(150, 148);
            this.txtDsBottom.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtDsBottom.Name = "txtDsBottom";
            this.txtDsBottom.ReadOnly = true;
            this.txtDsBottom.Size = new System.Drawing.Size(92, 26);
            this.txtDsBottom.TabIndex = 3;
            this.txtDsBottom.TabStop = false;
            // 
            // label21
            // 
            this.label21.Location = new System.Drawing.Point(32, 148);
            this.label21.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(116, 31);
            this.label21.TabIndex = 13;
            this.label21.Text = "Bottom:";
            this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // grpUpstream
            // 
            this.grpUpstream.Controls.Add(this.txtUsWSEL);
            this.grpUpstream.Controls.Add(this.label2);
            this.grpUpstream.Controls.Add(this.txtUsIdx);
            this.grpUpstream.Controls.Add(this.label6);
            this.grpUpstream.Controls.Add(this.txtUsRow);
            this.grpUpstream.Controls.Add(this.label7);
            this.grpUpstream.Controls.Add(this.txtUsCol);
            this.grpUpstream.Controls.Add(this.label10);
            this.grpUpstream.Controls.Add(this.label9);
            this.grpUpstream.Controls.Add(this.txtUsDepth);
            this.grpUpstream.Controls.Add(this.txtUsBottom);
            this.grpUpstream.Controls.Add(this.label8);
            this.grpUpstream.Location = new System.Drawing.Point(18, 29);
            this.grpUpstream.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.grpUpstream.Name = "grpUpstream";
            this.grpUpstream.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.grpUpstream.Size = new System.Drawing.Size(250, 269);
            this.grpUpstream.TabIndex = 1;
            this.grpUpstream.TabStop = false;
            this.grpUpstream.Text = "Upstream Reference Cell";
            // 
            // txtUsWSEL
            // 
            this.txtUsWSEL.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtUsWSEL.Location = new System.Drawing.Point(148, 228);
            this.txtUsWSEL.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtUsWSEL.Name = "txtUsWSEL";
            this.txtUsWSEL.ReadOnly = true;
            this.txtUsWSEL.Size = new System.Drawing.Size(92, 26);
            this.txtUsWSEL.TabIndex = 5;
            this.txtUsWSEL.TabStop = false;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(78, 28);
            this.label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(64, 31);
            this.label2.TabIndex = 3;
            this.label2.Text = "L:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtUsIdx
            // 
            this.txtUsIdx.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtUsIdx.Location = new System.Drawing.Point(148, 28);
            this.txtUsIdx.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtUsIdx.Name = "txtUsIdx";
            this.txtUsIdx.Size = new System.Drawing.Size(92, 26);
            this.txtUsIdx.TabIndex = 0;
            this.txtUsIdx.Leave += new System.EventHandler(this.txtUsIdx_Leave);
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(84, 68);
            this.label6.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(58, 31);
            this.label6.TabIndex = 5;
            this.label6.Text = "I:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtUsRow
            // 
            this.txtUsRow.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtUsRow.Location = new System.Drawing.Point(148, 108);
            this.txtUsRow.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtUsRow.Name = "txtUsRow";
            this.txtUsRow.Size = new System.Drawing.Size(92, 26);
            this.txtUsRow.TabIndex = 2;
            this.txtUsRow.Leave += new System.EventHandler(this.txtUsRow_Leave);
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(68, 108);
            this.label7.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(75, 31);
            this.label7.TabIndex = 7;
            this.label7.Text = "J:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtUsCol
            // 
            this.txtUsCol.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtUsCol.Location = new System.Drawing.Point(148, 68);
            this.txtUsCol.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtUsCol.Name = "txtUsCol";
            this.txtUsCol.Size = new System.Drawing.Size(92, 26);
            this.txtUsCol.TabIndex = 1;
            this.txtUsCol.Leave += new System.EventHandler(this.txtUsCol_Leave);
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(12, 228);
            this.label10.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(130, 31);
            this.label10.TabIndex = 9;
            this.label10.Text = "Initial WSEL:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(16, 188);
            this.label9.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(126, 31);
            this.label9.TabIndex = 11;
            this.label9.Text = "Depth:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtUsDepth
            // 
            this.txtUsDepth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtUsDepth.Location = new System.Drawing.Point(148, 188);
            this.txtUsDepth.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtUsDepth.Name = "txtUsDepth";
            this.txtUsDepth.ReadOnly = true;
            this.txtUsDepth.Size = new System.Drawing.Size(92, 26);
            this.txtUsDepth.TabIndex = 4;
            this.txtUsDepth.TabStop = false;
            // 
            // txtUsBottom
            // 
            this.txtUsBottom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtUsBottom.Location = new System.Drawing.Point(148, 148);
            this.txtUsBottom.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.txtUsBottom.Name = "txtUsBottom";
            this.txtUsBottom.ReadOnly = true;
            this.txtUsBottom.Size = new System.Drawing.Size(92, 26);
            this.txtUsBottom.TabIndex = 3;
            this.txtUsBottom.TabStop = false;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(12, 148);
            this.label8.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(130, 31);
            this.label8.TabIndex = 13;
            this.label8.Text = "Bottom:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(318, 351);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(112, 32);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(442, 351);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(112, 32);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // errorProvider1
            // 
            this.errorProvider1.ContainerControl = this;
            // 
            // frmBcWRCtrlLocation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(573, 402);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.grbCTL_Location);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBcWRCtrlLocation";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Edit Location";
            this.grbCTL_Location.ResumeLayout(false);
            this.grbDnstream.ResumeLayout(false);
            this.grbDnstream.PerformLayout();
            this.grpUpstream.ResumeLayout(false);
            this.grpUpstream.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private GroupBox grbCTL_Location;
        private GroupBox grbDnstream;
        private TextBox txtDsWSEL;
        private Label label16;
        private TextBox txtDsRow;
        private TextBox txtDsIdx;
        private Label label17;
        private Label label18;
        private TextBox txtDsCol;
        private Label label19;
        private Label label20;
        private TextBox txtDsDepth;
        private TextBox txtDsBottom;
        private Label label21;
        private GroupBox grpUpstream;
        private TextBox txtUsWSEL;
        private Label label2;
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
        /// <summary>
        /// Its Click handler can override the OK result set in the designer, as btnOK_Click shows.
        /// </summary>
        private Button btnOK;
        private Button btnCancel;
        /// <summary>
        /// Every SetError call in this form passes an empty string, which only clears a marker.
        /// </summary>
        private ErrorProvider errorProvider1;

    }
}
