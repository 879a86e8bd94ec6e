/*
 * Shows a model's restart flags and nine rows of per-parameter option switches in two text boxes
 * and a grid, then writes the edits back into that same model when OK is clicked. SetControls must
 * run before OK or the Ctrl+U reload is used, since it is the only place that sets m_model. Row i
 * of the grid always matches index i of every option array, and grid columns 1 to 10 map in order
 * to ISTRAN, ISTOPT, ISCDCA, ISADAC, ISFCT, ISPLIT, ISADAH, ISADAV, ISCI and ISCO. Ctrl+U reloads
 * the grid from the model, Ctrl+F highlights matching cells and Ctrl+H replaces them.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using EVRALIX.EFDC;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EE
{
    public partial class frmEFDCInputOptions : frmBase
    {
        /// <summary>
        /// The model being edited. It stays null with the parameterless constructor until
        /// SetControls is called, and both the OK handler and the Ctrl+U reload read it.
        /// </summary>
        private Model m_model;

        public frmEFDCInputOptions()
        {
            InitializeComponent();
            this.Icon = System.Drawing.Icon.ExtractAssociatedIcon(Application.ExecutablePath);
        }
        public frmEFDCInputOptions(Model model) : this()
        {
            SetControls(model);
        }
        /// <summary>
        /// Row labels. Their order fixes which array index each grid row reads and writes, so
        /// reordering them relabels rows without moving any data.
        /// </summary>
        string[] sParameters = new string[9] { "Turbulence", "Salinity", "Temp", "Dye", "Shell Fish", "Chemical Fate and Transport", "Cohesives", "Non-Cohesives", "Water Quality" };


        public void SetControls(Model model)
        {
            m_model = model;

            tbxInput.Text = model.Restart.ISRESTI.ToString();
            tbxOutput.Text = model.Restart.ISRESTO.ToString();

            // The row count is fixed at 9, so every option array on the model and on Restart must
            // hold at least 9 entries. Cells receive the raw integers rather than strings.
            gridOptions.RowCount = 9;
            for (int i = 0; i < 9; i++)
            {
                gridOptions.Rows[i].Cells[0].Value = sParameters[i];
                gridOptions.Rows[i].Cells[1].Value = model.ISTRAN[i];

                gridOptions.Rows[i].Cells[2].Value = model.ISTOPT[i];
                gridOptions.Rows[i].Cells[3].Value = model.ISCDCA[i];
                gridOptions.Rows[i].Cells[4].Value = model.ISADAC[i];
                gridOptions.Rows[i].Cells[5].Value = model.ISFCT[i];
                gridOptions.Rows[i].Cells[6].Value = model.ISPLIT[i];
                gridOptions.Rows[i].Cells[7].Value = model.ISADAH[i];
                gridOptions.Rows[i].Cells[8].Value = model.ISADAV[i];
                gridOptions.Rows[i].Cells[9].Value = model.Restart.ISCI[i];
                gridOptions.Rows[i].Cells[10].Value = model.Restart.ISCO[i];
            }
        }
        public void GetControls(Model model)
        {
            // Each ParseInt call gets the field's current value as its second argument.
            model.Restart.ISRESTI = tbxInput.Text.ParseInt(model.Restart.ISRESTI);
            model.Restart.ISRESTO = tbxOutput.Text.ParseInt(model.Restart.ISRESTO);

            for (int i = 0; i < 9; i++)
            {
                // An empty cell is read as "0". Any positive number is stored as 1 and anything
                // else as 0, so "3" becomes 1 and "-2" becomes 0.
                model.ISTRAN[i] = (gridOptions.Rows[i].Cells[1].Value?.ToString() ?? "0").ParseInt(model.ISTRAN[i]) > 0 ? 1 : 0;

                // Unlike the other columns, ISTOPT keeps a positive value as entered, so "2" stays
                // 2, while "0" or "-1" become 0. The cell text is parsed twice to do this.
                model.ISTOPT[i] = (gridOptions.Rows[i].Cells[2].Value?.ToString() ?? "0").ParseInt(model.ISTOPT[i]) > 0 ? (gridOptions.Rows[i].Cells[2].Value?.ToString() ?? "0").ParseInt(model.ISTOPT[i]) : 0;

                model.ISCDCA[i] = (gridOptions.Rows[i].Cells[3].Value?.ToString() ?? "0").ParseInt(model.ISCDCA[i])>0?1:0;
                model.ISADAC[i] = (gridOptions.Rows[i].Cells[4].Value?.ToString() ?? "0").ParseInt(model.ISADAC[i]) > 0 ? 1 : 0;
                model.ISFCT[i] = (gridOptions.Rows[i].Cells[5].Value?.ToString() ?? "0").ParseInt(model.ISFCT[i]) > 0 ? 1 : 0;
                model.ISPLIT[i] = (gridOptions.Rows[i].Cells[6].Value?.ToString() ?? "0").ParseInt(model.ISPLIT[i]) > 0 ? 1 : 0;
                model.ISADAH[i] = (gridOptions.Rows[i].Cells[7].Value?.ToString() ?? "0").ParseInt(model.ISADAH[i]) > 0 ? 1 : 0;
                model.ISADAV[i] = (gridOptions.Rows[i].Cells[8].Value?.ToString() ?? "0").ParseInt(model.ISADAV[i]) > 0 ? 1 : 0;
                model.Restart.ISCI[i] = (gridOptions.Rows[i].Cells[9].Value?.ToString() ?? "0").ParseInt(model.Restart.ISCI[i]) > 0 ? 1 : 0;
                model.Restart.ISCO[i] = (gridOptions.Rows[i].Cells[10].Value?.ToString() ?? "0").ParseInt(model.Restart.ISCO[i]) > 0 ? 1 : 0;
            }
        }
        private void gridOptions_KeyUp(object sender, KeyEventArgs e)
        {
            // The three shortcuts are checked one after another, and each needs the Control key
            // held.
            if (e.Control == true && e.KeyCode == Keys.U)
            {
                if (DialogService.Show("Are you sure you want to undo/reset to the last update?", EE_Config.ApplicationName(), MessageBoxButtons.YesNo, MessageBoxIcon.Question).Equals(DialogResult.Yes))
                {
                    // The grid is reset from the values currently in m_model. Those are the values
                    // from SetControls, or from the last OK if the model has been written since.
                    for (int i = 0; i < gridOptions.Rows.Count; i++)
                    {
                        gridOptions.Rows[i].Cells[0].Value = sParameters[i];
                        gridOptions.Rows[i].Cells[1].Value = m_model.ISTRAN[i];

                        gridOptions.Rows[i].Cells[2].Value = m_model.ISTOPT[i];
                        gridOptions.Rows[i].Cells[3].Value = m_model.ISCDCA[i];
                        gridOptions.Rows[i].Cells[4].Value = m_model.ISADAC[i];
                        gridOptions.Rows[i].Cells[5].Value = m_model.ISFCT[i];
                        gridOptions.Rows[i].Cells[6].Value = m_model.ISPLIT[i];
                        gridOptions.Rows[i].Cells[7].Value = m_model.ISADAH[i];
                        gridOptions.Rows[i].Cells[8].Value = m_model.ISADAV[i];

                        gridOptions.Rows[i].Cells[9].Value = m_model.Restart.ISCI[i];
                        gridOptions.Rows[i].Cells[10].Value = m_model.Restart.ISCO[i];
                    }
                }
            }
            if (e.Control == true && e.KeyCode == Keys.F)
            {
                frmDataSearch frmSearch = new frmDataSearch();
                bool f = false;
                Utilities.SetControlCenter(this, frmSearch);
                if (frmSearch.ShowDialog(this) == DialogResult.OK)
                {
                    // If the search text is not a number, TryParse leaves nData at 0.
                    double nData = 0.0;
                    double.TryParse(frmSearch.strFind, out nData);

                    for (int i = 0; i < gridOptions.Rows.Count; i++)
                    {
                        for (int j = 0; j < gridOptions.ColumnCount; j++)
                        {
                            if (gridOptions.Rows[i].Cells[j].Value != null)
                            {
                                double nData1 = 0.0;
                                // A cell that does not parse, such as a label in column 0, also
                                // yields 0. A search for "0" therefore highlights both the label
                                // and the first zero in the row.
                                double.TryParse(gridOptions.Rows[i].Cells[j].Value.ToString(), out nData1);
                                if (nData1 == nData)
                                {
                                    f = true;

                                    gridOptions.Rows[i].Cells[j].Style.BackColor = Color.Black;
                                    gridOptions.Rows[i].Cells[j].Style.ForeColor = Color.White;
                                    // Only the first match in each row is highlighted, and the
                                    // search carries on with the next row. Highlights from earlier
                                    // searches are never cleared.
                                    break;
                                }
                            }
                        }
                    }
                    if (f == false)
                    {
                        DialogService.Show("String not found", EE_Config.ApplicationName());
                    }
                }
            }
            if (e.Control == true && e.KeyCode == Keys.H)
            {
                frmDataSearch frmSearch = new frmDataSearch();
                Utilities.SetControlCenter(this, frmSearch);
                if (frmSearch.ShowDialog(this) == DialogResult.OK)
                {
                    double nData = 0.0;
                    double.TryParse(frmSearch.strFind, out nData);

                    for (int i = 0; i < gridOptions.Rows.Count; i++)
                    {
                        for (int j = 0; j < gridOptions.ColumnCount; j++)
                        {
                            if (gridOptions.Rows[i].Cells[j].Value != null)
                            {
                                double nData1 = 0.0;
                                bool bParsed = double.TryParse(gridOptions.Rows[i].Cells[j].Value.ToString(), out nData1);
                                // Replacement requires the cell to parse, so the label column is
                                // never overwritten.
                                if (bParsed && nData1 == nData)
                                {
                                    // The replacement is stored as a string. GetControls later
                                    // reads it back through ToString and ParseInt.
                                    gridOptions.Rows[i].Cells[j].Value = frmSearch.strReplace;
                                    if (frmSearch.replaceAll == false)
                                    {
                                        // This break only leaves the current row. Without
                                        // replace-all, the first match in every row is still
                                        // replaced.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        private void gridOptions_KeyDown(object sender, KeyEventArgs e)
        {
            DataGrid.dgvData_KeyDown(sender, e, gridOptions, null);
        }
        private void btnOK_Click(object sender, EventArgs e)
        {
            // The OK button's DialogResult closes the dialog once this handler has copied the grid
            // and text boxes into m_model.
            GetControls(m_model);
        }
    }
}
