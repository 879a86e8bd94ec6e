/*
 * Shows each option of a Generic_Options object as a grid row holding its number, its prompt and
 * an editable value, then writes the values back into its Def array when OK is pressed. The load
 * handler builds the rows and chooses a value cell for each one. A row gets a combo box when its
 * index matches an entry of m_rowidx that has a non-empty list, a check box when its default is
 * "true" or "false", and otherwise a text cell holding a float or the raw string. UpdateSize then
 * fits the form around the grid. On OK, Def is updated before ValidateData subscribers decide
 * whether the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using System.Windows.Forms;
using System.Drawing;

namespace EVRALIX
{
    public partial class frmOptionView : Form
    {
        /// <summary>
        /// The options being edited. btnOK_Click and the folder picker write into its Def array in
        /// place, so the caller sees the edits through the same object.
        /// </summary>
        private Generic_Options m_GenOpts;
        private Form parent;
        /// <summary>
        /// One item list per combo-box row, kept index-aligned with m_rowidx and m_SelectedIdx.
        /// </summary>
        private List<List<string>> m_list;
        ComboBox cbm;
        private DataGridViewCell currentCell;
        public int[] SelectedIdx;

        /// <summary>
        /// Read only by the load handler, so it has to be set before the form is shown. It hides
        /// the column headers and the grid border.
        /// </summary>
        public bool DataGridNoHeader;

        private int[] m_rowidx;
        private int[] m_SelectedIdx;

        /// <summary>
        /// Set only by the first constructor. It turns value-cell clicks into a folder picker.
        /// </summary>
        private bool m_ModelBrowser;

        /// <summary>
        /// Raised by OK after Def has been updated. The handler's args.Result decides between
        /// closing the form and keeping it open. With no subscriber, the OK button's own
        /// DialogResult closes the form.
        /// </summary>
        public event EventHandler<ValidateDataEventArgs> ValidateData;

        /// <summary>
        /// Edits the shared EE_General.GenOpts. m_rowidx stays null, so no row gets a combo box.
        /// </summary>
        public frmOptionView(Form frm = null, bool modelBrowser = false)
        {
            InitializeComponent();
            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            m_GenOpts = EE_General.GenOpts;
            parent = frm;
            m_ModelBrowser = modelBrowser;
        }

        public frmOptionView(Generic_Options GenOpts, Form frm = null)
        {
            InitializeComponent();
            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            m_GenOpts = GenOpts;
            parent = frm;
        }

        /// <summary>
        /// Wraps a single list into one-element arrays so that row rowidx gets a combo box starting
        /// at item SelectedIdx.
        /// </summary>
        public frmOptionView(Generic_Options GenOpts, List<string> list, int rowidx = 0, int SelectedIdx = 0)
        {
            InitializeComponent();
            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            m_GenOpts = GenOpts;
            m_list = new List<List<string>> { list };
            m_rowidx = new int[] { rowidx };
            m_SelectedIdx = new int[] { SelectedIdx };
        }

        /// <summary>
        /// m_list and m_SelectedIdx need at least as many entries as rowidxs, and each selected
        /// index must fall inside its list.
        /// </summary>
        public frmOptionView(Generic_Options GenOpts, List<List<string>> listcbx, int[] rowidxs, int[] SelectedIdxs)
        {
            InitializeComponent();
            Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);
            m_GenOpts = GenOpts;

            m_list = listcbx;
            m_rowidx = rowidxs;
            m_SelectedIdx = SelectedIdxs;
        }

        /// <summary>
        /// Sums column widths plus 2 pixels each for the grid width and caps the grid height at 500
        /// pixels.
        /// </summary>
        private void ResizeDataGridView()
        {
            int sum = 0;
            gridOptions.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;

            foreach (DataGridViewColumn col in gridOptions.Columns)
            {
                sum = sum + col.Width + 2;
            }

            if (gridOptions.RowHeadersVisible == true)
            {
                gridOptions.Width = sum + gridOptions.RowHeadersWidth - 1;
            }
            else
            {
                gridOptions.Width = sum - 1;
            }

            gridOptions.Height = gridOptions.ColumnHeadersHeight + gridOptions.Rows.GetRowsHeight(DataGridViewElementStates.None) + 2;
            if (gridOptions.Height > 500)
            {
                gridOptions.Height = 500;
            }
        }

        /// <summary>
        /// Keeps the combo editor and the cell being edited, so a selection change can be acted on.
        /// </summary>
        private void gridOptions_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (e.Control is ComboBox)
            {
                cbm = (ComboBox)e.Control;
                if (cbm != null)
                {
                    cbm.SelectedIndexChanged += new EventHandler(cbm_SelectedIndexChanged);
                }
            }
            currentCell = gridOptions.CurrentCell;
        }

        /// <summary>
        /// BeginInvoke queues EndEdit on the message loop, so it runs after the combo box finishes
        /// its own selection-change handling.
        /// </summary>
        private void cbm_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.BeginInvoke(new MethodInvoker(EndEdit));
        }

        private void EndEdit()
        {

        }

        private void frm_Option_General_Load(object sender, EventArgs e)
        {
            try
            {
                this.Text = m_GenOpts.Caption;
                DataTable dt = new DataTable();
                dt.Columns.Add("ID");
                dt.Columns.Add("Description");
                dt.Columns.Add("Value");

                gridOptions.ColumnHeadersVisible = !DataGridNoHeader;
                gridOptions.BorderStyle = (DataGridNoHeader) ? BorderStyle.None : BorderStyle.FixedSingle;
                gridOptions.ColumnHeadersDefaultCellStyle.Font = new Font(Control.DefaultFont, FontStyle.Bold);
                gridOptions.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
                gridOptions.AutoResizeColumns();

                // DataSource is reassigned after each added row, so the new row exists in the grid
                // before its cells are replaced below.
                for (int i = 0; i < m_GenOpts.nOpts; i++)
                {
                    dt.Rows.Add("");
                    gridOptions.DataSource = dt;
                    gridOptions.Columns[0].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;

                    gridOptions.Columns[0].ReadOnly = true;
                    gridOptions.Columns[1].ReadOnly = true;

                    this.gridOptions[0, i] = new DataGridViewTextBoxCell();
                    gridOptions[0, i].Value = (i + 1).ToString();

                    this.gridOptions[1, i] = new DataGridViewTextBoxCell();
                    gridOptions[1, i].Value = m_GenOpts.Prompt[i];

                    // The number and prompt cells are read-only and take the row-header colour, so
                    // only the value column looks editable.
                    gridOptions.Rows[i].Cells[0].Style.BackColor = gridOptions.RowHeadersDefaultCellStyle.BackColor;
                    gridOptions.Rows[i].Cells[1].Style.BackColor = gridOptions.RowHeadersDefaultCellStyle.BackColor;

                    this.gridOptions[2, i] = new DataGridViewTextBoxCell();
                    // m_rowidx is non-null only when one of the list constructors was used.
                    if (m_rowidx != null)
                    {
                        bool bNotFound = false;
                        for (int j = 0; j < m_rowidx.Length; j++)
                        {
                            // The first matching j wins. A null or empty list is skipped, and the
                            // row then falls through to the default-value handling.
                            if (m_list[j] != null && m_list[j].Count > 0 && i == m_rowidx[j])
                            {

                                DataGridViewComboBoxCell dbm = new DataGridViewComboBoxCell();

                                dbm.DataSource = m_list[j];

                                // Measures each item with a throwaway Label and uses the widest
                                // PreferredWidth as the drop-down width.
                                int width = 0;
                                int widthtemp = 0;
                                Label lbl = new Label();
                                foreach (string item in m_list[j])
                                {
                                    lbl.Text = item.ToString();
                                    widthtemp = lbl.PreferredWidth;
                                    if (widthtemp > width)
                                    {
                                        width = widthtemp;
                                    }
                                }

                                lbl.Dispose();
                                dbm.DropDownWidth = width;
                                this.gridOptions[2, i] = dbm;
                                // An m_SelectedIdx entry outside its list throws here, and the
                                // catch below reports it.
                                gridOptions[2, i].Value = m_list[j][m_SelectedIdx[j]];
                                bNotFound = true;
                                break;
                            }
                        }

                        if (!bNotFound)
                        {
                            // The comparison ignores case, and bool.Parse also accepts any casing,
                            // so "TRUE" becomes a checked box.
                            if (!string.IsNullOrEmpty(m_GenOpts.Def[i]) && (m_GenOpts.Def[i].ToLower() == "true" || m_GenOpts.Def[i].ToLower() == "false"))
                            {
                                DataGridViewCheckBoxCell bcell = new DataGridViewCheckBoxCell();
                                bcell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                                this.gridOptions[2, i] = bcell;
                                gridOptions[2, i].Value = bool.Parse(m_GenOpts.Def[i]);
                            }
                            else
                            {
                                float number = 0;
                                // Defaults that parse as numbers are stored as float, so the cell
                                // holds a number and not the original string.
                                if (float.TryParse(m_GenOpts.Def[i], out number))
                                {
                                    gridOptions.Rows[i].Cells[2].Value = number;
                                }
                                else
                                {
                                    gridOptions.Rows[i].Cells[2].Value = m_GenOpts.Def[i];
                                }
                            }
                        }
                    }
                    else
                    {
                        if (!string.IsNullOrEmpty(m_GenOpts.Def[i]) && (m_GenOpts.Def[i].ToLower() == "true" || m_GenOpts.Def[i].ToLower() == "false"))
                        {
                            DataGridViewCheckBoxCell bcell = new DataGridViewCheckBoxCell();
                            bcell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                            this.gridOptions[2, i] = bcell;
                            gridOptions[2, i].Value = bool.Parse(m_GenOpts.Def[i]);
                        }
                        else
                        {
                            float number = 0;
                            if (float.TryParse(m_GenOpts.Def[i], out number))
                            {
                                gridOptions.Rows[i].Cells[2].Value = number;
                            }
                            else
                            {
                                gridOptions.Rows[i].Cells[2].Value = m_GenOpts.Def[i];
                            }
                        }
                    }

                    // DefToolTips is optional, but when present it needs at least nOpts entries.
                    if (m_GenOpts.DefToolTips != null && m_GenOpts.DefToolTips[i] != null)
                    {
                        gridOptions.Rows[i].Cells[2].ToolTipText = m_GenOpts.DefToolTips[i];
                    }
                }
                UpdateSize();
            }
            catch (Exception ex)
            {
                // Any failure while building the rows is shown as a message box. Rows added before
                // the failure stay in the grid.
                DialogService.Show(ex.Message);
            }
        }

        /// <summary>
        /// Sizes the form to the grid. The width is the column widths plus 3 pixels each, minus 1,
        /// plus twice the grid's X offset plus 30, but never less than the button panel plus 20 or
        /// the caption text plus 80. For example, columns of 30, 200 and 80 give 318, and with X =
        /// 9 the width is 366.
        /// </summary>
        private void UpdateSize()
        {
            int sum = 0;
            int dataheight = 0;
            int w = 0;

            gridOptions.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;

            foreach (DataGridViewColumn col in gridOptions.Columns)
            {
                sum = sum + col.Width + 3;
            }

            if (gridOptions.ColumnCount > 0)
            {
                gridOptions.Columns[gridOptions.ColumnCount - 1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            }

            if (gridOptions.RowHeadersVisible == true)
            {
                sum = sum + gridOptions.RowHeadersWidth - 1;
            }
            else
            {
                sum = sum - 1;
            }

            // When nOpts is zero this throws, and the load handler's catch reports the error.
            DataGridViewRow row = gridOptions.Rows[0];
            dataheight = gridOptions.ColumnHeadersHeight + gridOptions.Rows.GetRowsHeight(DataGridViewElementStates.None) + 3;

            gridOptions.ScrollBars = ScrollBars.Horizontal;

            w = sum + this.gridOptions.Location.X * 2 + 30;
            w = (w < panel3.Width + 20) ? panel3.Width + 20 : w;

            this.gridOptions.Columns.Cast<DataGridViewColumn>().ToList().ForEach(f => f.SortMode = DataGridViewColumnSortMode.NotSortable);
            gridOptions.SelectionMode = DataGridViewSelectionMode.CellSelect;
            int widthtitleCell = TextRenderer.MeasureText(Text, SystemFonts.CaptionFont).Width + 80;
            w = Math.Max(w, widthtitleCell);
            // Non-client height, such as the title bar and borders, so the client area fits the
            // grid and the button panel.
            int yOffset = this.Height - this.ClientRectangle.Height;
            this.Width = w;
            this.Height = this.gridOptions.Location.Y + dataheight + yOffset + this.panel1.Height;
            this.Height += 12;
        }

        /// <summary>
        /// Cell values become strings through ToString, so check boxes store "True" or "False" and
        /// floats use the current culture. Def is updated before validation, so even a rejected
        /// attempt leaves the edited values in m_GenOpts.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < m_GenOpts.nOpts; i++)
            {
                m_GenOpts.Def[i] = gridOptions.Rows[i].Cells[2].Value.ToString();
            }

            if (this.ValidateData != null)
            {
                ValidateDataEventArgs args = new ValidateDataEventArgs(m_GenOpts, gridOptions, errorProviderOV);

                this.ValidateData(sender, args);
                if (args.Result)
                {
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    // The button's DialogResult is OK, so resetting it to None keeps the form open
                    // after a failed validation.
                    DialogResult = DialogResult.None;
                }
            }
        }

        private void gridOptions_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
        }

        private void gridOptions_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.RowIndex < 0) return;

            DataGridView dgv = gridOptions;

            Control editingControl = dgv.EditingControl;
        }

        /// <summary>
        /// Passes key handling to the shared grid helper.
        /// </summary>
        private void gridOptions_KeyDown(object sender, KeyEventArgs e)
        {
            EVRALIX.Common.SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, this.gridOptions);
        }

        private void frmOptionView_HelpButtonClicked(object sender, CancelEventArgs e)
        {
            CommonLib.ShowHelp(this);
        }

        private void frmOptionView_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            var ctrl = (Control)sender;
            CommonLib.ShowHelp(this);
            // Marking the event handled stops the help request from bubbling up to the parent
            // controls.
            hlpevent.Handled = true;
        }

        /// <summary>
        /// Starts editing on the first click and drops a combo box open at once, so one click shows
        /// the list.
        /// </summary>
        private void gridOptions_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            gridOptions.BeginEdit(false);
            DataGridViewComboBoxEditingControl comboBox = gridOptions.EditingControl as DataGridViewComboBoxEditingControl;
            if (comboBox != null)
            {
                comboBox.DroppedDown = true;
            }
        }

        private void gridOptions_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (!m_ModelBrowser)
                return;

            // Only the value column of data rows reacts. A negative RowIndex would be the header.
            if (e.ColumnIndex == 2 && e.RowIndex >= 0)
            {
                FolderBrowserDialog FolderBrowserDialog1 = new FolderBrowserDialog();
                           
                if (FolderBrowserDialog1.ShowDialog() == DialogResult.OK)
                {
                    if (IsModelPath(FolderBrowserDialog1.SelectedPath))
                    {
                        // Def and the cell are both updated, and RefreshEdit redraws any open
                        // editor with the new path.
                        m_GenOpts.Def[e.RowIndex] = FolderBrowserDialog1.SelectedPath;
                        gridOptions[2, e.RowIndex].Value = FolderBrowserDialog1.SelectedPath;
                        gridOptions.RefreshEdit();
                    }
                    else
                    {
                        DialogService.Show("Invalid model path.");
                    }
                }
            }
        }

        /// <summary>
        /// Checks only the top level of the folder for a file named EFDC.INP, ignoring case.
        /// </summary>
        private bool IsModelPath(string path)
        {
            bool bFlag = false;
            string[] files = Directory.GetFiles(path).Select(file => Path.GetFileName(file)).ToArray();
            foreach (string f in files)
            {
                if (f.ToUpper() == "EFDC.INP")
                {
                    bFlag = true;
                    break;
                }
            }
            return bFlag;
        }
    }

}
