/*
 * Tests the paths that bring ship tracks into a model: the track import dialog,
 * PropWashModule.ImportCSV, and PropWashModule.ReadFromFiles loading saved JSON. The tests write
 * their input to a temporary file or folder with a GUID in its name and delete it in a finally
 * block. The dialog tests set its private file name and then call its private methods through
 * reflection, in the order the dialog runs them itself. Each test then checks the ships, points,
 * times and speeds the model holds.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using EVRALIX.EE;
using EVRALIX.EFDC;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    [TestFixture]
    public class ShipTrackImportTests
    {
        // Import Ship Tracks: the columns are guessed from the file's header (MMSI, NAME, TIME,
        // X/Y in model metres, a speed in knots), each MMSI becomes a ship with one track, and a
        // track's points are put in time order, timed in days from the model's base date.
        [Test]
        public void TracksAreGroupedByMmsiAndTimedFromTheBaseDate()
        {
            // The GUID keeps runs from sharing or overwriting a file.
            string file = Path.Combine(Path.GetTempPath(), "ee-views-tracks-" + Guid.NewGuid().ToString("N") + ".csv");
            // Alpha's rows are out of time order (12:00 before 06:00), which tests the sorting.
            // Beta's row sits between them to test grouping.
            File.WriteAllLines(file, new[]
            {
                "MMSI,NAME,TIME,X,Y,SPEED KNOTS",
                "111,Alpha,2024-01-01 12:00,100,200,10",
                "222,Beta,2024-01-01 06:00,300,400,5",
                "111,Alpha,2024-01-01 06:00,50,60,8",
            });
            try
            {
                var model = new Model(DateTime.Today);
                // Times become days after this date: 06:00 is 0.25 and 12:00 is 0.5.
                model.JsonInputData.RunControl.Timing.BaseDate = new DateTime(2024, 1, 1);

                using (var frm = new frmImportPropWashTracks(model))
                {
                    const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;
                    // What Browse does after the file is chosen.
                    typeof(frmImportPropWashTracks).GetField("m_fileName", Private).SetValue(frm, file);
                    typeof(frmImportPropWashTracks).GetMethod("Preview", Private).Invoke(frm, null);
                    typeof(frmImportPropWashTracks).GetMethod("ShowValues", Private).Invoke(frm, null);
                    // OK performs the import into the model. TracksImported records that it ran.
                    typeof(frmImportPropWashTracks).GetMethod("btnOK_Click", Private).Invoke(frm, new object[] { frm, EventArgs.Empty });

                    Assert.That(frm.TracksImported, Is.True);
                }

                var ships = model.PropWash.Ships;
                // MMSI 111 comes before 222, which is both the order of first appearance and
                // numeric order.
                Assert.That(ships.Select(s => s.ShipInfoData.mmsi), Is.EqualTo(new long[] { 111, 222 }));
                Assert.That(ships[0].ShipInfoData.name, Is.EqualTo("Alpha"));
                var alpha = ships[0].Tracks.Single().track;
                // The 06:00 row, which is last in the file, comes first after sorting.
                Assert.That(alpha.Select(p => p.t), Is.EqualTo(new[] { 0.25, 0.5 }).Within(1e-9));
                // x and y move with their rows: the 06:00 row's 50 and 60 come first.
                Assert.That(alpha.Select(p => p.x), Is.EqualTo(new[] { 50.0, 100.0 }));
                Assert.That(alpha.Select(p => p.y), Is.EqualTo(new[] { 60.0, 200.0 }));
                // A KNOTS header gives a factor of 0.5144445 metres per second per knot. Eight
                // knots is about 4.1156 m/s.
                Assert.That(alpha[0].s, Is.EqualTo(8 * 0.5144445f).Within(1e-5));
            }
            finally
            {
                File.Delete(file);
            }
        }

        // A speed conversion box left empty keeps the factor taken from the header (knots).
        [Test]
        public void AnEmptySpeedFactorBoxKeepsTheHeadersFactor()
        {
            // Uses a single row, so Single() below can pick out the one point.
            string file = Path.Combine(Path.GetTempPath(), "ee-views-tracks-" + Guid.NewGuid().ToString("N") + ".csv");
            File.WriteAllLines(file, new[]
            {
                "MMSI,NAME,TIME,X,Y,SPEED KNOTS",
                "111,Alpha,2024-01-01 06:00,50,60,8",
            });
            try
            {
                var model = new Model(DateTime.Today);
                model.JsonInputData.RunControl.Timing.BaseDate = new DateTime(2024, 1, 1);

                using (var frm = new frmImportPropWashTracks(model))
                {
                    const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;
                    typeof(frmImportPropWashTracks).GetField("m_fileName", Private).SetValue(frm, file);
                    typeof(frmImportPropWashTracks).GetMethod("Preview", Private).Invoke(frm, null);
                    typeof(frmImportPropWashTracks).GetMethod("ShowValues", Private).Invoke(frm, null);
                    // The box is emptied after ShowValues and before OK. An empty box must not
                    // become a factor of 0, and the expected speed is still 8 × 0.5144445.
                    frm.Controls.Find("txtSpeedCnv", true)[0].Text = "";
                    typeof(frmImportPropWashTracks).GetMethod("btnOK_Click", Private).Invoke(frm, new object[] { frm, EventArgs.Empty });
                }

                var point = model.PropWash.Ships.Single().Tracks.Single().track.Single();
                Assert.That(point.s, Is.EqualTo(8 * 0.5144445f).Within(1e-5));
            }
            finally
            {
                File.Delete(file);
            }
        }

        // The ship track CSV import (ShipTrackCsvFile, as the track layer's CSV import runs it): a
        // vessel's rows all land in its one track.
        [Test]
        public void CsvRowsOfOneVesselAllLandInItsTrack()
        {
            string file = Path.Combine(Path.GetTempPath(), "ee-views-tracks-" + Guid.NewGuid().ToString("N") + ".csv");
            // The header has LAT, LON, SPEED and TIME but no NAME or X/Y. All three rows share
            // MMSI 111.
            File.WriteAllLines(file, new[]
            {
                "MMSI,LAT,LON,SPEED,TIME",
                "111,47.5,-122.3,4.5,2024-01-01 06:00",
                "111,47.6,-122.4,5.5,2024-01-01 07:00",
                "111,47.7,-122.5,6.5,2024-01-01 08:00",
            });
            try
            {
                var model = new Model(DateTime.Today);
                var module = new PropWashModule(model);
                // Runs the module's CSV import directly, without any dialog.
                module.ImportCSV(file);

                // Single() fails unless exactly one ship with exactly one track results. This
                // shows the three rows were not split.
                var track = module.Ships.Single().Tracks.Single().track;
                Assert.That(track.Select(p => p.Lat), Is.EqualTo(new[] { 47.5, 47.6, 47.7 }).Within(1e-4));
                // A plain SPEED header keeps the values as written, with no knot conversion.
                Assert.That(track.Select(p => p.s), Is.EqualTo(new[] { 4.5, 5.5, 6.5 }).Within(1e-4));
            }
            finally
            {
                File.Delete(file);
            }
        }

        // A model with a UTM zone whose propwash track file holds geographic degrees and no
        // speeds: loading it (ReadFromFiles) derives each speed from the projected positions.
        [Test]
        public void SpeedsOfADegreeTrackAreDerivedInMetresOnLoad()
        {
            string dir = Path.Combine(Path.GetTempPath(), "ee-propwash-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                var model = new Model(DateTime.Today);
                // A UTM zone is set so that degree positions can be projected to metres.
                model.UTMZ = 38;
                var ship = new ShipInfo(model);
                ship.ShipInfoData.mmsi = 111;
                // The ship file holds the ship under all_ships. Its MMSI, 111, ties it to the
                // track saved below.
                File.WriteAllText(Path.Combine(dir, "propwash_ships.jnp"),
                    "{\"all_ships\":" + Newtonsoft.Json.JsonConvert.SerializeObject(new[] { ship }) + "}");
                // Three fixes 10 s apart, 0.001 degree (about 80 to 110 m) from one to the next.
                var track = new EVRALIX.Data.InputDataModels.Propwash.ShipTrack();
                for (int i = 0; i < 3; i++)
                    track.track.Add(new EVRALIX.Data.InputDataModels.Propwash.ShipTrackPoint { t = 1 + i * 10 / 86400.0, x = 45 + 0.001 * i, y = 45 });
                var trackFile = new EVRALIX.Data.InputDataModels.Propwash.ShipTrackFile();
                trackFile.all_ship_tracks.Add(new EVRALIX.Data.InputDataModels.Propwash.ShipTrackData { mmsi = 111, ship_tracks = { track } });
                File.WriteAllText(Path.Combine(dir, "propwash_tracks.jnp"), Newtonsoft.Json.JsonConvert.SerializeObject(trackFile));

                // Loads both JSON files from the folder into model.PropWash.
                model.PropWash.ReadFromFiles(dir);

                var points = model.PropWash.Ships.Single().Tracks.Single().track;
                // At latitude 45, 0.001° of longitude is about 79 m, so about 7.9 m/s over 10 s.
                // Speeds taken from raw degrees would be near 0.0001, far below the range.
                Assert.That(points[1].s, Is.InRange(7f, 12f));
            }
            finally
            {
                // The recursive delete removes the folder together with both files written into
                // it.
                Directory.Delete(dir, true);
            }
        }
    }
}
