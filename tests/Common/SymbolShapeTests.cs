/*
 * Draws the Structure symbol in green at the centre of a white 20 x 20 bitmap and checks that some
 * pixels came out dark.
 */
using System.Drawing;
using EVRALIX.Common.Geometry;
using NUnit.Framework;

namespace EVRALIX.Tests.Common
{
    // Map legends (EE_Legend) draw a layer's symbol with SymbolObject.DrawGDI; hydraulic
    // structures are marked with the Structure symbol.
    [TestFixture]
    public class SymbolShapeTests
    {
        [Test]
        public void StructureSymbolDrawnInALegendLeavesItsOutline()
        {
            var symbol = new SymbolObject(SymbolStyle.Structure, Color.Green);
            int dark = 0;
            using (var bmp = new Bitmap(20, 20))
            {
                using (var g = Graphics.FromImage(bmp))
                {
                    g.Clear(Color.White);
                    symbol.DrawGDI(g, 10, 10);
                }
                // Color.Green is (0, 128, 0), whose GDI brightness is 64/255, about 0.25, so a
                // green pixel counts as dark while white scores 1.
                for (int x = 0; x < bmp.Width; x++)
                    for (int y = 0; y < bmp.Height; y++)
                        if (bmp.GetPixel(x, y).GetBrightness() < 0.5f) dark++;
            }
            Assert.That(dark, Is.GreaterThan(0));
        }
    }
}
