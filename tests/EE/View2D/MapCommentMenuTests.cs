using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics.Controls;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using EVRALIX.Visualization.Layers.Overlays;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    /// <summary>
    /// Map comments of a new 2DH View (ViewTestModel: 5 x 3 cells of 100 m): the map menu a right
    /// click opens, its "Add Comment Here...", and the Comments button's dialog with no comment chosen.
    /// </summary>
    [TestFixture, Apartment(ApartmentState.STA)]
    public class MapCommentMenuTests
    {
        class Yes : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Yes;
        }

        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        readonly List<System.Windows.Forms.Timer> m_timers = new List<System.Windows.Forms.Timer>();
        string m_folder;
        IDialogService m_saved;
        frmMain m_main;
        Form m_owner;
        frmView2D m_view;

        [SetUp]
        public void OpenPlanView()
        {
            m_folder = Path.Combine(Path.GetTempPath(), "ee-view2d-comments-" + Guid.NewGuid().ToString("N"));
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
            m_timers.ForEach(t => t.Dispose());
            m_view.Dispose();
            m_owner.Dispose();
            m_main.Dispose();
            DialogService.Impl = m_saved;
            Directory.Delete(m_folder, true);
        }

        static object Field(object o, string name)
        {
            for (Type t = o.GetType(); t != null; t = t.BaseType)
            {
                var fi = t.GetField(name, Any | BindingFlags.DeclaredOnly);
                if (fi != null) return fi.GetValue(o);
            }
            return null;
        }

        MapCommentHost Host => (MapCommentHost)typeof(frmView2D).GetProperty("MapComments", Any).GetValue(m_view);

        // Works the first visible form of type T as it comes up, in its own modal loop.
        void WhenUp<T>(Action<T> act) where T : Form
        {
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            m_timers.Add(timer);
            timer.Tick += (s, e) =>
            {
                var f = Application.OpenForms.OfType<T>().FirstOrDefault(x => x.Visible);
                if (f == null) return;
                timer.Stop();
                act(f);
            };
            timer.Start();
        }

        // Right-click on the map (HandleContextMenu, as the view's right button calls it) at pixel
        // (300, 250): "Add Comment Here...", its dialog OK'd, places the new comment there.
        [Test]
        public void AddCommentHereIsOfferedAndPlacesTheCommentWhereTheMenuOpened()
        {
            m_view.HandleContextMenu(new Point3D(1150, 2150, 0), new Point(300, 250));
            var menu = (ContextMenuStrip)Field(m_view, "m_menu");
            menu.Close();
            var item = menu.Items.OfType<ToolStripMenuItem>().SingleOrDefault(i => i.Text == "Add Comment Here...");
            Assert.That(item, Is.Not.Null, "map menu: " + string.Join(" | ", menu.Items.Cast<ToolStripItem>().Select(i => i.Text)));

            WhenUp<frmMapComments>(f => ((Button)Field(f, "btnOK")).PerformClick());
            item.PerformClick();

            var comment = Host.Comments.Single();
            var overlay = (TextBoxOverlay)((IDictionary)Field(Host, "_overlays"))[comment];
            Assert.That((overlay.Placement.OffsetX, overlay.Placement.OffsetY), Is.EqualTo((300.0, 250.0)));
        }

        // A right press on the map with the Selection tool or in Zoom mode, the mode a view opens in
        // (through the GL control, as the mouse gives it), opens the map menu and keeps the mode.
        [TestCase(EVRALIX.Common.OpenGL.MouseMode.SelectObject)]
        [TestCase(EVRALIX.Common.OpenGL.MouseMode.Zoom)]
        public void RightClickOnTheMapOpensTheMapMenu(EVRALIX.Common.OpenGL.MouseMode mode)
        {
            m_view.ChangeMouseModeState(mode);
            var gl = (Control)Field(m_view, "glControl1");
            var e = new MouseEventArgs(MouseButtons.Right, 1, 300, 250, 0);
            typeof(Control).GetMethod("OnMouseDown", Any).Invoke(gl, new object[] { e });
            typeof(Control).GetMethod("OnMouseUp", Any).Invoke(gl, new object[] { e });

            var menu = (ContextMenuStrip)Field(m_view, "m_menu");
            bool shown = menu.Visible;
            menu.Close();
            Assert.That(shown, Is.True);
            Assert.That(menu.Items.OfType<ToolStripMenuItem>().Select(i => i.Text), Does.Contain("Add Comment Here..."));
            Assert.That(m_view.ActiveMode, Is.EqualTo(mode));
        }

        // Comments button on a view with no comments: Text Color and Back Color do nothing (no
        // exception, no colour dialog), and the dialog still closes with Cancel.
        [Test]
        public void ColorButtonsWithNoCommentChosenDoNothing()
        {
            Exception thrown = null;
            bool closed = false;
            WhenUp<frmMapComments>(f =>
            {
                try
                {
                    ((Button)Field(f, "btnTextColor")).PerformClick();
                    ((Button)Field(f, "btnBgColor")).PerformClick();
                }
                catch (Exception ex) { thrown = ex; }
                ((Button)Field(f, "btnCancel")).PerformClick();
                closed = true;
            });
            typeof(frmView2D).GetMethod("btnComments_Click", Any).Invoke(m_view, new object[] { m_view, EventArgs.Empty });

            Assert.That(thrown, Is.Null);
            Assert.That(closed, Is.True);
            Assert.That(Host.Comments, Is.Empty);
        }
    }
}
