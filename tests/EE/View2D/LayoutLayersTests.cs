/*
 * Checks that a view layout survives a round trip. Each test changes the view's layers, writes the
 * layout with WriteIniFile, reads it back into the same view with LoadIniFile, and finds the
 * rebuilt layer by type. SetUp opens the shared test model in a fresh temp folder with every
 * prompt answered Yes. Teardown restores the dialog service and deletes the folder. Asserting
 * Is.Not.SameAs shows that a layer was made again from the file rather than left in place.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.EFDC.FieldData;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    /// <summary>
    /// A 2DH layout saved by the view and loaded back into it: a label layer made in the view and
    /// the water surface's colours come back.
    /// </summary>
    [TestFixture, Apartment(ApartmentState.STA)]
    public class LayoutLayersTests
    {
        /// <summary>
        /// Yes to every prompt, so neither writing nor loading stops on a question.
        /// </summary>
        class Yes : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Yes;
        }

        string m_folder;
        IDialogService m_saved;
        frmMain m_main;
        System.Windows.Forms.Form m_owner;
        frmView2D m_view;

        [SetUp]
        public void OpenView()
        {
            m_folder = Path.Combine(Path.GetTempPath(), "ee-layout-" + Guid.NewGuid().ToString("N"));
            m_saved = DialogService.Impl;
            DialogService.Impl = new Yes();
            m_main = ViewTestModel.Open(m_folder);
            m_owner = new System.Windows.Forms.Form();
            m_view = new frmView2D(m_owner, m_main.Manager);
            m_view.Show();
        }

        [TearDown]
        public void Close()
        {
            m_view.Dispose();
            m_owner.Dispose();
            m_main.Dispose();
            DialogService.Impl = m_saved;
            Directory.Delete(m_folder, true);
        }

        void SaveAndLoad()
        {
            string file = Path.Combine(m_folder, "view.2dl");
            // Written as UTF-16 under the "View2D" section, the same section the load reads. The
            // writer is closed before IniFile opens the file.
            using (var fo = new StreamWriter(file, false, Encoding.Unicode))
                m_view.WriteIniFile(fo, "View2D");
            // A false return from LoadIniFile fails the test here, before any layer is checked.
            using (var fi = new IniFile(file))
                Assert.That(m_view.LoadIniFile(fi, "View2D"), Is.True);
        }

        [Test]
        public void ALabelLayerMadeInTheViewComesBackWithItsLabels()
        {
            // Add New Label Layer: an empty layer with no label file, then a label placed on the map.
            var made = (LabelLayer)typeof(frmView2D).GetMethod("NewLabelLayer", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(m_view, new object[] { "My Labels" });
            // The label is placed at x 1150, y 2150, the position checked after the load.
            made.Add("Alpha", 1150, 2150, 0);

            SaveAndLoad();

            LabelLayer back = m_view.LayerManager.Layers.OfType<LabelLayer>().Single();
            // Not the same object, so the load must have rebuilt the layer instead of keeping the
            // old one.
            Assert.That(back, Is.Not.SameAs(made));
            Assert.That(back.Name, Is.EqualTo("My Labels"));
            TextLabel label = back.Labels.Cast<TextLabel>().Single();
            Assert.That(label.Text, Is.EqualTo("Alpha"));
            Assert.That(label.Position.X, Is.EqualTo(1150).Within(1e-6));
        }

        [Test]
        public void TheSurfaceComesBackInItsRampDirectionAndFixedRange()
        {
            Model model = m_main.ActiveModel;
            // The water surface is bound at the model's first water-elevation time and numbered
            // after the existing layers.
            var wse = (EE_Surface)ViewLayerBinding.Bind2DH(model, new FieldRequest { ParameterId = Parameters.WaterElevation },
                new TimeRef(model.GetTimes(Parameters.WaterElevation, false)[0], 0), null, m_view.LayerManager.Count + 1);
            m_view.AddLayer(wse);
            // As the surface options' OK sets them, with the contour off.
            wse.ColorRamp = new JetColorScheme();
            wse.ColorRamp.IsReverse = true;
            wse.ColorRamp.IsAuto = false;
            // With IsAuto off and fixed limits of 2.5 to 3.5, the load must keep these limits
            // rather than recompute them from the data.
            wse.ColorRamp.SetLimits(2.5, 3.5);

            SaveAndLoad();

            // Picked by name, since the view also holds the bottom-elevation surface.
            ColorRamp ramp = m_view.LayerManager.Layers.OfType<EE_Surface>().Single(l => l.Name == wse.Name).ColorRamp;
            Assert.That(ramp.Name, Is.EqualTo("Jet"));
            Assert.That(ramp.IsReverse, Is.True);
            Assert.That(ramp.IsAuto, Is.False);
            Assert.That(ramp.MinValue, Is.EqualTo(2.5f));
            Assert.That(ramp.MaxValue, Is.EqualTo(3.5f));
        }

        [Test]
        public void ADemOpenedInTheViewComesBack()
        {
            string asc = Path.Combine(m_folder, "dem.asc");
            // An ArcGIS ASCII grid of 4 columns and 3 rows of 100 m cells from corner (1000,
            // 2000), covering x 1000 to 1400 and y 2000 to 2300.
            File.WriteAllText(asc, "ncols 4\nnrows 3\nxllcorner 1000\nyllcorner 2000\ncellsize 100\nNODATA_value -9999\n30 31 32 33\n20 21 22 23\n10 11 12 13\n");
            // Open Layer from File with the ArcGIS ASCII filter.
            var viewer = (EVRALIX.Common.OpenGL.Viewer)typeof(frmView2D).GetField("m_viewer", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(m_view);
            // Only the layer's file path is checked after the load, so the layout must bring the
            // DEM back from that file.
            Layer made = m_view.LayerManager.LoadLayerFromFile(viewer, LayerType.DEM_ArcGIS_Ascii, asc, null, null, false, true);

            SaveAndLoad();

            DemLayer back = m_view.LayerManager.Layers.OfType<DemLayer>().Single();
            Assert.That(back, Is.Not.SameAs(made));
            Assert.That(back.FileName, Is.EqualTo(asc));
        }
    }
}
