/*
 * Gives each bed sediment class's share of total bed mass, computed on demand from the Bed_Mass
 * parameter. Initial fractions are read and written directly on SedimentModule.FractionIC.
 * GetTotalFraction sums mass over a chosen layer range and class range and divides by the mass of
 * all classes in that layer range. GetTotalFractionThickness instead forms a fraction for each
 * layer and hands it, with layer thicknesses, to VerticalAggregation. The time-series, vertically
 * aggregated and layered views all go through GetTotalFraction, which switches to the thickness
 * route when the layer option is -7.
 */
using EVRALIX.Common.Enums;
namespace EVRALIX.EFDC.Parameter
{
    public class BedSedimentFraction : BedSediment
    {
        public BedSedimentFraction(Model model)
            : base(model, Parameters.Bed_Frac)
        {
            this.Name = "Bed Mass Fraction";
            Desc = "Bed Mass Fraction";
            Abbr = "";

            m_units = [new UnitFraction(), new UnitFraction()];
        }

        /// <summary>
        /// Copies the requested cells from FractionIC into a [class][cell][layer] array, passing
        /// each value through CheckValue with layer option 0.
        /// </summary>
        public override float[][][] GetIC(int[] cellIdx = null)
        {
            float[][][] newValues = null;
            int nCell = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D<float>(ref newValues, m_NC, nCell, m_NK);
            for (TIndex nc = 0; nc < m_NC; nc++)
            {
                for (TIndex ic = 0; ic < nCell; ic++)
                {
                    int i = (cellIdx == null) ? ic : cellIdx[ic];
                    for (TIndex k = 0; k < m_NK; k++)
                    {
                        newValues[nc][ic][k] = CheckValue(m_model.SedimentModule.FractionIC[nc][i][k], 0, 0, i);
                    }
                }
            }
            return newValues;
        }

        /// <summary>
        /// Stores the caller's array itself as the initial condition, so later edits through
        /// UpdateCellLayerIC, or by the caller, act on that same array.
        /// </summary>
        public override void SetIC(float[][][] values)
        {
            m_model.SedimentModule.FractionIC = values;
        }

        public override void UpdateCellLayerIC(float value, int clsIdx, int cellIdx, int lyrIdx)
        {
            m_model.SedimentModule.FractionIC[clsIdx][cellIdx][lyrIdx] = value;
        }

        /// <summary>
        /// Returns one value per requested cell, or null when Bed_Mass yields no data. A ClsOpt
        /// from 1 to NSXD picks that single class; any other value, 0 included, takes all NSXD
        /// classes.
        /// </summary>
        public float[] GetTotalFractionThickness(double time, int timeIdx, int ClsOpt, object level = null, int[] cellIdx = null)
        {
            float[] vals = null;
            int NSXD = m_model.NSXDValid;
            int nCell = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D<float>(ref vals, nCell);
            EVRALIX.EFDC.SedimentModule sedModule = m_model.SedimentModule;
            SedimentBed sedBedModule = m_model.SedimentBed;

            float[][] data = null;
            // At the initial time, or without an output reader, thicknesses come from ThicknessIC
            // and are regathered in cellIdx order so data[j] lines up with result slot j. Later
            // times read Bed_Thick from output.
            if ((timeIdx <= 0) || (m_out == null))
            {
                data = m_model.SedimentModule.ThicknessIC;
                if (cellIdx != null)
                {
                    float[][] fullData = data;
                    data = new float[nCell][];
                    for (int j = 0; j < nCell; j++)
                    {
                        data[j] = fullData[cellIdx[j]];
                    }
                }
            }
            else
            {
                data = m_out.ReadData(Parameters.Bed_Thick, timeIdx, cellIdx)[0];
            }

            int clsIdxBegin, clsIdxEnd;
            if ((ClsOpt < 1) || (ClsOpt > NSXD))
            {
                clsIdxBegin = 0;
                clsIdxEnd = NSXD;
            }
            else
            {
                clsIdxBegin = ClsOpt - 1;
                clsIdxEnd = ClsOpt;
            }

            BedSedimentMass mass = (BedSedimentMass)m_model.GetParameter(Parameters.Bed_Mass);
            float[][][] sed = mass.GetValues(time, timeIdx, cellIdx);
            if (sed == null)
            {
                return null;
            }
            for (long ic = 0; ic < nCell; ic++)
            {
                // frac is rebuilt for every cell, so each layer starts at zero before class shares
                // are added.
                float[] frac = new float[m_NK];
                for (int k = 0; k < m_NK; k++)
                {
                    // s is the mass of all NSXD classes in this layer and is the denominator for
                    // the selected classes. Example: class masses of 3 and 1 give s = 4, so ClsOpt
                    // 1 yields 0.75 and all classes yield 1.
                    float s = 0;
                    // Calculate Layered Total on-the-fly
                    for (TIndex nc = 0; nc < NSXD; nc++)
                    {
                        s += sed[nc][ic][k];
                    }

                    if (s > 0)
                    {
                        for (Int32 nc = clsIdxBegin; nc < clsIdxEnd; nc++)
                        {
                            frac[k] += sed[nc][ic][k] / s;
                        }
                    }
                    else if (s == 0)
                    {
                        // An empty layer reports 0 instead of dividing by zero; a negative total
                        // goes to the NaN branch below.
                        frac[k] = 0;
                    }
                    else
                    {
                        frac[k] = Single.NaN;
                    }
                }

                // VerticalAggregation combines the per-layer fractions with this cell's layer
                // thicknesses and the requested level; NSEDFLUME is passed straight through to it.
                vals[ic] = VerticalAggregation.GetFractionThickness(m_model.SedimentBed.NSEDFLUME, m_NK, data[ic], frac, level);
            }
            return vals;
        }

        /// <summary>
        /// LyrOpt -7 hands off to the thickness route. Otherwise a LyrOpt from 1 to m_NK selects
        /// that one layer and any other value selects all layers. An AQ model always uses only the
        /// first layer, and -2 is handled per cell below.
        /// </summary>
        public float[] GetTotalFraction(double time, int timeIdx, int LyrOpt, int ClsOpt, object level = null, int[] cellIdx = null)
        {
            if (LyrOpt == -7)
            {
                return GetTotalFractionThickness(time, timeIdx, ClsOpt, level, cellIdx);
            }

            float[] vals = null;
            int NSXD = m_model.NSXDValid;
            int nCell = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize1D<float>(ref vals, nCell);
            EVRALIX.EFDC.SedimentModule sedModule = m_model.SedimentModule;
            SedimentBed sedBedModule = m_model.SedimentBed;

            int kIndx_Begin, kIndx_End;
            if (m_model.isAQModel)
            {
                kIndx_Begin = 0;
                kIndx_End = 1;
            }
            else
            {

                if ((LyrOpt < 1) || (LyrOpt > m_NK))
                {
                    kIndx_Begin = 0;
                    kIndx_End = m_NK;
                }
                else
                {
                    kIndx_Begin = LyrOpt - 1;
                    kIndx_End = LyrOpt;
                }
            }

            int clsIdxBegin, clsIdxEnd;
            if ((ClsOpt < 1) || (ClsOpt > NSXD))
            {
                clsIdxBegin = 0;
                clsIdxEnd = NSXD;
            }
            else
            {
                clsIdxBegin = ClsOpt - 1;
                clsIdxEnd = ClsOpt;
            }

            BedSedimentMass mass = (BedSedimentMass)m_model.GetParameter(Parameters.Bed_Mass);
            float[][][] sed = mass.GetValues(time, timeIdx, cellIdx);
            if (sed == null)
            {
                return null;
            }
            int[] bedTop = GetBedTop(time, timeIdx, cellIdx);
            for (long ic = 0; ic < nCell; ic++)
            {
                // For -2 the range becomes the single layer bedTop - 1 for this cell, replacing
                // the range chosen above; a cell with bed top 3 uses layer index 2.
                if (LyrOpt == -2)
                {
                    kIndx_Begin = bedTop[ic] - 1;
                    kIndx_End = bedTop[ic];
                }
                // The total is taken over the whole layer range before dividing. A multi-layer
                // result is therefore the class share of the combined mass, not a sum of per-layer
                // fractions as in the thickness route.
                float s = 0;
                for (Int32 k = kIndx_Begin; k < kIndx_End; k++)
                {
                    for (TIndex nc = 0; nc < NSXD; nc++)
                    {
                        s += sed[nc][ic][k];
                    }
                }

                if (s > 0)
                {
                    for (Int32 k = kIndx_Begin; k < kIndx_End; k++)
                    {
                        for (Int32 nc = clsIdxBegin; nc < clsIdxEnd; nc++)
                        {
                            vals[ic] += sed[nc][ic][k] / s;
                        }
                    }
                }
                else if (s == 0)
                {
                    vals[ic] = 0;
                }
                else
                {
                    vals[ic] = Single.NaN;
                }
            }

            return vals;
        }

        /// <summary>
        /// Builds a [cell][time][1] array of GetTotalFraction results for consecutive time indexes.
        /// timeIdxEnd is clamped to the last stored time. m_out is opened here only if it was
        /// closed, and in that case it is closed again on each way out.
        /// </summary>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, LayerOptions lyrOpts, int[] cellIdx, EVRALIX.Common.Diagnostic.IODiagnostic m_diag = null)
        {
            float[][][] newValues = null;
            // Get the meta data for times
            double[] times = m_model.GetTimes(ID, false);
            // if by some chance the user requests greater time index than available
            timeIdxEnd = (times != null) ? Math.Min(timeIdxEnd, times.Length - 1) : timeIdxEnd;
            int nTimes = timeIdxEnd - timeIdxBegin + 1;
            int nCell = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize3D<float>(ref newValues, nCell, nTimes, 1);

            bool isOpened = (m_out != null) && m_out.IsOpened;
            if ((m_out != null) && !isOpened)
            {
                m_out.Open();
            }

            float[] values = null;
            if (m_diag != null)
            {
                m_diag.Reset(nTimes);
            }

            Utilities.isEscape = false;
            int timeIdx;
            double time;
            double tend = m_model.Timing.TEND;
            for (int ii = 0; ii < nTimes; ii++)
            {
                timeIdx = timeIdxBegin + ii;
                // Escape stops the loop and cuts nTimes and timeIdxEnd back to the steps already
                // loaded. Example: with a begin of 5, stopping at ii 3 leaves timeIdxEnd at 7;
                // later rows of newValues keep their defaults.
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    nTimes = ii;
                    timeIdxEnd = timeIdx - 1;
                    break;
                }
                // Without a time list every step uses the model's start time.
                time = ((times == null) ? m_model.Timing.TBEGIN : times[timeIdx]);
                values = GetTotalFraction(time, timeIdx, lyrOpts.LayerOption, lyrOpts.ClassOption, lyrOpts.Level, cellIdx);
                // A null result at any step discards the whole series and returns null.
                if (values == null)
                {
                    if ((m_out != null) && !isOpened)
                    {
                        m_out.Close();
                    }
                    return null;
                }
                // The bed top is looked up at each step so CheckValue sees each cell's current top
                // layer.
                BedSedimentTop mt = (BedSedimentTop)m_model.GetParameter(Parameters.Bed_Top);
                int[] bedTop = mt.GetBedTop(time, timeIdx, cellIdx);
                for (int icell = 0; icell < nCell; icell++)
                {
                    int i = (cellIdx == null) ? icell : cellIdx[icell];
                    newValues[icell][ii][0] = (CheckValue(values[icell], lyrOpts.LayerOption, bedTop[icell], i));
                }

                if (m_diag != null)
                {
                    m_diag.UpdateText(nTimes, ii, time, tend);
                }
            }
            if ((m_out != null) && !isOpened)
            {
                m_out.Close();
            }
            return newValues;
        }

        /// <summary>
        /// Returns a single row of GetTotalFraction values, which is then passed through
        /// ProcessData with the same time and options.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);
            float[][] outData = new float[1][];
            outData[0] = GetTotalFraction(time, timeIdx, lyrOpts.LayerOption, lyrOpts.ClassOption, lyrOpts.Level, cellIdx);
            ProcessData(outData, time, timeIdx, lyrOpts, cellIdx);
            return outData;
        }

        /// <summary>
        /// A ClassOption above m_NC gives null. A positive ClassOption returns that class's slice
        /// of GetValues directly as [cell][layer], with no further CheckValue here.
        /// </summary>
        public override float[][] GetLayeredValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            // Don't call GetVerticallyAggregatedValues here for efficiency
            if (lyrOpts.ClassOption > m_NC)
            {
                return null;
            }

            timeIdx = GetTimeIdx(time, timeIdx);
            float[][][] outData = GetValues(time, timeIdx, cellIdx);

            // Single Class Layered
            if (lyrOpts.ClassOption > 0)
            {
                return outData[lyrOpts.ClassOption - 1];
            }

            // Layered Total on-the-fly
            int nCell = (cellIdx == null) ? m_model.Grid.LC : cellIdx.Length;
            // For a ClassOption of 0 or below, each layer k comes from a separate GetTotalFraction
            // call with layer option k + 1. That call takes every class, so a layer holding mass
            // comes out at about 1 and an empty one at 0.
            float[][] vals = EVRALIX.Common.SystemHelpers.ArrayResize.New<float>(nCell, m_NK);

            BedSedimentTop mt = (BedSedimentTop)m_model.GetParameter(Parameters.Bed_Top);
            int[] bedTop = mt.GetBedTop(time, timeIdx, cellIdx);

            float[] temp = null;
            for (int k = 0; k < m_NK; k++)
            {
                temp = GetTotalFraction(time, timeIdx, k + 1, lyrOpts.ClassOption, lyrOpts.Level, cellIdx);
                for (int ic = 0; ic < nCell; ic++)
                {
                    int i = (cellIdx == null) ? ic : cellIdx[ic];
                    // CheckValue receives the 1-based layer number and this cell's bed top.
                    vals[ic][k] = CheckValue(temp[ic], k + 1, bedTop[ic], i);
                }
            }

            return vals;
        }

    }
}
