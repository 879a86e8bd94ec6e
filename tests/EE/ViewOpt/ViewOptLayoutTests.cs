using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Collections.Generic;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Controls;
using EVRALIX.EE;
using EVRALIX.EFDC;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    // View options and layouts of the plan view: the options dialog (frmViewOpt, the plan view's
    // Add Layer / Edit Layer) puts the layer it builds, with the settings chosen in it, into the
    // view's layers; a 2D layout saved with SaveLayoutDialog and loaded with LoadLayoutDialog into
    // another view brings those layers back.
    [TestFixture]
    public partial class ViewOptLayoutTests
    {
        private const string Layout2D = "2D Layout (*.2dl)|*.2dl|All Files (*.*)|*.*";

        // Messages the dialogs show are recorded instead (a failed save or load says so in one).
        private sealed class Recorder : IDialogService
        {
            public readonly List<string> Shown = new List<string>();
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null)
            {
                Shown.Add(text);
                return MsgResult.Ok;
            }
        }

        private IDialogService m_saved;
        private Recorder m_messages;

        [SetUp]
        public void RecordMessages()
        {
            m_saved = DialogService.Impl;
            DialogService.Impl = m_messages = new Recorder();
        }

        [TearDown]
        public void RestoreMessages() => DialogService.Impl = m_saved;

        private static Model SmallModel()
        {
            // 3 x 2 quad cells of 100 m, as New Model builds them.
            int n = 4, m = 3;
            var x = new double[n, m]; var y = new double[n, m]; var z = new double[n, m]; var code = new byte[n, m];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < m; j++) { x[i, j] = 1000 + 100 * i; y[i, j] = 2000 + 100 * j; z[i, j] = -5; code[i, j] = 5; }
            var grid = new Grid(n + 4, m + 4, null);
            grid.SetGridNodes(x, y, z, code);
            grid.CheckCellMap();
            grid.CheckNeighbourConnections();
            var model = new Model(DateTime.Today);
            model.Grid = grid;
            model.Grid.Model = model;
            model.Grid.IsReady = model.Grid.LC > 0;
            model.Parameters.AddParameters();
            model.Grid.SetUniformDZC(3);
            return model;
        }

        private static frmView2D PlanView(Model model, out ModelManager manager)
        {
            manager = new ModelManager();
            manager.Add(model);
            var view = new frmView2D(new Form(), manager);
            // Shown, so that its GL surface has a context to redraw in.
            view.Show();
            return view;
        }

        private static T Field<T>(object form, string name) =>
            (T)form.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);

        private static void Click(object form, string handler) =>
            form.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(form, new object[] { form, EventArgs.Empty });

        // Adds a cell index layer through the options dialog: I,J labels, every 2nd column.
        private static void AddCellIndexLayer(frmView2D view, ModelManager manager, Model model)
        {
            var panel = (ILayerPanel)((IViewLayoutHost)view).LayerControl;
            using (var opt = new frmViewOpt(view, manager, 0, model, panel, view.LayerManager, false))
            {
                opt.CreateControl();
                Field<ComboBox>(opt, "cbxGroups").SelectedValue = model.GetParameter(Parameters.CellIndices).Group;
                var pars = Field<ComboBox>(opt, "cbxParameters");
                pars.SelectedItem = pars.Items.Cast<EVRALIX.EFDC.Parameter.Parameter>().First(p => p.ID == Parameters.CellIndices);
                Field<RadioButton>(opt, "rdCell_IJ").Checked = true;
                Field<NumericUpDown>(opt, "numSkipI").Value = 2;
                Click(opt, "btnUpdate_Click");
            }
        }

        [Test]
        public void OptionsChosenInTheDialogAreTheSettingsOfTheLayerAddedToThePlanView()
        {
            Model model = SmallModel();
            using (var view = PlanView(model, out var manager))
            {
                int before = view.LayerManager.Count;
                AddCellIndexLayer(view, manager, model);

                Assert.That(view.LayerManager.Count, Is.EqualTo(before + 1));
                var layer = view.LayerManager.Layers.OfType<EE_CellIndices>().Single();
                Assert.That(layer.DisplayMode, Is.EqualTo(CellIndices.ShowIJ));
                Assert.That(layer.SkipI, Is.EqualTo(2));
                Assert.That(view.SelectedLayer, Is.SameAs(layer));
            }
        }
    }
}
