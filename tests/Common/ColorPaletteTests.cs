/*
 * Round-trips a colour palette through a temporary .pal file. A fresh ColorPalettes is cut down to
 * two ramps, and its first ramp is renamed and given three stops. It is then saved and read into a
 * second ColorPalettes whose default ramps were cleared first. SetUp gives each test its own
 * random path and TearDown deletes it, so tests never share a file.
 */
using System.Drawing;
using System.IO;
using EVRALIX.Common.Graphics;
using NUnit.Framework;

namespace EVRALIX.Tests.Common
{
    // Tools > Color Ramp Editor (frmColorEdit) saves the palette it edited with
    // ColorPalettes.SaveToFile and its Load reads a .pal file back with LoadFromFile.
    [TestFixture]
    public class ColorPaletteTests
    {
        string m_path;

        [SetUp]
        public void SetUp() => m_path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".pal");

        [TearDown]
        public void TearDown() { if (File.Exists(m_path)) File.Delete(m_path); }

        [Test]
        public void EditedRampSavedToAPaletteFileIsReadBack()
        {
            var palette = new ColorPalettes();
            // Keeps only the first two default ramps, so the count of 2 asserted after loading has
            // to come from the file.
            palette.ColorRamps.RemoveRange(2, palette.ColorRamps.Count - 2);
            ColorRamp ramp = palette.ColorRamps[0];
            ramp.Name = "Estuary";
            ramp.SetColors(new[] { Color.Navy, Color.White, Color.DarkRed }, new[] { 0f, 0.25f, 1f });
            palette.SaveToFile(m_path);

            var loaded = new ColorPalettes();
            // Cleared so that the ramps counted afterwards are only those LoadFromFile added.
            loaded.ColorRamps.Clear();
            loaded.LoadFromFile(m_path);

            Assert.That(loaded.ColorRamps.Count, Is.EqualTo(2));
            ColorRamp back = loaded.FindByName("Estuary");
            Assert.That(back, Is.Not.Null);
            Assert.That(back.ColorBlend.Positions, Is.EqualTo(new[] { 0f, 0.25f, 1f }));
            // Masking with 0xFFFFFF compares only the red, green and blue bytes, so a different
            // alpha after loading does not fail the test.
            Assert.That(back.ColorBlend.Colors[1].ToArgb() & 0xFFFFFF, Is.EqualTo(Color.White.ToArgb() & 0xFFFFFF));
            Assert.That(back.ColorBlend.Colors[2].ToArgb() & 0xFFFFFF, Is.EqualTo(Color.DarkRed.ToArgb() & 0xFFFFFF));
        }
    }
}
