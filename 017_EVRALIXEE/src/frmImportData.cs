using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EE
{
    /// <summary>
    /// Reads a text file of records into a copy of the active series of a series editor: each line
    /// a time followed by one value per column (lines that do not start with a number, such as
    /// headers and comments, are skipped). Import replaces the series' records with the file's;
    /// Merge keeps them and adds the file's, a record of the file replacing one at the same time.
    /// For a series by class the values go to class classId, and the other classes take the series'
    /// own values at each time. On OK m_current (m_c_current for a series by class) holds the result.
    /// </summary>
    public class frmImportData : frmBase
    {
        public DataSeries m_current;
        public ConcentrationDataSeries m_c_current => m_current as ConcentrationDataSeries;
        public int classCount;
        public int classId;

        private readonly Model m_model;
        private readonly DataSeriesType m_type;
        private readonly DataSeries m_source;
        private readonly DataSeriesAction m_action;

        private readonly TextBox txtFile = new TextBox { Dock = DockStyle.Fill };
        private readonly ComboBox cbxTimeUnit = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        private static readonly double[] DaysPerUnit = { 1.0, 1.0 / 24.0, 1.0 / 1440.0, 1.0 / 86400.0 };

        public frmImportData(Model model, DataSeriesType type, IList data, DataSeries active, DataSeriesAction action = DataSeriesAction.Import)
        {
            m_model = model;
            m_type = type;
            m_source = active;
            m_action = action;

            Text = action == DataSeriesAction.Merge ? "Merge Data into the Series" : "Import Data into the Series";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(460, 110);
            var btnBrowse = new Button { Text = "...", Dock = DockStyle.Right, Width = 32 };
            var pnlFile = new Panel { Dock = DockStyle.Top, Height = 24 };
            pnlFile.Controls.Add(txtFile);
            pnlFile.Controls.Add(btnBrowse);
            cbxTimeUnit.Items.AddRange(new object[] { "Time in days", "Time in hours", "Time in minutes", "Time in seconds" });
            cbxTimeUnit.SelectedIndex = 0;
            var btnOK = new Button { Text = "OK", Dock = DockStyle.Right };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            var pnlButtons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
            pnlButtons.Controls.Add(btnOK);
            pnlButtons.Controls.Add(btnCancel);
            Controls.Add(cbxTimeUnit);
            Controls.Add(pnlFile);
            Controls.Add(new Label { Text = "File of the records (time and a value per column on each line):", Dock = DockStyle.Top, AutoSize = true, Padding = new Padding(4) });
            Controls.Add(pnlButtons);
            CancelButton = btnCancel;

            btnBrowse.Click += (s, e) =>
            {
                using (var dlg = new OpenFileDialog { Filter = "Text Files (*.txt,*.csv,*.dat,*.inp)|*.txt;*.csv;*.dat;*.inp|All Files (*.*)|*.*" })
                {
                    dlg.InitialDirectory = FolderSettings.GetWorkingFolder(m_model?.AnalysisPath);
                    if (dlg.ShowDialog(this) == DialogResult.OK) txtFile.Text = dlg.FileName;
                }
            };
            btnOK.Click += (s, e) =>
            {
                if (ImportFile(txtFile.Text, DaysPerUnit[Math.Max(0, cbxTimeUnit.SelectedIndex)]))
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            };
        }

        /// <summary>
        /// Reads the file into a copy of the active series (m_current), times scaled to days by
        /// daysPerUnit. Returns false, after saying why, when the file cannot be read or holds no
        /// record.
        /// </summary>
        public bool ImportFile(string path, double daysPerUnit = 1.0)
        {
            if (m_source == null || string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                DialogService.Show("Select a file to read.", Text);
                return false;
            }

            int cols = m_source.ColCnt;
            var records = new SortedDictionary<double, double[]>();
            foreach (string line in File.ReadLines(path))
            {
                string[] items = line.Split(StringConstants.Separators, StringSplitOptions.RemoveEmptyEntries);
                if (items.Length < 2 || !double.TryParse(items[0], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out double time))
                    continue;
                var values = new double[cols];
                for (int j = 0; j < cols && j + 1 < items.Length; j++)
                    double.TryParse(items[j + 1], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out values[j]);
                records[time * daysPerUnit] = values;
            }
            if (records.Count == 0)
            {
                DialogService.Show("The file holds no record (a time and its values on a line).", Text);
                return false;
            }

            var source = m_source as ConcentrationDataSeries;
            int classes = source != null ? source.ClassCnt : 1;
            int cls = source != null ? Math.Max(0, Math.Min(classes - 1, classId)) : 0;
            var times = new SortedSet<double>(records.Keys);
            if (m_action == DataSeriesAction.Merge)
                for (int i = 0; i < m_source.RowCnt; i++) times.Add(m_source.Times[i]);

            var result = (DataSeries)m_source.Clone();
            result.RowCnt = times.Count;
            int row = 0;
            foreach (double t in times)
            {
                result.Times[row] = t;
                for (int c = 0; c < classes; c++)
                {
                    double[] values = c == cls && records.TryGetValue(t, out double[] read) ? read : SourceValues(t, c);
                    for (int j = 0; j < cols; j++)
                    {
                        float v = values != null ? (float)values[j] : 0f;
                        if (result is ConcentrationDataSeries con) con.Values[c, row, j] = v;
                        else result.Values[row, j] = v;
                    }
                }
                row++;
            }
            m_current = result;
            return true;
        }

        // The active series' values of class cls at time t: its record at t, else its values
        // interpolated (null outside its records).
        private double[] SourceValues(double t, int cls)
        {
            int i = m_source.RowCnt > 0 ? Array.IndexOf(m_source.Times, t, 0, m_source.RowCnt) : -1;
            if (i < 0) return m_source.RowCnt > 0 ? m_source.Interpolate(t, cls) : null;
            var con = m_source as ConcentrationDataSeries;
            return Enumerable.Range(0, m_source.ColCnt).Select(j => (double)(con != null ? con.Values[cls, i, j] : m_source.Values[i, j])).ToArray();
        }
    }
}
