using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using Microsoft.VisualBasic;
using Microsoft.Web.WebView2.Core;
using Sentry;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Forms;
using Utilities = EVRALIX.Common.Utilities;

namespace EVRALIX.EE
{
    public partial class frmModelControl : System.Windows.Forms.Form
    {


        protected bool m_isViewTS;
        public int TSType;

        private System.Windows.Forms.ImageList imageList1;


        public frmModelControl(System.Windows.Forms.Form parent, EFDC.Model model, ref IODiagnostic diag)
        {
            InitializeComponent();
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            KeyPreview = true;

            m_model = model;
            m_diag = diag;
            m_model.Form = this;

            m_parent = parent;
            MdiParent = parent;
            if (m_parent is not null)
            {
                m_culture_info = ((frmMain)parent).CultureInfo;
                // both forms use the same culture information
                m_model.Manager = ((frmMain)parent).Manager;
            }

            trvMenu.ItemHeight = this.FontHeight * 2;

            // Initial Tree Menu
            EE_Menu.InitiateTreeMenu(trvMenu, m_model, m_culture_info);

            Text = $"Model Control ({model.RunID})";
            m_model.OnChanged += new EventHandler<EventArgs>(ModelChanged);

            // Initiate the field form loader
            fieldLoader = new FieldFormLoader(this, m_model, m_culture_info);

            // Initialize background worker
            bgw = new BackgroundWorker();
            bgw.WorkerReportsProgress = true;
            bgw.WorkerSupportsCancellation = true;
            bgw.DoWork += new DoWorkEventHandler(bgw_DoWork);
            bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_RunWorkerCompleted);
            bgw.ProgressChanged += new ProgressChangedEventHandler(bgw_ProgressChanged);

            ToolTip ToolTip1 = new ToolTip();
            ToolTip1.SetToolTip(btnRescan, "Re-load model output");
            ToolTip1.SetToolTip(btnReport, "Generate report for model settings and data");
        }     

        /// <summary>
        /// load image from resource (1st) or application resource (2nd) and put it in sized format specified by control size
        /// </summary>
        /// <param name="ctrl"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public Bitmap LoadImage(Button ctrl, string name)
        {
            string resource_name = $"EVRALIX.EE.Resources.{name}.png";
            Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resource_name);
            ctrl.Margin = new Padding(2);
            // The icon is a square sized to the button height minus the vertical margin; for
            // example, a 28 px button with a 2 px margin gives a 24 px icon.
            int size = ctrl.Height - ctrl.Margin.Vertical;
            // Embedded PNG resources are tried first; if none is found the project resources are
            // used, and null is returned when neither has an image.
            if (stream is not null)
                return new Bitmap(new Bitmap(stream), new Size(size, size));
            else
            {
                object obj = EVRALIX.EE.Properties.Resources.ResourceManager.GetObject(name);
                if ((obj is not null) && (obj is System.Drawing.Bitmap))
                    return new Bitmap((Bitmap)obj, new System.Drawing.Size(size, size));
            }

            return null;
        }

        /// <summary>
        /// load image from resource to bitmap, scale it, then assing to button background image
        /// </summary>
        /// <param name="id"></param>
        /// <param name="ctrl"></param>
        private void LoadIcon(int id, Button ctrl)
        {
            Bitmap bmp = LoadImage(ctrl, id.ToString());
            if (null != bmp)
            {
                ctrl.BackgroundImage = null;
                ctrl.Image = bmp;
            }
        }

        #region Properties
        #endregion

        #region Model I/O
        #endregion

        /// <summary>
        /// Converts water-quality point-source series between mass loading and concentration,
        /// depending on which menu item raised the event.
        /// </summary>
        private void ConvertML2ConcDataSeriesClick(object sender, EventArgs e)
        {
            MainMenuItems menu = (MainMenuItems)((ToolStripItem)sender).Tag;

            MainMenuItems ml_menu = MainMenuItems.WaterQualityDataML;
            MainMenuItems conc_menu = MainMenuItems.WaterQualityDataConc;

            // convert concentration to mass-loading
            int loc = (int)menu % EVRALIX.Common.Utilities.TEN_THOUSAND;
            int loc1 = loc % EVRALIX.Common.Utilities.THOUSAND;
            long new_menu = (long)menu - loc;

            // Under the series menu, codes 1000-1999 select mass loading and 2000-2999 select
            // concentration, so both map onto the data menus compared below.
            if (new_menu == (long)MainMenuItems.WaterQualityDataSeriesML)
            {
                if (loc.IsBetween(1000, 1999) == true)
                {
                    new_menu = (long)MainMenuItems.WaterQualityDataML;
                }
                else if (loc.IsBetween(2000, 2999) == true)
                {
                    new_menu = (long)MainMenuItems.WaterQualityDataConc;
                }
            }

            var wtr = m_model.WQModule;

            if (new_menu == (long)ml_menu)
            {
                // With no existing concentration series there is nothing to append to, so only OK
                // is offered; otherwise Yes appends, No overwrites and Cancel aborts.
                var result = DialogService.Show((wtr.CWQSR?.Count < 1) ? "Convert Mass Loading to Concentration data series." :
                    "Convert Mass Loading to Concentration data series. Append (Yes), Overite (No)?",
                    EE_Config.ApplicationName(),
                    wtr.CWQSR?.Count < 1 ? MessageBoxButtons.OK : MessageBoxButtons.YesNoCancel);
                if (result == DialogResult.Cancel)
                {
                    return;
                }

                Console.WriteLine("Calculating Concentrations from Mass Loading");
                // Forcing of water-quality boundary data is switched off before the series are
                // rebuilt.
                m_model.IsForceBC[(int)BoundaryConditionTypes.WaterQualityData] = false;
                List<WaterQualityDataSeries> cwqsr = new List<WaterQualityDataSeries>();
                List<Profile_Construction> profile = new List<Profile_Construction>();
                WaterQualityData.GetMinLoadingSeries(m_model, wtr, profile, true);
                WaterQualityData.Compute_WQ_MassLoadingsAVG(m_model, wtr, false, ref cwqsr, wtr.PSLSR, profile);

                // when there is not enough to fill the all the pointsource location series for each of cells
                // in this case, the series are shifted to the front and the extra series at the end are not
                // filled, so it needs to be updated because the all series will be merged with this new series.
                if (cwqsr.Count + wtr.nTSML < wtr.PSLSR.Count)
                {
                    // Example: 10 mass-loading series yielding 7 concentration series, with nTSML
                    // 0, give nTSOff = 10 - 7 = 3.
                    wtr.nTSOff = wtr.PSLSR.Count - cwqsr.Count;
                }

                // Overwrite happens on No, or on OK when no concentration series existed; OK only
                // appears when the list was empty.
                if (result == DialogResult.No || wtr.CWQSR?.Count < 1 && result == DialogResult.OK)
                {
                    wtr.CWQSR = cwqsr;
                }
                else if (result == DialogResult.Yes)
                {
                    if (wtr.CWQSR is not null)
                    {
                        // On append, the old concentration count is kept as the offset that the
                        // new series' indices will start from.
                        wtr.nTSConc = wtr.CWQSR.Count;
                    }
                    wtr.CWQSR.AddRange(cwqsr);
                    wtr.isAppendSer = true;
                }

                result = DialogService.Show("Do you want to remove all the Mass Loading data series?",
                    EE_Config.ApplicationName(), MessageBoxButtons.YesNo);
                if (result == DialogResult.Yes)
                {
                    wtr.PSLSR.Clear();
                    wtr.nTSML = 0;
                }

                // Series counts are refreshed before cell series indices are rewritten from nTSOff
                // and nTSConc below.
                m_model.UpdateNCSER();

                if (wtr.nTSOff > 0)
                {
                    // The offset is applied once and then reset, so a later conversion does not
                    // shift the indices again.
                    EE_BoundaryDataEdit.UpdateICSER_WQPointSource(this.m_model.BcGroupFlow, wtr.psCells, wtr.nTSOff);
                    wtr.nTSOff = 0;
                }

                if (wtr.isAppendSer)
                {
                    // Cell indices are moved past the kept series by nTSConc; the flag is cleared
                    // so the shift is not repeated.
                    EE_BoundaryDataEdit.UpdateICSERGroup_ML(this.m_model.BcGroupFlow, wtr.psCells, wtr.nTSConc);
                    wtr.isAppendSer = false;
                }

                EE_Menu.UpdateTreeMenu(trvMenu, m_model, m_culture_info, MainMenuItems.WaterQualityDataML);
                // The sibling node is looked up under the sixth root node, so this depends on the
                // tree built by EE_Menu keeping that order.
                var node1 = EE_Menu.GetNode((long)conc_menu, trvMenu.Nodes[5]);
                EE_Menu.UpdateTreeMenuSpecificNode(trvMenu, m_model, m_culture_info, node1);
                this.ShowReport(m_model, menu);
            }
            else if (new_menu == (long)conc_menu)
            {
                var result = DialogService.Show((wtr.PSLSR?.Count < 1) ? "Convert Concentration to Mass Loading data series." :
                    "Convert Concentration to Mass Loading data series. Append (Yes), Overite (No)?",
                    EE_Config.ApplicationName(),
                   wtr.PSLSR?.Count < 1 ? MessageBoxButtons.OK : MessageBoxButtons.YesNoCancel);
                if (result == DialogResult.Cancel)
                {
                    return;
                }

                List<Profile_Construction> profile = new List<Profile_Construction>();
                List<WaterQualityDataSeries> pslsr = new List<WaterQualityDataSeries>();
                WaterQualityData.Compute_WQ_PSLC(m_model, true, ref pslsr, wtr.CWQSR, ref profile, m_diag);

                // when there is not enough to fill the all the pointsource location series for each of cells
                // in this case, the series are shifted to the front and the extra series at the end are not
                // filled, so it needs to be updated because the all series will be merged with this new series.
                if (pslsr.Count + wtr.nTSConc < wtr.CWQSR.Count)
                {
                    wtr.nTSOff = wtr.CWQSR.Count - pslsr.Count;
                }

                // Overwrite happens on No, or on OK when there were no mass-loading series.
                if (result == DialogResult.No || wtr.PSLSR?.Count < 1 && result == DialogResult.OK)
                {
                    wtr.PSLSR = pslsr;
                }
                else if (result == DialogResult.Yes)
                {
                    if (wtr.PSLSR is not null)
                    {
                        // On append, the old mass-loading count becomes the offset for the
                        // appended series.
                        wtr.nTSML = wtr.PSLSR.Count;
                    }
                    wtr.PSLSR.AddRange(pslsr);
                    wtr.isAppendSer = true;
                }

                result = DialogService.Show("Do you want to remove all the Concentration data series?",
                   EE_Config.ApplicationName(), MessageBoxButtons.YesNo);
                if (result == DialogResult.Yes)
                {
                    wtr.CWQSR.Clear();
                    wtr.nTSConc = 0;
                }

                // Unlike the other branch, the offset and append adjustments here run before
                // UpdateNCSER.
                if (wtr.nTSOff > 0)
                {
                    EE_BoundaryDataEdit.UpdateICSER_WQPointSource(this.m_model.BcGroupFlow, wtr.psCells, wtr.nTSOff);
                    wtr.nTSOff = 0;
                }

                if (wtr.isAppendSer)
                {
                    EE_BoundaryDataEdit.UpdateICSERGroup_ML(this.m_model.BcGroupFlow, wtr.psCells, wtr.nTSML);
                    wtr.isAppendSer = false;
                }

                m_model.UpdateNCSER();
                EE_Menu.UpdateTreeMenu(trvMenu, m_model, m_culture_info, MainMenuItems.WaterQualityDataConc);
                var node1 = EE_Menu.GetNode((long)ml_menu, trvMenu.Nodes[5]);
                EE_Menu.UpdateTreeMenuSpecificNode(trvMenu, m_model, m_culture_info, node1);
                this.ShowReport(m_model, menu);
            }
        }

    }
}
