/*
 * A modal settings dialog for a rose chart. The chart constructor keeps the IRoseChart, and Load
 * copies its titles, fonts, time range, value range, break list, direction options and color ramp
 * into the controls. OK writes those values back to the chart. m_breaks and m_colors are the
 * shared working state: Create regenerates the breaks, picking a ramp recolors them, and clicking
 * a grid color cell edits one break's color. The sector, direction, calm, range and legend font
 * buttons write to the chart as soon as a font is chosen, without waiting for OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Graphics;

namespace EVRALIX.Controls
{
    public class frmRoseSettings : Form
    {
        /// <summary>
        /// The chart being edited. Load reads from it, and OK and the font buttons write to it, so
        /// the form must be built with the chart constructor before it is shown.
        /// </summary>
        protected IRoseChart m_parent;
        /// <summary>
        /// Working break list bound to dgvBreaks. Create replaces it, and OK hands it back to the
        /// chart.
        /// </summary>
        protected List<Break> m_breaks;
        /// <summary>
        /// Ramp used to color the breaks. It is taken from the chart and replaced when the user
        /// picks another ramp in the combo.
        /// </summary>
        protected ColorRamp m_colors = new ColorRamp();
        /// <summary>
        /// Stays false until Load has filled every control, so the ramp combo's change handler does
        /// nothing while Load is still assigning the ramp.
        /// </summary>
        protected bool m_ready;
        /// <summary>
        /// Title fonts chosen in this dialog. If one is null, OK falls back to the matching
        /// textbox's font.
        /// </summary>
        private Font mainFont;
        private Font subFont;
        private IContainer components;
        private Label label1;
        private ComboBox cbxDirection;
        private Button btnOK;
        private Button btnCancel;
        private Label label2;
        private TextBox txtGap;
        private Label label3;
        private TextBox txtStart;
        private Label label4;
        private TextBox txtEnd;
        private DataGridView dgvBreaks;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn1;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn2;
        private Label label5;
        private TextBox txtMainTitle;
        private Label label6;
        private TextBox txtSubTitle;
        private Label label7;
        private ComboBox cbxDirOpt;
        private Label label8;
        private TextBox txtLblDir;
        private Label label9;
        private TextBox txtCalmR;
        private Button btnMainTitleFont;
        private Button btnSubTitleFont;
        private Label label10;
        private TextBox txtBreaks;
        private GroupBox grpMagnitudeBreaks;
        private Button btnBreaks;
        private Label label11;
        private ComboBox cbxBreakOpt;
        private Label label12;
        private TextBox txtLoVal;
        private Label label13;
        private TextBox txtHiVal;
        private TabControl tabRoseSetting;
        private TabPage tabPage1;
        private GroupBox grpTiming;
        private GroupBox grpTitles;
        private TabPage tabPage2;
        private GroupBox grpMagnitudeOptions;
        private TabPage tabPage3;
        private GroupBox grpDirectionSettings;
        private TextBox txtMinVal;
        private Label label15;
        private TextBox txtMaxVal;
        private Label label14;
        private Panel panel1;
        private Panel panel2;
        private GroupBox grpParameter;
        private TextBox txtParam;
        private Label label16;
        private Label label17;
        private TextBox txtUnits;
        private Common.Graphics.Controls.ColorRampComboBox cbxColorRamp;
        private Label label18;
        private Common.Graphics.Controls.LineSettings lineSettingsOption;
        private CheckBox chkShowInfo;
        private CheckBox chkLegend;
        private CheckBox chkRemoveSmallPercentage;
        private DataGridViewTextBoxColumn dataGridViewTextBoxColumn3;
        private CheckBox chkShowSubTitle;
        private CheckBox chkShowMainTitle;
        private CheckBox chkShowDirectionLabels;
        private DataGridViewTextBoxColumn Value;
        private DataGridViewTextBoxColumn Description;
        private DataGridViewTextBoxColumn colColor;
        private Button btnFontRange;
        private Button btnFontSector;
        private Button btnFontDirection;
        private Button btnFontCalm;
        private Button btnFontLegend;

        public frmRoseSettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The constructor Load depends on, since Load reads every value from the chart given here.
        /// </summary>
        public frmRoseSettings(IRoseChart parent)
        {
            InitializeComponent();

            m_parent = parent;
            m_breaks = parent.Breaks;
            m_colors = m_parent.ColorRamp;
        }

        private void frmRoseSettings_Load(object sender, EventArgs e)
        {
            // Start and end times are shown in this format, but OK parses them back with
            // DateTime.TryParse in the current culture.
            var format = Common.SystemHelpers.StringConstants.FormatDateTime;

            txtMainTitle.Text = m_parent.MainTitle.Text;
            mainFont = m_parent.MainTitle.Style.Font;
            ControlsHelper.GetTextboxFont(txtMainTitle, mainFont);

            txtSubTitle.Text = m_parent.SubTitle.Text;
            subFont = m_parent.SubTitle.Style.Font;
            ControlsHelper.GetTextboxFont(txtSubTitle, subFont);

            chkShowMainTitle.Checked = m_parent.MainTitle.Visible;
            chkShowSubTitle.Checked = m_parent.SubTitle.Visible;

            txtParam.Text = m_parent.Parameter;
            txtUnits.Text = m_parent.Units;

            txtStart.Text = m_parent.StartTime.ToString(format);
            txtEnd.Text = m_parent.EndTime.ToString(format);

            txtMinVal.Text = m_parent.MinVal.ToString(CultureInfo.CurrentCulture);
            txtMaxVal.Text = m_parent.MaxVal.ToString(CultureInfo.CurrentCulture);

            // The low and high boxes show the first and last break values. With no breaks they
            // fall back to the chart's min and max values.
            if (m_breaks != null && m_breaks.Count > 0)
            {
                txtLoVal.Text = m_breaks[0].Value.ToString(CultureInfo.CurrentCulture);
                txtHiVal.Text = m_breaks[m_breaks.Count - 1].Value.ToString(CultureInfo.CurrentCulture);
            }
            else
            {
                txtLoVal.Text = txtMinVal.Text;
                txtHiVal.Text = txtMaxVal.Text;
            }

            // The numeric value of the Direction enum is matched as text against the items "4",
            // "8" and "16". If nothing matches, FindStringExact returns -1 and the combo is left
            // with no selection.
            var value = (int)m_parent.Direction;
            cbxDirection.SelectedIndex = cbxDirection.FindStringExact(value.ToString(CultureInfo.InvariantCulture));

            cbxDirOpt.SelectedIndex = m_parent.DirOpt;

            txtGap.Text = m_parent.Gap.ToString(CultureInfo.CurrentCulture);
            // Shows the current break count, which becomes the default count for Create.
            txtBreaks.Text = $@"{m_parent.Breaks.Count}";

            txtCalmR.Text = m_parent.CalmRadius.ToString(CultureInfo.CurrentCulture);
            txtLblDir.Text = m_parent.LabelDirection.ToString(CultureInfo.CurrentCulture);

            chkShowInfo.Checked = m_parent.ShowInfo;
            chkLegend.Checked = m_parent.ShowLegend;
            chkShowDirectionLabels.Checked = m_parent.ShowDirectionLabels;

            chkRemoveSmallPercentage.Checked = m_parent.RemoveSmallPercen;

            // Setting SelectedIndex outside the three break options throws. The exception is
            // swallowed, which leaves no option selected.
            try
            {
                cbxBreakOpt.SelectedIndex = m_parent.BreakType;
            }
            catch { }

            cbxColorRamp.ColorRamp = m_colors;
            lineSettingsOption.Style = m_parent.LineStyle;

            // The grid keeps its designer columns, bound to the Value, Label and Color properties.
            // Column 2 holds the color and is read-only, so a color changes only through the
            // dialog in dgvBreaks_CellClick.
            dgvBreaks.AutoGenerateColumns = false;
            dgvBreaks.SelectionMode = DataGridViewSelectionMode.CellSelect;
            dgvBreaks.Columns[2].ReadOnly = true;
            dgvBreaks.DataSource = m_breaks;

            m_ready = true;
        }

        /// <summary>
        /// btnOK has DialogResult.OK, so the form closes after this handler has copied every
        /// control value into the chart.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            m_parent.MainTitle.Text = txtMainTitle.Text;
            m_parent.MainTitle.Style.Font = mainFont ?? txtMainTitle.Font;

            m_parent.SubTitle.Text = txtSubTitle.Text;
            m_parent.SubTitle.Style.Font = subFont ?? txtSubTitle.Font;

            m_parent.MainTitle.Visible = chkShowMainTitle.Checked;
            m_parent.SubTitle.Visible = chkShowSubTitle.Checked;
            m_parent.ShowDirectionLabels = chkShowDirectionLabels.Checked;

            m_parent.Parameter = txtParam.Text;
            m_parent.Units = txtUnits.Text;

            // A date that fails to parse comes out of TryParse as DateTime.MinValue and is stored
            // as that value.
            DateTime.TryParse(txtStart.Text, out DateTime stime);
            DateTime.TryParse(txtEnd.Text, out DateTime etime);
            m_parent.StartTime = stime;
            m_parent.EndTime = etime;

            m_parent.BreakType = cbxBreakOpt.SelectedIndex;
            m_parent.Direction = (RoseDirection)Utilities.ParseInt(cbxDirection.Text, 0, "");
            // With no selection, SelectedIndex is -1 and DirOpt is stored as 0.
            m_parent.DirOpt = cbxDirOpt.SelectedIndex >= 0 ? cbxDirOpt.SelectedIndex : 0;

            // If the text fails to parse, TryParse leaves val at 0, which is then stored.
            float.TryParse(txtCalmR.Text, out float val);
            m_parent.CalmRadius = val;

            float.TryParse(txtLblDir.Text, out val);
            m_parent.LabelDirection = val;

            float.TryParse(txtGap.Text, out val);
            // A gap of zero, a negative gap or unparseable text becomes 10. For example, "-5"
            // gives 10 and "3.5" gives 3.5.
            m_parent.Gap = val > 0f ? val : 10f;

            m_parent.ShowInfo = chkShowInfo.Checked;
            m_parent.ShowLegend = chkLegend.Checked;

            m_parent.RemoveSmallPercen = chkRemoveSmallPercentage.Checked;

            m_parent.Breaks = m_breaks;
            m_parent.ColorRamp = cbxColorRamp.ColorRamp;
            m_parent.LineStyle = lineSettingsOption.Style;
        }

        private void txtBreaks_KeyDown(object sender, KeyEventArgs e)
        {
        }

        /// <summary>
        /// Runs only when the count is above zero and a break option is selected. Otherwise it
        /// leaves the current breaks untouched.
        /// </summary>
        private void btnBreaks_Click(object sender, EventArgs e)
        {
            var cnt = 0;
            var bi = cbxBreakOpt.SelectedIndex;
            int.TryParse(txtBreaks.Text, out cnt);

            if (cnt > 0 && bi >= 0)
            {
                float lo = m_parent.MinVal;
                float hi = m_parent.MaxVal;

                float.TryParse(txtLoVal.Text, out lo);
                float.TryParse(txtHiVal.Text, out hi);

                float slope = 0.5f;

                // The indices follow the item order of cbxBreakOpt: 2 is WMO/Douglas, 1 is
                // Beaufort, and 0 or any other value is the regular custom scale.
                switch (bi)
                {
                    case 2:
                        m_breaks = Break.DouglasScale(lo, hi, cnt);
                        break;
                    case 1:
                        m_breaks = Break.BeaufortScale(lo, hi, cnt);
                        break;
                    default:
                        m_breaks = Break.RegularScale(lo, hi, cnt);
                        break;
                }

                // The colors follow the number of breaks actually returned by the scale method,
                // not the count that was typed.
                cnt = m_breaks.Count;

                // Spreads the breaks evenly over ramp positions 0 to 1. For example, 5 breaks give
                // a slope of 0.25 and positions 0, 0.25, 0.5, 0.75 and 1. A single break keeps the
                // slope of 0.5 and gets position 0.
                if (cnt > 1)
                {
                    slope = 1f / (cnt - 1);
                }

                for (var i = 0; i < cnt; i++)
                {
                    m_breaks[i].Color = m_colors.Interpolate(i * slope);
                }

                // Clearing DataSource first makes the grid rebind to the new list rather than keep
                // showing the old rows.
                dgvBreaks.DataSource = null;
                dgvBreaks.DataSource = m_breaks;
            }
        }

        /// <summary>
        /// The break count can be edited only for Custom Breaks, index 0. The fixed scales are
        /// presumably sized by their own definitions.
        /// </summary>
        private void cbxBreakOpt_SelectedIndexChanged(object sender, EventArgs e)
        {
            var type = cbxBreakOpt.SelectedIndex;
            txtBreaks.Enabled = type == 0; //Regular
        }

        /// <summary>
        /// Paints the color cell of each formatted row with its bound Color value, so the column
        /// shows a swatch. The cell value must be a Color for the cast to succeed.
        /// </summary>
        private void dgvBreaks_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            var cell = dgvBreaks.Rows[e.RowIndex].Cells[2];
            cell.Style.BackColor = (Color)cell.Value;
        }

        /// <summary>
        /// Handles TextChanged for both txtStart and txtEnd and rebuilds the subtitle from them.
        /// Load sets these boxes after the subtitle box, so this replaces the chart's subtitle text
        /// with the time range.
        /// </summary>
        private void txtStart_TextChanged(object sender, EventArgs e)
        {
            txtSubTitle.Text = "From " + txtStart.Text + " to " + txtEnd.Text;
        }

        private void cbxColorRamp_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!m_ready) return;

            m_colors = (ColorRamp)cbxColorRamp.SelectedItem;

            // With zero or one break nothing is recolored. Create, by contrast, colors a single
            // break at ramp position 0.
            var cnt = m_breaks.Count;

            if (cnt > 1)
            {
                var slope = 1f / (cnt - 1);

                for (var i = 0; i < cnt; i++)
                {
                    m_breaks[i].Color = m_colors.Interpolate(i * slope);
                }

                dgvBreaks.DataSource = null;
                dgvBreaks.DataSource = m_breaks;
            }
        }

        private void dgvBreaks_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Reacts only to column 2, the color column. RowIndex -1 is the header row and is
            // skipped.
            if (e.ColumnIndex == 2 && e.RowIndex >= 0) //colColor
            {
                var grid = (DataGridView)sender;
                var cell = (DataGridViewTextBoxCell)grid.Rows[e.RowIndex].Cells[e.ColumnIndex];
                var color = (Color)cell.Value;

                var dialog = new ColorDialog();
                dialog.Color = color;

                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    // Writing the cell value stores the chosen color back into the bound break.
                    cell.Value = dialog.Color;
                }
            }
        }

        /// <summary>
        /// The chosen font is held in mainFont and reaches the chart only when OK is clicked.
        /// </summary>
        private void btnMainTitleFont_Click(object sender, EventArgs e)
        {
            var fontDlg = new FontDialog
            {
                Font = mainFont ?? txtMainTitle.Font
            };

            if (fontDlg.ShowDialog(this) == DialogResult.OK)
            {
                mainFont = fontDlg.Font;

                ControlsHelper.GetTextboxFont(txtMainTitle, mainFont);
            }
        }

        private void btnSubTitleFont_Click(object sender, EventArgs e)
        {
            var fontDlg = new FontDialog
            {
                Font = subFont ?? txtSubTitle.Font
            };

            if (fontDlg.ShowDialog(this) == DialogResult.OK)
            {
                subFont = fontDlg.Font;

                ControlsHelper.GetTextboxFont(txtSubTitle, subFont);
            }
        }

        /// <summary>
        /// Unlike the title fonts, this font is written to the chart immediately, even if the
        /// dialog is later cancelled. The same holds for the direction, calm, range and legend
        /// buttons.
        /// </summary>
        private void btnFontSector_Click(object sender, EventArgs e)
        {
            var f = m_parent.FontSector; SelectFont(ref f); m_parent.FontSector = f;
        }

        private void btnFontDirection_Click(object sender, EventArgs e)
        {
            var f = m_parent.FontDirection; SelectFont(ref f); m_parent.FontDirection = f;
        }

        private void btnFontCalm_Click(object sender, EventArgs e)
        {
            var f = m_parent.FontCalm; SelectFont(ref f); m_parent.FontCalm = f;
        }

        private void btnFontRange_Click(object sender, EventArgs e)
        {
            var f = m_parent.FontRange; SelectFont(ref f); m_parent.FontRange = f;
        }

        private void btnFontLegend_Click(object sender, EventArgs e)
        {
            var f = m_parent.FontLegend; SelectFont(ref f); m_parent.FontLegend = f;
        }

        /// <summary>
        /// Shows a FontDialog preset to the given font. The caller's font is replaced only when the
        /// user confirms with OK.
        /// </summary>
        private void SelectFont(ref Font font)
        {
            var fontDlg = new FontDialog
            {
                Font = font
            };

            if (fontDlg.ShowDialog(this) == DialogResult.OK)
            {
                font = fontDlg.Font;
            }
        }

        /// <summary>
        /// Disposes the designer's component container before the base form cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and lays out the three tabs and the OK and Cancel panel, and wires the Load, OK,
        /// Create, font, ramp, break-option, text and grid handlers. btnOK and btnCancel carry
        /// DialogResult values, so either button closes the dialog.
        /// </summary>
        private void InitializeComponent()
        {
            var dataGridViewCellStyle1 = new DataGridViewCellStyle();
            var dataGridViewCellStyle2 = new DataGridViewCellStyle();
            var dataGridViewCellStyle3 = new DataGridViewCellStyle();
            var dataGridViewCellStyle4 = new DataGridViewCellStyle();
            var dataGridViewCellStyle5 = new DataGridViewCellStyle();
            var dataGridViewCellStyle6 = new DataGridViewCellStyle();
            var dataGridViewCellStyle7 = new DataGridViewCellStyle();
            var resources = new ComponentResourceManager(typeof(frmRoseSettings));
            this.label1 = new Label();
            this.cbxDirection = new System.Windows.Forms.ComboBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.label2 = new Label();
            this.txtGap = new System.Windows.Forms.TextBox();
            this.label3 = new Label();
            this.txtStart = new System.Windows.Forms.TextBox();
            this.label4 = new Label();
            this.txtEnd = new System.Windows.Forms.TextBox();
            this.dgvBreaks = new DataGridView();
            this.Value = new DataGridViewTextBoxColumn();
            this.Description = new DataGridViewTextBoxColumn();
            this.colColor = new DataGridViewTextBoxColumn();
            this.label5 = new Label();
            this.txtMainTitle = new System.Windows.Forms.TextBox();
            this.label6 = new Label();
            this.txtSubTitle = new System.Windows.Forms.TextBox();
            this.label7 = new Label();
            this.cbxDirOpt = new System.Windows.Forms.ComboBox();
            this.label8 = new Label();
            this.txtLblDir = new System.Windows.Forms.TextBox();
            this.label9 = new Label();
            this.txtCalmR = new System.Windows.Forms.TextBox();
            this.btnMainTitleFont = new Button();
            this.btnSubTitleFont = new Button();
            this.label10 = new Label();
            this.txtBreaks = new System.Windows.Forms.TextBox();
            this.grpMagnitudeBreaks = new GroupBox();
            this.btnBreaks = new Button();
            this.label11 = new Label();
            this.cbxBreakOpt = new System.Windows.Forms.ComboBox();
            this.label12 = new Label();
            this.txtLoVal = new System.Windows.Forms.TextBox();
            this.label13 = new Label();
            this.txtHiVal = new System.Windows.Forms.TextBox();
            this.tabRoseSetting = new TabControl();
            this.tabPage1 = new TabPage();
            this.lineSettingsOption = new Common.Graphics.Controls.LineSettings();
            this.grpParameter = new GroupBox();
            this.chkShowInfo = new System.Windows.Forms.CheckBox();
            this.chkLegend = new System.Windows.Forms.CheckBox();
            this.txtParam = new System.Windows.Forms.TextBox();
            this.label16 = new Label();
            this.label17 = new Label();
            this.txtUnits = new System.Windows.Forms.TextBox();
            this.grpTiming = new GroupBox();
            this.grpTitles = new GroupBox();
            this.chkShowSubTitle = new System.Windows.Forms.CheckBox();
            this.chkShowMainTitle = new System.Windows.Forms.CheckBox();
            this.tabPage2 = new TabPage();
            this.grpMagnitudeOptions = new GroupBox();
            this.btnFontRange = new Button();
            this.chkRemoveSmallPercentage = new System.Windows.Forms.CheckBox();
            this.cbxColorRamp = new Common.Graphics.Controls.ColorRampComboBox();
            this.label18 = new Label();
            this.txtMinVal = new System.Windows.Forms.TextBox();
            this.label15 = new Label();
            this.txtMaxVal = new System.Windows.Forms.TextBox();
            this.label14 = new Label();
            this.tabPage3 = new TabPage();
            this.grpDirectionSettings = new GroupBox();
            this.btnFontCalm = new Button();
            this.btnFontDirection = new Button();
            this.btnFontSector = new Button();
            this.chkShowDirectionLabels = new System.Windows.Forms.CheckBox();
            this.panel1 = new Panel();
            this.panel2 = new Panel();
            this.dataGridViewTextBoxColumn1 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
            this.dataGridViewTextBoxColumn3 = new DataGridViewTextBoxColumn();
            this.btnFontLegend = new System.Windows.Forms.Button();
            ((ISupportInitialize)(this.dgvBreaks)).BeginInit();
            this.grpMagnitudeBreaks.SuspendLayout();
            this.tabRoseSetting.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.grpParameter.SuspendLayout();
            this.grpTiming.SuspendLayout();
            this.grpTitles.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.grpMagnitudeOptions.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.grpDirectionSettings.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 51);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(187, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "Number of Directional Sectors:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbxDirection
            // 
            this.cbxDirection.FormattingEnabled = true;
            this.cbxDirection.Items.AddRange(new object[] {
            "4",
            "8",
            "16"});
            this.cbxDirection.Location = new System.Drawing.Point(202, 51);
            this.cbxDirection.Margin = new Padding(3, 4, 3, 4);
            this.cbxDirection.Name = "cbxDirection";
            this.cbxDirection.Size = new System.Drawing.Size(71, 23);
            this.cbxDirection.TabIndex = 2;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(40, 8);
            this.btnOK.Margin = new Padding(3, 4, 3, 4);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(98, 30);
            this.btnOK.TabIndex = 60;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(159, 8);
            this.btnCancel.Margin = new Padding(3, 4, 3, 4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(98, 30);
            this.btnCancel.TabIndex = 61;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(25, 80);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(170, 23);
            this.label2.TabIndex = 0;
            this.label2.Text = "Sector Gap (deg.):";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtGap
            // 
            this.txtGap.Location = new System.Drawing.Point(202, 81);
            this.txtGap.Margin = new Padding(3, 4, 3, 4);
            this.txtGap.Name = "txtGap";
            this.txtGap.Size = new System.Drawing.Size(71, 23);
            this.txtGap.TabIndex = 3;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(12, 21);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(98, 23);
            this.label3.TabIndex = 3;
            this.label3.Text = "Start Time:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtStart
            // 
            this.txtStart.Location = new System.Drawing.Point(114, 21);
            this.txtStart.Margin = new Padding(3, 4, 3, 4);
            this.txtStart.Name = "txtStart";
            this.txtStart.Size = new System.Drawing.Size(132, 23);
            this.txtStart.TabIndex = 9;
            this.txtStart.TextChanged += new EventHandler(this.txtStart_TextChanged);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(9, 47);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(101, 23);
            this.label4.TabIndex = 3;
            this.label4.Text = "End Time:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtEnd
            // 
            this.txtEnd.Location = new System.Drawing.Point(114, 47);
            this.txtEnd.Margin = new Padding(3, 4, 3, 4);
            this.txtEnd.Name = "txtEnd";
            this.txtEnd.Size = new System.Drawing.Size(132, 23);
            this.txtEnd.TabIndex = 10;
            this.txtEnd.TextChanged += new EventHandler(this.txtStart_TextChanged);
            // 
            // dgvBreaks
            // 
            this.dgvBreaks.AllowUserToAddRows = false;
            this.dgvBreaks.AllowUserToDeleteRows = false;
            this.dgvBreaks.AllowUserToResizeRows = false;
            this.dgvBreaks.BackgroundColor = SystemColors.Control;
            this.dgvBreaks.ClipboardCopyMode = DataGridViewClipboardCopyMode.EnableWithoutHeaderText;
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold | FontStyle.Italic, GraphicsUnit.Point);
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            this.dgvBreaks.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvBreaks.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvBreaks.Columns.AddRange(new DataGridViewColumn[] {
            this.Value,
            this.Description,
            this.colColor});
            this.dgvBreaks.Dock = DockStyle.Fill;
            this.dgvBreaks.Location = new System.Drawing.Point(2, 18);
            this.dgvBreaks.Margin = new Padding(3, 4, 3, 4);
            this.dgvBreaks.Name = "dgvBreaks";
            this.dgvBreaks.RowHeadersVisible = false;
            this.dgvBreaks.RowHeadersWidth = 62;
            this.dgvBreaks.SelectionMode = DataGridViewSelectionMode.CellSelect;
            this.dgvBreaks.Size = new System.Drawing.Size(418, 171);
            this.dgvBreaks.TabIndex = 29;
            this.dgvBreaks.CellClick += new DataGridViewCellEventHandler(this.dgvBreaks_CellClick);
            this.dgvBreaks.CellFormatting += new DataGridViewCellFormattingEventHandler(this.dgvBreaks_CellFormatting);
            // 
            // Value
            // 
            this.Value.DataPropertyName = "Value";
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.Value.DefaultCellStyle = dataGridViewCellStyle2;
            this.Value.HeaderText = "Lower Limit";
            this.Value.MaxInputLength = 20;
            this.Value.MinimumWidth = 8;
            this.Value.Name = "Value";
            this.Value.Width = 150;
            // 
            // Description
            // 
            this.Description.DataPropertyName = "Label";
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.Description.DefaultCellStyle = dataGridViewCellStyle3;
            this.Description.HeaderText = "Label";
            this.Description.MaxInputLength = 50;
            this.Description.MinimumWidth = 8;
            this.Description.Name = "Description";
            this.Description.Width = 90;
            // 
            // colColor
            // 
            this.colColor.DataPropertyName = "Color";
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.colColor.DefaultCellStyle = dataGridViewCellStyle4;
            this.colColor.HeaderText = "Color";
            this.colColor.MinimumWidth = 8;
            this.colColor.Name = "colColor";
            this.colColor.Width = 140;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(6, 21);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(73, 23);
            this.label5.TabIndex = 1;
            this.label5.Text = "Main Title:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtMainTitle
            // 
            this.txtMainTitle.Location = new System.Drawing.Point(86, 21);
            this.txtMainTitle.Margin = new Padding(3, 4, 3, 4);
            this.txtMainTitle.Name = "txtMainTitle";
            this.txtMainTitle.Size = new System.Drawing.Size(214, 23);
            this.txtMainTitle.TabIndex = 2;
            this.txtMainTitle.Tag = "";
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(11, 49);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(68, 23);
            this.label6.TabIndex = 4;
            this.label6.Text = "Sub-Title:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtSubTitle
            // 
            this.txtSubTitle.Location = new System.Drawing.Point(86, 49);
            this.txtSubTitle.Margin = new Padding(3, 4, 3, 4);
            this.txtSubTitle.Name = "txtSubTitle";
            this.txtSubTitle.Size = new System.Drawing.Size(214, 23);
            this.txtSubTitle.TabIndex = 5;
            this.txtSubTitle.Tag = "";
            // 
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(21, 21);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(174, 23);
            this.label7.TabIndex = 0;
            this.label7.Text = "Direction Options:";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbxDirOpt
            // 
            this.cbxDirOpt.FormattingEnabled = true;
            this.cbxDirOpt.Items.AddRange(new object[] {
            "Direction Towards",
            "Direction From"});
            this.cbxDirOpt.Location = new System.Drawing.Point(202, 22);
            this.cbxDirOpt.Margin = new Padding(3, 4, 3, 4);
            this.cbxDirOpt.Name = "cbxDirOpt";
            this.cbxDirOpt.Size = new System.Drawing.Size(172, 23);
            this.cbxDirOpt.TabIndex = 1;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(6, 137);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(189, 23);
            this.label8.TabIndex = 0;
            this.label8.Text = "Direction of Freq. Labels (deg.):";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtLblDir
            // 
            this.txtLblDir.Location = new System.Drawing.Point(202, 139);
            this.txtLblDir.Margin = new Padding(3, 4, 3, 4);
            this.txtLblDir.Name = "txtLblDir";
            this.txtLblDir.Size = new System.Drawing.Size(71, 23);
            this.txtLblDir.TabIndex = 5;
            // 
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(11, 109);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(184, 23);
            this.label9.TabIndex = 0;
            this.label9.Text = "Radius for Calm (pixels):";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtCalmR
            // 
            this.txtCalmR.Location = new System.Drawing.Point(202, 109);
            this.txtCalmR.Margin = new Padding(3, 4, 3, 4);
            this.txtCalmR.Name = "txtCalmR";
            this.txtCalmR.Size = new System.Drawing.Size(71, 23);
            this.txtCalmR.TabIndex = 4;
            // 
            // btnMainTitleFont
            // 
            this.btnMainTitleFont.Location = new System.Drawing.Point(375, 19);
            this.btnMainTitleFont.Margin = new Padding(2);
            this.btnMainTitleFont.Name = "btnMainTitleFont";
            this.btnMainTitleFont.Size = new System.Drawing.Size(48, 26);
            this.btnMainTitleFont.TabIndex = 3;
            this.btnMainTitleFont.Tag = "";
            this.btnMainTitleFont.Text = "Font";
            this.btnMainTitleFont.UseVisualStyleBackColor = true;
            this.btnMainTitleFont.Click += new EventHandler(this.btnMainTitleFont_Click);
            // 
            // btnSubTitleFont
            // 
            this.btnSubTitleFont.Location = new System.Drawing.Point(375, 47);
            this.btnSubTitleFont.Margin = new Padding(2);
            this.btnSubTitleFont.Name = "btnSubTitleFont";
            this.btnSubTitleFont.Size = new System.Drawing.Size(48, 26);
            this.btnSubTitleFont.TabIndex = 6;
            this.btnSubTitleFont.Text = "Font";
            this.btnSubTitleFont.UseVisualStyleBackColor = true;
            this.btnSubTitleFont.Click += new EventHandler(this.btnSubTitleFont_Click);
            // 
            // label10
            // 
            this.label10.Location = new System.Drawing.Point(35, 137);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(127, 23);
            this.label10.TabIndex = 13;
            this.label10.Text = "Number of Breaks:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtBreaks
            // 
            this.txtBreaks.Location = new System.Drawing.Point(166, 137);
            this.txtBreaks.Margin = new Padding(3, 4, 3, 4);
            this.txtBreaks.Name = "txtBreaks";
            this.txtBreaks.Size = new System.Drawing.Size(42, 23);
            this.txtBreaks.TabIndex = 14;
            this.txtBreaks.KeyDown += new KeyEventHandler(this.txtBreaks_KeyDown);
            // 
            // grpMagnitudeBreaks
            // 
            this.grpMagnitudeBreaks.Controls.Add(this.dgvBreaks);
            this.grpMagnitudeBreaks.Location = new System.Drawing.Point(6, 197);
            this.grpMagnitudeBreaks.Margin = new Padding(2);
            this.grpMagnitudeBreaks.Name = "grpMagnitudeBreaks";
            this.grpMagnitudeBreaks.Padding = new Padding(2);
            this.grpMagnitudeBreaks.Size = new System.Drawing.Size(422, 191);
            this.grpMagnitudeBreaks.TabIndex = 9;
            this.grpMagnitudeBreaks.TabStop = false;
            this.grpMagnitudeBreaks.Text = "Magnitude Breaks";
            // 
            // btnBreaks
            // 
            this.btnBreaks.Location = new System.Drawing.Point(213, 135);
            this.btnBreaks.Margin = new Padding(2);
            this.btnBreaks.Name = "btnBreaks";
            this.btnBreaks.Size = new System.Drawing.Size(59, 26);
            this.btnBreaks.TabIndex = 15;
            this.btnBreaks.Text = "Create";
            this.btnBreaks.UseVisualStyleBackColor = true;
            this.btnBreaks.Click += new EventHandler(this.btnBreaks_Click);
            // 
            // label11
            // 
            this.label11.Location = new System.Drawing.Point(6, 50);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(156, 23);
            this.label11.TabIndex = 3;
            this.label11.Text = "Magnitude Break Options:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbxBreakOpt
            // 
            this.cbxBreakOpt.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxBreakOpt.FormattingEnabled = true;
            this.cbxBreakOpt.Items.AddRange(new object[] {
            "Custom Breaks",
            "Beaufort Wind Force Scale",
            "WMO/Douglas Sea Scale"});
            this.cbxBreakOpt.Location = new System.Drawing.Point(166, 50);
            this.cbxBreakOpt.Margin = new Padding(3, 4, 3, 4);
            this.cbxBreakOpt.Name = "cbxBreakOpt";
            this.cbxBreakOpt.Size = new System.Drawing.Size(254, 23);
            this.cbxBreakOpt.TabIndex = 4;
            this.cbxBreakOpt.SelectedIndexChanged += new EventHandler(this.cbxBreakOpt_SelectedIndexChanged);
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(247, 80);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(100, 23);
            this.label12.TabIndex = 7;
            this.label12.Text = "Min. Value:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtLoVal
            // 
            this.txtLoVal.Location = new System.Drawing.Point(166, 80);
            this.txtLoVal.Margin = new Padding(3, 4, 3, 4);
            this.txtLoVal.Name = "txtLoVal";
            this.txtLoVal.Size = new System.Drawing.Size(71, 23);
            this.txtLoVal.TabIndex = 6;
            // 
            // label13
            // 
            this.label13.Location = new System.Drawing.Point(245, 107);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(103, 23);
            this.label13.TabIndex = 11;
            this.label13.Text = "Max. Value:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtHiVal
            // 
            this.txtHiVal.Location = new System.Drawing.Point(166, 107);
            this.txtHiVal.Margin = new Padding(3, 4, 3, 4);
            this.txtHiVal.Name = "txtHiVal";
            this.txtHiVal.Size = new System.Drawing.Size(71, 23);
            this.txtHiVal.TabIndex = 10;
            // 
            // tabRoseSetting
            // 
            this.tabRoseSetting.Controls.Add(this.tabPage1);
            this.tabRoseSetting.Controls.Add(this.tabPage2);
            this.tabRoseSetting.Controls.Add(this.tabPage3);
            this.tabRoseSetting.Dock = DockStyle.Fill;
            this.tabRoseSetting.Location = new System.Drawing.Point(0, 0);
            this.tabRoseSetting.Margin = new Padding(2);
            this.tabRoseSetting.Name = "tabRoseSetting";
            this.tabRoseSetting.SelectedIndex = 0;
            this.tabRoseSetting.Size = new System.Drawing.Size(446, 466);
            this.tabRoseSetting.TabIndex = 10;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.lineSettingsOption);
            this.tabPage1.Controls.Add(this.grpParameter);
            this.tabPage1.Controls.Add(this.grpTiming);
            this.tabPage1.Controls.Add(this.grpTitles);
            this.tabPage1.Location = new System.Drawing.Point(4, 24);
            this.tabPage1.Margin = new Padding(2);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new Padding(2);
            this.tabPage1.Size = new System.Drawing.Size(438, 438);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "General";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // lineSettingsOption
            // 
            this.lineSettingsOption.Caption = "Line Settings";
            this.lineSettingsOption.Location = new System.Drawing.Point(5, 308);
            this.lineSettingsOption.Margin = new Padding(5, 4, 5, 4);
            this.lineSettingsOption.Name = "lineSettingsOption";
            this.lineSettingsOption.SelectedIndex = -1;
            this.lineSettingsOption.Size = new System.Drawing.Size(428, 83);
            this.lineSettingsOption.TabIndex = 10;
            // 
            // grpParameter
            // 
            this.grpParameter.Controls.Add(this.btnFontLegend);
            this.grpParameter.Controls.Add(this.chkShowInfo);
            this.grpParameter.Controls.Add(this.chkLegend);
            this.grpParameter.Controls.Add(this.txtParam);
            this.grpParameter.Controls.Add(this.label16);
            this.grpParameter.Controls.Add(this.label17);
            this.grpParameter.Controls.Add(this.txtUnits);
            this.grpParameter.Location = new System.Drawing.Point(5, 105);
            this.grpParameter.Margin = new Padding(2);
            this.grpParameter.Name = "grpParameter";
            this.grpParameter.Padding = new Padding(2);
            this.grpParameter.Size = new System.Drawing.Size(428, 105);
            this.grpParameter.TabIndex = 2;
            this.grpParameter.TabStop = false;
            this.grpParameter.Text = "Parameter";
            // 
            // chkShowInfo
            // 
            this.chkShowInfo.Location = new System.Drawing.Point(86, 74);
            this.chkShowInfo.Margin = new Padding(2);
            this.chkShowInfo.Name = "chkShowInfo";
            this.chkShowInfo.Size = new System.Drawing.Size(176, 23);
            this.chkShowInfo.TabIndex = 6;
            this.chkShowInfo.Text = "Show Extra Info";
            this.chkShowInfo.UseVisualStyleBackColor = true;
            // 
            // chkLegend
            // 
            this.chkLegend.Location = new System.Drawing.Point(306, 21);
            this.chkLegend.Margin = new Padding(2);
            this.chkLegend.Name = "chkLegend";
            this.chkLegend.Size = new System.Drawing.Size(110, 23);
            this.chkLegend.TabIndex = 3;
            this.chkLegend.Text = "Show Legend";
            this.chkLegend.UseVisualStyleBackColor = true;
            // 
            // txtParam
            // 
            this.txtParam.Location = new System.Drawing.Point(86, 21);
            this.txtParam.Margin = new Padding(3, 4, 3, 4);
            this.txtParam.Name = "txtParam";
            this.txtParam.Size = new System.Drawing.Size(132, 23);
            this.txtParam.TabIndex = 2;
            // 
            // label16
            // 
            this.label16.Location = new System.Drawing.Point(-2, 21);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(81, 23);
            this.label16.TabIndex = 1;
            this.label16.Text = "Legend:";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label17
            // 
            this.label17.Location = new System.Drawing.Point(19, 50);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(61, 23);
            this.label17.TabIndex = 4;
            this.label17.Text = "Units:";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtUnits
            // 
            this.txtUnits.Enabled = false;
            this.txtUnits.Location = new System.Drawing.Point(86, 50);
            this.txtUnits.Margin = new Padding(3, 4, 3, 4);
            this.txtUnits.Name = "txtUnits";
            this.txtUnits.Size = new System.Drawing.Size(132, 23);
            this.txtUnits.TabIndex = 5;
            // 
            // grpTiming
            // 
            this.grpTiming.Controls.Add(this.txtStart);
            this.grpTiming.Controls.Add(this.label3);
            this.grpTiming.Controls.Add(this.label4);
            this.grpTiming.Controls.Add(this.txtEnd);
            this.grpTiming.Location = new System.Drawing.Point(5, 214);
            this.grpTiming.Margin = new Padding(2);
            this.grpTiming.Name = "grpTiming";
            this.grpTiming.Padding = new Padding(2);
            this.grpTiming.Size = new System.Drawing.Size(428, 86);
            this.grpTiming.TabIndex = 9;
            this.grpTiming.TabStop = false;
            this.grpTiming.Text = "Timing";
            // 
            // grpTitles
            // 
            this.grpTitles.Controls.Add(this.chkShowSubTitle);
            this.grpTitles.Controls.Add(this.chkShowMainTitle);
            this.grpTitles.Controls.Add(this.txtMainTitle);
            this.grpTitles.Controls.Add(this.btnMainTitleFont);
            this.grpTitles.Controls.Add(this.txtSubTitle);
            this.grpTitles.Controls.Add(this.label5);
            this.grpTitles.Controls.Add(this.btnSubTitleFont);
            this.grpTitles.Controls.Add(this.label6);
            this.grpTitles.Location = new System.Drawing.Point(5, 6);
            this.grpTitles.Margin = new Padding(2);
            this.grpTitles.Name = "grpTitles";
            this.grpTitles.Padding = new Padding(2);
            this.grpTitles.Size = new System.Drawing.Size(428, 94);
            this.grpTitles.TabIndex = 1;
            this.grpTitles.TabStop = false;
            this.grpTitles.Text = "Titles";
            // 
            // chkShowSubTitle
            // 
            this.chkShowSubTitle.Location = new System.Drawing.Point(306, 49);
            this.chkShowSubTitle.Margin = new Padding(2);
            this.chkShowSubTitle.Name = "chkShowSubTitle";
            this.chkShowSubTitle.Size = new System.Drawing.Size(63, 23);
            this.chkShowSubTitle.TabIndex = 8;
            this.chkShowSubTitle.Text = "Show";
            this.chkShowSubTitle.UseVisualStyleBackColor = true;
            // 
            // chkShowMainTitle
            // 
            this.chkShowMainTitle.Location = new System.Drawing.Point(306, 21);
            this.chkShowMainTitle.Margin = new Padding(2);
            this.chkShowMainTitle.Name = "chkShowMainTitle";
            this.chkShowMainTitle.Size = new System.Drawing.Size(63, 23);
            this.chkShowMainTitle.TabIndex = 7;
            this.chkShowMainTitle.Text = "Show";
            this.chkShowMainTitle.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.grpMagnitudeOptions);
            this.tabPage2.Controls.Add(this.grpMagnitudeBreaks);
            this.tabPage2.Location = new System.Drawing.Point(4, 24);
            this.tabPage2.Margin = new Padding(2);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new Padding(2);
            this.tabPage2.Size = new System.Drawing.Size(438, 438);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Magnitude";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // grpMagnitudeOptions
            // 
            this.grpMagnitudeOptions.Controls.Add(this.btnFontRange);
            this.grpMagnitudeOptions.Controls.Add(this.chkRemoveSmallPercentage);
            this.grpMagnitudeOptions.Controls.Add(this.cbxColorRamp);
            this.grpMagnitudeOptions.Controls.Add(this.label18);
            this.grpMagnitudeOptions.Controls.Add(this.txtMinVal);
            this.grpMagnitudeOptions.Controls.Add(this.txtLoVal);
            this.grpMagnitudeOptions.Controls.Add(this.label15);
            this.grpMagnitudeOptions.Controls.Add(this.btnBreaks);
            this.grpMagnitudeOptions.Controls.Add(this.label10);
            this.grpMagnitudeOptions.Controls.Add(this.label12);
            this.grpMagnitudeOptions.Controls.Add(this.txtBreaks);
            this.grpMagnitudeOptions.Controls.Add(this.txtMaxVal);
            this.grpMagnitudeOptions.Controls.Add(this.label14);
            this.grpMagnitudeOptions.Controls.Add(this.txtHiVal);
            this.grpMagnitudeOptions.Controls.Add(this.label13);
            this.grpMagnitudeOptions.Controls.Add(this.cbxBreakOpt);
            this.grpMagnitudeOptions.Controls.Add(this.label11);
            this.grpMagnitudeOptions.Location = new System.Drawing.Point(6, 7);
            this.grpMagnitudeOptions.Margin = new Padding(2);
            this.grpMagnitudeOptions.Name = "grpMagnitudeOptions";
            this.grpMagnitudeOptions.Padding = new Padding(2);
            this.grpMagnitudeOptions.Size = new System.Drawing.Size(427, 186);
            this.grpMagnitudeOptions.TabIndex = 1;
            this.grpMagnitudeOptions.TabStop = false;
            this.grpMagnitudeOptions.Text = "Magnitude Options";
            // 
            // btnFontRange
            // 
            this.btnFontRange.Location = new System.Drawing.Point(282, 135);
            this.btnFontRange.Margin = new Padding(2);
            this.btnFontRange.Name = "btnFontRange";
            this.btnFontRange.Size = new System.Drawing.Size(59, 26);
            this.btnFontRange.TabIndex = 17;
            this.btnFontRange.Tag = "";
            this.btnFontRange.Text = "Font";
            this.btnFontRange.UseVisualStyleBackColor = true;
            this.btnFontRange.Click += new EventHandler(this.btnFontRange_Click);
            // 
            // chkRemoveSmallPercentage
            // 
            this.chkRemoveSmallPercentage.Location = new System.Drawing.Point(14, 161);
            this.chkRemoveSmallPercentage.Margin = new Padding(2);
            this.chkRemoveSmallPercentage.Name = "chkRemoveSmallPercentage";
            this.chkRemoveSmallPercentage.Size = new System.Drawing.Size(331, 23);
            this.chkRemoveSmallPercentage.TabIndex = 16;
            this.chkRemoveSmallPercentage.Text = "Remove high values with small percentage";
            this.chkRemoveSmallPercentage.UseVisualStyleBackColor = true;
            // 
            // cbxColorRamp
            // 
            this.cbxColorRamp.ColorPalette = null;
            this.cbxColorRamp.ColorRamp = null;
            this.cbxColorRamp.DrawMode = DrawMode.OwnerDrawFixed;
            this.cbxColorRamp.DropDownStyle = ComboBoxStyle.DropDownList;
            this.cbxColorRamp.FormattingEnabled = true;
            this.cbxColorRamp.Location = new System.Drawing.Point(166, 21);
            this.cbxColorRamp.Margin = new Padding(3, 4, 3, 4);
            this.cbxColorRamp.Name = "cbxColorRamp";
            this.cbxColorRamp.Size = new System.Drawing.Size(254, 24);
            this.cbxColorRamp.TabIndex = 2;
            this.cbxColorRamp.SelectedIndexChanged += new EventHandler(this.cbxColorRamp_SelectedIndexChanged);
            // 
            // label18
            // 
            this.label18.Location = new System.Drawing.Point(26, 21);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(136, 23);
            this.label18.TabIndex = 1;
            this.label18.Text = "Color Ramp:";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtMinVal
            // 
            this.txtMinVal.Location = new System.Drawing.Point(350, 80);
            this.txtMinVal.Margin = new Padding(3, 4, 3, 4);
            this.txtMinVal.Name = "txtMinVal";
            this.txtMinVal.ReadOnly = true;
            this.txtMinVal.Size = new System.Drawing.Size(71, 23);
            this.txtMinVal.TabIndex = 8;
            // 
            // label15
            // 
            this.label15.Location = new System.Drawing.Point(29, 80);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(133, 23);
            this.label15.TabIndex = 5;
            this.label15.Text = "Lowest Value:";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtMaxVal
            // 
            this.txtMaxVal.Location = new System.Drawing.Point(350, 107);
            this.txtMaxVal.Margin = new Padding(3, 4, 3, 4);
            this.txtMaxVal.Name = "txtMaxVal";
            this.txtMaxVal.ReadOnly = true;
            this.txtMaxVal.Size = new System.Drawing.Size(71, 23);
            this.txtMaxVal.TabIndex = 12;
            // 
            // label14
            // 
            this.label14.Location = new System.Drawing.Point(25, 107);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(137, 23);
            this.label14.TabIndex = 9;
            this.label14.Text = "Highest Break:";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.grpDirectionSettings);
            this.tabPage3.Location = new System.Drawing.Point(4, 24);
            this.tabPage3.Margin = new Padding(2);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new Padding(2);
            this.tabPage3.Size = new System.Drawing.Size(438, 438);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Direction";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // grpDirectionSettings
            // 
            this.grpDirectionSettings.Controls.Add(this.btnFontCalm);
            this.grpDirectionSettings.Controls.Add(this.btnFontDirection);
            this.grpDirectionSettings.Controls.Add(this.btnFontSector);
            this.grpDirectionSettings.Controls.Add(this.chkShowDirectionLabels);
            this.grpDirectionSettings.Controls.Add(this.cbxDirOpt);
            this.grpDirectionSettings.Controls.Add(this.label7);
            this.grpDirectionSettings.Controls.Add(this.txtLblDir);
            this.grpDirectionSettings.Controls.Add(this.label8);
            this.grpDirectionSettings.Controls.Add(this.txtCalmR);
            this.grpDirectionSettings.Controls.Add(this.label9);
            this.grpDirectionSettings.Controls.Add(this.cbxDirection);
            this.grpDirectionSettings.Controls.Add(this.label1);
            this.grpDirectionSettings.Controls.Add(this.txtGap);
            this.grpDirectionSettings.Controls.Add(this.label2);
            this.grpDirectionSettings.Location = new System.Drawing.Point(2, 2);
            this.grpDirectionSettings.Margin = new Padding(2);
            this.grpDirectionSettings.Name = "grpDirectionSettings";
            this.grpDirectionSettings.Padding = new Padding(2);
            this.grpDirectionSettings.Size = new System.Drawing.Size(431, 203);
            this.grpDirectionSettings.TabIndex = 11;
            this.grpDirectionSettings.TabStop = false;
            this.grpDirectionSettings.Text = "Direction Settings";
            // 
            // btnFontCalm
            // 
            this.btnFontCalm.Location = new System.Drawing.Point(278, 107);
            this.btnFontCalm.Margin = new Padding(2);
            this.btnFontCalm.Name = "btnFontCalm";
            this.btnFontCalm.Size = new System.Drawing.Size(48, 26);
            this.btnFontCalm.TabIndex = 20;
            this.btnFontCalm.Tag = "";
            this.btnFontCalm.Text = "Font";
            this.btnFontCalm.UseVisualStyleBackColor = true;
            this.btnFontCalm.Click += new EventHandler(this.btnFontCalm_Click);
            // 
            // btnFontDirection
            // 
            this.btnFontDirection.Location = new System.Drawing.Point(379, 19);
            this.btnFontDirection.Margin = new Padding(2);
            this.btnFontDirection.Name = "btnFontDirection";
            this.btnFontDirection.Size = new System.Drawing.Size(48, 26);
            this.btnFontDirection.TabIndex = 19;
            this.btnFontDirection.Tag = "";
            this.btnFontDirection.Text = "Font";
            this.btnFontDirection.UseVisualStyleBackColor = true;
            this.btnFontDirection.Click += new EventHandler(this.btnFontDirection_Click);
            // 
            // btnFontSector
            // 
            this.btnFontSector.Location = new System.Drawing.Point(278, 49);
            this.btnFontSector.Margin = new Padding(2);
            this.btnFontSector.Name = "btnFontSector";
            this.btnFontSector.Size = new System.Drawing.Size(48, 26);
            this.btnFontSector.TabIndex = 18;
            this.btnFontSector.Tag = "";
            this.btnFontSector.Text = "Font";
            this.btnFontSector.UseVisualStyleBackColor = true;
            this.btnFontSector.Click += new EventHandler(this.btnFontSector_Click);
            // 
            // chkShowDirectionLabels
            // 
            this.chkShowDirectionLabels.Location = new System.Drawing.Point(202, 167);
            this.chkShowDirectionLabels.Margin = new Padding(2);
            this.chkShowDirectionLabels.Name = "chkShowDirectionLabels";
            this.chkShowDirectionLabels.Size = new System.Drawing.Size(156, 23);
            this.chkShowDirectionLabels.TabIndex = 8;
            this.chkShowDirectionLabels.Text = "Show Direction Labels";
            this.chkShowDirectionLabels.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.panel2);
            this.panel1.Dock = DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 423);
            this.panel1.Margin = new Padding(2);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(446, 43);
            this.panel1.TabIndex = 11;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnCancel);
            this.panel2.Controls.Add(this.btnOK);
            this.panel2.Dock = DockStyle.Right;
            this.panel2.Location = new System.Drawing.Point(185, 0);
            this.panel2.Margin = new Padding(2);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(261, 43);
            this.panel2.TabIndex = 12;
            // 
            // dataGridViewTextBoxColumn1
            // 
            this.dataGridViewTextBoxColumn1.DataPropertyName = "Value";
            dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.dataGridViewTextBoxColumn1.DefaultCellStyle = dataGridViewCellStyle5;
            this.dataGridViewTextBoxColumn1.HeaderText = "Parameter";
            this.dataGridViewTextBoxColumn1.MaxInputLength = 50;
            this.dataGridViewTextBoxColumn1.MinimumWidth = 8;
            this.dataGridViewTextBoxColumn1.Name = "dataGridViewTextBoxColumn1";
            this.dataGridViewTextBoxColumn1.ReadOnly = true;
            this.dataGridViewTextBoxColumn1.Width = 150;
            // 
            // dataGridViewTextBoxColumn2
            // 
            this.dataGridViewTextBoxColumn2.DataPropertyName = "Label";
            dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.dataGridViewTextBoxColumn2.DefaultCellStyle = dataGridViewCellStyle6;
            this.dataGridViewTextBoxColumn2.HeaderText = "Value";
            this.dataGridViewTextBoxColumn2.MaxInputLength = 20;
            this.dataGridViewTextBoxColumn2.MinimumWidth = 8;
            this.dataGridViewTextBoxColumn2.Name = "dataGridViewTextBoxColumn2";
            this.dataGridViewTextBoxColumn2.Width = 150;
            // 
            // dataGridViewTextBoxColumn3
            // 
            this.dataGridViewTextBoxColumn3.DataPropertyName = "Color";
            dataGridViewCellStyle7.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.dataGridViewTextBoxColumn3.DefaultCellStyle = dataGridViewCellStyle7;
            this.dataGridViewTextBoxColumn3.HeaderText = "Color";
            this.dataGridViewTextBoxColumn3.MinimumWidth = 8;
            this.dataGridViewTextBoxColumn3.Name = "dataGridViewTextBoxColumn3";
            this.dataGridViewTextBoxColumn3.Width = 150;
            // 
            // btnFontLegend
            // 
            this.btnFontLegend.Location = new System.Drawing.Point(223, 19);
            this.btnFontLegend.Margin = new Padding(2);
            this.btnFontLegend.Name = "btnFontLegend";
            this.btnFontLegend.Size = new System.Drawing.Size(55, 26);
            this.btnFontLegend.TabIndex = 18;
            this.btnFontLegend.Tag = "";
            this.btnFontLegend.Text = "Font";
            this.btnFontLegend.UseVisualStyleBackColor = true;
            this.btnFontLegend.Click += new EventHandler(this.btnFontLegend_Click);
            // 
            // frmRoseSettings
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(446, 466);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.tabRoseSetting);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.Margin = new Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmRoseSettings";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Rose Settings";
            this.Load += new EventHandler(this.frmRoseSettings_Load);
            ((ISupportInitialize)(this.dgvBreaks)).EndInit();
            this.grpMagnitudeBreaks.ResumeLayout(false);
            this.tabRoseSetting.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.grpParameter.ResumeLayout(false);
            this.grpParameter.PerformLayout();
            this.grpTiming.ResumeLayout(false);
            this.grpTiming.PerformLayout();
            this.grpTitles.ResumeLayout(false);
            this.grpTitles.PerformLayout();
            this.tabPage2.ResumeLayout(false);
            this.grpMagnitudeOptions.ResumeLayout(false);
            this.grpMagnitudeOptions.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.grpDirectionSettings.ResumeLayout(false);
            this.grpDirectionSettings.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
