using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EVRALIX.Common.Enums;
using EVRALIX.EFDC;
using EFDC.Export.Strategies;
using EVRALIX.EFDC.Export;
using EVRALIX.EFDC.FieldData;
using NUnit.Framework;

namespace EVRALIX.Tests.EFDC
{
    // The velocity vector, registered under Parameters.VEL, as its callers ask it (VelVec): the
    // Tecplot 2D export, the Froude number, the discharge and the high-frequency output. A model of
    // 4 x 3 cells of 100 m with EE_WS.OUT (depth 2 m, then 3 m) and EE_VEL.OUT (u 1, then 2 m/s;
    // v 0.5 m/s; open faces) of two snapshots.
    [TestFixture]
    public class VelocityVectorTests
    {
        string _folder;
        Model _model;

        // A cell with wet east and north neighbours: its velocity is the snapshot's (the mean of its faces).
        Cell Inner => _model.Grid.Cells.First(c => c != null && c.East != null && c.North != null);

        [SetUp]
        public void SetUp()
        {
            int n = 5, m = 4;
            var x = new double[n, m]; var y = new double[n, m]; var z = new double[n, m]; var code = new byte[n, m];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < m; j++) { x[i, j] = 100 * i; y[i, j] = 100 * j; z[i, j] = -5; code[i, j] = 5; }
            var grid = new Grid(n + 4, m + 4, null);
            grid.SetGridNodes(x, y, z, code);
            _model = new Model(new DateTime(2020, 1, 1)) { Grid = grid };
            grid.Model = _model;
            _folder = Path.Combine(Path.GetTempPath(), "efdc-velvec-" + Guid.NewGuid().ToString("N"));
            string output = Path.Combine(_folder, "#output");
            Directory.CreateDirectory(output);
            int lc = grid.LC;
            using (var w = new BinaryWriter(File.Create(Path.Combine(output, FileOut.Out_WS))))
            {
                w.Write(8400); w.Write(24); w.Write(20 + 4 * lc); w.Write(grid.IC); w.Write(grid.JC); w.Write(lc);
                for (int t = 0; t < 2; t++) { w.Write(0); w.Write(0.5 + t); w.Write(30f); w.Write(1); for (int l = 0; l < lc; l++) w.Write(2f + t); }
            }
            using (var w = new BinaryWriter(File.Create(Path.Combine(output, "EE_VEL.OUT"))))
            {
                w.Write(8400); w.Write(36 + 16 * (lc + 3)); w.Write(16 + 12 * lc); w.Write(0); w.Write(lc);
                w.Write(grid.IC); w.Write(grid.JC); w.Write(1); w.Write(lc);
                for (int i = 0; i < 4 * (lc + 3); i++) w.Write(1f);
                for (int t = 0; t < 2; t++)
                {
                    w.Write(0); w.Write(0.5 + t); w.Write(0);
                    for (int c = 0; c < 3; c++) for (int l = 0; l < lc; l++) w.Write(c == 0 ? 1f + t : c == 1 ? 0.5f : 0f);
                }
            }
            _model.WorkPath = _folder;
            new ModelManager().Add(_model);
            _model.Results.CheckOutput();
            _model.Parameters.AddParameters();
        }

        [TearDown]
        public void TearDown() => Directory.Delete(_folder, true);

        [Test]
        public void Tecplot2DExportWritesBothComponents()
        {
            string path = Path.Combine(_folder, "vel.dat");
            var config = new ParameterExportConfiguration
            {
                Parameters = new List<ParameterConfiguration> { new ParameterConfiguration { Parameter = _model.GetParameter(Parameters.XYZCON) } },
                ZParameter = new ParameterConfiguration { Parameter = _model.GetParameter(Parameters.BottomElevation) },
                OutputPath = path,
                Format = TecplotFormat.Ascii,
            };

            new TecPlot2DParameterExporter(_model).Export(config);

            // The node at (100, 100) lies between four inner cells; the second zone is the second snapshot.
            var lines = File.ReadAllLines(path);
            int node = Array.FindIndex(lines, l => l.StartsWith("100.0000 100.0000 ")) - 5;
            int zone2 = Array.FindLastIndex(lines, l => l.StartsWith("ZONE")) + 3;
            Assert.That(lines[1], Is.EqualTo("VARIABLES = X Y Z VelX VelY"));
            Assert.That(lines[zone2 + node], Is.EqualTo("-5.0000 2 0.5"));
        }

        [Test]
        public void DischargeOfACellSubsetIsThatCellsDischarge()
        {
            int c = Inner.ID - 1;

            float[] flow = _model.GetParameter(Parameters.QLOC).GetVerticallyAggregatedValues(-1, 1, new FieldRequest(), new[] { c })[0];

            Assert.That(flow, Is.EqualTo(new[] { 750f }).Within(1e-3));
        }

        [Test]
        public void FroudeNumberAndDischargeAreComputedFromTheVelocityOutput()
        {
            int c = Inner.ID - 1;

            float[] froude = _model.GetParameter(Parameters.FrD).GetVerticallyAggregatedValues(-1, 1, new FieldRequest())[0];
            float[] flow = _model.GetParameter(Parameters.QLOC).GetVerticallyAggregatedValues(-1, 1, new FieldRequest())[0];

            // |V| = sqrt(2^2 + 0.5^2) over sqrt(g 3 m); flow through the 100 m faces: 100 * 3 * (2 + 0.5).
            Assert.That(froude[c], Is.EqualTo(Math.Sqrt(4.25) / Math.Sqrt(Model.GSI * 3)).Within(1e-5));
            Assert.That(flow[c], Is.EqualTo(750f).Within(1e-3));
        }

        [Test]
        public void VelocityFieldOfTheWholeGridIsRotatedOnce()
        {
            // Next to the east edge: the face mean takes the east neighbour's own u (2), not that
            // neighbour's face mean with the closed edge ((0 + 2) / 2).
            Cell cell = _model.Grid.Cells.First(c => c != null && c.East != null && c.East.East == null && c.North != null && c.North.North != null);

            float[][][] vel = _model.Results.OutputVel.GetVelocityField(_model.Grid, 1);

            Assert.That(vel[0][cell.ID - 1][0], Is.EqualTo(2f).Within(1e-5));
            Assert.That(vel[1][cell.ID - 1][0], Is.EqualTo(0.5f).Within(1e-5));
        }

        [Test]
        public void HighFrequencyVelocitiesAreReadBack()
        {
            // HFRE_HYD_001.OUT (version 100): one point, two snapshots of bed, depth and u, v, w.
            string fn = Path.Combine(_folder, "#output", "HFRE_HYD_001.OUT");
            using (var w = new BinaryWriter(File.Create(fn)))
            {
                w.Write(100); w.Write(16); w.Write(1); w.Write(1);
                for (int t = 0; t < 2; t++) { w.Write(0.25 * (t + 1)); w.Write(-3f); w.Write(0.01f); w.Write(1.25f + t); w.Write(0.5f); w.Write(0f); }
            }
            var hf = new OutputHF_HYD(_model, fn);
            hf.Open(fn, true);

            float[][] v = _model.GetParameter(Parameters.XYZCON).GetValuesHF(-1, 1, 0, 1, 0, hf, Inner);
            hf.Close();

            Assert.That(v.Select(r => r[0]), Is.EqualTo(new[] { 2.25f, 0.5f, 0f }));
        }

        [Test]
        public void HighFrequencySeriesKeepsEverySnapshotInTheWindowWithItsTime()
        {
            // The inner cell is the one point of HF subset 1; HFRE_HYD_001.OUT has snapshots at 0.25 and 0.5 with u 1.25, then 2.25.
            var subset = new EVRALIX.Data.InputDataModels.Linkages.TimeSeriesSubset();
            subset.Cells.X.Add(Inner.Col); subset.Cells.Y.Add(Inner.Row); subset.Cells.Names.Add("p1");
            _model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Subsets.Add(subset);
            using (var w = new BinaryWriter(File.Create(Path.Combine(_folder, "#output", "HFRE_HYD_001.OUT"))))
            {
                w.Write(100); w.Write(16); w.Write(1); w.Write(1);
                for (int t = 0; t < 2; t++) { w.Write(0.25 * (t + 1)); w.Write(-3f); w.Write(0.01f); w.Write(1.25f + t); w.Write(0.5f); w.Write(0f); }
            }
            double[] times = null;

            float[][] v = _model.GetParameter(Parameters.VEL).GetTimeSeriesValuesHF(0.4, 1, ref times, 0f, new FieldRequest(), Inner, null, null);

            // The window holds the second snapshot alone: one row, paired with its time.
            Assert.That(v.Select(r => r[0]), Is.EqualTo(new[] { 2.25f }));
            Assert.That(times, Is.EqualTo(new[] { 0.5 }));
        }
    }
}
