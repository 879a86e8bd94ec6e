/*
 * Each test drives one layer options dialog of the 2DH view through its buttons, as a user would.
 * Open shows a dialog non-modally and pumps its messages. Where a button opens a nested modal
 * dialog, WhenUp is armed first; this matters because PerformClick blocks until that dialog
 * closes, and the armed timer works the dialog's controls from inside its modal loop. Field
 * reaches private controls by name, and Pen turns pens into comparable strings. The m_timers and
 * m_forms lists collect what Close disposes after each test.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Geometry.Settings;
using EVRALIX.Common.Graphics.Controls;
using EVRALIX.Common.Griding;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.ViewLayers.Settings;
using EVRALIX.EFDC;
using NetTopologySuite.Features;
using NUnit.Framework;
using Nts = NetTopologySuite.Geometries;

namespace EVRALIX.Tests.EE
{
    /// <summary>
    /// Options dialogs of the 2DH view's layers, as the layers' Properties open them: the grid's
    /// line, Cancel after line edits, a shapefile's label field and the ADCP style.
    /// </summary>
    [TestFixture, Apartment(ApartmentState.STA)]
    public class LayerLineDialogsTests
    {
        /// <summary>
        /// Field combines these flags with DeclaredOnly, so each type in the hierarchy is asked
        /// only for the fields it declares itself.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        /// <summary>
        /// Timers and forms are kept here, not in usings, so Close disposes them even when an
        /// assertion fails halfway through a test.
        /// </summary>
        readonly List<System.Windows.Forms.Timer> m_timers = new List<System.Windows.Forms.Timer>();
        readonly List<Form> m_forms = new List<Form>();

        [TearDown]
        public void Close()
        {
            m_timers.ForEach(t => t.Dispose());
            m_forms.ForEach(f => f.Dispose());
        }

        /// <summary>
        /// Reflection with DeclaredOnly does not return a base class's private fields through the
        /// derived type, so Field walks up BaseType. If no type declares the name it returns
        /// default, which is null for controls, and the caller's next member access fails.
        /// </summary>
        static T Field<T>(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                var fi = t.GetField(name, Any | BindingFlags.DeclaredOnly);
                if (fi != null) return (T)fi.GetValue(o);
            }
            return default;
        }

        /// <summary>
        /// Open registers the form for disposal and pumps the messages that Show queues, so the
        /// form is loaded before the test touches its controls.
        /// </summary>
        T Open<T>(T f) where T : Form { m_forms.Add(f); f.Show(); Application.DoEvents(); return f; }

        // Works the first visible modal form that matches as it comes up, in its own modal loop.
        void WhenUp(Func<Form, bool> match, Action<Form> act)
        {
            // A WinForms timer ticks through the UI thread's message loop. The modal dialog's own
            // loop keeps pumping that queue, so the tick runs while the ShowDialog call behind the
            // click is still blocked.
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            m_timers.Add(timer);
            timer.Tick += (s, e) =>
            {
                // Requiring Modal keeps the non-modal options forms that Open shows from matching.
                var f = Application.OpenForms.Cast<Form>().FirstOrDefault(x => x.Visible && x.Modal && match(x));
                if (f == null) return;
                // The timer is stopped before act, so a dialog that stays up while act runs is
                // handled only once.
                timer.Stop();
                act(f);
            };
            timer.Start();
        }

        // A button on a tab page is clicked with its tab shown, as the user clicks it.
        static void Click(Form f, string button)
        {
            var b = Field<Button>(f, button);
            // Button.PerformClick does nothing unless the button can be selected, and a button on
            // a hidden tab page cannot. Each enclosing tab page is therefore made the selected tab
            // of its TabControl first.
            for (Control c = b; c != null; c = c.Parent)
                if (c is TabPage tp && tp.Parent is TabControl tc) tc.SelectedTab = tp;
            b.PerformClick();
        }

        /// <summary>
        /// SetLine writes the colour box and width spinner directly, as a user edit would. Whether
        /// the change is kept depends on the OK or Cancel pressed afterwards.
        /// </summary>
        static void SetLine(LineSettings line, Color color, decimal width)
        {
            line.ColorBox.Color = color;
            Field<NumericUpDown>(line, "nudLineWidth").Value = width;
        }

        /// <summary>
        /// Pen has no value equality, so pens are compared as ARGB hex and width: red at width 2
        /// gives "FFFF0000/2".
        /// </summary>
        static string Pen(Pen p) => $"{p.Color.ToArgb():X8}/{p.Width}";

        // Grid Properties > Line... red 2, OK in both dialogs.
        void GridLine(GridLayer grid, Color color, decimal width, string close)
        {
            var f = Open(new frmGridOptions(grid));
            // Armed before btnLine is clicked, the handler sets the line and presses OK in the
            // line dialog. The grid options form is then closed by the button named in close.
            WhenUp(x => x is EVRALIX.Common.Graphics.Settings.frmLineOptions, x =>
            {
                SetLine(Field<LineSettings>(x, "lineSettings1"), color, width);
                Field<Button>(x, "btnOK").PerformClick();
            });
            Field<Button>(f, "btnLine").PerformClick();
            Field<Button>(f, close).PerformClick();
        }

        [Test]
        public void GridOptionsLineIsThePenTheGridDrawsWith()
        {
            var grid = new GridLayer(1);
            GridLine(grid, Color.Red, 2, "btnOK");
            Assert.That(Pen(grid.GridLine), Is.EqualTo(Pen(new Pen(Color.Red, 2))));
        }

        [Test]
        public void CancelLeavesEveryLineStyleAsItWas()
        {
            var grid = new GridLayer(1);
            GridLine(grid, Color.Blue, 3, "btnCancel");
            // With Cancel pressed in the grid options, the pen must still be silver at width 0.5,
            // even though the nested line dialog was confirmed with OK.
            Assert.That(Pen(grid.GridLine), Is.EqualTo(Pen(new Pen(Color.Silver, 0.5f))));

            var mask = new MaskLayer(1);
            var fm = Open(new frmMaskOptions(mask));
            // The mask dialog edits its line in place; no nested dialog is opened.
            SetLine(Field<LineSettings>(fm, "maskStyle"), Color.Brown, 5);
            Field<Button>(fm, "btnCancel").PerformClick();
            Assert.That(Pen(mask.LineStyle), Is.EqualTo(Pen(new Pen(Color.Black, 3))));

            // The connector options: an N-S edit, then the E-W radio (which keeps the N-S edit in
            // the dialog), then Cancel.
            var conn = new ConnectionLayer(1, null);
            var fc = Open(new frmConnectorOptions(conn));
            SetLine(Field<LineSettings>(fc, "lineSettingsOption"), Color.Orange, 4);
            // The line settings are edited while N-S is chosen, then the E-W radio is switched on.
            // After Cancel, both pens must keep the blue and green 1.5 they hold in the assertion.
            Field<RadioButton>(fc, "rdbEW").Checked = true;
            Field<Button>(fc, "btnCancel").PerformClick();
            Assert.That(new[] { Pen(conn.StyleNS), Pen(conn.StyleEW) }, Is.EqualTo(new[] { Pen(new Pen(Color.Blue, 1.5f)), Pen(new Pen(Color.Green, 1.5f)) }));
        }

        [Test]
        public void ShapefileFieldsLabelTheShapes()
        {
            var layer = new OverlayLayer();
            foreach (var x in new[] { 0.0, 10 })
            {
                var line = new Polyline3D();
                line.Add(new Point3D(x, 0, 0)); line.Add(new Point3D(x + 5, 5, 0));
                layer.Add(line);
            }
            layer.ShapeAttributes = new DataTable();
            layer.ShapeAttributes.Columns.Add("NAME"); layer.ShapeAttributes.Columns.Add("ID");
            layer.ShapeAttributes.Rows.Add("Alpha", "1"); layer.ShapeAttributes.Rows.Add("Beta", "2");
            var f = Open(new frmOverlayLayer(layer));
            // Each round reopens the attributes dialog. The first checks the NAME field (index 0),
            // the second the ID field (index 1), so the second round proves that a change of field
            // relabels the shapes.
            foreach (var (field, names) in new[] { (0, new[] { "Alpha", "Beta" }), (1, new[] { "1", "2" }) })
            {
                WhenUp(x => x is frmShapeAttributes, x =>
                {
                    Field<CheckedListBox>(x, "lstFields").SetItemChecked(field, true);
                    Field<Button>(x, "btnOK").PerformClick();
                });
                Click(f, "btnChangeFields");
                // Labels follow row order: the first polyline takes row 0, the second row 1.
                Assert.That(layer.Objects.Cast<Polyline3D>().Select(l => l.Name), Is.EqualTo(names));
            }
        }

        [Test]
        public void EachLineOfAMultiPartShapefileTakesItsRecordsRow()
        {
            // parts.shp: Alpha of two parts, then Beta and Gamma, opened as the layer panel opens it.
            var gf = new Nts.GeometryFactory();
            Nts.LineString Line(double x, double y) => gf.CreateLineString(new[] { new Nts.Coordinate(x, y), new Nts.Coordinate(x + 5, y) });
            Feature Record(string name, int id, params Nts.LineString[] parts) =>
                new Feature(gf.CreateMultiLineString(parts), new AttributesTable { { "NAME", name }, { "ID", id } });
            string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), System.IO.Path.GetRandomFileName());
            string shp = System.IO.Path.Combine(System.IO.Directory.CreateDirectory(folder).FullName, "parts.shp");
            try
            {
                // Alpha is a MultiLineString of two parts, so the file holds three records but
                // four lines.
                NetTopologySuite.IO.Esri.Shapefile.WriteAllFeatures(new[] {
                    Record("Alpha", 1, Line(0, 0), Line(10, 5)), Record("Beta", 2, Line(20, 0)), Record("Gamma", 3, Line(30, 0)) }, shp);
                var layer = new OverlayLayer { Type = LayerType.Shapefile };
                layer.LoadFromFile(shp, true);
                // Each part becomes its own polyline, and both parts carry their record's name.
                Assert.That(layer.Objects.Cast<Polyline3D>().Select(l => l.Name), Is.EqualTo(new[] { "Alpha", "Alpha", "Beta", "Gamma" }));

                // Properties > Change fields, the ID field.
                var f = Open(new frmOverlayLayer(layer));
                WhenUp(x => x is frmShapeAttributes, x =>
                {
                    Field<CheckedListBox>(x, "lstFields").SetItemChecked(1, true);
                    Field<Button>(x, "btnOK").PerformClick();
                });
                Click(f, "btnChangeFields");
                // After switching to the ID field, both of Alpha's parts show "1".
                Assert.That(layer.Objects.Cast<Polyline3D>().Select(l => l.Name), Is.EqualTo(new[] { "1", "1", "2", "3" }));
            }
            finally
            {
                // Shapefile writing creates companion files next to parts.shp, so the whole folder
                // is removed.
                System.IO.Directory.Delete(folder, true);
            }
        }

        [Test]
        public void AdcpStyleSurvivesTheDialogsOk()
        {
            var layer = new ADCPLayer(1) { Manager = new LayerManager(null) };
            var f = Open(new frmADCP(layer));
            // The style dialog opens from frmADCP's Modify button. Its changes count only if
            // frmADCP's own OK keeps them afterwards.
            WhenUp(x => x is frmADCPStyle, x =>
            {
                SetLine(Field<LineSettings>(x, "lineVector"), Color.Red, 2);
                SetLine(Field<LineSettings>(x, "lineTransect"), Color.Blue, 3);
                Field<CheckBox>(x, "chkTransect").Checked = false;
                Field<NumericUpDown>(x, "nudScale").Value = 5;
                Field<Button>(x, "btnOK").PerformClick();
            });
            // btnModify sits on a tab page, so Click shows that tab before pressing the button.
            Click(f, "btnModify");
            Field<Button>(f, "btnOK").PerformClick();
            Assert.That(new[] { Pen(layer.VectorStyle), Pen(layer.TransetStyle) }, Is.EqualTo(new[] { Pen(new Pen(Color.Red, 2)), Pen(new Pen(Color.Blue, 3)) }));
            Assert.That(layer.ShowTransect, Is.False);
            Assert.That(layer.Scale, Is.EqualTo(5).Within(1e-3));
        }
    }
}
