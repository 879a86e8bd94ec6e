/*
 * Installs the WinForms data view factory and builds a view for a small Settings model from its
 * UiElement attributes. The "default" context is laid out in a panel, and the test checks the
 * generated labels and editors. It also checks that ticking the check box sets the model's
 * property. The previous DataViewFactory.Factory is saved and put back in finally, so other tests
 * keep their factory.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Common.Windows.DataView;
using EVRALIX.Common.DataView;
using NUnit.Framework;

namespace EVRALIX.Tests.CommonWindows
{
    // Program.Main installs the WinForms factory (WinFormsDataViewFactory.Install); a model then asks
    // DataViewFactory for its view, and a form lays the "default" context out in one of its panels.
    [TestFixture]
    public class DataViewTests
    {
        public class Settings
        {
            [UiElement("Active", "checkbox", 60, 20)]
            public bool Active { get; set; }

            [UiElement("Depth", "textbox", 80, 20, units: "m")]
            public double Depth { get; set; } = 2.5;
        }

        /// <summary>
        /// Yields every control under root depth first, each parent before its children, so editors
        /// nested in generated containers are found too.
        /// </summary>
        static IEnumerable<Control> All(Control root)
        {
            foreach (Control c in root.Controls)
            {
                yield return c;
                foreach (Control d in All(c))
                    yield return d;
            }
        }

        [Test]
        public void GeneratedViewShowsTheModelAndWritesEditsBack()
        {
            IDataViewFactory saved = DataViewFactory.Factory;
            WinFormsDataViewFactory.Install();
            try
            {
                var model = new Settings();
                DynamicDataView view = DataViewFactory.Create(model, null, "Settings").AsDynamic();
                using var panel = new Panel { Width = 600 };
                view["default"].ParentControl = panel;
                Control ui = view.CreateUI("default");

                List<Control> controls = All(ui).ToList();
                Assert.That(controls.OfType<Label>().Select(l => l.Text), Has.Some.Contains("Depth").And.Some.Contains("Active"));
                // Only Depth is declared as a textbox, so exactly one TextBox is expected.
                Assert.That(controls.OfType<TextBox>().Count(), Is.EqualTo(1));

                CheckBox active = controls.OfType<CheckBox>().Single();
                Assert.That(active.Checked, Is.False);
                // Setting Checked must reach model.Active with no further call, which shows the
                // generated control writes edits back.
                active.Checked = true;
                Assert.That(model.Active, Is.True);
            }
            finally
            {
                DataViewFactory.Factory = saved;
            }
        }
    }
}
