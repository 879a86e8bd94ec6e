/*
 * Exposes slices of the sediment diagenesis state array SD, indexed by slot, then cell, then a
 * single value, as viewable and editable parameters. Each subclass sets m_posIC as its first slot
 * and m_NC as its count of G-classes, so SPON covers slots 0 to 2, SPOP 3 to 5, SPOC 6 to 8, the
 * three fluxes 9 to 17, and the two NH₄-N layers 18 and 19. Values come from SD before output
 * exists and from the output file afterwards. GetVerticallyAggregatedValues sums or picks classes
 * and sets the title that Describe shows, and GetTimeSeriesValues repeats it for each time step.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EFDC.Parameter
{
    public class SedimentDiagenesis : Parameter
    {
        /// <summary>
        /// First SD slot of this parameter; class c, counted from 1, lives at slot m_posIC + c - 1.
        /// </summary>
        protected int m_posIC;
        public int PosIC => m_posIC;
        /// <summary>
        /// Title set by GetLayerName; Describe uses it when it is not empty, so it reflects the
        /// latest aggregation or NameWithLayer call.
        /// </summary>
        protected string m_layername = "";

        public SedimentDiagenesis(Model model, Common.Enums.Parameters parId)
          : base(model, parId)
        {
            m_posIC = 0;

            Group = Common.Enums.Group.SEDIMENT_DIAGER;
            m_editable = true;
            m_NC = 3;
            m_NK = 1;
            m_vertical = VerticalKind.OneSed;
            m_units = [new UnitDensityGramPerCubicMeter(), new UnitDensityGramPerCubicMeter()];
            // Results default to the sediment diagenesis output; the particulate subclasses may
            // switch to water quality output.
            m_out = model.Results.OutputSD;

            m_ValidMin = 0.0f;

            m_3D = View3DType.BottomGradient;
            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
        }

        /// <summary>
        /// Parameter with the NULL id, inactive and offering no views.
        /// </summary>
        public SedimentDiagenesis(Model model)
          : this(model, Common.Enums.Parameters.NULL)
        {
            Active = false;
            ViewOpt = 0;
        }

        /// <summary>
        /// Edits one cell's initial value in SD after clamping to m_ValidMin, which is 0 here. For
        /// three-class parameters, clsOpt 1 to 3 picks the slot, e.g. SPOP with clsOpt 2 writes
        /// slot 4, and any other class option only shows a message. Single-class, single-layer
        /// parameters write slot m_posIC. Out-of-range cells are ignored.
        /// </summary>
        public override void UpdateCellIC(float value, int clsOpt, int cellIdx, int lyrOpt)
        {
            if ((cellIdx < 0) || (cellIdx >= m_model.Grid.LC))
            {
                return;
            }
            if (value < m_ValidMin)
            {
                value = m_ValidMin;
            }
            if ((m_NC == 1) && (m_NK == 1))
            {
                m_model.WQModule.SubModules.SD.SD![m_posIC][cellIdx][0] = value;
            }
            else if ((m_NC == 1) && (m_NK > 1))
            {
                // Layer option 1 or 2 writes one of the two consecutive slots. Option 0 of a
                // three-option parameter writes the third slot; any other option writes both.
                if (lyrOpt == 1)
                {
                    m_model.WQModule.SubModules.SD.SD![m_posIC][cellIdx][0] = value;
                }
                else if (lyrOpt == 2)
                {
                    m_model.WQModule.SubModules.SD.SD![m_posIC + 1][cellIdx][0] = value;
                }
                else if ((lyrOpt == 0) && (m_NK == 3))
                {
                    m_model.WQModule.SubModules.SD.SD![m_posIC + 2][cellIdx][0] = value;
                }
                else
                {
                    m_model.WQModule.SubModules.SD.SD![m_posIC][cellIdx][0] = value;
                    m_model.WQModule.SubModules.SD.SD![m_posIC + 1][cellIdx][0] = value;
                }
            }
            else if (m_NC == 3)
            {
                if ((clsOpt > 0) && (clsOpt <= m_NC))
                {
                    m_model.WQModule.SubModules.SD.SD![m_posIC + clsOpt - 1][cellIdx][0] = value;
                }
                else
                {
                    DialogService.Show("Invalied class option!");
                }
            }

        }

        /// <summary>
        /// Copies slots m_posIC to m_posIC + m_NC - 1 into a class by cell by 1 array, ordered by
        /// cellIdx when it is given. Returns null when SD is missing or too short; for example
        /// SM2NH4 needs at least 20 slots.
        /// </summary>
        public override float[][][]? GetIC(int[]? cellIdx = null)
        {
            float[][][]? SD = m_model.WQModule?.SubModules?.SD?.SD;
            if ((SD == null) || ((m_posIC + m_NC) > SD.Length))
            {
                return null;
            }
            int cellNum = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][][]? numArray = ArrayResize.New<float>(m_NC, cellNum, 1);
            for (int k = 0; k < m_NC; k++)
            {
                for (int i = 0; i < cellNum; i++)
                {
                    int cellID = cellIdx == null ? i : cellIdx[i];
                    numArray![k][i][0] = SD[m_posIC + k][cellID][0];
                }
            }
            return numArray;
        }

        public override float[][][]? GetValues(double time, int timeIdx, int[]? cellIdx = null)
        {
            float[][][]? numArray = null;
            timeIdx = GetTimeIdx(time, timeIdx);
            // Results are read only past time index zero and once SD output is ready; otherwise
            // the initial state in SD is returned.
            if ((timeIdx > 0) && m_model.Results.IsOutputSDReady)
            {
                // A time index beyond the stored snapshots shows a message with the date, taken as
                // the base date plus time in days, and returns null.
                if (timeIdx > m_out!.SnapShots)
                {
                    DateTime date = m_model.JsonInputData.RunControl.Timing.BaseDate.AddDays(time);
                    string str = string.Format("The model result of Sediment Diagenesis is not avaiable at {0}", date.ToString("yyyy-MM-dd HH:mm"));
                    DialogService.Show(str);
                    return null;
                }
                else
                {
                    numArray = m_out!.ReadData(ID, timeIdx, cellIdx);
                    return numArray;
                }
            }
            else
            {
                numArray = GetIC(cellIdx);
                return numArray;
            }
        }

        /// <summary>
        /// Class option 0 adds all classes per cell, so class values 1.5, 2.0 and 0.5 give 4.0, and
        /// a NaN in any class makes the sum NaN. A positive option picks that class, and a negative
        /// one falls back to class 1. The result is a single row of per-cell values.
        /// </summary>
        public override float[][]? GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[]? cellIdx = null)
        {
            timeIdx = GetTimeIdx(time, timeIdx);
            int cellNum = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][][]? classValues = GetValues(time, timeIdx, cellIdx);
            if (classValues == null)
            {
                return null;
            }

            // A new array starts at zero, so the class sum can accumulate in place.
            float[]? cellValues = new float[cellNum];
            // Sets m_layername before returning, so Describe matches this request.
            GetLayerName(lyrOpts.ClassOption, lyrOpts.LegacyLayerOption());
            if (lyrOpts.ClassOption == 0)
            {
                for (int k = 0; k < cellNum; ++k)
                {
                    for (int i = 0; i < m_NC; ++i)
                    {
                        cellValues[k] += classValues[i][k][0];
                    }
                }
            }
            else
            {
                int i = lyrOpts.ClassOption > 0 ? lyrOpts.ClassOption - 1 : 0;
                for (int k = 0; k < cellNum; ++k)
                {
                    cellValues[k] = classValues[i][k][0];
                }
            }
            return [cellValues];
        }

        public override FieldDescription Describe(FieldRequest request)
        {
            return !string.IsNullOrEmpty(m_layername) ? base.Describe(request) with { Name = m_layername } : base.Describe(request);
        }


        /// <summary>
        /// Builds a cell by time by 1 series by calling GetVerticallyAggregatedValues for each time
        /// index from timeIdxBegin to timeIdxEnd. Class options outside 0 to m_NC give null.
        /// </summary>
        public override float[][][]? GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, FieldRequest lyrOpts, int[]? cellIdx)
        {
            if ((lyrOpts.ClassOption < 0) || (lyrOpts.ClassOption > m_NC))
            {
                return null;
            }
            float[][][]? series = null;
            double[]? times = m_model.GetTimes(ID);
            // timeIdxEnd is clamped to the last known time and returned through ref, so the caller
            // learns the last index actually covered.
            timeIdxEnd = times != null ? Math.Min(timeIdxEnd, times.Length - 1) : timeIdxEnd;
            int timeCount = timeIdxEnd - timeIdxBegin + 1;
            int cellNum = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            int timeIndex;
            float[][]? slice = null;
            timeIdxEnd = times != null ? Math.Min(timeIdxEnd, times.Length - 1) : timeIdxEnd;
            double tsta = times == null ? m_model.JsonInputData.RunControl.Timing.StartTime : times[timeIdxBegin];
            double tend = times == null ? m_model.JsonInputData.RunControl.Timing.EndTime : times[timeIdxEnd];
            ArrayResize.Resize3D(ref series, cellNum, timeCount, 1);
            // The output file is opened here only if it was closed, and closed afterwards only in
            // that case, so a file the caller had open stays open.
            bool oflag = m_out != null && m_out.IsOpened;
            if (m_out != null && !oflag)
            {
                m_out.Open();
            }
            Common.IODiagnostic.Instance.Reset(timeCount);
            Common.Utilities.isEscape = false;
            for (int j = 0; j < timeCount; ++j)
            {
                timeIndex = timeIdxBegin + j;
                // Escape or a missing slice ends the loop early, with timeIdxEnd set to the last
                // loaded index and timeCount to the number loaded. Example: begin 10 and escape at
                // j 3 load indices 10 to 12 and set timeIdxEnd to 12.
                if (Common.Utilities.AskToESC("Loading Data") || Common.Utilities.isEscape)
                {
                    timeCount = j;
                    timeIdxEnd = timeIndex - 1;
                    break;
                }
                else
                {
                    slice = GetVerticallyAggregatedValues(-1.0, timeIndex, lyrOpts, cellIdx);
                    if (slice == null)
                    {
                        timeCount = j;
                        timeIdxEnd = timeIndex - 1;
                        break;
                    }
                    else
                    {
                        for (int k = 0; k < cellNum; ++k)
                        {
                            series[k][j][0] = slice[0][k];
                        }
                        Common.IODiagnostic.Instance.UpdateProgress(timeCount, j, tsta, tend, true);
                    }
                }
            }
            if (m_out != null && !oflag)
            {
                m_out.Close();
            }
            return series;
        }

        /// <summary>
        /// Builds the title from Name, a G-class tag and, for multi-layer parameters, a layer tag.
        /// With three classes, class 0 appends "(G-Class:Total)" and class 2 appends "(G-Class:2)",
        /// while a negative class, or class 0 on a single-class parameter, gives the bare name.
        /// </summary>
        public void GetLayerName(int clsOpt, int lyrOpt)
        {
            if (clsOpt == 0)
            {
                m_layername = m_NC > 1 ? string.Format("{0} (G-Class:Total)", Name) : Name;
            }
            else
            {
                m_layername = clsOpt > 0 ? string.Format("{0} (G-Class:{1})", Name, clsOpt) : Name;
            }
            // Single-layer parameters stop here, and layer options other than 0, 1 and 2 also add
            // no layer tag.
            if (m_NK <= 1)
            {
                return;
            }
            if (lyrOpt == 0)
            {
                m_layername = string.Format("{0} (Layer: Average)", m_layername);
            }
            else if (lyrOpt == 1)
            {
                m_layername = string.Format("{0} (Layer: 1)", m_layername);
            }
            else if (lyrOpt == 2)
            {
                m_layername = string.Format("{0} (Layer: 2)", m_layername);
            }
        }

        /// <summary>
        /// Also overwrites m_layername, so the next Describe shows this title.
        /// </summary>
        public string NameWithLayer(int clsOpt, int lyrOpt)
        {
            GetLayerName(clsOpt, lyrOpt);

            return m_layername;
        }
    }

    public class SD_SMPON : SedimentDiagenesis
    {
        public SD_SMPON(Model model) : base(model, Common.Enums.Parameters.SED_PON)
        {
            Name = "Sediment Particulate Organic Nitrogen";
            // Set up front so Describe shows a name before any aggregation call.
            m_layername = Name;
            Desc = "Sediment Particulate Organic Nitrogen in G-class 1, 2 & 3";
            Abbr = "SPON";
            m_posIC = 0;
            m_NC = 3;
            // Water quality output at version 13000 or higher is used for this parameter, so both
            // the group and the output file switch to it.
            if (model.Results.OutputWQ?.Version >= 13000)
            {
                Group = Common.Enums.Group.WATERQUALITY;
                m_out = model.Results.OutputWQ;
            }
        }

        /// <summary>
        /// Example: "SPON - Sediment Particulate Organic Nitrogen"; an empty Abbr gives the bare
        /// Name.
        /// </summary>
        public override string ToString() => string.IsNullOrEmpty(Abbr) ? Name : string.Format("{0} - {1}", Abbr, Name);
    }

    public class SD_SMPOP : SedimentDiagenesis
    {
        public SD_SMPOP(Model model) : base(model, Common.Enums.Parameters.SED_POP)
        {
            Name = "Sediment Particulate Organic Phosphorus";
            Desc = "Sediment Particulate Organic Phosphorus in G-class 1, 2 & 3";
            Abbr = "SPOP";
            // Classes occupy slots 3 to 5.
            m_posIC = 3;
            m_NC = 3;
            if (model.Results.OutputWQ?.Version >= 13000)
            {
                Group = Common.Enums.Group.WATERQUALITY;
                m_out = model.Results.OutputWQ;
            }
        }

        public override string ToString() => string.IsNullOrEmpty(Abbr) ? Name : string.Format("{0} - {1}", Abbr, Name);
    }
    public class SD_SMPOC : SedimentDiagenesis
    {
        public SD_SMPOC(Model model) : base(model, Common.Enums.Parameters.SED_POC)
        {
            Name = "Sediment Particulate Organic Carbon";
            Desc = "Sediment Particulate Organic Carbon in G-class 1, 2 & 3";
            Abbr = "SPOC";
            // Classes occupy slots 6 to 8.
            m_posIC = 6;
            m_NC = 3;
            if (model.Results.OutputWQ?.Version >= 13000)
            {
                Group = Common.Enums.Group.WATERQUALITY;
                m_out = model.Results.OutputWQ;
            }
        }

        public override string ToString() => string.IsNullOrEmpty(Abbr) ? Name : string.Format("{0} - {1}", Abbr, Name);
    }
    public class SD_SMDFN : SedimentDiagenesis
    {
        public SD_SMDFN(Model model) : base(model, Common.Enums.Parameters.SED_PONFlux)
        {
            Name = "PON Sediment Flux";
            Desc = "Flux to Sediment Bed from PON into G1, G2, & G3";
            Abbr = "SMDFN";
            // Classes occupy slots 9 to 11, shown in flux units per square meter per day.
            m_posIC = 9;
            m_units = [new UnitFluxGramPerSqMeterPerDay(), new UnitFluxGramPerSqMeterPerDay()];
            m_NC = 3;
        }
    }
    public class SD_SMDFP : SedimentDiagenesis
    {
        public SD_SMDFP(Model model) : base(model, Common.Enums.Parameters.SED_POPFlux)
        {
            Name = "POP Sediment Flux";
            Desc = "Flux to Sediment Bed from POP into G1, G2, & G3";
            Abbr = "SMDFP";
            m_units = [new UnitFluxGramPerSqMeterPerDay(), new UnitFluxGramPerSqMeterPerDay()];
            // Classes occupy slots 12 to 14.
            m_posIC = 12;
            m_NC = 3;
        }
    }
    public class SD_SMDFC : SedimentDiagenesis
    {
        public SD_SMDFC(Model model) : base(model, Common.Enums.Parameters.SED_POCFlux)
        {
            Name = "POC Sediment Flux";
            Desc = "Flux to Sediment Bed from POC into G1, G2, & G3";
            Abbr = "SMDFC";
            m_units = [new UnitFluxGramPerSqMeterPerDay(), new UnitFluxGramPerSqMeterPerDay()];
            // Classes occupy slots 15 to 17.
            m_posIC = 15;
            m_NC = 3;
        }
    }

    public class SD_SM1NH4 : SedimentDiagenesis
    {
        public SD_SM1NH4(Model model) : base(model, Common.Enums.Parameters.SED_SM1NH4)
        {
            Name = "NH₄-N";
            Desc = "NH₄-N Concentration in Layer 1";
            Abbr = "SMNH4";
            // Single slot 18; with one class, UpdateCellIC writes this slot directly and titles
            // carry no class tag.
            m_posIC = 18;
            m_NC = 1;
        }
    }
    public class SD_SM2NH4 : SedimentDiagenesis
    {
        public SD_SM2NH4(Model model) : base(model, Common.Enums.Parameters.SED_SM2NH4)
        {
            Name = "NH₄-N";
            Desc = "NH₄-N Concentration in Layer 2";
            Abbr = "SMNH4";
            // Slot 19, the layer 2 counterpart of SD_SM1NH4.
            m_posIC = 19;
            Group = Common.Enums.Group.SEDIMENT_DIAGER;
            m_NC = 1;
        }
    }
}
