/*
 * Reports bed shear stress per cell by multiplying a stored value, read from the water-column
 * output, by a water density. GetValues reads the raw values for a time index from OutputWC, or
 * gives zeros at index 0. The other read methods multiply each cell's raw value by a density built
 * from salinity, temperature and sediment; these come from their own parameters when those modules
 * are on. Cells whose water depth is at or below HOFF get NaN. GetTimeSeriesValues repeats this
 * for each saved time, while GetTimeSeriesValuesHF does it for one high-frequency location from
 * separate files; four subclasses reuse it all under other parameter ids.
 */
using System;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EFDC.Parameter
{
    using static MathHelpers;
    public class TotalBedShear : Parameter
    {
    
        /// <summary>
        /// Takes the parameter id so the subclasses can share the reading and density scaling under
        /// their own ids. The unit list offers newtons per square metre first and pounds per square
        /// inch second.
        /// </summary>
        public TotalBedShear(Model model, Common.Enums.Parameters parId) : base(model, parId)
        {
            Name = "Total Bed Shear";
            Desc = "Total Bed Shear";
            Abbr = "TAUB";
            Group = Group.Hydrodynamic;

            m_NC = 1; m_NK = 1;
            m_units = new Units[] { new UnitPressureNewtonPerSqMeter(), new UnitPressurePoundPerSqIn() };
            // GetTimeSeriesValues opens this water-column output around its reads when it is not
            // already open.
            m_out = m_model.Results.OutputWC;

            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
            m_3D = View3DType.BottomGradient;
        }

        public TotalBedShear(Model model) : this(model, Common.Enums.Parameters.TAUB)
        {
            
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts,
            int[] cellIdx = null)
        {
            // The index from GetTimeIdx is the one passed to every read below, so all inputs refer
            // to the same saved step.
            timeIdx = GetTimeIdx(time, timeIdx);

            // Each of the three inputs stays null when its module is off or its parameter returns
            // null. GetWaterDensity then falls back to its defaults.
            float[][] AggregatedData = null;
            float[] saltData = null;
            float[] tempData = null;
            float[] sedimentData = null;

            if (m_model.IsSalinityOn)
            {
                Parameter par = m_model.GetParameter(Common.Enums.Parameters.SAL);
                AggregatedData = par.GetVerticallyAggregatedValues(time, timeIdx, lyrOpts, cellIdx);
                if (AggregatedData != null)
                {
                    saltData = AggregatedData[0];
                }
            }

            if (m_model.IsTemperatureOn)
            {
                Parameter par = m_model.GetParameter(Common.Enums.Parameters.TEM);
                AggregatedData = par.GetVerticallyAggregatedValues(time, timeIdx, lyrOpts, cellIdx);
                if (AggregatedData != null)
                {
                    tempData = AggregatedData[0];
                }
            }

            if (m_model.IsSedimentOn)
            {
                Parameter par = m_model.GetParameter(Common.Enums.Parameters.TSEDCON);
                AggregatedData = par.GetVerticallyAggregatedValues(time, timeIdx, lyrOpts, cellIdx);
                if (AggregatedData != null)
                {
                    sedimentData = AggregatedData[0];
                }
            }

            // waterDepth is indexed by position in the request, like result, because it is
            // requested with the same cellIdx.
            float[] waterDepth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
            if (waterDepth == null)
            {
                return null;
            }

            // GetValues gives zeros at time index 0, so at the start each wet cell comes out as 0
            // times density.
            float[][][] ret = GetValues(time, timeIdx, cellIdx);
            if (ret == null)
            {
                return null;
            }
            int N = cellIdx == null ? (int)m_model.Grid.LC : cellIdx.Length;
            
            float[] result = new float[N];
            for (int i = 0; i < N; i++)
            {
                // For example, with HOFF 0.05 a depth of 0.05 gives NaN, while 0.06 gives the raw
                // value times the density. The density receives the position i, which matches the
                // input arrays because they were requested with the same cellIdx.
                result[i] = waterDepth[i] <= m_model.HOFF ? float.NaN : 
                                ret[0][i][0] * GetWaterDensity(i, saltData, tempData, sedimentData);
            }
            return [result];
        }
        
        /// <summary>
        /// Builds density inputs for one position, starting from a temperature of 20, no salinity,
        /// no sediment and fresh water. Each array is used only when its module is on and the array
        /// is not null. Salinity above 2 marks the water as not fresh, and salinity is multiplied
        /// by 1000 before WaterScience.WaterDensity is called. For example, 35 becomes 35000 with
        /// Is_Fresh false, and 1.5 becomes 1500 with Is_Fresh true.
        /// </summary>
        private float GetWaterDensity(int cellIdx, float[] saltArr, float[] tempArr, float[] sedWC)
        {
            float SedimentWC = 0f;
            float Temperature = 20f;
            float Salinity = 0f;
            bool Is_Fresh = true;

            if (m_model.IsSalinityOn && saltArr != null)
            {
                if(!float.IsNaN(saltArr[cellIdx])) Salinity = saltArr[cellIdx];
                if (Salinity > 2) Is_Fresh = false;
                Salinity = Salinity * 1000;
            }
            if (m_model.IsTemperatureOn && tempArr != null)
            {
                // A NaN salinity keeps its 0 default, but a NaN temperature or sediment value is
                // replaced by 0 rather than by the starting default.
                Temperature = float.IsNaN(tempArr[cellIdx]) ? 0 : tempArr[cellIdx];
            }
            if (m_model.IsSedimentOn && sedWC != null)
            {
                SedimentWC = float.IsNaN(sedWC[cellIdx]) ? 0 : sedWC[cellIdx];
            }

            return WaterScience.WaterDensity(Temperature, Salinity, SedimentWC, Is_Fresh);
        }
        
        /// <summary>
        /// Applies the same rules as GetWaterDensity to single values that are already aggregated
        /// for one high-frequency location.
        /// </summary>
        private float GetWaterDensityHF(float salti, float tempi, float sedWCi)
        {
            
            float SedimentWC = 0f;
            float Temperature = 20f;
            float Salinity = 0f;
            bool Is_Fresh = true;
            if (m_model.IsSalinityOn && salti != float.NaN)
            {
                if (!float.IsNaN(salti)) Salinity = salti;
                if (Salinity > 2) Is_Fresh = false;
                Salinity = Salinity * 1000;
            }
            if (m_model.IsTemperatureOn && tempi != float.NaN)
            {
                Temperature = float.IsNaN(tempi) ? 0 : tempi;
            }
            if (m_model.IsSedimentOn && sedWCi != float.NaN)
            {
                SedimentWC = float.IsNaN(sedWCi) ? 0 : sedWCi;
            }
            return WaterScience.WaterDensity(Temperature, Salinity, SedimentWC,  Is_Fresh);
        } 

        /// <summary>
        /// At a time index of 0 or below, returns 1 by N by 1 zeros without reading any file.
        /// Otherwise it reads by ID from OutputWC when that output is ready, and returns null when
        /// it is not. Callers read position i as ret[0][i][0].
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            float[][][] DepthData = null;
            float[][][] ret = null;
            timeIdx = GetTimeIdx(time, timeIdx);
            int N = cellIdx == null ? (int)m_model.Grid.LC : cellIdx.Length;
            if (timeIdx <= 0)
            {
                return ArrayResize.New<float>(1, N, 1);
            }
            if (m_model.Results.IsOutputWCReady)
            {
                return m_model.Results.OutputWC.ReadData(ID, timeIdx, cellIdx);
            }

            return null;
        }

        /// <summary>
        /// A ClassOption above m_NC gives null. ClassOption 0
        /// gives per-cell rows of m_NK density-scaled values.
        /// </summary>
        public override float[][] GetLayeredValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            if (lyrOpts.ClassOption > m_NC)
            {
                return null;
            }
            timeIdx = GetTimeIdx(time, timeIdx);
            float[][][] ret = GetValues(time, timeIdx, cellIdx);
            if (ret == null)
            {
                return null;
            }

            float[][] saltData = null;
            float[][] tempData = null;
            float[][] sedimentData = null;

            // Inputs are always requested depth-averaged, whatever vertical mode the caller asked
            // for, so the density uses one value per cell.
            FieldRequest nLayers = lyrOpts with { Vertical = VerticalMode.DepthAveraged };
            
            if (m_model.IsSalinityOn)
            {
                Parameter par = m_model.GetParameter(Common.Enums.Parameters.SAL);
                // Each of the m_NK rows is filled by the same depth-averaged request, so with m_NK
                // 1 there is a single row.
                saltData = new float[m_NK][];
                for (int i = 0; i < m_NK; i++)
                {
                    saltData[i] = par.GetVerticallyAggregatedValues(time, timeIdx,nLayers, cellIdx)[0];
                }                     
            }

            if (m_model.IsTemperatureOn)
            {
                Parameter par = m_model.GetParameter(Common.Enums.Parameters.TEM);
                tempData = new float[m_NK][];
                for (int i = 0; i < m_NK; i++)
                {
                    tempData[i] = par.GetVerticallyAggregatedValues(time, timeIdx, nLayers, cellIdx)[0];
                }
            }

            if (m_model.IsSedimentOn)
            {
                Parameter par = m_model.GetParameter(Common.Enums.Parameters.TSEDCON);
                sedimentData = new float[m_NK][];
                for (int i = 0; i < m_NK; i++)
                {
                    sedimentData[i] = par.GetVerticallyAggregatedValues(time, timeIdx, nLayers, cellIdx)[0];
                }
            }
            float[] waterDepth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
            if (waterDepth == null)
            {
                return null;
            }

            // A ClassOption from 1 to m_NC returns that class's raw rows from GetValues, with no
            // density scaling and no dry-cell masking. For example, ClassOption 1 returns ret[0].
            if (lyrOpts.ClassOption > 0)
            {
                return ret[lyrOpts.ClassOption-1];
            }
            else
            {
                int N = cellIdx == null ? (int)m_model.Grid.LC : cellIdx.Length;
                // There is one row per requested position and m_NK columns. Each entry is the raw
                // value times the density from layer k's inputs, or NaN when the cell is dry.
                float[][] result = new float[N][];
                
                for (int i = 0; i < N; i++)
                {
                    int c = cellIdx == null ? i : cellIdx[i];
                    result[i] = new float[m_NK];                    
                    for (int k = 0; k < m_NK; k++)
                    {
                        float[] saltdatak = saltData != null ? saltData[k] : null;
                        float[] tempdatal = tempData != null ? tempData[k] : null;
                        float[] sedimentdatak = sedimentData != null ? sedimentData[k] : null;                        
                        result[i][k] = waterDepth[i] <= m_model.HOFF ? float.NaN :
                                       ret[0][i][0] * GetWaterDensity(i, saltdatak, tempdatal, sedimentdatak);
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Fills vals[position][time][0] for the indexes timeIdxBegin to timeIdxEnd, and reports in
        /// timeIdxEnd how far it got. Times come from OutputWS, and timeIdxEnd is clamped to the
        /// last stored time. For example, begin 3, end 100 and 50 stored times give end 49 and
        /// TimeDim 47.
        /// </summary>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd,
            FieldRequest lyrOpts, int[] cellIdx)
        {
            float[][][] vals = null;
            OutputWS OutputWS = m_model.Results.OutputWS;
            double[] times = m_model.Results.GetTimes(OutputWS, false);

            timeIdxEnd = (times == null) ? timeIdxEnd : Math.Min(timeIdxEnd, times.Length - 1);
            int TimeDim = timeIdxEnd - timeIdxBegin + 1;

            // cellIdx must not be null here, because its Length sets N.
            int N = cellIdx.Length;
            int id;
            int ii; 
            float[][][] tauArr = null;
            float[] depthArr = null;
            float depth;
            
            float[] saltArr = null;
            float[] tempArr = null;
            float[] sedimentArr = null;

            // vals is sized before any reading. On an early stop the rows keep their full length,
            // and only timeIdxEnd shows how much was filled.
            ArrayResize.Resize3D(ref vals, N, TimeDim,1);

            // Each file is opened only if it was closed on entry, and closed at the end only in
            // that case, so a caller that already holds a file open keeps it open.
            bool isParOpen = m_out != null ? m_out.IsOpened : false;
            if (m_out != null && !isParOpen)
                m_out.Open(false);
            
            bool isDepthOpen = OutputWS != null && OutputWS.IsOpened;
            if (OutputWS != null && !isDepthOpen)
                OutputWS.Open(false);

            IODiagnostic.Instance.Reset(TimeDim);
            
            Utilities.isEscape = false;
            double time = 0d, timeElapsed = 0d;
            for (int t = 0; t < TimeDim; t++)
            {
                ii = timeIdxBegin + t;
                // An escape request, missing depth data or missing shear data stops the loop.
                // timeIdxEnd then becomes the last index fully processed: stopping at ii 10 sets
                // it to 9.
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)  
                { 
                    TimeDim = t;
                    timeIdxEnd = ii-1;
                    break;
                }

                // Without stored times, every step uses the run start time.
                time = times == null ? m_model.JsonInputData.RunControl.Timing.StartTime : times[ii];

                depthArr = m_model.Results.GetWaterDepth(time, ii, cellIdx);
                if (depthArr == null) 
                {
                    TimeDim = t;
                    timeIdxEnd = ii - 1;
                    break; 
                }

                // Inputs are read again at each step with the caller's lyrOpts, not forced to
                // depth-averaged as in GetLayeredValues. When a module is off, its array stays
                // null and the density uses the default.
                if (m_model.IsSalinityOn)
                {
                    Parameter par = m_model.GetParameter(Common.Enums.Parameters.SAL);
                    saltArr = par.GetVerticallyAggregatedValues(time, ii,lyrOpts, cellIdx)[0];
                }

                if (m_model.IsTemperatureOn)
                {
                    Parameter par = m_model.GetParameter(Common.Enums.Parameters.TEM);
                    tempArr = par.GetVerticallyAggregatedValues(time, ii,lyrOpts, cellIdx)[0];
                }

                if (m_model.IsSedimentOn)
                {
                    Parameter par = m_model.GetParameter(Common.Enums.Parameters.TSEDCON);
                    sedimentArr = par.GetVerticallyAggregatedValues(time, ii,lyrOpts, cellIdx)[0];
                }

                tauArr = GetValues(time, ii, cellIdx);
                if (tauArr == null) 
                {
                     TimeDim = t;
                     timeIdxEnd = ii-1;
                     break; 
                }

                for (int i = 0; i < N; i++)
                {
                    id = cellIdx == null ? i : cellIdx[i];
                    Cell ce = m_model.Grid.Cells[id];
                    depth = depthArr != null ? depthArr[i] : 0;
                    for (int j = 0; j < vals[i][t].Length; j++)
                    {
                        // Dry positions get NaN, and wet ones get shear times density in slot 0.
                        if (depth <= m_model.HOFF)
                        {
                            vals[i][t][j] = float.NaN;
                        }
                        else
                        {
                            vals[i][t][0] = tauArr[0][i][0] * GetWaterDensity(i, saltArr, tempArr, sedimentArr);   
                        }
                    }
                }
                IODiagnostic.Instance.UpdateProgress(TimeDim, t, -1);
            }
            if (m_out != null && !isParOpen)
                m_out.Close();
            if (OutputWS != null && !isDepthOpen)
                OutputWS.Close();
            
            return vals; 
        }

        /// <summary>
        /// Reads one high-frequency location. GetLocationHF gives num and the subset number
        /// cellNum, and int.MinValue means no location, which returns null. Both files sit under
        /// #output in WorkPath and are named from cellNum+1 padded to three digits, so cellNum 4
        /// gives _005.OUT. If either file is missing, the result is null.
        /// </summary>
        public override float[][] GetTimeSeriesValuesHF(double timeBegin, double timeEnd, ref double[] times, float Tolerance, FieldRequest lyrOpts, Cell cell, Output outputHF, OutputHF_HYD outputHydHF)
        {
            float[][] vals = null;

            int N = 1;// Limited to 1 so that no parametric aggregation happens.
            int cellNum;
            // set up element ID for cell w/ max WD/lowest elevation
            float[][] depthvals; //time chunk is 1 for HF
            int num = GetLocationHF(cell, m_model, out cellNum);
            if (num == int.MinValue)
                return null;

            // fsubset, the number of cell names in subset cellNum, is passed to every GetValuesHF
            // read below.
            int fsubset = m_model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Subsets[cellNum].Cells.Names.Count;
            string binTauFilePath = System.IO.Path.Combine(m_model.WorkPath, "#output\\" + "HFRE_WC_" + ((int)(cellNum + 1)).ToString("000") + ".OUT");
            if (!System.IO.File.Exists(binTauFilePath))
            {
                return null;
            }

            bool isParOpen = outputHF.IsOpened;
            // This file is opened only if closed. Unlike GetTimeSeriesValues, it is closed at the
            // end whenever it is open.
            if (!isParOpen)
                outputHF.Open(binTauFilePath, true);

            //check the # of time steps
            int outFrameNum = outputHF.SnapShots;

            // vals starts with one row per snapshot and one column, since N is 1. It is trimmed to
            // the kept frames at the end.
            ArrayResize.Resize2D(ref vals, outFrameNum, N);
            outputHF.ReadTimes(false);
	
            if (outputHF.Times == null)
                outputHF.Times = new double[outputHF.SnapShots];

	        // In both files, the first stored time is set to the run start time.
	        outputHF.Times[0] = m_model.JsonInputData.RunControl.Timing.StartTime;

            string fileBinDepthPath = System.IO.Path.Combine(m_model.WorkPath, "#output\\" + $"{"HFRE_HYD_"}" + ((int)(cellNum + 1)).ToString("000") + ".OUT");
            if (!System.IO.File.Exists(fileBinDepthPath))
            {
                if (outputHF.IsOpened)
                    outputHF.Close();
                return null;
            }

            bool isDepOpen = outputHydHF.IsOpened;
            if (!isDepOpen)
                outputHydHF.Open(fileBinDepthPath, true);

            if (outputHydHF.Times == null)
	            outputHydHF.Times = new double[outputHydHF.SnapShots];
            outputHydHF.Times[0] = m_model.JsonInputData.RunControl.Timing.StartTime; 
	        float Depth = 0f;
            float Salt=0f;
            float Sediment=0f;
            float Temp=0f;
            float value = 0f;
            float valueDouble = 0f;
            Parameter salinity = m_model.GetParameter(Common.Enums.Parameters.SAL);
            Parameter temp = m_model.GetParameter(Common.Enums.Parameters.TEM);
            Parameter sediment = m_model.GetParameter(Common.Enums.Parameters.TSEDCON);
          
	        IODiagnostic.Instance.Reset(outFrameNum);
            Utilities.isEscape = false;
            float[][] salityArr, sediArr, tempArr;

            int aa = 0;
            double[] keptTimes = new double[outFrameNum];
            for (int a = 0; a < outFrameNum; a++)
            {
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    outFrameNum = a;
                    break;
                }

                // Only frames whose time lies between timeBegin and timeEnd are kept. aa counts
                // kept frames, so vals[aa] and keptTimes[aa] stay packed: frames at 0, 1.5, 2.5
                // and 4 with a range of 1 to 3 keep two rows.
                if (MathHelpers.IsBetween(outputHF.Times[a], timeBegin, timeEnd))
                {
                    // The same HMP read from the hydrodynamic file gives the depth and the two
                    // values passed to vertical aggregation.
                    Depth = outputHydHF.ReadDataHF(Common.Enums.Parameters.HMP, a, num, cellNum, cell)[0][0];
                    value = outputHydHF.ReadDataHF(Common.Enums.Parameters.HMP, a, num, cellNum, cell)[0][0];
                    valueDouble = outputHydHF.ReadDataHF(Common.Enums.Parameters.HMP, a, num, cellNum, cell)[0][0];
                    // When a module is off, its input stays 0 from the start, and
                    // GetWaterDensityHF then uses its own defaults.
                    if (m_model.IsSalinityOn)
                    {
                        // These reads index the caller's times array by frame, so it must hold an
                        // entry for every frame reached.
                        salityArr = salinity.GetValuesHF(times[a], a, fsubset, num, cellNum, outputHF);
                        Salt = VerticalAggregation.AggregationByClass_HF(m_model, cell, lyrOpts.LegacyLayerOption(), salityArr, value, valueDouble, lyrOpts.LegacyLevel(), lyrOpts.ClassOption, 1)[0];
                    }

                    if (m_model.IsTemperatureOn)
                    {
                        tempArr = temp.GetValuesHF(times[a], a, fsubset, num, cellNum, outputHF);
                        Temp = VerticalAggregation.AggregationByClass_HF(m_model, cell, lyrOpts.LegacyLayerOption(), tempArr, value, valueDouble, lyrOpts.LegacyLevel(), lyrOpts.ClassOption, 1)[0];
                    }

                    if (m_model.IsSedimentOn)
                    {
                        sediArr = sediment.GetValuesHF(times[a], a, fsubset, num, cellNum, outputHF);
                        Sediment = VerticalAggregation.AggregationByClass_HF(m_model, cell, lyrOpts.LegacyLayerOption(), sediArr, value, valueDouble, lyrOpts.LegacyLevel(), lyrOpts.ClassOption, 1)[0];
                    }

                    // The shear itself is read through this parameter's GetValuesHF and aggregated
                    // over layers in the same way as the inputs.
                    depthvals = GetValuesHF(times[a], a, fsubset, num, cellNum, outputHF);
                    float depthValN = VerticalAggregation.AggregationByClass_HF(m_model, cell, lyrOpts.LegacyLayerOption(), depthvals, value, valueDouble, lyrOpts.LegacyLevel(), lyrOpts.ClassOption, 1)[0];

                    for (int i=0;i<vals[a].Length;i++)
                    {
                        // A dry frame stores NaN, and a wet one stores the aggregated shear times
                        // density in column 0.
                        if (Depth <= m_model.HOFF)
                        {
                            vals[aa][i] = float.NaN;
                        }                        
                        else
                        {
                            vals[aa][0] = depthValN * GetWaterDensityHF(Salt, Temp,Sediment);
                        }
                    }
                    keptTimes[aa] = outputHF.Times[a];
                    aa++;
                }
                IODiagnostic.Instance.UpdateProgress(outFrameNum, a);
            }
            // times receives the times of the kept frames.
            Array.Resize(ref keptTimes, aa);
            times = keptTimes;
            if (outputHF.IsOpened)
                outputHF.Close();
            if (outputHydHF.IsOpened)
                outputHydHF.Close();

            // With aa kept frames the result is resized to aa rows.
            outFrameNum = aa;            
            ArrayResize.Resize2D(ref vals, outFrameNum, N);
            return vals;
        } 
    }

    /// <summary>
    /// Uses the TotalBedShear reading and density scaling under TAUBSED; only the id and the labels
    /// differ.
    /// </summary>
    public class CohesiveGrainShear : TotalBedShear
    {
	    public CohesiveGrainShear(Model model) : base(model, Common.Enums.Parameters.TAUBSED)
        {
            Name = "Cohesive Grain Shear";
            Desc = "Cohesive Grain Size Stress";
            Abbr = "TAUBSED";
            Group = Group.Hydrodynamic;

            m_NC = 1; m_NK = 1;
            m_units = new Units[] { new UnitPressureNewtonPerSqMeter(), new UnitPressurePoundPerSqIn() };
            m_out = m_model.Results.OutputWC;      
        }
    }

    /// <summary>
    /// Uses the TotalBedShear reading and density scaling under TAUBSND; only the id and the labels
    /// differ.
    /// </summary>
    public class NoncohesiveGrainShear : TotalBedShear
    {
		public NoncohesiveGrainShear(Model model) : base(model ,Common.Enums.Parameters.TAUBSND)
        {
            Name = "Non-cohesive Grain Shear";
            Desc = "Non-cohesive Grain Size Stress";
            Abbr = "TAUBSND";
            Group = Group.Hydrodynamic;

            m_NC = 1; m_NK = 1;
            m_units = new Units[] { new UnitPressureNewtonPerSqMeter(), new UnitPressurePoundPerSqIn() };
            m_out = m_model.Results.OutputWC;          
        }
    }

    /// <summary>
    /// Uses the TotalBedShear reading and density scaling under TAUBW; only the id and the labels
    /// differ.
    /// </summary>
    public class WaveShearStress : TotalBedShear
    {
      
        public WaveShearStress(Model model) : base(model, Common.Enums.Parameters.TAUBW)
        {
            Name = "Wave-induced Shear Stress";
            Desc = "Wave-induced Bed Shear Stress";
            Abbr = "TAUBW";
            Group = Group.Hydrodynamic;

            m_NC = 1; m_NK = 1;
            m_units = new Units[] { new UnitPressureNewtonPerSqMeter(), new UnitPressurePoundPerSqIn() };
            m_out = m_model.Results.OutputWC;
        }
    }

    /// <summary>
    /// Uses the TotalBedShear reading and density scaling under TAUBC; only the id and the labels
    /// differ.
    /// </summary>
    public class CurrentShearStress : TotalBedShear
    {
     
        public CurrentShearStress(Model model) : base(model, Common.Enums.Parameters.TAUBC)
        {    
            Name = "Current-induced Shear Stress";
            Desc = "Current-induced Bed Shear Stress";
            Abbr = "TAUBC";
            Group = Group.Hydrodynamic;

            m_NC = 1; m_NK = 1;
            m_units = new Units[] { new UnitPressureNewtonPerSqMeter(), new UnitPressurePoundPerSqIn() };
            m_out = m_model.Results.OutputWC;
            m_3D = View3DType.BottomGradient;
        }
    }
}
