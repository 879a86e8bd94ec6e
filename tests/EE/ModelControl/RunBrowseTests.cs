/*
 * Drives frmRun's Browse handler while a timer fills in and confirms the file dialog it opens,
 * then checks the solver path that Browse records. The timer finds the dialog's form by its type
 * name, DialogForm, and reads the FileDialog behind it from the private owner field. It then types
 * the path into the dialog's file-name box and clicks its open button. The static EFDC_EXE, the
 * stored EFDC.EXE setting and the global dialog service are all restored in finally, so later
 * tests see them unchanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using NUnit.Framework;
using Timer = System.Windows.Forms.Timer;

namespace EVRALIX.Tests.EE
{
    // Model > Run, solver Browse: while the file dialog (Mono's) is up the dialog's scroll timer
    // ticks with no error, and the picked executable becomes the solver path.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class RunBrowseTests
    {
        // Records the messages the program shows (Browse reports an error through one).
        class Messages : IDialogService
        {
            /// <summary>
            /// Every message text, in the order shown; the test expects this list to stay empty.
            /// </summary>
            public readonly List<string> Shown = new List<string>();
            public MsgResult Show(string t, string c, MsgButtons b, MsgIcon i, object o = null) { Shown.Add(t); return MsgResult.Ok; }
        }

        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        [Test]
        public void BrowseSetsTheSolverPathWithoutAnError()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ee-runbrowse-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string exe = Path.Combine(folder, "EFDCPlus.exe");
            // An empty file is enough, since only its path is picked.
            File.WriteAllText(exe, "");
            // EFDC_EXE is static, so its old value is kept here and restored in finally.
            string before = frmRun.EFDC_EXE;
            var dialogs = DialogService.Impl;
            var messages = new Messages();
            DialogService.Impl = messages;
            int ticks = 0;
            var timer = new Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                // The dialog's form is matched by its type name and only once it is visible.
                var d = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "DialogForm" && f.Visible);
                // a few of the scroll timer's ticks pass before the dialog is answered
                if (d == null || ++ticks < 3) return;
                timer.Stop();
                // The dialog form keeps its FileDialog in the private field owner. The file-name
                // combo box and the open button are private fields of FileDialog.
                var dlg = (FileDialog)d.GetType().GetField("owner", Any).GetValue(d);
                ((ComboBox)typeof(FileDialog).GetField("fileNameComboBox", Any).GetValue(dlg)).Text = exe;
                ((Button)typeof(FileDialog).GetField("openSaveButton", Any).GetValue(dlg)).PerformClick();
            };
            try
            {
                // The timer and the form are both disposed when this block ends, before the static
                // path is checked.
                using (timer)
                using (var frm = new frmRun(ModuleSwitchTests.SmallModel(), null, null))
                {
                    frm.Show();
                    timer.Start();
                    // Browse shows the dialog modally, so this call returns only after the timer's
                    // click has closed it.
                    typeof(frmRun).GetMethod("btnBrowse_Click", Any).Invoke(frm, new object[] { frm, EventArgs.Empty });
                    // The text box shows just the file name, while EFDC_EXE holds the full path.
                    Assert.That(frm.Controls.Find("txtExecutable", true)[0].Text, Is.EqualTo("EFDCPlus.exe"));
                }
                Assert.That(frmRun.EFDC_EXE, Is.EqualTo(exe));
                // An empty list means Browse showed no error message while the dialog was up.
                Assert.That(messages.Shown, Is.Empty);
            }
            finally
            {
                DialogService.Impl = dialogs;
                frmRun.EFDC_EXE = before;
                // The stored EFDC.EXE setting is also written back with the old value.
                EVRALIX.Common.CommonLib.SaveSetting("EFDC.EXE", before);
                Directory.Delete(folder, true);
            }
        }
    }
}
