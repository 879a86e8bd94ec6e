/*
 * Runs the capture-export dialog: it lists the parent's visible MDI child windows in a grid, lets
 * the user tick which ones to capture, and collects a target file plus, for animations, a start
 * and stop time. The constructor fills the grid and default file name, then loads saved settings
 * keyed by the model hash. On OK, getWindowsRect merges the ticked windows into one bounding
 * rectangle. That rectangle and the file name go into the settings, which are saved again. The
 * caller reads CapType, ExportForms, Settings and GetOutputSize after the dialog closes with OK. A
 * shared isprocessing flag stops the paired day and date text boxes from updating each other in a
 * loop.
 */
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Graphics.Settings;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.TimeHelpers;
using EVRALIX.Common.TimeSeries;
using EVRALIX.EFDC;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using static EVRALIX.EE.frmViewSeriesOptions;
using ComponentModel = System.ComponentModel;
using Point = System.Drawing.Point;

namespace EVRALIX.EE {
    public partial class frmWinCapt : frmBase {
        /// <summary>
        /// MDI parent whose children are listed. BindData reads it at construction, so it must not
        /// be null.
        /// </summary>
        protected Form m_parent;
        /// <summary>
        /// Capture rectangle: the parent's client area at first, then replaced by getWindowsRect
        /// when OK is pressed.
        /// </summary>
        protected Rectangle m_rect;
        /// <summary>
        /// 0 means single image, 1 means separated images and 2 means animation. For images,
        /// btnOK_Click overwrites it from the radio buttons.
        /// </summary>
        protected int m_captype;
        /// <summary>
        /// Windows ticked at the moment OK was pressed, filled by getWindowsRect; empty until then.
        /// </summary>
        protected List<object> m_forms = new List<object>();
        /// <summary>
        /// Visible map, 2D, 3D and chart windows, in z-order; these always occupy the first grid
        /// rows.
        /// </summary>
        protected List<Form> m_mainforms = new List<Form>();
        /// <summary>
        /// Every other visible child, shown only while List All Windows is ticked.
        /// </summary>
        protected List<Form> m_subforms = new List<Form>();
        protected Model m_model;
        /// <summary>
        /// ImageSettings for image captures or VideoSetting for animations, chosen in the
        /// constructor.
        /// </summary>
        private ImageSettings m_settings;
        /// <summary>
        /// Re-entrancy guard shared by UpdateDate and chkAVICompress_CheckedChanged, so text set
        /// from code does not trigger another conversion.
        /// </summary>
        protected bool isprocessing = false;
        private string setting_file = System.IO.Path.Combine(CommonLib.APPDATA_LOCAL, CommonLib.EEMS_SETTING_FILE);
        public int CapType {
            get { return m_captype; }
        }
        public List<object> ExportForms {
            get { return m_forms; }
        }
        public ImageSettings Settings {
            get { return m_settings; }
        }
        /// <summary>
        /// The order matters here: UpdateGroupOptions and BindData must run before
        /// GetExportFileName, because it reads the grid rows and m_mainforms. Start and end are
        /// offsets in days from the model's base date.
        /// </summary>
        public frmWinCapt(Form parent, Model model, TimeArray times, int captype = 0, double start = 0, double end = 0)
            : base() {
            InitializeComponent();
            this.Icon = Icon.ExtractAssociatedIcon(Application.ExecutablePath);

            // Non-client height (border and title), added back when the form is resized to fit its
            // content.
            int diff = Height - ClientRectangle.Height;
            int height = 0;

            m_model = model;
            m_parent = parent;
            m_captype = captype;
            UpdateGroupOptions(captype == 2);
            BindData();

            // Each GetHeightForm call stacks a group below the previous one and returns the next
            // free Y. Example with gap 5: options Top 5, height 86, returns 96. Windows Top 96,
            // height 202, returns 303.
            height = GetHeightForm(grpOptions, null, 5);
            height = GetHeightForm(grpWindows, grpOptions, 5);
            if (captype < 2) {
                Text = "Generate Image";
                grpAnimation.Visible = false;
                rbSingleImg.Checked = true;
                m_settings = new ImageSettings();
            }
            else if (captype == 2) {
                Text = "Generate Animation";
                // Animation Timing goes below the windows group. Example: Top 96+202+5=303, height
                // 88, giving a button row at 396.
                height = GetHeightForm(grpAnimation, grpWindows, 5);
                if (model != null) {
                    CommonLib.CreateDirectory(Path.Combine(model.WorkPath, "#animations\\"));
                }
                // With no range given, the range defaults to the whole time series in days from
                // its base date. Example: base Jan 1 and times from Jan 2 to Jan 11 give start 1
                // and end 10.
                if (start == 0 && end == 0 && times != null && times.Times.Length > 0) {
                    start = times.Times[0].ToOADate() - times.BaseDate.ToOADate();
                    end = times.Times[times.Times.Length - 1].ToOADate() - times.BaseDate.ToOADate();
                }
                m_settings = new VideoSetting();
            }
            var btnTop = btnArrange.Top = chkListAll.Top = height;
            btnCancel.Top = btnOK.Top = btnTop;
            // Form height is the non-client height, plus the button row's top, the button height
            // and 8 pixels of margin.
            Height = diff + height + btnOK.Height + 5 + 3;
            this.m_settings.ReadSetting(m_model.Hash);
            if (m_settings is VideoSetting) {
                VideoSetting vs = m_settings as VideoSetting;
                // Saved values win; the constructor arguments are used only where the saved time
                // is 0.
                vs.StartTime = vs.StartTime == 0 ? start : vs.StartTime;
                vs.EndTime = vs.EndTime == 0 ? end : vs.EndTime;
                // Setting these fires txtStart_TextChanged and txtEnd_TextChanged, which also fill
                // the date boxes. The next two lines then set the dates explicitly in the shared
                // date format.
                txtStart.Text = vs.StartTime.ToString("F6");
                txtEnd.Text = vs.EndTime.ToString("F6");
                tbxStartDate.Text = m_model.Timing.DateBase.AddDays(vs.StartTime).ToString(StringConstants.FormatDateTime);
                tbxStopDate.Text = m_model.Timing.DateBase.AddDays(vs.EndTime).ToString(StringConstants.FormatDateTime);
            }
            txtFileName.Text = GetExportFileName(captype == 2);
        }
        /// <summary>
        /// Swaps the image radio buttons (separated or single) for the AVI and MP4 radio buttons,
        /// putting the latter in the same columns.
        /// </summary>
        private void UpdateGroupOptions(bool video) {
            chkAVI.Visible = video;
            chkMP4.Visible = video;
            rbMultiImg.Visible = !video;
            rbSingleImg.Visible = !video;
            if (video) {
                chkAVI.Left = rbMultiImg.Left;
                chkMP4.Left = rbSingleImg.Left;
            }
        }
        /// <summary>
        /// Builds the default output path in the working folder for group 3 (animations) or group 2
        /// (images), creating the folder if needed. A single listed window picks a name from its
        /// type: CellMap_, 3D_, the view's own name, or the chart's export name.
        /// </summary>
        private string GetExportFileName(bool isAVI) {
            string fn = "";
            string folder = isAVI ? FolderSettings.GetWorkingFolderByGroup(m_model.Hash, 3, "")
                : FolderSettings.GetWorkingFolderByGroup(m_model.Hash, 2, "");
            CommonLib.CreateDirectory(folder);
            string extension = isAVI ? ".avi" : ".png";
            bool find = false;
            bool active = false;
            int count = 0;
            // Scans rows for a ticked check box. At the first one, if the first listed window is a
            // chart, its export name without extension becomes the base name.
            for (int i = 0; i < m_mainforms.Count && i < dataGridView1.Rows.Count; i++) {
                if (dataGridView1.Rows[i].Cells[1].Value != null) {
                    bool.TryParse(dataGridView1.Rows[i].Cells[1].Value.ToString(), out active);
                }
                if (active && !find) {
                    if (m_mainforms[0] is frmPlotEEChart) {
                        fn = Path.GetFileNameWithoutExtension((m_mainforms[0] as frmPlotEEChart).EFDC_Chart.FileExport);
                    }
                    find = true;
                    count++;
                }
            }
            if (m_mainforms.Count == 1) {
                if (m_mainforms[0] is frmCellMap) {
                    return Path.Combine(folder, "CellMap_" + extension);
                }
                else if (m_mainforms[0] is frmView2D) {
                    fn = (m_mainforms[0] as frmView2D).GetExportFileName();
                    return Path.Combine(folder, fn + extension);
                }
                else if (m_mainforms[0] is frmView3D) {
                    return Path.Combine(folder, "3D_" + extension);
                }
                else if (m_mainforms[0] is frmPlotEEChart) {
                    fn = Path.GetFileNameWithoutExtension((m_mainforms[0] as frmPlotEEChart).EFDC_Chart.FileExport);
                    return Path.Combine(folder, fn + extension);
                }
            }
            // With no base name found this yields just the extension, e.g. ".png", in the folder.
            return count > 1 ? Path.Combine(folder, "Export" + extension) : Path.Combine(folder, fn + extension);
        }
        /// <summary>
        /// Makes the group visible, optionally resizes it, and places it gap pixels below aboveGrp,
        /// or at gap when there is none. It returns the Y just below the group plus gap.
        /// </summary>
        private int GetHeightForm(GroupBox grp, GroupBox aboveGrp, int gap, int grpHeight = 0) {
            grp.Visible = true;
            if (grpHeight > 0)
                grp.Height = grpHeight;
            grp.Top = aboveGrp == null ? gap : aboveGrp.Top + aboveGrp.Height + gap;
            return grp.Top + grp.Height + gap;
        }
        /// <summary>
        /// Fills the grid from the parent's children in z-order. Map windows are offered only for
        /// image captures. The active MDI child starts ticked.
        /// </summary>
        private void BindData() {
            int index = 0;

            m_rect = m_parent.ClientRectangle;
            // Makes sure enough rows exist before writing by index. The grid is trimmed to the
            // main-window count afterwards.
            dataGridView1.RowCount = m_parent.MdiChildren.Length;

            foreach (Form c in ControlsHelper.GetChildrenSortedByZOrder(m_parent)) {
                if (c.Visible && ((c is frmCellMap && m_captype < 2) || (c is frmView2D) || (c is frmView3D) || (c is frmPlotEEChart))) {
                    m_mainforms.Add(c);
                    dataGridView1.Rows[index].Cells[0].Value = c;
                    if (m_parent.ActiveMdiChild == c)
                        dataGridView1.Rows[index].Cells[1].Value = true;
                    index++;
                }
                else if (c.Visible)
                    m_subforms.Add(c);
            }
            
            dataGridView1.RowCount = m_mainforms.Count;
        }

        /// <summary>
        /// The button's DialogResult is OK. Setting DialogResult to None in this handler keeps the
        /// dialog open so the input can be corrected.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e) {
            // Removes any existing output first. If the file still exists afterwards it is treated
            // as locked, and the dialog closes with No.
            Utilities.DeleteFile(txtFileName.Text);
            if (!CommonLib.IsValidPath(txtFileName.Text, true))
            {
                DialogResult = DialogResult.None;
                return;
            }
            if (File.Exists(txtFileName.Text)) {
                DialogService.Show("This file is being used, please change the file name or close the AVI viewer.");
                DialogResult = DialogResult.No;
                return;
            }
            // Must run before settings are filled, since it produces m_rect and the ExportForms
            // list.
            getWindowsRect();
            if (chkAVI.Visible) {
                if (m_settings is VideoSetting) {
                    VideoSetting aviSetting = m_settings as VideoSetting;
                    double start, end;
                    if (double.TryParse(txtStart.Text, out start) && double.TryParse(txtEnd.Text, out end)) {
                        aviSetting.StartTime = start;
                        aviSetting.EndTime = end;
                    }
                    else {
                        DialogService.Show("Invalid Start Time or Stop Time!");
                        txtStart.Focus();
                        DialogResult = DialogResult.None;
                        return;
                    }
                    // Time skip and frame rate are clamped to at least 1.
                    if (aviSetting.TimeSkip < 1)
                        aviSetting.TimeSkip = 1;
                    if (aviSetting.FrameRate < 1)
                        aviSetting.FrameRate = 1;
                }
            }
            else {
                // Single Image maps to 0 and Separated Images to 1.
                m_captype = rbSingleImg.Checked ? 0 : 1;
            }
            m_settings.Bound = m_rect;
            m_settings.FileName = txtFileName.Text;
            m_settings.SaveSetting(m_model.Hash);
            DialogResult = DialogResult.OK;
        }
        /// <summary>
        /// Computes the union of the ticked windows' outer rectangles. If nothing is ticked it
        /// falls back to the parent's client area.
        /// </summary>
        private void getWindowsRect() {
            int w = int.MaxValue;
            int h = int.MaxValue;
            int w2 = 0;
            int h2 = 0;
            Point p, p2;
            m_forms.Clear();
            foreach (DataGridViewRow row in dataGridView1.Rows) {
                if (Convert.ToBoolean((row.Cells[1] as DataGridViewCheckBoxCell).Value)) {
                    m_forms.Add(row.Cells[0].Value);
                    Form f = (Form)row.Cells[0].Value;
                    p = WinCapture.PointToCurrentScreen(f, Point.Empty);
                    // Half the horizontal non-client width is one side border. Vertical non-client
                    // minus that is title bar plus top border. The offset moves the client origin
                    // out to the window's outer corner.
                    int borderWidth = (f.Width - f.ClientSize.Width) / 2;
                    int borderHeight = f.Height - f.ClientSize.Height - borderWidth;
                    p.Offset(-borderWidth, -borderHeight);
                    p2 = new Point(p.X + f.Width, p.Y + f.Height);
                    // View and chart windows supply their own export corners, replacing the
                    // outer-window estimate.
                    if (f is frmView2D) {
                        (p, p2) = (f as frmView2D).GetExportPoints();
                    }
                    else if (f is frmView3D) {
                        (p, p2) = (f as frmView3D).GetExportPoints();
                    }
                    else if (f is frmPlotEEChart) {
                        (p, p2) = (f as frmPlotEEChart).GetExportPoints();
                    }
                    // This grows a bounding box over all checked windows: left/top take the
                    // minimum and right/bottom the maximum. Left and top start at the largest
                    // int value, and right and bottom start at 0.
                    if (w > p.X)
                        w = p.X;
                    if (w2 < p2.X)
                        w2 = p2.X;
                    if (h > p.Y)
                        h = p.Y;
                    if (h2 < p2.Y)
                        h2 = p2.Y;
                }
            }
            // Both maxima still 0 means no row was ticked.
            if (w2 == 0 && h2 == 0) {
                m_rect = m_parent.ClientRectangle;
            }
            else {
                int widght = w2 - w; int height = h2 - h;
                // Odd sizes are rounded up by one, e.g. 801x600 becomes 802x600, so both
                // dimensions are even.
                if (widght % 2 != 0)
                    widght++;
                if (height % 2 != 0)
                    height++;
                m_rect = new Rectangle(w, h, widght, height);
            }
        }
        /// <summary>
        /// The filter list depends on the mode: image formats for captypes 0 and 1, and only the
        /// ticked video format for 2. A cancelled dialog leaves the current name unchanged.
        /// </summary>
        private void btnSelectFile_Click(object sender, EventArgs e) {
            string fileName = "";
            if (m_captype < 2)
                fileName = GetFileName(
                    "PNG Images (*.png)|*.png|JPEG Images (*.jpg)|*.jpg;*.jpeg|TIFF Images (*.tif)|*.tif;*.tiff|GIF Images (*.gif)|*.gif|Bitmap Images (*.bmp)|*.bmp");
            else if (m_captype == 2) {
                if (chkAVI.Checked)
                    fileName = GetFileName("AVI Files (*.avi)|*.avi");
                else if (chkMP4.Checked)
                    fileName = GetFileName("MP4 Files (*.mp4)|*.mp4");
            }
            if (!string.IsNullOrEmpty(fileName))
                txtFileName.Text = fileName;
        }
        /// <summary>
        /// Opens a save dialog starting in the mode's working folder, or the current file's folder
        /// when a name exists. It remembers the chosen folder for next time and returns null on
        /// cancel or on error.
        /// </summary>
        private string GetFileName(string filter) {
            try {
                SaveFileDialog saveFileDialog = new SaveFileDialog();
                saveFileDialog.Filter = filter;
                saveFileDialog.FilterIndex = 1;
                saveFileDialog.RestoreDirectory = true;
                if (CapType < 2)
                    saveFileDialog.InitialDirectory = FolderSettings.GetWorkingFolderByGroup(m_model.Hash, 2, "");
                else if (CapType == 2)
                    saveFileDialog.InitialDirectory = FolderSettings.GetWorkingFolderByGroup(m_model.Hash, 3, "");
                if (txtFileName.Text.Length > 0) {
                    saveFileDialog.InitialDirectory = GetCurrentFilePath();
                    saveFileDialog.FileName = Path.GetFileName(txtFileName.Text);
                }
                if (saveFileDialog.ShowDialog(this) == DialogResult.OK) {
                    if (CapType < 2)
                        FolderSettings.SetWorkingFolderByGroup(m_model.Hash, 2, Path.GetDirectoryName(saveFileDialog.FileName));
                    else if (CapType == 2)
                        FolderSettings.SetWorkingFolderByGroup(m_model.Hash, 3, Path.GetDirectoryName(saveFileDialog.FileName));
                    return saveFileDialog.FileName;
                }
                return null;
            }
            catch (Exception e) {
                DialogService.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
        }
        /// <summary>
        /// Prefers the stored working folder. Otherwise it takes the text up to and including its
        /// last backslash, e.g. "C:\out\a.png" gives "C:\out\". A name with no backslash gives an
        /// empty string.
        /// </summary>
        private string GetCurrentFilePath() {
            string path = "";
            if (CapType < 2) {
                path = FolderSettings.GetWorkingFolderByGroup(m_model.Hash, 2, "");
                if (path != "")
                    return path;
            }
            else if (CapType == 2) {
                path = FolderSettings.GetWorkingFolderByGroup(m_model.Hash, 3, "");
                if (path != "")
                    return path;
            }
            return txtFileName.Text.Substring(0, txtFileName.Text.LastIndexOf("\\") + 1);
        }
        /// <summary>
        /// Sends the ticked windows as the sender of the main form's arrange handler, so the parent
        /// must be a frmMain.
        /// </summary>
        private void btnArrange_Click(object sender, EventArgs e) {
            List<object> list = new List<object>();
            foreach (DataGridViewRow row in dataGridView1.Rows) {
                if (Convert.ToBoolean((row.Cells[1] as DataGridViewCheckBoxCell).Value)) {
                    list.Add(row.Cells[0].Value);
                }
            }
            (m_parent as frmMain).mnuArrangeWindows_Click(list, null);
        }
        /// <summary>
        /// Arrange needs at least two ticked windows, and OK needs at least one.
        /// </summary>
        private void dataGridView1_CellValueChanged(object sender, DataGridViewCellEventArgs e) {
            int count = 0;
            foreach (DataGridViewRow row in dataGridView1.Rows) {
                if (Convert.ToBoolean((row.Cells[1] as DataGridViewCheckBoxCell).Value)) {
                    count++;
                }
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
        /// Commits a check-box click at once, so CellValueChanged fires immediately instead of when
        /// focus leaves the cell.
        /// </summary>
        private void dataGridView1_CurrentCellDirtyStateChanged(object sender, EventArgs e) {
            if (dataGridView1.IsCurrentCellDirty) {
                dataGridView1.CommitEdit(DataGridViewDataErrorContexts.CurrentCellChange);
            }
        }
        /// <summary>
        /// Rows for other windows are appended after the main ones, which keep their rows and
        /// ticks. Unticking trims them off again, dropping their ticks.
        /// </summary>
        private void chkListAll_CheckedChanged(object sender, EventArgs e) {
            if (chkListAll.Checked) {
                dataGridView1.RowCount = m_subforms.Count + m_mainforms.Count;
                int index = m_mainforms.Count;
                foreach (Form f in m_subforms) {
                    dataGridView1.Rows[index].Cells[0].Value = f;
                    index++;
                }
            }
            else
                dataGridView1.RowCount = m_mainforms.Count;
        }
        private void linkVLC_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
            NetHelpers.Open("https://www.videolan.org/vlc/download-windows.html");
        }
        private void txtStart_TextChanged(object sender, EventArgs e) {
            UpdateDate(txtStart, tbxStartDate, false);
        }
        private void txtEnd_TextChanged(object sender, EventArgs e) {
            UpdateDate(txtEnd, tbxStopDate, false);
        }
        private void tbxStartDate_TextChanged(object sender, EventArgs e) {
            UpdateDate(txtStart, tbxStartDate, true);
        }
        private void tbxStopDate_TextChanged(object sender, EventArgs e) {
            UpdateDate(txtEnd, tbxStopDate, true);
        }
        private void tbxStartDate_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Enter)
                UpdateDate(txtStart, tbxStartDate, true);
        }
        /// <summary>
        /// Converts between days since the model base date and a calendar date, in the direction
        /// given. Example: base 2000-01-01 with 1.5 days gives 2000-01-02 12:00. Text that fails to
        /// parse leaves the other box unchanged. The guard stops the TextChanged event on the
        /// updated box from converting back.
        /// </summary>
        private void UpdateDate(TextBox txtJulian, TextBox txtCalendar, bool Calendar2Julian) {
            if (isprocessing) return;
            isprocessing = true;
            if (Calendar2Julian) {
                DateTime date = m_model.Timing.DateBase;
                if (DateTime.TryParse(txtCalendar.Text, out date)) {
                    txtJulian.Text = (date - m_model.Timing.DateBase).TotalDays.ToString();
                }
            }
            else {
                double days = 0;
                if (double.TryParse(txtJulian.Text, out days)) {
                    txtCalendar.Text = m_model.Timing.DateBase.AddDays(days).ToString(StringConstants.FormatDateTime);
                }
            }
            isprocessing = false;
        }
        private void tbxStopDate_KeyDown(object sender, KeyEventArgs e) {
            if (e.KeyCode == Keys.Enter)
                UpdateDate(txtEnd, tbxStopDate, true);
        }
        /// <summary>
        /// Raised by both format radio buttons. It swaps the file extension to match the ticked
        /// format, but only when the current path passes validation.
        /// </summary>
        private void chkAVICompress_CheckedChanged(object sender, EventArgs e) {
            if (isprocessing) return;
            isprocessing = true;
            if (!CommonLib.IsValidPath(txtFileName.Text, true))
            {
                isprocessing = false;
                return;
            }
            if (!string.IsNullOrEmpty(txtFileName.Text)) {
                if (chkAVI.Checked)
                    txtFileName.Text = System.IO.Path.ChangeExtension(txtFileName.Text, CommonLib.AVIFileExtension);
                else if (chkMP4.Checked)
                    txtFileName.Text = System.IO.Path.ChangeExtension(txtFileName.Text, CommonLib.MP4FileExtension);
            }
            isprocessing = false;
        }
        /// <summary>
        /// Copies the current start and stop days into the video settings first, so the options
        /// dialog edits up-to-date values.
        /// </summary>
        private void cmdSetting_Click(object sender, EventArgs e) {
            if (chkAVI.Visible) {
                if (float.TryParse(txtStart.Text, out float starttime)
                    && float.TryParse(txtEnd.Text, out float stoptime)) {
                    if (m_settings is VideoSetting vs) {
                        vs.StartTime = starttime;
                        vs.EndTime = stoptime;
                    }
                }
            }

            var frm = new frmVideoOptions(m_settings);
            Utilities.SetControlCenter(this, frm);
            frm.ShowDialog();
        }
        /// <summary>
        /// Returns null when there are no settings or either dimension is 0, meaning no explicit
        /// output size.
        /// </summary>
        public Size? GetOutputSize() {
            if (m_settings == null)
                return null;
            if (m_settings.Width == 0 || m_settings.Height == 0)
                return null;
            return new Size(m_settings.Width, m_settings.Height); ;
        }
    }
}
