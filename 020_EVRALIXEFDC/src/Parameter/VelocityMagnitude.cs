/*
 * Turns velocity into horizontal speed, sqrt(u² + v²), leaving the vertical component out.
 * Component data come from VelocityVector's readers. Speed is formed per layer in
 * GetLayeredValues, or after u and v have each been vertically aggregated in ValueAggregation and
 * ValueAggregationHF. An aggregated speed is therefore the length of the aggregated vector, not an
 * average of layer speeds. GetValuesHF also builds and manages its own water-column HF reader on
 * each call, unlike its siblings.
 */
using System;
using System.IO;
using EVRALIX.Common;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.Models;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class VelocityMagnitude : VelocityVector
    {
        public VelocityMagnitude(Model model) : base(model, Parameters.VelMag)
        {
            Name = "Velocity Magnitude";
            Desc = "Velocity Magnitude";
            Abbr = "Vmag";
            m_NC = 1; // index 0: magnitude;
            m_NK = model.Grid.KC;
            m_units = new Units[] {
                new UnitSpeedMeterPerSecond(), //SPEED
                new UnitSpeedFootPerSecond()
            };


            m_out = model.Results.OutputVel;

            this.m_3D = View3DType.VolumeWC;

            this.ViewOpt = Parameter.VIEW_TS | Parameter.VIEW_VP | Parameter.VIEW_LP | Parameter.VIEW_2DV | Parameter.VIEW_2DH | Parameter.VIEW_3D;

        }

        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {

            if (cellIdx != null)
            {
                return GetCellValues(time, timeIdx, cellIdx);
            }

            float[][][] values = base.GetValues(time, timeIdx, cellIdx);

            return values;

        }

        /// <summary>
        /// Builds a fresh OutputHF_WC on the subset file named by isub, replacing the outputHF
        /// argument, and returns null when that file is missing. The reader is closed here only if
        /// this call opened it, and a negative timeIdx yields three null rows.
        /// </summary>
        public override float[][] GetValuesHF(double time, int timeIdx, int isub, int nPts, int iPt, Output outputHF, Cell cell = null)
        {
            float[][] valuesHF = new float[3][];

            string fName = GetFileNameHF(isub);

            if (!File.Exists(fName))
            {
                return null;
            }


            outputHF = new OutputHF_WC(m_model, fName);

            bool isOpened = outputHF.IsOpened;

            if (!isOpened)
            {
                outputHF.Open(fName, true);
            }

            if (timeIdx >= 0)
            {
                valuesHF = outputHF.ReadDataHF(Parameters.VelVec, timeIdx, nPts, iPt, cell);
            }


            if (!isOpened)
            {
                outputHF.Close();
            }

            return valuesHF;
        }

        public override float[][] GetLayeredValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            float[][][] values = GetValues(time, timeIdx, cellIdx);

            int n = values[0].Length;

            float[][] resValues = new float[n][];


            for (int i = 0; i < n; i++)
            {
                resValues[i] = new float[m_NK];
                for (int l = 0; l < m_NK; l++)
                {
                    // Worked case: u=3 and v=4 gives 5, and the third component is ignored.
                    resValues[i][l] = (float)Math.Sqrt(values[0][i][l] * values[0][i][l] + values[1][i][l] * values[1][i][l]);
                }
            }

            return resValues;

        }

        public override float[] ValueAggregation(Grid grid, Cell cell, int lyrOpt, float[][][] values, int clsOpt, int cellIdx, float depth, float botElev, object dist)
        {
            // Both horizontal components are aggregated with the same layer option before being
            // combined. clsOpt is not used, so the result depends only on the cell position.
            float[] Q0 = VerticalAggregation.ComputeVerticalAggregationByCell(m_model, cell, lyrOpt, values[0][cellIdx], depth, botElev, dist);
            float[] Q1 = VerticalAggregation.ComputeVerticalAggregationByCell(m_model, cell, lyrOpt, values[1][cellIdx], depth, botElev, dist);




            // Unfilled slots stay NaN, and under option -5 the array takes the aggregation's
            // length instead of three.
            float[] QX = new float[] { float.NaN, float.NaN, float.NaN };

            if (lyrOpt == -5)
            {
                QX = new float[Q0.Length];
            }

            for (int ii = 0; ii < Q0.Length; ii++)
            {
                QX[ii] = (float)Math.Sqrt(Q0[ii] * Q0[ii] + Q1[ii] * Q1[ii]);
            }

            return QX;
        }

        public override float[] ValueAggregationHF(Grid grid, Cell cell, int lyrOpt, float[][] values, int l, float depth, float botElev, object dist)
        {
            float[] Q0 = VerticalAggregation.ComputeVerticalAggregationByCell(m_model, cell, lyrOpt, values[0], depth, botElev, dist);
            // Same combination as ValueAggregation, but values holds the rows of one HF point, so
            // rows 0 and 1 are read without a cell index.
            float[] Q1 = VerticalAggregation.ComputeVerticalAggregationByCell(m_model, cell, lyrOpt, values[1], depth, botElev, dist);

            float[] QX = new float[] { float.NaN, float.NaN, float.NaN };

            if (lyrOpt == -5)
            {
                QX = new float[Q0.Length];
            }

            for (int ii = 0; ii < Q0.Length; ii++)
            {
                QX[ii] = (float)Math.Sqrt(Q0[ii] * Q0[ii] + Q1[ii] * Q1[ii]);
            }

            return QX;
        }
    }
}
