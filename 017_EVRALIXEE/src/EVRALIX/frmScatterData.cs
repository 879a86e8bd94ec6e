/*
 * Fills the BELV value of a chosen model's grid cells from point layers whose objects are 3-D
 * points. It does this either by averaging the points that fall inside each cell or by
 * inverse-distance weighting. The constructor lists the models and the ScatterLayer items, then
 * preselects the first model and every layer. The Interpolate button runs the chosen method once
 * per selected layer against that model's grid, so a later layer can overwrite cells an earlier
 * one wrote. The cell-type choice limits which cells are written, and the progress bar steps once
 * per grid cell.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using EVRALIX.EFDC;
using static EVRALIX.Common.Utilities;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using System.Linq;

namespace EVRALIX
{
	/// <summary>
	/// Summary description for frmScatterData.
	/// </summary>
	public class frmScatterData : frmBase
	{
		// fields   =================================================

		private System.ComponentModel.IContainer components;
		private GroupBox groupBox1;
		private GroupBox groupBox2;
		private GroupBox groupBox3;
		private ComboBox cbxType;
		private Label label1;
		private ComboBox cbxLayer;
		private Label label4;
		private ListBox lstScatterData;
		private ComboBox cbxMethod;
		private Label label2;
		private Button btnCancel;
		private Button btnOK;
		private GroupBox groupBox4;
		private ProgressBar prgInterpolation;
		/// <summary>
		/// The zone counts start disabled and follow chkUseZone through its CheckedChanged handler.
		/// </summary>
		private NumericUpDown nudYZones;
		private Label label7;
		private NumericUpDown nudXZones;
		private Label label6;
		private CheckBox chkUseZone;
		private Label label5;
		/// <summary>
		/// Limited to 2 to 16 with a default of 8; InterpolateIDW uses it as the number of angular
		/// search sectors.
		/// </summary>
		private NumericUpDown nudSectors;
		private TextBox txtPower;
		private Label label3;
		private CheckBox chkUsePolygon;
		private ComboBox cbxCellType;
		private Label label8;
		//  Constructors  =============================================
		public frmScatterData()
		{
			InitializeComponent();
			Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);

			cbxType.SelectedIndex = 0;
			cbxMethod.SelectedIndex = 0;
			cbxCellType.SelectedIndex = 0;
		}

		public frmScatterData(List<Model> models, List<Object> layers) : this()
		{
			foreach (Model model in models)
				cbxLayer.Items.Add(model);

			foreach (Object o in layers)
			{
				if (o is ScatterLayer)
					this.lstScatterData.Items.Add(o);
			}

			// Selecting the first model raises cbxLayer_SelectedIndexChanged, which resets and
			// locks the value type.
			if (cbxLayer.Items.Count > 0)
				cbxLayer.SelectedIndex = 0;

			// Every scatter layer starts selected, so Interpolate uses all of them unless the user
			// deselects some.
			for (int i = 0; i < lstScatterData.Items.Count; i++)
				lstScatterData.SetSelected(i, true);
		}

		private void chkUseZone_CheckedChanged(object sender, EventArgs e)
		{
			nudXZones.Enabled = chkUseZone.Checked;
			nudYZones.Enabled = chkUseZone.Checked;
		}

		private void cbxLayer_SelectedIndexChanged(object sender, EventArgs e)
		{
			Model model = (Model)cbxLayer.SelectedItem;
			((ListControl)cbxType).SelectedIndex = 0;
			// The value type stays on centroid values, since InterpolateIDW only writes cells for
			// that index.
			cbxType.Enabled = false;
		}

		private void btnOK_Click(object sender, EventArgs e)
		{
			Model model = (Model)cbxLayer.SelectedItem;
			ListBox.SelectedObjectCollection selectedItems = lstScatterData.SelectedItems;
			if (model == null || selectedItems == null)
				return;

			int methodIndex = cbxMethod.SelectedIndex;
			// Index 0 averages and index 1 runs inverse distance; the selected layers are applied
			// in list order to the same grid.
			switch (methodIndex)
			{
				case 0:
					foreach (ScatterLayer data in selectedItems)
						CellAveraging(model.Grid, data);
					break;
				case 1:
					foreach (ScatterLayer data in selectedItems)
						InterpolateIDW(model.Grid, data);
					break;
				}
		}

		public void CellAveraging(Grid grid, ScatterLayer data)
		{
			if (grid == null || data == null)
				return;

			Cursor oldCursor = this.Cursor;
			this.Cursor = Cursors.WaitCursor;

			int cellTypeIndex = this.cbxCellType.SelectedIndex;
			int count, cellCount;
			double min = double.MaxValue, max = double.MinValue;
			double value;
			EVRALIX.EFDC.Cell cell;
			cellCount = grid.Cells.Count;

			EVRALIX.Common.Geometry.Point3D point;

			// The bar is sized to the full cell count because it steps for every cell, written or
			// skipped.
			this.prgInterpolation.Maximum = cellCount;
			this.prgInterpolation.Value = 0;
			for (int n = 0; n < cellCount; n++)
			{
				cell = grid.Cells[n];
				// Index 0 (or no choice) takes every cell, 1 only cells whose BELV equals -999,
				// and 2 only cells marked selected.
				if (cellTypeIndex <= 0 || 
					(cellTypeIndex == 1 && cell.BELV == -999f) ||
					(cellTypeIndex == 2 && cell.IsSelected))
				{
					count = 0;
					value = 0;
					for (int i = 0; i < ((Layer)data).Objects.Count; i++)
					{
						point = (EVRALIX.Common.Geometry.Point3D)((Layer)data).Objects[i];
						if (cell.IsPointInside(point.X, point.Y))
						{
							count++;
							value += point.Z;
						}
					}
					// A cell with no point inside keeps its BELV. Example: points with Z 2, 4 and
					// 9 inside a cell give 15 / 3 = 5.
					if (count > 0)
					{
						value /= count;
						cell.BELV = (float)value;
						if (min > value)
							min = value;
						if (max < value)
							max = value;
					}
				}
				this.prgInterpolation.Value++;
			}

			this.Cursor = oldCursor;
		}

		public void InterpolateIDW(Grid grid, ScatterLayer data)
		{
			if (grid == null || data == null)
				return;

			Cursor oldCursor = this.Cursor;
			this.Cursor = Cursors.WaitCursor;

			int cellTypeIndex = this.cbxCellType.SelectedIndex;

			// The sectors value goes to Interpolate_XYZ_Field as its nQuad (sector count)
			// argument; that call's own neighbour count is the constant 3.
			int nNeighbor = (int)nudSectors.Value;
			double Power = 3;
			// When the text does not parse, TryParse sets Power to 0 rather than keeping the
			// default of 3, so the run stops here.
			if (!double.TryParse(txtPower.Text, out Power) || Power <= 0)
			{
				DialogService.Show("The power must be greater than zero", "Interpolation", MessageBoxButtons.OK);
				this.Cursor = oldCursor;
				return;
			}
			int nXQuad = 1, nYQuad = 1;

			if (chkUseZone.Checked)
			{
				nXQuad = (int)nudXZones.Value;
				nYQuad = (int)nudYZones.Value;
			}

			// More than 100 points raise any zone count of 1 or less to 4, which shrinks the
			// starting search radius.
			if (data.Objects.Count > 100 )
			{
				if (nXQuad <= 1)
					nXQuad = 4;
				if (nYQuad <= 1)
					nYQuad = 4;
			}

			double xsize = ((Layer)data).Bounds.SizeX / nXQuad;
			double ysize = ((Layer)data).Bounds.SizeY / nYQuad;
			// Example: bounds 1000 by 400 with 150 points and zoning off give 4 by 4 zones of 250
			// by 100, so the search starts at radius 250.
			double RadiusInit = xsize > ysize ? xsize : ysize;

			EVRALIX.Common.Geometry.Point3D point;

			int nData = ((Layer)data).Objects.Count;
			double[] xData, yData, zData;
			xData = new double[nData];
			yData = new double[nData];
			zData = new double[nData];

			for (int n = 0; n < nData; n++)
			{
				point = (EVRALIX.Common.Geometry.Point3D)((Layer)data).Objects[n];
				xData[n] = point.X;
				yData[n] = point.Y;
				zData[n] = point.Z;
			}

			double z, minZ = double.MaxValue, maxZ = double.MinValue, NoData = -999;
			int cellCount = grid.Cells.Count;

			this.prgInterpolation.Value = 0;
			// Only the centroid type writes cells. Each filtered cell's centre is the query point,
			// and a result of -999 means no point was found in range, which leaves the cell
			// unchanged.
			if (cbxType.SelectedIndex == 0)          // cell data values
			{
				this.prgInterpolation.Maximum = cellCount;
				foreach (Cell ecell in grid.Cells)
				{
					if (cellTypeIndex <= 0 ||
						(cellTypeIndex == 1 && ecell.BELV == -999f) ||
						(cellTypeIndex == 2 && ecell.IsSelected))
					{
						// determine the cell values 
						z = Interpolate_XYZ_Field(ecell.Xc, ecell.Yc, xData, yData, zData, nData, NoData,
							nNeighbor, Power, RadiusInit, 3);
						if (z != NoData)
						{
							ecell.BELV = (float)z;

							if (minZ > z)
								minZ = z;
							if (maxZ < z)
								maxZ = z;
						}
					}
					this.prgInterpolation.Value++;
				}
			}

			this.Cursor = oldCursor;
		}

		public static double Interpolate_XYZ(double x, double y, double[] xData, double[] yData, double[] zData, int nData,
			double NODATA, double Power, int nNeighbor)
		{
			// At least two neighbours are kept, and a bad power or empty data returns 0 after a
			// message.
			if (nNeighbor < 2)
				nNeighbor = 2;

			if (Power <= 0)
			{
				DialogService.Show("The power must be greater than zero", "Interpolation", MessageBoxButtons.OK);
				return (0);
			}
			if (nData <= 0)
			{
				DialogService.Show("There is no data to interpolate!", "Interpolation", MessageBoxButtons.OK);
				return (0);
			}

			double ZERO = 0.00000001;
			// A single point is returned as is, even when its z is NODATA, because the NODATA
			// filter is applied only in the search below.
			if (nData < 2)
				return (zData[0]);

			double[] iSort = new double[nNeighbor];
			double[] sSort = new double[nNeighbor];
			double[] sData = new double[nNeighbor];
			double temp, tempdata, d, xx, yy;
			int i, j;
			for (i = 0; i < nNeighbor; i++)
			{
				iSort[i] = -1;
				// The distance 1e8 marks an empty slot, so any nearer point can take it.
				sSort[i] = 1.0 / (double)ZERO;
			}

			for (j = 0; j < nData; j++)
			{
				if (zData[j] != NODATA)
				{
					xx = (double)(xData[j] - x);         // point sorting
					yy = (double)(yData[j] - y);
					tempdata = (double)zData[j];
					temp = Math.Sqrt(xx * xx + yy * yy);
					for (i = 0; i < nNeighbor; i++)
					{
						// Keeps the nNeighbor nearest distances in ascending order: the new point
						// goes before the first larger entry and the tail shifts down one,
						// dropping the last. Example: slots [2, 5, empty] with distance 3 become
						// [2, 3, 5].
						if (temp < sSort[i])
						{
							for (int k = nNeighbor - 2; k >= i; k--)
							{
								iSort[k + 1] = iSort[k];
								sSort[k + 1] = sSort[k];
								sData[k + 1] = sData[k];
							}

							iSort[i] = (int)j;
							sSort[i] = temp;
							sData[i] = tempdata;
							break;
						}
					} // for (i...
				} // if(zData...
			} // for(j ...

			// interpolate
			double sum = 0.0, sumz = 0.0;
			int nCount = 0;
			for (i = 0; i < nNeighbor; i++)
			{
				if (iSort[i] >= 0)
				{
					d = (double)sSort[i];
					if (d < ZERO)
						d = (double)ZERO;

					d = Math.Pow(d, Power);

					if (d <= 0)
						d = (double)ZERO;

					sum += 1.0 / d;

					sumz += sData[i] / d;
					nCount++;
				}
				else
				{
					// Slots fill from the front, so an empty first slot means no usable point was
					// found and NODATA is returned.
					if (nCount <= 0)
						return (double)(NODATA);
				}
			}

			return (double)(sumz / sum);
		}

		public static double Interpolate_XYZ_Field(double x, double y, double[] xData, double[] yData, double[] zData, int nData,
			double zDefault, int nQuad, double Power, double RadiusInit, int nNeighbor)
		{
			nNeighbor = nNeighbor < 2 ? 2 : nNeighbor;
			if (Power <= 0)
			{
				DialogService.Show("The power must be greater than zero", "Interpolation", MessageBoxButtons.OK);
				return (0);
			}
			if (nData <= 0)
			{
				DialogService.Show("There is no data to interpolate!", "Interpolation", MessageBoxButtons.OK);
				return (0);
			}

			double ZERO = 0.00000001;

			double[,] iSort = new double[nQuad, nNeighbor];
			double[,] sSort = new double[nQuad, nNeighbor];
			double[,] sData = new double[nQuad, nNeighbor];
			int[] nFilled = new int[nQuad];

			double nullValue = -999.0;

			// With one point its z is returned without the radius or -999 check.
			if (nData < 2)
				return (double)(zData[0]);  // Only one point, just use it

			double radius = RadiusInit;
			double xmin = xData.Min();
			double xmax = xData.Max();
			double ymin = yData.Min();
			double ymax = yData.Max();
			double dx = xmax - xmin;
			double dy = ymax - ymin;

			// A non-positive starting radius falls back to a share of the larger data extent: a
			// quarter for more than 100 points, one and a half times for 100 or fewer.
			if (radius <= 0)
			{
				if (nData > 100)
				{
					radius = 0.25 * Math.Max(dx, dy);
				}
				else
				{
					radius = 1.5 * Math.Max(dx, dy);
				}
			}

			double temp, tempdata, d, dir;
			int i, iq, j, ntest;
			int nProcessed;
			bool bDone = false;
			double pi2;
			// pi2 is the angular width of one sector, 2π / nQuad. Example: nQuad 8 gives π/4, so
			// Atan2 -π/8 floors to -1 and wraps to sector 7, while π/2 falls in sector 2.
			pi2 = Math.PI / (0.5 * nQuad);
			// Now process the data to fill the sorts

			while (!bDone)
			{
				for (iq = 0; iq < nQuad; iq++)
				{
					for (i = 0; i < nNeighbor; i++)
					{
						// Slots are cleared at the start of each pass, so a doubled radius
						// rebuilds the search from scratch.
						iSort[iq, i] = -1;
						sSort[iq, i] = 1 / (double)ZERO;
					}
				}

				// now loop through all points
				for (j = 0; j < nData; j++)
				{
					// Points are skipped by the fixed value -999, not by zDefault.
					if (zData[j] != nullValue)
					{
						//  determine distance and angle between all points
						double deltaX = (double)(xData[j] - x);
						double deltaY = (double)(yData[j] - y);
						tempdata = (double)zData[j];
						temp = Math.Sqrt(deltaX * deltaX + deltaY * deltaY);
						if (temp < radius)
						{
							dir = Math.Atan2(deltaY, deltaX);  //larger is counterclockwise from positive x
							iq = (int)(Math.Floor((dir) / pi2));
							if (dir < 0)           //since dir is negative, add number of quadrants to make positive
								iq = iq + nQuad;
							if (nNeighbor < 2)
							{
								if (temp < sSort[iq, 0])
								{
									iSort[iq, 0] = (double)j;
									sSort[iq, 0] = temp;
									sData[iq, 0] = tempdata;
								}
							}
							else     // has a neighbor for each quadrant
							{
								// Only slots 0 and 1 of a sector are written. A point closer than
								// slot 0 pushes slot 0 down to slot 1; otherwise it replaces slot
								// 1 when nearer than it.
								if (temp < sSort[iq, 1])
								{
									if (temp < sSort[iq, 0])       // better than the first neighbor ?
									{
										iSort[iq, 1] = iSort[iq, 0];
										sSort[iq, 1] = sSort[iq, 0];
										sData[iq, 1] = sData[iq, 0];
										iSort[iq, 0] = (double)j;
										sSort[iq, 0] = temp;
										sData[iq, 0] = tempdata;
									}
									else
									{
										iSort[iq, 1] = (double)j;
										sSort[iq, 1] = temp;
										sData[iq, 1] = tempdata;
									}
								}
							} // end of has neighbors 
						} // end of close to the test cell
					} // end of good point
				} // end of loop thru existing cells

				// check almost done
				ntest = 0;
				for (iq = 0; iq < nQuad; iq++)
				{
					for (i = 0; i < nNeighbor; i++)
					{
						if (iSort[iq, i] >= 0)
							ntest++;
					}
				}
				// The search ends once more than two slots hold points or the radius reaches the
				// larger data extent; otherwise the radius doubles and the pass repeats. Example:
				// start 250 and extent 1000 run at 250, 500 and 1000.
				if (ntest > 2 || radius >= Math.Max(dx, dy))
				{
					bDone = true;
				}
				else
				{
					radius = 2.0 * radius;
				}
			} // end of the while NOT DONE, test to see if cells or radius is oversize

			// interpolate
			double weightSum, zSum;
			weightSum = 0;
			zSum = 0;
			nProcessed = 0;
			for (iq = 0; iq < nQuad; iq++)
			{
				for (i = 0; i < nNeighbor; i++)
				{
					if (iSort[iq, i] >= 0)
					{
						d = (double)sSort[iq, i];
						if (d < ZERO)
							d = (double)ZERO;
						// The weight is 1 / distance^Power, with distance floored at 1e-8 so a
						// point on the query spot avoids division by zero. Example: z 10 at
						// distance 1 and z 20 at distance 2 with power 2 give (10 + 5) / 1.25 =
						// 12.
						d = Math.Pow(d, Power);
						if (d <= 0)
							d = (double)ZERO;
						weightSum += 1.0 / d;
						zSum += sData[iq, i] / d;
						nProcessed++;
					}
				} // end of this quadrant 
			} // end of interpolation
			// When no point is found the caller's zDefault is returned; InterpolateIDW passes
			// -999.
			if (nProcessed <= 0)
				return (double)(zDefault);

			return (double)(zSum / weightSum);
		}
		//  Public Methods  ===========================================
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// The container's components are released only on an explicit Dispose, before the
				// base form cleans up.
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Designer generated code
		//  Private Methods  ==========================================
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			groupBox1 = new System.Windows.Forms.GroupBox();
			cbxCellType = new System.Windows.Forms.ComboBox();
			label8 = new System.Windows.Forms.Label();
			cbxType = new System.Windows.Forms.ComboBox();
			label1 = new System.Windows.Forms.Label();
			cbxLayer = new System.Windows.Forms.ComboBox();
			label4 = new System.Windows.Forms.Label();
			groupBox2 = new System.Windows.Forms.GroupBox();
			lstScatterData = new System.Windows.Forms.ListBox();
			groupBox3 = new System.Windows.Forms.GroupBox();
			chkUsePolygon = new System.Windows.Forms.CheckBox();
			nudYZones = new System.Windows.Forms.NumericUpDown();
			label7 = new System.Windows.Forms.Label();
			nudXZones = new System.Windows.Forms.NumericUpDown();
			label6 = new System.Windows.Forms.Label();
			chkUseZone = new System.Windows.Forms.CheckBox();
			label5 = new System.Windows.Forms.Label();
			nudSectors = new System.Windows.Forms.NumericUpDown();
			txtPower = new System.Windows.Forms.TextBox();
			label3 = new System.Windows.Forms.Label();
			cbxMethod = new System.Windows.Forms.ComboBox();
			label2 = new System.Windows.Forms.Label();
			btnCancel = new System.Windows.Forms.Button();
			btnOK = new System.Windows.Forms.Button();
			groupBox4 = new System.Windows.Forms.GroupBox();
			prgInterpolation = new System.Windows.Forms.ProgressBar();
			groupBox1.SuspendLayout();
			groupBox2.SuspendLayout();
			groupBox3.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)nudYZones).BeginInit();
			((System.ComponentModel.ISupportInitialize)nudXZones).BeginInit();
			((System.ComponentModel.ISupportInitialize)nudSectors).BeginInit();
			groupBox4.SuspendLayout();
			SuspendLayout();
			// 
			// groupBox1
			// 
			groupBox1.Controls.Add(cbxCellType);
			groupBox1.Controls.Add(label8);
			groupBox1.Controls.Add(cbxType);
			groupBox1.Controls.Add(label1);
			groupBox1.Controls.Add(cbxLayer);
			groupBox1.Controls.Add(label4);
			groupBox1.Location = new System.Drawing.Point(14, 45);
			groupBox1.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			groupBox1.Name = "groupBox1";
			groupBox1.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
			groupBox1.Size = new System.Drawing.Size(334, 127);
			groupBox1.TabIndex = 2;
			groupBox1.TabStop = false;
			groupBox1.Text = "Layer to Interpolate Data for";
			// 
			// cbxCellType
			// 
			cbxCellType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cbxCellType.FormattingEnabled = true;
			cbxCellType.Items.AddRange(new object[] { "All grid cells", "Empty cells only", "Selected cells only" });
			cbxCellType.Location = new System.Drawing.Point(127, 84);
			cbxCellType.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			cbxCellType.Name = "cbxCellType";
			cbxCellType.Size = new System.Drawing.Size(189, 23);
			cbxCellType.TabIndex = 8;
			// 
			// label8
			// 
			label8.AutoSize = true;
			label8.Location = new System.Drawing.Point(36, 88);
			label8.Name = "label8";
			label8.Size = new System.Drawing.Size(85, 15);
			label8.TabIndex = 7;
			label8.Text = "Interpolate for:";
			// 
			// cbxType
			// 
			cbxType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cbxType.FormattingEnabled = true;
			cbxType.Items.AddRange(new object[] { "Cell centroid value", "Cell corner values" });
			cbxType.Location = new System.Drawing.Point(127, 53);
			cbxType.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			cbxType.Name = "cbxType";
			cbxType.Size = new System.Drawing.Size(189, 23);
			cbxType.TabIndex = 6;
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Location = new System.Drawing.Point(56, 56);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(66, 15);
			label1.TabIndex = 5;
			label1.Text = "Value Type:";
			// 
			// cbxLayer
			// 
			cbxLayer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cbxLayer.FormattingEnabled = true;
			cbxLayer.Location = new System.Drawing.Point(127, 22);
			cbxLayer.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			cbxLayer.Name = "cbxLayer";
			cbxLayer.Size = new System.Drawing.Size(189, 23);
			cbxLayer.TabIndex = 4;
			cbxLayer.SelectedIndexChanged += cbxLayer_SelectedIndexChanged;
			// 
			// label4
			// 
			label4.AutoSize = true;
			label4.Location = new System.Drawing.Point(48, 26);
			label4.Name = "label4";
			label4.Size = new System.Drawing.Size(73, 15);
			label4.TabIndex = 3;
			label4.Text = "Layer Name:";
			// 
			// groupBox2
			// 
			groupBox2.Controls.Add(lstScatterData);
			groupBox2.Location = new System.Drawing.Point(355, 14);
			groupBox2.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			groupBox2.Name = "groupBox2";
			groupBox2.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
			groupBox2.Size = new System.Drawing.Size(254, 268);
			groupBox2.TabIndex = 3;
			groupBox2.TabStop = false;
			groupBox2.Text = "Scatter Data Used for Interpolation";
			// 
			// lstScatterData
			// 
			lstScatterData.Dock = System.Windows.Forms.DockStyle.Fill;
			lstScatterData.FormattingEnabled = true;
			lstScatterData.ItemHeight = 15;
			lstScatterData.Location = new System.Drawing.Point(3, 20);
			lstScatterData.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			lstScatterData.Name = "lstScatterData";
			lstScatterData.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			lstScatterData.Size = new System.Drawing.Size(248, 244);
			lstScatterData.TabIndex = 0;
			// 
			// groupBox3
			// 
			groupBox3.Controls.Add(chkUsePolygon);
			groupBox3.Controls.Add(nudYZones);
			groupBox3.Controls.Add(label7);
			groupBox3.Controls.Add(nudXZones);
			groupBox3.Controls.Add(label6);
			groupBox3.Controls.Add(chkUseZone);
			groupBox3.Controls.Add(label5);
			groupBox3.Controls.Add(nudSectors);
			groupBox3.Controls.Add(txtPower);
			groupBox3.Controls.Add(label3);
			groupBox3.Location = new System.Drawing.Point(14, 179);
			groupBox3.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			groupBox3.Name = "groupBox3";
			groupBox3.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
			groupBox3.Size = new System.Drawing.Size(334, 201);
			groupBox3.TabIndex = 4;
			groupBox3.TabStop = false;
			groupBox3.Text = "Interpolation Options";
			// 
			// chkUsePolygon
			// 
			chkUsePolygon.AutoSize = true;
			chkUsePolygon.Location = new System.Drawing.Point(17, 176);
			chkUsePolygon.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			chkUsePolygon.Name = "chkUsePolygon";
			chkUsePolygon.RightToLeft = System.Windows.Forms.RightToLeft.No;
			chkUsePolygon.Size = new System.Drawing.Size(97, 19);
			chkUsePolygon.TabIndex = 10;
			chkUsePolygon.Text = "Use Polygon?";
			chkUsePolygon.UseVisualStyleBackColor = true;
			// 
			// nudYZones
			// 
			nudYZones.Enabled = false;
			nudYZones.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
			nudYZones.Location = new System.Drawing.Point(237, 136);
			nudYZones.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			nudYZones.Name = "nudYZones";
			nudYZones.Size = new System.Drawing.Size(81, 23);
			nudYZones.TabIndex = 9;
			nudYZones.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			nudYZones.Value = new decimal(new int[] { 1, 0, 0, 0 });
			// 
			// label7
			// 
			label7.AutoSize = true;
			label7.Location = new System.Drawing.Point(51, 139);
			label7.Name = "label7";
			label7.Size = new System.Drawing.Size(177, 15);
			label7.TabIndex = 8;
			label7.Text = "Number of Zones in Y Direction:";
			// 
			// nudXZones
			// 
			nudXZones.Enabled = false;
			nudXZones.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
			nudXZones.Location = new System.Drawing.Point(237, 106);
			nudXZones.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			nudXZones.Name = "nudXZones";
			nudXZones.Size = new System.Drawing.Size(81, 23);
			nudXZones.TabIndex = 7;
			nudXZones.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			nudXZones.Value = new decimal(new int[] { 1, 0, 0, 0 });
			// 
			// label6
			// 
			label6.AutoSize = true;
			label6.Location = new System.Drawing.Point(51, 109);
			label6.Name = "label6";
			label6.Size = new System.Drawing.Size(177, 15);
			label6.TabIndex = 6;
			label6.Text = "Number of Zones in X Direction:";
			// 
			// chkUseZone
			// 
			chkUseZone.AutoSize = true;
			chkUseZone.Location = new System.Drawing.Point(17, 81);
			chkUseZone.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			chkUseZone.Name = "chkUseZone";
			chkUseZone.RightToLeft = System.Windows.Forms.RightToLeft.No;
			chkUseZone.Size = new System.Drawing.Size(136, 19);
			chkUseZone.TabIndex = 5;
			chkUseZone.Text = "Zone the Input Data?";
			chkUseZone.UseVisualStyleBackColor = true;
			chkUseZone.CheckedChanged += chkUseZone_CheckedChanged;
			// 
			// label5
			// 
			label5.AutoSize = true;
			label5.Location = new System.Drawing.Point(99, 56);
			label5.Name = "label5";
			label5.Size = new System.Drawing.Size(131, 15);
			label5.TabIndex = 3;
			label5.Text = "Inverse Distance Power:";
			// 
			// nudSectors
			// 
			nudSectors.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
			nudSectors.Location = new System.Drawing.Point(237, 21);
			nudSectors.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			nudSectors.Maximum = new decimal(new int[] { 16, 0, 0, 0 });
			nudSectors.Minimum = new decimal(new int[] { 2, 0, 0, 0 });
			nudSectors.Name = "nudSectors";
			nudSectors.Size = new System.Drawing.Size(81, 23);
			nudSectors.TabIndex = 2;
			nudSectors.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			nudSectors.Value = new decimal(new int[] { 8, 0, 0, 0 });
			// 
			// txtPower
			// 
			txtPower.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point);
			txtPower.Location = new System.Drawing.Point(237, 53);
			txtPower.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			txtPower.Name = "txtPower";
			txtPower.Size = new System.Drawing.Size(80, 23);
			txtPower.TabIndex = 4;
			txtPower.Text = "3";
			txtPower.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// label3
			// 
			label3.AutoSize = true;
			label3.Location = new System.Drawing.Point(121, 23);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(109, 15);
			label3.TabIndex = 1;
			label3.Text = "Number of Sectors:";
			// 
			// cbxMethod
			// 
			cbxMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			cbxMethod.FormattingEnabled = true;
			cbxMethod.Items.AddRange(new object[] { "Cell Averaging", "Inverse Distance", "Triangulation" });
			cbxMethod.Location = new System.Drawing.Point(141, 12);
			cbxMethod.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			cbxMethod.Name = "cbxMethod";
			cbxMethod.Size = new System.Drawing.Size(189, 23);
			cbxMethod.TabIndex = 1;
			// 
			// label2
			// 
			label2.AutoSize = true;
			label2.Location = new System.Drawing.Point(15, 16);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(123, 15);
			label2.TabIndex = 0;
			label2.Text = "Interpolation Method:";
			// 
			// btnCancel
			// 
			btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			btnCancel.Location = new System.Drawing.Point(515, 351);
			btnCancel.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			btnCancel.Name = "btnCancel";
			btnCancel.Size = new System.Drawing.Size(87, 26);
			btnCancel.TabIndex = 16;
			btnCancel.Text = "Close";
			btnCancel.UseVisualStyleBackColor = true;
			// 
			// btnOK
			// 
			btnOK.Location = new System.Drawing.Point(397, 351);
			btnOK.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			btnOK.Name = "btnOK";
			btnOK.Size = new System.Drawing.Size(87, 26);
			btnOK.TabIndex = 15;
			btnOK.Text = "Interpolate";
			btnOK.UseVisualStyleBackColor = true;
			btnOK.Click += btnOK_Click;
			// 
			// groupBox4
			// 
			groupBox4.Controls.Add(prgInterpolation);
			groupBox4.Location = new System.Drawing.Point(355, 289);
			groupBox4.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			groupBox4.Name = "groupBox4";
			groupBox4.Padding = new System.Windows.Forms.Padding(3, 4, 3, 4);
			groupBox4.Size = new System.Drawing.Size(254, 54);
			groupBox4.TabIndex = 5;
			groupBox4.TabStop = false;
			groupBox4.Text = "Interpolation Progress";
			// 
			// prgInterpolation
			// 
			prgInterpolation.Location = new System.Drawing.Point(7, 21);
			prgInterpolation.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
			prgInterpolation.Name = "prgInterpolation";
			prgInterpolation.Size = new System.Drawing.Size(240, 26);
			prgInterpolation.TabIndex = 0;
			// 
			// frmScatterData
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			ClientSize = new System.Drawing.Size(623, 391);
			Controls.Add(cbxMethod);
			Controls.Add(btnCancel);
			Controls.Add(label2);
			Controls.Add(groupBox4);
			Controls.Add(btnOK);
			Controls.Add(groupBox3);
			Controls.Add(groupBox2);
			Controls.Add(groupBox1);
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "frmScatterData";
			StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			Text = "Scatter Data Interpolation";
			groupBox1.ResumeLayout(false);
			groupBox1.PerformLayout();
			groupBox2.ResumeLayout(false);
			groupBox3.ResumeLayout(false);
			groupBox3.PerformLayout();
			((System.ComponentModel.ISupportInitialize)nudYZones).EndInit();
			((System.ComponentModel.ISupportInitialize)nudXZones).EndInit();
			((System.ComponentModel.ISupportInitialize)nudSectors).EndInit();
			groupBox4.ResumeLayout(false);
			ResumeLayout(false);
			PerformLayout();
		}
		#endregion
	}
}
