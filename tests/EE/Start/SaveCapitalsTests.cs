using System;
using System.IO;
using System.Linq;
using System.Reflection;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    /// <summary>
    /// Save Model As into a folder whose name has capitals, on this case-sensitive file system: the
    /// boundary series files are written into that folder and the model opens from it with them.
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class SaveCapitalsTests
    {
        class Yes : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Yes;
        }

        [Test]
        public void ABoundarySeriesSavedAsIntoAFolderWithCapitalsIsWrittenThereAndOpensAgain()
        {
            string folder = Path.Combine(Path.GetTempPath(), "ee-caps-" + Guid.NewGuid().ToString("N"));
            string dst = Path.Combine(folder, "SaveCaps");
            Directory.CreateDirectory(dst);
            IDialogService saved = DialogService.Impl;
            DialogService.Impl = new Yes();
            try
            {
                Model model = ModuleSwitchTests.SmallModel();
                using (var frm = new frmBcAddGroup(model, new[] { model.Grid.Cell(5, 4) }, null, BoundaryType.Open))
                {
                    frm.CreateControl();
                    ((ComboBox)frm.Controls.Find("cbxBoundaryType", true)[0]).SelectedIndex = (int)BoundaryType.Open - 1;
                    typeof(frmBcAddGroup).GetMethod("btnOK_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(frm, new object[] { frm, EventArgs.Empty });
                }
                var tide = new WSELDataSeries(1) { Name = "Tide", RowCnt = 2 };
                tide.Times[1] = 1; tide.Values[1, 0] = 0.7f;
                model.PSER.Add(tide);
                model.WorkPath = folder;
                model.SaveASCII(folder, null, null);

                using (var main = new frmMain())
                {
                    main.LoadModel(new Model(DateTime.Today), folder);
                    // What the Save As dialog's OK does (mnuSaveAsModel_Click).
                    typeof(frmMain).GetMethod("SaveModelToPath", BindingFlags.Instance | BindingFlags.NonPublic)
                        .Invoke(main, new object[] { main.ActiveModel, dst, true, Constants.Enums.InputFormat.EEMS10 });
                }
                Assert.That(File.Exists(Path.Combine(dst, "pser.inp")), Is.True);

                var back = new Model(DateTime.Today) { WorkPath = dst };
                back.SetEFDC_Type();
                back.LoadASCII(dst, null, null, true);
                Assert.That(back.PSER.Single().Values[1, 0], Is.EqualTo(0.7f));
            }
            finally
            {
                DialogService.Impl = saved;
                Directory.Delete(folder, true);
            }
        }
    }
}
