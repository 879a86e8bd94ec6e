/*
 * Shows and edits a Model's wetting/drying and shallow-depth settings in a fixed dialog. The
 * constructor copies ISDRY and IS2TIM into isDry and isTwoTime and sets which controls are
 * enabled. Load then fills one of two combo boxes, GVC or standard, and setting its SelectedIndex
 * raises that combo's handler, which maps the chosen entry back to isDry. The user's choices
 * change only isDry and the controls until OK, when btnOK_Click parses the text boxes into the
 * model and writes ISDRY, ITERHPM and HOFF. The combo item order, the index-to-value switches and
 * LoadGvcOptions' removal of the last two GVC entries must stay in step.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using EVRALIX.Common;
using EVRALIX.EFDC;
using System.Windows.Forms;

namespace EVRALIX.EE.Hydrodynamics
{
   public  class frmShallowWater : frmBase
   {
        /// <summary>
        /// The model is edited in place, and of the methods shown only btnOK_Click writes to it, so
        /// Cancel leaves it as loaded.
        /// </summary>
        protected Model m_model;
        /// <summary>
        /// Working wet/dry option code: the combo handlers rewrite it, and btnOK_Click copies it to
        /// ISDRY.
        /// </summary>
        private int _isDry;
        /// <summary>
        /// Read only by LoadGvcOptions, to decide whether the two-time-level GVC entries stay in
        /// the list.
        /// </summary>
        private bool _isTwoTime;
       
        public int isDry
        {
            get { return _isDry; }
            set { _isDry = value; }
        }
        public bool isTwoTime
        {
            get { return _isTwoTime; }
            set { _isTwoTime = value; }
        }
        /// <summary>
        /// The constructor sets isDry before InitializeComponent, so the enable/disable state below
        /// is taken from the saved model, before the combo boxes are filled.
        /// </summary>
        public frmShallowWater(Model model)
        {
            m_model = model;
            // Any IS2TIM other than 1, such as 0 or 2, counts as not two-time.
            isTwoTime = model.HydroModule.IS2TIM == 1;
            // A GVC model keeps the sign of ISDRY (its combo lists the cell-masking -11 and -99);
            // otherwise it is stored as an absolute value. btnOK_Click writes isDry back unchanged.
            isDry = m_model.IsEFDC_GVC ? m_model.HydroModule.ISDRY : Math.Abs(m_model.HydroModule.ISDRY);
            InitializeComponent();
            chkResetFlag.Enabled = false;//GVC forces resetting of SUB/SVB
            // The box is ticked for any nonzero ITERHPM even when it stays disabled, as for a GVC
            // model, where btnOK_Click ignores it.
            if (m_model.HydroModule.ITERHPM != 0)
            {
                chkResetFlag.Checked = true;
            }
            if (isDry == 0)
            {
                txtHDRY.Enabled = false;
                txtNDRYSTP.Enabled = false;
                txtHDRYMove.Enabled = false;
            }
            else
            {
                txtHDRY.Enabled = true;
                txtNDRYSTP.Enabled = true;
                txtHDRYMove.Enabled = true;
                if (!m_model.IsEFDC_GVC)
                    chkResetFlag.Enabled = true;
            }
            // cbxWetDryOptions is never disabled, so for a GVC model it stays enabled but has no
            // selection.
            cbxGvcWetDry.Enabled = m_model.IsEFDC_GVC;
            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
        }

        /// <summary>
        /// The parse steps and the ISDRY write come before the HOFF line, so HOFF is computed from
        /// the new HDRY and ISDRY.
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e)
        {
            // A failed parse writes 0 into the model field, so blank or bad text saves 0 rather
            // than keeping the old value.
            float.TryParse(txtHDRY.Text, out m_model.HydroModule.HDRY);
            float.TryParse(txtHWET.Text, out m_model.HydroModule.HWET);
            float.TryParse(txtHDRYMove.Text, out m_model.HydroModule.HDRYMove);
            // The key filter lets only digits and control keys through, so a negative NDRYSTP
            // cannot be typed, although the GVC tooltip asks for a value below 0; pasted text is
            // not filtered.
            int.TryParse(txtNDRYSTP.Text, out m_model.Timing.NDRYSTP);
            // ITERHPM is only rewritten when wetting/drying is on and the solver is not GVC;
            // otherwise the loaded value is kept.
            if (isDry > 0 && !m_model.IsEFDC_GVC)
            {
                // Starts from 0 so an unchecked box always clears an earlier 1.
                m_model.HydroModule.ITERHPM =0;//by default reset iteration count special for isolated cell.
                // Checked is read only where the box can be enabled, that is with wetting/drying
                // on and a non-GVC model.
                if (chkResetFlag.Checked)
                {
                    //dynamically Reset the ITERHPM counter to minimize processing effort, user needs to be certified to decide.
                    m_model.HydroModule.ITERHPM =1;
                }

            }
            // Load has already selected an entry and its handler has rewritten isDry, so only 0,
            // 11 or 99 (and, for GVC, also -11 and -99) are saved; a stored 5 is saved as 0 for a
            // standard model and as 11 for GVC.
            m_model.HydroModule.ISDRY = isDry;
            // HOFF follows the dry depth only while wetting/drying is on; with ISDRY 0 it is
            // forced to 0 whatever HDRY holds.
            m_model.HOFF = m_model.HydroModule.ISDRY != 0 ? m_model.HydroModule.HDRY : 0;
        }

        private void frmShallowWater_Load(object sender, System.EventArgs e)
        {
             // One of the two combo boxes is loaded; for a GVC model cbxWetDryOptions stays
             // unselected and its handler does not run.
             if (m_model.IsEFDC_GVC)
                 LoadGvcOptions();
             else
                 LoadOptions();
 
            // Text is filled after the options so the values typed by the user are the saved model
            // values.
            txtHDRY.Text = m_model.HydroModule.HDRY.ToString();
            // ToString here and float.TryParse in btnOK_Click both use the current culture, so the
            // decimal separator matches on the way back.
            txtHWET.Text = m_model.HydroModule.HWET.ToString();
            txtNDRYSTP.Text = m_model.Timing.NDRYSTP.ToString();
            txtHDRYMove.Text = m_model.HydroModule.HDRYMove.ToString();
        }

        /// <summary>
        /// Runs after the constructor, so its handler overrides the constructor's enabling: a
        /// stored ISDRY of 12 first enables the depth fields, then index 0 disables them and resets
        /// isDry to 0.
        /// </summary>
        private void LoadOptions()
        {
         
            // Any value other than 11 or 99 shows "no wet/dry", and selecting that index sets
            // isDry back to 0.
            switch (isDry)
            {
                case 11:
                    cbxWetDryOptions.SelectedIndex = 1;
                    break;
                // A stored -99 reaches here as 99 after the constructor's Math.Abs, so OK saves 99
                // and the sign is dropped.
                case 99:
                    cbxWetDryOptions.SelectedIndex = 2;
                    break;
                default:
                    cbxWetDryOptions.SelectedIndex = 0;
                    break;
            }
            tooltip1.SetToolTip(cbxWetDryOptions, "Wet/Dry options for EFDC+ always use cell masking");
            tooltip1.SetToolTip(txtNDRYSTP, "If > 0 and BELV > surrounding cells, then number of iterations before cell is set to dry");
        }

        private void LoadGvcOptions()
        {
            // Without two time-level stepping the last two entries (the 99 and -99 options) are
            // removed, so SelectedIndex 3 or 4 would be out of range; isDry of 99 reaching this
            // method throws.
            if (!isTwoTime)
            {
                //remove the two time step options from GVC
                cbxGvcWetDry.Items.RemoveAt(cbxGvcWetDry.Items.Count - 1);
                // With the -99 entry already gone, this removes the 99 entry; both must stay last
                // in the list that InitializeComponent builds.
                cbxGvcWetDry.Items.RemoveAt(cbxGvcWetDry.Items.Count - 1);
            }
            // The sign of isDry is only seen here: the constructor kept the sign of ISDRY for a
            // GVC model, so a stored -11 or -99 selects the cell-masking entry.
            if (isDry is > 1 and < 99)
            {
                // For example, a stored 5 lands here and the handler then sets isDry to 11, so OK
                // saves 11.
                cbxGvcWetDry.SelectedIndex = 1;
            }
            else if (isDry is > -99 and < -1)
            {
                cbxGvcWetDry.SelectedIndex = 2;
            }
            else if (isDry == 99)
            {
                cbxGvcWetDry.SelectedIndex = 3;
            }
            else if (isDry == -99)
            {
                cbxGvcWetDry.SelectedIndex = 4;
            }
            else
            {
                // 0, 1, -1 and anything from 100 or -100 outward select index 0, which the handler
                // turns into 0.
                cbxGvcWetDry.SelectedIndex = 0;
            }
            // An empty caption leaves the GVC combo with no tooltip.
            tooltip1.SetToolTip(cbxGvcWetDry, "");
            tooltip1.SetToolTip(txtNDRYSTP, "If < 0 and BELV > surrounding cells, then number of iterations before cell is set to dry");
        }

        /// <summary>
        /// Runs only for standard models, since Load selects cbxWetDryOptions only then; the case
        /// numbers must match the order of its items.
        /// </summary>
        private void cbxWetDryOptions_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Disabled first so that choosing index 0 leaves the checkbox off; the wet/dry cases
            // enable it again for non-GVC models.
            chkResetFlag.Enabled = false;//GVC forces resetting of SUB/SVB
            // Setting SelectedIndex in LoadOptions raises this handler, so it also sets the field
            // enabling at load time.
            switch (cbxWetDryOptions.SelectedIndex)
            {
                case 0:
                {
                    isDry = 0;
                    txtHDRY.Enabled = false;
                    txtNDRYSTP.Enabled = false;
                    txtHDRYMove.Enabled = false;
                    break;
                }
                case 1:
                {
                    isDry = 11;
                    txtHDRY.Enabled = true;
                    txtNDRYSTP.Enabled = true;
                    txtHDRYMove.Enabled = true;
                    if(!m_model.IsEFDC_GVC)
                        chkResetFlag.Enabled = true;
                    break;
                }
                case 2:
                {
                    isDry = 99;
                    txtHDRY.Enabled = true;
                    txtNDRYSTP.Enabled = true;
                    txtHDRYMove.Enabled = true;
                    if(!m_model.IsEFDC_GVC)
                        chkResetFlag.Enabled = true;
                    break;
                }
                default:
                {
                    isDry = 0;
                    txtHDRY.Enabled = false;
                    txtNDRYSTP.Enabled = false;
                    txtHDRYMove.Enabled = false;
                    break;
                }
            }
        }

        /// <summary>
        /// The cases follow the five GVC items in order; without two-time stepping only cases 0 to
        /// 2 can be chosen.
        /// </summary>
        private void cbxGvcWetDry_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Only isDry changes here; field enabling is left as the constructor set it from the
            // starting value.
            switch (cbxGvcWetDry.SelectedIndex)
            {
                case 0:
                {
                    isDry = 0;
                    return;
                }
                case 1:
                {
                    isDry = 11;
                    return;
                }
                case 2:
                {
                    isDry = -11;
                    return;
                }
                case 3:
                {
                    isDry = 99;
                    return;
                }
                case 4:
                {
                    isDry = -99;
                    return;
                }
                default:
                {
                    isDry = 0;
                    return;
                }
            }
        }

        private void frmShallowWater_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            CommonLib.ShowHelp(this);
        }

        /// <summary>
        /// Setting Handled stops the F1 request from passing on to parent controls; both help
        /// events open the same help for this form.
        /// </summary>
        private void frmShallowWater_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            var control = (Control)sender;
            CommonLib.ShowHelp(this);
            hlpevent.Handled = true;
        }

        private void txtNDRYSTP_KeyPress(object sender, KeyPressEventArgs e)
        {
            //only allow numbers to be typed
            if (!(char.IsControl(e.KeyChar) || char.IsDigit(e.KeyChar)))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// tooltip1 was created in the components container, so disposing components disposes it as
        /// well.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The SelectedIndexChanged handlers are attached after the items are added, and no entry
        /// is selected here, so they first run when Load sets SelectedIndex.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            groupBox8 = new GroupBox();
            txtHDRYMove = new TextBox();
            label2 = new Label();
            txtHWET = new TextBox();
            label12 = new Label();
            groupBox4 = new GroupBox();
            chkResetFlag = new CheckBox();
            cbxGvcWetDry = new ComboBox();
            label1 = new Label();
            txtNDRYSTP = new TextBox();
            label11 = new Label();
            txtHDRY = new TextBox();
            lblUse = new Label();
            label10 = new Label();
            cbxWetDryOptions = new ComboBox();
            btnCancel = new Button();
            btnOK = new Button();
            tooltip1 = new ToolTip(components);
            groupBox8.SuspendLayout();
            groupBox4.SuspendLayout();
            SuspendLayout();
            // 
            // groupBox8
            // 
            groupBox8.Controls.Add(txtHDRYMove);
            groupBox8.Controls.Add(label2);
            groupBox8.Controls.Add(txtHWET);
            groupBox8.Controls.Add(label12);
            groupBox8.Location = new Point(15, 196);
            groupBox8.Margin = new Padding(4);
            groupBox8.Name = "groupBox8";
            groupBox8.Padding = new Padding(4);
            groupBox8.Size = new Size(623, 92);
            groupBox8.TabIndex = 4;
            groupBox8.TabStop = false;
            groupBox8.Text = "Boundary Condition Shallow Water Depth Options";
            // 
            // txtHDRYMove
            // 
            txtHDRYMove.Font = new Font("Segoe UI", 9f, FontStyle.Bold);
            txtHDRYMove.Location = new Point(527, 58);
            txtHDRYMove.Margin = new Padding(4);
            txtHDRYMove.Name = "txtHDRYMove";
            txtHDRYMove.Size = new Size(88, 23);
            txtHDRYMove.TabIndex = 13;
            txtHDRYMove.TextAlign = HorizontalAlignment.Center;
            tooltip1.SetToolTip(txtHDRYMove, "If water depth in receiving cell is less than this, EFDC will temporarily move inflow to a deepest adjacent cell.  Disabled if 0.0");
            // 
            // label2
            // 
            label2.Anchor = AnchorStyles.Right;
            label2.Location = new Point(122, 56);
            label2.Margin = new Padding(4, 0, 4, 0);
            label2.Name = "label2";
            label2.Size = new Size(401, 23);
            label2.TabIndex = 12;
            label2.Text = "Minimum Depth Before Moving QSER Inflow to Adjacent Cell (m):";
            label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtHWET
            // 
            txtHWET.Font = new Font("Segoe UI", 9f, FontStyle.Bold);
            txtHWET.Location = new Point(527, 26);
            txtHWET.Margin = new Padding(4);
            txtHWET.Name = "txtHWET";
            txtHWET.Size = new Size(88, 23);
            txtHWET.TabIndex = 7;
            txtHWET.TextAlign = HorizontalAlignment.Center;
            // 
            // label12
            // 
            label12.Anchor = AnchorStyles.Right;
            label12.Location = new Point(283, 24);
            label12.Margin = new Padding(4, 0, 4, 0);
            label12.Name = "label12";
            label12.Size = new Size(240, 23);
            label12.TabIndex = 5;
            label12.Text = "Minimum Depth for All Withdrawals (m):";
            label12.TextAlign = ContentAlignment.MiddleRight;
            // 
            // groupBox4
            // 
            groupBox4.Controls.Add(chkResetFlag);
            groupBox4.Controls.Add(cbxGvcWetDry);
            groupBox4.Controls.Add(label1);
            groupBox4.Controls.Add(txtNDRYSTP);
            groupBox4.Controls.Add(label11);
            groupBox4.Controls.Add(txtHDRY);
            groupBox4.Controls.Add(lblUse);
            groupBox4.Controls.Add(label10);
            groupBox4.Controls.Add(cbxWetDryOptions);
            groupBox4.Location = new Point(15, 14);
            groupBox4.Margin = new Padding(4);
            groupBox4.Name = "groupBox4";
            groupBox4.Padding = new Padding(4);
            groupBox4.Size = new Size(623, 163);
            groupBox4.TabIndex = 3;
            groupBox4.TabStop = false;
            groupBox4.Text = "Wetting and Drying Options";
            // 
            // chkResetFlag
            // 
            chkResetFlag.AutoSize = true;
            chkResetFlag.CheckAlign = ContentAlignment.MiddleRight;
            chkResetFlag.Location = new Point(348, 98);
            chkResetFlag.Margin = new Padding(2);
            chkResetFlag.Name = "chkResetFlag";
            chkResetFlag.Size = new Size(242, 19);
            chkResetFlag.TabIndex = 9;
            chkResetFlag.Text = "Only Reset SUB/SVB Flags When Needed.";
            chkResetFlag.TextAlign = ContentAlignment.MiddleRight;
            tooltip1.SetToolTip(chkResetFlag, "By default, the SUB/SVB flags are reset every iteration.  Can speed up wetting/drying iterations.  Will cause slight differences in results.");
            chkResetFlag.UseVisualStyleBackColor = true;
            // 
            // cbxGvcWetDry
            // 
            cbxGvcWetDry.AccessibleRole = AccessibleRole.CheckButton;
            cbxGvcWetDry.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxGvcWetDry.Font = new Font("Segoe UI", 9f, FontStyle.Bold);
            cbxGvcWetDry.FormattingEnabled = true;
            cbxGvcWetDry.Items.AddRange(new object[] {
                "Do not allow cells to wet/dry",
                "  11: Use wetting/drying with non-linear iterations",
                "-11: Same as 11 with cell masking",
                "  99: User variable dry depth with face masking (2TL Only)",
                "-99: Same as 99 with cell masking (2TL Only)"});
            cbxGvcWetDry.Location = new Point(135, 62);
            cbxGvcWetDry.Margin = new Padding(4);
            cbxGvcWetDry.Name = "cbxGvcWetDry";
            cbxGvcWetDry.Size = new Size(480, 23);
            cbxGvcWetDry.TabIndex = 8;
            cbxGvcWetDry.SelectedIndexChanged += new EventHandler(cbxGvcWetDry_SelectedIndexChanged);
            // 
            // label1
            // 
            label1.Anchor = AnchorStyles.Right;
            label1.Location = new Point(1, 61);
            label1.Margin = new Padding(4, 0, 4, 0);
            label1.Name = "label1";
            label1.Size = new Size(128, 23);
            label1.TabIndex = 7;
            label1.Text = "GVC Option:";
            label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtNDRYSTP
            // 
            txtNDRYSTP.Font = new Font("Segoe UI", 9f, FontStyle.Bold);
            txtNDRYSTP.Location = new Point(527, 127);
            txtNDRYSTP.Margin = new Padding(4);
            txtNDRYSTP.Name = "txtNDRYSTP";
            txtNDRYSTP.Size = new Size(88, 23);
            txtNDRYSTP.TabIndex = 6;
            txtNDRYSTP.TextAlign = HorizontalAlignment.Center;
            txtNDRYSTP.KeyPress += new KeyPressEventHandler(txtNDRYSTP_KeyPress);
            // 
            // label11
            // 
            label11.Anchor = AnchorStyles.Right;
            label11.Location = new Point(67, 127);
            label11.Margin = new Padding(4, 0, 4, 0);
            label11.Name = "label11";
            label11.Size = new Size(456, 23);
            label11.TabIndex = 5;
            label11.Text = "Number of Time Steps Before Water in Cell Goes Dry (Isolated Cells Only):";
            label11.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtHDRY
            // 
            txtHDRY.Font = new Font("Segoe UI", 9f, FontStyle.Bold);
            txtHDRY.Location = new Point(135, 97);
            txtHDRY.Margin = new Padding(4);
            txtHDRY.Name = "txtHDRY";
            txtHDRY.Size = new Size(88, 23);
            txtHDRY.TabIndex = 4;
            txtHDRY.TextAlign = HorizontalAlignment.Center;
            // 
            // lblUse
            // 
            lblUse.Anchor = AnchorStyles.Right;
            lblUse.Location = new Point(1, 29);
            lblUse.Margin = new Padding(4, 0, 4, 0);
            lblUse.Name = "lblUse";
            lblUse.Size = new Size(128, 23);
            lblUse.TabIndex = 1;
            lblUse.Text = "Option:";
            lblUse.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label10
            // 
            label10.Anchor = AnchorStyles.Right;
            label10.Location = new Point(1, 95);
            label10.Margin = new Padding(4, 0, 4, 0);
            label10.Name = "label10";
            label10.Size = new Size(128, 23);
            label10.TabIndex = 3;
            label10.Text = "Dry Depth (m):";
            label10.TextAlign = ContentAlignment.MiddleRight;
            // 
            // cbxWetDryOptions
            // 
            cbxWetDryOptions.AccessibleRole = AccessibleRole.CheckButton;
            cbxWetDryOptions.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxWetDryOptions.Font = new Font("Segoe UI", 9f, FontStyle.Bold);
            cbxWetDryOptions.FormattingEnabled = true;
            cbxWetDryOptions.Items.AddRange(new object[] {
                "Do not allow cells to wet/dry",
                "Use wetting/drying with non-linear iterations",
                "Use wetting/drying with non-linear iterations and face masking"});
            cbxWetDryOptions.Location = new Point(135, 30);
            cbxWetDryOptions.Margin = new Padding(4);
            cbxWetDryOptions.Name = "cbxWetDryOptions";
            cbxWetDryOptions.Size = new Size(480, 23);
            cbxWetDryOptions.TabIndex = 2;
            cbxWetDryOptions.SelectedIndexChanged += new EventHandler(cbxWetDryOptions_SelectedIndexChanged);
            // 
            // btnCancel
            // 
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Location = new Point(551, 302);
            btnCancel.Margin = new Padding(4);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new Size(88, 26);
            btnCancel.TabIndex = 101;
            btnCancel.Text = "&Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(450, 302);
            btnOK.Margin = new Padding(4);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(88, 26);
            btnOK.TabIndex = 100;
            btnOK.Text = "&OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new EventHandler(btnOK_Click);
            // 
            // frmShallowWater
            // 
            AutoScaleDimensions = new SizeF(7f, 15f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(652, 342);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Controls.Add(groupBox8);
            Controls.Add(groupBox4);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            HelpButton = true;
            Margin = new Padding(7);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmShallowWater";
            Tag = "243630129";
            Text = "Shallow Water Options";
            HelpButtonClicked += new CancelEventHandler(frmShallowWater_HelpButtonClicked);
            Load += new EventHandler(frmShallowWater_Load);
            HelpRequested += new HelpEventHandler(frmShallowWater_HelpRequested);
            groupBox8.ResumeLayout(false);
            groupBox8.PerformLayout();
            groupBox4.ResumeLayout(false);
            groupBox4.PerformLayout();
            ResumeLayout(false);
        }

        private IContainer components;
        private GroupBox groupBox8;
        private TextBox txtHWET;
        private Label label12;
        private GroupBox groupBox4;
        private TextBox txtNDRYSTP;
        private Label label11;
        private TextBox txtHDRY;
        private Label lblUse;
        private Label label10;
        private ComboBox cbxWetDryOptions;
        private Button btnCancel;
        private Button btnOK;
        /// <summary>
        /// Its captions for cbxWetDryOptions and txtNDRYSTP are set in LoadOptions or
        /// LoadGvcOptions, whichever one runs.
        /// </summary>
        private ToolTip tooltip1;
        private Label label1;
        private ComboBox cbxGvcWetDry;
        private CheckBox chkResetFlag;
        private TextBox txtHDRYMove;
        private Label label2;
    }
}
