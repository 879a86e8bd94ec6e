/*
 * Lets the user build a list of tidal constituents and runs a harmonic analysis of modelled water
 * levels in every grid cell, then shows the results as map layers on the host 2D view. The
 * constructor stores the host form, the model and any starting list, and BindData binds both list
 * boxes and copies the model's timing. The add, remove, clear, open, preset and search handlers
 * all edit the shared list m_tides and rebind lstTides after each change. OK checks every chosen
 * constituent against the record length, then Compute fills m_data per cell and ViewOutput wraps
 * those arrays in layers for the host form.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using EVRALIX;
using EVRALIX.EE;
using EVRALIX.Common;
using EVRALIX.Controls;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using System.Threading.Tasks;
using static System.Math;
using System.IO;

namespace EVRALIX.EE
{
    public partial class frmCoTidalChart : frmBase
    {
        /// <summary>
        /// Host view that receives the result volume in ViewOutput.
        /// </summary>
        protected frmView2D m_form;
        protected EVRALIX.EFDC.Model m_model;
        /// <summary>
        /// Results arranged as one float array per output quantity, each of grid length LC: row 0
        /// mean level, row 1 RMSE, then an amplitude row and a phase row for each constituent in
        /// m_tides order.
        /// </summary>
        protected float[][] m_data;
        /// <summary>
        /// Constituents chosen for the analysis; lstTides is bound to this list and is rebound
        /// after each edit.
        /// </summary>
        protected List<EVRALIX.Constituent> m_tides;
        protected EVRALIX.EFDC.EE_Surface m_layer;
        protected DateTime m_basedate;
        /// <summary>
        /// Timing copied from the model in BindData; m_length is the record length used by
        /// CheckConstituent and is recomputed from the text boxes when OK is pressed.
        /// </summary>
        protected double m_begin, m_end, m_length;
        /// <summary>
        /// Set by Compute only after every cell has been analysed; ViewOutput runs only when it is
        /// true.
        /// </summary>
        protected bool m_ready;
        
        /// <summary>
        ///    Constructor
        /// </summary>
        /// <param name="form">Host view 2D form</param>
        /// <param name="model">Model object</param>
        /// <param name="tides">List of exisiting tidal constituents</param>
        public frmCoTidalChart(frmView2D form, EVRALIX.EFDC.Model model, List<Constituent> tides = null)
        {
            InitializeComponent();
            m_form = form;
            m_model = model;
            m_tides = tides;
            // BindData replaces a null tides argument with an empty list, so the handlers can use
            // m_tides without null checks.
            BindData();
            SetToolTips();
        }

        /// <summary>
        ///    Setup the user interface with the model data/settings.
        /// </summary>        
        public void BindData()
        {
            //constituent list
            TideHarmonics.LabelID = 3;
            // Every constituent known to TideHarmonics is offered; the preset buttons later pick
            // items from this list by position.
            lstContituents.DataSource = TideHarmonics.Tides;
            m_tides = m_tides ?? new List<Constituent>();
            lstTides.DataSource = m_tides;

            // With no model, the timing fields stay zero and the date boxes stay empty.
            if (m_model != null)
            {
                //date
                m_basedate = m_model.Timing.DateBase;
                m_begin = m_model.Timing.TBEGIN;
                m_end = m_model.Timing.TEND;
                m_length = m_model.Timing.Length;

                txtBegin.Text = m_model.Timing.DateBegin.ToString(StringConstants.FormatDateTime);
                txtEnd.Text = m_model.Timing.DateEnd.ToString(StringConstants.FormatDateTime);                
            }
        }

        /// <summary>
        ///    Check if selected constituent is valid to the analysis
        /// </summary>
        /// <param name="tide">The constituent selected</param>
        /// <returns>True if OK, False if not.</returns>
        public bool CheckConstituent(Constituent tide)
        {
            var msg = "Error:";
            var n = 0;
            // A constituent is first checked on its own against the record length.
            if (!tide.CheckLength(m_length))
            {
                msg = string.Format("{0}. Data length is not enough for {1}!", ++n, tide.Name);
            }
            // Only a constituent that passes alone is then checked for separation against each
            // already chosen one.
            if (n == 0)
            {
                for (int i = 0; i < m_tides.Count; i++)
                {
                    var v = m_tides[i];
                    if (!tide.CheckTides(v, m_length))
                    {
                        // Each failure replaces the message text and raises the count, so the
                        // dialog shows the last failing pair numbered by the number of failures,
                        // for example "2." after two failing pairs.
                        msg = string.Format("{0}. Data length is not enough for the separation between {1} and {2}!", ++n, tide.Name, v.Name);
                    }
                }
            }
            if (n > 0)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show(msg);
                return false;
            }
            return true;
        }

        /// <summary>
        ///   Add selected items to the listbox
        /// </summary>        
        private void btnAdd_Click(object sender, EventArgs e)
        {
            // The list box is unbound while m_tides changes and rebound afterwards so that it
            // shows the new contents.
            lstTides.DataSource = null;
            foreach (Constituent v in lstContituents.SelectedItems)
            {
                // Items already in the analysis are skipped, and each new one must pass
                // CheckConstituent against the items added before it.
                if (m_tides.IndexOf(v) < 0 && CheckConstituent(v))
                {
                    m_tides.Add(v);
                }
            }
            lstTides.DataSource = m_tides;
        }

        /// <summary>
        ///   Remove selected items from the listbox
        /// </summary>  
        private void btnRemove_Click(object sender, EventArgs e)
        {
            var idx = lstTides.SelectedIndices;
            // Indices are removed from the end of the selection first so earlier positions do not
            // shift; with rows 1 and 3 selected, row 3 goes before row 1.
            for (int i = idx.Count - 1; i >= 0; i--)
            {
                var j = idx[i];                
                m_tides.RemoveAt(j);
            }
            lstTides.DataSource = null;
            lstTides.DataSource = m_tides;
        }

        /// <summary>
        ///   Clear all items in the listbox
        /// </summary>          
        private void button1_Click(object sender, EventArgs e)
        {
            lstTides.DataSource = null;
            m_tides.Clear();
        }

        /// <summary>
        ///   Close the form
        /// </summary> 
        private void btnCancel1_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        ///   Open a pre-defined list of constituents from a file.
        /// </summary> 
        private void btnOpen_Click(object sender, EventArgs e)
        {
            try
            {
                var dlg = new OpenFileDialog();
                dlg.Filter = "Harmonic Constants|harconst.*;*.dat;*.txt|All files|*.*";
                dlg.InitialDirectory = FolderSettings.GetWorkingFolder("");
                if (dlg.ShowDialog(this) == DialogResult.OK)
                {
                    // Only the first station in the file supplies the list, and it replaces
                    // m_tides, so lstTides is rebound to the new list.
                    var stations = TidalAnalysis.ImportFromFile(dlg.FileName);
                    if (stations != null && stations.Count > 0)
                    {
                        m_tides = stations[0].Tides;
                        lstTides.DataSource = null;
                        lstTides.DataSource = m_tides;
                    }
                    // The chosen folder becomes the starting folder for the next file dialog.
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlg.FileName));
                }
            }
            catch (Exception ex)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show(ex.Message, "Error",
                                  MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
        }

        /// <summary>
        ///   Save the current list of constituents to a file.
        /// </summary> 
        private void btnSave_Click(object sender, EventArgs e)
        {
            // With an empty list no dialog is shown and nothing is written.
            if (m_tides.Count < 1) return;
            var dlg = new SaveFileDialog();
            dlg.Filter = "Harmonic Constants|harconst.ee|Data File|*.dat|All files|*.*";
            dlg.InitialDirectory = FolderSettings.GetWorkingFolder("");
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {                              
                TidalAnalysis.ExportToFile(m_model.EEVersion, m_tides, dlg.FileName, m_model.EEVersion);
                FolderSettings.SetWorkingFolder(Path.GetDirectoryName(dlg.FileName));
            }
        }

        /// <summary>
        ///   Search the tidal constituent in the list of drop down list and display selected
        /// </summary> 
        private void btnSearch_Click(object sender, EventArgs e)
        {            
            var s = txtSearch.Text;
            if (string.IsNullOrEmpty(s)) return;
            // The input is upper-cased but not trimmed, while constituent names are trimmed before
            // the comparison.
            s = s.ToUpper();
            var tide = TideHarmonics.Tides.Where(t => t.Name.Trim() == s).FirstOrDefault();
            if (tide != null)
            {
                var idx = lstContituents.Items.IndexOf(tide);
                if (idx >= 0)
                {
                    // The Tag tells the two search buttons apart: btnSearch has 0 and only selects
                    // the match, btnSearchAdd has 1 and also adds it when it is new and passes
                    // CheckConstituent.
                    if (Convert.ToInt16((sender as Button).Tag) > 0 &&
                        m_tides.IndexOf(tide) < 0 && CheckConstituent(tide))
                    {
                        lstTides.DataSource = null;
                        m_tides.Add(tide);
                        lstTides.DataSource = m_tides;
                    }
                    lstContituents.SelectedItems.Clear();
                    try
                    {
                        // Any exception from setting the selection is ignored, leaving the list
                        // with nothing selected.
                        lstContituents.SelectedIndex = idx;
                    }
                    catch
                    {
                    }
                }
            }
        }

        /// <summary>
        ///   Option of major constituent choice
        /// </summary> 
        private void button4_Click(object sender, EventArgs e)
        {
            int[] ids = null;
            // The button Tag picks the preset: button4 has 1, button8 has 2, button11 has 3.
            var id = Convert.ToInt16((sender as Button).Tag);
            
            switch (id)
            {
                // The numbers are positions in lstContituents, so they depend on the order of
                // TideHarmonics.Tides; presets 2 and 3 contain every index of the smaller presets.
                case 1: ids = new int[]{28, 43, 92, 108}; break;
                case 2: ids = new int[]{24, 28, 40, 43, 80, 92, 108, 111}; break;
                case 3: ids = new int[] { 24, 28, 40, 43, 80, 92, 108, 111, 146, 150, 155 }; break;
            }

            if (ids != null)
            {
                lstTides.DataSource = null;
                foreach (var i in ids)
                {
                    var tide = (Constituent)lstContituents.Items[i];
                    // Presets skip constituents already chosen and, unlike manual adds, do not run
                    // CheckConstituent; that check happens when OK is pressed.
                    if (m_tides.IndexOf(tide) < 0)
                    {
                        m_tides.Add(tide);
                    }
                }
                lstTides.DataSource = m_tides;
            }
        }

        /// <summary>
        ///   Compute cotidal values and view to EFDC Explorer.
        /// </summary> 
        private void btnOK_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            
            DateTime d1, d2;
            DateTime.TryParse(txtBegin.Text, out d1);
            DateTime.TryParse(txtEnd.Text, out d2);
            // The record length is taken in days from the text boxes and rounded to six decimals;
            // a span of 15 days 12 hours gives 15.5.
            m_length = Round(d2.Subtract(d1).TotalDays, 6);

            bool plots = true;
            for (var i = 0; i < lstTides.Items.Count; i++)
            {
                // Each row is selected in turn before its check, so when a check fails and the
                // loop stops, the failing constituent stays highlighted.
                lstTides.ClearSelected();
                lstTides.SelectedIndex = i;
                var tide = (Constituent)lstTides.Items[i];
                if (!CheckConstituent(tide))
                {
                    plots = false;
                    break;
                }
            }            
            if (plots && m_tides.Count > 0)
            {
                Compute();
                if (m_ready) ViewOutput();
            }
            Cursor = Cursors.Default;
        }

        /// <summary>
        ///   Compute cotidal values.
        /// </summary> 
        public void Compute()
        {
            m_ready = false;
            // Without a model, results or water surface output, Compute returns with m_ready false
            // and nothing is shown.
            if (m_model == null || m_model.Results == null || !m_model.Results.IsOutputWSReady) return;
            var tss = m_model.Results.OutputWS.Times;
            if (tss == null || tss.Length == 0)
            {
                // Output times are read from the file when none are already held.
                tss = m_model.Results.OutputWS.ReadTimes();
            }
            if (tss == null) return;

            var NT = tss.Length;
            if (NT == 0) return;

            //read water depth data            
            var depth = new float[NT][];
            var LC = m_model.Grid.LC;  
            for (int i = 0; i < NT; i++)
            {
                // All depth snapshots are loaded before the parallel loop, giving
                // depth[timeIndex][cellIndex].
                depth[i] = m_model.Results.GetWaterDepth(tss[i], i, null);
            }

            //Calc cotidal values            
            var NH = m_tides.Count;
            // Two rows per constituent plus two for mean level and RMSE; with 4 constituents that
            // is 10 rows, and constituent 1 fills rows 4 and 5.
            m_data = new float[2 * (NH + 1)][];
            for (var i = 0; i < 2 * (NH + 1); i++)
            {
                m_data[i] = new float[LC];
                Array.Clear(m_data[i], 0, LC);
            }
            var tides = new List<Constituent>[LC];
            Parallel.For(0, LC, i =>
            {
                var cell = m_model.Grid.Cells[i];
                var wl = new EFDCSeries();
                for (int j = 0; j < NT; j++)
                {
                    // Time steps where the cell depth is not above HOFF are left out of that
                    // cell's series, so a cell that is often dry has fewer samples.
                    if (depth[j][i] > m_model.HOFF)
                    {
                        // The sample value is bottom elevation plus depth, that is the water
                        // surface elevation.
                        wl.Add((float)m_model.Results.Times[j], cell.BELV + depth[j][i]);
                    }
                }
                // Amplitude and phase are read back from tides[i], so each cell works on its own
                // copy; sharing m_tides across the parallel iterations would mix results between
                // cells.
                tides[i] = m_tides.DeepClone();

                var Z0 = 0.0;
                // Z0 returns the mean level fitted for this cell, which is also passed to the
                // error calculation.
                TidalAnalysis.ComputeHarmonics(tides[i], wl, out Z0);
                var RMSE = 0.0;
                TidalAnalysis.ComputeError(tides[i], wl, "", Z0, out RMSE);
                m_data[0][i] = (float)Z0;
                m_data[1][i] = (float)RMSE;
                for (int j = 0; j < NH; j++)
                {
                    // Constituent j writes its amplitude to row 2(j+1) and its phase to the next
                    // row, matching the layer order built in ViewOutput.
                    m_data[2 * (j + 1)][i] = (float)tides[i][j].Amplitude;
                    m_data[2 * (j + 1) + 1][i] = (float)tides[i][j].Phase;
                }
            });          

            // Reached only when the loop over all cells has finished without an exception.
            m_ready = true;
        }

        /// <summary>
        ///   Display calc'd cotidal values in EFDC Explorer
        /// </summary> 
        public void ViewOutput()
        {
            var NH = m_tides.Count;
            var ramp1 = new ColorRamp();
            // Phases are shown on a fixed 0 to 360 scale instead of one fitted to the data.
            var ramp2 = new AngularColorScheme();
            ramp2.SetLimits(0, 360);
            ramp2.IsAuto = false;
            
            var parameter1 = new EVRALIX.EFDC.Parameter.TidalAmplitude(m_model);
            var parameter2 = new EVRALIX.EFDC.Parameter.WaterElevation(m_model);
            // One layer per m_data row, with the same index passed to each layer, so the layer
            // list and the data arrays line up one to one.
            var layers = new EVRALIX.EFDC_Layer[(NH+1)*2];
            // Mean level and RMSE share the amplitude parameter and the ordinary color ramp.
            layers[0] = new EVRALIX.EFDC_Layer(0, m_model, parameter1, "Mean Level");
            layers[0].ColorRamp = ramp1;
            layers[1] = new EVRALIX.EFDC_Layer(0, m_model, parameter1, "RMSE");
            layers[1].ColorRamp = ramp1;
            for (int i = 0; i < NH; i++)
            {
                layers[2 * (i + 1)] = new EVRALIX.EFDC_Layer(2 * (i + 1), m_model, parameter1, (m_tides[i].Name.Trim() + " Amplitude"));
                layers[2 * (i + 1)].ColorRamp = ramp1;
                // Phase layers use the water elevation parameter with the angular scheme, while
                // amplitude layers use the amplitude parameter.
                layers[2 * (i + 1) + 1] = new EVRALIX.EFDC_Layer(2 * (i + 1) + 1, m_model, parameter2, (m_tides[i].Name.Trim() + " Phase"));
                layers[2 * (i + 1) + 1].ColorRamp = ramp2;
            }
            // The volume carries m_data and the layer list together and is shown on a fixed layer
            // with layer option 0 and time index 0.
            var volume = new EVRALIX.EFDC.EE_Volume(0, m_model, parameter1, null, null, m_data, true, 0, layers);
            volume.FixedLayer = true;
            volume.LayerOption = 0;
            volume.FixedTime = false;
            volume.TimeIdx = 0;
            volume.IsLegendOn = true;
            
            m_form.AddLayer(volume);
        }
        #region Event Processors       
        private void lstTides_SelectedIndexChanged(object sender, EventArgs e)
        {
        }
        #endregion

        /// <summary>
        /// One ToolTip object holds the help text for all the listed controls; it is called once
        /// from the constructor.
        /// </summary>
        private void SetToolTips()
        {
            ToolTip tip = new ToolTip();
            tip.SetToolTip(this.rdbAllCells, "All grid cells will be used for tidal harmonic analysis.");
            tip.SetToolTip(this.rdbSelectedCells, "Only selected grid cells will be used for tidal harmonic analysis.");
            tip.SetToolTip(this.lstContituents, "Select harmonic constituents in this list and click [>] button to add to the analysis.");
            tip.SetToolTip(this.lstTides, "Select a tidal constituent to view cotidal chart after the analysis.");
            tip.SetToolTip(this.button4, "4 most major constituents: O1, K1, M2, S2");
            tip.SetToolTip(this.button8, "8 major constituents: Q1, O1, P1, K1, N2, M2, S2, K2");
            tip.SetToolTip(this.button11, "8 major constituents plus shallow constituents MN4, M4, MS4");
            tip.SetToolTip(this.btnAdd, "Add the selected tidal constituent to the analysis.");
            tip.SetToolTip(this.btnRemove, "Remove the selected tidal constituent from the analysis.");
            tip.SetToolTip(this.button1, "Remove all tidal constituents from the analysis.");
            tip.SetToolTip(this.txtSearch, "Type tidal constituent name to search.");
            tip.SetToolTip(this.btnSearch, "Find the tidal constituent by name.");
            tip.SetToolTip(this.btnSearchAdd, "Find the tidal constituent by name and add to the analysis.");
            tip.SetToolTip(this.btnOpen, "Load a pre-defined list of tidal constituents from a file.");
            tip.SetToolTip(this.btnSave, "Save the list of tidal constituents  to a file.");
            tip.SetToolTip(this.btnOK, "Start the harmonic analysis.");
        }
    }
}
