namespace EVRALIX.EE
{
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data;
	using System.IO;
	using System.Text.RegularExpressions;
	using System.Windows.Forms;

	public partial class frmSEDZLJInput : Common.frmBase
	{
		/// <summary>
		/// The interpolation form works on a copy, so cancelling it leaves the map values as they
		/// were. Either way, the result is snapped to 0 or 1 below.
		/// </summary>
		private void cmdBedMap_Click(object sender, System.EventArgs e)
		{
			var cellCount = m_model.Grid.Cells.Count;

			var bedMap = new float[m_bed.BedMap.Length];
			Array.Copy(m_bed.BedMap, bedMap, m_bed.BedMap.Length);

			frmInterp2D frm = new frmInterp2D(m_model.Grid, bedMap);
			frm.Text = $"{EFDC.Constants.InterpolationFormTitle}: {"BedMap - Hard Bottom Mapping"}";

			Common.Utilities.SetControlCenter(this, frm);

			if (frm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
			{
				bedMap = frm.Results;
			}

			for (int l = 0; l < m_model.Grid.LC; l++)
			{
				// Interpolated values fall between 0 and 1. Values under 0.5 become 0 and the rest
				// become 1, so 0.4 becomes 0 and 0.5 becomes 1.
				if (bedMap[l] < 0.5)
					m_bed.BedMap[l] = 0;
				else 
					m_bed.BedMap[l] = 1;
			}
		}

		/// <summary>
		/// In table mode, the first erosion row mirrors the shear values taken from the core grid.
		/// </summary>
		private void dgvCore1_CellValueChanged(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
		{
			if (m_NSEDFLUME == 1)
			{
				var temp = GetCoreTau();
				for (int i = 0; i < m_ITBM; i++)
					dgvErosion.Rows[0].Cells[i + 1].Value = temp[i];
			}
		}
		/// <summary>
		/// Typing runs the same handler as a key press. Passing null for the key arguments means
		/// that handler must tolerate a null argument.
		/// </summary>
		private void tbxSED203_TextChanged(object sender, System.EventArgs e)
		{
			tbxSED203_KeyDown(sender, null);
		}

		private void tbxSED204_TextChanged(object sender, System.EventArgs e)
		{
			tbxSED204_KeyDown(sender, null);
		}

		private void txtKB_TextChanged(object sender, System.EventArgs e)
		{
			txtKB_KeyDown(sender, null);
		}
		#region Private Functions

		/// <summary>
		/// The order matters: the size classes are read first, so the erosion and core grids rebind
		/// with the new values.
		/// </summary>
		private void dgvSed1_CellValueChanged(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
		{
			GetDgvSed1();
			BindDvgErosions();
			BindDgvCore1(m_core);
		}

		/// <summary>
		/// The sediment classes are read before the core grid and class limits are rebuilt from
		/// them.
		/// </summary>
		private void dgvSed_CellValueChanged(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
		{
			GetDgvSed();
			BindDgvCore0(m_core, m_SedClasses);
			BindClassMax();
		}

		#endregion Private Functions


		#region Control Events

		private void btnApply_Click(object sender, System.EventArgs e)
		{
			int nn = 0;
			if (m_Cores == null )
				return;

			// Only values 0 and 1 can be produced here, so the check below never stops the method.
			m_zlj.SNL_CoreAssignment = rbnCoreIC1.Checked ? 0 : 1;
			if (m_zlj.SNL_CoreAssignment > 1)
			{
				Common.SystemHelpers.DialogService.Show("Assignment method not selected.  ");
				return;
			}
			m_zlj.SNL_CoreICFile = tbxDSM.Text;
			Int32.TryParse(txtDefaultCore.Text, out m_zlj.SNL_DefaultCore);
			rbnCoreIC1.Checked = m_zlj.SNL_CoreAssignment == 0;
			try
			{
				// Nearest-core mode: a core with X or Y equal to zero counts as having no location
				// and is skipped.
				if (m_zlj.SNL_CoreAssignment == 0)
				{
					foreach (var core in m_Cores)
						if (core.X != 0 && core.Y != 0)
							nn++;
					if (nn < 1)
					{
						Common.SystemHelpers.DialogService.Show("No valid core coordinates were found, i.e. all X and Y coordinates are zero.  Aborting Assignment.");
						return;
					}

					Double _min = double.MaxValue;
					int i = 0, j = 0, k = 0;
					LCORENO = new int[m_model.Grid.LC];
					double dist = 0;

					// Cells are numbered by enumeration order through k, so LCORENO holds one
					// 1-based core number per cell in Grid.Cells order.
					foreach (var cell in m_model.Grid.Cells)
					{
						j = 0;
						_min = double.MaxValue;
						foreach (var core in m_Cores)
						{
							if (core.X != 0 && core.Y != 0)
							{
								dist = Math.Sqrt(Math.Pow(cell.Xc - core.X, 2) + Math.Pow(cell.Yc - core.Y, 2));
								if (dist < _min)
								{
									_min = dist;
									// j counts every core, including skipped ones, so i stays a
									// position in m_Cores rather than among the located cores.
									i = j;
								}
							}
							j++;
                        }
						LCORENO[k] = i+1;
						k++;
					}
				}
				else
				{
					if (File.Exists(m_zlj.SNL_CoreICFile))
					{
						// Polygon mode: each polyline read from the file maps to a core number,
						// and cells inside a polygon take that core, while every other cell keeps
						// the default core.
						Common.ViewLayers.OverlayLayer overlay = new Common.ViewLayers.OverlayLayer();
						overlay.Type = Common.ViewLayers.LayerType.MapPoints3D;
						overlay.LoadFromFile(m_zlj.SNL_CoreICFile, null);

						if (overlay.Objects.Count < 1)
						{
							Common.SystemHelpers.DialogService.Show("No Valid Polygons found!  Aborting.");
							return;
						}
						int N = -1;
						List<string> NAMEID = new List<string>();
						string st;
						List<int> MMV = new List<int>();
						int mm = 0, k1 = 0;
						List<Common.Geometry.Polyline3D> PL3D = new List<Common.Geometry.Polyline3D>();
						foreach (var view in overlay.Objects)
						{
							if (view is Common.Geometry.Polyline3D)
							{
								PL3D.Add((view as Common.Geometry.Polyline3D));
								if (string.IsNullOrWhiteSpace((view as Common.Geometry.Polyline3D).Name))
									st = "Core_" + (mm + 1);
								else
									st = (view as Common.Geometry.Polyline3D).Name;
								NAMEID.Add(st);
								N = -1;
								// First match is by name: a polyline whose name equals a core ID,
								// compared case-insensitively, maps to that core's 1-based
								// position.
								for (int j1 = 0; j1 < m_Cores.Length; j1++)
								{
									if ((view as Common.Geometry.Polyline3D).Name.ToLower() == m_Cores[j1].ID.ToLower())
									{
										k1++;
										N = j1;
										MMV.Add(j1 + 1);
										break;
									}
								}
								// With no name match, the name is treated as text holding a core
								// number. Separators ':', '-', ';' and '>' become spaces, so
								// "Core-2" splits into "Core" and "2".
								if (N == -1)
								{
									NAMEID[mm] = NAMEID[mm].Replace(":", " ");
									NAMEID[mm] = NAMEID[mm].Replace("-", " ");
									NAMEID[mm] = NAMEID[mm].Replace(";", " ");
									NAMEID[mm] = NAMEID[mm].Replace(">", " ");

									var items = Regex.Split(NAMEID[mm].Trim(), "[\\s,]+");
									for (int j = 0; j < items.Length; j++)
									{
										// The first token is parsed on every pass, so a name that
										// starts with a number in 1..core count is taken at once.
										Int32.TryParse(items[0], out N);
										if (N > 0  &&  N <= m_Cores.Length)
										{
											k1++;
											MMV.Add(N);
											break;
										}
										else
										{
											// The core number is then read from characters 5 to 14
											// of a token, which only runs for tokens longer than
											// 10 that contain "core" after their first character.
											if (items[j].ToLower().IndexOf("core") > 0 &&  items[j].Length > 10)
											{
												Int32.TryParse(items[j].Substring(5, 10), out N);
												if (N > 0 && N <= m_Cores.Length)
												{
													k1++;
													MMV.Add(N);
													break;
												}
											}
										}
									}
								}
								// mm counts polylines, not matches, so NAMEID[mm] always refers to
								// the polyline just added.
								mm++;
							}
						}
						// A polyline that matches nothing adds no entry to MMV, so later polylines
						// pair with the wrong core numbers. The assignment stops only when no
						// polyline matched at all.
						if (k1 < 1)
						{
							Common.SystemHelpers.DialogService.Show("The Core ID's contained in the file could not be interpreted as a core number. Change the ID to just the core number or a simple ID, e.g. 'Core 2'");
							return;
						}


						// The default core is checked only here, because polygon mode is the only
						// place it is used. It is 1-based, like the values stored in LCORENO.
						N = m_zlj.SNL_DefaultCore;
						if (N < 1 || N > m_Cores.Length)
						{
							Common.SystemHelpers.DialogService.Show("Bad Default SEDZLJ Core!");
							return;
						}

						LCORENO = new int[m_model.Grid.Cells.Count];
						for (int l = 0; l < m_model.Grid.LC; l++) { LCORENO[l] = m_zlj.SNL_DefaultCore; }
						for (int l = 0; l < m_model.Grid.LC; l++)
						{
							EVRALIX.EFDC.Cell cell = m_model.Grid.Cells[l];
							for (int ii = 0; ii < PL3D.Count; ii++)
							{
								// The ii < MMV.Count test keeps polylines that have no core entry
								// from indexing past MMV. The first polygon that contains the cell
								// centre wins.
								if (EVRALIX.Common.Geometry.Geometry.InsidePolygon(cell.Xc, cell.Yc, PL3D[ii]) && ii < MMV.Count) 
								{
									LCORENO[l] = MMV[ii];
									break;
								}
							}
						}
					}
				}
				Common.SystemHelpers.DialogService.Show("Finished Core Cell Assignments");
			}
			catch (Exception ex)
			{
				Common.SystemHelpers.DialogService.Show("Failed Core Cell Assignments! " + ex.Message);
			}
		}


		/// <summary>
		/// m_NSEDFLUME selects the erosion-rate form: 1 is a table by shear, and 2 or 3 are
		/// equations. The shear-count box applies only to the table form.
		/// </summary>
		private void rbnERateTable_Click(object sender, System.EventArgs e)
		{
			m_NSEDFLUME = 1;
			SetGrids();
			lblShearCats.Visible = true;
			tbxShearCats.Visible = true;
			btnAssignIC.Enabled = rbnERateEq3.Checked;
		}
		private void rbnERateEq2_Click(object sender, System.EventArgs e)
		{
			m_NSEDFLUME = 2;
			SetGrids();
			lblShearCats.Visible = false;
			tbxShearCats.Visible = false;
			btnAssignIC.Enabled = rbnERateEq3.Checked;
		}
		private void rbnERateEq3_Click(object sender, System.EventArgs e)
		{
			m_NSEDFLUME = 3;
			SetGrids();
			lblShearCats.Visible = false;
			tbxShearCats.Visible = false;
			btnAssignIC.Enabled = rbnERateEq3.Checked;
		}
		/// <summary>
		/// Equation columns need m_bed. Without it, the table form is shown even when an equation
		/// type is selected.
		/// </summary>
		private void BindDvgErosions()
		{
			if (m_bed != null && m_NSEDFLUME > 1)
				BindDvgErosionEq();
			else
				BindDvgErosionTab();
		}
		/// <summary>
		/// Shear columns take their labels from the first core's Tau values when cores are defined,
		/// otherwise from i*100. Only as many columns as that core has Tau values are created.
		/// </summary>
		private void BindDvgErosionTab()
		{
			System.Data.DataTable dt = new System.Data.DataTable("dvgErosion");
			dt.Columns.Add("Size (μm)");
			for (int i = 0; i < m_ITBM; i++)
			{
				if (i < m_Cores[0].Tau.Length)
				{
					if (m_INCORE > 0)
						dt.Columns.Add("Shear_" + (i + 1) + ":\n" + m_Cores[0].Tau[i] + " (dynes/cm²)");
					else
						dt.Columns.Add("Shear_" + (i + 1) + ":\n" + (i * 100) + " (dynes/cm²)");
				}
			}

			System.Data.DataRow nr = null;
			for (int i = 0; i < m_NSICM; i++)
			{
				nr = dt.NewRow();
				dt.Rows.Add(nr);
			}

			for (int i = 0; i < m_NSICM; i++)
			{
				dt.Rows[i][0] = SCND[i];
				for (int j = 0; j < m_ITBM; j++)
					if (j + 1 < dt.Columns.Count)
						dt.Rows[i][j + 1] = ERATEND[j, i];
			}

			dgvErosion.AutoGenerateColumns = true;
			dgvErosion.DataSource = dt;
			if (dgvErosion.Columns.Count > 0)
            {
				dgvErosion.Columns[0].Width = 70;
				dgvErosion.Columns[0].ReadOnly = true;
			}
			dgvErosion.RowHeadersVisible = false;
			foreach (System.Windows.Forms.DataGridViewColumn col in dgvErosion.Columns)
			{
				col.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			}
		}

		private void btnAssignIC_Click(object sender, System.EventArgs e)
		{
			GetValues();
			frmIC_SedBed frm = new frmIC_SedBed(m_model, m_KB, m_NSED, m_NSND, m_ClassMax);

			Common.Utilities.SetControlCenter(this, frm);
			frm.ShowDialog();
		}

		/// <summary>
		/// Changing the shear count resizes the core arrays and ERate to match. Text that does not
		/// parse sets the count to 0.
		/// </summary>
		private void tbxShearCats_TextChanged(object sender, System.EventArgs e)
		{
			Int32.TryParse(tbxShearCats.Text, out m_ITBM);
			EFDC.SedZLJModule.ResizeCores(ref m_Cores, m_INCORE, m_KB, m_NSXD, m_ITBM);
			EVRALIX.Common.SystemHelpers.ArrayResize.Resize2D<float>(ref ERate, m_KB, m_ITBM);
		}

		private void rbnERateEq3_CheckedChanged(object sender, System.EventArgs e)
		{
			int i = 0;
			i = m_bed.NSEDFLUME;
		}

		private void gridSizes_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			EVRALIX.Common.SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, gridSizes);
		}

		private void txtnSedCore_Leave(object sender, System.EventArgs e)
		{
			txtnSedCore_KeyDown(sender, null);
		}
		#endregion Control Events

		private void frmSEDZLJInput_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
		{
			EVRALIX.Common.CommonLib.ShowHelp(this);
		}

		private void frmSEDZLJInput_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
		{
			var c = (Control)sender;
			EVRALIX.Common.CommonLib.ShowHelp(this);
			hlpevent.Handled = true;
		}

		private void cbxBank_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (cbxBank.Focused)
			{
				switch(cbxBank.SelectedIndex)
                {
					case 0:
						break;
					case 1:
						break;
					case 2:
						break;
				}
			}

		}

		private void dgvCore0_CellFormatting(object sender, System.Windows.Forms.DataGridViewCellFormattingEventArgs e)
		{
		}

		private void SetZLJBed()
        {
		}
		/// <summary>
		/// Each row's three columns come from ActDep[0..2], one array per parameter, indexed by
		/// size class.
		/// </summary>
		private void BindDvgErosionEq()
		{
			System.Data.DataTable dt = new System.Data.DataTable("dvgErosion");
			dt.Columns.Add("Size (μm)");
			dt.Columns.Add("Erosion Multiplier (A)");
			dt.Columns.Add("Erosion Exponent (n)");
			dt.Columns.Add("Maximum Erosion Rate (cm/s)");

			System.Data.DataRow nr = null;
			for (int i = 0; i < m_NSICM; i++)
			{
				nr = dt.NewRow();
				nr[0] = "Layer " + (i + 1);
				dt.Rows.Add(nr);
			}

			for (int i = 0; i < m_NSICM; i++)
			{
				dt.Rows[i][0] = SCND[i];
				dt.Rows[i][1] = ActDep[0][i];
				dt.Rows[i][2] = ActDep[1][i];
				dt.Rows[i][3] = ActDep[2][i];
			}

			dgvErosion.AutoGenerateColumns = true;
			dgvErosion.DataSource = dt;
			dgvErosion.Columns[0].Width = 70;
			dgvErosion.Columns[0].ReadOnly = true;
			dgvErosion.RowHeadersVisible = false;
			foreach (System.Windows.Forms.DataGridViewColumn col in dgvErosion.Columns)
			{
				col.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
			}
		}

		private void cbxFldERate_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (isloading)
				return;

			// A selection above 0 means a spatial erosion field is used, which can then be edited.
			m_model.TopoFlag = cbxFldERate.SelectedIndex;
			btnFldERate.Enabled = m_model.TopoFlag > 0;
		}

		private void btnFldERate_Click(object sender, System.EventArgs e)
		{
			EditField(ref m_model.SedZLJ_ERate, ref m_model.SedZLJ_ERateFlag, EFDC.Fields.FieldDataType.Erosion);
		}
		/// <summary>
		/// A field is created on first edit when none exists. The field and its file flag are
		/// written back only when the dialog returns OK.
		/// </summary>
		private void EditField(ref EFDC.Fields.EfdcField field, ref int flag, EFDC.Fields.FieldDataType type)
		{
			field = field ?? new EFDC.Fields.EfdcField(m_model, type, EFDC.Fields.FieldStorage.Data);
			field.Type = type;
			field.FileFlag = flag;

			var frm = new frmDataField(m_parent, m_model, field, type);
			Common.Utilities.SetControlCenter(this, frm);
			if (frm.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
			{
				field = frm.Field;
				flag = field.FileFlag;
			}
		}

        private void txtNSXD_TextChanged(object sender, System.EventArgs e)
        {

        }

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}
    }
}
