/*
 * Opens the two class value dialogs on a small model's grid, with two classes of 1 in every cell
 * and layer, sets class 2 to 4 through the forms' handlers and checks that class 1 is left alone.
 * For the fixture's run, message boxes answer OK. No form is shown: controls are found by name and
 * handlers are invoked by reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using NUnit.Framework;

namespace EVRALIX.Tests.EE.Data
{
    // The class value dialogs (frmDyeInterpClass, frmInterpClass) opened on group 5 without a
    // contaminant module: a constant set on the second class over the whole mesh and all layers.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class ClassInterpolationTests
    {
        class Ok : IDialogService { public MsgResult Show(string t, string c, MsgButtons b, MsgIcon i, object o = null) => MsgResult.Ok; }

        /// <summary>
        /// Covers public and private handlers alike.
        /// </summary>
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;
        IDialogService m_saved;

        [SetUp]
        public void Quiet() { m_saved = DialogService.Impl; DialogService.Impl = new Ok(); }

        [TearDown]
        public void Restore() => DialogService.Impl = m_saved;

        /// <summary>
        /// Passes the form as sender and empty event args, as a button click would.
        /// </summary>
        private static void Invoke(object form, string handler) =>
            form.GetType().GetMethod(handler, Any).Invoke(form, new object[] { form, EventArgs.Empty });

        /// <summary>
        /// Searches nested containers; a missing name throws from the index.
        /// </summary>
        private static T Find<T>(Form form, string name) where T : Control => (T)form.Controls.Find(name, true)[0];

        // Two classes of 1 in every cell and layer.
        private static float[][][] Ones(Grid grid) =>
            Enumerable.Range(0, 2).Select(c => Enumerable.Range(0, grid.LC).Select(i => Enumerable.Repeat(1f, grid.KC).ToArray()).ToArray()).ToArray();

        // Class 2 picked, 4 typed, Apply and OK; the results of class 2 are 4, class 1 keeps its 1.
        private static void SetSecondClassTo4(Form frm, Func<float[][][]> results)
        {
            // Index 1 is the second entry of the class list.
            Find<ComboBox>(frm, "cbxClass").SelectedIndex = 1;
            Find<TextBox>(frm, "txtLevel").Text = "4";
            // Interp fills the results and Save keeps them, so the order matters.
            Invoke(frm, "btnInterp_Click");
            Invoke(frm, "btnSave_Click");
            // Distinct over every layer of every cell must leave the single value 4.
            Assert.That(results()[1].SelectMany(c => c).Distinct(), Is.EqualTo(new[] { 4f }));
            Assert.That(results()[0].SelectMany(c => c).Distinct(), Is.EqualTo(new[] { 1f }));
        }

        [Test]
        public void TheDyeClassDialogOfGroup5SetsTheChosenClass()
        {
            Grid grid = ModuleSwitchTests.SmallModel().Grid;
            using (var frm = new frmDyeInterpClass<string>(grid, Ones(grid), new List<string> { "Dye 1", "Dye 2" }, 0, 5))
                SetSecondClassTo4(frm, () => frm.Results);
        }

        [Test]
        public void TheClassDialogOfGroup5WithoutAModuleSetsTheChosenClass()
        {
            Grid grid = ModuleSwitchTests.SmallModel().Grid;
            using (var frm = new frmInterpClass<string>(grid, Ones(grid), new List<string> { "Class 1", "Class 2" }, 0, 5))
            {
                // With one class chosen, only the selected class is set.
                Find<RadioButton>(frm, "rdbOneClass").Checked = true;
                SetSecondClassTo4(frm, () => frm.Results);
            }
        }
    }
}
