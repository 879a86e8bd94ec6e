using System;
using System.Collections.Generic;
using System.Linq;

#pragma warning disable SA1600, SA1602, SA1649, SA1303

namespace EVRALIX.EFDC
{
    /// <summary>Which boundary cells each group claimed, and which cells more than one group shares.</summary>
    public sealed class BcCellClaims
    {
        /// <summary>
        /// Groups of each cell in claim order; a group appears at most once per cell.
        /// </summary>
        private readonly Dictionary<int, List<string>> m_groups = new Dictionary<int, List<string>>();
        private readonly List<int> m_shared = new List<int>();

        /// <summary>Cells claimed by more than one group.</summary>
        public IReadOnlyList<int> SharedCells => m_shared;

        /// <summary>Groups that claimed a cell.</summary>
        public IReadOnlyList<string> GroupsOn(int cellId) => m_groups.TryGetValue(cellId, out var gs) ? gs : Array.Empty<string>();

        /// <summary>Returns true only when the cell is claimed for the first time.</summary>
        internal bool Claim(int cellId, string groupName)
        {
            if (!m_groups.TryGetValue(cellId, out var gs))
            {
                m_groups[cellId] = new List<string> { groupName };
                return true;
            }
            // A repeat claim by the same group adds nothing and never marks the cell shared.
            if (gs.Contains(groupName))
            {
                return false;
            }
            // The count is still 1 only when a second distinct group arrives, so each shared cell
            // is listed once, in the order it became shared.
            if (gs.Count == 1)
            {
                m_shared.Add(cellId);
            }
            gs.Add(groupName);
            return false;
        }
    }

    /// <summary>
    /// Flow rates at boundary cells over time, by snapshot, cell and layer.
    /// </summary>
    public sealed class BcFluxSeries
    {
        /// <summary>Time of each snapshot.</summary>
        public double[] Times = Array.Empty<double>();

        /// <summary>Integration weight of each snapshot; snapshots without a positive weight are skipped.</summary>
        public double[] Intervals = Array.Empty<double>();

        /// <summary>Boundary cell of each cell index of <c>Q</c>.</summary>
        public int[] CellIds = Array.Empty<int>();

        /// <summary>Rates, indexed <c>[snapshot][cell][layer]</c>.</summary>
        public float[][][] Q = Array.Empty<float[][]>();

        /// <summary>Layer count.</summary>
        public int Layers = 1;

        /// <summary>Snapshot count.</summary>
        public int Count => Times.Length;

        /// <summary>Cell count.</summary>
        public int CellCount => CellIds.Length;

        /// <summary>
        /// Volume integrated over time, optionally weighted by a concentration.
        /// </summary>
        public double Volume(Func<int, int, int, double>? concentration = null)
        {
            double volume = 0;
            for (int t = 0; t < Count; t++)
            {
                double dt = Intervals[t];
                // A snapshot with zero or negative weight adds nothing, even with non-zero rates.
                // Intervals must be at least as long as Times, since Count follows Times.
                if (dt <= 0)
                {
                    continue;
                }
                for (int c = 0; c < CellCount; c++)
                {
                    for (int l = 0; l < Layers; l++)
                    {
                        float q = Value(t, c, l);
                        // Zero rates, including NaN rates read as 0, are skipped before the
                        // concentration is asked for. A NaN concentration drops just that cell and
                        // layer.
                        if (q == 0)
                        {
                            continue;
                        }
                        double con = concentration == null ? 1.0 : concentration(t, c, l);
                        if (double.IsNaN(con))
                        {
                            continue;
                        }
                        // Inflow and outflow cancel here. For a rate of 2 over a weight of 3600
                        // with no concentration, the term is 7200.
                        volume += q * con * dt;
                    }
                }
            }
            return volume;
        }

        /// <summary>
        /// Volume of the positive rates first, then volume of the negative rates, which stays negative.
        /// </summary>
        public double[] InOutVolume(Func<int, int, int, double>? concentration = null)
        {
            double plus = 0;
            double minus = 0;
            for (int t = 0; t < Count; t++)
            {
                double dt = Intervals[t];
                if (dt <= 0)
                {
                    continue;
                }
                for (int c = 0; c < CellCount; c++)
                {
                    for (int l = 0; l < Layers; l++)
                    {
                        float q = Value(t, c, l);
                        if (q == 0)
                        {
                            continue;
                        }
                        double con = concentration == null ? 1.0 : concentration(t, c, l);
                        if (double.IsNaN(con))
                        {
                            continue;
                        }
                        double v = q * con * dt;
                        // The sign of the rate, not of the product, picks the total, so a negative
                        // concentration puts a negative amount into the inflow total. A rate of
                        // -1.5 over a weight of 10 adds -15 to the outflow.
                        if (q > 0)
                        {
                            plus += v;
                        }
                        else
                        {
                            minus += v;
                        }
                    }
                }
            }
            return new[] { plus, minus };
        }

        /// <summary>Total rate of each snapshot, the reverse flows cancelling out.</summary>
        public float[] TotalRates()
        {
            float[] q = new float[Count];
            for (int t = 0; t < Count; t++)
            {
                // Summed in double and narrowed to float once per snapshot; the weights are not
                // applied.
                double sum = 0;
                for (int c = 0; c < CellCount; c++)
                {
                    for (int l = 0; l < Layers; l++)
                    {
                        sum += Value(t, c, l);
                    }
                }
                q[t] = (float)sum;
            }
            return q;
        }

        /// <summary>Rate of one cell and layer, a gap is 0.</summary>
        public float Value(int snapshot, int cell, int layer)
        {
            // Any index outside Q or its jagged rows reads 0 instead of throwing, so a Layers
            // value larger than a row, or a short Q, yields zeros.
            float[][]? byCell = snapshot >= 0 && snapshot < Q.Length ? Q[snapshot] : null;
            float[]?   byLayer = byCell != null && cell >= 0 && cell < byCell.Length ? byCell[cell] : null;
            if (byLayer == null || layer < 0 || layer >= byLayer.Length)
            {
                return 0;
            }
            float q = byLayer[layer];
            return float.IsNaN(q) ? 0 : q;
        }
    }

    /// <summary>A volume over time, and the rates behind it.</summary>
    public sealed class BcVolumeSeries
    {
        /// <summary>Integrated volume.</summary>
        public double Volume;

        /// <summary>Time of each snapshot.</summary>
        public double[] Times = Array.Empty<double>();

        /// <summary>Integration weight of each snapshot.</summary>
        public double[] Intervals = Array.Empty<double>();

        /// <summary>Rate of each snapshot.</summary>
        public float[] Rates = Array.Empty<float>();

        /// <summary>Point count.</summary>
        public int Count => Times.Length;
    }
}
