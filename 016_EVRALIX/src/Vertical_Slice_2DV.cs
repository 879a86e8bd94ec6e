/*
 * Draws a vertical cross-section along a chain of cells, one column per cell, and then colours
 * those columns with values for a chosen time. Binding2DV gathers the visible cells of each
 * profile and fetches bed elevation, water depth and any bed or ice thickness for them. It then
 * sizes each column from the spacing of neighbouring cells and builds its boxes with GetProfileWC,
 * GetProfileBed or GetProfileIce. UpdateTimes then reads the layer's parameter for those same
 * cells and stores one value per box in each CellProfile. The two passes share the static m_cells,
 * cellIdx, Toplayer, LayThicks and IceThk arrays, so Binding2DV must run before UpdateTimes, which
 * does nothing while m_cells is null.
 */
using EVRALIX.Common;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EE;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Parameter;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Parameters = EVRALIX.Common.Enums.Parameters;

namespace EVRALIX
{
    /// <summary>
    /// Every method here is static and works through the static fields below, so only one slice's
    /// cell list and bed and ice arrays are held at a time.
    /// </summary>
    public class Vertical_Slice_2DV
    {
        #region Data

        protected float[][] m_values;
        protected double m_min, m_max;
        protected ColorRamp m_colorramp = new ColorRamp();

        /// <summary>
        /// Holds the visible cells of the profile most recently bound by Binding2DV, in
        /// CellProfiles order. It stays null until the first bind, and UpdateTimes returns early
        /// while it is null.
        /// </summary>
        protected static List<Cell> m_cells;



        /// <summary>
        /// Holds zero-based cell indices (ID - 1) in the same order as m_cells. Every parameter
        /// read passes it so that results come back one entry per slice cell.
        /// </summary>
        protected static int[] cellIdx;
        /// <summary>
        /// Holds the bed layer thicknesses for each slice cell, indexed like m_cells.
        /// </summary>
        protected static float[][] LayThicks;
        /// <summary>
        /// Holds the top bed layer number for each slice cell, indexed like m_cells.
        /// </summary>
        protected static int[] Toplayer;
        /// <summary>
        /// Holds the ice thickness for each slice cell, indexed like m_cells. GetProfileIce draws
        /// nothing while this is null.
        /// </summary>
        protected static float[] IceThk;

        #endregion
        #region Methods

		/// <summary>
		/// Reads layered bed thickness from the model's Thick parameter for the given cells, using
		/// a default FieldRequest.
		/// </summary>
		public static float[][] GetBedThick(Model model, double time, int timeIdx, int[] cellIdx = null)
        {
            // The cast assumes that the Thick parameter, when the model has one, is a
            // BedSedimentThickness; any other type throws InvalidCastException. A null result
            // makes the method build a new BedSedimentThickness instead.
            EVRALIX.EFDC.Parameter.BedSedimentThickness tb = (EVRALIX.EFDC.Parameter.BedSedimentThickness)model.GetParameter(Parameters.Thick);
            if (tb == null)
                tb = new BedSedimentThickness(model);

            var op = new EVRALIX.EFDC.FieldData.FieldRequest();
            return tb.GetLayeredValues(time, timeIdx, op, cellIdx);
        }

        /// <summary>
        /// Gets the ice thickness for the profile cells
        /// </summary>
        private static float[] GetIceThick(Model model, double time, int timeIdx, int[] cellIdx = null)
        {
            // Holds the number of requested cells, or the model's LC count when no index list is
            // given.
            int cnt = cellIdx == null ? model.Grid.LC : cellIdx.Length;
            float[] thks = new float[cnt];

            Parameter par = model.GetParameter(Parameters.ICEH);
            double[] times = model.GetTimes(par.ID, false);
            // Only the first outer slice and the first layer of each cell are used below.
            float[][][] load1 = par.GetValues(time, timeIdx, cellIdx);

            // A null result is returned as is and ends up in IceThk, so GetProfileIce then returns
            // without drawing.
            if (load1 == null) return null;

            for (int i = 0; i < cnt; i++)
            {
                thks[i] = load1[0][i][0];
            }

            return thks;
        }

        /// <summary>
        /// Stacks one box per active water layer, starting at Ypt[0] (the bed elevation), with box
        /// height Depth times the layer's DZC fraction. Xpt[0] is the column's left edge and Xpt[1]
        /// its width. Example: Depth 10, KL 1, KC 3, DZC [0.2, 0.3, 0.5], Ypt[0] -10 gives boxes at
        /// -10 with height 2, at -8 with height 3 and at -5 with height 5.
        /// </summary>
        private static void GetProfileWC(Model model, ChartProfile chartprof, CellProfile prf, ref RectangleD lrec, double[] Xpt, double[] Ypt)
        {
            int j = 0;

            chartprof.Type = ProfileType.BOXVALS;
            // The boxes are cleared so that rebinding replaces this cell's column rather than
            // adding to it.
            prf.Boxs.Clear();

            // 2D // Layers % Z0 to LAYKC+1
            if (model.Grid.KC == 1)
            {
                // A single-layer model draws one box covering the full depth.
                lrec = new RectangleD(Xpt[0], Ypt[0], Xpt[1], prf.Depth);
                prf.Boxs.Add(lrec);
                chartprof.CheckValue(lrec);
            }
            else
            {
                // KL - 1 is the cell's lowest active layer as a zero-based index, so this first
                // box is the bottom water layer.
                lrec = new RectangleD(Xpt[0], Ypt[0], Xpt[1], prf.Depth * DZCK(model, prf.cell, prf.cell.KL - 1));
                prf.Boxs.Add(lrec);
                chartprof.CheckValue(lrec);
            }
            j = 0;
            for (int k1 = prf.cell.KL; k1 < model.Grid.KC; k1++)
            {
                j += 1;
                // Each layer's bottom is the previous bottom plus the previous layer's height. The
                // caller sizes Ypt to KC - KL + 1, which is exactly the number of j values this
                // loop writes, counting Ypt[0].
                Ypt[j] = Ypt[j - 1] + prf.Depth * DZCK(model, prf.cell, k1 - 1);
                lrec = new RectangleD(Xpt[0], Ypt[j], Xpt[1], prf.Depth * DZCK(model, prf.cell, k1));


                // A box is added only when the previous layer had nonzero height, so
                // zero-thickness layers produce no box.
                if (Ypt[j - 1] != Ypt[j])
                {
                    prf.Boxs.Add(lrec);
                    chartprof.CheckValue(lrec);
                }
            }
            // For LPT layers the outline is rebuilt after every cell. The outline left at the end
            // is the one made after the last cell processed.
            if (chartprof.ViewLayer is LPTLayer)
            {
                GetOutlines(model, chartprof);
            }
        }

        /// <summary>
        /// Builds one polyline around the whole section. It walks up the first column's left edge,
        /// across the top of each column's last box, down the last column's right edge and back
        /// along the bottom of each column's first box. A column with no boxes adds two (-999, -999)
        /// points so the drawing breaks there rather than joining across it.
        /// </summary>
        public static void GetOutlines(Model model, ChartProfile chartprof)
        {
            chartprof.OutLine = new List<DataPoint>();
            int j = 0;
            CellProfile ut1;

            // Callers reach this only after Binding2DV has checked that CellProfiles is not empty,
            // so index 0 exists.
            ut1 = chartprof.CellProfiles[0];
            if (ut1 != null)
            {
                // Walks up the first column's left edge. Boxes are stored from the bottom up, Top
                // being a box's lower y and Top + Height its upper y.
                foreach (RectangleD vv in ut1.Boxs)
                {
                    chartprof.OutLine.Add(new DataPoint(vv.Left, vv.Top));
                    chartprof.OutLine.Add(new DataPoint(vv.Left, vv.Top + vv.Height));
                }
            }

            // Walks left to right across the upper corners of each column's topmost box.
            for (int k1 = 0; k1 < chartprof.CellProfiles.Count; k1++)
            {
                ut1 = chartprof.CellProfiles[k1];
                if (ut1 != null && ut1.Boxs.Count > 0)
                {
                    RectangleD ss1;
                    ss1 = ut1.Boxs[ut1.Boxs.Count - 1];
                    chartprof.OutLine.Add(new DataPoint(ss1.Left, ss1.Top + ss1.Height));
                    chartprof.OutLine.Add(new DataPoint(ss1.Left + ss1.Width, ss1.Top + ss1.Height));
                }
                else
                {
                    chartprof.OutLine.Add(new DataPoint(-999, -999));            ////Put break so drawLine does not connect these
                    chartprof.OutLine.Add(new DataPoint(-999, -999));            ////Put break so drawLine does not connect these
                }
            }

            // ut1 now holds the last column, whose boxes are walked from top to bottom down its
            // right edge.
            if (ut1 != null && ut1.Boxs.Count > 0)
            {

                for (int k1 = ut1.Boxs.Count - 1; k1 >= 0; k1--)
                {
                    RectangleD ut2 = ut1.Boxs[k1];
                    chartprof.OutLine.Add(new DataPoint(ut2.Left + ut2.Width, ut2.Top + ut2.Height));
                    chartprof.OutLine.Add(new DataPoint(ut2.Left + ut2.Width, ut2.Top));

                }
            }

            else
            {
                chartprof.OutLine.Add(new DataPoint(-999, -999));            ////Put break so drawLine does not connect these
                chartprof.OutLine.Add(new DataPoint(-999, -999));            ////Put break so drawLine does not connect these

            }

            // Walks right to left along the lower edge of each column's bottom box, closing the
            // loop back toward the start.
            for (int k1 = chartprof.CellProfiles.Count - 1; k1 >= 0; k1--)
            {
                ut1 = chartprof.CellProfiles[k1];

                if (ut1 != null && ut1.Boxs.Count > 0)
                {
                    RectangleD ut3;
                    ut3 = ut1.Boxs[0];
                    chartprof.OutLine.Add(new DataPoint(ut3.Left + ut3.Width, ut3.Top));
                    chartprof.OutLine.Add(new DataPoint(ut3.Left, ut3.Top));

                }
                else
                {
                    chartprof.OutLine.Add(new DataPoint(-999, -999));            ////Put break so drawLine does not connect these
                    chartprof.OutLine.Add(new DataPoint(-999, -999));            ////Put break so drawLine does not connect these

                }
            }

            ut1 = chartprof.CellProfiles[chartprof.CellProfiles.Count - 1];
            

        }


        /// <summary>
        /// Draws a single box per cell whose base is the water surface (bed elevation plus depth)
        /// and whose height is the ice thickness scaled by ThickFactor. Example: IceThk 0.5 and
        /// ThickFactor 2 give a box of height 1.
        /// </summary>
        private static void GetProfileIce(Model model, ChartProfile chartprof, CellProfile prf, int i, ref RectangleD lrec, double[] Xpt, double[] Ypt)
        {
            if(IceThk == null) return;

            chartprof.Type = ProfileType.BOXVALS;
            prf.Boxs.Clear();

            int j = 0;
            
            // Finds the cell's position in m_cells, because IceThk is indexed in m_cells order.
            // Only visible cells with a cell reach here, and each of those was added to m_cells,
            // so the search ends on a match.
            foreach (Cell ncell in m_cells) 
            {
                if (prf.cell == ncell)
                    break;
                else
                    j++;
            }

            double legevat = double.IsNaN(IceThk[j]) ? Ypt[0] + prf.Depth : (Ypt[0]  + prf.Depth); 
            // A NaN thickness gives a zero-height box.
            double ithk = double.IsNaN(IceThk[j]) ? 0 : IceThk[j] * chartprof.ThickFactor;
           
            lrec = new RectangleD(Xpt[0], legevat, Xpt[1], ithk);
            prf.Boxs.Add(lrec);
            chartprof.CheckValue(lrec);

        }

        /// <summary>
        /// Stacks the cell's bed layers downward from its bed elevation, each box as tall as the
        /// layer thickness times ThickFactor. Binding2DV calls it only when Toplayer and LayThicks
        /// were both loaded.
        /// </summary>
        private static void GetProfileBed(Model model, ChartProfile chartprof, CellProfile prf, ref RectangleD lrec, double[] Xpt, double[] Ypt)
        {
            prf.Boxs.Clear();

            int toplayer=1;
            int index = 0;
            int maxlayers = 0;
            int botlayer;

            float lth;
            int j = 0;
            int k = 0;
            int n;
            float[] bterms;
            
            // Finds the cell's position in m_cells, which is the row index into Toplayer and
            // LayThicks.
            foreach (Cell ncell in m_cells)
            {
                if (prf.cell == ncell)
                    break;
                else
                    index++;
            }

            

            if (Toplayer != null) 
                toplayer = Toplayer[index];

            // Ypt is sized for at least KB layers, whatever LayerOption holds before it is clamped
            // to 1..KB.
            maxlayers = Math.Max(((EFDC_Layer)chartprof.ViewLayer).LayerOption, model.KB);

            lth = 0;
            // LayerOption is clamped to the range 1..KB on the layer object itself, so the clamp
            // persists for later calls.
            if (((EFDC_Layer)chartprof.ViewLayer).LayerOption < 1)              // 0 to KB
                ((EFDC_Layer)chartprof.ViewLayer).LayerOption = 1;
            if (((EFDC_Layer)chartprof.ViewLayer).LayerOption > model.KB)
                ((EFDC_Layer)chartprof.ViewLayer).LayerOption = model.KB;

            // A new array is built locally, so the caller's Ypt is not changed. Ypt[0] starts at
            // the bed elevation.
            Ypt = new double[maxlayers + 1];
            Ypt[0] = prf.Elev;
            j = 1;

            // Sets the first bed layer index drawn, which depends on whether NSEDFLUME is set.
            // Example with KB 5 and top layer 2: k is 1 when NSEDFLUME > 0 and 3 otherwise, and
            // layers k..4 are drawn either way.
            if (model.SedimentBed.NSEDFLUME > 0)
            {
                k = toplayer - 1;
                botlayer = model.KB;

            }
            else
            {
                k = model.KB - toplayer;
                botlayer = model.KB;

            }

            n = Math.Abs(botlayer - k) + 1;
            // The array is sized for all KB layers. Entries below k keep 0.
            prf.LayThick = new float[botlayer];
            prf.TopLayer = Toplayer[index];

            // Bed values for this cell are passed through VerticalAggregation.GetBedValue with the
            // NSEDFLUME setting before they are indexed by layer.
            bterms = VerticalAggregation.GetBedValue(model.SedimentBed.NSEDFLUME, LayThicks[index]);

            for (int i = k; i < botlayer; i++)
            {
                // Layers beyond the returned array are skipped. j advances only for layers that
                // were filled, so Ypt stays contiguous.
                if (LayThicks != null && i < bterms.Length)
                {
                    prf.LayThick[i] = bterms[i];
                    lth = (float)((prf.LayThick[i]) * chartprof.ThickFactor);

                    if (Single.IsNaN(lth) == false)
                    {
                        // Each layer's lower edge sits lth below the previous one. A NaN thickness
                        // leaves the edge in place. Example: Elev -10, thicknesses 0.5 and 1 give
                        // boxes at -10.5 with height 0.5 and at -11.5 with height 1.
                        Ypt[j] = Ypt[j - 1] - lth;
                    }
                    else
                    {
                        Ypt[j] = Ypt[j - 1];
                    }

                    lrec = new RectangleD(Xpt[0], Ypt[j], Xpt[1], lth);

                    if (Ypt[j - 1] != lth)
                    {
                        prf.Boxs.Add(lrec);
                        lth = (float)((prf.LayThick[i]) * chartprof.ThickFactor);
                        if (Single.IsNaN(lth) == false)
                        {
                            Ypt[j] = Ypt[j - 1] - lth;
                        }
                        else
                        {
                            Ypt[j] = Ypt[j - 1];
                        }
                        lrec = new RectangleD(Xpt[0], Ypt[j], Xpt[1], lth);
                        chartprof.CheckValue(lrec);
                    }

                    j++;
                }
            }

        }

    
        /// <summary>
        /// True only when sediment is on and the parameter belongs to the SedimentBed group or is
        /// SETL.
        /// </summary>
        private static bool IsBedOn(Model model, Parameter par)
        {
            return model.IsSedimentOn && par != null && (par.Group == Common.Enums.Group.SedimentBed || par.ID == Parameters.SETL);
        }

        /// <summary>
        /// True only when ice is on and the parameter is ICEH or ICETHICK.
        /// </summary>
        private static bool IsIceOn(Model model, Parameter par)
        {
            return model.IsIceOn && par != null && (par.ID == Parameters.ICEH || par.ID == Parameters.ICETHICK);
        }

        /// <summary>
        /// Binds data to ChartProfiles
        /// </summary>
        public static void Binding2DV(Model model, EFDCChart chart, double time, int timeIdx, bool updateAxis = false)
        {
            // cwc and cwi are a column's left and right half-widths, and cbb is their sum, which
            // is the box width.
            double cwc = 0, cwi = 0, cbb = 0;

            double[] xpos = new double[2];   // Slice of Layer
            double[] ypos = new double[model.Grid.KC];   // Slice of Layer

            bool viz = false;
            // A default axis title is set only when none exists yet.
            if (chart.BottomAxis.Title.Text == null || chart.BottomAxis.Title.Text == "")
                chart.BottomAxis.Title.Text = "Distance";

            RectangleD lrec = new RectangleD();
            EFDC_Layer k = null;

            for (int n = 0; n < chart.Profiles.Count; n++)
            {
                // Escaping stops the remaining profiles, but profiles already bound keep their
                // boxes.
                if (Utilities.AskToESC("Loading Data"))
                    break;

                ChartProfile chartprof = chart.Profiles[n];
                chartprof.Type = ProfileType.LINE;
                // An empty profile returns from the whole call, so profiles after it are not
                // bound.
                if (chartprof.CellProfiles.Count <= 0)
                    return;
                if (chartprof.ViewLayer is EFDC_Layer)
                    k = (EFDC_Layer)chartprof.ViewLayer;
                else
                    k = null;

                if (k != null && k.IsVisible)
                {
                    
                        chartprof.CheckValue((DataPoint)null);

                    #region Setup Cells

                    // this is to get cell
                    m_cells = new List<Cell>();
                    // m_cells is rebuilt for each profile. After the loop it holds the last
                    // visible profile's cells, which UpdateTimes then uses for every profile.
                    foreach (CellProfile p in chartprof.CellProfiles)
                    {
                        // Escaping here returns from the whole call, leaving m_cells filled only
                        // up to this point.
                        if (Utilities.AskToESC("Loading Data"))
                            return;

                        if (p.cell != null)
                            p.visible = true;
                        else
                            p.visible = false;

                        if (p.visible)
                            m_cells.Add(p.cell);
                    }


                    // Converts one-based cell IDs to zero-based indices. Example: cell ID 1
                    // becomes index 0.
                    cellIdx = new int[m_cells.Count];
                    int c0 = 0;
                    foreach (Cell i in m_cells)
                    {
                        cellIdx[c0] = i.ID - 1;
                        c0++;
                    }


                    // The layer's parameter decides whether columns show bed layers, an ice box or
                    // water-column layers, in that order of priority.
                    bool IsBed = IsBedOn(model, k.Parameter);
                    bool IsIce = IsIceOn(model, k.Parameter);

                    if (IsBed)
                    {
                        // The cast assumes that CSX_AX_TopM is a BedSedimentTop.
                        BedSedimentTop tb = (BedSedimentTop)model.GetParameter(Parameters.CSX_AX_TopM);
                        Toplayer = tb.GetBedTop(time, timeIdx, cellIdx);


                        GetBedThick(model, time, timeIdx, cellIdx);

                        BedSedimentThickness tbb = (BedSedimentThickness)model.GetParameter(Parameters.Thick);
                        if (tbb == null)
                            tbb = new BedSedimentThickness(model);

                        var op = new EVRALIX.EFDC.FieldData.FieldRequest();

                        LayThicks = tbb.GetLayeredValues(time, timeIdx, op, cellIdx);

                        // If either bed array is missing, IsBed is cleared and the columns fall
                        // back to the ice or water-column drawing.
                        IsBed = Toplayer != null && LayThicks != null;
                    }

                    if (IsIce)
                    {
                        IceThk = GetIceThick(model, time, timeIdx, cellIdx);
                    }

                    

                    // Fills Depth and Elev on each CellProfile. The box builders below read both,
                    // so this must run first.
                    GetDepthElevProfiles(m_cells, model, time, timeIdx, chartprof, cellIdx);

                    #endregion

                    // for each cell in this chart

                    for (int i = 0; i < chartprof.CellProfiles.Count; i++)
                    {
                        if (Utilities.AskToESC("Loading Data")) break;


                        // Bed plots use BARVALS. GetProfileWC and GetProfileIce set BOXVALS again
                        // themselves.
                        if (IsBed)
                            chartprof.Type = ProfileType.BARVALS;
                        else
                            if (IsIce)
                                chartprof.Type = ProfileType.BOXVALS;
                            else
                                chartprof.Type = ProfileType.BOXVALS;

                        viz = chartprof.CellProfiles[i].visible && chartprof.CellProfiles[i].cell != null;

                        if (viz)
                        {

              

                            // The first column is centred on its RM, with half the gap to the next
                            // RM on each side. Example: RM values 0 and 100 give cwc = cwi = 50,
                            // so the box spans -50 to 50.
                            if (i == 0)
                            {
                                cwc = chartprof.CellProfiles[0].RM;
                                if (chartprof.CellProfiles.Count > 1)
                                {
                                    cwi = (chartprof.CellProfiles[i + 1].RM - chartprof.CellProfiles[i].RM) / 2;
                                    cwc = cwi;
                                }
                            }
                            else if (i > 0 && i < chartprof.CellProfiles.Count - 1)
                            {
                                // An interior column takes half the gap to each neighbour. A
                                // neighbour with no cell is replaced by half the cell's DX or DY,
                                // chosen by LPOpt. Example: RM values 100, 300 and 400 give cwc
                                // 100 and cwi 50, so the left edge is 200 and the width 150.
                                if (chartprof.CellProfiles[i - 1].cell != null)
                                    cwc = (chartprof.CellProfiles[i].RM - chartprof.CellProfiles[i - 1].RM) / 2;
                                else
                                    if (chartprof.CellProfiles[i].cell != null)
                                    cwc = chartprof.LPOpt != 2 ? (chartprof.CellProfiles[i].cell.DX / 2) : (chartprof.CellProfiles[i].cell.DY / 2);

                                if (chartprof.CellProfiles[i + 1].cell != null)
                                    cwi = (chartprof.CellProfiles[i + 1].RM - chartprof.CellProfiles[i].RM) / 2;
                                else if (chartprof.CellProfiles[i].cell != null)
                                    cwi = chartprof.LPOpt == 2 ? (chartprof.CellProfiles[i].cell.DX / 2) : (chartprof.CellProfiles[i].cell.DY / 2);

                            }
                            else
                            {
                                // The last column uses half the gap to the previous RM on both
                                // sides.
                                cwc = (chartprof.CellProfiles[i].RM - chartprof.CellProfiles[i - 1].RM) / 2;
                                cwi = cwc;
                            }

                            // A non-positive right half-width falls back to the left one.
                            if (cwi <= 0) cwi = cwc;
                            cbb = cwc + cwi;

                            ypos = new double[model.Grid.KC];

                            // A column is drawn only when its left half-width is positive; for
                            // example, two cells at the same RM give zero.
                            if (chartprof.CellProfiles[i].cell != null && cwc > 0)
                            {
                                // kc counts active layers from KL - 1 to KC - 1, and GetProfileWC
                                // writes one bottom elevation per layer into ypos. Example: KC 5
                                // and KL 3 give 3 layers.
                                int kc = model.Grid.KC - chartprof.CellProfiles[i].cell.KL + 1;

                                if (kc > 0)
                                {
                                    ypos = new double[kc];

                                    xpos[0] = chartprof.CellProfiles[i].RM - cwc;
                                    xpos[1] = cbb;        // (x,dx) used in most graphing packages to plot a rectangle

                                    ypos[0] = chartprof.CellProfiles[i].Elev;

                                    if (IsBed)
                                    {
                                            GetProfileBed(model, chartprof, chartprof.CellProfiles[i], ref lrec, xpos, ypos);
                                    }
                                    else if (IsIce)
                                    {
                                        GetProfileIce(model, chartprof, chartprof.CellProfiles[i], i, ref lrec, xpos, ypos);
                                    }
                                    else
                                    {
                                        GetProfileWC(model, chartprof, chartprof.CellProfiles[i], ref lrec, xpos, ypos);
                                    }

                                }
                            }

                            
                            cwi = cwc;
                        }
                    }

                    if (updateAxis == true)
                    {
                        // New axes are created only when no saved chart settings were loaded.
                        // Otherwise only the titles are reset, unless layout option 4 is set.
                        if (!chart.IsSettingLoaded)
                        {
                            Parameter wc_elev = model.GetParameter(Parameters.MT);

                            // Units for the X axis are taken from the MT parameter's units.
                            Units[] yunit = new Units[2] { new UnitLengthMeter(), new UnitLengthMeter() };
                            yunit[0].GetUnits(wc_elev.Units[0]);
                            yunit[1].GetUnits(wc_elev.Units[1]);

                            chartprof.XDockType = DockStyle.Bottom;
                            chartprof.XAxis = new ChartAxis((EVRALIXChart)chart, DockStyle.Bottom, true, "Distance", yunit);
                            chartprof.XAxis.UnitSystem = model.Units;

                            chartprof.YDockType = DockStyle.Left;
                            string xtit = "Elevation";
                            if (k.UseIce)
                                xtit += " with Ice";

                            chartprof.YAxis = new ChartAxis((EVRALIXChart)chart, DockStyle.Left, true, xtit, wc_elev.Units);
                            chartprof.YQuantity = wc_elev;
                            // A manually scaled X axis uses the extents gathered by CheckValue
                            // while the boxes were added.
                            if (!chartprof.XAxis.AutoScale)
                            {
                                chartprof.XAxis.MinVal = chartprof.Xmin;
                                chartprof.XAxis.MaxVal = chartprof.Xmax;
                            }
                            chartprof.YAxis.MinVal = chartprof.Ymin;
                            chartprof.YAxis.MaxVal = chartprof.Ymax;
                            chartprof.YAxis.Title.Visible = true;

                            chart.LeftAxis.Title.Text = chartprof.Title;
                        }
                        else
                        {
                            if (chart.LoadLayoutOpts[4] == false)
                            {
                                chartprof.XAxis.Title.Text = "Distance";
                                string xtit = "Elevation";

                                if (k.UseIce)
                                    xtit += " with Ice";

                                chartprof.YAxis.Title.Text = xtit;
                            }
                        }

                        // An auto-scaled X axis starts no lower than 0 before SmartMaxMin rounds
                        // the limits and interval. The minor interval is half the major one.
                        if (chartprof.XAxis.AutoScale)
                        {

                            double mn = chartprof.Xmin;
                            double mx = chartprof.Xmax;
                            double iint = chartprof.XAxis.MajorInterval;
                            if (mn < 0) mn = 0;
                            Common.Numerics.AxisScaling.SmartMaxMin(ref mn, ref mx, ref iint);
                            chartprof.XAxis.MinVal = mn;
                            chartprof.XAxis.MaxVal = mx;
                            chartprof.XAxis.MajorInterval = iint;
                            chartprof.XAxis.MinorInterval = iint / 2;
                        }
                        if (chartprof.YAxis.AutoScale)
                        {
                            chartprof.YAxis.MinVal = chartprof.Ymin;
                            chartprof.YAxis.MaxVal = chartprof.Ymax;
                        }
                    }
                }


            }

        }

        /// <summary>
        /// returns length of cell in the k direction checking if it is a 2D model
        /// </summary>
        public static double DZCK(Model model, Cell cell, int k)
        {
            // Layers below the cell's lowest active layer have zero thickness. Example: with KL 3,
            // k values 0 and 1 return 0. Otherwise the cell's own DZC is used when present, else
            // the global one.
            if (k < cell.KL - 1) return 0;
            if (cell.DZC == null)
                return model.Grid.ControlData.GridVertical.GlobalDzc[k];
            else
                return cell.DZC[k];

        }

        /// <summary>
        /// Resets the data to the specified time
        /// </summary>
        public static void UpdateTimes(EFDCChart chart, PictureBox legend, Model model, double time = -999, IODiagnostic diag = null)
        {
            // Nothing can be updated before Binding2DV has built the cell list.
            if (m_cells == null) return;

            int n = 0;
            int nprof = 0;
            int count = model.Grid.KC;
            int k = 0;

            double[] modtimes = null;

            // values is preallocated as one row per slice cell and KC columns. Most paths below
            // replace it.
            int nkeep = m_cells.Count;
            double curtime = time;
            EFDC_Layer NewL = null;

            // The escape flag is cleared so that a cancel from an earlier load does not stop this
            // one.
            Utilities.isEscape = false;


            foreach (ChartProfile profl in chart.Profiles)
            {
                if (profl.ViewLayer is EFDC_Layer)
                    NewL = (EFDC_Layer)profl.ViewLayer;
                else
                    NewL = null;

                if (NewL != null && NewL.IsVisible)
                {
                    Parameter pard = NewL.Parameter;
                    // DYE is skipped, as is any profile without a parameter.
                    if (pard != null && pard.ID != Parameters.DYE)
                    {
                        float[][] values = null;
                        ArrayResize.Resize2D(ref values, nkeep, count);
                        float[][][] vels = null;

                        // The range starts inverted so that the first CheckValue sets both ends.
                        profl.Vmin = float.MaxValue;
                        profl.Vmax = -float.MaxValue;


                        // k receives the time index used for the reads below.
                        modtimes = model.GetTimes(pard.ID, time, out k);

                        // && binds tighter than ||, so k is reset to 0 when there are no times, or
                        // when a DriftRel parameter is requested before the drifters begin.
                        // curtime then stays at the requested time.
                        if (modtimes == null || pard.ID == Parameters.DriftRel && time < model.LPTModule.DrifterBeg)
                        {
                            k = 0;
                        }
                        else if (modtimes != null && modtimes.Length > 0)
                        {
                            // Otherwise curtime snaps to the model time at index k.
                            curtime = modtimes[k];
                        }

                        // Only the top layers are refreshed for bed parameters. LayThicks keeps
                        // the values loaded by Binding2DV.
                        if (pard.Group == Common.Enums.Group.SedimentBed)
                        {
                            BedSedimentTop tb = (BedSedimentTop)model.GetParameter(Parameters.CSX_AX_TopM);
                            Toplayer = tb.GetBedTop(time, k, cellIdx);
                        }

                        if (pard.ID == Parameters.VelVec)
                        {
                            // A composite layer reads vectors from both of its models and merges
                            // them with AssignData3D.
                            if (NewL.Type == LayerType.CompositeLayer)
                            {
                                CompositeLayer cl1 = (CompositeLayer)NewL;
                                VelocityVector p;

                                p = (VelocityVector)cl1.BaseLayer.Model.GetParameter(Parameters.VelVec);
                                float[][][] v11 = p.GetValues(time, k, cellIdx);
                                VelocityVector p2;
                                p2 = (VelocityVector)cl1.SecondaryLayer.Model.GetParameter(Parameters.VelVec);
                                float[][][] v22 = p2.GetValues(time, k, cellIdx);
                                vels = cl1.AssignData3D(v11, v22);
                            }
                            else
                            {
                                VelocityVector pax = (VelocityVector)model.GetParameter(Parameters.VelVec);
                                if (pax != null)
                                {
                                    vels = pax.GetValues(time, k, cellIdx);
                                }
                            }

                            if (vels != null)
                            {
                                // The velocity profile is created once per chart profile and then
                                // reused on later time updates.
                                if (profl.VelProfile == null)
                                {
                                    profl.VelProfile = new VelocityProfile(model);
                                    profl.VelProfile.GetProfileSettings(model, profl);
                                }

                                profl.VelProfile.BuildVector(vels, profl, m_cells);
                                // kk counts only visible cells, matching the m_cells row order.
                                // Layer jk takes the first component of Veldata[jk - KL + 1].
                                // Example: with KL 3, layer 2 reads Veldata[0].
                                int kk = 0;
                                if (profl.CellProfiles != null)
                                {
                                    foreach (CellProfile cpua in profl.CellProfiles)
                                    {
                                        if (cpua.visible && cpua.cell != null)
                                        {
                                            Cell cell = cpua.cell;
                                            for (int jk = cell.KL - 1; jk < count; jk++)
                                            {
                                                values[kk][jk] = (float)cpua.Veldata[jk - cell.KL + 1][0];
                                            }

                                            kk++;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Non-vector parameters drop any velocity profile, so no arrows stay
                            // from a previous parameter.
                            profl.VelProfile = null;
                            // For LPT layers, the request is copied with the profile's line as its
                            // tolerance line.
                            if (NewL != null && NewL is LPTLayer)
                                NewL.Request = NewL.Request with { ToleranceLine = profl.GetLine() };


                            if (NewL is CompositeLayer)
                            {
                                // Composite layers fetch values from both models, each for the
                                // same cells and time, and merge them with AssignData2D.
                                float[][] vals1 = EFDC_Layers.GetDataVP(m_cells, out vels, ((CompositeLayer)NewL).BaseLayer.Model, pard.ID, curtime, k, k == 0, ref NewL, null, diag);
                                float[][] vals2 = EFDC_Layers.GetDataVP(m_cells, out vels, ((CompositeLayer)NewL).SecondaryLayer.Model, pard.ID, curtime, k, k == 0, ref NewL, null, diag);
                                values = ((CompositeLayer)NewL).AssignData2D(vals1, vals2);
                            }
                            else
                            {
                                
                                values = EFDC_Layers.GetDataVP(m_cells, out vels, model, pard.ID, curtime, k, k == 0, ref NewL, null, diag);
                            }

                        }


                        // With no values the range becomes NaN, and each cell's data is set to
                        // null below.
                        if (values == null)
                        {
                            profl.Vmin = Double.NaN;
                            profl.Vmax = Double.NaN;
                        }

                        int layk;
                        int enk;
                        int iindex, yindex, rounder;
                        int kindex = 0;
                        float[] vts = null;
                        float thk = 0;
                        // Bed values are used only when both bed arrays from the binding are
                        // present.
                        bool IsBed = IsBedOn(model, pard) && Toplayer != null && LayThicks != null;
                        bool IsIce = IsIceOn(model, pard);


                        // For DriftRel the per-cell loop is skipped, so each cell keeps whatever
                        // data it already had.
                        if (pard.ID != Parameters.DriftRel)
                        {
                            for (int j = 0; j < profl.CellProfiles.Count; j++)
                            {
                                if (Utilities.AskToESC("Loading Data")) break;
                                if (Utilities.isEscape) break;
                                CellProfile cpu = profl.CellProfiles[j];
                                if (values != null)
                                {
                                    // Hidden cells are skipped without advancing kindex, because
                                    // values holds rows only for visible cells.
                                    if (!cpu.visible || cpu.cell == null) 
                                        continue;


                                    if (IsBed)
                                    {
                                        // Uses the same range choice as GetProfileBed. Example: KB
                                        // 5, top layer 3 and no NSEDFLUME give yindex 2, enk 5 and
                                        // nlay 4, and slots 0 to 2 are filled from bterms[2..4].
                                        rounder = NewL.LayerOption;
                                        enk = Toplayer[kindex];
                                        yindex = 0;

                                        if (model.SedimentBed.NSEDFLUME > 0)
                                        {
                                            yindex = enk - 1;
                                            enk = model.KB;
                                        }
                                        else
                                        {
                                            yindex = model.KB - enk;
                                            enk = model.KB;
                                        }

                                        int nlay = Math.Abs(yindex - enk) + 1;


                                        vts = new float[nlay];

                                        float[] bterms = VerticalAggregation.GetBedValue(model.SedimentBed.NSEDFLUME, values[kindex]);
                                        // For parameters from CSDN_1 through Depost, every shown
                                        // layer gets the sum over all bed layers. Example: bterms
                                        // [1, 2, 3] give 6 in each slot.
                                        if (pard.ID >= Parameters.CSDN_1 && pard.ID <= Parameters.Depost)
                                        {
                                            thk = 0;

                                            for (int i = 0; i < bterms.Length; i++)
                                            {
                                                thk += bterms[i];
                                            }

                                            for (int i = yindex; i < enk; i++)
                                            {

                                                vts[i - yindex] = thk;
                                            }
                                        }
                                        else
                                        {
                                            for (int i = yindex; i < enk; i++)
                                            {
                                                if (i < bterms.Length)
                                                {
                                                    vts[i - yindex] = bterms[i];
                                                }
                                            }
                                        }
                                    }
                                    else if (IsIce)
                                    {
                                        // An ice column shows one value, taken from the cell's
                                        // first entry.
                                        vts = new float[1];
                                        vts[0] = values[kindex][0];
                                    }                                    
                                    else
                                    {
                                        // For LPT values only the layer equal to theki gets a
                                        // value, read from row 0 at the cell's column, and the
                                        // other layers are NaN. If the layer is not an EE_Surface,
                                        // theki stays -1 and every slot is NaN.
                                        if (pard.Group == Common.Enums.Group.LPT)   //Drifting
                                        {
                                            layk = cpu.cell.KL - 1;
                                            iindex = 0;
                                            int theki = -1;
                                            vts = new float[count - layk];

                                            for (int i = layk; i < count; i++)
                                            {
                                                iindex = i - layk;
                                                if (NewL is EE_Surface)
                                                {
                                          
                                                        theki = ((EE_Surface)NewL).InLayers == null ? 0 : ((EE_Surface)NewL).InLayers[kindex];
                                                }

                                                if (i == theki)
                                                {
                                                    vts[iindex] = values[0][kindex];
                                                }
                                                else
                                                {
                                                    vts[iindex] = float.NaN;
                                                }
                                            }

                                        }
                                        else
                                        {
                                            // layk is capped at count so that the array length is
                                            // never negative. Example: KC 5 and KL 3 give three
                                            // slots holding layers 2, 3 and 4. Layers past the end
                                            // of the row keep 0.
                                            layk = cpu.cell.KL - 1 > count ? count : cpu.cell.KL - 1;
                                            iindex = 0;
                                            vts = new float[count - layk];

                                            for (int i = layk; i < count; i++)
                                            {
                                                iindex = i - layk;
                                                if (i < values[kindex].Length)
                                                {
                                                    vts[iindex] = values[kindex][i];
                                                }
                                            }
                                        }
                                    }

                                    // kindex advances only for visible cells that were given data.
                                    kindex++;
                                    cpu.data = vts;
                                }
                                else
                                {
                                    cpu.data = null;
                                }

                                // With an automatic ramp, each cell's data widens the profile's
                                // value range.
                                if (profl.ColorRamp.IsAuto && cpu.data != null)
                                {
                                    profl.CheckValue(cpu.data);
                                }

                            }
                        }




                        if (profl.ColorRamp.IsAuto)
                        {
                            profl.ColorRamp.SetLimits(profl.m_vmin, profl.m_vmax);
                        }
                        else
                        {
                            profl.ColorRamp.SetLimits(profl.ColorRamp.MinValue, profl.ColorRamp.MaxValue);
                        }

                        // Assign Out Of Range Colors
                        Color colu = profl.ColorRamp.UnderColor;
                        Color colo = profl.ColorRamp.OverColor;
                        profl.ColorRamp.SetOutOfRangeColors();
                        profl.ColorRamp.UnderColor = colu;
                        profl.ColorRamp.OverColor = colo;

                        if (profl.IsAutoScaleView)
                        {
                            profl.SetViewColorRange();
                        }

                        // n counts profiles whose parameter was read, and the file name comes from
                        // the first of them.
                        if (n == 0)
                        {
                            chart.FileName = "2DV_" + profl.Title + ".dat";
                        }

                        n++;
                    }



                    // nprof counts every visible EFDC profile, including skipped ones, so a file
                    // name is set even when the first profile's parameter was skipped.
                    if (nprof == 0)
                    {
                        chart.FileName = "2DV_" + profl.Title + ".dat";
                    }

                        nprof++;
                   
                }
            }
        }

        /// <summary>
        /// Reads bed elevation and water depth for the slice cells and passes the layer's UseIce
        /// flag, when ice is on, on to the depth read.
        /// </summary>
        private static void GetDepthElevProfiles(List<Cell> cells, Model m_model, double time, int timeIdx, ChartProfile prf, int[] cellIdx = null)
        {
            int jj = -1;

            bool useice = false;

            if (m_model.IsIceOn && prf != null && prf.ViewLayer != null && prf.ViewLayer is EFDC_Layer)
                useice = (prf.ViewLayer as EFDC_Layer).UseIce;

            float[] elevs = m_model.Results.GetBottomElevation(time, timeIdx, cellIdx);
            float[] depths = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx, false, useice);

            jj = 0;

            // jj advances only for profiles with a cell, which matches the order of cellIdx. A
            // null array leaves that property unchanged.
            foreach (CellProfile cpf in prf.CellProfiles)
            {
                if (cpf.cell != null)
                {
                    if (depths != null)
                        cpf.Depth = depths[jj];
                    if (elevs != null)
                        cpf.Elev = elevs[jj];

                    jj++;
                }
            }
        }


        #endregion
    }
}
