/*
 * Builds a grid of 3 x 2 cells and writes an EE_WS.OUT with three snapshots of uniform depth. The
 * model is registered with a ModelManager and its outputs are checked. frmExtractTS, set up as a
 * user would, then adds the water surface elevation of one cell over days 0.5 to 2.5, and
 * frmPlotTS plots that layer. The test checks the plotted values against the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.Enums;
using EVRALIX.EE;
using EVRALIX.EFDC;
using NUnit.Framework;

namespace EVRALIX.Tests.EE.Calib
{
    // Time series extraction (frmExtractTS, as the main window's Time Series button runs it): the
    // water surface elevation picked at one cell, added and OK pressed, then plotted through
    // frmPlotTS; the plotted series holds the cell's values of the output file, bottom plus depth.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class ExtractTimeSeriesTests
    {
        /// <summary>
        /// Searches nested controls too; a name that is not found throws, because the result is
        /// indexed at 0.
        /// </summary>
        private static Control Find(Form form, string name) => form.Controls.Find(name, true)[0];

        [Test]
        public void AWaterLevelSeriesIsExtractedAtACellFromTheOutputFile()
        {
            int n = 4, m = 3;
            var x = new double[n, m]; var y = new double[n, m]; var z = new double[n, m]; var code = new byte[n, m];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < m; j++) { x[i, j] = 100 * i; y[i, j] = 100 * j; z[i, j] = -5; code[i, j] = 5; }
            var model = new Model(new DateTime(2020, 1, 1));
            var grid = new Grid(n + 4, m + 4, null);
            grid.SetGridNodes(x, y, z, code);
            model.Grid = grid;
            grid.Model = model;
            int lc = grid.LC;

            string folder = Path.Combine(Path.GetTempPath(), "ee-extractts-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                // Three snapshots of EE_WS.OUT: every cell 2, 3, then 2.5 m deep.
                float[] depths = { 2f, 3f, 2.5f };
                using (var w = new BinaryWriter(File.Create(Path.Combine(folder, FileOut.Out_WS))))
                {
                    // The same six-integer header, with a snapshot size of 20 + 4 lc bytes, as the
                    // solver's water-surface file uses.
                    w.Write(8400); w.Write(24); w.Write(20 + 4 * lc); w.Write(grid.IC); w.Write(grid.JC); w.Write(lc);
                    for (int t = 0; t < depths.Length; t++)
                    {
                        // The snapshots are at days 0.5, 1.5 and 2.5, the times that the start and
                        // stop boxes below cover exactly.
                        w.Write(0); w.Write(0.5 + t); w.Write(30f); w.Write(1);
                        for (int l = 0; l < lc; l++) w.Write(depths[t]);
                    }
                }
                model.WorkPath = folder;
                var manager = new ModelManager();
                manager.Add(model);
                // Called after WorkPath is set, so the model finds the output file just written.
                model.CheckOutput();

                Cell cell = model.Grid.Cells.First(c => c != null);
                // The water surface elevation parameter, whose Group and ID choose the entries in
                // the two combo boxes.
                var wse = model.GetParameter(Parameters.WSEL);
                using (var parent = new Form())
                using (var plot = new frmPlotTS(parent, model, manager))
                using (var frm = new frmExtractTS(plot, manager, model, model.TSLayers, new EFDCChart(), new List<Cell> { cell }, false))
                {
                    // Creates the form's controls without showing it, so the combo boxes and text
                    // boxes can be set.
                    frm.CreateControl();
                    ((ComboBox)Find(frm, "cbxGroups")).SelectedValue = wse.Group;
                    var cbxParameters = (ComboBox)Find(frm, "cbxParameters");
                    // The parameter list holds Parameter objects, so the one whose ID matches WSEL
                    // is selected by item rather than by text.
                    cbxParameters.SelectedItem = cbxParameters.Items.Cast<object>().First(p => ((EVRALIX.EFDC.Parameter.Parameter)p).ID == wse.ID);
                    Find(frm, "tbxTimeStart").Text = "0.5";
                    Find(frm, "tbxTimeStop").Text = "2.5";

                    var flags = BindingFlags.Instance | BindingFlags.NonPublic;
                    typeof(frmExtractTS).GetMethod("btnAdd_Click", flags).Invoke(frm, new object[] { frm, EventArgs.Empty });
                    // Add puts the selected parameter and cell into the list, and OK commits them
                    // to model.TSLayers.
                    typeof(frmExtractTS).GetMethod("btnOK_Click", flags).Invoke(frm, new object[] { frm, EventArgs.Empty });
                    Assert.That(model.TSLayers.Layers.Count, Is.EqualTo(1));
                    Assert.That(frm.ListCell, Is.EqualTo(new List<Cell> { cell }));

                    // The plot is given the cells and times that the dialog kept, as the main
                    // window's Time Series button passes them on.
                    plot.TimeseriesPlot(model.TSLayers, frm.ListCell, frm.TimeStart, frm.TimeEnd, null, false);

                    var points = plot.EFDC_Chart.Series[0].Points;
                    // Each point is the cell's BELV plus 2, 3 and 2.5 in turn, one for each
                    // snapshot.
                    Assert.That(points.Select(p => p.Y), Is.EqualTo(depths.Select(d => (double)(cell.BELV + d))).Within(1e-4));
                }
            }
            finally { Directory.Delete(folder, true); }
        }
    }
}
