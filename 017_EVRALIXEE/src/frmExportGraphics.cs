/*
 * Runs a dialog that chooses which visible child windows of the parent form to capture and where
 * to write the result, either as still images or as an animation video. The constructor sets the
 * mode, lists the candidate windows, stacks the group boxes to fit the mode, and loads saved
 * settings keyed by the model hash. It then fills in the time range and a default file name. While
 * the dialog is open, grid edits, date boxes and format radios keep each other in step, with the
 * isprocessing flag blocking re-entrant handlers. On OK the chosen windows are merged into one
 * screen rectangle, which is stored with the file name in the settings object and saved.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using EVRALIX.Common;
using EVRALIX.EFDC;
using System.Diagnostics.CodeAnalysis;

namespace EVRALIX.EE
{
    public class frmExportGraphics : frmBase
    {
        /// <summary>
        /// Becomes the screen rectangle to capture; BindData seeds it with the parent's client
        /// area, and getWindowsRect replaces it on OK.
        /// </summary>
        protected Form m_parent;
        protected Rectangle m_rect;
        /// <summary>
        /// 0 is a single image, 1 is separate images and 2 is an animation; for image modes
        /// btnOK_Click overwrites it from the radio buttons.
        /// </summary>
        protected int m_captype = 0;
        /// <summary>
        /// Holds the windows checked when OK was pressed, filled by getWindowsRect and exposed as
        /// ExportForms.
        /// </summary>
        protected List<object> m_forms = new List<object>();
        /// <summary>
        /// The windows that can be captured; they always fill the first grid rows, so a row index
        /// is also an index into this list.
        /// </summary>
        protected List<Form> m_mainforms = new List<Form>();
        /// <summary>
        /// The other visible child windows, appended to the grid only while "List All Windows" is
        /// checked.
        /// </summary>
        protected List<Form> m_subforms = new List<Form>();
        protected Model m_model;
        private EVRALIX.Common.Graphics.Settings.ImageSettings m_settings = null;
        /// <summary>
        /// Set while code changes linked controls, so their change handlers return at once instead
        /// of calling back into each other.
        /// </summary>
        protected bool isprocessing = false;
        private string setting_file = System.IO.Path.Combine(CommonLib.APPDATA_LOCAL, CommonLib.EEMS_SETTING_FILE);

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox grpOptions;
        private System.Windows.Forms.RadioButton rbSingleImg;
        private System.Windows.Forms.GroupBox grpWindows;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.GroupBox grpAnimation;
        private System.Windows.Forms.Label lblStart;
        private System.Windows.Forms.TextBox txtStart;
        private System.Windows.Forms.TextBox txtEnd;
        private System.Windows.Forms.Label lblStop;
        private System.Windows.Forms.Button btnSelectFile;
        private System.Windows.Forms.TextBox txtFileName;
        private System.Windows.Forms.Label lblFileName;
        private System.Windows.Forms.RadioButton rbMultiImg;
        private System.Windows.Forms.Button btnArrange;
        private System.Windows.Forms.CheckBox chkListAll;
        private System.Windows.Forms.TextBox tbxStartDate;
        private System.Windows.Forms.TextBox tbxStopDate;
        private System.Windows.Forms.DataGridViewTextBoxColumn Column1;
        private EVRALIX.Controls.GridViewCheckBoxColumn Column2;
        private System.Windows.Forms.RadioButton chkMP4;
        private System.Windows.Forms.RadioButton chkAVI;
        private System.Windows.Forms.Label lblFormat;
        private System.Windows.Forms.Button cmdSetting;

        public int CapType => m_captype;
        public List<object> ExportForms => m_forms;
        public EVRALIX.Common.Graphics.Settings.ImageSettings Settings => this.m_settings;

        public frmExportGraphics(Form parent, Model model, EVRALIX.Common.TimeSeries.TimeArray times, int captype = 0, double start = 0, double end = 0)
        {
            InitializeComponent();
            EVRALIX.Common.Graphics.Icons.ApplyDialogIcon(this);
            // Height of the title bar and borders, added back when the form height is set below.
            int w = this.Height - this.ClientRectangle.Height;
            int h = 0;
            m_model = model;
            m_parent = parent;
            m_captype = captype;
            // The image radios and video radios share one slot; only the set for this mode is
            // shown.
            this.UpdateGroupOptions(captype == 2);
            // Must run before GetExportFileName, which reads m_mainforms and the grid rows that
            // this fills.
            this.BindData();
            // Each call places a group below the previous one and returns the y just past it.
            // Example: grpOptions goes to top 5 and height 110, giving 120; grpWindows then goes
            // to top 120 and height 202, giving 327.
            h = GetHeightForm(this.grpOptions, null, 5);
            h = GetHeightForm(this.grpWindows, this.grpOptions, 5);
            if (captype < 2)
            {
                this.Text = "Generate Image";
                this.grpAnimation.Visible = false;
                rbSingleImg.Checked = true;
                m_settings = new EVRALIX.Common.Graphics.Settings.ImageSettings();
            }
            else if (captype == 2)
            {
                this.Text = "Generate Animation";
                h = GetHeightForm(this.grpAnimation, this.grpWindows, 5);
                if (model != null)
                    EVRALIX.Common.CommonLib.CreateDirectory(System.IO.Path.Combine(model.WorkPath, "#animations\\"));
                // With no range passed in, the range defaults to the first and last series times
                // as day offsets from the series base date; a first time 36 hours after the base
                // gives 1.5.
                if (start == 0 && end == 0 && times != null && times.Times.Length > 0)
                {
                    start = times.Times[0].ToOADate() - times.BaseDate.ToOADate();
                    end = times.Times[times.Times.Length - 1].ToOADate() - times.BaseDate.ToOADate();
                }
                m_settings = new EVRALIX.Common.Graphics.Settings.VideoSetting();
            }
            // The buttons sit at the bottom of the last visible group, and the form height is
            // fitted to them.
            this.btnArrange.Top = this.chkListAll.Top = this.btnCancel.Top = this.btnOK.Top = h;
            this.Height = w + h + this.btnOK.Height + 5 + 3;
            // Saved values replace the defaults created above, so a stored range or format wins
            // over the one passed in.
            this.m_settings.ReadSetting(this.m_model.Hash);

            if (m_settings is EVRALIX.Common.Graphics.Settings.VideoSetting vs)
            {
                // A stored time of zero counts as unset, so the value passed in or derived from
                // the series is used instead.
                vs.StartTime = vs.StartTime == 0 ? start : vs.StartTime;
                vs.EndTime = vs.EndTime == 0 ? end : vs.EndTime;
                txtStart.Text = vs.StartTime.ToString("F6");
                txtEnd.Text = vs.EndTime.ToString("F6");
                if (EVRALIX.Common.SystemHelpers.DateTimeHelpers.TryAddDays(this.m_model.JsonInputData.RunControl.Timing.BaseDate, vs.StartTime, out DateTime date1))
                    this.tbxStartDate.Text = date1.ToString(EVRALIX.Common.SystemHelpers.StringConstants.FormatDateTime);
                if (EVRALIX.Common.SystemHelpers.DateTimeHelpers.TryAddDays(this.m_model.JsonInputData.RunControl.Timing.BaseDate, vs.EndTime, out DateTime date2))
                    this.tbxStopDate.Text = date2.ToString(EVRALIX.Common.SystemHelpers.StringConstants.FormatDateTime);
            }
            this.txtFileName.Text = this.GetExportFileName(captype == 2);
            if (captype == 2 && m_settings is EVRALIX.Common.Graphics.Settings.VideoSetting vs2)
            {
                // Setting the radios would otherwise fire chkAVICompress_CheckedChanged while the
                // file name is only half set up.
                isprocessing = true;
                this.chkMP4.Checked = vs2.IsMP4;
                this.chkAVI.Checked = !vs2.IsMP4;
                isprocessing = false;
                // Update Export Filename from saved setting.
                if (!string.IsNullOrEmpty(this.txtFileName.Text))
                    this.txtFileName.Text = System.IO.Path.ChangeExtension(this.txtFileName.Text, vs2.IsMP4 ? EVRALIX.Common.CommonLib.MP4FileExtension : EVRALIX.Common.CommonLib.AVIFileExtension);
            }
        }

        /// <summary>
        /// In video mode the AVI and MP4 radios take the places of the two image radios.
        /// </summary>
        private void UpdateGroupOptions(bool video)
        {
            this.chkAVI.Visible = video;
            this.chkMP4.Visible = video;
            this.rbMultiImg.Visible = !video;
            this.rbSingleImg.Visible = !video;
            if (video)
            {
                this.chkAVI.Left = this.rbMultiImg.Left;
                this.chkMP4.Left = this.rbSingleImg.Left;
            }
        }

        /// <summary>
        /// Builds a default path in a per-model analysis or animations folder. The extension is
        /// .avi for video even when MP4 is saved; the constructor then corrects it.
        /// </summary>
        private string GetExportFileName(bool isAVI)
        {
            string fname = "";
            string path = isAVI ? EVRALIX.EFDC.FolderEE.CheckFolder(m_model.WorkPath, "#animations\\", true) : EVRALIX.EFDC.FolderEE.CheckFolder(m_model.WorkPath, "#analysis\\", true);
            EVRALIX.Common.CommonLib.CreateDirectory(path);
            string fileEx = isAVI ? ".avi" : ".png";
            int number = 0;
            bool find = false;
            bool check = false;
            // Looks for a checked row; once one is found and the first main form is a chart, the
            // chart's export name is used.
            for (int idx = 0; idx < m_mainforms.Count && idx < this.dataGridView1.Rows.Count; idx++)
            {
                if (this.dataGridView1.Rows[idx].Cells[1].Value != null)
                    bool.TryParse(this.dataGridView1.Rows[idx].Cells[1].Value.ToString(), out check);
                if (check && !find)
                {
                    if (m_mainforms[0] is frmPlotEEChart)
                        fname = Path.GetFileNameWithoutExtension((m_mainforms[0] as frmPlotEEChart).EFDC_Chart.FileExport);
                    find = true;
                    number++;
                }
            }
            // With exactly one capturable window, a name based on its type is returned at once.
            if (m_mainforms.Count == 1)
            {
                if (m_mainforms[0] is frmCellMap)
                    return System.IO.Path.Combine(path, "CellMap_" + fileEx);
                if (m_mainforms[0] is frmView2D)
                {
                    fname = (m_mainforms[0] as frmView2D).GetExportFileName();
                    return System.IO.Path.Combine(path, fname + fileEx);
                }
                if (m_mainforms[0] is frmView3D)
                    return System.IO.Path.Combine(path, "3D_" + fileEx);
                if (m_mainforms[0] is frmPlotEEChart)
                {
                    fname = Path.GetFileNameWithoutExtension((m_mainforms[0] as frmPlotEEChart).EFDC_Chart.FileExport);
                    return System.IO.Path.Combine(path, fname + fileEx);
                }
            }
            if (number <= 1)
                return System.IO.Path.Combine(path, fname + fileEx);
            return System.IO.Path.Combine(path, "Export" + fileEx);
        }

        /// <summary>
        /// Shows the group, can resize it, sets its top to the gap below aboveGrp (or to the gap
        /// alone for the first group), and returns its bottom plus the gap.
        /// </summary>
        private int GetHeightForm(GroupBox grp, GroupBox aboveGrp, int gap, int grpHeight = 0)
        {
            grp.Visible = true;
            if (grpHeight > 0) grp.Height = grpHeight;
            grp.Top = aboveGrp == null ? gap : aboveGrp.Top + aboveGrp.Height + gap;
            return grp.Top + grp.Height + gap;
        }

        /// <summary>
        /// Lists visible child windows in z-order. Map, 2D, 3D and chart windows become selectable
        /// rows, but a cell map only in image modes; other visible windows go to m_subforms and
        /// hidden ones are skipped. The active child starts checked. The grid is sized for every
        /// child first, then cut to the rows actually filled.
        /// </summary>
        private void BindData()
        {
            int row = 0;
            this.m_rect = m_parent.ClientRectangle;
            this.dataGridView1.RowCount = m_parent.MdiChildren.Length;
            var childrenSorted = ControlsHelper.GetChildrenSortedByZOrder(m_parent);
            foreach (Form form in childrenSorted)
            {
                if (form.Visible)
                    if ((form is frmCellMap && m_captype < 2) || form is frmView2D || form is frmView3D || form is frmPlotEEChart)
                    {
                        m_mainforms.Add(form);
                        dataGridView1.Rows[row].Cells[0].Value = form;
                        if (m_parent.ActiveMdiChild == form)
                            dataGridView1.Rows[row].Cells[1].Value = true;
                        row++;
                    }
                    else
                        m_subforms.Add(form);
            }
            this.dataGridView1.RowCount = m_mainforms.Count;
        }

        /// <summary>
        /// The button's DialogResult is OK, so each failed check resets it to None to keep the
        /// dialog open.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (!EVRALIX.Common.CommonLib.IsValidPath(this.txtFileName.Text, true))
            {
                this.DialogResult = DialogResult.None;
                return;
            }
            // Taken before validation so the rectangle reflects the selection at the moment OK is
            // pressed.
            this.getWindowsRect();
            // The AVI radio is visible only in video mode, so this branch checks and stores the
            // time range and format.
            if (chkAVI.Visible == true)
            {
                if (m_settings is EVRALIX.Common.Graphics.Settings.VideoSetting)
                {
                    var timeBegin = this.m_model.JsonInputData.RunControl.Timing.DateBegin;
                    if (double.TryParse((this.txtStart.Text), out double startTime) && EVRALIX.Common.SystemHelpers.DateTimeHelpers.IsValidDayOffset(this.m_model.JsonInputData.RunControl.Timing.BaseDate, startTime) &&
                       (double.TryParse((txtEnd.Text), out double stopTime)) && EVRALIX.Common.SystemHelpers.DateTimeHelpers.IsValidDayOffset(this.m_model.JsonInputData.RunControl.Timing.BaseDate, stopTime))
                    {
                        // Both values are day offsets from the base date, and equal start and stop
                        // are accepted.
                        if (startTime > stopTime)
                        {
                            EVRALIX.Common.SystemHelpers.DialogService.Show("The Start Time is after the Stop Time!");
                            txtStart.Focus();
                            this.DialogResult = DialogResult.None;
                            return;
                        }
                        else
                        {
                            (m_settings as EVRALIX.Common.Graphics.Settings.VideoSetting).StartTime = startTime;
                            (m_settings as EVRALIX.Common.Graphics.Settings.VideoSetting).EndTime = stopTime;
                        }
                    }
                    else
                    {
                        EVRALIX.Common.SystemHelpers.DialogService.Show("Invalid Start Time or Stop Time!");
                        txtStart.Focus();
                        this.DialogResult = DialogResult.None;
                        return;
                    }
                    // Time skip and frame rate are kept at 1 or more.
                    if ((m_settings as EVRALIX.Common.Graphics.Settings.VideoSetting).TimeSkip < 1)
                        (m_settings as EVRALIX.Common.Graphics.Settings.VideoSetting).TimeSkip = 1;
                    if ((m_settings as EVRALIX.Common.Graphics.Settings.VideoSetting).FrameRate < 1)
                        (m_settings as EVRALIX.Common.Graphics.Settings.VideoSetting).FrameRate = 1;

                    (m_settings as EVRALIX.Common.Graphics.Settings.VideoSetting).IsMP4 = chkMP4.Checked;
                }
            }
            else
            {
                m_captype = rbSingleImg.Checked ? 0 : 1;
            }

            // Any existing output file is removed first; if it is still there afterwards, it is
            // taken to be locked, and the dialog closes with No instead of OK.
            EVRALIX.Common.SystemHelpers.FileHelpers.DeleteFile(this.txtFileName.Text);

            if (System.IO.File.Exists(this.txtFileName.Text))
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show("This file is being used, please change the file name or close the AVI viewer.");
                this.DialogResult = DialogResult.No;
                return;
            }
            // Stores the rectangle and file name in the settings object, which callers reach
            // through Settings, and saves it under the model hash.
            this.m_settings.Bound = this.m_rect;
            this.m_settings.FileName = this.txtFileName.Text;
            this.m_settings.SaveSetting(this.m_model.Hash);
            this.DialogResult = DialogResult.OK;
        }

        //Only grab the apps
        private void getWindowsRect()
        {
            // Bounds start inverted so that the first checked window sets them; the max values
            // start at 0 and are also used to detect that nothing was checked.
            int mix = int.MaxValue;
            int miy = int.MaxValue;
            int max = 0;
            int may = 0;
            m_forms.Clear();
            foreach (DataGridViewRow dr in dataGridView1.Rows)
            {
                if (Convert.ToBoolean((dr.Cells[1] as DataGridViewCheckBoxCell).Value) == true)
                {
                    m_forms.Add(dr.Cells[0].Value);
                    Form form = (Form)dr.Cells[0].Value;
                    // The point is the client origin on screen, moved up and left by the border
                    // and title bar so that it covers the whole window. Example: width 816 with
                    // client width 800 gives a border of 8, and height 639 with client height 600
                    // gives 31.
                    Point p = EVRALIX.Common.SystemHelpers.WinCapture.PointToCurrentScreen(form, new Point());
                    int borderWidth = (form.Width - form.ClientSize.Width) / 2;
                    int borderHeight = form.Height - form.ClientSize.Height - borderWidth;
                    p.Offset(-borderWidth, -borderHeight);
                    Point p2 = new Point(p.X + form.Width, p.Y + form.Height);
                    // Map windows keep the outer-window corners; the other types supply their own
                    // export corners.
                    if (form is frmView2D)
                        (p, p2) = (form as frmView2D).GetExportPoints();
                    else if (form is frmView3D)
                        (p, p2) = (form as frmView3D).GetExportPoints();
                    else if (form is frmPlotEEChart)
                        (p, p2) = (form as frmPlotEEChart).GetExportPoints();
                    if (mix > p.X) mix = p.X;
                    if (max < p2.X) max = p2.X;
                    if (miy > p.Y) miy = p.Y;
                    if (may < p2.Y) may = p2.Y;
                }
            }
            // With no checked rows, the whole parent client area is used.
            if (max == 0 && may == 0)
            {
                this.m_rect = this.m_parent.ClientRectangle;
                return;
            }
            int width = max - mix;
            int height = may - miy;
            // Odd sizes are rounded up to even: left 100 and right 901 give width 801, which
            // becomes 802.
            if (width % 2 != 0) width++;
            if (height % 2 != 0) height++;
            this.m_rect = new Rectangle(mix, miy, width, height);
        }

        /// <summary>
        /// The file filter follows the mode and the selected video format; a cancelled or failed
        /// dialog leaves the current name unchanged.
        /// </summary>
        private void btnSelectFile_Click(object sender, EventArgs e)
        {
            string file = "";
            if (m_captype < 2)
                file = GetFileName("PNG Images (*.png)|*.png|JPEG Images (*.jpg)|*.jpg;*.jpeg|TIFF Images (*.tif)|*.tif;*.tiff|GIF Images (*.gif)|*.gif|Bitmap Images (*.bmp)|*.bmp");
            else if (m_captype == 2)
            {
                if (chkAVI.Checked)
                    file = GetFileName("AVI Files (*.avi)|*.avi");
                else if (chkMP4.Checked)
                    file = GetFileName("MP4 Files (*.mp4)|*.mp4");
            }
            if (!string.IsNullOrEmpty(file))
                this.txtFileName.Text = file;
        }

        [SuppressMessage("Style", "IDE0017:Simplify object initialization", Justification = "<Pending>")]
        private string GetFileName(string filter)
        {
            try
            {
                SaveFileDialog saveFileDialog1 = new SaveFileDialog
                {
                    Filter = filter,
                    FilterIndex = 1,
                    RestoreDirectory = true
                };
                if (CapType < 2)
                    saveFileDialog1.InitialDirectory = EVRALIX.Common.SystemHelpers.FolderSettings.GetWorkingFolderByGroup(this.m_model.Hash, 2, "");
                else if (CapType == 2)
                    saveFileDialog1.InitialDirectory = EVRALIX.Common.SystemHelpers.FolderSettings.GetWorkingFolderByGroup(this.m_model.Hash, 3, "");

                if (this.txtFileName.Text.Length > 0)
                {
                    saveFileDialog1.InitialDirectory = GetCurrentFilePath();
                    saveFileDialog1.FileName = System.IO.Path.GetFileName(this.txtFileName.Text);
                }
                if (saveFileDialog1.ShowDialog(this) == DialogResult.OK)
                {
                    if (CapType < 2)
                        EVRALIX.Common.SystemHelpers.FolderSettings.SetWorkingFolderByGroup(this.m_model.Hash, 2, System.IO.Path.GetDirectoryName(saveFileDialog1.FileName));
                    else if (CapType == 2)
                        EVRALIX.Common.SystemHelpers.FolderSettings.SetWorkingFolderByGroup(this.m_model.Hash, 3, System.IO.Path.GetDirectoryName(saveFileDialog1.FileName));
                    return saveFileDialog1.FileName;
                }
            }
            catch (Exception ex)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            return null;
        }

        private string GetCurrentFilePath()
        {
            // Returns the text up to and including the last backslash, or an empty string if there
            // is none.
            int curIdx = this.txtFileName.Text.LastIndexOf("\\");
            if (curIdx >= 0)
                return this.txtFileName.Text.Substring(0, curIdx + 1);
            return "";
        }

        /// <summary>
        /// Passes the checked windows to the main form's arrange command; this assumes the parent
        /// is that main form.
        /// </summary>
        private void btnArrange_Click(object sender, EventArgs e)
        {
            List<object> list = new List<object>();
            foreach (DataGridViewRow dr in dataGridView1.Rows)
            {
                if (Convert.ToBoolean((dr.Cells[1] as DataGridViewCheckBoxCell).Value) == true)
                {
                    list.Add(dr.Cells[0].Value);
                }
            }
            (m_parent as frmMain).mnuArrangeWindows_Click(list, null); // Find all opened Windows as list
        }

        /// <summary>
        /// Arrange needs at least two checked rows and OK needs at least one; this runs on every
        /// grid value change.
        /// </summary>
        private void dataGridView1_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            int count = 0;
            foreach (DataGridViewRow dr in dataGridView1.Rows)
            {
                if (Convert.ToBoolean((dr.Cells[1] as DataGridViewCheckBoxCell).Value) == true)
                    count++;
            }
            if (count > 1)
                btnArrange.Enabled = true;
            else
                btnArrange.Enabled = false;

            if (count > 0)
                btnOK.Enabled = true;
            else
                btnOK.Enabled = false;

        }

        /// <summary>
        /// A checkbox edit is committed at once so that CellValueChanged fires on the click rather
        /// than when the cell loses focus.
        /// </summary>
        private void dataGridView1_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            if (dataGridView1.IsCurrentCellDirty)
            {
                dataGridView1.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        /// <summary>
        /// Other windows are added after the capturable rows, so the main rows and their check
        /// marks survive toggling; unchecking trims the grid back to them.
        /// </summary>
        private void chkListAll_CheckedChanged(object sender, EventArgs e)
        {
            if (chkListAll.Checked)
            {
                dataGridView1.RowCount = m_subforms.Count + m_mainforms.Count;
                int row = m_mainforms.Count;
                foreach (Form form in m_subforms)
                {
                    dataGridView1.Rows[row].Cells[0].Value = form;
                    row++;
                }
            }
            else
            {
                dataGridView1.RowCount = m_mainforms.Count;
            }
        }
        private void linkVLC_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            EVRALIX.Common.SystemHelpers.NetHelpers.Open("https://www.videolan.org/vlc/download-windows.html");
        }

        private void txtStart_TextChanged(object sender, EventArgs e)
        {
            UpdateDate(txtStart, tbxStartDate, false);
        }
        private void txtEnd_TextChanged(object sender, EventArgs e)
        {
            UpdateDate(txtEnd, tbxStopDate, false);
        }
        private void tbxStartDate_TextChanged(object sender, EventArgs e)
        {
            UpdateDate(txtStart, tbxStartDate, true);
        }
        private void tbxStopDate_TextChanged(object sender, EventArgs e)
        {
            UpdateDate(txtEnd, tbxStopDate, true);
        }
        private void tbxStartDate_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                UpdateDate(txtStart, tbxStartDate, true);
        }
        /// <summary>
        /// Keeps a day-offset box and a calendar box in step in either direction. The guard stops
        /// the write into the other box from starting a second conversion. A calendar value 36
        /// hours after the base date gives 1.500000, and offset 0.25 gives the base date plus six
        /// hours. Text that does not parse leaves the other box untouched.
        /// </summary>
        private void UpdateDate(TextBox txtJulian, TextBox txtCalendar, bool Calendar2Julian)
        {
            if (isprocessing) return;
            isprocessing = true;
            try
            {
                if (Calendar2Julian)
                {
                    DateTime newDate = m_model.JsonInputData.RunControl.Timing.BaseDate;
                    if (DateTime.TryParse((txtCalendar.Text), out newDate))
                        txtJulian.Text = (newDate.Subtract(m_model.JsonInputData.RunControl.Timing.BaseDate).TotalDays).ToString("F6");
                }
                else
                {
                    if (double.TryParse((txtJulian.Text), out double days) && EVRALIX.Common.SystemHelpers.DateTimeHelpers.TryAddDays(m_model.JsonInputData.RunControl.Timing.BaseDate, days, out DateTime date))
                        txtCalendar.Text = date.ToString(EVRALIX.Common.SystemHelpers.StringConstants.FormatDateTime);
                }
            }
            finally
            {
                isprocessing = false;
            }
        }
        private void tbxStopDate_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
                UpdateDate(txtEnd, tbxStopDate, true);
        }

        /// <summary>
        /// Both format radios share this handler, so it runs for the one being unchecked and the
        /// one being checked. The extension is swapped only when the current path passes
        /// validation.
        /// </summary>
        private void chkAVICompress_CheckedChanged(object sender, EventArgs e)
        {
            if (isprocessing) return;
            isprocessing = true;
            try
            {
                if (!EVRALIX.Common.CommonLib.IsValidPath((this.txtFileName.Text), true)) return;
                if (!string.IsNullOrEmpty(this.txtFileName.Text))
                {
                    if (this.chkAVI.Checked)
                        this.txtFileName.Text = System.IO.Path.ChangeExtension(this.txtFileName.Text, EVRALIX.Common.CommonLib.AVIFileExtension);
                    else if (this.chkMP4.Checked)
                        this.txtFileName.Text = System.IO.Path.ChangeExtension(this.txtFileName.Text, EVRALIX.Common.CommonLib.MP4FileExtension);
                }
            }
            finally
            {
                isprocessing = false;
            }
        }

        /// <summary>
        /// Copies the typed range into the video settings first, so the options dialog opens with
        /// the current values; text that does not parse leaves the stored range as it is.
        /// </summary>
        private void cmdSetting_Click(object sender, EventArgs e)
        {
            if (chkAVI.Visible)
            {
                if (float.TryParse(txtStart.Text, out float startTime) && float.TryParse(txtEnd.Text, out float endTime))
                {
                    var setting = (m_settings as EVRALIX.Common.Graphics.Settings.VideoSetting);
                    if (setting != null)
                    {
                        setting.StartTime = startTime;
                        setting.EndTime = endTime;
                    }
                }
            }
            var frm = new EVRALIX.Common.Graphics.Settings.frmVideoOptions(m_settings);
            EVRALIX.Common.Utilities.SetControlCenter(this, frm);
            frm.ShowDialog();
    }

        /// <summary>
        /// Returns null when there are no settings or when either saved dimension is zero, and a
        /// fixed output size otherwise.
        /// </summary>
        public Size? GetOutputSize()
        {
            if (m_settings == null)
                return null;

            if (m_settings.Width == 0 || m_settings.Height == 0)
                return null;
            return new Size(m_settings.Width, m_settings.Height);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The group positions set here are replaced by the constructor's GetHeightForm calls; AVI
        /// starts checked until the saved format is applied.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpOptions = new System.Windows.Forms.GroupBox();
            this.cmdSetting = new System.Windows.Forms.Button();
            this.chkMP4 = new System.Windows.Forms.RadioButton();
            this.rbMultiImg = new System.Windows.Forms.RadioButton();
            this.chkAVI = new System.Windows.Forms.RadioButton();
            this.btnSelectFile = new System.Windows.Forms.Button();
            this.lblFormat = new System.Windows.Forms.Label();
            this.txtFileName = new System.Windows.Forms.TextBox();
            this.rbSingleImg = new System.Windows.Forms.RadioButton();
            this.lblFileName = new System.Windows.Forms.Label();
            this.grpAnimation = new System.Windows.Forms.GroupBox();
            this.tbxStartDate = new System.Windows.Forms.TextBox();
            this.tbxStopDate = new System.Windows.Forms.TextBox();
            this.txtEnd = new System.Windows.Forms.TextBox();
            this.lblStop = new System.Windows.Forms.Label();
            this.lblStart = new System.Windows.Forms.Label();
            this.txtStart = new System.Windows.Forms.TextBox();
            this.grpWindows = new System.Windows.Forms.GroupBox();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.Column1 = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Column2 = new EVRALIX.Controls.GridViewCheckBoxColumn();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnArrange = new System.Windows.Forms.Button();
            this.chkListAll = new System.Windows.Forms.CheckBox();
            this.grpOptions.SuspendLayout();
            this.grpAnimation.SuspendLayout();
            this.grpWindows.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // grpOptions
            // 
            this.grpOptions.Controls.Add(this.cmdSetting);
            this.grpOptions.Controls.Add(this.chkMP4);
            this.grpOptions.Controls.Add(this.rbMultiImg);
            this.grpOptions.Controls.Add(this.chkAVI);
            this.grpOptions.Controls.Add(this.btnSelectFile);
            this.grpOptions.Controls.Add(this.lblFormat);
            this.grpOptions.Controls.Add(this.txtFileName);
            this.grpOptions.Controls.Add(this.rbSingleImg);
            this.grpOptions.Controls.Add(this.lblFileName);
            this.grpOptions.Location = new System.Drawing.Point(14, 14);
            this.grpOptions.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpOptions.Name = "grpOptions";
            this.grpOptions.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpOptions.Size = new System.Drawing.Size(740, 110);
            this.grpOptions.TabIndex = 1;
            this.grpOptions.TabStop = false;
            this.grpOptions.Text = "Export Options";
            // 
            // cmdSetting
            // 
            this.cmdSetting.Location = new System.Drawing.Point(649, 71);
            this.cmdSetting.Margin = new System.Windows.Forms.Padding(2);
            this.cmdSetting.Name = "cmdSetting";
            this.cmdSetting.Size = new System.Drawing.Size(72, 25);
            this.cmdSetting.TabIndex = 19;
            this.cmdSetting.Text = "Settings";
            this.cmdSetting.UseVisualStyleBackColor = true;
            this.cmdSetting.Click += new System.EventHandler(this.cmdSetting_Click);
            // 
            // chkMP4
            // 
            this.chkMP4.AutoSize = true;
            this.chkMP4.Location = new System.Drawing.Point(443, 74);
            this.chkMP4.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkMP4.Name = "chkMP4";
            this.chkMP4.Size = new System.Drawing.Size(49, 19);
            this.chkMP4.TabIndex = 10;
            this.chkMP4.Text = "MP4";
            this.chkMP4.UseVisualStyleBackColor = true;
            this.chkMP4.CheckedChanged += new System.EventHandler(this.chkAVICompress_CheckedChanged);
            // 
            // rbMultiImg
            // 
            this.rbMultiImg.AutoSize = true;
            this.rbMultiImg.Checked = true;
            this.rbMultiImg.Location = new System.Drawing.Point(115, 74);
            this.rbMultiImg.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbMultiImg.Name = "rbMultiImg";
            this.rbMultiImg.Size = new System.Drawing.Size(118, 19);
            this.rbMultiImg.TabIndex = 4;
            this.rbMultiImg.TabStop = true;
            this.rbMultiImg.Text = "Separated Images";
            this.rbMultiImg.UseVisualStyleBackColor = true;
            // 
            // chkAVI
            // 
            this.chkAVI.AutoSize = true;
            this.chkAVI.Checked = true;
            this.chkAVI.Location = new System.Drawing.Point(373, 74);
            this.chkAVI.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkAVI.Name = "chkAVI";
            this.chkAVI.Size = new System.Drawing.Size(42, 19);
            this.chkAVI.TabIndex = 9;
            this.chkAVI.TabStop = true;
            this.chkAVI.Text = "AVI";
            this.chkAVI.UseVisualStyleBackColor = true;
            this.chkAVI.CheckedChanged += new System.EventHandler(this.chkAVICompress_CheckedChanged);
            // 
            // btnSelectFile
            // 
            this.btnSelectFile.Location = new System.Drawing.Point(648, 21);
            this.btnSelectFile.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnSelectFile.Name = "btnSelectFile";
            this.btnSelectFile.Size = new System.Drawing.Size(72, 23);
            this.btnSelectFile.TabIndex = 3;
            this.btnSelectFile.Text = "Browse...";
            this.btnSelectFile.Click += new System.EventHandler(this.btnSelectFile_Click);
            // 
            // lblFormat
            // 
            this.lblFormat.Location = new System.Drawing.Point(33, 72);
            this.lblFormat.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblFormat.Name = "lblFormat";
            this.lblFormat.Size = new System.Drawing.Size(78, 23);
            this.lblFormat.TabIndex = 8;
            this.lblFormat.Text = "Format:";
            this.lblFormat.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtFileName
            // 
            this.txtFileName.Location = new System.Drawing.Point(115, 22);
            this.txtFileName.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtFileName.Multiline = true;
            this.txtFileName.Name = "txtFileName";
            this.txtFileName.Size = new System.Drawing.Size(515, 45);
            this.txtFileName.TabIndex = 2;
            // 
            // rbSingleImg
            // 
            this.rbSingleImg.AutoSize = true;
            this.rbSingleImg.Location = new System.Drawing.Point(249, 74);
            this.rbSingleImg.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.rbSingleImg.Name = "rbSingleImg";
            this.rbSingleImg.Size = new System.Drawing.Size(93, 19);
            this.rbSingleImg.TabIndex = 5;
            this.rbSingleImg.Text = "Single Image";
            this.rbSingleImg.UseVisualStyleBackColor = true;
            // 
            // lblFileName
            // 
            this.lblFileName.Location = new System.Drawing.Point(19, 22);
            this.lblFileName.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblFileName.Name = "lblFileName";
            this.lblFileName.Size = new System.Drawing.Size(97, 23);
            this.lblFileName.TabIndex = 1;
            this.lblFileName.Text = "Export to File:";
            this.lblFileName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // grpAnimation
            // 
            this.grpAnimation.Controls.Add(this.tbxStartDate);
            this.grpAnimation.Controls.Add(this.tbxStopDate);
            this.grpAnimation.Controls.Add(this.txtEnd);
            this.grpAnimation.Controls.Add(this.lblStop);
            this.grpAnimation.Controls.Add(this.lblStart);
            this.grpAnimation.Controls.Add(this.txtStart);
            this.grpAnimation.Location = new System.Drawing.Point(14, 347);
            this.grpAnimation.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpAnimation.Name = "grpAnimation";
            this.grpAnimation.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpAnimation.Size = new System.Drawing.Size(736, 88);
            this.grpAnimation.TabIndex = 1;
            this.grpAnimation.TabStop = false;
            this.grpAnimation.Text = "Animation Timing";
            // 
            // tbxStartDate
            // 
            this.tbxStartDate.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.tbxStartDate.Location = new System.Drawing.Point(298, 25);
            this.tbxStartDate.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tbxStartDate.Name = "tbxStartDate";
            this.tbxStartDate.Size = new System.Drawing.Size(166, 23);
            this.tbxStartDate.TabIndex = 7;
            this.tbxStartDate.Text = "yyyy-MM-dd HH:mm:ss";
            this.tbxStartDate.TextChanged += new System.EventHandler(this.tbxStartDate_TextChanged);
            this.tbxStartDate.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbxStartDate_KeyDown);
            // 
            // tbxStopDate
            // 
            this.tbxStopDate.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.tbxStopDate.Location = new System.Drawing.Point(298, 53);
            this.tbxStopDate.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.tbxStopDate.Name = "tbxStopDate";
            this.tbxStopDate.Size = new System.Drawing.Size(166, 23);
            this.tbxStopDate.TabIndex = 8;
            this.tbxStopDate.Text = "yyyy-MM-dd HH:mm:ss";
            this.tbxStopDate.TextChanged += new System.EventHandler(this.tbxStopDate_TextChanged);
            this.tbxStopDate.KeyDown += new System.Windows.Forms.KeyEventHandler(this.tbxStopDate_KeyDown);
            // 
            // txtEnd
            // 
            this.txtEnd.Location = new System.Drawing.Point(190, 53);
            this.txtEnd.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtEnd.Name = "txtEnd";
            this.txtEnd.Size = new System.Drawing.Size(100, 23);
            this.txtEnd.TabIndex = 4;
            this.txtEnd.TextChanged += new System.EventHandler(this.txtEnd_TextChanged);
            // 
            // lblStop
            // 
            this.lblStop.Location = new System.Drawing.Point(8, 53);
            this.lblStop.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblStop.Name = "lblStop";
            this.lblStop.Size = new System.Drawing.Size(175, 23);
            this.lblStop.TabIndex = 3;
            this.lblStop.Text = "Stop Animation (days):";
            this.lblStop.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblStart
            // 
            this.lblStart.Location = new System.Drawing.Point(8, 25);
            this.lblStart.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lblStart.Name = "lblStart";
            this.lblStart.Size = new System.Drawing.Size(175, 23);
            this.lblStart.TabIndex = 1;
            this.lblStart.Text = "Start Animation (days):";
            this.lblStart.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // txtStart
            // 
            this.txtStart.Location = new System.Drawing.Point(190, 25);
            this.txtStart.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.txtStart.Name = "txtStart";
            this.txtStart.Size = new System.Drawing.Size(100, 23);
            this.txtStart.TabIndex = 2;
            this.txtStart.TextChanged += new System.EventHandler(this.txtStart_TextChanged);
            // 
            // grpWindows
            // 
            this.grpWindows.Controls.Add(this.dataGridView1);
            this.grpWindows.Location = new System.Drawing.Point(14, 139);
            this.grpWindows.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpWindows.Name = "grpWindows";
            this.grpWindows.Padding = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.grpWindows.Size = new System.Drawing.Size(740, 202);
            this.grpWindows.TabIndex = 2;
            this.grpWindows.TabStop = false;
            this.grpWindows.Text = "Select window to export";
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToDeleteRows = false;
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.DisplayedCells;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.Column1,
            this.Column2});
            this.dataGridView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGridView1.Location = new System.Drawing.Point(4, 19);
            this.dataGridView1.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dataGridView1.Size = new System.Drawing.Size(732, 180);
            this.dataGridView1.TabIndex = 0;
            this.dataGridView1.CellValueChanged += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellValueChanged);
            this.dataGridView1.CurrentCellDirtyStateChanged += new System.EventHandler(this.dataGridView1_CurrentCellDirtyStateChanged);
            // 
            // Column1
            // 
            this.Column1.HeaderText = "Window";
            this.Column1.Name = "Column1";
            this.Column1.Width = 76;
            // 
            // Column2
            // 
            this.Column2.HeaderText = "";
            this.Column2.Name = "Column2";
            this.Column2.Width = 5;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(662, 441);
            this.btnCancel.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 27);
            this.btnCancel.TabIndex = 7;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(566, 441);
            this.btnOK.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(88, 27);
            this.btnOK.TabIndex = 6;
            this.btnOK.Text = "&OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnArrange
            // 
            this.btnArrange.Enabled = false;
            this.btnArrange.Location = new System.Drawing.Point(17, 441);
            this.btnArrange.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.btnArrange.Name = "btnArrange";
            this.btnArrange.Size = new System.Drawing.Size(126, 27);
            this.btnArrange.TabIndex = 4;
            this.btnArrange.Text = "Arrange Windows";
            this.btnArrange.UseVisualStyleBackColor = true;
            this.btnArrange.Click += new System.EventHandler(this.btnArrange_Click);
            // 
            // chkListAll
            // 
            this.chkListAll.AutoSize = true;
            this.chkListAll.Location = new System.Drawing.Point(153, 445);
            this.chkListAll.Margin = new System.Windows.Forms.Padding(4, 3, 4, 3);
            this.chkListAll.Name = "chkListAll";
            this.chkListAll.Size = new System.Drawing.Size(113, 19);
            this.chkListAll.TabIndex = 5;
            this.chkListAll.Text = "List All Windows";
            this.chkListAll.UseVisualStyleBackColor = true;
            this.chkListAll.CheckedChanged += new System.EventHandler(this.chkListAll_CheckedChanged);
            // 
            // frmExportGraphics
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(763, 492);
            this.Controls.Add(this.grpAnimation);
            this.Controls.Add(this.chkListAll);
            this.Controls.Add(this.btnArrange);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.grpWindows);
            this.Controls.Add(this.grpOptions);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(5, 3, 5, 3);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmExportGraphics";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Screen Export";
            this.grpOptions.ResumeLayout(false);
            this.grpOptions.PerformLayout();
            this.grpAnimation.ResumeLayout(false);
            this.grpAnimation.PerformLayout();
            this.grpWindows.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
