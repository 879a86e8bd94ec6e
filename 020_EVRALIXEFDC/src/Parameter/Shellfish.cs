/*
 * Defines the shellfish farm output parameters. Every one derives from Shellfish, which fixes the
 * group, the output source (OutputSHF) and an array shape of [class][cell][layer]. For time
 * indices above zero, most of them read stored output through the base Parameter. At time zero the
 * overrides build values from ShellfishModule instead: each grid cell is mapped through CellMap,
 * and cells with a negative map entry stay NaN. A few subclasses derive their values from other
 * data. Dry weight rescales the individual carbon output, and stocking density divides the
 * per-cell individuals parameter by cell volume.
 */
using System;
using EVRALIX.Common;

using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    // Shellfish Cell Layer output variables used for tracking a shellfish class

    public abstract class Shellfish : Parameter
    {
        /// <summary>
        /// Sets the defaults shared by all shellfish parameters: m_NC from NSF, m_NK from KC, gram
        /// units and a valid minimum of 0. Subclass constructors run after this and overwrite m_NC,
        /// m_NK, units and views where they differ.
        /// </summary>
        public Shellfish(Model model, Parameters parId)
            : base(model, parId)
        {
            Name = "Shellfish";
            Desc = "Shellfish";
            Abbr = "SHF";
            this.Group = Common.Enums.Group.ShellfishFarm;

            m_NC = model.SFLModule.NSF;         // Number of shellfish classes
            m_NK = model.Grid.KC;               // Number of layers
            m_units = new Units[] { new UnitWeightGram(), new UnitWeightGram() };

            // Stored values come from the shellfish output rather than the general results.
            m_out = model.Results.OutputSHF;
            m_prefixNameHF = "";
            m_ValidMin = 0.0f;
            m_3D = View3DType.VolumeWC;
            ViewOpt = VIEW_TS | VIEW_VP | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
        }

        public virtual float[] GetCellIC(ShellfishModule SHF, int L)
        {
            // Find the shellfish cell index
            int shfID = SHF.CellMap[L];
            float[] shfIC = new float[m_NK];


            for (int K = 0; K < m_NK; K++)
            {
                shfIC[K] = float.NaN;
            }

            return shfIC;
        }


        /// <summary>
        /// Get t0 initial condition from shellfish input file
        /// #: NC*(1) 3D shellfish variables for both full and surface
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            float[][][] value = null;

            // Positive time indices read stored output through the base; zero or below builds an
            // initial-condition array here.
            if (timeIdx > 0)
            {
                value = base.GetValues(time, timeIdx, cellIdx);
                return value;
            }


            ShellfishModule SHF = m_model.SFLModule;
            int nC = cellIdx != null ? cellIdx.Length : m_model.Grid.LC;
            // Result is m_NC classes by nC cells by m_NK layers, with cells in cellIdx order when
            // a subset is given.
            value = new float[m_NC][][];
            for (int c = 0; c < m_NC; c++)
            {
                value[c] = new float[nC][];

                for (int L = 0; L < nC; L++)
                {
                    // Get the cell index from the result
                    int I = cellIdx != null ? cellIdx[L] : L;

                    // Get the shellfish cell index
                    int shfID = SHF.CellMap[I];
                    value[c][L] = new float[m_NK];
                    for (int K = 0; K < m_NK; K++)
                    {
                        // This version fills every layer of every cell with NaN, whatever CellMap
                        // holds, so subclasses without their own override show no value at time
                        // zero.
                        value[c][L][K] = float.NaN;
                    }
                }
            }

            return value;
        }
    }


    // Shellfish Cell Tracking Time Series Layers Types
    public class ShellfishFarmGroup : Shellfish
    {
        /// <summary>
        /// One class and one layer per cell; these settings replace the class and layer counts set
        /// by the base constructor.
        /// </summary>
        public ShellfishFarmGroup(Model model)
            : base(model, Parameters.SHF_Zone)
        {
            Name = "Shellfish Farm Group";
            Desc = "Shellfish Farm Group";
            Abbr = "Zone";
            m_units = new Units[] { new UnitDimensionless(), new UnitDimensionless() };
            m_NC = 1;  
            m_NK = 1;
            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DH | VIEW_3D;
        }


        /// <summary>
        /// Get t0 initial condition from shellfish input file
        /// #: NC*(1) 3D shellfish variables for both full and surface
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            if (timeIdx > 0) return base.GetValues(time, timeIdx, cellIdx);

            ShellfishModule SHF = m_model.SFLModule;
            int nC = cellIdx != null ? cellIdx.Length : m_model.Grid.LC;
            float[][][] value = new float[m_NC][][];
            for (int c = 0; c < m_NC; c++)
            {
                value[c] = new float[nC][];

                for (int L = 0; L < nC; L++)
                {
                    // Get the cell index from the result
                    int I = cellIdx != null ? cellIdx[L] : L;

                    // Get the shellfish cell index

                    value[c][L] = new float[m_NK];
                    // NaN stays in place for cells with no shellfish cell (CellMap below zero).
                    value[c][L][0] = float.NaN;

                    int shfID = SHF.CellMap[I];

                    // Copy the shellfish cells
                   if (shfID >= 0)
                   {
                      // The zone number of the mapped shellfish cell is stored as a float.
                      value[c][L][0] = SHF.Cells[shfID].zone;
                   }
                }
            }

            return value;
        }
    }

    public class ShellfishCellDryMeatWeight : Shellfish
    {
        /// <summary>
        /// Single-layer value per class; at time zero it is computed from each cell's initial
        /// individuals.
        /// </summary>
        public ShellfishCellDryMeatWeight(Model model)
            : base(model, Parameters.SHF_WQAQ)
        {
            Name = "Dry Meat Weight per Grid Cell";
            Desc = "Dry Meat Weight per Grid Cell";
            Abbr = "WQAQ";
            m_units = new Units[] { new UnitWeightGramCarbon(), new UnitWeightGramCarbon() };
            m_NK = 1;
            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DH | VIEW_3D;
        }

        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            if (timeIdx > 0) return base.GetValues(time, timeIdx, cellIdx);


            ShellfishModule SHF = m_model.SFLModule;
            int nC = cellIdx != null ? cellIdx.Length : m_model.Grid.LC;
            float[][][] value = new float[m_NC][][];
            for (int c = 0; c < m_NC; c++)
            {
                value[c] = new float[nC][];

                for (int L = 0; L < nC; L++)
                {
                    // Get the cell index from the result
                    int I = cellIdx != null ? cellIdx[L] : L;

                    // Get the shellfish cell index
                    int shfID = SHF.CellMap[I];
                    value[c][L] = new float[m_NK];
                    value[c][L][0] = float.NaN;

                    // Copy the shellfish cells
                    if (shfID >= 0)
                    {
                        // Initial individuals of class c times the class IcConstant, e.g. 500
                        // individuals with IcConstant 0.02 give 10.
                        float ic = SHF.Cells[shfID].initial_conditions.individuals[c];

                        // Convert individuals to cell carbon
                        value[c][L][0] = ic * SHF.Classes[c].InitialConditions.IcConstant;
                    }
                }
            }

            return value;
        }
    }

    public class ShellfishCellWeight : Shellfish
    {
        /// <summary>
        /// Per-layer output; after time zero it is read by the base, and at time zero it is NaN
        /// through the Shellfish override.
        /// </summary>
        public ShellfishCellWeight(Model model)
            : base(model, Parameters.SHF_CELL_C)
        {
            Name = "Carbon Weight per Grid Cell Layer";
            Desc = "Carbon Weight per Grid Cell Layer";
            Abbr = "CELL_C";
            m_units = new Units[] { new UnitWeightGramCarbon(), new UnitWeightGramCarbon() };
            m_NK = model.Grid.KC;
        }
    }

    public class ShellfishIndividualCarbonWeight : Shellfish
    {
        public ShellfishIndividualCarbonWeight(Model model)
            : base(model, Parameters.SHF_INDI_C)
        {
            Name = "Carbon Weight per Individual";
            Desc = "Carbon Weight per Individual";
            Abbr = "INDI_C";
            m_units = new Units[] { new UnitWeightGramCarbon(), new UnitWeightGramCarbon() };
            m_NK = model.Grid.KC;
        }
    }

    public class ShellfishIndividualDryWeight : Shellfish
    {
        public ShellfishIndividualDryWeight(Model model)
        : base(model, Parameters.SHF_DW)
        {
            Name = "Dry Weight per Individual";
            Desc = "Dry Weight per Individual";
            Abbr = "DW";
            m_units = new Units[] { new UnitWeightGramCarbon(), new UnitWeightGramCarbon() };
            m_NK = model.Grid.KC;
        }

        /// <summary>
        /// Handles every time index, zero included. It maps time to an output index with TimeIndex,
        /// reads SHF_INDI_C rather than its own id, and rescales the result.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            if (m_out == null) return null;

            timeIdx = m_out.TimeIndex(time, timeIdx);
            // A negative index from TimeIndex means there is no matching output record, and null
            // is returned.
            float[][][] data = timeIdx < 0 ? null : m_out.ReadData(Parameters.SHF_INDI_C, timeIdx, cellIdx);
            if (data == null) return null;

            ShellfishModule SHF = m_model.SFLModule;
            for (int g = 0; g < data.Length; g++)
            {
                // Dividing by dry_meat_carbon converts carbon weight to dry weight, e.g.
                // dry_meat_carbon 0.4 gives a factor of 2.5, so 1.2 becomes 3.0. The first
                // dimension indexes SHF.Classes.
                float carbonConversion = 1f / SHF.Classes[g].dry_meat_carbon;
                for (int l = 0; l < data[g].Length; l++)
                {
                    // Values are scaled in place in the array returned by ReadData.
                    for (int k = 0; k < data[g][l].Length; k++)
                        data[g][l][k] *= carbonConversion;
                }
            }

            return data;
        }
    }

    public class ShellfishLength : Shellfish
    {
        public ShellfishLength(Model model)
            : base(model, Parameters.SHF_LEN)
        {
            Name = "Shell Length";
            Desc = "Shell Length";
            Abbr = "SHLEN";
            // Shell length offers millimetres and inches, unlike the carbon outputs, which use one
            // unit for both entries.
            m_units = new Units[] { new UnitLengthMillimeter(), new UnitLengthInch() };
            m_NK = model.Grid.KC;
        }
    }

    public class ShellfishIndividuals : Shellfish
    {
        public ShellfishIndividuals(Model model)
            : base(model, Parameters.SHF_INDI)
        {
            Name = "Shellfish Individuals per Layer per Grid Cell";
            Desc = "Shellfish Individuals per Layer per Grid Cell";
            Abbr = "INDI";
            m_units = new Units[] { new UnitCountIndividuals(), new UnitCountIndividuals() };
            m_NK = model.Grid.KC;
        }
    }

    public class ShellfishCellIndividuals : Shellfish
    {
        /// <summary>
        /// Single-layer count per class; at time zero it is taken directly from the shellfish
        /// input.
        /// </summary>
        public ShellfishCellIndividuals(Model model)
            : base(model, Parameters.SHF_WQEA)
        {
            Name = "Shellfish Individuals per Grid Cell";
            Desc = "Shellfish Individuals per Grid Cell";
            Abbr = "WQEA";
            m_units = new Units[] { new UnitCountIndividuals(), new UnitCountIndividuals() };
            m_NK = 1;
            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DH | VIEW_3D;
        }

        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            float[][][] value = null;

            // Positive time indices read stored output; the time-zero branch below is also what
            // ShellfishStokingDensity receives at index zero.
            if (timeIdx > 0)
            {
                value = base.GetValues(time, timeIdx, cellIdx);
                return value;
            }


            ShellfishModule SHF = m_model.SFLModule;
            int nC = cellIdx != null ? cellIdx.Length : m_model.Grid.LC;
            value = new float[m_NC][][];
            for (int c = 0; c < m_NC; c++)
            {
                value[c] = new float[nC][];

                for (int L = 0; L < nC; L++)
                {
                    // Get the cell index from the result
                    int I = cellIdx != null ? cellIdx[L] : L;

                    // Get the shellfish cell index
                    int shfID = SHF.CellMap[I];
                    value[c][L] = new float[m_NK];
                    value[c][L][0] = float.NaN;

                    // Copy the shellfish cells
                    if (shfID >= 0)
                    {
                        Cell cell = m_model.Grid.Cells[I];
                        // The initial count for class c is stored without conversion; cells with
                        // no shellfish cell stay NaN.
                        float ic = SHF.Cells[shfID].initial_conditions.individuals[c];

                        value[c][L][0] = ic;
                    }
                }
            }

            return value;
        }
    }

    public class ShellfishDeathIndividuals : Shellfish
    {
        public ShellfishDeathIndividuals(Model model)
            : base(model, Parameters.SHF_INDI_D)
        {
            Name = "Number of Death Individuals";
            Desc = "Number of Death Individuals";
            Abbr = "INDI_D";
            m_units = new Units[] { new UnitCountIndividuals(), new UnitCountIndividuals() };
            m_NK = model.Grid.KC;
        }
    }

    public class ShellfishHarvestedIndividuals : Shellfish
    {
        public ShellfishHarvestedIndividuals(Model model)
            : base(model, Parameters.SHF_INDI_H)
        {
            Name = "Harvested Individuals";
            Desc = "Harvested Individuals";
            Abbr = "INDI_D";
            m_units = new Units[] { new UnitCountIndividuals(), new UnitCountIndividuals() };
            m_NK = model.Grid.KC;
        }
    }

    public class ShellfishHarvestedWeight : Shellfish
    {
        public ShellfishHarvestedWeight(Model model)
            : base(model, Parameters.SHF_HARV_C)
        {
            Name = "Harvested Weight";
            Desc = "Harvested Biomass";
            Abbr = "HARV_C";
            m_units = new Units[] { new UnitWeightGramCarbon(), new UnitWeightGramCarbon() };
            m_NK = model.Grid.KC;
        }
    }

    public class ShellfishNetProduction : Shellfish
    {
        public ShellfishNetProduction(Model model)
            : base(model, Parameters.SHF_NP)
        {
            Name = "Net Production";
            Desc = "Net Production";
            Abbr = "NP";
            m_units = new Units[] { new UnitWeightGramCarbon(), new UnitWeightGramCarbon() };
            m_NK = model.Grid.KC;
        }
    }

    public class ShellfishTissueProduction : Shellfish
    {
        public ShellfishTissueProduction(Model model)
            : base(model, Parameters.SHF_PR)
        {
            Name = "Tissue Production";
            Desc = "Reproductive Tissue Production";
            Abbr = "PR";
            m_units = new Units[] { new UnitWeightGramCarbon(), new UnitWeightGramCarbon() };
            m_NK = model.Grid.KC;
        }
    }

    /// <summary>
    /// Accumulated reproductive biomass per class and layer; values come only from stored output,
    /// so time zero shows NaN.
    /// </summary>
    public class ShellfishCumulativeReproductiveBiomass : Shellfish
    {
        public ShellfishCumulativeReproductiveBiomass(Model model)
            : base(model, Parameters.SHF_CRB)
        {
            Name = "Cumulative Reproductive Biomass";
            Desc = "Cumulative Reproductive Biomass";
            Abbr = "CRB";
            m_units = new Units[] { new UnitWeightGramCarbon(), new UnitWeightGramCarbon() };
            m_NK = model.Grid.KC;
        }
    }

    public class ShellfishSpawn : Shellfish
    {
        public ShellfishSpawn(Model model)
            : base(model, Parameters.SHF_SPAWN)
        {
            Name = "Shellfish Spawn";
            Desc = "Shellfish Spawn";
            Abbr = "SPAWN";
            m_units = new Units[] { new UnitWeightGramCarbon(), new UnitWeightGramCarbon() };
            m_NK = model.Grid.KC;
        }
    }

    public class ShellfishStokingDensity : Shellfish
    {
        /// <summary>
        /// Computed at every time index from the SHF_WQEA parameter instead of from its own output,
        /// so that parameter must be available from GetParameter.
        /// </summary>
        public ShellfishStokingDensity(Model model)
            : base(model, Parameters.SHF_DENS)
        {
            Name = "Stocking Density";
            Desc = "Stocking Density";
            Abbr = ""; // Stocking Density per Cubic Meter
            m_units = new Units[] { new UnitStockingDensityPerCubicMeter(), new UnitStockingDensityPerCubicMeter() };
            m_NK = 1;
            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
        }

        public override float[][][] GetValues(double time, int timeIdx, int[] cellIdx = null)
        {
            Parameter parWQEA = m_model.GetParameter(Parameters.SHF_WQEA);
            // The same cellIdx is passed, so wqea has the same class and cell order as the result
            // built below.
            float[][][] wqea = parWQEA.GetValues(time, timeIdx, cellIdx);
            ShellfishModule SHF = m_model.SFLModule;
            int nC = cellIdx != null ? cellIdx.Length : m_model.Grid.LC;
            float[][][] value = new float[m_NC][][];
            for (int c = 0; c < m_NC; c++)
            {
                value[c] = new float[nC][];

                for (int L = 0; L < nC; L++)
                {
                    // Get the cell index from the result
                    int I = cellIdx != null ? cellIdx[L] : L;

                    // Get the shellfish cell index
                    int shfID = SHF.CellMap[I];
                    value[c][L] = new float[m_NK];
                    value[c][L][0] = float.NaN;

                    // Copy the shellfish cells
                    if (shfID >= 0)
                    {
                        Cell cell = m_model.Grid.Cells[I];
                        // Individuals divided by DX*DY*Depth*density_ratio, e.g. 1000 individuals
                        // with DX = DY = 10, Depth = 2 and density_ratio 0.5 give 1000 / 100 = 10.
                        value[c][L][0] = wqea[c][L][0] / (cell.DX * cell.DY * cell.Depth * SHF.Classes[c].density_ratio);
                    }
                }
            }

            return value;
        }
    }

    public class ShellfishFiltrationRate : Shellfish
    {
        /// <summary>
        /// Rate and flux outputs from here on keep one layer per cell and rely on the base
        /// GetValues at every time index.
        /// </summary>
        public ShellfishFiltrationRate(Model model)
            : base(model, Parameters.SHF_FR)
        {
            Name = "Filtration Rate";
            Desc = "Filtration Rate";
            Abbr = "FR";
            m_units = new Units[] { new UnitFiltrationRate(), new UnitFiltrationRate() };
            m_NK = 1;
            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DH | VIEW_3D;
        }
    }

    public class ShellfishBasalMetabolicRate : Shellfish
    {
        public ShellfishBasalMetabolicRate(Model model)
            : base(model, Parameters.SHF_BMG)
        {
            Name = "Basal Metabolic Rate";
            Desc = "Basal Metabolic Rate";
            Abbr = "BMG";
            m_units = new Units[] { new UnitPerDay(), new UnitPerDay() };
            m_NK = 1;
            // Scientific notation with three decimals, so small rates are not shown as zero.
            m_format = "0.000e0";
            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DH | VIEW_3D;
        }
    }

    public class ShellfishRespiration : Shellfish
    {
        public ShellfishRespiration(Model model)
            : base(model, Parameters.SHF_RESPI)
        {
            Name = "Respiration";
            Desc = "Shellfish Respiration";
            Abbr = "RESPI";
            m_units = new Units[] { new UnitWeightGramCarbon(), new UnitWeightGramCarbon() };
            m_NK = 1;
            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DH | VIEW_3D;
        }
    }

    public class ShellfishIngestion : Shellfish
    {
        public ShellfishIngestion(Model model)
            : base(model, Parameters.SHF_GRAZI)
        {
            Name = "Ingestion";
            Desc = "Shellfish Ingestion";
            Abbr = "GRAZI";
            m_units = new Units[] { new UnitWeightGramCarbon(), new UnitWeightGramCarbon() };
            m_NK = 1;
            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DH | VIEW_3D;
        }
    }

    public class ShellfishDeath : Shellfish
    {
        public ShellfishDeath(Model model)
            : base(model, Parameters.SHF_DEATH)
        {
            Name = "Shellfish Death";
            Desc = "Shellfish Death";
            Abbr = "DEATH";
            m_units = new Units[] { new UnitWeightGramCarbon(), new UnitWeightGramCarbon() };
            m_NK = 1;
            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DH | VIEW_3D;
        }
    }

    public class ShellfishFeces : Shellfish
    {

        /// <summary>
        /// Like the other carbon flux outputs, only names, units, a single layer and the views
        /// differ from the base.
        /// </summary>
        public ShellfishFeces(Model model)
            : base(model, Parameters.SHF_FECAL)
        {
            Name = "Shellfish Feces";
            Desc = "Shellfish Feces";
            Abbr = "FECAL";
            m_units = new Units[] { new UnitWeightGramCarbon(), new UnitWeightGramCarbon() };
            m_NK = 1;
            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DH | VIEW_3D;
        }
    }

    public class ShellfishUrine : Shellfish
    {

        public ShellfishUrine(Model model)
            : base(model, Parameters.SHF_URINE)
        {
            Name = "Shellfish Urine";
            Desc = "Shellfish Urine";
            Abbr = "URINE";
            m_units = new Units[] { new UnitWeightGramCarbon(), new UnitWeightGramCarbon() };
            m_NK = 1;
            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DH | VIEW_3D;
        }
    }

    public class ShellfishRPOC : Shellfish
    {
        public ShellfishRPOC(Model model)
            : base(model, Parameters.SHF_RPOC)
        {
            Name = "Shellfish RPOC";
            Desc = "Shellfish RPOC";
            Abbr = "RPOC";
            m_units = new Units[] { new UnitWeightGramCarbon(), new UnitWeightGramCarbon() };
            m_NK = 1;
            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DH | VIEW_3D;
        }
    }

    public class ShellfishLPOC : Shellfish
    {

        public ShellfishLPOC(Model model)
            : base(model, Parameters.SHF_LPOC)
        {
            Name = "Shellfish LPOC";
            Desc = "Shellfish LPOC";
            Abbr = "LPOC";
            m_units = new Units[] { new UnitWeightGramCarbon(), new UnitWeightGramCarbon() };
            m_NK = 1;
            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DH | VIEW_3D;
        }
    }

    public class ShellfishDOC : Shellfish
    {
        /// <summary>
        /// Last of the single-layer carbon outputs; NaN at time zero and stored output afterwards.
        /// </summary>
        public ShellfishDOC(Model model)
            : base(model, Parameters.SHF_DOC)
        {
            Name = "Shellfish DOC";
            Desc = "Shellfish DOC";
            Abbr = "DOC";
            m_units = new Units[] { new UnitWeightGramCarbon(), new UnitWeightGramCarbon() };
            m_NK = 1;
            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DH | VIEW_3D;
        }
    }
}
