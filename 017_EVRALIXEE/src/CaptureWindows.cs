using EVRALIX.Common;
using EVRALIX.Common.FileFormats;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Graphics.Settings;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using Microsoft.VisualBasic;
using OpenTK.GLControl;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.EE
{
  /// <summary>
  /// Captures animation frames for a view and encodes them with the bundled ffmpeg.
  /// </summary>
  public class CaptureWindows
  {
    private Model model;
    private Form parent;
    private TimeControl timeControl1;
    private GLControl glControl1;

    /// <summary>
    /// The longest streamlet trail life, in seconds, that the warm-up before the first
    /// captured frame covers.
    /// </summary>
    private const double MaxWarmupSeconds = 10.0;

    /// <summary>
    /// Initializes a new instance of the <see cref="CaptureWindows"/> class.
    /// </summary>
    /// <param name="_parent">The parent.</param>
    /// <param name="_model">The model.</param>
    public CaptureWindows(Form _parent, Model _model, TimeControl _timeControl1, GLControl _glControl1)
    {
      model = _model;
      parent = _parent;
      timeControl1 = _timeControl1;
      glControl1 = _glControl1;
    }

    /// <summary>
    /// Opens the 2D view's streamline drive for one capture, or returns nothing when
    /// the view has no streamline layers of its own.
    /// </summary>
    private IDisposable BeginStreamDrive()
    {
      if (parent is frmView2D view && view.HasStreamingLayers())
      {
        return view.BeginStreamExternalDrive(true);
      }

      return null;
    }

    /// <summary>
    /// Advances the 2D view's streamline drive by the given wall time, in seconds.
    /// </summary>
    private void TickStreamClock(double dtSeconds)
    {
      if (parent is frmView2D view)
      {
        view.TickStreamClock(dtSeconds);
      }
    }

    /// <summary>
    /// The streamlet trail life of the 2D view, in seconds. Zero when the parent is not a 2D view.
    /// </summary>
    private double ResolveTrailLife()
    {
      if (!(parent is frmView2D view))
      {
        return 0.0;
      }

      return view.ResolveStreamTrailLife();
    }

    /// <summary>
    /// The number of drive steps that fit in the trail life, with the trail life capped at
    /// <see cref="MaxWarmupSeconds"/>. Zero when the step or the trail life is not positive.
    /// </summary>
    private static int ResolveWarmupFrames(double trailLifeSeconds, double stepSeconds)
    {
      // Written as a negated comparison so that zero, negative and NaN steps all give no warm-up.
      if (!(stepSeconds > 0.0))
      {
        return 0;
      }

      double maxSeconds = Math.Min(trailLifeSeconds, MaxWarmupSeconds);
      if (!(maxSeconds > 0.0))
      {
        return 0;
      }

      // Rounds up so the warm-up covers the whole trail life. A 4 s trail at a 1/30 s step gives
      // 120 steps; a 15 s trail is capped at 10 s, and at a 0.3 s step gives 34 steps.
      return (int)Math.Ceiling(maxSeconds / stepSeconds);
    }

    /// <summary>
    /// The drive steps run per captured time step: one when the view has no streaming
    /// layers, otherwise what the video settings give for the view's snapshot hold.
    /// </summary>
    private int ResolveFramesPerSnapshot(VideoSetting settings)
    {
      // Non-2D parents and views without streamlets take one frame per time step, as plain exports
      // do.
      if (!(parent is frmView2D view) || !view.HasStreamingLayers())
      {
        return 1;
      }

      return settings.GetStreamletFramesPerSnapshot(view.ResolveSnapshotHold());
    }

    /// <summary>
    /// Captures the 2D view's animated streamlets and assembles them into a video.
    ///
    /// <para>
    /// The prefix only shapes the default file name the save dialog offers.
    /// </para>
    /// </summary>
    public void CaptureStreamlets(string prefix = "2DH_")
    {
      try
      {
        CaptureStreamletsCore(prefix);
      }
      catch (Exception ex)
      {
        LimitedLogger.Log($"Streamlet capture failed: {ex}");
        DialogService.Show("The streamlet capture failed." + Environment.NewLine
          + Environment.NewLine + ex.Message, "Capture Streamlets",
          MessageBoxButtons.OK, MessageBoxIcon.Error);
      }
      finally
      {
        // Cleared here as well as in the inner capture, so an early return or a throw before the
        // capture starts still leaves animation mode off.
        Utilities.isAnimating = false;
      }
    }

    /// <summary>
    /// The capture body: asks for the video settings, then captures.
    /// </summary>
    private void CaptureStreamletsCore(string prefix)
    {
      var view = parent as frmView2D;
      if (view == null || !view.HasStreamingLayers())
      {
        DialogService.Show(
            "Turn on streamlets for a velocity layer in this view first.",
            "Capture streamlets");
        return;
      }
      string fileName = Path.Combine(
          FolderEE.CheckFolder(model.WorkPath, "#animations\\", true),
          prefix + "Streamlets" + CommonLib.MP4FileExtension);
      VideoSetting settings = null;
      using (var dlg = new frmExportAnimation(
          model.Hash + ".Streamlets", fileName,
          model.JsonInputData.RunControl.Timing.BaseDate, 0, 0, true))
      {
        Utilities.SetControlCenter(parent, dlg);
        // Cancelling the dialog returns before any frames folder is used or the drive is opened.
        if (dlg.ShowDialog(parent) != DialogResult.OK) return;
        dlg.Visible = false;
        settings = dlg.Settings;
      }
      if (settings == null) return;
      // The drive starts at the first frame and stops at the last, wherever the
      // time control stands, so the save dialog's time range is not applied here.
      CaptureStreamlets(view, settings);
    }

    /// <summary>
    /// Captures a set of frames of the 2D view, driving the view's streamlet layers with a
    /// fixed wall-clock step, then assembles them into the output file.
    ///
    /// <para>
    /// The step is the view's own wall step when it has one, and 1/<c>settings.FrameRate</c>
    /// when it does not. The frames are encoded with the bundled ffmpeg.
    /// </para>
    /// </summary>
    private void CaptureStreamlets(frmView2D view, VideoSetting settings)
    {
      // Frames go to the model's frames folder, numbered from 1.
      string folder = FolderEE.CreateFramesFolder(model.WorkPath);
      int count = settings.GetStreamletFrameCount();
      // The wall-clock advance of one captured frame.
      double stepSeconds = view.ResolveStreamWallStep();
      // The view's own wall step wins. Without one, 25 fps gives 0.04 s. With neither, the step is
      // 0, which means no warm-up and no drift line in the report.
      double exportStep = stepSeconds > 0 ? stepSeconds
          : (settings.FrameRate > 0 ? 1.0 / settings.FrameRate : 0.0);
      int captured = 0;
      bool cancelled = false;
      string failure = null;
      // Reset before the loop so an Escape pressed earlier does not stop the capture at once.
      Utilities.isEscape = false;
      Utilities.isAnimating = true;
      timeControl1.PlayOrStop(true);
      // Restored in the finally block, together with the time control and the progress display.
      Cursor oldCursor = parent.Cursor;
      parent.Cursor = Cursors.WaitCursor;
      // Sizes the progress display to the requested frame count.
      IODiagnostic.Instance.Reset(count);
      try
      {
        Size? size = settings.GetOutputSize();
        // The drive is closed at the end of this block, before encoding starts.
        using (view.BeginStreamExternalDrive(true))
        {
          Application.DoEvents();
          // Grow the trails before the first frame: the warm-up covers the trail life,
          // capped at MaxWarmupSeconds.
          int warmupFrames = ResolveWarmupFrames(view.ResolveStreamTrailLife(), exportStep);
          if (warmupFrames > 0)
          {
            IODiagnostic.Instance.SetText("Growing streamlet trails...", false);
            Application.DoEvents();
          }
          // Warm-up ticks only advance the streamlet clock; nothing is refreshed or saved.
          for (int w = 0; w < warmupFrames; w++)
          {
            view.TickStreamClock(exportStep);
          }

          for (int i = 0; i < count; i++)
          {
            // The tick comes before the refresh, so even the first saved frame is one step past
            // the warm-up.
            view.TickStreamClock(exportStep);
            glControl1.Refresh();
            string fileName = Path.Combine(folder, "frame" + (i + 1).ToString("D4") + ".png");
            using (Bitmap bmp = GetBitmap(size))
            {
              bmp.Save(fileName);
            }
            // Counts only frames already saved, so after a cancel or a throw it matches the files
            // on disk.
            captured++;
            IODiagnostic.Instance.SetText($"Capturing streamlets: frame {captured} of {count}", false);
            IODiagnostic.Instance.SetProgress(captured, count);
            Application.DoEvents();
            // Checked after the save, so the frame captured when Escape was pressed is kept.
            if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
            {
              cancelled = true;
              break;
            }
          }
        }

        // A cancelled capture still encodes the frames it has; encoding is skipped only when none
        // were saved.
        if (captured > 0)
        {
          IODiagnostic.Instance.SetText("Encoding the streamlet clip...", false);
          Application.DoEvents();
          bool encoded = settings.CreateVideoFromFrames(folder);
          // An encoder that reports success but leaves no output file is treated as a failure too.
          bool produced = File.Exists(settings.FileName);
          if (!encoded || !produced)
          {
            failure = "ffmpeg did not produce a video file from the captured frames.";
          }
        }
      }
      catch (Exception ex)
      {
        LimitedLogger.Log($"Error during streamlet capture: {ex}");
        // The message is kept and reported only after the finally block has restored the cursor
        // and closed the progress display.
        failure = ex.Message;
      }
      finally
      {
        Utilities.isAnimating = false;
        timeControl1.PlayOrStop(false);
        parent.Cursor = oldCursor;
        IODiagnostic.Instance.Done();
      }

      ReportStreamletCapture(settings, folder, captured, exportStep, cancelled, failure);
    }

    /// <summary>
    /// Reports how the streamlet capture ended, and offers to show the clip or its frames.
    /// </summary>
    private void ReportStreamletCapture(VideoSetting settings, string framesPath,
        int captured, double step, bool cancelled, string failure)
    {
      // A failure is reported ahead of a cancel, and the message names the folder holding the
      // frames left behind.
      if (failure != null)
      {
        DialogService.Show("The streamlet capture did not finish." + Environment.NewLine
          + Environment.NewLine + failure + Environment.NewLine + Environment.NewLine
          + $"{captured} captured frame(s) were left in:" + Environment.NewLine + framesPath,
          "Capture Streamlets", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        return;
      }
      if (captured == 0)
      {
        DialogService.Show("No frames were captured.", "Capture Streamlets");
        return;
      }

      string head = cancelled
        ? $"Stopped after {captured} of {settings.GetStreamletFrameCount()} frames."
        : $"Captured {captured} frames.";
      // Falls back to 1 so the duration below never divides by zero.
      int fps = settings.FrameRate > 0 ? settings.FrameRate : 1;
      // Every captured frame advances the drive by one step.
      string detail = string.Empty;
      if (step > 0.0)
      {
        // For 300 frames at 30 fps with a 0.1 s step, this reads "10.0 s at 30 fps, showing 30.0 s
        // of drift (3.0x)".
        detail = $"{captured / (double)fps:F1} s at {fps} fps, showing {captured * step:F1} s "
            + $"of drift ({step * fps:F1}x).";
      }
      string body = head + (detail.Length > 0 ? " " + detail : string.Empty)
          + Environment.NewLine + Environment.NewLine + settings.FileName
          + Environment.NewLine + Environment.NewLine + "Show the file?";
      var answer = DialogService.Show(body, "Capture Streamlets",
          MessageBoxButtons.YesNo, MessageBoxIcon.Information);
      if (answer != DialogResult.Yes) return;
      try
      {
        // The /select switch opens the folder with the clip highlighted. If that fails, it is only
        // logged.
        System.Diagnostics.Process.Start("explorer.exe", "/select,\"" + settings.FileName + "\"");
      }
      catch (Exception ex)
      {
        LimitedLogger.Log("Could not open the streamlet clip folder: " + ex.Message);
      }
    }

    /// <summary>
    /// Exports the video of a single window or of multiple windows.
    ///
    /// <para>
    /// For every step of the selected time range it captures the view (or the chosen
    /// windows when multipleWindows is true) to a frame file, then encodes the frames
    /// to a video. Both the start and the end time are included.
    /// </para>
    /// </summary>
    public void ExportVideo(bool multipleWindows, string prefix = "2DH_")
    {
      double[] times = timeControl1.GetTimes(model.JsonInputData.RunControl.Timing.BaseDate);
      double startTime = 0.0;
      double endTime = 0.0;
      // With no times there is no range to export, so the dialogs are never shown.
      if (times == null)
      {
        DialogService.Show("There is no output to generate animation!");
        return;
      }
      else
      {
        startTime = times[0];
        // The dialogs are offered the whole output range, first time to last.
        endTime = times[times.Length - 1];
      }

      // Show the Export animation settings window
      List<object> forms = null;
      VideoSetting settings = null;
      if (multipleWindows)
      {
        var formExportAnimation = new frmExportGraphics(parent, model, timeControl1.TimeArray,
            2, startTime, endTime);
        forms = formExportAnimation.ExportForms;
        Utilities.SetControlCenter(parent, formExportAnimation);
        if (formExportAnimation.ShowDialog(parent) != DialogResult.OK) return;
        formExportAnimation.Visible = false;
        settings = formExportAnimation.Settings as VideoSetting;
      }
      else
      {
        string fileName = Path.Combine(
            FolderEE.CheckFolder(model.WorkPath, "#animations\\", true), prefix + ".avi");
        var formExportAnimation = new frmExportAnimation(
            model.Hash, fileName, model.JsonInputData.RunControl.Timing.BaseDate, startTime, endTime, false);
        Utilities.SetControlCenter(parent, formExportAnimation);
        if (formExportAnimation.ShowDialog(parent) != DialogResult.OK) return;
        settings = formExportAnimation.Settings;
        formExportAnimation.Visible = false;
      }

      // Export time range
      startTime = settings.StartTime;
      endTime = settings.EndTime;

      // Only an exactly equal start and end is rejected.
      if (startTime == endTime)
      {
        DialogService.Show("Could not generate animation because the start time is equal the end time.", "Generate animation",
          MessageBoxButtons.OK, MessageBoxIcon.None);
        return;
      }

      // Match the time index to the start time
      int startIdx = GetStartIndex(times, startTime);
      int endIdx = GetEndIndex(times, endTime);

      // Play is set before the index; the multi-window loop reads Play turning false as a pause
      // request.
      timeControl1.Play = true;
      timeControl1.Index = startIdx;

      if (multipleWindows)
      {
        ExportVideo(startIdx, endIdx, settings, forms);
      }
      else
      {
        ExportVideo(startIdx, endIdx, settings);
      }
    }

    /// <summary>
    /// Exports the video.
    /// </summary>
    /// <param name="startIdx">The start idx.</param>
    /// <param name="endIdx">The end idx.</param>
    /// <param name="settings">The settings.</param>
    /// <param name="forms">The forms.</param>
    private void ExportVideo(int startIdx, int endIdx, VideoSetting settings, List<object> forms)
    {
      int count = 0;
      Size? size = settings.GetOutputSize();
      string folder = FolderEE.CreateFramesFolder(model.WorkPath);
      try
      {
        Utilities.isEscape = false;
        Utilities.isAnimating = true;
        timeControl1.PlayOrStop(true);
        Application.DoEvents();
        // This frame is taken at the index the caller set and saved as frame0001. The loop names
        // its frames count + 1 after incrementing, so they follow from frame0002.
        Image image = forms == null ?
          GetBitmap(size) : CaptureCombinedControls(forms, settings.Bound, size, "");
        image.Save(Path.Combine(folder, "frame" + (count + 1).ToString("D4") + ".png"));
        image.Dispose();

        string message = "Exporting animation";
        // Steps by TimeSkip: with startIdx 0, endIdx 10 and TimeSkip 3, indices 0, 3, 6 and 9 are
        // captured.
        for (int i = startIdx; i <= endIdx; i += settings.TimeSkip)
        {
          count++;
          timeControl1.Index = Math.Min(i, endIdx);

          // Capture the images
          using (var bmp = forms == null ?
                 GetBitmap(size) : CaptureCombinedControls(forms, settings.Bound, size, ""))
            bmp.Save(Path.Combine(folder, "frame" + (count + 1).ToString("D4") + ".png"));

          Application.DoEvents();
          if (Utilities.AskToESC(message) || Utilities.isEscape)
            break;

          // Handle pause
          if (!timeControl1.Play)
          {
            if (DialogService.Show("Do you want to stop?", message,
                MessageBoxButtons.YesNo) == DialogResult.Yes)
              break;
            else
            {
              // Continue
              timeControl1.Play = true;
              timeControl1.PlayOrStop(true);
            }
          }
        }

        // Create movie
        settings.CreateVideoFromFrames(folder);
      }
      catch (Exception ex)
      {
        // Errors are only logged; no dialog is shown.
        LimitedLogger.Log("Error during Video export: " + ex.Message);
      }
      finally
      {
        Utilities.isAnimating = false;
        timeControl1.Play = false;
        timeControl1.PlayOrStop(false);
      }
    }

    /// <summary>
    /// Captures the current controls.
    ///
    /// <para>
    /// filename is the base of the output names: each control is saved under it with
    /// a two-digit number added, starting at one.
    /// </para>
    /// </summary>
    public void CaptureControls(List<object> forms, Size? outputSize, string filename)
    {
      int number = 1;
      // Walks the list backwards while numbering upwards, so the last form gets 01.
      for (int i = forms.Count - 1; i >= 0; i--)
      {
        object control = forms[i];
        // For example, "C:\out\shot.png" with index 3 gives "C:\out\shot03.png".
        string indexedFilename = GetIndexedFileName(filename, number++);

        //  Check the form type
        if (control is frmPlotEEChart eeChart)
        {
          using (var image = eeChart.GetBitmap(outputSize?.Width ?? 0, outputSize?.Height ?? 0))
            image.Save(indexedFilename);
          eeChart.EFDC_Chart.FileName = filename;
        }
        else
        {
          // Handle GLControl
          var glControl = GetGLControl((Form)control);
          if (glControl != null)
          {
            var glControlCapture = new ControlsCapture(glControl);
            using (var image = glControlCapture?.Capture(outputSize))
              image.Save(indexedFilename);
          }
        }
      }
    }

    private string GetIndexedFileName(string baseFilePath, int index)
    {
      string directory = Path.GetDirectoryName(baseFilePath);
      string fileNameWithoutExt = Path.GetFileNameWithoutExtension(baseFilePath);
      string extension = Path.GetExtension(baseFilePath);
      return Path.Combine(directory, $"{fileNameWithoutExt}{index:00}{extension}");
    }

    /// <summary>
    /// Captures a combined controls as a Bitmap.
    ///
    /// <para>
    /// Each chart and GL control is captured on its own and drawn at its place
    /// relative to the screen bounds, scaled to the output size when one is given.
    /// </para>
    /// </summary>
    public Bitmap CaptureCombinedControls(List<object> forms, Rectangle screenBounds,
      Size? outputSize, string filename = "")
    {
      // With screen bounds of 1000x500 and an output of 2000x1000, both scales are 2. A control at
      // screen X 1100, with the bounds starting at X 1000, is drawn at X 200.
      int width = outputSize?.Width ?? screenBounds.Width;
      int height = outputSize?.Height ?? screenBounds.Height;
      // The caller owns and disposes the returned bitmap; only the Graphics object is disposed
      // here.
      Bitmap bmp = new Bitmap(width, height);
      Graphics g = Graphics.FromImage(bmp);
      // Scale from the screen bounds to the output size; 1 when no output size is given.
      float scaleX = (float)width / screenBounds.Width;
      float scaleY = (float)height / screenBounds.Height;
      try
      {
        // Clear the background
        g.Clear(Color.White);

        // One control capture per GLControl, disposed when the composite is done.
        var glControlCaptures = new Dictionary<GLControl, ControlsCapture>();
        try
        {
          // Walks backwards, so forms[0] is drawn last and ends up on top where controls overlap.
          for (int i = forms.Count - 1; i >= 0; i--)
          {
            object control = forms[i];
            Bitmap controlBitmap = null;
            Rectangle screenRectangle;

            // Check the form type
            if (control is frmPlotEEChart eeChart)
            {
              // The chart is rendered directly at the output size.
              screenRectangle = eeChart.GetEEChartBounds();
              // The chart is scaled by its own renderer; only its placement is scaled below.
              controlBitmap = eeChart.GetBitmap(outputSize?.Width ?? 0, outputSize?.Height ?? 0);
            }
            else
            { 
              Form form = control as Form;
              if (form == null) continue;

              // Handle GLControl
              GLControl glControl = GetGLControl(form);
              if (glControl == null) continue;

              // Converted to screen coordinates so it can be offset against screenBounds like the
              // chart bounds.
              Point location = glControl.PointToScreen(Point.Empty);
              screenRectangle = new Rectangle(location.X, location.Y, glControl.Width, glControl.Height);
              // A null size captures the control at its on-screen size.
              Size? controlSize = outputSize == null ? null :
                  new Size((int)(glControl.Width * scaleX), (int)(glControl.Height * scaleY));

              ControlsCapture glControlCapture;
              // One capture per GLControl in this call, so a control reached through more than one
              // form reuses it.
              if (!glControlCaptures.TryGetValue(glControl, out glControlCapture))
                glControlCaptures[glControl] = glControlCapture = new ControlsCapture(glControl);
              try
              {
                // A control with no client area, or a disposed one, is skipped and the
                // next one is still rendered.
                if (glControl.Width > 0 && glControl.Height > 0 && !glControl.IsDisposed)
                {
                  // A view only invalidates itself on a time change: paint it now, so the capture
                  // reads its frame at the new time and not the one drawn before.
                  glControl.Refresh();
                  controlBitmap = glControlCapture.Capture(controlSize);
                }
                else { continue; }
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

            if (controlBitmap != null)
            {
              try
              {
                Rectangle destRectangle = outputSize == null ? new Rectangle(
                    screenRectangle.X - screenBounds.X,
                    screenRectangle.Y - screenBounds.Y,
                    screenRectangle.Width,
                    screenRectangle.Height) : new Rectangle(
                    (int)((screenRectangle.X - screenBounds.X) * scaleX),
                    (int)((screenRectangle.Y - screenBounds.Y) * scaleY),
                    (int)(screenRectangle.Width * scaleX),
                    (int)(screenRectangle.Height * scaleY));
                g.DrawImage(controlBitmap, destRectangle);
              }
              finally
              {
                // Disposed even when DrawImage throws.
                controlBitmap.Dispose();
              }
            }
          }
        }
        finally
        {
          // Dispose the captures even when a capture fails.
          foreach (var capture in glControlCaptures.Values)
          {
            capture?.Dispose();
          }
          glControlCaptures.Clear();
        }

        // ExportVideo passes an empty name, so frames are saved only by their caller.
        if (!string.IsNullOrEmpty(filename))
        {
          bmp.Save(filename);
        }

        return bmp;
      }
      finally
      {
        g?.Dispose();
      }
    }

    /// <summary>
    /// Gets the GL control.
    /// </summary>
    /// <param name="form">The form.</param>
    /// <returns></returns>
    private GLControl GetGLControl(Form form)
    {
      // Depth-first: returns the first GLControl found in Controls order, or null when the form
      // has none.
      foreach (Control child in form.Controls)
      {
        // Check if the current child control is of type GLControl
        if (child is GLControl glControl) return glControl;

        // Recursively check child controls
        var result = GetGLControlRecursive(child);
        if (result != null) return result;
      }

      return null;
    }

    private GLControl GetGLControlRecursive(Control parent)
    {
      foreach (Control child in parent.Controls)
      {
        if (child is GLControl glControl) return glControl;

        var result = GetGLControlRecursive(child);
        if (result != null) return result;
      }

      return null;
    }

    /// <summary>
    /// Exports the bitmap.
    /// </summary>
    public void ExportBitmap(string prefix = "2DH_")
    {
      using (var export = new frmGraphicsExport(Path.Combine(
          FolderEE.CheckFolder(model.WorkPath, "#analysis\\", true), prefix + ".png"), glControl1, -1, -1))
      {
        Utilities.SetControlCenter(parent, export);
        if (export.ShowDialog(parent) == DialogResult.OK)
        {
          parent.Cursor = Cursors.WaitCursor;
          System.Threading.Thread.Sleep(250);
          using (Bitmap bmp = GetBitmap(export.BitmapSize, export.DPI))
          {
            var myImageCodecInfo = ImageLib.GetImageFormat(export.FileName);
            bmp.Save(export.FileName, myImageCodecInfo);
          }
          parent.Cursor = Cursors.Default;
        }
      }
    }

    /// <summary>
    /// Gets the bitmap.
    /// </summary>
    /// <param name="size">The size.</param>
    /// <param name="dpi">The dpi.</param>
    /// <param name="border">if set to <c>true</c> [border].</param>
    /// <returns></returns>
    private Bitmap GetBitmap(Size? size, int dpi = 300, bool border = false)
    {
      // Export the image
      Bitmap image;
      using (var controlCapture = new ControlsCapture(glControl1))
        image = controlCapture.Capture(size);
      // Only the DPI metadata changes; the pixel size stays as captured.
      image.SetResolution(dpi, dpi);

      // Without a border, the capture alone is returned
      if (!border) return image;

      // With a border, the capture is drawn over an image of the whole parent window. For an
      // 800x600 window and a 600x400 capture, it lands at (100, 150).
      var bmp = WinCapture.PrintWindow(parent.Handle);
      using (var g = Graphics.FromImage(bmp))
        g.DrawImage(image,
            (bmp.Width - image.Width) / 2f,                       // Center horizontally
            (bmp.Height - image.Height) * 3 / 4f);                // Place image in the lower 3/4 of the form
      image.Dispose();
      return bmp;
    }

    /// <summary>
    /// Exports the video.
    /// </summary>
    /// <param name="startIdx">The start idx.</param>
    /// <param name="endIdx">The end idx.</param>
    /// <param name="settings">The settings.</param>
    private void ExportVideo(int startIdx, int endIdx, VideoSetting settings)
    {
      int count = 0;
      string folder = FolderEE.CreateFramesFolder(model.WorkPath);
      try
      {
        Size? size = settings.GetOutputSize();
        Utilities.isEscape = false;
        Utilities.isAnimating = true;
        timeControl1.PlayOrStop(true);

        // Drive the 2D view's streamlets, if it has any, while the frames are captured.
        // Opened inside the try so the drive is closed even when a capture throws.
        using (BeginStreamDrive())
        {
        Application.DoEvents();
        // At 30 fps the step is about 0.033 s; a zero frame rate gives 0, which turns off the
        // warm-up and the repeated frames.
        double exportStep = settings.FrameRate > 0 ? 1.0 / settings.FrameRate : 0.0;
        int framesPerSnapshot = exportStep > 0.0 ? ResolveFramesPerSnapshot(settings) : 1;
        // Let the streamlets grow their trails before the first frame.
        for (int w = ResolveWarmupFrames(ResolveTrailLife(), exportStep); w > 0; w--) TickStreamClock(exportStep);

        bool hitFrameLimit = false;
        // Escape sets the same flag, so both loops end.
        for (int i = startIdx; i <= endIdx && !hitFrameLimit; i += settings.TimeSkip)
        {
          timeControl1.Index = Math.Min(i, endIdx);
          // Each time step is captured framesPerSnapshot times, advancing the streamlets
          // by one step per frame.
          for (int f = 0; f < framesPerSnapshot; f++)
          {
            TickStreamClock(exportStep);
            // Refresh the GLControl so the capture reads the finished frame.
            glControl1?.Refresh();
            // Incremented before naming, so the first file is frame0001.
            count++;
            using (var bmp = GetBitmap(size))
              bmp.Save(Path.Combine(folder, "frame" + count.ToString("D4") + ".png"));
            Application.DoEvents();
            if (Utilities.AskToESC("Loading Data") || Utilities.isEscape) { hitFrameLimit = true; break; }
            // Frame file names have four digits, so the export stops at 9999 frames.
            if (count >= 9999)
            {
              LimitedLogger.Log("Animation export stopped at the "
                + $"{9999}-frame file name limit; the "
                + "requested range and frame rate asked for more.");
              hitFrameLimit = true;
              break;
            }
          }
        }
        }

        // Create movie
        settings.CreateVideoFromFrames(folder);
      }
      catch (Exception ex)
      {
        LimitedLogger.Log("Error during Video export: " + ex.Message);
      }
      finally
      {
        Utilities.isAnimating = false;
        timeControl1.Play = false;
        timeControl1.PlayOrStop(false);
      }
    }

    /// <summary>
    /// Gets the index of the start.
    /// </summary>
    /// <param name="times">The times.</param>
    /// <param name="start">The start.</param>
    /// <returns></returns>
    private int GetStartIndex(double[] times, double start)
    {
      for (int i = 0; i < times.Length; i++)
      {
        // The first time at or after the start; when none is, it falls back to index 0.
        if (times[i] >= start) return i;
      }

      return 0;
    }
    private int GetEndIndex(double[] times, double end)
    {
      for (int i = times.Length - 1; i >= 0; i--)
      {
        // The last time at or before the end; when none is, it falls back to the last index.
        if (end >= times[i]) return i;
      }

      return times.Length - 1;
    }
  }
}
