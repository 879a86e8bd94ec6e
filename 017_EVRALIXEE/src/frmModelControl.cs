/*
 * Runs the control window for one loaded EFDC model: a tree menu on the left, a collapsible right
 * panel, and a WebView2 report view. The constructor links the model and form both ways, builds
 * the tree through EE_Menu and subscribes to the model's OnChanged so later edits refresh the
 * menu. Clicks, keys and selection changes in the tree turn a node's Tag into a MainMenuItems
 * value, store it in m_activeMenuItem, and either show that item's report or open its edit form.
 * LoadModel reads the input folder in a fixed order and then rebuilds the menu. m_compact and
 * m_panel_size together track whether the right panel is collapsed.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using EVRALIX.EFDC;
using EVRALIX.Controls;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.UnitConversion;







namespace EVRALIX.EE
{
    public partial class frmModelControl : Form
    {
        /// <summary>
        /// Starts as English and is replaced by the parent frmMain's culture in the constructor; it
        /// is passed to the menu builder and the field loader.
        /// </summary>
        protected CultureInfo m_culture_info = new CultureInfo("en");
        protected ContextMenuStrip m_menu = new ContextMenuStrip();
        /// <summary>
        /// Configured in the constructor so that its DoWork calls LoadModel with the folder path
        /// passed as the worker argument.
        /// </summary>
        private BackgroundWorker bgw;
        private FieldFormLoader fieldLoader;
        protected EFDC.Model m_model;
        protected UnitSystem m_unit;
        /// <summary>
        /// The last menu item shown; AfterSelect compares against it so that reselecting the same
        /// item does not render its report again.
        /// </summary>
        protected MainMenuItems m_activeMenuItem = MainMenuItems.General;
        protected Form m_parent;
        /// <summary>
        /// True while the right panel is collapsed; pictureBox1_Click and pictureBox1_Paint both
        /// read it.
        /// </summary>
        protected bool m_compact;
        /// <summary>
        /// The width removed on collapse, added back on expand.
        /// </summary>
        protected int m_panel_size;
        protected IODiagnostic m_diag;

        /// <summary>
        /// The item RefreshReport renders; it is separate from m_activeMenuItem, which the tree
        /// handlers keep up to date.
        /// </summary>
        public MainMenuItems SelectedReportItem;
        /// <summary>
        /// Applied as the form's Location when the form loads; if it is never set it is
        /// Point.Empty, which places the form at (0, 0).
        /// </summary>
        public Point Position;

        private bool _wasActiveOnNcButtonDown;

        public EFDC.Model Model
        {
            get { return m_model; }
            set { m_model = value; }
        }

        public UnitSystem Units
        {
            get { return m_unit; }
            // Goes through ChangeUnitSystem, so assigning the current value does nothing and a new
            // value also converts the model.
            set { ChangeUnitSystem(value); }
        }

        public IODiagnostic diag
        {
            get { return m_diag; }
            set { m_diag = value; }
        }

        public event EventHandler OnRefreshInput;
        public event EventHandler OnRefreshOutput;


        /// <summary>
        /// model must not be null, because it is dereferenced right away; a non-null parent is cast
        /// to frmMain to get its culture and Manager.
        /// </summary>
        public frmModelControl(Form parent, EFDC.Model model, ref IODiagnostic diag)
        {
            InitializeComponent();
            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);

            // Replaces the designer's Dpi scaling mode with Font scaling after InitializeComponent
            // has run.
            this.AutoScaleMode = AutoScaleMode.Font;
            // Lets the form's KeyDown see key presses before the focused control does.
            KeyPreview = true;

            m_model = model;
            m_diag = diag;
            m_model.Form = this;

            m_parent = parent;
            this.MdiParent = parent;
            
            if (m_parent != null)
            {
                m_culture_info = ((frmMain)parent).CultureInfo;
                m_model.Manager = ((frmMain)parent).Manager;
            }
            
            // Rows are twice the font height, e.g. 32 px for a 16 px font; trvMenu_DrawNode lays
            // out its box, glyph and text inside these bounds.
            trvMenu.ItemHeight = this.FontHeight * 2;
            EE_Menu.InitiateTreeMenu(trvMenu, m_model, m_culture_info);
            this.Text = string.Format("Model Control ({0})", model.RunID);

            // Any model change rebuilds the tree state through ModelChanged and UpdateMenu.
            m_model.OnChanged += ModelChanged;

            fieldLoader = new FieldFormLoader(this, m_model, this.m_culture_info);

            bgw = new BackgroundWorker();
            bgw.WorkerReportsProgress = true;
            bgw.WorkerSupportsCancellation = true;
            bgw.DoWork += new DoWorkEventHandler(bgw_DoWork);
            bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_RunWorkerCompleted);
            bgw.ProgressChanged += new ProgressChangedEventHandler(bgw_ProgressChanged);

            ToolTip ref_tt = new ToolTip();
            ref_tt.SetToolTip(btnRescan, "Re-load model output");
            ref_tt.SetToolTip(btnReport, "Generate report for model settings and data");
        }




        const int MaxNavigateToStringBytes = 1000000;
        const string LargeReportUri = "https://report.eems.example/";

        string m_largeReportHtml;
        int m_largeReportVersion;
        bool m_isServingLargeReports;

        /// <summary>
        /// Being async void, it handles every failure itself; frm_Model_Load starts it without
        /// waiting. One CoreWebView2Environment is kept in CommonLib and reused by every form,
        /// created in AppDataPaths.WebView2Dir. Attaching it to wbReport raises
        /// CoreWebView2InitializationCompleted.
        /// </summary>
        private async void InitializeBrowswer()
        {
            try
            {
                // Create one shared WebView2 environment. WebView2 rejects creating two environments for the same user data folder.
                if (CommonLib.WebView2Environment == null)
                {
                    string webView2Dir = AppDataPaths.WebView2Dir;
                    if (!Directory.Exists(webView2Dir))
                    {
                        Directory.CreateDirectory(webView2Dir);
                    }
                    // Rechecked so the environment is created only when the folder exists, even
                    // after a CreateDirectory attempt.
                    if (Directory.Exists(webView2Dir))
                    {
                        CommonLib.WebView2Environment = await Microsoft.Web.WebView2.Core.CoreWebView2Environment.CreateAsync(null, webView2Dir, null);
                    }
                }
                await System.Threading.Tasks.Task.Delay(100);

                // On success the completion event below navigates to the General report.
                await wbReport.EnsureCoreWebView2Async(CommonLib.WebView2Environment);
            }
            catch (Microsoft.Web.WebView2.Core.WebView2RuntimeNotFoundException)
            {
                // Ask user to install WebView2
                var result = DialogService.Show(
                    "WebView2 Runtime is not installed. Do you want to download and install it now?",
                    "WebView2 Runtime Not Found",
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Warning);

                // On Yes the download page opens in the default browser through shell execution;
                // on No the report view stays blank.
                if (result == DialogResult.Yes)
                {
                    // Open Microsoft's official WebView2 Runtime download page
                    Process.Start(new ProcessStartInfo
                    {
                        FileName = "https://go.microsoft.com/fwlink/p/?LinkId=2124703",
                        UseShellExecute = true
                    });
                }
            }
            catch (FileNotFoundException ex)
            {
                // WebView2 Runtime not installed or path is incorrect
                LimitedLogger.Log("Warning:" + ex.Message);
            }
            catch (Exception ex)
            {
                Sentry.SentrySdk.CaptureException(ex);
            }
        }

        private void wbReport_CoreWebView2InitializationCompleted(object sender, Microsoft.Web.WebView2.Core.CoreWebView2InitializationCompletedEventArgs e)
        {
            // A failed initialization leaves the view empty and nothing is navigated.
            if (e.IsSuccess)
            {
                NavigateReport(ModelReport(m_model, MainMenuItems.General));
            }
        }

        // Public Methods
        public void RefreshReport()
        {
            ShowReport(m_model, SelectedReportItem);
        }

        public void ChangeUnitSystem(UnitSystem unit_system)
        {
            // Returning early on the same unit system keeps the model from being converted twice.
            if (m_unit == unit_system)
            {
                return;
            }
            
            m_unit = unit_system;

            // m_unit is stored even when there is no model yet, so a model attached later is not
            // converted by this call.
            if (m_model != null)
            {
                m_model.ChangeUnitSystem(unit_system);
            }
        }

        public void PrintReport()
        {
            // CoreWebView2 exists only after browser initialization has completed, so both print
            // methods need the view to be ready.
            wbReport.CoreWebView2.ShowPrintUI();
        }

        public void PrintReportPreview()
        {
            wbReport.CoreWebView2.ShowPrintUI();
        }

        /// <summary>
        /// Runs on the UI thread from a drag-drop with worker and e set to null, or on the
        /// background worker with both set. The steps are ordered: set the model type, load the
        /// ASCII inputs, then read the EE configuration, calibrations, saved plots and log, then
        /// set harmonics, review layers, check output and rebuild the menu.
        /// </summary>
        public void LoadModel(string folder, BackgroundWorker worker, DoWorkEventArgs e)
        {
            Cursor.Current = Cursors.WaitCursor;
            EE_Config config = new EE_Config(m_model);
            m_model.SetEFDC_Type();
            m_model.LoadASCII(folder, worker, e, true);

            // read EE configuration file - after input files have been loaded
            string file = Path.Combine(folder, "EFDC.EE");
            // The configuration is the file EFDC.EE in the model folder, and it is read only after
            // the input files, as the comment above requires.
            config.ReadFromFile(file);

            // re-read calibration settings from EE config file
            using (IniFile ini = new IniFile(file))
            {
                EE_Calibration.Read_EE_Calibrations(m_model, ini, "General");
                EE_Calibration.Read_EE_SavedPlots(m_model, ini, "General");
            }
            
            m_model.Run_Log = config.ReadLogReport(m_model);
            config.RecordModelOpened();

            EE_Boundary.SetHarmonics(m_model);

            SgzLayerRepair.ReviewAfterLoad(m_model);

            // Output is checked before InitiateMenu and UpdateMenu, so the rebuilt tree reflects
            // the model's output state.
            m_model.CheckOutput();
            InitiateMenu();
            UpdateMenu();

            // Units come from the parent frmMain when there is one.
            if (m_parent is frmMain mainForm)
            {
                // Without a frmMain parent, the model keeps the units it had after loading.
                m_model.Units = mainForm.UnitSystem;
            }
            this.Text = string.Format("Model Control ({0})", m_model.RunID);
            Cursor.Current = Cursors.Default;

        }

        /// <summary>
        /// Builds a full text report of the model and opens it in a separate non-modal frmReport
        /// titled with the RunID.
        /// </summary>
        private void btnReport_Click(object sender, EventArgs e)
        {
            if (m_model == null)
            {
                return;
            }

            string report = EVRALIX.EFDC.Report.ModelReport(m_model);
            
            frmReport frm = new frmReport(m_model.RunID, report, m_model.RunID);
            frm.Show();
        }

        public void InitiateMenu()
        {
            // Fully rebuilds the tree, whereas UpdateMenu refreshes the existing nodes with
            // MainMenuItems.None as the selection hint.
            EE_Menu.InitiateTreeMenu(trvMenu, m_model, m_culture_info);
        }

        public void UpdateMenu()
        {
            EE_Menu.UpdateTreeMenu(trvMenu, m_model, m_culture_info, MainMenuItems.None);
            
            // The tree is refreshed even with no parent; only the parent's edit-input-files menu
            // needs both a parent and a model.
            if (m_parent == null || m_model == null)
            {
                return;
            }
            frmMain main = m_parent as frmMain;
            main.UpdateEditInputFilesMenu();
        }

        private void frmModelControl_KeyDown(object sender, KeyEventArgs e)
        {
                   
        }

        private void frmModelControl_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            CommonLib.ShowHelp(this);
        }

        private void frmModelControl_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            CommonLib.ShowHelp(this);
        }

        /// <summary>
        /// Collapses or expands the right panel by resizing the form. Fixing Panel1 keeps the left
        /// splitter panel at its width while the form shrinks or grows. For example, with Panel2 at
        /// 335 px, collapsing takes the form from 1422 to 1087 px wide and expanding adds the same
        /// 335 back.
        /// </summary>
        private void pictureBox1_Click(object sender, EventArgs e)
        {
            if (m_compact)
            {
                splitContainer1.FixedPanel = FixedPanel.Panel1;
                this.Width += m_panel_size;
                splitContainer1.Width += m_panel_size;
                m_compact = false;
                // Repaints the chevron so its direction matches the new state.
                pictureBox1.Invalidate();
            }
            else
            {
                splitContainer1.FixedPanel = FixedPanel.Panel1;
                // The width is recorded before shrinking so that expanding can restore exactly
                // that amount.
                m_panel_size = this.splitContainer1.Panel2.Width;               
                this.splitContainer1.Width = this.splitContainer1.Width - m_panel_size;
                this.Width = this.Width - m_panel_size;
                m_compact = true;
                pictureBox1.Invalidate();
            }
        }

        private void frm_Model_DragEnter(object sender, DragEventArgs e)
        {
            e.Effect = DragDropEffects.All;
        }

        /// <summary>
        /// Only the first dropped item is used, and only if it is a folder holding at least one
        /// *.inp file at its top level; the load then runs synchronously on the UI thread. The tree
        /// is repainted whenever the drop list is non-empty.
        /// </summary>
        private void frm_Model_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                string[] filelist = (string[])e.Data.GetData(DataFormats.FileDrop);
                if (filelist.Length > 0)
                {
                    if (Directory.Exists(filelist[0]))
                    {
                        string[] addFile = Directory.GetFiles(filelist[0],"*.inp");
                        if (addFile.Length > 0)
                        {
                            LoadModel(filelist[0], null, null);
                        }
                    }
                    trvMenu.Invalidate();
                }
            }
        }

        /// <summary>
        /// Selections made while the tree lacks focus, such as programmatic ones, are ignored.
        /// Convert.ToInt32 maps a null Tag to 0, so an untagged node becomes the MainMenuItems
        /// value 0.
        /// </summary>
        private void trvMenu_AfterSelect(object sender, TreeViewEventArgs e)
        {
            if (!trvMenu.Focused)
            {
                return;
            }
            TreeNode node = trvMenu.SelectedNode;
            if (node == null)
            {
                return;
            }

            MainMenuItems selected_item = (MainMenuItems)Convert.ToInt32(node.Tag);
            if (m_activeMenuItem != selected_item)
            {
                m_activeMenuItem = selected_item;
                ShowReport(m_model, selected_item);
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread; e.Argument must be the folder path string.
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

        private void frm_Model_MdiChildActivate(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// The General report is requested before the browser starts initializing, and again right
        /// after; initialization continues in the background and navigates to the General report
        /// once it completes.
        /// </summary>
        private void frm_Model_Load(object sender, EventArgs e)
        {
            Location = this.Position;

            if (m_model != null)
            {
                ShowReport(m_model, MainMenuItems.General);
            }

            Report.SettingUpWebBrowserPrintOption();
            LoadIcons();
            
            InitializeBrowswer();

            ShowReport(m_model, MainMenuItems.General);                 
        }

        private void LoadIcons()
        {
            // Each control is paired with the name of the icon drawn on it.
            Common.Graphics.Icons.Bind(
                this,
                (btnRescan, "refresh"),
                (btnReport, "report"));
        }
        
        private void frm_Model_MouseDown(object sender, MouseEventArgs e)
        {
            // A right-click on the form surface copies the model's working folder path to the
            // clipboard.
            if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                EVRALIX.Common.CommonLib.ClipboardSetText(this.m_model.WorkPath);
                
            }
        }

        public void ModelChanged(object sender, EventArgs e)
        {
            UpdateMenu();
        }

        /// <summary>
        /// Rescanning output is handled by the parent frmMain and needs both a parent and a model.
        /// </summary>
        private void btnRescan_Click(object sender, EventArgs e)
        {
            if (m_parent == null || m_model == null)
            {
                return;
            }
            frmMain parentForm = m_parent as frmMain;
            parentForm.RescanOutput(m_model);
        }

        /// <summary>
        /// The chevron points right while the panel is collapsed and left while it is open. It is
        /// centred in the clip rectangle, so a 32 by 37 clip with a 16 px image gives x = 8 and y =
        /// 10.
        /// </summary>
        private void pictureBox1_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(panel1.BackColor);

            Image img = Common.Graphics.Icons.Render(
                m_compact ? "chevron-double-right" : "chevron-double-left",
                logicalPx: 16,
                dpiSource: pictureBox1);

            int x = (e.ClipRectangle.Width - img.Width) / 2;
            int y = (e.ClipRectangle.Height - img.Height) / 2;
            g.DrawImage(img, x, y);
        }
        /// <summary>
        /// Only nodes whose Tag is a positive multiple of MathHelpers.MILLION are drawn here as
        /// header boxes. For example, a Tag of 2 × MILLION is a header, while a Tag one above that
        /// is drawn by default. Headers get a blue gradient when selected or marked and flat gray
        /// otherwise, then a triangle glyph and bold text.
        /// </summary>
        private void trvMenu_DrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            Graphics g = e.Graphics;
            Font nodeFont = e.Node.NodeFont;
            if (nodeFont == null)
            {
                nodeFont = ((TreeView)sender).Font;
            }
            // Header text is always bold, whatever style the node font has.
            nodeFont = new Font(nodeFont, FontStyle.Bold);
            
            Rectangle rec = e.Bounds;
            Rectangle nodeBounds = e.Node.Bounds;

            // draw rectangle border around text and and buffer
            rec.Inflate(-2, -2);
            
            // get node state
            int node_item = Convert.ToInt32(e.Node.Tag);
            if (node_item > 0 && node_item % MathHelpers.MILLION == 0)
            {
                if ((e.State & TreeNodeStates.Marked) == TreeNodeStates.Marked || (e.State & TreeNodeStates.Selected) == TreeNodeStates.Selected)
                {
                    using (LinearGradientBrush brush = new LinearGradientBrush(e.Bounds, Color.FromArgb(240, 245, 251), Color.FromArgb(186, 210, 234), LinearGradientMode.Vertical))
                        e.Graphics.FillRectangle(brush, rec);

                    using (Pen pn = new Pen(Color.FromArgb(63, 206, 242)))
                        e.Graphics.DrawRectangle(pn, rec);
                }
                else
                {
                    using (Brush brush = new SolidBrush(Color.FromArgb(240, 240, 240)))
                        e.Graphics.FillRectangle(brush, rec);

                    using (Pen pn = new Pen(Color.FromArgb(206, 212, 223)))
                        e.Graphics.DrawRectangle(pn, rec);
                }

                int iconHeight;
                if (e.Node.IsExpanded)
                {
                    // An expanded header gets a filled triangle; with a 28 px box, iconHeight is
                    // (28 − 8) / 2 = 10, so the triangle spans from 10 px below the top to 10 px
                    // above the bottom.
                    iconHeight = (rec.Height - 8) / 2;
                    Point[] activePoints = new Point[]
                    {
                        new Point(rec.X + 8, rec.Bottom - iconHeight),
                        new Point(rec.X + 16, rec.Bottom - iconHeight),
                        new Point(rec.X + 16, rec.Top + iconHeight)
                    };
                    e.Graphics.FillPolygon(Brushes.Black, activePoints);
                }
                else
                {
                    // A collapsed header gets an outlined triangle pointing right, drawn silver
                    // when the node has no children and black when it has some; a 28 px box gives
                    // iconHeight (28 − 10) / 2 = 9.
                    iconHeight = (rec.Height - 10) / 2;
                    Point[] activePoints = new Point[]
                    {
                        new Point(rec.X + 14, rec.Top + rec.Height/2),
                        new Point(rec.X + 9, rec.Top + iconHeight),
                        new Point(rec.X + 9, rec.Bottom - iconHeight)
                    };
                    if (e.Node.Nodes.Count == 0)
                    {
                        using (Pen pn = new Pen(Color.Silver, 1.5f))
                        {
                            g.DrawPolygon(pn, activePoints);
                        }
                    }
                    else
                    {
                        using (Pen pn = new Pen(Color.Black, 1.5f))
                        {
                            g.DrawPolygon(pn, activePoints);
                        }
                    }
                }
                
                // Centres the text vertically in the node bounds, e.g. 15 px text in a 32 px row
                // starts 8 px down.
                int height = (int)g.MeasureString(e.Node.Text, nodeFont).Height;
                e.Graphics.DrawString(e.Node.Text, nodeFont, Brushes.Black, nodeBounds.Left, nodeBounds.Top + (nodeBounds.Height - height) / 2);

            }
            else
            {
                // Non-header nodes fall back to the TreeView's standard drawing.
                e.DrawDefault = true;
            }
        }

        /// <summary>
        /// A click while no node is selected does nothing. Otherwise the clicked node becomes
        /// selected, CloseForm runs, and a left click shows the report while a right click opens
        /// the edit form at the click point.
        /// </summary>
        private void trvMenu_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            if (trvMenu.SelectedNode == null)
            {
                return;
            }
            trvMenu.SelectedNode = e.Node;
            // The glyph is drawn from bounds.X + 2 + 8 to + 16, i.e. x 10 to 18, so a click in
            // this strip only selects the node.
            if (e.X < 18)
            {
                return;
            }

            CloseForm();

            bool isLeft = e.Button == MouseButtons.Left;
            bool isRight = e.Button == MouseButtons.Right;

            TreeNode aNode = trvMenu.GetNodeAt(e.X, e.Y);
            if (aNode == null)
            {
                return;
            }

            MainMenuItems node_item = (MainMenuItems)Convert.ToInt32(aNode.Tag);
            m_activeMenuItem = (MainMenuItems)node_item; 

            // left, single - show report
            if (isLeft)
            {
                ShowReport(m_model, node_item);
            }
            else if (isRight)
            {
                ShowEditForm(node_item, e.Location);
            }
        }

        private void trvMenu_NodeMouseHover(object sender, TreeNodeMouseHoverEventArgs e)
        {
            
        }

        /// <summary>
        /// Enter opens the selected node's edit form at the node's top-left corner. Ctrl+Shift+H
        /// flips the global CommonLib footer flag and re-renders the report.
        /// </summary>
        private void trvMenu_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                TreeNode node = trvMenu.SelectedNode;
                if (node == null)
                {
                    return;
                }

                MainMenuItems node_item = (MainMenuItems)Convert.ToInt32(node.Tag);
                m_activeMenuItem = (MainMenuItems)node_item;

                Point location = node.Bounds.Location;
                ShowEditForm(node_item, location);
            }
            // Ctrl+Shift+H toggles the report footer.
            if (!this.Focused && e.Control && e.Shift && e.KeyCode == Keys.H)
            {
                CommonLib.ShowReportFooter = !CommonLib.ShowReportFooter;
                ToggleReportFooter();
            }
        }

        /// <summary>
        /// Does nothing when no node is selected; otherwise renders the selected node's report
        /// again so the new footer setting takes effect.
        /// </summary>
        public void ToggleReportFooter()
        {
            TreeNode node = trvMenu.SelectedNode;
            if (node == null)
            {
                return;
            }

            MainMenuItems node_item = (MainMenuItems)Convert.ToInt32(node.Tag);

            // Re-render the active report with or without the shared footer.
            ShowReport(m_model, node_item);
        }

        private void trvMenu_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
                        
        }
    }
}
