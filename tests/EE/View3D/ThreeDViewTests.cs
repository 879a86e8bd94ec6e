/*
 * Opens a new 3D view on the shared view test model and checks its Water Surface Elevation layer
 * against the first output time. With confirmations auto-answered Yes, each cell's layer value
 * should equal its bed elevation plus 2 m. The model folder and the dialog service are cleaned up
 * in finally.
 */
using System;
using System.IO;
using System.Linq;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    /// <summary>New 3D View on a model with water surface output, shown on a plain owner.</summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class ThreeDViewTests
    {
        /// <summary>
        /// Returns Yes to every prompt, so nothing waits for user input while the view loads.
        /// </summary>
        class Yes : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Yes;
        }

        [Test]
        public void ItsWaterSurfaceLayerHoldsTheSurfaceOfTheFirstOutputTime()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ee-view3d-" + Guid.NewGuid().ToString("N"));
            IDialogService saved = DialogService.Impl;
            DialogService.Impl = new Yes();
            frmMain main = ViewTestModel.Open(folder);
            var owner = new System.Windows.Forms.Form();
            var view = new frmView3D(owner, main.Manager);
            try
            {
                view.Show();

                // The model starts dry; its first output is 2 m deep.
                var surface = ((IViewLayoutHost)view).Layers.Layers.OfType<EE_Surface>().Single(l => l.Name == "Water Surface Elevation");
                // Cell IDs start at 1 and the layer's data array starts at 0, hence c.ID - 1; for
                // example, a cell with BELV -5 must read -3 within 1e-4.
                foreach (Cell c in main.ActiveModel.Grid.Cells)
                    Assert.That(surface.Data[c.ID - 1], Is.EqualTo(c.BELV + 2).Within(1e-4));
            }
            finally
            {
                view.Dispose();
                owner.Dispose();
                main.Dispose();
                DialogService.Impl = saved;
                Directory.Delete(folder, true);
            }
        }
    }
}
