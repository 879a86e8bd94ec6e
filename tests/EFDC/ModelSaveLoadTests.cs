/*
 * Builds a small quad grid in memory, puts it on a Model, writes the model with SaveASCII into a
 * fresh temporary folder and reads it back with LoadASCII into a new Model, then compares what
 * came back. Every test prepares the model in the same order: nodes set, cell map and neighbour
 * checks run, grid and model linked both ways, wind sheltering and parameters initialised, and
 * only then saved. The channel tests round-trip modchan.inp links, including a file whose last
 * line is cut short and a model saved with no links at all. The last test checks which folder the
 * cyclone tracks file is written to.
 */
using System;
using System.IO;
using EVRALIX.EFDC;
using NUnit.Framework;

namespace EVRALIX.Tests.EFDC
{
    // A new model (the grid frm_GridGeneration.EFDC_Grid builds, put on a Model as New Model does)
    // saved by Model.SaveASCII and opened again by Model.LoadASCII, as frmMain's Save and LoadModel do.
    [TestFixture]
    public class ModelSaveLoadTests
    {
        /// <summary>
        /// Expects grid counts, one cell's bed and depth, the layer count and the time step to
        /// survive one save and load.
        /// </summary>
        [Test]
        public void ASavedNewModelLoadsWithTheSameGridAndSettings()
        {
            // 3 x 2 quad cells of 100 m, bottom at -5 m.
            int n = 4, m = 3;
            // These are node arrays, so 4 x 3 nodes enclose the 3 x 2 cells of the comment above.
            var x = new double[n, m]; var y = new double[n, m]; var z = new double[n, m]; var code = new byte[n, m];
            // Node (i, j) lies at x = 1000 + 100 i, y = 2000 + 100 j, so neighbouring nodes are
            // 100 m apart; e.g. node (3, 2) is at (1300, 2200). Every node gets z = -5 and code 5.
            for (int i = 0; i < n; i++)
                for (int j = 0; j < m; j++) { x[i, j] = 1000 + 100 * i; y[i, j] = 2000 + 100 * j; z[i, j] = -5; code[i, j] = 5; }
            // The Grid is sized four more than the node counts each way; the channel tests'
            // comments place the first cell at I = 3, J = 3.
            var grid = new Grid(n + 4, m + 4, null);
            grid.SetGridNodes(x, y, z, code);
            // Both checks run after SetGridNodes, so they see the nodes just set.
            grid.CheckCellMap();
            grid.CheckNeighbourConnections();

            // The grid and the model refer to each other, so both links are set before anything
            // reads them.
            var model = new Model(DateTime.Today);
            model.Grid = grid;
            model.Grid.Model = model;
            // The grid counts as ready only if it has at least one cell (LC > 0).
            model.Grid.IsReady = model.Grid.LC > 0;
            model.WindModule.InitWindSheltering();
            model.Parameters.AddParameters();
            // A time step of 7.5 is set so the assertion below can only pass if the value was
            // written to and read from the files.
            model.HydroModule.ControlData.SolutionMethod.TimeStep = 7.5f;
            // Cell (4, 3) gets a depth of 2.5 that the load must bring back on the same cell.
            model.Grid.Cell(4, 3).Depth = 2.5f;
            // Three uniform layers; the loaded grid is expected to report KC = 3.
            model.Grid.SetUniformDZC(3);

            // A Guid in the name keeps runs from sharing a folder; the finally block deletes it
            // with all saved files.
            string folder = Path.Combine(Path.GetTempPath(), "efdc-t7-model-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                model.WorkPath = folder;
                model.SaveASCII(folder, null, null);

                var loaded = new Model(DateTime.Today);
                loaded.WorkPath = folder;
                // SetEFDC_Type is called before LoadASCII here and in every Open helper below.
                loaded.SetEFDC_Type();
                loaded.LoadASCII(folder, null, null, true);

                Assert.That(loaded.Grid.LC, Is.EqualTo(grid.LC));
                Assert.That(loaded.Grid.IC, Is.EqualTo(grid.IC));
                Assert.That(loaded.Grid.JC, Is.EqualTo(grid.JC));
                Assert.That(loaded.Grid.KC, Is.EqualTo(grid.KC));
                Cell cell = loaded.Grid.Cell(4, 3);
                Assert.That(cell, Is.Not.Null);
                // BELV comes back as -5, the z given to every node.
                Assert.That(cell.BELV, Is.EqualTo(-5f));
                Assert.That(cell.Depth, Is.EqualTo(2.5f));
                Assert.That(loaded.Grid.KC, Is.EqualTo(3));
                Assert.That(loaded.HydroModule.ControlData.SolutionMethod.TimeStep, Is.EqualTo(7.5f));
            }
            finally { Directory.Delete(folder, true); }
        }

        /// <summary>
        /// Expects both link types to be written, read back, extended by one and written again
        /// without losing any.
        /// </summary>
        [Test]
        public void ChannelModifiersOfBothTypesAreSavedAndComeBackAll()
        {
            // 5 x 3 quad cells of 100 m (I = 3..7, J = 3..5), subgrid channels on (ISCHAN 1), with
            // a V link (type 2) and a U link (type 1).
            int n = 6, m = 4;
            var x = new double[n, m]; var y = new double[n, m]; var z = new double[n, m]; var code = new byte[n, m];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < m; j++) { x[i, j] = 1000 + 100 * i; y[i, j] = 2000 + 100 * j; z[i, j] = -5; code[i, j] = 5; }
            var grid = new Grid(n + 4, m + 4, null);
            grid.SetGridNodes(x, y, z, code);
            grid.CheckCellMap();
            grid.CheckNeighbourConnections();
            // Same 100 m grid as above, but with 6 x 4 nodes it holds 5 x 3 cells.
            var model = new Model(DateTime.Today) { Grid = grid };
            model.Grid.Model = model;
            model.Grid.IsReady = true;
            model.WindModule.InitWindSheltering();
            model.Parameters.AddParameters();
            // Channels are switched on before the links are added and saved.
            model.Grid.ControlData.UseChannels = 1;
            // A type 2 link fills its H and V cell coordinates and a type 1 link its H and U
            // coordinates; the fields not set stay 0, and the expected arrays below hold those
            // zeros.
            model.ModChan.SegChan.Add(new ChannelModifier { MDCHTYP = 2, IMDCHH = 4, JMDCHH = 4, IMDCHV = 4, JMDCHV = 5, CHANLEN = 100 });
            model.ModChan.SegChan.Add(new ChannelModifier { MDCHTYP = 1, IMDCHH = 3, JMDCHH = 3, IMDCHU = 5, JMDCHU = 3, CHANLEN = 200 });
            // The link count matches the two links in the list.
            model.ModChan.CM_nLinks = 2;

            string folder = Path.Combine(Path.GetTempPath(), "efdc-modchan-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // Each call loads a new Model from the folder, so each assertion sees only what is on
            // disk.
            Model Open()
            {
                var loaded = new Model(DateTime.Today) { WorkPath = folder };
                loaded.SetEFDC_Type();
                loaded.LoadASCII(folder, null, null, true);
                return loaded;
            }
            try
            {
                model.WorkPath = folder;
                model.SaveASCII(folder, null, null);
                // Opened, a third link (type 2) added, saved and opened again.
                var opened = Open();
                // CM_nLinks is not changed on the opened model; the assertion still expects all
                // three links, so the saved file has to hold every link in the list.
                opened.ModChan.SegChan.Add(new ChannelModifier { MDCHTYP = 2, IMDCHH = 6, JMDCHH = 3, IMDCHV = 6, JMDCHV = 5, CHANLEN = 200 });
                opened.SaveASCII(folder, null, null);

                // Each link is flattened to type, H, U and V coordinates and length cut to int, so
                // the list can be compared in one assertion, in saved order.
                var links = Open().ModChan.SegChan.ConvertAll(c => new[] { c.MDCHTYP, c.IMDCHH, c.JMDCHH, c.IMDCHU, c.JMDCHU, c.IMDCHV, c.JMDCHV, (int)c.CHANLEN });
                Assert.That(links, Is.EqualTo(new[]
                {
                    new[] { 2, 4, 4, 0, 0, 4, 5, 100 },
                    new[] { 1, 3, 3, 5, 3, 0, 0, 200 },
                    new[] { 2, 6, 3, 0, 0, 6, 5, 200 },
                }));
            }
            finally { Directory.Delete(folder, true); }
        }

        /// <summary>
        /// Expects a type 1 link whose modchan.inp line holds only the first seven numbers to load
        /// with its type and coordinates.
        /// </summary>
        [Test]
        public void AChannelLinkLineWithoutLengthAndPorosityIsRead()
        {
            // As ChannelModifiersOfBothTypesAreSavedAndComeBackAll, with the type-1 link's line cut to
            // its seven integers, as modchan.inp files of earlier versions hold it.
            int n = 6, m = 4;
            var x = new double[n, m]; var y = new double[n, m]; var z = new double[n, m]; var code = new byte[n, m];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < m; j++) { x[i, j] = 1000 + 100 * i; y[i, j] = 2000 + 100 * j; z[i, j] = -5; code[i, j] = 5; }
            var grid = new Grid(n + 4, m + 4, null);
            grid.SetGridNodes(x, y, z, code);
            grid.CheckCellMap();
            grid.CheckNeighbourConnections();
            var model = new Model(DateTime.Today) { Grid = grid };
            model.Grid.Model = model;
            model.Grid.IsReady = true;
            model.WindModule.InitWindSheltering();
            model.Parameters.AddParameters();
            model.Grid.ControlData.UseChannels = 1;
            model.ModChan.SegChan.Add(new ChannelModifier { MDCHTYP = 1, IMDCHH = 3, JMDCHH = 3, IMDCHU = 5, JMDCHU = 3, CHANLEN = 200 });
            model.ModChan.CM_nLinks = 1;

            string folder = Path.Combine(Path.GetTempPath(), "efdc-modchan-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                model.WorkPath = folder;
                model.SaveASCII(folder, null, null);
                // The link line is the last line of the saved modchan.inp.
                string file = Path.Combine(folder, "modchan.inp");
                var lines = File.ReadAllLines(file);
                // Splitting on spaces with empty entries dropped and joining the first seven
                // tokens removes the trailing length and porosity fields.
                lines[lines.Length - 1] = string.Join(" ", lines[lines.Length - 1].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries), 0, 7);
                File.WriteAllLines(file, lines);

                var loaded = new Model(DateTime.Today) { WorkPath = folder };
                loaded.SetEFDC_Type();
                loaded.LoadASCII(folder, null, null, true);
                // CHANLEN is left out of the comparison because the cut line no longer has a
                // length.
                var links = loaded.ModChan.SegChan.ConvertAll(c => new[] { c.MDCHTYP, c.IMDCHH, c.JMDCHH, c.IMDCHU, c.JMDCHU, c.IMDCHV, c.JMDCHV });
                Assert.That(links, Is.EqualTo(new[] { new[] { 1, 3, 3, 5, 3, 0, 0 } }));
            }
            finally { Directory.Delete(folder, true); }
        }

        /// <summary>
        /// Expects a link added to a model that was saved without links to be written and read
        /// back.
        /// </summary>
        [Test]
        public void AChannelModifierAddedToAModelWithoutModchanIsSaved()
        {
            // 5 x 3 quad cells of 100 m (I = 3..7, J = 3..5), subgrid channels on (ISCHAN 1), no links.
            int n = 6, m = 4;
            var x = new double[n, m]; var y = new double[n, m]; var z = new double[n, m]; var code = new byte[n, m];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < m; j++) { x[i, j] = 1000 + 100 * i; y[i, j] = 2000 + 100 * j; z[i, j] = -5; code[i, j] = 5; }
            var grid = new Grid(n + 4, m + 4, null);
            grid.SetGridNodes(x, y, z, code);
            grid.CheckCellMap();
            grid.CheckNeighbourConnections();
            var model = new Model(DateTime.Today) { Grid = grid };
            model.Grid.Model = model;
            model.Grid.IsReady = true;
            model.WindModule.InitWindSheltering();
            model.Parameters.AddParameters();
            model.Grid.ControlData.UseChannels = 1;

            string folder = Path.Combine(Path.GetTempPath(), "efdc-modchan-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Model Open()
            {
                var loaded = new Model(DateTime.Today) { WorkPath = folder };
                loaded.SetEFDC_Type();
                loaded.LoadASCII(folder, null, null, true);
                return loaded;
            }
            try
            {
                model.WorkPath = folder;
                model.SaveASCII(folder, null, null);
                // With channels on but no links, the save writes no modchan.inp.
                Assert.That(File.Exists(Path.Combine(folder, "modchan.inp")), Is.False);
                // Opened without modchan.inp, a link (4,3) -> V (4,5) of 200 m added, saved and opened again.
                var opened = Open();
                // The opened model had no modchan.inp to read; the link goes straight into its
                // empty list and CM_nLinks is not touched.
                opened.ModChan.SegChan.Add(new ChannelModifier { MDCHTYP = 2, IMDCHH = 4, JMDCHH = 3, IMDCHV = 4, JMDCHV = 5, CHANLEN = 200 });
                opened.SaveASCII(folder, null, null);

                var links = Open().ModChan.SegChan.ConvertAll(c => new[] { c.MDCHTYP, c.IMDCHH, c.JMDCHH, c.IMDCHU, c.JMDCHU, c.IMDCHV, c.JMDCHV, (int)c.CHANLEN });
                Assert.That(links, Is.EqualTo(new[] { new[] { 2, 4, 3, 0, 0, 4, 5, 200 } }));
            }
            finally { Directory.Delete(folder, true); }
        }

        /// <summary>
        /// Expects cyclones.jnp to be written to the folder passed to SaveASCII, not to WorkPath.
        /// </summary>
        [Test]
        public void SaveAsWritesTheCycloneTracksIntoTheNewFolder()
        {
            // 3 x 2 quad cells of 100 m with one cyclone track, loaded from one folder and saved to
            // another, as frmMain's Save As does (WorkPath moves only after SaveASCII).
            int n = 4, m = 3;
            var x = new double[n, m]; var y = new double[n, m]; var z = new double[n, m]; var code = new byte[n, m];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < m; j++) { x[i, j] = 1000 + 100 * i; y[i, j] = 2000 + 100 * j; z[i, j] = -5; code[i, j] = 5; }
            var grid = new Grid(n + 4, m + 4, null);
            grid.SetGridNodes(x, y, z, code);
            grid.CheckCellMap();
            grid.CheckNeighbourConnections();
            var model = new Model(DateTime.Today) { Grid = grid };
            model.Grid.Model = model;
            model.Grid.IsReady = true;
            model.WindModule.InitWindSheltering();
            model.Parameters.AddParameters();
            model.Cyclone.Tracks.Add(new CycloneTrack { ID = "T1", Name = "T1" });

            string root = Path.Combine(Path.GetTempPath(), "efdc-cyclone-" + Guid.NewGuid().ToString("N"));
            string oldFolder = Path.Combine(root, "run1"), newFolder = Path.Combine(root, "run2");
            Directory.CreateDirectory(oldFolder);
            Directory.CreateDirectory(newFolder);
            try
            {
                // WorkPath still names the old folder while the save targets the new one, the
                // state Save As is in before WorkPath moves.
                model.WorkPath = oldFolder;
                model.SaveASCII(newFolder, null, null);
                Assert.That(File.Exists(Path.Combine(newFolder, "cyclones.jnp")), Is.True);
                // The old folder must stay without the file, so a write into WorkPath would fail
                // the test.
                Assert.That(File.Exists(Path.Combine(oldFolder, "cyclones.jnp")), Is.False);
            }
            finally { Directory.Delete(root, true); }
        }
    }
}
