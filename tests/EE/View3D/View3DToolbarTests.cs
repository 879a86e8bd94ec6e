/*
 * Exercises the 3D view's toolbar by clicking its private ToolStrip items through reflection and
 * checking camera state, overlays and view settings afterwards. Each test gets a fresh model
 * folder, main form, owner and view from SetUp, and TearDown disposes them and restores the dialog
 * service. Buttons that open modal dialogs are clicked inside a using block around a polling
 * timer. The timer drives the dialog once it appears and cancels it if it is left open, so the
 * click always returns.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using EVRALIX.Visualization.Layers.Overlays;
using EVRALIX.Visualization.Scene3D;
using NUnit.Framework;
using Timer = System.Windows.Forms.Timer;

namespace EVRALIX.Tests.EE
{
    /// <summary>The 3D view's toolbar buttons (Full Extent, Rotate Z, Timing Frames, View 3D Settings) on the view test model.</summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class View3DToolbarTests
    {
        class Yes : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Yes;
        }

        /// <summary>
        /// The per-test state created in OpenView is disposed in CloseView in reverse order: view,
        /// owner, main form, then the folder.
        /// </summary>
        string m_folder;
        IDialogService m_saved;
        frmMain m_main;
        Form m_owner;
        frmView3D m_view;

        [SetUp]
        public void OpenView()
        {
            m_folder = Path.Combine(Path.GetTempPath(), "ee-v3dbar-" + Guid.NewGuid().ToString("N"));
            m_saved = DialogService.Impl;
            DialogService.Impl = new Yes();
            m_main = ViewTestModel.Open(m_folder);
            m_owner = new Form();
            m_view = new frmView3D(m_owner, m_main.Manager);
            m_view.Show();
            // Pumping lets the view finish its first layout and paint before any camera value is
            // read.
            Pump(20);
        }

        [TearDown]
        public void CloseView()
        {
            m_view.Dispose();
            m_owner.Dispose();
            m_main.Dispose();
            DialogService.Impl = m_saved;
            Directory.Delete(m_folder, true);
        }

        static void Pump(int n)
        {
            for (int i = 0; i < n; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
        }

        /// <summary>
        /// Reads a private instance field of the view by name; a wrong name makes GetField return
        /// null, and the GetValue call then throws.
        /// </summary>
        object Field(string name) => typeof(frmView3D).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(m_view);

        Camera3D Camera => (Camera3D)Field("m_camera3D");

        /// <summary>
        /// Clicks a toolbar item found by its field name; for items that open a modal dialog, this
        /// call returns only after the dialog closes.
        /// </summary>
        void Click(string button) => ((ToolStripItem)Field(button)).PerformClick();

        // Runs drive on the dialog of type T once its modal loop shows it; a dialog drive leaves open is cancelled.
        static Timer WhenShown<T>(Action<T> drive) where T : Form
        {
            // The timer polls every 100 ms, is stopped on the first hit so drive runs once, and is
            // returned so the caller disposes it after the click.
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                T form = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible);
                if (form == null) return;
                timer.Stop();
                drive(form);
                // Setting DialogResult on a modal form closes it, which ends the modal loop the
                // click is blocked in.
                if (form.DialogResult == DialogResult.None) form.DialogResult = DialogResult.Cancel;
            };
            timer.Start();
            return timer;
        }

        /// <summary>
        /// Presses OK after drive, so the settings typed by drive are applied rather than
        /// cancelled.
        /// </summary>
        static Timer Settings(Action<Form> drive) => WhenShown<frmView3DSettings>(f => { drive(f); ((Button)f.Controls.Find("btnOK", true)[0]).PerformClick(); });

        string DrawnTitle()
        {
            // A short pump lets the view apply pending changes to its title overlay before it is
            // read.
            Pump(5);
            var overlay = (TextOverlay)Field("m_titleOverlay3D");
            // Returns null when the overlay is hidden, so "no title drawn" and an empty title can
            // be told apart.
            return overlay.Visible ? overlay.Text : null;
        }

        [Test]
        public void FullExtentRefitsAZoomedView()
        {
            // The distance right after SetUp is taken as the full-extent fit; Dolly then changes
            // it, and the button must restore it to within one part in a million.
            double fitted = Camera.Distance;
            Camera.Dolly(0.2);
            Click("btnViewExtent3D");
            Assert.That(Camera.Distance, Is.EqualTo(fitted).Within(1e-6 * fitted));
        }

        [Test]
        public void RotateZTurnsTheViewAndStopsWithoutAVideo()
        {
            double yaw = Camera.Yaw;
            using (WhenShown<frmAnimateRotationZ>(f => ((Button)f.AcceptButton).PerformClick()))
                Click("btnRotateZ");
            // The pump gives the started rotation time to change the yaw before it is compared.
            Pump(25);
            Assert.That(Camera.Yaw, Is.Not.EqualTo(yaw));

            // Console output is captured around the second click, which stops the rotation, and
            // the original writer is restored in finally even if the click throws.
            var console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try { Click("btnRotateZ"); }
            finally { Console.SetOut(console); }
            Assert.That(output.ToString(), Does.Not.Contain("Frames directory"));
        }

        [Test]
        public void TimingFramesOpensWithItsShowHideAllBox()
        {
            bool headerBox = false;
            // The drive records whether the frames grid hosts a CheckBox child; the dialog is then
            // cancelled by WhenShown.
            using (WhenShown<frm_TimeFrame>(f => headerBox = ((Control)f.Controls.Find("dgvFrames", true)[0]).Controls.OfType<CheckBox>().Any()))
                Click("btn3DTimingFrames");
            Assert.That(headerBox, Is.True);
        }

        [Test]
        public void TheTitleAndBackgroundTypedInViewSettingsAreDrawn()
        {
            using (Settings(f =>
            {
                f.Controls.Find("txtMainTitle", true)[0].Text = "Main W5";
                ((CheckBox)f.Controls.Find("chkMainTitleShow", true)[0]).Checked = true;
                ((EVRALIX.Common.Graphics.Controls.ColorBox)f.Controls.Find("colorboxBackground", true)[0]).Color = System.Drawing.Color.LightYellow;
            }))
                Click("btnView3DSettings");
            Assert.That(DrawnTitle(), Is.EqualTo("Main W5"));
            // The background colour is read from the view's private settings object and not from
            // the screen.
            Assert.That(((EVRALIX.Common.ViewSettings)Field("m_viewSettings")).BackgroundColor, Is.EqualTo(System.Drawing.Color.LightYellow));
        }

        [Test]
        public void ViewSettingsOkKeepsTheTitleText()
        {
            // The title is read before and after OK with no edits, so OK alone must leave it
            // unchanged, including a null result for a hidden title.
            string before = DrawnTitle();
            using (Settings(f => { }))
                Click("btnView3DSettings");
            Assert.That(DrawnTitle(), Is.EqualTo(before));
        }
    }
}
