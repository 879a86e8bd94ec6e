/*
 * Opens a 2DH view on a temporary copy of the test model, with every message box answered Yes, and
 * checks what the view draws by rendering it off screen to a 400 x 300 bitmap and reading its
 * pixels. Layers under check are styled magenta so MagentaPixels can count what they put on the
 * map. The View Settings tests drive the modal settings form from a WinForms timer: it sets
 * private controls by reflection and clicks OK. SetUp and TearDown share the folder, saved dialog
 * service, main window, owner and view, and TearDown puts the dialog service back and deletes the
 * folder.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.EFDC.FieldData;
using NUnit.Framework;
using Timer = System.Windows.Forms.Timer;

namespace EVRALIX.Tests.EE
{
    /// <summary>
    /// New 2DH View of the 5 x 3 cell model (x 1000..1500, y 2000..2300): the layers the view
    /// draws with the viewer's own projection (loaded polylines, labels), a Wind Station layer on a
    /// model with no wind map, and the background colour of View Settings.
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class PlanViewLayerDrawingTests
    {
        /// <summary>
        /// Answers every message with Yes so that no prompt waits for a user on the STA test
        /// thread.
        /// </summary>
        class Yes : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Yes;
        }

        /// <summary>
        /// The colour the tests give to the layer under check. MagentaPixels matches it by
        /// thresholds, not by exact value.
        /// </summary>
        static readonly Color Magenta = Color.FromArgb(255, 0, 255);
        /// <summary>
        /// A fresh GUID-named folder per test, so runs never share model files.
        /// </summary>
        string m_folder;
        /// <summary>
        /// The dialog service in force before SetUp, put back in TearDown so later fixtures see it
        /// unchanged.
        /// </summary>
        IDialogService m_saved;
        frmMain m_main;
        Form m_owner;
        frmView2D m_view;
        /// <summary>
        /// Set only by the View Settings tests, so it is null in the others; TearDown disposes it
        /// with ?.
        /// </summary>
        Timer m_timer;

        [SetUp]
        public void OpenPlanView()
        {
            m_folder = Path.Combine(Path.GetTempPath(), "ee-view2d-layers-" + Guid.NewGuid().ToString("N"));
            m_saved = DialogService.Impl;
            // Installed before the model is opened, so any prompt raised while loading is
            // answered.
            DialogService.Impl = new Yes();
            m_main = ViewTestModel.Open(m_folder);
            m_owner = new Form();
            // The view is owned by a plain Form rather than by the main window.
            m_view = new frmView2D(m_owner, m_main.Manager);
            m_view.Show();
        }

        [TearDown]
        public void Close()
        {
            m_timer?.Dispose();
            m_view.Dispose();
            m_owner.Dispose();
            m_main.Dispose();
            DialogService.Impl = m_saved;
            // The recursive delete also removes files a test wrote there, such as line.ldb.
            Directory.Delete(m_folder, true);
        }

        /// <summary>
        /// Counts the pixels of a 400 x 300 rendering with R &gt; 200, G &lt; 80 and B &gt; 200,
        /// which is 120000 GetPixel calls. The bitmap is disposed when the count is done.
        /// </summary>
        int MagentaPixels()
        {
            using (var bmp = m_view.GetBitmap(new Size(400, 300)))
            {
                int n = 0;
                for (int x = 0; x < bmp.Width; x++)
                    for (int y = 0; y < bmp.Height; y++) { var c = bmp.GetPixel(x, y); if (c.R > 200 && c.G < 80 && c.B > 200) n++; }
                return n;
            }
        }

        [Test]
        public void ALoadedPolylineIsDrawnAcrossTheGrid()
        {
            string ldb = Path.Combine(m_folder, "line.ldb");
            // One line named LineA whose two points run from near the top left of the grid (1050,
            // 2250) to near its bottom right (1450, 2050).
            File.WriteAllText(ldb, "LineA\n2 2\n1050 2250\n1450 2050\n");
            m_view.LoadPolylines(ldb);
            // Single also asserts that loading the file added exactly one overlay layer.
            var overlay = m_view.LayerManager.Layers.OfType<OverlayLayer>().Single();
            overlay.LineStyle = new Pen(Magenta, 3);
            // Redrawn after the pen is changed, so the rendering uses the magenta style.
            overlay.ReDraw();

            // A diagonal over most of the 400 px wide view, not a dot at the pixel origin.
            Assert.That(MagentaPixels(), Is.GreaterThan(300));
        }

        [Test]
        public void LabelTextIsDrawn()
        {
            // The next layer number after the view's existing layers, as the other tests number
            // new layers.
            var labels = new LabelLayer(m_view.LayerManager.Count + 1);
            // Wide glyphs at the grid centre, so the text fills enough pixels to pass the > 20
            // count.
            labels.Add("WWWW", 1250, 2150, 0);
            labels.Labels.Cast<TextLabel>().Single().Style.TextColor = Magenta;
            m_view.AddLayer(labels);

            Assert.That(MagentaPixels(), Is.GreaterThan(20));
        }

        [Test]
        public void AWindStationLayerWithNoWindMapDrawsNothing()
        {
            Model model = m_main.ActiveModel;
            // A precondition: with no wind map, the layer below has nothing to draw.
            Assert.That(model.WindModule.WindMap, Is.Null);
            // The model has no wind series, so the layer is made as the view's Add Layer binds it.
            var stations = ViewLayerFactory.Create(ViewLayerKind.Stations, model, new EVRALIX.EFDC.Parameter.WindStation(model), m_view.LayerManager.Count + 1);
            m_view.AddLayer(stations);

            // Only checks that rendering does not throw; the bitmap is disposed at once.
            Assert.DoesNotThrow(() => m_view.GetBitmap(new Size(400, 300)).Dispose());
        }

        [Test]
        public void TheBackgroundColourOfViewSettingsIsDrawn()
        {
            // EditSetting shows the settings form modally and does not return until it closes.
            // This timer ticks inside that modal loop every 100 ms until the form is visible.
            m_timer = new Timer { Interval = 100 };
            m_timer.Tick += (s, e) =>
            {
                var f = Application.OpenForms.OfType<frmView2DSettings>().FirstOrDefault(x => x.Visible);
                // Ticks that come before the form is shown do nothing and wait for the next one.
                if (f == null) return;
                // Stopped first, so the form is edited only once.
                m_timer.Stop();
                const BindingFlags any = BindingFlags.Instance | BindingFlags.NonPublic;
                ((EVRALIX.Common.Graphics.Controls.ColorBox)typeof(frmView2DSettings).GetField("colorboxBackground", any).GetValue(f)).Color = Color.LightYellow;
                ((Button)typeof(frmView2DSettings).GetField("btnOK", any).GetValue(f)).PerformClick();
            };
            // Started before EditSetting, because the call blocks until OK is clicked.
            m_timer.Start();
            m_view.EditSetting();

            // Left of the grid, in the middle of the map.
            using (var bmp = m_view.GetBitmap(new Size(400, 300)))
                Assert.That(bmp.GetPixel(2, bmp.Height / 2).ToArgb(), Is.EqualTo(Color.LightYellow.ToArgb()));
        }

        [Test]
        public void AnEmptyScaleBoxOfViewSettingsKeepsTheScale()
        {
            const BindingFlags any = BindingFlags.Instance | BindingFlags.NonPublic;
            // The viewer is reached through the view's private field to read its exaggeration
            // before and after the dialog.
            var viewer = (EVRALIX.Common.OpenGL.Viewer)typeof(frmView2D).GetField("m_viewer", any).GetValue(m_view);
            // The easting exaggeration before the dialog. An empty box must leave this value as it
            // is.
            float east = viewer.EastExaggeration;
            m_timer = new Timer { Interval = 100 };
            m_timer.Tick += (s, e) =>
            {
                var f = Application.OpenForms.OfType<frmView2DSettings>().FirstOrDefault(x => x.Visible);
                if (f == null) return;
                // Stopped before the edit, so the text is cleared only once.
                m_timer.Stop();
                ((TextBox)typeof(frmView2DSettings).GetField("txtEasting", any).GetValue(f)).Text = "";
                ((Button)typeof(frmView2DSettings).GetField("btnOK", any).GetValue(f)).PerformClick();
            };
            m_timer.Start();
            m_view.EditSetting();

            // OK with an empty easting box must not change or reset the viewer's value.
            Assert.That(viewer.EastExaggeration, Is.EqualTo(east));
        }
    }
}
