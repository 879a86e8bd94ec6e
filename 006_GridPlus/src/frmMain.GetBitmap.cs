using System.Drawing;

namespace GridPlus
{
    public partial class frmMain
    {
        /// <summary>
        /// Captures the GL view, as frmCellMap.GetBitmap does. With border set, the capture is
        /// drawn over a capture of the whole window, centred horizontally and placed three
        /// quarters of the way down the spare height.
        /// </summary>
        public virtual Bitmap GetBitmap(bool border = false)
        {
            Bitmap bm;
            Bitmap bm1 = new EVRALIX.Common.Graphics.ControlsCapture(this.glControl1).Capture();
            if (border)
            {
                bm = EVRALIX.Common.SystemHelpers.WinCapture.PrintWindow(Handle, 0, 0);
                using (Graphics g = Graphics.FromImage(bm))
                    g.DrawImage(bm1, new PointF((bm.Width - bm1.Width) / 2, (bm.Height - bm1.Height) * 3 / 4));
            }
            else
            {
                bm = bm1;
            }
            return bm;
        }
    }
}
