/*
 * Turns raw SEDZLJ bed output into one plottable value per cell. Each constructor passes a
 * Parameters id to SedZLJParameter, then sets labels, a unit pair and the allowed views. The
 * GetVerticallyAggregatedValues overrides read one or two datasets from m_out for the given time
 * index and keep inner index 0 of each entry. Where several sediment or chemical classes exist,
 * they sum them per cell. Only time indices above zero are read. At zero or below, the freshly
 * allocated result is returned as is, and a null read returns null.
 */
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.SurfaceData;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// The X and Y bedload datasets are summed over sediment classes into the first two rows of the
    /// result.
    /// </summary>
    public class SedZLJBedLoadVector : SedZLJParameter
    {
        public SedZLJBedLoadVector(Model model)
            : base(model, Parameters.Bed_LoadVector)
        {
            Abbr = "QSBDLD";
            Name = "SEDZLJ Bedload Vector";
            Desc = "SEDZLJ Bedload Vector";
            m_units = new Units[] { new EVRALIX.Common.UnitConversion.UnitMassFluxGramPerSec(),
                                    new EVRALIX.Common.UnitConversion.UnitMassFluxKgPerSec() };

            m_3D = View3DType.VectorBed;
            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            // With no subset the result covers all LC cells; otherwise positions follow cellIdx
            // order, so L indexes the subset rather than the grid.
            int nC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            // Three rows are allocated, but only row 0 (X) and row 1 (Y) are written below; row 2
            // keeps its initial value.
            float[][] magnitude = ArrayResize.New<float>(3, nC);

            if (timeIdx > 0)
            {
                float[] wtrDepth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
                float[][][] varX = m_out.ReadData(Parameters.Bed_LoadX, timeIdx, cellIdx);
                float[][][] varY = m_out.ReadData(Parameters.Bed_LoadY, timeIdx, cellIdx);
                // Both components are required; if either dataset is missing, no partial vector is
                // returned.
                if (varX == null || varY == null) return null;

                for (int L = 0; L < nC; L++)
                {
                    // A cell at or below HOFF depth is treated as dry and gets NaN in both
                    // components; if no depth array comes back, no cell is masked.
                    if (wtrDepth != null && wtrDepth[L] <= m_model.HOFF)
                    {
                        magnitude[0][L] = float.NaN;
                        magnitude[1][L] = float.NaN;
                    }
                    else
                    {
                        // Adds each class's value at inner index 0, e.g. NSED = 2 with X values
                        // 0.3 and 0.5 gives 0.8 in row 0.
                        for (int sed = 0; sed < m_model.NSED; sed++)
                        {
                            magnitude[0][L] += varX[sed][L][0];
                            magnitude[1][L] += varY[sed][L][0];
                        }
                    }
                }
            }
            return magnitude;
        }

        public override void BuildVector2DH(ref EFDC_Layer layer, double time, int timeIdx, int lyrOpt, object fixedLevel)
        {
            // Tested before the base call because the base may create the layer through the ref
            // argument, after which it is no longer null.
            bool newLayer = layer == null;
            base.BuildVector2DH(ref layer, time, timeIdx, lyrOpt, fixedLevel);
            // The default scale goes only on a layer created by this call that is not fixed
            // length, so a scale already set on an existing layer is kept.
            if (newLayer && !(layer as EE_Vector2D).isFixedLegth)
            {
                (layer as EE_Vector2D).Scale = 0.096f;
            }
        }
    }


    public class SEDZLJD50Active : SedZLJParameter
    {
        public SEDZLJD50Active(Model model)
            : base(model, Parameters.Bed_D50Active)
        {
            Abbr = "D50AVG";
            Name = "SEDZLJ D50 (Active Layer)";
            Desc = "SEDZLJ D50 (Active Layer)";
            m_units = new Units[] { new EVRALIX.Common.UnitConversion.UnitLengthMicrometer(),
                                    new EVRALIX.Common.UnitConversion.UnitLengthMicrometer() };
            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            int nC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][] d50 = ArrayResize.New<float>(1, nC);
            if (timeIdx > 0)
            {
                // Only the first entry of the first dimension and inner index 0 are used per cell;
                // nothing is summed and dry cells are not masked.
                float[][][] varData = m_out.ReadData(Parameters.Bed_D50, timeIdx, cellIdx);
                if (varData == null) return null;
                for (int L = 0; L < nC; L++)
                {
                    d50[0][L] = varData[0][L][0];
                }
            }
            return d50;
        }
    }


    public class SEDZLJShearStress : SedZLJParameter           // TAU
    {
        public SEDZLJShearStress(Model model)
            : base(model, Parameters.Bed_TAU)
        {
            Abbr = "TAU";
            Name = "SEDZLJ Skin Friction";
            Desc = "SEDZLJ Skin Friction";
            m_units = new Units[] { new EVRALIX.Common.UnitConversion.UnitPressureDynPerSqCm(),
                                    new EVRALIX.Common.UnitConversion.UnitPressureDynPerSqCm() };
            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
        }
    }

    
    /// <summary>
    /// Bed chemical value summed over all NTOX chemicals per cell; unlike the load parameters, it
    /// does not mask dry cells.
    /// </summary>
    public class SEDZLJToxConc : SedZLJParameter
    {
        public SEDZLJToxConc(Model model)
            : base(model, Parameters.Bed_Toxics)
        {
            Abbr = "TOXB";
            Name = "SEDZLJ Bed Chemical Fate and Transport";
            Desc = "SEDZLJ Bed Chemical Fate and Transport Concentration";
            m_units = new Units[] { new EVRALIX.Common.UnitConversion.ArealDensityMilligramPerSqMeter(),
                                    new EVRALIX.Common.UnitConversion.ArealDensityMilligramPerSqMeter() };
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            int nC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][] magnitude = ArrayResize.New<float>(1, nC);


            if (timeIdx > 0)
            {
                float[][][] varData = m_out.ReadData(Parameters.Bed_Toxics, timeIdx, cellIdx);
                if (varData == null) return null;

                for (int L = 0; L < nC; L++)
                {
                    for (int tox = 0; tox < m_model.NTOX; tox++)
                    {
                        // For example, NTOX = 3 with values 1, 2 and 4 gives 7.
                        magnitude[0][L] += varData[tox][L][0];
                    }
                }
            }
            return magnitude;
        }
    }

    /// <summary>
    /// Bedload chemical value summed over sediment classes, with dry cells masked as in the bedload
    /// vector.
    /// </summary>
    public class SedZLJToxicLoad : SedZLJParameter
    {
        public SedZLJToxicLoad(Model model)
            : base(model, Parameters.Bed_ToxicLoad)
        {
            Abbr = "CBLTOX";
            Name = "SEDZLJ Bedload Chemical Fate and Transport";
            Desc = "SEDZLJ Bedload Chemical Fate and Transport Concentration";
            m_units = new Units[] { new EVRALIX.Common.UnitConversion.ArealDensityMilligramPerSqMeter(),
                                    new EVRALIX.Common.UnitConversion.ArealDensityMilligramPerSqMeter() };
        }

        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            int nC = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][] magnitude = ArrayResize.New<float>(1, nC);

            if (timeIdx > 0)
            {
                float[] wtrDepth = m_model.Results.GetWaterDepth(time, timeIdx, cellIdx);
                float[][][] varData = m_out.ReadData(Parameters.Bed_ToxicLoad, timeIdx, cellIdx);
                // The first dimension must have exactly NSED entries, because the loop below
                // indexes it by sediment class; any other length returns null.
                if (varData == null || varData.Length != m_model.NSED) return null;

                for (int L = 0; L < nC; L++)
                {
                    if (wtrDepth != null && wtrDepth[L] <= m_model.HOFF)
                    {
                        magnitude[0][L] = float.NaN;
                    }
                    else
                    {
                        for (int sed = 0; sed < m_model.NSED; sed++)
                        {
                            magnitude[0][L] += varData[sed][L][0];
                        }
                    }
                }
            }
            return magnitude;
        }
    }
}
