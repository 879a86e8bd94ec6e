/*
 * Holds one box layout of the domain: NHCuts bands of columns by NVCuts bands of rows, each band's
 * size in HCuts or VCuts, the active-cell cost of each of the NPartitions boxes, the largest of
 * those costs and how many boxes hold cells. init sizes the arrays and must run before moveHCut or
 * moveVCut. The six-argument init also copies the band sizes in. CompareTo orders layouts by their
 * largest box, so List.Sort puts the cheapest layout first.
 */
using System;

namespace EVRALIX.EFDC
{
    public class MPI_Layout : IComparable<MPI_Layout>, IEquatable<MPI_Layout>
    {
        protected string m_ID;
        protected double m_maxCost;
        protected double[] m_costs;
        /// <summary>
        /// These hold band sizes in lines, not cut positions. MPI_Gorp passes widths that sum to
        /// IC, so a band starts where the sizes before it end.
        /// </summary>
        protected int[] m_HCuts;
        protected int[] m_VCuts;
        protected int m_NHCuts;
        protected int m_NVCuts;
        protected int m_NPartitions;
        protected int m_NActivePartitions;

        public string ID { get => m_ID; set => m_ID = value; }
        public double MaxCost { get => m_maxCost; set => m_maxCost = value; }
        public double[] Costs { get => m_costs; set => m_costs = value; }
        public int[] HCuts { get => m_HCuts; set => m_HCuts = value; }
        public int[] VCuts { get => m_VCuts; set => m_VCuts = value; }
        public int NHCuts { get => m_NHCuts; set => m_NHCuts = value; }
        public int NVCuts { get => m_NVCuts; set => m_NVCuts = value; }
        public int NPartitions { get => m_NPartitions; set => m_NPartitions = value; }
        public int NActivePartitions { get => m_NActivePartitions; set => m_NActivePartitions = value; }

        public MPI_Layout()
        {

        }

        public MPI_Layout(MPI_Layout other)
        {
            Assign(other);
        }

        public void Assign(MPI_Layout other)
        {
            m_maxCost = other.MaxCost;

            m_NPartitions = other.NPartitions;
            m_NActivePartitions = other.NActivePartitions;
            m_NHCuts = other.NHCuts;
            m_NVCuts = other.NVCuts;

            m_costs = new double[m_NPartitions];
            // Only the first NPartitions, NHCuts and NVCuts entries are copied. Array.Copy throws
            // if other's arrays are shorter than those counts.
            Array.Copy(other.Costs, m_costs, m_NPartitions);
            m_HCuts = new int[m_NHCuts];
            Array.Copy(other.HCuts, m_HCuts, m_NHCuts);
            m_VCuts = new int[m_NVCuts];
            Array.Copy(other.VCuts, m_VCuts, m_NVCuts);
        }


        public void init(int nh, int nv)
        {
            m_maxCost = 0;
            m_NHCuts = nh;
            m_NVCuts = nv;
            m_NPartitions = nh * nv;
            m_costs = new double[m_NPartitions];

            m_HCuts = new int[m_NHCuts];
            m_VCuts = new int[m_NVCuts];
        }

        public void moveHCut(int i, int d)
        {
            // Moves d lines from band i+1 into band i, so the total width stays the same, and i
            // must be below NHCuts - 1. For example, widths {4, 6} with moveHCut(0, 1) become {5,
            // 5}.
            m_HCuts[i] += d;
            m_HCuts[i + 1] -= d;
        }

        public void moveVCut(int i, int d)
        {
            m_VCuts[i] += d;
            m_VCuts[i + 1] -= d;
        }

        public void init(int nh, int nv, int[] hc, int[] vc, double cost, int nactive)
        {
            init(nh, nv);
            Array.Copy(hc, m_HCuts, nh);
            Array.Copy(vc, m_VCuts, nv);
            m_maxCost = cost;
            m_NActivePartitions = nactive;
        }

        public void initVals(int target, int mint)
        {
            m_maxCost = 0;
        }

        public int CompareTo(MPI_Layout rhs)
        {
            // When the largest boxes tie, the layout with more partitions sorts first.
            if (m_maxCost > rhs.MaxCost)
                return 1;
            else if (m_maxCost < rhs.MaxCost)
                return -1;
            else if (m_NPartitions > rhs.NPartitions)
                return -1;
            else if (m_NPartitions < rhs.NPartitions)
                return 1;
            else
                return 0;
        }

        public bool Equals(MPI_Layout other)
        {
            // Equality compares ID alone, not the cuts or costs.
            return ID == other.ID;
        }

        public override string ToString()
        {
            return m_ID;
        }
    }
}
