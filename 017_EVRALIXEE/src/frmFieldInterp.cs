/*
 * Builds time-varying values for every grid cell of a model field from a list of point data
 * series, using sector-based inverse-distance weighting. On construction, the form restores the
 * series from the field's stored text rows and takes begin, end and step either from the field's
 * existing times or from the model timing. Editing the timing text boxes recomputes the step count
 * live. The Interpolate button parses the timing, fills the field's Times and Data, writes the
 * grid rows back into the field and closes with OK. Times are in days and the step is in minutes
 * throughout.
 */
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Fields;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using DataGrid = EVRALIX.Common.SystemHelpers.DataGrid;

namespace EVRALIX.EE
{
    /// <summary>
    /// Dialog that edits an existing field in place: the caller's field object is changed directly
    /// rather than a result being returned.
    /// </summary>
    public class frmFieldInterp : frmBase
    {
        protected Form m_parent;
        protected Model m_model;
        protected EfdcField m_field;
        protected FieldDataType m_type;

        public EfdcField Field { get => m_field; set => m_field = value; }

        /// <summary>
        /// These three properties read and write the field's NT, NC and NK directly, so every
        /// assignment here changes the caller's field immediately.
        /// </summary>
        private int TimeStepCount { get => m_field.NT; set => m_field.NT = value; }
        private int ClassCount { get => m_field.NC; set => m_field.NC = value; }
        private int LayerCount { get => m_field.NK; set => m_field.NK = value; }

        private double m_timeBegin;
        private double m_timeEnd;
        private double m_timeStep;

        /// <summary>
        /// Converts the day-based span into minutes so it can be divided by the step in minutes,
        /// e.g. begin 0 and end 1.5 days give 2160 minutes.
        /// </summary>
        public double Duration => (m_timeEnd - m_timeBegin) * day2min;
        private readonly double day2min = 1440.0;

        /// <summary>
        /// Bound to the grid; grid edits change these objects, and both the search and the
        /// averaging in Interpolate read from this list.
        /// </summary>
        protected System.ComponentModel.BindingList<DataSeries> m_series = new System.ComponentModel.BindingList<DataSeries>();

        #region Initialization

        /// <summary>
        /// The order matters: the series must be loaded before binding, and the timing must be
        /// derived before it is pushed into the text boxes.
        /// </summary>
        public frmFieldInterp(Form parent, Model model, EfdcField field, FieldDataType type)
        {
            InitializeComponent();
            Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            m_parent = parent;
            m_model = model;
            m_field = field;
            m_type = type;
            // Columns are predefined in the designer and bound by property name, so
            // auto-generation stays off to keep the column positions that other methods index by
            // number.
            dgvData.AutoGenerateColumns = false;
            GetSeriesValues();
            dgvData.DataSource = m_series;
            ShowValues();
            DisplayFieldValues();
        }

        /// <summary>
        /// Derives begin, end and step from the field times when present; the step is the even
        /// spacing, e.g. times 0 to 1 day with NT 25 give 1440/24 = 60 minutes.
        /// </summary>
        private void ShowValues()
        {
            if (m_field.Times != null && m_field.Times.Length > 0)
            {
                m_timeBegin = m_field.Times[0];
                m_timeEnd = m_field.Times[m_field.Times.Length - 1];
                if (TimeStepCount > 1)
                {
                    m_timeStep = Duration / (TimeStepCount - 1);
                }
            }
            else
            {
                // Without stored times, the model's run window is used with a one-day step.
                m_timeBegin = m_model.Timing.TBEGIN;
                m_timeEnd = m_model.Timing.TEND;
                m_timeStep = 1440.0;
            }
            // Truncates, so a step that does not divide the span evenly stops before the end, e.g.
            // 1000 minutes at 60 gives 16 + 1 = 17 steps, the last at 960.
            TimeStepCount = (int)(Duration / m_timeStep) + 1;

            // The generated field is forced to one class and one layer regardless of its previous
            // shape.
            ClassCount = 1;
            LayerCount = 1;
        }

        /// <summary>
        /// Each text assignment fires its TextChanged handler, which recomputes the step count from
        /// whatever step text is shown. Setting the step last makes the final count come from the
        /// displayed three-decimal step rather than the designer default of 60.
        /// </summary>
        private void DisplayFieldValues()
        {
            txtBegin.Text = m_timeBegin.ToString();
            txtEnd.Text = m_timeEnd.ToString();
            txtStep.Text = $"{m_timeStep:F3}";
            txtNT.Text = TimeStepCount.ToString();
            btnGenerate.Enabled = m_series != null && m_series.Count > 0;
        }

        /// <summary>
        /// The arrays are sized from the count already kept current by the text handlers; Math.Max
        /// prevents a negative length. A failed parse leaves the value at 0, which makes the caller
        /// skip interpolation.
        /// </summary>
        private void SetFieldValues()
        {
            try
            {
                m_field.Times = new double[Math.Max(TimeStepCount, 0)];
                m_field.Data = new FieldData[Math.Max(TimeStepCount, 0)];
                double.TryParse(txtBegin.Text, out m_timeBegin);
                double.TryParse(txtEnd.Text, out m_timeEnd);
                double.TryParse(txtStep.Text, out m_timeStep);
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                // Rethrown so the click handler's catch reports it and keeps the form open.
                throw;
            }
        }

        /// <summary>
        /// Serialises the grid back into the field as five strings per row, in column order ID, X,
        /// Y, component and data path, which is the form GetSeriesValues reads back on the next
        /// open.
        /// </summary>
        private void SetSeriesValues()
        {
            m_field.listrow.Clear();
            foreach (DataGridViewRow item in dgvData.Rows)
            {
                for (int i = 0; i < 5; i++)
                {
                    m_field.listrow.Add(Convert.ToString(item.Cells[i].Value));
                }
            }
        }

        /// <summary>
        /// With no stored rows the empty list created at the field initialiser is kept, so Generate
        /// starts disabled.
        /// </summary>
        private void GetSeriesValues()
        {
            if (m_field.listrow.Count == 0)
            {
                return;
            }

            m_series = DataSeries.ReadFromString(m_model, m_type, m_field.listrow);
        }
        #endregion

        #region Event Handling

        /// <summary>
        /// Interpolation runs only for a positive step and span; the series rows are saved and the
        /// form closes with OK either way. Any exception restores the buttons and cursor and leaves
        /// the form open.
        /// </summary>
        private void btnGenerate_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                btnGenerate.Visible = false;
                System.Diagnostics.Stopwatch timerWatch = new System.Diagnostics.Stopwatch();
                timerWatch.Reset();
                progressBar1.Visible = true;
                SetFieldValues();
                if (m_timeStep > 0 && Duration > 0)
                {
                    timerWatch.Start();
                    // Commits a cell still being edited so its value reaches the bound series
                    // before they are read.
                    dgvData.EndEdit();
                    Interpolate(m_model.Grid, progressBar1);
                    timerWatch.Stop();
                    _ = DialogService.Show(string.Format("Data has been generated for {0} cells in a time (HH:MM:SS) of {1:hh\\:mm\\:ss\\.fff}!", TimeStepCount, timerWatch.Elapsed), EE_Config.ApplicationName());
                    // Marks the freshly generated data as text format for whatever saves the
                    // field.
                    Field.CurrentFileType = FieldFileType.Ascii;
                }
                SetSeriesValues();
                progressBar1.Visible = false;
                btnGenerate.Visible = true;
                Cursor = Cursors.Default;
                DialogResult = DialogResult.OK;
                Close();
                Dispose();
            }
            catch (Exception ex)
            {
                progressBar1.Visible = false;
                btnGenerate.Visible = true;
                Cursor = Cursors.Default;
                _ = DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Returns one weight row per cell, holding the inverse distance to each series raised to
        /// the power, e.g. 1/10^3 = 0.001 for a station 10 m away.
        /// </summary>
        private float[][] Weighting(float power = 3f)
        {
            int seriesCount = m_series.Count;
            int cellCount = m_model.Grid.LC;
            float[][] weights = new float[cellCount][];
            for (int i = 0; i < cellCount; i++)
            {
                Cell cell = m_model.Grid.Cells[i];
                weights[i] = new float[seriesCount];
                for (int j = 0; j < seriesCount; j++)
                {
                    double dx = cell.Xc - m_series[j].X;
                    double dy = cell.Yc - m_series[j].Y;
                    double dist = Math.Sqrt(dx * dx + dy * dy);
                    weights[i][j] = (float)Math.Pow(1.0 / dist, power);
                }
            }
            return weights;
        }

        /// <summary>
        /// Interpolates in three passes: it finds the nearest stations in each angular sector
        /// around every cell, turns their distances into inverse-power weights, then averages the
        /// station values at each time step. It returns the number of filled neighbour slots, which
        /// the click handler does not use.
        /// </summary>
        private int Interpolate(Grid grid, ProgressBar progressBar1, int quads = 8, int neighbors = 3, double power = 3.0)
        {
            // The radius of 1e8 m acts as both the search limit and the "empty" distance, so any
            // real station beats it; an index of -1 marks an unused slot.
            double epsilon = 0.00000001;
            double radius = 1.0 / epsilon;
            // Sector width in radians; with 8 sectors this is PI/4, i.e. 45 degrees each.
            double Sector = Math.PI / (0.5d * quads);
            int seriesCount = m_series.Count;
            int cellCount = grid.LC;
            double[][][] weights = new double[cellCount][][];
            int[][][] index = new int[cellCount][][];
            for (int L = 0; L < cellCount; L++)
            {
                weights[L] = new double[quads][];
                index[L] = new int[quads][];
                for (int q = 0; q < quads; q++)
                {
                    weights[L][q] = new double[neighbors];
                    index[L][q] = new int[neighbors];
                    for (int N = 0; N < neighbors; N++)
                    {
                        weights[L][q][N] = radius;
                        index[L][q][N] = -1;
                    }
                }
            }
            Console.WriteLine("Loading data points and searching for neighbours ...");
            // Stations are processed one after another, while cells run in parallel; each
            // iteration writes only its own cell's slots, so iterations do not share writes.
            for (int i = 0; i < seriesCount; i++)
            {
                _ = Parallel.For(0, cellCount, L =>
                  {
                      double dx = m_series[i].X - grid.Cells[L].Xc;
                      double dy = m_series[i].Y - grid.Cells[L].Yc;
                      double disr = Math.Sqrt(dx * dx + dy * dy);
                      if (disr < radius)
                      {
                          // The angle from cell to station lies in (-PI, PI]. Floor gives -4..4
                          // for 8 sectors and negatives wrap by adding 8, e.g. -PI/8 gives
                          // floor(-0.5) = -1, which becomes sector 7.
                          double angle = Math.Atan2(dy, dx);
                          int q = (int)Math.Floor(angle / Sector);
                          if (angle < 0)
                          {
                              q += quads;
                          }
                          if (neighbors < 2)
                          {
                              if (disr < weights[L][q][0])
                              {
                                  weights[L][q][0] = disr;
                                  index[L][q][0] = i;
                              }
                          }
                          else
                          {
                              // Keeps each sector's slots sorted by ascending distance: at the
                              // first slot farther than this station, the later entries shift down
                              // one (the farthest drops out) and the station is inserted. The
                              // return ends only this cell's iteration.
                              for (int N = 0; N < neighbors; N++)
                              {
                                  if (disr < weights[L][q][N])
                                  {
                                      for (int n = neighbors - 2; n >= N; n--)
                                      {
                                          weights[L][q][n + 1] = weights[L][q][n];
                                          index[L][q][n + 1] = index[L][q][n];
                                      }
                                      weights[L][q][N] = (float)disr;
                                      index[L][q][N] = i;
                                      return;
                                  }
                              }
                          }
                      }
                  });
            }
            Console.WriteLine("Calculating weighting factors ...");
            int count = 0;
            for (int L = 0; L < cellCount; L++)
            {
                for (int q = 0; q < quads; q++)
                {
                    for (int N = 0; N < neighbors; N++)
                    {
                        if (index[L][q][N] >= 0)
                        {
                            double dist = weights[L][q][N];
                            // Distances are clamped to 1e-8 so a station sitting on the cell
                            // centre gets a huge but finite weight that dominates the average.
                            // After this pass, a distance of 10 with power 3 becomes a weight of
                            // 0.001.
                            if (dist < epsilon)
                            {
                                dist = epsilon;
                            }
                            dist = Math.Pow(dist, power);
                            if (dist <= 0.0)
                            {
                                dist = epsilon;
                            }
                            weights[L][q][N] = 1.0 / dist;
                            count++;
                        }
                    }
                }
            }
            m_field.Times = new double[TimeStepCount];
            m_field.Data = new FieldData[TimeStepCount];
            // Holds each station's values for the current time, indexed by class then layer; null
            // entries are skipped in the average.
            float[][][] values = new float[seriesCount][][];
            progressBar1.Maximum = TimeStepCount;
            for (int i = 0; i < TimeStepCount; i++)
            {
                progressBar1.Value = i + 1;
                // Converts the step index to days, e.g. begin 0 and step 60 give i = 3 at 0.125
                // days. DateBase then turns this into the calendar time used to sample each
                // series.
                m_field.Times[i] = m_timeBegin + ((i * m_timeStep) / day2min);
                DateTime time = m_model.Timing.DateBase.AddDays(m_field.Times[i]);
                for (int s = 0; s < seriesCount; s++)
                {
                    values[s] = m_series[s].Interpolate(time);
                }
                m_field.Data[i] ??= new FieldData(0, 0, 0);
                // Jagged arrays sized classes by cells by layers; entries start at 0, and cells
                // that get no contributing station keep that 0.
                m_field.Data[i].Values = new float[ClassCount][][];
                for (int c = 0; c < ClassCount; c++)
                {
                    m_field.Data[i].Values[c] = new float[m_model.Grid.LC][];
                    for (int L = 0; L < cellCount; L++)
                    {
                        m_field.Data[i].Values[c][L] = new float[LayerCount];
                    }
                }
                // Each cell is the weighted mean over every filled slot in all sectors,
                // sum(w*v)/sum(w). Each parallel iteration writes only its own cell.
                _ = Parallel.For(0, cellCount, L =>
                  {
                      for (int c = 0; c < ClassCount; c++)
                      {
                          for (int k = 0; k < LayerCount; k++)
                          {
                              double sum = 0;
                              double total = 0;
                              int ct = 0;
                              for (int q = 0; q < quads; q++)
                              {
                                  for (int N = 0; N < neighbors; N++)
                                  {
                                      int indx = index[L][q][N];
                                      if (indx < 0)
                                      {
                                          continue;
                                      }
                                      else if (values[indx] != null)
                                      {
                                          sum += weights[L][q][N];
                                          total += weights[L][q][N] * values[indx][c][k];
                                          ct++;
                                      }
                                  }
                              }
                              if (ct > 0)
                              {
                                  m_field.Data[i].Values[c][L][k] = (float)(total / sum);
                              }
                          }
                      }
                      return;
                  });
            }
            return count;
        }

        /// <summary>
        /// Replaces the whole series list from the chosen file. The DataSource is reset to null
        /// first so the grid rebinds to the new list object.
        /// </summary>
        private void btnOpen_Click(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog
                {
                    Filter = "List of data series|*.txt;*.csv|All files|*.*",
                    InitialDirectory = FolderSettings.GetWorkingFolder("")
                };
                if (openFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    Cursor = Cursors.WaitCursor;
                    m_series = DataSeries.ReadListFromFile(m_model, m_type, openFileDialog.FileName);
                    dgvData.DataSource = null;
                    dgvData.DataSource = m_series;
                    bool hasSeries = m_series != null && m_series.Count > 0;
                    txtSeries.Text = m_series.Count.ToString();
                    btnSave.Enabled = hasSeries;
                    btnGenerate.Enabled = hasSeries;
                    Cursor = Cursors.Default;
                }
            }
            catch (Exception ex)
            {
                _ = DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Commits pending cell edits first so the file reflects what is shown, and remembers the
        /// chosen folder for later dialogs.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            dgvData.EndEdit();
            try
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog
                {
                    Filter = "List of data series|*.txt|All files|*.*",
                    InitialDirectory = FolderSettings.GetWorkingFolder(""),
                };
                if (saveFileDialog.ShowDialog(this) == DialogResult.OK)
                {
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(saveFileDialog.FileName));
                    DataSeries.WriteListToFile(m_series, m_type, saveFileDialog.FileName);
                }
            }
            catch (Exception ex)
            {
                _ = DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Row -1 is the header, so the dialog opens only for data rows. It starts at the row's
        /// current path in column 4, and a chosen path is written back into that cell and, through
        /// binding, into the series.
        /// </summary>
        private void BrowseForDataFile(int rowIdx)
        {
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog
                {
                    Filter = "Data File|*.dat|All files|*.*",
                    InitialDirectory = FolderSettings.GetWorkingFolder(m_model.WorkPath),
                };
                if (rowIdx != -1)
                {
                    openFileDialog.FileName = (string)dgvData.Rows[rowIdx].Cells[4].Value;
                    if (openFileDialog.ShowDialog(this) == DialogResult.OK)
                    {
                        dgvData.Rows[rowIdx].Cells[4].Value = openFileDialog.FileName;
                    }
                }
            }
            catch (Exception ex)
            {
                _ = DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void BrowseForPolygonFile(int rowIdx)
        {
            try
            {
                OpenFileDialog openFileDialog = new OpenFileDialog
                {
                    Filter = "Polygon Files|*.p2d;*.ldb|All files|*.*",
                    FileName = (string)dgvData.Rows[rowIdx].Cells[5].Value,
                    InitialDirectory = FolderSettings.GetWorkingFolder(""),
                };
                _ = openFileDialog.ShowDialog(this);
            }
            catch (Exception ex)
            {
                _ = DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// A right-click on the data path column opens the file picker for that row.
        /// </summary>
        private void dgvData_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Right)
            {
                int columnIdx = e.ColumnIndex;
                int rowIdx = e.RowIndex;
                if (columnIdx == 4)
                {
                    BrowseForDataFile(rowIdx);
                }
            }
        }

        /// <summary>
        /// On Enter, grows or shrinks the list to the typed count; unparsable text counts as 0 and
        /// clears it. The grid is unbound during the changes and rebound afterwards. New series
        /// take the current class and layer counts.
        /// </summary>
        private void txtSeries_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                int count = 0;
                _ = int.TryParse(txtSeries.Text, out count);
                dgvData.DataSource = null;
                while (m_series.Count < count)
                {
                    m_series.Add(new DataSeries(m_model, m_type, ClassCount, LayerCount));
                }
                while (m_series.Count > count)
                {
                    m_series.RemoveAt(m_series.Count - 1);
                }
                dgvData.DataSource = m_series;
            }
        }

        private void dgvData_RowPostPaint(object sender, DataGridViewRowPostPaintEventArgs e)
        {
            DataGrid.DataGridView_RowPostPaint(sender as DataGridView, e, Font);
        }

        private void dgvData_KeyDown(object sender, KeyEventArgs e)
        {
            DataGrid.dgvData_KeyDown(sender, e, dgvData, null);
        }

        /// <summary>
        /// Any edit in a data row enables Generate once at least one series exists.
        /// </summary>
        private void DgvData_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex > -1)
            {
                if (m_series.Count >= 1)
                {
                    btnGenerate.Enabled = true;
                }
            }
        }

        /// <summary>
        /// Shown as Cancel, with DialogResult.Cancel set in the designer; the field is left as it
        /// was unless Generate already ran.
        /// </summary>
        private void BtnOK_Click(object sender, EventArgs e)
        {
            Dispose();
        }
        #endregion

        #region Global Variables and Routines
        /// <summary>
        /// Keystroke filter for the timing boxes that accepts control keys, digits and a single
        /// decimal point, so minus signs and exponents cannot be typed.
        /// </summary>
        private void Numeric_KeyDown(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsControl(e.KeyChar)
                && !Char.IsDigit(e.KeyChar)
                && e.KeyChar != '.')
            {
                e.Handled = true;
            }

            // only allow one decimal point
            if (e.KeyChar == '.'
                && (sender as TextBox).Text.IndexOf('.') > -1)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Recomputes the step count from the current begin, end and step text, e.g. 0 to 2 days at
        /// 60 minutes gives 2880/60 + 1 = 49. If parsing throws, the raw step text is echoed into
        /// the count box.
        /// </summary>
        private void ChangeStepCount()
        {
            string step = txtStep.Text;
            try
            {
                double stepTime = EVRALIX.Common.Parse.ParseDblSafe(txtStep.Text, 0);
                TimeStepCount = (int)(Duration / stepTime) + 1;
                txtNT.Text = TimeStepCount.ToString();
            }
            catch (Exception)
            {
                txtNT.Text = step;
            }
        }
        /// <summary>
        /// Begin and end are parsed into the fields before the recount, because Duration reads
        /// those fields rather than the text.
        /// </summary>
        private void TxtBegin_TextChanged(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(txtBegin.Text))
            {
                _ = double.TryParse(txtBegin.Text, out m_timeBegin);
                ChangeStepCount();
            }
        }

        private void TxtEnd_TextChanged(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(txtEnd.Text))
            {
                _ = double.TryParse(txtEnd.Text, out m_timeEnd);
                ChangeStepCount();
            }
        }

        private void TxtStep_TextChanged(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(txtStep.Text))
            {
                ChangeStepCount();
            }
        }

        #endregion

        #region Designer

        private System.ComponentModel.IContainer components;
        private Panel panel2;
        private ProgressBar progressBar1;
        private TextBox txtSeries;
        private Label label11;
        private Button btnOpen;
        private Button btnGenerate;
        private Button btnSave;
        private DataGridView dgvData;
        private Button btnOK;
        private TextBox txtBegin;
        private TextBox txtEnd;
        private TextBox txtStep;
        private TextBox txtNT;
        private Label label4;
        private Label label1;
        private Label label2;
        private Label label3;
        private GroupBox groupBox2;
        private GroupBox groupBox1;
        private Panel panel1;
        private Panel panel3;
        private Panel panel4;
        private Panel panel5;
        private Panel panel6;
        private DataGridViewTextBoxColumn colID;
        private DataGridViewTextBoxColumn colX;
        private DataGridViewTextBoxColumn colY;
        private DataGridViewTextBoxColumn colComp;
        private DataGridViewTextBoxColumn colData;

        /// <summary>
        /// Standard designer disposal: it releases the component container and then the form.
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
        /// Designer layout. The grid columns are bound by property name to Name, X, Y, NC and
        /// DataFile. Their order also sets the cell positions that SetSeriesValues and the data
        /// path browser rely on, with column 4 holding the data path.
        /// </summary>
        private void InitializeComponent()
        {
            panel2 = new Panel();
            groupBox2 = new GroupBox();
            txtSeries = new TextBox();
            btnSave = new Button();
            label11 = new Label();
            btnOpen = new Button();
            groupBox1 = new GroupBox();
            txtBegin = new TextBox();
            label3 = new Label();
            label2 = new Label();
            txtEnd = new TextBox();
            label1 = new Label();
            txtStep = new TextBox();
            label4 = new Label();
            txtNT = new TextBox();
            btnGenerate = new Button();
            progressBar1 = new ProgressBar();
            btnOK = new Button();
            dgvData = new DataGridView();
            colID = new DataGridViewTextBoxColumn();
            colX = new DataGridViewTextBoxColumn();
            colY = new DataGridViewTextBoxColumn();
            colComp = new DataGridViewTextBoxColumn();
            colData = new DataGridViewTextBoxColumn();
            panel1 = new Panel();
            panel3 = new Panel();
            panel4 = new Panel();
            panel6 = new Panel();
            panel5 = new Panel();
            panel2.SuspendLayout();
            groupBox2.SuspendLayout();
            groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)dgvData).BeginInit();
            panel1.SuspendLayout();
            panel3.SuspendLayout();
            panel4.SuspendLayout();
            panel6.SuspendLayout();
            panel5.SuspendLayout();
            SuspendLayout();
            // 
            // panel2
            // 
            panel2.Controls.Add(groupBox2);
            panel2.Controls.Add(groupBox1);
            panel2.Dock = DockStyle.Top;
            panel2.Location = new Point(0, 0);
            panel2.Margin = new Padding(2);
            panel2.Name = "panel2";
            panel2.Size = new Size(786, 99);
            panel2.TabIndex = 2;
            // 
            // groupBox2
            // 
            groupBox2.Controls.Add(txtSeries);
            groupBox2.Controls.Add(btnSave);
            groupBox2.Controls.Add(label11);
            groupBox2.Controls.Add(btnOpen);
            groupBox2.Location = new Point(13, 12);
            groupBox2.Margin = new Padding(2);
            groupBox2.Name = "groupBox2";
            groupBox2.Padding = new Padding(2);
            groupBox2.Size = new Size(324, 85);
            groupBox2.TabIndex = 33;
            groupBox2.TabStop = false;
            groupBox2.Text = "Input Data Series";
            // 
            // txtSeries
            // 
            txtSeries.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point);
            txtSeries.Location = new Point(107, 17);
            txtSeries.Margin = new Padding(4, 3, 4, 3);
            txtSeries.Name = "txtSeries";
            txtSeries.Size = new Size(75, 23);
            txtSeries.TabIndex = 2;
            txtSeries.Text = "0";
            txtSeries.KeyDown += new KeyEventHandler(txtSeries_KeyDown);
            // 
            // btnSave
            // 
            btnSave.Location = new Point(190, 47);
            btnSave.Margin = new Padding(4, 3, 4, 3);
            btnSave.Name = "btnSave";
            btnSave.Size = new Size(110, 27);
            btnSave.TabIndex = 4;
            btnSave.Text = "Save";
            btnSave.UseVisualStyleBackColor = true;
            btnSave.Visible = false;
            btnSave.Click += new EventHandler(btnSave_Click);
            // 
            // label11
            // 
            label11.Location = new Point(1, 17);
            label11.Margin = new Padding(4, 0, 4, 0);
            label11.Name = "label11";
            label11.Size = new Size(102, 23);
            label11.TabIndex = 1;
            label11.Text = "# Data Series:";
            label11.TextAlign = ContentAlignment.MiddleRight;
            // 
            // btnOpen
            // 
            btnOpen.Location = new Point(190, 15);
            btnOpen.Margin = new Padding(4, 3, 4, 3);
            btnOpen.Name = "btnOpen";
            btnOpen.Size = new Size(110, 27);
            btnOpen.TabIndex = 3;
            btnOpen.Text = "Load Source File";
            btnOpen.UseVisualStyleBackColor = true;
            btnOpen.Click += new EventHandler(btnOpen_Click);
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(txtBegin);
            groupBox1.Controls.Add(label3);
            groupBox1.Controls.Add(label2);
            groupBox1.Controls.Add(txtEnd);
            groupBox1.Controls.Add(label1);
            groupBox1.Controls.Add(txtStep);
            groupBox1.Controls.Add(label4);
            groupBox1.Controls.Add(txtNT);
            groupBox1.Location = new Point(342, 12);
            groupBox1.Margin = new Padding(2);
            groupBox1.Name = "groupBox1";
            groupBox1.Padding = new Padding(2);
            groupBox1.Size = new Size(430, 85);
            groupBox1.TabIndex = 33;
            groupBox1.TabStop = false;
            groupBox1.Text = "Field Data Timing";
            // 
            // txtBegin
            // 
            txtBegin.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point);
            txtBegin.Location = new Point(99, 21);
            txtBegin.Margin = new Padding(4, 3, 4, 3);
            txtBegin.Name = "txtBegin";
            txtBegin.Size = new Size(81, 23);
            txtBegin.TabIndex = 26;
            txtBegin.Text = "0";
            txtBegin.TextChanged += new EventHandler(TxtBegin_TextChanged);
            txtBegin.KeyPress += new KeyPressEventHandler(Numeric_KeyDown);
            // 
            // label3
            // 
            label3.Location = new Point(188, 50);
            label3.Margin = new Padding(4, 0, 4, 0);
            label3.Name = "label3";
            label3.Size = new Size(112, 23);
            label3.TabIndex = 31;
            label3.Text = "# Time Steps:";
            label3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            label2.Location = new Point(188, 21);
            label2.Margin = new Padding(4, 0, 4, 0);
            label2.Name = "label2";
            label2.Size = new Size(112, 23);
            label2.TabIndex = 29;
            label2.Text = "Time Step (min.):";
            label2.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtEnd
            // 
            txtEnd.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point);
            txtEnd.Location = new Point(99, 50);
            txtEnd.Margin = new Padding(4, 3, 4, 3);
            txtEnd.Name = "txtEnd";
            txtEnd.Size = new Size(81, 23);
            txtEnd.TabIndex = 28;
            txtEnd.Text = "0";
            txtEnd.TextChanged += new EventHandler(TxtEnd_TextChanged);
            txtEnd.KeyPress += new KeyPressEventHandler(Numeric_KeyDown);
            // 
            // label1
            // 
            label1.Location = new Point(1, 50);
            label1.Margin = new Padding(4, 0, 4, 0);
            label1.Name = "label1";
            label1.Size = new Size(93, 23);
            label1.TabIndex = 27;
            label1.Text = "Time End:";
            label1.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtStep
            // 
            txtStep.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point);
            txtStep.Location = new Point(307, 21);
            txtStep.Margin = new Padding(4, 3, 4, 3);
            txtStep.Name = "txtStep";
            txtStep.Size = new Size(81, 23);
            txtStep.TabIndex = 30;
            txtStep.Text = "60";
            txtStep.TextChanged += new EventHandler(TxtStep_TextChanged);
            txtStep.KeyPress += new KeyPressEventHandler(Numeric_KeyDown);
            // 
            // label4
            // 
            label4.Location = new Point(6, 21);
            label4.Margin = new Padding(4, 0, 4, 0);
            label4.Name = "label4";
            label4.Size = new Size(89, 23);
            label4.TabIndex = 25;
            label4.Text = "Time Begin:";
            label4.TextAlign = ContentAlignment.MiddleRight;
            // 
            // txtNT
            // 
            txtNT.Font = new Font("Segoe UI", 9F, FontStyle.Bold, GraphicsUnit.Point);
            txtNT.Location = new Point(307, 50);
            txtNT.Margin = new Padding(4, 3, 4, 3);
            txtNT.Name = "txtNT";
            txtNT.ReadOnly = true;
            txtNT.Size = new Size(81, 23);
            txtNT.TabIndex = 32;
            txtNT.Text = "0";
            // 
            // btnGenerate
            // 
            btnGenerate.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnGenerate.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point);
            btnGenerate.Location = new Point(4, 9);
            btnGenerate.Margin = new Padding(4, 3, 4, 3);
            btnGenerate.Name = "btnGenerate";
            btnGenerate.Size = new Size(121, 27);
            btnGenerate.TabIndex = 5;
            btnGenerate.Text = "Interpolate";
            btnGenerate.UseVisualStyleBackColor = true;
            btnGenerate.Click += new EventHandler(btnGenerate_Click);
            // 
            // progressBar1
            // 
            progressBar1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            progressBar1.Location = new Point(0, 28);
            progressBar1.Margin = new Padding(2);
            progressBar1.Name = "progressBar1";
            progressBar1.Size = new Size(786, 23);
            progressBar1.TabIndex = 7;
            progressBar1.Visible = false;
            // 
            // btnOK
            // 
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOK.DialogResult = DialogResult.Cancel;
            btnOK.Location = new Point(132, 9);
            btnOK.Margin = new Padding(4, 3, 4, 3);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(88, 27);
            btnOK.TabIndex = 23;
            btnOK.Text = "Cancel";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new EventHandler(BtnOK_Click);
            // 
            // dgvData
            // 
            dgvData.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgvData.Columns.AddRange(new DataGridViewColumn[] { colID, colX, colY, colComp, colData });
            dgvData.Dock = DockStyle.Fill;
            dgvData.Location = new Point(0, 0);
            dgvData.Margin = new Padding(2);
            dgvData.Name = "dgvData";
            dgvData.RowHeadersWidth = 62;
            dgvData.RowTemplate.Height = 24;
            dgvData.Size = new Size(786, 464);
            dgvData.TabIndex = 3;
            dgvData.CellMouseClick += new DataGridViewCellMouseEventHandler(dgvData_CellMouseClick);
            dgvData.CellValueChanged += new DataGridViewCellEventHandler(DgvData_CellValueChanged);
            dgvData.RowPostPaint += new DataGridViewRowPostPaintEventHandler(dgvData_RowPostPaint);
            dgvData.KeyDown += new KeyEventHandler(dgvData_KeyDown);
            // 
            // colID
            // 
            colID.DataPropertyName = "Name";
            colID.HeaderText = "ID";
            colID.MinimumWidth = 8;
            colID.Name = "colID";
            colID.Width = 150;
            // 
            // colX
            // 
            colX.DataPropertyName = "X";
            colX.HeaderText = "X (m)";
            colX.MinimumWidth = 8;
            colX.Name = "colX";
            colX.Width = 150;
            // 
            // colY
            // 
            colY.DataPropertyName = "Y";
            colY.HeaderText = "Y (m)";
            colY.MinimumWidth = 8;
            colY.Name = "colY";
            colY.Width = 150;
            // 
            // colComp
            // 
            colComp.DataPropertyName = "NC";
            colComp.HeaderText = "Component";
            colComp.MinimumWidth = 8;
            colComp.Name = "colComp";
            colComp.Visible = false;
            colComp.Width = 150;
            // 
            // colData
            // 
            colData.AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
            colData.DataPropertyName = "DataFile";
            colData.HeaderText = "Data Path";
            colData.MinimumWidth = 8;
            colData.Name = "colData";
            colData.Width = 83;
            // 
            // panel1
            // 
            panel1.Controls.Add(panel3);
            panel1.Dock = DockStyle.Bottom;
            panel1.Location = new Point(0, 614);
            panel1.Margin = new Padding(2);
            panel1.Name = "panel1";
            panel1.Size = new Size(786, 43);
            panel1.TabIndex = 24;
            // 
            // panel3
            // 
            panel3.Controls.Add(btnGenerate);
            panel3.Controls.Add(btnOK);
            panel3.Dock = DockStyle.Right;
            panel3.Location = new Point(545, 0);
            panel3.Margin = new Padding(2);
            panel3.Name = "panel3";
            panel3.Size = new Size(241, 43);
            panel3.TabIndex = 0;
            // 
            // panel4
            // 
            panel4.Controls.Add(panel6);
            panel4.Controls.Add(panel5);
            panel4.Dock = DockStyle.Fill;
            panel4.Location = new Point(0, 99);
            panel4.Margin = new Padding(2);
            panel4.Name = "panel4";
            panel4.Size = new Size(786, 515);
            panel4.TabIndex = 25;
            // 
            // panel6
            // 
            panel6.Controls.Add(dgvData);
            panel6.Dock = DockStyle.Fill;
            panel6.Location = new Point(0, 51);
            panel6.Margin = new Padding(2);
            panel6.Name = "panel6";
            panel6.Size = new Size(786, 464);
            panel6.TabIndex = 4;
            // 
            // panel5
            // 
            panel5.Controls.Add(progressBar1);
            panel5.Dock = DockStyle.Top;
            panel5.Location = new Point(0, 0);
            panel5.Margin = new Padding(2);
            panel5.Name = "panel5";
            panel5.Size = new Size(786, 51);
            panel5.TabIndex = 0;
            // 
            // frmFieldInterp
            // 
            AutoScaleDimensions = new SizeF(7F, 15F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(786, 657);
            Controls.Add(panel4);
            Controls.Add(panel1);
            Controls.Add(panel2);
            KeyPreview = true;
            Margin = new Padding(2);
            Name = "frmFieldInterp";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Field Data Interpolation from Fixed Stations";
            panel2.ResumeLayout(false);
            groupBox2.ResumeLayout(false);
            groupBox2.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)dgvData).EndInit();
            panel1.ResumeLayout(false);
            panel3.ResumeLayout(false);
            panel4.ResumeLayout(false);
            panel6.ResumeLayout(false);
            panel5.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion
    }
}
