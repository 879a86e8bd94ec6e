/*
 * Opens the shared test model in a fresh temporary folder and places a 2DH view inside an MDI
 * owner form. It then sends F2 to the view's GL control key handler by reflection. Finally it
 * reads the HTML of the one report window that opens and checks it for the heading and Ctrl+H. The
 * dialog service is swapped before opening and restored in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Controls;
using EVRALIX.EE;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    /// <summary>
    /// New 2DH View (ViewTestModel) on an MDI window, as the main window is: F2 opens the report
    /// window on the view's shortcut keys page, shipped beside the program.
    /// </summary>
    [TestFixture, Apartment(ApartmentState.STA)]
    public class PlanViewHelpTests
    {
        /// <summary>
        /// Answers every message box with Yes without showing it, so no prompt can leave the test
        /// waiting for input.
        /// </summary>
        class Yes : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Yes;
        }

        /// <summary>
        /// Needed because glControl1 and its KeyDown handler are not public.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        [Test]
        public void F2ShowsTheShortcutKeysPage()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ee-view2d-help-" + Guid.NewGuid().ToString("N"));
            IDialogService saved = DialogService.Impl;
            DialogService.Impl = new Yes();
            frmMain main = ViewTestModel.Open(folder);
            // The report is looked for among owner.MdiChildren, so without IsMdiContainer Single
            // would find nothing.
            var owner = new Form { IsMdiContainer = true };
            var view = new frmView2D(owner, main.Manager);
            try
            {
                owner.Show();
                view.Show();
                var gl = (Control)typeof(frmView2D).GetField("glControl1", Any).GetValue(view);
                // Calling the handler directly means the key reaches the view whether or not the
                // control has focus.
                typeof(frmView2D).GetMethod("glControl1_KeyDown", Any).Invoke(view, new object[] { gl, new KeyEventArgs(Keys.F2) });

                // Single also requires that F2 opened exactly one report window.
                var report = owner.MdiChildren.OfType<frmReport>().Single();
                string page = (string)typeof(frmReport).GetField("htmlString", Any).GetValue(report);
                Assert.That(page, Does.Contain("Shortcut keys in 2DH View").And.Contain("Ctrl+H"));
            }
            finally
            {
                view.Dispose();
                owner.Dispose();
                main.Dispose();
                // Restored only after the forms are disposed, so prompts raised while closing
                // still get Yes.
                DialogService.Impl = saved;
                Directory.Delete(folder, true);
            }
        }
    }
}
