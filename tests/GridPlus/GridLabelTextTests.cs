/*
 * Renders a label in a real OpenGL context on a shown 400 x 300 form. It then reads back a 60 x 30
 * pixel block around where the label was placed and counts the dark pixels. The viewer's view is
 * set to the control's size so that ScreenToWorld and the drawn text agree. The label is written
 * into the text image, that image is drawn, and GL.Finish runs before the framebuffer is read.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.ViewLayers;
using NUnit.Framework;
using OpenTK.Graphics.OpenGL;
using Form = System.Windows.Forms.Form;
using GLControl = OpenTK.WinForms.GLControl;

namespace EVRALIX.Tests.GridPlus
{
    // Grid+'s grid labels (Grid > Show Labels > Cell I,J Indices) are TextLabels its viewer writes
    // (Viewer.WriteLabel) into its text image, which DrawText2DH lays over the grid at the end of a paint.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class GridLabelTextTests
    {
        [Test]
        public void ALabelRightOfTheFirstTextTileShowsItsText()
        {
            using (var form = new Form { ClientSize = new Size(400, 300) })
            using (var gl = new GLControl { Dock = System.Windows.Forms.DockStyle.Fill })
            {
                form.Controls.Add(gl);
                form.Show();
                // The control's context must be current before any GL call or viewer drawing.
                gl.MakeCurrent();
                var viewer = new Viewer();
                viewer.SetView(new Rectangle(0, 0, 400, 300));
                GL.ClearColor(Color.White);
                GL.Clear(ClearBufferMask.ColorBufferBit);

                // At 320,150 on screen: past the text image's first 256-pixel tile.
                Point3D at = viewer.ScreenToWorld(new PointF(320, 150), null, 0f);
                // Five I's with the symbol hidden, so only text pixels can turn dark.
                var label = new TextLabel(at.X, at.Y, 0, "IIIII") { ShowSymbol = false };
                label.Style.Font = new Font("DejaVu Sans", 20, FontStyle.Bold);
                label.Style.Brush = Brushes.Black;
                label.Style.Align = (int)TextAlign.MiddleCenter;
                viewer.WriteLabel(label, null);
                viewer.DrawText2DH(null);
                GL.Finish();

                // RGBA bytes, 4 per pixel. The buffer is pinned so ReadPixels can write into it,
                // and it is freed even if the read throws.
                var px = new byte[60 * 30 * 4];
                var pin = GCHandle.Alloc(px, GCHandleType.Pinned);
                // The block spans x 290..350 and y 135..165, centred on (320, 150). In a
                // 300-pixel-high view, y = 150 is the middle whether y runs up or down.
                try { GL.ReadPixels(290, 135, 60, 30, PixelFormat.Rgba, PixelType.UnsignedByte, pin.AddrOfPinnedObject()); }
                finally { pin.Free(); }
                int dark = 0;
                // A pixel counts as dark when red, green and blue are all below 100. On the white
                // background, more than 50 such pixels means text was drawn there.
                for (int i = 0; i < px.Length; i += 4)
                    if (px[i] < 100 && px[i + 1] < 100 && px[i + 2] < 100) dark++;
                Assert.That(dark, Is.GreaterThan(50), "dark text pixels around the label");
            }
        }
    }
}
