using System;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.EE;
using EVRALIX.EFDC;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    // The contaminant initial-condition editor (frmIC_Toxic, as the model control tree opens it on
    // the model's chemical fate module): a constant water-column and bed value typed in, OK pressed,
    // the module's contaminant class then holds them as its constant initial conditions.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class ToxicICTests
    {
        private static void Invoke(object form, string handler) =>
            form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(form, new object[] { form, EventArgs.Empty });

        private static Control Find(Form form, string name) => form.Controls.Find(name, true)[0];

        [Test]
        public void ConstantInitialConditionsTypedInAreHeldByTheChemFateClass()
        {
            var model = new Model(DateTime.Today);
            model.ChemFate.ClassCount = 1;
            using (var frm = new frmIC_Toxic(null, null, model, MainMenuItems.ToxicModule))
            {
                ((CheckBox)Find(frm, "chkConstantWC")).Checked = true;
                ((CheckBox)Find(frm, "chkConstantBed")).Checked = true;
                Find(frm, "txtWCIC").Text = "2.5";
                Find(frm, "txtBedIC").Text = "7.25";
                ((RadioButton)Find(frm, "rdbUnitArea")).Checked = true;
                Invoke(frm, "btnOK_Click");
            }
            var cls = model.ChemFate.Classes[0];
            Assert.That(cls.InitialConditionsWater.IcConstant, Is.EqualTo(2.5f));
            Assert.That(cls.InitialConditionsWater.Icflag, Is.EqualTo(0));
            Assert.That(cls.InitialConditionsBed.IcConstant, Is.EqualTo(7.25f));
            Assert.That(model.ChemFate.ControlData.BedInputUnits, Is.EqualTo(2));
        }
    }
}
