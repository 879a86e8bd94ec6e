/*
 * Holds the per-cell data of a vertical profile chart. Each CellProfile carries its grid cell, one
 * RectangleD box per layer in chart coordinates and the per-layer velocity rows that
 * VelocityProfile.BuildVector fills. Draw outlines the selected layer's box.
 */
using System;
using EVRALIX.EFDC;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
namespace EVRALIX
{
    /// <summary>
    /// Double-precision rectangle in chart units; VelocityProfile.Draw anchors an arrow at its
    /// centre, Left + Width/2, Top + Height/2.
    /// </summary>
    public class RectangleD
    {
        public double Top { get; set; }
        public double Left { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }

        public RectangleD() { }

        public RectangleD(double left, double top, double width, double height)
        {
            Top = top;
            Left = left;
            Width = width;
            Height = height;
        }
    }

    [Serializable()]
    public class CellProfile
    {
        public double RM = 0;
        public int L = 0;
        public int i = 0;
        public int j = 0;
        public double x = 0;
        public double y = 0;
        public Cell cell = null;
        public float Elev = 0;
        public float Depth = 0.0f;
        public float[] LayThick = null;
        public int TopLayer = 1;
        /// <summary>
        /// VelocityProfile.Draw reads box j as layer KL−1+j of the cell, so box 0 is the bottom
        /// active layer.
        /// </summary>
        public List<RectangleD> Boxs = null;
        public float[] data = null;
        /// <summary>
        /// One row per layer from the bottom active layer, holding magnitude, in-plane component,
        /// vertical component and direction in degrees.
        /// </summary>
        public double[][] Veldata = null;
        public bool visible = true;
        public bool selected = false;

        public CellProfile() : base()
        {
            Boxs = new List<RectangleD>();
            visible = true;
        }

        /// <summary>
        /// The box list is new but holds the same RectangleD objects, and data and Veldata are
        /// shared arrays, so edits show in both profiles. Depth and Elev come from the cell rather
        /// than from cprf, and selected starts false.
        /// </summary>
        public CellProfile(CellProfile cprf) : base()
        {
            this.L = cprf.L;
            this.i = cprf.i;
            this.j = cprf.j;
            this.x = cprf.x;
            this.y = cprf.y;
            this.TopLayer = cprf.TopLayer;
            this.RM = cprf.RM;
            this.cell = cprf.cell;
            if (cell != null)
            {
                Depth = cprf.cell.Depth;
                Elev = cprf.cell.BELV;
            }
            this.Boxs = new List<RectangleD>();
            foreach (var box in cprf.Boxs)
            {
                Boxs.Add(box);
            }
            this.data = cprf.data;
            this.Veldata = cprf.Veldata;
            this.visible = cprf.visible;
        }

        /// <summary>
        /// Outlines, with a 2-pixel black pen, only the box whose index equals m_layerSected, and
        /// only while this profile is selected.
        /// </summary>
        public void Draw(Graphics g, RectangleF r, int m_layerSected, ChartProfile parent)
        {
            RectangleF rec;
            for (int j = Boxs.Count - 1; j >= 0; j--)
            {
                rec = parent.Tranform(Boxs[j]);
                if (selected && m_layerSected == j)
                {
                    g.DrawRectangle(new Pen(Color.Black, 2.0F), rec.X, rec.Y, rec.Width, rec.Height);
                }
            }
        }

    }
}
