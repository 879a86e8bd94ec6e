/*
 * Two tests build ModuleSwitchTests' small model and switch modules on by invoking frmModules'
 * private OK handler. A frmModelControl is built on the same model while this happens. They then
 * read what frmCalibParams puts in its combo boxes. The first test picks each entry of the group
 * list in turn and gathers the IDs of the parameters listed for it. The second test checks which
 * parameter is already selected for a flux station. The STA apartment is there because the tests
 * create WinForms controls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using NUnit.Framework;

namespace EVRALIX.Tests.EE.Calib
{
    // Define Calibration Series > right-click a station: the parameter dialog offers, with
    // temperature and salinity on, water temperature, salinity and velocity.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class CalibParameterGroupsTests
    {
        [Test]
        public void TemperatureSalinityAndVelocityAreOffered()
        {
            Model model = EVRALIX.Tests.EE.ModuleSwitchTests.SmallModel();
            // the velocity quantities come with the velocity output
            model.Results.IsOutputVelReady = true;
            IODiagnostic diag = null;
            // The frmModelControl is only constructed, never shown. diag is passed by ref because
            // its constructor takes it that way, and both forms are disposed together at the end
            // of the using block.
            using (new frmModelControl(null, model, ref diag))
            using (var modules = new frmModules(model))
            {
                ((CheckBox)modules.Controls.Find("chkSalinity", true)[0]).Checked = true;
                ((CheckBox)modules.Controls.Find("chkTemperature", true)[0]).Checked = true;
                // btnOK_Click is private, so it is reached by reflection with the form as sender.
                // If the handler is renamed, GetMethod returns null and Invoke throws a
                // NullReferenceException.
                modules.GetType().GetMethod("btnOK_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(modules, new object[] { modules, EventArgs.Empty });
            }
            var offered = new List<Parameters>();
            using (var frm = new frmCalibParams(model, new Station(0) { Type = ComparisonType.TS }, ComparisonType.TS))
            {
                var groups = (ComboBox)frm.Controls.Find("cbxGroups", true)[0];
                var pars = (ComboBox)frm.Controls.Find("cbxParameters", true)[0];
                for (int i = 0; i < groups.Items.Count; i++)
                {
                    // Setting SelectedIndex is what refills cbxParameters. The test collects the
                    // parameter items after each pick, so the result is the union over all groups.
                    groups.SelectedIndex = i;
                    // The Cast throws InvalidCastException if any item in the list is not a
                    // Parameter.
                    offered.AddRange(pars.Items.Cast<EVRALIX.EFDC.Parameter.Parameter>().Select(p => p.ID));
                }
            }
            // All three IDs must be present. Extra parameters and repeated IDs do not fail the
            // test.
            Assert.That(offered, Does.Contain(Parameters.TEMP).And.Contain(Parameters.SALINITY).And.Contain(Parameters.VELMAG));
        }

        // Define Flux Comparison > a station measuring salinity: its dialog opens on the salinity
        // parameter (its group picked), as a time series station's does.
        [Test]
        public void AFluxStationOpensOnItsOwnParameter()
        {
            Model model = EVRALIX.Tests.EE.ModuleSwitchTests.SmallModel();
            IODiagnostic diag = null;
            using (new frmModelControl(null, model, ref diag))
            using (var modules = new frmModules(model))
            {
                ((CheckBox)modules.Controls.Find("chkSalinity", true)[0]).Checked = true;
                modules.GetType().GetMethod("btnOK_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(modules, new object[] { modules, EventArgs.Empty });
            }
            var station = new Station(0) { Type = ComparisonType.FX, Parameter = model.GetParameter(Parameters.SALINITY) };
            using (var frm = new frmCalibParams(model, station, ComparisonType.FX))
            {
                var par = (EVRALIX.EFDC.Parameter.Parameter)((ComboBox)frm.Controls.Find("cbxParameters", true)[0]).SelectedItem;
                // With nothing selected, par?.ID is null, so the test fails on the assert instead
                // of throwing.
                Assert.That(par?.ID, Is.EqualTo(station.Parameter.ID));
            }
        }
    }
}
