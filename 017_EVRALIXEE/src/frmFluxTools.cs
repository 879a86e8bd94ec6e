/*
 * Dialog that extracts the flow or constituent flux across a transect file from model results,
 * then shows it as a time-series chart or a text report. SetControls pulls the run start and end
 * times and the last-used choices from saved settings. BindCombobox fills the constituent list
 * from whichever model modules are on, and a change of constituent decides which class,
 * sediment-class and toxic-option controls appear. ProcessFluxes reads every control, saves the
 * choices back to settings, builds a Station and runs its FluxTool. The Plot and Report buttons
 * share that path and differ only in how the resulting flux data is shown.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Controls;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.Parameter;
using EVRALIX.EFDC.Parameter.WaterQuality;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Enums;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    public class frmFluxTools : frmBase
    {
        /// <summary>
        /// Owner of the dialog; when it is a frmMain, charts are parented to it, watermarked and
        /// hooked to its Julian-date toggle, otherwise this dialog parents them.
        /// </summary>
        protected Form m_parent = null;
        protected Model m_model = null;
        /// <summary>
        /// Run start and end times, taken from the model timing in SetControls and used there only
        /// to pre-fill the From and To boxes.
        /// </summary>
        protected double m_begin;
        protected double m_end;

        private IContainer components;
        private GroupBox grpFluxOpts;
        private Label label3;
        private TextBox txtTransect;
        private Button btnReturn;
        private Button btnOK;
        private Button btnBrowse;
        private Label label1;
        private ComboBox cbxConstituent;
        private GroupBox groupBox2;
        private RadioButton rdbTime;
        private RadioButton rdbRange;
        private RadioButton rdbSeries;
        private TextBox txtTo;
        private Label label4;
        private TextBox txtFrom;
        private Label label2;
        private ComboBox cbxClass;
        private Label label5;
        private RadioButton rdFluxOpt0;
        private RadioButton rdFluxOpt2;
        private RadioButton rdFluxOpt1;
        private RadioButton rdFluxOpt3;
        private StatusStrip statusStrip;
        private ToolStripStatusLabel lblStatus;
        private ToolStripStatusLabel lblStatus_Text;
        private ToolStripProgressBar toolStripProgressBar1;
        private Button btnReport;
        private CheckBox chkTotal;
        private ToolTip toolTip1;
        private CheckBox chkSedBedClassTotal;
        private ComboBox cbxSedBedClass;
        private Label lblSedClass;
        private ComboBox cbxToxOpt;
        private Label lblToxOpt;
        private Panel panel1;

        public frmFluxTools(Form parent, Model model)
        {
            InitializeComponent();
            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);

            m_parent = parent;
            SetControls(model);
        }

        /// <summary>
        /// Binds the dialog to a model and restores the last-used choices; a null model leaves
        /// every control as the designer set it. Each saved combo index is clamped to the current
        /// item count, so a setting saved for a model with more classes falls back to item 0 rather
        /// than going out of range.
        /// </summary>
        public void SetControls(Model model)
        {
            if (model == null) { return; }

            m_model = model;

            m_begin = m_model.JsonInputData.RunControl.Timing.StartTime;
            m_end = m_model.JsonInputData.RunControl.Timing.EndTime;
            txtFrom.Text = m_begin.ToString("g6");
            txtTo.Text = m_end.ToString("g6");

            // The constituent list must be bound before the saved constituent index is applied,
            // because that index is checked against the bound item count.
            BindCombobox();

            txtTransect.Text = CommonLib.GetSetting("FluxTool_File", "");

            if (cbxConstituent.Items.Count > 0)
            {
                int item = CommonLib.GetSetting("FluxTool_Constituent", 0);
                if (item < 0 || item > cbxConstituent.Items.Count - 1) { item = 0; }
                cbxConstituent.SelectedIndex = item;
            }
            
            if (cbxClass.Items.Count > 0)
            {
                int cls = CommonLib.GetSetting("FluxTool_Class", 0);
                // Index 0 doubles as "Total": a saved 0 ticks the Total box and disables the class
                // list, any other in-range index leaves the list enabled.
                cbxClass.SelectedIndex = (cls < 0 || cls > cbxClass.Items.Count - 1) ? 0 : cls;
                chkTotal.Checked = cls == 0;
                cbxClass.Enabled = !chkTotal.Checked;
            }
            if (cbxSedBedClass.Items.Count > 0)
            {
                int cls = CommonLib.GetSetting("FluxTool_SedClass", 0);
                cbxSedBedClass.SelectedIndex = (cls < 0 || cls > cbxSedBedClass.Items.Count - 1) ? 0 : cls;
                chkSedBedClassTotal.Checked = cls == 0;
                cbxSedBedClass.Enabled = !chkSedBedClassTotal.Checked;
            }
            if (cbxToxOpt.Items.Count > 0)
            {
                int cls = CommonLib.GetSetting("FluxTool_ToxOpt", 0);
                if (cls < 0 || cls > cbxToxOpt.Items.Count - 1) { cls = 0; }
                cbxToxOpt.SelectedIndex = cls;
            }

            // Values outside 0-3 match no branch, so the designer default (Dominant Flow,
            // rdFluxOpt3) stays checked; the same holds for the time option below, where Entire
            // Series is the default.
            int selFluxOpt = CommonLib.GetSetting("FluxTool_FluxOpt", 0);
            if (selFluxOpt == 3)
            {
                rdFluxOpt3.Checked = true;
            }
            else if (selFluxOpt == 1)
            {
                rdFluxOpt1.Checked = true;
            }
            else if (selFluxOpt == 2)
            {
                rdFluxOpt2.Checked = true;
            }
            else if (selFluxOpt == 0)
            {
                rdFluxOpt0.Checked = true;
            }

            int timeOpt = CommonLib.GetSetting("FluxTool_TimeOpt", 0);
            if (timeOpt == 0)
            {
                rdbSeries.Checked = true;
            }
            else if (timeOpt == 1)
            {
                rdbRange.Checked = true;
            }
            else if (timeOpt == 2)
            {
                rdbTime.Checked = true;
            }

            // Routes diagnostic status text and progress from the model I/O into this dialog's
            // status strip.
            IODiagnostic.Instance.LinkToForm(this, statusStrip, lblStatus_Text, toolStripProgressBar1.ProgressBar, true);
        }

        /// <summary>
        /// Lets BindCombobox add a parameter by ID through one anonymous method that captures the
        /// local item list.
        /// </summary>
        private delegate void AddItemFunc(Parameters id);
        /// <summary>
        /// Builds the constituent list, in a fixed order, from the model modules that are switched
        /// on. A parameter is added only when the model's parameter table returns a non-null entry
        /// marked Active, so even flow (FLX) can be left out.
        /// </summary>
        private void BindCombobox()
        {
            if (m_model == null) { return; }

            List<ComboboxItem> items = new List<ComboboxItem>();
            AddItemFunc addItem = delegate (Parameters id)
            {
                Parameter item = m_model.Parameters[id];
                if (item != null && item.Active)
                {
                    items.Add(new ComboboxItem(item.Name, item));
                }
            };

            addItem(Parameters.FLX);
            if (m_model.IsSalinityOn) { addItem(Parameters.SAL); }
            if (m_model.IsTemperatureOn) { addItem(Parameters.TEM); }
            if (m_model.TracerModule.Enabled) { addItem(Parameters.TRC); }
            if (m_model.IsShellfishOn) { addItem(Parameters.SHL); }
            if (m_model.IsSedimentOn)
            {
                addItem(Parameters.SED);
            }
            // SND is offered when either the SedZLJ module or cohesive sediment is on, while BLD
            // follows the non-cohesive switch alone.
            if (m_model.SedimentModule.SedZLJ.Enabled || m_model.SedimentModule.SedOrg.Cohesives.Enabled)
            {
                addItem(Parameters.SND);
            }
            if (m_model.SedimentModule.SedOrg.NonCohesives.Enabled)
            {
                addItem(Parameters.BLD);
            }
            if (m_model.ChemFate.Enabled)
            {
                addItem(Parameters.TOX);
            }
            if (m_model.IsWaterQualityOn)
            {
                addItem(Parameters.WQV);
            }

            cbxConstituent.DataSource = items;
        }

        /// <summary>
        /// Rebuilds the class controls for the newly chosen constituent. All optional sediment and
        /// toxic controls are hidden and the class list disabled first; each case then re-enables
        /// only what the chosen parameter needs, so any ID without a case ends with no class list
        /// and Total ticked.
        /// </summary>
        private void cbxConstituent_SelectedIndexChanged(object sender, EventArgs e)
        {
            ComboboxItem item = (ComboboxItem)cbxConstituent.SelectedItem;
            cbxClass.DataSource = null;

            if (m_model == null || item == null)
            {
                return;
            }

            Parameter param = (Parameter)item.Value;

            cbxClass.Enabled = false;
            lblSedClass.Visible = false;
            cbxSedBedClass.Visible = false;
            chkSedBedClassTotal.Visible = false;
            // Forcing the sediment-bed Total back on means a hidden sediment-class list never
            // leaves a stale class choice for ProcessFluxes to read.
            chkSedBedClassTotal.Checked = true;
            lblToxOpt.Visible = false;
            cbxToxOpt.Visible = false;

            switch (param.ID)
            {
                case Parameters.CD1:
                case Parameters.CD2:
                case Parameters.CD3:
                case Parameters.CD4:
                case Parameters.CD5:
                case Parameters.CD7:
                case Parameters.CD8:
                case Parameters.CD9:
                case Parameters.CD10:
                case Parameters.CD11:
                case Parameters.CD12:
                    if (m_model.NSXD > 0 && m_model.SedimentModule != null)
                    {
                        cbxClass.DataSource = m_model.SedimentModule.Classes;
                        cbxClass.Enabled = true;
                    }
                    break;
                case Parameters.TOX:
                case Parameters.DXC:
                    if (m_model.ChemFate.ClassCount > 0 && m_model.ChemFate != null)
                    {
                        cbxClass.DataSource = m_model.ChemFate.Classes.ClassList;
                        cbxClass.Enabled = true;

                        if (m_model.IsSedimentOn)
                        {
                            // Because && binds tighter than ||, this is hidden for option index 0
                            // ("Total") or 4 ("DOC") in all cases, and for index 5 ("POC") only
                            // when chemical fate is on and the POC-in-water flag is below 2.
                            bool hideSedClassOpt = cbxToxOpt.SelectedIndex == 0 || cbxToxOpt.SelectedIndex == 4 || cbxToxOpt.SelectedIndex == 5 &&
                                m_model.ChemFate.Enabled && m_model.ChemFate.ControlData.OrganicCarbonOptions.PocWater.Icflag < 2;

                            lblSedClass.Visible = !hideSedClassOpt;
                            cbxSedBedClass.Visible = !hideSedClassOpt;
                            chkSedBedClassTotal.Visible = !hideSedClassOpt;

                            if (m_model.NSED > 0 && m_model.SedimentModule != null)
                            {
                                cbxSedBedClass.DataSource = m_model.SedimentModule.AllClassesWithFastSettling;
                                cbxSedBedClass.Enabled = true;
                            }
                        }
                        lblToxOpt.Visible = true;
                        cbxToxOpt.Visible = true;
                    }
                    break;
                case Parameters.TRC:
                    if (m_model.TracerModule.ClassCount > 0 && m_model.TracerModule != null)
                    {
                        cbxClass.DataSource = m_model.TracerModule.Classes.ClassList;
                        cbxClass.Enabled = true;
                    }
                    break;
                case Parameters.SND:
                    if (m_model.NSED > 0 && m_model.SedimentModule != null)
                    {
                        cbxClass.DataSource = m_model.SedimentModule.CohesiveClassesWithFastSettling;
                        cbxClass.Enabled = true;
                    }
                    break;
                case Parameters.BLD:
                    if (m_model.NSND > 0 && m_model.SedimentModule != null)
                    {
                        // Skips the first NSED entries of the full class list, leaving the classes
                        // after them; e.g. with NSED = 2 the list starts at the third class.
                        cbxClass.DataSource = m_model.SedimentModule.Classes.Skip(m_model.NSED).ToList() ;
                        cbxClass.Enabled = true;
                    }
                    break;
                case Parameters.WQV:
                    if(m_model.WQModule != null && m_model.WQModule.NWQV > 0)
                    {
                        var items = m_model.Parameters.GetQuatities(Group.WaterQuality, Parameter.VIEW_2DH);
                        cbxClass.DataSource = items;
                        // FindIndex gives -1 when SSED1 is not among the water-quality quantities,
                        // and an index of -1 leaves the combo with no selection.
                        cbxClass.SelectedIndex = items.FindIndex(a => a.ID == Parameters.SSED1);
                        cbxClass.Enabled = true;
                    }
                    break;
                default:
                    break;
            }

            // Total is offered only when a class list exists, and is pre-ticked when there is none
            // so ProcessFluxes treats the flux as a total.
            chkTotal.Visible = cbxClass.Enabled;
            chkTotal.Checked = !cbxClass.Enabled;

            // Water-quality variables are picked one at a time from the class list, so there is no
            // Total choice for them.
            if(param.ID == Parameters.WQV)
            {
                chkTotal.Visible = false;
            }
        }

        /// <summary>
        /// Shared by all three time radio buttons. From is editable for both Time Range and
        /// Snapshot, To only for Time Range; Entire Series uses the run start and end times
        /// instead.
        /// </summary>
        private void rdbSeries_CheckedChanged(object sender, EventArgs e)
        {
            txtFrom.Enabled = !rdbSeries.Checked;
            txtTo.Enabled = rdbRange.Checked;
        }

        /// <summary>
        /// Lets the user choose a transect file; the chosen folder becomes the working folder so
        /// the next browse starts there. Any exception is shown in an error box and leaves the text
        /// box unchanged.
        /// </summary>
        private void btnBrowse_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog fileDialog = new OpenFileDialog();
                fileDialog.Filter = "Polygon/Polyline Files (*.p2d;*.plt;*.dat;*.dx;*.dlg;*.ldb;*.shp;*.tab;*.mif;*.kml;*.kmz;*.bln)|*.p2d;*.plt;*.dat;*.dx;*.dlg;*.ldb;*.shp;*.tab;*.mif;*.kml;*.bln;|All files|*.*|All Files (*.*)|*.*";
                fileDialog.InitialDirectory = FolderSettings.GetWorkingFolder("");
                if (fileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    txtTransect.Text = fileDialog.FileName;
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(fileDialog.FileName));
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Adds one flux dataset to the chart as a series, doing nothing for a null or empty
        /// dataset. Units start from the station parameter (flow, energy rate for temperature, mass
        /// flux otherwise) and the dataset's Type then picks the axis.
        /// </summary>
        private void AddSeries(Station sta, EFDCChart chart, TimeSeriesData data, string title)
        {
            if (data == null || data.Data.Count == 0) { return; }

            EFDCSeries series = new EFDCSeries(chart);
            series.Title = data.Name;

            Units[] units = null;
            switch (sta.Parameter.ID)
            {
                case Parameters.FLX:
                    units = new Units[] {
                            new UnitFlowCubicMeterPerSecond(),
                            new UnitFlowCubicFootPerSecond()
                        };
                    break;
                case Parameters.TEM:
                    units = new Units[] {
                            new UnitPowerKiloJoulePerSec(),
                            new UnitPowerKiloJoulePerSec()
                        };
                    break;
                case Parameters.SAL:
                default:
                    units = new Units[] {
                            new UnitMassFluxGramPerSec(),
                            new UnitMassFluxGramPerSec()
                        };
                    break;
            }

            Cursor.Current = Cursors.Default;

            if (sta.Parameter != null && series.YAxis != null)
            {
                // Type 0 is always put on a left discharge axis with flow units, whatever the
                // parameter; Type 1 goes left with the parameter-based units, Type 2 goes right
                // with the parameter's own units, and any other type only renames the series'
                // existing axis.
                if (data.Type == 0)
                {
                    units = new Units[] {
                            new UnitFlowCubicMeterPerSecond(),
                            new UnitFlowCubicFootPerSecond()
                        };
                    series.YAxis = new ChartAxis(chart, DockStyle.Left, true, "Discharge", units);
                    series.YDockType = DockStyle.Left;
                }
                else if (data.Type == 1)
                {
                    series.YAxis = new ChartAxis(chart, DockStyle.Left, true, data.Name, units);
                    series.YDockType = DockStyle.Left;
                }
                else if (data.Type == 2)
                {
                    series.YAxis = new ChartAxis(chart, DockStyle.Right, true, data.Name,  sta.Parameter.Units);
                    series.YDockType = DockStyle.Right;
                }
                else
                {
                    series.YAxis.Title.Text = sta.Parameter.Name;
                }
            }
            // Points are added in dataset order, so X values appear as the dataset holds them.
            series.Points.Clear();
            for (int i = 0; i < data.Data.Count; i++)
            {
                series.Add(data.Data[i].X, data.Data[i].Y);
            }

            chart.Add(series);
        }

        /// <summary>
        /// Shared by Plot (isReport false) and Report (isReport true). Checks that a model and
        /// transect file exist, turns the radio buttons into option codes, saves all choices,
        /// resolves the time window and class, then runs Station.FluxTool and shows a chart or a
        /// text report.
        /// </summary>
        private void ProcessFluxes(bool isReport)
        {
            if (m_model == null)
            {
                DialogService.Show("The model is not available!");
                return;
            }

            String file = txtTransect.Text.Trim();
            if (!File.Exists(file))
            {
                DialogService.Show("The transect is not found!");
                return;
            }

            // Flux option codes 0-3 match the numeric suffixes of the rdFluxOpt buttons and are
            // saved under the same setting read back by SetControls.
            int opt = 0;
            if (rdFluxOpt3.Checked)
            {
                opt = 3;
            }
            else if (rdFluxOpt1.Checked)
            {
                opt = 1;
            }
            else if (rdFluxOpt2.Checked)
            {
                opt = 2;
            }
            else if (rdFluxOpt0.Checked)
            {
                opt = 0;
            }

            int set = 0;
            if (rdbSeries.Checked)
            {
                set = 0;
            }
            else if (rdbRange.Checked)
            {
                set = 1;
            }
            else if (rdbTime.Checked)
            {
                set = 2;
            }
            // Index 0 means all sediment-bed classes, both when Total is ticked and when that
            // entry is picked.
            int sedBedClassIndex = chkSedBedClassTotal.Checked ? 0 : cbxSedBedClass.SelectedIndex;
            int tocOption = chkTotal.Checked ? 0 : cbxToxOpt.SelectedIndex;

            // Settings are saved before the constituent and results are checked, so choices are
            // kept even when the run stops at a later message.
            CommonLib.SaveSetting("FluxTool_File", file);
            CommonLib.SaveSetting("FluxTool_Constituent", cbxConstituent.SelectedIndex.ToString());
            CommonLib.SaveSetting("FluxTool_Class", tocOption.ToString());
            CommonLib.SaveSetting("FluxTool_ToxOpt", cbxToxOpt.SelectedIndex.ToString());
            CommonLib.SaveSetting("FluxTool_SedClass", sedBedClassIndex.ToString());
            CommonLib.SaveSetting("FluxTool_FluxOpt", opt.ToString());
            CommonLib.SaveSetting("FluxTool_TimeOpt", set.ToString());
            CommonLib.SaveSetting("FluxTool_TimeFrom", txtFrom.Text);
            CommonLib.SaveSetting("FluxTool_TimeTo", txtTo.Text);

            double from = m_model.JsonInputData.RunControl.Timing.StartTime;
            double to = m_model.JsonInputData.RunControl.Timing.EndTime;
            // On a failed parse TryParse writes 0 to the variable, so the run start or end time is
            // not kept for unparsable text.
            if (rdbRange.Checked)
            {
                double.TryParse(txtFrom.Text, out from);
                double.TryParse(txtTo.Text, out to);
            }
            else if (rdbTime.Checked)
            {
                double.TryParse(txtFrom.Text, out from);
                // A snapshot is a zero-length window: From and To map to the same time index.
                to = from;
            }
            ComboboxItem item = (ComboboxItem)cbxConstituent.SelectedItem;
            if (item == null)
            {
                DialogService.Show("The constituent is not selected!");
                return;
            }
            Parameter param = ((Parameter)item.Value);

            String constituent = param.Name;
            // Class code passed to the station: 0 is the total over classes, otherwise the combo
            // index plus one, e.g. the third listed class (index 2) becomes class 3.
            int cls = 0;

            switch (param.ID)
            {
                case Parameters.CD1:
                case Parameters.CD2:
                case Parameters.CD3:
                case Parameters.CD4:
                case Parameters.CD5:
                case Parameters.CD7:
                case Parameters.CD8:
                case Parameters.CD9:
                case Parameters.CD10:
                case Parameters.CD11:
                case Parameters.CD12:
                case Parameters.BLDTOX:
                    if (!chkTotal.Checked && m_model.NSXD > 0 && m_model.SedimentModule != null)
                    {
                        constituent = m_model.SedimentModule.Classes[cbxClass.SelectedIndex].Name;
                        cls = cbxClass.SelectedIndex + 1;
                    }
                    break;
                case Parameters.TOX:
                case Parameters.DXC:
                    if (!chkTotal.Checked && m_model.ChemFate.ClassCount > 0 && m_model.ChemFate != null)
                    {
                        constituent = m_model.ChemFate.Classes[cbxClass.SelectedIndex].Name;
                        cls = cbxClass.SelectedIndex + 1;

                        (param as ToxicWC).SedClassOpt = sedBedClassIndex;
                        (param as ToxicWC).ToxOpt = cbxToxOpt.SelectedIndex;
                    }
                    break;
                case Parameters.TRC:
                    if (!chkTotal.Checked && m_model.TracerModule.ClassCount > 0 && m_model.TracerModule != null)
                    {
                        constituent = m_model.TracerModule.Classes[cbxClass.SelectedIndex].Name;
                        cls = cbxClass.SelectedIndex + 1;
                    }
                    break;
                case Parameters.SND:
                    if (!chkTotal.Checked && m_model.NSED > 0 && m_model.SedimentModule != null)
                    {
                        cls = cbxClass.SelectedIndex + 1;
                    }
                    break;
                case Parameters.BLD:
                    if (!chkTotal.Checked && m_model.NSND > 0 && m_model.SedimentModule != null)
                    {
                        cls = cbxClass.SelectedIndex + 1;
                    }
                    break;
                case Parameters.WQV:
                    if (m_model.WQModule != null && m_model.WQModule.NWQV > 0 && cbxClass.SelectedItem is WaterQuality)
                    {
                        // For water quality the chosen variable replaces the WQV group parameter,
                        // so the station computes flux for that single variable.
                        param = cbxClass.SelectedItem as WaterQuality;
                        constituent = param.Name;
                    }
                    break;
                default:
                    break;
            }

            int indexFrom = m_model.Results.TimeIndex(from);
            int indexTo = m_model.Results.TimeIndex(to);
            double[] times = null;
            // Output times are read from results on demand when not yet loaded; a model with no
            // saved times stops here with a message.
            if (m_model.Results.Times == null)
            {
                m_model.Results.ReadTimes(false);
            }
            times = m_model.Results.Times;
            if (times == null || times.Length == 0)
            {
                DialogService.Show("The model has no output!");
                return;
            }

            string reportStr = "";
            // A fresh station per run carries the transect file, class code, parameter and
            // sediment sub-option; FluxTool fills its FluxData and, in report mode, the report
            // text through the ref argument.
            Station sta = new Station(0);

            sta.FXLine = file;
            sta.ClsID = cls;
            sta.Parameter = param;
            sta.SubOpt = sedBedClassIndex;
            sta.FluxTool(m_model, opt, times, indexFrom, indexTo, isReport, ref reportStr, -1, constituent);

            if (sta.FluxData == null || sta.FluxData.Count == 0)
            {
                DialogService.Show("There is no data to plot!");
                return;
            }

            // The report is modal and owned by this dialog; the chart below is modeless so several
            // plots can stay open.
            if (isReport)
            {
                frmTextReport report = new frmTextReport(reportStr);
                report.Text = "Flux Report";
                // Set dialog start location
                EVRALIX.Common.Utilities.SetControlCenter(this, report);
                report.ShowDialog(this);
            }
            else
            {
                Cursor.Current = Cursors.Default;

                frmPlotTS chart = new frmPlotTS(this, m_model);
                if(m_parent is frmMain)
                {
                    chart = new frmPlotTS(m_parent, m_model);
                    chart.OnToggleJulianDates += (m_parent as frmMain).OnToggleJulianDates;
                }
                else
                {
                    chart = new frmPlotTS(this, m_model);
                }
                var wChart = chart.EFDC_Chart;
                if (m_parent is frmMain)
                {
                    wChart.PostPaint += DemoWatermark.DrawWaterMark;
                }

                // Time is plotted in days and follows the model's unit system.
                wChart.BottomAxis = new ChartAxis(wChart, DockStyle.Bottom, true, "Time", new Units[] { new UnitTimeDay(), new UnitTimeDay() });
                wChart.BottomAxis.UnitSystem = m_model.Units;

                wChart.isFluxTool = true;
                if (sta.FluxData != null)
                {
                    foreach(var ds in sta.FluxData)
                    { 
                        AddSeries(sta, wChart, ds, param.Desc);
                    }
                }

                chart.UpdateAxis(true, false, false);

                // Water-column and water-quality fluxes carry both discharge and mass-flux series,
                // so the left axis is set to dimensionless units and titled for both quantities in
                // m³/s and g/s.
                if (sta.Parameter.Output is OutputWC || sta.Parameter.Output is OutputWQ)
                {
                    wChart.LeftAxis.Units = new Units[]
                    {
                        new UnitDimensionless(),
                        new UnitDimensionless()
                    };
                    wChart.LeftAxis.Title.Text = string.Format("Discharge {0} and Mass Flux Rate (g/s)", new UnitFlowCubicMeterPerSecond().AsPrefix());
                }

                wChart.RightAxis.Title.Text = constituent;

                chart.EFDC_Chart.MainTitle.Text = m_model.Title;
                chart.EFDC_Chart.SubTitle.Visible = false;

                if (m_parent is frmMain)
                {
                    EVRALIX.Common.Utilities.SetControlCenter(m_parent, chart);
                }
                else
                {
                    EVRALIX.Common.Utilities.SetControlCenter(this, chart);
                }
                chart.Show();
                chart.Activate();
            }
        }
        
        private void btnOK_Click(object sender, EventArgs e)
        {
            ProcessFluxes(false);
        }

        /// <summary>
        /// Writes a section header followed by this form's control state, in the format ReadIniFile
        /// expects.
        /// </summary>
        public void WriteIniFile(StreamWriter fo, string Section)
        {
            fo.WriteLine("[{0}]", Section);
            IniWriter.WriteControl(fo, "Form", this);
        }

        /// <summary>
        /// Restores control state stored under the "Form.CTL" key of the given section; isLocation
        /// and isShow are passed through to control whether position and visibility are applied.
        /// </summary>
        public void ReadIniFile(IniFile fi, string Section, bool isLocation = true, bool isShow = true)
        {
            string SectionForm = "Form";

            fi.ReadControl(this, Section, SectionForm + ".CTL", isLocation, isShow);
        }

        private void frmFluxTools_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            CommonLib.ShowHelp(this);
        }

        /// <summary>
        /// Marking the request handled stops F1 help from being passed on to parent controls after
        /// this form's help is shown.
        /// </summary>
        private void frmFluxTools_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Control ctrl = (Control)sender;
            CommonLib.ShowHelp(this);
            hlpevent.Handled = true;
        }

        private void btnReport_Click(object sender, EventArgs e)
        {
            ProcessFluxes(true);
        }

        private void chkTotal_CheckedChanged(object sender, EventArgs e)
        {
            cbxClass.Enabled = !chkTotal.Checked;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
        }

        protected void frmFluxTools_Load(object sender, EventArgs e)
        {
            CommonLib.SetStatusBarSize(panel1, statusStrip, FontHeight);
        }

        private void chkSedBedClassTotal_CheckedChanged(object sender, EventArgs e)
        {
            cbxSedBedClass.Enabled = !chkSedBedClassTotal.Checked;
        }

        /// <summary>
        /// Re-applies the same visibility rule as the toxic case of the constituent handler each
        /// time the toxic option changes, so the sediment-class controls follow the current option.
        /// </summary>
        private void cbxToxOpt_SelectedIndexChanged(object sender, EventArgs e)
        {
            bool hideSedClassOpt = cbxToxOpt.SelectedIndex == 0 || cbxToxOpt.SelectedIndex == 4 || cbxToxOpt.SelectedIndex == 5 &&
                m_model.ChemFate.Enabled && m_model.ChemFate.ControlData.OrganicCarbonOptions.PocWater.Icflag < 2;
            lblSedClass.Visible = !hideSedClassOpt;
            cbxSedBedClass.Visible = !hideSedClassOpt;
            chkSedBedClassTotal.Visible = !hideSedClassOpt;
        }

        /// <summary>
        /// Disposes the designer component container, which owns the tooltip, before base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Dominant Flow and Entire Series start checked, the From and To boxes
        /// start disabled, and the Snapshot radio is created hidden. The toxic option items are in
        /// the fixed order whose indices the visibility rule and ToxOpt rely on. Plot and Close
        /// carry DialogResult values, so when the form is shown modally, clicking either closes it
        /// once its handler has run.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            grpFluxOpts = new GroupBox();
            cbxToxOpt = new ComboBox();
            lblToxOpt = new Label();
            chkSedBedClassTotal = new CheckBox();
            cbxSedBedClass = new ComboBox();
            lblSedClass = new Label();
            chkTotal = new CheckBox();
            rdFluxOpt0 = new RadioButton();
            rdFluxOpt2 = new RadioButton();
            rdFluxOpt1 = new RadioButton();
            rdFluxOpt3 = new RadioButton();
            cbxClass = new ComboBox();
            label5 = new Label();
            cbxConstituent = new ComboBox();
            label1 = new Label();
            btnReturn = new Button();
            btnOK = new Button();
            txtTransect = new TextBox();
            label3 = new Label();
            btnBrowse = new Button();
            groupBox2 = new GroupBox();
            rdbTime = new RadioButton();
            rdbRange = new RadioButton();
            rdbSeries = new RadioButton();
            txtTo = new TextBox();
            label4 = new Label();
            txtFrom = new TextBox();
            label2 = new Label();
            statusStrip = new StatusStrip();
            lblStatus = new ToolStripStatusLabel();
            lblStatus_Text = new ToolStripStatusLabel();
            toolStripProgressBar1 = new ToolStripProgressBar();
            btnReport = new Button();
            toolTip1 = new ToolTip(components);
            panel1 = new Panel();
            grpFluxOpts.SuspendLayout();
            groupBox2.SuspendLayout();
            statusStrip.SuspendLayout();
            panel1.SuspendLayout();
            SuspendLayout();
            // 
            // grpFluxOpts
            // 
            grpFluxOpts.Controls.Add(cbxToxOpt);
            grpFluxOpts.Controls.Add(lblToxOpt);
            grpFluxOpts.Controls.Add(chkSedBedClassTotal);
            grpFluxOpts.Controls.Add(cbxSedBedClass);
            grpFluxOpts.Controls.Add(lblSedClass);
            grpFluxOpts.Controls.Add(chkTotal);
            grpFluxOpts.Controls.Add(rdFluxOpt0);
            grpFluxOpts.Controls.Add(rdFluxOpt2);
            grpFluxOpts.Controls.Add(rdFluxOpt1);
            grpFluxOpts.Controls.Add(rdFluxOpt3);
            grpFluxOpts.Controls.Add(cbxClass);
            grpFluxOpts.Controls.Add(label5);
            grpFluxOpts.Controls.Add(cbxConstituent);
            grpFluxOpts.Controls.Add(label1);
            grpFluxOpts.Location = new Point(10, 45);
            grpFluxOpts.Margin = new Padding(4, 3, 4, 3);
            grpFluxOpts.Name = "grpFluxOpts";
            grpFluxOpts.Padding = new Padding(4, 3, 4, 3);
            grpFluxOpts.Size = new Size(700, 158);
            grpFluxOpts.TabIndex = 4;
            grpFluxOpts.TabStop = false;
            grpFluxOpts.Text = "Flux Options";
            // 
            // cbxToxOpt
            // 
            cbxToxOpt.DropDownStyle = ComboBoxStyle.DropDownList;
            cbxToxOpt.FormattingEnabled = true;
            cbxToxOpt.Items.AddRange(new object[] {
                "Total",
                "Dissolved",
                "DOC Complexed",
                "POC Bound",
                "DOC",
                "POC",
                "FOC (Fraction of Organic Carbon)",
                "Dissolved + DOC Complexed"});
            cbxToxOpt.Location = new Point(119, 85);
            cbxToxOpt.Margin = new Padding(4, 3, 4, 3);
            cbxToxOpt.Name = "cbxToxOpt";
            cbxToxOpt.Size = new Size(205, 23);
            cbxToxOpt.TabIndex = 12;
            cbxToxOpt.SelectedIndexChanged += new EventHandler(cbxToxOpt_SelectedIndexChanged);
            // 
            // lblToxOpt
            // 
            lblToxOpt.Anchor = AnchorStyles.Right;
            lblToxOpt.Location = new Point(-2, 85);
            lblToxOpt.Margin = new Padding(4, 0, 4, 0);
            lblToxOpt.Name = "lblToxOpt";
            lblToxOpt.Size = new Size(118, 23);
            lblToxOpt.TabIndex = 11;
            lblToxOpt.Text = "Options:";
            lblToxOpt.TextAlign = ContentAlignment.MiddleRight;
            // 
            // chkSedBedClassTotal
            // 
            chkSedBedClassTotal.AutoSize = true;
            chkSedBedClassTotal.Location = new Point(337, 119);
            chkSedBedClassTotal.Margin = new Padding(4, 3, 4, 3);
            chkSedBedClassTotal.Name = "chkSedBedClassTotal";
            chkSedBedClassTotal.Size = new Size(51, 19);
            chkSedBedClassTotal.TabIndex = 10;
            chkSedBedClassTotal.Text = "Total";
            chkSedBedClassTotal.UseVisualStyleBackColor = true;
            chkSedBedClassTotal.CheckedChanged += new EventHandler(chkSedBedClassTotal_CheckedChanged);
            // 
            // cbxSedBedClass
            // 
            cbxSedBedClass.Enabled = false;
            cbxSedBedClass.FormattingEnabled = true;
            cbxSedBedClass.Location = new Point(119, 117);
            cbxSedBedClass.Margin = new Padding(4, 3, 4, 3);
            cbxSedBedClass.Name = "cbxSedBedClass";
            cbxSedBedClass.Size = new Size(205, 23);
            cbxSedBedClass.TabIndex = 9;
            toolTip1.SetToolTip(cbxSedBedClass, "Sediment Bed Class");
            // 
            // lblSedClass
            // 
            lblSedClass.Location = new Point(5, 115);
            lblSedClass.Margin = new Padding(4, 0, 4, 0);
            lblSedClass.Name = "lblSedClass";
            lblSedClass.Size = new Size(111, 23);
            lblSedClass.TabIndex = 8;
            lblSedClass.Text = "Sediment Class:";
            lblSedClass.TextAlign = ContentAlignment.MiddleRight;
            // 
            // chkTotal
            // 
            chkTotal.AutoSize = true;
            chkTotal.Location = new Point(337, 57);
            chkTotal.Margin = new Padding(4, 3, 4, 3);
            chkTotal.Name = "chkTotal";
            chkTotal.Size = new Size(51, 19);
            chkTotal.TabIndex = 7;
            chkTotal.Text = "Total";
            chkTotal.UseVisualStyleBackColor = true;
            chkTotal.CheckedChanged += new EventHandler(chkTotal_CheckedChanged);
            // 
            // rdFluxOpt0
            // 
            rdFluxOpt0.AutoSize = true;
            rdFluxOpt0.Location = new Point(523, 55);
            rdFluxOpt0.Margin = new Padding(4, 3, 4, 3);
            rdFluxOpt0.Name = "rdFluxOpt0";
            rdFluxOpt0.Size = new Size(78, 19);
            rdFluxOpt0.TabIndex = 6;
            rdFluxOpt0.Text = "Total Flow";
            rdFluxOpt0.UseVisualStyleBackColor = true;
            // 
            // rdFluxOpt2
            // 
            rdFluxOpt2.AutoSize = true;
            rdFluxOpt2.Location = new Point(523, 121);
            rdFluxOpt2.Margin = new Padding(4, 3, 4, 3);
            rdFluxOpt2.Name = "rdFluxOpt2";
            rdFluxOpt2.Size = new Size(80, 19);
            rdFluxOpt2.TabIndex = 6;
            rdFluxOpt2.Text = "J Direction";
            rdFluxOpt2.UseVisualStyleBackColor = true;
            // 
            // rdFluxOpt1
            // 
            rdFluxOpt1.AutoSize = true;
            rdFluxOpt1.Location = new Point(523, 90);
            rdFluxOpt1.Margin = new Padding(4, 3, 4, 3);
            rdFluxOpt1.Name = "rdFluxOpt1";
            rdFluxOpt1.Size = new Size(79, 19);
            rdFluxOpt1.TabIndex = 6;
            rdFluxOpt1.Text = "I Direction";
            rdFluxOpt1.UseVisualStyleBackColor = true;
            // 
            // rdFluxOpt3
            // 
            rdFluxOpt3.AutoSize = true;
            rdFluxOpt3.Checked = true;
            rdFluxOpt3.Location = new Point(523, 22);
            rdFluxOpt3.Margin = new Padding(4, 3, 4, 3);
            rdFluxOpt3.Name = "rdFluxOpt3";
            rdFluxOpt3.Size = new Size(106, 19);
            rdFluxOpt3.TabIndex = 6;
            rdFluxOpt3.TabStop = true;
            rdFluxOpt3.Text = "Dominant Flow";
            rdFluxOpt3.UseVisualStyleBackColor = true;
            // 
            // cbxClass
            // 
            cbxClass.Enabled = false;
            cbxClass.FormattingEnabled = true;
            cbxClass.Location = new Point(119, 54);
            cbxClass.Margin = new Padding(4, 3, 4, 3);
            cbxClass.Name = "cbxClass";
            cbxClass.Size = new Size(205, 23);
            cbxClass.TabIndex = 4;
            // 
            // label5
            // 
            label5.Location = new Point(32, 53);
            label5.Margin = new Padding(4, 0, 4, 0);
            label5.Name = "label5";
            label5.Size = new Size(84, 23);
            label5.TabIndex = 3;
            label5.Text = "Class:";
            label5.TextAlign = ContentAlignment.MiddleRight;
            // 
            // cbxConstituent
            // 
            cbxConstituent.FormattingEnabled = true;
            cbxConstituent.Location = new Point(119, 24);
            cbxConstituent.Margin = new Padding(4, 3, 4, 3);
            cbxConstituent.Name = "cbxConstituent";
            cbxConstituent.Size = new Size(205, 23);
            cbxConstituent.TabIndex = 2;
            cbxConstituent.SelectedIndexChanged += new EventHandler(cbxConstituent_SelectedIndexChanged);
            // 
            // label1
            // 
            label1.Location = new Point(9, 24);
            label1.Margin = new Padding(4, 0, 4, 0);
            label1.Name = "label1";
            label1.Size = new Size(107, 23);
            label1.TabIndex = 1;
            label1.Text = "Constituent:";
            label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // btnReturn
            // 
            btnReturn.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnReturn.DialogResult = DialogResult.Cancel;
            btnReturn.Location = new Point(623, 285);
            btnReturn.Margin = new Padding(4, 3, 4, 3);
            btnReturn.Name = "btnReturn";
            btnReturn.Size = new Size(88, 27);
            btnReturn.TabIndex = 8;
            btnReturn.Text = "Close";
            btnReturn.UseVisualStyleBackColor = true;
            btnReturn.Click += new EventHandler(btnCancel_Click);
            // 
            // btnOK
            // 
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Location = new Point(519, 285);
            btnOK.Margin = new Padding(4, 3, 4, 3);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(77, 27);
            btnOK.TabIndex = 7;
            btnOK.Text = "Plot";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new EventHandler(btnOK_Click);
            // 
            // txtTransect
            // 
            txtTransect.Location = new Point(102, 14);
            txtTransect.Margin = new Padding(4, 3, 4, 3);
            txtTransect.Name = "txtTransect";
            txtTransect.Size = new Size(503, 23);
            txtTransect.TabIndex = 2;
            // 
            // label3
            // 
            label3.Location = new Point(28, 14);
            label3.Margin = new Padding(4, 0, 4, 0);
            label3.Name = "label3";
            label3.Size = new Size(74, 23);
            label3.TabIndex = 1;
            label3.Text = "Transect:";
            label3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // btnBrowse
            // 
            btnBrowse.Location = new Point(623, 13);
            btnBrowse.Margin = new Padding(4, 3, 4, 3);
            btnBrowse.Name = "btnBrowse";
            btnBrowse.Size = new Size(88, 27);
            btnBrowse.TabIndex = 3;
            btnBrowse.Text = "Browse";
            btnBrowse.UseVisualStyleBackColor = true;
            btnBrowse.Click += new EventHandler(btnBrowse_Click);
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(rdbTime);
            groupBox2.Controls.Add(rdbRange);
            groupBox2.Controls.Add(rdbSeries);
            groupBox2.Controls.Add(txtTo);
            groupBox2.Controls.Add(label4);
            groupBox2.Controls.Add(txtFrom);
            groupBox2.Controls.Add(label2);
            groupBox2.Location = new Point(0, 224);
            groupBox2.Margin = new Padding(4, 3, 4, 3);
            groupBox2.Name = "groupBox2";
            groupBox2.Padding = new Padding(4, 3, 4, 3);
            groupBox2.Size = new Size(393, 89);
            groupBox2.TabIndex = 6;
            groupBox2.TabStop = false;
            groupBox2.Text = "Time Series Options";
            // 
            // rdbTime
            // 
            rdbTime.AutoSize = true;
            rdbTime.Location = new Point(278, 26);
            rdbTime.Margin = new Padding(4, 3, 4, 3);
            rdbTime.Name = "rdbTime";
            rdbTime.Size = new Size(74, 19);
            rdbTime.TabIndex = 3;
            rdbTime.Text = "Snapshot";
            rdbTime.UseVisualStyleBackColor = true;
            rdbTime.Visible = false;
            rdbTime.CheckedChanged += new EventHandler(rdbSeries_CheckedChanged);
            // 
            // rdbRange
            // 
            rdbRange.AutoSize = true;
            rdbRange.Location = new Point(144, 26);
            rdbRange.Margin = new Padding(4, 3, 4, 3);
            rdbRange.Name = "rdbRange";
            rdbRange.Size = new Size(87, 19);
            rdbRange.TabIndex = 2;
            rdbRange.Text = "Time Range";
            rdbRange.UseVisualStyleBackColor = true;
            rdbRange.CheckedChanged += new EventHandler(rdbSeries_CheckedChanged);
            // 
            // rdbSeries
            // 
            rdbSeries.AutoSize = true;
            rdbSeries.Checked = true;
            rdbSeries.Location = new Point(16, 26);
            rdbSeries.Margin = new Padding(4, 3, 4, 3);
            rdbSeries.Name = "rdbSeries";
            rdbSeries.Size = new Size(88, 19);
            rdbSeries.TabIndex = 1;
            rdbSeries.TabStop = true;
            rdbSeries.Text = "Entire Series";
            rdbSeries.UseVisualStyleBackColor = true;
            rdbSeries.CheckedChanged += new EventHandler(rdbSeries_CheckedChanged);
            // 
            // txtTo
            // 
            txtTo.Enabled = false;
            txtTo.Location = new Point(264, 52);
            txtTo.Margin = new Padding(4, 3, 4, 3);
            txtTo.Name = "txtTo";
            txtTo.Size = new Size(104, 23);
            txtTo.TabIndex = 7;
            // 
            // label4
            // 
            label4.Location = new Point(215, 52);
            label4.Margin = new Padding(4, 0, 4, 0);
            label4.Name = "label4";
            label4.Size = new Size(43, 23);
            label4.TabIndex = 6;
            label4.Text = "To:";
            label4.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtFrom
            // 
            txtFrom.Enabled = false;
            txtFrom.Location = new Point(98, 52);
            txtFrom.Margin = new Padding(4, 3, 4, 3);
            txtFrom.Name = "txtFrom";
            txtFrom.Size = new Size(103, 23);
            txtFrom.TabIndex = 5;
            // 
            // label2
            // 
            label2.Location = new Point(10, 52);
            label2.Margin = new Padding(4, 0, 4, 0);
            label2.Name = "label2";
            label2.Size = new Size(90, 23);
            label2.TabIndex = 4;
            label2.Text = "Time From:";
            label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // statusStrip
            // 
            statusStrip.ImageScalingSize = new Size(20, 20);
            statusStrip.Items.AddRange(new ToolStripItem[] {
                lblStatus,
                lblStatus_Text,
                toolStripProgressBar1});
            statusStrip.Location = new Point(0, 6);
            statusStrip.Name = "statusStrip";
            statusStrip.Padding = new Padding(1, 0, 16, 0);
            statusStrip.Size = new Size(722, 24);
            statusStrip.TabIndex = 58;
            statusStrip.Text = "StatusStrip";
            // 
            // lblStatus
            // 
            lblStatus.Name = "lblStatus";
            lblStatus.Size = new Size(42, 19);
            lblStatus.Text = "Status:";
            // 
            // lblStatus_Text
            // 
            lblStatus_Text.Name = "lblStatus_Text";
            lblStatus_Text.Size = new Size(451, 19);
            lblStatus_Text.Spring = true;
            lblStatus_Text.Text = " ";
            lblStatus_Text.TextAlign = ContentAlignment.MiddleLeft;
            // 
            // toolStripProgressBar1
            // 
            toolStripProgressBar1.Name = "toolStripProgressBar1";
            toolStripProgressBar1.Size = new Size(210, 18);
            // 
            // btnReport
            // 
            btnReport.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnReport.Location = new Point(425, 285);
            btnReport.Margin = new Padding(4, 3, 4, 3);
            btnReport.Name = "btnReport";
            btnReport.Size = new Size(77, 27);
            btnReport.TabIndex = 7;
            btnReport.Text = "Report";
            toolTip1.SetToolTip(btnReport, "Uses the date specified in the \"Time From\" field.");
            btnReport.UseVisualStyleBackColor = true;
            btnReport.Click += new EventHandler(btnReport_Click);
            // 
            // panel1
            // 
            panel1.Controls.Add(statusStrip);
            panel1.Dock = DockStyle.Bottom;
            panel1.Location = new Point(0, 319);
            panel1.Name = "panel1";
            panel1.Size = new Size(722, 30);
            panel1.TabIndex = 59;
            // 
            // frmFluxTools
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(722, 349);
            Controls.Add(panel1);
            Controls.Add(btnReturn);
            Controls.Add(btnReport);
            Controls.Add(btnOK);
            Controls.Add(groupBox2);
            Controls.Add(grpFluxOpts);
            Controls.Add(btnBrowse);
            Controls.Add(label3);
            Controls.Add(txtTransect);
            FormBorderStyle = FormBorderStyle.FixedSingle;
            HelpButton = true;
            Margin = new Padding(5);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "frmFluxTools";
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterParent;
            Tag = "245727433";
            Text = "Flux Extraction";
            HelpButtonClicked += new CancelEventHandler(frmFluxTools_HelpButtonClicked);
            Load += new EventHandler(frmFluxTools_Load);
            HelpRequested += new HelpEventHandler(frmFluxTools_HelpRequested);
            grpFluxOpts.ResumeLayout(false);
            grpFluxOpts.PerformLayout();
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            statusStrip.ResumeLayout(false);
            statusStrip.PerformLayout();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
