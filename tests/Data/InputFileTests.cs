/*
 * Sets a few values across an InputData, including a tracer, a sand class and an open boundary
 * group. It writes them with InputFileHandler.Write to a fresh temporary folder, reads them back
 * with a new handler and compares. A second test parses a boundary group from JSON text in which
 * the toxic series is keyed chemfate. The folder is deleted with its contents in finally.
 */
using System;
using System.IO;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Extensions;
using EVRALIX.Data;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;
using EVRALIX.Data.InputDataModels.Tracers;
using NUnit.Framework;

namespace EVRALIX.Tests.Data
{
    // The model's input data is saved as efdcplus.jnp by InputFileHandler.Write and loaded by
    // InputFileHandler.Read, through the models' own converters.
    [TestFixture]
    public class InputFileTests
    {
        [Test]
        public void InputDataIsSavedAndLoadedBack()
        {
            var dir = Path.Combine(Path.GetTempPath(), "evralix-data-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                var data = new InputData();
                data.Hydrodynamics.SolutionMethod.TimeStep = 3;
                data.GridSettings.GridVertical.NumberOfLayers = 2;
                // Two layer thicknesses to match the two layers set above.
                data.GridSettings.GridVertical.GlobalDzc = new[] { 0.25f, 0.75f };
                // CreateClass takes a name and an id; the id is how GetById finds the class after
                // reading.
                var tracer = data.Constituents.Tracer.Classes.CreateClass("age", "7");
                tracer.Type = DyeType.AgeOfWater;
                var sand = data.Constituents.Sediments.SedOrg.NonCohesives.Classes.CreateClass("sand", "9");
                sand.EffectiveDiameter = 250;   // micrometers in the model, meters in the file
                var ocean = new OpenBoundaryGroup { Name = "ocean", Face = FaceType.North };
                ocean.SeriesIndices[SeriesKey.Toxic] = 3;
                data.boundary_conditions.openbc.Groups.Add(ocean);

                InputFileHandler.Write(data, dir);
                var handler = new InputFileHandler(dir, false);
                var read = handler.Read();

                // If Read gives null, the assertion message shows handler.ReadError.
                Assert.That(read, Is.Not.Null, handler.ReadError?.ToString());
                // 250 micrometres is 0.00025 m, which the file text must hold, while the class
                // read back must show 250 again.
                StringAssert.Contains("\"effective_diameter\": 0.00025", File.ReadAllText(Path.Combine(dir, "efdcplus.jnp")));
                Assert.That(read.Constituents.Sediments.SedOrg.NonCohesives.Classes.GetById("9").EffectiveDiameter, Is.EqualTo(250));
                Assert.That(read.Hydrodynamics.SolutionMethod.TimeStep, Is.EqualTo(3));
                Assert.That(read.GridSettings.GridVertical.GlobalDzc, Is.EqualTo(new[] { 0.25f, 0.75f }));
                TracerClass age = read.Constituents.Tracer.Classes.GetById("7");
                Assert.That(age.Name, Is.EqualTo("age"));
                Assert.That(age.Type, Is.EqualTo(DyeType.AgeOfWater));
                // The unit is compared by abbreviation with the tracer that was written.
                Assert.That(age.Unit.Abbr, Is.EqualTo(tracer.Unit.Abbr));
                var group = read.boundary_conditions.openbc.Groups[0];
                Assert.That(group.Face, Is.EqualTo(FaceType.North));
                Assert.That(group.SeriesIndices[SeriesKey.Toxic], Is.EqualTo(3));
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Test]
        public void OlderFilesNamingTheToxicSeriesChemfateAreRead()
        {
            var group = "{ \"name\": \"river\", \"series_ids\": { \"salinity\": 1, \"chemfate\": 2 } }"
                .FromJson<OpenBoundaryGroup>();

            Assert.That(group.SeriesIndices[SeriesKey.Salinity], Is.EqualTo(1));
            Assert.That(group.SeriesIndices[SeriesKey.Toxic], Is.EqualTo(2));
            // A series absent from the JSON reads back as 0.
            Assert.That(group.SeriesIndices[SeriesKey.Temperature], Is.EqualTo(0));
        }
    }
}
