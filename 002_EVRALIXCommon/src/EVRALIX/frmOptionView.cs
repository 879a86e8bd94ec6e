using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX
{
    public partial class frmOptionView : Form
    {
        private EVRALIX.Common.Generic_Options m_GenOpts;
        private Form parent;
        /// <summary>
        /// m_list, m_rowidx and m_SelectedIdx are parallel: entry j gives the items, the grid row
        /// and the selected item index of one drop-down.
        /// </summary>
        List<List<string>> m_list;

        private ComboBox cbm;
        public int[] SelectedIdx;
        private DataGridViewCell currentCell;
        /// <summary>
        /// Read in Load, so set it before the dialog is shown. True hides the column headers and
        /// the grid border.
        /// </summary>
        public bool DataGridNoHeader;
        private int[] m_rowidx;
        private int[] m_SelectedIdx;
        /// <summary>
        /// When true, clicking the value column opens a folder picker.
        /// </summary>
        private bool m_ModelBrowser;



        /// <summary>
        /// Event raised when validation of options and data is requested.
        /// </summary>
        /// <remarks>
        /// Subscribers should handle this event to determine the validity of the options before an action is performed, setting <see cref="ValidateDataEventArgs.Result"/> accordingly to allow or prevent forward action.
        /// </remarks>
        public event EventHandler<ValidateDataEventArgs> ValidateData;

        /// <summary>
        /// Constructs a new options dialog instance with optional parent form and model browser mode.
        /// </summary>
        /// <remarks>
        /// Initializes the dialog using global options and configures it for model browser mode if specified. The <paramref name="frm"/> parameter can be provided to establish a parent window relationship.
        /// </remarks>
        public frmOptionView(Form frm = null, bool modelBrowser = false)
        {
            InitializeComponent();
            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);
            // EE_General.GenOpts must be assigned before this constructor runs, or Load fails and
            // shows its message.
            m_GenOpts = EE_General.GenOpts;
            this.parent = frm;
            m_ModelBrowser = modelBrowser;
        }

        /// <summary>
        /// Initializes a new instance of the options dialog with specified general options.
        /// </summary>
        /// <param name="GenOpts">General options used to populate and configure the dialog's settings.</param>
        /// <param name="frm">Optional parent form for dialog lifetime and positioning.</param>
        public frmOptionView(EVRALIX.Common.Generic_Options GenOpts, Form frm = null)
        {
            InitializeComponent();
            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);
            m_GenOpts = GenOpts;
            this.parent = frm;
        }

        /// <summary>
        /// Initializes a new instance of the frmOptionView class with specified general options and select list settings.
        /// </summary>
        /// <param name="GenOpts">General options used to populate the dialog.</param>
        /// <param name="list">List of strings for single-select combobox options.</param>
        /// <param name="rowidx">Row index for the select combobox options (default 0).</param>
        /// <param name="SelectedIdx">Selected index for the select combobox options (default 0).</param>
        public frmOptionView(EVRALIX.Common.Generic_Options GenOpts, List<string> list, int rowidx = 0, int SelectedIdx = 0)
        {
            InitializeComponent();
            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);
            m_GenOpts = GenOpts;
            m_list = new List<List<string>> { list };
            m_rowidx = new int[] { rowidx };
            m_SelectedIdx = new int[] { SelectedIdx };
        }

        /// <summary>
        /// Initializes a new instance with options and multi-selection comboboxes.
        /// </summary>
        /// <remarks>
        /// Applies the dialog icon and sets up combobox rows using the provided lists, row indices, and selected indices.
        /// </remarks>
        public frmOptionView(EVRALIX.Common.Generic_Options GenOpts, List<List<string>> listcbx, int[] rowidxs, int[] SelectedIdxs)
        {
            InitializeComponent();
            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);
            m_GenOpts = GenOpts;
            m_list = listcbx;
            m_rowidx = rowidxs;
            // Each m_SelectedIdx[j] must be a valid index into m_list[j].
            m_SelectedIdx = SelectedIdxs;
        }


        private void ResizeDataGridView()
        {
            int w = 0;
            gridOptions.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;

            foreach (DataGridViewColumn column in gridOptions.Columns)
            {
                // Adds 2 per column for cell borders. Height is capped at 500 below.
                w += (column.Width + 2);
            }

            if (gridOptions.RowHeadersVisible)
            {
                gridOptions.Width = w + gridOptions.RowHeadersWidth - 1;
            }
            else
            {
                gridOptions.Width = w - 1;
            }

            gridOptions.Height = gridOptions.ColumnHeadersHeight + gridOptions.Rows.GetRowsHeight(DataGridViewElementStates.None) + 2;
            if (gridOptions.Height > 500)
            {
                gridOptions.Height = 500;
            }
        }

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

        private void cbm_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Posted rather than called, so it runs after the combo box finishes its own selection
            // change.
            this.BeginInvoke(new System.Windows.Forms.MethodInvoker(this.EndEdit));
        }

        private void EndEdit()
        {
        }

        private void frm_Option_General_Load(object sender, EventArgs e)
        {
            try
            {
                this.Text = m_GenOpts.Caption;

                // Column order matters: index 0 is the ID, 1 the Description and 2 the Value, and
                // all later indexes rely on it.
                System.Data.DataTable table = new System.Data.DataTable();
                table.Columns.Add("ID");
                table.Columns.Add("Description");
                table.Columns.Add("Value");

                gridOptions.ColumnHeadersVisible = !DataGridNoHeader;
                gridOptions.BorderStyle = DataGridNoHeader ? System.Windows.Forms.BorderStyle.None : System.Windows.Forms.BorderStyle.FixedSingle;
                
                gridOptions.ColumnHeadersDefaultCellStyle.Font = new Font(Control.DefaultFont, FontStyle.Bold);
                gridOptions.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;

                gridOptions.AutoResizeColumns();

                // One row per option. Prompt and Def must hold at least nOpts entries.
                for (int i = 0; i < m_GenOpts.nOpts; i++)
                {
                    table.Rows.Add("");
                    // Rebinding after each added row makes grid row i exist before its cells are
                    // replaced.
                    gridOptions.DataSource = table;
                    gridOptions.Columns[0].HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleRight;

                    gridOptions.Columns[0].ReadOnly = true;
                    gridOptions.Columns[1].ReadOnly = true;

                    gridOptions[0, i] = new System.Windows.Forms.DataGridViewTextBoxCell();
                    // Shown 1-based: row 0 shows "1".
                    gridOptions[0, i].Value = (i + 1).ToString();

                    gridOptions[1, i] = new System.Windows.Forms.DataGridViewTextBoxCell();
                    gridOptions[1, i].Value = m_GenOpts.Prompt[i];

                    // Read-only columns take the row-header colour so they look like labels.
                    gridOptions.Rows[i].Cells[0].Style.BackColor = gridOptions.RowHeadersDefaultCellStyle.BackColor;
                    gridOptions.Rows[i].Cells[1].Style.BackColor = gridOptions.RowHeadersDefaultCellStyle.BackColor;

                    gridOptions[2, i] = new DataGridViewTextBoxCell();

                    if (m_rowidx != null)
                    {
                        bool foundcbx = false;
                        // The first j that matches this row wins. A null or empty list is skipped,
                        // and the row then falls back to a checkbox or a number.
                        for (int j = 0; j < m_rowidx.Length; j++)
                        {
                            if (m_list[j] != null && m_list[j].Count > 0 && i == m_rowidx[j])
                            {
                                DataGridViewComboBoxCell cb1 = new DataGridViewComboBoxCell();
                                cb1.DataSource = m_list[j];

                                int maxwidth = 0;
                                int width = 0;

                                // Measures the widest item so the open list shows full text. The
                                // cell width itself is not changed.
                                System.Windows.Forms.Label lb = new System.Windows.Forms.Label();
                                foreach (string str in m_list[j])
                                {
                                    lb.Text = str.ToString();
                                    width = lb.PreferredWidth;
                                    if (width > maxwidth)
                                    {
                                        maxwidth = width;
                                    }
                                }

                                lb.Dispose();
                                cb1.DropDownWidth = maxwidth;

                                gridOptions[2, i] = cb1;                               
                                                               
                                // The value is the item at the selected index.
                                gridOptions[2, i].Value = m_list[j][m_SelectedIdx[j]];
                                foundcbx = true;
                                break;
                            }
                        }
                        if (!foundcbx)
                        {
                            // "true" or "false" in any case becomes a checkbox. bool.Parse accepts
                            // either case.
                            if (!string.IsNullOrEmpty(m_GenOpts.Def[i]) &&
                                (m_GenOpts.Def[i].ToLower() == "true" || m_GenOpts.Def[i].ToLower() == "false"))
                            {
                                // Handle as boolean using a checkbox
                                DataGridViewCheckBoxCell checkBoxCell = new DataGridViewCheckBoxCell();
                                checkBoxCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                                gridOptions[2, i] = checkBoxCell;
                                gridOptions[2, i].Value = bool.Parse(m_GenOpts.Def[i]);
                            }
                            else
                            {
                                // Handle as float
                                float parsedValue;
                                if (float.TryParse(m_GenOpts.Def[i], out parsedValue))
                                {
                                    gridOptions.Rows[i].Cells[2].Value = parsedValue;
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
                        if (!string.IsNullOrEmpty(m_GenOpts.Def[i]) &&
                            (m_GenOpts.Def[i].ToLower() == "true" || m_GenOpts.Def[i].ToLower() == "false"))
                        {
                            // Handle as boolean using a checkbox
                            DataGridViewCheckBoxCell checkBoxCell = new DataGridViewCheckBoxCell();
                            checkBoxCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                            gridOptions[2, i] = checkBoxCell;
                            gridOptions[2, i].Value = bool.Parse(m_GenOpts.Def[i]);
                        }
                        else
                        {
                            // Handle as float
                            float parsedValue;
                            // Numbers are stored as float, so "1.50" shows as 1.5. Non-numeric
                            // text such as a folder path is kept as it is.
                            if (float.TryParse(m_GenOpts.Def[i], out parsedValue))
                            {
                                gridOptions.Rows[i].Cells[2].Value = parsedValue;
                            }
                            else
                            {
                                gridOptions.Rows[i].Cells[2].Value = m_GenOpts.Def[i];
                            }
                        }
                    }

                    // Tooltips are optional. When present, the array needs nOpts entries, and a
                    // null entry means no tooltip.
                    if (m_GenOpts.DefToolTips != null)
                    {
                        if (m_GenOpts.DefToolTips[i] != null)
                        {
                            gridOptions.Rows[i].Cells[2].ToolTipText = m_GenOpts.DefToolTips[i];
                        }
                    }
                }
                // Sizing runs after all rows exist so the height counts every row.
                UpdateSize();
            }
            catch (Exception ex) { DialogService.Show(ex.Message); }
        }

        /// <summary>
        /// Adjusts the form and data grid dimensions to fit all column widths and row heights.
        /// </summary>
        private void UpdateSize()
        {
            int gridWidth = 0;
            int gridHeight = 0;
            int dialogWidth = 0;

            gridOptions.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            foreach (DataGridViewColumn column in gridOptions.Columns)
            {
                // Compute width of table cell border (2) and the panel1 border (1).
                gridWidth += (column.Width + 3); // Unknown why, but +3 gives best results.
            }

            // Let the last column AutoSizeMode be Fill. Otherwise, if the program is running on 2k/XP, the table's size will be about 1 pixel small than expected size.
            if (gridOptions.ColumnCount > 0)
            {
                gridOptions.Columns[gridOptions.ColumnCount - 1].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            }

            if (gridOptions.RowHeadersVisible)
            {
                gridWidth = gridWidth + gridOptions.RowHeadersWidth - 1;
            }
            else
            {
                gridWidth -= 1;
            }

            DataGridViewRow FirstRow = null;
            if (gridOptions.RowCount > 0)
            {
                FirstRow = gridOptions.Rows[0];
            }

            // Header height plus all rows plus 3 for the borders.
            gridHeight = gridOptions.ColumnHeadersHeight + gridOptions.Rows.GetRowsHeight(DataGridViewElementStates.None) + 3;

            gridOptions.ScrollBars = System.Windows.Forms.ScrollBars.Both;

            // Add the left and top margin and extra space for vertical scroll bar. (Only happen on 2000/XP when "Show Windows while dragging" property is turned on).
            dialogWidth = gridWidth + (gridOptions.Location.X) * 2 + 30;

            // Keeps the dialog at least wide enough for the OK and Cancel panel plus a 20-pixel
            // margin.
            dialogWidth = dialogWidth < panel3.Width + 20 ? panel3.Width + 20 : dialogWidth;

            // Disable sorting.
            gridOptions.Columns.Cast<DataGridViewColumn>().ToList().ForEach(f => { f.SortMode = DataGridViewColumnSortMode.NotSortable; });

            // ColumnHeaderSelect throws while any column is sortable, so sorting is turned off
            // first.
            gridOptions.SelectionMode = DataGridViewSelectionMode.ColumnHeaderSelect;

            // Compute width of title
            int titleWidth = TextRenderer.MeasureText(this.Text, SystemFonts.CaptionFont).Width + 80;

            // Unknown why, but we should add 80 pixels. Otherwise at 149, 150 DPI (Windows XP only) and 192 DPI (3840x2160 under Windows 7), the result title is a little bit wide.
            dialogWidth = Math.Max(dialogWidth, titleWidth);

            // Height of the title bar and frame, added so the client area still fits the grid.
            int dialogGap = this.Height - this.ClientRectangle.Height;

            this.Width = dialogWidth;
            // For example, 9 + gridHeight + gap + 38 for the button panel, plus 12 below.
            this.Height = gridOptions.Location.Y + gridHeight + dialogGap + panel1.Height;
            this.Height += 12;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < m_GenOpts.nOpts; i++)
            {
                // Def is overwritten as text before validation and keeps these values even if
                // validation then fails. A checkbox writes "True" or "False", which loads back as
                // a checkbox.
                m_GenOpts.Def[i] = gridOptions.Rows[i].Cells[2].Value.ToString();
            }

            // With no subscriber, the button's own DialogResult of OK closes the dialog.
            if (ValidateData != null)
            {
                // The grid and the error provider are passed so the handler can mark the bad
                // cells.
                ValidateDataEventArgs val_data = new ValidateDataEventArgs(m_GenOpts, gridOptions, errorProviderOV);
                ValidateData(sender, val_data);
                if (val_data.Result)
                {
                    this.DialogResult = DialogResult.OK;
                }
                else
                {
                    // None keeps the dialog open. Result defaults to false, so a subscriber must
                    // set it to true to close.
                    this.DialogResult = DialogResult.None;
                }
            }
        }

        private void gridOptions_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
        }

        private void gridOptions_CellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            if (e.ColumnIndex < 0 || e.RowIndex < 0)
                return;

            Control ctl = gridOptions.EditingControl;
        }

        private void gridOptions_KeyDown(object sender, KeyEventArgs e)
        {
            Common.SystemHelpers.DataGrid.dgvData_KeyDown(sender, e, this.gridOptions, null);
        }

        private void frmOptionView_HelpButtonClicked(object sender, System.ComponentModel.CancelEventArgs e)
        {
            CommonLib.ShowHelp(this);
        }

        private void frmOptionView_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            Control ctl = (Control)sender;
            CommonLib.ShowHelp(this);
            // Marks F1 as handled so the request does not also reach the parent.
            hlpevent.Handled = true;
        }

        private void gridOptions_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // EditMode is EditProgrammatically, so a click starts the edit here, and a drop-down
            // opens at once.
            gridOptions.BeginEdit(false); 
            DataGridViewComboBoxEditingControl cb = gridOptions.EditingControl as DataGridViewComboBoxEditingControl;

            if (cb != null)
            {
                cb.DroppedDown = true;
            }
        }

        private void gridOptions_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (!m_ModelBrowser) { return; }

            if (e.ColumnIndex == 2 && e.RowIndex >= 0)
            {
                FolderBrowserDialog dlg = new FolderBrowserDialog();

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // Only a folder holding one of the model files is accepted. Otherwise the
                    // value stays unchanged.
                    if (IsModelPath(dlg.SelectedPath))
                    {
                        // Def is written at once, so it keeps the chosen folder even if the dialog
                        // is later cancelled.
                        m_GenOpts.Def[e.RowIndex] = dlg.SelectedPath;
                        gridOptions[2, e.RowIndex].Value = dlg.SelectedPath;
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
        /// Determines whether the specified directory contains an EFDC model file.
        /// </summary>
        /// <param name="path">The directory path to check for an EFDC model file; accepts relative paths.</param>
        /// <remarks>
        /// Checks for both "efdcplus.jnp" and "efdc.inp" within the given directory.
        /// </remarks>
        private bool IsModelPath(string path)
            => System.IO.File.Exists(System.IO.Path.Combine(path, "efdcplus.jnp")) || System.IO.File.Exists(System.IO.Path.Combine(path, "efdc.inp"));
    }

}
