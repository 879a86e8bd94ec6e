/*
 * Exposes benthic sediment flux results kept in the water-quality module's SD object. None of
 * these parameters reads a bed output file. The per-time method takes a time index, converts it to
 * a benthic time and asks SD.GetFlux for this ID. For SF_SOD it also adjusts the flux using water
 * temperature. The time-series method repeats that call for each index, opening and closing output
 * files around the loop only when they were closed. Subclasses supply only names and, for the zone
 * and percent-mud items, dimensionless units.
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
    public class SedimentFlux : Parameter
    {
        /// <summary>
        /// m_out is null, so data always comes from the water-quality module. The default units are
        /// per-day areal flux.
        /// </summary>
        public SedimentFlux(Model model, Parameters parId) : base(model, parId)
        {
            Group = Group.SedimentFlux;
            m_NC = 1;         // number of total classes
            m_NK = 1;           // number of total layers

            m_out = null;
            m_units = new Units[] { new UnitFluxGramPerSqMeterPerDay(), new UnitFluxGramPerSqMeterPerDay() };

            m_3D = View3DType.BottomGradient;

            ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_LP | Parameter.VIEW_2DV | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }
        /// <summary>
        /// Builds a placeholder with no ID. It is marked inactive and has no view options.
        /// </summary>
        public SedimentFlux(Model model) : this(model, Parameters.None)
        {
            Active = false;
            ViewOpt = 0;
        }

        /// <summary>
        /// The time axis is the benthic time list, whatever the value of forced.
        /// </summary>
        public override double[] GetTimes(bool forced = false)
        {
            return m_model.WQModule.SD.BenTimes;
        }
        /// <summary>
        /// Returns the flux for one benthic time as a 1-by-nCells array. Any exception is caught
        /// and reported to Sentry, and whatever the array holds is returned, so a failure yields
        /// zeros or partial values rather than null.
        /// </summary>
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            int nCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

            float[][] newArr = ArrayResize.New<float>(1, nCells);
            try
            {
                double time2 = 0;
                // When IsBetween rejects the index, time2 stays 0 and the flux is requested for
                // time 0.
                if (Utilities.IsBetween(timeIdx, 0, m_model.WQModule.SD.nBenTimes))
                {
                    time2 = m_model.WQModule.SD.BenTimes[timeIdx];
                }

                // Replaces the allocated row with the array returned by GetFlux.
                newArr[0] = m_model.WQModule.SD.GetFlux(ID, time2, cellIdx);

                if (ID == Parameters.SF_SOD)
                {
                    float[][][] arrT = null;
                    if (m_model.IsTemperatureOn)
                    {
                        Temperature parT = (Temperature)m_model.GetParameter(Parameters.Temperature);
                        parT = (Temperature)m_model.GetParameter(Parameters.Temperature);

                        // Temperature is read at its own output step nearest the benthic time.
                        int tIdx = timeIdx;
                        double[] timesT = parT.GetTimes();
                        if (timesT != null && timesT.Length > 0)
                        {
                            tIdx = 0;
                            for (int k = 1; k < timesT.Length; k++)
                            {
                                if (Math.Abs(timesT[k] - time2) < Math.Abs(timesT[tIdx] - time2))
                                {
                                    tIdx = k;
                                }
                            }
                        }
                        arrT = parT.GetValues(time2, tIdx, cellIdx);
                        if (arrT != null)
                        {
                            for (int i = 0; i < nCells; i++)
                            {
                                int ic = cellIdx == null ? i : cellIdx[i];
                                // Grid cells are addressed from 1, so the zero-based index is
                                // shifted by one. The temperature is taken at the cell's layer KL
                                // minus 1.
                                Cell c = m_model.Grid.Cell(ic + 1);

                                // Multiplies the flux by WQC47[6,0,0] raised to the power of
                                // temperature minus 20. For example, a coefficient of 1.08 at 25
                                // degrees gives 1.08 to the power 5, about 1.469. At 20 degrees
                                // the flux is unchanged.
                                newArr[0][i] = newArr[0][i] * (float)Math.Pow(m_model.WQModule.SD.WQC47[6, 0, 0], arrT[0][i][c.KL - 1] - 20);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Sentry.SentrySdk.CaptureException(ex);
            }
            return newArr;
        }
        /// <summary>
        /// Mirrors the SEDZLJ time-series loader: one GetVerticallyAggregatedValues call per index.
        /// An escape or a null result stops the loop and sets timeIdxEnd to the last loaded index.
        /// It also manages the water-surface output.
        /// </summary>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, LayerOptions lyrOpts, int[] cellIdx,IODiagnostic m_diag = null)
        {
            float[][][] values = null;

            int CC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;


            // Check and see if there is an open file to read, if not attempt to open it.
            bool wasOpen = false;
            if (m_out != null)
            {
                wasOpen = m_out.IsOpened;
            }

            if (m_out != null && !wasOpen)
            {
                m_out.Open(false);
            }



            OutputWS wsOut = m_model.Results.OutputWS;
            bool waswsOpen = false;
            if (wsOut != null)
            {
                waswsOpen = wsOut.IsOpened;
            }


            // The water-surface output is opened when m_out was not open beforehand, which
            // includes the case where m_out is null. It is closed afterwards only if it was not
            // already open.
            if (!wasOpen && wsOut != null)
            {
                wsOut.Open(false);
            }

            double[] Time0 = m_model.GetTimes(ID, false);
            // The end index is clamped to the last stored time. nTimes counts both ends, so begin
            // 0 and end 4 give 5.
            timeIdxEnd = Time0 == null ? timeIdxEnd : Math.Min(timeIdxEnd, Time0.Length-1);            
            int nTimes = timeIdxEnd - timeIdxBegin + 1;
                
            ArrayResize.Resize3D(ref values, CC, nTimes, 1);


            double time1 = Time0 == null ? m_model.Timing.TBEGIN : Time0[timeIdxBegin];
            double time2 = Time0 == null ? m_model.Timing.TEND : Time0[timeIdxEnd];

            if (m_diag != null)
            {
                m_diag.Reset(nTimes);
            }


            Utilities.isEscape = false;
            int i;
            int t1;
            float[][] newArr = null;
            for (t1 = 0; t1 < nTimes; t1++)
            {
                i = timeIdxBegin + t1;
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    nTimes = t1;
                    timeIdxEnd = i - 1;
                    break;
                }

                time1 = Time0 == null ? m_model.Timing.TBEGIN : Time0[i];
                // Time -1 is passed, so the benthic time is looked up from the index i alone.
                newArr = GetVerticallyAggregatedValues(-1, i, lyrOpts, cellIdx);
                if (newArr == null)
                {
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

            if (!waswsOpen && wsOut != null)
            {
                wsOut.Close();
            }

            return values;
        }

    }

    /// <summary>
    /// Returns a dimensionless mud-zone value for each cell.
    /// </summary>
    public class SF_Mud : SedimentFlux
    {
        public SF_Mud(Model model) : base(model, Parameters.SF_Mud)
        {
            Name = @"SF Zone: Mud";
            Desc = @"Sediment Flux Zone: Mud";
            Abbr = @"Zone: Mud";

            m_units = new Units[] { new UnitDimensionless(), new UnitDimensionless() };
        }
    }

    public class SF_Sand : SedimentFlux
    {
        public SF_Sand(Model model) : base(model, Parameters.SF_Sand)
        {
            Name = @"SF Zone: Sand";
            Desc = @"Sediment Flux Zone: Sand";
            Abbr = @"Zone: Sand";

            m_units = new Units[] { new UnitDimensionless(), new UnitDimensionless() };
        }
    }
    public class SF_PercentMud : SedimentFlux
    {
        public SF_PercentMud(Model model) : base(model, Parameters.SF_PercentMud)
        {
            Name = @"SF Percent Mud";
            Desc = @"Sediment Flux Percent Mud";
            Abbr = @"Percent Mud";

            m_units = new Units[] {new UnitDimensionless(), new UnitDimensionless() };
        }
    }
    /// <summary>
    /// Its ID is the one that turns on the temperature adjustment in the base per-time method.
    /// </summary>
    public class SF_SOD : SedimentFlux
    {
        public SF_SOD(Model model) : base(model, Parameters.SF_SOD)
        {
            Name = @"SF O₂";
            Desc = @"Sediment Flux Oxygen";
            Abbr = @"SOD";
        }
    }
    public class SF_COD : SedimentFlux
    {
        public SF_COD(Model model) : base(model, Parameters.SF_COD)
        {
            Name = @"SF COD";
            Desc = @"Sediment Flux COD";
            Abbr = @"COD";
        }
    }
    public class SF_SAD : SedimentFlux
    {
        public SF_SAD(Model model) : base(model, Parameters.SF_SAD)
        {
            Name = @"SF SAD";
            Desc = @"Sediment Flux SAD";
            Abbr = @"SAD";
        }
    }

    public class SF_NO3 : SedimentFlux
    {
        public SF_NO3(Model model) : base(model, Parameters.SF_NO3)
        {
            Name = @"SF NO₃";
            Desc = @"Sediment Flux NO₃";
            Abbr = @"NO3";
        }
    }

    public class SF_NH4 : SedimentFlux
    {
        public SF_NH4(Model model) : base(model, Parameters.SF_NH4)
        {
            Name = @"SF NH₄";
            Desc = @"Sediment Flux NH₄";
            Abbr = @"NH4";
        }
    }

    public class SF_PO4 : SedimentFlux
    {
        public SF_PO4(Model model) : base(model, Parameters.SF_PO4)
        {
            Name = @"SF PO₄";
            Desc = @"Sediment Flux PO₄";
            Abbr = @"PO4";
        }
    }
}
