/*
 * Collects console output into an in-memory log that can be filtered, searched, colour-coded and
 * counted. The constructor points Console output at a ListBoxWriter, and OnWriterItemAdded keeps
 * the full history in _allItems while trimming the list box to the current filter. ApplyFilter
 * rebuilds the visible list from that history whenever the filter mode or search text changes.
 * UpdateStatusBar recounts errors and warnings from _countResetIndex onward. Closing by the user
 * only hides the window, so the log persists until the application exits.
 */
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Visualization.Hosting.WinForms;
using Sentry;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace EVRALIX.EE
{
    //Form to show logs, log list messages and info, warning, error messages
    public class frmLogs : Form
    {
        /// <summary>
        /// Remembered location, saved whenever the window is hidden and restored on Load and
        /// ShowForm.
        /// </summary>
        public System.Drawing.Point Position;
        private EVRALIX.Common.ListBoxWriter writer;
        /// <summary>
        /// Index in _allItems where status-bar counting starts; ResetLog moves it to the end of the
        /// history, and the clear button sets it back to zero.
        /// </summary>
        private int _countResetIndex = 0;
        private LogFilterMode _filterMode = LogFilterMode.All;
        /// <summary>
        /// Full unfiltered history; the list box shows only the subset that passes MatchesFilter.
        /// </summary>
        private readonly List<EVRALIX.Common.ComboboxItem> _allItems = new();
        private string _searchText = string.Empty;

        // QA messages have no standard prefix; surface them as warnings in the UI.
        private const string QaPrefix = "QA:";

        private IContainer components;
        private ToolStrip toolStrip1;
        private ListBox listBox1;
        private ToolStripButton toolStripButton1;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripButton2;
        private ToolStripButton toolStripButton3;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripLabel toolStripLabelSearch;
        private ToolStripSpringTextBox toolStripTextBoxSearch;
        private ToolTip toolTip1;
        private StatusStrip statusStrip1;
        private ToolStripButton btnFilterAll;
        private ToolStripButton btnFilterErrors;
        private ToolStripButton btnFilterWarnings;
        private ToolStripSeparator toolStripStatusSep1;
        private ToolStripStatusLabel toolStripStatusVisible;

        private enum LogFilterMode
        {
            All = 0,
            ErrorsOnly = 1,
            WarningsOnly = 2,
        }

        //Count errors and warnings logged since the last model load
        public void GetError_Warning(out int ErrCnt, out int WarnCnt)
        {
            // Scans backward from the newest entry and stops at the most recent model-load line,
            // so only entries after it are counted. Example: for "Loading EFDC+ model in…",
            // "Warning: a", "Error b" and "QA: c", this gives ErrCnt 1 and WarnCnt 2.
            ErrCnt = 0;
            WarnCnt = 0;
            for (int i = _allItems.Count - 1; i >= 0; i--)
            {
                var text = _allItems[i].Text ?? string.Empty;
                if (text.Contains("Loading EFDC+ model in"))
                    break;
                // A line that contains both "Warning" and "Error" counts only as a warning,
                // because warnings are checked first.
                if (text.Contains("Warning") || text.StartsWith(QaPrefix))
                    WarnCnt++;
                else if (text.Contains("Error"))
                    ErrCnt++;
                // This line also contains "Warning", so the increment above is cancelled and its
                // net count is zero.
                if (text.Contains("Warning: Found bad SGZ layering cells."))
                    WarnCnt--;
            }
        }

        public frmLogs()
        {
            InitializeComponent();

            Icons.ApplyDialogIcon(this);
            Icons.Bind(this,
                (toolStripButton2, "copy"),
                (toolStripLabelSearch, "search"));
            Icons.Bind(this,
                (toolStripButton1, "remove", IconPalette.Destructive),
                (toolStripButton3, "delete", IconPalette.Destructive));

            // Console.SetOut routes every later Console.Write into this writer, whose callback
            // keeps _allItems and the filtered view in step.
            this.writer = new EVRALIX.Common.ListBoxWriter(this.listBox1);
            this.writer.OnItemAdded = OnWriterItemAdded;
            Console.SetOut(this.writer);
        }

        public void SetLogConsole()
        {
            // Reinstalls the writer as Console output, for example after other code has replaced
            // Console.Out.
            Console.SetOut(this.writer);
        }

        private void OnWriterItemAdded(EVRALIX.Common.ComboboxItem item)
        {
            // Caps the history at 32000 entries. Dropping the oldest entry shifts every index down
            // by one, so the reset index is decremented to keep it on the same entry.
            if (_allItems.Count >= 32000)
            {
                _allItems.RemoveAt(0);
                if (_countResetIndex > 0)
                    _countResetIndex--;
            }
            _allItems.Add(item);

            // Removing the last list-box entry assumes the writer has just appended this item
            // there. A non-matching item is therefore taken back out, so the list box keeps
            // showing only filtered entries.
            if (MatchesFilter(item))
            {
                // The ListBoxWriter already added the item to listBox1.Items; for the append-only
                // "All Logs" view that mirror is correct, so we do nothing else here.
            }
            else if (listBox1.Items.Count > 0)
            {
                listBox1.Items.RemoveAt(listBox1.Items.Count - 1);
            }

            UpdateStatusBar();
        }

        private bool MatchesFilter(EVRALIX.Common.ComboboxItem item)
        {
            // Trailing line breaks are stripped before the prefix tests and the search. The mode
            // test and the search test must both pass, and an empty search matches everything. The
            // search is a case-insensitive substring match.
            var text = (item.Text ?? string.Empty).TrimEnd('\r', '\n');
            if (_filterMode == LogFilterMode.ErrorsOnly && !IsError(text))
                return false;
            if (_filterMode == LogFilterMode.WarningsOnly && !IsWarning(text))
                return false;
            if (!string.IsNullOrEmpty(_searchText) && text.IndexOf(_searchText, StringComparison.OrdinalIgnoreCase) < 0)
                return false;
            return true;
        }

        private static bool IsError(string text)
            => (text.StartsWith("Error") && !text.StartsWith("Error list:")) || text.StartsWith("Failed");

        private static bool IsWarning(string text)
            => text.StartsWith("Warning") || text.StartsWith(QaPrefix);

        private void ApplyFilter()
        {
            // BeginUpdate and EndUpdate suppress repainting while the list is rebuilt. The finally
            // block guarantees EndUpdate runs even if a filter check throws.
            listBox1.BeginUpdate();
            try
            {
                listBox1.Items.Clear();
                foreach (var item in _allItems)
                {
                    if (MatchesFilter(item))
                        listBox1.Items.Add(item);
                }
                // Scrolls to the newest matching entry after the rebuild.
                if (listBox1.Items.Count > 0)
                    listBox1.TopIndex = listBox1.Items.Count - 1;
            }
            finally
            {
                listBox1.EndUpdate();
            }
            UpdateStatusBar();
        }

        private void UpdateStatusBar()
        {
            int errors = 0, warnings = 0;
            // Counts cover only entries from the reset index onward, regardless of the current
            // filter. An entry is counted as an error first and otherwise as a warning. The
            // Visible label shows the count after filtering instead.
            for (int i = _countResetIndex; i < _allItems.Count; i++)
            {
                var text = (_allItems[i].Text ?? string.Empty).TrimEnd('\r', '\n');
                if (IsError(text))
                    errors++;
                else if (IsWarning(text))
                    warnings++;
            }
            btnFilterErrors.Text = $"Errors ({errors})";
            btnFilterWarnings.Text = $"Warnings ({warnings})";
            toolStripStatusVisible.Text = $"Visible: {listBox1.Items.Count}";
        }

        private void SetFilterMode(LogFilterMode mode)
        {
            _filterMode = mode;
            // Exactly one of the three filter buttons ends up checked, mirroring the chosen mode.
            btnFilterAll.Checked = mode == LogFilterMode.All;
            btnFilterErrors.Checked = mode == LogFilterMode.ErrorsOnly;
            btnFilterWarnings.Checked = mode == LogFilterMode.WarningsOnly;
            ApplyFilter();
        }

        private void btnFilterAll_Click(object? sender, EventArgs e) => SetFilterMode(LogFilterMode.All);
        private void btnFilterErrors_Click(object? sender, EventArgs e) => SetFilterMode(LogFilterMode.ErrorsOnly);
        private void btnFilterWarnings_Click(object? sender, EventArgs e) => SetFilterMode(LogFilterMode.WarningsOnly);

        private void toolStripTextBoxSearch_TextChanged(object? sender, EventArgs e)
        {
            // Each keystroke rebuilds the whole visible list from the history.
            _searchText = toolStripTextBoxSearch.Text;
            ApplyFilter();
        }

        //this is the ListBox1 draw event that writes the time-stamped log text in a color chosen by message type
        private void listBox1_DrawItem(object? sender, DrawItemEventArgs e)
        {
            try
            {
                // Row height is the font height plus three pixels; listBox1_MeasureItem and
                // frmLogs_Load set the same value.
                listBox1.ItemHeight = e.Font.Height + 3;
                e.DrawBackground();
                int index = e.Index;
                // A negative index means there is no item to draw, so only the background is
                // painted.
                if (index < 0)
                    return;
                EVRALIX.Common.ComboboxItem comboboxItem = (EVRALIX.Common.ComboboxItem)listBox1.Items[index];
                var text = comboboxItem.Text;
                //Choose the color for the text based on the text
                Color color = System.Drawing.Color.Gray;
                // Summary lines are tested before the generic "Error" prefix. "Error list: 0
                // Errors, 0 Warnings" is blue, "Error list: 0 Errors, 2 Warnings" is orange, and
                // "Error list: 3 Errors…" falls through to red. Order matters: the first matching
                // branch wins.
                if (text.StartsWith("Error list: 0 Errors, 0 Warnings"))
                {
                    color = System.Drawing.Color.Blue;
                }
                else if (text.StartsWith("Error list: 0 Errors"))
                {
                    color = System.Drawing.Color.Orange;
                }
                else if (text.StartsWith("Error"))
                {
                    color = System.Drawing.Color.Red;
                }
                else if (text.StartsWith("Failed"))
                {
                    color = System.Drawing.Color.Red;
                }
                else if (IsWarning(text))
                {
                    color = System.Drawing.Color.Orange;
                }
                else if (text.Contains("EFDC"))
                {
                    color = System.Drawing.Color.Blue;
                }
                else if (text.Contains("HTBED2"))
                {
                    color = System.Drawing.Color.Orange;
                }
                else if (text.Contains("Done"))
                {
                    color = System.Drawing.Color.Green;
                }

                // Value must hold a DateTime, which is shown as HH:mm:ss before the text. If the
                // cast fails, the exception is sent to Sentry and the row shows only its
                // background.
                text = $"{(DateTime)comboboxItem.Value:HH:mm:ss} - " + comboboxItem.Text;
                e.Graphics.DrawString(text, this.Font, new System.Drawing.SolidBrush(color), new RectangleF(e.Bounds.X, e.Bounds.Y, e.Bounds.Width, listBox1.ItemHeight));

            }
            catch (Exception ex)
            {
                SentrySdk.CaptureException(ex);
            }
        }

        //close log form, just hide it
        private void frm_Logs_FormClosing(object? sender, FormClosingEventArgs e)
        {
            // Application exit and Windows shutdown are let through. Any other close, such as the
            // user clicking X, is cancelled and the window is hidden instead, keeping the form and
            // its history alive.
            if (e.CloseReason == CloseReason.ApplicationExitCall || e.CloseReason == CloseReason.WindowsShutDown)
                return;
            Position = this.Location;
            this.Visible = false;
            e.Cancel = true;
        }

        //Reset Log count index, when opening new model
        public void ResetLog()
        {
            // Later status-bar counts start after everything already logged. GetError_Warning does
            // not use this index; it finds the model-load marker in the text instead.
            _countResetIndex = _allItems.Count;
            UpdateStatusBar();
        }

        //clear log
        private void toolStripButton3_Click(object? sender, EventArgs e)
        {
            // Empties both the history and the visible list and resets counting. It also calls
            // LimitedLogger.DeleteLogFile.
            _allItems.Clear();
            listBox1.Items.Clear();
            _countResetIndex = 0;
            EVRALIX.Common.SystemHelpers.LimitedLogger.DeleteLogFile();
            UpdateStatusBar();
        }



        //write the work log file and open it in the configured text editor or notepad
        private void toolStripButton2_Click(object? sender, EventArgs e)
        {
            // Dumps the whole unfiltered history, one entry per CRLF-terminated line, regardless
            // of the current filter or search.
            string text = "";
            foreach (EVRALIX.Common.ComboboxItem comboboxItem in _allItems)
            {
                text = text + comboboxItem.Text + "\r\n";
            }
            string str = WorkLogFilePath;
            // Gives up silently if the log directory cannot be created.
            if (!EVRALIX.Common.CommonLib.CreateDirectory(Path.GetDirectoryName(str)))
                return;
            if (!File.Exists(str))
                File.Create(str).Close();
            // StreamWriter with only a path overwrites any existing file, so each click replaces
            // the previous dump.
            using (StreamWriter fo = new StreamWriter(str))
                fo.Write(text);
            if (File.Exists(str))
            {

                // A non-empty textEditorPath setting is launched with the quoted file path as its
                // argument; otherwise Notepad opens the file.
                string settingText = EVRALIX.Common.CommonLib.GetSetting("textEditorPath", string.Empty);
                if (settingText != string.Empty)
                {
                    Process.Start(settingText, "\"" + str + "\"");
                }
                else
                {
                    Process.Start("notepad.exe", str);
                }
            }
        }
                                 

        //Hide the the log form and window
        private void toolStripButton1_Click(object? sender, EventArgs e)
        {
            // Saves the location so ShowForm and Load can put the window back in the same place.
            Position = this.Location;
            this.Visible = false;
        }

        //Show form
        public void ShowForm()
        {
            this.Location = Position;
            this.Visible = true;
            Refresh();
        }

        /// <summary>
        /// Combines the application logs directory with the shared work-log file name; the open-log
        /// button writes to this path.
        /// </summary>
        internal static string WorkLogFilePath => Path.Combine(AppDataPaths.LogsDir, EVRALIX.Common.CommonLib.WorkLogFileName);

        //Write current form  Size and Position to Inifile
        public void WriteIniFile(StreamWriter fo, string Section)
        {
            // Writes the section header itself before the form's entry, unlike the IniFile
            // overload below.
            fo.WriteLine("[{0}]", Section);

            IniWriter.WriteControl(fo, "Form", this);
        }
        //Write current form  Size and Position to Inifile using IniFileReader/Writer extensions
        public void WriteIniFile(IniFile fi, string Section)
        {
            string winName = "Form";
            // Stores the form under the key "Form.CTL" in the given section; ReadIniFile reads the
            // same key back.
            fi.WriteControl(Section, winName + ".CTL", this);
        }

        public void ReadIniFile(IniFile fi, string Section)
        {
            string winName = "Form";
            fi.ReadControl(this, Section, winName + ".CTL", true, true);
        }

        private void frmLogs_Load(object? sender, EventArgs e)
        {
            // Restores the saved position, then sizes rows, toolbar icons and status counts for
            // the current font.
            this.Location = Position;
            listBox1.Refresh();
            listBox1.ItemHeight = this.Font.Height + 3;
            UpdateToolStrip1();
            UpdateStatusBar();
        }

        private void UpdateToolStrip1()
        {
            //ToolStrip1 bitmap buttons and the height 
            toolStrip1.Margin = new Padding(0, 0, 0, 0);
            // Toolbar icons are twice the font height, less the margin, which was just set to
            // zero. With a 15-pixel font, for example, icons are 30 by 30. AutoSize is switched
            // off while the size changes and back on so the strip re-measures.
            var imageheight = this.FontHeight * 2 - toolStrip1.Margin.Vertical;
            toolStrip1.SuspendLayout();
            toolStrip1.AutoSize = false;
            toolStrip1.ImageScalingSize = new System.Drawing.Size(imageheight, imageheight);
            Icons.Refresh(this);
            toolStrip1.AutoSize = true;
            toolStrip1.ResumeLayout();
        }

        private void frmLogs_Resize(object? sender, EventArgs e)
        {
            listBox1.Refresh();
        }

        /// <summary>
        /// Row last seen under the mouse, so the tooltip is updated only when the pointer moves to
        /// a different row.
        /// </summary>
        int lastIndex = -1; // Store the last highlighted index
        private void listBox1_MeasureItem(object? sender, MeasureItemEventArgs e)
        {
            listBox1.ItemHeight = this.Font.Height + 3;
        }

        private void listBox1_Click(object? sender, EventArgs e)
        {
            Activate();
        }

        private void listBox1_DoubleClick(object? sender, EventArgs e)
        {
            if (listBox1.SelectedItem == null)
                return;

            // Extracts a file path from text such as "(see C:\logs\x.log)", where group 1 is
            // "C:\logs\x.log". The lazy match stops at the first closing parenthesis. Nothing
            // happens if no match is found or the file does not exist.
            Match match = Regex.Match(listBox1.SelectedItem.ToString(), @"\(see\s(.+?)\)");
            if (match.Success)
            {
                string filePath = match.Groups[1].Value;

                if (File.Exists(filePath)) //if the file exists
                {
                    try
                    {
                        Process.Start("notepad.exe", filePath);
                    }
                    catch (Exception ex)
                    {
                        DialogService.Show("Failed to open file: " + ex.Message);
                    }
                }
            }
        }


        //Show the tool tip on the listbox item when mouse over 
        private void listBox1_MouseMove(object? sender, MouseEventArgs e)
        {
            if (listBox1.Items.Count == 0)
                return;
            //determine the item under cursor
            int index = listBox1.IndexFromPoint(e.Location);


            // Check if the cursor is within an item and it's different from the last highlighted item
            if (index >= 0 && index < listBox1.Items.Count && index != lastIndex)
            {
                // Get the item text at the current index
                string itemText = listBox1.Items[index].ToString();

                // Only warning lines that carry a "(see " reference get the double-click hint.
                // Other rows clear the tooltip.
                if (itemText.StartsWith("Warning") && itemText.Contains("(see "))
                {
                    toolTip1.SetToolTip(this.listBox1, "Double click here to see the detail log");
            }
                else
                {
                    toolTip1.SetToolTip(this.listBox1, string.Empty);
                }
                lastIndex = index;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the toolbar, the owner-drawn variable-height list box and the status strip, and
        /// wires every event handler used above. Because of the owner-drawn mode, the list box
        /// paints only through listBox1_DrawItem.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolStrip1 = new ToolStrip();
            this.toolStripButton1 = new ToolStripButton();
            this.toolStripSeparator1 = new ToolStripSeparator();
            this.toolStripButton2 = new ToolStripButton();
            this.toolStripButton3 = new ToolStripButton();
            this.toolStripSeparator2 = new ToolStripSeparator();
            this.toolStripLabelSearch = new ToolStripLabel();
            this.toolStripTextBoxSearch = new ToolStripSpringTextBox();
            this.listBox1 = new ListBox();
            this.toolTip1 = new ToolTip(this.components);
            this.statusStrip1 = new StatusStrip();
            this.btnFilterAll = new ToolStripButton();
            this.btnFilterErrors = new ToolStripButton();
            this.btnFilterWarnings = new ToolStripButton();
            this.toolStripStatusSep1 = new ToolStripSeparator();
            this.toolStripStatusVisible = new ToolStripStatusLabel();
            this.toolStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStrip1.Items.AddRange(new ToolStripItem[] {
            this.toolStripButton1,
            this.toolStripSeparator1,
            this.toolStripButton2,
            this.toolStripButton3,
            this.toolStripSeparator2,
            this.toolStripLabelSearch,
            this.toolStripTextBoxSearch});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Padding = new Padding(0, 0, 2, 0);
            this.toolStrip1.Size = new System.Drawing.Size(642, 39);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(36, 36);
            this.toolStripButton1.Text = "Hide This Window";
            this.toolStripButton1.Click += new EventHandler(this.toolStripButton1_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 39);
            // 
            // toolStripButton2
            // 
            this.toolStripButton2.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButton2.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton2.Name = "toolStripButton2";
            this.toolStripButton2.Size = new System.Drawing.Size(36, 36);
            this.toolStripButton2.Text = "Open Log File";
            this.toolStripButton2.Click += new EventHandler(this.toolStripButton2_Click);
            // 
            // toolStripButton3
            // 
            this.toolStripButton3.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.toolStripButton3.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton3.Name = "toolStripButton3";
            this.toolStripButton3.Size = new System.Drawing.Size(36, 36);
            this.toolStripButton3.Text = "Clear All Logs";
            this.toolStripButton3.Click += new EventHandler(this.toolStripButton3_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 39);
            // 
            // toolStripLabelSearch
            // 
            this.toolStripLabelSearch.Name = "toolStripLabelSearch";
            this.toolStripLabelSearch.Size = new System.Drawing.Size(32, 36);
            this.toolStripLabelSearch.ToolTipText = "Search log messages";
            // 
            // toolStripTextBoxSearch
            // 
            this.toolStripTextBoxSearch.BorderStyle = BorderStyle.FixedSingle;
            this.toolStripTextBoxSearch.Name = "toolStripTextBoxSearch";
            this.toolStripTextBoxSearch.Size = new System.Drawing.Size(150, 39);
            this.toolStripTextBoxSearch.ToolTipText = "Filter log entries by text";
            this.toolStripTextBoxSearch.TextChanged += new EventHandler(this.toolStripTextBoxSearch_TextChanged);
            // 
            // listBox1
            // 
            this.listBox1.Dock = DockStyle.Fill;
            this.listBox1.DrawMode = DrawMode.OwnerDrawVariable;
            this.listBox1.FormattingEnabled = true;
            this.listBox1.Location = new System.Drawing.Point(0, 39);
            this.listBox1.Margin = new Padding(4);
            this.listBox1.Name = "listBox1";
            this.listBox1.Size = new System.Drawing.Size(642, 216);
            this.listBox1.TabIndex = 1;
            this.listBox1.Click += new EventHandler(this.listBox1_Click);
            this.listBox1.DrawItem += new DrawItemEventHandler(this.listBox1_DrawItem);
            this.listBox1.MeasureItem += new MeasureItemEventHandler(this.listBox1_MeasureItem);
            this.listBox1.DoubleClick += new EventHandler(this.listBox1_DoubleClick);
            this.listBox1.MouseMove += new MouseEventHandler(this.listBox1_MouseMove);
            // 
            // statusStrip1
            // 
            this.statusStrip1.Items.AddRange(new ToolStripItem[] {
            this.btnFilterAll,
            this.btnFilterErrors,
            this.btnFilterWarnings,
            this.toolStripStatusSep1,
            this.toolStripStatusVisible});
            this.statusStrip1.Location = new System.Drawing.Point(0, 255);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(642, 23);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // btnFilterAll
            // 
            this.btnFilterAll.Checked = true;
            this.btnFilterAll.CheckState = CheckState.Checked;
            this.btnFilterAll.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.btnFilterAll.Name = "btnFilterAll";
            this.btnFilterAll.Size = new System.Drawing.Size(53, 21);
            this.btnFilterAll.Text = "All Logs";
            this.btnFilterAll.ToolTipText = "Show all log entries";
            this.btnFilterAll.Click += new EventHandler(this.btnFilterAll_Click);
            // 
            // btnFilterErrors
            // 
            this.btnFilterErrors.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.btnFilterErrors.ForeColor = System.Drawing.Color.Firebrick;
            this.btnFilterErrors.Name = "btnFilterErrors";
            this.btnFilterErrors.Size = new System.Drawing.Size(58, 21);
            this.btnFilterErrors.Text = "Errors (0)";
            this.btnFilterErrors.ToolTipText = "Show only error entries";
            this.btnFilterErrors.Click += new EventHandler(this.btnFilterErrors_Click);
            // 
            // btnFilterWarnings
            // 
            this.btnFilterWarnings.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.btnFilterWarnings.ForeColor = System.Drawing.Color.Orange;
            this.btnFilterWarnings.Name = "btnFilterWarnings";
            this.btnFilterWarnings.Size = new System.Drawing.Size(78, 21);
            this.btnFilterWarnings.Text = "Warnings (0)";
            this.btnFilterWarnings.ToolTipText = "Show only warning entries";
            this.btnFilterWarnings.Click += new EventHandler(this.btnFilterWarnings_Click);
            // 
            // toolStripStatusSep1
            // 
            this.toolStripStatusSep1.Name = "toolStripStatusSep1";
            this.toolStripStatusSep1.Size = new System.Drawing.Size(6, 23);
            // 
            // toolStripStatusVisible
            // 
            this.toolStripStatusVisible.Name = "toolStripStatusVisible";
            this.toolStripStatusVisible.Size = new System.Drawing.Size(432, 18);
            this.toolStripStatusVisible.Spring = true;
            this.toolStripStatusVisible.Text = "Visible: 0";
            this.toolStripStatusVisible.TextAlign = ContentAlignment.MiddleRight;
            // 
            // frmLogs
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(642, 278);
            this.Controls.Add(this.listBox1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.statusStrip1);
            this.DoubleBuffered = true;
            this.Margin = new Padding(4);
            this.Name = "frmLogs";
            this.Text = "Work Logs";
            this.FormClosing += new FormClosingEventHandler(this.frm_Logs_FormClosing);
            this.Load += new EventHandler(this.frmLogs_Load);
            this.Resize += new EventHandler(this.frmLogs_Resize);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        //Text box that stretches to fill the remaining width of a horizontal tool strip
        private sealed class ToolStripSpringTextBox : ToolStripTextBox
        {
            public override System.Drawing.Size GetPreferredSize(System.Drawing.Size constrainingSize)
            {
                // On a horizontal strip, the preferred width is whatever the strip's display width
                // leaves after the other items and their margins, clamped at zero. Example: with a
                // display width of 642, other items totalling 300 and a margin of 2, the width is
                // 340. The height comes from the base text box.
                ToolStrip owner = Owner;
                if (owner != null && owner.Orientation == Orientation.Horizontal)
                {
                    int otherWidth = 0;
                    foreach (ToolStripItem item in owner.Items)
                    {
                        if (item != this)
                            otherWidth += item.Width + item.Margin.Horizontal;
                    }
                    int width = owner.DisplayRectangle.Width - otherWidth - Margin.Horizontal;
                    System.Drawing.Size preferred = base.GetPreferredSize(constrainingSize);
                    return new System.Drawing.Size(Math.Max(width, 0), preferred.Height);
                }
                return base.GetPreferredSize(constrainingSize);
            }
        }
    }
}
