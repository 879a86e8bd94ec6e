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

		private void dgvCore0_CellFormatting(object sender, System.Windows.Forms.DataGridViewCellFormattingEventArgs e)
		{
		}

		private void SetZLJBed()
        {
		}

		private void cbxFldERate_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (isloading)
				return;

			// A selection above 0 means a spatial erosion field is used, which can then be edited.
			m_model.TopoFlag = cbxFldERate.SelectedIndex;
			btnFldERate.Enabled = m_model.TopoFlag > 0;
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

    }
}
