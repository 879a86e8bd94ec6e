using System;
using System.IO;
using System.Linq;
using EVRALIX.EE;
using EVRALIX.EFDC;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    public partial class ViewOptLayoutTests
    {
        [Test]
        public void ALayoutSavedFromOnePlanViewAndLoadedIntoAnotherBringsItsLayersBack()
        {
            Model model = SmallModel();
            string path = Path.Combine(Path.GetTempPath(), "viewopt-" + Guid.NewGuid().ToString("N") + ".2dl");
            try
            {
                using (var view = PlanView(model, out var manager))
                {
                    AddCellIndexLayer(view, manager, model);
                    using (var save = new SaveLayoutDialog(view, model, Layout2D))
                    {
                        // CreateControl builds the dialog's control tree before its path box is
                        // set and its OK handler is run directly.
                        save.CreateControl();
                        Field<TextBox>(save, "txtPath").Text = path;
                        Click(save, "btnOK_Click");
                    }
                }
                // No message may have been shown during the save; with the file check, this means
                // the save neither reported an error nor failed silently.
                Assert.That(m_messages.Shown, Is.Empty);
                Assert.That(File.Exists(path), Is.True);

                using (var view = PlanView(model, out _))
                {
                    using (var load = new LoadLayoutDialog(view, model, Layout2D, false))
                    {
                        load.CreateControl();
                        Field<TextBox>(load, "txtPath").Text = path;
                        Click(load, "btnOK_Click");
                    }
                    // Single fails if loading added no cell-index layer, or added one alongside an
                    // existing one.
                    var layer = view.LayerManager.Layers.OfType<EE_CellIndices>().Single();
                    Assert.That(layer.DisplayMode, Is.EqualTo(CellIndices.ShowIJ));
                    Assert.That(layer.SkipI, Is.EqualTo(2));
                }
            }
            finally
            {
                // The file is checked before deleting, since a failed save may never have created
                // it.
                if (File.Exists(path)) File.Delete(path);
            }
        }
    }
}
