/*
 * Derives total dissolved phosphorus as the layer-by-layer sum of the PO4T2TM1S and PO4D series.
 * GetValues covers a set of grid cells and GetValuesHF one cell's high-frequency output. Both read
 * stored output once the time index is past the start and otherwise take initial conditions from
 * GetWQIC. Each available series is then added into a new one-component array.
 */
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.UnitConversion;
using SystemHelpers = EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC.Parameter.WaterQuality
{
    public class TotalDissolvedPhosphorus : WaterQuality
    {
        public TotalDissolvedPhosphorus(Model model) : base(model, Parameters.TDP)
        {
            ID = Parameters.TDP;
            Name = "Total Dissolved Phosphorus";
            Desc = "Total Dissolved Phosphorus (TDP) (Derived)";
            Abbr = "TDP";
            m_NC = 1;
            m_units = new Units[2] { new UnitDensityMilligramPerLiter(), new UnitDensityMilligramPerLiter() };
        }

        /// <summary>
        /// Returns [1][cell][layer]; cells are all LC grid cells, or those in cellList, indexed by
        /// list position. A series that reads as null is left out; with PO4D missing, for example,
        /// the result equals PO4T2TM1S alone.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellList = null)
        {
            int nCells = cellList == null ? m_model.Grid.LC : cellList.Length;
            WaterQualityModule waterQuality = m_model.WQModule;
            float[][][] v;
            float[][][] arr = new float[2][][];
            // A resolved index of 0 or less selects initial conditions instead of stored output.
            timeIdx = GetTimeIdx(time, timeIdx);
            if (timeIdx > 0)
            {
                v = m_out.ReadData(Parameters.PO4T2TM1S, timeIdx, cellList);
                if (v != null) arr[0] = v[0];
                v = m_out.ReadData(Parameters.PO4D, timeIdx, cellList);
                if (v != null) arr[1] = v[0];
            }
            else
            {
                v = GetWQIC(Parameters.PO4T2TM1S, cellList);
                if (v != null) arr[0] = v[0];
                v = GetWQIC(Parameters.PO4D, cellList);
                if (v != null) arr[1] = v[0];
            }

            v = SystemHelpers.ArrayResize.New<float>(1, nCells, m_NK);
            for (int i = 0; i < nCells; i++)
            {
                int id = cellList == null ? i : cellList[i];
                // Only layers from the zero-based KL - 1 upward are summed; lower layers are not
                // written.
                for (int k = m_model.Grid.Cells[id].KL - 1; k < m_NK; ++k)
                    for (int j = 0; j < 2; ++j)
                        if (arr[j] != null) v[0][i][k] += arr[j][i][k];
            }
            return v;
        }

        /// <summary>
        /// Returns [1][layer] for one cell, and cell must be non-null because its KL and ID are
        /// read. Output is read when timeIdx is positive, or when it is 0 and time is after
        /// StartTime. Otherwise initial conditions are used.
        /// </summary>
        public override float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            WaterQualityModule waterQuality = m_model.WQModule;
            float[][] v;
            float[][] arr = new float[2][];
            if(timeIdx > 0 || (time > m_model.JsonInputData.RunControl.Timing.StartTime && timeIdx >= 0))
            {
                v = outputHF.ReadDataHF(Parameters.PO4T2TM1S, timeIdx, nPts, iPt, cell);
                if (v != null) arr[0] = v[0];
                v = outputHF.ReadDataHF(Parameters.PO4D, timeIdx, nPts, iPt, cell);
                if (v != null) arr[1] = v[0];
            }
            else
            {
                // cell.ID - 1 is the index form that cellList uses; tmp[0][0] picks component 0 of
                // that single cell.
                int[] cells = new int[1]; cells[0] = cell.ID - 1;
                float[][][] tmp = null;
                tmp = GetWQIC(Parameters.PO4T2TM1S, cells);
                if (tmp != null) arr[0] = tmp[0][0];
                tmp = GetWQIC(Parameters.PO4D, cells);
                if (tmp != null) arr[1] = tmp[0][0];
            }

            v = SystemHelpers.ArrayResize.New<float>(1, m_NK);
            for (int i = cell.KL - 1; i < m_NK; ++i)
                for (int j = 0; j < 2; ++j)
                    if (arr[j] != null) v[0][i] += arr[j][i];
            
            return v;
        }
    }
}
