/*
 * Computes full three-dimensional speed, sqrt(u² + v² + w²), from the three velocity components
 * read by VelocityVector. It mirrors the horizontal magnitude but also folds in the vertical
 * component. Its view flags omit the 2D plan and section views that its siblings set. Components
 * are combined per layer in GetLayeredValues, or after each has been aggregated separately in
 * ValueAggregation and ValueAggregationHF.
 */
using System;
using EVRALIX.Common;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Models;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class VelocityMagnitudeXYZ : VelocityVector
    {
        public VelocityMagnitudeXYZ(Model model) : base(model, Parameters.VelMagXYZ)
        {
            Name = "Velocity Magnitude XYZ";
            Desc = "Velocity Magnitude XYZ";
            Abbr = "Vmagxyz";
            m_NC = 1; // index 0: magnitude;
            m_NK = model.Grid.KC;
            m_units = new Units[] {
                new UnitSpeedMeterPerSecond(),
                new UnitSpeedFootPerSecond()
            };


            m_out = model.Results.OutputVel;
            this.m_3D = View3DType.VolumeWC;

            // Leaves out VIEW_2DV and VIEW_2DH, which the horizontal magnitude parameter sets.
            this.ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_VP | Parameter.VIEW_LP | Parameter.VIEW_3D;



        }


        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            if (cellIdx != null)
            {
                return GetCellValues(time, timeIdx, cellIdx);
            }


            return base.GetValues(time, timeIdx, cellIdx);
        }

        public override float[][] GetLayeredValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {

            float[][][] values = GetValues(time, timeIdx, cellIdx);


            int n = values[0].Length;

            float[][] valuesOfLayer = new float[n][];
            for (int i = 0; i < n; i++)
            {
                valuesOfLayer[i] = new float[m_NK];
                for (int l = 0; l < m_NK; l++)
                {
                    // Example: u=2, v=3 and w=6 gives sqrt(4 + 9 + 36) = 7.
                    valuesOfLayer[i][l] = (float)Math.Sqrt(values[0][i][l] * values[0][i][l] + values[1][i][l] * values[1][i][l] + values[2][i][l] * values[2][i][l]);
                }
            }
            return valuesOfLayer;

        }

        /// <summary>
        /// Raw vector rows for one HF point, taken from the caller's reader, which is neither
        /// opened nor closed here. A negative timeIdx gives three null rows.
        /// </summary>
        public override float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            float[][] valuesHF = new float[3][];

            if (timeIdx >= 0)
            {
                valuesHF = outputHF.ReadDataHF(Parameters.VelVec, timeIdx, nPts, iPt, cell);
            }



            return valuesHF;
        }

        public override float[] ValueAggregation(Grid grid, Cell cell, int lyrOpt, float[][][] values, int clsOpt, int cellIdx, float depth, float botElev, object dist)
        {
            // All three components go through the same vertical aggregation before the 3D length
            // is taken, and clsOpt is not consulted.
            float[] Q0 = VerticalAggregation.ComputeVerticalAggregationByCell(m_model, cell, lyrOpt, values[0][cellIdx], depth, botElev, dist);
            float[] Q1 = VerticalAggregation.ComputeVerticalAggregationByCell(m_model, cell, lyrOpt, values[1][cellIdx], depth, botElev, dist);
            float[] Q2 = VerticalAggregation.ComputeVerticalAggregationByCell(m_model, cell, lyrOpt, values[2][cellIdx], depth, botElev, dist);


            // The result has at least three slots and grows if the aggregation returns more values,
            // for example with option -5.
            float[] QX = new float[] { float.NaN, float.NaN, float.NaN };
            if (Q0.Length > QX.Length) QX = new float[Q0.Length];

            // When the aggregation returns fewer than three values, the slots beyond its length
            // stay NaN.
            for (int ii = 0; ii < Q0.Length; ii++)
            {
                QX[ii] = (float)Math.Sqrt(Q0[ii] * Q0[ii] + Q1[ii] * Q1[ii] + Q2[ii] * Q2[ii]);
            }

            return QX;
        }


        public override float[] ValueAggregationHF(Grid grid, Cell cell, int lyrOpt, float[][] values, int l, float depth, float botElev, object dist)
        {
            // HF variant: values holds the rows for one point, and rows 0 to 2 are aggregated
            // exactly as the components are in ValueAggregation.
            float[] Q0 = VerticalAggregation.ComputeVerticalAggregationByCell(m_model, cell, lyrOpt, values[0], depth, botElev, dist);
            float[] Q1 = VerticalAggregation.ComputeVerticalAggregationByCell(m_model, cell, lyrOpt, values[1], depth, botElev, dist);
            float[] Q2 = VerticalAggregation.ComputeVerticalAggregationByCell(m_model, cell, lyrOpt, values[2], depth, botElev, dist);


            float[] QX = new float[] { float.NaN, float.NaN, float.NaN };
            if (Q0.Length > QX.Length) QX = new float[Q0.Length];

            for (int ii = 0; ii < Q0.Length; ii++)
            {
                QX[ii] = (float)Math.Sqrt(Q0[ii] * Q0[ii] + Q1[ii] * Q1[ii] + Q2[ii] * Q2[ii]);
            }

            return QX;
        }



    }
}
