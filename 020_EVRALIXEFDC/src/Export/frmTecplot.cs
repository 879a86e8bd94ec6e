/*
 * Lays out the Tecplot export dialog for the chosen parameter and then runs the export.
 * DisplayViewOption first hides every optional group and moves it to the left margin. It then
 * stacks only the groups that parameter needs under grpParameterGroup, keeping the next free top
 * position in addH, and finally resizes the whole form around the result. btnOK_Click checks the
 * output path, parameter, layers and time range, turns the times into timestep indices, builds a
 * ParameterExportConfiguration and hands it to Export. Export sets m_model.HOFF to -1 for the run
 * and restores it in a finally block. Layout depends on the shared isVPPlot flag and the gap
 * spacing, and btnOK_Click writes the TimeStart and TimeEnd fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC.Parameter;
using OpenTK.Mathematics;
using Sentry;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Export
{
	public partial class frmTecplot : System.Windows.Forms.Form
	{
		/// <summary>
		/// Decides whether the ice options apply to a parameter group. The seven listed groups
		/// always return false; any other group returns the model's IsIceOn flag, or false when
		/// there is no model.
		/// </summary>
		private bool CheckIncludedIce(Group group)
		{
			return group switch
			{
				Group.Grid => false,
				Group.Boundaries => false,
				Group.FixedParams => false,
				Group.Hydrodynamics => false,
				Group.Atmospheric => false,
				Group.LPT => false,
				Group.CellIndices => false,
				_ => m_model?.IsIceOn ?? false,
			};
		}
		/// <summary>
		/// Rebuilds the options panel for parId. Each case that shows a group calls GetHeightForm
		/// with that group and the group it sits under, and stores the result in addH, so later
		/// groups and btnUpdate are placed below it. Because addH is reassigned, the last group
		/// placed sets the final position.
		/// </summary>
		void DisplayViewOption(Parameters parId)
		{
			Parameter.Parameter par = m_model?.GetParameter(parId);

			// Set initial layout
			grpLayer.Visible = false;
			// Every optional group is hidden and moved back to the left margin first, so nothing
			// left over from a previously chosen parameter stays on screen or shifts the stacking.
			grpClass.Visible = false;
			grbSeries.Visible = false;
			groupDiagenesis.Visible = false;
			grpSEDZLJ.Visible = false;
			cbxParameters.Enabled = true;
			grpBioOptions.Visible = false;
			grpBioOptions.Left = gap;
			grpIceOption.Visible = false;
			grpIceOption.Left = gap;
			grpParameterGroup.Left = gap;
			grpLayer.Left = gap;
			grpClass.Left = gap;
			groupDiagenesis.Left = gap;
			grpSEDZLJ.Left = gap;
			// The fixed-depth text box takes the same spot as the layer spinner.
			txtFixedDepth.Left = nudLayer.Left;
			txtFixedDepth.Top = nudLayer.Top;
			grpIrrad.Visible = false;
			grpIrrad.Left = gap;
			grbSeries.Left = gap;
			cbxToxOpt.Visible = false;
			lblToxOpt.Visible = false;


			// Starting top for the first option group. For example, if grpParameterGroup.Top is
			// 10, its Height is 50 and gap is 6, addH starts at 66.
			int addH = grpParameterGroup.Top + grpParameterGroup.Height + gap;


			// The layer spinner is capped at the grid's KC count. Without a model or grid, the
			// current maximum is kept.
			nudLayer.Maximum = m_model?.Grid?.KC ?? nudLayer.Maximum;
			// grpClass is sized to end two gaps below cbxToxOpt. ResizeControlGrpClass can change
			// this later for the cases that call it.
			grpClass.Height = cbxToxOpt.Top + cbxToxOpt.Height + gap * 2;


			// Set specific layout based on parameter
			switch (parId)
			{
				case Parameters.WSER:
					cbxSeries.DataSource = null;
					// The data source is cleared before the wind series list is bound. When there
					// is no wind module or WSER list, an empty list is bound, so the combo shows
					// no entries and SelectedIndex stays below zero.
					cbxSeries.DataSource = new BindingSource(m_model?.WindModule?.WSER ?? new List<BoundaryConditions.WindDataSeries>(), null);
					// With isVPPlot set, the wind series combo is still rebound, but the series
					// group is not placed and the column list is left unchanged.
					if (!isVPPlot)
					{
						addH = GetHeightForm(grbSeries, grpParameterGroup, gap);
						cbxSeriesParams.Items.Clear();
						// The column combo lists the columns of the selected series and selects
						// the first one. With no selection, the list stays empty.
						if (cbxSeries.SelectedIndex >= 0 && m_model?.WindModule?.WSER != null)
						{
							var item = m_model.WindModule.WSER[cbxSeries.SelectedIndex];
							for (int i = 0; i < item.Columns.Length; i++)
								cbxSeriesParams.Items.Add(item.Columns[i]);
							if (cbxSeriesParams.Items.Count > 0)
								cbxSeriesParams.SelectedIndex = 0;
						}
					}
					break;

				case Parameters.ASER:
					// Unlike WSER, the atmospheric series binding is skipped entirely for
					// isVPPlot.
					if (isVPPlot)
						break;
					cbxSeries.DataSource = null;
					cbxSeries.DataSource = new BindingSource(m_model?.AtmModule?.ASER ?? new List<BoundaryConditions.AtmosphericDataSeries>(), null);
					addH = GetHeightForm(grbSeries, grpParameterGroup, gap);
					cbxSeriesParams.Items.Clear();
					if (cbxSeries.SelectedIndex >= 0 && m_model?.AtmModule?.ASER != null)
					{
						var item = m_model.AtmModule.ASER[cbxSeries.SelectedIndex];
						for (int i = 0; i < item.Columns.Length; i++)
							cbxSeriesParams.Items.Add(item.Columns[i]);
						if (cbxSeriesParams.Items.Count > 0)
							cbxSeriesParams.SelectedIndex = 0;
					}
					break;
				case Parameters.AtmShading:
					break;
				// These parameters need no extra option group, so addH stays just below
				// grpParameterGroup.
				case Parameters.CFLDeltaT:
				case Parameters.Courant:
				case Parameters.Celerity:
				case Parameters.Froude:
				case Parameters.Richardson:
				case Parameters.Density:
				case Parameters.WQ_AOC:
				case Parameters.WQ_AN:
				case Parameters.WQ_AP:
				case Parameters.WQ_AZ:
				case Parameters.WQ_ASi:
				case Parameters.WQ_DIAT:
				case Parameters.WQ_GRN:
				case Parameters.WQ_BLU:
				case Parameters.WQ_Light_Limit:
				case Parameters.WQ_Temp_Index:
				case Parameters.WQ_Ultimate_BioSi:
				case Parameters.WQ_Particulate_BioSi:
				case Parameters.SFL:
				case Parameters.Shear:
				case Parameters.Drift:
				case Parameters.Ice:
				case Parameters.ICET:
				case Parameters.ICEGR:
				case Parameters.ICESAL:
				case Parameters.ICETH:
				case Parameters.SecchiDepth:
				case Parameters.AtmSmoke:
				break;
				case Parameters.ICEH:
				case Parameters.ICEA:
					// The ice option group is placed only for non-isVPPlot plots when ice is
					// enabled in the model.
					if (isVPPlot || !m_model.IsIceOn)
						break;
					addH = GetHeightForm(grpIceOption, grpParameterGroup, gap);
					break;

				case Parameters.WaterQuality:
				case Parameters.WQ_CHC:
				case Parameters.WQ_CHD:
				case Parameters.WQ_CHG:
				case Parameters.WQ_ROC:
				case Parameters.WQ_LOC:
				case Parameters.WQ_DOC:
				case Parameters.WQ_ROP:
				case Parameters.WQ_LOP:
				case Parameters.WQ_DOP:
				case Parameters.WQ_P4D:
				case Parameters.WQ_RON:
				case Parameters.WQ_LON:
				case Parameters.WQ_DON:
				case Parameters.WQ_NHX:
				case Parameters.WQ_NOX:
				case Parameters.WQ_SUU:
				case Parameters.WQ_SAA:
				case Parameters.WQ_COD:
				case Parameters.WQ_DOX:
				case Parameters.WQ_TAM:
				case Parameters.WQ_FCB:
				case Parameters.WQ_MAC:
				case Parameters.WQ_CO2:
				case Parameters.WQ_TOC:
				case Parameters.WQ_TN:
				case Parameters.WQ_TP:
				case Parameters.WQ_Chla:
				case Parameters.WQ_TORN:
				case Parameters.WQ_TION:
				case Parameters.WQ_TORP:
				case Parameters.WQ_LimPC:
				case Parameters.WQ_LimPD:
				case Parameters.WQ_LimPG:
				case Parameters.WQ_LimNC:
				case Parameters.WQ_LimND:
				case Parameters.WQ_LimNG:
				case Parameters.WQ_LimNPC:
				case Parameters.WQ_LimNPD:
				case Parameters.WQ_LimNPG:
				case Parameters.WQ_LimLC:
				case Parameters.WQ_LimLD:
				case Parameters.WQ_LimLG:
				case Parameters.WQ_LimTC:
				case Parameters.WQ_LimTD:
				case Parameters.WQ_LimTG:
				case Parameters.WQ_LimAC:
				case Parameters.WQ_LimAD:
				case Parameters.WQ_LimAG:
				case Parameters.WQ_TSI:
				case Parameters.WQ_POC:
				case Parameters.WQ_POP:
				case Parameters.WQ_PON:
				case Parameters.WQ_TSS_io:
				case Parameters.WQ_TKN:
				case Parameters.WQ_TDP:
				case Parameters.WQ_RHO:
				case Parameters.WQ_Zone:
					BindViewOption(parId);
					// Outside isVPPlot every listed water-quality parameter gets the layer group.
					// Within isVPPlot only WQ_DOX keeps it.
					if (!isVPPlot) { addH = GetHeightForm(grpLayer, grpParameterGroup, gap); break; }
					if (parId != Parameters.WQ_DOX) break;
					addH = GetHeightForm(grpLayer, grpParameterGroup, gap);
					break;
				case Parameters.WQ_Growth_Factor:
				case Parameters.WQ_Bio_Density:
				case Parameters.WQ_Bio_MetaTempEff:
				case Parameters.WQ_Bio_PredTempEff:
				case Parameters.WQ_Bio:
					BindViewOption(parId);
					addH = GetHeightForm(grpBioOptions, grpParameterGroup, gap);
					// The bio options are always shown. WQ_Bio_Density skips the layer group, and
					// all the others stack the layer group under the bio options.
					if (!isVPPlot && par.ID != Parameters.WQ_Bio_Density)
						addH = GetHeightForm(grpLayer, grpBioOptions, gap);
					break;
				case Parameters.WQ_Bio_Height:
				case Parameters.WQ_Bio_Layers:
					BindViewOption(parId);
					addH = GetHeightForm(grpBioOptions, grpParameterGroup, gap);
					break;
				case Parameters.WQ_Zoo:
					BindViewOption(parId);
					// Zooplankton shows the class group and puts the layer group below it,
					// whatever the plot type.
					ResizeControlGrpClass(false);
					addH = GetHeightForm(grpClass, grpParameterGroup, gap);
					addH = GetHeightForm(grpLayer, grpClass, gap);
					break;
				case Parameters.SD_SMPOC:
				case Parameters.SD_SMPON:
				case Parameters.SD_SMPOP:
				case Parameters.SD_SMDFN:
				case Parameters.SD_SMDFP:
				case Parameters.SD_SMDFC:
					// The first entry is the aggregate choice ("Total"). It is selected so the
					// combo never starts empty.
					lblSedSD.Text = "Sed Class:";
					cbxSedSD.Items.Clear();
					cbxSedSD.Items.Add("Total");
					cbxSedSD.Items.Add("G-Class 1");
					cbxSedSD.Items.Add("G-Class 2");
					cbxSedSD.Items.Add("G-Class 3");
					groupDiagenesis.Visible = true;
					cbxSedSD.SelectedIndex = 0;
					addH = GetHeightForm(groupDiagenesis, grpParameterGroup, gap);
					break;
				case Parameters.SD_SM_NH4:
				case Parameters.SD_SM_NO3:
				case Parameters.SD_SM_PO4:
				case Parameters.SD_SM_H2S:
					// For the nutrient pore-water parameters the combo picks a sediment layer,
					// with "Avg." first as the default.
					lblSedSD.Text = "Layer:";
					cbxSedSD.Items.Clear();
					cbxSedSD.Items.Add("Avg.");
					cbxSedSD.Items.Add("Layer 1");
					cbxSedSD.Items.Add("Layer 2");
					groupDiagenesis.Visible = true;
					cbxSedSD.SelectedIndex = 0;
					addH = GetHeightForm(groupDiagenesis, grpParameterGroup, gap);
					break;
				case Parameters.SD_SM_SI:
					lblSedSD.Text = "Layer:";
					cbxSedSD.Items.Clear();
					cbxSedSD.Items.Add("P Bio Si");
					cbxSedSD.Items.Add("Layer 1");
					cbxSedSD.Items.Add("Layer 2");
					groupDiagenesis.Visible = true;
					cbxSedSD.SelectedIndex = 0;
					addH = GetHeightForm(groupDiagenesis, grpParameterGroup, gap);
					break;
				case Parameters.SD_SM_SOD:
					lblSedSD.Text = "Oxygen Option:";
					cbxSedSD.Items.Clear();
					cbxSedSD.Items.Add("Total");
					cbxSedSD.Items.Add("C Only");
					cbxSedSD.Items.Add("N Only");
					groupDiagenesis.Visible = true;
					cbxSedSD.SelectedIndex = 0;
					addH = GetHeightForm(groupDiagenesis, grpParameterGroup, gap);
					break;
				case Parameters.SD_SMPOC1:
				case Parameters.SD_SMPOC2:
				case Parameters.SD_SMPOC3:
				case Parameters.SD_SM1NH4:
				case Parameters.SD_SM2NH4:
				case Parameters.SD_SM1NO3:
				case Parameters.SD_SM2NO3:
				case Parameters.SD_SM1PO4:
				case Parameters.SD_SM2PO4:
				case Parameters.SD_SM1H2S:
				case Parameters.SD_SM2H2S:
				case Parameters.SD_SM1SI:
				case Parameters.SD_SM2SI:
				case Parameters.SD_SMPSI:
				case Parameters.SD_SMBST:
				case Parameters.SD_SMT:
				case Parameters.SD_SMCSOD:
				case Parameters.SD_SMNSOD:
				case Parameters.SD_WQBFNH4:
				case Parameters.SD_WQBFNO3:
				case Parameters.SD_WQBFO2:
				case Parameters.SD_WQBFCOD:
				case Parameters.SD_WQBFPO4D:
				case Parameters.SD_WQBFSAD:
					// No layout changes
					break;
				case Parameters.EFDCArrays:
					// The layer limit comes from the selected class's layer count. For example, a
					// count of 1 sets the spinner maximum to 1, and the layer group is not shown.
					int idx = GetClassIdx();
					if (par is EFDCArrays arr)
					{
						nudLayer.Maximum = arr.VariableLayerCount(idx);
						if (!isVPPlot && nudLayer.Maximum > 1)
							addH = GetHeightForm(grpLayer, grpParameterGroup, gap);
					}
					break;

				case Parameters.EXPOSED:
				case Parameters.HYDROTRANSPARENT:
				case Parameters.HYDROOPAQUE:
				case Parameters.CUSTOM:
				case Parameters.MONSEEP:
				case Parameters.VELADJ:
				case Parameters.LAYERDZ:
				case Parameters.Salinity:
				case Parameters.SSMC:
				case Parameters.Temperature:
					if (!isVPPlot)
						addH = GetHeightForm(grpLayer, grpParameterGroup, gap);
					BindViewOption(parId);
					break;

				case Parameters.Dye:
					BindViewOption(parId);
					ResizeControlGrpClass(false);
					addH = GetHeightForm(grpClass, grpParameterGroup, gap);
					if (isVPPlot)
						break;
					addH = GetHeightForm(grpLayer, grpClass, gap);
					break;

				case Parameters.Bed_WetDensity:
				case Parameters.Bed_Porosity:
				case Parameters.Bed_D50:
				case Parameters.Bed_Thick:
					if (!isVPPlot)
						addH = GetHeightForm(grpLayer, grpParameterGroup, gap);
					BindViewOption(parId);
					break;

				case Parameters.Bed_Mass:
				case Parameters.Bed_Frac:
					ResizeControlGrpClass(false);
					addH = GetHeightForm(grpClass, grpParameterGroup, gap);
					if (!isVPPlot) { 
						addH = GetHeightForm(grpLayer, grpClass, gap);	
					}
					BindViewOption(parId);
					break;

				case Parameters.Toxics:
				case Parameters.Bed_Toxics:
					// Only the toxic parameters show the toxic option combo. ResizeControlGrpClass
					// is passed true here and false in the other class cases.
					cbxToxOpt.Visible = true;
					lblToxOpt.Visible = true;
					ResizeControlGrpClass(true);
					addH = GetHeightForm(grpClass, grpParameterGroup, gap);
					if (!isVPPlot){ 
							addH = GetHeightForm(grpLayer, grpClass, gap);
						}
					BindViewOption(parId);
					break;

				case Parameters.SED:
				case Parameters.SND:
				case Parameters.TSS:
					BindViewOption(parId);
					ResizeControlGrpClass(false);
					// TSS gets no class group, so its layer group goes directly under
					// grpParameterGroup instead of under grpClass.
					if (parId != Parameters.TSS)
						addH = GetHeightForm(grpClass, grpParameterGroup, gap);
					if (isVPPlot)
						break;
					if (parId != Parameters.TSS)
						addH = GetHeightForm(grpLayer, grpClass, gap);
					else
						addH = GetHeightForm(grpLayer, grpParameterGroup, gap);
					break;


				case Parameters.ExtinctionCoeff:
					if (!isVPPlot)
						addH = GetHeightForm(grpLayer, grpParameterGroup, gap);
					break;

				case Parameters.IrradWater:
				case Parameters.IrradBed:
					// The irradiance group is shown for both plot types. Its depth box is filled
					// from the model's IrradianceDepth.
					addH = GetHeightForm(grpIrrad, grpParameterGroup, gap);
					txtIrradianceDepth.Text = m_model.IrradianceDepth.ToString();
					break;

				case Parameters.Bed_LoadX:
				case Parameters.Bed_LoadY:
				case Parameters.Bed_NetRate:
				case Parameters.Bed_ErosionRate:
				case Parameters.Bed_DepositionRate:
				case Parameters.Bed_ToxicLoad:
				case Parameters.Bed_TAU:
				case Parameters.Bed_DryDensity:
				case Parameters.Bed_LoadFlux:
				case Parameters.Bed_CoreZone:

					// The bed cases use the parameter's own counts. For example, with Classes 3
					// and Layers 1, only the class group is placed. With Classes 1 and Layers 4,
					// the layer group goes under grpParameterGroup. With both at 1 or less, no
					// group is placed and BindViewOption is not called.
					if (par.Classes > 1)
					{
						ResizeControlGrpClass(false);
						addH = GetHeightForm(grpClass, grpParameterGroup, gap);
					}
					if (par.Layers > 1)
					{
						if (par.Classes > 1)
							addH = GetHeightForm(grpLayer, grpClass, gap);
						else
							addH = GetHeightForm(grpLayer, grpParameterGroup, gap);
					}
					if (par.Layers <= 1 && par.Classes <= 1) break;
					BindViewOption(parId);
					break;

				default:
					// Handle unmatched cases, if any
					break;
			}

			// For isVPPlot plots with ice on, the ice group is appended at the current addH, and
			// addH moves past it.
			var ice = CheckIncludedIce(par.Group);

			if (isVPPlot & ice)
			{
				grpIceOption.Visible = true;
				grpIceOption.Top = addH;
				addH = grpIceOption.Top + grpIceOption.Height + gap;
			}
			// Adjust remaining UI elements
			grpTiming.Top = grpParameters.Top + grpParameters.Height + gap;
			// The update button goes at the running top, and the options group is made tall enough
			// to enclose it plus one gap.
			btnUpdate.Top = addH;
			grpParameterOptions.Height = btnUpdate.Top + btnUpdate.Height + gap;
			grpExportFile.Top = grpParameterOptions.Height + gap;
			// The export file group goes below whichever ends lower, the cell options or the
			// parameter options. For example, bottoms of 300 and 420 with gap 6 give a top of 426.
			addH = Math.Max(grpCellOpt.Top + grpCellOpt.Height, grpParameterOptions.Top + grpParameterOptions.Height) + gap;
			grpExportFile.Top = addH;

			// titleHeight is the difference between the outer and client heights. It is added so
			// that setting the outer Height leaves the whole stacked content, panel2 and two gaps
			// visible.
			titleHeight = Height - ClientRectangle.Height;
			addH = addH + grpExportFile.Height + titleHeight + panel2.Height + 2 * gap;

			Height = addH;
		}

		/// <summary>
		/// Runs the checks in order and returns at the first failure after showing a warning, so
		/// Export is reached only with a non-blank path, a selected parameter, at least one layer
		/// and a valid timestep range.
		/// </summary>
		private void btnOK_Click(object sender, EventArgs e)
		{
			// Validate output file path
			string outputPath = txtFileName.Text.Trim();
			if (string.IsNullOrWhiteSpace(outputPath))
			{
				DialogService.Show("Invalid file name. Please specify a valid one.", "File Name Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// The whole path is checked against the path character set. Then the last segment is
			// checked against the stricter file-name set, which also rejects characters such as
			// '*' and '?'.
			var invalidChars = Path.GetInvalidPathChars();
			if (outputPath.IndexOfAny(invalidChars) >= 0)
			{
				DialogService.Show("The file name contains invalid characters.", "File Name Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			string fileName = Path.GetFileName(outputPath);
			if (fileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
			{
				DialogService.Show("The file name contains invalid characters.", "File Name Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// An existing folder path passes the character checks, so it is rejected here
			// separately.
			if (Directory.Exists(outputPath))
			{
				DialogService.Show("The specified path is a directory, not a file name.", "File Name Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// Validate parameter selection
			var param = GetSelectedParameter();
			if (param == null)
			{
				DialogService.Show("No parameter selected.", "Invalid Selection", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// Validate layers exist
			if (m_layers == null || m_layers.Layers.Count < 1)
			{
				DialogService.Show("No layers defined for extraction.", "No Layers", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// Parse time range
			int timeInterval = 1;
			// A failed parse leaves TimeStart or TimeEnd at 0. An unparsable or non-positive
			// interval becomes 1.
			double.TryParse(tbxTimeStart.Text, out TimeStart);
			double.TryParse(tbxTimeStop.Text, out TimeEnd);
			int.TryParse(txtInterval.Text, out timeInterval);

			if (timeInterval < 1)
				timeInterval = 1;

			// Convert TimeStart/TimeEnd to timestep indices
			int startTimeStep = -1, endTimeStep = -1;
			// Without result times, both indices stay -1, and the range check below reports an
			// error.
			double[] times = m_model?.Results?.Times;
			if (times != null && times.Length > 0)
			{
				// Find closest timestep indices
				startTimeStep = Array.FindIndex(times, t => t >= TimeStart);
				// The start is the first time at or after TimeStart, and the end is the last time
				// at or before TimeEnd. For example, with times {0, 0.5, 1, 1.5}, a start of 0.3
				// and a stop of 1.2 give indices 1 and 2, so MaxTimesteps is 2. A start of 1.2
				// with a stop of 1.1 gives 3 and 2 and is rejected.
				endTimeStep = Array.FindLastIndex(times, t => t <= TimeEnd);
			}

			// Validate indices
			if (startTimeStep < 0 || endTimeStep < 0 || endTimeStep < startTimeStep)
			{
				DialogService.Show("Invalid time range. Please check start/stop times.", "Time Range Error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
				return;
			}

			// Get cells from layer manager
			int[] cellList = rdbMesh.Checked ? null : m_model.Grid.GetCells(m_polygons);

			// Build configuration
			var config = new ParameterExportConfiguration
			{
				StartTimestep = startTimeStep,
				MaxTimesteps = endTimeStep - startTimeStep + 1,
				TimestepIncrement = timeInterval,
				Format = rdBinaryFormat.Checked ? TecplotFormat.Binary : TecplotFormat.Ascii,
				UpdateElevations = true,
				ContinueOnError = false,
				OutputPath = outputPath
			};

			// Delegate to Export method
			bool exportZlayer = cbxPlotType.SelectedIndex == 0; // 0 index = 3D plot
			// Plot type index 0 selects the 3D export, and every other index selects the 2D
			// export.
			Export(config, exportZlayer);
		}
		/// <summary>
		/// Exports parameter data to Tecplot format. Throws on invalid configuration;
		/// errors during the export itself are reported to the user in a dialog.
		/// </summary>
		/// <param name="config">Export configuration with all parameters</param>
		/// <param name="isExport3D">Whether to export as 3D (true) or 2D (false)</param>
		public void Export(ParameterExportConfiguration config, bool isExport3D)
		{
			// Validate configuration
			if (config == null)
				throw new ArgumentNullException(nameof(config));

			// These argument checks run before HOFF or the cursor change, so a bad configuration
			// throws to the caller with the model untouched.
			if (string.IsNullOrWhiteSpace(config.OutputPath))
				throw new ArgumentException("OutputPath must be specified in configuration.", nameof(config));

			// Suppress HOFF during export
			float hoff = m_model.HOFF;
			// The original HOFF is saved first so the finally block can restore it, whether the
			// export succeeds, is canceled or fails.
			m_model.HOFF = -1;

			// A wait cursor is shown and OK is disabled while the export runs. The finally block
			// undoes both.
			System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
			btnOK.Enabled = false;

			try
			{
				// The dimension flag decides whether Export3D or Export2D receives the
				// configuration.
				if (isExport3D)
				{
					Export3D(config);
				}
				else
				{
					Export2D(config);
				}
			}
			catch (OperationCanceledException)
			{
				// Export was canceled - not an error, but notify user
				DialogService.Show("Export was canceled.", "Export Canceled", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			catch (AggregateException ae)
			{
				// Multiple errors occurred during export
				string errorMessages = string.Join(Environment.NewLine, ae.InnerExceptions.Select(ix => ix.Message));
				// Each inner exception message goes on its own line, so the user sees every
				// failure, not just the first.
				DialogService.Show($"One or more errors occurred during export:{Environment.NewLine}{errorMessages}", "Export Errors", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			catch (Exception ex)
			{
				// Unexpected error
				DialogService.Show($"Failed to export data. {ex.Message}", "Export Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
				// HOFF is restored here, so exceptions shown in the dialogs above still leave the
				// model with its original value.
				m_model.HOFF = hoff;
				btnOK.Enabled = true;
			}
		}
	}
}
