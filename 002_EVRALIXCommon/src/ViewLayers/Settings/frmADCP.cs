/*
 * Edits an ADCP layer's settings in a modal dialog: its name, visibility, transect display, line
 * styles, time check, vector arrow scale, coordinate system and list of loaded data files. The
 * layer constructor copies the layer's values into the controls, and OK copies them back. File
 * drops, removals and clearing change the layer's collection at once, so Cancel does not undo
 * them. Define and Convert run the layer's own coordinate dialogs and keep the result until OK.
 * The scale box holds the velocity drawn as an arrow one screen inch long, so the layer's Scale is
 * pixels per velocity unit.
 */
using EVRALIX.Common.DataFormats;
using EVRALIX.Common.Graphics.Controls;
using ProjNet.CoordinateSystems;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace EVRALIX.Common.ViewLayers.Settings
{
    public class frmADCP : Form
    {
        private ADCPLayer _layer;
        private ToolTip _tip;
        private ContextMenuStrip _menu;
        /// <summary>
        /// Reference arrow length in pixels. The default constructor replaces this start value with
        /// the primary screen's effective DPI, and each paint of the sample replaces it with the
        /// Graphics DpiX, so it stays one inch of screen.
        /// </summary>
        private float _length = 96.0f;
        /// <summary>
        /// Velocity drawn at _length pixels, shown in txtScaleFactor. Layer Scale = _length /
        /// _velocity.
        /// </summary>
        private float _velocity = 1.0f;

        /// <summary>
        /// Pending coordinate system and its description, written to the layer on OK only when
        /// _coordSys is not null.
        /// </summary>
        private CoordinateSystem _coordSys;
        private string _coordSysInfo;

        private IContainer components = null;
        private CheckBox chkVisible;
        private Button btnOK;
        private TextBox txtName;
        private Button btnCancel;
        private Label label1;
        private GroupBox groupBox1;
        private ListBox lstFiles;
        private LineSettings trackSettings;
        private LineSettings velocitySettings;
        private GroupBox groupBox3;
        private Label label8;
        private Button btnModify;
        private Panel pnlVectorArrowSample;
        private Label label6;
        private TextBox txtScaleFactor;
        private CheckBox chkTransect;
        private CheckBox chkCheckTime;
        private Panel panel1;
        private Panel panel2;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private TabPage tabPage3;
        private Button btnConvertTo;
        private Button button1;
        private GroupBox groupBox4;
        private TextBox txtCoordSys;

        public frmADCP()
        {
            this.InitializeComponent();
            uint a,b;
            // Only the first output, a, is used for the arrow length.
            System.Windows.Forms.Screen.PrimaryScreen.GetDpi(DpiType.Effective,out a,out b);
            _length = a;
            _tip = new ToolTip();
            _menu = new ContextMenuStrip();
            _menu.Items.Add(new ToolStripMenuItem("Remove Selected Files", null, new EventHandler(this.lstFiles_RemoveSelected)));
            _menu.Items.Add(new ToolStripMenuItem("Remove All Files", null, new EventHandler(this.lstFiles_Clear)));
            lstFiles.ContextMenuStrip = _menu;
        }
        public frmADCP(ADCPLayer layer) : this()
        {
            _layer = layer;
            // Enabled even with a null layer; the click handler then returns at once.
            btnModify.Enabled = true;
            if (_layer != null)
            {
                _coordSys = _layer.CoordSys;
                _coordSysInfo = _layer.CoordSysInfo;
                txtName.Text = _layer.Name;
                chkVisible.Checked = _layer.IsVisible;
                chkTransect.Checked = _layer.ShowTransect;
                trackSettings.Style = _layer.TransetStyle;
                velocitySettings.Style = _layer.VectorStyle;
                lstFiles.DataSource = _layer.Objects;
                chkCheckTime.Checked = _layer.CheckTime;
                // Example: DPI 96 and Scale 48 give 2.0 and the text "2.0000". A Scale below 1e-9,
                // including zero, shows 1.
                _velocity = _layer.Scale < 1e-9 ? 1.0f : _length / _layer.Scale;
                txtScaleFactor.Text = _velocity.ToString("F4");
                txtCoordSys.Text = _coordSysInfo;
            }
        }

        private void lstFiles_DragEnter(object sender, DragEventArgs e)
        {
            // Accepts whatever effect the drag source offers, so the drop is not refused at this
            // stage.
            e.Effect = e.AllowedEffect;
        }
        private void lstFiles_DragDrop(object sender, DragEventArgs e)
        {
            // Only file-list drops are handled, and only when a layer is bound. Each dropped path
            // goes to LoadFromFile with a null second argument.
            if (_layer != null && e.Data.GetDataPresent(System.Windows.Forms.DataFormats.FileDrop))
            {
                string[] files = ((string[])e.Data.GetData(System.Windows.Forms.DataFormats.FileDrop));
                foreach (string line in files)
                {
                    _layer.LoadFromFile(line, null);
                }
                // Clearing DataSource first makes the ListBox rebind. Assigning the same
                // collection again would not refresh the shown items.
                lstFiles.DataSource = null;
                lstFiles.DataSource = _layer.Objects;
            }
        }
        private void lstFiles_MouseDown(object sender, MouseEventArgs e)
        {
            object o = lstFiles.SelectedItem;
            if (o is DeploymentData)
            {
                this._tip.SetToolTip(lstFiles, (o as DeploymentData).FileName);
            }
        }
        private void lstFiles_RemoveSelected(object sender, System.EventArgs e)
        {
            if (_layer != null)
            {
                foreach (object o in lstFiles.SelectedItems)
                {
                    _layer.Objects.Remove(o);
                }
                lstFiles.DataSource = null;
                lstFiles.DataSource = _layer.Objects;
            }
        }
        private void lstFiles_Clear(object sender, System.EventArgs e)
        {
            if (_layer != null)
            {
                _layer.Objects.Clear();
                lstFiles.DataSource = null;
                lstFiles.DataSource = _layer.Objects;
            }
        }
        /// <summary>
        /// Runs before the form closes with OK, because btnOK's DialogResult property is set to OK.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (_layer == null)
                return;

            _layer.Name = this.txtName.Text;
            _layer.IsVisible = this.chkVisible.Checked;
            _layer.ShowTransect = this.chkTransect.Checked;
            _layer.TransetStyle = this.trackSettings.Style;
            _layer.VectorStyle = this.velocitySettings.Style;
            _layer.CheckTime = chkCheckTime.Checked;

            // If parsing fails, _velocity is 0 and falls back to 1, as do negative values.
            // Example: "0.5" at 96 DPI gives Scale 192.
            float.TryParse(this.txtScaleFactor.Text, out _velocity);
            if (_velocity < 1e-9)
                _velocity = 1.0f;
            _layer.Scale = _length / _velocity;

            if (_coordSys != null)
            {
                // Passes false as the second argument to SetCoordSys.
                _layer.SetCoordSys(_coordSys, false);
                _layer.CoordSysInfo = _coordSysInfo;
            }
        }

        private void pnlVectorArrowSample_Paint(object sender, PaintEventArgs e)
        {
            if (_layer != null)
            {
                float w = (float)e.ClipRectangle.Width;
                float h = (float)e.ClipRectangle.Height;
                // The arrow is one DpiX long and centred in the clip rectangle. Example: width 502
                // at 96 DPI gives x = 203, so it runs from 203 to 299 at mid-height.
                _length = e.Graphics.DpiX;
                float x = (w - _length) / 2.0f;
                float y = h / 2.0f;
                System.Drawing.PointF p1 = new System.Drawing.PointF(x, y);
                System.Drawing.PointF p2 = new System.Drawing.PointF(w - x, y);

                _layer.DrawArrow(e.Graphics, p1, p2);
            }
        }
        private void chkTransect_CheckedChanged(object sender, EventArgs e)
        {
            // Track line style can be edited only while the transect is shown. This also runs when
            // the constructor sets chkTransect.
            this.trackSettings.Enabled = this.chkTransect.Checked;
        }
        private void btnModify_Click(object sender, EventArgs e)
        {
            if (_layer == null)
                return;

            using (frmADCPStyle frmSty = new frmADCPStyle(_layer))
            {
                // Centres the style dialog on the layer manager's parent, not on this form.
                EVRALIX.Common.Utilities.SetControlCenter(this._layer.Manager.Parent, frmSty);
                if (frmSty.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    // The style dialog also sets the transect and the scale: shown here, OK keeps them.
                    this.velocitySettings.Style = this._layer.VectorStyle;
                    this.trackSettings.Style = this._layer.TransetStyle;
                    this.chkTransect.Checked = this._layer.ShowTransect;
                    this.txtScaleFactor.Text = (_layer.Scale < 1e-9 ? 1.0f : _length / _layer.Scale).ToString("F4");
                    this.pnlVectorArrowSample.Invalidate();
                }
            }
            // Keeps this form's result at None, so it stays open after the style dialog returns.
            this.DialogResult = System.Windows.Forms.DialogResult.None;
        }
        private void btnDefine_Click(object sender, EventArgs e)
        {
            // On true, the layer already holds the new system. It is cached here so OK writes it
            // back.
            if (_layer.DefineCoordinateSystemClick())
            {
                _coordSys = _layer.CoordSys;
                _coordSysInfo = _layer.CoordSysInfo;
                txtCoordSys.Text = _coordSysInfo;
            }
        }
        private void btnConvertTo_Click(object sender, EventArgs e)
        {
            // Same caching as Define, after the layer has converted its coordinates.
            if (_layer.ConvertCoordinatesClick())
            {
                _coordSys = _layer.CoordSys;
                _coordSysInfo = _layer.CoordSysInfo;
                txtCoordSys.Text = _coordSysInfo;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the three tabs (Data, Display, Coordinate System). It also wires the drag, mouse,
        /// paint, check and click handlers and gives OK and Cancel their dialog results.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmADCP));
            this.chkVisible = new CheckBox();
            this.btnOK = new Button();
            this.txtName = new TextBox();
            this.btnCancel = new Button();
            this.label1 = new Label();
            this.groupBox1 = new GroupBox();
            this.lstFiles = new ListBox();
            this.groupBox3 = new GroupBox();
            this.label8 = new Label();
            this.btnModify = new Button();
            this.pnlVectorArrowSample = new Panel();
            this.label6 = new Label();
            this.txtScaleFactor = new TextBox();
            this.velocitySettings = new LineSettings();
            this.trackSettings = new LineSettings();
            this.chkTransect = new CheckBox();
            this.chkCheckTime = new CheckBox();
            this.panel1 = new Panel();
            this.panel2 = new Panel();
            this.tabControl1 = new TabControl();
            this.tabPage1 = new TabPage();
            this.tabPage2 = new TabPage();
            this.tabPage3 = new TabPage();
            this.btnConvertTo = new Button();
            this.button1 = new Button();
            this.groupBox4 = new GroupBox();
            this.txtCoordSys = new TextBox();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.SuspendLayout();
            // 
            // chkVisible
            // 
            this.chkVisible.Location = new System.Drawing.Point(10, 86);
            this.chkVisible.Margin = new Padding(6, 8, 6, 8);
            this.chkVisible.Name = "chkVisible";
            this.chkVisible.RightToLeft = RightToLeft.Yes;
            this.chkVisible.Size = new System.Drawing.Size(136, 42);
            this.chkVisible.TabIndex = 3;
            this.chkVisible.Text = "Visible";
            this.chkVisible.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(206, 18);
            this.btnOK.Margin = new Padding(6, 8, 6, 8);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(162, 56);
            this.btnOK.TabIndex = 8;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(187, 26);
            this.txtName.Margin = new Padding(6, 8, 6, 8);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(441, 39);
            this.txtName.TabIndex = 2;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(468, 14);
            this.btnCancel.Margin = new Padding(6, 8, 6, 8);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(162, 56);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(10, 26);
            this.label1.Margin = new Padding(6, 0, 6, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(169, 39);
            this.label1.TabIndex = 1;
            this.label1.Text = "Layer Name:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lstFiles);
            this.groupBox1.Dock = DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(5, 6);
            this.groupBox1.Margin = new Padding(5, 4, 5, 4);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new Padding(5, 4, 5, 4);
            this.groupBox1.Size = new System.Drawing.Size(627, 792);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Data Files";
            // 
            // lstFiles
            // 
            this.lstFiles.AllowDrop = true;
            this.lstFiles.Dock = DockStyle.Fill;
            this.lstFiles.FormattingEnabled = true;
            this.lstFiles.ItemHeight = 32;
            this.lstFiles.Location = new System.Drawing.Point(5, 36);
            this.lstFiles.Margin = new Padding(5, 4, 5, 4);
            this.lstFiles.Name = "lstFiles";
            this.lstFiles.Size = new System.Drawing.Size(617, 752);
            this.lstFiles.TabIndex = 1;
            this.lstFiles.DragDrop += new DragEventHandler(this.lstFiles_DragDrop);
            this.lstFiles.DragEnter += new DragEventHandler(this.lstFiles_DragEnter);
            this.lstFiles.MouseDown += new MouseEventHandler(this.lstFiles_MouseDown);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.label8);
            this.groupBox3.Controls.Add(this.btnModify);
            this.groupBox3.Controls.Add(this.pnlVectorArrowSample);
            this.groupBox3.Controls.Add(this.label6);
            this.groupBox3.Controls.Add(this.txtScaleFactor);
            this.groupBox3.Location = new System.Drawing.Point(13, 408);
            this.groupBox3.Margin = new Padding(6, 8, 6, 8);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new Padding(6, 8, 6, 8);
            this.groupBox3.Size = new System.Drawing.Size(603, 228);
            this.groupBox3.TabIndex = 10;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Vector Arrow Scale and Style";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(288, 50);
            this.label8.Margin = new Padding(6, 0, 6, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(68, 32);
            this.label8.TabIndex = 19;
            this.label8.Text = "(m/s)";
            // 
            // btnModify
            // 
            this.btnModify.Enabled = false;
            this.btnModify.Location = new System.Drawing.Point(366, 38);
            this.btnModify.Margin = new Padding(6, 8, 6, 8);
            this.btnModify.Name = "btnModify";
            this.btnModify.Size = new System.Drawing.Size(156, 56);
            this.btnModify.TabIndex = 18;
            this.btnModify.Text = "Style";
            this.btnModify.UseVisualStyleBackColor = true;
            this.btnModify.Click += new EventHandler(this.btnModify_Click);
            // 
            // pnlVectorArrowSample
            // 
            this.pnlVectorArrowSample.Location = new System.Drawing.Point(20, 106);
            this.pnlVectorArrowSample.Margin = new Padding(6, 8, 6, 8);
            this.pnlVectorArrowSample.Name = "pnlVectorArrowSample";
            this.pnlVectorArrowSample.Size = new System.Drawing.Size(502, 100);
            this.pnlVectorArrowSample.TabIndex = 0;
            this.pnlVectorArrowSample.Paint += new PaintEventHandler(this.pnlVectorArrowSample_Paint);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(8, 50);
            this.label6.Margin = new Padding(6, 0, 6, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(145, 32);
            this.label6.TabIndex = 15;
            this.label6.Text = "Scale Factor:";
            // 
            // txtScaleFactor
            // 
            this.txtScaleFactor.Location = new System.Drawing.Point(167, 47);
            this.txtScaleFactor.Margin = new Padding(6, 8, 6, 8);
            this.txtScaleFactor.Name = "txtScaleFactor";
            this.txtScaleFactor.Size = new System.Drawing.Size(103, 39);
            this.txtScaleFactor.TabIndex = 3;
            // 
            // velocitySettings
            // 
            this.velocitySettings.Caption = "Velocity Settings";
            this.velocitySettings.Location = new System.Drawing.Point(13, 212);
            this.velocitySettings.Margin = new Padding(8, 10, 8, 10);
            this.velocitySettings.Name = "velocitySettings";
            this.velocitySettings.SelectedIndex = -1;
            this.velocitySettings.Size = new System.Drawing.Size(603, 178);
            this.velocitySettings.TabIndex = 6;
            // 
            // trackSettings
            // 
            this.trackSettings.Caption = "Track Line Settings";
            this.trackSettings.Location = new System.Drawing.Point(13, 16);
            this.trackSettings.Margin = new Padding(8, 10, 8, 10);
            this.trackSettings.Name = "trackSettings";
            this.trackSettings.SelectedIndex = -1;
            this.trackSettings.Size = new System.Drawing.Size(603, 178);
            this.trackSettings.TabIndex = 5;
            // 
            // chkTransect
            // 
            this.chkTransect.Location = new System.Drawing.Point(392, 86);
            this.chkTransect.Margin = new Padding(6, 8, 6, 8);
            this.chkTransect.Name = "chkTransect";
            this.chkTransect.RightToLeft = RightToLeft.Yes;
            this.chkTransect.Size = new System.Drawing.Size(239, 42);
            this.chkTransect.TabIndex = 3;
            this.chkTransect.Text = "Show Transect";
            this.chkTransect.UseVisualStyleBackColor = true;
            this.chkTransect.CheckedChanged += new EventHandler(this.chkTransect_CheckedChanged);
            // 
            // chkCheckTime
            // 
            this.chkCheckTime.Location = new System.Drawing.Point(159, 86);
            this.chkCheckTime.Margin = new Padding(6, 8, 6, 8);
            this.chkCheckTime.Name = "chkCheckTime";
            this.chkCheckTime.RightToLeft = RightToLeft.Yes;
            this.chkCheckTime.Size = new System.Drawing.Size(221, 42);
            this.chkCheckTime.TabIndex = 11;
            this.chkCheckTime.Text = "Check Time";
            this.chkCheckTime.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.txtName);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.chkTransect);
            this.panel1.Controls.Add(this.chkCheckTime);
            this.panel1.Controls.Add(this.chkVisible);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Margin = new Padding(5, 6, 5, 6);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(653, 134);
            this.panel1.TabIndex = 12;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnCancel);
            this.panel2.Controls.Add(this.btnOK);
            this.panel2.Dock = DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 992);
            this.panel2.Margin = new Padding(5, 6, 5, 6);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(653, 82);
            this.panel2.TabIndex = 12;
            // 
            // tabControl1
            // 
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Controls.Add(this.tabPage3);
            this.tabControl1.Dock = DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 134);
            this.tabControl1.Margin = new Padding(5, 6, 5, 6);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(653, 858);
            this.tabControl1.TabIndex = 13;
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.groupBox1);
            this.tabPage1.Location = new System.Drawing.Point(8, 46);
            this.tabPage1.Margin = new Padding(5, 6, 5, 6);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new Padding(5, 6, 5, 6);
            this.tabPage1.Size = new System.Drawing.Size(637, 804);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Data";
            this.tabPage1.UseVisualStyleBackColor = true;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.trackSettings);
            this.tabPage2.Controls.Add(this.velocitySettings);
            this.tabPage2.Controls.Add(this.groupBox3);
            this.tabPage2.Location = new System.Drawing.Point(8, 46);
            this.tabPage2.Margin = new Padding(5, 6, 5, 6);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new Padding(5, 6, 5, 6);
            this.tabPage2.Size = new System.Drawing.Size(637, 804);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Display";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.btnConvertTo);
            this.tabPage3.Controls.Add(this.button1);
            this.tabPage3.Controls.Add(this.groupBox4);
            this.tabPage3.Location = new System.Drawing.Point(8, 46);
            this.tabPage3.Margin = new Padding(5, 6, 5, 6);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new Padding(5, 6, 5, 6);
            this.tabPage3.Size = new System.Drawing.Size(637, 804);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Coordinate System";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // btnConvertTo
            // 
            this.btnConvertTo.Location = new System.Drawing.Point(462, 730);
            this.btnConvertTo.Margin = new Padding(6, 8, 6, 8);
            this.btnConvertTo.Name = "btnConvertTo";
            this.btnConvertTo.Size = new System.Drawing.Size(162, 56);
            this.btnConvertTo.TabIndex = 17;
            this.btnConvertTo.Text = "Convert";
            this.btnConvertTo.UseVisualStyleBackColor = true;
            this.btnConvertTo.Click += new EventHandler(this.btnConvertTo_Click);
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(200, 730);
            this.button1.Margin = new Padding(6, 8, 6, 8);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(162, 56);
            this.button1.TabIndex = 16;
            this.button1.Text = "Define";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.btnDefine_Click);
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.txtCoordSys);
            this.groupBox4.Location = new System.Drawing.Point(10, 12);
            this.groupBox4.Margin = new Padding(5, 6, 5, 6);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Padding = new Padding(5, 6, 5, 6);
            this.groupBox4.Size = new System.Drawing.Size(614, 704);
            this.groupBox4.TabIndex = 15;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Spatial Reference";
            // 
            // txtCoordSys
            // 
            this.txtCoordSys.Dock = DockStyle.Fill;
            this.txtCoordSys.Location = new System.Drawing.Point(5, 38);
            this.txtCoordSys.Margin = new Padding(5, 6, 5, 6);
            this.txtCoordSys.Multiline = true;
            this.txtCoordSys.Name = "txtCoordSys";
            this.txtCoordSys.ReadOnly = true;
            this.txtCoordSys.Size = new System.Drawing.Size(604, 660);
            this.txtCoordSys.TabIndex = 0;
            // 
            // frmADCP
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(13F, 32F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(653, 1074);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.Margin = new Padding(5, 4, 5, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmADCP";
            this.ShowIcon = false;
            this.Text = "ADCP Layer Settings";
            this.groupBox1.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage3.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
