/*
 * Converts every grid cell centre from model to geographic coordinates and opens a modal
 * online-data dialog with those coordinates, the time window and the caller's results array,
 * passed by reference. The dialog also receives a callback that turns an optional overlay layer
 * into one flag per cell. The method returns true only when the dialog closes with OK.
 */
using System;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;
using MathNet.Numerics;

namespace EVRALIX
{
    public class GetOnlineData
    {
        public static bool DownloadData(Form parent, Model model, ref float[][] results, string fileName, TimeOption timeOpt, DateTime timeBegin, DateTime timeEnd, OverlayLayer layer = null)
        {
            Grid grid = model.Grid;
            int LC = grid.LC;

            double xLon = 0.0, yLat = 0.0;
            float[] xLons = new float[LC];
            float[] yLats = new float[LC];
            for (int i = 0; i < LC; i++)
            {
                Cell cell = grid.Cells[i];
                model.ModelToGeo(cell.Xc, cell.Yc, out xLon, out yLat);
                xLons[i] = (float)xLon;
                yLats[i] = (float)yLat;
            }

            // Marks a cell when its centre lies inside any Polyline3D of the overlay; other object
            // types are ignored, and cells already marked skip later tests. The test uses model
            // coordinates (Xc, Yc), not the converted lon/lat arrays. With a null overlay, every
            // cell is marked.
            Func<OverlayLayer, bool[]> func = (overlay) =>
            {
                bool[] flags = new bool[LC];
                Array.Clear(flags, 0, LC);

                if (overlay != null)
                {
                    foreach (object obj in overlay.Objects)
                        if (obj is Polyline3D)
                        {
                            Polyline3D pline = obj as Polyline3D;
                            for (int i = 0; i < LC; i++)
                                if (!flags[i])
                                    if (PointInPolygon.CrossingsTest(new Point3D(grid.Cells[i].Xc, grid.Cells[i].Yc, 0.0), pline.Points))
                                        flags[i] = true;
                        }
                }
                else
                {
                    for (int i = 0; i < LC; i++) flags[i] = true;
                }

                return flags;
            };

            frmOnlineData frm = new frmOnlineData(fileName, xLons, yLats, ref results, timeOpt, timeBegin, timeEnd, func);
            Utilities.SetControlCenter(parent, frm);

            if (frm.ShowDialog(parent) == DialogResult.OK)
            {
                return true;
            }

            return false;
        }
    }
}
