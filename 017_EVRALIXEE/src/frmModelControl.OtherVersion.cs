/*
 * Hosts one EFDC model in an MDI child window: a custom-drawn tree menu on the left chooses which
 * section of the model report is shown in a WebView2 browser on the right, and a right-click or
 * Enter on a node passes that section to ShowEditForm. The form shares the model with its parent
 * frmMain, which supplies the culture, manager and unit system, and the model's OnChanged event
 * refreshes the tree. LoadModel reads a model folder, either directly after a drag-and-drop or
 * from a BackgroundWorker. The browser core is created asynchronously during Load, and the general
 * report is navigated to again once that finishes. A separate handler converts water-quality
 * point-source series between mass loading and concentration and rebuilds the affected tree nodes.
 */
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.EFDC_Output;
using EVRALIX.Extensions;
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
        /// <summary>
        /// Default culture for the tree and report text; the constructor replaces it with the
        /// parent form's culture when a parent is given.
        /// </summary>
        protected System.Globalization.CultureInfo m_culture_info = new System.Globalization.CultureInfo("en");

        /// <summary>
        /// Right-click popup menu
        /// </summary>
        protected ContextMenuStrip m_menu = new ContextMenuStrip();
        /// <summary>
        /// Background worker for asynchronous IO
        /// </summary>
        private BackgroundWorker bgw;
        /// <summary>
        /// Field Form loader</summary>
        private FieldFormLoader fieldLoader;

        /// <summary>
        /// Last menu item shown, so that AfterSelect skips redrawing a report that is already
        /// displayed.
        /// </summary>
        protected MainMenuItems m_activeMenuItem = MainMenuItems.General;
        protected EFDC.Model m_model;
        protected Common.UnitConversion.UnitSystem m_unit;
        protected System.Windows.Forms.Form m_parent;
        /// <summary>
        /// True while the right-hand panel is collapsed; pictureBox1_Click toggles it and
        /// pictureBox1_Paint picks its image from it.
        /// </summary>
        protected bool m_compact;
        /// <summary>
        /// Width of splitContainer1.Panel2 saved when collapsing, so the same number of pixels can
        /// be added back when expanding.
        /// </summary>
        protected int m_panel_size;
        protected IODiagnostic m_diag;
        protected bool m_isViewTS;
        /// <summary>
        /// Report section redrawn by RefreshReport.
        /// </summary>
        public MainMenuItems SelectedReportItem;
        public int TSType;
        /// <summary>
        /// Screen location applied to the form in the Load handler.
        /// </summary>
        public System.Drawing.Point Position;
        private bool _wasActiveOnNcButtonDown;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TreeView trvMenu;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private Microsoft.Web.WebView2.WinForms.WebView2 wbReport;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Button btnRescan;
        private System.Windows.Forms.Button btnReport;

        public event EventHandler OnRefreshInput;
        public event EventHandler OnRefreshOutput;

        /// <summary>
        /// The parent, when not null, must be a frmMain, because it is cast to that type here and
        /// in UpdateMenu and btnRescan_Click.
        /// </summary>
        public frmModelControl(System.Windows.Forms.Form parent, EFDC.Model model, ref IODiagnostic diag)
        {
            InitializeComponent();
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            KeyPreview = true;

            m_model = model;
            m_diag = diag;
            // Gives the model a back-reference to this form.
            m_model.Form = this;

            m_parent = parent;
            // MdiParent is assigned before the null check, so a null parent leaves the form as a
            // top-level window.
            MdiParent = parent;
            if (m_parent is not null)
            {
                m_culture_info = ((frmMain)parent).CultureInfo;
                // both forms use the same culture information
                m_model.Manager = ((frmMain)parent).Manager;
            }

            // Rows are twice the font height so the custom-drawn header nodes in trvMenu_DrawNode
            // have room for the frame and triangle glyph.
            trvMenu.ItemHeight = this.FontHeight * 2;

            // Initial Tree Menu
            EE_Menu.InitiateTreeMenu(trvMenu, m_model, m_culture_info);

            // The title carries the run ID; LoadModel rewrites it after a new folder is read.
            Text = $"Model Control ({model.RunID})";
            // Any change the model reports leads to UpdateMenu, keeping the tree labels in step
            // with the data.
            m_model.OnChanged += new EventHandler<EventArgs>(ModelChanged);

            // Initiate the field form loader
            fieldLoader = new FieldFormLoader(this, m_model, m_culture_info);

            // Initialize background worker
            bgw = new BackgroundWorker();
            // DoWork receives the folder path as its argument; the completed and progress handlers
            // below have empty bodies.
            bgw.WorkerReportsProgress = true;
            bgw.WorkerSupportsCancellation = true;
            bgw.DoWork += new DoWorkEventHandler(bgw_DoWork);
            bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_RunWorkerCompleted);
            bgw.ProgressChanged += new ProgressChangedEventHandler(bgw_ProgressChanged);

            // Tooltips for the two toolbar buttons, whose icons are set in LoadIcons.
            ToolTip ToolTip1 = new ToolTip();
            ToolTip1.SetToolTip(btnRescan, "Re-load model output");
            ToolTip1.SetToolTip(btnReport, "Generate report for model settings and data");
        }     

        /// <summary>
        /// Declared async void and called without awaiting, so every exception is handled inside.
        /// The WebView2 environment lives in CommonLib and is created once, with its user data
        /// folder under the local application data EVRALIX folder, then reused by every later
        /// browser.
        /// </summary>
        async void InitializeBrowswer()
        {
            try
            {
                if (CommonLib.WebView2Environment == null)
                {
                    // Get the designed path (%local%\EVRALIX)

                    string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "EVRALIX");

                    // Create the folder if doesn't exist.
                    if (!Directory.Exists(path)) Directory.CreateDirectory(path);
                    // The environment is created only if the folder exists after the creation
                    // attempt; a failure in CreateDirectory throws and is caught by the general
                    // handler below.
                    if (Directory.Exists(path)) CommonLib.WebView2Environment = await CoreWebView2Environment.CreateAsync(userDataFolder: path);
                }

                // Short pause before binding the browser to the shared environment; completion is
                // reported through wbReport_CoreWebView2InitializationCompleted.
                await Task.Delay(100);
                await wbReport.EnsureCoreWebView2Async(CommonLib.WebView2Environment);
            }
            catch (WebView2RuntimeNotFoundException)
            {
                // Handle the error: microsoft web2 runtime not found.
                if (DialogService.Show("WebView2 Runtime is not installed. Do you want to download and install it now?",
                    "WebView2 Runtime Not Found", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                {
                    // Opens the WebView2 runtime download page in the default shell handler only
                    // when the user answers Yes.
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
                    {
                        FileName = "https://go.microsoft.com/fwlink/p/?LinkId=2124703",
                        UseShellExecute = true
                    });
                }
            }
            catch (FileNotFoundException ex)
            {
                // Do not report the dll not found error, but record in console instead. Other exception will be reported.
                Console.WriteLine("Warning:" + ex.Message);
            }
            catch (Exception ex)
            {
                // Errors other than a missing runtime or missing file are sent to Sentry and not
                // shown to the user.
                SentrySdk.CaptureException(ex);
            }
        }


        /// <summary>
        /// Builds the full model report text and opens it in a separate, non-modal report window;
        /// nothing happens without a model.
        /// </summary>
        private void btnReport_Click(object sender, System.EventArgs e)
        {
            if (m_model is null) return;
            string rpt = EVRALIX.EFDC.Report.ModelReport(m_model);
            EVRALIX.Controls.frmReport frm = new EVRALIX.Controls.frmReport(m_model.RunID, rpt, m_model.RunID);
            frm.Show();
        }

        private void frmModelControl_KeyDown(System.Object sender, System.Windows.Forms.KeyEventArgs e)
        {
        }

        private void frmModelControl_HelpButtonClicked(System.Object sender, System.ComponentModel.CancelEventArgs e)
        {
            EVRALIX.Common.CommonLib.ShowHelp(this);
        }

        private void frmModelControl_HelpRequested(System.Object sender, System.Windows.Forms.HelpEventArgs hlpevent)
        {
            EVRALIX.Common.CommonLib.ShowHelp(this);
        }

        /// <summary>
        /// Toggles the compact layout. Panel1 stays fixed, so the width change comes out of Panel2.
        /// For example, with Panel2 at 400 px, collapsing saves 400, shrinks the split container
        /// and form by 400, and the next click adds 400 back to both. Invalidate makes
        /// pictureBox1_Paint swap to the matching image.
        /// </summary>
        private void pictureBox1_Click(object sender, System.EventArgs e)
        {
            if (m_compact)
            {
                splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
                Width += m_panel_size;
                splitContainer1.Width += m_panel_size;
                m_compact = false;
                pictureBox1.Invalidate();
            }
            else
            {
                splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
                // The size is read before shrinking, because the expand branch relies on this
                // saved value.
                m_panel_size = splitContainer1.Panel2.Width;
                splitContainer1.Width -= m_panel_size;
                Width -= m_panel_size;
                m_compact = true;
                pictureBox1.Invalidate();
            }
        }

        private void frm_Model_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            // Every drag is accepted here; the folder is checked only in the drop handler.
            e.Effect = DragDropEffects.Scroll | DragDropEffects.Copy | DragDropEffects.Move;
        }

        /// <summary>
        /// Only the first dropped path is used. It is loaded only if it is a directory holding at
        /// least one *.inp file. The load runs synchronously on the UI thread with no worker, and
        /// the tree is repainted whether or not a model was loaded.
        /// </summary>
        private void frm_Model_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                if (files.Length > 0)
                {
                    string folder = files[0];
                    if (System.IO.Directory.Exists(folder) && System.IO.Directory.GetFiles(folder, "*.inp").Length > 0)
                    {
                        LoadModel(folder);
                    }

                    trvMenu.Invalidate();
                }
            }
        }

        /// <summary>
        /// Reacts only when the tree has focus, so selection changes made from code while the tree
        /// is unfocused do not redraw the report. The node Tag holds the numeric menu id.
        /// </summary>
        private void trvMenu_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
        {
            if (!this.trvMenu.Focused)      // handle tree view key press event only
                return;

            var node = this.trvMenu.SelectedNode;
            if (null == node) return;

            MainMenuItems menu = (MainMenuItems)Convert.ToInt32(node.Tag);
            if (m_activeMenuItem != menu)
            {
                m_activeMenuItem = menu;
                ShowReport(this.m_model, menu);
            }
        }

        /// <summary>
        /// Runs on the worker thread; e.Argument must be the folder path string, and the worker and
        /// event args are passed on so LoadModel can report progress or see cancellation.
        /// </summary>
        private void bgw_DoWork(object sender, DoWorkEventArgs e)
        {
            BackgroundWorker worker = sender as BackgroundWorker;
            LoadModel((string)e.Argument, worker, e);
        }

        private void bgw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
        }

        private void bgw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
        }

        private void frm_Model_MdiChildActivate(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Position is applied first. Report.SettingUpWebBrowserPrintOption runs before the browser
        /// is initialized, and InitializeBrowswer is not awaited, so Load carries on while the
        /// WebView2 core is being created.
        /// </summary>
        private void frm_Model_Load(object sender, System.EventArgs e)
        {
            this.Location = Position;

            if (m_model is not null)
            {
                ShowReport(m_model, MainMenuItems.General);
            }

            // WebView2 for Win11 uses "chrome://print" command to call printer which is not found.
            // Therefore, add IE script in html to get around it. 
            Report.SettingUpWebBrowserPrintOption();
            LoadIcons();
            InitializeBrowswer();

            ShowReport(m_model, MainMenuItems.General);
        }

        /// <summary>
        /// The numbers become resource names "7" and "255", looked up by LoadImage.
        /// </summary>
        private void LoadIcons()
        {
            LoadIcon(7, btnRescan);                                 // load icon for [Refresh]
            LoadIcon(255, btnReport);                               // load icon for [Report]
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
            int size = ctrl.Height - ctrl.Margin.Vertical;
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

        /// <summary>
        /// A right-click on the form surface copies the model's work folder path to the clipboard.
        /// </summary>
        private void frm_Model_MouseDown(object sender, MouseEventArgs e)
        {
            // copy the model work path on right click
            if (e.Button == MouseButtons.Right)
            {
                CommonLib.ClipboardSetText(m_model.WorkPath);
            }
        }

        public void ModelChanged(object sender, EventArgs e)
        {
            UpdateMenu();
        }

        public void RefreshReport()
        {
            ShowReport(m_model, SelectedReportItem);
        }

        /// <summary>
        /// Once the core is ready, renders the general section; a failed initialization leaves the
        /// browser empty.
        /// </summary>
        private void wbReport_CoreWebView2InitializationCompleted(object sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            if (e.IsSuccess)
            {
                var content = ModelReport(m_model, MainMenuItems.General);
                wbReport.NavigateToString(content);
            }
        }

        #region Properties
        public EFDC.Model Model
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

        public Common.UnitConversion.UnitSystem Units
        {
            get { return m_unit; }
            // Setting Units goes through ChangeUnitSystem, which also converts the model.
            set { ChangeUnitSystem(value); }
        }

        public IODiagnostic diag
        {
            get { return m_diag; }
            set { m_diag = value; }
        }
        #endregion

        /// <summary>
        /// Does nothing when the system is unchanged, so repeated assignments do not convert the
        /// model twice.
        /// </summary>
        public void ChangeUnitSystem(Common.UnitConversion.UnitSystem unit_system)
        {
            if (m_unit == unit_system) return;
            m_unit = unit_system;
            if (m_model is not null) m_model.ChangeUnitSystem(unit_system);
        }

        /// <summary>
        /// CoreWebView2 stays null until browser initialization completes, so both print methods
        /// need InitializeBrowswer to have finished. Both open the same print dialog.
        /// </summary>
        public void PrintReport()
        {
            wbReport.CoreWebView2.ShowPrintUI();
        }

        public void PrintReportPreview()
        {
            wbReport.CoreWebView2.ShowPrintUI();
        }

        #region Model I/O
        /// <summary>
        /// The order matters: ASCII inputs, then the EFDC.EE configuration and run log, then
        /// harmonics and output, and finally the menu and units.
        /// </summary>
        public void LoadModel(string folder, BackgroundWorker worker = null, DoWorkEventArgs e = null)
        {
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
            EE_Config ee = new EE_Config(m_model);
            m_model.SetEFDC_Type();
            m_model.LoadASCII(folder, m_diag, worker, e, true);
            ee.ReadFromFile(Path.Combine(folder, "EFDC.EE"));
            m_model.Run_Log = ee.ReadLogReport(m_model);

            EE_Boundary.SetHarmonics(m_model);

            m_model.CheckOutput(null);

            // The tree is rebuilt for the new model before UpdateMenu refreshes its labels and the
            // parent's input-file menu.
            InitiateMenu();
            UpdateMenu();
            // The model takes the main form's unit system after loading, when there is one.
            if (m_parent is frmMain mainForm)
                this.m_model.Units = mainForm.UnitSystem;
            Text = $"Model Control ({ m_model.RunID})";

            // The wait cursor set at the start is restored only at the end of a normal return.
            System.Windows.Forms.Cursor.Current = Cursors.Default;
        }

        public void InitiateMenu()
        {
            EE_Menu.InitiateTreeMenu(trvMenu, m_model, m_culture_info);
        }

        /// <summary>
        /// The tree is always refreshed; the parent's edit-input-files menu is updated only when
        /// both a parent and a model exist.
        /// </summary>
        public void UpdateMenu()
        {
            EE_Menu.UpdateTreeMenu(trvMenu, m_model, m_culture_info, MainMenuItems.None);
            if (m_parent == null || m_model == null) return;
            ((frmMain)m_parent).UpdateEditInputFilesMenu();
        }

        /// <summary>
        /// Only nodes whose Tag is a positive multiple of Utilities.MILLION are drawn by hand, as
        /// framed headers with a blue gradient when selected or marked and grey otherwise. Every
        /// other node uses default drawing. Text is always drawn bold, vertically centred in the
        /// node bounds.
        /// </summary>
        private void trvMenu_DrawNode(object sender, System.Windows.Forms.DrawTreeNodeEventArgs e)
        {
            System.Drawing.Graphics g = e.Graphics;
            System.Drawing.Font f = e.Node.NodeFont;
            if (f == null)
                f = ((TreeView)sender).Font;
            f = new Font(f, FontStyle.Bold);
            Rectangle r = e.Bounds;
            Rectangle r1 = e.Node.Bounds;
            // The frame is drawn 2 px inside the row. With a font height of 15, the row is 30 px
            // and r is 26 px tall.
            r.Inflate(-2, -2);

            int mid, offset;

            int menu = Convert.ToInt32(e.Node.Tag);

            if (menu > 0 && menu % Utilities.MILLION == 0)
            {
                if ((e.State & TreeNodeStates.Marked) == TreeNodeStates.Marked ||
                    (e.State & TreeNodeStates.Selected) == TreeNodeStates.Selected)
                {
                    using (var gb = new System.Drawing.Drawing2D.LinearGradientBrush(e.Bounds,
                                                           Color.FromArgb(240, 245, 251),
                                                           Color.FromArgb(186, 210, 234),
                                                           System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                        e.Graphics.FillRectangle(gb, r);
                    using (Pen p = new Pen(Color.FromArgb(63, 206, 242)))
                        e.Graphics.DrawRectangle(p, r);
                }
                else
                {
                    using (var b = new SolidBrush(Color.FromArgb(240, 240, 240)))
                        e.Graphics.FillRectangle(b, r);
                    using (Pen p = new Pen(Color.FromArgb(206, 212, 223)))
                        e.Graphics.DrawRectangle(p, r);
                }

                // Expanded: a filled 8 x 8 corner triangle. With r 26 px tall, offset is (26 - 8)
                // / 2 = 9, so the triangle runs from Top + 9 to Bottom - 9 between X + 8 and X +
                // 16.
                if (e.Node.IsExpanded)
                {
                    offset = (r.Height - 8) / 2;

                    Point[] points = new System.Drawing.Point[]
                                         {
							    new Point(r.X + 8, r.Bottom - offset), 
							    new Point(r.X + 16, r.Bottom - offset), 
							    new Point(r.X + 16, r.Top + offset)
						    };
                    g.FillPolygon(Brushes.Black, points);
                }
                else
                {
                    // Collapsed: an outlined triangle pointing right, 10 px tall (offset 8 for a
                    // 26 px row), tip at X + 14; it is silver when the header has no children and
                    // black otherwise.
                    offset = (r.Height - 10) / 2;
                    Point[] points = new System.Drawing.Point[]
                                         {
							    new Point(r.X + 14, r.Top + r.Height / 2), 
							    new Point(r.X + 9, r.Top + offset), 
							    new Point(r.X + 9, r.Bottom - offset)
						    };
                    if (e.Node.Nodes.Count == 0)
                    {
                        using (var p = new Pen(Color.Silver, 1.5f))
                            g.DrawPolygon(p, points);
                    }
                    else
                    {
                        using (var p = new Pen(Color.Black, 1.5f))
                            g.DrawPolygon(p, points);
                    }
                }

                mid = (int)e.Graphics.MeasureString(e.Node.Text, f).Height;
                e.Graphics.DrawString(e.Node.Text, f, System.Drawing.Brushes.Black, r1.Left, r1.Top + (r1.Height - mid) / 2);
            }
            else
            {
                e.DrawDefault = true;
            }
        }

        #endregion

        /// <summary>
        /// The menu id is split into a base and a location part. For menu = B + 2005 with B a
        /// multiple of TEN_THOUSAND, loc is 2005 and new_menu is B. If B equals
        /// WaterQualityDataSeriesML, a loc of 1000 to 1999 picks the mass-loading branch and 2000
        /// to 2999 picks the concentration branch. Any other id must equal one of the two data
        /// menus itself, or nothing happens.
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
                // With an empty target list only OK is offered, which means replace. When CWQSR is
                // null the lifted comparison is false, so Yes (append), No (overwrite) and Cancel
                // are offered.
                var result = DialogService.Show((wtr.CWQSR?.Count < 1) ? "Convert Mass Loading to Concentration data series." :
                    "Convert Mass Loading to Concentration data series. Append (Yes), Overite (No)?",
                    EE_Config.ApplicationName(),
                    wtr.CWQSR?.Count < 1 ? MessageBoxButtons.OK : MessageBoxButtons.YesNoCancel);
                if (result == DialogResult.Cancel)
                {
                    return;
                }

                Console.WriteLine("Calculating Concentrations from Mass Loading");
                // Stops forcing the water-quality boundary condition before the new concentration
                // series are computed.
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
                    wtr.nTSOff = wtr.PSLSR.Count - cwqsr.Count;
                }

                // Overwrite replaces the list, as does OK when the list was empty. Append first
                // stores the existing count in nTSConc, creates the list if it was null, and sets
                // isAppendSer so that UpdateICSERGroup_ML runs below with that count.
                if (result == DialogResult.No || wtr.CWQSR?.Count < 1 && result == DialogResult.OK)
                {
                    wtr.CWQSR = cwqsr;
                }
                else if (result == DialogResult.Yes)
                {
                    if (wtr.CWQSR is not null)
                    {
                        wtr.nTSConc = wtr.CWQSR.Count;
                    }
                    (wtr.CWQSR ??= new List<WaterQualityDataSeries>()).AddRange(cwqsr);
                    wtr.isAppendSer = true;
                }

                // Removing the source series also resets their counter to 0.
                result = DialogService.Show("Do you want to remove all the Mass Loading data series?",
                    EE_Config.ApplicationName(), MessageBoxButtons.YesNo);
                if (result == DialogResult.Yes)
                {
                    wtr.PSLSR.Clear();
                    wtr.nTSML = 0;
                }

                m_model.UpdateNCSER();

                if (wtr.nTSOff > 0)
                {
                    EE_BoundaryDataEdit.UpdateICSER_WQPointSource(this.m_model.BcGroupFlow, wtr.psCells, wtr.nTSOff);
                    wtr.nTSOff = 0;
                }

                if (wtr.isAppendSer)
                {
                    EE_BoundaryDataEdit.UpdateICSERGroup_ML(this.m_model.BcGroupFlow, wtr.psCells, wtr.nTSConc);
                    wtr.isAppendSer = false;
                }

                // The tree is updated around the mass-loading node; the concentration node is then
                // found under the sixth top-level node and refreshed on its own, so both sides
                // show their new series counts.
                EE_Menu.UpdateTreeMenu(trvMenu, m_model, m_culture_info, MainMenuItems.WaterQualityDataML);
                var node1 = EE_Menu.GetNode((long)conc_menu, trvMenu.Nodes[5]);
                EE_Menu.UpdateTreeMenuSpecificNode(trvMenu, m_model, m_culture_info, node1);
                this.ShowReport(m_model, menu);
            }
            else if (new_menu == (long)conc_menu)
            {
                // Mirror of the branch above with the two lists swapped: concentration series in
                // CWQSR are turned into load series in PSLSR, and nTSML records the pre-append
                // count.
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

                if (result == DialogResult.No || wtr.PSLSR?.Count < 1 && result == DialogResult.OK)
                {
                    wtr.PSLSR = pslsr;
                }
                else if (result == DialogResult.Yes)
                {
                    if (wtr.PSLSR is not null)
                    {
                        wtr.nTSML = wtr.PSLSR.Count;
                    }
                    (wtr.PSLSR ??= new List<WaterQualityDataSeries>()).AddRange(pslsr);
                    wtr.isAppendSer = true;
                }

                result = DialogService.Show("Do you want to remove all the Concentration data series?",
                   EE_Config.ApplicationName(), MessageBoxButtons.YesNo);
                if (result == DialogResult.Yes)
                {
                    wtr.CWQSR.Clear();
                    wtr.nTSConc = 0;
                }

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

                // In this branch the series count is updated after the point-source re-pointing,
                // where the branch above updates it before.
                m_model.UpdateNCSER();
                EE_Menu.UpdateTreeMenu(trvMenu, m_model, m_culture_info, MainMenuItems.WaterQualityDataConc);
                var node1 = EE_Menu.GetNode((long)ml_menu, trvMenu.Nodes[5]);
                EE_Menu.UpdateTreeMenuSpecificNode(trvMenu, m_model, m_culture_info, node1);
                this.ShowReport(m_model, menu);
            }
        }

        /// <summary>
        /// Clicks are ignored while nothing is selected yet, and in the leftmost 18 px, the area
        /// where trvMenu_DrawNode puts the triangle glyph. Otherwise CloseForm runs first, then a
        /// left click shows the report and a right click passes the section to ShowEditForm at the
        /// click point.
        /// </summary>
        private void trvMenu_NodeMouseClick(object sender, System.Windows.Forms.TreeNodeMouseClickEventArgs e)
        {
            // Make sure a node is selected
            if (trvMenu.SelectedNode is null) return;

            // Selecting the clicked node here keeps right-clicks from acting on the previously
            // selected node.
            trvMenu.SelectedNode = e.Node;

            // Make sure the click isn't outside the icon or text region 
            if (e.X < 18) return;

            CloseForm();

            bool leftClick = ((int)e.Button == (int)MouseButtons.Left);
            bool rightClick = ((int)e.Button == (int)MouseButtons.Right);

            // Find the selected node
            TreeNode node = trvMenu.GetNodeAt(e.X, e.Y);
            if (node is null) return;

            MainMenuItems menu = (MainMenuItems)Convert.ToInt32(node.Tag);
            m_activeMenuItem = menu;

            if (leftClick)
            {
                ShowReport(this.m_model, menu);
            }
            else if (rightClick)
            {
                ShowEditForm(menu, e.Location);
            }
        }

        private void trvMenu_NodeMouseHover(object sender, System.Windows.Forms.TreeNodeMouseHoverEventArgs e)
        {
        }

        /// <summary>
        /// Enter passes the selected section to ShowEditForm at the node's top-left. Ctrl+Shift+H
        /// flips the global footer flag and redraws the current report, only when the form itself
        /// does not hold focus.
        /// </summary>
        private void trvMenu_KeyDown(object sender, KeyEventArgs e)
        {
            // when pressing on tree view control [Enter] key, select detail form for editing
            if (e.KeyCode == Keys.Return)
            {
                var node = this.trvMenu.SelectedNode;
                if (null == node) return;

                MainMenuItems menu = (MainMenuItems)Convert.ToInt32(node.Tag);
                m_activeMenuItem = menu;
                ShowEditForm(menu, node.Bounds.Location);
            }

            // [ctrl] + [shift] + [H] to toggle report footer
            if (this.Focused == false && e.Control == true && e.Shift == true && e.KeyCode == Keys.H)
            {
                CommonLib.ShowReportFooter = !CommonLib.ShowReportFooter;
                ToggleReportFooter();
            }
        }

        // show report (false) and footer (true) alternately when ctrl + shfit + H pressed
        // when ctrl + shift + H pressed, CommonLib.ShowReportFooter flag is toggled (!CommonLib.ShowReportFooter)
        public void ToggleReportFooter()
        {
            TreeNode node = this.trvMenu.SelectedNode;
            if (null == node) return;

            MainMenuItems menu = (MainMenuItems)Convert.ToInt32(node.Tag);
            ShowReport(this.m_model, menu);
        }

        /// <summary>
        /// Draws image 1 when compact and 0 otherwise, centred in the clip area: a 20 px wide area
        /// and a 16 px image give x = 2. Nothing is drawn while the image list is empty.
        /// </summary>
        private void pictureBox1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            if (imageList1.Images.Count == 0) return;

            Graphics g = e.Graphics;
            g.Clear(this.panel1.BackColor);

            Image img = imageList1.Images[m_compact ? 1 : 0];
            int x = (e.ClipRectangle.Width - img.Width) / 2;
            int y = (e.ClipRectangle.Height - img.Height) / 2;
            g.DrawImage(img, x, y);
        }

        /// <summary>
        /// Output reloading is delegated to the main form; it does nothing without a parent or
        /// model.
        /// </summary>
        private void btnRescan_Click(object sender, System.EventArgs e)
        {
            if (m_parent is null || m_model is null) return;
            ((frmMain)m_parent).RescanOutput(m_model);
        }
    }
}
