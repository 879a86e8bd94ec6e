/*
 * Writes a 4 by 3 grid model with SaveASCII into a new temp folder and loads that folder into a
 * new main window, which each test uses to click one menu item through its private field. The
 * window is never shown. The dialog service answers Yes from set-up until tear-down restores it;
 * tear-down also disposes the window and deletes the folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    /// <summary>
    /// Main window commands behind the licence check (its Load is not raised), on a small model the
    /// project's own writer made: each menu item is clicked as the user clicks it.
    /// </summary>
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class MainMenuTests
    {
        class Yes : IDialogService
        {
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) => MsgResult.Yes;
        }

        string folder;
        IDialogService saved;
        frmMain main;

        [SetUp]
        public void OpenModel()
        {
            // Four by three nodes 100 apart from (1000, 2000), all at z -5 with code 5.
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
            // Unique per test and deleted with its contents in tear-down.
            folder = Path.Combine(Path.GetTempPath(), "ee-menu-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            saved = DialogService.Impl;
            // Set before SaveASCII and LoadModel, so any question either asks is answered Yes.
            DialogService.Impl = new Yes();
            written.WorkPath = folder;
            written.SaveASCII(folder, null, null);
            main = new frmMain();
            // A new empty Model and the folder; the written model itself is not passed on.
            main.LoadModel(new Model(DateTime.Today), folder);
        }

        [TearDown]
        public void Close()
        {
            main.Dispose();
            DialogService.Impl = saved;
            Directory.Delete(folder, true);
        }

        /// <summary>
        /// Looks up the private ToolStripItem field of that name and clicks it; an unknown name
        /// throws.
        /// </summary>
        void Click(string item) =>
            ((ToolStripItem)typeof(frmMain).GetField(item, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(main)).PerformClick();

        [Test]
        public void NewBlankPlotOpensAnEmptyTimeSeriesPlotInTheMainWindow()
        {
            Click("mnuTSNewBlankPlot");

            // Single also proves the click opened exactly one time series child.
            var plot = main.MdiChildren.OfType<frmPlotTS>().Single();
            Assert.That(plot.TSPlotType, Is.EqualTo(EVRALIX.EFDC.BoundaryConditions.TimeSeriesPlotType.BlankTSPlot));
        }

        [Test]
        public void NewThreeDViewOpensAViewOfTheActiveModel()
        {
            Click("mnu3DNewView");

            // One click must add exactly one 3D view child.
            Assert.That(main.MdiChildren.OfType<frmView3D>().Count(), Is.EqualTo(1));
        }
    }
}
