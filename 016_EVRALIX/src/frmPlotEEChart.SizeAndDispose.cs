/*
 * Sizes the form around a chart, reports the chart's on-screen corners for export capture, and
 * releases designer components when disposed.
 */
#nullable disable

using System;
using System.Drawing;
using System.Windows.Forms;

namespace EVRALIX
{
    public partial class frmPlotEEChart : Form
    {
        public void UpdateSize(EVRALIX.EE.EFDCChart chart = null)
        {
            try
            {
                if (chart == null)
                    chart = EEChart1;

                // Frame thickness is the outer size minus the client size; for example, an outer
                // width of 816 with a client width of 800 adds 16.
                int widthPad = Width - ClientRectangle.Width; int heightPad = Height - ClientRectangle.Height;

                // The menu strip's height and margins are added only when the form has no parent.
                if (Parent == null)
                    heightPad += menuStrip1.Height + menuStrip1.Margin.Top + menuStrip1.Margin.Bottom;
                heightPad += toolStripContainer1.Height + statusStrip1.Height;

                base.Size = new Size(chart.cWidth + widthPad, chart.cHeight + heightPad);
            }
            catch (Exception ex)
            {
                // Failures are only logged, so the form keeps its previous size.
                Console.WriteLine("Error: " + ex.Message);
            }
        }

        public Tuple<Point, Point> GetExportPoints()
        {
            Point topLeft = EVRALIX.Common.SystemHelpers.WinCapture.PointToCurrentScreen(EEChart1, Point.Empty);
            Point bottomRight = new Point(topLeft.X + EEChart1.Width, topLeft.Y + EEChart1.Height);
            return Tuple.Create<Point, Point>(topLeft, bottomRight);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
