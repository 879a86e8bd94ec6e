/*
 * Converts every model grid cell centre to longitude and latitude, then opens the online-data
 * dialog with those coordinates and the caller's result array and returns whether the user
 * confirmed it. When the model has a UTM zone, each centre goes through a UTM-to-geographic
 * conversion; when the zone is 0, the grid coordinates are passed on as they stand. The dialog
 * also receives a callback that builds a per-cell active mask from an optional overlay layer:
 * every cell is active with no overlay, otherwise only cells inside its polylines.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Imaging;
using EVRALIX;
using EVRALIX.EFDC;
using EVRALIX.EE;
using EVRALIX.Common;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.Numerical;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX
{
    public class GetOnlineData
    {

        /// <summary>
        /// Returns true only when the dialog closes with OK. The results array is handed by
        /// reference to the dialog's constructor.
        /// </summary>
        public static bool DownloadData(Form parent, Model model, ref float[][] results, string fileName, 
            TimeOption timeOpt, DateTime timeBegin, DateTime timeEnd, OverlayLayer layer = null)
        {
            Grid grid = model.Grid;
            int LC = grid.LC;
            
            Projection proj = new Projection();
            proj.Zone = model.UTMZ;

            double xx, yy;
            float[] lon = new float[LC];
            float[] lat = new float[LC];
            for(int i=0; i<LC; i++)
            {
                Cell c = grid.Cells[i];
                xx = c.Xc; yy = c.Yc;
                // With zone 0 the raw Xc/Yc values copied into xx/yy above become lon/lat
                // unchanged.
                if (proj.Zone != 0)
                {
                    proj.UTM_2_Geo(c.Xc, c.Yc, ref xx, ref yy);
                }
                lon[i] = (float)xx;
                lat[i] = (float)yy;
            }

            // The polygon test uses the cells' own Xc/Yc, not the converted lon/lat, so overlay
            // polylines must share the grid's coordinates. Objects that are not Polyline3D are
            // ignored.
            Func<OverlayLayer, bool[]> CheckActive = (overlay) => {
                bool[] active = new bool[LC];
                System.Array.Clear(active, 0, LC);

                if(overlay != null)
                {
                    foreach(object obj in overlay.Objects)
                    {
                        if(obj is Polyline3D)
                        {
                            var poly = obj as Polyline3D;
                            for(int i=0; i<LC; i++)
                            {
                                // The !active[i] check skips the crossings test for a cell an
                                // earlier polygon already marked, so overlapping polygons mark it
                                // once.
                                if (!active[i] && PointInPolygon.CrossingsTest(new Point3D(grid.Cells[i].Xc, grid.Cells[i].Yc), poly.Points))
                                {
                                    active[i] = true;
                                }
                            }
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < LC; i++) { active[i] = true; }
                }

                return active;
            };

            var frm = new frmOnlineData(fileName, lon, lat, ref results, timeOpt, timeBegin, timeEnd, CheckActive);
            EVRALIX.Common.Utilities.SetControlCenter(parent, frm);

            if (frm.ShowDialog(parent) == DialogResult.OK)
            {
                return true;
            }
            return false;
        }
        //-------------------------------------------------------------------


    }
}
