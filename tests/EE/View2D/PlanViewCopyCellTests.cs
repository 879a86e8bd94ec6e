/*
 * Drives Edit Cell and Copy Cell on a fresh plan view. SetUp opens the test model in a temp
 * folder, answers prompts Yes and shows a frmView2D. One test types a bed level into the edit
 * panel and calls its Update. The other holds Ctrl in the keyboard table while it sends mouse
 * presses to the GL control in the copy-cell mouse mode. Both tests make the bed layer editable
 * first and check the results on the model's cells and the layer's data.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    /// <summary>
    /// Edit Cell and Copy Cell on the 2DH view's Bottom Elevation layer (the 5 x 3 model of 100 m
    /// cells, bed -5 - 0.5 (I-3)): the edit panel's Update; Ctrl+click copies, Ctrl+right-click pastes.
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class PlanViewCopyCellTests
    {
        class Yes : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Yes;
        }

        /// <summary>
        /// Static is included because the keyboard object is read from a static field.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;
        string m_folder;
        IDialogService m_saved;
        frmMain m_main;
        Form m_owner;
        frmView2D m_view;

        [SetUp]
        public void OpenPlanView()
        {
            m_folder = Path.Combine(Path.GetTempPath(), "ee-view2d-copy-" + Guid.NewGuid().ToString("N"));
            m_saved = DialogService.Impl;
            DialogService.Impl = new Yes();
            m_main = ViewTestModel.Open(m_folder);
            m_owner = new Form();
            m_view = new frmView2D(m_owner, m_main.Manager);
            m_view.Show();
            Application.DoEvents();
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

        /// <summary>Holds Ctrl down or lets it go in Mono's X11 keyboard state, which Control.ModifierKeys reads.</summary>
        static void Ctrl(bool down)
        {
            // The keyboard object comes from a static field, so the change affects the whole
            // process. It must be cleared again afterwards, or later tests would see Ctrl held
            // down.
            var keyboard = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11").GetField("Keyboard", Any).GetValue(null);
            ((byte[])keyboard.GetType().GetField("key_state_table", Any).GetValue(keyboard))[0x11] = (byte)(down ? 0x80 : 0);
        }

        /// <summary>A press and release of the button on the view at world (x, y).</summary>
        void Click(double x, double y, MouseButtons button)
        {
            var gl = (Control)typeof(frmView2D).GetField("glControl1", Any).GetValue(m_view);
            // Converts the world point to screen pixels through the view's own viewer, so the
            // click lands where the view draws that point.
            var p = ((Viewer)typeof(frmView2D).GetField("m_viewer", Any).GetValue(m_view)).WorldToScreen(new Point3D(x, y, 0), null);
            var e = new MouseEventArgs(button, 1, (int)p.X, (int)p.Y, 0);
            // OnMouseDown and OnMouseUp are protected on Control, so they are invoked by
            // reflection with the same arguments: a press and a release at one spot.
            typeof(Control).GetMethod("OnMouseDown", Any).Invoke(gl, new object[] { e });
            typeof(Control).GetMethod("OnMouseUp", Any).Invoke(gl, new object[] { e });
        }

        [Test]
        public void ABedLevelTypedInTheEditPanelReachesTheLayerAndTheModel()
        {
            EE_Surface bed = m_view.LayerManager.Layers.OfType<EE_Surface>().Single(l => l.Parameter.ID == Parameters.Bottom_Elevation);
            bed.IsEditable = true;
            Cell cell = m_main.ActiveModel.Grid.Cell(5, 4);
            var selection = new EE_Selection();
            selection.Add(cell);
            // Opens the edit panel for the single selected cell, (5, 4).
            m_view.EditCellProperties(selection);
            var panel = (EVRALIX.Common.SystemHelpers.Controls.EvralixControl)typeof(frmView2D).GetField("objEditCell", Any).GetValue(m_view);
            var grid = (DataGridView)panel.Data;

            // The row is found by its label in the first column, and the new value is typed in as
            // text.
            grid.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[0].Value == "Bottom Elevation").Cells[1].Value = "-9.25";
            panel.OnUpdate(panel, EventArgs.Empty);

            Assert.That(cell.BELV, Is.EqualTo(-9.25f));
            // Layer data is indexed by ID - 1, so the value of cell L sits at L - 1.
            Assert.That(bed.Data[cell.ID - 1], Is.EqualTo(-9.25f));
        }

        [Test]
        public void CtrlClickCopiesACellAndCtrlRightClickPastesItOnAnother()
        {
            m_view.LayerManager.Layers.OfType<EE_Surface>().Single(l => l.Parameter.ID == Parameters.Bottom_Elevation).IsEditable = true;
            m_view.ChangeMouseModeState(MouseMode.CopyCellProperties);
            Ctrl(true);
            try
            {
                // (1250, 2150) is cell (5, 4) with bed -5 - 0.5 × 2 = -6, and the left click
                // copies it. (1350, 2150) is cell (6, 4) with bed -6.5, and the right click pastes
                // -6 over it.
                Click(1250, 2150, MouseButtons.Left);
                Click(1350, 2150, MouseButtons.Right);
            }
            finally
            {
                Ctrl(false);
            }

            Assert.That(m_main.ActiveModel.Grid.Cell(6, 4).BELV, Is.EqualTo(-6f));
            Assert.That(m_main.ActiveModel.Grid.Cell(5, 4).BELV, Is.EqualTo(-6f));
            // The view stays in copy-cell mode after a paste.
            Assert.That(m_view.ActiveMode, Is.EqualTo(MouseMode.CopyCellProperties));
        }
    }
}
