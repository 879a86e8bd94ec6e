/*
 * Reads bottom elevations for one time snapshot from the model's water-column output file, or from
 * the grid when that output carries no sediment. The constructor opens the output and reads the
 * bed top only when the model reports it ready; otherwise the fields stay null.
 * ReadBottomElevations depends on the output object the constructor opened, and Close shuts it.
 */
using System.Runtime.CompilerServices;
using System.Collections.Concurrent;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// reference class when sediment layers changed, recalculate the bed elevation
    /// </summary>
    public class BedWC
    {
        protected Model m_model;
        /// <summary>
        /// input output file object
        /// </summary>
        protected OutputWC m_output;

        protected SedimentBed m_bed;
        protected SedimentModule m_sed;

        protected string ErrorMessage = "";

        public BedWC(Model model, int timeId, int[] cellIdx = null)
        {
            if (model.Results.IsOutputWCReady)
            {
                m_model = model;
                m_sed = m_model.SedimentModule;
                m_bed= m_model.SedimentBed;
                m_output = m_model.Results.OutputWC;
                m_output.Open(false);
                m_output.ReadBedTop(timeId, cellIdx);
            }
        }

        public float[] ReadBottomElevations(int timeIdx, double timeValue = 0, int[] cellIdx = null)
        {
            float[] values=null;
            int snap = m_output.SnapShots;
            // Negative indices and indices at or past the snapshot count return null.
            if (m_output.IsOpened && timeIdx >= 0 && timeIdx < snap)
            {
                if (m_output.HasSediment)
                {
                    float[][][] values1=null;
                    if (cellIdx == null)
                    {
                         values1 = m_output.ReadData(Parameters.Bottom_Elevation, timeIdx, cellIdx);
                    }
                    else
                    {
                        values1 = m_output.ReadCellData(Parameters.Bottom_Elevation, timeIdx, cellIdx);
                    }
                    // If the read returns null, values stays null and null is returned even though
                    // the time index was in range.
                    if (values1 != null)
                    {
                        // The result has one value per cell: LC entries for the whole grid, or one
                        // per listed index in the order given. Each value is the first entry of
                        // the outer and innermost dimensions of the data returned for that cell.
                        int size = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
                        values = new float[size];
                        for (int i = 0; i < size; i++)
                        {
                            values[i] = values1[0][i][0];
                        }
                    }
                }
                else
                {
                    // Without sediment output a copy of the grid's bottom elevations is returned,
                    // limited to the requested cells when cellIdx is given.
                    float[] bottom = m_model.Grid.BottomElevation;
                    if (cellIdx == null)
                    {
                        return (float[])bottom.Clone();
                    }
                    values = new float[cellIdx.Length];
                    for (int i = 0; i < cellIdx.Length; i++)
                    {
                        values[i] = bottom[cellIdx[i]];
                    }
                }
            }
            return values;
        }

        /// <summary>
        /// close openning file
        /// </summary>
        public void Close()
        {
            // The output is closed only while it is open, and a constructor that found the output
            // not ready leaves m_output null, so this call then does nothing.
            if (m_output != null && m_output.IsOpened)
            {
                m_output.Close();
            }
        }
    }
}
