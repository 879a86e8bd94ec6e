/*
 * Lets the user pick a transect file, a constituent and class, a flow direction option and a time
 * window, then works out fluxes across the transect and either plots them or shows a text report.
 * SetControls fills the inputs from the model's timing and from saved FluxTool_ settings;
 * BindCombobox fills the constituent list, and the constituent handler rebuilds the class and
 * sediment-bed lists for each choice. ProcessFluxes reads the controls, writes the same settings
 * back, resolves the class, turns times into result indices and runs Station.FluxTool. Its data
 * then goes either to frmTextReport or to a frmPlotTS chart, where AddSeries adds one series per
 * data set.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Parameter;
using EVRALIX;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    public partial class frmFluxTools : frmBase
    {
        #region "Class Members"

        /// <summary>
        /// Owner given to the constructor; when it is a frmMain, the plot window is created on it,
        /// centred on it, and gets its Julian-date toggle and watermark painting.
        /// </summary>
        protected Form m_parent;
        /// <summary>
        /// Stays null until SetControls receives a non-null model; BindCombobox and ProcessFluxes
        /// return early while it is null.
        /// </summary>
        protected EVRALIX.EFDC.Model m_model;
        /// <summary>
        /// Begin and end times copied from the model's timing only to prefill the From/To boxes;
        /// ProcessFluxes reads the timing again itself.
        /// </summary>
        protected double m_begin;
        protected double m_end;

        /// <summary>
        /// Shared diagnostic instance, linked in SetControls to this form's status label and
        /// progress bar.
        /// </summary>
        protected EVRALIX.Common.IODiagnostic m_diag;

        /// <summary>
        /// Delegate type for the local closure in BindCombobox that adds one parameter to the
        /// constituent list.
        /// </summary>
        private delegate void AddItemFunc(Parameters id);

        #endregion

        #region "Constructor"

        public frmFluxTools(Form parent, EVRALIX.EFDC.Model model) : base()
        {
            // Must run first, because SetControls writes into the controls it creates.
            InitializeComponent();

            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            this.m_parent = parent;
            // A null model leaves every control at its designer default.
            SetControls(model);
        }

        #endregion

        #region "Methods"

        /// <summary>
        /// Order matters here: BindCombobox must fill the constituent list before the saved index
        /// is checked against Items.Count, and setting that index fires the constituent handler,
        /// which rebuilds cbxClass before its own saved index is restored. It can be called again
        /// with a new model.
        /// </summary>
        public void SetControls(EVRALIX.EFDC.Model model)
        {

            // Returning here also skips linking the status strip to the diagnostics.
            if ((model == null)) { return; }

            this.m_model = model;
            this.m_begin = this.m_model.Timing.TBEGIN;
            this.m_end = this.m_model.Timing.TEND;

            // "g6" keeps six significant digits, so 365.25 shows as "365.25" and 1234567.8 as
            // "1.23457E+06".
            this.txtFrom.Text = this.m_begin.ToString("g6");
            this.txtTo.Text = this.m_end.ToString("g6");

            this.BindCombobox();

            this.txtTransect.Text = CommonLib.GetSetting("FluxTool_File", "");

            if (cbxConstituent.Items.Count > 0)
            {
                int idx = CommonLib.GetSetting("FluxTool_Constituent", 0);
                // Any saved index outside the list falls back to the first item; for example a
                // saved 5 with three constituents selects index 0.
                this.cbxConstituent.SelectedIndex = (idx < 0 || idx > cbxConstituent.Items.Count - 1) ? 0 : idx;
            }

            if (cbxClass.Items.Count > 0)
            {
                // A saved 0 stands for Total, as written by ProcessFluxes, and ticks the Total
                // box, which disables the class list.
                int idx = CommonLib.GetSetting("FluxTool_Class", 0);
                this.cbxClass.SelectedIndex = (idx < 0 || idx > cbxClass.Items.Count - 1) ? 0 : idx;
                this.chkTotal.Checked = idx == 0;
                this.cbxClass.Enabled = !this.chkTotal.Checked;
            }

            if (cbxSedBedClass.Items.Count > 0)
            {
                int idx = CommonLib.GetSetting("FluxTool_SedClass", 0);
                // Bed classes are saved one-based: a saved 3 selects index 2, and 0 or an
                // out-of-range value selects index 0. Only a saved 0 ticks Total.
                this.cbxSedBedClass.SelectedIndex = (idx < 1 || idx > cbxSedBedClass.Items.Count) ? 0 : idx - 1;
                this.chkSedBedClassTotal.Checked = idx == 0;
                this.cbxSedBedClass.Enabled = !this.chkSedBedClassTotal.Checked;
            }

            if (cbxToxOpt.Items.Count > 0)
            {
                // cbxToxOpt always holds its eight designer items. Restoring its index fires
                // cbxToxOpt_SelectedIndexChanged, which shows or hides the sediment-bed controls.
                int idx = CommonLib.GetSetting("FluxTool_ToxOpt", 0);
                this.cbxToxOpt.SelectedIndex = (idx < 0 || idx > cbxToxOpt.Items.Count - 1) ? 0 : idx;
            }

            // Codes 0 to 3 match the ones ProcessFluxes saves. Any other value keeps the designer
            // default, Dominant Flow.
            int opt = CommonLib.GetSetting("FluxTool_FluxOpt", 0);
            if (opt == 3) { this.rdFluxOpt3.Checked = true; }
            else if (opt == 1) { this.rdFluxOpt1.Checked = true; }
            else if (opt == 2) { this.rdFluxOpt2.Checked = true; }
            else if (opt == 0) { this.rdFluxOpt0.Checked = true; }

            // Checking a radio button fires rdbSeries_CheckedChanged, which enables the From/To
            // boxes to suit. Unknown values keep Entire Series.
            int timeOpt = CommonLib.GetSetting("FluxTool_TimeOpt", 0);
            if (timeOpt == 0) { this.rdbSeries.Checked = true; }
            else if (timeOpt == 1) { this.rdbRange.Checked = true; }
            else if (timeOpt == 2) { this.rdbTime.Checked = true; }
            this.m_diag = EVRALIX.Common.IODiagnostic.Instance;
            // Progress and messages go to this form's status strip and progress bar.
            this.m_diag.LinkToForm(this, this.statusStrip, this.lblStatus_Text, this.toolStripProgressBar1.ProgressBar);
        }

        /// <summary>
        /// Adds each parameter in a fixed order, Flow always and the rest only when their module is
        /// switched on. Assigning DataSource selects the first item and so fires the constituent
        /// handler.
        /// </summary>
        private void BindCombobox()
        {
            if ((this.m_model == null)) { return; }

            var items = new List<EVRALIX.Common.ComboboxItem>();
            // Parameters that are missing or inactive are skipped, so the list can end up empty
            // and SetControls then restores no constituent.
            AddItemFunc addItem = delegate (Parameters id)
            {
                var p = m_model.Parameters[id];
                if ((p != null && p.Active)) { items.Add(new ComboboxItem(p.Name, p)); }
            };

            addItem(Parameters.Flow);
            if ((m_model.IsSalinityOn)) { addItem(Parameters.SAL); }
            if ((m_model.IsTemperatureOn)) { addItem(Parameters.TEM); }
            if ((m_model.TracerModule?.Enabled == true)) { addItem(Parameters.DYE); }
            if ((m_model.IsShellfishOn)) { addItem(Parameters.SFL); }
            if ((m_model.IsSedimentOn)) { addItem(Parameters.TSS); }
            // SED and SND also need their cohesive or non-cohesive group enabled, besides sediment
            // being on.
            if ((m_model.IsSedimentOn && m_model.SedimentModule.SedOrg.Cohesives.Enabled)) { addItem(Parameters.SED); }
            if ((m_model.IsSedimentOn && m_model.SedimentModule.SedOrg.NonCohesives.Enabled)) { addItem(Parameters.SND); }
            if ((m_model.ChemFate?.Enabled == true)) { addItem(Parameters.TOX); }
            if ((m_model.IsWaterQualityOn)) { addItem(Parameters.WQV); }

            this.cbxConstituent.DataSource = items;
        }

        /// <summary>
        /// Runs on every constituent change, including the one fired when DataSource is assigned.
        /// It first resets the class list and hides the bed-class and toxic-option controls, then
        /// fills the class list for the chosen constituent. Constituents with no case keep an
        /// empty, disabled list.
        /// </summary>
        private void cbxConstituent_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            EVRALIX.Common.ComboboxItem item = (EVRALIX.Common.ComboboxItem)cbxConstituent.SelectedItem;
            // Cleared before the null check, so a missing selection leaves an empty class list.
            this.cbxClass.DataSource = null;

            if ((this.m_model == null || item == null)) { return; }
            Parameter p = (Parameter)item.Value;

            this.cbxClass.Enabled = false;

            this.lblSedClass.Visible = false;
            this.cbxSedBedClass.Visible = false;
            this.chkSedBedClassTotal.Visible = false;
            // Bed class defaults to Total each time, so a bed class is used only if the user
            // unticks it.
            this.chkSedBedClassTotal.Checked = true;

            this.lblToxOpt.Visible = false;
            this.cbxToxOpt.Visible = false;

            switch (p.ID)
            {
                case Parameters.TSS:
                    {
                        // Suspended-sediment classes are offered only when NSXD is positive and
                        // the module exists.
                        if (this.m_model.NSXD > 0 && (this.m_model.SedimentModule != null))
                        {
                            this.cbxClass.DataSource = this.m_model.SedimentModule.Classes;
                            this.cbxClass.Enabled = true;
                        }
                        break;
                    }

                case Parameters.TOX:
                case Parameters.TOXB:
                    {
                        if ((this.m_model.NTOX > 0 && (this.m_model.ChemFate != null)))
                        {
                            this.cbxClass.DataSource = this.m_model.ChemFate.Classes;
                            this.cbxClass.Enabled = true;
                            if (this.m_model.IsSedimentOn)
                            {
                                // Suspended-only covers option 0 (Total), option 4 (DOC), and
                                // option 5 (POC) when ChemFate is enabled with POC represented as
                                // Poc. In those cases the bed-class controls stay hidden; for
                                // example option 3, POC Bound, shows them. The same test is
                                // repeated in cbxToxOpt_SelectedIndexChanged.
                                bool isSuspendedOnly = (this.cbxToxOpt.SelectedIndex == 0 || cbxToxOpt.SelectedIndex == 4 || (cbxToxOpt.SelectedIndex == 5 && this.m_model.ChemFate?.Enabled == true && this.m_model.ChemFate.ControlData.OrganicCarbonOptions.PocWater.Representation == EVRALIX.Data.InputDataModels.ChemFate.PocRepresentation.Poc));
                                this.lblSedClass.Visible = !isSuspendedOnly;
                                this.cbxSedBedClass.Visible = !isSuspendedOnly;
                                this.chkSedBedClassTotal.Visible = !isSuspendedOnly;
                                if ((this.m_model.NSED > 0 && (this.m_model.SedimentModule != null)))
                                {
                                    // With NSED2 above NSED, the list comes from
                                    // CohesiveClassesWithFastSettling. Otherwise it is the first
                                    // NSED classes, so NSED 2 with four classes lists the first
                                    // two.
                                    if ((this.m_model.NSED2 > this.m_model.NSED))
                                    {
                                        this.cbxSedBedClass.DataSource = m_model.SedimentModule.CohesiveClassesWithFastSettling;
                                    }
                                    else
                                    {
                                        this.cbxSedBedClass.DataSource = this.m_model.SedimentModule.Classes.Take(this.m_model.NSED).ToList();
                                    }

                                    this.cbxSedBedClass.Enabled = true;
                                }
                            }
                            // The toxic option box is shown only when toxic classes exist.
                            this.lblToxOpt.Visible = true;
                            this.cbxToxOpt.Visible = true;
                        }


                        break;
                    }
                case Parameters.DYE:
                    {
                        if ((this.m_model.NDYE > 0 && (this.m_model.TracerModule != null)))
                        {
                            this.cbxClass.DataSource = this.m_model.TracerModule.Classes;
                            this.cbxClass.Enabled = true;
                        }

                        break;
                    }
                case Parameters.SED:
                    {
                        if ((this.m_model.NSED > 0 && (this.m_model.SedimentModule != null)))
                        {
                            if ((this.m_model.NSED2 > this.m_model.NSED))
                            {
                                this.cbxClass.DataSource = this.m_model.SedimentModule.CohesiveClassesWithFastSettling;
                            }
                            else
                            {
                                // Same rule as the bed-class list above: the first NSED classes
                                // unless NSED2 exceeds NSED.
                                this.cbxClass.DataSource = this.m_model.SedimentModule.Classes.Take(this.m_model.NSED).ToList();
                            }

                            this.cbxClass.Enabled = true;
                        }

                        break;
                    }
                case Parameters.SND:
                    {
                        if ((this.m_model.NSND > 0 && (this.m_model.SedimentModule != null)))
                        {
                            // Sand classes are the ones after the first NSED; with NSED 2 and five
                            // classes, classes three to five are listed.
                            this.cbxClass.DataSource = this.m_model.SedimentModule.Classes.Skip(this.m_model.NSED).ToList();
                            this.cbxClass.Enabled = true;
                        }

                        break;
                    }
                case Parameters.WQV:
                    {
                        if ((m_model.WQModule != null) && m_model.WQModule.NWQV > 0)
                        {
                            // Lists water-quality variables rather than classes, so ProcessFluxes
                            // later uses the chosen item itself as the parameter.
                            var list = m_model.Parameters.GetQuatities(Group.WQ, Parameter.VIEW_2DH, false, false);
                            this.cbxClass.DataSource = list;
                            // FindIndex gives -1 when WQ_CHC is absent, which leaves nothing
                            // selected.
                            this.cbxClass.SelectedIndex = list.FindIndex(a => a.ID == Parameters.WQ_CHC);
                            this.cbxClass.Enabled = true;
                        }

                        break;
                    }
            }

            // Total is offered only when a class list is enabled, and is ticked when there is
            // none, so ProcessFluxes takes the total path. The change fires
            // chkTotal_CheckedChanged, which keeps cbxClass.Enabled in step.
            this.chkTotal.Visible = cbxClass.Enabled;
            this.chkTotal.Checked = !cbxClass.Enabled;

            // Water quality always works on one chosen variable, so Total is hidden.
            if ((p.ID == Parameters.WQV))
            {
                this.chkTotal.Visible = false;
            }
        }

        /// <summary>
        /// Shared by all three time radio buttons. From is enabled for Time Range and Snapshot, and
        /// To only for Time Range.
        /// </summary>
        private void rdbSeries_CheckedChanged(object sender, System.EventArgs e)
        {
            txtFrom.Enabled = !rdbSeries.Checked;
            txtTo.Enabled = rdbRange.Checked;
        }

        private void btnBrowse_Click(object sender, System.EventArgs e)
        {
            try
            {
                var dlg = new System.Windows.Forms.OpenFileDialog();
                // The first entry lists the polygon and polyline extensions; the other two show
                // every file.
                dlg.Filter = "Polygon/Polyline Files (*.p2d;*.plt;*.dat;*.dx;*.dlg;*.ldb;*.shp;*.tab;*.mif;*.kml;*.kmz;*.bln)|*.p2d;*.plt;*.dat;*.dx;*.dlg;*.ldb;*.shp;*.tab;*.mif;*.kml;*.bln;|All files|*.*|All Files (*.*)|*.*";
                dlg.InitialDirectory = FolderSettings.GetWorkingFolder();
                if ((dlg.ShowDialog(this) == DialogResult.OK))
                {
                    this.txtTransect.Text = dlg.FileName;
                    // The folder of the chosen file becomes the working folder for the next
                    // browse.
                    FolderSettings.SetWorkingFolder(System.IO.Path.GetDirectoryName(dlg.FileName));
                }
            }
            catch (Exception ex)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Skips null or empty data. Axis units are picked by parameter ID: flow units for Flow,
        /// power for TEM, and mass flux otherwise. Then data.Type decides the axis: 0 is a left
        /// Discharge axis with flow units, 1 is a left axis with the picked units, 2 is a right
        /// axis with the parameter's own units, and anything else only retitles the existing axis.
        /// </summary>
        private void AddSeries(Station sta, EFDCChart chart, TimeSeriesData data, string title)
        {
            if ((data == null || data.Data.Count == 0)) { return; }

            var series = new EFDCSeries(chart);
            series.Title = data.Name;

            Units[] units = null;
            switch (sta.Parameter.ID)
            {
                case Parameters.Flow:
                    units = new Units[] { new UnitFlowCubicMeterPerSecond(), new UnitFlowCubicFootPerSecond() };
                    break;
                case Parameters.TEM:
                    units = new Units[] { new UnitPowerKiloJoulePerSec(), new UnitPowerKiloJoulePerSec() };
                    break;
                default:
                    units = new Units[] { new UnitMassFluxGramPerSec(), new UnitMassFluxGramPerSec() };
                    break;
            }

            Cursor.Current = Cursors.Default;
            // The axis is set up only when the new series already has a Y axis.
            if ((sta.Parameter != null && (series.YAxis != null)))
            {
                if ((data.Type == 0))
                {
                    units = new Units[] { new UnitFlowCubicMeterPerSecond(), new UnitFlowCubicFootPerSecond() };
                    series.YAxis = new EVRALIX.ChartAxis(chart, System.Windows.Forms.DockStyle.Left, true, "Discharge", units);
                    series.YDockType = System.Windows.Forms.DockStyle.Left;
                }
                else if ((data.Type == 1))
                {
                    series.YAxis = new EVRALIX.ChartAxis(chart, System.Windows.Forms.DockStyle.Left, true, data.Name, units);
                    series.YDockType = System.Windows.Forms.DockStyle.Left;
                }
                else if ((data.Type == 2))
                {
                    series.YAxis = new EVRALIX.ChartAxis(chart, System.Windows.Forms.DockStyle.Right, true, data.Name, sta.Parameter.Units);
                    series.YDockType = System.Windows.Forms.DockStyle.Right;
                }
                else
                {
                    series.YAxis.Title.Text = sta.Parameter.Name;
                }
            }


            // Points are copied in order from the data, X then Y.
            series.Points.Clear();
            for (int i = 0; i <= data.Data.Count - 1; i++)
            {

                series.Add(data.Data[i].X, data.Data[i].Y);
            }

            chart.Add(series);
        }

        /// <summary>
        /// Checks the model and the transect file, saves every option, resolves the class and time
        /// window, and runs the flux calculation. With isReport it shows the text report; otherwise
        /// it opens a plot window. Each failed check shows a message and returns.
        /// </summary>
        private void ProcessFluxes(bool isReport)
        {

            if ((m_model == null))
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show("The model is not available!");
                return;
            }

            // Trimmed so stray spaces from typing or pasting do not defeat File.Exists.
            string file = this.txtTransect.Text.Trim();

            if ((!System.IO.File.Exists(file)))
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show("The transect is not found!");
                return;
            }

            // Same 0 to 3 codes that SetControls reads back.
            int fluxOpt = 0;
            if (this.rdFluxOpt3.Checked) { fluxOpt = 3; }
            else if (this.rdFluxOpt1.Checked) { fluxOpt = 1; }
            else if (this.rdFluxOpt2.Checked) { fluxOpt = 2; }
            else if (this.rdFluxOpt0.Checked) { fluxOpt = 0; }

            int time = 0;
            if ((this.rdbSeries.Checked))
            {
                time = 0;
            }
            else if ((this.rdbRange.Checked))
            {
                time = 1;
            }
            else if ((this.rdbTime.Checked))
            {
                time = 2;
            }

            // A saved value of 0 means Total, and bed classes are stored one-based. On reload, an
            // index of 0 ticks Total again in SetControls.
            int sedClassOpt = this.chkSedBedClassTotal.Checked ? 0 : this.cbxSedBedClass.SelectedIndex + 1;
            // 0 stands for Total; otherwise the zero-based class index is saved.
            int classOpt = this.chkTotal.Checked ? 0 : this.cbxClass.SelectedIndex;

            // Settings are saved before the constituent and output checks, so the choices persist
            // even when a later step stops.
            CommonLib.SaveSetting("FluxTool_File", file);
            CommonLib.SaveSetting("FluxTool_Constituent", this.cbxConstituent.SelectedIndex.ToString());
            CommonLib.SaveSetting("FluxTool_Class", classOpt.ToString());
            CommonLib.SaveSetting("FluxTool_ToxOpt", this.cbxToxOpt.SelectedIndex.ToString());
            CommonLib.SaveSetting("FluxTool_SedClass", sedClassOpt.ToString());
            CommonLib.SaveSetting("FluxTool_FluxOpt", fluxOpt.ToString());
            CommonLib.SaveSetting("FluxTool_TimeOpt", time.ToString());
            CommonLib.SaveSetting("FluxTool_TimeFrom", this.txtFrom.Text);
            CommonLib.SaveSetting("FluxTool_TimeTo", this.txtTo.Text);

            // The whole model run is the default. Time Range parses both boxes, and Snapshot uses
            // From for both ends. A failed parse sets the value to 0, so "abc" gives a begin of 0.
            double begin = this.m_model.Timing.TBEGIN;
            double end = this.m_model.Timing.TEND;
            if ((this.rdbRange.Checked))
            {
                double.TryParse(this.txtFrom.Text, out begin);
                double.TryParse(this.txtTo.Text, out end);
            }
            else if ((this.rdbTime.Checked))
            {
                double.TryParse(this.txtFrom.Text, out begin);
                end = begin;
            }

            var item = (EVRALIX.Common.ComboboxItem)this.cbxConstituent.SelectedItem;
            if ((item == null))
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show("The constituent is not selected!");
                return;
            }

            var p = item.Value as Parameter;
            string name = p.Name;
            // 0 means all classes; otherwise the class is one-based, so the second class (index 1)
            // gives clsID 2.
            int clsID = 0;

            switch (p.ID)
            {
                case Parameters.TSS:
                case Parameters.SEDZLJ:
                    {
                        if ((!this.chkTotal.Checked && this.m_model.NSXD > 0 && (this.m_model.SedimentModule != null)))
                        {
                            // Classes is indexed with the combobox index, so the list bound in the
                            // constituent handler must line up with it.
                            name = this.m_model.SedimentModule.Classes[this.cbxClass.SelectedIndex].Name;
                            clsID = this.cbxClass.SelectedIndex + 1;
                        }

                        break;
                    }
                case Parameters.TOX:
                case Parameters.TOXB:
                    {
                        if ((!this.chkTotal.Checked && this.m_model.NTOX > 0 && (this.m_model.ChemFate != null)))
                        {
                            name = this.m_model.ChemFate.Classes[this.cbxClass.SelectedIndex].Name;
                            clsID = this.cbxClass.SelectedIndex + 1;
                            (p as EVRALIX.EFDC.Parameter.ToxicWC).SedClassOpt = sedClassOpt;
                            (p as EVRALIX.EFDC.Parameter.ToxicWC).ToxOpt = this.cbxToxOpt.SelectedIndex;
                        }

                        break;
                    }
                case Parameters.DYE:
                    {
                        if ((!this.chkTotal.Checked && this.m_model.NDYE > 0 && (this.m_model.TracerModule != null)))
                        {
                            name = this.m_model.TracerModule.Classes[this.cbxClass.SelectedIndex].Name;
                            clsID = this.cbxClass.SelectedIndex + 1;
                        }
                        break;
                    }
                case Parameters.SED:
                    {
                        if ((!this.chkTotal.Checked && this.m_model.NSED > 0 && (this.m_model.SedimentModule != null)))
                        {
                            // For SED and SND the index is counted within the filtered list, so
                            // the first sand class gives clsID 1.
                            clsID = this.cbxClass.SelectedIndex + 1;
                        }

                        break;
                    }
                case Parameters.SND:
                    {
                        if ((!this.chkTotal.Checked && this.m_model.NSND > 0 && (this.m_model.SedimentModule != null)))
                        {
                            clsID = this.cbxClass.SelectedIndex + 1;
                        }
                        break;
                    }
                case Parameters.WQV:
                    {
                        if ((m_model.WQModule != null && m_model.WQModule.NWQV > 0 && this.cbxClass.SelectedItem is EVRALIX.EFDC.Parameter.WaterQuality.WaterQuality))
                        {
                            // Replaces the parameter with the chosen water-quality variable, so
                            // the station, the axis check and the titles follow that variable
                            // while clsID stays 0.
                            p = this.cbxClass.SelectedItem as EVRALIX.EFDC.Parameter.WaterQuality.WaterQuality;
                            name = p.Name;
                        }
                        break;
                    }
            }


            // Output times are read on first use only.
            if ((this.m_model.Results.Times == null)) { this.m_model.Results.ReadTimes(false); }
            var modelTimes = this.m_model.Results.Times;
            if (modelTimes == null || modelTimes.Length == 0)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show("The model has no output!");
                return;
            }

            // The indices are taken once Times is loaded.
            int beginIndex = m_model.Results.TimeIndex(begin);
            int endIndex = m_model.Results.TimeIndex(end);

            string Report = "";
            // The station carries the transect file, class, parameter and bed-class option;
            // FluxTool fills FluxData and the report text.
            var sta = new Station(0);
            sta.FXLine = file;
            sta.ClsID = clsID;
            sta.Parameter = p;
            sta.SubOpt = sedClassOpt;
            sta.FluxTool(m_model, fluxOpt, modelTimes, beginIndex, endIndex, isReport, out Report, -1, name);

            if ((sta.FluxData == null || sta.FluxData.Count == 0))
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show("There is no data to plot!");
                return;
            }

            // The report is modal, and the method returns without plotting.
            if ((isReport))
            {
                var frm = new frmTextReport(Report);
                frm.Text = "Flux Report";
                EVRALIX.Common.Utilities.SetControlCenter(this, frm);
                frm.ShowDialog(this);
                return;
            }

            Units[] units = null;
            switch (p.ID)
            {
                case Parameters.Flow:
                    units = new Units[] { new UnitFlowCubicMeterPerSecond(), new UnitFlowCubicFootPerSecond() };
                    break;
                case Parameters.TEM:
                    units = new Units[] { new UnitPowerKiloJoulePerSec(), new UnitPowerKiloJoulePerSec() };
                    break;
                default:
                    units = new Units[] { new UnitMassFluxGramPerSec(), new UnitMassFluxGramPerSec() };
                    break;
            }

            Cursor.Current = Cursors.Default;

            frmPlotTS frm0 = new EVRALIX.frmPlotTS(this, m_model);
            // With a frmMain owner, the plot belongs to it and follows its Julian-date toggle.
            if ((this.m_parent is frmMain))
            {
                frm0 = new EVRALIX.frmPlotTS(this.m_parent, m_model);
                frm0.OnToggleJulianDates += ((frmMain)m_parent).OnToggleJulianDates;
            }
            else
            {
                frm0 = new EVRALIX.frmPlotTS(this, m_model);
            }

            EFDCChart chart = frm0.EFDC_Chart;

            if ((this.m_parent is frmMain))
            {
                // The main form paints its watermark on the chart after each paint.
                chart.PostPaint += ((frmMain)m_parent).DrawWaterMark;
            }

            // Bottom Axis
            chart.BottomAxis = new EVRALIX.ChartAxis(chart, System.Windows.Forms.DockStyle.Bottom, true, "Time", new Units[] { new UnitTimeDay(), new UnitTimeDay() });
            chart.BottomAxis.UnitSystem = this.m_model.Units;
            // Marks the chart as a flux plot.
            chart.isFluxTool = true;
            // Series
            if ((sta.FluxData != null))
            {
                foreach (TimeSeriesData id in sta.FluxData)
                {
                    // One series for each data set that FluxTool returned.
                    AddSeries(sta, chart, id, p.Desc);
                }
            }

            //Updates the Axis settings for the chart.
            frm0.UpdateAxis(true, false, false);

            // Discharge and mass flux share the left axis for water-column and water-quality
            // output, so its units become dimensionless and the title names both.
            if ((sta.Parameter.Output is EVRALIX.EFDC.OutputWC || (sta.Parameter.Output is EVRALIX.EFDC.OutputWQ)))
            {
                chart.LeftAxis.Units = new Units[] { new UnitDimensionless(), new UnitDimensionless() };
                chart.LeftAxis.Title.Text = String.Format("Discharge {0} and Mass Flux Rate (g/s)", new UnitFlowCubicMeterPerSecond().AsPrefix());
            }
            // The right axis carries the constituent or class name resolved above.
            chart.RightAxis.Title.Text = name;

            chart.MainTitle.Text = m_model.Title;
            chart.SubTitle.Visible = false;
            // Centred on the main form when there is one, otherwise on this form.
            if ((this.m_parent is frmMain))
            {
                EVRALIX.Common.Utilities.SetControlCenter(m_parent, frm0);
            }
            else
            {
                EVRALIX.Common.Utilities.SetControlCenter(this, frm0);
            }

            // Shown modeless, so several plots can stay open alongside this form.
            frm0.Show();
            frm0.Activate();
        }

        private void btnOK_Click(object sender, System.EventArgs e)
        {
            this.ProcessFluxes(false);
        }

        public void WriteIniFile(System.IO.StreamWriter fo, string Section)
        {
            // Writes a section header and then this form's control state under the "Form" name.
            fo.WriteLine("[{0}]", Section);
            IniWriter.WriteControl(fo, "Form", this);
        }

        public void ReadIniFile(IniFile fi, string Section, bool isLocation = true, bool isShow = true)
        {
            const string CNAME = "Form";
            // Reads back the "Form.CTL" entry of the section; the flags choose whether location
            // and visibility are applied.
            fi.ReadControl(this, Section, CNAME + ".CTL", isLocation, isShow);
        }

        private void frmFluxTools_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            CommonLib.ShowHelp(this);
        }

        private void frmFluxTools_HelpRequested(object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            Control item = (Control)sender;

            // Open help window
            CommonLib.ShowHelp(this);
            // Marks the request handled, so it is not passed on to parent controls.
            hlpevent.Handled = true;
        }
        private void btnReport_Click(object sender, System.EventArgs e)
        {
            ProcessFluxes(true);
        }

        private void chkTotal_CheckedChanged(object sender, System.EventArgs e)
        {
            // Ticking Total disables the class list; ProcessFluxes then ignores the class.
            this.cbxClass.Enabled = !this.chkTotal.Checked;
        }

        #endregion

        /// <summary>
        /// Closing comes from the button's Cancel DialogResult when the form is shown as a dialog,
        /// so the handler needs no code.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
        }

        protected void frmFluxTools_Load(object sender, EventArgs e)
        {
            // Sizes the bottom panel to the status strip for the current font height.
            CommonLib.SetStatusBarSize(panel1, statusStrip, this.FontHeight);
        }
        private void chkSedBedClassTotal_CheckedChanged(object sender, EventArgs e)
        {
            // With bed-class Total ticked, ProcessFluxes saves and passes 0.
            this.cbxSedBedClass.Enabled = !this.chkSedBedClassTotal.Checked;
        }

        private void cbxToxOpt_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same test as in the constituent handler, run again whenever the toxic option
            // changes, so the bed-class controls show only for options that involve the bed.
            var isSuspendedOnly = (this.cbxToxOpt.SelectedIndex == 0 || cbxToxOpt.SelectedIndex == 4 || (cbxToxOpt.SelectedIndex == 5 && this.m_model.ChemFate?.Enabled == true && this.m_model.ChemFate.ControlData.OrganicCarbonOptions.PocWater.Representation == EVRALIX.Data.InputDataModels.ChemFate.PocRepresentation.Poc));
            this.lblSedClass.Visible = !isSuspendedOnly;
            this.cbxSedBedClass.Visible = !isSuspendedOnly;
            this.chkSedBedClassTotal.Visible = !isSuspendedOnly;
        }
    }
}
