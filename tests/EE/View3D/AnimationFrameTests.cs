/*
 * Opens the shared test model and a 3D view, moves the view to the second output time and captures
 * the GL control's screen area at once through CaptureWindows. After pumping messages it captures
 * the same area again and requires the two images to match. A frame taken straight after the time
 * change must therefore already show the view at that time. The dialog service is swapped and
 * restored, and the folder deleted, in finally.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Reflection;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using NUnit.Framework;
using Control = System.Windows.Forms.Control;
using Form = System.Windows.Forms.Form;

namespace EVRALIX.Tests.EE
{
    /// <summary>
    /// Graphics > Generate Animation captures each view right after the time control moves it to
    /// the next output time (CaptureWindows.CaptureCombinedControls, as ExportVideo calls it).
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class AnimationFrameTests
    {
        class Yes : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Yes;
        }

        static void Pump()
        {
            // Runs the message loop 20 times with 20 ms sleeps, about 400 ms, so queued paints can
            // complete.
            for (int i = 0; i < 20; i++) { System.Windows.Forms.Application.DoEvents(); System.Threading.Thread.Sleep(20); }
        }

        [Test]
        public void AThreeDViewFrameShowsTheTimeItWasMovedTo()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ee-anim3d-" + Guid.NewGuid().ToString("N"));
            IDialogService saved = DialogService.Impl;
            DialogService.Impl = new Yes();
            frmMain main = ViewTestModel.Open(folder);
            var owner = new Form();
            var view = new frmView3D(owner, main.Manager);
            try
            {
                view.Show();
                // Pumped after Show so capturing starts from a drawn view.
                Pump();
                var gl = (Control)typeof(frmView3D).GetField("glControl1", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(view);
                var capture = new CaptureWindows(main, main.ActiveModel, null, null);
                var forms = new List<object> { view };
                // Bounds are in screen coordinates, the GL control's area on screen, since the
                // capture is taken from that region.
                var bounds = new Rectangle(gl.PointToScreen(Point.Empty), gl.Size);
                var timing = main.ActiveModel.JsonInputData.RunControl.Timing;

                // The second output time, as frmMain.UpdateTime hands it to the view; the frame is taken at once.
                view.UpdateTime(true, timing.BaseDate.AddDays(main.ActiveModel.Results.Times[1]), true);
                using (Bitmap frame = capture.CaptureCombinedControls(forms, bounds, null))
                {
                    Pump();
                    using (Bitmap shown = capture.CaptureCombinedControls(forms, bounds, null))
                        Assert.That(Differing(frame, shown), Is.EqualTo(0), "pixels differing from the view as shown at that time");
                }
            }
            finally
            {
                view.Dispose();
                owner.Dispose();
                main.Dispose();
                DialogService.Impl = saved;
                Directory.Delete(folder, true);
            }
        }

        static int Differing(Bitmap a, Bitmap b)
        {
            int n = 0;
            // Samples every second pixel each way, a quarter of them; both bitmaps come from the
            // same bounds, so their sizes match.
            for (int x = 0; x < a.Width; x += 2)
                for (int y = 0; y < a.Height; y += 2)
                    if (a.GetPixel(x, y) != b.GetPixel(x, y)) n++;
            return n;
        }
    }
}
