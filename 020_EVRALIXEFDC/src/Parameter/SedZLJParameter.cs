/*
 * Exposes SEDZLJ sediment-bed outputs as parameters read from the model's bed output file. The
 * base class takes its class and layer counts from that file's item for its ID. It serves three
 * views: per-cell values at one time, collapsed by VerticalAggregation.AggregationBed using bed
 * top indices and optional thickness; a time series built by calling that per-time method once for
 * each index; and a per-layer profile padded to the model's KB layers. Subclasses keep the base
 * reading or derive cell values from other bed items, such as a net rate or bedload totals summed
 * over sediment classes.
 */
using System;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.SystemHelpers.BitConverter;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class SedZLJParameter : Parameter
    {
        /// <summary>
        /// Starts with one class and one layer. When the bed output file is present and lists this
        /// ID, its class and layer counts replace those defaults. m_ValidMin is set to zero for
        /// every SEDZLJ parameter.
        /// </summary>
        public SedZLJParameter(Model model, Parameters parId) : base(model, parId)
        {
            Group = Group.SedimentBed;
            m_NC = 1;           // number of total classes
            m_NK = 1;           // number of total layers

            m_ValidMin = 0;
            m_out = m_model.Results.OutputBedZLJ;

            m_3D = View3DType.BottomGradient;

            ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_VP | Parameter.VIEW_LP | Parameter.VIEW_2DV | Parameter.VIEW_2DH | Parameter.VIEW_3D;

            if ((m_out != null)  && (m_out.Items.ContainsKey(ID)))
            {
                OutputItem item = m_out.Items[ID];

                m_NC = item.Classes;
                m_NK = item.Layers;
            }
        }
        /// <summary>
        /// Builds a placeholder with no ID. It is marked inactive and gets no view options, so it
        /// offers nothing to display.
        /// </summary>
        public SedZLJParameter(Model model) : this(model, Parameters.None)
        {
            Active = false;
            ViewOpt = 0;
        }

        /// <summary>
        /// Returns a 1-by-nCells array. At time index 0 the array stays zero-filled and no
        /// aggregation is done. A null read of this parameter's own values returns null.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            int nCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][] arr = ArrayResize.New<float>(1, nCells);

            float[][][] arrs = GetValues(time, timeIdx, cellIdx);
            if (arrs == null) { return null; }

            BedSedimentTop parTop = (BedSedimentTop)m_model.GetParameter(Parameters.Bed_Top);
            // Bed top indices are always fetched. Thickness is fetched only for the layer options
            // that need it.
            int[] arrTop = parTop.GetBedTop(time, timeIdx, cellIdx);
            BedSedimentThickness parThk = (BedSedimentThickness)m_model.GetParameter(Parameters.Bed_Thick);
            float[][] arrThk = null;
            if (parThk != null)
            {
                int opt = lyrOpts.LayerOption;
                // Because && binds tighter than ||, this reads as an option from -8 to -6, or an
                // option of 0. For example, -7 and 0 load thickness, while -5 and 1 do not.
                if (opt >= -8 && opt <= -6 || opt == 0)
                {
                    // A default LayerOptions is passed so that the thickness itself is aggregated
                    // with default settings, independent of the caller's choice.
                    arrThk = parThk.GetVerticallyAggregatedValues(time, timeIdx, new LayerOptions(), cellIdx);
                }
            }
            

            if (timeIdx > 0)
            {
                float[] arrDepth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx,false,false);
                arr = VerticalAggregation.AggregationBed(m_model, lyrOpts.LayerOption, lyrOpts.Level,arrTop,arrThk, arrs, cellIdx);
                // The aggregated result is reduced to the caller's chosen class before it is
                // returned.
                return GetClassValues(arr, lyrOpts.ClassOption, cellIdx);
            }

            return arr;
        }

        /// <summary>
        /// Builds an array of cells by times by one value, calling GetVerticallyAggregatedValues
        /// once for each time index. timeIdxEnd is passed by reference and is set to the last index
        /// actually loaded.
        /// </summary>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, LayerOptions lyrOpts, int[] cellIdx, IODiagnostic m_diag = null)
        {
            float[][][] values = null;

            int CC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;


            // Check and see if there is an open file to read, if not attempt to open it.
            bool wasOpen = false;
            // The output file is opened here only if it was closed. The close at the end is
            // limited to that same case, so a file the caller already had open stays open.
            if (m_out != null)
            {
                wasOpen = m_out.IsOpened;
            }

            if (m_out != null && !wasOpen)
            {
                m_out.Open(false);
            }


            double[] Time0 = m_model.GetTimes(ID, false);
            // Clamps the end index to the last stored time. For example, with begin 2, a requested
            // end of 10 and 8 stored times, the end becomes 7 and nTimes becomes 6.
            timeIdxEnd = Time0 == null ? timeIdxEnd : Math.Min(timeIdxEnd, Time0.Length - 1);
            int nTimes = timeIdxEnd - timeIdxBegin + 1;

            ArrayResize.Resize3D(ref values, CC, nTimes, 1);


            // With no stored times, the diagnostic range falls back to the model's begin and end
            // times.
            double time1 = Time0 == null ? m_model.Timing.TBEGIN : Time0[timeIdxBegin];
            double time2 = Time0 == null ? m_model.Timing.TEND : Time0[timeIdxEnd];

            if (m_diag != null)
            {
                m_diag.Reset(nTimes);
            }


            // Clears any earlier escape request so that a stale flag does not stop this load at
            // once.
            Utilities.isEscape = false;
            int i;
            int t1;
            float[][] newArr = null;
            for (t1 = 0; t1 < nTimes; t1++)
            {
                i = timeIdxBegin + t1;
                // On escape, loading stops and timeIdxEnd becomes the last finished index. The
                // values array keeps its full size, so later time slots stay zero.
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    nTimes = t1;
                    timeIdxEnd = i - 1;
                    break;
                }

                time1 = Time0 == null ? m_model.Timing.TBEGIN : Time0[i];
                // Passes time -1, so only the index i selects the record that is read.
                newArr = GetVerticallyAggregatedValues(-1, i, lyrOpts, cellIdx);
                if (newArr == null)
                {
                    // A null result at some index stops the loop the same way escape does, keeping
                    // only the times loaded before it.
                    nTimes = t1;
                    timeIdxEnd = i - 1;
                    break;
                }

                for (int j = 0; j < CC; j++)
                {
                    values[j][t1][0] = newArr[0][j];
                }

                if (m_diag != null)
                {
                    m_diag.UpdateText(nTimes, t1, time1, time2);
                }
            }

            if (m_out != null && !wasOpen)
            {
                m_out.Close();
            }

            return values;
        }

        /// <summary>
        /// Returns, for each cell, one value for every model layer up to KB. A class option above
        /// m_NC returns null.
        /// </summary>
        public override float[][] GetLayeredValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            if (lyrOpts.ClassOption > m_NC)
            {
                return null;
            }

            int CC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][] values = new float[CC][];

            LayerOptions lyrTemp = new LayerOptions();
            lyrTemp.LayerOption = 0;
            float[][][] arrs;

            if ((m_out != null) && (m_out.Items.ContainsKey(ID)))
            {
                OutputItem item = m_out.Items[ID];

                // Refreshes m_NC from the output file in case its class count differs from the one
                // read at construction.
                m_NC = item.Classes;
            }
            arrs = GetValues(time, timeIdx, cellIdx);

            if (arrs == null)
            {
                return null;
            }

            // After time index 0, the layer data is read again from the output file through
            // ReadData, rather than taken from GetValues. The GetValues result then only supplies
            // the stored layer count of each cell.
            if (timeIdx > 0)
            {
                float[][][] data = m_out.ReadData(ID, timeIdx, cellIdx);
                if (data == null)
                {
                    return null;
                }
                float[][] data1 = GetClassValues(data, lyrOpts.ClassOption, cellIdx)[0];
                for (int i = 0; i < CC; i++)
                {
                    values[i] = new float[m_model.KB];
                    for (int k = 0; k < m_model.KB; k++)
                    {
                        // Layers within the count stored in arrs for this cell are copied from
                        // data1. Deeper layers repeat data1's last value. For example, with KB 4
                        // and stored layers [a, b], the result is [a, b, b, b].
                        if (k < arrs[0][i].Length)
                        {
                            values[i][k] = data1[i][k];
                        }
                        else
                        {
                            values[i][k] = data1[i][data1[i].Length - 1];
                        }

                    }
                }

            }
            else
            {
                // At time index 0 the values from GetValues are used directly, after the class
                // selection, and padded to KB layers the same way.
                float[][][] data1 = GetClassValues(arrs, lyrOpts.ClassOption, cellIdx);
                for (int i = 0; i < CC; i++)
                {
                    values[i] = new float[m_model.KB];
                    for (int k = 0; k < m_model.KB; k++)
                    {
                        if (k < data1[0][i].Length)
                        {
                            values[i][k] = data1[0][i][k];
                        }
                        else
                        {
                            values[i][k] = data1[0][i][data1[0][i].Length - 1];
                        }
                    }
                }

            }

            return values;
        }
    }

    /// <summary>
    /// Shows each cell's SEDZLJ core number. It is editable and offers no time-series view.
    /// </summary>
    public class SedZLJCoreZone : SedZLJParameter
    {
        public SedZLJCoreZone(Model model) : base(model, Parameters.Bed_CoreZone)
        {
            Abbr = @"";
            Name = @"SEDZLJ Core ID";
            Desc = @"SEDZLJ Core Zone";

            m_editable = true;

            ViewOpt = Parameter.VIEW_LP | Parameter.VIEW_2DV | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }
        /// <summary>
        /// Ignores time and cellIdx and reads LCORENO at position i for each of the nCells entries.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            int nCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][] newArr = ArrayResize.New<float>(1, nCells);

            for (int i = 0; i < nCells; i++)
            {
                newArr[0][i] = m_model.SedZLJ.LCORENO[i];
            }

            return newArr;
        }
    }
    /// <summary>
    /// Uses the base reading with grams-per-square-centimeter areal density units.
    /// </summary>
    public class SedZLJErosionRate : SedZLJParameter
    {
        public SedZLJErosionRate(Model model) : base(model, Parameters.Bed_ErosionRate)
        {
            Abbr = @"ETOTO";
            Name = @"SEDZLJ Erosion Rate";
            Desc = @"SEDZLJ Erosion Rate";
            m_units = new Units[] { new ArealDensityGramPerSqCentimeter(), new ArealDensityGramPerSqCentimeter() };
        }
    }
    /// <summary>
    /// Uses the base reading with grams-per-square-centimeter areal density units.
    /// </summary>
    public class SedZLJDepositionRate : SedZLJParameter
    {
        public SedZLJDepositionRate(Model model) : base(model, Parameters.Bed_DepositionRate)
        {
            Abbr = @"DEPO";
            Name = @"SEDZLJ Deposition Rate";
            Desc = @"SEDZLJ Deposition Rate";
            m_units = new Units[] { new ArealDensityGramPerSqCentimeter(), new ArealDensityGramPerSqCentimeter() };
        }
    }
    /// <summary>
    /// Computes a net rate from the erosion and deposition items of the bed output file, instead of
    /// reading an item of its own.
    /// </summary>
    public class SedZLJNetRate : SedZLJParameter
    {
        public SedZLJNetRate(Model model) : base(model, Parameters.Bed_NetRate)
        {
            Abbr = @"Dep/Ero";
            Name = @"SEDZLJ Net Deposition/Erosion Rate";
            Desc = @"SEDZLJ Net Deposition/Erosion Rate";
            m_units = new Units[] {new UnitFluxGramPerSqCentimeterPerSec(), new UnitFluxGramPerSqCentimeterPerSec() };
            ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_LP | Parameter.VIEW_2DV | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }
        /// <summary>
        /// At time index 0 the result stays zero-filled. A missing erosion or deposition record
        /// returns null.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            int nCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][] arr = ArrayResize.New<float>(1, nCells);

            if (timeIdx > 0)
            {
                float[] arrDepth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx, false, false);
                float[][][] arrsEro = m_out.ReadData(Parameters.Bed_ErosionRate, timeIdx, cellIdx);
                float[][][] arrsDep = m_out.ReadData(Parameters.Bed_DepositionRate, timeIdx, cellIdx);

                if (arrsEro == null || arrsDep == null) { return null; }

                for (int i = 0; i < nCells; i++)
                {
                    // Deposition minus erosion, scaled by 86400, the seconds in a day. For
                    // example, 2e-5 minus 0.5e-5 gives 1.5e-5, times 86400 gives 1.296. A negative
                    // result means erosion exceeded deposition.
                    arr[0][i] = (arrsDep[0][i][0] - arrsEro[0][i][0]) * 86400f;

                }
            }

            return arr;
        }


    }
    /// <summary>
    /// Reports the total bedload mass per cell, summed over all sediment classes of the Bed_Load
    /// item.
    /// </summary>
    public class SedZLJBedLoadMass : SedZLJParameter
    {
        public SedZLJBedLoadMass(Model model) : base(model, Parameters.Bed_LoadMass)
        {
            Abbr = @"CBL";
            Name = @"SEDZLJ Bedload Mass";
            Desc = @"SEDZLJ Bedload Mass";

            m_units = new Units[] { new ArealDensityGramPerSqMeter(), new ArealDensityGramPerSqMeter()};

            ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_LP | Parameter.VIEW_2DV | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            int nCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][] arr = ArrayResize.New<float>(1, nCells);

            if (timeIdx > 0)
            {
                float[] arrDepth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx, false, false);
                float[][][] arrs = m_out.ReadData(Parameters.Bed_Load, timeIdx, cellIdx);

                if (arrs == null) { return null; }

                for (int i = 0; i < nCells; i++)
                {
                    // A cell whose water depth is at or below m_model.HOFF gets NaN and is
                    // skipped. When depth is unavailable, every cell is summed.
                    if (arrDepth != null && arrDepth[i] <= m_model.HOFF)
                    {
                        arr[0][i] = float.NaN; continue;
                    }
                    for (int j = 0; j < m_model.NSED; j++)
                    {
                        // Adds each of the NSED classes into the zero-initialised cell. For
                        // example, class values 3 and 4 give 7.
                        arr[0][i] += arrs[j][i][0];
                    }

                }
            }

            return arr;
        }
    }

    /// <summary>
    /// Reports the bedload flux magnitude per cell, from the x and y components of each sediment
    /// class.
    /// </summary>
    public class SedZLJBedloadFlux : SedZLJParameter
    {
        public SedZLJBedloadFlux(Model model) : base(model, Parameters.Bed_LoadFlux)
        {
            Abbr = @"QSBDLD";
            Name = @"SEDZLJ Bedload Flux";
            Desc = @"SEDZLJ Bedload Flux";
            m_units = new Units[] { new UnitMassFluxGramPerSec(), new UnitMassFluxGramPerSec() };
            ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_LP | Parameter.VIEW_2DV | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            int nCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][] arr = ArrayResize.New<float>(1, nCells);

            if (timeIdx > 0)
            {
                float[] arrDepth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx,false,false);
                float[][][] arrx = m_out.ReadData(Parameters.Bed_LoadX, timeIdx, cellIdx);
                float[][][] arry = m_out.ReadData(Parameters.Bed_LoadY, timeIdx, cellIdx);

                if (arrx == null || arry == null) { return null; }

                for (int i = 0; i < nCells; i++)
                {
                    if (arrDepth != null && arrDepth[i] <= m_model.HOFF)
                    {
                        arr[0][i] = float.NaN; continue;
                    }
                    for (int j = 0; j < m_model.NSED; j++)
                    {
                        // Each class adds the length of its x,y vector. For example, x = 3 and y =
                        // 4 add 5. Because the magnitudes are summed per class, opposing class
                        // directions do not cancel.
                        arr[0][i] += (float)Math.Sqrt(Math.Pow(arrx[j][i][0], 2) + Math.Pow(arry[j][i][0], 2));
                    }


                }
            }

            return arr;
        }
    }
}
