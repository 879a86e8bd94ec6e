using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Common.Enums;
using EVRALIX.Common;
using EVRALIX.Data.InputDataModels.Grid;
using EVRALIX.EFDC.Modules;

namespace EVRALIX.EE
{
	/// <summary>
	/// Dialog that applies one arithmetic operation to the selected cells for one parameter,
	/// optionally limited to a class or station and a layer. Every operation is reduced to new =
	/// old * scale + offset, so one code path serves Add, Subtract, Multiply, Divide and Assign.
	/// </summary>
	public class frmSelectOpt : Form
	{
		private Model m_model;
		private EE_Selection m_selection;
		private Form m_parent;
		private object m_parameter;
		protected Group m_group;
		protected EVRALIX.EFDC.Parameter.Parameter m_par;

		public event EventHandler OnDataUpdated;
		/// <summary>
		/// The parameter argument, when not null, must be a boxed Parameters value. It preselects
		/// both the group and the parameter.
		/// </summary>
		public frmSelectOpt(Model model, EE_Selection selection, object parameter, Form parent)
		{
			InitializeComponent();
			EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);
			m_model = model;
			m_selection = selection;
			m_parameter = parameter;
			m_parent = parent;
			BindGroup(model);
			LoadIcons();
		}

		private void LoadIcons()
		{
			EVRALIX.Common.Graphics.Icons.Bind(this, 
				(btnSubtract, "subtract"), 
				(btnMult, "operator-multiply"), 
				(btnDivide, "operator-divide"),
				(btnAssign, "operator-equals"),
				(btnAdd, "add"));
		}

		private void frm_SelectOp_Load(object sender, EventArgs e)
		{

		}

		private void BindGroup(Model model)
		{
			// The group list holds Group keys with display strings, so SelectedValue and
			// GetSelectedGroup both work with Group values.
			var conf = model.Parameters.QuantityGroupsEdiable2DH();

			cbxGroups.DataSource = new BindingSource(conf, null);
			cbxGroups.DisplayMember = "Value";
			cbxGroups.ValueMember = "Key";
			if (m_parameter != null ) 
			{
				// Setting SelectedValue raises cbxGroups_SelectedIndexChanged, which fills the
				// parameter list for that group.
				cbxGroups.SelectedValue = model.GetParameter((Parameters)m_parameter).Group;
			}
		}

		/// <summary>
		/// Builds a fixed parameter list whose entries depend on which modules are on. Bottom
		/// Active Layer is offered only on single-sigma grids, and the wind and atmosphere entries
		/// only when there is more than one series.
		/// </summary>
		public void BindParameterList(Model model)
		{
			cbxParameter.Items.Clear();

			if (model == null) return;

			cbxParameter.Items.Add(new ComboboxItem("Bottom Elevation", Parameters.BottomElevation));
			cbxParameter.Items.Add(new ComboboxItem("Bottom Roughness", Parameters.Roughness));

			if (m_model.Grid.ControlData.GridVertical.Option == VerticalGridOption.SigmaZedUserLayers)
			{
				cbxParameter.Items.Add(new ComboboxItem("Bottom Active Layer", Parameters.SGZBottom));
			}
			
			cbxParameter.Items.Add(new ComboboxItem("Initial Water Depth", Parameters.Deptho));
			cbxParameter.Items.Add(new ComboboxItem("Initial Water Surface Elevation", Parameters.WaterElevation));
			if (model.IsSalinityOn)
			{
				cbxParameter.Items.Add(new ComboboxItem("Initial Salinity", Parameters.Salinity));
			}
			if (model.IsTemperatureOn)
			{
				cbxParameter.Items.Add(new ComboboxItem("Initial Temperature", Parameters.Temperature));
			}
			if (model.TracerModule.Enabled)
			{
				cbxParameter.Items.Add(new ComboboxItem("Initial Tracer Concentration", Parameters.Dye));
			}
			if (model.IsShellfishOn)
			{
				cbxParameter.Items.Add(new ComboboxItem("Initial Shellfish Larvae", Parameters.SFL));
			}
			if (model.IsSedimentOn)
			{
				cbxParameter.Items.Add(new ComboboxItem("Initial Sediment", Parameters.SEDBEDO));
			}
			if (model.ChemFate.Enabled)
			{
                cbxParameter.Items.Add(new ComboboxItem("Initial Chemical Fate and Transport", Parameters.Toxics));
            }
			if (model.IsWaterQualityOn)
			{
				cbxParameter.Items.Add(new ComboboxItem("Initial Eutrophication", Parameters.WaterQuality));
				cbxParameter.Items.Add(new ComboboxItem("Initial RPEM", Parameters.RPEM));
				cbxParameter.Items.Add(new ComboboxItem("Initial Sediment Diagenesis", Parameters.SD));
			}
			cbxParameter.Items.Add(new ComboboxItem("Initial Hydrodynamics", Parameters.Hydrodynamics));
			if (model.WindModule.NWSER > 1)
			{
				cbxParameter.Items.Add(new ComboboxItem("Wind Sheltering Factor", Parameters.WindShelter));
				cbxParameter.Items.Add(new ComboboxItem("Wind Weighting Factor", Parameters.WindWeight));
			}
			if (model.AtmModule.NASER > 1)
			{
				cbxParameter.Items.Add(new ComboboxItem("Solar Shading Factor", Parameters.ATMSHD));
				cbxParameter.Items.Add(new ComboboxItem("Atmospheric Weighting Factor", Parameters.AtmWeight));
			}
			if (model.IsWaveOn)
			{
				cbxParameter.Items.Add(new ComboboxItem("Wave Cells", Parameters.WaveCell));
			}
			if (model.IsVegetationOn)
			{
				cbxParameter.Items.Add(new ComboboxItem("Vegetation Cells", Parameters.VegClass));
			}

			// Index 0 is selected first, so some item stays selected even when the requested
			// parameter is not in the list.
			cbxParameter.SelectedIndex = 0;
			if (m_parameter != null)
			{
				foreach (ComboboxItem var in cbxParameter.Items)
				{
					if ((Parameters)var.Value == (Parameters)m_parameter)
					{
						cbxParameter.SelectedItem = var;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Fills the class combo for parameters that have classes. Parameters not listed here leave
		/// the combo as it was.
		/// </summary>
		private void BindDataToCbxClass(EVRALIX.EFDC.Parameter.Parameter param)
		{
			switch (param.ID)
			{
				case Parameters.WaterQuality:
					BindWaterQualityClasses();
					break;

				case Parameters.SEDBEDO:
					BindConcentrationClasses(m_model.NSXD);
					break;

				case Parameters.SEDDIA:
					BindConcentrationClasses(m_model.NSED);
					break;

				case Parameters.SNDDIA:
					BindConcentrationClasses(m_model.NSND);
					break;

				case Parameters.Toxics:
					BindConcentrationClasses(m_model.ChemFate.ClassCount);
					break;

				case Parameters.Dye:
					BindConcentrationClasses(m_model.TracerModule.ClassCount);
					break;

				case Parameters.RPEM:
					BindClasses(Group.RPEM);
					break;

					case Parameters.SD:
					BindClasses(Group.SedimentDiagenesis);
					break;

				case Parameters.Hydrodynamics:
					BindClasses(Group.Hydrodynamics);
					break;
			}
		}

		private void BindClasses(Group group)
		{
			if (m_model == null || m_model.WQModule == null) return;

			cbxClass.DataSource = m_model.Parameters.GetQuatities(group, EVRALIX.EFDC.Parameter.Parameter.VIEW_2DH, false, false, false);
		}

		private void BindWaterQualityClasses()
		{
			if (m_model == null || m_model.WQModule == null) return;

			cbxClass.Items.Clear();

			for (int varId = 0; varId < m_model.WQModule.NWQV; varId++)
			{
				// Water quality variables map to consecutive Parameters IDs, so varId 0 through
				// NWQV-1 maps to IDs 1701 through 1700 + NWQV. Item values are 1-based, but
				// ModifySelection uses SelectedIndex, which is 0-based.
				var param = m_model.Parameters[(Parameters)(1701 + varId)];
				cbxClass.Items.Add(new ComboboxItem(param.Desc, varId + 1));
			}
			cbxClass.SelectedIndex = 0;
		}

		/// <summary>
		/// With a count of 3, this lists "Class 1".."Class 3" with values 1..3. A count of 0 leaves
		/// the combo empty, with nothing selected.
		/// </summary>
		private void BindConcentrationClasses(int count)
		{
			if (m_model == null) return;

			cbxClass.Items.Clear();
			for (int clsId = 0; clsId < count; clsId++)
			{
				cbxClass.Items.Add(new ComboboxItem(string.Format("Class {0}", clsId + 1), clsId + 1));
			}
			if (cbxClass.Items.Count > 0) cbxClass.SelectedIndex = 0;
		}

		/// <summary>
		/// Sets up the class and layer panels for the chosen parameter. ModifySelection reads
		/// grpClass.Enabled and grpLayer.Enabled back to decide how to index the diagenesis arrays,
		/// so the two must stay in step.
		/// </summary>
		private void cbxParameter_SelectedIndexChanged(object sender, EventArgs e)
		{
			m_par = this.GetSelectedParameter();
			if (m_par == null) return;

			// These labels are reset on every change because the wind and atmosphere cases rename
			// them to "Station".
			grpClass.Text = "Class to Modify";
			rdbAllClasses.Text = "All Classes";
			rdbOneClass.Text = "Specify Class:";
			switch (m_par.ID)
			{
				case Parameters.BottomElevation:
					{
						grpClass.Enabled = false;
						grpLayer.Enabled = false;
						break;
					}
				case Parameters.Bed_WetDensity:
				case Parameters.Bed_Porosity:
				case Parameters.Bed_Thick:
				case Parameters.Bed_Toxics:
					{
						// Bed parameters are indexed by bed layers (KB), while water-column
						// parameters use KC.
						nudLayer.Maximum = m_model.KB;
						grpClass.Enabled = false;
						grpLayer.Enabled = true;
						break;
					}
				case Parameters.Deptho:
				case Parameters.WaterElevation:
				case Parameters.VelVec:
				case Parameters.Roughness:
					{
						grpClass.Enabled = false;
						grpLayer.Enabled = false;
						break;
					}
				case Parameters.WindWeight:
				case Parameters.AtmWeight:
					{
						grpClass.Text = "Station to Modify";
						rdbAllClasses.Text = "All Stations";
						rdbOneClass.Text = "Specify Station:";
						grpClass.Enabled = true;
						grpLayer.Enabled = false;
						break;
					}
				case Parameters.WindShelter:
				case Parameters.ATMSHD:
				case Parameters.WaveCell:
				case Parameters.VegClass:
					{
						grpClass.Enabled = false;
						grpLayer.Enabled = false;
						break;
					}
				case Parameters.Salinity:
				case Parameters.Temperature:
				case Parameters.SFL:
					{
						nudLayer.Maximum = m_model.Grid.KC;
						grpClass.Enabled = false;
						grpLayer.Enabled = true;
						break;
					}
				case Parameters.Dye:
				case Parameters.SEDBEDO:
				case Parameters.SEDDIA:
				case Parameters.SNDDIA:
				case Parameters.Toxics:
					{
						nudLayer.Maximum = m_model.Grid.KC;
						this.BindDataToCbxClass(m_par);
						grpClass.Enabled = true;
						grpLayer.Enabled = true;
						break;
					}
				// These are range patterns over the enum order, so new IDs inserted inside either
				// range fall into this case.
				case >= Parameters.WaterQuality and <= Parameters.WQ_COD:
				case >= Parameters.WQ_DOX and <= Parameters.WQ_CO2:
#if OTHER_VERSION // quantities of another version, which the built Parameters (and the model) do not hold
				case Parameters.PM_RPEM_WQ:
#endif
				case Parameters.WQ_Zoo:
					{
						grpClass.Enabled = false;
						grpLayer.Enabled = true;
						nudLayer.Maximum = m_model.Grid.KC;
						break;
					}
				case Parameters.RP_Shoot:
				case Parameters.RP_Root:
				case Parameters.RP_Epiphyte:
				case Parameters.RP_Detritus:
					{
						grpClass.Enabled = false;
						grpLayer.Enabled = false;
						break;
					}
				case Parameters.BackgroundEddyViscosity:
				case Parameters.SmagorinskyCoefficient:
				case Parameters.AVO:
				case Parameters.AVB:
#if OTHER_VERSION // quantities of another version, which the built Parameters (and the model) do not hold
				case Parameters.PM_HMX:
				case Parameters.PM_HMN:
#endif
				case Parameters.AHO_MF:
					{
						grpClass.Enabled = false;
						grpLayer.Enabled = false;
						break;
					}
				case Parameters.SD_SMPON:
                case Parameters.SD_SMPOP:
                case Parameters.SD_SMPOC:
                case Parameters.SD_SMDFN:
				case Parameters.SD_SMDFP:
				case Parameters.SD_SMDFC:
					{
						grpClass.Enabled = true;
						grpLayer.Enabled = false;
						cbxClass.Items.Clear();
						// Three G-classes. ModifySelection adds the selected index to PosIC to
						// reach the matching slot.
						for (int varId = 0; varId < 3; varId++)
						{
							cbxClass.Items.Add(string.Format("G-Class {0}", varId + 1));
						}
						cbxClass.SelectedIndex = 0;
                        break;
					}
				case Parameters.SD_SM_NH4:
				case Parameters.SD_SM_NO3:
				case Parameters.SD_SM_PO4:
				case Parameters.SD_SM_H2S:
				case Parameters.SD_SM_SI:
					{
						grpClass.Enabled = false;
						grpLayer.Enabled = true;
						// Diagenesis pore-water values have two layers, stored at PosIC and PosIC
						// + 1.
						nudLayer.Maximum = 2;
						break;
					}
				case Parameters.SD_SM_SOD:
                    grpClass.Enabled = true;
                    grpLayer.Enabled = false;
                    cbxClass.Items.Clear();
                    cbxClass.Items.Add(string.Format("C Only", new object[] { }));
                    cbxClass.Items.Add(string.Format("N Only", new object[] { }));
                    cbxClass.SelectedIndex = 0;
                    break;
                case Parameters.SD_SMBST:
                case Parameters.SD_SMT:
#if OTHER_VERSION // quantities of another version, which the built Parameters (and the model) do not hold
                case Parameters.PM_DINHS:
#endif
                case Parameters.SD_SMPSI:
                case Parameters.SD_SMNSOD:
#if OTHER_VERSION // quantities of another version, which the built Parameters (and the model) do not hold
                case Parameters.PM_POPG:
                case Parameters.PM_RHFA:
#endif
                case Parameters.SD_SMCSOD:

                    grpClass.Enabled = false;
                    grpLayer.Enabled = false;
                    break;

            }
		}

		/// <summary>
		/// Add, Subtract and Assign use 0 when the text does not parse, because float.TryParse sets
		/// its out value to 0 on failure.
		/// </summary>
		private void btnAdd_Click(object sender, EventArgs e)
		{
			if (cbxParameter.SelectedItem == null || m_selection == null) return;

			float value = 0;
			float.TryParse(txtValue.Text, out value);
			this.ModifySelection(1, value);
            this.OnDataUpdated?.Invoke(sender, e);
        }

		private void btnSubtract_Click(object sender, EventArgs e)
		{
			if (cbxParameter.SelectedItem == null || m_selection == null) return;

			float value = 0;
			float.TryParse(txtValue.Text, out value);
			// Subtract is addition with a negated offset: old 8 minus 3 gives 8 * 1 + (-3) = 5.
			this.ModifySelection(1, -value);
            this.OnDataUpdated?.Invoke(sender, e);
        }

		private void btnMult_Click(object sender, EventArgs e)
		{
			if (cbxParameter.SelectedItem == null || m_selection == null) return;

			float value = 1;
			// Multiply and Divide fall back to 1 on a parse failure, so the data is left
			// unchanged.
			if (!float.TryParse(txtValue.Text, out value)) value = 1;
			this.ModifySelection(value, 0);
            this.OnDataUpdated?.Invoke(sender, e);
        }

		private void btnDivide_Click(object sender, EventArgs e)
		{
			if (cbxParameter.SelectedItem == null || m_selection == null) return;

			float value = 1;
			if (!float.TryParse(txtValue.Text, out value) || value == 0) value = 1;
			// Divide becomes multiplication by the reciprocal: dividing by 4 gives scale 0.25, so
			// 8 becomes 2.
			this.ModifySelection(1f/value, 0);
            this.OnDataUpdated?.Invoke(sender, e);
        }

		private void btnAssign_Click(object sender, EventArgs e)
		{
			if (cbxParameter.SelectedItem == null || m_selection == null) return;

			float value = 0;
			float.TryParse(txtValue.Text, out value);
			// Only Assign checks the typed value against the parameter range before writing. The
			// other operations rely on ValueInRange clamping inside UpdateIC.
			if (!this.m_par.IsRangeValid(value)) return;

			// Assign is scale 0 with offset equal to the value: 8 * 0 + 5 = 5.
			this.ModifySelection(0, value);

			// Sediment beds are rebuilt only after Assign, and only for the sediment bed group.
			if (this.m_group == Group.SedimentBed && m_model.IsSedimentOn)
			{
				m_model.SedimentBed.UpdateSedimentBeds();
			}

            this.OnDataUpdated?.Invoke(sender, e);
        }

		private bool IsRangeValid(float value)
		{
			Parameters param = ((Parameters)((ComboboxItem)cbxParameter.SelectedItem).Value);
			return this.m_model.GetParameter(param).IsRangeValid(value, true);
		}

		/// <summary>
		/// Applies old * scale + offset to the current parameter over the selection, then refreshes
		/// the open views. Values kept on Cell objects are written directly, without the
		/// ValueInRange clamp.
		/// </summary>
		private void ModifySelection(float scale, float offset)
		{
			if (cbxParameter.SelectedItem == null || m_selection == null) return;

			int clsId;
			int lyrId;
			Cell cell;

			// The layer spinner is 1-based and the arrays are 0-based, so layer 1 maps to index 0.
			lyrId = (int)nudLayer.Value - 1;
			clsId = cbxClass.SelectedIndex;
			SedimentModule st = m_model.SedimentModule;

            float[][][] IC;
            float[][][] IC2;
            float[][][] IC3;

            switch (this.m_par.ID)
			{
				case Parameters.BottomElevation:
					{
						foreach (object obj in m_selection)
						{
							if (obj is Cell)
							{
								cell = (Cell)obj;
								// The bottom elevation changes while depth is passed through
								// unchanged, so the water surface moves with the bottom.
								cell.UpdateBottomDepth(cell.BELV * scale + offset, cell.Depth, m_model.HOFF);
							}
						}
						break;
					}

				case Parameters.SGZBottom:
					{
                        foreach (object obj in m_selection)
						{
							if (obj is Cell)
							{
								cell = (Cell)obj;
								// Scale and offset are each cast to int before use, which drops
								// fractions. For example, a factor of 2.7 acts as 2.
								cell.KL = cell.KL * (int)scale + (int)offset;
                                if (m_model.Grid.ControlData.GridVertical.Option <= VerticalGridOption.SigmaZedUserLayers)
								{
									// After KL changes, the layer sizes are rebuilt for KC layers
									// on vertical options up to SingleSigma.
									cell.SetSGZ(m_model.Grid.KC);
								}
							}
						}
						break;
					}
				case Parameters.Roughness:
					{
                        foreach (object obj in m_selection)
						{
							if (obj is Cell)
							{
								cell = (Cell)obj;
								cell.Rough = cell.Rough * scale + offset;
							}
						}
						break;
					}
				case Parameters.WaterElevation:
					{
                        foreach (object obj in m_selection)
						{
							if (obj is Cell)
							{
								cell = (Cell)obj;
								// Works on the surface elevation, then derives the new depth with
								// the bottom fixed. With BELV -3 and depth 5, the surface is 2.
								// Adding 1 gives a surface of 3 and a depth of 6.
								float depth = cell.BELV + cell.Depth;
								depth = depth * scale + offset;
								cell.UpdateBottomDepth(cell.BELV, depth - cell.BELV, m_model.HOFF);
							}
						}
						break;
					}

				case Parameters.Deptho:
					{
                        foreach (object obj in m_selection)
						{
							if (obj is Cell)
							{
								cell = (Cell)obj;
								// Depth is updated on the cell first and then passed back so that
								// dependent values are recomputed against the same bottom.
								cell.Depth = cell.Depth * scale + offset;
								cell.UpdateBottomDepth(cell.BELV, cell.Depth, m_model.HOFF);
							}
						}
						break;
					}
				case Parameters.WindShelter:
					{
						this.UpdateIC(m_model.WindModule.Sheltering, scale, offset);
						break;
					}
				case Parameters.WindWeight:
					{
						DialogService.Show("Not implemented yet!");
						break;
					}
				case Parameters.ATMSHD:
					{
						this.UpdateIC(m_model.AtmModule.PShade, scale, offset);
						break;
					}
				case Parameters.AtmWeight:
					{
						DialogService.Show("Not implemented yet!");
						break;
					}
				case Parameters.WaveCell:
					{
                        foreach (object obj in m_selection)
						{
							if (obj is Cell)
							{
								cell = (Cell)obj;
							}
						}
						break;
					}
				case Parameters.VegClass:
					{
                        foreach (object obj in m_selection)
						{
							if (obj is Cell)
							{
								cell = (Cell)obj;
								cell.Veg = (int)(cell.Veg * scale + offset);
							}
						}
						break;
					}
#if OTHER_VERSION // quantities of another version, which the built Parameters (and the model) do not hold
                case Parameters.UI_EFDC4_EXTV:
                    {
                        foreach (object ob in m_selection)
                        {
                            if (ob is Cell)
                            {
                                cell = (Cell)ob;
                                cell.Rough = cell.Rough * scale + offset;

                            }
                        }
                        break;
                    }
#endif

                case Parameters.SmagorinskyCoefficient:
                    {
                        var ahod = m_model.HydroModule.ControlData.Turbulence.Horizontal.Smagorinsky;
                        // When the value does not vary in space, the single constant is edited and
                        // the selection is ignored.
                        if (ahod.SpatiallyVary == 0)
                        {
                            ahod.Constant = ahod.Constant * scale + offset;
                        }
                        else
                        {
                            foreach (object ob in m_selection)
                            {
                                if (ob is Cell)
                                {
                                    cell = (Cell)ob;
                                    // Cell IDs are 1-based while the maps are 0-based. Only cells
                                    // that pass isHMD are touched.
                                    int cid = cell.ID - 1;
                                    if (m_model.HydroModule.isHMD(cid))
                                    {
                                        m_model.HydroModule.MapAHD[cid] = m_model.HydroModule.MapAHD[cid] * scale + offset;
                                    }
                                }
                            }
                        }
                        break;
                    }
                case Parameters.BackgroundEddyViscosity:
                    {
                        var ahod = m_model.HydroModule.ControlData.Turbulence.Horizontal.Smagorinsky;
                        var ahob = m_model.HydroModule.ControlData.Turbulence.Horizontal.Background;
                        if (ahod.SpatiallyVary == 0)
                        {
                            // Edits whichever background term is active: the multiplier when it is
                            // positive, otherwise the constant. The maps are then rebuilt from it.
                            if (ahob.Multiplier > 0)
                            {
                                ahob.Multiplier = ahob.Multiplier * scale + offset;
                            }
                            else
                            {
                                ahob.Constant = ahob.Constant * scale + offset;
                            }
                            m_model.HydroModule.RebuildBackgroundAHOMaps();
                        }
                        else
                        {
                            foreach (object ob in m_selection)
                            {
                                if (ob is Cell)
                                {
                                    cell = (Cell)ob;
                                    int cid = cell.ID - 1;
                                    if (m_model.HydroModule.isHMD(cid))
                                    {
                                        m_model.HydroModule.SetAHO(cell, m_model.HydroModule.MapAHO[cid] * scale + offset);

                                    }
                                }
                            }
                        }
                        break;
                    }
                case Parameters.AHO_MF:
                    {
                        var ahod = m_model.HydroModule.ControlData.Turbulence.Horizontal.Smagorinsky;
                        var ahob = m_model.HydroModule.ControlData.Turbulence.Horizontal.Background;
                        if (ahod.SpatiallyVary == 0)
                        {
                            // A positive multiplier zeroes the constant, so only one background
                            // term is ever active after this edit.
                            ahob.Multiplier = ahob.Multiplier * scale + offset;
                            if (ahob.Multiplier > 0)
                            {
                                ahob.Constant = 0;
                            }
                            m_model.HydroModule.RebuildBackgroundAHOMaps();
                        }
                        else
                        {
                            foreach (object ob in m_selection)
                            {
                                if (ob is Cell)
                                {
                                    cell = (Cell)ob;
                                    int cid = cell.ID - 1;
                                    if (m_model.HydroModule.isHMD(cid))
                                    {
                                        m_model.HydroModule.SetAHOMultiplier(cell,
                                            m_model.HydroModule.AHOMF[cid] * scale + offset);

                                    }
                                }
                            }

                        }
                        break;
                    }

                case Parameters.AVB:
                    {
                        var bg = m_model.HydroModule.ControlData.Turbulence.Vertical.Background;
                        if (bg.SpatiallyVary == 0)
                        {
                            bg.ConstantDiffusivity = bg.ConstantDiffusivity * scale + offset;
                        }
                        else
                        {
                            foreach (object ob in m_selection)
                            {
                                if (ob is Cell)
                                {
                                    cell = (Cell)ob;
                                    int cid = cell.ID - 1;
                                    m_model.HydroModule.MapABO[cid] = m_model.HydroModule.MapABO[cid] * scale + offset;
                                }
                            }
                        }
                        break;
                    }

                case Parameters.AVO:
                    {
                        var bg = m_model.HydroModule.ControlData.Turbulence.Vertical.Background;
                        if (bg.SpatiallyVary == 0)
                        {
                            bg.ConstantViscosity = bg.ConstantViscosity * scale + offset;
                        }
                        else
                        {
                            foreach (object ob in m_selection)
                            {
                                if (ob is Cell)
                                {
                                    cell = (Cell)ob;
                                    int cid = cell.ID - 1;
                                    m_model.HydroModule.MapAVO[cid] = m_model.HydroModule.MapAVO[cid] * scale + offset;
                                }
                            }
                        }
                        break;
                    }
                case Parameters.Salinity:
					{
						this.UpdateIC(m_model.SaltModule.IC[0], m_model.Grid.KC, lyrId, scale, offset);
						// TransportOption is set to 1 whenever initial salinity is edited. The
						// same applies to temperature, tracer and shellfish below.
						m_model.SaltModule.ControlData.TransportOption = 1;
						break;
					}

				case Parameters.Temperature:
					{
						this.UpdateIC(m_model.TempModule.IC[0], m_model.Grid.KC, lyrId, scale, offset);
						m_model.TempModule.ControlData.TransportOption = 1;
						break;
					}

				case Parameters.Dye:
					{
						IC3 = m_model.TracerModule.IC;
						// The tracer array is edited in place and then handed back through SetIC.
						this.UpdateIC(IC3, m_model.TracerModule.ClassCount, m_model.Grid.KC, clsId, lyrId, scale, offset);
						m_model.TracerModule.SetIC(IC3);
						m_model.TracerModule.ControlData.TransportOption = 1;
						break;
					}
				case Parameters.SFL:
					{
						this.UpdateIC(m_model.SFLModule.IC[0], m_model.Grid.KC, lyrId, scale, offset);
						m_model.SFLModule.ControlData.TransportOption = 1;
						break;
					}

				case Parameters.SEDBEDO:
					{
						this.UpdateIC(st.IC, m_model.NSXD, m_model.Grid.KC, clsId, lyrId, scale, offset);
						break;
					}
				case Parameters.SEDDIA:
					{
						// Sediment classes share one array in st.IC. The first NSED entries are
						// copied by reference, so edits write through to st.IC.
						IC = new float[m_model.NSED][][];
						for (int clsId2 = 0; clsId2 < m_model.NSED; clsId2++)
						{
							IC[clsId2] = st.IC[clsId2];
						}
						this.UpdateIC(IC, m_model.NSED, m_model.Grid.KC, clsId, lyrId, scale, offset);
						break;
					}
				case Parameters.SNDDIA:
					{
						IC2 = new float[m_model.NSND][][];
						for (int clsId3 = 0; clsId3 < m_model.NSND; clsId3++)
						{
							// The next NSND classes follow the first NSED. With NSED 2 and NSND 3,
							// they are st.IC[2] through st.IC[4].
							IC2[clsId3] = st.IC[m_model.NSED + clsId3];
						}
						this.UpdateIC(IC2, m_model.NSND, m_model.Grid.KC, clsId, lyrId, scale, offset);
						break;
					}

				case Parameters.WQ_CHC:
					{
						this.UpdateIC(m_model.WQModule.IC[0], m_model.Grid.KC, lyrId, scale, offset);
						break;
					}
				case Parameters.WQ_CHD:
					{
						this.UpdateIC(m_model.WQModule.IC[1], m_model.Grid.KC, lyrId, scale, offset);
						break;
					}
				case Parameters.WQ_CHG:
					{
						this.UpdateIC(m_model.WQModule.IC[2], m_model.Grid.KC, lyrId, scale, offset);
						break;
					}
				case Parameters.WQ_ROC:
					{
						this.UpdateIC(m_model.WQModule.IC[3], m_model.Grid.KC, lyrId, scale, offset);
						break;
					}
				case Parameters.WQ_LOC:
					{
						this.UpdateIC(m_model.WQModule.IC[4], m_model.Grid.KC, lyrId, scale, offset);
						break;
					}
				case Parameters.WQ_DOC:
					{
						this.UpdateIC(m_model.WQModule.IC[5], m_model.Grid.KC, lyrId, scale, offset);
						break;
					}
				case Parameters.WQ_ROP:
					{
						this.UpdateIC(m_model.WQModule.IC[6], m_model.Grid.KC, lyrId, scale, offset);
						break;
					}
				case Parameters.WQ_LOP:
					{
						this.UpdateIC(m_model.WQModule.IC[7], m_model.Grid.KC, lyrId, scale, offset);
						break;
					}
				case Parameters.WQ_DOP:
					{
						this.UpdateIC(m_model.WQModule.IC[8], m_model.Grid.KC, lyrId, scale, offset);
						break;
					}
				case Parameters.WQ_P4D:
					{
						this.UpdateIC(m_model.WQModule.IC[9], m_model.Grid.KC, lyrId, scale, offset);
						break;
					}
				case Parameters.WQ_RON:
					{
						this.UpdateIC(m_model.WQModule.IC[10], m_model.Grid.KC, lyrId, scale, offset);
						break;
					}
				case Parameters.WQ_LON:
					{
						this.UpdateIC(m_model.WQModule.IC[11], m_model.Grid.KC, lyrId, scale, offset);
						break;
					}
				case Parameters.WQ_DON:
					{
						this.UpdateIC(m_model.WQModule.IC[12], m_model.Grid.KC, lyrId, scale, offset);
						break;
					}
				case Parameters.WQ_NHX:
					{
						this.UpdateIC(m_model.WQModule.IC[13], m_model.Grid.KC, lyrId, scale, offset);
						break;
					}
				case Parameters.WQ_NOX:
					{
						this.UpdateIC(m_model.WQModule.IC[14], m_model.Grid.KC, lyrId, scale, offset);
						break;
					}
				case Parameters.WQ_SUU:
					{
						this.UpdateIC(m_model.WQModule.IC[15], m_model.Grid.KC, lyrId, scale, offset);
						break;
					}
				case Parameters.WQ_SAA:
					{
						this.UpdateIC(m_model.WQModule.IC[16], m_model.Grid.KC, lyrId, scale, offset);
						break;
					}
				case Parameters.WQ_COD:
					{
						this.UpdateIC(m_model.WQModule.IC[17], m_model.Grid.KC, lyrId, scale, offset);
						break;
					}
				case Parameters.WQ_DOX:
					{
						this.UpdateIC(m_model.WQModule.IC[18], m_model.Grid.KC, lyrId, scale, offset);
						break;
					}
				case Parameters.RP_Shoot:
					{
						this.UpdateIC(m_model.WQModule.SubModules.RPEM.RP_Shoot, scale, offset);
						break;
					}
				case Parameters.RP_Root:
					{
						this.UpdateIC(m_model.WQModule.SubModules.RPEM.RP_Root, scale, offset);
						break;
					}
				case Parameters.RP_Epiphyte:
					{
						this.UpdateIC(m_model.WQModule.SubModules.RPEM.RP_Epiphyte, scale, offset);
						break;
					}
				case Parameters.RP_Detritus:
					{
						this.UpdateIC(m_model.WQModule.SubModules.RPEM.RP_Detritus, scale, offset);
						break;
					}
                case Parameters.SD_SMPON:
                case Parameters.SD_SMPOP:
                case Parameters.SD_SMPOC:
                case Parameters.SD_SM_NH4:
                case Parameters.SD_SM_NO3:
                case Parameters.SD_SM_PO4:
                case Parameters.SD_SM_H2S:
                case Parameters.SD_SM_SI:
                case Parameters.SD_SMBST:
                case Parameters.SD_SMT:
                case Parameters.SD_SM_SOD:
                case Parameters.SD_SMDFN:
                case Parameters.SD_SMDFP:
                case Parameters.SD_SMDFC:
#if OTHER_VERSION // quantities of another version, which the built Parameters (and the model) do not hold
                case Parameters.PM_DINHS:
#endif
                case Parameters.SD_SMPSI:
                case Parameters.SD_SMNSOD:
#if OTHER_VERSION // quantities of another version, which the built Parameters (and the model) do not hold
                case Parameters.PM_POPG:
                case Parameters.PM_RHFA:
#endif
                case Parameters.SD_SMCSOD:
                    {
                        int indIC = 0;
                        // Parameters that are not SedimentDiagenesis use slot 0. Otherwise PosIC
                        // is the first of the consecutive slots for this parameter.
                        if (m_par is SedimentDiagenesis)
                        {
                            indIC = (m_par as SedimentDiagenesis).PosIC;
                        }
                        foreach (object cob in m_selection)
                        {
                            if (cob is Cell)
                            {
                                int cid = ((Cell)cob).ID - 1;
                                // The panel states set in cbxParameter_SelectedIndexChanged choose
                                // the layout. With neither panel, there is one slot. With layers
                                // only, there are two slots, indIC and indIC + 1. With classes,
                                // there are three slots, indIC to indIC + 2.
                                if (!grpLayer.Enabled && !grpClass.Enabled)
                                {
                                    m_model.WQModule.SubModules.SD.SD[indIC][cid][0] =
                                        m_model.WQModule.SubModules.SD.SD[indIC][cid][0] * scale + offset;
                                }
                                else if (grpLayer.Enabled && !grpClass.Enabled)
                                {
                                    if (rdbAllLayers.Checked)
                                    {
                                        m_model.WQModule.SubModules.SD.SD[indIC][cid][0] =
                                       m_model.WQModule.SubModules.SD.SD[indIC][cid][0] * scale + offset;
                                        m_model.WQModule.SubModules.SD.SD[indIC + 1][cid][0] =
      m_model.WQModule.SubModules.SD.SD[indIC + 1][cid][0] * scale + offset;
                                    }
                                    else
                                    {
                                        // Any layer choice other than All Layers uses the spinner
                                        // here, including Bottom Layer.
                                        lyrId = (int)nudLayer.Value - 1;
                                        m_model.WQModule.SubModules.SD.SD[indIC + lyrId][cid][0] =
                                            m_model.WQModule.SubModules.SD.SD[indIC + lyrId][cid][0] * scale + offset;
                                    }
                                }
                                else if (grpClass.Enabled)
                                {
                                    if (rdbAllClasses.Checked)
                                    {
                                        for (int i = 0; i < cbxClass.Items.Count; i++)
                                        {
                                            m_model.WQModule.SubModules.SD.SD[indIC + i][cid][0] =
                                        m_model.WQModule.SubModules.SD.SD[indIC + i][cid][0] * scale + offset;
                                        }
                                    }
                                    else
                                    {
                                        m_model.WQModule.SubModules.SD.SD[indIC + clsId][cid][0] =
                                       m_model.WQModule.SubModules.SD.SD[indIC + clsId][cid][0] * scale + offset;
                                    }
                                }
                            }
                        }
                        break;
                    }
                        
                case Parameters.SD_Zone:
                    {
                        this.UpdateIC(m_model.WQModule.SubModules.SD.WQSedZn, scale, offset);
                        break;
                    }     
                case Parameters.Toxics:
					{
						this.UpdateIC(m_model.ChemFate.ICWater, m_model.ChemFate.ClassCount, m_model.Grid.KC, clsId, lyrId, scale, offset);
						break;
					}
				case Parameters.Bed_Toxics:
					{
						this.UpdateIC(m_model.ChemFate.ICBed, m_model.ChemFate.ClassCount, m_model.KB, clsId, lyrId, scale, offset);
						break;
					}
				case Parameters.SED:
					{
						this.UpdateIC(m_model.SedimentModule.TopLayerIC, scale, offset);
						break;
					}
				case Parameters.Bed_Thick:
					{
						this.UpdateIC(m_model.SedimentModule.ThicknessIC, m_model.KB, lyrId, scale, offset);
						break;
					}
                case Parameters.Bed_Porosity:
                    {
                        this.UpdateIC(m_model.SedimentModule.PorosityIC, m_model.KB, lyrId, scale, offset);
                        break;
                    }
                case Parameters.Bed_WetDensity:
                    {
                        this.UpdateIC(m_model.SedimentModule.WetDensityIC, m_model.KB, lyrId, scale, offset);
                        break;
                    }
				case Parameters.Bed_Map:
					{
						this.UpdateIC(m_model.SedimentBed.BedMap, scale, offset);
						break;
					}
				case Parameters.Bed_CoreZone:
					{
						this.UpdateIC(m_model.SedimentModule.SedZLJ.LCORENO, scale, offset);
						break;
					}
                case Parameters.Thermal_Thick:
                    {
                        this.UpdateIC(m_model.AtmModule.TBedThk, scale, offset);
                        break;
                    }


            }

			// Runs after every branch, including branches that change nothing.
			Redraw();
		}



		/// <summary>
		/// Class, cell, layer array. The radio buttons pick all or one class and all, one or the
		/// bottom layer, and every result is clamped by ValueInRange. If no layer button is
		/// checked, nothing is written.
		/// </summary>
		private void UpdateIC(float[][][] IC, int nClass, int nLayer, int clsId, int lyrId, float scale, float offset)
		{
			int cellId;
			float value;
			int ii;
			int jj;

			foreach (object ob in m_selection)
			{
				Cell cell;
				cell = ob as Cell;
				if (cell != null)
				{
					cellId = cell.ID - 1;
					// clsId is the combo's 0-based index. The class combo is filled so that index
					// N-1 is class N.
					if (rdbAllClasses.Checked) //all Classes
					{
						if (rdbAllLayers.Checked) //all layers
						{
							for (ii = 0; ii < nClass; ii++)
							{
								for (jj = 0; jj < nLayer; jj++)
								{
									value = IC[ii][cellId][jj] * scale + offset;
									IC[ii][cellId][jj] = this.m_par.ValueInRange(value);
								}
							}
						}
						else if (rdbOneLayer.Checked) //one layer
						{
							for (ii = 0; ii < nClass; ii++)
							{
								value = IC[ii][cellId][lyrId] * scale + offset;
								IC[ii][cellId][lyrId] = this.m_par.ValueInRange(value);
							}
						}
						else if (rdbBottomLayer.Checked) //bottom layer
						{
							for (ii = 0; ii < nClass; ii++)
							{
								// KL is the cell's 1-based bottom active layer, so the bottom
								// layer is at index KL - 1.
								value = IC[ii][cellId][cell.KL - 1] * scale + offset;
								IC[ii][cellId][cell.KL - 1] = this.m_par.ValueInRange(value);
							}
						}
					}
					else //one class
					{
						if (rdbAllLayers.Checked) //allLayers
						{
							for (jj = 0; jj < nLayer; jj++)
							{
								value = IC[clsId][cellId][jj] * scale + offset;
								IC[clsId][cellId][jj] = this.m_par.ValueInRange(value);
							}
						}
						else if (rdbOneLayer.Checked) //one layer
						{
							value = IC[clsId][cellId][lyrId] * scale + offset;
							IC[clsId][cellId][lyrId] = this.m_par.ValueInRange(value);
						}
						else if (rdbBottomLayer.Checked) //bottom layer
						{
							value = IC[clsId][cellId][cell.KL - 1] * scale + offset;
							IC[clsId][cellId][cell.KL - 1] = this.m_par.ValueInRange(value);
						}
					}
				}
			}
		}

		/// <summary>
		/// Cell, layer array, with the same layer rules as the class overload but no class
		/// dimension.
		/// </summary>
		private void UpdateIC(float[][] IC, int nLayer, int lyrId, float scale, float offset)
		{
			int cellId;
			float value;
			int ii;

			foreach (object ob in m_selection)
			{
				Cell cell;
				cell = ob as Cell;
				if (cell != null)
				{
					cellId = cell.ID - 1;
					if (rdbAllLayers.Checked) //allLayers
					{
						for (ii = 0; ii < nLayer; ii++)
						{
							value = IC[cellId][ii] * scale + offset;
							IC[cellId][ii] = this.m_par.ValueInRange(value);
						}
					}
					else if (rdbOneLayer.Checked) //one layer
					{
						value = IC[cellId][lyrId] * scale + offset;
						IC[cellId][lyrId] = this.m_par.ValueInRange(value);
					}
					else if (rdbBottomLayer.Checked) //bottom layer
					{
						value = IC[cellId][cell.KL - 1] * scale + offset;
						IC[cellId][cell.KL - 1] = this.m_par.ValueInRange(value);
					}
				}
			}
		}

		/// <summary>
		/// One value per cell, indexed by cell.ID - 1, clamped by ValueInRange.
		/// </summary>
		private void UpdateIC(float[] IC, float scale, float offset)
		{
			int cellId;
			float value;

			foreach (object ob in m_selection)
			{
				Cell cell;
				if (ob is Cell)
				{
					cell = (Cell)ob;
					cellId = cell.ID - 1;

					value = IC[cellId] * scale + offset;
					IC[cellId] = this.m_par.ValueInRange(value);
				}
			}
		}

		private void UpdateIC(int[] IC, float scale, float offset)
		{
			int cellId;
			float value;

			foreach (object ob in m_selection)
			{
				Cell cell;
				if (ob is Cell)
				{
					cell = (Cell)ob;
					cellId = cell.ID - 1;
					value = IC[cellId] * scale + offset;
					// The clamped value is truncated toward zero when stored, so 2.9 becomes 2 and
					// -2.9 becomes -2.
					IC[cellId] = (int)this.m_par.ValueInRange(value);
				}
			}
		}


		/// <summary>
		/// Only MDI children of frmMain are refreshed. Each 2D or 3D view is pushed back to the
		/// run's base date so it redraws from the edited inputs.
		/// </summary>
		private void Redraw()
		{
			if (m_parent is frmMain)
			{
				foreach (Form frm in ((frmMain)m_parent).MdiChildren)
				{
					if (frm is frmView2D)
					{
						EVRALIX.Data.InputDataModels.RunControl.Timing t = m_model.JsonInputData.RunControl.Timing;
						(frm as frmView2D).UpdateTime(true, t.BaseDate, false);
					}
					else if (frm is frmView3D)
					{
						EVRALIX.Data.InputDataModels.RunControl.Timing t = m_model.JsonInputData.RunControl.Timing;
						(frm as frmView3D).UpdateTime(true, t.BaseDate, false);
					}
				}
			}
		}


		private void btnCancel_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private EVRALIX.Common.Enums.Group GetSelectedGroup()
		{
			return ((KeyValuePair<EVRALIX.Common.Enums.Group, string>)cbxGroups.SelectedItem).Key;
		}
		

		private void cbxGroups_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cbxGroups.SelectedItem != null)
			{
				this.Cursor = Cursors.WaitCursor;
				m_group = this.GetSelectedGroup();
				// The output group takes its list from the results arrays. GetSelectedParameter
				// then always returns PM_VECTOR for this group.
				if (m_group == Group.EFDCArrays)
				{
					cbxParameter.DataSource = m_model.Results.OutputArray.ListArray;
				}
				else if (m_group == Group.WaterQuality)
				{
					var list = m_model.Parameters.GetQuatities(m_group, EVRALIX.EFDC.Parameter.Parameter.VIEW_2DH, false, false, true);
					cbxParameter.DataSource = list;
					// The eutrophication group opens on DOC rather than the first entry.
					cbxParameter.SelectedIndex = list.FindIndex(a => a.ID == Parameters.WQ_SUU);
				}
				else
				{
					var list = m_model.Parameters.GetQuatities(m_group, EVRALIX.EFDC.Parameter.Parameter.VIEW_2DH, false, false, true);
					cbxParameter.DataSource = list;
					// This is called directly so the class and layer panels match the first
					// parameter of the new list.
					cbxParameter_SelectedIndexChanged(sender, e);
				}

				if (m_parameter != null)
				{
					// The preselection is applied again after every group change, since a new
					// DataSource resets the selection.
					cbxParameter.SelectedItem = m_model.GetParameter((EVRALIX.Common.Enums.Parameters)m_parameter);
				}

				// This runs last so that m_par matches the final selection after the preselection.
				m_par = this.GetSelectedParameter();
				this.Cursor = Cursors.Default;
			}
			else
			{
				cbxParameter.DataSource = null;
			}
		}

		private EVRALIX.EFDC.Parameter.Parameter GetSelectedParameter()
		{
			if (m_group != Group.EFDCArrays)
			{
				return (EVRALIX.EFDC.Parameter.Parameter)cbxParameter.SelectedItem;
			}
			else
			{
				return m_model.GetParameter(Parameters.EFDCArrays);
			}
		}

		private void rdbOneLayer_CheckedChanged(object sender, EventArgs e)
		{
			// All three layer buttons share this handler, so the spinner is enabled only while
			// Specific Layer is checked.
			nudLayer.Enabled = rdbOneLayer.Checked;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
            this.cbxParameter = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.grpClass = new System.Windows.Forms.GroupBox();
            this.cbxClass = new System.Windows.Forms.ComboBox();
            this.rdbOneClass = new System.Windows.Forms.RadioButton();
            this.rdbAllClasses = new System.Windows.Forms.RadioButton();
            this.grpLayer = new System.Windows.Forms.GroupBox();
            this.rdbBottomLayer = new System.Windows.Forms.RadioButton();
            this.nudLayer = new System.Windows.Forms.NumericUpDown();
            this.rdbOneLayer = new System.Windows.Forms.RadioButton();
            this.rdbAllLayers = new System.Windows.Forms.RadioButton();
            this.txtValue = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnAssign = new System.Windows.Forms.Button();
            this.btnDivide = new System.Windows.Forms.Button();
            this.btnMult = new System.Windows.Forms.Button();
            this.btnSubtract = new System.Windows.Forms.Button();
            this.btnAdd = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.cbxGroups = new System.Windows.Forms.ComboBox();
            this.grpClass.SuspendLayout();
            this.grpLayer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLayer)).BeginInit();
            this.SuspendLayout();
            // 
            // cbxParameter
            // 
            this.cbxParameter.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.cbxParameter.FormattingEnabled = true;
            this.cbxParameter.Location = new System.Drawing.Point(161, 42);
            this.cbxParameter.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.cbxParameter.Name = "cbxParameter";
            this.cbxParameter.Size = new System.Drawing.Size(468, 23);
            this.cbxParameter.TabIndex = 2;
            this.cbxParameter.SelectedIndexChanged += new System.EventHandler(this.cbxParameter_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(16, 42);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(142, 23);
            this.label1.TabIndex = 1;
            this.label1.Text = "Parameter to Modify:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grpClass
            // 
            this.grpClass.Controls.Add(this.cbxClass);
            this.grpClass.Controls.Add(this.rdbOneClass);
            this.grpClass.Controls.Add(this.rdbAllClasses);
            this.grpClass.Enabled = false;
            this.grpClass.Location = new System.Drawing.Point(16, 80);
            this.grpClass.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.grpClass.Name = "grpClass";
            this.grpClass.Padding = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.grpClass.Size = new System.Drawing.Size(350, 81);
            this.grpClass.TabIndex = 3;
            this.grpClass.TabStop = false;
            this.grpClass.Text = "Class to Modify";
            // 
            // cbxClass
            // 
            this.cbxClass.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.cbxClass.FormattingEnabled = true;
            this.cbxClass.Location = new System.Drawing.Point(139, 46);
            this.cbxClass.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.cbxClass.Name = "cbxClass";
            this.cbxClass.Size = new System.Drawing.Size(207, 23);
            this.cbxClass.TabIndex = 3;
            // 
            // rdbOneClass
            // 
            this.rdbOneClass.AutoSize = true;
            this.rdbOneClass.Location = new System.Drawing.Point(12, 47);
            this.rdbOneClass.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.rdbOneClass.Name = "rdbOneClass";
            this.rdbOneClass.Size = new System.Drawing.Size(99, 19);
            this.rdbOneClass.TabIndex = 2;
            this.rdbOneClass.Text = "Specific Class:";
            this.rdbOneClass.UseVisualStyleBackColor = true;
            // 
            // rdbAllClasses
            // 
            this.rdbAllClasses.AutoSize = true;
            this.rdbAllClasses.Checked = true;
            this.rdbAllClasses.Location = new System.Drawing.Point(12, 22);
            this.rdbAllClasses.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.rdbAllClasses.Name = "rdbAllClasses";
            this.rdbAllClasses.Size = new System.Drawing.Size(80, 19);
            this.rdbAllClasses.TabIndex = 1;
            this.rdbAllClasses.TabStop = true;
            this.rdbAllClasses.Text = "All Classes";
            this.rdbAllClasses.UseVisualStyleBackColor = true;
            // 
            // grpLayer
            // 
            this.grpLayer.Controls.Add(this.rdbBottomLayer);
            this.grpLayer.Controls.Add(this.nudLayer);
            this.grpLayer.Controls.Add(this.rdbOneLayer);
            this.grpLayer.Controls.Add(this.rdbAllLayers);
            this.grpLayer.Enabled = false;
            this.grpLayer.Location = new System.Drawing.Point(408, 80);
            this.grpLayer.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.grpLayer.Name = "grpLayer";
            this.grpLayer.Padding = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.grpLayer.Size = new System.Drawing.Size(222, 81);
            this.grpLayer.TabIndex = 4;
            this.grpLayer.TabStop = false;
            this.grpLayer.Text = "Layer to Modify";
            // 
            // rdbBottomLayer
            // 
            this.rdbBottomLayer.Location = new System.Drawing.Point(111, 20);
            this.rdbBottomLayer.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rdbBottomLayer.Name = "rdbBottomLayer";
            this.rdbBottomLayer.Size = new System.Drawing.Size(105, 23);
            this.rdbBottomLayer.TabIndex = 7;
            this.rdbBottomLayer.Tag = "0";
            this.rdbBottomLayer.Text = "Bottom Layer";
            this.rdbBottomLayer.UseVisualStyleBackColor = true;
            this.rdbBottomLayer.CheckedChanged += new System.EventHandler(this.rdbOneLayer_CheckedChanged);
            // 
            // nudLayer
            // 
            this.nudLayer.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.nudLayer.Location = new System.Drawing.Point(125, 45);
            this.nudLayer.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.nudLayer.Name = "nudLayer";
            this.nudLayer.Size = new System.Drawing.Size(74, 23);
            this.nudLayer.TabIndex = 6;
            this.nudLayer.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.nudLayer.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // rdbOneLayer
            // 
            this.rdbOneLayer.AutoSize = true;
            this.rdbOneLayer.Location = new System.Drawing.Point(21, 47);
            this.rdbOneLayer.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.rdbOneLayer.Name = "rdbOneLayer";
            this.rdbOneLayer.Size = new System.Drawing.Size(100, 19);
            this.rdbOneLayer.TabIndex = 5;
            this.rdbOneLayer.Text = "Specific Layer:";
            this.rdbOneLayer.UseVisualStyleBackColor = true;
            this.rdbOneLayer.CheckedChanged += new System.EventHandler(this.rdbOneLayer_CheckedChanged);
            // 
            // rdbAllLayers
            // 
            this.rdbAllLayers.AutoSize = true;
            this.rdbAllLayers.Checked = true;
            this.rdbAllLayers.Location = new System.Drawing.Point(21, 22);
            this.rdbAllLayers.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.rdbAllLayers.Name = "rdbAllLayers";
            this.rdbAllLayers.Size = new System.Drawing.Size(75, 19);
            this.rdbAllLayers.TabIndex = 4;
            this.rdbAllLayers.TabStop = true;
            this.rdbAllLayers.Text = "All Layers";
            this.rdbAllLayers.UseVisualStyleBackColor = true;
            this.rdbAllLayers.CheckedChanged += new System.EventHandler(this.rdbOneLayer_CheckedChanged);
            // 
            // txtValue
            // 
            this.txtValue.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.txtValue.Location = new System.Drawing.Point(155, 168);
            this.txtValue.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtValue.Name = "txtValue";
            this.txtValue.Size = new System.Drawing.Size(116, 23);
            this.txtValue.TabIndex = 6;
            this.txtValue.Text = "0";
            this.txtValue.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(32, 168);
            this.label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(119, 23);
            this.label2.TabIndex = 5;
            this.label2.Text = "Value to Apply:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnCancel.Location = new System.Drawing.Point(609, 207);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(114, 27);
            this.btnCancel.TabIndex = 12;
            this.btnCancel.Text = "Close";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnAssign
            // 
            this.btnAssign.Location = new System.Drawing.Point(490, 207);
            this.btnAssign.Margin = new System.Windows.Forms.Padding(2);
            this.btnAssign.Name = "btnAssign";
            this.btnAssign.Size = new System.Drawing.Size(114, 27);
            this.btnAssign.TabIndex = 11;
            this.btnAssign.Text = "Assign";
            this.btnAssign.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnAssign.UseVisualStyleBackColor = true;
            this.btnAssign.Click += new System.EventHandler(this.btnAssign_Click);
            // 
            // btnDivide
            // 
            this.btnDivide.Location = new System.Drawing.Point(371, 207);
            this.btnDivide.Margin = new System.Windows.Forms.Padding(2);
            this.btnDivide.Name = "btnDivide";
            this.btnDivide.Size = new System.Drawing.Size(114, 27);
            this.btnDivide.TabIndex = 10;
            this.btnDivide.Text = "Divide";
            this.btnDivide.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnDivide.UseVisualStyleBackColor = true;
            this.btnDivide.Click += new System.EventHandler(this.btnDivide_Click);
            // 
            // btnMult
            // 
            this.btnMult.Location = new System.Drawing.Point(254, 207);
            this.btnMult.Margin = new System.Windows.Forms.Padding(2);
            this.btnMult.Name = "btnMult";
            this.btnMult.Size = new System.Drawing.Size(114, 27);
            this.btnMult.TabIndex = 9;
            this.btnMult.Text = "Multiply";
            this.btnMult.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnMult.UseVisualStyleBackColor = true;
            this.btnMult.Click += new System.EventHandler(this.btnMult_Click);
            // 
            // btnSubtract
            // 
            this.btnSubtract.Location = new System.Drawing.Point(133, 207);
            this.btnSubtract.Margin = new System.Windows.Forms.Padding(2);
            this.btnSubtract.Name = "btnSubtract";
            this.btnSubtract.Size = new System.Drawing.Size(114, 27);
            this.btnSubtract.TabIndex = 8;
            this.btnSubtract.Text = "Subtract";
            this.btnSubtract.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnSubtract.UseVisualStyleBackColor = true;
            this.btnSubtract.Click += new System.EventHandler(this.btnSubtract_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.btnAdd.Location = new System.Drawing.Point(16, 207);
            this.btnAdd.Margin = new System.Windows.Forms.Padding(2);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new System.Drawing.Size(114, 27);
            this.btnAdd.TabIndex = 7;
            this.btnAdd.Text = "Add";
            this.btnAdd.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(21, 10);
            this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(138, 23);
            this.label3.TabIndex = 1;
            this.label3.Text = "Primary Group:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // cbxGroups
            // 
            this.cbxGroups.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.cbxGroups.FormattingEnabled = true;
            this.cbxGroups.Location = new System.Drawing.Point(161, 10);
            this.cbxGroups.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.cbxGroups.Name = "cbxGroups";
            this.cbxGroups.Size = new System.Drawing.Size(468, 23);
            this.cbxGroups.TabIndex = 2;
            this.cbxGroups.SelectedIndexChanged += new System.EventHandler(this.cbxGroups_SelectedIndexChanged);
            // 
            // frmSelectOpt
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(726, 249);
            this.Controls.Add(this.cbxGroups);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cbxParameter);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtValue);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnAssign);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnDivide);
            this.Controls.Add(this.btnMult);
            this.Controls.Add(this.btnSubtract);
            this.Controls.Add(this.grpLayer);
            this.Controls.Add(this.btnAdd);
            this.Controls.Add(this.grpClass);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmSelectOpt";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Modify Selection";
            this.Load += new System.EventHandler(this.frm_SelectOp_Load);
            this.grpClass.ResumeLayout(false);
            this.grpClass.PerformLayout();
            this.grpLayer.ResumeLayout(false);
            this.grpLayer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudLayer)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ComboBox cbxParameter;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.GroupBox grpClass;
		private System.Windows.Forms.ComboBox cbxClass;
		private System.Windows.Forms.RadioButton rdbOneClass;
		private System.Windows.Forms.RadioButton rdbAllClasses;
		private System.Windows.Forms.GroupBox grpLayer;
		private System.Windows.Forms.NumericUpDown nudLayer;
		private System.Windows.Forms.RadioButton rdbOneLayer;
		private System.Windows.Forms.RadioButton rdbAllLayers;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.TextBox txtValue;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Button btnAssign;
		private System.Windows.Forms.Button btnDivide;
		private System.Windows.Forms.Button btnMult;
		private System.Windows.Forms.Button btnSubtract;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox cbxGroups;
		private System.Windows.Forms.RadioButton rdbBottomLayer;
	}


}
