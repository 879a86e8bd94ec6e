/*
 * Provides cohesive suspended sediment concentrations per class, cell and layer for the water
 * column; under SedZLJ these are labelled Suspended Sediments. At the start of a run, or when no
 * output file is attached, values come from the sediment module's initial conditions. Otherwise
 * they are read from the water-column output, through ReadAQModel when its version is 110. It
 * narrows the SuspendedSediment base to cohesive classes and relabels the class names in Describe.
 */
using System;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// Cohesive Suspended Sediment Concentration, including Suspended Sediments if using SedZLJ (PARM SZ)
    /// </summary>

    public class CohesiveSedimentWC : SuspendedSediment
    {
        public CohesiveSedimentWC(Model model) : base(model, Parameters.SED_COH)
        {
            Name = model.SedimentModule.IsSedZLJ ? "Suspended Sediments" : "Cohesive Sediments";
            Desc = "Cohesive Sediment Concentration";
            Abbr = "SED";
            // The class count is the larger of NSED and NSED2, so classes past NSED exist but have
            // no initial condition of their own.
            m_NC = Math.Max(m_model.NSED, m_model.NSED2);
        }

        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            float[][][] values = null;

            int nLC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            ArrayResize.Resize3D(ref values, m_NC, nLC, m_NK);

            if (timeIdx <= 0 || m_out == null)
            {
                if (cellIdx == null)
                {
                    for (int i = 0; i < m_model.NSED; i++)
                    {
                        // DeepClone gives each class its own copy, so edits to the returned array
                        // leave the module's IC untouched.
                        values[i] = m_model.SedimentModule.IC[i].DeepClone();
                    }

                    if (m_NC > m_model.NSED)
                    {
                        for (int i = m_model.NSED; i < m_NC; i++)
                        {
                            for (int k = 0; k < nLC; k++)
                            {
                                int j = cellIdx == null ? k : cellIdx[k];
                                Cell cell = m_model.Grid.Cell(j + 1);

                                // Classes past NSED have no initial values, so layer indices 0 to
                                // KL-2 are set to NaN; for example, KL 3 blanks layers 0 and 1.
                                for (int l = 0; l < cell.KL - 1; l++)
                                {
                                    values[i][k][l] = float.NaN;
                                }
                            }
                        }
                    }
                }
                else
                {
                    for (int k = 0; k < nLC; k++)
                    {
                        int j = cellIdx == null ? k : cellIdx[k];
                        for (int i = 0; i < m_NC; i++)
                        {
                            if (i < m_model.NSED)
                            {
                                // This assigns the IC layer array itself rather than a copy, so
                                // with a cell list the result shares storage with the module's IC.
                                values[i][k] = m_model.SedimentModule.IC[i][j];
                            }

                            if (i >= m_model.NSED)
                            {
                                Cell cell = m_model.Grid.Cell(j + 1);
                                for (int l = 0; l < cell.KL - 1; l++)
                                {
                                    values[i][k][l] = float.NaN;
                                }
                            }
                        }
                    }
                }
            }

            if (timeIdx > 0 && m_out != null)
            {
                float[][][] cohs = null;
                if (m_out.Version == 110)
                {
                    // ReadAQModel returns the cohesive classes first and the sand classes after
                    // them, and only the first m_NC classes are used below.
                    cohs = ReadAQModel(timeIdx, cellIdx);
                }
                else
                {
                    cohs = m_out.ReadData(Parameters.SED_COH, timeIdx, cellIdx);
                }

                if (cohs == null)
                {
                    return null;
                }

                // fill active layers from output
                for (int i = 0; i < m_NC; i++)
                {
                    if (i < cohs.Length)
                    {
                        for (long k = 0; k < nLC; k++)
                        {
                            long j = cellIdx == null ? k : cellIdx[k];
                            Cell cell = m_model.Grid.Cell((int)j + 1);
                            // Only layers from KL-1 up to m_NK-1 are copied; with KL 3 and m_NK 5
                            // that is layers 2, 3 and 4. Classes beyond cohs.Length are left as
                            // resized.
                            for (int l = cell.KL-1; l < m_NK; l++)
                            {
                                values[i][k][l] = cohs[i][k][l];
                            }
                        }
                    }
                }
            }

            return values;
        }

        public override FieldDescription Describe(FieldRequest request)
        {
            var s = VerticalAggregation.LayerName(request.LegacyLayerOption(), m_model.Grid.KC, request.LegacyLevel());
            var idx = request.ClassOption;
            // Class option 0 names the total, and option idx maps to class idx-1. Under SedZLJ,
            // option 2 uses CohesiveClassesWithFastSettling[1].Name; otherwise it gives Coh2. Each
            // label is followed by the layer suffix from LayerName.
            var cname = m_model.SedimentModule.IsSedZLJ
                ? (idx == 0
                    ? "Suspended Sediments"
                    : m_model.SedimentModule.CohesiveClassesWithFastSettling[idx-1].Name) + s
                : (idx == 0
                    ? "Total Cohesives"
                    : "Coh" + idx)+s;
            
            return base.Describe(request) with { Name = cname };
        }
        

    }
}
