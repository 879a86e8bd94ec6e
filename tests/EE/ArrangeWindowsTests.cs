using System.Drawing;
using System.Windows.Forms;
using EVRALIX.EE;
using NUnit.Framework;

namespace EVRALIX.Tests.EE
{
    // Windows > Arrange Windows (frmWinMan) lists every child window as a WindowItem with a thumbnail
    // of the window (WinCapture.PrintWindow); here a window whose right half is a red panel.
    [TestFixture, Apartment(System.Threading.ApartmentState.STA)]
    public class ArrangeWindowsTests
    {
        [Test]
        public void AWindowsThumbnailShowsItsControls()
        {
            using (var f = new Form { Width = 400, Height = 300, BackColor = Color.White })
            {
                f.Controls.Add(new Panel { Dock = DockStyle.Right, Width = 200, BackColor = Color.Red });
                f.Show();
                Application.DoEvents();

                var item = new WindowItem(f, 160);

                Assert.That(item.Image.Size, Is.EqualTo(new Size(144, 108)));
                Assert.That(item.Image.GetPixel(120, 60).ToArgb(), Is.EqualTo(Color.Red.ToArgb()));
                Assert.That(item.Image.GetPixel(20, 60).ToArgb(), Is.EqualTo(Color.White.ToArgb()));
            }
        }
    }
}
