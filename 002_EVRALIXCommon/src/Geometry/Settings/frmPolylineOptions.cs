/*
 * A Windows Forms dialog that edits how a Polyline3D is drawn and manages its distance labels. The
 * constructor copies the line's state into the controls, and the OK handler writes it back.
 * Generate runs the OK handler first, then builds the labels from Interval and Factor. The unit
 * combo box owns m_idx, Units and Factor: its change handler rewrites all three, and the Index
 * setter reaches it by setting the combo's SelectedIndex. The two label buttons open a label
 * dialog on a copy list and write the results back onto the line's labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Graphics.Controls;
using EVRALIX.Common.Graphics.Settings;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.ViewLayers.Settings;
using ProjNet.CoordinateSystems;

namespace EVRALIX.Common.Geometry.Settings
{
    public class frmPolylineOptions : System.Windows.Forms.Form
    {
        protected Polyline3D m_line = null;
        private CoordinateSystem _coordSys;
        private System.Drawing.Pen m_pen;
        private SymbolObject m_marker;
        protected System.Windows.Forms.Form m_parent;
        /// <summary>
        /// Selected unit index. Reading Index returns it. Writing Index goes through BindUnits, so
        /// this is updated only when the combo accepts the index.
        /// </summary>
        protected int m_idx;
        /// <summary>
        /// Filled by the OK handler from txtOffset. Text that does not parse leaves it at 0,
        /// because TryParse writes 0 on failure.
        /// </summary>
        public double Offset;
        public int Index { get { return m_idx; } set { BindUnits(value); } }
        /// <summary>
        /// The defaults match combo case 0, kilometres.
        /// </summary>
        public string Units = "km";
        /// <summary>
        /// Units per metre for the selected unit. For example, with 0.001, a length of 2500 m
        /// becomes 2.5 km.
        /// </summary>
        public double Factor = 0.001;
        /// <summary>
        /// Spacing of the generated labels, in the selected units. The OK handler overwrites it
        /// from txtInterval, and unparsable text gives 0.
        /// </summary>
        public double Interval = 1;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TabControl tabPolylineProperties;
        private System.Windows.Forms.TabPage tabPage2;
        private System.Windows.Forms.CheckBox chkLine;
        private System.Windows.Forms.CheckBox chkClose;
        private System.Windows.Forms.CheckBox chkSmooth;
        private System.Windows.Forms.TabPage tabPage3;
        private EVRALIX.Common.Graphics.Controls.MarkerSettings PolyLineMarkerSettings;
        private System.Windows.Forms.CheckBox chkMarkers;
        private System.Windows.Forms.TabPage tabPage4;
        private System.Windows.Forms.Button btnLabelLineOpt;
        private System.Windows.Forms.CheckBox chkLabels;
        private System.Windows.Forms.TabPage tabPage5;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnReverse;
        private System.Windows.Forms.Button btnCreate;
        private System.Windows.Forms.Label lblOffsetUnit;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lblIncUnit;
        private System.Windows.Forms.TextBox txtOffset;
        private System.Windows.Forms.TextBox txtInterval;
        private System.Windows.Forms.ComboBox cbxUnits;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnLabelOpt;
        private System.Windows.Forms.TextBox txtLabels;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.CheckBox chkRiverMiles;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button btnConstEL;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox textBox1;
        private LineSettings PolylineSetting;

        /// <summary>
        /// With a null line the controls keep their designer defaults and OK changes nothing.
        /// </summary>
        public frmPolylineOptions(System.Windows.Forms.Form parent, Polyline3D line, CoordinateSystem coordSys)
        {
            InitializeComponent();
            m_parent = parent;
            m_line = line;
            _coordSys = coordSys;
            if (m_line != null)
            {
                txtName.Text = m_line.Name;
                // Both Spline and Bezier show as smooth, but OK writes back only Spline or
                // Polyline, so a Bezier line becomes Spline once OK is pressed.
                chkSmooth.Checked = m_line.Type == PolylineType.Spline || m_line.Type == PolylineType.Bezier;
                chkMarkers.Checked = m_line.ShowMarkers;
                chkLine.Checked = m_line.ShowLines;
                chkClose.Checked = m_line.IsClosed;
                chkLabels.Checked = m_line.ShowLabels;
                chkRiverMiles.Checked = m_line.ShowRiverMiles;
                // Kept for the line-style dialog opened by btnLineStyle_Click.
                m_pen = m_line.Style;
                PolylineSetting.Style = m_line.Style;
                PolyLineMarkerSettings.Symbol = m_line.Marker;
                int c = m_line.RiverMiles.Count;
                // Goes through BindUnits, so the combo's change handler also refreshes Units,
                // Factor and the unit labels whenever the index actually changes.
                Index = m_line.RMUnit;
                txtLabels.Text = c.ToString();
            }
        }

        /// <summary>
        /// Edits the line's distance labels. Each label gets a 1-based ID so the edited copies can
        /// be matched back by ID, not by position.
        /// </summary>
        private void btnLabelOpt_Click(object sender, EventArgs e)
        {
            int id = 0;
            LabelList labels = new LabelList();
            if (m_line != null)
            {
                for (int i = 0; i < m_line.RiverMiles.Labels.Count; i++)
                {
                    TextLabel lbl = m_line.RiverMiles.Labels[i];
                    // The ID is written onto the line's own label object, so the ID stays set even
                    // if the dialog is cancelled.
                    lbl.ID = i + 1;
                    labels.Add(lbl);
                }
            }
            frmLabelOptions options = new frmLabelOptions(labels, null, null, 0);
            // Coordinates are shown in degrees only for a WGS84 system. Everything else, including
            // a null system, uses metres.
            options.CoordUnits = (_coordSys != null && _coordSys.WKT == GeographicCoordinateSystem.WGS84.WKT) ? "deg." : "m";
            Utilities.SetControlCenter(this.m_parent, options);
            if (options.ShowDialog(this.m_parent) == System.Windows.Forms.DialogResult.OK)
            {
                labels = options.Labels;
                if (m_line != null)
                {
                    for (int i = 0; i < m_line.RiverMiles.Labels.Count; i++)
                    {
                        id = i + 1;
                        // For i = 2, id is 3, and the label carrying ID 3 in the returned list
                        // replaces slot 2. When no returned label has that ID, the existing label
                        // stays in place.
                        TextLabel lbl = labels.Where(l => l.ID == id).FirstOrDefault();
                        if (lbl != null)
                        {
                            m_line.RiverMiles.Labels[i] = lbl;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Edits the line's ordinary labels. Unlike the distance labels, these are not given IDs
        /// and are matched back purely by position.
        /// </summary>
        private void btnLabelLineOpt_Click(object sender, EventArgs e)
        {
            LabelList labels = new LabelList();
            if (m_line != null)
            {
                for (int i = 0; i < m_line.Labels.Count; i++)
                {
                    TextLabel lbl = m_line.Labels[i];
                    labels.Add(lbl);
                }
            }
            frmLabelOptions options = new frmLabelOptions(labels, null, null, 0);
            options.CoordUnits = (_coordSys != null && _coordSys.WKT == GeographicCoordinateSystem.WGS84.WKT) ? "deg." : "m";
            Utilities.SetControlCenter(this.m_parent, options);
            if (options.ShowDialog(this.m_parent) == System.Windows.Forms.DialogResult.OK)
            {
                labels = options.Labels;
                int j = 0;
                if (m_line != null)
                {
                    for (int i = 0; i < m_line.Labels.Count; i++)
                    {
                        // The i-th returned label is paired with the i-th line label. Its
                        // properties are copied onto the existing label through UpdateProperties
                        // instead of replacing the object.
                        TextLabel lbl = labels.Labels[j++];
                        if (lbl != null)
                        {
                            m_line.Labels[i].UpdateProperties(lbl, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The case order follows the designer's item list, Kilometers through Centimeters. For
        /// example, index 2 gives "mi" with 1609.344 m × 0.000621… ≈ 1 mi. An index outside 0–7,
        /// such as -1, still sets m_idx and the labels but leaves the previous Units and Factor in
        /// place.
        /// </summary>
        private void cbxUnits_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_idx = cbxUnits.SelectedIndex;
            switch (m_idx)
            {
                case 0:
                    Units = "km";
                    Factor = 0.001;
                    break;
                case 1:
                    Units = "nmi";
                    Factor = 0.0005399568034557236;
                    break;
                case 2:
                    Units = "mi";
                    Factor = 0.0006213711922373339;
                    break;
                case 3:
                    Units = "m";
                    Factor = 1.0;
                    break;
                case 4:
                    Units = "yd";
                    Factor = 1.0936132983377076;
                    break;
                case 5:
                    Units = "ft";
                    Factor = 3.280839895013123;
                    break;
                case 6:
                    Units = "in";
                    Factor = 39.37007874015748;
                    break;
                case 7:
                    Units = "cm";
                    Factor = 100.0;
                    break;
            }
            // The interval and offset captions always show the same unit, for example "(ft)".
            lblIncUnit.Text = "(" + Units + ")";
            lblOffsetUnit.Text = lblIncUnit.Text;
        }
        /// <summary>
        /// Any exception from setting SelectedIndex, such as an out-of-range index, is swallowed.
        /// In that case m_idx keeps its old value.
        /// </summary>
        public void BindUnits(int idx)
        {
            try
            {
                this.cbxUnits.SelectedIndex = idx;
                m_idx = idx;
            }
            catch
            {
            }
        }
        /// <summary>
        /// Opens the line-style dialog on the pen taken from the line. The dialog result is not
        /// checked here.
        /// </summary>
        private void btnLineStyle_Click(object sender, EventArgs e)
        {
            frmLineOptions options = new frmLineOptions(m_pen, true, false);
            Utilities.SetControlCenter(this, options);
            options.ShowDialog(this);
        }

        private void btnMarkerSymbol_Click(object sender, EventArgs e)
        {
            frmSymbolOptions options = new frmSymbolOptions(m_marker, false);
            Utilities.SetControlCenter(this, options);
            options.ShowDialog(this);
        }

        /// <summary>
        /// Also runs at the start of Generate, so this is where Interval, Factor and the line
        /// settings become current before labels are built.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (m_line != null)
            {
                m_line.Name = txtName.Text;
                m_line.Type = chkSmooth.Checked ? PolylineType.Spline : PolylineType.Polyline;
                m_line.ShowMarkers = chkMarkers.Checked;
                m_line.ShowLines = chkLine.Checked;
                m_line.IsClosed = chkClose.Checked;
                m_line.ShowLabels = chkLabels.Checked;
                m_line.ShowRiverMiles = chkRiverMiles.Checked;
                // The style is written only when the settings control reports a change, so an
                // untouched pen is left on the line.
                if (PolylineSetting.PropertiesChanged)
                {
                    m_line.SetStyle(PolylineSetting.Style, true);
                }
                m_line.Marker = PolyLineMarkerSettings.Symbol;
                int c = m_line.RiverMiles.Count;
                txtLabels.Text = c.ToString();
                // Called directly to recompute Units and Factor from the combo's current
                // selection, even if the selection never changed.
                cbxUnits_SelectedIndexChanged(sender, e);
                m_line.RMUnit = m_idx;
                double.TryParse(txtOffset.Text, out Offset);
                double.TryParse(txtInterval.Text, out Interval);
            }
        }

        /// <summary>
        /// Interval 1 with Kilometers selected passes Interval = 1 and Factor = 0.001 to
        /// CreateRiverMiles. txtLabels then shows the resulting label count, or 0 with no line.
        /// </summary>
        private void btnCreate_Click(object sender, EventArgs e)
        {
            int c = 0;
            btnOK_Click(sender, e);
            if (m_line != null)
            {
                m_line.CreateRiverMiles(m_line.Parent, null, Interval, Factor, false);
                c += m_line.RiverMiles.Count;
            }
            txtLabels.Text = c.ToString();
        }

        /// <summary>
        /// Positions are first copied to a list, then handed out from the end. Labels at A, B, C
        /// move to C, B, A, and their text and order in the list stay unchanged.
        /// </summary>
        private void btnReverse_Click(object sender, EventArgs e)
        {
            if (m_line != null)
            {
                List<Point3D> labels = new List<Point3D>();
                int j;
                foreach (TextLabel label in m_line.RiverMiles.Labels)
                {
                    labels.Add(label.Position);
                }
                j = labels.Count;
                foreach (TextLabel label in m_line.RiverMiles.Labels)
                {
                    j--;
                    label.Position = labels[j];
                }
            }
        }

        private void chkMarkers_CheckedChanged(object sender, EventArgs e)
        {
            PolyLineMarkerSettings.Enabled = chkMarkers.Checked;
        }

        /// <summary>
        /// Attached to Click in the designer. The Focused check makes it react only to user clicks,
        /// not to the constructor setting Checked. Smooth disables and clears Close, and unchecking
        /// Smooth re-enables Close while leaving it unchecked.
        /// </summary>
        private void chkSmooth_CheckedChanged(object sender, EventArgs e)
        {
            if (chkSmooth.Focused)
            {
                chkClose.Enabled = !chkSmooth.Checked;
                chkClose.Checked = !chkSmooth.Checked && chkClose.Checked;
            }
        }
        /// <summary>
        /// Proposes the mean Z of all points as the default, for example 10, 12 and 14 give
        /// "12.000". With no points the mean is 0/0, which is NaN.
        /// </summary>
        private void btnConstEL_Click(object sender, EventArgs e)
        {
            if (m_line != null)
            {
                int n = m_line.Points.Count;
                double el = 0;
                for (int i = 0; i < n; i++)
                {
                    el += m_line.Points[i].Z;
                }
                el = el / n;
                string val = string.Format("{0:F3}", el);
                InputBoxResult result = InputBox.Show("Enter Elevation: ", "Set Elevation", val);
                if (result.ReturnCode == System.Windows.Forms.DialogResult.OK)
                {
                    // Any entry that does not parse leaves every point's Z unchanged. A valid
                    // entry sets all points to the same elevation.
                    if (double.TryParse(result.Text.Trim(), out el))
                    {
                        for (int i = 0; i < m_line.Points.Count; i++)
                        {
                            m_line.Points[i].Z = el;
                        }
                    }
                }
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

        #region Windows Designer Generated Code
        /// <summary>
        /// The units combo starts with no selection, so the unit captions read "(m)" while Units is
        /// still "km" until a unit is chosen or Index is set.
        /// </summary>
        private void InitializeComponent()
        {
            SymbolObject symbolObject1 = new SymbolObject();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPolylineOptions));
            this.tabPolylineProperties = new System.Windows.Forms.TabControl();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.chkLine = new System.Windows.Forms.CheckBox();
            this.chkClose = new System.Windows.Forms.CheckBox();
            this.chkSmooth = new System.Windows.Forms.CheckBox();
            this.PolylineSetting = new EVRALIX.Common.Graphics.Controls.LineSettings();
            this.tabPage3 = new System.Windows.Forms.TabPage();
            this.btnConstEL = new System.Windows.Forms.Button();
            this.PolyLineMarkerSettings = new EVRALIX.Common.Graphics.Controls.MarkerSettings();
            this.chkMarkers = new System.Windows.Forms.CheckBox();
            this.tabPage4 = new System.Windows.Forms.TabPage();
            this.btnLabelLineOpt = new System.Windows.Forms.Button();
            this.chkLabels = new System.Windows.Forms.CheckBox();
            this.tabPage5 = new System.Windows.Forms.TabPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnReverse = new System.Windows.Forms.Button();
            this.btnCreate = new System.Windows.Forms.Button();
            this.lblOffsetUnit = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lblIncUnit = new System.Windows.Forms.Label();
            this.txtOffset = new System.Windows.Forms.TextBox();
            this.txtInterval = new System.Windows.Forms.TextBox();
            this.cbxUnits = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.btnLabelOpt = new System.Windows.Forms.Button();
            this.txtLabels = new System.Windows.Forms.TextBox();
            this.label12 = new System.Windows.Forms.Label();
            this.chkRiverMiles = new System.Windows.Forms.CheckBox();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.txtName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.textBox1 = new System.Windows.Forms.TextBox();
            this.tabPolylineProperties.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.tabPage3.SuspendLayout();
            this.tabPage4.SuspendLayout();
            this.tabPage5.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabPolylineProperties
            // 
            this.tabPolylineProperties.Controls.Add(this.tabPage2);
            this.tabPolylineProperties.Controls.Add(this.tabPage3);
            this.tabPolylineProperties.Controls.Add(this.tabPage4);
            this.tabPolylineProperties.Controls.Add(this.tabPage5);
            this.tabPolylineProperties.Location = new System.Drawing.Point(25, 88);
            this.tabPolylineProperties.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPolylineProperties.Name = "tabPolylineProperties";
            this.tabPolylineProperties.SelectedIndex = 0;
            this.tabPolylineProperties.Size = new System.Drawing.Size(963, 653);
            this.tabPolylineProperties.TabIndex = 21;
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.chkLine);
            this.tabPage2.Controls.Add(this.chkClose);
            this.tabPage2.Controls.Add(this.chkSmooth);
            this.tabPage2.Controls.Add(this.PolylineSetting);
            this.tabPage2.Location = new System.Drawing.Point(8, 46);
            this.tabPage2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage2.Size = new System.Drawing.Size(947, 599);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Line Style";
            this.tabPage2.UseVisualStyleBackColor = true;
            // 
            // chkLine
            // 
            this.chkLine.AutoSize = true;
            this.chkLine.Checked = true;
            this.chkLine.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkLine.Location = new System.Drawing.Point(22, 13);
            this.chkLine.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.chkLine.Name = "chkLine";
            this.chkLine.Size = new System.Drawing.Size(155, 36);
            this.chkLine.TabIndex = 5;
            this.chkLine.Text = "Show Line";
            this.chkLine.UseVisualStyleBackColor = true;
            // 
            // chkClose
            // 
            this.chkClose.AutoSize = true;
            this.chkClose.Location = new System.Drawing.Point(22, 269);
            this.chkClose.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.chkClose.Name = "chkClose";
            this.chkClose.Size = new System.Drawing.Size(197, 36);
            this.chkClose.TabIndex = 3;
            this.chkClose.Text = "Close Polygon";
            this.chkClose.UseVisualStyleBackColor = true;
            // 
            // chkSmooth
            // 
            this.chkSmooth.AutoSize = true;
            this.chkSmooth.Location = new System.Drawing.Point(22, 323);
            this.chkSmooth.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.chkSmooth.Name = "chkSmooth";
            this.chkSmooth.Size = new System.Drawing.Size(130, 36);
            this.chkSmooth.TabIndex = 4;
            this.chkSmooth.Text = "Smooth";
            this.chkSmooth.UseVisualStyleBackColor = true;
            this.chkSmooth.Click += new System.EventHandler(this.chkSmooth_CheckedChanged);
            // 
            // PolylineSetting
            // 
            this.PolylineSetting.Caption = "Line Options";
            this.PolylineSetting.Location = new System.Drawing.Point(49, 69);
            this.PolylineSetting.Margin = new System.Windows.Forms.Padding(9, 10, 9, 10);
            this.PolylineSetting.Name = "PolylineSetting";
            this.PolylineSetting.SelectedIndex = -1;
            this.PolylineSetting.Size = new System.Drawing.Size(571, 189);
            this.PolylineSetting.TabIndex = 0;
            // 
            // tabPage3
            // 
            this.tabPage3.Controls.Add(this.btnConstEL);
            this.tabPage3.Controls.Add(this.PolyLineMarkerSettings);
            this.tabPage3.Controls.Add(this.chkMarkers);
            this.tabPage3.Location = new System.Drawing.Point(8, 46);
            this.tabPage3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage3.Name = "tabPage3";
            this.tabPage3.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage3.Size = new System.Drawing.Size(947, 599);
            this.tabPage3.TabIndex = 2;
            this.tabPage3.Text = "Data Points";
            this.tabPage3.UseVisualStyleBackColor = true;
            // 
            // btnConstEL
            // 
            this.btnConstEL.Location = new System.Drawing.Point(32, 445);
            this.btnConstEL.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.btnConstEL.Name = "btnConstEL";
            this.btnConstEL.Size = new System.Drawing.Size(191, 56);
            this.btnConstEL.TabIndex = 12;
            this.btnConstEL.Text = "Set Const EL.";
            this.btnConstEL.UseVisualStyleBackColor = true;
            this.btnConstEL.Click += new System.EventHandler(this.btnConstEL_Click);
            // 
            // PolyLineMarkerSettings
            // 
            this.PolyLineMarkerSettings.Location = new System.Drawing.Point(9, 62);
            this.PolyLineMarkerSettings.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.PolyLineMarkerSettings.Name = "PolyLineMarkerSettings";
            this.PolyLineMarkerSettings.Size = new System.Drawing.Size(923, 342);
            symbolObject1.FillColor = System.Drawing.Color.White;
            symbolObject1.IsOutline = true;
            symbolObject1.IsPixels = true;
            symbolObject1.NoStyle = false;
            symbolObject1.Size = 10F;
            symbolObject1.Style = SymbolStyle.Circle;
            this.PolyLineMarkerSettings.Symbol = symbolObject1;
            this.PolyLineMarkerSettings.TabIndex = 2;
            // 
            // chkMarkers
            // 
            this.chkMarkers.AutoSize = true;
            this.chkMarkers.Checked = true;
            this.chkMarkers.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkMarkers.Location = new System.Drawing.Point(12, 14);
            this.chkMarkers.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.chkMarkers.Name = "chkMarkers";
            this.chkMarkers.Size = new System.Drawing.Size(196, 36);
            this.chkMarkers.TabIndex = 1;
            this.chkMarkers.Text = "Show Markers";
            this.chkMarkers.UseVisualStyleBackColor = true;
            this.chkMarkers.CheckedChanged += new System.EventHandler(this.chkMarkers_CheckedChanged);
            // 
            // tabPage4
            // 
            this.tabPage4.Controls.Add(this.btnLabelLineOpt);
            this.tabPage4.Controls.Add(this.chkLabels);
            this.tabPage4.Location = new System.Drawing.Point(8, 46);
            this.tabPage4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage4.Name = "tabPage4";
            this.tabPage4.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage4.Size = new System.Drawing.Size(947, 599);
            this.tabPage4.TabIndex = 3;
            this.tabPage4.Text = "Labels";
            this.tabPage4.UseVisualStyleBackColor = true;
            // 
            // btnLabelLineOpt
            // 
            this.btnLabelLineOpt.Location = new System.Drawing.Point(332, 27);
            this.btnLabelLineOpt.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.btnLabelLineOpt.Name = "btnLabelLineOpt";
            this.btnLabelLineOpt.Size = new System.Drawing.Size(191, 56);
            this.btnLabelLineOpt.TabIndex = 2;
            this.btnLabelLineOpt.Text = "Label Options";
            this.btnLabelLineOpt.UseVisualStyleBackColor = true;
            this.btnLabelLineOpt.Click += new System.EventHandler(this.btnLabelLineOpt_Click);
            // 
            // chkLabels
            // 
            this.chkLabels.AutoSize = true;
            this.chkLabels.Location = new System.Drawing.Point(30, 35);
            this.chkLabels.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.chkLabels.Name = "chkLabels";
            this.chkLabels.Size = new System.Drawing.Size(177, 36);
            this.chkLabels.TabIndex = 1;
            this.chkLabels.Text = "Show Labels";
            this.chkLabels.UseVisualStyleBackColor = true;
            // 
            // tabPage5
            // 
            this.tabPage5.Controls.Add(this.groupBox1);
            this.tabPage5.Controls.Add(this.btnLabelOpt);
            this.tabPage5.Controls.Add(this.txtLabels);
            this.tabPage5.Controls.Add(this.label12);
            this.tabPage5.Controls.Add(this.chkRiverMiles);
            this.tabPage5.Location = new System.Drawing.Point(8, 46);
            this.tabPage5.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage5.Name = "tabPage5";
            this.tabPage5.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tabPage5.Size = new System.Drawing.Size(947, 599);
            this.tabPage5.TabIndex = 4;
            this.tabPage5.Text = "Distance Labeling";
            this.tabPage5.UseVisualStyleBackColor = true;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.btnReverse);
            this.groupBox1.Controls.Add(this.btnCreate);
            this.groupBox1.Controls.Add(this.lblOffsetUnit);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.lblIncUnit);
            this.groupBox1.Controls.Add(this.txtOffset);
            this.groupBox1.Controls.Add(this.txtInterval);
            this.groupBox1.Controls.Add(this.cbxUnits);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Location = new System.Drawing.Point(30, 99);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.groupBox1.Size = new System.Drawing.Size(776, 269);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "River Mile Options";
            // 
            // btnReverse
            // 
            this.btnReverse.Location = new System.Drawing.Point(560, 189);
            this.btnReverse.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.btnReverse.Name = "btnReverse";
            this.btnReverse.Size = new System.Drawing.Size(162, 56);
            this.btnReverse.TabIndex = 10;
            this.btnReverse.Text = "Reverse";
            this.btnReverse.UseVisualStyleBackColor = true;
            this.btnReverse.Click += new System.EventHandler(this.btnReverse_Click);
            // 
            // btnCreate
            // 
            this.btnCreate.Location = new System.Drawing.Point(560, 42);
            this.btnCreate.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.btnCreate.Name = "btnCreate";
            this.btnCreate.Size = new System.Drawing.Size(162, 56);
            this.btnCreate.TabIndex = 3;
            this.btnCreate.Text = "Generate";
            this.btnCreate.UseVisualStyleBackColor = true;
            this.btnCreate.Click += new System.EventHandler(this.btnCreate_Click);
            // 
            // lblOffsetUnit
            // 
            this.lblOffsetUnit.AutoSize = true;
            this.lblOffsetUnit.Location = new System.Drawing.Point(464, 200);
            this.lblOffsetUnit.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.lblOffsetUnit.Name = "lblOffsetUnit";
            this.lblOffsetUnit.Size = new System.Drawing.Size(49, 32);
            this.lblOffsetUnit.TabIndex = 9;
            this.lblOffsetUnit.Text = "(m)";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(36, 196);
            this.label4.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(238, 40);
            this.label4.TabIndex = 7;
            this.label4.Text = "Value for First Point:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblIncUnit
            // 
            this.lblIncUnit.AutoSize = true;
            this.lblIncUnit.Location = new System.Drawing.Point(464, 130);
            this.lblIncUnit.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.lblIncUnit.Name = "lblIncUnit";
            this.lblIncUnit.Size = new System.Drawing.Size(49, 32);
            this.lblIncUnit.TabIndex = 6;
            this.lblIncUnit.Text = "(m)";
            // 
            // txtOffset
            // 
            this.txtOffset.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtOffset.Location = new System.Drawing.Point(283, 197);
            this.txtOffset.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.txtOffset.Name = "txtOffset";
            this.txtOffset.Size = new System.Drawing.Size(166, 39);
            this.txtOffset.TabIndex = 8;
            this.txtOffset.Text = "0";
            this.txtOffset.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // txtInterval
            // 
            this.txtInterval.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtInterval.Location = new System.Drawing.Point(283, 127);
            this.txtInterval.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.txtInterval.Name = "txtInterval";
            this.txtInterval.Size = new System.Drawing.Size(166, 39);
            this.txtInterval.TabIndex = 5;
            this.txtInterval.Text = "1";
            this.txtInterval.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // cbxUnits
            // 
            this.cbxUnits.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbxUnits.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.cbxUnits.FormattingEnabled = true;
            this.cbxUnits.Items.AddRange(new object[] {
            "Kilometers",
            "Nautical Miles",
            "Miles",
            "Meters",
            "Yards",
            "Feet",
            "Inches",
            "Centimeters"});
            this.cbxUnits.Location = new System.Drawing.Point(283, 46);
            this.cbxUnits.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.cbxUnits.Name = "cbxUnits";
            this.cbxUnits.Size = new System.Drawing.Size(166, 40);
            this.cbxUnits.TabIndex = 2;
            this.cbxUnits.SelectedIndexChanged += new System.EventHandler(this.cbxUnits_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(44, 126);
            this.label2.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(234, 40);
            this.label2.TabIndex = 4;
            this.label2.Text = "Interval:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(37, 45);
            this.label3.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(238, 40);
            this.label3.TabIndex = 1;
            this.label3.Text = "Units:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnLabelOpt
            // 
            this.btnLabelOpt.Location = new System.Drawing.Point(30, 386);
            this.btnLabelOpt.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.btnLabelOpt.Name = "btnLabelOpt";
            this.btnLabelOpt.Size = new System.Drawing.Size(191, 56);
            this.btnLabelOpt.TabIndex = 11;
            this.btnLabelOpt.Text = "Label Options";
            this.btnLabelOpt.UseVisualStyleBackColor = true;
            this.btnLabelOpt.Click += new System.EventHandler(this.btnLabelOpt_Click);
            // 
            // txtLabels
            // 
            this.txtLabels.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
            this.txtLabels.Location = new System.Drawing.Point(727, 34);
            this.txtLabels.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.txtLabels.Name = "txtLabels";
            this.txtLabels.ReadOnly = true;
            this.txtLabels.Size = new System.Drawing.Size(76, 39);
            this.txtLabels.TabIndex = 3;
            this.txtLabels.Text = "0";
            this.txtLabels.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label12
            // 
            this.label12.Location = new System.Drawing.Point(416, 30);
            this.label12.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(303, 50);
            this.label12.TabIndex = 2;
            this.label12.Text = "Number of Labels:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // chkRiverMiles
            // 
            this.chkRiverMiles.AutoSize = true;
            this.chkRiverMiles.Location = new System.Drawing.Point(30, 35);
            this.chkRiverMiles.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.chkRiverMiles.Name = "chkRiverMiles";
            this.chkRiverMiles.Size = new System.Drawing.Size(275, 36);
            this.chkRiverMiles.TabIndex = 1;
            this.chkRiverMiles.Text = "Show Distance Labels";
            this.chkRiverMiles.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(748, 770);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(162, 56);
            this.btnCancel.TabIndex = 23;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(488, 770);
            this.btnOK.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(162, 56);
            this.btnOK.TabIndex = 22;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(233, 32);
            this.txtName.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(667, 39);
            this.txtName.TabIndex = 16;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(32, 32);
            this.label1.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(194, 50);
            this.label1.TabIndex = 15;
            this.label1.Text = "Name:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(32, 34);
            this.label5.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(194, 39);
            this.label5.TabIndex = 15;
            this.label5.Text = "Name:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // textBox1
            // 
            this.textBox1.Location = new System.Drawing.Point(233, 34);
            this.textBox1.Margin = new System.Windows.Forms.Padding(6, 8, 6, 8);
            this.textBox1.Name = "textBox1";
            this.textBox1.Size = new System.Drawing.Size(667, 39);
            this.textBox1.TabIndex = 16;
            // 
            // frmPolylineOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(13F, 32F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(988, 851);
            this.Controls.Add(this.tabPolylineProperties);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.textBox1);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.label1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmPolylineOptions";
            this.ShowIcon = false;
            this.Text = "Polyline Properties";
            this.tabPolylineProperties.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.tabPage3.ResumeLayout(false);
            this.tabPage3.PerformLayout();
            this.tabPage4.ResumeLayout(false);
            this.tabPage4.PerformLayout();
            this.tabPage5.ResumeLayout(false);
            this.tabPage5.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
