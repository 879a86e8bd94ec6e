using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.EFDC.FieldData;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    /// <summary>
    /// New 2DH View (ViewTestModel: 5 x 3 cells of 100 m, I = 3..7, J = 3..5) with the Channel
    /// Modifier layer: its Properties open the channel modifier dialog, and a modifier added there
    /// reaches the model.
    /// </summary>
    [TestFixture, Apartment(ApartmentState.STA)]
    public class ChannelModifierLayerTests
    {
        class Yes : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Yes;
        }

        [Test]
        public void PropertiesAddAModifierToTheModel()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ee-view2d-modchan-" + Guid.NewGuid().ToString("N"));
            IDialogService saved = DialogService.Impl;
            DialogService.Impl = new Yes();
            LayerSettingsEditor.Register(new WinFormsLayerSettingsEditor());
            frmMain main = ViewTestModel.Open(folder);
            var owner = new Form();
            var view = new frmView2D(owner, main.Manager);
            var timer = new System.Windows.Forms.Timer { Interval = 100 };
            try
            {
                view.Show();
                Model model = main.ActiveModel;
                var layer = (ModChanLayer)ViewLayerBinding.Bind2DH(model, new FieldRequest { ParameterId = Parameters._2DH_GRD_CHND },
                    new TimeRef(0, 0), null, view.LayerManager.Count + 1);
                view.AddLayer(layer);
                timer.Tick += (s, e) =>
                {
                    var f = Application.OpenForms.OfType<frmModChan>().FirstOrDefault(x => x.Visible);
                    if (f == null) return;
                    timer.Stop();
                    T Field<T>(string name) => (T)typeof(frmModChan).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(f);
                    // Host (3,4), U dominant, receiver (6,4): centres 300 m apart.
                    Field<TextBox>("txtHostI").Text = "3"; Field<TextBox>("txtHostJ").Text = "4";
                    Field<RadioButton>("rdbDominanceU").Checked = true;
                    Field<TextBox>("txtRecieveI").Text = "6"; Field<TextBox>("txtRecieveJ").Text = "4";
                    Field<Button>("btnCompute").PerformClick();
                    Field<Button>("btnAdd").PerformClick();
                    Field<Button>("btnOK").PerformClick();
                };
                timer.Start();
                layer.Menu.Items.OfType<ToolStripMenuItem>().First(i => i.Text == "Properties ...").PerformClick();

                var chan = model.ModChan.SegChan.Single();
                Assert.That(new[] { chan.IMDCHH, chan.JMDCHH, chan.MDCHTYP, chan.IMDCHU, chan.JMDCHU }, Is.EqualTo(new[] { 3, 4, 1, 6, 4 }));
                Assert.That(chan.CHANLEN, Is.EqualTo(300f).Within(1e-3));
            }
            finally
            {
                timer.Dispose();
                view.Dispose();
                owner.Dispose();
                main.Dispose();
                DialogService.Impl = saved;
                Directory.Delete(folder, true);
            }
        }
    }
}
