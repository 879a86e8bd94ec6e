/*
 * A habitat-analysis setup form that shows one of two tabs, a critical-limits tab or a
 * suitability-criteria tab, depending on the menu item it was opened from. The constructor stores
 * the menu item and the model's habitat module before calling SetControls, because SetControls and
 * the binding it triggers read both. SetControls fills five parameter combo boxes for each tab
 * through BindCParamComboBox, restoring saved selections. It then fills the time fields and the
 * secondary-processing choices and sets which controls are enabled. Each row's change handler
 * shows or hides that row through VisiableControls and enables the next row only when the current
 * one is in use.
 */
#region

using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;
using SystemIO = System.IO;

#endregion

namespace EVRALIX.EE
{
	public partial class frmHabitat : frmBase
	{
		#region Properties

		/// <summary>
		/// Backing field for Model; the constructor assigns it before SetControls runs, and every
		/// method here reads this field rather than a parameter.
		/// </summary>
		protected EVRALIX.EFDC.Model m_model;

		public EVRALIX.EFDC.Model Model
		{
			get
			{
				return m_model;
			}
			set
			{
				m_model = value;
			}
		}

		protected List<object> m_data = new();
		protected List<OverlayLayer> m_polygons = new();
		protected List<FileItem> m_files = new();

		private MainMenuItems m_selectedTabItem;

		#region Private Recommend values to user

		protected int m_quads = 8;
		protected int m_neighbours = 3;
		protected double m_power = 3;

		#endregion

		#endregion
		/// <summary>
		/// Only builds the controls and sets the icon; m_model stays null and SetControls is never
		/// run on this path.
		/// </summary>
		public frmHabitat()
		{
			InitializeComponent();

			// Uses the icon associated with the running executable as the form icon.
			this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
		}

		/// <summary>
		/// Order matters: m_selectedTabItem and m_hab must be assigned before SetControls, since
		/// BindCParamComboBox reads the menu item and SetControls reads m_hab.HabitatRun and its
		/// settings strings.
		/// </summary>
		public frmHabitat(EVRALIX.EFDC.Model model, MainMenuItems selectedItem)
		{
			InitializeComponent();

			this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);

			m_selectedTabItem = selectedItem;
			// CriticalLimitsTimeSeries and HabitatAnalysis keep the critical-limits tab; every
			// other menu item keeps the suitability-criteria tab instead.
			if (selectedItem == MainMenuItems.CriticalLimitsTimeSeries || selectedItem == MainMenuItems.HabitatAnalysis)
			{
				tabControlHabitat.TabPages.Remove(tabPageHSC);
				tabControlHabitat.SelectTab(tabPageCLS);
				this.Tag = "274726913";
			}
			else
			{
				tabControlHabitat.TabPages.Remove(tabPageCLS);
				tabControlHabitat.SelectTab(tabPageHSC);
				this.Tag = "274792449";
			}

			m_model = model;
			m_hab = m_model.HabitatModule;
			SetControls(m_model);
			LC = m_model.Grid.LC;

			#region dotnet9 update
			// Linked after SetControls, so the status label and progress bar are tied to the
			// shared diagnostic instance only once the controls are filled.
			m_diag = IODiagnostic.Instance;
			m_diag.LinkToForm(this, statusStrip, toolStripStatusLabel1, toolStripProgressBar1.ProgressBar);
			#endregion
		}

		#region Private Variables
		protected IODiagnostic m_diag = null;
		/// <summary>
		/// One flag per parameter row; each tab has five rows.
		/// </summary>
		private bool[] isSeries = new bool[5];
		protected float[][][] Z;
		/// <summary>
		/// Copied from the model grid in the constructor; it keeps 0 until then.
		/// </summary>
		int LC = 0;
		double[] AreaTotal;
		double[] VolumeTotal;
		double[] TotVol;
		double[] TotHSC;
		double[] SaveVal;
		double[] HabIdxTotal;
		double[] HabIdx;
		private List<Point3D> DataTvsQ;
		float[] ChanelIdx;
		int HabCnt = 0;
		double HabStart;
		double HabEnd;
		string FileRA = "";
		string FileHSC = "";
		double[] m_times;
		int isavehsc = 0;
		bool CellByCell;
		double[][] YVal;
		double[][] ZVal;
		double[][] XVal;
		List<int> cellIdx;
		int habCellView;
		private List<TimeSeriesData> SeriesAVG;
		private HabitatModule m_hab;


		#endregion

		#region Controls

		private System.ComponentModel.IContainer components;
		private Button btnOK;
		private Button btnCancel;
		private Panel panel1;
		private ToolTip toolTipHabitat;
		private TabControl tabControlHabitat;
		private TabPage tabPageCLS;
		private TextBox txtCSubset;
		private GroupBox groupBox1;
		private CheckBox cbxCellByCell;
		private TextBox txtCEndDate;
		private TextBox txtCStartDate;
		private Label label16;
		private Label label8;
		private Button btnCGenerateInitialTimeSeries;
		private CheckBox cbxCSeries5;
		private CheckBox cbxCSeries4;
		private CheckBox cbxCSeries3;
		private CheckBox cbxCSeries2;
		private CheckBox cbxCSeries1;
		private TextBox txtCLayer5;
		private TextBox txtCLayer4;
		private TextBox txtCLayer3;
		private TextBox txtCLayer2;
		private TextBox txtCLayer1;
		private TextBox txtCMaximum5;
		private TextBox txtCMaximum4;
		private TextBox txtCMaximum3;
		private TextBox txtCMaximum2;
		private TextBox txtCMaximum1;
		private TextBox txtCMinimum5;
		private TextBox txtCMinimum4;
		private TextBox txtCMinimum3;
		private TextBox txtCMinimum2;
		private TextBox txtCMinimum1;
		private ComboBox cbxCParam5;
		private ComboBox cbxCParam4;
		private ComboBox cbxCParam3;
		private ComboBox cbxCParam2;
		private ComboBox cbxCParam1;
		private Label label6;
		private Label label5;
		private Label label4;
		private Label label3;
		private Label label9;
		private Label label2;
		private TextBox txtCriteriaID;
		private Label label1;
		private Button btnSave;
		private Button btnCBrowse;
		private Button btnLoad;
		private TabPage tabPageHSC;
		private GroupBox grpHSCTool;
		private Button cmdBuildIJChannelIndex;
		private GroupBox grpHSecondaryProcessing;
		private ComboBox cbxHSCSecondary;
		private Label lblTvsQ;
		private Label label18;
		private Button btnViewWUAVersusQ;
		private Button btnViewWUATimeSeries;
		private TextBox txtTvsQ;
		private TextBox txtHabitatFile2;
		private TextBox txtHabitatFile1;
		private GroupBox groupBox3;
		private TextBox txtHEndDate;
		private TextBox txtHStartDate;
		private Label label22;
		private Label label19;
		private Button btnHGenerateInitialTimeSeries;
		private CheckBox cbxHSeries5;
		private CheckBox cbxHSeries4;
		private CheckBox cbxHSeries3;
		private CheckBox cbxHSeries2;
		private CheckBox cbxHSeries1;
		private TextBox txtHLayer5;
		private TextBox txtHLayer4;
		private TextBox txtHLayer3;
		private TextBox txtHLayer2;
		private TextBox txtHLayer1;
		private TextBox txtSuitabilityCurve5;
		private TextBox txtSuitabilityCurve4;
		private TextBox txtSuitabilityCurve3;
		private TextBox txtSuitabilityCurve2;
		private TextBox txtSuitabilityCurve1;
		private ComboBox cbxHParam5;
		private ComboBox cbxHParam4;
		private ComboBox cbxHParam3;
		private ComboBox cbxHParam2;
		private ComboBox cbxHParam1;
		private Label label20;
		private Label label21;
		private Label label27;
		private Label label23;
		private Label label24;
		private Label label25;
		private TextBox txtHCriteriaID;
		private Label label26;
		private Button btnHBrowse2;
		private Button btnHSave;
		private Button btnHBrowse1;
		private Button btnHLoad;
		private Button btnViewHSCTimeSeries;
		private Button btnViewWUVTimeSeries;
		private Button btnViewTotalVolumeTimeSeries;
		private Button btnViewParamTimeSeries;
		private TextBox txtDataFile;
		private Label label10;
		private Button btnBrowseData;
		private TextBox txtOutput;
		private Label label11;
		private Button btnBrowseOutput;
		private StatusStrip statusStrip;
		private ToolStripStatusLabel toolStripStatusLabel;
		private ToolStripStatusLabel toolStripStatusLabel1;
		private ToolStripProgressBar toolStripProgressBar1;
		private Panel panel2;
		private Panel panel3;
		private TextBox txtHSCResult;
		private Label label13;
		private Button btnBrowseHSCResult;
		private TextBox tbxStartDate;
		private TextBox tbxEndDate;
		private TextBox tbxSStart;
		private TextBox tbxSEnd;
		private TextBox txtHabCLS;
		private Label label14;
		private TextBox txtHabSC;
		private Label label15;
		private GroupBox grpSecondaryProcessing;
		private ComboBox cbxSecondary;
		private ComboBox cbxHabAvg;
		private TextBox txtData;
		private Label lblDailyValue;
		private Label lblL;
		private Label label12;
		private Label lblDays;
		private Label label7;
		private Button btnViewDomainCIndex;
		private TextBox txtCritical;
		private Button btnDataLoad;
		private Button btnRunningAverage;
		private Button btnViewCell;
		private TextBox txtL;
		private Panel panel4;
		private Panel panel5;
		private ToolTip toolTipHabitatC;

		#endregion

		#region Event Handlers

		/// <summary>
		/// Fills both tabs' parameter lists, start and end times, and option lists from the model.
		/// It then adjusts enable states and tooltip timing; it expects m_model and m_hab to be
		/// set.
		/// </summary>
		private void SetControls(EVRALIX.EFDC.Model model)
		{
			btnBrowseData.Enabled = true;
			btnHBrowse1.Enabled = true;
			txtHabitatFile1.Enabled = true;
			btnBrowseOutput.Enabled = true;
			txtOutput.Enabled = true;

			txtHCriteriaID.Text = "";

			HabitatModule h = model.HabitatModule;

			// The critical-limits rows restore from HabitatCriteria; the cbxHParam rows below pass
			// true and restore from HabHSC instead.
			BindCParamComboBox(cbxCParam1, 0, false);
			BindCParamComboBox(cbxCParam2, 1, false);
			BindCParamComboBox(cbxCParam3, 2, false);
			BindCParamComboBox(cbxCParam4, 3, false);
			BindCParamComboBox(cbxCParam5, 4, false);

			BindCParamComboBox(cbxHParam1, 0, true);
			BindCParamComboBox(cbxHParam2, 1, true);
			BindCParamComboBox(cbxHParam3, 2, true);
			BindCParamComboBox(cbxHParam4, 3, true);
			BindCParamComboBox(cbxHParam5, 4, true);

			// Simulation result times are preferred; model timing TBEGIN/TEND is used only when
			// there are no result times. With times {0.0, 0.5, …, 30.0}, the fields show "0.0" and
			// "30.0".
			m_times = m_model.Results.Times;
			if (m_times != null && m_times.Length != 0)
			{
				txtCStartDate.Text = m_times[0].ToString("F1");
				txtCEndDate.Text = m_times[m_times.Length - 1].ToString("F1");
				txtHStartDate.Text = m_times[0].ToString("F1");
				txtHEndDate.Text = m_times[m_times.Length - 1].ToString("F1");
			}
			else
			{
				txtCStartDate.Text = m_model.Timing.TBEGIN.ToString("F1");
				txtCEndDate.Text = m_model.Timing.TEND.ToString("F1");
				txtHStartDate.Text = m_model.Timing.TBEGIN.ToString("F1");
				txtHEndDate.Text = m_model.Timing.TEND.ToString("F1");
			}

			// The day numbers just written as text are parsed back into HabStart and HabEnd, with
			// each field's current value passed as the second argument.
			HabStart = Utilities.ParseDblSafe(txtHStartDate.Text, HabStart, "");
			HabEnd = Utilities.ParseDblSafe(txtHEndDate.Text, HabEnd, "");

			// Day numbers are offsets from DateBase: HabStart = 1.5 gives DateBase plus 1 day 12
			// hours, formatted with FormatDateTime.
			tbxStartDate.Text = m_model.Timing.DateBase.AddDays(HabStart).ToString(StringConstants.FormatDateTime);
			tbxEndDate.Text = m_model.Timing.DateBase.AddDays(HabEnd).ToString(StringConstants.FormatDateTime);
			tbxSStart.Text = m_model.Timing.DateBase.AddDays(HabStart).ToString(StringConstants.FormatDateTime);
			tbxSEnd.Text = m_model.Timing.DateBase.AddDays(HabEnd).ToString(StringConstants.FormatDateTime);

			txtHCriteriaID.Text = m_hab.HabitatRun;
			txtCriteriaID.Text = m_hab.HabitatRun;
			txtHabSC.Text = m_hab.HSCSettings;
			txtHabCLS.Text = m_hab.HCLSettings;
			// Only one group of option lists is filled. HabitatAnalysis 0 fills the averaging and
			// secondary lists for critical limits; any other value fills the suitability secondary
			// list, leaving the other combos as they were.
			if (h.HabitatAnalysis == 0)
			{
				cbxHabAvg.Items.Clear();
				cbxHabAvg.Items.Add("Daily Average");
				cbxHabAvg.Items.Add("Daily Maximum");
				cbxHabAvg.Items.Add("Daily Minimum");
				cbxHabAvg.Items.Add("Twice Daily Max");
				cbxHabAvg.Items.Add("Twice Daily Min");
				cbxHabAvg.SelectedIndex = 0;

				cbxSecondary.Items.Clear();
				cbxSecondary.Items.Add("Nothing");
				cbxSecondary.Items.Add("Domain Average");
				cbxSecondary.Items.Add("Running Averages");
				cbxSecondary.Items.Add("Single Cell Time Series");
				cbxSecondary.SelectedIndex = 0;
			}
			else
			{
				cbxHSCSecondary.Items.Clear();
				cbxHSCSecondary.Items.Add("Nothing");
				cbxHSCSecondary.Items.Add("WUA Time Series");
				cbxHSCSecondary.Items.Add("WUA versus Q");
				cbxHSCSecondary.Items.Add("HSC Time Series");
				cbxHSCSecondary.Items.Add("WUV Time Series");
				cbxHSCSecondary.Items.Add("Volume Time Series");
				cbxHSCSecondary.Items.Add("Param Time Series");
				cbxHSCSecondary.SelectedIndex = 0;
			}

			// Runs only when either output file exists in the work path. Only row 1 of each tab is
			// touched.
			if ((File.Exists(Path.Combine(model.WorkPath, @"#output\EE_WS.OUT")) == true || File.Exists(Path.Combine(model.WorkPath, @"#output\surfcon.out")) == true))
			{
				// Each expression is just its condition: a control already enabled stays enabled,
				// so this can turn row 1 on but never off.
				cbxHParam1.Enabled = (h.HabitatAnalysis == 1 || cbxHParam1.Enabled == true) ? true : false;
				cbxHSeries1.Enabled = (h.HabitatAnalysis == 1 || cbxHSeries1.Enabled == true) ? true : false;
				cbxCParam1.Enabled = (h.HabitatAnalysis == 0 || cbxCParam1.Enabled == true) ? true : false;
				cbxCSeries1.Enabled = (h.HabitatAnalysis == 0 || cbxCSeries1.Enabled == true) ? true : false;
			}

			// Called after binding so it sees the restored selections; it can disable the habitat
			// file box and browse button that were enabled at the top of this method.
			EnableHSCHabitatFile();

			// Picks the control set by the same menu-item rule the constructor uses for the tabs.
			if (m_selectedTabItem == MainMenuItems.CriticalLimitsTimeSeries || m_selectedTabItem == MainMenuItems.HabitatAnalysis)
			{
				HCLControls();
			}
			else
			{
				HSCControls();
			}

			// Tooltip timings in milliseconds: tips stay 5 s, appear after 1 s, and reappear after
			// 0.5 s when moving between controls.
			this.toolTipHabitatC.AutoPopDelay = 5000;
			this.toolTipHabitatC.InitialDelay = 1000;
			this.toolTipHabitatC.ReshowDelay = 500;
			this.toolTipHabitat.AutoPopDelay = 5000;
			this.toolTipHabitat.InitialDelay = 1000;
			this.toolTipHabitat.ReshowDelay = 500;
		}

		/// <summary>
		/// Enables the habitat file box and browse button when any suitability row has index 1
		/// selected, and disables both otherwise. Index 1 is "Channel Index" only when the menu
		/// item is HabitatSuitabilityAnalysis; otherwise it is "Bottom Elevation".
		/// </summary>
		private void EnableHSCHabitatFile()
		{
			if (cbxHParam1.SelectedIndex == 1 || cbxHParam2.SelectedIndex == 1 ||
				 cbxHParam3.SelectedIndex == 1 || cbxHParam4.SelectedIndex == 1 || cbxHParam5.SelectedIndex == 1)
			{
				txtHabitatFile1.Enabled = true;
				btnHBrowse1.Enabled = true;
			}
			else
			{
				txtHabitatFile1.Enabled = false;
				btnHBrowse1.Enabled = false;
			}
		}
		#region Initialize Layout

		private void tabPageCLS_Click(object sender, EventArgs e)
		{

		}

		#endregion

		#region Initalize Methods


		/// <summary>
		/// Rebuilds a row's parameter list, then restores the saved choice for slot idx (0–4) and
		/// sets the row's visibility. The list depends on the model's module switches, so the
		/// position of every entry after "Velocity" varies with them. Saved descriptions are
		/// therefore matched by text, not by index.
		/// </summary>
		private void BindCParamComboBox(ComboBox cbx, int idx, Boolean isSuitablityCriteria = true)
		{
			cbx.Items.Clear();
			// "Not Used" is always index 0; VisiableControls and the chained enabling in the
			// change handlers treat index 0 as an unused row.
			cbx.Items.Add(new ComboboxItem("Not Used", "Not Used"));
			if (m_selectedTabItem == MainMenuItems.HabitatSuitabilityAnalysis)
			{
				cbx.Items.Add(new ComboboxItem("Channel Index", "Channel Index"));
			}
			cbx.Items.Add(new ComboboxItem("Bottom Elevation", "Bottom Elevation"));
			cbx.Items.Add(new ComboboxItem("Water Depth", "Water Depth"));
			cbx.Items.Add(new ComboboxItem("Bed Shear", "Bed Shear"));
			cbx.Items.Add(new ComboboxItem("Fraction of Light", "Fraction of Light"));
			cbx.Items.Add(new ComboboxItem("Velocity", "Velocity"));
			if (m_model.IsSalinityOn == true)
			{
				cbx.Items.Add(new ComboboxItem("Salinity", "Salinity"));
			}
			if (m_model.IsTemperatureOn == true)
			{
				cbx.Items.Add(new ComboboxItem("Temperature", "Temperature"));
			}
			if (m_model.IsDyeOn == true)
			{
				cbx.Items.Add(new ComboboxItem("Dye", "Dye"));
			}
			if (m_model.IsCohesiveOn)
			{
				cbx.Items.Add(new ComboboxItem("Cohesive", "Cohesive"));
			}
			if (m_model.IsNoncohesiveOn)
			{
				cbx.Items.Add(new ComboboxItem("Non-Cohesive", "Non-Cohesive"));
			}
			if (m_model.IsToxicsOn)
			{
				cbx.Items.Add(new ComboboxItem("Chemical Fate and Transport", "Chemical Fate and Transport"));
			}
			if (m_model.IsSedimentOn == true)
			{
				cbx.Items.Add(new ComboboxItem("TSS", "TSS"));
			}


			if (m_model.IsWaterQualityOn == true)
			{
				// Called before listing the water-quality groups, with the inverse of the module's
				// IsWQ102 flag; each group is listed as "WQ: " plus its name.
				WaterQuality.GetParametersWQ(!m_model.WQModule.IsWQ102);
				foreach (string s in m_model.Parameters.QuantityGroupsWQ(false))
				{
					string tmpItem = "WQ: " + s;
					cbx.Items.Add(new ComboboxItem(tmpItem, tmpItem));
				}

				PhytoplanktonModule phyto = m_model.PhytoModule;
				ZooplanktonModule zoop = m_model.ZoopModule;

				// phyto.NALGAE is read only when a PhytoModule exists.
				if (phyto != null)
				{
					m_model.NALGAE = phyto.NALGAE;
					for (int i = 0; i < phyto.Classes.Count; i++)
					{
						string sTmp = phyto.Classes[i].Name;
						cbx.Items.Add(new ComboboxItem(sTmp, sTmp));
					}
				}

				// Zooplankton names follow the phytoplankton names; NZOOP gives how many Classes
				// entries are read.
				if (m_model != null && m_model.ZoopModule != null)
				{
					for (int i = 0; i < zoop.NZOOP; i++)
					{
						string sTmp = m_model.ZoopModule.Classes[i].Name;
						cbx.Items.Add(new ComboboxItem(sTmp, sTmp));
					}
				}
			}

			// Defaults to "Not Used" in case there is no saved entry for this slot.
			cbx.SelectedIndex = 0;
			if (isSuitablityCriteria == true)
			{
				// FindString matches the saved description against the items' text and returns -1
				// when none matches, which leaves the combo with no selection.
				if (Model.HabitatModule.HabHSC != null && idx < Model.HabitatModule.HabHSC.Length)
				{
					cbx.SelectedIndex = cbx.FindString(Model.HabitatModule.HabHSC[idx].Desc);
				}

				// With "Channel Index" present, index 1 is that entry, and the habitat file inputs
				// are enabled for it.
				if (cbx.SelectedIndex == 1)
				{
					btnHBrowse1.Enabled = true;
					txtHabitatFile1.Enabled = true;
				}    
			}
			else
			{
				// Criteria entries can be null individually, so the element is checked as well as
				// the array length.
				if (Model.HabitatModule.HabitatCriteria != null &&
					idx < Model.HabitatModule.HabitatCriteria.Length && Model.HabitatModule.HabitatCriteria[idx] != null)
				{
					cbx.SelectedIndex = cbx.FindString(Model.HabitatModule.HabitatCriteria[idx].Desc);
				}
			}

			// Converts the 0-based slot into the 1-based row number VisiableControls expects.
			VisiableControls(idx + 1);
		}

		/// <summary>
		/// Hides a row's inputs when its combo is at index 0 ("Not Used") and shows them otherwise.
		/// Rows 1–5 are handled, and any other number does nothing. The suitability row is used
		/// only for HabitatSuitabilityAnalysis; every other menu item toggles the critical-limits
		/// row.
		/// </summary>
		private void VisiableControls(int idx)
		{
			switch (idx)
			{
			case 1:
				if (m_selectedTabItem == MainMenuItems.HabitatSuitabilityAnalysis)
				{
					txtSuitabilityCurve1.Visible = (cbxHParam1.SelectedIndex == 0) ? false : true; 
					txtHLayer1.Visible = (cbxHParam1.SelectedIndex == 0) ? false : true;  
					cbxHSeries1.Visible = (cbxHParam1.SelectedIndex == 0) ? false : true;
				}
				else
				{
					txtCMinimum1.Visible = (cbxCParam1.SelectedIndex == 0) ? false : true;
					txtCMaximum1.Visible = (cbxCParam1.SelectedIndex == 0) ? false : true;
					txtCLayer1.Visible = (cbxCParam1.SelectedIndex == 0) ? false : true;
					cbxCSeries1.Visible = (cbxCParam1.SelectedIndex == 0) ? false : true;
				}
				break;
			case 2:
				if (m_selectedTabItem == MainMenuItems.HabitatSuitabilityAnalysis)
				{
					txtSuitabilityCurve2.Visible = (cbxHParam2.SelectedIndex == 0) ? false : true;
					txtHLayer2.Visible = (cbxHParam2.SelectedIndex == 0) ? false : true;
					cbxHSeries2.Visible = (cbxHParam2.SelectedIndex == 0) ? false : true;
				}
				else
				{
					txtCMinimum2.Visible = (cbxCParam2.SelectedIndex == 0) ? false : true;
					txtCMaximum2.Visible = (cbxCParam2.SelectedIndex == 0) ? false : true;
					txtCLayer2.Visible = (cbxCParam2.SelectedIndex == 0) ? false : true;
					cbxCSeries2.Visible = (cbxCParam2.SelectedIndex == 0) ? false : true;
				}
				break;
			case 3:
				if (m_selectedTabItem == MainMenuItems.HabitatSuitabilityAnalysis)
				{
					txtSuitabilityCurve3.Visible = (cbxHParam3.SelectedIndex == 0) ? false : true;
					txtHLayer3.Visible = (cbxHParam3.SelectedIndex == 0) ? false : true;
					cbxHSeries3.Visible = (cbxHParam3.SelectedIndex == 0) ? false : true;
				}
				else
				{
					txtCMinimum3.Visible = (cbxCParam3.SelectedIndex == 0) ? false : true;
					txtCMaximum3.Visible = (cbxCParam3.SelectedIndex == 0) ? false : true;
					txtCLayer3.Visible = (cbxCParam3.SelectedIndex == 0) ? false : true;
					cbxCSeries3.Visible = (cbxCParam3.SelectedIndex == 0) ? false : true;
				}
				break;
			case 4:
				if (m_selectedTabItem == MainMenuItems.HabitatSuitabilityAnalysis)
				{
					txtSuitabilityCurve4.Visible = (cbxHParam4.SelectedIndex == 0) ? false : true;
					txtHLayer4.Visible = (cbxHParam4.SelectedIndex == 0) ? false : true;
					cbxHSeries4.Visible = (cbxHParam4.SelectedIndex == 0) ? false : true;
				}
				else
				{
					txtCMinimum4.Visible = (cbxCParam4.SelectedIndex == 0) ? false : true;
					txtCMaximum4.Visible = (cbxCParam4.SelectedIndex == 0) ? false : true;
					txtCLayer4.Visible = (cbxCParam4.SelectedIndex == 0) ? false : true;
					cbxCSeries4.Visible = (cbxCParam4.SelectedIndex == 0) ? false : true;
				}
				break;
			case 5:
				if (m_selectedTabItem == MainMenuItems.HabitatSuitabilityAnalysis)
				{
					txtSuitabilityCurve5.Visible = (cbxHParam5.SelectedIndex == 0) ? false : true;
					txtHLayer5.Visible = (cbxHParam5.SelectedIndex == 0) ? false : true;
					cbxHSeries5.Visible = (cbxHParam5.SelectedIndex == 0) ? false : true;
				}
				else
				{
					txtCMinimum5.Visible = (cbxCParam5.SelectedIndex == 0) ? false : true;
					txtCMaximum5.Visible = (cbxCParam5.SelectedIndex == 0) ? false : true;
					txtCLayer5.Visible = (cbxCParam5.SelectedIndex == 0) ? false : true;
					cbxCSeries5.Visible = (cbxCParam5.SelectedIndex == 0) ? false : true;
				}
				break;
			}

		}

		#endregion

		/// <summary>
		/// Acts only while the combo has focus, so selections set in code during binding do not
		/// trigger it.
		/// </summary>
		private void cbxCParam1_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (cbxCParam1.Focused == true)
			{
				VisiableControls(1);

				// Rows are chained: row 2 can be picked only once row 1 uses a parameter. Setting
				// row 1 back to "Not Used" disables row 2 but keeps its selection.
				cbxCParam2.Enabled = cbxCParam1.SelectedIndex == 0 ? false : true;
				txtCLayer1.Enabled = EnableCLayer(cbxCParam1);
			}
		}

		/// <summary>
		/// Same focus-guarded pattern as row 1, gating row 3 on row 2.
		/// </summary>
		private void cbxCParam2_SelectedIndexChanged(object sender, EventArgs e)
		{

			if (cbxCParam2.Focused == true)
			{
				VisiableControls(2);

				cbxCParam3.Enabled = cbxCParam2.SelectedIndex == 0 ? false : true;
				txtCLayer2.Enabled = EnableCLayer(cbxCParam2);
			}
		}

		#endregion
	}
}
