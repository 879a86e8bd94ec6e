/*
 * Holds a list of harmonic constituents for one forcing series and sums them into a single value
 * at a given time. The 1-based ID is passed to every constituent as a 0-based series index, both
 * in the constructor and whenever ID changes later. GetValue evaluates each constituent's cosine
 * and sine terms using coefficient arrays supplied by the caller.
 */
using System;
using System.Collections.Generic;
using EVRALIX.Common;
using EVRALIX.EFDC.Calculators;

namespace EVRALIX.EFDC.BoundaryConditions
{
    // ************************************************************
    // Class HarmonicDataSeries
    // ************************************************************
    [Serializable]
    public class HarmonicDataSeries
    {
        private int m_id;
        /// <summary>1-based; each constituent reads and writes the forcing-list slot ID - 1.</summary>
        public int ID
        {
            get => m_id;
            set
            {
                m_id = value;
                if (Tides != null)
                    foreach (var tide in Tides) tide.SetSeriesIndex(value - 1);
            }
        }
        public string Name { get; set; }

        public double XCoord { get; set; }
        public double YCoord { get; set; }

        public CalculatedHarmonicConstituent[] Tides;

        public HarmonicDataSeries(int id, List<EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary.HarmonicConstituent> tides)
        {
            // Tides is still null at this point, so the setter's loop is skipped; the constructor
            // pushes the index to each constituent below instead.
            ID = id;
            this.Name = string.Format( "Harmonic Series {0}", id );

            int tCnt = tides.Count;
            Tides = new CalculatedHarmonicConstituent[tCnt];
            for (int I = 0; I < tCnt; I++)
            {
                Tides[I] = new CalculatedHarmonicConstituent(tides[I]);
                Tides[I].SetSeriesIndex(id - 1);
            }
        }
                       
        /// <summary>
        /// pcb and psb are indexed by constituent position and need at least Tides.Length entries.
        /// time is in days, and each phase is 2π times the fraction of that constituent's period
        /// elapsed. Example: with a period of 43200 s, time 0.25 days is 21600 s, which gives phase
        /// π, so that constituent adds -pcb[i].
        /// </summary>
        public double GetValue(double time, int npfort, double[] pcb, double[] psb, double tp = 0)
        {
            int i;
            double sum;
            double value;

            int tCnt = this.Tides.Length;
            for (sum = 0.0, i = 0; i < tCnt; i++)
            {
                double radHr = 2 * Math.PI / Tides[i].Period;
                double time2 = radHr * (time * 86400.0 % Tides[i].Period); // convert time to seconds

                value = pcb[i] * Math.Cos(time2) + psb[i] * Math.Sin(time2);

                sum = sum + value;
            }

            return sum;
        }

        // ************************************************************
        // Function ToString
        // Purpose: Return name of object
        // ************************************************************
        public override string ToString()
        {
            return Name;
        }
    }
}
