/*
 * Reads a bed-shear item from the water-column results and multiplies each wet cell's value by the
 * local water density. GetBedShear first aggregates salinity and temperature for the snapshot into
 * the shared arrays, and Get_Water_Density then reads them per cell. Failures return null and set
 * ErrorMessage. The results file is opened on construction, reopened when needed and released by
 * Close.
 */
using System;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
    public class BedShear
    {
        protected Model m_model;
        protected OutputWC m_output;
        /// <summary>
        /// Filled only by GetBedShear, so Get_Water_Density is valid only after that call for the
        /// current snapshot.
        /// </summary>
        protected float[] m_Salt;
        protected float[] m_Temp;
        protected float[] m_SedWC;

        protected string ErrorMessage = "";

        public BedShear(Model model)
        {
            m_model = model;

            var outWC = model.Results.OutputWC;
            outWC.Open(false);

            m_output = outWC;
        }

        /// <summary>
        /// Close the opened file.
        /// </summary>
        public void Close()
        {
            if (m_output != null) m_output.Close();
        }

        /// <summary>
        /// Calculate water density.
        /// </summary>
        private float Get_Water_Density(int cellIdx)
        {
            // Without temperature output the default is 20 degrees, and a NaN reading becomes 0.
            float temp = 20;
            float salinity = 0;
            float densWC = 0;
            bool isFresh = true;

            if (m_output.HasSalinity)
            {
                if (!float.IsNaN(m_Salt[cellIdx])) densWC = m_Salt[cellIdx];

                // A salinity reading above 2 marks the cell as not fresh, and the reading is
                // scaled by 1000 before it is passed as the second argument.
                if (densWC > 2) isFresh = false;

                densWC *= 1000;
            }

            if (m_output.HasTemperature)
            {
                temp = float.IsNaN(m_Temp[cellIdx]) ? 0 : m_Temp[cellIdx];
            }

            // The sediment reading, with NaN taken as 0, goes in the third argument.
            if (m_output.HasSediment) salinity = float.IsNaN(m_SedWC[cellIdx]) ? 0 : m_SedWC[cellIdx];

            return WaterScience.WaterDensity(temp, densWC, salinity, isFresh);
        }

        public float[] GetBedShear(Parameters parId, int timeIdx, double timeValue, int lyrIdx, float[] depth, float[] botelev, object level, int[] cellIdx = null)
        {
            // The lyrIdx argument is ignored, so salinity and temperature are always aggregated
            // with layer index 1.
            lyrIdx = 1;

            if (!m_output.IsOpened) m_output.Open(false);

            int numSnap = m_output.SnapShots;
            if (!m_output.Items.ContainsKey(parId)) return null;

            OutputItem item = m_output.Items[parId];
            if (m_output.IsOpened && item != null && item.Active && timeIdx >= 0 && timeIdx < numSnap)
            {
                float[] values = null;

                //check output time to make sure time files are corrected.
                if (!m_output.TimeIsCorrect(timeIdx, timeValue))
                {
                    ErrorMessage = string.Format("Time is not corrected at {0}. Stop reading output data.", timeValue);
                    return null;
                }

                if (m_model.IsSalinityOn)
                {
                    float[][][] data1 = m_output.ReadData(Parameters.Salinity, timeIdx, cellIdx);
                    m_Salt = VerticalAggregation.AggregationWC(m_model, lyrIdx, data1[0], depth, botelev, level);
                }

                if (m_model.IsTemperatureOn)
                {
                    float[][][] data1 = m_output.ReadData(Parameters.Temperature, timeIdx, cellIdx);
                    m_Temp = VerticalAggregation.AggregationWC(m_model, lyrIdx, data1[0], depth, botelev, level);
                }

                // When sediment is off, null is returned only after salinity and temperature have
                // already been read.
                if (!m_model.IsSedimentOn) return null;

                float[][][] data = m_output.ReadData(item.ID, timeIdx, cellIdx);
                if (data == null) { m_output.Close(); return null; }

                int numCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
                values = new float[numCells];

                for (int cId = 0; cId < numCells; cId++)
                {
                    // Dry cells at or below HOFF depth get NaN and skip the density call.
                    if (depth[cId] <= m_model.HOFF)
                    {
                        values[cId] = float.NaN;
                        continue;
                    }

                    //Bring water density to bed layer
                    float wtrDen = Get_Water_Density(cId);
                    // Only the first value is used, so a reading of 0.002 with a density of 1000
                    // gives 2.
                    values[cId] = data[0][cId][0] * wtrDen;
                }

                // A subset read leaves the file open for further calls, while a full-grid read
                // closes it and the next call reopens it.
                if (cellIdx == null) m_output.Close();
                return values;
            }
            else
            {
                if (timeIdx < 0 || timeIdx >= numSnap) ErrorMessage = String.Format("Invalid timeId {0}. That is outside {1}-{2}", timeIdx, 0, (numSnap - 1));
                else if (item == null || !item.Active) ErrorMessage = String.Format("Invalid item {0}.", item);
            }

            return null;
        }
    }
}
