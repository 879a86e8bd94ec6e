/*
 * Produces a per-cell bed grain size: the fraction-weighted mean of the class diameters within
 * each layer, averaged over the selected layers with thickness as the weight. Fractions and
 * thicknesses come from the sediment module's initial-condition arrays or from bed results,
 * preferring SedZLJ bed output, then the original bed output, then the water-column output. The
 * aggregated, per-layer and time-series methods each gather a top-layer array, fractions and
 * thicknesses for their case and pass them through Get_BedD50 to ComputeBedD50, which does the
 * arithmetic. The time-series method opens the parameter's output when needed and closes it only
 * if it opened it.
 */
using System;
using System.Linq;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.OpenGL;
using System.Windows.Forms;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// Bed D50
    /// </summary>
    public class BedSedimentD50 : BedSediment
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="model">Model for the parameter</param>
        public BedSedimentD50(Model model)
            : base(model, Parameters.Bed_D50)
        {
            Name = "Bed D50";
            Desc = "Bed D50";
            Abbr = "D50";
            m_NC = 1;

            m_units = new Units[] { new UnitLengthMicrometer(), new UnitLengthInch() };
        }

        /// <summary>
        /// Computes the BED D50
        /// </summary>
        /// <param name="lyrOpt">Layer option</param>
        /// <param name="topLayer">Top layer per-cell</param>
        /// <param name="fraction">Fraction of each bed cell</param>
        /// <param name="thickness">Thickness of each bed cell</param>
        /// <returns></returns>
        protected float[] Get_BedD50(int timeIdx, int lyrOpt, int[] topLayer, float[][][] fraction, float[][] thickness, int[] cellIdx = null)
        {
            // Thin pass-through; all three data methods in this class go through it rather than
            // calling ComputeBedD50 directly.
            return ComputeBedD50(timeIdx, lyrOpt, topLayer, fraction, thickness, cellIdx);
        }

        /// <summary>
        /// Computes the BED D50
        /// </summary>
        /// <param name="lyrOpt">Layer option</param>
        /// <param name="topLayer">Top layer per-cell</param>
        /// <param name="fraction">Fraction of each bed cell</param>
        /// <param name="thickness">Thickness of each bed cell</param>
        /// <returns></returns>
        protected float[] ComputeBedD50(int timeIdx, int lyrOpt, int[] topLayer, float[][][] fraction, float[][] thickness, int[] cellIdx = null)
        {
            // Inputs are fraction[class][cell][layer] and thickness[cell][layer], indexed by
            // position in cellIdx rather than by grid cell; if either array is missing the result
            // is null.
            if (fraction == null || thickness == null) return null;
            SedimentModule sed = m_model.SedimentModule;
            int NSXD = m_model.NSXDValid;
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[] val = ArrayResize.New<float>(LC);
            // With no valid classes the freshly allocated array is returned without reading
            // fractions or thickness.
            if (NSXD < 1) return val;
            // A single class needs no weighting: each cell gets that class's diameter regardless
            // of layer option, fractions or thickness, and CheckValue is not applied.
            if (NSXD == 1)
            {
                float diameter = (float)sed.Classes[0].SEDDIA;
                for (int l = 0; l < LC; l++)
                {
                    val[l] = diameter;
                }
                return val;
            }
            int iLyr = 0;
            // By default the average spans layers 0 to nLyr-1, where nLyr is the smaller of m_NK
            // and the layer count of the first cell's thickness row.
            int nLyr = Math.Min(m_NK, thickness[0].Length);
            // A layer option from 1 to nLyr picks that single layer, so lyrOpt = 2 gives k = 1
            // only; zero, negative or larger values keep the full range.
            if (lyrOpt > 0 && lyrOpt <= nLyr)
            {
                iLyr = lyrOpt - 1;
                nLyr = iLyr + 1;
            }

            float[] diameters = new float[NSXD];
            int[] layerOptions = new int[NSXD];
            for (int i = 0; i < NSXD; i++)
            {
                diameters[i] = (float)sed.Classes[i].SEDDIA;
            }

            float[] diaFrc = new float[NSXD];
            float SED = 0;
            float SEDZ = 0;
            float HBED=0;
            // Loop over Cells
            for (int c = 0; c < LC; c++)
            {
                // For the top-active option the range is replaced per cell by the single layer
                // topLayer[c], which is 1-based: a top layer of 3 reads k = 2.
                if (lyrOpt == (int)LayerOptions.LayerType.TopActive)
                {
                    iLyr = topLayer[c] - 1;
                    nLyr = iLyr + 1;
                }
                SED = 0;
                SEDZ = 0;
                // Loop over layers
                for (int k = iLyr; k < nLyr; k++)
                {
                    HBED = 0;
                    // Loop over classes
                    for (int nx = 0; nx < NSXD; nx++)
                    {
                        // NaN fractions add nothing, so a class without data counts as absent
                        // instead of turning the layer result into NaN.
                        if (!float.IsNaN(fraction[nx][c][k]))
                        {
                            // Fraction-weighted diameter of the layer: fractions 0.25 and 0.75
                            // with diameters 100 and 400 give 25 + 300 = 325.
                            HBED = HBED + fraction[nx][c][k] * diameters[nx];
                        }
                    }
                    SEDZ = SEDZ + thickness[c][k];
                    // Layer results are weighted by thickness: layers giving 325 at thickness 0.1
                    // and 200 at thickness 0.3 produce (32.5 + 60) / 0.4 = 231.25 at the division
                    // below.
                    SED = SED + HBED * thickness[c][k];
                }
                // A cell whose selected layers have zero total thickness gets NaN instead of a
                // division by zero.
                if (SEDZ > 0) 
                    SED = SED / SEDZ; 
                else 
                    SED = float.NaN;

                int cell = cellIdx == null ? c : cellIdx[c];
                // topLayer[c] is read here for every cell, so callers must supply a top-layer
                // array of at least LC entries even when the option is not top-active.
                val[c] = CheckValue((float)SED, lyrOpt, topLayer[c], cell);
            }
            return val;
        }

        /// <summary>
        /// Gets the aggregated values
        /// </summary>
        /// <param name="time">Time to load in days after initial condition; negative for initial condition</param>
        /// <param name="timeIdx">Time Index to load; <0 assumes 0, then if time >=0 determines index from time</param>
        /// <param name="lyrOpts">Layer options (aggregation)</param>
        /// <param name="cellIdx">Cell index</param>
        /// <returns>Agreegated values for ags times and cells (time, cell)</returns>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            // Resolves the index to load from time and timeIdx before choosing between
            // initial-condition and output data.
            timeIdx = GetTimeIdx(time, timeIdx);
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][] val = new float[1][];
            float[][][] fraction = null;
            float[][][] thickness = null;
            SedimentModule sed = m_model.SedimentModule;
            // isFirstWC marks the one case where index 0 is read from output instead of the
            // initial-condition arrays: linkage ISBEXP of 1 or less with an OutputBedOrg as this
            // parameter's output.
            bool isFirstWC = m_model.Linkage.ISBEXP <= 1 && m_out != null && m_out is OutputBedOrg && timeIdx == 0;
            if (timeIdx <= 0 && !isFirstWC)
            {
                // IC D50 (base-method)
                val[0] = Get_BedD50(timeIdx, lyrOpts.LayerOption, sed.TopLayerIC, sed.FractionIC, sed.ThicknessIC, cellIdx);
            }
            else
            {
                BedSedimentTop topP = (BedSedimentTop)m_model.GetParameter(Parameters.Bed_Top);
                // Top layers come from the Bed_Top parameter at the same time and index, so the
                // top-active option uses the top layer of the step being read.
                int[] topLayer = topP.GetBedTop(time, timeIdx, cellIdx);
                // Sources are tried in a fixed order: SedZLJ bed output when that module is active
                // and ready, then the original bed output, then the water-column output; only the
                // first match is read.
                if(m_model.SedimentModule.IsSedZLJ && m_model.Results.IsOutputSedZLJReady && m_model.Results.OutputBedZLJ!= null)
                { 
                    fraction = m_model.Results.OutputBedZLJ.ReadData(Parameters.Bed_Frac, timeIdx, cellIdx);
                    thickness = m_model.Results.OutputBedZLJ.ReadData(Parameters.Bed_Thick, timeIdx, cellIdx);
                }
                else if(m_model.Results.IsOutputBedReady && m_model.Results.OutputBedORG != null)
                { 
                    fraction = m_model.Results.OutputBedORG.ReadData(Parameters.Bed_Frac, timeIdx, cellIdx);
                    thickness = m_model.Results.OutputBedORG.ReadData(Parameters.Bed_Thick, timeIdx, cellIdx);
                }
                else if (m_model.Results.IsOutputWCReady && m_model.Results.OutputWC != null)
                {
                    fraction = m_model.Results.OutputWC.ReadData(Parameters.Bed_Frac, timeIdx, cellIdx);
                    thickness = m_model.Results.OutputWC.ReadData(Parameters.Bed_Thick, timeIdx, cellIdx);
                }
                // If no source was ready, or a read returned nothing, the method returns null
                // before ProcessData.
                if (fraction == null || thickness == null) return null;
                // Only component 0 of the thickness result is passed, giving the [cell][layer]
                // shape ComputeBedD50 expects.
                val[0] = Get_BedD50(timeIdx, lyrOpts.LayerOption, topLayer, fraction, thickness[0], cellIdx);
            }
            // Both branches pass through ProcessData with the resolved index before returning.
            ProcessData(val, time, timeIdx, lyrOpts, cellIdx);
            return val;
        }

        /// <summary>
        /// Gets the specified time step for layered results
        /// </summary>
        /// <param name="time">Time to load in days after initial condition; negative for initial condition</param>
        /// <param name="timeIdx">Time Index to load; <0 assumes 0, then if time >=0 determines index from time</param>
        /// <param name="lyrOpts">Layer options (aggregation)</param>
        /// <param name="cellIdx">Cell index</param>
        /// <returns>Values of all cells for given time and layers (cell x layer)</returns>
        public override float[][] GetLayeredValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            // One column per bed layer up to m_NK for each requested cell.
            float[][] val = ArrayResize.New<float>(LC, m_NK);
            SedimentModule sed = m_model.SedimentModule;
            float[] bedD50 = null;
            if (timeIdx <= 0)
            {
                BedSedimentThickness thickP = (BedSedimentThickness)m_model.GetParameter(Parameters.Bed_Thick);
                // Initial-condition thickness, top layer and fractions come from their own
                // parameter objects; any missing piece makes the whole result null.
                float[][][] thickness = thickP.GetIC(cellIdx);
                if (thickness == null || thickness.Length == 0) return null;

                BedSedimentTop topP = (BedSedimentTop)m_model.GetParameter(Parameters.Bed_Top);
                int[] topLayer = topP.GetIC_Cells(cellIdx);
                if (topLayer == null) return null;

                BedSedimentFraction fracP = (BedSedimentFraction)m_model.GetParameter(Parameters.Bed_Frac);
                float[][][] fraction = fracP.GetIC(cellIdx);
                if (fraction == null) return null;

                for (int k = 0; k < m_NK; k++)
                {
                    // An empty thickness result has already returned null above, so this
                    // branch always computes bedD50 for the layer.
                    if (thickness.Length > 0)
                    {
                        // Passing k + 1 as the layer option restricts each call to layer k; in
                        // both branches, when k + 1 exceeds the layers present in the thickness
                        // data, ComputeBedD50 averages all layers instead.
                        bedD50 = Get_BedD50(timeIdx, (k + 1), topLayer,  fraction,  thickness[0], cellIdx);
                    }

                    for (int g = 0; g < LC; g++)
                    {
                        int c = cellIdx == null ? g : cellIdx[g];
                        // CheckValue gets the same layer number and the cell's top layer, with the
                        // grid cell index rather than the position g.
                        val[g][k] = CheckValue(bedD50[g], (k + 1), (int)topLayer[g], c);
                    }
                }
            }
            else
            {
                BedSedimentTop topP = (BedSedimentTop)m_model.GetParameter(Parameters.Bed_Top);
                int[] topLayer = topP.GetBedTop(time, timeIdx, cellIdx);
                float[][][] fraction = null;
                float[][][] thickness = null;
                // Same source order as the aggregated method, but read through the per-cell
                // readers ReadCellBedOut and ReadCellData instead of ReadData.
                if (m_model.SedimentModule.IsSedZLJ && m_model.Results.IsOutputSedZLJReady && m_model.Results.OutputBedZLJ != null)
                {
                    fraction = m_model.Results.OutputBedZLJ.ReadCellBedOut(Parameters.Bed_Frac, timeIdx, cellIdx);
                    thickness = m_model.Results.OutputBedZLJ.ReadCellBedOut(Parameters.Bed_Thick, timeIdx, cellIdx);
                }
                else if (m_model.Results.IsOutputBedReady && m_model.Results.OutputBedORG != null)
                {
                    fraction = m_model.Results.OutputBedORG.ReadCellData(Parameters.Bed_Frac, timeIdx, cellIdx);
                    thickness = m_model.Results.OutputBedORG.ReadCellData(Parameters.Bed_Thick, timeIdx, cellIdx);
                }
                else if (m_model.Results.IsOutputWCReady && m_model.Results.OutputWC != null)
                {
                    fraction = m_model.Results.OutputWC.ReadCellData(Parameters.Bed_Frac, timeIdx, cellIdx);
                    thickness = m_model.Results.OutputWC.ReadCellData(Parameters.Bed_Thick, timeIdx, cellIdx);
                }
                if (fraction == null || thickness == null) return null;
                for (int k = 0; k < m_NK; k++)
                {
                    
                    bedD50 = Get_BedD50(timeIdx, (k + 1), topLayer, fraction, thickness[0], cellIdx);

                    for (int g = 0; g < LC; g++)
                    {
                        int c = cellIdx == null ? g : cellIdx[g];
                        val[g][k] = CheckValue(bedD50[g], (k + 1), (int)topLayer[g], c);
                    }
                }
            }
            return val;
        }

        /// <summary>
        /// Gets a series of data
        /// </summary>
        /// <param name="timeIdxBegin">Beginning time index</param>
        /// <param name="timeIdxEnd">End time index</param>
        /// <param name="lyrOpts">Layer oprions</param>
        /// <param name="m_diag">Diagnostic with progress indicator</param>
        /// <returns>[Cell][Time][Layer] grid of cells at given times and layers</returns>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, LayerOptions lyrOpts, int[] cellIdx, IODiagnostic m_diag = null)
        {
            float[][][] TS = null;
            double[] times = m_model.GetTimes(this.ID, false, null);
            // Without a time list there is nothing to index, so null is returned before any output
            // is opened.
            if (times == null) return null;
            // Clamps the end to the last stored time and writes the clamped value back to the
            // caller, so 8 times with timeIdxEnd = 12 give 7.
            timeIdxEnd = times != null ? Math.Min(timeIdxEnd, times.Length - 1) : timeIdxEnd;
            int NT = timeIdxEnd - timeIdxBegin + 1; // Number of time entries available
            int LC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            ArrayResize.Resize3D<float>(ref TS, LC, NT, 3); // [Grid1D][Time][Layer]

            int t;      // Time Index
            bool isOpened=m_out!=null?m_out.IsOpened:false;
            if (m_out != null && !isOpened)
            {
                m_out.Open(false);
            }

            // Get Data for this parameter
            float[][][] fraction = null;
            float[][][] thickness = null;
            float[] bedD50 = null;
            float[][] val = new float[1][];
            int[] topLayer = null;
            SedimentModule sed = m_model.SedimentModule;
            BedSedimentTop topP = (BedSedimentTop)m_model.GetParameter(Parameters.Bed_Top);

            if (m_diag != null) m_diag.Reset(NT);
            Utilities.isEscape = false;
            double Time;
            // Progress is reported against the model end time rather than the last requested time.
            double m_MainTEND = (double)m_model.Timing.TEND;
            for (int n = 0; n < NT; n++)
            {
                t = timeIdxBegin + n;
                // An escape keeps the steps already loaded and cuts NT and timeIdxEnd back to the
                // last complete one.
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    NT = n;
                    timeIdxEnd = t - 1;
                    break;
                }

                Time = times[t];
                // Index 0, or no output attached to the parameter, uses the initial-condition
                // arrays; the top layer then comes from the first stored time.
                if (t <= 0 || m_out == null)
                {
                    topLayer = topP.GetBedTop(times[0], 0, cellIdx);
                    // The working arrays are sized for m_NSED + m_NSND classes and m_NC thickness
                    // components, then filled with the rows of the requested cells, so they are
                    // indexed by position c as ComputeBedD50 expects.
                    ArrayResize.Resize3D<float>(ref fraction, m_NSED + m_NSND, LC, m_NK);
                    ArrayResize.Resize3D<float>(ref thickness, m_NC, LC, m_NK);
                    for (int c = 0; c < LC; c++)
                    {
                        int cell = cellIdx == null ? c : cellIdx[c];
                        for (int classes = 0; classes < (m_NSED + m_NSND); classes++)
                        {
                            fraction[classes][c] = (float[])m_model.SedimentModule.FractionIC[classes][cell];
                        }
                        thickness[0][c] = (float[])m_model.SedimentModule.ThicknessIC[cell];
                    }

                    bedD50 = Get_BedD50(t, lyrOpts.LayerOption, topLayer, fraction, thickness[0], cellIdx);
                    // A null result closes an output opened here and drops the whole series.
                    if (bedD50 == null)
                    {
                        if (m_out != null && !isOpened) m_out.Close();
                        return null;
                    }
                    val[0] = bedD50;
                }
                else
                {
                    // Later steps use the same source order as the other methods, through the
                    // per-cell readers.
                    topLayer = topP.GetBedTop(times[t], t, cellIdx);
                    if (m_model.SedimentModule.IsSedZLJ && m_model.Results.IsOutputSedZLJReady && m_model.Results.OutputBedZLJ != null)
                    {
                        fraction = m_model.Results.OutputBedZLJ.ReadCellBedOut(Parameters.Bed_Frac, t, cellIdx);
                        thickness = m_model.Results.OutputBedZLJ.ReadCellBedOut(Parameters.Bed_Thick, t, cellIdx);
                    }
                    else if (m_model.Results.IsOutputBedReady && m_model.Results.OutputBedORG != null)
                    {
                        fraction = m_model.Results.OutputBedORG.ReadCellData(Parameters.Bed_Frac, t, cellIdx);
                        thickness = m_model.Results.OutputBedORG.ReadCellData(Parameters.Bed_Thick, t, cellIdx);
                    }
                    else if (m_model.Results.IsOutputWCReady && m_model.Results.OutputWC != null)
                    {
                        fraction = m_model.Results.OutputWC.ReadCellData(Parameters.Bed_Frac, t, cellIdx);
                        thickness = m_model.Results.OutputWC.ReadCellData(Parameters.Bed_Thick, t, cellIdx);
                    }
                    if (fraction == null || thickness == null) return null;
                    bedD50 = Get_BedD50(t, lyrOpts.LayerOption, topLayer, fraction, thickness[0], cellIdx);
                    if (bedD50 == null)
                    {
                        if (m_out != null && !isOpened) m_out.Close();
                        return null;
                    }
                    val[0] = bedD50;
                }
                ProcessData(val, Time, t, lyrOpts, cellIdx);
                for (int g = 0; g < LC; g++)
                {
                    int c = cellIdx == null ? g : cellIdx[g];
                    // Stored through CheckValue with layer and top layer 0, using the grid cell
                    // index.
                    TS[g][n][0] = CheckValue(val[0][g], 0, 0, c);
                }
                if (m_diag != null) m_diag.UpdateText(NT, n, Time, m_MainTEND);
            }
            if (m_out != null && !isOpened) m_out.Close();
            return TS;
        }
    }
}
