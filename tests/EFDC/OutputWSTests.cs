/*
 * Writes small binary result files by hand with BinaryWriter (4-byte ints and floats, 8-byte
 * doubles) in the layouts the comments give, then reads them through OutputWS, OutputWQ, OutputBC,
 * a WaterLevel parameter and EFDC_Layers.GetDataTS and checks the times and values. Each test
 * builds a 3 x 3 node grid, so 2 x 2 cells, with no elevations, writes one file under a Guid-named
 * temporary path and deletes it in a finally block. Each reader is opened, read and closed in that
 * order. Cell values are simple functions of snapshot t and cell index l, so a single element
 * shows which snapshot and cell were read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVRALIX.EFDC;
using EVRALIX.Common.Enums;
using NUnit.Framework;

namespace EVRALIX.Tests.EFDC
{
    // The water surface output EE_WS.OUT (version 8400: header of version, header size, block size,
    // IC, JC, LC; then per snapshot a word, the time as a double, DT, LMIN and one value per cell)
    // read back through OutputWS into the times and cell values written.
    [TestFixture]
    public class OutputWSTests
    {
        /// <summary>
        /// Expects two snapshots, their times, one value per cell, and the second snapshot's last
        /// cell value.
        /// </summary>
        [Test]
        public void AnEE_WSFileReadsIntoItsTimesAndCellValues()
        {
            int n = 3, m = 3;
            var x = new double[n, m]; var y = new double[n, m]; var code = new byte[n, m];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < m; j++) { x[i, j] = 100 * i; y[i, j] = 100 * j; code[i, j] = 5; }
            var model = new Model(DateTime.Today);
            var grid = new Grid(n + 4, m + 4, null);
            // No z array is passed, since these tests read results and never look at elevations.
            grid.SetGridNodes(x, y, null, code);
            model.Grid = grid;
            grid.Model = model;
            int lc = grid.LC;

            string file = Path.Combine(Path.GetTempPath(), "efdc-t7-EE_WS-" + Guid.NewGuid().ToString("N") + ".OUT");
            // Each snapshot holds an int word (4), the time as a double (8), DT as a float (4) and
            // LMIN as an int (4), so 20 bytes, plus 4 bytes per cell; with lc = 4 that is 36.
            int blockSize = 20 + 4 * lc;
            using (var w = new BinaryWriter(File.Create(file)))
            {
                // The header is six ints, which is the 24 bytes given as its size.
                w.Write(8400); w.Write(24); w.Write(blockSize); w.Write(grid.IC); w.Write(grid.JC); w.Write(lc);
                for (int t = 0; t < 2; t++)
                {
                    // Times are 1.5 + t, so 1.5 and 2.5.
                    w.Write(0); w.Write(1.5 + t); w.Write(30f); w.Write(1);
                    // Value 2 + t + 0.25 l; e.g. snapshot 1, cell 3 gives 3.75.
                    for (int l = 0; l < lc; l++) w.Write(2f + t + 0.25f * l);
                }
            }
            try
            {
                var ws = new OutputWS(model, file);
                ws.Open(file, true);
                double[] times = ws.ReadTimes();
                // Index 1 reads the second snapshot, the one at time 2.5.
                float[][][] second = ws.ReadData(Parameters.ZW, 1);
                ws.Close();

                Assert.That(ws.SnapShots, Is.EqualTo(2));
                Assert.That(times, Is.EqualTo(new[] { 1.5, 2.5 }));
                Assert.That(second[0].Length, Is.EqualTo(lc));
                // For the second snapshot (t = 1) the last cell l = lc - 1 holds 2 + 1 + 0.25 (lc
                // - 1), the value written.
                Assert.That(second[0][lc - 1][0], Is.EqualTo(3f + 0.25f * (lc - 1)));
            }
            finally { File.Delete(file); }
        }

        /// <summary>
        /// Expects a WaterLevel parameter built before the output times were read to still map
        /// times to snapshots once they are read.
        /// </summary>
        [Test]
        public void AParameterFindsTheSnapshotOfATimeOnceItsOutputTimesAreRead()
        {
            int n = 3, m = 3;
            var x = new double[n, m]; var y = new double[n, m]; var code = new byte[n, m];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < m; j++) { x[i, j] = 100 * i; y[i, j] = 100 * j; code[i, j] = 5; }
            var model = new Model(DateTime.Today);
            var grid = new Grid(n + 4, m + 4, null);
            grid.SetGridNodes(x, y, null, code);
            model.Grid = grid;
            grid.Model = model;
            int lc = grid.LC;

            string file = Path.Combine(Path.GetTempPath(), "efdc-t7-EE_WS-" + Guid.NewGuid().ToString("N") + ".OUT");
            using (var w = new BinaryWriter(File.Create(file)))
            {
                w.Write(8400); w.Write(24); w.Write(20 + 4 * lc); w.Write(grid.IC); w.Write(grid.JC); w.Write(lc);
                for (int t = 0; t < 3; t++)
                {
                    w.Write(0); w.Write(1.5 + t); w.Write(30f); w.Write(1);
                    // Every cell gets the same value per snapshot; only the times matter here.
                    for (int l = 0; l < lc; l++) w.Write(2f + t);
                }
            }
            try
            {
                var ws = new OutputWS(model, file);
                // The reader is attached to the model's results before the parameter is built and
                // before any times are read.
                model.Results.OutputWS = ws;
                var level = new EVRALIX.EFDC.Parameter.WaterLevel(model, Parameters.ZW);
                ws.Open(file, true);
                ws.ReadTimes();
                ws.Close();

                // The times are 1.5, 2.5 and 3.5, so 2.5 is snapshot 1 and 3.5 is snapshot 2.
                Assert.That(level.TimeIndex(2.5, -1), Is.EqualTo(1));
                Assert.That(level.TimeIndex(3.5, 0), Is.EqualTo(2));
            }
            finally { File.Delete(file); }
        }

        // EE_WQ.OUT version 8400 (header size, block size, IGRIDV, 3D cells, IC, JC, KC, KB, LC,
        // NWQVAR and the saved flags; per snapshot the time as a double and one field per saved
        // constituent) with ROC and LOC saved: a read of LOC gives the LOC field.
        [Test]
        public void AnEE_WQFileReadsTheRequestedConstituent()
        {
            int n = 3, m = 3;
            var x = new double[n, m]; var y = new double[n, m]; var code = new byte[n, m];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < m; j++) { x[i, j] = 100 * i; y[i, j] = 100 * j; code[i, j] = 5; }
            var model = new Model(DateTime.Today);
            var grid = new Grid(n + 4, m + 4, null);
            grid.SetGridNodes(x, y, null, code);
            model.Grid = grid;
            grid.Model = model;
            int lc = grid.LC;

            string file = Path.Combine(Path.GetTempPath(), "efdc-EE_WQ-" + Guid.NewGuid().ToString("N") + ".OUT");
            // Five flags with the last two set; per the comment above these are ROC and LOC, in
            // that order.
            int[] saved = { 0, 0, 0, 1, 1 };
            using (var w = new BinaryWriter(File.Create(file)))
            {
                // The header is 11 ints (44 bytes) plus one int per flag: 44 + 4 x 5 = 64. A
                // snapshot is the 8-byte time plus two saved fields of lc floats.
                w.Write(8400); w.Write(44 + 4 * saved.Length); w.Write(8 + 2 * 4 * lc); w.Write(0); w.Write(lc);
                w.Write(grid.IC); w.Write(grid.JC); w.Write(1); w.Write(1); w.Write(lc); w.Write(saved.Length);
                foreach (int s in saved) w.Write(s);
                // One snapshot at 1.5, with ROC as 1 in every cell and then LOC as 2.
                w.Write(1.5);
                for (int l = 0; l < lc; l++) w.Write(1f);
                for (int l = 0; l < lc; l++) w.Write(2f);
            }
            try
            {
                var wq = new OutputWQ(model, file);
                wq.Open(file, true);
                float[][][] loc = wq.ReadData(Parameters.WQ_LOC, 0);
                wq.Close();

                // Getting 2 and not 1 shows the reader skipped the ROC field to reach LOC.
                Assert.That(loc[0][lc - 1][0], Is.EqualTo(2f));
            }
            finally { File.Delete(file); }
        }

        // EE_BC.OUT (version 8400) of a one-layer model with one south open-boundary cell and one
        // hydraulic structure: per snapshot the time, QSUME for every cell, the open-face flow, then
        // the structure's U and S flows. The structure flow is its U flow, not the face's.
        [Test]
        public void AnEE_BCStructureFlowIsReadPastTheOpenFaces()
        {
            int n = 3, m = 3;
            var x = new double[n, m]; var y = new double[n, m]; var code = new byte[n, m];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < m; j++) { x[i, j] = 100 * i; y[i, j] = 100 * j; code[i, j] = 5; }
            var model = new Model(DateTime.Today);
            var grid = new Grid(n + 4, m + 4, null);
            grid.SetGridNodes(x, y, null, code);
            model.Grid = grid;
            grid.Model = model;
            int lc = grid.LC;

            string file = Path.Combine(Path.GetTempPath(), "efdc-t7-EE_BC-" + Guid.NewGuid().ToString("N") + ".OUT");
            // A snapshot holds the 8-byte time, QSUME for every cell, one float for the single
            // south face and two floats for the structure's U and S flows.
            int blockSize = 8 + 4 * lc + 4 + 8;
            using (var w = new BinaryWriter(File.Create(file)))
            {
                // 21 ints are written before the first snapshot (7 here, then 3, 4, 4, 2 and 1
                // below), which is the 84-byte header size.
                w.Write(8400); w.Write(84); w.Write(blockSize); w.Write(grid.IC); w.Write(grid.JC); w.Write(1); w.Write(lc);
                w.Write(0); w.Write(0); w.Write(0);                 // NBCS, NBCCELLS, NBCCELLLIST
                w.Write(1); w.Write(0); w.Write(0); w.Write(0);     // NPBS, NPBW, NPBE, NPBN
                w.Write(1); w.Write(0); w.Write(0); w.Write(0);     // NQCTL, NQWR, NQCTLSER, NQCTLRULES
                w.Write(0); w.Write(0);                             // NGWSER, ISGWIT
                w.Write(2);                                         // LPBS
                for (int t = 0; t < 2; t++)
                {
                    w.Write(0.5 + t);
                    for (int l = 0; l < lc; l++) w.Write(1f);
                    w.Write(7f);                                    // south face flow
                    // The U flow is 3 + t and the S flow is 5, so neither can be mistaken for the
                    // face flow of 7.
                    w.Write(3f + t); w.Write(5f);                   // structure U and S flows
                }
            }
            try
            {
                var bc = new OutputBC(model, file);
                bc.Open(file, true);
                double[] times = null;
                float[,] values = null;
                // Structure 0 is read; times and values are filled through the ref arguments.
                bc.ReadHydStrFlow(0, ref times, ref values);
                bc.Close();

                Assert.That(times, Is.EqualTo(new[] { 0.5, 1.5 }));
                Assert.That(values[0, 0], Is.EqualTo(3f));
                // The second snapshot gives 4 = 3 + 1; a 7 or 5 here would mean the face flow or S
                // flow was read.
                Assert.That(values[1, 0], Is.EqualTo(4f));
            }
            finally { File.Delete(file); }
        }

        // Time series of water depth (EFDC_Layers.GetDataTS, as the time-series windows extract it)
        // for a model with ice on whose run saved EE_WS.OUT but no EE_WC.OUT: one depth per
        // snapshot.
        [Test]
        public void AnIceModelWithoutWaterColumnOutputGivesItsDepthSeries()
        {
            int n = 3, m = 3;
            var x = new double[n, m]; var y = new double[n, m]; var code = new byte[n, m];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < m; j++) { x[i, j] = 100 * i; y[i, j] = 100 * j; code[i, j] = 5; }
            var model = new Model(DateTime.Today);
            var grid = new Grid(n + 4, m + 4, null);
            grid.SetGridNodes(x, y, null, code);
            model.Grid = grid;
            grid.Model = model;
            int lc = grid.LC;
            // Ice is on, and only EE_WS.OUT is written for this run.
            model.TempModule.ControlData.Ice.IceOption = 1;

            string file = Path.Combine(Path.GetTempPath(), "efdc-ice-EE_WS-" + Guid.NewGuid().ToString("N") + ".OUT");
            using (var w = new BinaryWriter(File.Create(file)))
            {
                w.Write(8400); w.Write(24); w.Write(20 + 4 * lc); w.Write(grid.IC); w.Write(grid.JC); w.Write(lc);
                for (int t = 0; t < 2; t++)
                {
                    w.Write(0); w.Write(1.5 + t); w.Write(30f); w.Write(1);
                    for (int l = 0; l < lc; l++) w.Write(2f + t);
                }
            }
            try
            {
                var ws = new OutputWS(model, file);
                ws.Open(file, true);
                ws.ReadTimes();
                ws.Close();
                // The reader, its ready flag and the results' times are set before AddParameters,
                // so the parameters are added to a model whose output is already known.
                model.Results.OutputWS = ws;
                model.Results.IsOutputWSReady = true;
                model.Results.ReadTimes(false);
                model.Parameters.AddParameters();
                var cell = grid.Cells.First(c => c != null);

                // The end index goes in as 1 and is passed by ref; the test expects it to stay 1.
                int end = 1;
                float[][][] data = EFDC_Layers.GetDataTS(new List<Cell> { cell }, model, Parameters.WaterDepth,
                    model.Results.Times, 0, ref end, null, new LayerOptions());

                Assert.That(end, Is.EqualTo(1));
                // The depths are the EE_WS values written, 2 + t: 2 and 3, one per snapshot.
                Assert.That(data[0].Select(r => r[0]), Is.EqualTo(new[] { 2f, 3f }));
            }
            finally { File.Delete(file); }
        }
    }
}
