/*
 * Describes water quality boundary conditions and point sources by grid cell, and copies them so
 * that each copy owns its own arrays. Update_PSCell fills a point source from a flow boundary
 * group and its cell. It sizes the concentration arrays from the model's water quality,
 * phytoplankton and zooplankton modules, then copies the cell's first concentration row into both
 * WQ and XPSL.
 */
using System;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EFDC
{
    /// <summary>water quality boundary class</summary>
    [Serializable]
    public class WQ_Boundary
    {
        /// <summary>boundary type</summary>
        public BoundaryConditions.BoundaryType Type;

        public Int32 IWQCB;

        public Int32 JWQCB;

        public Int32[] IWQOB;

        /// <summary>two dimensional array containing boundary concentrations for WQ variables</summary>
        public float[][] WQOBC;

        public Int32 ind;

        public Int32 L;

        public void SetCellIndices(Int32 col, Int32 row)
        {
            IWQCB = col;
            JWQCB = row;
        }

        /// <summary>
        /// clone
        /// </summary>
        public void Clone(WQ_Boundary bc)
        {
            this.Type = bc.Type;
            this.IWQCB = bc.IWQCB;
            this.JWQCB = bc.JWQCB;
            // The arrays are deep-cloned so that edits to this boundary's concentrations do not
            // change the source boundary; the remaining fields are assigned directly.
            this.IWQOB = DeepCopyByExpressionTrees.DeepClone(bc.IWQOB);
            this.WQOBC = DeepCopyByExpressionTrees.DeepClone(bc.WQOBC);
            this.ind = bc.ind;
            this.L = bc.L;
        }
    }

    /// <summary>
    /// WQ point source class
    /// </summary>
    public class WQ_PointSource
    {
        public String Name;

        public Int32 I;

        public Int32 J;

        public Int32 K;

        public Int32 N;  //Point source number

        public float XPSQ;

        public float[] XPSL;

        public int QSeries;

        public int CSeries;

        public int MLSeries;

        public int iQSIJ;

        public float[] WQ;      //water quality concentations

        public int iGroup;   //point source group index

        public float QConst;

        public WQ_PointSource() { }

        /// <summary>
        /// clone constructor
        /// </summary>
        /// <param name="ps"></param>
        public WQ_PointSource(WQ_PointSource ps)
        {
            this.Name = ps.Name;
            this.I = ps.I;
            this.J = ps.J;
            this.K = ps.K;
            this.N = ps.N;
            this.XPSQ = ps.XPSQ;
            // XPSL and WQ are deep-cloned so that the new point source owns its arrays.
            this.XPSL = DeepCopyByExpressionTrees.DeepClone(ps.XPSL);
            this.QSeries = ps.QSeries;
            this.CSeries = ps.CSeries;
            this.MLSeries = ps.MLSeries;
            this.iQSIJ = ps.iQSIJ;
            this.WQ = DeepCopyByExpressionTrees.DeepClone(ps.WQ);
            this.iGroup = ps.iGroup;
            this.QConst = ps.QConst;
        }


        /// <summary>
        /// update point source cell
        /// </summary>
        /// <param name="model"></param>
        /// <param name="i"></param>
        /// <param name="flowgrp"></param>
        /// <param name="cell"></param>
        /// <param name="K"></param>
        /// <param name="QSeries"></param>
        /// <param name="CSeries"></param>
        /// <param name="QConst"></param>
        public void Update_PSCell(Model model, Int32 i, BoundaryGroup flowgrp, BcFlowCell cell, Int32 K = 0, Int32 QSeries = 0, Int32 CSeries = 0, float QConst = 0.0f)
        {
            Int32 j = 0;
            Name = flowgrp.Name;
            I = cell.IPS;
            J = cell.JPS;
            this.K = K;
            this.QSeries = QSeries;
            this.CSeries = CSeries;
            // The same ICSER entry, at index 8, is stored both as MLSeries and as the point source
            // number N.
            this.MLSeries = cell.ICSER[8];
            // wq is dereferenced below without a null check, so the model must have a water
            // quality module; the phytoplankton and zooplankton modules may be null and then count
            // as zero groups.
            WaterQualityModule wq = model.WQModule;
            N = cell.ICSER[8];
            this.QConst = QConst;
            PhytoplanktonModule algae = model.PhytoModule;
            ZooplanktonModule zoop = model.ZoopModule;

            Int32 fNWQV = 19;
            Int32 fNALGAE = (algae != null ? algae.NALGAE : 0);
            Int32 NZOOP = (zoop != null ? zoop.NZOOP : 0);
            // With IsWQ102 the variable count is NWQV + 2; otherwise it is 19 plus the algae and
            // zooplankton groups, so 2 algae and 1 zooplankton group give 19 + 2 + 1 = 22.
            Int32 fNWQVX = (wq.IsWQ102 ? wq.NWQV + 2 : fNWQV + fNALGAE + NZOOP);

            ArrayResize.Resize1D(ref WQ, fNWQVX);
            ArrayResize.Resize1D(ref XPSL, fNWQVX);

            // With no concentration table, XPSQ and the array contents are left as they were.
            if (cell.CWQ != null)
            {
                XPSQ = cell.XPSQ;
                // Only row 0 of CWQ is read, and the loop stops at the smaller of fNWQVX and the
                // table's column count, so a narrow table leaves the trailing entries untouched.
                for (j = 0; j < fNWQVX && j < cell.CWQ.GetLength(1); j++)
                {
                    WQ[j] = cell.CWQ[0, j];
                    XPSL[j] = cell.CWQ[0, j];
                }
            }

            iQSIJ = i;
        }

        /// <summary>SetCellIndices</summary>
        /// <param name="col"></param>
        /// <param name="row"></param>
        public void SetCellIndices(Int32 col, Int32 row)
        {
            I = col;
            J = row;
        }
    }
}
