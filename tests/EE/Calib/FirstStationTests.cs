/*
 * Opens the transect-flux and cruise-track dialogs without an owner on a small model, presses
 * Insert in the empty grid and checks that one row appears. It then presses OK and checks that the
 * model's CalFlux or CalTrack list holds one station. InsertAndOK disposes the form it is given
 * and returns the same model, for the assertion that follows.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.EE;
using EVRALIX.EFDC;
using NUnit.Framework;

namespace EVRALIX.Tests.EE.Calib
{
    // Model Analysis > Transect Fluxes / Cruise Tracks > Define Calibration Series: Insert in the
    // empty grid adds the first station, and OK hands it to the model.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class FirstStationTests
    {
        /// <summary>
        /// Invokes a non-public click handler, with the form as sender and empty event arguments.
        /// </summary>
        static void Call(Form frm, string method) =>
            frm.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(frm, new object[] { frm, EventArgs.Empty });

        static Model InsertAndOK(Form frm, Model model)
        {
            // The form is disposed once OK has run, so only the model carries the result.
            using (frm)
            {
                frm.Show();
                Call(frm, "btnInsert_Click");
                Assert.That(((DataGridView)frm.Controls.Find("dgvData", true)[0]).RowCount, Is.EqualTo(1));
                Call(frm, "btnOK_Click");
            }
            return model;
        }

        [Test]
        public void ATransectFluxStationIsAdded()
        {
            Model model = EVRALIX.Tests.EE.ModuleSwitchTests.SmallModel();
            Assert.That(InsertAndOK(new frmCalibFX(null, model), model).CalFlux.Count, Is.EqualTo(1));
        }

        [Test]
        public void ACruiseTrackStationIsAdded()
        {
            Model model = EVRALIX.Tests.EE.ModuleSwitchTests.SmallModel();
            Assert.That(InsertAndOK(new frmCalibTrack(null, model), model).CalTrack.Count, Is.EqualTo(1));
        }
    }
}
