/*
 * Sets up a habitat dialog with two tabs, one for critical-limit time series and one for
 * suitability criteria. The constructor keeps only the tab that matches the menu item, then stores
 * the model and its habitat module before calling SetControls, which reads both. SetControls fills
 * the five parameter lists on each tab through BindCParamComboBox, fills the time-range and date
 * boxes, and loads the follow-up processing lists. It then adjusts which controls are enabled.
 * OnLoad runs once to connect the status strip and progress bar to the diagnostics output.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;

using EVRALIX.EFDC;
using EVRALIX.EFDC.Parameter.WaterQuality;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
namespace EVRALIX.EE
{
    public partial class frmHabitat : frmBase
	{
		protected EVRALIX.EFDC.Model  m_model;
		public EVRALIX.EFDC.Model Model
		{
			get { return m_model; }
			set  {m_model = value;}
		}
		/// <summary>
		/// Lists for data, overlay polygons and file items, each starting empty.
		/// </summary>
		protected List<object> m_data = new List<object>();
		protected List<OverlayLayer> m_polygons = new List<OverlayLayer>();
		protected List<FileItem> m_files = new List<FileItem>();
		protected int m_quads = 8;
		protected int m_neighbours = 3;
		protected double m_power = 3d;
		private MainMenuItems m_selectedTabItem;
		protected float[][][] Z;
		private int LC;
		private double[] AreaTotal;
		private double[] VolumeTotal;
		private double[] TotVol;
		private double[] TotHSC;
		private double[] SaveVal;
		private double[] HabIdxTotal;
		private double[] HabIdx;
		private List<Point3D> DataTvsQ;
		private float[] ChanelIdx;
		/// <summary>
		/// Has five flags, the same count as the five parameter rows on each tab.
		/// </summary>
		private bool[] isSeries = new bool[5];
		private int HabCnt;
		private double HabStart;
		private double HabEnd;
		private double[] m_times;
		private int isavehsc;
		private bool CellByCell;
		private double[][] YVal;
		private double[][] ZVal;
		private double[][] XVal;
		private List<int> cellIdx;
		private int habCellView;
		private List<TimeSeriesData> SeriesAVG;
		private HabitatModule m_hab;
		private string FileRA = "";
		private string FileHSC = "";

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

		/// <summary>
		/// Builds only the designer controls; it sets no model, so SetControls is not run on this
		/// path.
		/// </summary>
		public frmHabitat()
		{
			this.InitializeComponent();
			Icons.ApplyDialogIcon(this);
		}
		public frmHabitat(EVRALIX.EFDC.Model model, MainMenuItems selectedItem)
		{
			this.InitializeComponent();
			Icons.ApplyDialogIcon(this);
			m_selectedTabItem = selectedItem;
			// The critical-limits and habitat-analysis menu items share the limits tab; every
			// other item gets the suitability tab. The tab that is not used is removed from the
			// control rather than hidden.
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

		
			// The model, the habitat module and m_selectedTabItem must all be set before
			// SetControls. SetControls reads m_model.Results and m_hab, and BindCParamComboBox
			// reads m_selectedTabItem and Model, so reordering these lines would hit null or
			// default values.
			m_model = model;
			m_hab = m_model.HabitatModule;
			SetControls(m_model);
			LC = m_model.Grid.LC;
			Load += new EventHandler(OnLoad);
		}
		void OnLoad(object sender, System.EventArgs e)
		{
			IODiagnostic.Instance.LinkToForm(this, statusStrip, toolStripStatusLabel1, toolStripProgressBar1.ProgressBar, true); // link to form, and update toolstrip progress bars
			// Unsubscribes right away, so the diagnostics link is made only on the form's first
			// Load event.
			Load -= new EventHandler(OnLoad);
		}
		
		private void SetControls(EVRALIX.EFDC.Model model)
		{
			btnBrowseData.Enabled = true;
			btnHBrowse1.Enabled = true;
			txtHabitatFile1.Enabled = true;
			btnBrowseOutput.Enabled = true;
			txtOutput.Enabled = true;
			txtHCriteriaID.Text = "";
			HabitatModule HMod = model.HabitatModule;
			// Limits-tab lists pass false, so their selection is restored from HabitatCriteria.
			// The suitability lists below use the default true, so they are restored from HabHSC.
			BindCParamComboBox(cbxCParam1, 0, false);
			BindCParamComboBox(cbxCParam2, 1, false);
			BindCParamComboBox(cbxCParam3, 2, false);
			BindCParamComboBox(cbxCParam4, 3, false);
			BindCParamComboBox(cbxCParam5, 4, false);

			BindCParamComboBox(cbxHParam1, 0);
			BindCParamComboBox(cbxHParam2, 1);
			BindCParamComboBox(cbxHParam3, 2);
			BindCParamComboBox(cbxHParam4, 3);
			BindCParamComboBox(cbxHParam5, 4);

			// Uses the first and last result times when results exist. Otherwise it falls back to
			// the run-control start and end times. Values are shown with one decimal place; for
			// example, 365 becomes "365.0".
			m_times = m_model.Results.Times;
			if (m_times != null && m_times.Length > 0)
			{
				txtCStartDate.Text = m_times[0].ToString("F1");
				txtCEndDate.Text = m_times[m_times.Length - 1].ToString("F1");
				txtHStartDate.Text = m_times[0].ToString("F1");
				txtHEndDate.Text = m_times[m_times.Length - 1].ToString("F1");
			}
			else
			{
				txtCStartDate.Text = m_model.JsonInputData.RunControl.Timing.StartTime.ToString("F1");
				txtCEndDate.Text = m_model.JsonInputData.RunControl.Timing.EndTime.ToString("F1");
				txtHStartDate.Text = m_model.JsonInputData.RunControl.Timing.StartTime.ToString("F1");
				txtHEndDate.Text = m_model.JsonInputData.RunControl.Timing.EndTime.ToString("F1");
			}
			// HabStart and HabEnd are read back from the text just written. Each field's current
			// value is passed as the fallback argument.
			HabStart = Parse.ParseDblSafe(txtHStartDate.Text, HabStart);
			HabEnd = Parse.ParseDblSafe(txtHEndDate.Text, HabEnd);
			// Treats HabStart as a day offset from the base date; for example, 1.5 gives the base
			// date plus one day and twelve hours. If the add fails, the date boxes keep whatever
			// text they already had.
			if (DateTimeHelpers.TryAddDays(m_model.JsonInputData.RunControl.Timing.BaseDate, HabStart, out DateTime result))
			{
				tbxStartDate.Text = result.ToString(StringConstants.FormatDateTime);
				tbxSStart.Text = result.ToString(StringConstants.FormatDateTime);
			}
			if (DateTimeHelpers.TryAddDays(m_model.JsonInputData.RunControl.Timing.BaseDate, HabEnd, out DateTime result1))
			{
				tbxEndDate.Text = result1.ToString(StringConstants.FormatDateTime);
				tbxSEnd.Text = result1.ToString(StringConstants.FormatDateTime);
			}
			// Both tabs' criteria ID boxes get the same run name from the habitat module.
			txtHCriteriaID.Text = m_hab.HabitatRun;
			txtCriteriaID.Text = m_hab.HabitatRun;
			txtHabSC.Text = m_hab.HSCSettings;
			txtHabCLS.Text = m_hab.HCLSettings;
			// Both tabs' lists are filled: the limits-tab averaging and follow-up lists and the
			// suitability follow-up list.
			{
				// Each list is cleared before being filled, so calling SetControls again does not
				// duplicate entries. Each list starts on its first item.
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
			// Runs only when either output file exists in the #output folder. Because each line
			// ORs with the control's current Enabled state, this step can only enable controls and
			// never disables them. A HabitatAnalysis value of 1 enables the first suitability row,
			// and 0 enables the first limits row.
			if (File.Exists(Path.Combine(model.WorkPath, "#output", "EE_WS.OUT")) || File.Exists(Path.Combine(model.WorkPath, "#output", "surfcon.out")))
			{
				cbxHParam1.Enabled = (HMod.HabitatAnalysis == 1) || cbxHParam1.Enabled;
				cbxHSeries1.Enabled = (HMod.HabitatAnalysis == 1) || cbxHSeries1.Enabled;
				cbxCParam1.Enabled = (HMod.HabitatAnalysis == 0) || cbxCParam1.Enabled;
				cbxCSeries1.Enabled = (HMod.HabitatAnalysis == 0) || cbxCSeries1.Enabled;
			}
			// Runs after all combos are bound, so it sees the restored selections and not the
			// default index 0.
			EnableHSCHabitatFile();
			// Uses the same menu-item test as the constructor, so the control setup matches the
			// tab that was kept.
			if (m_selectedTabItem == MainMenuItems.CriticalLimitsTimeSeries || m_selectedTabItem == MainMenuItems.HabitatAnalysis)
				HCLControls();
			else
				HSCControls();
			// Tooltip delays are in milliseconds: a 1 s wait before showing, 5 s on screen, and
			// 0.5 s between tips.
			toolTipHabitatC.AutoPopDelay = 5000;
			toolTipHabitatC.InitialDelay = 1000;
			toolTipHabitatC.ReshowDelay = 500;
			toolTipHabitat.AutoPopDelay = 5000;
			toolTipHabitat.InitialDelay = 1000;
			toolTipHabitat.ReshowDelay = 500;
		}
		/// <summary>
		/// Index 1 is "Channel Index" only when the suitability menu item is selected, because
		/// BindCParamComboBox inserts that entry second in that case. Under other menu items, index
		/// 1 is "Bottom Elevation". The habitat file box and its browse button are enabled if any
		/// of the five suitability rows has index 1 selected.
		/// </summary>
		private void EnableHSCHabitatFile()
		{
			if (cbxHParam1.SelectedIndex == 1 || cbxHParam2.SelectedIndex == 1 || cbxHParam3.SelectedIndex == 1 || cbxHParam4.SelectedIndex == 1 || cbxHParam5.SelectedIndex == 1)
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
		private void tabPageCLS_Click(object sender, EventArgs e)
		{

		}
		/// <summary>
		/// Rebuilds the parameter list from scratch in a fixed order. The order is "Not Used", an
		/// optional "Channel Index", the five hydrodynamic quantities, then entries for each model
		/// module that is on, and finally the water-quality groups with phytoplankton and
		/// zooplankton class names. The position of each entry therefore depends on the model's
		/// settings, so code that compares indexes must allow for this.
		/// </summary>
		private void BindCParamComboBox(ComboBox cbx, int idx,bool isSuitablityCriteria = true)
		{
			string txt;
			cbx.Items.Clear();
			cbx.Items.Add(new ComboboxItem("Not Used", "Not Used"));
			if (m_selectedTabItem == MainMenuItems.HabitatSuitabilityAnalysis)
				cbx.Items.Add(new ComboboxItem("Channel Index", "Channel Index"));
			cbx.Items.Add(new ComboboxItem("Bottom Elevation", "Bottom Elevation"));
			cbx.Items.Add(new ComboboxItem("Water Depth", "Water Depth"));
			cbx.Items.Add(new ComboboxItem("Bed Shear", "Bed Shear"));
			cbx.Items.Add(new ComboboxItem("Fraction of Light", "Fraction of Light"));
			cbx.Items.Add(new ComboboxItem("Velocity", "Velocity"));
			if (m_model.IsSalinityOn)
				cbx.Items.Add(new ComboboxItem("Salinity", "Salinity"));             
            if (m_model.IsTemperatureOn)
				cbx.Items.Add(new ComboboxItem("Temperature", "Temperature"));

            if (m_model.TracerModule.Enabled)
				cbx.Items.Add(new ComboboxItem("Tracer", "Tracer"));
			if (m_model.SedimentModule.SedZLJ.Enabled || m_model.SedimentModule.SedOrg.Cohesives.Enabled)
				cbx.Items.Add(new ComboboxItem("Cohesive", "Cohesive"));
			if (m_model.SedimentModule.SedOrg.NonCohesives.Enabled)
				cbx.Items.Add(new ComboboxItem("Non-Cohesive", "Non-Cohesive"));
            if (m_model.ChemFate.Enabled)
                cbx.Items.Add(new ComboboxItem("Chemical Fate and Transport", "Chemical Fate and Transport"));
			if (m_model.IsSedimentOn)
				cbx.Items.Add(new ComboboxItem("TSS", "TSS"));
			if (m_model.IsWaterQualityOn)
			{
				// Builds the water-quality parameter set for the current WQ version before
				// QuantityGroupsWQ is queried. Each group is then shown with a "WQ: " prefix.
				WqParamHelpers.GetParametersWQ(!m_model.WQModule.IsWQ102);
				foreach (string quantGroup in m_model.Parameters.QuantityGroupsWQ(false))
				{
					txt = string.Format("WQ: {0}",quantGroup);
					cbx.Items.Add(new ComboboxItem(txt, txt));
				}
				var phyto = m_model.WQModule.SubModules.Phyto;
				var zoop = m_model.WQModule.SubModules.Zoop;
				if (phyto != null)
					for (int i = 0; i < phyto.Classes.Count; i++)
					{
						txt = phyto.Classes[i].Name;
						cbx.Items.Add(new ComboboxItem(txt, txt));
					}
				// The zooplankton entries are added only when that submodule exists, in the same
				// way as the phytoplankton classes above.
				if (m_model != null && m_model.WQModule.SubModules.Zoop != null)
					for (int i = 0; i < zoop.Classes.Count; i++)
					{
						txt = m_model.WQModule.SubModules.Zoop.Classes[i].Name;
						cbx.Items.Add(new ComboboxItem(txt, txt));
					}
			}
			// Starts on "Not Used". FindString then selects the first item whose text begins with
			// the stored description, ignoring case. If nothing matches it returns -1, which
			// leaves the combo with no selection.
			cbx.SelectedIndex = 0;
			if (isSuitablityCriteria)
			{
				// If HabHSC is null or has no entry at idx, the combo stays on "Not Used". For
				// example, a two-entry array leaves rows 3 to 5 unchanged.
				if (Model.HabitatModule.HabHSC != null && idx < Model.HabitatModule.HabHSC.Length)
					cbx.SelectedIndex = cbx.FindString(Model.HabitatModule.HabHSC[idx].Desc);
				// A restored selection at index 1 enables the habitat file input, matching the
				// rule in EnableHSCHabitatFile.
				if (cbx.SelectedIndex == 1)
				{
					btnHBrowse1.Enabled = true;
					txtHabitatFile1.Enabled = true;
				}
			}
			else
			{
				// Limits criteria also need a non-null entry at idx before their description is
				// looked up.
				if (Model.HabitatModule.HabitatCriteria != null && idx < Model.HabitatModule.HabitatCriteria.Length && Model.HabitatModule.HabitatCriteria[idx] != null)
					cbx.SelectedIndex = cbx.FindString(Model.HabitatModule.HabitatCriteria[idx].Desc);
			}
			// Passes the one-based row number, so idx 0 passes 1 and idx 4 passes 5.
			VisiableControls(idx + 1);
		}
	}
}
