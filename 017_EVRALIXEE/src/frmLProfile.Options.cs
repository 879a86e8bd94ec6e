/*
 * Turns the profile form's controls into chart settings and saves or restores them. The update
 * handler copies the current profile's binding and fills it from the controls. It picks a render
 * layer from the parameter kind, builds a new field request, and then puts binding, layer and
 * title back into the profile together. WriteIniFile and ReadIniFile save and restore the line
 * options and each profile in numbered ini sections, and the load side rebuilds the chart's
 * profile list. The other handlers enable or disable controls, keep the compare model and compare
 * kind in sync, and resize the split layout.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EE;
using EVRALIX.EEChart;
using EVRALIX.EFDC;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.Parameter;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
namespace EVRALIX.EE
{
	/// <summary>
	/// Form for Profiles
	/// </summary>
	public partial class frmLProfile : EVRALIX.Common.frmBase
	{
		/// <summary>
		/// Update the current profile with respect to current user options
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void btnUpdate_Click(object sender, EventArgs e)
		{
			// Returns without changing the profile when there is no model or nothing is selected.
			if (m_model == null || cbxParameters.SelectedItem == null) return;//no model or no selection

			// If the selected item is not a Parameter, m_par keeps its previous value.
			if (cbxParameters.SelectedItem is EVRALIX.EFDC.Parameter.Parameter par)
			{
				m_par = par;
			}

			EVRALIX.Common.Enums.Parameters parID = m_par.ID;

			// Starts at m_model.KB for velocity parameters in a 2D-V plot and at 1 otherwise;
			// GetLayerIdx may replace this value below.
			int iLayer = this.is2DVPlot && m_par.Group == EVRALIX.Common.Enums.Group.Velocities ? m_model.KB : 1;

			#region Options
			int iClass = GetClassIdx();
			// Time index 0 is used when the time is not fixed.
			int iTime = chkFixedTime.Checked ? this.TimeIdx : 0;

			// The combo index is cast straight to ComposeType, so item order must match the enum
			// values.
			if (cbxCompareOptions.SelectedIndex >= 0)
			{
				m_kind = (ComposeType)cbxCompareOptions.SelectedIndex;
			}//update current kind

			// Edits a copy, so the profile keeps its old binding until the assignment after the
			// options region.
			ChartFieldBinding binding = m_profile.Binding.Copy();
			binding.Model = m_model; binding.CompareModel = null;
			binding.LegacyLayerType = LayerType.LP_Scalar;
			EVRALIX.EFDC_Layer layer = m_profile.RenderCarrier as EVRALIX.EFDC_Layer;

			int iWQopt = 0; float fDOCutof = 0f; int iTimeOpt = 0; float fTimeLen = 0; bool isFixedLayer = false;
			// Unparsable text leaves the tolerance at 0 and negative input is clamped to 0. An
			// existing layer is reused only if it already has the needed type.
			if (parID == EVRALIX.Common.Enums.Parameters.LPT)//time series: zooming by default
			{
				GetHisTimeOpts(ref iTimeOpt, ref fTimeLen);
				float.TryParse(txtLPTToleranceWid.Text, out float taliv);
				binding.ToleranceWidth = taliv < 0 ? 0 : taliv;
				binding.UseTolerance = chkTolWid.Checked;
				if (!(layer is EVRALIX.EFDC.LPTLayer))
				{
					layer = new EVRALIX.EFDC.LPTLayer(binding.LayerId, m_model) { Parameter = m_par };
				}
			}
			else if (m_par.Group == EVRALIX.Common.Enums.Group.LPT)
			{
				float.TryParse(txtLPTToleranceWid.Text, out float taliv);
				binding.ToleranceWidth = taliv < 0 ? 0 : taliv;
				binding.UseTolerance = chkTolWid.Checked;
				GetHisTimeOpts(ref iTimeOpt, ref fTimeLen);
				if (!(layer is EVRALIX.EFDC.EE_Surface_Oil))
				{
					layer = new EVRALIX.EFDC.EE_Surface_Oil(binding.LayerId) { Parameter = m_par, Model = m_model };
				}
			}
			else if (parID == EVRALIX.Common.Enums.Parameters.Bottom_Elevation)
			{
				isFixedLayer = true;
				binding.Name = m_par.Name;
				layer = null;
				if (binding.Kind == ChartFieldKind.Scalar)
				{
					binding.LineStyle = new Pen(System.Drawing.Color.Black, 3);
				}
			}
			else
			{
				binding.Name = m_par.Name;
				layer = null;
			}
			// Bottom elevation forces a fixed time even when the checkbox is clear.
			binding.FixedTime = (chkFixedTime.Checked || parID == EVRALIX.Common.Enums.Parameters.Bottom_Elevation);
			binding.FixedLayer = isFixedLayer;
			binding.TimeIdx = parID == EVRALIX.Common.Enums.Parameters.Bottom_Elevation ? 0 : iTime;

			int iLyr = iLayer; float fSum = 0;
			// May turn iLyr into a negative option code and fill fSum for the weighted cases
			// below.
			GetLayerIdx(ref iLyr, ref fSum);
			if (m_par.Group == EVRALIX.Common.Enums.Group.WaterQuality)
			{
				GetWQOpt(out iWQopt, out fDOCutof);
			}
			// In 2D-V plots the weight stays 0f. Otherwise codes -2, -3, -6 and -8 pass fSum, and
			// -4 passes equal weights; for example KC = 4 gives 0.25 per layer. Any other negative
			// code keeps 0f.
			object objWeights = 0f;
			if (!this.is2DVPlot)
			{
				if (iLyr >= 0)
				{
					objWeights = 0f;
				}
				else if (iLyr == -2 || iLyr == -3 || iLyr == -6 || iLyr == -8)
				{
					objWeights = fSum;
				}
				else if (iLyr == -4)
				{
					float[] weights = new float[m_model.Grid.KC];
					for (int i = 0; i < m_model.Grid.KC; i++) weights[i] = 1.0f / m_model.Grid.KC;
					objWeights = weights;
				}
			}//if not 2D-V, this is it
			// Replaces the whole request, so any option not set here goes back to the FieldRequest
			// default.
			binding.Request = new FieldRequest()
			{
				ParameterId = parID,
				Vertical = VerticalMode.FromLegacyLayerOption(iLyr, DomainFor(m_par), objWeights),
				ClassOption = iClass,
				WQOption = iWQopt,
				DOCutoff = fDOCutof,
				ToxicOption = ucParamOpts.GetToxicOption(),
				TimeOption = iTimeOpt,
				TimeLen = fTimeLen,
				UseIce = ucParamOpts.GetIceIncluded()
			};

			binding.IsUserChanged = true;

			// Comparison is applied only when the checkbox is on and a compare model is selected.
			if (chkCompareModel.Checked && m_modelCompare != null)
			{
				ApplyCompareModel(binding);
			}

			#endregion
			// Binding, render carrier and view layer are set together so the three stay
			// consistent.
			m_profile.Binding = binding; m_profile.RenderCarrier = layer; m_profile.ViewLayer = ViewLayerOf(binding, layer);

			// The title is computed after the commit and then copied into the binding name; ice
			// thickness parameters get " with Ice" when the request includes ice.
			m_profile.Title = m_profile.GetName((ChartCompareOp)this.m_kind, this.is2DVPlot, this.m_model);
			if ((parID == EVRALIX.Common.Enums.Parameters.ICE_THICK || parID == EVRALIX.Common.Enums.Parameters.IceThicknessField) && binding.Request.UseIce)
			{
				m_profile.Title = m_profile.Title + " with Ice";
			}//attach with ice
			binding.Name = m_profile.Title;

			// Current parameters also refresh the velocity profile from the committed profile.
			if (binding.Parameter.ID == EVRALIX.Common.Enums.Parameters.Currents)
			{
				//update velocity profile
				m_profile.VelProfile.GetProfileSettings(m_model, m_profile);
			}
			BindlistParams();
		}

		private void GetControls()
		{
			m_drapefile = txtDrape.Text;
			m_IJin = (int)nudIJ.Value;

			if (rdbFile.Checked)
			{
				m_LPOpt = 0;
			}
			else if (rdbUseI.Checked)
			{
				m_LPOpt = 1;
			}
			else if (rdbUseJ.Checked)
			{
				m_LPOpt = 2;
			}

			if (m_binding != null)
			{
				// Only particle tracking and oil spill bindings take the tolerance settings.
				if (m_binding.Kind == ChartFieldKind.ParticleTracking || m_binding.Kind == ChartFieldKind.OilSpill)
				{
					float.TryParse(txtLPTToleranceWid.Text, out float taliv);
					m_binding.ToleranceWidth = taliv < 0 ? 0 : taliv;
					m_binding.UseTolerance = chkTolWid.Checked;
				}
			}

			m_listCells = GetCells();
		}

		/// <summary>
		/// save its settings in an ini file
		/// </summary>
		/// <param name="fo">output file</param>
		/// <param name="Section">section in ini file</param>
		public void WriteIniFile(StreamWriter fo, string Section)
		{
			// Reads the controls first so the saved values match what the user sees.
			GetControls();
			fo.WriteLine("[{0}]", Section);
			// The file option writes UserLine=True. IJ is "I" only for option 1, so the file
			// option also writes "J".
			fo.WriteLine("UserLine={0}", m_LPOpt == 0);
			fo.WriteLine("Polyline={0}", m_drapefile);
			fo.WriteLine("RC={0}", nudIJ.Value);
			fo.WriteLine("IJ={0}", m_LPOpt == 1 ? "I" : "J");
			int idx = 0;
			// Profile sections are numbered from 1 and padded to two digits, such as Layer_01 and
			// Layer_02.
			fo.WriteLine("nLayers={0}", m_profiles.Count);
			foreach (EVRALIX.ChartProfile profile in m_profiles)
			{
				++idx;
				profile.WriteIniFile(fo, "Layer_" + idx.ToString("D2"));
			}

			((EVRALIX.EVRALIXChart)m_chart).WriteIniFile(fo, Section, false);

			//write charts for profile
			idx = 0;
			foreach (EVRALIX.ChartProfile m_profile in m_profiles)
			{
				++idx;
				// A profile with a null binding writes no ViewLayer section but still uses its
				// number.
				m_profile.Binding?.WriteIniFile(fo, Section + ".Layer_" + idx.ToString("D2") + ".ViewLayer");
			}
		}
		/// <summary>
		/// read from its settings in an ini file
		/// </summary>
		/// <param name="fi">ini file</param>
		/// <param name="Section">section in ini file</param>
		public void ReadIniFile(EVRALIX.Common.SystemHelpers.IniFile fi, string Section)
		{
			int j1 = 0, j2;
			bool userLine = fi.ReadBoolean(Section, "UserLine", false);
			// When UserLine is false this value is only provisional, and the IJ key below decides
			// between 1 and 2.
			m_LPOpt = userLine ? 0 : 1;

			// The stored polyline path is resolved against the ini file's location and the model.
			m_drapefile = EVRALIX.LayoutPaths.ResolveReferencedFile(fi.ReadString(Section, "Polyline", ""), fi.FileName, m_model);
			IJin = fi.ReadInteger(Section, "RC", 1);
			if (m_LPOpt != 0)
			{
				m_LPOpt = fi.ReadString(Section, "IJ", "I") == "I" ? 1 : 2;
			}
			// The chart gets the line settings before any profile is read.
			m_chart.UpdateProfile(IJin, LPOpt);
			m_chart.DrapeFile = m_drapefile;

			//mask for reading charts options
			bool[] reads = new bool[System.Enum.GetValues(typeof(LoadLayoutOptions)).Length];
			// Only mask entry 1 is turned on; every other entry stays false.
			reads[1] = true;

			//read chart settings
			((EVRALIX.EVRALIXChart)m_chart).ReadIniFile(fi, Section, reads);
			((EVRALIX.EVRALIXChart)m_chart).IsSettingLoaded = true;

			//read layers
			int len = fi.ReadInteger(Section, "nLayers", 0);
			// Rebuilds the profile list from scratch with one new profile for each saved section,
			// indexed from 0.
			m_chart.Profiles.Clear();
			for (j1 = 0; j1 < len; ++j1)
			{
				m_chart.Profiles.Add(new ChartProfile(m_chart, j1, this.m_model));
			}

			j2 = m_chart.Profiles.Count;
			if (len > j2)
			{
				for (j1 = 0; j1 < (len - j2); ++j1)
				{
					m_chart.Profiles.Add(new ChartProfile(m_chart, j1, m_model));
				}
			}

			// Numbering restarts at 1 so the section names match the ones WriteIniFile wrote.
			j1 = 0;
			m_profiles = new List<ChartProfile>();
			foreach (EVRALIX.ChartProfile m_profile in m_chart.Profiles)
			{
				++j1;
				m_profile.ReadIniFile(fi, Section, "Layer_" + j1.ToString("D2"), reads);

				//if created in this run and is compare
				if (m_profile.Binding is ChartFieldBinding cb1 && cb1.IsComparisonPending)
				{
					// Pending comparison models are looked up only when both model directories
					// exist on disk.
					if (Directory.Exists(cb1.BaseModelPath) && Directory.Exists(cb1.CompareModelPath))
					{
						cb1.Model = this.m_manager.FindModel(cb1.BaseModelPath);
						cb1.CompareModel = this.m_manager.FindModel(cb1.CompareModelPath);
					}
				}

				if (m_profile.Binding is ChartFieldBinding cb2 && cb2.Parameter != null)
				{
					m_profile.Title = m_profile.GetName((ChartCompareOp)KindOf(m_profile), is2DVPlot, m_model);
				}

				// Only profiles whose binding has a parameter are kept, so sections that failed to
				// load a parameter are dropped.
				if (m_profile.Binding is ChartFieldBinding cb3 && cb3.Parameter != null)
				{
					m_profiles.Add(m_profile);
				}
			}
			// The chart's profile list is replaced by the filtered list.
			m_chart.Profiles = m_profiles;//save to chart
		}
		/// <summary>
		/// set help tag
		/// </summary>
		private void SetHelpTag()
		{
			// Both help handlers set the tag for the current plot kind before calling ShowHelp.
			if (is2DVPlot)
				this.Tag = "223019036";
			else
				this.Tag = "223019040";
		}

		private void frmLProfile_HelpButtonClicked(object sender, CancelEventArgs e)
		{
			SetHelpTag();
			EVRALIX.Common.CommonLib.ShowHelp(this);
		}

		private void frmLProfile_HelpRequested(object sender, HelpEventArgs hlpevent)
		{
			SetHelpTag();
			Control c = (Control)sender;
			EVRALIX.Common.CommonLib.ShowHelp(this);
			// Marks the request handled so it is not passed on.
			hlpevent.Handled = true;
		}

		private void rdbTimeRecent_CheckedChanged(object sender, EventArgs e)
		{
			// The time length input is enabled only while the recent-time option is checked.
			if (rdbTimeRecent.Checked)
			{
				label2.Enabled = true;
				txtTimeLength.Enabled = true;
			}
			else
			{
				label2.Enabled = false;
				txtTimeLength.Enabled = false;
			}
		}

		private void chkTolWid_CheckedChanged(object sender, EventArgs e)
		{
			// The tolerance width input is enabled only while the tolerance checkbox is checked.
			if (chkTolWid.Checked)
			{
				label6.Enabled = true;
				txtLPTToleranceWid.Enabled = true;
			}
			else
			{
				label6.Enabled = false;
				txtLPTToleranceWid.Enabled = false;
			}
		}

		private void frmLProfile_Load(object sender, EventArgs e)
		{

		}

		private void cbxCompareModel_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Uses a direct cast, unlike the "as" cast in chkCompareModel_CheckedChanged.
			m_modelCompare = (EVRALIX.EFDC.Model)cbxCompareModel.SelectedItem;

		}

		private void cbxCompareOptions_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cbxCompareOptions.SelectedIndex >= 0)
			{
				m_kind = (ComposeType)cbxCompareOptions.SelectedIndex;
			}
		}

		private void chkCompareModel_CheckedChanged(object sender, EventArgs e)
		{
			// The compare controls are enabled together, and the compare model is read again when
			// comparison is turned on.
			cbxCompareModel.Enabled = chkCompareModel.Checked;
			cbxCompareOptions.Enabled = chkCompareModel.Checked;
			chkSameGrid.Enabled = chkCompareModel.Checked;
			if (chkCompareModel.Checked)
			{
				m_modelCompare = cbxCompareModel.SelectedItem as EVRALIX.EFDC.Model;
			}
		}

		private string GetLayerName(string layerName, string baseID, string compareID)
		{
			// The layer name comes first, then the bracketed ids. Subtrahend and Divisor put
			// compareID first; for example Minuend with "Salinity", "A", "B" gives "Salinity [A] -
			// [B]".
			switch (this.m_kind)
			{
				case ComposeType.Addition: return string.Format("{2} [{0}] + [{1}]", baseID, compareID, layerName);
				case ComposeType.Minuend: return string.Format("{2} [{0}] - [{1}]", baseID, compareID, layerName);
				case ComposeType.Subtrahend: return string.Format("{2} [{1}] - [{0}]", baseID, compareID, layerName);
				case ComposeType.Multiplication: return string.Format("{2} [{0}] × [{1}]", baseID, compareID, layerName);
				case ComposeType.Dividend: return string.Format("{2} [{0}] / [{1}]", baseID, compareID, layerName);
				case ComposeType.Divisor: return string.Format("{2} [{1}] / [{0}]", baseID, compareID, layerName);
				case ComposeType.Hypot: return string.Format("{2} √([{0}]² + [{1}]²)", baseID, compareID, layerName);
				default: return string.Format("{2} [{1}] - [{2}])", baseID, compareID, layerName);
			}
		}

		private void chkTimeCurrentPos_CheckedChanged(object sender, EventArgs e)
		{
			// Checked sets time option 0; unchecked sets option 1. Both pass a length of 0.
			SetHisTimeOpts(chkTimeCurrentPos.Checked ? 0 : 1, 0);
		}

		private void rdbSelectedCells_CheckedChanged(object sender, EventArgs e)
		{
			SetSelectedCellsControl(rdbSelectedCells.Checked);
		}

		private void SetSelectedCellsControl(bool flag)
		{
			// sp is the pixel gap added between sections.
			int sp = 6; int h1 = 0;

			grpListCells.Visible = flag;
			txtDrape.Visible = !flag;
			btnBrowse.Visible = !flag;

			// Panel2 is sized to end just below rdbFile. Room for the toolstrip, the header and
			// four rows is added when panel3 is shorter than four rows. If the total is still
			// under 200, it is recomputed without the gap; for example 50+25+20+4×22 = 183.
			if (rdbSelectedCells.Checked)//List cells
			{
				panel2.Height = rdbFile.Top + rdbFile.Height + sp;
				h1 = panel2.Height;
				if (panel3.Height < (dgvCells.RowTemplate.Height * 4))//if not enough, we extended mode
				{
					h1 += toolStrip1.Height + dgvCells.ColumnHeadersHeight + dgvCells.RowTemplate.Height * 4 + sp;
				}
				if (h1 < 200)
				{
					h1 = panel2.Height + toolStrip1.Height + dgvCells.ColumnHeadersHeight + dgvCells.RowTemplate.Height * 4;
				}
			}
			else
			{
				// Drape file mode ends the panel half a button height below the Browse button,
				// plus the gap.
				h1 = btnBrowse.Top + btnBrowse.Height + btnBrowse.Height / 2 + sp;
				panel2.Height = h1;
			}

			// Panel1 is expanded before the splitter distance is set, so the new minimum takes
			// effect.
			splitContainer1.Panel1MinSize = h1 + sp;
			splitContainer1.Panel1Collapsed = false;
			splitContainer1.SplitterDistance = h1 + sp;
			SplitContainerHei1 = grpProfile.Height;

			UpdateFormSize();
		}

		private void grpProfile_Enter(object sender, EventArgs e)
		{

		}

		private void grpGroup_Enter(object sender, EventArgs e)
		{

		}

		private void splitContainer1_Resize(object sender, EventArgs e)
		{
			int sp = SystemInformation.VerticalScrollBarWidth;

			// Widens the form by one scrollbar width whenever Panel2 shows a horizontal scrollbar.
			if (splitContainer1.Panel2.HorizontalScroll.Visible)
			{
				this.Width += sp;
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Releases designer components only when disposing is true, then lets the base form
			// clean up.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
