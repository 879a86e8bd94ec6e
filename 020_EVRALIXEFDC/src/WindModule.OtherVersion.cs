/*
 * Holds the wind time series and a per-cell weighting map, and turns them into per-cell wind
 * values for a given time. With one series every cell gets that series' value. With several, each
 * cell gets a weighted average in which WindMap.Weights supplies each series' weight per cell.
 * GetDirection builds on GetComponents, and the getters return null when there is no model or no
 * series. ReadFromFiles fills WSER and creates WindMap, which the multi-series paths depend on,
 * and WriteToFiles writes both back out.
 */
using System;
using System.Collections.Generic;
using System.IO;

using static EVRALIX.EFDC.Constants;


namespace EVRALIX.EFDC
{
    #region AtmModule

    public class WindModule
    {

        public double[] WindFunc = new double[] { 6.9005865459999995, 0.0, 0.3450293273 };
        private Model m_model;
        public List<EVRALIX.EFDC.BoundaryConditions.WindDataSeries> WSER;
        /// <summary>
        /// One sheltering factor per grid cell, defaulting to 1.0.
        /// </summary>
        public float[] Sheltering;
        public EFDC_Weight WindMap;       

        /// <summary>
        /// Set by ReadFromFiles only when the wind map file is read, which happens only with more
        /// than one series.
        /// </summary>
        public bool isDataRead = false;

        public WindModule(Model model)
        {
            m_model = model;

            WSER = new List<EVRALIX.EFDC.BoundaryConditions.WindDataSeries>();

            // Sheltering is filled only if the grid already has cells; otherwise it stays null
            // until UpdateCellIndices runs.
            InitWindSheltering();
        }

        public virtual void UpdateCellIndices()
        {
            // Brings Sheltering in line with the grid's cells using 1.0f as the fill value, then
            // updates the map's cell indices when a map exists.
            m_model.Grid.UpdateCellArray<float>(ref Sheltering, 1.0f);
            if (WindMap != null)
            {
                WindMap.UpdateCellIndices();
            }
        }
        public void InitWindSheltering()
        {
            if (m_model != null)
            {
                if (m_model.Grid != null && m_model.Grid.LC > 0)
                {
                    Sheltering = new float[m_model.Grid.LC];
                    for (int i = 0; i < m_model.Grid.LC; i++)
                    {
                        Sheltering[i] = 1.0f;
                    }
                }
            }
        }

        /// <summary>
        /// Returns one speed per grid cell, or one per entry of cellIdx when it is given. cellIdx
        /// values are grid cell indices used to look up map weights, while results are stored by
        /// position in cellIdx.
        /// </summary>
        public float[] GetSpeed(double timeValue, int[] cellIdx = null)
        {
            if (m_model == null || WSER.Count == 0)
            {
                return null;
            }
            int arrayLength = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[] result = new float[arrayLength];
            Array.Clear(result, 0, arrayLength);

            BoundaryConditions.WindDataSeries series0 = null;
            // With a single series no map is consulted, and every cell gets the same speed.
            if (WSER.Count == 1)
            {
                series0 = WSER[0];
                float speed0 = series0.GetSpeed(timeValue);
                for (int idx = 0; idx < arrayLength; idx++)
                {
                    result[idx] = speed0;
                }
                return result;
            }

            // Weighted average per cell: result = Σ speed_k·w_k / Σ w_k. With speeds 4 and 8 and
            // weights 0.75 and 0.25, a cell gets (3 + 2) / 1 = 5. A series whose weights come back
            // null adds nothing to either sum.
            float[] weights = new float[arrayLength];
            Array.Clear(weights, 0, arrayLength);
            for (int k = 0; k < WSER.Count; k++)
            {
                series0 = WSER[k];
                float speed0 = series0.GetSpeed(timeValue);
                // The map numbers series from 1, so series k uses map index k + 1.
                float[] factors = WindMap.Weights(timeValue, k + 1);
                if (factors != null)
                {
                    for (int i = 0; i < arrayLength; i++)
                    {
                        int idx = cellIdx == null ? i : cellIdx[i];
                        result[i] += speed0 * factors[idx];
                        weights[i] += factors[idx];
                    }
                }
            }
            for (int i = 0; i < arrayLength; i++)
            {
                result[i] = result[i] / weights[i];
            }
                
            return result;
        }

        /// <summary>
        /// Applies the same weighting as GetSpeed to both wind components and returns arrays [0]
        /// and [1] of per-cell values. A series with no data logs its name and makes the whole call
        /// return null, and any exception is shown in an error dialog and also yields null.
        /// </summary>
        public float[][] GetComponents(double timeValue, int[] cellIdx = null)
        {
            if (m_model == null || WSER.Count == 0)
            {
                return null;
            }
            int arrayLength = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][] result = new float[][]
            {
                new float[arrayLength],
                new float[arrayLength]
            };

            try
            {
                EVRALIX.EFDC.BoundaryConditions.WindDataSeries series0 = null;
                if (WSER.Count == 1)
                {
                    series0 = WSER[0];
                    float[] speed0 = series0.GetComponents(timeValue);
                    if (speed0 == null)
                    {
                        Console.WriteLine("Could not get data for series: {0}", series0.Name);
                        return null;
                    }
                    for (int j = 0; j < 2; j++)
                    {
                        for (int idx = 0; idx < arrayLength; idx++)
                        {
                            result[j][idx] = speed0[j];
                        }
                    }
                    return result;
                }

                float[] weights = new float[arrayLength];
                Array.Clear(weights, 0, arrayLength);
                for (int k = 0; k < WSER.Count; k++)
                {
                    series0 = WSER[k];
                    float[] speed0 = series0.GetComponents(timeValue);
                    if (speed0 == null)
                    {
                        Console.WriteLine("Could not get data for series: {0}", series0.Name);
                        return null;
                    }
                    float[] factors = WindMap.Weights(timeValue, k + 1);
                    if (factors != null)
                    {
                        for (int i = 0; i < arrayLength; i++)
                        {
                            int idx = cellIdx == null ? i : cellIdx[i];
                            for (int j = 0; j < 2; j++)
                            {
                                result[j][i] += speed0[j] * factors[idx];
                            }
                            weights[i] += factors[idx];
                        }
                    }
                }
                // Both components are divided by the same summed weight, so the averaged vector
                // keeps the weighted proportions.
                for (int i = 0; i < arrayLength; i++)
                {
                    for (int j = 0; j < 2; j++)
                    {
                        result[j][i] /= weights[i];
                    }
                }
            }
            catch (System.Exception ex)
            {
                EVRALIX.Common.SystemHelpers.DialogService.Show($"Failed to get data: {ex.Message}", "EEMS", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
                return null;
            }
            return result;
        }

        /// <summary>
        /// Converts the averaged components to an angle in degrees, 90 − atan2(second, first),
        /// measured clockwise from the second-component axis. (0, 1) gives 0 and (1, 0) gives 90.
        /// (−1, 0) gives 90 − 180 = −90, which the wrap loops turn into 270, so results end up
        /// between 0 and 360.
        /// </summary>
        public float[] GetDirection(double timeValue, int[] cellIdx = null)
        {
            
            int arrayLength = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][] wind = GetComponents(timeValue, cellIdx);
            if (wind == null)
            {
                return null;
            }
            double rad2Deg = 180.0 / Math.PI;
            float[] result = new float[arrayLength];
            
            for (int i = 0; i < arrayLength;i++)
            {
                result[i] = (float) (90.0 - Math.Atan2(wind[1][i], wind[0][i]) * rad2Deg);
                while (result[i] < 0.0f)
                    result[i] += 360.0f;
                while (result[i] > 360.0f)
                    result[i] -= 360.0f;
            }
            return result;
        }

        /// <summary>
        /// Recomputes the map weights from the series held on model.WindModule.
        /// </summary>
        public void TMap_UpdateCells(Model model, int InverseDistacePowerMap)
        {            
            WindMap.ComputeMap(model, model.WindModule.WSER);
        }

        /// <summary>
        /// Reads the series, records their count on the model and creates WindMap for them.
        /// wndmap.inp is read only when there is more than one series, and the map is computed
        /// immediately only when that read succeeds and reports version 80. With zero or one
        /// series, isDataRead keeps its previous value and that value is returned. Any exception is
        /// printed and false is returned.
        /// </summary>
        public bool ReadFromFiles(Model model, string strPath, IODiagnostic diag)
        {
            try
            {
                EVRALIX.EFDC.BoundaryConditions.WindData.ReadFromFile(model, WSER, strPath, diag);

                model.NWSER = WSER.Count;

                WindMap = new EFDC_Weight(model.Grid, model.Timing, model.NWSER, WSER);

                if (model.NWSER > 1)
                {
                    this.isDataRead = WindMap.ReadFromFile(model, model.NWSER, Path.Combine(strPath, "wndmap.inp"), diag);
                    if (this.isDataRead && WindMap.Version == 80)
                    {
                        WindMap.ComputeMap(model, WSER);
                    }
                }

                if (model.NWSER > 0)
                {
                    // Runs for any non-empty series list, after the optional wndmap read.
                    WindMap.ReadFromEFDC_EE(strPath, model, WSER, "WSER_");
                }

                return this.isDataRead;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }
            return false;
        }

        /// <summary>
        /// Writes wser.inp only when model.WriteOption is 0, and wndmap.inp only when a map exists
        /// and there are several series. Errors are printed and rethrown to the caller.
        /// </summary>
        public void WriteToFiles(Model model, string strPath, IODiagnostic diag, Constants.Enums.InputFormat fileFormat = Constants.Enums.InputFormat.EEMS10)
        {
            try
            {
                if (model.WriteOption == 0)
                {
                    string pathstr = Path.Combine(strPath, "wser.inp");
                    BoundaryConditions.WindData.WriteToFile(model, WSER, pathstr, diag, fileFormat);
                }

                if (WindMap != null && model.NWSER > 1)
                {
                    WindMap.WriteToFiles(model, WSER, 2, strPath, "wndmap.inp", diag, fileFormat);                    
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                throw;
            }
        }

    }

    #endregion AtmModule



}
