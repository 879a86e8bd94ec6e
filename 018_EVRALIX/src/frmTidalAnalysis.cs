/*
 * Runs a four-page wizard for tidal harmonic analysis of one time series. Page one picks a series
 * and shows its span, point count and sampling intervals; page two builds the list of
 * constituents; page three shows error statistics; page four shows the fitted constants and offers
 * Save. The four panels sit on top of each other at the form's origin, and the navigation buttons
 * only switch which one is visible. The selected series m_data and the constituent list m_tides
 * are shared by all pages, and CheckConstituent measures candidates against m_length.
 * btnNext2_Click must run before saving, because it sets m_Z0, m_RMSE, m_Station and m_Ready.
 */
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.TimeSeries;
using EVRALIX.EE;
using EVRALIX.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX
{
    /// <summary>
    /// Wizard form; it works on EFDCSeries data and lists of Constituent.
    /// </summary>
    public class frmTidalAnalysis : Form
    {
        /// <summary>
        /// Used only when saving, for its EEVersion; the second constructor leaves it null.
        /// </summary>
        private EVRALIX.EFDC.Model m_model;
        /// <summary>
        /// Optional chart that receives the residual series; it stays null when the list-only
        /// constructor is used.
        /// </summary>
        private EVRALIX.EE.EFDCChart m_chart;
        private List<EFDCSeries> m_series;

        /// <summary>
        /// Series being analysed; it follows the combo box selection.
        /// </summary>
        private EFDCSeries m_data;
        /// <summary>
        /// Constituents to analyse; the list box and the results grid both bind to this same list
        /// object.
        /// </summary>
        private List<Constituent> m_tides;

        /// <summary>
        /// Title of m_data, captured when the analysis runs and written into the saved file.
        /// </summary>
        private string m_Station;
        /// <summary>
        /// m_Z0 and m_RMSE are out results of the last analysis, and btnSave_Click writes both to
        /// the file.
        /// </summary>
        private double m_length, m_Z0, m_RMSE;
        /// <summary>
        /// Set only after a successful analysis; btnSave_Click returns early while it is false.
        /// </summary>
        private bool m_Ready;
        private IContainer components;
        private Label label1;
        private ComboBox cbxSeries;
        private GroupBox groupBox1;
        private TextBox txtEnd;
        private TextBox txtBegin;
        private TextBox txtCount;
        private Label label6;
        private Label label5;
        private Label label2;
        private TextBox txtMaxDt;
        private TextBox txtMinDt;
        private TextBox txtInterval;
        private Label label8;
        private Label label7;
        private Label label3;
        private Panel panel1;
        private GroupBox groupBox4;
        private Button btnCancel1;
        private Button btnNext1;
        private Panel panel2;
        private Button button1;
        private Button btnCancel2;
        private Button btnRemove;
        private Button btnNext2;
        private Button btnAdd;
        private GroupBox groupBox3;
        private ListBox lstTides;
        private GroupBox groupBox2;
        private ListBox lstContituents;
        private Panel panel3;
        private GroupBox groupBox5;
        private DataGridView dgvTides;
        private Button btnBack1;
        private Button btnOpen;
        private Button btnClose;
        private Button btnBack2;
        private Button btnSave;
        private DataGridViewTextBoxColumn ColName;
        private DataGridViewTextBoxColumn ColSpeed;
        private DataGridViewTextBoxColumn ColDays;
        private DataGridViewTextBoxColumn ColHours;
        private DataGridViewTextBoxColumn ColMinutes;
        private DataGridViewTextBoxColumn ColSeconds;
        private DataGridViewTextBoxColumn ColAmp;
        private DataGridViewTextBoxColumn ColPha;
        private Button btnSearch;
        private TextBox txtSearch;
        private Label label4;
        private Button btnSearchAdd;
        private Button button8;
        private Button button4;
        private Button button37;
        private Button button11;
        private Button button60;
        private Panel panel4;
        private Button btnNext3;
        private GroupBox groupBox6;
        private TextBox txtStats;
        private Button btnBack3;

        /// <summary>
        /// Chains to the list constructor with the chart's own series list, so chart must not be
        /// null. Tooltips are set up only on this path.
        /// </summary>
        public frmTidalAnalysis(EVRALIX.EFDC.Model model, EVRALIX.EE.EFDCChart chart) :
            this(chart.Series)
        {
            m_chart = chart;
            m_model = model;
            SetToolTips();
        }

        /// <summary>
        /// When tides is given, that list object itself becomes m_tides, so adds and removes made
        /// in the wizard change the caller's list.
        /// </summary>
        public frmTidalAnalysis(List<EVRALIX.EE.EFDCSeries> series, List<Constituent> tides = null)
        {
            this.InitializeComponent();
            // Stops the grid from generating columns of its own, so only the designer columns
            // appear, each mapped through its DataPropertyName.
            this.dgvTides.AutoGenerateColumns = false;

            // The designer lays the panels out side by side on a larger form; here the form
            // shrinks to the size of one panel and every panel moves to (0,0), so that only the
            // visible one shows.
            this.ClientSize = this.panel1.Size;

            this.panel4.Visible = false;
            this.panel3.Visible = false;
            this.panel2.Visible = false;
            this.panel1.Visible = true;

            this.panel1.Location = new Point(0, 0);
            this.panel2.Location = new Point(0, 0);
            this.panel3.Location = new Point(0, 0);
            this.panel4.Location = new Point(0, 0);

            this.m_series = series;

            this.m_tides = tides;

            BindList();
        }

        public void BindList()
        {
            // LabelID is a shared static setting and is set before the constituents list binds to
            // TideHarmonics.Tides.
            TideHarmonics.LabelID = 3;
            this.cbxSeries.DataSource = m_series;
            this.lstContituents.DataSource = TideHarmonics.Tides;


            // m_length is taken here from the first selected series and stays 0 when there is
            // none, then follows the selected series. Every CheckConstituent call measures against it.
            this.m_data = (EFDCSeries)cbxSeries.SelectedItem;
            this.m_length = m_data == null ? 0 : this.m_data.TimeLength;

            this.m_tides = this.m_tides ?? new List<Constituent>();
            this.lstTides.DataSource = this.m_tides;
        }

        /// <summary>
        /// Xmin and Xmax are OLE Automation dates, turned into DateTime values for display. The
        /// intervals array is read as [0] typical interval, [1] minimum and [2] maximum, which the
        /// labels give in hours. A null array leaves the previous values in the boxes.
        /// </summary>
        private void cbxSeries_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.cbxSeries.SelectedItem != null)
            {
                string df = StringConstants.FormatDateTime;

                m_data = (EFDCSeries)this.cbxSeries.SelectedItem;
                // Keeps m_length in step with the selection, so later CheckConstituent calls use
                // the length of the new series.
                m_length = m_data.TimeLength;
                txtBegin.Text = DateTime.FromOADate(m_data.Xmin).ToString(df);
                txtEnd.Text = DateTime.FromOADate(m_data.Xmax).ToString(df);
                txtCount.Text = m_data.Points.Count.ToString();
                double[] intervals = TidalAnalysis.TimeSeriesIntervals(m_data);
                if (intervals != null)
                {
                    txtInterval.Text = intervals[0].ToString("F3");
                    txtMinDt.Text = intervals[1].ToString("F3");
                    txtMaxDt.Text = intervals[2].ToString("F3");
                }
            }
        }

        /// <summary>
        /// Runs two stages. First the constituent's own length check runs; only if that passes is
        /// it checked pairwise against every entry in m_tides, including itself when it is already
        /// listed. The dialog shows only the message from the last failing check, numbered by the
        /// running count. For example, if two pair checks fail, the text starts with "2.". Returns
        /// false whenever any check failed.
        /// </summary>
        public bool CheckConstituent(Constituent tide)
        {
            string err = "Error:";
            int errors = 0;
            if (!tide.CheckLength(m_length))
            {
                err = String.Format("{0}. Data length is not enough for {1}!", ++errors, tide.Name);
            }
            if (errors == 0)
            {
                for (int i = 0; i < m_tides.Count; i++)
                {
                    if (!tide.CheckTides(m_tides[i], m_length))
                    {
                        err = String.Format("{0}. Data length is not enough for the separation between {1} and {2}!", ++errors, tide.Name, m_tides[i].Name);
                    }
                }
            }

            if (errors > 0)
            {
                DialogService.Show(err);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Unbinds before editing and rebinds afterwards, because a plain List raises no change
        /// events and the list box would otherwise keep showing stale items. Duplicates are
        /// skipped, and each item is checked against m_tides as it grows, including items added
        /// earlier in this same loop.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            this.lstTides.DataSource = null;
            foreach (object obj in lstContituents.SelectedItems)
            {
                Constituent tide = (Constituent)obj;
                if (m_tides.IndexOf(tide) < 0 && CheckConstituent(tide))
                {
                    m_tides.Add(tide);
                }
            }
            this.lstTides.DataSource = m_tides;
        }

        private void btnRemove_Click(object sender, EventArgs e)
        {
            ListBox.SelectedIndexCollection items = lstTides.SelectedIndices;
            // Removes from the highest selected index down, so each removal leaves lower indices
            // in place. For example, with rows 1 and 3 selected, row 3 goes first and row 1 still
            // points to the right item.
            for (int i = items.Count - 1; i >= 0; i--)
            {
                int index = items[i];
                m_tides.RemoveAt(index);
            }
            this.lstTides.DataSource = null;
            this.lstTides.DataSource = m_tides;
        }

        /// <summary>
        /// Clears the list and leaves the list box unbound, and so empty, until the next add,
        /// preset or file load binds it again.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            this.lstTides.DataSource = null;
            this.m_tides.Clear();
        }

        /// <summary>
        /// Every listed constituent is checked again, because a preset or a loaded file adds
        /// entries without checking. Each one is selected first, so the one that fails stays
        /// highlighted when the error dialog appears. The loop stops at the first failure.
        /// </summary>
        private void btnNext2_Click(object sender, EventArgs e)
        {
            bool performed = true;
            for (int i = 0; i < lstTides.Items.Count; i++)
            {
                lstTides.ClearSelected();
                this.lstTides.SelectedIndex = i;
                Constituent tide = (Constituent)lstTides.Items[i];
                if (!CheckConstituent(tide))
                {
                    performed = false;
                    break;
                }
            }

            // The analysis needs at least one constituent, a selected series and more than two
            // points. If any condition fails, the wizard stays on this page without a message.
            if (performed && m_tides.Count > 0 && this.m_data != null && this.m_data.Points.Count > 2)
            {
                m_Station = m_data.Title;

                TidalAnalysis.ComputeHarmonics(m_tides, m_data, out m_Z0);

                // The returned series is added to the chart and compared with the data. m_RMSE
                // comes out of this call.
                EFDCSeries result = TidalAnalysis.ComputeError(m_tides, m_data, m_Station, m_Z0, out m_RMSE);

                // Clears the grid before binding it to a new BindingSource, so it picks up the
                // current m_tides. The grid lives on page four, so it is ready before the user
                // reaches that page.
                this.dgvTides.DataSource = null;

                this.panel1.Visible = false;
                this.panel2.Visible = false;
                this.panel3.Visible = true;
                this.panel4.Visible = false;

                try
                {
                    BindingSource bdsCurves = new BindingSource();
                    bdsCurves.DataSource = this.m_tides;
                    this.dgvTides.DataSource = bdsCurves;
                }
                catch { }

                if (m_chart != null)
                {
                    m_chart.Add(result);
                    m_chart.Invalidate();
                }
                this.btnSave.Enabled = true;
                m_Ready = true;


                // Statistics cover the whole span of the data, from Xmin to Xmax, and the report
                // is labelled in metres.
                double begin = m_data.Xmin;
                double end = m_data.Xmax;
                ErrorStat stat;
                frmErrorStats.ErrorStatistics(m_data, result, begin, end, out stat);
                txtStats.Text = frmErrorStats.ErrorStatReport(stat, "m");

            }
        }

        private void btnCancel1_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Replaces m_tides with the constituent list of the first station in the file and ignores
        /// any other stations. Loaded entries are not checked here; btnNext2_Click checks them.
        /// </summary>
        private void btnOpen_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog dialog = new OpenFileDialog();
                dialog.Filter = "Harmonic Constants|harconst.*;*.dat;*.txt|All files|*.*";
                dialog.InitialDirectory = FolderSettings.GetWorkingFolder("");
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    List<TideStation> items = TidalAnalysis.ImportFromFile(dialog.FileName);
                    if (items != null && items.Count > 0)
                    {
                        m_tides = items[0].Tides;
                        this.lstTides.DataSource = null;
                        this.lstTides.DataSource = m_tides;
                    }
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnBack1_Click(object sender, EventArgs e)
        {
            this.panel2.Visible = false;
            this.panel3.Visible = false;
            this.panel1.Visible = true;
        }

        /// <summary>
        /// Also wired to btnBack2, so it serves as Back from page three as well as Next from page
        /// one.
        /// </summary>
        private void btnNext1_Click(object sender, EventArgs e)
        {
            try { 
                this.panel1.Visible = false;
                this.panel3.Visible = false;
                this.panel4.Visible = false;
                this.panel2.Visible = true;
            }
            catch { }
        }

        /// <summary>
        /// Writes the constants together with the model's EEVersion, the station title, m_Z0 and
        /// m_RMSE. The chosen folder becomes the working folder for later dialogs. Any error is
        /// reported in a message box.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            if (!m_Ready) return;
            try
            {
                SaveFileDialog dialog = new SaveFileDialog();
                dialog.Filter = "Harmonic Constants|harconst.ee|Data File|*.dat|All files|*.*";
                dialog.InitialDirectory = FolderSettings.GetWorkingFolder("");
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    FolderSettings.SetWorkingFolder(System.IO.Path.GetDirectoryName(dialog.FileName));
                    TidalAnalysis.ExportToFile(m_model.EEVersion, m_tides, dialog.FileName, m_Station, m_Z0, m_RMSE);
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Shared by btnSearch (Tag "0"), which only finds and selects, and btnSearchAdd (Tag "1"),
        /// which also adds after CheckConstituent passes. The input is uppercased but not trimmed
        /// and is compared exactly with trimmed stored names. So "m2" finds a stored "M2", but "
        /// M2" finds nothing.
        /// </summary>
        private void btnSearch_Click(object sender, EventArgs e)
        {
            string name = this.txtSearch.Text;
            if (!string.IsNullOrEmpty(name))
            {
                name = name.ToUpper();
                Constituent tide = TideHarmonics.Tides.Where(t => t.Name.Trim() == name).FirstOrDefault();
                if (tide != null)
                {
                    int index = this.lstContituents.Items.IndexOf(tide);
                    if (index >= 0)
                    {
                        // Tag is a string set in the designer, and Convert parses it.
                        int add = Convert.ToInt16(((Button)sender).Tag);
                        if (add > 0)
                        {
                            if (m_tides.IndexOf(tide) < 0 && CheckConstituent(tide))
                            {
                                this.lstTides.DataSource = null;
                                m_tides.Add(tide);
                                this.lstTides.DataSource = m_tides;
                            }
                        }

                        this.lstContituents.SelectedItems.Clear();
                        try { this.lstContituents.SelectedIndex = index; }
                        catch { }

                    }
                }
            }
        }

        /// <summary>
        /// Shared by the five preset buttons; Tags "1" to "5" pick lists of 4, 8, 11, 37 and 60
        /// entries, matching the button captions. The numbers are positions in
        /// lstContituents.Items, so they depend on the order of TideHarmonics.Tides.
        /// </summary>
        private void button4_Click(object sender, EventArgs e)
        {
            // O1, K1, M2, S2
            int[] tideIds = null;
            int sender_id = Convert.ToInt16(((Button)sender).Tag);
            switch (sender_id)
            {
                case 1:
                    tideIds = new int[] { 28, 43, 92, 108 };
                    break;
                case 2:
                    //O1, K1, S2, K2, Q1, M2, P1, N2 
                    tideIds = new int[] { 24, 28, 40, 43, 80, 92, 108, 111 };
                    break;
                case 3:
                    //O1, K1, S2, K2, Q1, M2, P1, N2, MS4, M4, MN4
                    tideIds = new int[] { 24, 28, 40, 43, 80, 92, 108, 111, 146, 150, 155 };
                    break;
                case 4:
                    tideIds = new int[] { 1, 2, 4, 5, 7, 19, 24, 26, 28, 34, 40, 42, 43, 52, 56, 75, 76, 80, 83, 92, 100, 103, 107, 108, 110, 111, 119, 128, 130, 134, 146, 150, 155, 160, 184, 197, 206 };
                    break;
                case 5:
                    tideIds = new int[] { 1, 2, 4, 5, 7, 19, 21, 24, 26, 28, 30, 34, 36, 38, 40, 42, 43, 46, 48, 50, 52, 55, 56, 64, 67, 75, 76, 80, 83, 86, 92, 97, 100, 103, 107, 108, 110, 111, 113, 116, 119, 127, 130, 132, 134, 137, 146, 150, 152, 155, 156, 160, 161, 181, 184, 185, 190, 191, 195, 196 };
                    break;
            }
            if (tideIds != null)
            {
                this.lstTides.DataSource = null;
                foreach (int i in tideIds)
                {
                    // Preset entries skip CheckConstituent; only duplicates are filtered out here.
                    Constituent tide = (Constituent)lstContituents.Items[i];
                    if (m_tides.IndexOf(tide) < 0)
                    {
                        m_tides.Add(tide);
                    }
                }
                this.lstTides.DataSource = m_tides;
            }
        }

        private void btnNext3_Click(object sender, EventArgs e)
        {
            try
            {
                this.panel1.Visible = false;
                this.panel2.Visible = false;
                this.panel3.Visible = false;
                this.panel4.Visible = true;
            }
            catch { }
        }

        private void btnBack3_Click(object sender, EventArgs e)
        {
            try
            {
                this.panel1.Visible = false;
                this.panel2.Visible = false;
                this.panel3.Visible = true;
                this.panel4.Visible = false;
            }
            catch { }
        }

        private void SetToolTips()
        {
            ToolTip toolTip1 = new ToolTip();
            toolTip1.SetToolTip(cbxSeries, "Select data series for tidal harmonic analysis.");
            toolTip1.SetToolTip(lstContituents, "Select harmonic constituents in this list and click [>] button to add to the analysis.");
            toolTip1.SetToolTip(lstTides, "This is the list of the tidal constituents will be analysed.");
            toolTip1.SetToolTip(button4, "4 most major constituents: O1, K1, M2, S2");
            toolTip1.SetToolTip(button8, "8 major constituents: Q1, O1, P1, K1, N2, M2, S2, K2");
            toolTip1.SetToolTip(button11, "8 major constituents plus shallow constituents MN4, M4, MS4");
            toolTip1.SetToolTip(button37, "Typical 37 tidal constituents in XTIDE");
            toolTip1.SetToolTip(button60, "60 tidal constituents using by IHO");
            toolTip1.SetToolTip(btnAdd, "Add the selected tidal constituent to the analysis.");
            toolTip1.SetToolTip(btnRemove, "Remove the selected tidal constituent from the analysis.");
            toolTip1.SetToolTip(button1, "Remove all tidal constituents from the analysis.");
            toolTip1.SetToolTip(txtSearch, "Type tidal constituent name to search.");
            toolTip1.SetToolTip(btnSearch, "Find the tidal constituent by name.");
            toolTip1.SetToolTip(btnSearchAdd, "Find the tidal constituent by name and add to the analysis.");
            toolTip1.SetToolTip(btnOpen, "Load a pre-defined list of tidal constituents from a file.");
            toolTip1.SetToolTip(btnSave, "Save the tidal harmonic constants to a file.");
        }

        /// <summary>
        /// Standard disposal of the designer components container.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. Besides the panels, it wires the handlers: btnCancel2 and btnClose
        /// share btnCancel1_Click, btnBack2 uses btnNext1_Click, and all five preset buttons use
        /// button4_Click. Button Tags feed the shared handlers. In the grid, only the Amplitude and
        /// Phase columns are editable, and btnSave starts disabled.
        /// </summary>
        private void InitializeComponent()
        {
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle5 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle6 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle7 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle8 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle9 = new DataGridViewCellStyle();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(frmTidalAnalysis));
            this.label1 = new Label();
            this.cbxSeries = new ComboBox();
            this.groupBox1 = new GroupBox();
            this.txtEnd = new TextBox();
            this.txtBegin = new TextBox();
            this.txtCount = new TextBox();
            this.label6 = new Label();
            this.label5 = new Label();
            this.label2 = new Label();
            this.txtMaxDt = new TextBox();
            this.txtMinDt = new TextBox();
            this.txtInterval = new TextBox();
            this.label8 = new Label();
            this.label7 = new Label();
            this.label3 = new Label();
            this.panel1 = new Panel();
            this.groupBox4 = new GroupBox();
            this.btnCancel1 = new Button();
            this.btnNext1 = new Button();
            this.panel2 = new Panel();
            this.button60 = new Button();
            this.button37 = new Button();
            this.button11 = new Button();
            this.button8 = new Button();
            this.button4 = new Button();
            this.btnSearchAdd = new Button();
            this.btnSearch = new Button();
            this.txtSearch = new TextBox();
            this.label4 = new Label();
            this.button1 = new Button();
            this.btnCancel2 = new Button();
            this.btnRemove = new Button();
            this.btnBack1 = new Button();
            this.btnOpen = new Button();
            this.btnNext2 = new Button();
            this.btnAdd = new Button();
            this.groupBox3 = new GroupBox();
            this.lstTides = new ListBox();
            this.groupBox2 = new GroupBox();
            this.lstContituents = new ListBox();
            this.panel3 = new Panel();
            this.btnNext3 = new Button();
            this.groupBox6 = new GroupBox();
            this.txtStats = new TextBox();
            this.btnBack2 = new Button();
            this.groupBox5 = new GroupBox();
            this.dgvTides = new DataGridView();
            this.ColName = new DataGridViewTextBoxColumn();
            this.ColSpeed = new DataGridViewTextBoxColumn();
            this.ColDays = new DataGridViewTextBoxColumn();
            this.ColHours = new DataGridViewTextBoxColumn();
            this.ColMinutes = new DataGridViewTextBoxColumn();
            this.ColSeconds = new DataGridViewTextBoxColumn();
            this.ColAmp = new DataGridViewTextBoxColumn();
            this.ColPha = new DataGridViewTextBoxColumn();
            this.btnClose = new Button();
            this.btnSave = new Button();
            this.panel4 = new Panel();
            this.btnBack3 = new Button();
            this.groupBox1.SuspendLayout();
            this.panel1.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.panel2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.groupBox5.SuspendLayout();
            ((ISupportInitialize)this.dgvTides).BeginInit();
            this.panel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new Point(4, 10);
            this.label1.Margin = new Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new Size(105, 23);
            this.label1.TabIndex = 0;
            this.label1.Text = "Time Series:";
            this.label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // cbxSeries
            // 
            this.cbxSeries.FormattingEnabled = true;
            this.cbxSeries.Location = new Point(108, 10);
            this.cbxSeries.Margin = new Padding(4, 3, 4, 3);
            this.cbxSeries.Name = "cbxSeries";
            this.cbxSeries.Size = new Size(149, 23);
            this.cbxSeries.TabIndex = 1;
            this.cbxSeries.SelectedIndexChanged += new EventHandler(this.cbxSeries_SelectedIndexChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.txtEnd);
            this.groupBox1.Controls.Add(this.txtBegin);
            this.groupBox1.Controls.Add(this.txtCount);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Location = new Point(13, 43);
            this.groupBox1.Margin = new Padding(4, 3, 4, 3);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new Padding(4, 3, 4, 3);
            this.groupBox1.Size = new Size(245, 128);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Time Series Information";
            // 
            // txtEnd
            // 
            this.txtEnd.Location = new Point(94, 53);
            this.txtEnd.Margin = new Padding(4, 3, 4, 3);
            this.txtEnd.Name = "txtEnd";
            this.txtEnd.ReadOnly = true;
            this.txtEnd.Size = new Size(139, 23);
            this.txtEnd.TabIndex = 6;
            // 
            // txtBegin
            // 
            this.txtBegin.Location = new Point(94, 22);
            this.txtBegin.Margin = new Padding(4, 3, 4, 3);
            this.txtBegin.Name = "txtBegin";
            this.txtBegin.ReadOnly = true;
            this.txtBegin.Size = new Size(139, 23);
            this.txtBegin.TabIndex = 4;
            // 
            // txtCount
            // 
            this.txtCount.Location = new Point(94, 83);
            this.txtCount.Margin = new Padding(4, 3, 4, 3);
            this.txtCount.Name = "txtCount";
            this.txtCount.ReadOnly = true;
            this.txtCount.Size = new Size(69, 23);
            this.txtCount.TabIndex = 8;
            // 
            // label6
            // 
            this.label6.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label6.Location = new Point(7, 53);
            this.label6.Margin = new Padding(4, 0, 4, 0);
            this.label6.Name = "label6";
            this.label6.Size = new Size(84, 23);
            this.label6.TabIndex = 5;
            this.label6.Text = "Time End:";
            this.label6.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label5
            // 
            this.label5.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label5.Location = new Point(6, 22);
            this.label5.Margin = new Padding(4, 0, 4, 0);
            this.label5.Name = "label5";
            this.label5.Size = new Size(85, 23);
            this.label5.TabIndex = 3;
            this.label5.Text = "Time Begin:";
            this.label5.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.label2.Location = new Point(5, 83);
            this.label2.Margin = new Padding(4, 0, 4, 0);
            this.label2.Name = "label2";
            this.label2.Size = new Size(86, 23);
            this.label2.TabIndex = 7;
            this.label2.Text = "Data Points:";
            this.label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtMaxDt
            // 
            this.txtMaxDt.Location = new Point(88, 83);
            this.txtMaxDt.Margin = new Padding(4, 3, 4, 3);
            this.txtMaxDt.Name = "txtMaxDt";
            this.txtMaxDt.ReadOnly = true;
            this.txtMaxDt.Size = new Size(69, 23);
            this.txtMaxDt.TabIndex = 15;
            // 
            // txtMinDt
            // 
            this.txtMinDt.Location = new Point(88, 53);
            this.txtMinDt.Margin = new Padding(4, 3, 4, 3);
            this.txtMinDt.Name = "txtMinDt";
            this.txtMinDt.ReadOnly = true;
            this.txtMinDt.Size = new Size(69, 23);
            this.txtMinDt.TabIndex = 13;
            // 
            // txtInterval
            // 
            this.txtInterval.Location = new Point(88, 22);
            this.txtInterval.Margin = new Padding(4, 3, 4, 3);
            this.txtInterval.Name = "txtInterval";
            this.txtInterval.ReadOnly = true;
            this.txtInterval.Size = new Size(69, 23);
            this.txtInterval.TabIndex = 11;
            // 
            // label8
            // 
            this.label8.Location = new Point(7, 83);
            this.label8.Margin = new Padding(4, 0, 4, 0);
            this.label8.Name = "label8";
            this.label8.Size = new Size(79, 23);
            this.label8.TabIndex = 14;
            this.label8.Text = "Max. (h):";
            this.label8.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label7
            // 
            this.label7.Location = new Point(10, 53);
            this.label7.Margin = new Padding(4, 0, 4, 0);
            this.label7.Name = "label7";
            this.label7.Size = new Size(75, 23);
            this.label7.TabIndex = 12;
            this.label7.Text = "Min. (h):";
            this.label7.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label3
            // 
            this.label3.Location = new Point(2, 21);
            this.label3.Margin = new Padding(4, 0, 4, 0);
            this.label3.Name = "label3";
            this.label3.Size = new Size(84, 23);
            this.label3.TabIndex = 10;
            this.label3.Text = "Interval (h):";
            this.label3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.groupBox4);
            this.panel1.Controls.Add(this.btnCancel1);
            this.panel1.Controls.Add(this.btnNext1);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.groupBox1);
            this.panel1.Controls.Add(this.cbxSeries);
            this.panel1.Location = new Point(7, 3);
            this.panel1.Margin = new Padding(4, 3, 4, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(460, 377);
            this.panel1.TabIndex = 3;
            // 
            // groupBox4
            // 
            this.groupBox4.Controls.Add(this.txtMaxDt);
            this.groupBox4.Controls.Add(this.txtInterval);
            this.groupBox4.Controls.Add(this.txtMinDt);
            this.groupBox4.Controls.Add(this.label3);
            this.groupBox4.Controls.Add(this.label7);
            this.groupBox4.Controls.Add(this.label8);
            this.groupBox4.Location = new Point(272, 43);
            this.groupBox4.Margin = new Padding(4, 3, 4, 3);
            this.groupBox4.Name = "groupBox4";
            this.groupBox4.Padding = new Padding(4, 3, 4, 3);
            this.groupBox4.Size = new Size(164, 128);
            this.groupBox4.TabIndex = 9;
            this.groupBox4.TabStop = false;
            this.groupBox4.Text = "Data Interval and Gaps";
            // 
            // btnCancel1
            // 
            this.btnCancel1.Location = new Point(345, 336);
            this.btnCancel1.Margin = new Padding(4, 3, 4, 3);
            this.btnCancel1.Name = "btnCancel1";
            this.btnCancel1.Size = new Size(88, 27);
            this.btnCancel1.TabIndex = 4;
            this.btnCancel1.Text = "Cancel";
            this.btnCancel1.UseVisualStyleBackColor = true;
            this.btnCancel1.Click += new EventHandler(this.btnCancel1_Click);
            // 
            // btnNext1
            // 
            this.btnNext1.Location = new Point(251, 336);
            this.btnNext1.Margin = new Padding(4, 3, 4, 3);
            this.btnNext1.Name = "btnNext1";
            this.btnNext1.Size = new Size(88, 27);
            this.btnNext1.TabIndex = 3;
            this.btnNext1.Text = "Next >>";
            this.btnNext1.UseVisualStyleBackColor = true;
            this.btnNext1.Click += new EventHandler(this.btnNext1_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.button60);
            this.panel2.Controls.Add(this.button37);
            this.panel2.Controls.Add(this.button11);
            this.panel2.Controls.Add(this.button8);
            this.panel2.Controls.Add(this.button4);
            this.panel2.Controls.Add(this.btnSearchAdd);
            this.panel2.Controls.Add(this.btnSearch);
            this.panel2.Controls.Add(this.txtSearch);
            this.panel2.Controls.Add(this.label4);
            this.panel2.Controls.Add(this.button1);
            this.panel2.Controls.Add(this.btnCancel2);
            this.panel2.Controls.Add(this.btnRemove);
            this.panel2.Controls.Add(this.btnBack1);
            this.panel2.Controls.Add(this.btnOpen);
            this.panel2.Controls.Add(this.btnNext2);
            this.panel2.Controls.Add(this.btnAdd);
            this.panel2.Controls.Add(this.groupBox3);
            this.panel2.Controls.Add(this.groupBox2);
            this.panel2.Location = new Point(474, 3);
            this.panel2.Margin = new Padding(4, 3, 4, 3);
            this.panel2.Name = "panel2";
            this.panel2.Size = new Size(460, 377);
            this.panel2.TabIndex = 4;
            // 
            // button60
            // 
            this.button60.Location = new Point(210, 163);
            this.button60.Margin = new Padding(4, 3, 4, 3);
            this.button60.Name = "button60";
            this.button60.Size = new Size(40, 27);
            this.button60.TabIndex = 5;
            this.button60.Tag = "5";
            this.button60.Text = "60";
            this.button60.UseVisualStyleBackColor = true;
            this.button60.Click += new EventHandler(this.button4_Click);
            // 
            // button37
            // 
            this.button37.Location = new Point(210, 130);
            this.button37.Margin = new Padding(4, 3, 4, 3);
            this.button37.Name = "button37";
            this.button37.Size = new Size(40, 27);
            this.button37.TabIndex = 4;
            this.button37.Tag = "4";
            this.button37.Text = "37";
            this.button37.UseVisualStyleBackColor = true;
            this.button37.Click += new EventHandler(this.button4_Click);
            // 
            // button11
            // 
            this.button11.Location = new Point(210, 97);
            this.button11.Margin = new Padding(4, 3, 4, 3);
            this.button11.Name = "button11";
            this.button11.Size = new Size(40, 27);
            this.button11.TabIndex = 3;
            this.button11.Tag = "3";
            this.button11.Text = "11";
            this.button11.UseVisualStyleBackColor = true;
            this.button11.Click += new EventHandler(this.button4_Click);
            // 
            // button8
            // 
            this.button8.Location = new Point(210, 63);
            this.button8.Margin = new Padding(4, 3, 4, 3);
            this.button8.Name = "button8";
            this.button8.Size = new Size(40, 27);
            this.button8.TabIndex = 2;
            this.button8.Tag = "2";
            this.button8.Text = "8";
            this.button8.UseVisualStyleBackColor = true;
            this.button8.Click += new EventHandler(this.button4_Click);
            // 
            // button4
            // 
            this.button4.Location = new Point(210, 30);
            this.button4.Margin = new Padding(4, 3, 4, 3);
            this.button4.Name = "button4";
            this.button4.Size = new Size(40, 27);
            this.button4.TabIndex = 1;
            this.button4.Tag = "1";
            this.button4.Text = "4";
            this.button4.UseVisualStyleBackColor = true;
            this.button4.Click += new EventHandler(this.button4_Click);
            // 
            // btnSearchAdd
            // 
            this.btnSearchAdd.Image = Resources._90;
            this.btnSearchAdd.Location = new Point(178, 297);
            this.btnSearchAdd.Margin = new Padding(4, 3, 4, 3);
            this.btnSearchAdd.Name = "btnSearchAdd";
            this.btnSearchAdd.Size = new Size(34, 31);
            this.btnSearchAdd.TabIndex = 14;
            this.btnSearchAdd.Tag = "1";
            this.btnSearchAdd.UseVisualStyleBackColor = true;
            this.btnSearchAdd.Click += new EventHandler(this.btnSearch_Click);
            // 
            // btnSearch
            // 
            this.btnSearch.Image = Resources._326;
            this.btnSearch.Location = new Point(140, 297);
            this.btnSearch.Margin = new Padding(4, 3, 4, 3);
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.Size = new Size(34, 31);
            this.btnSearch.TabIndex = 13;
            this.btnSearch.Tag = "0";
            this.btnSearch.UseVisualStyleBackColor = true;
            this.btnSearch.Click += new EventHandler(this.btnSearch_Click);
            // 
            // txtSearch
            // 
            this.txtSearch.Location = new Point(65, 300);
            this.txtSearch.Margin = new Padding(4, 3, 4, 3);
            this.txtSearch.Name = "txtSearch";
            this.txtSearch.Size = new Size(70, 23);
            this.txtSearch.TabIndex = 12;
            // 
            // label4
            // 
            this.label4.Location = new Point(2, 300);
            this.label4.Margin = new Padding(4, 0, 4, 0);
            this.label4.Name = "label4";
            this.label4.Size = new Size(62, 23);
            this.label4.TabIndex = 11;
            this.label4.Text = "Search:";
            this.label4.TextAlign = ContentAlignment.MiddleRight;
            // 
            // button1
            // 
            this.button1.Location = new Point(210, 263);
            this.button1.Margin = new Padding(4, 3, 4, 3);
            this.button1.Name = "button1";
            this.button1.Size = new Size(40, 27);
            this.button1.TabIndex = 8;
            this.button1.Text = "<<";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new EventHandler(this.button1_Click);
            // 
            // btnCancel2
            // 
            this.btnCancel2.Location = new Point(345, 336);
            this.btnCancel2.Margin = new Padding(4, 3, 4, 3);
            this.btnCancel2.Name = "btnCancel2";
            this.btnCancel2.Size = new Size(88, 27);
            this.btnCancel2.TabIndex = 18;
            this.btnCancel2.Text = "Cancel";
            this.btnCancel2.UseVisualStyleBackColor = true;
            this.btnCancel2.Click += new EventHandler(this.btnCancel1_Click);
            // 
            // btnRemove
            // 
            this.btnRemove.Location = new Point(210, 230);
            this.btnRemove.Margin = new Padding(4, 3, 4, 3);
            this.btnRemove.Name = "btnRemove";
            this.btnRemove.Size = new Size(40, 27);
            this.btnRemove.TabIndex = 7;
            this.btnRemove.Text = "<";
            this.btnRemove.UseVisualStyleBackColor = true;
            this.btnRemove.Click += new EventHandler(this.btnRemove_Click);
            // 
            // btnBack1
            // 
            this.btnBack1.Location = new Point(115, 336);
            this.btnBack1.Margin = new Padding(4, 3, 4, 3);
            this.btnBack1.Name = "btnBack1";
            this.btnBack1.Size = new Size(88, 27);
            this.btnBack1.TabIndex = 16;
            this.btnBack1.Text = "<< Back";
            this.btnBack1.UseVisualStyleBackColor = true;
            this.btnBack1.Click += new EventHandler(this.btnBack1_Click);
            // 
            // btnOpen
            // 
            this.btnOpen.Location = new Point(345, 299);
            this.btnOpen.Margin = new Padding(4, 3, 4, 3);
            this.btnOpen.Name = "btnOpen";
            this.btnOpen.Size = new Size(88, 27);
            this.btnOpen.TabIndex = 15;
            this.btnOpen.Text = "Open";
            this.btnOpen.UseVisualStyleBackColor = true;
            this.btnOpen.Click += new EventHandler(this.btnOpen_Click);
            // 
            // btnNext2
            // 
            this.btnNext2.Location = new Point(210, 336);
            this.btnNext2.Margin = new Padding(4, 3, 4, 3);
            this.btnNext2.Name = "btnNext2";
            this.btnNext2.Size = new Size(88, 27);
            this.btnNext2.TabIndex = 17;
            this.btnNext2.Text = "Next >>";
            this.btnNext2.UseVisualStyleBackColor = true;
            this.btnNext2.Click += new EventHandler(this.btnNext2_Click);
            // 
            // btnAdd
            // 
            this.btnAdd.Location = new Point(210, 196);
            this.btnAdd.Margin = new Padding(4, 3, 4, 3);
            this.btnAdd.Name = "btnAdd";
            this.btnAdd.Size = new Size(40, 27);
            this.btnAdd.TabIndex = 6;
            this.btnAdd.Text = ">";
            this.btnAdd.UseVisualStyleBackColor = true;
            this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.lstTides);
            this.groupBox3.Location = new Point(257, 12);
            this.groupBox3.Margin = new Padding(4, 3, 4, 3);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Padding = new Padding(4, 3, 4, 3);
            this.groupBox3.Size = new Size(180, 282);
            this.groupBox3.TabIndex = 9;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Analysing Constituents";
            // 
            // lstTides
            // 
            this.lstTides.Dock = DockStyle.Fill;
            this.lstTides.Font = new Font("Courier New", 8.25F, FontStyle.Regular, GraphicsUnit.Point);
            this.lstTides.FormattingEnabled = true;
            this.lstTides.ItemHeight = 14;
            this.lstTides.Location = new Point(4, 19);
            this.lstTides.Margin = new Padding(4, 3, 4, 3);
            this.lstTides.Name = "lstTides";
            this.lstTides.SelectionMode = SelectionMode.MultiExtended;
            this.lstTides.Size = new Size(172, 260);
            this.lstTides.TabIndex = 10;
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.lstContituents);
            this.groupBox2.Location = new Point(14, 12);
            this.groupBox2.Margin = new Padding(4, 3, 4, 3);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new Padding(4, 3, 4, 3);
            this.groupBox2.Size = new Size(189, 282);
            this.groupBox2.TabIndex = 0;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Available Constituents";
            // 
            // lstContituents
            // 
            this.lstContituents.Dock = DockStyle.Fill;
            this.lstContituents.Font = new Font("Courier New", 8.25F, FontStyle.Regular, GraphicsUnit.Point);
            this.lstContituents.FormattingEnabled = true;
            this.lstContituents.ItemHeight = 14;
            this.lstContituents.Location = new Point(4, 19);
            this.lstContituents.Margin = new Padding(4, 3, 4, 3);
            this.lstContituents.Name = "lstContituents";
            this.lstContituents.SelectionMode = SelectionMode.MultiExtended;
            this.lstContituents.Size = new Size(181, 260);
            this.lstContituents.TabIndex = 0;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.btnNext3);
            this.panel3.Controls.Add(this.groupBox6);
            this.panel3.Controls.Add(this.btnBack2);
            this.panel3.Location = new Point(7, 388);
            this.panel3.Margin = new Padding(4, 3, 4, 3);
            this.panel3.Name = "panel3";
            this.panel3.Size = new Size(460, 374);
            this.panel3.TabIndex = 5;
            // 
            // btnNext3
            // 
            this.btnNext3.Location = new Point(345, 336);
            this.btnNext3.Margin = new Padding(4, 3, 4, 3);
            this.btnNext3.Name = "btnNext3";
            this.btnNext3.Size = new Size(88, 27);
            this.btnNext3.TabIndex = 3;
            this.btnNext3.Text = "Next >>";
            this.btnNext3.UseVisualStyleBackColor = true;
            this.btnNext3.Click += new EventHandler(this.btnNext3_Click);
            // 
            // groupBox6
            // 
            this.groupBox6.Controls.Add(this.txtStats);
            this.groupBox6.Location = new Point(13, 8);
            this.groupBox6.Margin = new Padding(4, 3, 4, 3);
            this.groupBox6.Name = "groupBox6";
            this.groupBox6.Padding = new Padding(4, 3, 4, 3);
            this.groupBox6.Size = new Size(443, 307);
            this.groupBox6.TabIndex = 1;
            this.groupBox6.TabStop = false;
            this.groupBox6.Text = "Error Statistics";
            // 
            // txtStats
            // 
            this.txtStats.Dock = DockStyle.Fill;
            this.txtStats.Location = new Point(4, 19);
            this.txtStats.Margin = new Padding(4, 3, 4, 3);
            this.txtStats.Multiline = true;
            this.txtStats.Name = "txtStats";
            this.txtStats.Size = new Size(435, 285);
            this.txtStats.TabIndex = 1;
            // 
            // btnBack2
            // 
            this.btnBack2.Location = new Point(251, 336);
            this.btnBack2.Margin = new Padding(4, 3, 4, 3);
            this.btnBack2.Name = "btnBack2";
            this.btnBack2.Size = new Size(88, 27);
            this.btnBack2.TabIndex = 2;
            this.btnBack2.Text = "<< Back";
            this.btnBack2.UseVisualStyleBackColor = true;
            this.btnBack2.Click += new EventHandler(this.btnNext1_Click);
            // 
            // groupBox5
            // 
            this.groupBox5.Controls.Add(this.dgvTides);
            this.groupBox5.Location = new Point(15, 6);
            this.groupBox5.Margin = new Padding(4, 3, 4, 3);
            this.groupBox5.Name = "groupBox5";
            this.groupBox5.Padding = new Padding(4, 3, 4, 3);
            this.groupBox5.Size = new Size(441, 299);
            this.groupBox5.TabIndex = 1;
            this.groupBox5.TabStop = false;
            this.groupBox5.Text = "Harmonic Constants";
            // 
            // dgvTides
            // 
            this.dgvTides.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvTides.Columns.AddRange(new DataGridViewColumn[] {
            this.ColName,
            this.ColSpeed,
            this.ColDays,
            this.ColHours,
            this.ColMinutes,
            this.ColSeconds,
            this.ColAmp,
            this.ColPha});
            this.dgvTides.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.DisplayedCells;
            this.dgvTides.Dock = DockStyle.Fill;
            this.dgvTides.Location = new Point(4, 19);
            this.dgvTides.Margin = new Padding(4, 3, 4, 3);
            this.dgvTides.Name = "dgvTides";
            dataGridViewCellStyle1.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = SystemColors.Control;
            dataGridViewCellStyle1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point);
            dataGridViewCellStyle1.ForeColor = SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = DataGridViewTriState.True;
            this.dgvTides.RowHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgvTides.Size = new Size(433, 277);
            this.dgvTides.TabIndex = 2;
            // 
            // ColName
            // 
            this.ColName.DataPropertyName = "Name";
            dataGridViewCellStyle2.Alignment = DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = Color.FromArgb(224, 224, 224);
            this.ColName.DefaultCellStyle = dataGridViewCellStyle2;
            this.ColName.HeaderText = "Name";
            this.ColName.Name = "ColName";
            this.ColName.ReadOnly = true;
            this.ColName.Width = 64;
            // 
            // ColSpeed
            // 
            this.ColSpeed.DataPropertyName = "Speed";
            dataGridViewCellStyle3.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle3.BackColor = Color.FromArgb(224, 224, 224);
            dataGridViewCellStyle3.Format = "F6";
            this.ColSpeed.DefaultCellStyle = dataGridViewCellStyle3;
            this.ColSpeed.HeaderText = "Speed (°/hr)";
            this.ColSpeed.Name = "ColSpeed";
            this.ColSpeed.ReadOnly = true;
            this.ColSpeed.Width = 96;
            // 
            // ColDays
            // 
            this.ColDays.DataPropertyName = "Days";
            dataGridViewCellStyle4.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle4.BackColor = Color.FromArgb(224, 224, 224);
            dataGridViewCellStyle4.Format = "F2";
            this.ColDays.DefaultCellStyle = dataGridViewCellStyle4;
            this.ColDays.HeaderText = "Period (days)";
            this.ColDays.Name = "ColDays";
            this.ColDays.ReadOnly = true;
            this.ColDays.Visible = false;
            this.ColDays.Width = 93;
            // 
            // ColHours
            // 
            this.ColHours.DataPropertyName = "Hours";
            dataGridViewCellStyle5.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle5.BackColor = Color.FromArgb(224, 224, 224);
            dataGridViewCellStyle5.Format = "F2";
            this.ColHours.DefaultCellStyle = dataGridViewCellStyle5;
            this.ColHours.HeaderText = "Period (hrs.)";
            this.ColHours.Name = "ColHours";
            this.ColHours.ReadOnly = true;
            this.ColHours.Visible = false;
            this.ColHours.Width = 88;
            // 
            // ColMinutes
            // 
            this.ColMinutes.DataPropertyName = "Minutes";
            dataGridViewCellStyle6.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle6.BackColor = Color.FromArgb(224, 224, 224);
            dataGridViewCellStyle6.Format = "F2";
            this.ColMinutes.DefaultCellStyle = dataGridViewCellStyle6;
            this.ColMinutes.HeaderText = "Period (min.)";
            this.ColMinutes.Name = "ColMinutes";
            this.ColMinutes.ReadOnly = true;
            this.ColMinutes.Visible = false;
            this.ColMinutes.Width = 90;
            // 
            // ColSeconds
            // 
            this.ColSeconds.DataPropertyName = "Seconds";
            dataGridViewCellStyle7.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle7.BackColor = Color.FromArgb(224, 224, 224);
            dataGridViewCellStyle7.Format = "F2";
            this.ColSeconds.DefaultCellStyle = dataGridViewCellStyle7;
            this.ColSeconds.HeaderText = "Period (sec.)";
            this.ColSeconds.Name = "ColSeconds";
            this.ColSeconds.ReadOnly = true;
            this.ColSeconds.Visible = false;
            this.ColSeconds.Width = 91;
            // 
            // ColAmp
            // 
            this.ColAmp.DataPropertyName = "Amplitude";
            dataGridViewCellStyle8.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle8.Format = "F3";
            this.ColAmp.DefaultCellStyle = dataGridViewCellStyle8;
            this.ColAmp.HeaderText = "Amplitude (m)";
            this.ColAmp.Name = "ColAmp";
            this.ColAmp.Width = 110;
            // 
            // ColPha
            // 
            this.ColPha.DataPropertyName = "Phase";
            dataGridViewCellStyle9.Alignment = DataGridViewContentAlignment.MiddleRight;
            dataGridViewCellStyle9.Format = "F2";
            this.ColPha.DefaultCellStyle = dataGridViewCellStyle9;
            this.ColPha.HeaderText = "Phase (°)";
            this.ColPha.Name = "ColPha";
            this.ColPha.Width = 79;
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = DialogResult.OK;
            this.btnClose.Location = new Point(345, 336);
            this.btnClose.Margin = new Padding(4, 3, 4, 3);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(88, 27);
            this.btnClose.TabIndex = 5;
            this.btnClose.Text = "Finish";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new EventHandler(this.btnCancel1_Click);
            // 
            // btnSave
            // 
            this.btnSave.Enabled = false;
            this.btnSave.Location = new Point(61, 336);
            this.btnSave.Margin = new Padding(4, 3, 4, 3);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new Size(88, 27);
            this.btnSave.TabIndex = 3;
            this.btnSave.Text = "Save";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new EventHandler(this.btnSave_Click);
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.btnBack3);
            this.panel4.Controls.Add(this.groupBox5);
            this.panel4.Controls.Add(this.btnSave);
            this.panel4.Controls.Add(this.btnClose);
            this.panel4.Location = new Point(474, 388);
            this.panel4.Margin = new Padding(4, 3, 4, 3);
            this.panel4.Name = "panel4";
            this.panel4.Size = new Size(460, 374);
            this.panel4.TabIndex = 6;
            // 
            // btnBack3
            // 
            this.btnBack3.Location = new Point(250, 336);
            this.btnBack3.Margin = new Padding(4, 3, 4, 3);
            this.btnBack3.Name = "btnBack3";
            this.btnBack3.Size = new Size(88, 27);
            this.btnBack3.TabIndex = 4;
            this.btnBack3.Text = "Back";
            this.btnBack3.UseVisualStyleBackColor = true;
            this.btnBack3.Click += new EventHandler(this.btnBack3_Click);
            // 
            // frmTidalAnalysis
            // 
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(940, 773);
            this.Controls.Add(this.panel4);
            this.Controls.Add(this.panel3);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Icon = (Icon)resources.GetObject("$this.Icon");
            this.Margin = new Padding(4, 3, 4, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmTidalAnalysis";
            this.Text = "Tidal Harmonic Analysis";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.groupBox4.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.groupBox6.PerformLayout();
            this.groupBox5.ResumeLayout(false);
            ((ISupportInitialize)this.dgvTides).EndInit();
            this.panel4.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
