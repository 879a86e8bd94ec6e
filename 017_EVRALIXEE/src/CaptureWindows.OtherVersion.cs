/*
 * Exports animation frames and still images of an OpenGL view, or of a set of chart and GL forms,
 * as PNG files. The public ExportVideo reads the output times and shows a settings dialog, then
 * turns the chosen start and end times into indices. One of two private overloads then steps
 * timeControl1.Index, saves numbered frames into a new folder and builds the video from them.
 * CaptureCombinedControls draws several forms onto one canvas at their screen positions, while
 * CaptureControls saves each form to its own indexed file. The export methods read the fields that
 * only the four-argument constructor sets.
 */
using EVRALIX.Common;
using EVRALIX.Common.FileFormats;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Graphics.Settings;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using OpenTK.WinForms;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace EVRALIX.EE
{
	public class CaptureWindows
	{
        /// <summary>
        /// Supplies Timing.DateBase for the time lookup and Hash for choosing working folders.
        /// </summary>
        private Model model;
        private Form parent;
        /// <summary>
        /// Drives the animation: the frame loops set Index to change the displayed step and use
        /// Play and PlayOrStop to start and stop playback.
        /// </summary>
        private TimeControl timeControl1;

        /// <summary>
        /// The single OpenGL view that GetBitmap captures and that the graphics export dialog
        /// receives.
        /// </summary>
        private GLControl glControl1;

        /// <summary>
        /// Leaves every field null.
        /// </summary>
        public CaptureWindows()
        {
        }

        /// <summary>
        /// For exporting
        /// </summary>
        /// <param name="_parent"></param>
        /// <param name="_model"></param>
        /// <param name="_timeControl1"></param>
        /// <param name="_glControl1"></param>
        public CaptureWindows(Form _parent, Model _model, TimeControl _timeControl1, GLControl _glControl1)
		{
			model = _model;
			parent = _parent;
			timeControl1 = _timeControl1;
            glControl1 = _glControl1;
        }

        /// <summary>
        /// Returns without exporting when there is no output, when the dialog is cancelled, or when
        /// start equals end; prefix is used only for the single-window default file name.
        /// </summary>
        public void ExportVideo(bool multipleWindows, string prefix = "2DH_")
        {
            var times = timeControl1.GetTimes(model.Timing.DateBase);
            if (times == null)
            {
                DialogService.Show("There is no output to generate animation!");
                return;
            }

            //Default setting
            double startTime = times[0];
            double endTime = times[times.Length - 1];


            List<object> forms = null;
            VideoSetting param = null;
            // Display setting
            if (multipleWindows)
            {
                var frmWinCaptCompose = new frmWinCapt(parent, model, timeControl1.TimeArray, 2, startTime, endTime);
                // The form list is read before the dialog is shown and is later passed to the
                // multi-form capture.
                forms = frmWinCaptCompose.ExportForms;

                Utilities.SetControlCenter(parent, frmWinCaptCompose);
                if (frmWinCaptCompose.ShowDialog(parent) != DialogResult.OK)
                    return;
                frmWinCaptCompose.Visible = false;

                // The cast gives null if Settings is not a VideoSetting.
                param = frmWinCaptCompose.Settings as VideoSetting;
            }
            else
            {
                //Get default folder name
                string dir = FolderSettings.GetWorkingFolderByGroup(model.Hash, 3);
                CommonLib.CreateDirectory(dir);

                //Assign default file name
                string filename = Path.Combine(dir, prefix + ".avi");

                frmAVIExport frmAVIExport = new frmAVIExport(model.Hash,
                    filename, model.Timing.DateBase, startTime, endTime);
                Utilities.SetControlCenter(parent, frmAVIExport);
                if (frmAVIExport.ShowDialog(parent) != DialogResult.OK)
                    return;
                param = frmAVIExport.Settings;

                frmAVIExport.Visible = false;
            }

            // Lets pending window messages, such as repaints after the dialog is hidden, be
            // processed before capturing begins.
            Application.DoEvents();

            //Set paramers
            startTime = param.StartTime;
            endTime = param.EndTime;
            if (startTime == endTime)
            {
                DialogService.Show("Could not generate animation because the start time is equal the end time.", "Generate animation");
                return;
            }

            // Example: times {0,1,2,3}, start 0.5 and end 2.5 give startIdx 1 (first time at or
            // after 0.5) and endIdx 2 (last time at or before 2.5).
            int startIdx = GetStartIndex(times, startTime);
            int endIdx = GetEndIndex(times, endTime);

            // The view is set to startIdx here, so the first frame captured by the overloads shows
            // the start step.
            timeControl1.Play = true;
            timeControl1.Index = startIdx;

            //Export
            if (multipleWindows)
                ExportVideo(startIdx, endIdx, param, forms);
            else
                ExportVideo(startIdx, endIdx, param);
        }

        //capture all forms
        private void ExportVideo(int startIdx, int endIdx, VideoSetting settings, List<object> forms)
        {
            // idx counts frames, and file numbers are idx+1 in four digits: the frame taken before
            // the loop is frame0001 and the loop's frames start at frame0002.
            int idx = 0;

            //Create directory
            Size? outputSize = settings.GetOutputSize();
            string dir = FolderSettings.GetWorkingFolderByGroup(model.Hash, 3);
            // Each export gets its own subfolder named by the local time to the second, inside
            // working folder group 3.
            dir = Path.Combine(dir, DateTime.Now.ToString("yyyyMMddHHmmss"));
            CommonLib.CreateDirectory(dir);

            try
			{
				// A null form list falls back to the single GL view; because the loop's first pass
				// also selects startIdx, that step is saved as both frame0001 and frame0002.
				using (Image b = forms != null ? CaptureCombinedControls(forms, settings.Bound, outputSize) as Image : GetBitmap(outputSize) as Image)
                    b.Save(Path.Combine(dir, "frame" + (idx + 1).ToString("D4") + ".png"));

                // Clears any earlier escape request so this export is not stopped at once.
                Utilities.isEscape = false;
                timeControl1.PlayOrStop(true);
                string title = "Exporting animation";
                //export all time steps
                for (int j = startIdx; j <= endIdx; j += settings.TimeSkip)
                {
                    idx++;
                    timeControl1.Index = Math.Min(j, endIdx);

                    using (Bitmap b = forms != null ? CaptureCombinedControls(forms, settings.Bound, outputSize) : GetBitmap(outputSize))
                        b.Save(Path.Combine(dir, "frame" + (idx + 1).ToString("D4") + ".png"));

                    Application.DoEvents();

                    // An escape answer or flag ends the loop, but the frames saved so far are
                    // still turned into a video below.
                    if (Utilities.AskToESC(title) || Utilities.isEscape)
                        break;

                    // If playback has stopped during capture, the user is asked: Yes ends the
                    // export, No turns playback back on and continues.
                    if (!timeControl1.Play)
                    {
                        if (DialogService.Show("Do you want to stop?", title, MessageBoxButtons.YesNo) == DialogResult.Yes)
                            break;
                        else
                        {
                            timeControl1.Play = true;
                        }
                        timeControl1.PlayOrStop(true);
                    }
                }

                // The video is built from the PNG files in dir after the loop ends, including
                // after an early break.
                settings.CreateVideoFromFrames(dir);
            }
            catch (Exception exc)
			{ Console.WriteLine("Error during Video export: " + exc.Message); }
			finally
			{
                // Runs in every case, so playback is always stopped when the export ends.
                timeControl1.Play = false;
                timeControl1.PlayOrStop(false);
            }
		}

        public void CaptureControls(List<object> forms,Size? outputSize, string filename)
        {
            // Walks the list from last to first with counter starting at 1. Only chart forms and
            // forms holding a GLControl write a file, but every entry uses up a number. Example:
            // base "out\map.png" with three forms saves forms[2] as map01.png.
            int counter = 1;
            for (int i = forms.Count - 1; i >= 0; i--)
			{
				object obj = forms[i];
				string name = GetIndexedFileName(filename, counter++);

                if (obj is frmPlotEEChart form)
                {
                    // With no output size, both dimensions are passed as 0.
                    var img = form.GetBitmap(outputSize?.Width?? 0, outputSize?.Height?? 0);
                    img.Save(name);
                    img.Dispose();

                    // The chart is given the base file name, not the indexed one.
                    form.EFDC_Chart.FileName = filename;
                }
                else if(GetGLControl(obj as Form) is GLControl ctl)
				{
                    var gl = new ControlsCapture(ctl);
                    var img = gl.Capture(outputSize);
                    img.Save(name);
                    img.Dispose();
                }
               
			}
		}

        /// <summary>
        /// Example: "C:\out\map.png" with index 3 gives "C:\out\map03.png"; an index of 100 or more
        /// prints all of its digits.
        /// </summary>
        private string GetIndexedFileName(string baseFilePath, int index)
        {
            // Extract the directory, filename without extension, and the extension
            string dir = Path.GetDirectoryName(baseFilePath);
            string filename = Path.GetFileNameWithoutExtension(baseFilePath);
            string extension = Path.GetExtension(baseFilePath);

            // Index is formatted as two digits (e.g., 01, 02, etc.)
            string indexedName = $"{filename}{index:00}{extension}";

            // Combine the directory path with the new indexed filename and extension
            return Path.Combine(dir, indexedName);
        }

        /// <summary>
        /// The canvas takes its size from outputSize, or from screenBounds when that is null. Each
        /// control is drawn at its screen position relative to screenBounds, scaled to the canvas.
        /// The caller owns the returned bitmap, which is also saved when filename is not empty.
        /// </summary>
        public Bitmap CaptureCombinedControls(List<object> forms, Rectangle screenBounds, Size? outputSize, string filename = "")
        {
            // Create final combined bitmap
            int width = outputSize?.Width ?? screenBounds.Width;
            int height = outputSize?.Height ?? screenBounds.Height;
            Bitmap combinedBitmap = new Bitmap(width, height);

            // Create graphics object to draw on
            Graphics graphics = Graphics.FromImage(combinedBitmap);

            try
            {
                // White fills every area that no captured control covers.
                graphics.Clear(Color.White);

                // Calculate scaling factors
                float scaleX = (float)width / screenBounds.Width;
                float scaleY = (float)height / screenBounds.Height;

                // Holds one ControlsCapture per GLControl for this call; all of them are disposed
                // in the inner finally.
                var glCaptures = new Dictionary<GLControl, ControlsCapture>();

                try
                {
                    // Draw each control at its relative position
                    for (int i = forms.Count - 1; i >= 0; i--)
                    {
                        object obj = forms[i];
                        Bitmap bitmap = null;
                        Rectangle controlLocation;

                        if (obj is frmPlotEEChart form)
                        {
                            // A chart uses its own reported bounds and is rendered at the full
                            // output size; DrawImage then stretches it into its destination
                            // rectangle.
                            controlLocation = form.GetEEChartBounds();
                            bitmap = form.GetBitmap(outputSize?.Width ?? 0, outputSize?.Height ?? 0);
                        }
                        else if (obj is Form f)
                        {
                            var glControl = GetGLControl(f);
                            if (glControl == null) continue;

                            // The GL control's position is the screen point of its client origin.
                            var controlPoint = glControl.PointToScreen(Point.Empty);
                            controlLocation = new Rectangle(controlPoint.X, controlPoint.Y, glControl.Width, glControl.Height);

                            // Without an output size the control is captured at its native size.
                            Size? scaledSize = outputSize.HasValue ?
                                new Size((int)(glControl.Width * scaleX), (int)(glControl.Height * scaleY)) : null;

                            if (!glCaptures.TryGetValue(glControl, out var glCapture))
                            {
                                glCapture = new ControlsCapture(glControl);
                                glCaptures[glControl] = glCapture;
                            }

                            // Add safety checks
                            try
                            {
                                // Zero-sized or disposed controls are skipped and leave their area
                                // white.
                                if (glControl.Width > 0 && glControl.Height > 0 && !glControl.IsDisposed)
                                {
                                    bitmap = glCapture.Capture(scaledSize);
                                }
                                else
                                {
                                    continue;
                                }
                            }
                            catch (InvalidOperationException ex) when (ex.Message.Contains("Capture is already in progress"))
                            {
                                continue;
                            }
                            catch (Exception)
                            {
                                continue;
                            }
                        }
                        else continue;

                        // Only the pixels are copied onto the canvas, so each captured bitmap is
                        // disposed right after drawing.
                        if (bitmap != null)
                        {
                            try
                            {
                                Rectangle destRect = outputSize.HasValue
                                    ? new Rectangle((int)((controlLocation.X - screenBounds.X) * scaleX),
                                                  (int)((controlLocation.Y - screenBounds.Y) * scaleY),
                                                  (int)(controlLocation.Width * scaleX),
                                                  (int)(controlLocation.Height * scaleY))
                                    : new Rectangle(controlLocation.X - screenBounds.X,
                                                  controlLocation.Y - screenBounds.Y,
                                                  controlLocation.Width,
                                                  controlLocation.Height);

                                graphics.DrawImage(bitmap, destRect);
                            }
                            finally
                            {
                                bitmap.Dispose();
                            }
                        }
                    }
                }
                finally
                {
                    // Dispose all capture instances created in this method
                    foreach (var glCapture in glCaptures.Values)
                    {
                        glCapture?.Dispose();
                    }
                    glCaptures.Clear();
                }

                // Optionally save the combined bitmap
                if (!string.IsNullOrEmpty(filename))
                {
                    combinedBitmap.Save(filename);
                }

                return combinedBitmap;
            }
            finally
            {
                graphics?.Dispose();
            }
        }

        /// <summary>
        /// Returns the first GLControl found depth-first in the order of form.Controls, or null if
        /// there is none.
        /// </summary>
        private GLControl GetGLControl(Form form)
        {
            foreach (Control control in form.Controls)
            {
                // Check if the control itself is a GLControl
                if (control is GLControl glControl)
                {
                    return glControl;
                }

                // Check if the control contains a GLControl in its children
                GLControl found = GetGLControlRecursive(control);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }

        /// <summary>
        /// Searches each child before its later siblings, so a GLControl nested deep inside an
        /// early child wins over one in a later child.
        /// </summary>
        private GLControl GetGLControlRecursive(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                if (child is GLControl glControl)
                {
                    return glControl;
                }

                GLControl found = GetGLControlRecursive(child);
                if (found != null)
                {
                    return found;
                }
            }

            return null;
        }


        /// <summary>
        /// Uses working folder group 2 with default name prefix + ".png". The image format is taken
        /// from the file name chosen in the dialog, which may differ from the default.
        /// </summary>
        public void ExportBitmap(string prefix = "2DH_")
		{
            //Get default folder name
            string dir = FolderSettings.GetWorkingFolderByGroup(model.Hash, 2);
            CommonLib.CreateDirectory(dir);

            //Assign default file name
            string filename = Path.Combine(dir, prefix + ".png");

            using (frmGraphicsExport frmGraphicsExport = new frmGraphicsExport(filename, glControl1))
			{
                Utilities.SetControlCenter(parent, frmGraphicsExport);
                if (frmGraphicsExport.ShowDialog(parent) == DialogResult.OK)
				{
					parent.Cursor = Cursors.WaitCursor;
					// Blocks the UI thread for 250 ms before the view is captured.
					Thread.Sleep(250);
                    var bitmap = GetBitmap(frmGraphicsExport.BitmapSize);
                    ImageFormat imageType = ImageLib.GetImageFormat(frmGraphicsExport.FileName);
                    bitmap.Save(frmGraphicsExport.FileName, imageType);
                    parent.Cursor = Cursors.Default;
                }
			}
        }

        /// <summary>
        /// Captures glControl1 at size, or at its native size when size is null. With border, the
        /// whole parent window is captured and the GL image is drawn centred horizontally and three
        /// quarters of the way down the vertical slack. Example: an 800x600 window with a 600x400
        /// image places it at (100,150). Callers in this file use the default, no border.
        /// </summary>
        private Bitmap GetBitmap(Size? size, bool border = false)
        {
            //Catch OpenGL buffer
            ControlsCapture captureControl = new ControlsCapture(glControl1);
            Bitmap graphBitmap = captureControl.Capture(size);
            if (!border)
                return graphBitmap;

            //Export as entire form
            Bitmap image = WinCapture.PrintWindow(parent.Handle);
            using (var gFullForm = System.Drawing.Graphics.FromImage(image))
                gFullForm.DrawImage(graphBitmap, (image.Width - graphBitmap.Width) / 2f, (image.Height - graphBitmap.Height) * 3 / 4f);
            return image;
        }

        private void ExportVideo(int startIdx, int endIdx, VideoSetting settings)
        {
            // Uses the same folder and frame numbering as the multi-form overload but captures
            // only glControl1, has no stop prompt, and titles its escape prompt "Loading Data".
            int idx = 0;

            //Create directory
            string dir = FolderSettings.GetWorkingFolderByGroup(model.Hash, 3);
            dir = Path.Combine(dir, DateTime.Now.ToString("yyyyMMddHHmmss"));
            CommonLib.CreateDirectory(dir);

            try
            {
                Size? size = settings.GetOutputSize();
                using (var img = GetBitmap(size))
                    img.Save(Path.Combine(dir, "frame" + (idx + 1).ToString("D4") + ".png"));

                Utilities.isEscape = false;
                timeControl1.PlayOrStop(true);

                //export all time steps
                for (int j = startIdx; j <= endIdx; j += settings.TimeSkip)
                {
                    idx++;
                    timeControl1.Index = Math.Min(j, endIdx);

                    using (var frame = GetBitmap(size))
                        frame.Save(Path.Combine(dir, "frame" + (idx + 1).ToString("D4") + ".png"));

                    Application.DoEvents();

                    if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                        break;
                }

                settings.CreateVideoFromFrames(dir);
            }
            catch (Exception exc)
			{
                Console.WriteLine("Error during Video export: " + exc.Message); 
            }
			finally
			{
                timeControl1.Play = false;
                timeControl1.PlayOrStop(false);
            }
        }

        /// <summary>
        /// Returns the first index whose time is at or after start; if start lies beyond the last
        /// time, it returns 0.
        /// </summary>
        private int GetStartIndex(double[] times, double start)
        {
            for(int i = 0; i < times.Length; i++)
                if (times[i] >= start)
                    return i;
            return 0;
        }

        /// <summary>
        /// Returns the last index whose time is at or before end; if end precedes every time, it
        /// returns the last index. Example: times {1,2,3} with end 0.5 give 2.
        /// </summary>
        private int GetEndIndex(double[] times, double end)
        {
            for (int i = times.Length-1; i >= 0; i--)
                if (end >= times[i])
                    return i;
            return times.Length-1;
        }
	}
}
