using EVRALIX.Common;
using EVRALIX.Common.FileFormats;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using Newtonsoft.Json;
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;
using ProjNet.CoordinateSystems.Transformations;
using System; using System.Linq;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text.Json;
using System.Xml.Serialization;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// A layer over the EFDC model's MHK cells, drawn as 2D symbols and as placed 3D models. The
    /// model's MHK and Grid data are read through m_model.
    /// </summary>
    public class MHKLayer : EFDC_Layer
    {
        /// <summary>
        /// When false, Draw3D calls Update3D with the layer's current Time and TimeIdx before
        /// drawing the 3D objects.
        /// </summary>
        protected bool m_readyVBO;
        public MHKLayer(int id, Model model)
            : base(id,  model)
        {
        }

        /// <summary>
        /// Draws one circle per MHK cell that matches a grid cell, centred on that grid cell and
        /// sized to half its shorter side, so DX 20 and DY 12 give size 6. Fill and outline both
        /// come from the layer's line style.
        /// </summary>
        public void DrawSymbol(Viewer viewer)
        {
            // A transparent line colour hides every symbol, so the loop is not entered.
            if (m_line.Color == Color.Transparent)
                return;
            if (m_model.MHK.Cells != null && m_model.MHK.Cells.Count>0)
            {
                SymbolObject so;
                Point3D pt;
                foreach (MHKCell cMHK in m_model.MHK.Cells)
                {
                    Cell gridCell = (from g in m_model.Grid.Cells
                                     where g.Col == cMHK.I && g.Row == cMHK.J
                                     select g).FirstOrDefault();
                    if (gridCell != null)
                    {
                        so = new SymbolObject(SymbolStyle.Circle, m_line.Color);
                        so.Outline = m_line;
                        so.Size = 0.5f*((gridCell.DX < gridCell.DY) ? gridCell.DX : gridCell.DY);
                        pt = gridCell.Center(true);
                        so.DrawOpenGL(viewer, _toViewer, pt);
                    }
                }
            }
        }

        /// <summary>
        /// Records the symbols into a display list on a non-animated draw and replays that list
        /// afterwards. During animation no list is recorded, so the symbols are drawn directly.
        /// </summary>
        public override void Draw(Viewer viewer)
        {
            if (!m_visible)
                return;

            UpdateTransformations(viewer);
            if (m_gl_id <= 0)
            {
                if (!viewer.IsAnimate)
                    BeginDisplayList();
                // Lighting is turned off so the symbols take the plain GL colour. The earlier
                // state is captured first so it can be switched back on below.
                bool lightOn = Light.LightOn;

                GL.Disable(EnableCap.Light0);
                GL.Disable(EnableCap.Lighting);
                GL.Color3(m_line.Color);
                GL.LineWidth(m_line.Width);

                DrawSymbol(viewer);
                // Line width goes back to 1 so later drawing does not inherit the layer's width.
                GL.LineWidth(1.0f);
                if (lightOn)
                    Light.LightOn = true;

                if (!viewer.IsAnimate)
                    EndDisplayList();
            }
            // Replays the list recorded above, or one recorded on an earlier call when m_gl_id is
            // already positive.
            CallDisplayList();

            if (IsLabeled)
                m_label_list.Draw(viewer, _toViewer, m_isView3D);
        }
        /// <summary>
        /// Loads the turbine model, and the support model when it is shown and its file exists.
        /// Places one copy of each at the centre of every matched grid cell, with a unit scale and
        /// each model's Turbine or Support settings. Nothing happens if the turbine file is missing
        /// or fails to load. The support is skipped if its load yields no parts.
        /// </summary>
        public void LoadObjects()
        {
            if (!File.Exists(m_model.MHK.Turbine.FileName))
                return;

            List<Object> lstOpj = new List<Object>();
            List<Object> lstOpjSupport = new List<Object>();
            Bounds bounds = new Bounds();
            Bounds boundsSupport = new Bounds();
            double Xcntr = 0, Ycntr = 0;

            // The Collada parts are loaded relative to the viewer bounds' centroid. Its X and Y
            // are first transformed into viewer coordinates, and Z is kept as is.
            ICoordinateTransformation CT = _toViewer;
            (Xcntr, Ycntr) = Cartography.Transform(CT, Viewer.Bounds.Centroid.X, Viewer.Bounds.Centroid.Y);

            Point3D cntr = new Point3D(Xcntr, Ycntr, Viewer.Bounds.Centroid.Z);

            if (ColladaModel.LoadColladaFile(m_model.MHK.Turbine.FileName, lstOpj, cntr, bounds, Viewer, true))
            {
                if (m_model.MHK.Cells != null && m_model.MHK.Cells.Count>0)
                {
                    // Objects is replaced with an empty list before placements are added, but only
                    // when there are MHK cells to place.
                    Objects = new List<object>();
                    List<Object> lstInLstOpj = lstOpj;
                    List<Object> lstInLstOpjSupport = null;
                    if (m_model.MHK.Support.IsShow && 
                        File.Exists(m_model.MHK.Support.FileName))
                    {
                        if(ColladaModel.LoadColladaFile(m_model.MHK.Support.FileName, lstOpjSupport, cntr, boundsSupport, Viewer, true))
                        {
                            if (lstOpjSupport != null && lstOpjSupport.Count > 0)
                            {
                                lstInLstOpjSupport = lstOpjSupport;
                            }
                        }
                    }
                    // A unit scale leaves each part at its modelled size, changed only by the
                    // settings' own scale factor in AddObject.
                    Vector3 scaleFactor = new Vector3(1.0f, 1.0f, 1.0f);
                    foreach (MHKCell cMHK in m_model.MHK.Cells)
                    {
                        Cell gridCell = (from g in m_model.Grid.Cells
                                         where g.Col == cMHK.I && g.Row == cMHK.J
                                         select g).FirstOrDefault();
                        if (gridCell != null)
                        {
                            Point3D pt = gridCell.Center(true);

                            AddObject(lstInLstOpj, scaleFactor, m_model.MHK.Turbine.Settings, pt);
                            if (lstInLstOpjSupport != null)
                                AddObject(lstInLstOpjSupport, scaleFactor, m_model.MHK.Support.Settings, pt);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Returns the bed elevation, the Z of VertexBed, at a cell's four corners. Col and Row are
        /// 1-based, so VertexMap must reach index Col and index Row. For Col 3 and Row 5 the
        /// corners are VertexMap[2,4], [2,5], [3,5] and [3,4], in that order.
        /// </summary>
        private float[] GetTopCorners(Cell cell)
        {
            float[] cornerVal = new float[4];
            Grid grid = m_model.Grid;
            Vector3[] bedVertices = grid.VertexBed;
            Vector3[] waterVertices = grid.VertexWSEL;
            int[,] vertexMap = grid.VertexMap;

            // Adjust indices to be 0-based
            int gridCol = cell.Col - 1;
            int gridRow = cell.Row - 1;

            // Get the vertex indices for this cell
            int c1 = vertexMap[gridCol, gridRow];
            int c2 = vertexMap[gridCol, gridRow + 1];
            int c3 = vertexMap[gridCol + 1, gridRow + 1];
            int c4 = vertexMap[gridCol + 1, gridRow];

            int[] indices = new int[] { c1, c2, c3, c4 };

            for (int i = 0; i < 4; i++)
            {
                int index = indices[i];
                cornerVal[i] = bedVertices[index].Z;
            }
            return cornerVal;
        }

        /// <summary>
        /// Places turbines, and supports when shown, sized from each cell's device. Width is fitted
        /// to the model's X extent and reused for Y, while height is fitted to the device's
        /// vertical span. A device 10 wide with a model 2 wide gets X and Y scale 5. Devices with
        /// DenMHK below 1 are pooled across cells into single turbines. Devices with DenMHK of 1 or
        /// more are spread inside their own cell.
        /// </summary>
        public void LoadTurbines()
        {
            Point3D pnt = new Point3D();
            Point3D newPnt = new Point3D();
            Point3D newPntSupport = new Point3D();
            double average = 0;
            float zSum = 0;
            Bounds bounds = new Bounds();
            Bounds boundsSupport = new Bounds();
            List<Object> lstOpj = new List<Object>();
            List<Object> lstOpjSupport = new List<Object>();
            float[] cornerElev;
            int countMHK = 0, zMHK = 0;
            // dir and moreThanOne hold one entry per cursor: index 0 for the eastward cursor
            // newPnt, index 1 for the westward cursor newPntSupport. per stays at 1, so X steps
            // are one device width and Y steps half a width.
            int[] dir = new int[2] { 1, 1 };
            bool[] moreThanOne = new bool[2] { false, false };
            int[] per = new int[3] { 1, 1, 1 };
            int[] mult = new int[3] { 1, 1, 1 };
            Vector3 scaleFactor = new Vector3(), scaleFactorSupport= new Vector3();

            ICoordinateTransformation CT = _toViewer;
            (double Xcntr, double Ycntr) = Cartography.Transform(CT, Viewer.Bounds.Centroid.X, Viewer.Bounds.Centroid.Y);

            Point3D cntr = new Point3D(Xcntr, Ycntr, Viewer.Bounds.Centroid.Z);
            
            // A missing file short-circuits before any load is tried. A failed load leaves nothing
            // to place.
            if (File.Exists(m_model.MHK.Turbine.FileName) && ColladaModel.LoadColladaFile(m_model.MHK.Turbine.FileName, lstOpj, cntr, bounds, Viewer, true))
            {
                if (m_model.MHK.Cells != null && 
                    m_model.MHK.Cells.Count > 0 &&
                    lstOpj != null && lstOpj.Count > 0)
                {
                    Objects = new List<object>();
                    List<Object> lstInLstOpj = lstOpj;
                    List<Object> lstInLstOpjSupport = null;
                    if (m_model.MHK.Support.IsShow &&
                        File.Exists(m_model.MHK.Support.FileName))
                    {
                        if (ColladaModel.LoadColladaFile(m_model.MHK.Support.FileName, lstOpjSupport, cntr, boundsSupport, Viewer, true))
                        {
                            if (lstOpjSupport != null && lstOpjSupport.Count > 0)
                            {
                                lstInLstOpjSupport = lstOpjSupport;
                            }
                        }
                    }

                    MHKDevice dev=null;
                    foreach (MHKCell cMHK in m_model.MHK.Cells)
                    {
                        Cell gridCell = (from g in m_model.Grid.Cells
                                         where g.Col == cMHK.I && g.Row == cMHK.J
                                         select g).FirstOrDefault();
                        if (gridCell != null)
                        {
                            // Type is 1-based, so Type 1 reads Devices[0]. dev keeps the last
                            // matched cell's device after the loop for the leftover step.
                            dev = m_model.MHK.Devices[cMHK.Type - 1];
                            scaleFactor.X = (float)(dev.WIDTHMHK / (bounds.Max.X - bounds.Min.X));
                            scaleFactor.Y = scaleFactor.X;
                            // Z scale fits the model's height to TOFFMHK minus BOFFMHK, so a span
                            // of 6 over a model 3 high gives 2.
                            scaleFactor.Z = (float)((dev.TOFFMHK - dev.BOFFMHK) / (bounds.Max.Z - bounds.Min.Z));
                            if (lstInLstOpjSupport != null)
                            {
                                // Support scales are computed the same way, from WIDTHSUP and from
                                // TOFFSUP minus BOFFSUP, against the support model's bounds.
                                scaleFactorSupport.Z = (float)((dev.TOFFSUP - dev.BOFFSUP) / (boundsSupport.Max.Z - boundsSupport.Min.Z));
                                scaleFactorSupport.X = (float)(dev.WIDTHSUP / (boundsSupport.Max.X - boundsSupport.Min.X));
                                scaleFactorSupport.Y = scaleFactorSupport.X;
                            }
                            
                            // The mean of these four bed elevations is the base for every vertical
                            // offset below.
                            cornerElev = GetTopCorners(gridCell);

                            // Fractional density: each cell adds DenMHK to zSum, and adds its MHK
                            // X, Y and mean bed elevation to the sums in pnt. Once zSum reaches 1,
                            // one turbine is placed at the averages. With four cells of density
                            // 0.25, the fourth cell triggers a turbine at the mean of the four
                            // cells' X and Y.
                            if (dev.DenMHK < 1)
                            {
                                zSum += dev.DenMHK;
                                pnt.X += (float)cMHK.X;
                                pnt.Y += (float)cMHK.Y;
                                average = cornerElev.Average();
                                pnt.Z += (float)average;
                                countMHK++;
                                if (zSum >= 1)
                                {
                                    pnt.X = pnt.X / countMHK;
                                    pnt.Y = pnt.Y / countMHK;
                                    // Turbine Z is the centre of the device span: mean bed plus
                                    // BOFFMHK plus half of TOFFMHK minus BOFFMHK. Bed 2, BOFFMHK 1
                                    // and TOFFMHK 5 give Z 5.
                                    newPnt.Z = (pnt.Z / countMHK+(dev.BOFFMHK + ((dev.TOFFMHK - dev.BOFFMHK) / 2)));
                                    zMHK++;
                                    AddObject(lstInLstOpj, scaleFactor, m_model.MHK.Turbine.Settings, new Point3D(pnt.X, pnt.Y, newPnt.Z));
                                    if (lstInLstOpjSupport != null)
                                    {
                                        // The support is anchored at mean bed plus BOFFSUP, not at
                                        // the span's centre.
                                        newPnt.Z = (pnt.Z / countMHK+dev.BOFFSUP);
                                        AddObject(lstInLstOpjSupport,scaleFactorSupport, m_model.MHK.Support.Settings, new Point3D(pnt.X, pnt.Y, newPnt.Z));
                                    }
                                    // The pool is cleared so the next one starts fresh; any part
                                    // of zSum above 1 is dropped.
                                    zSum = 0;
                                    pnt.X = 0;
                                    pnt.Y = 0;
                                    pnt.Z = 0;
                                    countMHK = 0;
                                }
                            }
                            else if (dev.DenMHK >= 1)
                            {
                                newPnt.X = (float)gridCell.Xc;
                                newPnt.Y = (float)gridCell.Yc;
                                average = cornerElev.Average();
                                newPnt.Z = (float)(average + dev.BOFFMHK + ((dev.TOFFMHK - dev.BOFFMHK) / 2));
                                newPntSupport.Z = (float)(average + dev.BOFFSUP);
                                newPntSupport.X = newPnt.X;
                                newPntSupport.Y = newPnt.Y;
                                // Row counters and direction flags restart for every cell, so each
                                // cell's layout begins from its centre row.
                                int multYd = 1, multYs = 1;
                                dir[0] = 1;
                                dir[1] = 1;
                                moreThanOne[0] = false;
                                moreThanOne[1] = false;
                                for (int j = 1; j <= dev.DenMHK; j++)
                                {
                                    zMHK++;
                                    if (j==1)
                                    {
                                        AddObject(lstInLstOpj, scaleFactor, m_model.MHK.Turbine.Settings, newPnt);
                                        if (lstInLstOpjSupport != null)
                                        {
                                            AddObject(lstInLstOpjSupport, scaleFactorSupport, m_model.MHK.Support.Settings, new Point3D(newPnt.X, newPnt.Y, newPntSupport.Z));
                                        }
                                    }
                                    else if (j>1)
                                    {
                                        if (j % 2 == 0)
                                        {
                                            // The eastward cursor moves one device width. With Xc
                                            // 0, DX 10 and width 4, j 2 lands at X 4. j 4 would
                                            // land at 8, which passes the east edge at 5 and
                                            // wraps.
                                            newPnt.X = newPnt.X + dev.WIDTHMHK * per[0];
                                            if (newPnt.X > gridCell.Xc + gridCell.DX / 2)
                                            {
                                                // Wrapping returns X to the MHK cell's X and shifts
                                                // Y by half a width times the row counter in the
                                                // current direction, then counts the row.
                                                newPnt.X = (float)cMHK.X;
                                                newPnt.Y = (float)(cMHK.Y + dev.WIDTHMHK * per[1] / 2 * multYd * dir[0]);
                                                multYd++;
                                            }
                                            // Past the north edge, rows flip south. The first
                                            // time, the counter restarts at 1, so the next row
                                            // sits half a width below the MHK cell's Y. Y is then
                                            // kept inside the cell: it falls back to the MHK
                                            // cell's Y if still north, or to half a width inside
                                            // the south edge if south.
                                            if (newPnt.Y > gridCell.Yc + gridCell.DY / 2)
                                            {
                                                dir[0] = -1;
                                                if (!moreThanOne[0])
                                                {
                                                    multYd = 1;
                                                    moreThanOne[0] = true;
                                                    newPnt.Y = (float)(cMHK.Y + dev.WIDTHMHK * per[1] / 2 * multYd * dir[0]);
                                                }
                                                if (newPnt.Y > gridCell.Yc + gridCell.DY / 2)
                                                {
                                                    newPnt.Y = (float)cMHK.Y;
                                                }
                                                if (newPnt.Y < gridCell.Yc - gridCell.DY / 2)
                                                {
                                                    newPnt.Y = (float)(gridCell.Yc - gridCell.DY / 2 + dev.WIDTHMHK * per[1] / 2);
                                                }
                                            }
                                            AddObject(lstInLstOpj, scaleFactor, m_model.MHK.Turbine.Settings, newPnt);
                                            if (lstInLstOpjSupport != null)
                                            {
                                                AddObject(lstInLstOpjSupport, scaleFactorSupport, m_model.MHK.Support.Settings, new Point3D(newPnt.X, newPnt.Y, newPntSupport.Z));
                                            }
                                        }
                                        else
                                        {
                                            // Odd j above 1 use newPntSupport as the westward
                                            // cursor, with the same checks, but it wraps to 1.5
                                            // widths west of the MHK cell's X. The turbine takes
                                            // this cursor's X and Y with newPnt's Z. The support
                                            // uses the cursor as is, including its support Z.
                                            newPntSupport.X = newPntSupport.X - dev.WIDTHMHK * per[0];
                                            if (newPntSupport.X < gridCell.Xc - gridCell.DX / 2)
                                            {
                                                newPntSupport.X = (float)(cMHK.X - (dev.WIDTHMHK + dev.WIDTHMHK / 2) * per[0]);
                                                newPntSupport.Y = (float)(cMHK.Y + dev.WIDTHMHK * per[1] / 2 * multYs * dir[1]); ;
                                                multYs++;
                                            }
                                            if (newPntSupport.Y > gridCell.Yc + gridCell.DY / 2)
                                            {
                                                dir[1] = -1;
                                                if (!moreThanOne[1])
                                                {
                                                    multYs = 1;
                                                    moreThanOne[1] = true;
                                                    newPntSupport.Y = (float)(cMHK.Y + dev.WIDTHMHK * per[1] / 2 * multYs * dir[1]); ;
                                                }
                                            }
                                            // Here the south clamp runs on every odd step, not
                                            // only after a north overflow.
                                            if (newPntSupport.Y < gridCell.Yc - gridCell.DY / 2)
                                            {
                                                newPntSupport.Y = (float)(gridCell.Yc - gridCell.DY / 2 + dev.WIDTHMHK * per[1] / 2);
                                            }

                                            AddObject(lstInLstOpj, scaleFactor, m_model.MHK.Turbine.Settings, new Point3D(newPntSupport.X, newPntSupport.Y, newPnt.Z));
                                            if (lstInLstOpjSupport != null)
                                            {
                                                AddObject(lstInLstOpjSupport, scaleFactorSupport, m_model.MHK.Support.Settings, newPntSupport);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Pooled cells whose densities never summed to 1 still get one turbine at
                    // their averaged position. For a zSum between 0 and 1 the index truncates to
                    // 0, so the first MHK cell's device supplies BOFFMHK and BOFFSUP. The span
                    // comes from dev, the last device seen in the loop.
                    if (zSum != 0)
                    {
                        MHKCell cMHK = m_model.MHK.Cells[(int)(zSum)];
                        MHKDevice mhkDevice = m_model.MHK.Devices[cMHK.Type - 1];
                        // dev stays null when no MHK cell matched a grid cell.
                        if (dev != null && mhkDevice != null)
                        {
                            pnt.X = pnt.X / countMHK;
                            pnt.Y = pnt.Y / countMHK;
                            newPnt.Z = (pnt.Z / countMHK + mhkDevice.BOFFMHK + ((dev.TOFFMHK-dev.BOFFMHK) / 2));
                            zMHK++;
                            AddObject(lstInLstOpj,scaleFactor, m_model.MHK.Turbine.Settings, new Point3D(pnt.X, pnt.Y, newPnt.Z));
                            if (lstInLstOpjSupport != null)
                            {
                                newPnt.Z = (pnt.Z / countMHK + mhkDevice.BOFFSUP);
                                AddObject(lstInLstOpjSupport,scaleFactorSupport, m_model.MHK.Support.Settings, new Point3D(pnt.X, pnt.Y, newPnt.Z));
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Clones every loaded part for one placement, so a model of 3 parts placed at 5 positions
        /// adds 15 objects to m_objects. Each clone is made with DeepClone so the settings change
        /// the copy rather than the loaded part. The copy is then scaled, rotated, optionally
        /// recoloured, positioned at pos and given its own VBO through LoadVBO.
        /// </summary>
        private void AddObject(List<object> lstOpj,Vector3 scaleFactor, Object3D settings, Point3D pos)
        {
            foreach (var loaded in lstOpj)
            {

                Object3D newObject = new Object3D(0);
                newObject = (Object3D)DeepCopyByExpressionTrees.DeepClone(loaded, null);

                newObject.Visible = true;
                newObject.IsLegendOn = IsLegendOn;
                if (settings != null)
                {
                    // With settings, the placement scale is multiplied by the settings'
                    // ScaleFactor, and colour is overridden only when useColor is set. Without
                    // settings, the placement scale is used alone and no rotation or colour is
                    // applied.
                    newObject.ScaleFactor =  scaleFactor* settings.ScaleFactor;
                    newObject.Rotation = settings.Rotation;
                    if (settings.useColor)
                    {
                        newObject.useColor = true;
                        newObject.ObjectColor = settings.ObjectColor;
                    }
                }
                else
                {
                    newObject.ScaleFactor = scaleFactor;
                }
                newObject.Position = pos;
                newObject.LoadVBO(Viewer);
                m_objects.Add(newObject);
            }

               
            
        }

        /// <summary>
        /// Renders the stored objects: Polyline3D items through Draw3D and Object3D items through
        /// Draw. Point and line smoothing are on during the loop and switched off afterwards rather
        /// than restored to their earlier state.
        /// </summary>
        public override void Draw3D(Viewer viewer, bool selectionMode = false)
        {
            if (!m_visible)
                return;

            UpdateTransformations(viewer);
            if (!m_readyVBO)
            {
                Update3D(viewer, Time, TimeIdx, null);
            }

            // Point size is set once before the loop, so every object's points draw at this size.
            GL.PointSize(6.01f);
            GL.Enable(EnableCap.PointSmooth);
            GL.Enable(EnableCap.LineSmooth);
            foreach (Object obj in m_objects)
            {
                if (obj is Polyline3D)
                {
                    Polyline3D p3d = (Polyline3D)obj;
                    p3d.Draw3D(viewer, _toViewer, selectionMode);
                }
                if (obj is Object3D)
                {
                    ((Object3D)obj).Draw(viewer, _toViewer, selectionMode);
                }
            }
            GL.Disable(EnableCap.PointSmooth);
            GL.Disable(EnableCap.LineSmooth);
        }
    }
}
