using System.Linq;
using System.Threading;
using System.Windows.Forms;
using NUnit.Framework;
using PelriRio;

namespace EVRALIX.Tests.Licensing
{
    /// <summary>
    /// The licence check the main window runs when it loads (ActLicense.CheckLicensing, the
    /// Keygen-server stand-in refusing): with no licence stored it offers the activation dialog and
    /// leaves the product not activated, so frmMain stops the program.
    /// </summary>
    [TestFixture, Apartment(ApartmentState.STA)]
    public class StartCheckTests
    {
        [Test]
        public void WithNoLicenceTheStartCheckOffersActivationAndLeavesTheProductNotActivated()
        {
            var license = new ActLicense("EEMS", "13.0", "EEMS13.0.0");
            bool validationShown = false;
            SynchronizationContext saved = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            using (var owner = new Form { ShowInTaskbar = false })
            using (var closer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                // Closing the activation dialog unanswered is the user's refusal.
                closer.Tick += (s, e) =>
                {
                    foreach (var dlg in Application.OpenForms.OfType<frmValidation>().ToList())
                    {
                        validationShown = true;
                        dlg.Close();
                    }
                };
                closer.Start();
                try
                {
                    ActLicense.PMCBypass = false;
                    var check = license.CheckLicensing(owner);
                    while (!check.IsCompleted)
                    {
                        Application.DoEvents();
                        Thread.Sleep(10);
                    }
                    check.GetAwaiter().GetResult();
                }
                finally { SynchronizationContext.SetSynchronizationContext(saved); }
            }

            Assert.That(validationShown, Is.True);
            Assert.That(LicInfo.IsActivated, Is.False);
        }
    }
}
