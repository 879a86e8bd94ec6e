/*
 * Dialog that writes one zone number into a zone array of a WaterQualityModule, either for every
 * grid cell or only for cells whose centres fall inside polygons loaded from overlay files. The
 * constructor fixes which array is edited through WQZoneType and bounds the zone number to match.
 * The Add and Remove handlers maintain m_polygons, which the list box is bound to. Apply walks the
 * cells and calls SetCellWQZone for each hit, and that method reads the zone and layer choices
 * from the controls at that moment. OK stays disabled until Apply has run at least once.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using EVRALIX.EFDC;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;


namespace EVRALIX.EE
{
    public class frmWQZone : frmBase
    {
        #region Class Members

        protected EVRALIX.EFDC.WaterQualityModule m_wq;
        protected Grid m_grid;
        protected float[] m_depth;
        protected List<object> m_data = new List<object>();

        /// <summary>
        /// Overlay layers in the order they were added; the list box is bound to this list, so its
        /// selected indices are indices into it.
        /// </summary>
        protected List<EVRALIX.Common.ViewLayers.OverlayLayer> m_polygons = new List<EVRALIX.Common.ViewLayers.OverlayLayer>();
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton rdbRegions;
        private System.Windows.Forms.RadioButton rdbMesh;
        private System.Windows.Forms.GroupBox grpLayer;
        private System.Windows.Forms.NumericUpDown nudLayer;
        private System.Windows.Forms.RadioButton rdbOneLayer;
        private System.Windows.Forms.RadioButton rdbAllLayer;
        private System.Windows.Forms.Button btnApply;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.ListBox lstLine;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button btnDelLine;
        private System.Windows.Forms.Button btnAddLine;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown nudWQZone;
        private System.Windows.Forms.RadioButton rdbBottomLayer;

        /// <summary>
        /// Chooses which array SetCellWQZone writes; it is set once in the constructor.
        /// </summary>
        WQZoneType m_wqzone;
        #endregion

        #region Public Methods ( Constructor/Destructor )
        public frmWQZone()
        {
            InitializeComponent();
            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);
        }

        public frmWQZone(Grid grid, EVRALIX.EFDC.WaterQualityModule WQ, WQZoneType wqzoneType = WQZoneType.WQZone)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);

            m_grid = grid;
            m_wq = WQ;
            m_wqzone = wqzoneType;
            // Zone numbers start at 1. MudZone, SandZone and WQSedZn are capped by NSMZ, and
            // WQZone by NWQZ. PercentMud keeps the NumericUpDown default maximum of 100.
            nudWQZone.Minimum = 1;


            if (wqzoneType == WQZoneType.MudZone || wqzoneType == WQZoneType.SandZone || wqzoneType == WQZoneType.WQSedZn)
                nudWQZone.Maximum = m_wq.NSMZ;
            else if (wqzoneType == WQZoneType.PercentMud)
            { }
            else
                nudWQZone.Maximum = m_wq.NWQZ;

            // Only WQZone uses the layer options. For the other types the group is hidden, and its
            // default, For All Layers, stays checked.
            if (wqzoneType == WQZoneType.WQZone)
                grpLayer.Visible = true;
            else
                grpLayer.Visible = false;

            nudLayer.Minimum = 1;
            // The spin value runs from 1 to KC; SetCellWQZone subtracts 1 from it to get the layer
            // index.
            nudLayer.Maximum = m_grid.KC;
        }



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
        #endregion

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.nudWQZone = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.rdbRegions = new System.Windows.Forms.RadioButton();
            this.rdbMesh = new System.Windows.Forms.RadioButton();
            this.grpLayer = new System.Windows.Forms.GroupBox();
            this.rdbBottomLayer = new System.Windows.Forms.RadioButton();
            this.nudLayer = new System.Windows.Forms.NumericUpDown();
            this.rdbOneLayer = new System.Windows.Forms.RadioButton();
            this.rdbAllLayer = new System.Windows.Forms.RadioButton();
            this.btnApply = new System.Windows.Forms.Button();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.lstLine = new System.Windows.Forms.ListBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.btnDelLine = new System.Windows.Forms.Button();
            this.btnAddLine = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudWQZone)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.grpLayer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLayer)).BeginInit();
            this.groupBox5.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.nudWQZone);
            this.groupBox3.Controls.Add(this.label1);
            this.groupBox3.Location = new System.Drawing.Point(14, 100);
            this.groupBox3.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox3.Size = new System.Drawing.Size(232, 188);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Values to Set";
            // 
            // nudWQZone
            // 
            this.nudWQZone.Location = new System.Drawing.Point(132, 30);
            this.nudWQZone.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.nudWQZone.Name = "nudWQZone";
            this.nudWQZone.Size = new System.Drawing.Size(70, 23);
            this.nudWQZone.TabIndex = 2;
            this.nudWQZone.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(5, 30);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(126, 23);
            this.label1.TabIndex = 1;
            this.label1.Text = "Zone Number:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.rdbRegions);
            this.groupBox2.Controls.Add(this.rdbMesh);
            this.groupBox2.Location = new System.Drawing.Point(14, 14);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox2.Size = new System.Drawing.Size(232, 80);
            this.groupBox2.TabIndex = 1;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Grid Options";
            // 
            // rdbRegions
            // 
            this.rdbRegions.Location = new System.Drawing.Point(12, 48);
            this.rdbRegions.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbRegions.Name = "rdbRegions";
            this.rdbRegions.Size = new System.Drawing.Size(219, 23);
            this.rdbRegions.TabIndex = 2;
            this.rdbRegions.Tag = "1";
            this.rdbRegions.Text = "Only grid cells inside polygons";
            this.rdbRegions.UseVisualStyleBackColor = true;
            this.rdbRegions.CheckedChanged += new System.EventHandler(this.rdbMesh_CheckedChanged);
            // 
            // rdbMesh
            // 
            this.rdbMesh.Checked = true;
            this.rdbMesh.Location = new System.Drawing.Point(12, 22);
            this.rdbMesh.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbMesh.Name = "rdbMesh";
            this.rdbMesh.Size = new System.Drawing.Size(131, 23);
            this.rdbMesh.TabIndex = 1;
            this.rdbMesh.TabStop = true;
            this.rdbMesh.Tag = "0";
            this.rdbMesh.Text = "All grid cells";
            this.rdbMesh.UseVisualStyleBackColor = true;
            this.rdbMesh.CheckedChanged += new System.EventHandler(this.rdbMesh_CheckedChanged);
            // 
            // grpLayer
            // 
            this.grpLayer.Controls.Add(this.rdbBottomLayer);
            this.grpLayer.Controls.Add(this.nudLayer);
            this.grpLayer.Controls.Add(this.rdbOneLayer);
            this.grpLayer.Controls.Add(this.rdbAllLayer);
            this.grpLayer.Location = new System.Drawing.Point(254, 14);
            this.grpLayer.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpLayer.Name = "grpLayer";
            this.grpLayer.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpLayer.Size = new System.Drawing.Size(279, 80);
            this.grpLayer.TabIndex = 2;
            this.grpLayer.TabStop = false;
            this.grpLayer.Text = "Layer Options";
            // 
            // rdbBottomLayer
            // 
            this.rdbBottomLayer.Location = new System.Drawing.Point(168, 22);
            this.rdbBottomLayer.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbBottomLayer.Name = "rdbBottomLayer";
            this.rdbBottomLayer.Size = new System.Drawing.Size(105, 23);
            this.rdbBottomLayer.TabIndex = 4;
            this.rdbBottomLayer.Tag = "0";
            this.rdbBottomLayer.Text = "Bottom Layer";
            this.rdbBottomLayer.UseVisualStyleBackColor = true;
            this.rdbBottomLayer.CheckedChanged += new System.EventHandler(this.rdbOneLayer_CheckedChanged);
            // 
            // nudLayer
            // 
            this.nudLayer.Enabled = false;
            this.nudLayer.Location = new System.Drawing.Point(202, 48);
            this.nudLayer.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.nudLayer.Name = "nudLayer";
            this.nudLayer.Size = new System.Drawing.Size(70, 23);
            this.nudLayer.TabIndex = 3;
            this.nudLayer.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // rdbOneLayer
            // 
            this.rdbOneLayer.Location = new System.Drawing.Point(12, 48);
            this.rdbOneLayer.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbOneLayer.Name = "rdbOneLayer";
            this.rdbOneLayer.Size = new System.Drawing.Size(183, 23);
            this.rdbOneLayer.TabIndex = 2;
            this.rdbOneLayer.Tag = "0";
            this.rdbOneLayer.Text = "For A Specific Layer:";
            this.rdbOneLayer.UseVisualStyleBackColor = true;
            this.rdbOneLayer.CheckedChanged += new System.EventHandler(this.rdbOneLayer_CheckedChanged);
            // 
            // rdbAllLayer
            // 
            this.rdbAllLayer.Checked = true;
            this.rdbAllLayer.Location = new System.Drawing.Point(12, 22);
            this.rdbAllLayer.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbAllLayer.Name = "rdbAllLayer";
            this.rdbAllLayer.Size = new System.Drawing.Size(138, 23);
            this.rdbAllLayer.TabIndex = 1;
            this.rdbAllLayer.TabStop = true;
            this.rdbAllLayer.Tag = "0";
            this.rdbAllLayer.Text = "For All Layers";
            this.rdbAllLayer.UseVisualStyleBackColor = true;
            this.rdbAllLayer.CheckedChanged += new System.EventHandler(this.rdbOneLayer_CheckedChanged);
            // 
            // btnApply
            // 
            this.btnApply.Location = new System.Drawing.Point(135, 295);
            this.btnApply.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(88, 27);
            this.btnApply.TabIndex = 5;
            this.btnApply.Text = "Apply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.lstLine);
            this.groupBox5.Controls.Add(this.panel1);
            this.groupBox5.Enabled = false;
            this.groupBox5.Location = new System.Drawing.Point(254, 100);
            this.groupBox5.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.groupBox5.Size = new System.Drawing.Size(279, 188);
            this.groupBox5.TabIndex = 4;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Polygon files";
            // 
            // lstLine
            // 
            this.lstLine.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lstLine.FormattingEnabled = true;
            this.lstLine.ItemHeight = 15;
            this.lstLine.Location = new System.Drawing.Point(4, 19);
            this.lstLine.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.lstLine.Name = "lstLine";
            this.lstLine.Size = new System.Drawing.Size(271, 133);
            this.lstLine.TabIndex = 1;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.btnDelLine);
            this.panel1.Controls.Add(this.btnAddLine);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(4, 152);
            this.panel1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(271, 33);
            this.panel1.TabIndex = 6;
            // 
            // btnDelLine
            // 
            this.btnDelLine.Location = new System.Drawing.Point(119, 3);
            this.btnDelLine.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnDelLine.Name = "btnDelLine";
            this.btnDelLine.Size = new System.Drawing.Size(88, 27);
            this.btnDelLine.TabIndex = 3;
            this.btnDelLine.Text = "Remove file";
            this.btnDelLine.UseVisualStyleBackColor = true;
            this.btnDelLine.Click += new System.EventHandler(this.btnDelLine_Click);
            // 
            // btnAddLine
            // 
            this.btnAddLine.Location = new System.Drawing.Point(9, 3);
            this.btnAddLine.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnAddLine.Name = "btnAddLine";
            this.btnAddLine.Size = new System.Drawing.Size(88, 27);
            this.btnAddLine.TabIndex = 2;
            this.btnAddLine.Text = "Add file";
            this.btnAddLine.UseVisualStyleBackColor = true;
            this.btnAddLine.Click += new System.EventHandler(this.btnAddLine_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(439, 295);
            this.btnClose.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(88, 27);
            this.btnClose.TabIndex = 7;
            this.btnClose.Text = "Cancel";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // btnSave
            // 
            this.btnSave.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSave.Enabled = false;
            this.btnSave.Location = new System.Drawing.Point(329, 295);
            this.btnSave.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(88, 27);
            this.btnSave.TabIndex = 6;
            this.btnSave.Text = "OK";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // frmWQZone
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(541, 330);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.groupBox5);
            this.Controls.Add(this.grpLayer);
            this.Controls.Add(this.groupBox3);
            this.Controls.Add(this.groupBox2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmWQZone";
            this.Text = "Apply Cell Properties via Polygons";
            this.Load += new System.EventHandler(this.frm_WQZone_Load);
            this.groupBox3.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudWQZone)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.grpLayer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudLayer)).EndInit();
            this.groupBox5.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        #region Event Handlers
        private void rdbMesh_CheckedChanged(object sender, System.EventArgs e)
        {
            // Both grid radio buttons share this handler, so the polygon file list can only be
            // edited while the polygon option is checked.
            groupBox5.Enabled = rdbRegions.Checked;
        }





        private void btnAddLine_Click(object sender, System.EventArgs e)
        {
            try
            {
                var openDialog = new System.Windows.Forms.OpenFileDialog();
                openDialog.Title = "Open Polygon File";
                openDialog.Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz";
                openDialog.FilterIndex = 1;

                openDialog.Multiselect = true;

                openDialog.InitialDirectory = FolderSettings.GetWorkingFolder();
                if (openDialog.ShowDialog(this) == DialogResult.OK)
                {

                    // Each selected file becomes its own OverlayLayer. If one fails to read, the
                    // catch shows the message, and layers added before it stay in m_polygons
                    // without the list being rebound.
                    foreach (var fle in openDialog.FileNames)
                    {
                        EVRALIX.Common.ViewLayers.OverlayLayer l = new EVRALIX.Common.ViewLayers.OverlayLayer();
                        l.ReadFromFile(fle, true);
                        m_polygons.Add(l);
                    }

                    // Clearing DataSource first makes the ListBox rebind, because a List raises no
                    // change events.
                    lstLine.DataSource = null;
                    lstLine.DataSource = m_polygons;

                    // The working folder follows the directory of FileName, which is the first
                    // selected file.
                    FolderSettings.SetWorkingFolder(System.IO.Path.GetDirectoryName(openDialog.FileName));
                }
            }
            catch (Exception x)
            {
                DialogService.Show(x.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

        }

        private void btnDelLine_Click(object sender, System.EventArgs e)
        {
            // Removes from the highest selected index down, so each removal leaves lower indices
            // valid; selecting 1 and 3 removes 3 first, then 1.
            for (int i = lstLine.SelectedIndices.Count - 1; i >= 0; i--)
            {
                int idx = lstLine.SelectedIndices[i];
                m_polygons.RemoveAt(idx);

            }

            lstLine.DataSource = null;
            lstLine.DataSource = m_polygons;
            lstLine.Refresh();
        }



        private void btnSave_Click(object sender, System.EventArgs e)
        {

            // Apply has already written the changes into the module; OK only closes the dialog,
            // and its DialogResult is OK.
            this.Close();

        }



       
        private void btnApply_Click(object sender, System.EventArgs e)
        {
            // Counts one hit per polygon, so a cell inside two polygons is counted and written
            // twice.
            int nSet = 0;
        


            // With the all-grid-cells option, every cell from 0 to LC - 1 gets the zone.
            if (rdbRegions.Checked)
            {
                // With no polygons loaded, nothing is written and no message is shown, yet OK is
                // still enabled further down.
                if (m_polygons != null && m_polygons.Count > 0)
                {
                    foreach (var layer in m_polygons)
                    foreach (var feature in layer.Objects)
                    {
                        // Only Polyline3D features are used. Each cell centre, at z 0, is checked
                        // against the polyline's points with a crossings test.
                        if (feature is Polyline3D)
                        {
                            var polyline = feature as Polyline3D;

                                for (int i = 0; i < m_grid.LC; i++)
                                    if (PointInPolygon.CrossingsTest(new Point3D(m_grid.Cells[i].Xc,m_grid.Cells[i].Yc,0), polyline.Points))
                                    {
                                        nSet++;
                                        SetCellWQZone(i);
                                    }
                         }
                    }

                    DialogService.Show(string.Format("Modified {0} cells!", nSet), EVRALIX.EFDC.EE_Config.ApplicationName());

                }


            }
            else
            {
                for (int i = 0; i < m_grid.LC; i++)
                    SetCellWQZone(i);

                DialogService.Show(string.Format("Modified {0} cells!", m_grid.LC), EVRALIX.EFDC.EE_Config.ApplicationName());

            }

            btnSave.Enabled = true;
        }


        /// <summary>
        /// Writes the current zone number at cell index i into the array chosen by m_wqzone. WQZone
        /// and WQSedZn go through the layer branches; MudZone, SandZone and PercentMud are written
        /// only by the last switch.
        /// </summary>
        private void SetCellWQZone(int i)
        {
            var val = (int)nudWQZone.Value;

            if (rdbAllLayer.Checked)
                for (int k = 0; k < m_grid.KC; k++)
                    switch (m_wqzone)
                    {
                        case WQZoneType.WQZone:
                            m_wq.WQZone[i][k] = val;
                            break;
                        case WQZoneType.WQSedZn:
                            m_wq.SubModules.SD.WQSedZn[i] =val;
                            // WQSedZn has one value per cell, so setting k to KC ends the loop
                            // after a single write.
                            k = m_grid.KC;
                            break;
                    }
            else if (rdbOneLayer.Checked)
            {
                switch (m_wqzone)
                {
                    case WQZoneType.WQZone:
                        // A spin value of 1 maps to layer index 0; a value of 3 writes
                        // WQZone[i][2].
                        int Layer = (int)nudLayer.Value -1;
                        m_wq.WQZone[i][Layer] = val;
                        break;
                    case WQZoneType.WQSedZn:
                        m_wq.SubModules.SD.WQSedZn[i] = val;
                        break;
                }

            }
            else if (rdbBottomLayer.Checked)
            {
                switch (m_wqzone)
                {
                    case WQZoneType.WQZone:
                        // Cell is called with i+1 while WQZone is indexed with i; KL minus 1 gives
                        // the layer index that is written.
                        int Layer = m_grid.Cell(i+1).KL - 1;
                        m_wq.WQZone[i][Layer] = val;
                        break;
                    case WQZoneType.WQSedZn:
                        m_wq.SubModules.SD.WQSedZn[i] = val;
                        break;
                }

            }

            // Runs whatever layer option is chosen. MudZone writes row 0 of IBENMAP, SandZone
            // writes row 1, and PercentMud writes XBENMUD.
            switch (m_wqzone)
            {
                case WQZoneType.MudZone:
                    m_wq.SubModules.SD.IBENMAP[0][i] = val;
                    break;
                case WQZoneType.SandZone:
                    m_wq.SubModules.SD.IBENMAP[1][i] = val;
                    break;
                case WQZoneType.PercentMud:
                    m_wq.SubModules.SD.XBENMUD[i] = val;
                    break;
            }

        }
        private void frm_WQZone_Load(object sender, EventArgs e)
        {

        }
        #endregion

        private void rdbOneLayer_CheckedChanged(object sender, EventArgs e)
        {
            // All three layer radio buttons share this handler, so the layer spin box is usable
            // only while the specific-layer option is checked.
            if (rdbOneLayer.Checked)
                nudLayer.Enabled = true;
            else
                nudLayer.Enabled = false;
        }
    }
}
