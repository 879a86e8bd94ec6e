/*
 * Handles user interaction around the plotted chart: data export, keyboard navigation, draggable
 * comment boxes, contour toggling, axis and legend font sizing, station selection and
 * frame-by-frame video capture. Comment text lives in EEChart1.Comments, and each comment is
 * mirrored by a PictureBox in picComments whose Tag holds the comment's index; the paint and mouse
 * handlers use that Tag to read the comment and write its position back. Dragging relies on the
 * MouseDown handler setting m_mouseDown and m_prev before MouseMove runs. Video export steps
 * timeControl1 through its time indices, renders the chart into a bitmap at each step through
 * GetBitmap and DrawChartImage, saves numbered PNG frames into a timestamped working folder, and
 * hands that folder to the video settings to build the movie. Several handlers set
 * EEChart1.IsChanged after an edit so the layout counts as modified.
 */
using EVRALIX;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Parameters = EVRALIX.Common.Enums.Parameters;


namespace EVRALIX
{
    public partial class frmPlotEEChart : System.Windows.Forms.Form
    {
        /// <summary>
        /// Asks for a .dat target, starting in the last export folder with the current export name.
        /// It then writes the data through ExportToFile. Only after the write succeeds is the file
        /// remembered, stored on the chart and its folder kept for next time. Any exception,
        /// including one from ExportToFile, is shown in an error box and skips the remaining steps.
        /// </summary>
        public virtual void btnExport_Click(object sender, EventArgs e)
        {
            try
            {
                var dialog = new SaveFileDialog();
                dialog.Filter = "TS Data Files (*.dat)|*.dat|All Files (*.*)|*.*";
                dialog.Title = "Save Time Series File";
                dialog.InitialDirectory = DataExportPath;
                // The extension is replaced, so a DataExportFileName of "run1.csv" proposes
                // "run1.dat".
                dialog.FileName = Path.GetFileNameWithoutExtension(DataExportFileName) + ".dat";


                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.Cursor = Cursors.WaitCursor;
                    ExportToFile(dialog.FileName);
                    RememberUserDataExportFile(dialog.FileName);
                    EFDC_Chart.FileName = dialog.FileName;
                    this.Cursor = Cursors.Default;
                    // The next export dialog then opens in the same folder.
                    DataExportPath = Path.GetDirectoryName(dialog.FileName);
                }
            }
            catch (Exception x)
            {
                DialogService.Show(x.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Form-level key handling is delegated to ProcessKeyDown.
        /// </summary>
        protected void frm_PlotTimeSeries_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            ProcessKeyDown(e.KeyCode);
        }

        /// <summary>
        /// Arrow keys on the chart call the same handlers as the move buttons, so one key press
        /// acts like one button click. Other keys are ignored here.
        /// </summary>
        protected void EEChart1_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            if (e.KeyCode == Keys.Left)
            {
                btnMoveLeft_Click(sender, e);
                return;
            }
            if (e.KeyCode == Keys.Right)
            {
                btnMoveRight_Click(sender, e);
                return;
            }
            if (e.KeyCode == Keys.Up)
            {
                btnMoveUp_Click(sender, e);
                return;
            }
            if (e.KeyCode == Keys.Down)
            {
                btnMoveDown_Click(sender, e);
                return;
            }
        }

        /// <summary>
        /// The marker dialog receives the chart's marker collection and the chart itself. Only on
        /// OK is the chart repainted and flagged as changed.
        /// </summary>
        public void btnMarker_Click(object sender, EventArgs e)
        {
            var frmMarker = new frmMarkerOptions(EEChart1.Markers, EEChart1);
            Common.Utilities.SetControlCenter(this, frmMarker);
            if (frmMarker.ShowDialog(this) == DialogResult.OK)
            {
                EEChart1.Invalidate();
                EEChart1.IsChanged = true;
            }
        }
        /// <summary>
        /// Removes each comment box that is still hosted in EEChart1.Controls and disposes it.
        /// Boxes that are not on the chart, such as those for hidden comments, which
        /// InitPicComments never adds, are skipped. The picComments list itself is not emptied
        /// here; InitPicComments clears and refills it.
        /// </summary>
        public void RemovePicComments()
        {
            for (int i = 0; i < picComments.Count; i++)
            {
                if (picComments != null &&
                    picComments.Count > 0 &&
                    i < picComments.Count &&
                    picComments.Count > i &&
                    EEChart1.Controls.Contains(picComments[i]))
                {
                    picComments[i].Paint -= (s, e) => picComment_Paint(s, e);
                    picComments[i].MouseClick -= (s, e) => picComment_MouseClick(s, e);
                    picComments[i].MouseDown -= (s, e) => picComment_MouseDown(s, e);
                    picComments[i].MouseMove -= (s, e) => picComment_MouseMove(s, e);

                    EEChart1.Controls.Remove(picComments[i]);
                    picComments[i].Dispose();
                }
            }
        }

        /// <summary>
        /// Rebuilds picComments so that box i matches EEChart1.Comments[i]. One PictureBox is
        /// created per comment first; then each visible comment's box is sized to its measured
        /// text, placed and added to the chart. Hidden comments still get a box, which is set
        /// invisible and not added, so the indices stay aligned for the Tag lookups in the
        /// handlers.
        /// </summary>
        public void InitPicComments()
        {
            if (EEChart1.Comments != null)
            {
                if (picComments != null)
                {
                    picComments.Clear();
                }

                // Every box is created before any is configured, so picComments[i] exists for
                // every comment index used below.
                for (int i = 0; i < EEChart1.Comments.Count; i++)
                {
                    picComments.Add(new PictureBox());
                }

                for (int i = 0; i < EEChart1.Comments.Count; i++)
                {
                    EVRALIXComment = EEChart1.Comments[i];
                    if (EVRALIXComment.Visible)
                    {
                        Graphics g = picComments[i].CreateGraphics();
                        // This measurement, truncated to whole pixels, sets the first box size.
                        // The Paint handler later remeasures the text and adds two pixels of
                        // width.
                        SizeF s = g.MeasureString(EVRALIXComment.Text, EVRALIXComment.Font);
                        if (i >= EEChart1.Comments.Count)
                        {
                            i = EEChart1.Comments.Count - 1;
                        }
                        picComments[i].BorderStyle = BorderStyle.FixedSingle;
                        picComments[i].TabStop = false;

                        // A comment whose stored location is negative, or lies beyond cWidth or
                        // cHeight after subtracting the box's current width or height, is moved to
                        // the chart centre. For example, with cWidth 800 and cHeight 600 it moves
                        // to (400, 300).
                        if (EEChart1.Comments[i].Location.X - picComments[i].Width >= EEChart1.cWidth
                            || EEChart1.Comments[i].Location.Y - picComments[i].Height >= EEChart1.cHeight
                            || EEChart1.Comments[i].Location.X < 0
                            || EEChart1.Comments[i].Location.Y < 0)
                        {
                            EEChart1.Comments[i].Location = new Point(EEChart1.cWidth / 2, EEChart1.cHeight / 2);
                        }
                        // The stored comment position and the box's Location share the chart's
                        // client coordinates, because the drag handler writes the box location
                        // back unchanged. Rounding turns the position into whole pixels.
                        picComments[i].Location = System.Drawing.Point.Round(EEChart1.Comments[i].Location);//form location
                        picComments[i].Name = "picComment_" + (i + 1).ToString();
                        // Tag carries the comment index; every handler reads it to find the
                        // comment this box shows.
                        picComments[i].Tag = i;
                        picComments[i].Size = new System.Drawing.Size((int)s.Width, (int)s.Height);
                        picComments[i].BackColor = Color.White;
                        picComments[i].Show();
                        EEChart1.Controls.Add(picComments[i]);
                    }
                    picComments[i].Visible = EVRALIXComment.Visible;
                }
                // Handlers are attached to every box, hidden ones included, once all boxes are
                // configured.
                for (int i = 0; i < picComments.Count; i++)
                {
                    PictureBox pcomment = picComments[i];
                    EVRALIXComment = EEChart1.Comments[i];
                    pcomment.Paint += new PaintEventHandler(picComment_Paint);
                    pcomment.MouseMove += new MouseEventHandler(picComment_MouseMove);
                    pcomment.MouseDown += new MouseEventHandler(picComment_MouseDown);
                    pcomment.MouseClick += new MouseEventHandler(picComment_MouseClick);
                }
            }
        }

        /// <summary>
        /// Finds the comment through the box's Tag and ignores an index that is no longer inside
        /// Comments. It resizes the box to the text measured with the paint Graphics, then draws
        /// the comment with DrawPicComment.
        /// </summary>
        protected void picComment_Paint(object sender, PaintEventArgs e)
        {
            PictureBox comment = (PictureBox)sender;
            int cindex = (int)comment.Tag;
            if (cindex < 0 || cindex >= EEChart1.Comments.Count)
            {
                return;
            }

            EVRALIXComment = EEChart1.Comments[cindex];
            Graphics g = e.Graphics;
            SizeF s = g.MeasureString(EVRALIXComment.Text, EVRALIXComment.Font);
            // Convert.ToInt32 rounds rather than truncates, so a measured width of 57.6 gives 58 +
            // 2 = 60 pixels.
            comment.Width = Convert.ToInt32(s.Width) + 2;
            comment.Height = Convert.ToInt32(s.Height);

            DrawPicComment(g, EVRALIXComment);
        }

        /// <summary>
        /// Drags the box while the left button is held after a MouseDown. The box moves by the
        /// cursor's offset from the press point and its new location is written back to the
        /// comment.
        /// </summary>
        protected void picComment_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left && m_mouseDown)
            {
                PictureBox comment = (PictureBox)sender;
                if (comment.Location == EEChart1.PointLocation)
                {
                    return;
                }

                if ((int)comment.Tag < 0 || (int)comment.Tag > EEChart1.Comments.Count)
                {
                    return;
                }
                // The move is skipped if the cursor's position inside the box plus the box's width
                // or height exceeds the parent's width or height.
                if (e.X + comment.Width > comment.Parent.Width
                    || e.Y + comment.Height > comment.Parent.Height)
                {
                    return;
                }

                // m_prev is not updated after the move. Because e is relative to the box, which
                // moved with the cursor, the offset stays equal to the cursor's travel since the
                // last move. Example: pressed at (10, 5) and now at (14, 5), the box shifts 4
                // pixels right.
                comment.Location = new Point(comment.Location.X - ((int)m_prev.X - e.X), comment.Location.Y - ((int)m_prev.Y - e.Y));
                // The position is written back only when the index lies inside Comments.
                if ((int)comment.Tag < EEChart1.Comments.Count)
                {
                    EEChart1.Comments[(int)comment.Tag].Location = comment.Location;
                }
            }
        }

        /// <summary>
        /// Records that a press happened and where it was, relative to the box, for MouseMove to
        /// use.
        /// </summary>
        protected void picComment_MouseDown(object sender, MouseEventArgs e)
        {
            m_mouseDown = true;
            m_prev = e.Location;
        }

        /// <summary>
        /// A right click opens the comment dialog for this box's comment index. On OK both the
        /// chart and the box repaint, and the box's Paint handler resizes it to fit any new text.
        /// </summary>
        protected void picComment_MouseClick(object sender, MouseEventArgs e)
        {
            PictureBox comment = (PictureBox)sender;
            if (e.Button == MouseButtons.Right)
            {
                frmCompanyData frm = new frmCompanyData(EEChart1, (int)comment.Tag);
                Common.Utilities.SetControlCenter(this, frm);
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    EEChart1.Invalidate();
                    comment.Invalidate();
                }
            }
        }

        /// <summary>
        /// Places picLegend at the legend's stored position, then pulls it back into its parent
        /// when it sits wholly off the left or top edge or starts past the right or bottom edge. It
        /// then copies the chart's current size into EFDC_Chart's cWidth and cHeight. A size change
        /// marks the chart as changed only when the form is not loading, so the initial layout does
        /// not count as an edit.
        /// </summary>
        protected virtual void frm_PlotTimeSeries_Resize(object sender, EventArgs e)
        {
            picLegend.Location = new Point(EEChart1.Legend.Left, EEChart1.Legend.Top);
            if (picLegend.Width + picLegend.Left < 0)
                picLegend.Left = 0;
            // Example: with a parent 500 wide and a legend 120 wide at Left 520, the legend moves
            // to Left 380.
            if (picLegend.Left > picLegend.Parent.Width)
                picLegend.Left = picLegend.Parent.Width - picLegend.Width;

            if (picLegend.Height + picLegend.Top < 0)
                picLegend.Top = 0;
            if (picLegend.Top > picLegend.Parent.Height)
                picLegend.Top = picLegend.Parent.Height - picLegend.Height;

            if (EFDC_Chart.cHeight != EFDC_Chart.Size.Height)
            {
                EFDC_Chart.cHeight = EFDC_Chart.Size.Height;
                if (!IsLoading)
                {
                    EEChart1.IsChanged = true;
                }
            }
            if (EFDC_Chart.cWidth != EFDC_Chart.Size.Width)
            {
                EFDC_Chart.cWidth = EFDC_Chart.Size.Width;

                if (!IsLoading)
                {
                    EEChart1.IsChanged = true;
                }
            }
        }
        /// <summary>
        /// The typed character is cast to Keys, so its character code is treated as the key code
        /// with the same number.
        /// </summary>
        protected void EEChart1_KeyPress(object sender, KeyPressEventArgs e)
        {
            ProcessKeyDown((Keys)e.KeyChar);
        }

        /// <summary>
        /// The menu item toggles its own check mark and passes the new state on.
        /// </summary>
        protected void showContourToolStripMenuItem_Click(object sender, EventArgs e)
        {
            showContourToolStripMenuItem.Checked = !showContourToolStripMenuItem.Checked;
            showContour_Click(showContourToolStripMenuItem.Checked);
        }
        /// <summary>
        /// Only updates the check mark; no profile's contour state changes.
        /// </summary>
        public void ShowContour(bool ischeck)
        {
            showContourToolStripMenuItem.Checked = ischeck;
        }
        public void ShowbtnCountour(bool show)
        {
            btnContourSettings.Visible = show;
        }
        /// <summary>
        /// Returns the first profile whose view layer is not a velocity, wind or wave vector layer.
        /// A profile without an EFDC_Layer or without a parameter counts as non-vector. Returns
        /// null when there are no profiles or all of them are vector layers.
        /// </summary>
        private ChartProfile GetFirstNonVectorProfile()
        {
            if (EEChart1.Profiles == null) return null;
            foreach (ChartProfile prof in EEChart1.Profiles)
            {
                var vl = prof.ViewLayer as EFDC_Layer;
                if (vl != null && vl.Parameter != null && (vl.Parameter.ID == Parameters.VelocityVector || vl.Parameter.ID == Parameters.WindVector || vl.Parameter.ID == Parameters.WaveVector)) continue;
                return prof;
            }
            return null;
        }
        /// <summary>
        /// The contour flag and the colour bar's visibility change together on the first non-vector
        /// profile; without such a profile nothing happens.
        /// </summary>
        public void showContour_Click(bool clicked)
        {
            var p = GetFirstNonVectorProfile();
            if (p != null)
            {
                p.IsShowContour = clicked;
				if (p.ColorBar != null) p.ColorBar.Visible = p.IsShowContour;
                EEChart1.Invalidate();
            }
        }
        /// <summary>
        /// Builds the contour from the profile's rectangle when none exists yet. The contour dialog
        /// opens only if building produced one.
        /// </summary>
        public void contourSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var p = GetFirstNonVectorProfile();
            if (p == null) return;
            if (p.Contour == null)
            {
                p.BuildContour(p.Rect);
            }
            if (p.Contour != null)
            {
                frmContour frm = new frmContour(p.Contour, p.ColorRamp, p.ContourStyle, p.ColorBar);
                Common.Utilities.SetControlCenter(this, frm);
                if (frm.ShowDialog(this) == DialogResult.OK)
                {
                    EEChart1.Invalidate();
                }
            }
        }

        #region Comments
        /// <summary>
        /// On OK the comment boxes are rebuilt: the old boxes come off the chart first, so none
        /// stay hosted next to the new ones. InitPicComments then recreates one box per comment,
        /// and the chart is flagged as changed.
        /// </summary>
        public void btnComments_Click(object sender, EventArgs e)
        {
            frmCompanyData frm = new frmCompanyData(EEChart1);
            Common.Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                this.RemovePicComments();
                EEChart1.Invalidate();
                this.InitPicComments();

                EEChart1.IsChanged = true;
            }
        }
        #endregion

        /// <summary>
        /// After the video export, if the time control follows global time, the current time is
        /// sent through GotoTimeClicked, with IsProcess set true for the length of the call.
        /// </summary>
        public void btnAnimation_Click(object sender, EventArgs e)
        {
            this.ExportVideo();

            if (timeControl1.UseGlobal && GotoTimeClicked != null)
            {
                IsProcess = true;
                this.GotoTimeClicked(this.timeControl1.Value, e);
                IsProcess = false;
            }
        }
        #region Video & Screen Capture
        /// <summary>
        /// Renders the chart off-screen at rect's size through GetBitmap and draws the result into
        /// a new bitmap, offset by the control's screen origin minus rect's origin. ExportVideo
        /// passes a rect that starts at the chart's own screen origin, so the offset there is zero.
        /// </summary>
        private Bitmap BitmapFromControls(Control ctl, Rectangle rect)
        {
            Bitmap bitmap = new Bitmap(rect.Width, rect.Height, PixelFormat.Format32bppArgb);
            Graphics g = Graphics.FromImage(bitmap);
            var bc = GetBitmap(rect.Width, rect.Height);
            Point p = WinCapture.PointToCurrentScreen(ctl, Point.Empty);
            g.DrawImage(bc, new Point(p.X - rect.X, p.Y - rect.Y));
            g.Dispose();

            return bitmap;
        }
        /// <summary>
        /// The time control is played or stopped here only when it does not follow global time.
        /// </summary>
        private void TimeControlPlayOrStop(bool play)
        {
            if (!timeControl1.UseGlobal)
            {
                timeControl1.PlayOrStop(play);
            }
        }
        /// <summary>
        /// Asks the video dialog for a time range, finds the matching index range in the time
        /// control's times, and saves one PNG per step. The first frame is at iFirst, then every
        /// TimeSkip-th index after it, up to but not including iLast. Frames go to a new
        /// timestamped folder under the model's working folder, and CreateVideoFromFrames turns
        /// that folder into the video. If AskToESC returns true or isEscape is set, capture ends
        /// early, but the video is still built from the frames already saved.
        /// </summary>
        private void ExportVideo()
        {
            var m = m_model;
            var times = timeControl1.GetTimes(m.Timing.DateBase);
            // times must hold at least one entry. t0 and t1 make the dialog default to the full
            // range.
            double t0 = times[0];
            double t1 = times[times.Length - 1];
            bool showGlobal = timeControl1.ShowGlobal;
            string fileName = Path.GetFileNameWithoutExtension(EFDC_Chart.FileExport);

            var frm = new Common.Graphics.Settings.frmAVIExport(m_model.Hash, fileName, m.Timing.DateBase, t0, t1);
            Common.Utilities.SetControlCenter(this, frm);

            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                frm.Visible = false;
                EVRALIX.Common.Graphics.Settings.VideoSetting vidSet = frm.Settings;
                fileName = vidSet.FileName;
                Application.DoEvents();
                t0 = vidSet.StartTime;
                t1 = vidSet.EndTime;
                int iFirst = 0;
                int iLast = times.Length;
                // Each index ends on the last time not after its bound. Example: times 0, 1, 2, 3
                // with StartTime 1.5 and EndTime 3 give iFirst 1 and iLast 3, so frames are taken
                // at indices 1 and 2. When EndTime is below every time, iLast stays at
                // times.Length.
                for (int i = 0; i < times.Length; i++)
                {
                    if (t0 >= times[i]) iFirst = i;
                    if (t1 >= times[i]) iLast = i;
                }
                timeControl1.Play = true;
                TimeControlPlayOrStop(true);
                
                // Global display is off during capture and is restored from showGlobal afterwards,
                // both on completion and in the catch.
                timeControl1.ShowGlobal = false;
                timeControl1.Index = iFirst;
                // The capture rectangle is the chart's screen bounds, taken once, so every frame
                // has the same size.
                var rect = new Rectangle(WinCapture.PointToCurrentScreen(this.EEChart1, Point.Empty), this.EEChart1.Size);
                var bmp = BitmapFromControls(this.EEChart1, rect);
                int frameIndex = 0;

                //Prepare folder, frame names
                string path = Common.SystemHelpers.FolderSettings.GetWorkingFolderByGroup(m.Hash, 3, "");
                // The timestamped subfolder keeps each export's frames apart.
                path = Path.Combine(path, DateTime.Now.ToString("yyyyMMddHHmmss"));
                Common.CommonLib.CreateDirectory(path);
                // Frame names are 1-based and padded to four digits, such as frame0001.png, so
                // sorting by name gives capture order.
                bmp.Save(Path.Combine(path, "frame" + (frameIndex + 1).ToString("D4") + ".png"));
                try
                {

                    // The escape flag is cleared so a value left from an earlier run does not end
                    // capture at once.
                    Common.Utilities.isEscape = false;
                    //Capture and save bitmaps
                    for (int i = iFirst + 1; i < iLast; i += vidSet.TimeSkip)
                    {
                        if (Utilities.AskToESC("Animation"))
                            break;
                        if (Common.Utilities.isEscape)
                            break;
                        frameIndex++;

                        // Each frame is captured after Index is set to this step.
                        timeControl1.Index = i;
                        using (var bmp2 = BitmapFromControls(this.EEChart1, rect))
                        {
                            bmp2.Save(Path.Combine(path, "frame" + (frameIndex + 1).ToString("D4") + ".png"));
                        }
                        // Pending window messages are processed between frames, which keeps the
                        // form responsive during capture.
                        Application.DoEvents();
                    }


                    timeControl1.Play = false;
                    TimeControlPlayOrStop(false);
                    timeControl1.ShowGlobal = showGlobal;
                        
                    //Export
                    vidSet.CreateVideoFromFrames(path);

                }
                catch (Exception x)
                {
                    // On any failure the first frame's bitmap is released, playback stops and
                    // global display is restored. The message goes only to the console.
                    bmp.Dispose();
                    timeControl1.ShowGlobal = showGlobal;
                    timeControl1.Play = false;
                    Console.Write(x.Message);
                }
            }
        }
        /// <summary>
        /// Opens a modal dialog for the chart's controls, centred on this form.
        /// </summary>
        public void ManageControls()
        {
            var frm = new EVRALIX.Common.SystemHelpers.Controls.frmWinCtrl(this.EEChart1);
            Common.Utilities.SetControlCenter(this, frm);
            frm.ShowDialog(this);
        }
        /// <summary>
        /// Draws the chart through DrawChartImage into a new 32-bit ARGB bitmap. The bitmap takes
        /// the chart's client size when w and h are both zero, and w by h otherwise. The caller
        /// owns the returned bitmap.
        /// </summary>
        public Bitmap GetBitmap(int w=0, int h=0)
        {
            Bitmap bmp;
            if (w == 0 && h == 0) {
                bmp = new Bitmap(EEChart1.ClientSize.Width, EEChart1.ClientSize.Height, PixelFormat.Format32bppArgb);
            }
            else
            {
                bmp = new Bitmap(w, h, PixelFormat.Format32bppArgb);
            }
            // Drawn straight onto the bitmap: Mono's GDI+ records a metafile (CreateMetafile) but
            // does not play it back, which left the bitmap blank.
            using (Graphics g = Graphics.FromImage(bmp))
            {
                // These quality settings apply to everything DrawChartImage draws into the bitmap.
                g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                g.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

                DrawChartImage(g, new RectangleF(0, 0, bmp.Width, bmp.Height));
            }
            return bmp;
        }
        /// <summary>
        /// Returns the chart's bounds in screen coordinates, using the control's full size rather
        /// than its client area.
        /// </summary>
        public Rectangle GetEEChartBounds()
        {
            Point p = EEChart1.PointToScreen(Point.Empty);
            Rectangle rect = new Rectangle(p.X, p.Y, EEChart1.Width, EEChart1.Height);
            return rect;
        }
        #endregion

        #region Axis Section
        /// <summary>
        /// Copies the title and tick-label fonts held in tmpAxis to all four axes as new
        /// point-sized Font objects, then repaints and flags the chart. Nothing happens when
        /// tmpAxis or its title is null.
        /// </summary>
        public void btnAxisFonts_Click(object sender, EventArgs e)
        {
            if (tmpAxis != null && tmpAxis.Title != null)
            {
                EEChart1.RightAxis.Title.Font = new System.Drawing.Font(tmpAxis.Title.Font.Name, tmpAxis.Title.Font.Size, tmpAxis.Title.Font.Style, GraphicsUnit.Point);
                EEChart1.RightAxis.Font = new System.Drawing.Font(tmpAxis.Font.Name, tmpAxis.Font.Size, tmpAxis.Font.Style, GraphicsUnit.Point);


                EEChart1.LeftAxis.Title.Font = new System.Drawing.Font(tmpAxis.Title.Font.Name, tmpAxis.Title.Font.Size, tmpAxis.Title.Font.Style, GraphicsUnit.Point);
                EEChart1.LeftAxis.Font = new System.Drawing.Font(tmpAxis.Font.Name, tmpAxis.Font.Size, tmpAxis.Font.Style, GraphicsUnit.Point);

                EEChart1.BottomAxis.Title.Font = new System.Drawing.Font(tmpAxis.Title.Font.Name, tmpAxis.Title.Font.Size, tmpAxis.Title.Font.Style, GraphicsUnit.Point);
                EEChart1.BottomAxis.Font = new System.Drawing.Font(tmpAxis.Font.Name, tmpAxis.Font.Size, tmpAxis.Font.Style, GraphicsUnit.Point);

                EEChart1.TopAxis.Title.Font = new System.Drawing.Font(tmpAxis.Title.Font.Name, tmpAxis.Title.Font.Size, tmpAxis.Title.Font.Style, GraphicsUnit.Point);
                EEChart1.TopAxis.Font = new System.Drawing.Font(tmpAxis.Font.Name, tmpAxis.Font.Size, tmpAxis.Font.Style, GraphicsUnit.Point);

                EEChart1.Invalidate();
                EEChart1.IsChanged = true;
            }
        }
        #endregion

        /// <summary>
        /// Grows every axis title and label font by one point. Unlike the fonts dialog, these
        /// buttons do not set IsChanged.
        /// </summary>
        public void btnIncreaseAxisFonts_Click(object sender, EventArgs e)
        {
            float size = 1f;
            UpdateFontAxis(EEChart1.RightAxis, size);
            UpdateFontAxis(EEChart1.LeftAxis, size);
            UpdateFontAxis(EEChart1.BottomAxis, size);
            UpdateFontAxis(EEChart1.TopAxis, size);
            EEChart1.Invalidate();
        }
        /// <summary>
        /// Shrinks every axis title and label font by one point; UpdateFontAxis leaves unchanged
        /// any font that would not stay above zero.
        /// </summary>
        public void btndecreaseAxisFonts_Click(object sender, EventArgs e)
        {
            float size = -1f;
            UpdateFontAxis(EEChart1.RightAxis, size);
            UpdateFontAxis(EEChart1.LeftAxis, size);
            UpdateFontAxis(EEChart1.BottomAxis, size);
            UpdateFontAxis(EEChart1.TopAxis, size);
            EEChart1.Invalidate();
        }
        /// <summary>
        /// Utility for increasing or decreasing font size
        /// </summary>
        /// <param name="axis"></param>
        /// <param name="size"></param>
        public void UpdateFontAxis(ChartAxis axis, float size)
        {
            // A font is replaced only if its new size stays positive. For example, a 1-point font
            // with size -1 would become 0 and is left as it is.
            if (axis.Title.Font.Size + size > 0)
                axis.Title.Font = new System.Drawing.Font(axis.Title.Font.Name,
                    axis.Title.Font.Size + size, axis.Title.Font.Style, GraphicsUnit.Point);
            if (axis.Font.Size + size > 0)
                axis.Font = new System.Drawing.Font(axis.Font.Name,
                axis.Font.Size + size, axis.Font.Style, GraphicsUnit.Point);
        }




        /// <summary>
        /// Adds one point to the legend, title and subtitle fonts with no upper limit, then
        /// repaints the legend and its picture box.
        /// </summary>
        public void btnincreaseLegendFonts_Click(object sender, EventArgs e)
        {
            //title
            Font font = EEChart1.Legend.Font;
            EEChart1.Legend.Font = new System.Drawing.Font(font.Name, font.Size + 1, font.Style, GraphicsUnit.Point);

            font = EEChart1.Legend.Title.Font;
            EEChart1.Legend.Title.Font = new System.Drawing.Font(font.Name, font.Size + 1, font.Style, GraphicsUnit.Point);

            font = EEChart1.Legend.SubTitle.Font;
            EEChart1.Legend.SubTitle.Font = new System.Drawing.Font(font.Name, font.Size + 1, font.Style, GraphicsUnit.Point);

            EEChart1.Legend.Invalidate();
            picLegend.Invalidate();
        }
        /// <summary>
        /// Each step returns early when its font is under one point, which also leaves every later
        /// legend font unchanged. Example: a 0.5-point legend font stops the method before the
        /// title and subtitle are touched.
        /// </summary>
        public void btndecreaseLegendFonts_Click(object sender, EventArgs e)
        {
            //title
            Font font = EEChart1.Legend.Font;
            if (font.Size < 1)
                return;
            EEChart1.Legend.Font = new System.Drawing.Font(font.Name, font.Size - 1, font.Style, GraphicsUnit.Point);

            font = EEChart1.Legend.Title.Font;
            if (font.Size < 1)
                return;
            EEChart1.Legend.Title.Font = new System.Drawing.Font(font.Name, font.Size - 1, font.Style, GraphicsUnit.Point);

            font = EEChart1.Legend.SubTitle.Font;
            if (font.Size < 1)
                return;
            EEChart1.Legend.SubTitle.Font = new System.Drawing.Font(font.Name, font.Size - 1, font.Style, GraphicsUnit.Point);

            EEChart1.Legend.Invalidate();
            picLegend.Invalidate();
        }

        #region

        /// <summary>
        /// Opening a layout uses the same handler as the menu item.
        /// </summary>
        public void btnOpen_Click(object sender, EventArgs e)
        {
            loadLayoutToolStripMenuItem_Click(sender, e);
        }
        protected virtual void frmPlotEEChart_FormClosed(object sender, FormClosedEventArgs e)
        {
        }

        /// <summary>
        /// OnClose subscribers are notified before the form closes.
        /// </summary>
        private void closeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (OnClose != null)
            {
                OnClose(this, e);
            }

            this.Close();
        }

        /// <summary>
        /// A mouse press on the form activates it.
        /// </summary>
        public void frmPlotEEChart_MouseDown(object sender, MouseEventArgs e)
        {
            Activate();
        }

        private void btnSaveAllLayout_Click_1(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Builds the window caption from "Time-Series", the run ID in brackets when a model is
        /// set, and the one-based station position when there is more than one group. For example:
        /// "Time-Series (R1). Station: 2/5".
        /// </summary>
        public override string ToString()
        {
            string s = "Time-Series" + ((m_model != null ? ($" ({m_model.RunID})") : ""));
            if (Groups != null && Groups.Count > 1)
            {
                s += $". Station: {GroupIdx + 1}/{Groups.Count}";
            }
            return s;
        }
        /// <summary>
        /// Parses the typed station number and clamps it to a zero-based group index. Text that
        /// does not parse yields 0, which becomes -1 and is then raised to 0. With 5 groups, an
        /// entry of 9 selects index 4. Listeners are then notified, and the chart, legend and
        /// caption refresh.
        /// </summary>
        public void txtCurStation_Leave(object sender, EventArgs e)
        {
            int.TryParse(txtCurStation.Text, out int i);
            GroupIdx = i - 1;
            if (GroupIdx < 0) GroupIdx = 0;
            if (GroupIdx > Groups.Count - 1) GroupIdx = Groups.Count - 1;

            if (this.OncurStation != null)
            {
                OncurStation(this, e);
            }
            EEChart1.Invalidate();
            picLegend.Invalidate();

            this.Text = ToString();
        }
        /// <summary>
        /// Enter applies the station number at once and suppresses the key so the text box does not
        /// handle it further.
        /// </summary>
        private void txtCurStation_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                e.SuppressKeyPress = true;
                txtCurStation_Leave(sender, e);
            }
        }
        /// <summary>
        /// Does nothing here; being virtual, it can be overridden by a derived form, as can the two
        /// handlers below.
        /// </summary>
        public virtual void btnNextInterval_Click(object sender, EventArgs e)
        {

        }

        public virtual void btnPreviousInterval_Click(object sender, EventArgs e)
        {

        }

        public virtual void txtCurPage_Leave(object sender, EventArgs e)
        {

        }

        private void toolStripContainer1_TopToolStripPanel_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Enter applies the page number through txtCurPage_Leave and then suppresses the key.
        /// </summary>
        private void txtCurPage_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                txtCurPage_Leave(sender, e);
                e.SuppressKeyPress = true;
            }
        }

        /// <summary>
        /// TimingFrame is raised only when a handler is attached.
        /// </summary>
        private void btnTimingFrame_Click(object sender, EventArgs e)
        {
            if (this.TimingFrame != null)
                TimingFrame(this, e);
        }

        /// <summary>
        /// Toggles the chart grid and repaints.
        /// </summary>
        public void btnShowGrid_Click(object sender, EventArgs e)
        {
            EEChart1.ShowGrid = !EEChart1.ShowGrid;
            EEChart1.Invalidate();
        }

        /// <summary>
        /// With show true, the form gets a tool-window border and the time control and status strip
        /// appear. With false, the border, time control and status strip are all hidden.
        /// </summary>
        public void ChangeFormStyle(bool show)
        {
            this.FormBorderStyle = (show ? System.Windows.Forms.FormBorderStyle.FixedToolWindow : System.Windows.Forms.FormBorderStyle.None);
            this.timeControl1.Visible = show;
            this.statusStrip1.Visible = show;
        }
        #endregion


    }
}
