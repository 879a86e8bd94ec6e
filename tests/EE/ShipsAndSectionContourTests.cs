using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels.Propwash;
using EVRALIX.EE;
using EVRALIX.EFDC;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    // The 2DV view's contour of a section (Layer Properties > Contour Settings / Export), and ships:
    // Update All Ships with the ship database out of reach, and a ship track's Ship Properties.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class ShipsAndSectionContourTests
    {
        class Recorder : IDialogService
        {
            public readonly List<string> Shown = new List<string>();
            public MsgResult Show(string text, string caption, MsgButtons buttons, MsgIcon icon, object owner = null) { Shown.Add(text); return MsgResult.Ok; }
        }

        const BindingFlags Any = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

        static ShipInfo Ship(Model model)
        {
            var ship = new ShipInfo(model);
            ship.ShipInfoData.name = "BRAVO";
            ship.ShipInfoData.mmsi = 222222222;
            ship.ShipInfoData.length = 30;
            var track = new ShipTrack();
            track.track.Add(new ShipTrackPoint { t = 0, x = 1450, y = 2150 });
            track.track.Add(new ShipTrackPoint { t = 0.0139, x = 1350, y = 2150 });
            ship.Tracks.Add(track);
            return ship;
        }

        // Two columns of three boxes (0.192 … 0.567): the contour's data range is theirs and the
        // export holds contour lines; a section of one value has none, and its export says so.
        [Test]
        public void ASectionsContourSpansItsBoxesAndExportsItsLines()
        {
            Model model = ModuleSwitchTests.SmallModel();
            ChartProfile Section(float[][] values)
            {
                var profile = new ChartProfile(null, 0, model) { Type = ProfileType.BOXVALS };
                for (int c = 0; c < values.Length; c++)
                {
                    var column = new CellProfile { cell = model.Grid.Cells[c], data = values[c] };
                    for (int k = 0; k < values[c].Length; k++)
                        column.Boxs.Add(new RectangleD(100 * c, -5 + k, 100, 1));
                    profile.CellProfiles.Add(column);
                }
                profile.BuildContour(profile.Rect);
                return profile;
            }
            string file = Path.Combine(Path.GetTempPath(), "ee-2dv-" + Guid.NewGuid().ToString("N") + ".p2d");
            try
            {
                var contour = Section(new[] { new[] { 0.192f, 0.24f, 0.289f }, new[] { 0.368f, 0.468f, 0.567f } }).Contour;
                Assert.That((contour.Zmin, contour.Zmax), Is.EqualTo((0.192f, 0.567f)));
                Assert.That(contour.ExportContourLines(file, null), Is.True);
                Assert.That(File.ReadAllLines(file).Count(l => l.StartsWith("Contour line")), Is.GreaterThan(0));

                var flat = Section(new[] { new[] { 0.3f, 0.3f }, new[] { 0.3f, 0.3f } }).Contour;
                Assert.That(flat.ExportContourLines(file, null), Is.False);
            }
            finally { File.Delete(file); }
        }

        // Update All Ships from the ship database, which cannot be reached here: the user is told so.
        [Test]
        public void UpdateAllShipsSaysTheShipDatabaseCannotBeReached()
        {
            Model model = ModuleSwitchTests.SmallModel();
            model.PropWash = new PropWashModule(model);
            model.PropWash.Ships.Add(Ship(model));
            IDialogService saved = DialogService.Impl;
            var messages = new Recorder();
            DialogService.Impl = messages;
            try
            {
                using (var frm = new frmPropWash(model, null))
                    frm.GetType().GetMethod("btnDownload_Click", Any).Invoke(frm, new object[] { frm, EventArgs.Empty });
            }
            finally { DialogService.Impl = saved; }
            Assert.That(messages.Shown.Any(m => m.Contains("could not be reached")), Is.True);
        }

        // Assign on the ship list: the MMSI field set to a nine-digit number on the selected ship
        // keeps every digit.
        [Test]
        public void AssignSetsANineDigitMmsiExactly()
        {
            Model model = ModuleSwitchTests.SmallModel();
            model.PropWash = new PropWashModule(model);
            model.PropWash.Ships.Add(Ship(model));
            IDialogService saved = DialogService.Impl;
            DialogService.Impl = new Recorder();
            try
            {
                using (var frm = new frmPropWash(model, null))
                {
                    ((ComboBox)frm.GetType().GetField("cbxField", Any).GetValue(frm)).SelectedIndex = 0;
                    ((TextBox)frm.GetType().GetField("txtDefaultValue", Any).GetValue(frm)).Text = "123456789";
                    frm.GetType().GetMethod("btnAssign_Click", Any).Invoke(frm, new object[] { frm, EventArgs.Empty });
                    var ships = (List<ShipInfo>)frm.GetType().GetField("m_ships", Any).GetValue(frm);
                    Assert.That(ships[0].ShipInfoData.mmsi, Is.EqualTo(123456789L));
                }
            }
            finally { DialogService.Impl = saved; }
        }

        // Ship Properties of a ship with a 20-minute track: its name, MMSI, length and the track's end.
        [Test]
        public void ShipPropertiesShowTheShipsParticularsAndTrackTimes()
        {
            using (var frm = new frmShipTrack(Ship(ModuleSwitchTests.SmallModel())))
            {
                var grid = (DataGridView)typeof(frmFieldEditor).GetField("dgvFields", Any).GetValue(frm);
                var rows = grid.Rows.Cast<DataGridViewRow>().ToDictionary(r => (string)r.Cells[1].Value, r => (string)r.Cells[2].Value);
                Assert.That((rows["name"], rows["mmsi"], rows["length"], rows["TimeEnd"]), Is.EqualTo(("BRAVO", "222222222", "30", "0.0139")));
            }
        }
    }
}
