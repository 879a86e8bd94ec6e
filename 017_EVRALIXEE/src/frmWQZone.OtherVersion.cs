/*
 * A dialog writes one zone number into a water-quality module's per-cell arrays, either for every
 * grid cell or only for cells whose centres fall inside loaded polygons. The constructor fixes the
 * zone type, which decides the target arrays and the allowed zone range. Add file and Remove file
 * keep m_polygons and the list box in step. Apply walks the cells and calls SetCellWQZone for each
 * chosen cell, which writes straight into the module's arrays. OK only closes the dialog and
 * becomes usable after the first Apply.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
	public class frmWQZone : frmBase
	{
		/// <summary>
		/// Apply edits this module's arrays in place; nothing is buffered in the form.
		/// </summary>
		protected WaterQualityModule m_WQ;
		protected Grid m_grid;
		protected float[] m_depth;
		private WQZoneType m_wqzone;

		protected List<Object> m_data = new List<Object>();
		/// <summary>
		/// Also the list box's data source, so a list index is the same as a polygon index, which
		/// Remove file relies on.
		/// </summary>
		protected List<OverlayLayer> m_polygons =new List<OverlayLayer>();

		private System.ComponentModel.IContainer components;
		private GroupBox groupBox3;
		private GroupBox groupBox2;
		private RadioButton rdbRegions;
		private RadioButton rdbMesh;
		private GroupBox grpLayer;
		private NumericUpDown nudLayer;
		private RadioButton rdbOneLayer;
		private RadioButton rdbAllLayer;
		private Button btnApply;
		private GroupBox groupBox5;
		private ListBox lstLine;
		private Panel panel1;
		private Button btnDelLine;
		private Button btnAddLine;
		private Button btnClose;
		private Button btnSave;
		private Label label1;
		private NumericUpDown nudWQZone;
		private RadioButton rdbBottomLayer;

		public frmWQZone()
		{
			InitializeComponent();
		}

		public frmWQZone(Grid grid, WaterQualityModule WQ, WQZoneType wqzoneType = WQZoneType.WQZone)
		{

			InitializeComponent();
			Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);

			m_grid = grid;
			m_WQ = WQ;
			m_wqzone = wqzoneType;
			nudWQZone.Minimum = 1;
			// PercentMud keeps the designer's default maximum because neither NSMZ nor NWQZ
			// applies to it.
			if (wqzoneType == WQZoneType.MudZone || wqzoneType == WQZoneType.SandZone || wqzoneType == WQZoneType.WQSedZn)
			{
				nudWQZone.Maximum = m_WQ.NSMZ;
			}
			else if (wqzoneType != WQZoneType.PercentMud)
			{
				nudWQZone.Maximum = m_WQ.NWQZ;
			}
			// The layer options are shown only for WQZone. For the other types the hidden radios
			// keep their default, For All Layers.
			if (wqzoneType == WQZoneType.WQZone)
			{
				grpLayer.Visible = true;
			}
			else
			{
				grpLayer.Visible = false;
			}
			nudLayer.Minimum = 1;
			// Layers are offered as 1..KC. SetCellWQZone subtracts 1 to turn this into a
			// zero-based index.
			nudLayer.Maximum = m_grid.KC;
		}


		/// <summary>
		/// Shared by both grid option radios; the polygon file list is usable only in polygon mode.
		/// </summary>
		private void rdbMesh_CheckedChanged(Object sender, EventArgs e)
		{
			groupBox5.Enabled = rdbRegions.Checked;
		}

		private void btnAddLine_Click(Object sender, EventArgs e)
		{

			try
			{
				OpenFileDialog openFileDialog1 = new OpenFileDialog();

				openFileDialog1.Title = "Open Polygon File";
				openFileDialog1.Filter = "Overlay Files (*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz)|*.p2d;*.ldb;*.bln;*.xyz;*.dat;*.txt;*.shp;*.mif;*.kml;*.kmz";
				openFileDialog1.FilterIndex = 1;
				openFileDialog1.Multiselect = true;

				// The dialog opens in the remembered working folder. After a load, the folder of
				// the first selected file becomes the new working folder.
				openFileDialog1.InitialDirectory = FolderSettings.GetWorkingFolder("");

				if (openFileDialog1.ShowDialog(this) == DialogResult.OK)
				{
					// If reading a file throws, the catch reports it and the remaining files are
					// not read. Polygons already added stay in m_polygons.
					foreach (String filename in openFileDialog1.FileNames)
					{
						OverlayLayer polygon = new OverlayLayer();
						polygon.ReadFromFile(filename, true);
						m_polygons.Add(polygon);
					}

					// A plain List raises no change events, so the binding is cleared and set
					// again to make the list box show the new polygons.
					lstLine.DataSource = null;
					lstLine.DataSource = m_polygons;

					FolderSettings.SetWorkingFolder(Path.GetDirectoryName(openFileDialog1.FileName));
				}
			}
			catch (Exception ex)
			{
				DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}

		}

		private void btnDelLine_Click(Object sender, EventArgs e)
		{
			// Walk the selected indices from last to first so each RemoveAt does not shift the
			// indices still to be removed.
			for (int i = lstLine.SelectedIndices.Count - 1; i >= 0; i--)
			{
				int index = lstLine.SelectedIndices[i];
				m_polygons.RemoveAt(index);
			}

			lstLine.DataSource = null;
			lstLine.DataSource = m_polygons;
			lstLine.Refresh();

		}

		private void btnSave_Click(Object sender, EventArgs e)
		{
			// DialogResult is OK from the designer. The zone values were already written during
			// Apply.
			Close();
		}


		private void btnApply_Click(Object sender, EventArgs e)
		{


			int statusCount = 0;

			// Polygon mode is chosen by the grid option radio
			// buttons.
			if (rdbRegions.Checked)
			{
				// With no polygons loaded, no cell is changed and no message is shown, but OK is
				// still enabled below.
				if ((m_polygons != null) && (m_polygons.Count > 0))
				{
					foreach (OverlayLayer polygon in m_polygons)
					{
						foreach (object obj in polygon.Objects)
						{
							// Only Polyline3D objects are used as polygons. Any other overlay
							// object is skipped.
							if (obj is Polyline3D)
							{
								Polyline3D p = obj as Polyline3D;

								for (int i = 0; i < m_grid.LC; i++)
								{
									// The test uses the cell centre (Xc, Yc) at z = 0, so a cell
									// is inside only when its centre is inside, whatever its edges
									// cover.
									if (EVRALIX.Common.Geometry.PointInPolygon.CrossingsTest(new Point3D(m_grid.Cells[i].Xc, m_grid.Cells[i].Yc, 0d), p.Points, false))
									{
										// A cell inside several overlapping polygons is set and
										// counted once per polygon, so the reported count can
										// exceed the number of distinct cells.
										statusCount++;
										SetCellWQZone(i);
									}
								}
							}
						}
					}

					DialogService.Show(String.Format("Modified {0} cells!", statusCount), EE_Config.ApplicationName());
				}
			}
			else
			{
				for (int i = 0; i < m_grid.LC; i++)
				{
					SetCellWQZone(i);
				}
				// In all-cells mode each of the LC cells is set exactly once, so LC is the exact
				// count.
				DialogService.Show(String.Format("Modified {0} cells!", m_grid.LC), EE_Config.ApplicationName());
			}
			// OK stays disabled until Apply has run at least once.
			btnSave.Enabled = true;
		}


		/// <summary>
		/// Writes the current zone number into the arrays selected by the zone type for cell index
		/// i.
		/// </summary>
		private void SetCellWQZone(int i)
		{
			// The zone box has no decimal places, so the cast keeps the whole value the user
			// chose.
			int wqzone = (int)nudWQZone.Value;
			if (rdbAllLayer.Checked)
			{
				// With KC = 3 and WQZone, cell i gets WQZone[i][0], [i][1] and [i][2]. WQSedZn has
				// one value per cell, so the loop exits after one pass.
				for (int k = 0; k < m_grid.KC; k++)
				{
					switch (m_wqzone)
					{ 
						case WQZoneType.WQZone:
							m_WQ.WQZone[i][k] = wqzone;
							break;

						case WQZoneType.WQSedZn:
							m_WQ.SD.WQSedZn[i] = wqzone;
							k = m_grid.KC;  //if sed zones only set the top layer
							break;
						}
				}
			}
			else if (rdbOneLayer.Checked)
			{
				switch (m_wqzone)
				{ 
					case WQZoneType.WQZone:
						// The layer box is one-based (1..KC), while the zone array is indexed from
						// zero.
						int j = (int)nudLayer.Value - 1;
						m_WQ.WQZone[i][j] = wqzone;
						break;

					case WQZoneType.WQSedZn:
						m_WQ.SD.WQSedZn[i] = wqzone;
						break;
				}
			}
			else if(rdbBottomLayer.Checked)
			{
				switch (m_wqzone)
				{
					case WQZoneType.WQZone:
						// Cell() is called with i + 1 while Cells[] is read with i, so it takes a
						// one-based cell number; KL minus 1 gives the zero-based bottom layer.
						int j = m_grid.Cell(i + 1).KL - 1;
						m_WQ.WQZone[i][j] = wqzone;
						break;

					case WQZoneType.WQSedZn:
						m_WQ.SD.WQSedZn[i] = wqzone;
						break;
				}
			}

			// Mud, sand and percent-mud maps have no layer dimension, so they are set whatever
			// layer option is checked. The layer group is hidden for these types, so its radios
			// keep their defaults.
			switch (m_wqzone)
			{
				case WQZoneType.MudZone:
					// IBENMAP is indexed by map row first and cell second, the opposite of WQZone.
					// MudZone writes row 0 and SandZone writes row 1.
					m_WQ.SD.IBENMAP[0][i] = wqzone;
					break;

				case WQZoneType.SandZone:
					m_WQ.SD.IBENMAP[1][i] = wqzone;
					break;

				case WQZoneType.PercentMud:
					m_WQ.SD.XBENMUD[i] = wqzone;
					break;
				
			}
		}

		private void frm_WQZone_Load(Object sender, EventArgs e)
		{
		}

		/// <summary>
		/// Shared by all three layer radios; the layer number is editable only for a specific
		/// layer.
		/// </summary>
		private void rdbOneLayer_CheckedChanged(Object sender, EventArgs e)
		{
			// All three layer radios share this handler, so the layer box turns off again when
			// another radio takes the check.
			nudLayer.Enabled = rdbOneLayer.Checked;
		}


		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		#region Windows Form Designer generated code
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmWQZone));
			this.groupBox3 = new GroupBox();
			this.nudWQZone = new NumericUpDown();
			this.label1 = new Label();
			this.groupBox2 = new GroupBox();
			this.rdbRegions = new RadioButton();
			this.rdbMesh = new RadioButton();
			this.grpLayer = new GroupBox();
			this.rdbBottomLayer = new RadioButton();
			this.nudLayer = new NumericUpDown();
			this.rdbOneLayer = new RadioButton();
			this.rdbAllLayer = new RadioButton();
			this.btnApply = new Button();
			this.groupBox5 = new GroupBox();
			this.lstLine = new ListBox();
			this.panel1 = new Panel();
			this.btnDelLine = new Button();
			this.btnAddLine = new Button();
			this.btnClose = new Button();
			this.btnSave = new Button();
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
			this.nudWQZone.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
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
			this.nudLayer.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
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
			// frm_WQZone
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
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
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
	}
}
