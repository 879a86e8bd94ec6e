/*
 * Defines display parameters for sediment diagenesis state variables and benthic fluxes. Each
 * class fixes its names, units, entry counts and an m_posIC slot in its constructor, and otherwise
 * relies on SedimentDiagenesis or Parameter. Per-layer classes are read directly. Combined classes
 * such as SD_SM_NH4 fetch their layer classes through m_model.GetParameter and merge them per cell
 * according to the request's legacy layer option: merge both, layer 1 only, or layer 2 only.
 * SD_Zone bypasses stored output and reads or overwrites zone numbers in the WQ module's WQSedZn
 * array. SedimentFlux takes fluxes from the SD submodule at benthic output times, scales WQSODT by
 * a temperature factor, and builds time series by calling its own per-time aggregation once per
 * step.
 */
using System;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;
using Newtonsoft.Json;
// ReSharper disable LocalVariableHidesMember

namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// Combined NH₄-N view over SD_SM1NH4 and SD_SM2NH4; it stores nothing of its own and builds
    /// each per-cell value from those two layer parameters.
    /// </summary>
    public class SD_SM_NH4 : SedimentDiagenesis
    {
        public SD_SM_NH4(Model model) : base(model, Parameters.SD_SM_NH4)
        {
            Name = "NH₄-N";
            Desc = "NH₄-N Concentration";
            Abbr = "SMNH4";
            m_posIC = 18;
            m_NC = 1;
            // m_NK is 2 here, against 1 in the single-layer classes, matching the two layers
            // merged below.
            m_NK = 2;
        }
        // ReSharper disable once RedundantOverriddenMember
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            int legacyLayerOption;
            // With no cellIdx, every one of the grid's LC cells is returned in order; otherwise
            // output position i holds cell cellIdx[i], so the result has cellIdx.Length entries.
            int nOutputCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            // One row of nOutputCells values; a legacy option other than 0, 1 or 2 matches no
            // branch, and this row is returned as allocated.
            float[][] results = ArrayResize.New<float>(1, nOutputCells);
            // The assignment inside the call reads the legacy option once, both to set the layer
            // label and to choose the branch below.
            GetLayerName(lyrOpts.ClassOption, legacyLayerOption = lyrOpts.LegacyLayerOption());

            if (legacyLayerOption == 0)
            {
                // The casts require the model to hold the layer classes under these IDs; a
                // different type stored there makes the cast throw InvalidCastException.
                SD_SM1NH4 parSMNH41 = (SD_SM1NH4)m_model.GetParameter(Parameters.SD_SM1NH4);
                SD_SM2NH4 parSMNH42 = (SD_SM2NH4)m_model.GetParameter(Parameters.SD_SM2NH4);

                float[][][] layer1 = parSMNH41.GetValues(time, timeIdx, cellIdx);
                float[][][] layer2 = parSMNH42.GetValues(time, timeIdx, cellIdx);
                // If either layer has no data at this time, the whole request yields null rather
                // than a half-built average.
                if (layer1 == null || layer2 == null) return null;

                // Each value is the plain mean of the first entry of both layers at output
                // position i, e.g. 0.8 in layer 1 and 1.2 in layer 2 give 1.0.
                for (int i = 0; i < nOutputCells; i++)
                    results[0][i] = (layer1[0][i][0] + layer2[0][i][0]) / 2;
            }
            else if (legacyLayerOption == 1)
            {
                // Option 1 copies layer 1 unchanged.
                SD_SM1NH4 parSMNH4 = (SD_SM1NH4)m_model.GetParameter(Parameters.SD_SM1NH4);
                float[][][] values = parSMNH4.GetValues(time, timeIdx, cellIdx);
                if (values == null) return null;

                for (int i = 0; i < nOutputCells; i++)
                    results[0][i] = values[0][i][0];
            }
            else if (legacyLayerOption == 2)
            {
                // Option 2 copies layer 2 unchanged.
                SD_SM2NH4 parSMNH4 = (SD_SM2NH4)m_model.GetParameter(Parameters.SD_SM2NH4);
                float[][][] values = parSMNH4.GetValues(time, timeIdx, cellIdx);
                if (values == null) return null;

                for (int i = 0; i < nOutputCells; i++)
                    results[0][i] = values[0][i][0];
            }

            return results;
        }
    }

    /// <summary>
    /// Single-layer NO₃-N parameter for layer 1, shown on its own and also read by SD_SM_NO3 for
    /// its merged views.
    /// </summary>
    public class SD_SM1NO3 : SedimentDiagenesis
    {
        public SD_SM1NO3(Model model) : base(model, Parameters.SD_SM1NO3)
        {
            Name = "NO₃-N";
            Desc = "NO₃-N Concentration in Layer 1";
            Abbr = "SMNO3";
            m_posIC = 20;
            m_NC = 1;
            m_NK = 1;
        }
    }

    /// <summary>
    /// Layer-2 partner of SD_SM1NO3; its m_posIC is one above layer 1's, while Abbr is the same for
    /// both.
    /// </summary>
    public class SD_SM2NO3 : SedimentDiagenesis
    {
        public SD_SM2NO3(Model model) : base(model, Parameters.SD_SM2NO3)
        {
            Name = "NO₃-N";
            Desc = "NO₃-N Concentration in Layer 2";
            Abbr = "SMNO3";
            m_posIC = 21;
            m_NC = 1;
            m_NK = 1;
        }
    }
    
    /// <summary>
    /// Combined NO₃-N view, built the same way as SD_SM_NH4 but from SD_SM1NO3 and SD_SM2NO3.
    /// </summary>
    public class SD_SM_NO3 : SedimentDiagenesis
    {
        public SD_SM_NO3(Model model) : base(model, Parameters.SD_SM_NO3)
        {
            Name = "NO₃-N";
            Desc = "NO₃-N Concentration in Layer 2";
            Abbr = "SMNO3";
            // Uses the same m_posIC as SD_SM1NO3 (20); the layer-2 class uses 21.
            m_posIC = 20;
            m_NC = 1;
            m_NK = 2;
        }
        // ReSharper disable once RedundantOverriddenMember
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            int legacyLayerOption;
            int nOutputCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][] results = ArrayResize.New<float>(1, nOutputCells);
            // The legacy option drives both the label and the branch, as in the NH₄ class.
            GetLayerName(lyrOpts.ClassOption, legacyLayerOption = lyrOpts.LegacyLayerOption());

            if (legacyLayerOption == 0)
            {
                SD_SM1NO3 parSMNO31 = (SD_SM1NO3)m_model.GetParameter(Parameters.SD_SM1NO3);
                SD_SM2NO3 parSMNO32 = (SD_SM2NO3)m_model.GetParameter(Parameters.SD_SM2NO3);

                float[][][] layer1 = parSMNO31.GetValues(time, timeIdx, cellIdx);
                float[][][] layer2 = parSMNO32.GetValues(time, timeIdx, cellIdx);
                // A missing layer on either side returns null for the whole request.
                if (layer1 == null || layer2 == null) return null;

                // Mean of both layers per cell, e.g. 3.0 and 5.0 give 4.0.
                for (int i = 0; i < nOutputCells; i++)
                    results[0][i] = (layer1[0][i][0] + layer2[0][i][0]) / 2;
            }
            else if (legacyLayerOption == 1)
            {
                // Options 1 and 2 pass a single layer through without change.
                SD_SM1NO3 parSMNO3 = (SD_SM1NO3)m_model.GetParameter(Parameters.SD_SM1NO3);
                float[][][] values = parSMNO3.GetValues(time, timeIdx, cellIdx);
                if (values == null) return null;

                for (int i = 0; i < nOutputCells; i++)
                    results[0][i] = values[0][i][0];
            }
            else if (legacyLayerOption == 2)
            {
                SD_SM2NO3 parSMNO3 = (SD_SM2NO3)m_model.GetParameter(Parameters.SD_SM2NO3);
                float[][][] values = parSMNO3.GetValues(time, timeIdx, cellIdx);
                if (values == null) return null;

                for (int i = 0; i < nOutputCells; i++)
                    results[0][i] = values[0][i][0];
            }

            return results;
        }
    }

    /// <summary>
    /// Layer-1 PO₄-P parameter, read directly and merged by SD_SM_PO4.
    /// </summary>
    public class SD_SM1PO4 : SedimentDiagenesis
    {
        public SD_SM1PO4(Model model) : base(model, Parameters.SD_SM1PO4)
        {
            Name = "PO₄-P";
            Desc = "PO₄-P Concentration in Layer 1";
            Abbr = "SMPO4";
            m_posIC = 22;
            m_NC = 1;
            m_NK = 1;
            
        }
    }
    /// <summary>
    /// Layer-2 PO₄-P parameter, one m_posIC above its layer-1 partner.
    /// </summary>
    public class SD_SM2PO4 : SedimentDiagenesis
    {
        public SD_SM2PO4(Model model) : base(model, Parameters.SD_SM2PO4)
        {
            Name = "PO₄-P";
            Desc = "PO₄-P Concentration in Layer 2";
            Abbr = "SMPO4";
            m_posIC = 23;
            m_NC = 1;
            m_NK = 1;
        }
    }
    
    /// <summary>
    /// Combined PO₄-P view over SD_SM1PO4 and SD_SM2PO4, following the NH₄ pattern.
    /// </summary>
    public class SD_SM_PO4 : SedimentDiagenesis
    {
        public SD_SM_PO4(Model model) : base(model, Parameters.SD_SM_PO4)
        {
            Name = "PO₄-P";
            Desc = "PO₄-P Concentration";
            Abbr = "SMPO4";
            // Shares m_posIC 22 with SD_SM1PO4.
            m_posIC = 22;
            m_NC = 1;
            m_NK = 2;
        }
        // ReSharper disable once RedundantOverriddenMember
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            int legacyLayerOption;
            int nOutputCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][] results = ArrayResize.New<float>(1, nOutputCells);
            GetLayerName(lyrOpts.ClassOption, legacyLayerOption = lyrOpts.LegacyLayerOption());

            if (legacyLayerOption == 0)
            {
                SD_SM1PO4 parSMPO41 = (SD_SM1PO4)m_model.GetParameter(Parameters.SD_SM1PO4);
                SD_SM2PO4 parSMPO42 = (SD_SM2PO4)m_model.GetParameter(Parameters.SD_SM2PO4);

                float[][][] layer1 = parSMPO41.GetValues(time, timeIdx, cellIdx);
                float[][][] layer2 = parSMPO42.GetValues(time, timeIdx, cellIdx);
                // Either layer returning null makes the whole result null.
                if (layer1 == null || layer2 == null) return null;

                // Averages the first entry of both layers, e.g. 0.02 and 0.04 give 0.03.
                for (int i = 0; i < nOutputCells; i++)
                    results[0][i] = (layer1[0][i][0] + layer2[0][i][0]) / 2;
            }
            else if (legacyLayerOption == 1)
            {
                SD_SM1PO4 parSMPO4 = (SD_SM1PO4)m_model.GetParameter(Parameters.SD_SM1PO4);
                float[][][] values = parSMPO4.GetValues(time, timeIdx, cellIdx);
                if (values == null) return null;

                for (int i = 0; i < nOutputCells; i++)
                    results[0][i] = values[0][i][0];
            }
            else if (legacyLayerOption == 2)
            {
                SD_SM2PO4 parSMPO4 = (SD_SM2PO4)m_model.GetParameter(Parameters.SD_SM2PO4);
                float[][][] values = parSMPO4.GetValues(time, timeIdx, cellIdx);
                if (values == null) return null;

                for (int i = 0; i < nOutputCells; i++)
                    results[0][i] = values[0][i][0];
            }

            return results;
        }
    }

    /// <summary>
    /// Layer-1 sulfide parameter; unlike NO₃ and PO₄, each H₂S layer carries its own Abbr.
    /// </summary>
    public class SD_SM1H2S : SedimentDiagenesis
    {
        public SD_SM1H2S(Model model) : base(model, Parameters.SD_SM1H2S)
        {
            Name = "H₂S";
            Desc = "Sulfide (H₂S) Concentration in Layer 1";
            Abbr = "SM1H2S";
            m_posIC = 24;
            m_NC = 1;
            m_NK = 1;
        }
    }
    
    /// <summary>
    /// Layer-2 sulfide parameter, m_posIC one above layer 1.
    /// </summary>
    public class SD_SM2H2S : SedimentDiagenesis
    {
        public SD_SM2H2S(Model model) : base(model, Parameters.SD_SM2H2S)
        {
            Name = "H₂S";
            Desc = "Sulfide (H₂S) Concentration in Layer 2";
            Abbr = "SM2H2S";
            m_posIC = 25;
            m_NC = 1;
            m_NK = 1;
        }
    }
    /// <summary>
    /// Combined H₂S view over SD_SM1H2S and SD_SM2H2S, with the same three legacy options as the
    /// other combined classes.
    /// </summary>
    public class SD_SM_H2S : SedimentDiagenesis
    {
        public SD_SM_H2S(Model model) : base(model, Parameters.SD_SM_H2S)
        {
            Name = "H₂S";
            Desc = "Sulfide (H₂S) Concentration";
            Abbr = "SMH2S";
            m_posIC = 24;
            m_NC = 1;
            // Two entries here, against one in each layer class.
            m_NK = 2;
        }
        // ReSharper disable once RedundantOverriddenMember
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            int legacyLayerOption;
            int nOutputCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][] results = ArrayResize.New<float>(1, nOutputCells);
            GetLayerName(lyrOpts.ClassOption, legacyLayerOption = lyrOpts.LegacyLayerOption());

            if (legacyLayerOption == 0)
            {
                SD_SM1H2S parSMH2S1 = (SD_SM1H2S)m_model.GetParameter(Parameters.SD_SM1H2S);
                SD_SM2H2S parSMH2S2 = (SD_SM2H2S)m_model.GetParameter(Parameters.SD_SM2H2S);

                float[][][] layer1 = parSMH2S1.GetValues(time, timeIdx, cellIdx);
                float[][][] layer2 = parSMH2S2.GetValues(time, timeIdx, cellIdx);
                // Null from either layer aborts the merge.
                if (layer1 == null || layer2 == null) return null;

                // Per-cell mean of the two layers.
                for (int i = 0; i < nOutputCells; i++)
                    results[0][i] = (layer1[0][i][0] + layer2[0][i][0]) / 2;
            }
            else if (legacyLayerOption == 1)
            {
                SD_SM1H2S parSMH2S = (SD_SM1H2S)m_model.GetParameter(Parameters.SD_SM1H2S);
                float[][][] values = parSMH2S.GetValues(time, timeIdx, cellIdx);
                if (values == null) return null;

                for (int i = 0; i < nOutputCells; i++)
                    results[0][i] = values[0][i][0];
            }
            else if (legacyLayerOption == 2)
            {
                SD_SM2H2S parSMH2S = (SD_SM2H2S)m_model.GetParameter(Parameters.SD_SM2H2S);
                float[][][] values = parSMH2S.GetValues(time, timeIdx, cellIdx);
                if (values == null) return null;

                for (int i = 0; i < nOutputCells; i++)
                    results[0][i] = values[0][i][0];
            }

            return results;
        }
    }

    /// <summary>
    /// Layer-1 dissolved silica, read directly or through option 1 of SD_SM_SI.
    /// </summary>
    public class SD_SM1SI : SedimentDiagenesis
    {
        public SD_SM1SI(Model model) : base(model, Parameters.SD_SM1SI)
        {
            Name = "Dissolved Silica";
            Desc = "Available Dissolved Silica in Layer 1";
            Abbr = "SM1SI";
            m_posIC = 26;
            m_NC = 1;
            m_NK = 1;
        }
    }
    
    /// <summary>
    /// Layer-2 dissolved silica, read through option 2 of SD_SM_SI.
    /// </summary>
    public class SD_SM2SI : SedimentDiagenesis
    {
        public SD_SM2SI(Model model) : base(model, Parameters.SD_SM2SI)
        {
            Name = "Dissolved Silica";
            Desc = "Available Dissolved Silica in Layer 2";
            Abbr = "SM2SI";
            m_posIC = 27;
            m_NC = 1;
            m_NK = 1;
        }
    }
    /// <summary>
    /// Particulate biogenic silica, stored at m_posIC 28, after the two dissolved layers; SD_SM_SI
    /// shows it for option 0.
    /// </summary>
    public class SD_SMPSI : SedimentDiagenesis
    {
        public SD_SMPSI(Model model) : base(model, Parameters.SD_SMPSI)
        {
            Name = "Particulate Silica";
            Desc = "Biogenic Particulate Silica";
            Abbr = "SMPSI";
            m_posIC = 28;
            m_NC = 1;
            m_NK = 1;
        }
    }
    
    /// <summary>
    /// Silica view whose option 0 does not average the layers but shows SD_SMPSI particulate
    /// silica; options 1 and 2 show the dissolved layers.
    /// </summary>
    public class SD_SM_SI : SedimentDiagenesis
    {
        public SD_SM_SI(Model model) : base(model, Parameters.SD_SM_SI)
        {
            Name = "Dissolved Silica";
            Desc = "Available Dissolved Silica";
            Abbr = "SMSI";
            m_posIC = 26;
            m_NC = 1;
            // Three entries, one for each source this class can switch between.
            m_NK = 3;
        }
        // ReSharper disable once RedundantOverriddenMember
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            int legacyLayerOption;
            int nOutputCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            
            // Set by whichever branch runs, so the single copy loop below serves all three
            // options.
            float[][][] values = null;
            float[][] results = ArrayResize.New<float>(1, nOutputCells);
            GetLayerName(lyrOpts.ClassOption, legacyLayerOption = lyrOpts.LegacyLayerOption());
            
            if (legacyLayerOption == 0)
            {
                // Option 0 reads particulate silica instead of merging the dissolved layers.
                SD_SMPSI parSMSI = (SD_SMPSI)m_model.GetParameter(Parameters.SD_SMPSI);
                values = parSMSI.GetValues(time, timeIdx, cellIdx);
                if (values == null) return null;
            }
            else if (legacyLayerOption == 1)
            {
                SD_SM1SI parSMSI = (SD_SM1SI)m_model.GetParameter(Parameters.SD_SM1SI);
                values = parSMSI.GetValues(time, timeIdx, cellIdx);
                if (values == null) return null;
            }
            else if (legacyLayerOption == 2)
            {
                SD_SM2SI parSMSI = (SD_SM2SI)m_model.GetParameter(Parameters.SD_SM2SI);
                values = parSMSI.GetValues(time, timeIdx, cellIdx);
                if (values == null) return null;
            }
            
            // Copies the first entry of the chosen source for each output cell.
            for (int i = 0; i < nOutputCells; i++)
                results[0][i] = values[0][i][0];
            return results;
        }
        // ReSharper disable once RedundantOverriddenMember
        public void GetLayerName(int clsOpt, int lyrOpt)
        {
            // Options outside 0–2 leave m_layername as it was.
            if (lyrOpt == 0) m_layername = $"{Name} (P Bio Si)";
            else if (lyrOpt == 1) m_layername = $"{Name} (Layer: 1)";
            else if (lyrOpt == 2) m_layername = $"{Name} (Layer: 2)";
        }
    }

    /// <summary>
    /// Accumulated benthic stress, read directly with one entry.
    /// </summary>
    public class SD_SMBST : SedimentDiagenesis
    {
        public SD_SMBST(Model model) : base(model, Parameters.SD_SMBST)
        {
            Name = "Accumulated Benthic Stress";
            Desc = "Accumulated Benthic Stress";
            Abbr = "SMBST";
            m_posIC = 29;
            // Both unit entries are days.
            m_units = new Units[2] {new UnitTimeDay(), new UnitTimeDay()};
            m_NC = 1;
            m_NK = 1;
        }
    }
    
    public class SD_SMT : SedimentDiagenesis
    {
        public SD_SMT(Model model) : base(model, Parameters.SD_SMT)
        {
            Name = "Sediment Temperature";
            Desc = "Sediment Temperature";
            Abbr = "SMT";
            m_posIC = 30;
            // Unlike most classes here, the two unit entries differ: Celsius and Fahrenheit.
            m_units = new Units[] {new UnitTemperatureCelsius(), new UnitTemperatureFahrenheit()};
            m_NC = 1;
            m_NK = 1;
        }
    }

    /// <summary>
    /// Total sediment oxygen demand view built from SD_SMCSOD and SD_SMNSOD, where option 0
    /// combines the two parts and options 1 and 2 show one part each.
    /// </summary>
    public class SD_SM_SOD : SedimentDiagenesis
    {
        public SD_SM_SOD(Model model) : base(model, Parameters.SD_SM_SOD)
        {
            Name = "O₂";
            Desc = "O₂";
            Abbr = "SMSOD";
            // Shares m_posIC 31 with SD_SMCSOD.
            m_posIC = 31;
            m_units = new Units[] {new UnitFluxGramPerSqMeterPerDay(), new UnitFluxGramPerSqMeterPerDay()};
            m_NC = 1;
            m_NK = 2;
        }
        // ReSharper disable once RedundantOverriddenMember
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            int legacyLayerOption;
            int nOutputCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][] results = ArrayResize.New<float>(1, nOutputCells);
            GetLayerName(lyrOpts.ClassOption, legacyLayerOption = lyrOpts.LegacyLayerOption());

            if (legacyLayerOption == 0)
            {
                SD_SMCSOD parSMSOD1 = (SD_SMCSOD)m_model.GetParameter(Parameters.SD_SMCSOD);
                SD_SMNSOD parSMSOD2 = (SD_SMNSOD)m_model.GetParameter(Parameters.SD_SMNSOD);

                float[][][] carbonaceous = parSMSOD1.GetValues(time, timeIdx, cellIdx);
                float[][][] nitrogenous = parSMSOD2.GetValues(time, timeIdx, cellIdx);
                // Null from either part returns null for the request.
                if (carbonaceous == null || nitrogenous == null) return null;

                // Option 0 sums the two parts rather than averaging them, e.g. 1.2 carbonaceous
                // plus 0.3 nitrogenous gives 1.5.
                for (int i = 0; i < nOutputCells; i++)
                    results[0][i] = (carbonaceous[0][i][0] + nitrogenous[0][i][0]);
            }
            else if (legacyLayerOption == 1)
            {
                // Option 1 is the carbonaceous part alone.
                SD_SMCSOD parSMSOD = (SD_SMCSOD)m_model.GetParameter(Parameters.SD_SMCSOD);
                float[][][] values = parSMSOD.GetValues(time, timeIdx, cellIdx);
                if (values == null) return null;
                
                for (int i = 0; i < nOutputCells; i++)
                    results[0][i] = values[0][i][0];
            }
            else if (legacyLayerOption == 2)
            {
                // Option 2 is the nitrogenous part alone.
                SD_SMNSOD parSMSOD = (SD_SMNSOD)m_model.GetParameter(Parameters.SD_SMNSOD);
                float[][][] values = parSMSOD.GetValues(time, timeIdx, cellIdx);
                if (values == null) return null;
                
                for (int i = 0; i < nOutputCells; i++)
                    results[0][i] = values[0][i][0];
            }
            
            return results;
        }
        // ReSharper disable once RedundantOverriddenMember
        public void GetLayerName(int clsOpt, int lyrOpt)
        {
            if (lyrOpt == 0) m_layername = $"{Name} (Layer: Total)";
            else if (lyrOpt == 1) m_layername = $"{Name} (C Only)";
            else if (lyrOpt == 2) m_layername = $"{Name} (N Only)";
        }
    }

    
    /// <summary>
    /// Carbonaceous oxygen demand part, also read as option 1 of SD_SM_SOD.
    /// </summary>
    public class SD_SMCSOD : SedimentDiagenesis
    {
        public SD_SMCSOD(Model model) : base(model, Parameters.SD_SMCSOD)
        {
            Name = "Carbonaceous Oxygen";
            Desc = "Carbonaceous Oxygen";
            Abbr = "SMCSOD";
            m_posIC = 31;
            m_units = new Units[] {new UnitFluxGramPerSqMeterPerDay(), new UnitFluxGramPerSqMeterPerDay()};
            m_NC = 1;
            m_NK = 1;
        }
    }
    
    /// <summary>
    /// Nitrogenous oxygen demand part, one m_posIC above the carbonaceous part; read as option 2 of
    /// SD_SM_SOD.
    /// </summary>
    public class SD_SMNSOD : SedimentDiagenesis
    {
        public SD_SMNSOD(Model model) : base(model, Parameters.SD_SMNSOD)
        {
            Name = "Nitrogenous Oxygen";
            Desc = "Nitrogenous Oxygen";
            Abbr = "SMNSOD";
            m_posIC = 32;
            m_units = new Units[] {new UnitFluxGramPerSqMeterPerDay(), new UnitFluxGramPerSqMeterPerDay()};
            m_NC = 1;
            m_NK = 1;
        }
    }

    /// <summary>
    /// Ammonium flux read straight from its own stored values; the two-argument constructor lets
    /// other parameter IDs reuse the same settings.
    /// </summary>
    public class SD_WQBFNH4 : SedimentDiagenesis
    {
        public SD_WQBFNH4(Model model, Parameters parId) : base(model, parId)
        {
            Name = "Ammonium Flux";
            Desc = "Ammonium Flux";
            Abbr = "WQBFNH4";
            m_posIC = 33;
            m_units = new Units[] {new UnitFluxGramPerSqMeterPerDay(), new UnitFluxGramPerSqMeterPerDay()};
            m_NC = 1;
            m_NK = 1;
        }

        /// <summary>
        /// Default construction uses the SD_WQBFNH4 ID.
        /// </summary>
        public SD_WQBFNH4(Model model): this(model, Parameters.SD_WQBFNH4)  {    }
        // ReSharper disable once RedundantOverriddenMember
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            int nOutputCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            // Reads this parameter's own values; null means no data at this time and is returned
            // before any array is allocated.
            float[][][] values = GetValues(time, timeIdx, cellIdx);
            if (values == null) return null;
            float[][] results = ArrayResize.New<float>(1, nOutputCells);
            for (int i = 0; i < nOutputCells; i++)
                results[0][i] = values[0][i][0];
            // Layer options are ignored, so the label is always the plain Name.
            m_layername = Name;
            return results;
        }
    }

    /// <summary>
    /// Nitrate flux, one entry, read through the base class; the following flux classes up to
    /// SD_WQBFSAD follow the same pattern with m_posIC 35 to 38.
    /// </summary>
    public class SD_WQBFNO3 : SedimentDiagenesis
    {
        public SD_WQBFNO3(Model model) : base(model, Parameters.SD_WQBFNO3)
        {
            Name = "Nitrate Flux";
            Desc = "Nitrate Flux";
            Abbr = "WQBFNO";
            m_posIC = 34;
            m_units = new Units[] {new UnitFluxGramPerSqMeterPerDay(), new UnitFluxGramPerSqMeterPerDay()};
            m_NC = 1;
            m_NK = 1;
        }
    }

    /// <summary>
    /// Oxygen sediment flux.
    /// </summary>
    public class SD_WQBFO2 : SedimentDiagenesis
    {
        public SD_WQBFO2(Model model) : base(model, Parameters.SD_WQBFO2)
        {
            Name = "O₂ Sediment Flux";
            Desc = "O₂ Sediment Flux";
            Abbr = "O₂ Sediment Flux";
            m_posIC = 35;
            m_units = new Units[] {new UnitFluxGramPerSqMeterPerDay(), new UnitFluxGramPerSqMeterPerDay()};
            m_NC = 1;
            m_NK = 1;
        }
    }

    /// <summary>
    /// COD flux.
    /// </summary>
    public class SD_WQBFCOD : SedimentDiagenesis
    {
        public SD_WQBFCOD(Model model) : base(model, Parameters.SD_WQBFCOD)
        {
            Name = "COD Flux";
            Desc = "COD Flux";
            Abbr = "WQBFCOD";
            m_posIC = 36;
            m_units = new Units[] {new UnitFluxGramPerSqMeterPerDay(), new UnitFluxGramPerSqMeterPerDay()};
            m_NC = 1;
            m_NK = 1;
        }
    }

    /// <summary>
    /// Dissolved PO₄ flux.
    /// </summary>
    public class SD_WQBFPO4D : SedimentDiagenesis
    {
        public SD_WQBFPO4D(Model model) : base(model, Parameters.SD_WQBFPO4D)
        {
            Name = "PO₄ Flux";
            Desc = "PO₄ Flux";
            Abbr = "WQBFPO4D";
            m_posIC = 37;
            m_units = new Units[] {new UnitFluxGramPerSqMeterPerDay(), new UnitFluxGramPerSqMeterPerDay()};
            m_NC = 1;
            m_NK = 1;
        }
    }

    /// <summary>
    /// Silica flux.
    /// </summary>
    public class SD_WQBFSAD : SedimentDiagenesis
    {
        public SD_WQBFSAD(Model model) : base(model, Parameters.SD_WQBFSAD)
        {
            Name = "Silica Flux";
            Desc = "Silica Flux";
            Abbr = "WQBFSAD";
            m_posIC = 38;
            m_units = new Units[] {new UnitFluxGramPerSqMeterPerDay(),new UnitFluxGramPerSqMeterPerDay()};
            m_NC = 1;
            m_NK = 1;
        }
    }
    
    /// <summary>
    /// Sediment diagenesis zone per cell, taken from the WQ module's live zone array rather than
    /// from output.
    /// </summary>
    public class SD_Zone : SedimentDiagenesis
    {
        public SD_Zone(Model model) : base(model, Parameters.SD_Zone)
        {
            Name = "Sediment Diagenesis Zone";
            Desc = "Sediment Diagenesis Zone";
            Abbr = "SDZone";
            // No m_posIC is set here; values come from WQSedZn instead.
            m_NC = 1;
            m_NK = 1;
            m_units = new Units[] { new UnitDimensionless() };
        }
        // ReSharper disable once RedundantOverriddenMember
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            // Output position i maps to cell i, or to cellIdx[i] when a subset is requested.
            int nOutputCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][] values = ArrayResize.New<float>(1, nOutputCells);

            // Zone numbers come straight from WQSedZn for the requested cell of output position i.
            // Time and layer options play no part.
            for (int i = 0; i < nOutputCells; i++)
                values[0][i] = m_model.WQModule.SubModules.SD.WQSedZn[cellIdx == null ? i : cellIdx[i]];
            return values;
        }
        
        // ReSharper disable once RedundantOverriddenMember
        public override void UpdateCellIC(float value, int clsOpt, int cellIdx, int lyrOpt)
        {
            // Cell indices outside 0..LC−1 are ignored, so a bad index changes nothing.
            if ((cellIdx < 0) || (cellIdx >= m_model.Grid.LC)) return;
            // The cast truncates toward zero, e.g. 2.7 stores zone 2; clsOpt and lyrOpt play no
            // part.
            m_model.WQModule.SubModules.SD.WQSedZn[cellIdx] = (int)value;
        }
    }

    /// <summary>
    /// Benthic flux parameter in the FluxCalcs group, whose values come from the SD submodule's
    /// GetFlux at benthic output times instead of from stored layer data.
    /// </summary>
    public class SedimentFlux : Parameter
    {
        public SedimentFlux(Model model, Parameters parId) : base(model, parId)
        {
            Group = Group.FluxCalcs;
            m_NC = 1;
            m_NK = 1;
            // m_out starts null; GetTimeSeriesValues opens and closes it only once something has
            // assigned it.
            m_out = null;
            m_units = new Units[2] {new UnitFluxGramPerSqMeterPerDay(), new UnitFluxGramPerSqMeterPerDay()};
            m_3D = View3DType.BottomGradient;
            // Offered in time-series, profile, vertical, horizontal and 3D views, drawn in 3D as a
            // bottom gradient.
            ViewOpt = VIEW_TS | VIEW_LP | VIEW_2DV | VIEW_2DH | VIEW_3D;
        }

        /// <summary>
        /// Builds an instance under Parameters.Null that is inactive and offered in no views.
        /// </summary>
        public SedimentFlux(Model model): this(model, Parameters.Null)
        {
            Active = false;
            ViewOpt = 0;
        }
        
        // ReSharper disable once NotAccessedVariable
        // ReSharper disable once RedundantOverriddenMember
        public override float[][] GetVerticallyAggregatedValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellIdx = null)
        {
            int nOutputCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[][] results = ArrayResize.New<float>(1, nOutputCells);
            try
            {
                // Time 0 is used when timeIdx falls outside the benthic times, so GetFlux still
                // runs.
                double cTime = 0;
                if (MathHelpers.IsBetween(timeIdx, 0, m_model.WQModule.SubModules.SD.nBenTimes))
                    cTime = m_model.WQModule.SubModules.SD.BenTimes[timeIdx];

                // GetFlux's array replaces row 0 outright, so the row allocated above is dropped
                // and the length is whatever GetFlux returns.
                results[0] = m_model.WQModule.SubModules.SD.GetFlux(ID, cTime, cellIdx);
                // Only WQSODT gets the temperature correction; other flux IDs are returned as
                // GetFlux gives them.
                if (this.ID == Parameters.WQSODT)
                {
                    float[][][] values = null;
                    // With temperature off, the flux stays uncorrected.
                    if (m_model.IsTemperatureOn)
                    {
                        Temperature parTmp = (Temperature)m_model.GetParameter(Parameters.Temperature);
                        parTmp = (Temperature)m_model.GetParameter(Parameters.Temperature);
                        // Looked up at the benthic time cTime: a series passes -1 as time,
                        // and timeIdx counts benthic times, not temperature output steps.
                        values = parTmp.GetValues(cTime, timeIdx, cellIdx);
                        // No temperature data at this time leaves the flux unscaled.
                        if (values != null)
                        {
                            for (int i = 0; i < nOutputCells; i++)
                            {
                                int c = cellIdx == null ? i : cellIdx[i];
                                // Grid.Cell takes c + 1, one above the zero-based index used in
                                // cellIdx.
                                Cell cell = m_model.Grid.Cell(c + 1);
                                // Scales by WQC47[6,0,0] raised to (T − 20), with T the
                                // temperature entry at the cell's KL position; e.g. a base of 1.08
                                // and T = 25 gives 1.08^5 ≈ 1.47, and T = 20 leaves the flux
                                // unchanged.
                                results[0][i] = results[0][i] *
                                                (float)Math.Pow(m_model.WQModule.SubModules.SD.WQC47[6, 0, 0], values[0][i][cell.KL-1] - 20);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure is sent to Sentry, and the rows built so far are returned instead of
                // throwing.
                Sentry.SentrySdk.CaptureException(e);
            }
            return results;
        }

        /// <summary>
        /// Builds a [cell][time][1] series by calling GetVerticallyAggregatedValues once per time
        /// index, and may shorten the range through the ref end index.
        /// </summary>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, FieldRequest lyrOpts, int[] cellIdx)
        {
            float[][][] results = null;
            int nOutputCells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            int timeIdx;
            float[][] values = null;
            bool isOpened;
            // Records whether m_out was already open, so the close at the end touches only what
            // this method opened.
            isOpened = m_out == null ? false : m_out.IsOpened;
            if (m_out != null && !isOpened)
                m_out.Open();

            bool isOpenedResults;
            OutputWS ws = m_model.Results.OutputWS;
            // Same bookkeeping for the results workspace, which is closed later only if it is
            // opened here.
            isOpenedResults = ws == null ? false : ws.IsOpened;
            if (!isOpenedResults && ws != null)
                ws.Open();

            double[] times = m_model.GetTimes(ID, false);
            // Clamps the requested end to the last available time, e.g. asking for index 50 with
            // 30 times gives 29; with no times list, the caller's end stands.
            timeIdxEnd = times == null ? timeIdxEnd : Math.Min(timeIdxEnd, times.Length - 1);
            int nOutputTimes = timeIdxEnd - timeIdxBegin + 1;
            // Shaped [cell][time][1], the transpose of the [1][cell] row that each step returns.
            ArrayResize.Resize3D(ref results, nOutputCells, nOutputTimes, 1);

            // Run start and end stand in when no times list exists; these values only feed the
            // progress display.
            double cTime = times == null ? m_model.JsonInputData.RunControl.Timing.StartTime : times[timeIdxBegin];
            double eTime = times == null ? m_model.JsonInputData.RunControl.Timing.EndTime : times[timeIdxEnd];
            IODiagnostic.Instance.Reset(nOutputTimes);
            Utilities.isEscape = false;
            // ReSharper disable once RedundantAssignment
            for (int t = 0; t < nOutputTimes; t++)
            {
                timeIdx = timeIdxBegin + t;
                // An escape request stops loading: nOutputTimes and the ref timeIdxEnd shrink to
                // the steps done, e.g. starting at 3 and stopping at t = 2 leaves timeIdxEnd 4,
                // while the array keeps its full size.
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    nOutputTimes = t;
                    timeIdxEnd = timeIdx - 1;
                    break;
                }
                cTime = times == null ? m_model.JsonInputData.RunControl.Timing.StartTime : times[timeIdx];
                // Time −1 is passed, so each step is located by timeIdx alone; in this class that
                // index selects the benthic time.
                values = GetVerticallyAggregatedValues(-1, timeIdx, lyrOpts, cellIdx);
                // A step with no data ends the series the same way as an escape.
                if (values == null)
                {
                    nOutputTimes = t;
                    timeIdxEnd = timeIdx - 1;
                    break;
                }
                    
                // Transposes the step's row into column t of every cell's series.
                for (int c = 0; c < nOutputCells; c++)
                    results[c][t][0] = values[0][c];
                IODiagnostic.Instance.UpdateProgress(nOutputTimes, t, cTime, eTime);
            }

            // Closes only the streams this method opened itself.
            if (m_out != null && !isOpened)
                m_out.Close();

            if (!isOpenedResults && ws != null)
                ws.Close();

            return results;
        }
    }

    /// <summary>
    /// SedimentFlux variant read through GetFlux under its own ID, with dimensionless units
    /// replacing the flux units set by the base constructor.
    /// </summary>
    public class SF_Mud : SedimentFlux
    {
        public SF_Mud(Model model) : base(model, Parameters.SF_Mud)
        {
            Name = "SF Zone: Mud";
            Desc = "Sediment Flux Zone: Mud";
            Abbr = "Zone: Mud";
            m_units = new Units[] { new UnitDimensionless(), new UnitDimensionless() };
        }
    }
    
    /// <summary>
    /// Sand counterpart of SF_Mud, set up the same way under its own ID.
    /// </summary>
    public class SF_Sand : SedimentFlux
    {
        public SF_Sand(Model model) : base(model, Parameters.SF_Sand)
        {
            Name = "SF Zone: Sand";
            Desc = "Sediment Flux Zone: Sand";
            Abbr = "Zone: Sand";
            m_units = new Units[] { new UnitDimensionless(), new UnitDimensionless() };
        }
    }
}
