/*
 * Renders a grid model's boundary-condition groups as OpenGL symbols with text labels, finds the
 * boundary record that sits at a grid cell, computes boundary flows and water-surface heads for a
 * given time, and exports boundary locations and label settings to text files. The model's five
 * group lists (Flow, Level, WR, Struct, Jet) feed every instance path: label generation, drawing,
 * cell lookup and the three export writers each walk all five lists. Draw records the symbols into
 * a display list once and then replays it, but draws labels on every call outside that list. The
 * static members hold no layer state and work on the Model passed in: GetBC_Flow interpolates time
 * series and scales them with RQSMUL, GetBCGrp_HS_Flow sums GetBC_HS_Flow over a structure group's
 * cells, and both Get_CurBCHead overloads add the harmonic terms built by SetTide to the head from
 * Get_CurSeriesHead.
 */
using OpenTK.Graphics.OpenGL;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Numerical;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC.BoundaryConditions;
using Color = System.Drawing.Color;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Layer over the model's boundary groups. Instance members draw, pick, label and export
    /// through m_model. Static members take the model as an argument, so they can be called without
    /// a layer.
    /// </summary>
    public class BoundaryLayer : EFDC_Layer
    {
        /// <summary>
        /// Passed to Cell.Center together with m_offset wherever a symbol or connector position is
        /// computed, so changing it moves every symbol of this layer at once.
        /// </summary>
        protected bool m_isBottom;
        protected float m_offset = 0.1f;

        /// <summary>
        /// This constructor has no model, so it builds no labels and leaves IsLabeled as the base
        /// sets it. The layer-type value is cast from the EFDC enum to the common view-layer enum
        /// so the base class can store it.
        /// </summary>
        public BoundaryLayer(int id) : base(id)
        {
            // The menu is built here, before any model or label list is attached. The "Export
            // Label Settings" entry depends on m_label_list being non-null at this moment.
            InitContexMenu();
            this.m_type = (EVRALIX.Common.ViewLayers.LayerType)EFDC_Layer.LayerType.Boundary;
            this.m_savelabel = true;
        }

        /// <summary>
        /// With a model present, labels are generated straight away and switched on, so the group
        /// names appear on the first Draw.
        /// </summary>
        public BoundaryLayer(int id, Model model) : base(id, model)
        {
            InitContexMenu();
            this.m_type = (EVRALIX.Common.ViewLayers.LayerType)EFDC_Layer.LayerType.Boundary;
            this.ID = id;
            // GenerateLabels reads m_model, so it must run after the base constructor has stored
            // the model.
            this.GenerateLabels();
            this.IsLabeled = true;
            this.m_savelabel = true;
        }

        /// <summary>
        /// Rebuilds the label list from scratch, in the order Flow, Level, WR, Struct, Jet. Calling
        /// it again discards the old labels and points each group's Tag at its new label.
        /// </summary>
        public void GenerateLabels()
        {
            this.m_label_list.Clear();
            // Left alignment starts each group name at the centroid instead of centering it there.
            this.m_label_list.Style.Align = TextAlign.left;

            this.AddToLabels(this.m_model.BcGroupFlow);
            this.AddToLabels(this.m_model.BcGroupLevel);
            this.AddToLabels(this.m_model.BcGroupWR);
            this.AddToLabels(this.m_model.BcGroupStruct);
            this.AddToLabels(this.m_model.BcGroupJet);
        }

        /// <summary>
        /// Adds one label per group at the group centroid and stores the label in group.Tag, so
        /// code holding a group can reach its label. A group whose Centroid is null gets no label
        /// and keeps whatever Tag it had before.
        /// </summary>
        public void AddToLabels(List<BoundaryGroup> boundaries)
        {
            Point3D pt;
            foreach (BoundaryGroup group in boundaries)
            {
                pt = group.Centroid;
                if (pt != null)
                {
                    TextLabel tLabel = new TextLabel(pt.X, pt.Y, pt.Z,
                        group.Name);
                    group.Tag = tLabel;
                    this.m_label_list.Add(tLabel);
                }
            }
        }

        /// <summary>
        /// Symbol size is half the cell's on-screen radius. For example, a cell radius of 100 gives
        /// 50. When the grid is geographic (ISWGS84 == 1), that value is passed through
        /// viewer.Radius at the cell's symbol position so the size matches the viewer's units at
        /// that location.
        /// </summary>
        private float GetSymbolRadius(Viewer viewer, Cell cell)
        {
            float radius = 0.5f * (float)cell.Radius(viewer);
            if (m_model.Grid.ISWGS84 != 1) return radius;

            return (float)viewer.Radius(cell.Center(m_isBottom, m_offset), radius, true);
        }

        /// <summary>
        /// Draws one symbol per boundary cell, with a shape chosen by the group type. Nothing is
        /// drawn when the layer's line color is Transparent. A single SymbolObject is reused for a
        /// whole group, but its Size is reset for every cell from that cell's own radius, so the
        /// fixed value 50 set in most cases is always replaced before drawing. Each case casts the
        /// group's cells to one record type, so the cells of a group must match its Type or the
        /// foreach throws InvalidCastException.
        /// </summary>
        public void DrawBcType(Viewer viewer, List<BoundaryGroup> BcType)
        {
            if (this.m_line.Color == Color.Transparent) return;
            SymbolObject row;

            Cell cell, cell2;
            Point3D pt, pt2;

            // Groups whose Type has no case here are skipped silently.
            foreach (BoundaryGroup group in BcType)
            {
                BoundaryType bType = group.Type;
                switch (bType)
                {
                    // The four Level directions differ only in arrow orientation; all of them
                    // place the symbol at the IBBC/JBBC cell.
                    case BoundaryType.East:
                        row = new SymbolObject(SymbolStyle.Arrow, this.m_line.Color);
                        row.Outline = this.m_line;
                        foreach (BcLevelCell cellData in group.Cells)
                        {
                            // Grid.Cell can return null for indices that do not resolve to a cell;
                            // those boundary cells are skipped, not drawn at the origin.
                            cell = (this.m_model).Grid.Cell(cellData.IBBC, cellData.JBBC);
                            if (cell != null)
                            {
                                pt = cell.Center(this.m_isBottom, this.m_offset);
                                row.Size = GetSymbolRadius(viewer, cell);

                                row.DrawOpenGL(viewer, this._toViewer, pt);
                            }
                        }
                        break;

                    case BoundaryType.West:
                        row = new SymbolObject(SymbolStyle.ArrowLeft, this.m_line.Color);
                        row.Size = 50;
                        row.Outline = this.m_line;
                        foreach (BcLevelCell cellData in group.Cells)
                        {
                            cell = (this.m_model).Grid.Cell(cellData.IBBC, cellData.JBBC);
                            if (cell != null)
                            {
                                pt = cell.Center(this.m_isBottom, this.m_offset);
                                row.Size = GetSymbolRadius(viewer, cell);
                                row.DrawOpenGL(viewer, this._toViewer, pt);
                            }
                        }
                        break;

                    case BoundaryType.North:
                        row = new SymbolObject(SymbolStyle.ArrowUp, this.m_line.Color);
                        row.Size = 50;
                        row.Outline = this.m_line;
                        foreach (BcLevelCell cellData in group.Cells)
                        {
                            cell = (this.m_model).Grid.Cell(cellData.IBBC, cellData.JBBC);
                            if (cell != null)
                            {
                                pt = cell.Center(this.m_isBottom, this.m_offset);
                                row.Size = GetSymbolRadius(viewer, cell);
                                row.DrawOpenGL(viewer, this._toViewer, pt);
                            }
                        }
                        break;

                    case BoundaryType.South:
                        row = new SymbolObject(SymbolStyle.ArrowDown, this.m_line.Color);
                        row.Size = 50;
                        row.Outline = this.m_line;
                        foreach (BcLevelCell cellData in group.Cells)
                        {
                            cell = (this.m_model).Grid.Cell(cellData.IBBC, cellData.JBBC);
                            if (cell != null)
                            {
                                pt = cell.Center(this.m_isBottom, this.m_offset);
                                row.Size = GetSymbolRadius(viewer, cell);

                                row.DrawOpenGL(viewer, this._toViewer, pt);
                            }
                        }
                        break;

                    // Flow boundaries are drawn as circles at the IPS/JPS cell.
                    case BoundaryType.Flow:
                        row = new SymbolObject(SymbolStyle.Circle, m_line.Color);
                        row.Size = 50;
                        row.Outline = this.m_line;
                        foreach (BcFlowCell cellData in group.Cells)
                        {
                            cell = this.m_model.Grid.Cell(cellData.IPS, cellData.JPS);
                            if (cell != null)
                            {
                                pt = cell.Center(this.m_isBottom, this.m_offset);
                                row.Size = GetSymbolRadius(viewer, cell);
                                row.DrawOpenGL(viewer, this._toViewer, pt);
                            }
                        }
                        break;

                    // WR boundaries draw a diamond at the IWRU/JWRU cell and, when the IWRD/JWRD
                    // cell exists, a line from it to that second cell.
                    case BoundaryType.WR:
                        row = new SymbolObject(SymbolStyle.Diamond, m_line.Color);
                        row.Size = 50;
                        row.Outline = this.m_line;
                        foreach (BcWRCell cellData in group.Cells)
                        {
                            cell = this.m_model.Grid.Cell(cellData.IWRU, cellData.JWRU);
                            if (cell != null)
                            {
                                pt = cell.Center(this.m_isBottom, this.m_offset);
                                row.Size = GetSymbolRadius(viewer, cell);
                                row.DrawOpenGL(viewer, this._toViewer, pt);

                                cell2 = this.m_model.Grid.Cell(cellData.IWRD, cellData.JWRD);
                                if (cell2 != null)
                                {
                                    pt2 = cell2.Center(this.m_isBottom, this.m_offset);
                                    // Each connector is its own GL.Begin/GL.End pair, drawn in the
                                    // color and width that Draw set before calling this method.
                                    GL.Begin(PrimitiveType.Lines);
                                    viewer.Vertex(cell.Xc, cell.Yc, cell.SurfaceElevation + this.m_offset, this._toViewer);
                                    viewer.Vertex(cell2.Xc, cell2.Yc, cell.SurfaceElevation + this.m_offset, this._toViewer);
                                    GL.End();
                                }
                            }
                        }
                        break;

                    // Struct boundaries draw a right triangle at the IQCTLU/JQCTLU cell and a line
                    // to the IQCTLD/JQCTLD cell. Each end of the line takes its height from its
                    // own cell's symbol position.
                    case BoundaryType.Struct:
                        row = new SymbolObject(SymbolStyle.RightTriangle, m_line.Color);
                        row.Size = 50;
                        row.Outline = this.m_line;
                        foreach (BcStructCell cellData in group.Cells)
                        {
                            cell = this.m_model.Grid.Cell(cellData.IQCTLU, cellData.JQCTLU);
                            if (cell != null)
                            {
                                pt = cell.Center(this.m_isBottom, this.m_offset);
                                row.Size = GetSymbolRadius(viewer, cell);
                                row.DrawOpenGL(viewer, this._toViewer, pt);

                                cell2 = this.m_model.Grid.Cell(cellData.IQCTLD, cellData.JQCTLD);
                                if (cell2 != null)
                                {
                                    pt2 = cell2.Center(this.m_isBottom, this.m_offset);
                                    GL.Begin(PrimitiveType.Lines);
                                    viewer.Vertex(cell.Xc, cell.Yc, pt.Z, this._toViewer);
                                    viewer.Vertex(cell2.Xc, cell2.Yc, pt2.Z, this._toViewer);
                                    GL.End();
                                }
                            }
                        }
                        break;

                    // The roles are reversed here compared with WR and Struct: the hexagon sits on
                    // the IQJP/JQJP cell (cell2), and the line runs back to the IUPJP/JUPJP cell
                    // only when that cell exists.
                    case BoundaryType.JetPlume:
                        row = new SymbolObject(SymbolStyle.Hexagon, m_line.Color);
                        row.Size = 50;
                        row.Outline = this.m_line;
                        foreach (BcJetPlumeCell cellData in group.Cells)
                        {
                            cell2 = this.m_model.Grid.Cell(cellData.IQJP, cellData.JQJP);
                            if (cell2 != null)
                            {
                                pt2 = cell2.Center(this.m_isBottom, this.m_offset);
                                row.Size = GetSymbolRadius(viewer, cell2);
                                row.DrawOpenGL(viewer, this._toViewer, pt2);

                                cell = this.m_model.Grid.Cell(cellData.IUPJP, cellData.JUPJP);
                                if (cell != null)
                                {
                                    pt = cell.Center(this.m_isBottom, this.m_offset);
                                    GL.Begin(PrimitiveType.Lines);
                                    viewer.Vertex(cell.Xc, cell.Yc, pt.Z, this._toViewer);
                                    viewer.Vertex(cell2.Xc, cell2.Yc, pt2.Z, this._toViewer);
                                    GL.End();
                                }
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Draws the boundary symbols, then the labels. The symbol geometry is rebuilt only while
        /// m_gl_id &lt;= 0, which means no display list has been compiled yet. After that,
        /// CallDisplayList replays the cached list, so changes to boundary data show up only once
        /// that list id is cleared. Labels are drawn outside the list on every call, so label edits
        /// appear at once.
        /// </summary>
        public override void Draw(Viewer viewer)
        {
            if (!this.m_visible) return;

            // Transformations are updated before the list branch, so the label drawing below uses
            // the current _toViewer even when the cached symbol list is replayed.
            this.UpdateTransformations(viewer);
            if (this.m_gl_id <= 0)
            {
                // Begin Display List
                if (!viewer.IsAnimate) this.BeginDisplayList();

                // The lighting state is saved first because the symbols must be drawn unlit with a
                // flat color. If lighting was on before, it is switched back on after drawing.
                bool lightF = Light.LightOn;

                GL.Disable(EnableCap.Light0);
                GL.Disable(EnableCap.Lighting);

                // Color and width are set once for all five group lists. The width is reset to 1
                // afterwards so later layers do not inherit it.
                GL.Color3(this.m_line.Color);
                GL.LineWidth(this.m_line.Width);

                // The draw order here (Level first) differs from the label order. It affects only
                // which symbols overlap which.
                DrawBcType(viewer, this.m_model.BcGroupLevel);
                DrawBcType(viewer, this.m_model.BcGroupFlow);
                DrawBcType(viewer, this.m_model.BcGroupWR);
                DrawBcType(viewer, this.m_model.BcGroupStruct);
                DrawBcType(viewer, this.m_model.BcGroupJet);

                GL.LineWidth(1f);
                if (lightF) Light.LightOn = true;
                // End Display List
                if (!viewer.IsAnimate) this.EndDisplayList();
            }

            // This replays whatever list was compiled. In animation mode, when none was compiled,
            // the symbols were already drawn directly above.
            base.CallDisplayList();
            if (this.IsLabeled)
            {
                m_label_list.Draw(viewer, this._toViewer, this.IsView3D);
            }
        }

        /// <summary>
        /// The 3D view uses the same rendering path as the 2D view.
        /// </summary>
        public override void Draw3D(Viewer viewer, bool selectionMode = false)
        {
            Draw(viewer);
        }

        /// <summary>
        /// Return a Grid Cell Object at a point;
        /// </summary>
        /// <param name="point"></param>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public override object GetGridCellAtPoint(Point3D point, float tolerance)
        {
            // The base hit test runs first. Only when it finds nothing and labels are shown is the
            // label list searched, so a label is returned only where no grid cell object was hit.
            object cell;

            cell = base.GetGridCellAtPoint(point, tolerance);
            if (cell == null && this.m_label_list != null && this.IsLabeled)
            {
                return m_label_list.GetObjectAtPoint(point, tolerance);
            }
            return cell;
        }

        /// <summary>
        /// Returns the first boundary cell record whose indices match (col, row), searching Level,
        /// Flow, WR, Struct, then Jet groups. WR, Struct and Jet records match on either of their
        /// two cells. A cell shared by several boundaries returns only the first one in that order,
        /// and null means no boundary uses the cell. The scan is linear over every boundary cell of
        /// the model.
        /// </summary>
        public object GetElementAtCell(int col, int row)
        {
            foreach (BoundaryGroup bcGroup in (this.m_model).BcGroupLevel)
            {
                foreach (BcLevelCell cellData in bcGroup.Cells)
                {
                    if (cellData.IBBC == col && cellData.JBBC == row) return cellData;
                }
            }
            foreach (BoundaryGroup bcGroup in (this.m_model).BcGroupFlow)
            {
                foreach (BcFlowCell cellData in bcGroup.Cells)
                {
                    if (cellData.IPS == col && cellData.JPS == row) return cellData;
                }
            }
            foreach (BoundaryGroup bcGroup in (this.m_model).BcGroupWR)
            {
                foreach (BcWRCell cellData in bcGroup.Cells)
                {
                    if ((cellData.IWRU == col && cellData.JWRU == row)
                    || (cellData.IWRD == col && cellData.JWRD == row))
                        return cellData;
                }
            }
            foreach (BoundaryGroup bcGroup in (this.m_model).BcGroupStruct)
            {
                foreach (BcStructCell cellData in bcGroup.Cells)
                {
                    if ((cellData.IQCTLU == col && cellData.JQCTLU == row)
                    || (cellData.IQCTLD == col && cellData.JQCTLD == row))
                        return cellData;
                }
            }
            foreach (BoundaryGroup bcGroup in (this.m_model).BcGroupJet)
            {
                foreach (BcJetPlumeCell cellData in bcGroup.Cells)
                {
                    if ((cellData.IQJP == col && cellData.JQJP == row)
                    || (cellData.IUPJP == col && cellData.JUPJP == row))
                        return cellData;
                }
            }

            return null;
        }

        /// <summary>
        /// Get Boundary Flow Data for Specfic Boundary Group, EE Scheam Out
        /// </summary>
        /// <param name="model"></param>
        /// <param name="bcGroup"></param>
        /// <param name="time"></param>
        /// <param name="Qk"></param>
        /// <param name="startIdx"></param>
        /// <param name="HDP"></param>
        /// <returns></returns>
        public static double GetBC_Flow(Model model, BoundaryGroup bcGroup, double time, out double[][] Qk, int startIdx = 0, double HDP = -999)
        {
            // Returns the group's total flow at the given time and fills Qk[cellIndex][layer] with
            // the per-layer parts. Row order follows group.Cells. For each cell, the constant flow
            // is added once to the total and the interpolated series values are added layer by
            // layer. startIdx is shared across all cells of the group: each series search begins
            // where the previous cell's search stopped. Group types without a case (Level, Struct)
            // return 0 with Qk zero-filled.
            double retValue = 0;
            double qsDynMult = 0.0;
            double Qtot = 0.0;
            double Q = 0.0;
            double dynMult = 0.0;
            int bottomLyr = 0;
            int bcIdx = 0;
            // Qk is set to null first so that a null group returns 0 together with a null array,
            // never an unassigned out parameter.
            Qk = null;
            if (bcGroup == null) return Qtot;

            // Qk gets one row per boundary cell and one column per layer (KC), so bcIdx must
            // advance exactly once per cell in every case below.
            ArrayResize.Resize2D(ref Qk, bcGroup.Cells.Count, model.Grid.KC);

            BoundaryType bType = bcGroup.Type;
            switch (bType)
            {
                case BoundaryType.Flow:
                    foreach (BcFlowCell cellData in bcGroup.Cells)
                    {
                        Q = 0;
                        // Flow cells with IQSERQ <= 0 take neither series nor layer values; their
                        // Qk row stays zero and they add only QSSE to the total.
                        if (cellData.IQSERQ > 0)
                        {
                            Cell cell = model.Grid.Cell(cellData.IPS, cellData.JPS);
                            // Under GVC the layer loops start at cell.KL instead of 0, so layers
                            // below that index keep zero flow.
                            if (model.IsEFDC_GVC) bottomLyr = cell.KL;
                            else bottomLyr = 0;

                            qsDynMult = RQSMUL(bcGroup, cell);

                            // Series numbers in the cell data are 1-based. An index past the end
                            // of QSER becomes -1, which turns off the series part and leaves only
                            // the constant flow.
                            int seriesIdx = cellData.IQSERQ - 1;

                            for (int k = bottomLyr; k < model.Grid.KC; k++)
                            {
                                // Each active layer first gets the constant flow QSSE weighted by
                                // that layer's DZC. The series values are then added on top in the
                                // same slots.
                                Qk[bcIdx][k] = cellData.QSSE * cell.DZC[k];
                            }

                            if (seriesIdx >= model.QSER.Count) seriesIdx = -1;
                            if (seriesIdx >= 0)
                            {
                                FlowDataSeries pser = model.QSER[seriesIdx];
                                Q = 0;
                                // The first time entry at or after the target time ends the
                                // interpolation interval, using entries i-1 and i. At i == 0,
                                // entries 0 and 1 are used instead. If time is past the last
                                // entry, no interval is found and the series adds nothing.
                                // Example: Times {0, 1, 2}, layer values {0, 10, 20}, time 1.5
                                // gives i = 2 and 15; with RQSMUL 0.5 and QSFACTOR 1 that layer
                                // gets 7.5.
                                for (int i = startIdx; i < pser.Times.Length; i++)
                                {
                                    if (time <= pser.Times[i])
                                    {
                                        // A QSFACTOR of zero or less skips the series
                                        // contribution, but startIdx still advances to i.
                                        if (cellData.QSFACTOR > 0.0f)
                                        {
                                            for (int k = bottomLyr; k < model.Grid.KC; k++)
                                            {
                                                if (i == 0) retValue = Interpolation2D.Interpolate_Linear(time, pser.Times[i], pser.Values[i, k], pser.Times[i + 1], pser.Values[i + 1, k]);
                                                else retValue = Interpolation2D.Interpolate_Linear(time, pser.Times[i - 1], pser.Values[i - 1, k], pser.Times[i], pser.Values[i, k]);
                                                retValue *= qsDynMult * cellData.QSFACTOR;
                                                Q += retValue;
                                                Qk[bcIdx][k] += retValue;
                                            }
                                        }

                                        startIdx = i;
                                        break;
                                    }
                                }
                            }
                        }

                        // The constant QSSE is added to the cell total once, not once per layer,
                        // even though every layer above received a share of it.
                        Q += cellData.QSSE;
                        Qtot += Q;

                        bcIdx++;
                    }
                    break;

                case BoundaryType.WR:
                    foreach (BcWRCell cellData in bcGroup.Cells)
                    {
                        Q = 0;

                        Cell cell = model.Grid.Cell(cellData.IWRU, cellData.JWRU);
                        // In the WR case the GVC start layer is KL - 1, one lower than in the Flow
                        // and JetPlume cases.
                        if (model.IsEFDC_GVC) bottomLyr = cell.KL - 1;
                        else bottomLyr = 0;
                        // WR flows are never scaled by RQSMUL; the multiplier stays 1.
                        dynMult = 1.0;
                        int seriesIdx = cellData.NQW_RQ - 1;
                        if (seriesIdx >= model.QWRSR.Count) seriesIdx = -1;


                        // WR flow goes into the single layer KWRU - 1 (KWRU is 1-based). If that
                        // layer is below bottomLyr or beyond KC, no layer receives the constant or
                        // the series value.
                        for (int k = bottomLyr; k < model.Grid.KC; k++)
                        {
                            if ((cellData.KWRU - 1) == k) Qk[bcIdx][k] = cellData.QWRE;
                        }


                        if (seriesIdx >= 0)
                        {
                            WithdrawlReturnDataSeries pser = model.QWRSR[seriesIdx];
                            // The first entry at or after the target time ends the interval.
                            // At i == 0 the first two points are used.
                            for (int i = startIdx; i < pser.Times.Length; i++)
                            {
                                if (time <= pser.Times[i])
                                {
                                    for (int k = bottomLyr; k < model.Grid.KC; k++)
                                    {
                                        if ((cellData.KWRU - 1) == k)
                                        {
                                            // WR series read only column 0 of the values table,
                                            // whatever the layer.
                                            if (i == 0) retValue = Interpolation2D.Interpolate_Linear(time, pser.Times[i], pser.Values[i, 0], pser.Times[i + 1], pser.Values[i + 1, 0]);
                                            else retValue = Interpolation2D.Interpolate_Linear(time, pser.Times[i - 1], pser.Values[i - 1, 0], pser.Times[i], pser.Values[i, 0]);
                                            retValue *= dynMult;
                                            Q += retValue;
                                            Qk[bcIdx][k] += retValue;
                                        }
                                    }

                                    startIdx = i;
                                    break;
                                }
                            }
                        }

                        // The constant QWRE is added to the total whether or not a series was
                        // found.
                        Q += cellData.QWRE;
                        Qtot += Q;

                        bcIdx++;
                    }
                    break;

                case BoundaryType.JetPlume:
                    foreach (BcJetPlumeCell cellData in bcGroup.Cells)
                    {
                        Q = 0;
                        // Jet/plume cells with QQJP <= 0 contribute nothing at all, neither layer
                        // flow nor constant. Their Qk row stays zero.
                        if (cellData.QQJP > 0.0f)
                        {
                            // For jet/plume, the upstream IUPJP/JUPJP cell supplies the layer
                            // start and the RQSMUL sizing.
                            Cell cell = model.Grid.Cell(cellData.IUPJP, cellData.JUPJP);
                            if (model.IsEFDC_GVC) bottomLyr = cell.KL;
                            else bottomLyr = 0;

                            qsDynMult = RQSMUL(bcGroup, cell);

                            // A valid flow-series number takes priority. Only when NQSERJP does
                            // not select a series is the withdrawal/return series NQWRSERJP used.
                            int seriesIdx = cellData.NQSERJP - 1;

                            if (seriesIdx >= 0 && seriesIdx <= model.NQSER) //use the jet/plume series
                            {
                                FlowDataSeries pser = model.QSER[seriesIdx];
                                for (int i = startIdx; i < pser.Times.Length; i++)
                                {
                                    if (time <= pser.Times[i])
                                    {
                                        for (int k = bottomLyr; k < model.Grid.KC; k++)
                                        {
                                            if (i == 0) retValue = Interpolation2D.Interpolate_Linear(time, pser.Times[i], pser.Values[i, k], pser.Times[i + 1], pser.Values[i + 1, k]);
                                            else retValue = Interpolation2D.Interpolate_Linear(time, pser.Times[i - 1], pser.Values[i - 1, k], pser.Times[i], pser.Values[i, k]);
                                            retValue *= qsDynMult;
                                            Q += retValue;
                                            Qk[bcIdx][k] += retValue;
                                        }

                                        startIdx = i;
                                        break;
                                    }
                                }
                            }
                            else //use the jet/plume withdrawal/return series
                            {
                                // With the withdrawal/return series, column 0 is interpolated and
                                // the same value is added to every layer from bottomLyr up, so the
                                // total grows by that value times the layer count.
                                seriesIdx = cellData.NQWRSERJP - 1;
                                WithdrawlReturnDataSeries pser = null;
                                if (seriesIdx >= 0 && seriesIdx <= model.NQWRSR)
                                {
                                    pser = model.QWRSR[seriesIdx];
                                }

                                if (pser != null)
                                for (int i = startIdx; i < pser.Times.Length; i++)
                                {
                                    if (time <= pser.Times[i])
                                    {
                                        for (int k = bottomLyr; k < model.Grid.KC; k++)
                                        {
                                            if (i == 0) retValue = Interpolation2D.Interpolate_Linear(time, pser.Times[i], pser.Values[i, 0], pser.Times[i + 1], pser.Values[i + 1, 0]);
                                            else retValue = Interpolation2D.Interpolate_Linear(time, pser.Times[i - 1], pser.Values[i - 1, 0], pser.Times[i], pser.Values[i, 0]);
                                            retValue *= qsDynMult;

                                            Q += retValue;
                                            Qk[bcIdx][k] += retValue;
                                        }

                                        startIdx = i;
                                        break;
                                    }
                                }
                            }
                        }

                        // The constant QQJP is added once on top of the series part.
                        Q += cellData.QQJP;
                        Qtot += Q;

                        bcIdx++;
                    }
                    break;
            } // End Switch

            return Qtot;
        }

        /// <summary>
        /// Returns the flow scale factor for a group from its FlowMultiplier read as an integer: 1
        /// gives DY, 2 gives DX, 3 gives DX + DY, 4 gives DX * DY, and 5 or 6 divide evenly over
        /// the group's cells. Example: 4 cells give 0.25. An empty group and any other value give
        /// 1.
        /// </summary>
        public static double RQSMUL(BoundaryGroup bcGroup, Cell cell)
        {
            switch ((int)bcGroup.FlowMultiplier)
            {
                case 1: // Multiply By Pipe Diameter DY
                    return cell.DY;
                case 2: // Multiply By Pipe Diameter DX
                    return cell.DX;
                case 3: // Multiply By Pipe Diameter DX + DY
                    return cell.DX + cell.DY;
                case 4: // Multiply By Pipe Diameter DX * DY
                    return cell.DX * cell.DY;
                case 5: // Divide between Boundary Cells
                    if (bcGroup.Cells.Count > 0)
                        return 1.0f / bcGroup.Cells.Count;
                    else
                        return 1.0;
                case 6: // Divide between Boundary Cells of Same Type
                    if (bcGroup.Cells.Count > 0)
                        return 1.0f / bcGroup.Cells.Count;
                    else
                        return 1.0;
                default:
                    return 1.0;
            }
        }

        /// <summary>
        /// Sums structure flow over every cell of a Struct group for one water level. For each
        /// cell, the upstream cell's bed elevation BELV is subtracted to get a head, which is
        /// passed as the waterLevel argument of GetBC_HS_Flow. bndIdx follows group.Cells order, so
        /// that method reads the same cell record.
        /// </summary>
        public static double GetBCGrp_HS_Flow(Model model, BoundaryGroup bcGroup, double waterLevel, double HDP = -999)
        {
            double head = 0.0;
            double Q = 0;
            int bndIdx = 0;

            foreach (BcStructCell bcCell in bcGroup.Cells)
            {
                // Every cell of the group is cast to BcStructCell, so the group must hold only
                // structure records.
                Cell cell = model.Grid.Cell(bcCell.IQCTLU, bcCell.JQCTLU);
                head = waterLevel - cell.BELV;

                Q += GetBC_HS_Flow(model, bcGroup, bndIdx, head, HDP);
                bndIdx++;
            }

            return Q;
        }

        /// <summary>
        /// Get Boundary Head vs. Flow Data for Specfic Boundary Group
        /// </summary>
        /// <param name="model"></param>
        /// <param name="bcGroup"></param>
        /// <param name="bcIdx"></param>
        /// <param name="waterLevel"></param>
        /// <param name="HDP"></param>
        /// <returns></returns>
        public static double GetBC_HS_Flow(Model model, BoundaryGroup bcGroup, int bcIdx, double waterLevel, double HDP = -999)
        {
            // Looks up one structure cell's flow in its rating table, model.FLOWTABLE[PrimaryId -
            // 1] (PrimaryId is 1-based). The input is shifted by the table's TimeOffset and the
            // cell's OFF_U, then scaled by ValueScale. Below the table's first HU the result is 0.
            // With InType < 2, the flow is interpolated per layer and summed, and negative values
            // are clamped to 0. The total is then scaled by the cell size according to
            // FlowMultiplier. With InType >= 2, no interpolation runs and the result stays 0.
            double Qh1 = 0.0;
            double H1 = 0.0;
            double head = 0.0;
            double Q = 0.0;

            head = waterLevel;

            BcStructCell bcCell = (BcStructCell)bcGroup.Cells[bcIdx];
            Cell cell = model.Grid.Cell(bcCell.IQCTLU, bcCell.JQCTLU);

            if (bcGroup.FlowControlType == FlowControlType.FlowderivedfromUSEleWholeChannelRC
                || bcGroup.FlowControlType == FlowControlType.FlowderivedfromUpstreamDepth
                || bcGroup.FlowControlType == FlowControlType.FlowderivedfromUpstreamDepthwithLowChord)

            {
                // For the three depth-driven control types, the input is used as a depth and the
                // bed elevation is not added. A depth below the hydrodynamic wet threshold HWET
                // gives zero flow.
                Qh1 = head + model.FLOWTABLE[bcGroup.PrimaryId - 1].TimeOffset + bcCell.OFF_U;
                if (head < model.HydroModule.HWET)
                    return 0.0;
            }
            else
            {
                // For all other control types, the cell's bed elevation BELV is added before the
                // table lookup.
                Qh1 = head + cell.BELV + model.FLOWTABLE[bcGroup.PrimaryId - 1].TimeOffset + bcCell.OFF_U;
            }

            Qh1 *= model.FLOWTABLE[bcGroup.PrimaryId - 1].ValueScale;

            // Test to see if boundary head behind HQDATA(1,1)
            if (Qh1 < model.FLOWTABLE[bcGroup.PrimaryId - 1].HU[0]) return 0.00;

            if (model.FLOWTABLE[bcGroup.PrimaryId - 1].InType < 2) //Interpolate  
            {
                //Get time array location
                int idxL = 0;
                // The search starts at 1 and finds the first row whose HU exceeds Qh1, so rows
                // idxL-1 and idxL bracket it. Example: HU {0, 1, 2} and Qh1 1.5 give idxL = 2, and
                // interpolation runs between HU[1] and HU[2].
                idxL = 1;
                while (idxL < model.FLOWTABLE[bcGroup.PrimaryId - 1].RowCnt)
                {
                    if (Qh1 < model.FLOWTABLE[bcGroup.PrimaryId - 1].HU[idxL]) break;
                    idxL++;
                }

                // When Qh1 is at or above every HU, idxL is clamped to the last row, so the final
                // table segment is used.
                if (idxL >= model.FLOWTABLE[bcGroup.PrimaryId - 1].RowCnt) idxL = model.FLOWTABLE[bcGroup.PrimaryId - 1].RowCnt - 1;   // Do not extrapolate

                // Gets entire vertially averaged flow
                for (int k = cell.KL - 1; k < model.Grid.KC; k++)
                {
                    // Find interpolated flow
                    H1 = Utilities.Interpolate_Linear(Qh1,
                                model.FLOWTABLE[bcGroup.PrimaryId - 1].HU[idxL - 1],
                                model.FLOWTABLE[bcGroup.PrimaryId - 1].QCTL[k, idxL - 1, 0],
                                model.FLOWTABLE[bcGroup.PrimaryId - 1].HU[idxL], model.FLOWTABLE[bcGroup.PrimaryId - 1].QCTL[k, idxL, 0]);

                    if (H1 < 0)
                    {
                        H1 = 0;
                    }
                    else
                    {
                        int m_unit_conv = 1;
                        H1 = H1 * m_unit_conv;
                    }

                    Q += H1;
                }
            }

            // These enum members scale by DY, DX, DX + DY and DX * DY. Any other FlowMultiplier
            // value leaves Q unscaled.
            if (bcGroup.FlowMultiplier == BoundaryFlowMultiplier.BoundaryFlowMultiplier2)
            {
                Q *= cell.DY;
            }
            else if (bcGroup.FlowMultiplier == BoundaryFlowMultiplier.BoundaryFlowMultiplier3)
            {
                Q *= cell.DX;
            }
            else if (bcGroup.FlowMultiplier == BoundaryFlowMultiplier.BoundaryFlowMultiplier4)
            {
                Q *= cell.DX + cell.DY;
            }
            else if (bcGroup.FlowMultiplier == BoundaryFlowMultiplier.BoundaryFlowMultiplier5)
            {
                Q *= cell.DX * cell.DY;
            }

            return Q;
        }

        /// <summary>
        /// Get Boundary Head Data for a Water Surface Elevation Series
        /// </summary>
        /// <param name="model"></param>
        /// <param name="pser"></param>
        /// <param name="time"></param>
        /// <returns></returns>

        private static double Get_CurSeriesHead(Model model, WSELDataSeries pser, double time)
        {
            // Interpolates a water-surface series at the given time. A null series gives 0. A time
            // before the first entry returns the first value of column 0 with no offset. Otherwise
            // the first entry later than the time closes the interval. A time at or after the last
            // entry finds no interval and returns 0.
            double retValue = 0.0;
            if (pser == null) return retValue;

            if (time < pser.Times[0]) return pser.Values[0, 0];   // Before Start

            for (int i = 1; i < pser.Times.Length; i++)
            {
                if (time < pser.Times[i])
                {
                    retValue = Utilities.Interpolate_Linear(time, pser.Times[i - 1], pser.Values[i - 1, 0], pser.Times[i], pser.Values[i, 0]);
                    // MiscData[1] is added to the interpolated column 0. When InType > 0, column 1
                    // is interpolated as well and MiscData[1] is added a second time.
                    retValue += pser.MiscData[1];  //F1[3] offset in code at beginning of simulation
                    if (pser.InType <= 0) break;

                    retValue += Utilities.Interpolate_Linear(time, pser.Times[i - 1], pser.Values[i - 1, 1], pser.Times[i], pser.Values[i, 1]);
                    retValue += pser.MiscData[1];     //F1[3] offset in code at beginning of simulation
                    break;
                }
            } // end for loop 

            return retValue;
        }

        /// <summary>
        /// Calculate Tide for Harmonic DataSeries
        /// </summary>    
        private static void SetTide(Model model, HarmonicDataSeries harser, List<BcLevelCell> cells)
        {
            // Fills each cell's PCB and PSB arrays with the cosine and sine amplitudes of every
            // tidal constituent, which Get_CurBCHead combines with the current phase. The arrays
            // are replaced on every call, so any earlier values are discarded. Any NPFORT other
            // than 0, 1 or 2 leaves them all zero. A null series returns before any cell is
            // touched.
            double tideArg = 0;

            double PCOORD;
            double PCOA;
            double PCOB;
            double G1;
            double WGTA;
            double WGTB;

            if (harser == null) return;

            foreach (BcLevelCell cell in cells)
            {
                // An NPFOR outside 0..model.NPFOR is reset to 0 on the cell record itself, so this
                // call changes the model's data.
                if ((cell.NPFOR < 0) || (cell.NPFOR > model.NPFOR))
                {
                    cell.NPFOR = 0;
                }

                cell.PCB = new float[model.MTIDE];
                cell.PSB = new float[model.MTIDE];
            }


            //NPFORT = type of tide explict or weighted
            if (model.NPFORT == 0)
            {
                foreach (BcLevelCell cell in cells)
                {
                    for (int NB = 0; NB < model.MTIDE; NB++)
                    {
                        // With NPFORT 0, every cell gets the same amplitude AMP1, split by the
                        // phase angle 2π·PHA1/PERIOD.
                        tideArg = 2 * Math.PI * harser.Tides[NB].PHA1 / harser.Tides[NB].PERIOD;
                        cell.PCB[NB] = (float)(harser.Tides[NB].AMP1 * Math.Cos(tideArg));
                        cell.PSB[NB] = (float)(harser.Tides[NB].AMP1 * Math.Sin(tideArg));
                    }
                }
            }
            else if (model.NPFORT == 1) //type of tide explict or weighted
            {
                int i = 0;
                foreach (BcLevelCell cell in cells)
                {
                    // With NPFORT 1, the amplitude is a quadratic in the cell's TPCOORDS value p:
                    // AMP1 + AMP2·p + AMP3·p², applied to the same phase. Example: AMP1 1, AMP2
                    // 0.4, AMP3 0.2 and p 0.5 give 1 + 0.2 + 0.05 = 1.25.
                    PCOORD = cell.TPCOORDS;
                    for (int NB = 0; NB < model.MTIDE; NB++)
                    {
                        tideArg = 2 * Math.PI * harser.Tides[NB].PHA1 / model.Tides[NB].PERIOD;
                        PCOA = harser.Tides[NB].AMP1 * Math.Cos(tideArg);
                        PCOB = harser.Tides[NB].AMP1 * Math.Sin(tideArg);
                        PCOA += harser.Tides[NB].AMP2 * Math.Cos(tideArg) * PCOORD;
                        PCOB += harser.Tides[NB].AMP2 * Math.Sin(tideArg) * PCOORD;
                        PCOA += harser.Tides[NB].AMP3 * Math.Cos(tideArg) * PCOORD * PCOORD;
                        PCOB += harser.Tides[NB].AMP3 * Math.Sin(tideArg) * PCOORD * PCOORD;
                        cell.PCB[NB] = (float)PCOA;
                        cell.PSB[NB] = (float)PCOB;
                    }
                    i++;
                }
            }
            else if (model.NPFORT == 2) //type of tide explict or weighted
            {
                int i = 0;
                foreach (BcLevelCell cell in cells)
                {
                    PCOORD = cell.TPCOORDS;
                    for (int NB = 0; NB < model.MTIDE; NB++)
                    {
                        // With NPFORT 2, the AMP2 and AMP3 weights depend on p and the
                        // constituent's PFX. Both are divided by G1 = PFX·(1 - PFX). When PFX is 0
                        // or 1, G1 is 0, and the weights fall back to p and p², the same as NPFORT
                        // 1.
                        G1 = harser.Tides[NB].PFX * (1 - harser.Tides[NB].PFX);
                        WGTA = PCOORD * harser.Tides[NB].PFX * (PCOORD - harser.Tides[NB].PFX);
                        WGTB = PCOORD * (1 - PCOORD);
                        if (G1 == 0)
                        {
                            WGTA = PCOORD;
                            WGTB = PCOORD * PCOORD;
                        }
                        else
                        {
                            WGTA /= G1;
                            WGTB /= G1;
                        }
                        tideArg = 2 * Math.PI * harser.Tides[NB].PHA1 / model.Tides[NB].PERIOD;
                        PCOA = harser.Tides[NB].AMP1 * Math.Cos(tideArg);
                        PCOB = harser.Tides[NB].AMP1 * Math.Sin(tideArg);
                        PCOA += harser.Tides[NB].AMP2 * Math.Cos(tideArg) * WGTA;
                        PCOB += harser.Tides[NB].AMP2 * Math.Sin(tideArg) * WGTA;
                        PCOA += harser.Tides[NB].AMP3 * Math.Cos(tideArg) * WGTB;
                        PCOB += harser.Tides[NB].AMP3 * Math.Sin(tideArg) * WGTB;
                        cell.PCB[NB] = (float)PCOA;
                        cell.PSB[NB] = (float)PCOB;
                    }
                    i++;
                }
            }
        }

        /// <summary>
        /// Read BC Head Time Varying Data
        /// </summary>
        /// <param name="model"></param>
        /// <param name="group"></param>
        /// <param name="pser"></param>
        /// <param name="harser"></param>
        /// <param name="Type"></param>
        /// <param name="time"></param>
        /// <returns></returns>
        public static double Get_CurBCHead(Model model, BoundaryGroup group, WSELDataSeries pser, HarmonicDataSeries harser, int Type, double time)
        {
            // Returns the series head at the given time plus the astronomical tide from harser. A
            // null harser returns the series head alone. The tide is the sum over constituents of
            // PCB·cos + PSB·sin, built by SetTide and taken from the first cell only. An empty
            // cell list returns the series head without tide.
            double retValue = Get_CurSeriesHead(model, pser, time);

            // Get Astronomical Tide
            if (harser == null) return retValue;

            List<BcLevelCell> cells = new List<BcLevelCell>();
            BcLevelCell cell = new BcLevelCell(model);

            cells.Clear();

            // When the model has any Level groups, the group's own cells are used, and SetTide
            // writes into those records. Without Level groups, a fresh cell with no spatial
            // weighting is used instead.
            if (model.BcGroupLevel.Count > 0)
            {
                foreach (BcLevelCell wseData in group.Cells)
                {
                    cells.Add(wseData);
                }
            }
            else
            {
                cell.PCB = new float[model.MTIDE];
                cell.PSB = new float[model.MTIDE];
                cells.Add(cell);
            }

            if (cells.Count < 1) return retValue;
            
            double tdecmal = 0;

            double[] CosWs;
            double[] SinWs;

            tdecmal = 0.0;
            CosWs = new double[model.MTIDE];
            SinWs = new double[model.MTIDE];

            if (model.MTIDE > 0)
            {
                for (int nb = 0; nb < model.MTIDE; nb++)
                {
                    // The phase is the time into the current cycle. Time in days is turned into
                    // seconds, the whole cycles are dropped, and the remainder is scaled to
                    // radians. Example: PERIOD 43200 s and time 1.25 days give 108000 s, which is
                    // 2.5 cycles. The remainder of 0.5 cycle (21600 s) gives an angle of π, so the
                    // cosine is -1.
                    tdecmal = (time * 24 * 60 * 60) / model.Tides[nb].PERIOD;
                    tdecmal = (tdecmal - (int)tdecmal) * model.Tides[nb].PERIOD;
                    tdecmal = 2 * Math.PI * tdecmal / model.Tides[nb].PERIOD;
                    CosWs[nb] = Math.Cos(tdecmal);
                    SinWs[nb] = Math.Sin(tdecmal);
                }
            }

            // Type is cast to BoundaryType, but both branches run the same steps, so every value
            // gives the same result.
            BoundaryType bType = (BoundaryType)Type;
            switch (bType)
            {
                // Add in Harmonic Tides for Level Boundaries
                case BoundaryType.East:
                case BoundaryType.North:
                case BoundaryType.South:
                case BoundaryType.West:
                    SetTide(model, harser, cells);
                    for (int nb = 0; nb < model.MTIDE; nb++)
                    {
                        cell = cells[0];
                        // The length check skips constituents beyond the coefficient array, so a
                        // cell whose arrays are shorter than MTIDE adds only the constituents it
                        // has.
                        if (cell.PCB != null && nb < cell.PCB.Length)
                        {
                            retValue += (cell.PCB[nb] * CosWs[nb] + cell.PSB[nb] * SinWs[nb]);
                        }
                    }
                    break;
                default:
                    SetTide(model, harser, cells);
                    for (int nb = 0; nb < model.MTIDE; nb++)
                    {
                        cell = cells[0];
                        if (cell.PCB != null && nb < cell.PCB.Length)
                        {
                            retValue += (cell.PCB[nb] * CosWs[nb] + cell.PSB[nb] * SinWs[nb]);
                        }
                    }
                    break;
            }

            return retValue;
        }

        /// <summary>
        /// Same series-plus-tide sum, without a group argument. Constituents with Speed 0 keep cos
        /// and sin at 0 and add nothing. With isRawTide, the tide is built for a throwaway cell
        /// with default spatial values. Otherwise the first cell of the first Level group is used,
        /// and its PCB/PSB are rewritten in the model. With no Level groups, only the series head
        /// is returned.
        /// </summary>
        public static double Get_CurBCHead(Model model, WSELDataSeries pser, HarmonicDataSeries harser, double time, bool isRawTide)
        {
            double[] CosWs, SinWs;
            double tideArg = 0.0, retValue = 0.0;

            CosWs = new double[model.MTIDE];
            SinWs = new double[model.MTIDE];

            if (model.MTIDE > 0)
            {
                for (int nb = 0; nb < model.MTIDE; nb++)
                {
                    if (model.Tides[nb].Speed != 0)
                    {
                        // The same modulo-period phase as the other overload: whole cycles since
                        // time zero are removed before the angle is taken.
                        tideArg = (time * 24 * 60 * 60) / model.Tides[nb].PERIOD;
                        tideArg = (tideArg - (int)tideArg) * model.Tides[nb].PERIOD;
                        tideArg = 2 * Math.PI * tideArg / model.Tides[nb].PERIOD;
                        CosWs[nb] = Math.Cos(tideArg);
                        SinWs[nb] = Math.Sin(tideArg);
                    }
                }
            }
            retValue = Get_CurSeriesHead(model, pser, time);

            List<BcLevelCell> cells = new List<BcLevelCell>();

            cells.Clear();
            if (isRawTide)
            {
                var bcel = new BcLevelCell(model);
                bcel.PCB = new float[model.MTIDE];
                bcel.PSB = new float[model.MTIDE];
                cells.Add(bcel);

                SetTide(model, harser, cells);
                for (int nb = 0; nb < model.MTIDE; nb++)
                {
                    retValue += (cells[0].PCB[nb] * CosWs[nb] + cells[0].PSB[nb] * SinWs[nb]);
                }
            }
            else
            {
                if (model.BcGroupLevel.Count > 0)
                {
                    BcLevelCell cell = (BcLevelCell)model.BcGroupLevel[0].Cells[0];
                    cells.Add(cell);
                    SetTide(model, harser, cells);
                    for (int nb = 0; nb < model.MTIDE; nb++)
                    {
                        BcLevelCell bncel = (BcLevelCell)model.BcGroupLevel[0].Cells[0];

                        retValue += (bncel.PCB[nb] * CosWs[nb] + bncel.PSB[nb] * SinWs[nb]);

                    }
                }
               
            }
            return retValue;
        }


        //  Body of main context menu items

        public override ContextMenuStrip InitContexMenu()
        {
            // Builds a new menu each time it is called, replacing m_menu. "Zoom to Layer" is added
            // only outside the 3D view, and "Export Label Settings" only if a label list exists
            // when the menu is built. Both checks use the state at call time and are not
            // re-evaluated later.
            m_menu = new ContextMenuStrip();
            m_menu.Items.Add(new ToolStripMenuItem("Properties ...", null,
                new EventHandler(ChangePropertiesClick)));
            if (!this.m_isView3D)
            {
                m_menu.Items.Add(new ToolStripMenuItem("Zoom to Layer", null,
                    new EventHandler(ViewExtentClick)));
            }
            m_menu.Items.Add(new ToolStripMenuItem("Edit ...", null,
                new EventHandler(ModifyDataClick)));
            m_menu.Items.Add(new ToolStripMenuItem("Export ...", null,
            new EventHandler(ExportBoundaryClick)));
            if (this.m_label_list != null)
            {
                m_menu.Items.Add(new ToolStripMenuItem("Export Label Settings...", null,
                    new EventHandler(SaveLabelSettingsClick)));
            }
            m_menu.Items.Add(new ToolStripMenuItem("Load Label Settings...", null,
                new EventHandler(LoadLabelSettingsClick)));
            m_menu.Items.Add("-");
            m_menu.Items.Add(new ToolStripMenuItem("Remove", null,
                new EventHandler(RemoveLayerClick)));

            return m_menu;
        }

        /// <summary>
        /// Opens the options dialog modally. The manager refresh and the properties-changed event
        /// then run whatever the dialog returned.
        /// </summary>
        public override void ChangePropertiesClick(object sender, EventArgs e)
        {
            var frm = new frmBoundaryOptions(this);
            Utilities.SetControlCenter(this.Manager.Parent, frm);

            frm.ShowDialog(this.Manager.Parent);

            this.m_manager.RefreshData();

            this.OnPropertiesChanged(sender, e);
        }

        // Export Boundary Information to File
        public void ExportBoundaryClick(object sender, EventArgs e)
        {
            // FilterIndex is 1-based: 1 writes the .dat format to the chosen name unchanged, 2
            // forces a .ldb extension, and any other value forces .p2d. Errors raised while
            // choosing or dispatching are shown in a dialog. The three writers catch their own
            // file errors.
            try
            {
                SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                saveFileDialog1.Filter = "Data Files (*.dat)|*.dat|Land Boundary (*.ldb)|*.ldb|P2D Files (*.p2d)|*.p2d";
                saveFileDialog1.FilterIndex = 1;
                saveFileDialog1.InitialDirectory = FolderSettings.GetWorkingFolder();

                if (saveFileDialog1.ShowDialog(this.Manager.Parent) != DialogResult.OK)
                    return;

                // The chosen folder becomes the working folder, so the next file dialog opens
                // there.
                FolderSettings.SetWorkingFolder(Path.GetDirectoryName(saveFileDialog1.FileName));

                Cursor.Current = Cursors.WaitCursor;

                Cursor.Current = Cursors.Default;

                if (saveFileDialog1.FilterIndex == 1)
                {
                    ExportBoundaryDat(saveFileDialog1.FileName);
                }
                else if (saveFileDialog1.FilterIndex == 2)
                {
                    ExportBoundaryLDB(Path.ChangeExtension(saveFileDialog1.FileName, ".ldb"));
                }
                else
                {
                    ExportBoundaryP2D(Path.ChangeExtension(saveFileDialog1.FileName, ".p2d"));
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Writes a header with the export time, the projection WKT (only when a coordinate system
        /// is set) and the UTM zone. It then writes the groups of each list in the order Flow,
        /// Level, WR, Struct, Jet. File errors are reported through CommonLib, not thrown to the
        /// caller.
        /// </summary>
        public void ExportBoundaryLDB(string fileName)
        {
            try
            {
                using (var fo = new StreamWriter(fileName))
                {
                    fo.WriteLine("* Boundary Locations exported on {0}", DateTime.Now.ToString(EVRALIX.Common.SystemHelpers.StringConstants.FormatDateTime));
                    if (_coordSys != null)
                    {
                        fo.WriteLine("*Projection={0}", _coordSys.WKT);
                    }
                    fo.WriteLine("$ UTMZone: {0}", m_model.UTMZ);

                    WriteBoundariesLDB(fo, this.m_model.BcGroupFlow);
                    WriteBoundariesLDB(fo, this.m_model.BcGroupLevel);
                    WriteBoundariesLDB(fo, this.m_model.BcGroupWR);
                    WriteBoundariesLDB(fo, this.m_model.BcGroupStruct);
                    WriteBoundariesLDB(fo, this.m_model.BcGroupJet);
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }
        }

        /// <summary>
        /// Same header and group order as the LDB export, but each group is written as a single
        /// point line.
        /// </summary>
        public void ExportBoundaryDat(string fileName)
        {
            try
            {
                using (var fo = new StreamWriter(fileName))
                {
                    fo.WriteLine("* Boundary Locations exported on {0}", DateTime.Now.ToString(EVRALIX.Common.SystemHelpers.StringConstants.FormatDateTime));
                    if (_coordSys != null)
                    {
                        fo.WriteLine("*Projection={0}", _coordSys.WKT);
                    }
                    fo.WriteLine("$ UTMZone: {0}", m_model.UTMZ);

                    WriteBoundariesDat(fo, this.m_model.BcGroupFlow);
                    WriteBoundariesDat(fo, this.m_model.BcGroupLevel);
                    WriteBoundariesDat(fo, this.m_model.BcGroupWR);
                    WriteBoundariesDat(fo, this.m_model.BcGroupStruct);
                    WriteBoundariesDat(fo, this.m_model.BcGroupJet);
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }
        }

        /// <summary>
        /// Writes one "x y name" line per group at the first cell's location. Empty groups and
        /// groups whose first cell has no location are left out.
        /// </summary>
        public void WriteBoundariesDat(StreamWriter fo, List<BoundaryGroup> boundaries)
        {
            Point3D pt;
            foreach (BoundaryGroup group in boundaries)
            {
                if (group.Cells.Count > 0)
                {
                    BoundaryCell firstItem = group.Cells[0];
                    pt = firstItem.Location(m_model.Grid);
                    if (pt != null)
                    {
                        double x = pt.X;
                        double y = pt.Y;

                        fo.WriteLine("{0} {1} {2}", x, y, group.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Groups with more than one cell become a polyline: the name, a "count 2" line, then one x
        /// y line per located cell. A single-cell group becomes two 2-point segments of the same
        /// name crossing the cell. Example: a cell at (1000, 2000) gives (950, 2000)-(1050, 2000)
        /// and (1000, 1950)-(1000, 2050). The ±50 is in the same units as the cell coordinates.
        /// Empty groups write nothing.
        /// </summary>
        public void WriteBoundariesLDB(StreamWriter fo, List<BoundaryGroup> boundaries)
        {
            Point3D pt;
            foreach (BoundaryGroup group in boundaries)
            {
                if (group.Cells.Count > 1)
                {
                    fo.WriteLine(group.Name);
                    fo.WriteLine("{0}  {1}", group.Cells.Count, 2);

                    foreach (BoundaryCell bcell in group.Cells)
                    {
                        pt = bcell.Location(m_model.Grid);
                        if (pt != null)
                        {
                            double x = pt.X;
                            double y = pt.Y;

                            fo.WriteLine("{0} {1}", x, y);
                        }
                    }
                }
                else if (group.Cells.Count == 1)
                {
                    var bcell = group.Cells[0];
                    pt = bcell.Location(m_model.Grid);
                    if (pt != null)
                    {
                        fo.WriteLine(group.Name);
                        fo.WriteLine("{0}  {1}", 2, 2);
                        // Use East Longitude
                        double x = pt.X - 50;
                        double y = pt.Y;
                        fo.WriteLine("{0} {1}", x, y);

                        x = pt.X + 50;
                        y = pt.Y;
                        fo.WriteLine("{0} {1}", x, y);

                        fo.WriteLine(group.Name);
                        fo.WriteLine("{0}  {1}", 2, 2);
                        // Use South Latitude
                        x = pt.X;
                        y = pt.Y - 50;
                        fo.WriteLine("{0} {1}", x, y);

                        x = pt.X;
                        y = pt.Y + 50;
                        fo.WriteLine("{0} {1}", x, y);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the other two exports, this one writes no timestamp line. The header has only the
        /// projection and UTM zone.
        /// </summary>
        public void ExportBoundaryP2D(string fileName)
        {
            try
            {
                using (var fo = new StreamWriter(fileName))
                {
                    if (_coordSys != null)
                    {
                        fo.WriteLine("*Projection={0}", _coordSys.WKT);
                    }
                    fo.WriteLine("$ UTMZone: {0}", m_model.UTMZ);

                    WriteBoundariesP2D(fo, this.m_model.BcGroupFlow);
                    WriteBoundariesP2D(fo, this.m_model.BcGroupLevel);
                    WriteBoundariesP2D(fo, this.m_model.BcGroupWR);
                    WriteBoundariesP2D(fo, this.m_model.BcGroupStruct);
                    WriteBoundariesP2D(fo, this.m_model.BcGroupJet);
                }
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(fileName, ex);
            }
        }

        /// <summary>
        /// Each group is a block of its name, the x y lines of its located cells, and a closing
        /// "*". An empty group still writes its name and the "*" line.
        /// </summary>
        public void WriteBoundariesP2D(StreamWriter fo, List<BoundaryGroup> boundaries)
        {
            Point3D pt;
            foreach (BoundaryGroup group in boundaries)
            {
                fo.WriteLine(group.Name);
                foreach (BoundaryCell bcell in group.Cells)
                {
                    pt = bcell.Location(m_model.Grid);
                    if (pt != null)
                    {
                        double x = pt.X;
                        double y = pt.Y;

                        fo.WriteLine("{0} {1}", x, y);
                    }
                }
                fo.WriteLine("*");
            }
        }

        /// <summary>
        /// Saves the layer's display settings under a [Labels] section, followed by the label
        /// entries from the label list. The file can be read back by LoadLabelSettingsClick, which
        /// reads the same section name.
        /// </summary>
        public void SaveLabelSettingsClick(object sender, EventArgs e)
        {
            if (m_label_list == null) return;
            try
            {
                SaveFileDialog saveFileDialog1 = new SaveFileDialog();
                saveFileDialog1.Filter = "Label Files|*.lbl|All Files|*.*";
                saveFileDialog1.FilterIndex = 1;
                saveFileDialog1.InitialDirectory = FolderSettings.GetWorkingFolder();

                if (saveFileDialog1.ShowDialog(this.Manager.Parent) != DialogResult.OK)
                    return;

                FolderSettings.SetWorkingFolder(Path.GetDirectoryName(saveFileDialog1.FileName));



                using (var fo = new StreamWriter(saveFileDialog1.FileName))
                {
                    string LinkBlock = "Labels";
                    fo.WriteLine("[{0}]", LinkBlock);
                    fo.WriteLine("ID={0}", ID);
                    // " Labels" is appended so the saved block is named apart from the layer
                    // itself.
                    fo.WriteLine("Name={0}", Name + " Labels");
                    if (CoordSys != null) fo.WriteLine("Projection={0}", CoordSys.WKT);
                    fo.WriteLine("Shading={0}", (int)m_shading);
                    fo.WriteLine("Type={0}", (int)m_type);
                    fo.WriteLine("Active={0}", m_active);
                    fo.WriteLine("Editable={0}", m_editable);
                    fo.WriteLine("Labeled={0}", m_labeled);
                    fo.WriteLine("Legend={0}", m_legend);
                    fo.WriteLine("Marker={0}", m_showmarker);
                    fo.WriteLine("ShowLine={0}", m_showline);
                    fo.WriteLine("Selectable={0}", m_selectable);
                    fo.WriteLine("Selected={0}", m_selected);
                    fo.WriteLine("Smooth={0}", m_smooth);
                    fo.WriteLine("Visible={0}", m_visible);
                    fo.WriteLine("FileName={0}", m_fileName);
                    fo.WriteLine("Size={0}", m_size);
                    fo.WriteLine("LabelFormat={0}", m_label_format);

                    m_label_list.WriteIniFile(fo, LinkBlock, "Labels");
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Reads label settings from the [Labels] section of a chosen file. A label list is created
        /// first if none exists, so loading works even on a layer that was built without a model.
        /// </summary>
        public void LoadLabelSettingsClick(object sender, EventArgs e)
        {

            try
            {
                OpenFileDialog openFileDialog1 = new OpenFileDialog();
                openFileDialog1.Filter = "Label Files|*.lbl|All Files|*.*";
                openFileDialog1.FilterIndex = 1;
                openFileDialog1.InitialDirectory = FolderSettings.GetWorkingFolder();

                if (openFileDialog1.ShowDialog(this.Manager.Parent) != DialogResult.OK)
                    return;

                FolderSettings.SetWorkingFolder(Path.GetDirectoryName(openFileDialog1.FileName));

                m_label_list = m_label_list ?? new LabelList();

                using (var fi = new IniFile(openFileDialog1.FileName))
                {
                    string LinkBlock = "Labels";

                    m_label_list.ReadIniFile(fi, LinkBlock, "Labels");
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }


        /// <summary>
        /// Writes the base layer settings, then the labels only when there are 200 or fewer. For
        /// example, a layer with 201 labels saves no label entries, and its labels must be
        /// regenerated from the model instead.
        /// </summary>
        public override void WriteIniFile(StreamWriter fo, string section)
        {
            base.WriteIniFile(fo, section);
            if (m_label_list.Count <= 200)
            {
                m_label_list.WriteIniFile(fo, section, "Labels");
            }
        }
        /// <summary>
        /// Same 200-label limit as the StreamWriter overload, so both save paths store or skip
        /// labels the same way.
        /// </summary>
        public override void WriteIniFile(IniFile fi, string section)
        {
            base.WriteIniFile(fi, section);
            if (m_label_list.Count <= 200)
            {
                m_label_list.WriteIniFile(fi, section, "Labels");
            }
        }

        /// <summary>
        /// The 200-label check uses the list already in memory, such as the one the constructor
        /// generated, not the number of entries in the file. ReDraw runs after reading so the
        /// restored settings appear.
        /// </summary>
        public override void ReadIniFile(IniFile fi, string section)
        {
            base.ReadIniFile(fi, section);
            if (m_label_list.Count <= 200)
            {
                m_label_list.ReadIniFile(fi, section, "Labels");
            }
            this.ReDraw();
        }


    }
}
