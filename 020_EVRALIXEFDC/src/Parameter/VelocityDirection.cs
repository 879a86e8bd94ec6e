/*
 * Derives a current heading in degrees from the horizontal velocity components that VelocityVector
 * reads. Raw u and v come from the velocity output or from an HF reader, and angles are formed
 * only at the end. This happens per layer in GetLayeredValues, or in ValueAggregation and
 * ValueAggregationHF after each component has been vertically aggregated on its own. Reading and
 * initial conditions are left to the base class, and BuildLayer2DH swaps in a direction colour
 * scheme after the base has built the layer.
 */
using System;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Models;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class VelocityDirection : VelocityVector
    {
        public VelocityDirection(Model model) : base(model, Parameters.VelDir)
        {
            Name = "Velocity Direction";
            Desc = "Velocity Direction";
            Abbr = "VD";
            // Only one derived value is exposed, but GetValues still hands back the base's
            // component arrays, and the angle is computed from them later.
            m_NC = 1; // index : direction;
            m_NK = model.Grid.KC;
            m_units = new Units[] {
                new UnitArcDegree(),
                new UnitArcDegree()
            };


            m_out = model.Results.OutputVel;

            this.m_3D = View3DType.VolumeWC;

            this.ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_VP | Parameter.VIEW_LP | Parameter.VIEW_2DV | Parameter.VIEW_2DH | Parameter.VIEW_3D;

        }



        /// <summary>
        /// Bearing clockwise from the +y axis, because Atan2 takes x first: (0,1) gives 0, (1,0)
        /// gives 90, and (-1,0) gives -90, which the loop lifts to 270. This keeps results in [0,
        /// 360), while NaN input skips the loop and comes back as NaN.
        /// </summary>
        private float HeadingAngle(float x, float y)
        {
            float bearingAngle = (float)(180.0 / Math.PI * Math.Atan2(x, y));
            while (bearingAngle < 0)
            {
                bearingAngle += 360.0f;
            }
            return bearingAngle;
        }

        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            if (cellIdx != null)
            {
                return GetCellValues(time, timeIdx, cellIdx);
            }

            return base.GetValues(time, timeIdx, cellIdx);

        }

        /// <summary>
        /// Returns the raw vector rows for one HF point, and the heading is taken later in
        /// ValueAggregationHF. A negative timeIdx yields three null rows, and the given outputHF is
        /// used as is, neither opened nor closed here.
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
            // Each horizontal component is aggregated over the water column first, then the angle
            // of the aggregated vector is taken. The clsOpt argument plays no part.
            float[] Q0 = VerticalAggregation.ComputeVerticalAggregationByCell(m_model, cell, lyrOpt, values[0][cellIdx], depth, botElev, dist);
            float[] Q1 = VerticalAggregation.ComputeVerticalAggregationByCell(m_model, cell, lyrOpt, values[1][cellIdx], depth, botElev, dist);


            // Three NaN slots by default, so any slot the aggregation does not fill stays NaN.
            // Option -5 instead sizes the result to the aggregation's length.
            float[] QX = new float[] { float.NaN, float.NaN, float.NaN };

            if (lyrOpt == -5)
            {
                QX = new float[Q0.Length];
            }

            for (int ii = 0; ii < Q0.Length; ii++)
            {
                QX[ii] = HeadingAngle(Q0[ii], Q1[ii]);
            }

            return QX;
        }

        public override float[] ValueAggregationHF(Grid grid, Cell cell, int lyrOpt, float[][] values, int l, float depth, float botElev, object dist)
        {
            float[] Q0 = VerticalAggregation.ComputeVerticalAggregationByCell(m_model, cell, lyrOpt, values[0], depth, botElev, dist);
            float[] Q1 = VerticalAggregation.ComputeVerticalAggregationByCell(m_model, cell, lyrOpt, values[1], depth, botElev, dist);


            float[] QX = new float[] { float.NaN, float.NaN, float.NaN };

            if (lyrOpt == -5)
            {
                QX = new float[Q0.Length];
            }

            for (int ii = 0; ii < Q0.Length; ii++)
            {
                QX[ii] = HeadingAngle(Q0[ii], Q1[ii]);
            }

            return QX;
        }


        /// <summary>
        /// Heading per cell and layer from components 0 and 1; for example, u=0 and v=-2 gives 180.
        /// lyrOpts is not used.
        /// </summary>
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
                    valuesOfLayer[i][l] = HeadingAngle(values[0][i][l], values[1][i][l]);
                }

            }

            return valuesOfLayer;

        }

        public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
        {
            base.BuildLayer2DH(ref layer, time, timeIdx, lyrOpts);

            // Runs after the base build so the direction scheme replaces the base's ramp, unless
            // the user has set one.
            if (!layer.IsUserChanged) layer.ColorRamp = new DirectionColorScheme();
        }

    }
}
