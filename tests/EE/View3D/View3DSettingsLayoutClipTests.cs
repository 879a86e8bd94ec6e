using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using EVRALIX.Visualization.Layers.Overlays;
using NUnit.Framework;
using Timer = System.Windows.Forms.Timer;

namespace EVRALIX.Tests.EE
{
    /// <summary>
    /// The 3D view's View 3D Settings axes, a 3D layout reopened with Load Titles, the frames of
    /// the clipping (blanking), Rotate Z and flight animations and Escape during them, worked from
    /// the view's toolbar and keys on the view test model.
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class View3DSettingsLayoutClipTests
    {
        class Yes : IDialogService
        {
            public readonly System.Collections.Generic.List<string> Shown = new System.Collections.Generic.List<string>();
            public MsgResult Answer = MsgResult.Yes;
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) { Shown.Add(text); return Answer; }
        }

        // Posts to the loop of the thread that made the control.
        class ThisThread : System.Threading.SynchronizationContext
        {
            readonly Control m_c;
            public ThisThread(Control c) { m_c = c; _ = c.Handle; }
            public override void Post(System.Threading.SendOrPostCallback d, object state) => m_c.BeginInvoke(d, state);
        }

        string m_folder;
        IDialogService m_saved;
        Yes m_shown;
        frmMain m_main;
        Form m_owner;
        frmView3D m_view;
        System.Threading.SynchronizationContext m_context;
        bool m_escape;

        [SetUp]
        public void OpenView()
        {
            m_context = System.Threading.SynchronizationContext.Current;
            m_escape = EVRALIX.Common.Utilities.isEscape;
            m_folder = Path.Combine(Path.GetTempPath(), "ee-v3dset-" + Guid.NewGuid().ToString("N"));
            m_saved = DialogService.Impl;
            DialogService.Impl = m_shown = new Yes();
            m_main = ViewTestModel.Open(m_folder);
            m_owner = new Form();
            m_view = new frmView3D(m_owner, m_main.Manager);
            m_view.Show();
            Pump(20);
        }

        [TearDown]
        public void CloseView()
        {
            m_view.Dispose();
            m_owner.Dispose();
            m_main.Dispose();
            DialogService.Impl = m_saved;
            System.Threading.SynchronizationContext.SetSynchronizationContext(m_context);
            EVRALIX.Common.Utilities.isEscape = m_escape;
            WindowsFormsSynchronizationContext.AutoInstall = true;
            Directory.Delete(m_folder, true);
        }

        static void Pump(int n)
        {
            for (int i = 0; i < n; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
        }

        static T Field<T>(object o, string name) => (T)o.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(o);

        void Click(string button) => Field<ToolStripItem>(m_view, button).PerformClick();

        // Runs drive on the dialog of type T once its modal loop shows it.
        static Timer WhenShown<T>(Action<T> drive) where T : Form
        {
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null) return;
                timer.Stop();
                drive(form);
            };
            timer.Start();
            return timer;
        }

        void Settings(Action<Form> drive)
        {
            using (WhenShown<frmView3DSettings>(f => { drive(f); Field<Button>(f, "btnOK").PerformClick(); }))
                Click("btnView3DSettings");
            Pump(5);
        }

        // The layout dialogs open once the view's messages are handled after the click.
        void LayoutDialog<T>(string button, Action<T> drive) where T : Form
        {
            bool done = false;
            using (WhenShown<T>(f => { drive(f); done = true; }))
            {
                Click(button);
                for (int i = 0; i < 250 && !done; i++) Pump(1);
            }
            Pump(5);
        }

        [Test]
        public void TheAxesFollowTheirSettings()
        {
            Settings(f =>
            {
                Field<TextBox>(f, "txtAxesLength").Text = "80";
                Field<TextBox>(f, "txtAxesOffX").Text = "400";
                Field<TextBox>(f, "txtAxesOffY").Text = "200";
            });
            var axes = Field<AxesGizmoOverlay>(m_view, "m_axesGizmo3D");
            Assert.That(axes.Visible, Is.True);
            Assert.That(axes.ScalePx, Is.EqualTo(80f));
            Assert.That((axes.Placement.OffsetX, axes.Placement.OffsetY), Is.EqualTo((400d, 200d)));

            Settings(f => Field<CheckBox>(f, "chkDrawAxes").Checked = false);
            Assert.That(axes.Visible, Is.False);
        }

        [Test]
        public void ALayoutOpenedWithLoadTitlesShowsItsTitles()
        {
            Settings(f => { Field<TextBox>(f, "txtMainTitle").Text = "Main W5"; Field<CheckBox>(f, "chkMainTitleShow").Checked = true; });
            string layout = Path.Combine(m_folder, "titles.3dl");
            LayoutDialog<SaveLayoutDialog>("btnSaveLayout", f => { Field<TextBox>(f, "txtPath").Text = layout; Field<Button>(f, "btnOK").PerformClick(); });
            Settings(f => Field<TextBox>(f, "txtMainTitle").Text = "changed");

            LayoutDialog<LoadLayoutDialog>("btnOpenLayout", f =>
            {
                Field<CheckBox>(f, "chkLoadTitles").Checked = true;
                Field<TextBox>(f, "txtPath").Text = layout;
                Field<Button>(f, "btnOK").PerformClick();
            });
            var title = Field<TextOverlay>(m_view, "m_titleOverlay3D");
            Assert.That(title.Visible ? title.Text : null, Is.EqualTo("Main W5"));
        }

        // The grid layer (off at first) clipped along I up to I 7, the last of the 5 columns, with MP4
        // asked; returns the frames written.
        string[] ClipAlongI()
        {
            ((IViewLayoutHost)m_view).Layers.Layers.OfType<EVRALIX.EFDC.GridLayer>().Single().IsVisible = true;
            // The animation's awaits come back to this thread's loop, as in the program (Mono's
            // WinForms context posts to the first thread that made one, an earlier test's).
            WindowsFormsSynchronizationContext.AutoInstall = false;
            System.Threading.SynchronizationContext.SetSynchronizationContext(new ThisThread(m_view));
            using (WhenShown<frmAnimateBlanking>(f =>
            {
                Field<Button>(f, "btnSelect").PerformClick();
                Field<NumericUpDown>(f, "nudTo").Value = 7;
                Field<TextBox>(f, "txtDelay").Text = "0.05";
                Field<RadioButton>(f, "chkOutputMP4").Checked = true;
                Field<TextBox>(f, "txtFile").Text = Path.Combine(m_folder, "clip.mp4");
                Field<Button>(f, "btnAnimate").PerformClick();
            }))
                Click("btnClipI3D");
            // The layers sweep along I until the animation ends.
            var blank = m_view.AnimateBlankingOptions;
            for (int i = 0; i < 500 && blank.Layers.Any(l => l.IndexSweepAxis != 0); i++) Pump(1);
            Pump(10);
            return Directory.GetFiles(Directory.GetDirectories(Path.Combine(m_folder, "#animations")).Single(), "frame*.png").OrderBy(p => p).ToArray();
        }

        [Test]
        public void EachClippingFrameShowsItsStepTheLastIncluded()
        {
            // The first frame is the view before the animation, then one frame a step (I1 = 0 … 7):
            // each as the view draws that step.
            string[] frames = ClipAlongI();
            Assert.That(frames, Has.Length.EqualTo(9));
            var blank = m_view.AnimateBlankingOptions;
            var viewer = Field<EVRALIX.Common.OpenGL.Viewer>(m_view, "m_viewer");
            var gl = Field<Control>(m_view, "glControl1");
            for (int step = 0; step <= 7; step++)
            {
                foreach (var layer in blank.Layers)
                {
                    layer.IndexSweepAxis = 1;
                    layer.I1 = step;
                    layer.Update3D(viewer, layer.Time, layer.TimeIdx);
                }
                gl.Refresh();
                using (var drawn = m_view.GetBitmap(null))
                using (var frame = new Bitmap(frames[step + 1]))
                    Assert.That(Differing(drawn, frame), Is.EqualTo(0), Path.GetFileName(frames[step + 1]) + " against I1 = " + step);
            }
        }

        [Test]
        public void AClippingAnimationAfterTheFlightDialogRunsWithoutAsking()
        {
            // The flight dialog, cancelled, leaves the Escape flag set.
            using (WhenShown<frmAnimateFlight>(f => f.CancelButton.PerformClick()))
                Click("btnFly");
            Assert.That(ClipAlongI(), Has.Length.EqualTo(9));
            Assert.That(m_shown.Shown, Is.Empty);
        }

        [Test]
        public void RotateZSavesEachStepAndEndsByItselfWithItsVideo()
        {
            using (WhenShown<frmAnimateRotationZ>(f =>
            {
                Field<NumericUpDown>(f, "nudStep").Value = 10;
                Field<NumericUpDown>(f, "nudTotal").Value = 40;
                Field<TextBox>(f, "txtDelay").Text = "0.05";
                Field<RadioButton>(f, "chkOutputMP4").Checked = true;
                Field<TextBox>(f, "txtFile").Text = Path.Combine(m_folder, "rotate.mp4");
                f.AcceptButton.PerformClick();
            }))
                Click("btnRotateZ");
            for (int i = 0; i < 500 && Field<bool>(m_view, "m_IsRotateZ"); i++) Pump(1);

            // Ended by itself: the button is unchecked and the video is asked of the encoder, which the
            // program looks for beside the running executable (the test runner, which has none), so
            // the frames are left where the message says.
            Assert.That(Field<ToolStripButton>(m_view, "btnRotateZ").Checked, Is.False);
            Assert.That(Field<ToolStripButton>(m_view, "btnFly").Enabled, Is.True);
            string message = m_shown.Shown.Single();
            Assert.That(message, Does.StartWith("The rotation video could not be created"));
            string[] frames = Directory.GetFiles(message.Split('\n').Last().Trim(), "frame*.png").OrderBy(p => p).ToArray();
            Assert.That(frames, Has.Length.EqualTo(5));
            // frame0001 … frame0005: the view at 0°, 10° … 40°, turned back by hand from 40°.
            var camera = Field<EVRALIX.Visualization.Scene3D.Camera3D>(m_view, "m_camera3D");
            var gl = Field<Control>(m_view, "glControl1");
            for (int k = 4; k >= 0; k--)
            {
                gl.Refresh();
                using (var drawn = m_view.GetBitmap(Field<Size>(m_view, "m_ResolutionSize")))
                using (var frame = new Bitmap(frames[k]))
                    Assert.That(Differing(drawn, frame), Is.EqualTo(0), Path.GetFileName(frames[k]) + " against " + 10 * k + " degrees");
                camera.Orbit(-10, 0);
            }
        }

        // Escape pressed on the view (its KeyDown, as the key reaches it with KeyPreview).
        void Escape() => typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(m_view, new object[] { new KeyEventArgs(Keys.Escape) });

        [Test]
        public void EscapeDuringRotateZAsksYesStopsItNoGoesOn()
        {
            using (WhenShown<frmAnimateRotationZ>(f =>
            {
                Field<NumericUpDown>(f, "nudStep").Value = 10;
                Field<NumericUpDown>(f, "nudTotal").Value = 360;
                Field<TextBox>(f, "txtDelay").Text = "0.5";
                Field<RadioButton>(f, "chkOutputMP4").Checked = true;
                Field<TextBox>(f, "txtFile").Text = Path.Combine(m_folder, "rotate.mp4");
                f.AcceptButton.PerformClick();
            }))
                Click("btnRotateZ");
            Pump(5);
            var camera = Field<EVRALIX.Visualization.Scene3D.Camera3D>(m_view, "m_camera3D");
            m_shown.Answer = MsgResult.No;
            Escape();
            double yaw = camera.Yaw;
            // The next step comes half a second on; a loaded machine renders it later.
            for (int i = 0; i < 250 && camera.Yaw == yaw; i++) Pump(1);
            Assert.That(camera.Yaw, Is.Not.EqualTo(yaw), "turning on after No");

            // Yes: stopped as a click stops it, its video asked of the encoder (none beside the runner).
            m_shown.Answer = MsgResult.Yes;
            Escape();
            Assert.That(Field<bool>(m_view, "m_IsRotateZ"), Is.False);
            Assert.That(Field<ToolStripButton>(m_view, "btnRotateZ").Checked, Is.False);
            Assert.That(Field<ToolStripButton>(m_view, "btnFly").Enabled, Is.True);
            Assert.That(m_shown.Shown.Take(2), Is.EqualTo(new[] { "Stop Animation?", "Stop Animation?" }));
            Assert.That(m_shown.Shown.Skip(2).Single(), Does.StartWith("The rotation video could not be created"));
        }

        // Fly with a path of three points 10 m above the cells (x 1000..1500, y 2000..2300), pitch 30
        // and MP4 asked (the video is named after the path; no encoder beside the runner, so the
        // frames are left); returns the frames.
        string[] Fly(int steps)
        {
            string path = Path.Combine(m_folder, "flight.p2d");
            File.WriteAllLines(path, new[] { "Flight", "1050 2050 10", "1250 2150 10", "1450 2250 10" });
            using (WhenShown<frmAnimateFlight>(f =>
            {
                Field<TextBox>(f, "txtFile").Text = path;
                Field<NumericUpDown>(f, "nudSteps").Value = steps;
                Field<NumericUpDown>(f, "nudPitch").Value = 30;
                Field<ComboBox>(f, "cbxVideo").SelectedIndex = 2;
                f.Controls.OfType<Button>().Single(b => b.Text == "Fly").PerformClick();
            }))
                Click("btnFly");
            return Directory.GetFiles(m_folder, "frame*.png", SearchOption.AllDirectories).OrderBy(p => p).ToArray();
        }

        [Test]
        public void EachFlightFrameIsTheViewFromItsStep()
        {
            // The view before the flight, then a frame a step, each from further along; the view
            // stays where the last step put it.
            string[] frames = Fly(4);
            Assert.That(frames.Length, Is.GreaterThan(2));
            for (int k = 1; k < frames.Length; k++)
                using (var before = new Bitmap(frames[k - 1]))
                using (var frame = new Bitmap(frames[k]))
                    Assert.That(Differing(before, frame), Is.GreaterThan(0), Path.GetFileName(frames[k]));
            Field<Control>(m_view, "glControl1").Refresh();
            using (var drawn = m_view.GetBitmap(Field<Size>(m_view, "m_ResolutionSize")))
            using (var last = new Bitmap(frames.Last()))
                Assert.That(Differing(drawn, last), Is.EqualTo(0));
            Assert.That(m_view.FlighPathOptions.VideoOptions.FileName, Is.EqualTo(Path.Combine(m_folder, "flight.mp4")));
            // A second flight over the same path: with no encoder beside the runner, each flight
            // tells that its video could not be made and where its frames were left.
            Fly(4);
            Assert.That(m_shown.Shown, Has.Count.EqualTo(2).And.All.StartsWith("The flight video could not be created"));
            Assert.That(Directory.Exists(m_shown.Shown[1].Split('\n').Last().Trim()), Is.True);
        }

        [Test]
        public void EscapeDuringAFlightStopsIt()
        {
            // Escape once the flight has saved its first frame; answered Yes. The whole flight saves 36.
            var escape = new Timer { Interval = 10 };
            escape.Tick += (s, e) =>
            {
                if (Directory.GetFiles(m_folder, "frame*.png", SearchOption.AllDirectories).Length == 0) return;
                escape.Stop();
                Escape();
            };
            escape.Start();
            string[] frames = Fly(20);
            escape.Dispose();
            Assert.That(m_shown.Shown.First(), Is.EqualTo("Stop Animation?"));
            Assert.That(m_shown.Shown.Count(t => t == "Stop Animation?"), Is.EqualTo(1));
            Assert.That(frames.Length, Is.LessThan(10));
        }

        static int Differing(Bitmap a, Bitmap b)
        {
            int n = 0;
            for (int x = 0; x < a.Width; x += 2)
                for (int y = 0; y < a.Height; y += 2)
                    if (a.GetPixel(x, y) != b.GetPixel(x, y)) n++;
            return n;
        }
    }
}
