using System;
using System.IO;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    /// <summary>
    /// The main window behind the licence check (its Load, which runs the check, is not raised):
    /// File > Open's LoadModel reads a model folder the project's own writer made and makes that
    /// model the active one.
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class MainWindowTests
    {
        class Yes : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Yes;
        }

        [Test]
        public void LoadModelMakesTheOpenedModelActive()
        {
            // 3 x 2 quad cells of 100 m, as New Model builds them, saved by Model.SaveASCII.
            int n = 4, m = 3;
            var x = new double[n, m]; var y = new double[n, m]; var z = new double[n, m]; var code = new byte[n, m];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < m; j++) { x[i, j] = 1000 + 100 * i; y[i, j] = 2000 + 100 * j; z[i, j] = -5; code[i, j] = 5; }
            var grid = new Grid(n + 4, m + 4, null);
            grid.SetGridNodes(x, y, z, code);
            grid.CheckCellMap();
            grid.CheckNeighbourConnections();
            var written = new Model(DateTime.Today) { Grid = grid };
            written.Grid.Model = written;
            written.Grid.IsReady = true;
            written.WindModule.InitWindSheltering();
            written.Parameters.AddParameters();

            string folder = Path.Combine(Path.GetTempPath(), "ee-main-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            IDialogService saved = DialogService.Impl;
            DialogService.Impl = new Yes();
            try
            {
                written.WorkPath = folder;
                written.SaveASCII(folder, null, null);

                using (var main = new frmMain())
                {
                    main.LoadModel(new Model(DateTime.Today), folder);

                    Assert.That(main.ActiveModel, Is.Not.Null);
                    Assert.That(main.ActiveModel.WorkPath, Is.EqualTo(folder));
                    Assert.That(main.ActiveModel.Grid.LC, Is.EqualTo(grid.LC));
                }
            }
            finally
            {
                DialogService.Impl = saved;
                Directory.Delete(folder, true);
            }
        }
    }
}
