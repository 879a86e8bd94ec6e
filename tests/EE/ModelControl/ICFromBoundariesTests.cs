using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    // Initial Condition > Salinity > From BC's, saving the points to a file in a model folder with
    // capitals: the file is written there under its lower-cased name.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class ICFromBoundariesTests
    {
        class Ok : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Yes;
        }

        [Test]
        public void SalinityPointsAreSavedInAFolderWithCapitals()
        {
            string folder = Path.Combine(Path.GetTempPath(), "EE-IC-" + Guid.NewGuid().ToString("N"), "Model_B");
            Directory.CreateDirectory(folder);
            IDialogService saved = DialogService.Impl;
            DialogService.Impl = new Ok();
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += (s, e) =>
            {
                var f = Application.OpenForms.OfType<frmInterpIC>().FirstOrDefault(x => x.Visible);
                if (f == null) return;
                timer.Stop();
                ((CheckBox)f.Controls.Find("chkInterp", true)[0]).Checked = false;
                ((CheckBox)f.Controls.Find("chkSave", true)[0]).Checked = true;
                f.Controls.Find("txtFileName", true)[0].Text = Path.Combine(folder, "Sal_IC.xyz");
                ((Button)f.Controls.Find("btnOK", true)[0]).PerformClick();
            };
            try
            {
                Model model = ModuleSwitchTests.SmallModel();
                using (timer)
                using (var frm = new frmICSalinity(model, null))
                {
                    timer.Start();
                    frm.GetType().GetMethod("btnFromBCs_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(frm, new object[] { frm, EventArgs.Empty });
                }
                Assert.That(File.Exists(Path.Combine(folder, "sal_ic.xyz")), Is.True);
            }
            finally
            {
                DialogService.Impl = saved;
                Directory.Delete(Path.GetDirectoryName(folder), true);
            }
        }
    }
}
