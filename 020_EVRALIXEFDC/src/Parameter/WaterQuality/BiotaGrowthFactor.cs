/*
 * Computes growth-limitation factors for each Phyto class in the water-quality module, and serves
 * them as snapshots, layered fields and time series. ApplyRequest, GetLayeredValues and both
 * time-series readers store the request's WQ option in BioOpt. GetValues uses BioOpt to pick which
 * limitation terms to evaluate and which term, minimum or product to write into each
 * [class][cell][layer] slot. GetValues first gathers water depth, sediment, temperature and
 * all-class concentrations, and builds a top-down light profile when light is needed. It then
 * calls the CalculateLim* helpers for each class, cell and layer. The light helpers read and
 * rewrite the intensity slots WQI0 to WQI3 on the shared water-quality module, so results depend
 * on the order of calls.
 */
using System;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.FieldData;
using EVRALIX.Data.InputDataModels.Phytoplankton;

namespace EVRALIX.EFDC.Parameter.WaterQuality
{
    /// <summary>
    /// Has one class slice per NALGAE entry. The selected option lives in the instance field
    /// BioOpt, so concurrent requests with different options on the same instance would overwrite
    /// each other.
    /// </summary>
    public class BiotaGrowthFactor : WaterQuality
    {
        /// <summary>
        /// Created on the first GetValues call and reused by every later call on this instance.
        /// </summary>
        private SuspendedSediment? _suspendedSediment;
        /// <summary>
        /// Created lazily like the sediment helper; its first slice supplies the temperatures that
        /// CalculateLimT reads.
        /// </summary>
        private Temperature? _temperature;
        /// <summary>
        /// Chooses which limitation GetValues reports. It must be set through ApplyRequest,
        /// GetLayeredValues or a time-series reader before GetValues runs; otherwise the enum's
        /// default member is used.
        /// </summary>
        private WQBioGrowthFactorOptions BioOpt;
        /// <summary>
        /// Sets two dimensionless units because every factor is a ratio, and sizes the class count
        /// from NALGAE so that GetValues allocates one slice per class.
        /// </summary>
        public BiotaGrowthFactor(Model model, Parameters parId) : base(model, parId)
        {
            Name = "Growth Factor";
            Desc = "Growth Factor";
            Abbr = "Biota";
            m_units = new Units[]{ new UnitDimensionless(), new UnitDimensionless() };
            m_NC = m_model.NALGAE;
        }
        /// <summary>
        /// Convenience constructor that binds this parameter to the BIOTA_GROWTH id.
        /// </summary>
        public BiotaGrowthFactor(Model model): this(model, Parameters.BIOTA_GROWTH) { }
        protected internal override FieldRequest ApplyRequest(FieldRequest request)
        {
            FieldRequest fieldRequest = base.ApplyRequest(request);
            // Keeps the request's WQ option so that later GetValues calls know which terms to
            // compute. The base request is still the value returned.
            BioOpt = (WQBioGrowthFactorOptions)request.WQOption;
            return fieldRequest;
        }

        public override FieldDescription Describe(FieldRequest request)
        {
            FieldDescription fieldDescription = base.Describe(request);
            // Returns a copy of the base description whose name includes the layer suffix, because
            // uselyr is passed as true here.
            return fieldDescription with { Name = GetLyrName(m_model, request, uselyr: true) };
        }
        /// <summary>
        /// The returned text is the GetLyrName result for the same request and legend flag. Nothing
        /// else is appended.
        /// </summary>
        public static string NameWithUnit(WQBioGrowthFactorOptions BioOpt, Model model, FieldRequest lyrOpts, bool isLegend = false)
        {
            string units = "";
            Units[] unitDisplay = null;
            string name = GetLyrName(model, lyrOpts, isLegend);
            return name + units;
        }
        /// <summary>
        /// Builds a display label from ClassOption. A ClassOption of 0 gives the total label with
        /// no layer suffix. A value n above 0 selects class n - 1 and formats its name with the
        /// description of the WQ option. For example, a class named Diatoms with ClassOption 1 and
        /// isshort false gives "Biota: Diatoms: Growth Factor: " followed by the option description
        /// and then any layer suffix.
        /// </summary>
        public static string GetLyrName(Model model, FieldRequest lyrOpts, bool isLegend = false, bool uselyr = false, bool isshort = false)
        {
            string LyrName = "";
            // The layer suffix is built only when uselyr is true; otherwise an empty suffix is
            // appended.
            string Lyr = uselyr ? VerticalAggregation.LayerName(lyrOpts.LegacyLayerOption(), model.Grid.KC, lyrOpts.LegacyLevel()) : "";
            // ClassOption is 1-based here. Zero and negative values clamp the index to 0, but only
            // zero takes the total-label branch below.
            int ClsId = lyrOpts.ClassOption > 0 ? lyrOpts.ClassOption - 1 : 0;
            if (lyrOpts.ClassOption == 0)
            {
                LyrName = "Total Biota: Growth Factor";
            }
            else
            {
                LyrName = "";
                string type = EnumUtils<WQBioGrowthFactorOptions>.GetDescription((WQBioGrowthFactorOptions)lyrOpts.WQOption);
                // The check is case-insensitive through ToLower. A class whose name already
                // contains "biota" gets no name text at all, only the layer suffix.
                if (model.WQModule.SubModules.Phyto.Classes[ClsId].Name.ToLower().IndexOf("biota") == -1)
                {
                    if (isshort)
                    {
                        LyrName = string.Format("{0}, {1}", model.WQModule.SubModules.Phyto.Classes[ClsId].Name, type);
                    }
                    else
                    {
                        LyrName = string.Format("Biota: {0}: Growth Factor: {1}", model.WQModule.SubModules.Phyto.Classes[ClsId].Name, type);
                    }
                }
                // The suffix is added only on the per-class path; the total label at ClassOption 0
                // never carries it.
                LyrName += Lyr;
            }

            return LyrName;
        }

        /// <summary>
        /// Computes the N, P, O2, POC, light and temperature terms in one pass, using the same
        /// formulas as the separate helpers. limO and limPOC start at 0 and the rest start at NaN,
        /// so a failure partway through leaves later outputs at those starting values. limS is
        /// never assigned beyond NaN.
        /// </summary>
        [Obsolete("Unreferenced, and its nitrogen limit ignores N2 fixation. GetValues computes each limit with the Calculate* helpers.")]
        public void Get_Algae_Limits(Model model, float[][] temp, float[] depth, float[][][] WQ, float[][] sedWC, int L, int cellIdx,
                                     int clsIdx, int k, int timeIdx, double time, double WQTTB, double WQHTT,
                                     out double limN, out double limP, out double limS, out double limL, out double limT, out double limO, out double limPOC)
        {
            double I0 = 0, IK = 0;
            double IopMin = 0, term1 = 0, term2 = 0;
            double FracD = 0, DZC = 0, HS = 0, TC = 0, EXPTTB = 0, EXPHTT = 0, Tpar = 0;
            double FD = 0, EXP = 0, DepthPerLayer = 0, TTB = 0, ET = 0;
            double topTemp = 0, topCoef = 0, lowTemp = 0, lowCoef = 0;
            const double eps = 1.0e-18;

            limO = 0;
            limPOC = 0;
            limN = double.NaN;
            limP = double.NaN;
            limS = double.NaN;
            limL = double.NaN;
            limT = double.NaN;

            // Any exception is written to the console and swallowed, so callers see whatever
            // outputs had been set before the failure.
            try
            {
                WaterQualityModule WQM = model.WQModule;
                AtmosphericModule Atm = model.AtmModule;
                double NH4T = (double)Math.Max(WQ[10][cellIdx][k], 0);
                double NO3T = (double)Math.Max(WQ[11][cellIdx][k], 0);
                double PO4T = (double)Math.Max(WQ[6][cellIdx][k], 0);
                var DIN = NH4T + NO3T;
                var algalclass = m_model.WQModule.SubModules.Phyto.Classes[clsIdx];

                HS = algalclass.growth.nitrogen_half_saturation;
                TC = algalclass.growth.phosphorus_half_saturation;
                IopMin = algalclass.growth.optimal_depth;
                lowTemp = algalclass.growth.optimal_growth.lower_temperature;
                lowCoef = algalclass.growth.optimal_growth.lower_coefficient;
                topTemp = algalclass.growth.optimal_growth.upper_temperature;
                topCoef = algalclass.growth.optimal_growth.upper_coefficient;

                // The eps term keeps the ratio at 0 instead of NaN when both the half-saturation
                // constant and the concentration are 0.
                limN = DIN / (HS + DIN + eps);
                limP = PO4T / (TC + PO4T + eps);

                double HO = algalclass.growth.O2_half_saturation;
                double PO = algalclass.growth.TPOC_half_saturation;
                double OXT = (double)Math.Max(WQ[15][cellIdx][k], 0);
                limO = OXT / (HO + OXT + eps);
                double POT = (double)Math.Max(WQ[0][cellIdx][k], 0) + (double)Math.Max(WQ[1][cellIdx][k], 0);
                limPOC = POT / (PO + POT + eps);

                WaterQuality p = (WaterQuality)m_model.GetParameter(Parameters.WQ);  //vis extinction 
                int[] timei = p.IndexWQSaved(timeIdx);
                // The extinction coefficient depends on the saved WQ time index mapped from
                // timeIdx, on the suspended-sediment field and on the concentrations at this
                // layer.
                DZC = WqParamHelpers.GetLightExtinction(model, L, cellIdx, k, timeIdx, sedWC, WQ, timei);

                // This writes the module-wide intensity slots, so every call can reset or shift
                // values that other cells and classes then read.
                if (timeIdx == 0 || WQM.IWQSUN < 2 || model.AtmModule.NASER < 1)
                {  // SET LIGHT INTENSITY AT SUBROUTINE INITIALIZATION
                    WQM.WQI0 = (float)(WQM.I0 * WQM.PARadj);
                    WQM.WQI1 = (float)(WQM.I0 * WQM.PARadj);
                    WQM.WQI2 = (float)(WQM.I0 * WQM.PARadj);
                    WQM.WQI3 = (float)(WQM.I0 * WQM.PARadj);
                }
                else if (WQM.IWQSUN == 2 && model.AtmModule.Enabled)
                {
                    WqParamHelpers.Set_SolarRad2(m_model, time); // EFDC CEQUALW2
                    int currentTimeHR = (int)time;
                    bool hourStep = time > currentTimeHR && time - currentTimeHR < m_model.JsonInputData.Linkages.Explorer.Interval / 1440d;
                    if (hourStep && currentTimeHR > 0 )
                    {  // SHIFT FUTURE LIGHT/TIME PARAMETERS
                        WQM.WQI3 = WQM.WQI2;
                        WQM.WQI2 = WQM.WQI1;
                    }
                }

                Tpar = WQM.IsMIN;
                if (WQM.IWQSUN > 0)
                {
                    FD = WQM.WQFD;
                }
                else
                {
                    FD = WQM.FD;

                }
                if (WQM.IWQSUN == 2)
                {
                    I0 = WQM.CIa * WQM.WQI0 + WQM.CIb * WQM.WQI1 + WQM.CIc * WQM.WQI2;
                }
                else
                {
                    I0 = WQM.CIa * WQM.WQI1 + WQM.CIb * WQM.WQI2 + WQM.CIc * WQM.WQI3;
                }

                IK = Math.Max(I0 * Math.Exp(-DZC * IopMin), Tpar);
                EXP = 2.718;
                // When depth is null, DepthPerLayer stays 0, so FracD and term1 stay 0 and limL
                // comes out 0.
                if (depth != null) DepthPerLayer = model.Grid.DZCK(L, k, 1.0f) * depth[cellIdx];
                if (DepthPerLayer != 0) FracD = 1.0 / DepthPerLayer;
                if (DZC != 0) term1 = FD * (EXP * FracD) / DZC;
                TTB = WQTTB;
                ET = WQHTT;
                EXPHTT = Math.Exp(-ET / (FD * IK));
                EXPTTB = Math.Exp(-TTB / (FD * IK));
                term2 = term1 * (EXPTTB - EXPHTT);
                limL = term2;

                limT = 1.0;
                var temperature = temp[cellIdx][k];
                // Inside the optimal band limT keeps 1. Outside it, a Gaussian-shaped falloff uses
                // the lower or upper coefficient.
                if (temperature < lowTemp)
                {
                    limT = Math.Exp(-lowCoef * (temperature - lowTemp) * (temperature - lowTemp));
                }
                else if (temperature > topTemp)
                {
                    limT = Math.Exp(-topCoef * (temperature - topTemp) * (temperature - topTemp));
                }
            }
            catch (Exception e)
            {
                Console.Write(e.Message);
            }
            finally { }
        }
        /// <summary>
        /// Computes the nitrogen term from the sum of the two dissolved nitrogen slots, then raises
        /// it toward 1 by the class's N2-fixation fraction. On an exception the message is printed
        /// and limN stays NaN, which GetValues later turns into 0.
        /// </summary>
        private void CalculateLimN(float[][][] WQ, int cellIdx, int clsIdx, int k, out double limN) //Std EFDC Fortran
        {
            const double eps = 1.0e-18;
            limN = double.NaN;
            try
            {
                var algalclass = m_model.WQModule.SubModules.Phyto.Classes[clsIdx];
                var HS = algalclass.growth.nitrogen_half_saturation;
                // A non-positive half-saturation constant disables nitrogen limitation, so the
                // term is 1 and fixation is not applied.
                if (HS > 0)
                {
                    double NH4T = (double)Math.Max(WQ[10][cellIdx][k], 0);
                    double NO3T = (double)Math.Max(WQ[11][cellIdx][k], 0);
                    var DIN = NH4T + NO3T;
                    limN = DIN / (HS + DIN + eps);
                    // Worked example: DIN 0.1 with HS 0.1 gives 0.5. A fixation fraction of 0.2
                    // then gives 0.5 + 0.5 × 0.2 = 0.6.
                    limN = limN + (1.0 - limN) * algalclass.growth.nitrogen_fixation_relative_growth;  //add n2 fixation 
                }
                else
                {
                    limN = 1;
                }
            }
            catch (Exception e)
            {
                Console.Write(e.Message);
            }
            finally { }
        }
        /// <summary>
        /// Monod term for phosphate in slot 6, following the same pattern as nitrogen but without
        /// any fixation adjustment. Worked example: PO4 0.01 with TC 0.01 gives 0.5.
        /// </summary>
        private void CalculateLimP(float[][][] WQ, int cellIdx, int clsIdx, int k, out double limP) //Std EFDC
        {
            const double eps = 1.0e-18;
            limP = double.NaN;
            try
            {
                var algalclass = m_model.WQModule.SubModules.Phyto.Classes[clsIdx];
                var TC = algalclass.growth.phosphorus_half_saturation;
                // A non-positive half-saturation constant means no phosphorus limitation, so the
                // term is 1.
                if (TC > 0)
                {
                    double PO4T = (double)Math.Max(WQ[6][cellIdx][k], 0);
                    limP = PO4T / (TC + PO4T + eps);
                }
                else
                {
                    limP = 1;
                }
            }
            catch (Exception e)
            {
                Console.Write(e.Message);
            }
            finally { }
        }
        /// <summary>
        /// Monod term for the silica slot, with negatives clipped to 0. The concentration is read
        /// before the half-saturation check, so a bad index still fails even when the result would
        /// be 1.
        /// </summary>
        private void CalculateLimS(float[][][] WQ, int cellIdx, int clsIdx, int k, out double limS) 
        {
            limS = double.NaN;
            const double eps = 1.0e-18;
            try
            {
                var algalclass = m_model.WQModule.SubModules.Phyto.Classes[clsIdx];
                var hS = algalclass.growth.silica_half_saturation;
                var si = (double)Math.Max(WQ[13][cellIdx][k], 0);  
                // Worked example: silica 0.3 with hS 0.1 gives 0.3 / 0.4 = 0.75. A non-positive hS
                // gives 1.
                if (hS > 0)
                {
                    limS = si / (si + hS + eps);
                }
                else
                {
                    limS = 1;
                }
            }
            catch (Exception e)
            {
                Console.Write(e.Message);
            }
            finally { }
        }

        /// <summary>
        /// Light term for one layer. WQTTB and WQHTT are the light intensities at the layer's two
        /// faces, taken from the GetWQSolarRadiation profile. The method sets the module's
        /// intensity slots, weights them into I0, attenuates I0 to the class's optimal depth to get
        /// IK, and integrates the exponential saturation curve across the layer. Exceptions leave
        /// limL at NaN.
        /// </summary>
        private void CalculateLimL(float[] depth, float[][][] WQ, float[][] sedWC, int L, int cellIdx, int clsIdx, int k, int timeIdx, double time, double WQTTB, double WQHTT, out double limL)
        {
            limL = double.NaN;

            try
            {
                WaterQualityModule WQM = m_model.WQModule;
                // The WQ parameter is used only to map timeIdx onto its saved-output indices for
                // the extinction lookup.
                WaterQuality p = (WaterQuality)m_model.GetParameter(Parameters.WQ);  //vis extinction 

                int[] timei = p.IndexWQSaved(timeIdx);
                var DZC = WqParamHelpers.GetLightExtinction(m_model, L, cellIdx, k, timeIdx, sedWC, WQ, timei);
                var algalclass = m_model.WQModule.SubModules.Phyto.Classes[clsIdx];
                var IopMin = algalclass.growth.optimal_depth;
                double I0, FD, Tpar, IK, EXP, DepthPerLayer, FracD, term1, EXPHTT, EXPTTB, term2;
                //**  Calculate growth reduction factor for light, for batch and light saturation functions

                if (timeIdx == 0 || WQM.IWQSUN < 2 || m_model.AtmModule.NASER < 1)
                {  // SET LIGHT INTENSITY AT SUBROUTINE INITIALIZATION
                    // Each call that takes this branch resets all four slots to the same value, so
                    // every weighted I0 below collapses to (CIa + CIb + CIc) × I0 × PARadj.
                    WQM.WQI0 = (float)(WQM.I0 * WQM.PARadj);
                    WQM.WQI1 = (float)(WQM.I0 * WQM.PARadj);
                    WQM.WQI2 = (float)(WQM.I0 * WQM.PARadj);
                    WQM.WQI3 = (float)(WQM.I0 * WQM.PARadj);
                }
                else if (WQM.IWQSUN == 2 && m_model.AtmModule.Enabled)
                {
                    // With IWQSUN 2 and the atmosphere enabled, radiation is refreshed for this
                    // time. Within one output interval after each whole day past the first, the
                    // stored intensities shift one slot older (WQI2 to WQI3, WQI1 to WQI2).
                    WqParamHelpers.Set_SolarRad2(m_model, time); // EFDC CEQUALW2
                    var currentTimeHR = (int)time;
                    bool hourStep = time > currentTimeHR && time - currentTimeHR < m_model.JsonInputData.Linkages.Explorer.Interval / 1440d;
                    if (hourStep && currentTimeHR > 0)
                    {  // SHIFT FUTURE LIGHT/TIME PARAMETERS
                        WQM.WQI3 = WQM.WQI2;
                        WQM.WQI2 = WQM.WQI1;
                    }
                }

                // With IWQSUN above 0 the water-quality FD value is used; otherwise the module's
                // other FD value is used.
                if (WQM.IWQSUN > 0) { FD = WQM.WQFD; }
                else { FD = WQM.FD; }
                // IWQSUN 2 weights the three newest slots, WQI0 to WQI2. Every other setting
                // weights WQI1 to WQI3.
                if (WQM.IWQSUN == 2) { I0 = WQM.CIa * WQM.WQI0 + WQM.CIb * WQM.WQI1 + WQM.CIc * WQM.WQI2; }
                else { I0 = WQM.CIa * WQM.WQI1 + WQM.CIb * WQM.WQI2 + WQM.CIc * WQM.WQI3; }
                Tpar = WQM.IsMIN;

                // Worked example: I0 200, DZC 0.5 and IopMin 1 give 200 × e^-0.5 ≈ 121.3. With
                // IsMIN at 50 the max keeps 121.3, so IsMIN only acts as a floor.
                IK = Math.Max(I0 * Math.Exp(-DZC * IopMin), Tpar);
                EXP = 2.718;
                // Unlike the older combined method, depth is dereferenced directly here. A null
                // depth throws, the exception is caught, limL stays NaN, and GetValues stores 0.
                DepthPerLayer = m_model.Grid.DZCK(L, k, 1.0f) * depth[cellIdx];
                FracD = DepthPerLayer != 0 ? 1.0 / DepthPerLayer : 0;
                term1 = DZC != 0 ? FD * (EXP * FracD) / DZC : 0;
                // A zero FD or IK makes the exponent's divisor zero, and the result then follows
                // IEEE rules rather than throwing.
                EXPHTT = Math.Exp(-WQHTT / (FD * IK));
                EXPTTB = Math.Exp(-WQTTB / (FD * IK));
                // Worked example: with FD × IK = 100, a lower-face intensity of 50 and an
                // upper-face intensity of 100 give e^-0.5 − e^-1 ≈ 0.607 − 0.368 = 0.239, which is
                // then scaled by term1. With the lower face at or below the upper face the
                // difference is non-negative.
                term2 = term1 * (EXPTTB - EXPHTT);
                limL = term2;
            }
            catch (Exception e)
            {
                Console.Write(e.Message);
            }
            finally { }
        }

        /// <summary>
        /// Temperature term taken from the cell and layer of the first temperature slice, using the
        /// class's optimal band. On failure limT stays NaN.
        /// </summary>
        private void CalculateLimT(float[][] temp, int cellIdx, int clsIdx, int k, out double limT)
        {
            limT = double.NaN;

            try
            {
                var temperature = temp[cellIdx][k];
                var algalclass = m_model.WQModule.SubModules.Phyto.Classes[clsIdx];
                var lowTemp = algalclass.growth.optimal_growth.lower_temperature;
                var lowCoef = algalclass.growth.optimal_growth.lower_coefficient;
                var topTemp = algalclass.growth.optimal_growth.upper_temperature;
                var topCoef = algalclass.growth.optimal_growth.upper_coefficient;

                // Any temperature from lowTemp through topTemp, endpoints included, gives 1.
                double lim = 1.0;

                // Worked example: 10 degrees with lowTemp 15 and lowCoef 0.01 gives e^(-0.01 × 25)
                // = e^-0.25 ≈ 0.78.
                if (temperature < lowTemp)
                {
                    lim = Math.Exp(-lowCoef * (temperature - lowTemp) * (temperature - lowTemp));
                }
                else if (temperature > topTemp)
                {
                    lim = Math.Exp(-topCoef * (temperature - topTemp) * (temperature - topTemp));
                }

                limT = lim;
            }
            catch (Exception e)
            {
                Console.Write(e.Message);
            }
        }
        /// <summary>
        /// Density term: sums this class's concentration slot 19 + clsIdx over layers KL - 1
        /// through KC - 1, scales the sum by depth times the thickness fraction of layer KL - 1,
        /// and maps it to 1 − sum/(sum + PHIDHS).
        /// </summary>
        private void CalculateLimDensity(float[] depth, float[][][] WQ, int L, int cellIdx, int clsIdx, out double limD)
        {
            limD = double.NaN;
            try
            {
                // limD is set to 1 before the work starts, so a failure after this point leaves 1
                // rather than NaN.
                limD = 1;
                float sum = 0;
                for (int i = m_model.Grid.Cells[L].KL - 1; i < m_model.Grid.KC; i++)
                {
                    sum += WQ[19 + clsIdx][cellIdx][i];
                }
                int k = m_model.Grid.Cells[L].KL - 1;
                var DepthPerLayer = depth[cellIdx] * m_model.Grid.Cells[L].DZC[k];
                sum *= DepthPerLayer;
                var PHIDHS = m_model.WQModule.SubModules.Phyto.Classes[clsIdx].growth.plant_density_half_saturation_factor;
                // Worked example: a layer sum of 2, depth 1 and thickness fraction 0.5 give 1.
                // With PHIDHS 1 the result is 1 − 1/2 = 0.5. A sum and PHIDHS that are both 0 give
                // 0/0, which is NaN.
                limD = 1.0f - sum / (sum + PHIDHS);
            }
            catch (Exception e)
            {
                Console.Write(e.Message);
            }
            finally { }
        }
        /// <summary>
        /// Monod term on the oxygen slot using the class's O2 half-saturation constant. GetValues
        /// stores the result as limDOC. Worked example: OXT 4 with HO 1 gives 0.8.
        /// </summary>
        private float CalculateLimDO(Model model, float[][][] WQ, int cellIdx, int clsIdx, int k)
        {
            float eps = 1.0e-18f;
            float limO = float.NaN;

            try
            {
                float OXT = Math.Max(WQ[15][cellIdx][k], 0);
                var algalclass = m_model.WQModule.SubModules.Phyto.Classes[clsIdx];
                var HO = algalclass.growth.O2_half_saturation;
                limO = OXT / (HO + OXT + eps);
            }
            catch (Exception e)
            {
                Console.Write(e.Message);
            }
            return limO;
        }

        /// <summary>
        /// POC term. Mobile classes use the two water-column organic carbon slots at this layer.
        /// Fixed classes use sediment POC instead: SMPOC output at layer 0 when IWQBEN is 1 and
        /// that output was loaded, otherwise the benthic organic initial conditions for cell L.
        /// </summary>
        private float CalculateLimPOC(Model model, float[][][] WQ, int L, int cellIdx, int clsIdx, int k, float[][][] smpoc = null)
        {
            float eps = 1.0e-18f;
            float limPOC = float.NaN;
            float POT = 0f;
            try
            {
                var argalclass = m_model.WQModule.SubModules.Phyto.Classes[clsIdx];
                var PO = argalclass.growth.TPOC_half_saturation;
                // mobility_flag 0 is the case that GetValues also treats as benthic for the
                // density option and for loading SMPOC.
                if (argalclass.mobility_flag != 0)
                {
                    POT = Math.Max(WQ[0][cellIdx][k], 0);
                    POT += Math.Max(WQ[1][cellIdx][k], 0);
                }
                else
                {
                    // A null smpoc, for example when the SMPOC parameter is absent, drops through
                    // to the initial-condition values.
                    if (model.WQModule.IWQBEN == 1 && smpoc != null)
                    {
                        POT = smpoc[0][cellIdx][0] + smpoc[1][cellIdx][0];
                    }
                    else
                    {
                        POT = model.WQModule.SubModules.SD.benthicOrganic.IC[0][L] + model.WQModule.SubModules.SD.benthicOrganic.IC[1][L];
                    }   
                }

                // Worked example: POT 3 with PO 1 gives 0.75. On failure the NaN start value is
                // returned.
                limPOC = POT / (PO + POT + eps);
            }
            catch (Exception e)
            {
                Console.Write(e.Message);
            }
            return limPOC;
        }


        /// <summary>
        /// Same computation as CalculateLimDensity, but it returns a float instead of writing an
        /// out value. It also starts at 1 inside the try, so a failure partway returns 1.
        /// </summary>
        private float CalculateLimD(float[] depth, float[][][] WQ, int L, int cellIdx, int clsIdx)
        {
            float limD = float.NaN;
            try
            {
                limD = 1;
                float sum = 0;
                for (int i = m_model.Grid.Cells[L].KL - 1; i < m_model.Grid.KC; i++)
                {
                    sum += WQ[19 + clsIdx][cellIdx][i];
                }
                var k = m_model.Grid.Cells[L].KL - 1;
                var DepthPerLayer = depth[cellIdx] * m_model.Grid.Cells[L].DZC[k];
                sum *= DepthPerLayer;
                var PHIDHS = m_model.WQModule.SubModules.Phyto.Classes[clsIdx].growth.plant_density_half_saturation_factor;
                limD = 1.0f - sum / (sum + PHIDHS);
            }
            catch (Exception e)
            {
                Console.Write(e.Message);
            }
            finally { }

            return limD;
        }
        /// <summary>
        /// Builds a downward light profile for each cell. SRTV[i][k] is the intensity entering
        /// layer k from above. The second array holds, for each cell, the intensity that remains
        /// below layer 0. Rows are indexed by position in cellList, not by grid cell number.
        /// </summary>
        private Tuple<double[][], double[]> GetWQSolarRadiation(double time, int timeIdx,
            float[] depth, float[][] sedWC, float[][][] WQ, int[] cellList = null)
        {
            // LCM is either the full active-cell count or the length of cellList, and all arrays
            // here use that row count.
            int LCM = cellList == null ? m_model.Grid.LC : cellList.Length;
            int KCM = m_model.Grid.KC;
            WaterQualityModule WQM = m_model.WQModule;
            float[][] SRT = null;
            ArrayResize.Resize2D(ref SRT, LCM, KCM);
            var SOLSWI = new double[LCM]; //surface intensity
            double[][] SRTV = null;
            double[] uTop = new double[LCM];

            ArrayResize.Resize2D(ref SRTV, LCM, KCM);

            float PARADJ = WQM.PARadj;   //  ! photosynthetically active constant
            var par = m_model.GetParameter(Parameters.SR) as SolarRadiation;
            if (par == null)
            {
                // Without a solar-radiation parameter both arrays are returned as allocated, with
                // no surface value filled in.
                return Tuple.Create(SRTV, uTop);
            }
            var solarRadData = par.GetVerticallyAggregatedValues(time, timeIdx, new FieldRequest { ParameterId = par.ID }) as float[][];

            // Only the top layer of SRT receives data. It is the vertically aggregated radiation
            // from the first slice.
            for (int i = 0; i < LCM; i++)
            {
                SRT[i][KCM - 1] = solarRadData[0][i]; //inpsurface solar radiation to top layer aggregated solar rad
            }

            //  ! *** ALLOW FOR ICE COVER
            int k = 0;
            bool ShowIce = false; //flag
            var SOLRT = WQM.I0;
            if (solarRadData[0][0] > 0.2)
            {
                ShowIce = true;
            }

            for (int L = 0; L < LCM; L++)
            {
                k = cellList == null ? L : cellList[L];
                // IWQSUN 2 scales the cell's own radiation by PARadj and the constant 2.065. Any
                // other setting uses the module's fixed I0 times PARadj for every cell.
                SOLSWI[L] = WQM.IWQSUN == 2 ? PARADJ * 2.065 * SRT[L][KCM - 1] : SOLRT * PARADJ;

            }

            WaterQuality p = (WaterQuality)m_model.GetParameter(Parameters.WQ);  //vis extinction 
            int[] timei = p.IndexWQSaved(timeIdx);

            // Layers are walked from the top (KCM - 1) down to 0, so each layer starts from the
            // value attenuated by the layer above.
            for (int L = 0; L < LCM; L++)
            {
                k = cellList == null ? L : cellList[L];

                // ** CALCULATE SHORTWAVE RADIATION FLUX IN WATER COLUMN

                for (int i = KCM - 1; i >= 0; i--)
                {
                    var DZC = WqParamHelpers.GetLightExtinction(m_model, k, L, i, timeIdx, sedWC, WQ, timei);

                    // Worked example: a surface value of 100, extinction 0.5, depth 2 m and
                    // thickness fraction 0.5 give 100 × e^-0.5 ≈ 60.65 below the top layer.
                    if (i == KCM - 1)
                    {
                        SRTV[L][i] = SOLSWI[L];
                        uTop[L] = SOLSWI[L] * Math.Exp(-DZC * m_model.Grid.DZCK(k, i, 1.0f) * depth[L]);
                    }
                    else
                    {
                        // Each lower layer's entry value is the previous layer's exit value. After
                        // the loop, uTop holds the exit value of layer 0.
                        SRTV[L][i] = uTop[L];
                        uTop[L] = SRTV[L][i] * Math.Exp(-DZC * m_model.Grid.DZCK(k, i, 1.0f) * depth[L]);
                    }
                }
            }


            return Tuple.Create(SRTV, uTop);
        }

        /// <summary>
        /// Computes limitation values for every class, cell and layer according to BioOpt. It loads
        /// depth, sediment, temperature and concentrations, works out which terms the option needs,
        /// computes those terms per layer, stores the chosen value, and replaces NaN with 0. It
        /// returns null when depth or temperature is unavailable.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellList = null)
        {
            float[][][] Values = default;

            try
            {
                // The water depth array doubles as the per-cell depth that the light and density
                // helpers use.
                float[] data = m_model.Results.GetWaterDepth(time, timeIdx, cellList);
                if (data == null)
                {
                    //no WD, no time step, may be warm restart, explorer.json may be inconsistent with the available data
                    return null;
                }

                timeIdx = GetTimeIdx(time, timeIdx);  //adjust for WC having one more timestep than others

                if (_suspendedSediment == null)
                {
                    _suspendedSediment = SuspendedSediment.CreateHelper(m_model);
                }
                // Total suspended sediment across all classes feeds the light extinction
                // calculation.
                float[][] seddata = _suspendedSediment.GetTotalClasses(time, timeIdx, cellList);

                //get temperature
                if (_temperature == null)
                {
                    _temperature = Temperature.CreateHelper(m_model);
                }
                // Only the first temperature slice is used. A null or empty result ends the call
                // with null.
                float[][][] tempDatas = _temperature.GetValues(time, timeIdx, cellList);
                float[][] tempData = null;
                if (tempDatas != null && tempDatas.Length != 0)
                {
                    tempData = tempDatas[0];
                }
                else
                {   //atmospheric data may be missing, warm restart, output may be inconsistent
                    return null;
                }

                int LCM = cellList == null ? m_model.Grid.LC : cellList.Length; //To compute # of active cells of this vector
                // Concentrations for all classes are indexed [slot][cell position][layer]. The
                // helpers read fixed slots, plus 19 + class for density.
                float[][][] mwq_data = GetValuesAllClasses(time, timeIdx, cellList);

                // Values has one slice per class, LCM rows and m_NK layers. Layers below index KL
                // - 1 are never written in the loops below.
                Values = ArrayResize.New<float>(m_NC, LCM, m_NK);

                // MIN_OVERALL_LIMITATION needs both nitrogen and phosphorus. TOTAL_LIMITATION
                // switches on every term, although which of them enter the product depends on the
                // class type.
                var g_Nlimit = BioOpt == WQBioGrowthFactorOptions.ALGAE_LIMITATION_FACTOR ||
                    BioOpt == WQBioGrowthFactorOptions.MIN_OVERALL_LIMITATION ||
                    BioOpt == WQBioGrowthFactorOptions.TOTAL_LIMITATION;

                var g_Plimit = BioOpt == WQBioGrowthFactorOptions.ALGAE_LIMITATION_FACTOR_PO4 ||
                   BioOpt == WQBioGrowthFactorOptions.MIN_OVERALL_LIMITATION ||
                   BioOpt == WQBioGrowthFactorOptions.TOTAL_LIMITATION;

                var g_Llimit = BioOpt == WQBioGrowthFactorOptions.ALGAE_LIMITATION_FACTOR_LIGHT ||
                    BioOpt == WQBioGrowthFactorOptions.TOTAL_LIMITATION;

                var g_Tlimit = BioOpt == WQBioGrowthFactorOptions.ALGAE_LIMITATION_FACTOR_TEMP ||
                    BioOpt == WQBioGrowthFactorOptions.TOTAL_LIMITATION;

                var g_Dlimit = BioOpt == WQBioGrowthFactorOptions.ALGAE_LIMITATION_FACTOR_PHYTO_DENSITY ||
                    BioOpt == WQBioGrowthFactorOptions.TOTAL_LIMITATION;

                var g_Slimit = BioOpt == WQBioGrowthFactorOptions.ALGAE_LIMITATION_FACTOR_SI ||
                    BioOpt == WQBioGrowthFactorOptions.TOTAL_LIMITATION;

                var g_POClimit = BioOpt == WQBioGrowthFactorOptions.ALGAE_LIMITATION_FACTOR_POC ||
                   BioOpt == WQBioGrowthFactorOptions.TOTAL_LIMITATION;

                var g_DOClimit = BioOpt == WQBioGrowthFactorOptions.ALGAE_LIMITATION_FACTOR_DOC ||
                    BioOpt == WQBioGrowthFactorOptions.TOTAL_LIMITATION;



                double[][] SEDSED = null;
                double[] TSUW = null;

                // Solar radiation is refreshed and the vertical light profile is built once for
                // all classes, and only when light is needed.
                if (g_Llimit)
                {
                    WqParamHelpers.Set_SolarRad(m_model, time);
                    var ans = GetWQSolarRadiation(time, timeIdx, data, seddata, mwq_data, cellList: cellList);
                    SEDSED = ans.Item1;
                    TSUW = ans.Item2;
                }

                float[][][] smpoc = null;
                bool isBenActino = false;
                // The g_POClimit condition in the loop header skips the scan entirely when POC is
                // not requested.
                for (int kn = 0; g_POClimit && kn < m_NC; kn++)
                {
                    var algalclass = m_model.WQModule.SubModules.Phyto.Classes[kn];
                    if (algalclass.actinobacteria_flag != 0 && algalclass.mobility_flag == 0)
                    {
                        isBenActino = true;
                    }
                }

                // SMPOC output is loaded only when some class is both actinobacteria-flagged and
                // non-mobile. If the parameter is missing, smpoc stays null and the POC helper
                // falls back to initial conditions.
                if (isBenActino)
                {
                    SD_SMPOC smpocP = m_model.GetParameter(Parameters.SMPOC) as SD_SMPOC;
                    smpoc = smpocP != null ? smpocP.GetValues(time, timeIdx, cellList) : null;
                }

                for (int mw = 0; mw < m_NC; mw++)
                {
                    var algalclass = m_model.WQModule.SubModules.Phyto.Classes[mw];
                    var benthicAlgae = m_model.WQModule.SubModules.Phyto.Classes[mw].mobility_flag == 0;
                    // For the density option only non-mobile classes are filled; mobile class
                    // slices keep their allocated values.
                    if (BioOpt != WQBioGrowthFactorOptions.ALGAE_LIMITATION_FACTOR_PHYTO_DENSITY || benthicAlgae)
                    {
                        for (int i = 0; i < LCM; i++)
                        {
                            int L = cellList == null ? i : cellList[i];
                            var cell = m_model.Grid.Cells[L];
                            var k_b = cell.KL - 1;
                            // Layers run from KL - 1 up to m_NK - 1, the same range that the
                            // density helper sums over.
                            for (int k = k_b; k < m_NK; k++)
                            {
                                // Terms whose flag is off keep these defaults. limD and limS start
                                // at 1, and the others start at 0.
                                double limN = 0,
                                        limP = 0,
                                        limL = 0,
                                        limT = 0,
                                        limD = 1,
                                        limS = 1,
                                        limPOC = 0, limDOC = 0;

                                // Actinobacteria-flagged classes use the POC and oxygen terms in
                                // place of the nutrient, light and density terms.
                                bool isAC = m_model.WQModule.SubModules.Phyto.Classes[mw].actinobacteria_flag != 0;
                                if (g_Nlimit)
                                {
                                    CalculateLimN(mwq_data, i, mw, k, out limN);
                                }
                                if (g_Plimit)
                                {
                                    CalculateLimP(mwq_data, i, mw, k, out limP);
                                }
                                if (g_Slimit)
                                {
                                    CalculateLimS(mwq_data, i, mw, k, out limS);
                                }
                                if (g_Dlimit)
                                {
                                    CalculateLimDensity(data, mwq_data, L, i, mw, out limD);
                                }
                                if (isAC && g_POClimit)
                                {
                                    limPOC = CalculateLimPOC(m_model, mwq_data, L, i, mw, k, smpoc: smpoc);
                                }
                                if (isAC && g_DOClimit)
                                {
                                    limDOC = CalculateLimDO(m_model, mwq_data, i, mw, k);
                                }

                                if (g_Llimit)
                                {
                                    // TOP is the intensity at the layer's lower face and BOT the
                                    // intensity at its upper face. For layer 0 that is the stored
                                    // exit value and the layer's own entry value; for layer k
                                    // above 0 it is the entry value of layer k - 1 and of layer k.
                                    double TOP = k == 0 ? TSUW[i] : SEDSED[i][k - 1];
                                    double BOT = SEDSED[i][k];
                                    CalculateLimL(data, mwq_data, seddata, L, i, mw, k, timeIdx, time, TOP, BOT, out limL);
                                }

                                if (g_Tlimit)
                                {
                                    CalculateLimT(tempData, i, mw, k, out limT);
                                }


                                // Only the term matching BioOpt is written. An option with no case
                                // leaves the slot unchanged.
                                switch (BioOpt)
                                {
                                    case WQBioGrowthFactorOptions.ALGAE_LIMITATION_FACTOR_PO4:
                                        Values[mw][i][k] = (float)limP;
                                        break;
                                    case WQBioGrowthFactorOptions.ALGAE_LIMITATION_FACTOR:
                                        Values[mw][i][k] = (float)limN;
                                        break;
                                    case WQBioGrowthFactorOptions.ALGAE_LIMITATION_FACTOR_SI:
                                        Values[mw][i][k] = (float)limS;
                                        break;
                                    // When the two terms are equal, or limN is NaN, the comparison
                                    // is false and limP is stored.
                                    case WQBioGrowthFactorOptions.MIN_OVERALL_LIMITATION:
                                        if (limN < limP)
                                        {
                                            Values[mw][i][k] = (float)limN;
                                        }
                                        else
                                        {
                                            Values[mw][i][k] = (float)limP;
                                        }
                                        break;

                                    case WQBioGrowthFactorOptions.ALGAE_LIMITATION_FACTOR_LIGHT:
                                        // Actinobacteria-flagged classes report no light
                                        // limitation.
                                        if (isAC)
                                        {
                                            Values[mw][i][k] = 1;
                                        }
                                        else
                                        {
                                            Values[mw][i][k] = (float)limL;
                                        }
                                        break;
                                    case WQBioGrowthFactorOptions.ALGAE_LIMITATION_FACTOR_TEMP:
                                        Values[mw][i][k] = (float)limT;
                                        break;
                                    case WQBioGrowthFactorOptions.ALGAE_LIMITATION_FACTOR_PHYTO_DENSITY:
                                        // The density value goes only into layer slot 0, and the
                                        // break further down leaves the cell after its first
                                        // layer, so there is one value per cell.
                                        Values[mw][i][0] = (float)limD;
                                        break;
                                    case WQBioGrowthFactorOptions.TOTAL_LIMITATION:
                                        {
                                            // Worked example for a non-actinobacteria class: limN
                                            // 0.6, limP 0.5, limT 0.8, limL 0.4 and limD 1 give
                                            // 0.5 × 0.8 × 0.4 × 1 = 0.16. Actinobacteria-flagged
                                            // classes use limDOC × limPOC × limT instead.
                                            if (isAC)
                                            {
                                                Values[mw][i][k] = (float)(limDOC * limPOC * limT);
                                            }
                                            else
                                            {
                                                var minLim = limN < limP ? limN : limP;
                                                Values[mw][i][k] = (float)(minLim * limT * limL * limD);
                                            }

                                            break;
                                        }

                                    case WQBioGrowthFactorOptions.ALGAE_LIMITATION_FACTOR_DOC:
                                        Values[mw][i][k] = (float)limDOC;
                                        break;
                                    case WQBioGrowthFactorOptions.ALGAE_LIMITATION_FACTOR_POC:
                                        Values[mw][i][k] = (float)limPOC;
                                        break;
                                }
                                // Failed helpers leave NaN, and it is stored as 0 so that the
                                // output contains no NaN from this step.
                                if (float.IsNaN(Values[mw][i][k]))
                                    Values[mw][i][k] = 0;
                                // This break exits the layer loop for the current cell, matching
                                // the single layer-0 write above.
                                if (BioOpt == WQBioGrowthFactorOptions.ALGAE_LIMITATION_FACTOR_PHYTO_DENSITY)
                                    break;
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                // After an exception the partly filled Values is returned, or null if the failure
                // happened before allocation.
                Console.WriteLine(e.Message);
            }
            finally { }

            return Values;
        }

        /// <summary>
        /// Reads a time series for the cells in cellList from timeIdxBegin to timeIdxEnd. Each row
        /// holds three aggregated components per cell and snapshot. timeIdxEnd is clamped to the
        /// saved times and is lowered when the loop stops early.
        /// </summary>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, FieldRequest lyrOpts, int[] cellList)
        {
            float[][][] data = null;

            try
            {
                double[] times = m_model.GetTimes(ID);
                // Worked example: with 50 saved times and a requested end of 80, the end becomes
                // 49.
                timeIdxEnd = times != null ? Math.Min(timeIdxEnd, times.Length - 1) : timeIdxEnd;
                int snapShots = timeIdxEnd - timeIdxBegin + 1;
                int LCM = cellList.Length;
                float[][][] value = new float[1][][];
                float[] depth = default, elevation = default;
                // Layout is [cell position][snapshot][3]. When the loop stops early, rows after
                // the stopping snapshot stay as allocated.
                ArrayResize.Resize3D(ref data, LCM, snapShots, 3);
                int cell;
                float depth1, elev;

                // Outputs that are already open are left open. Only those opened here are closed
                // at the end, using the opened flags recorded now.
                var openedOut = m_out != null ? m_out.IsOpened : false;
                if (m_out != null && !openedOut)
                {
                    m_out.Open(false);
                }

                var openedWS = m_model.Results.OutputWS != null ? m_model.Results.OutputWS.IsOpened : false;
                if (m_model.Results.OutputWS != null && !openedWS)
                {
                    m_model.Results.OutputWS.Open(false);
                }

                OutputWC outWC = null;
                bool openedWC = false;
                m_clsOpt = lyrOpts.ClassOption;
                m_lyrOpt = lyrOpts.LegacyLayerOption();
                // Class, layer option and BioOpt are taken from the request before any snapshot is
                // read, because GetLayeredValues and GetValues depend on them.
                BioOpt = (WQBioGrowthFactorOptions)lyrOpts.WQOption;

                if (m_model.Results.IsOutputWCReady)
                {
                    outWC = m_model.Results.OutputWC;
                    openedWC = outWC.IsOpened;

                    if (!openedWC)
                    {
                        outWC.Open(false);
                    }
                }

                Utilities.isEscape = false;//Escape away from Long Progress
                IODiagnostic.Instance.Reset(snapShots);
                if (times != null)
                {
                    timeIdxEnd = timeIdxEnd >= times.Length ? times.Length - 1 : timeIdxEnd;
                }
                double curT = 0;
                double TTime = times == null ? m_model.JsonInputData.RunControl.Timing.EndTime
                    : times[timeIdxEnd];

                float[][] HPS = m_model.Results.GetTSWaterDepth(timeIdxBegin, timeIdxEnd, cellList);
                float[][] BELV = m_model.Results.GetTSBottom(timeIdxBegin, timeIdxEnd, cellList);

                int[] BCMap = null;
                float[][][][] waterDens = new float[snapShots][][][];

                if (lyrOpts.LegacyLayerOption() == -4)
                {//load all of water column, only bottom 
                    // Layer option -4 reads through the boundary-condition cell map instead of
                    // cellList.
                    BCMap = BCGroup.GetBCCells(m_model);
                }
                for (int i = 0; i < snapShots; i++)
                {
                    int index = timeIdxBegin + i;
                    // A user escape shortens snapShots and sets timeIdxEnd to the last snapshot
                    // before the current one.
                    if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                    {
                        snapShots = i;
                        timeIdxEnd = index - 1;
                        break;
                    }

                    curT = times == null ? m_model.JsonInputData.RunControl.Timing.StartTime : times[index];
                    // Get a snap shot of the data(a simulation time)
                    depth = HPS != null ? HPS[i] : null;

                    if (lyrOpts.LegacyLayerOption() == -3)
                    {
                        elevation = BELV != null ? BELV[i] : null;

                    }

                    if (lyrOpts.LegacyLayerOption() == -4)
                    {
                        float[][] wqData = GetLayeredValues(-1, index, lyrOpts,
                            BCMap);

                        // The withdrawal value is computed before the null check on wqData, then
                        // written into component 0 for every cell.
                        float woValue = GetValue_Withdrawal(m_model, curT, BCGroup, index, wqData);

                        if (wqData == null)
                        {
                            // No more data, stop loop
                            snapShots = i;
                            timeIdxEnd = index - 1;
                            break;
                        }

                        for (int L = 0; L < LCM; L++)
                        {
                            cell = cellList == null ? L : cellList[L];
                            Cell c = m_model.Grid.Cells[cell];
                            depth1 = depth != null ? depth[L] : c.Depth;
                            data[L][i][0] = woValue;
                            for (int k = 0; k < data[L][i].Length; k++)
                            {
                                // Cells whose depth is at or below HOFF get NaN in all three
                                // components.
                                if (depth1 <= m_model.HOFF)
                                {
                                    data[L][i][k] = Single.NaN;
                                }
                            }
                        }
                    }
                    else
                    {    // Get a snap shot of the data(a simulation time) for the stations
                        // Each snapshot's layered values go through GetLayeredValues, so GetValues
                        // runs once per time step.
                        value[0] = GetLayeredValues(curT, index, lyrOpts, cellList);
                        if (value[0] == null)
                        {
                            // No more data, stop loop
                            snapShots = i;
                            timeIdxEnd = index - 1;
                            break;
                        }

                        for (int L = 0; L < LCM; L++)
                        {
                            cell = cellList == null ? L : cellList[L];
                            Cell c = m_model.Grid.Cells[cell];
                            depth1 = depth != null ? depth[L] : c.Depth;
                            elev = elevation != null ? elevation[L] : c.BELV;
                            // The snapshot's per-layer values for the cell are reduced to three
                            // components, using depth and bottom elevation. These fall back to the
                            // cell's stored values when none were read.
                            data[L][i] = VerticalAggregation.AggregationWCbyCell(m_model, c,
                                lyrOpts.LegacyLayerOption(),
                                value[0][L], depth1, elev, lyrOpts.LegacyLevel()
                                );
                            for (int k = 0; k < data[L][i].Length; k++)
                            {
                                if (depth1 <= m_model.HOFF)
                                {
                                    data[L][i][k] = Single.NaN;
                                }
                            }
                        }
                    }
                    IODiagnostic.Instance.UpdateProgress(snapShots, i, curT, TTime, skipUpdates: true);
                }

                if (m_out != null && !openedOut)
                {
                    m_out.Close();
                }

                if (outWC != null && !openedWC)
                {
                    outWC.Close();
                }

                if (m_model.Results.OutputWS != null && !openedWS)
                {
                    m_model.Results.OutputWS.Close();
                }
            }
            catch (Exception e)
            {
                // Errors are reported through Sentry, and data is returned as far as it was
                // filled, or null.
                Sentry.SentrySdk.CaptureException(e);
            }
            finally
            {
            }

            return data;
        }
        /// <summary>
        /// Reads a high-frequency series for one cell from the WQ and hydrodynamic HF files of its
        /// subset row. Only snapshots whose time falls between timeBegin and timeEnd are aggregated
        /// into rows. The returned times are the WQ file's times.
        /// </summary>
        public override float[][] GetTimeSeriesValuesHF(double timeBegin, double timeEnd, ref double[] times, float Tolerance, FieldRequest lyrOpts, Cell cell, Output outputHF, OutputHF_HYD outputHydHF = null)
        {
            float[][] data = null;

            int index;
            int snapShots = 0;
            float[][] value;

            index = GetLocationHF(cell, m_model, out int rowIndex);
            // The int.MinValue sentinel means the cell has no HF location, and the call returns
            // null.
            if (index == int.MinValue) return null;

            int cellSize = m_model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Subsets[rowIndex].Cells.Names.Count;

            string nameWQ = GetFileNameHF(rowIndex);
            // A missing WQ file returns null before anything is opened. A missing hydro file
            // closes the WQ output if it was opened here and returns null.
            if (!System.IO.File.Exists(nameWQ))
            {
                return null;
            }

            if (outputHF == null)
            {
                outputHF = new OutputHF_WQ(m_model, nameWQ);
            }
            bool isOpenedOut = outputHF.IsOpened;
            if (!isOpenedOut)
            {
                outputHF.Open(nameWQ);
            }
            m_clsOpt = lyrOpts.ClassOption;
            m_lyrOpt = lyrOpts.LegacyLayerOption();

            //Get total number of snapshots
            outputHF.ReadTimes();
            if (outputHF.Times == null)
            {
                outputHF.Times = new double[outputHF.SnapShots];
            }

            // The first time is always replaced with the run's start time, whatever value was
            // read.
            outputHF.Times[0] = m_model.JsonInputData.RunControl.Timing.StartTime;
            snapShots = outputHF.SnapShots;
            ArrayResize.Resize2D(ref data, snapShots, 3);
            value = new float[snapShots][];

            // open output
            string nameHydro = System.IO.Path.Combine(m_model.WorkPath, "#output\\" + string.Format("{0}{1}.OUT", "HFRE_HYD_", (rowIndex + 1).ToString("000")));

            if (!System.IO.File.Exists(nameHydro))
            {
                if (!isOpenedOut)
                {
                    outputHF.Close();
                }
                return null;
            }

            // Unlike the WQ output, the hydro output is never created here; it must be supplied by
            // the caller.
            bool isOpenedHyd = outputHydHF.IsOpened;
            if (!isOpenedHyd)
            {
                outputHydHF.Open(nameHydro);
            }
            if (outputHydHF.Times == null)
            {
                outputHydHF.Times = new double[outputHydHF.SnapShots];
            }
            outputHydHF.Times[0] = m_model.JsonInputData.RunControl.Timing.StartTime;

            IODiagnostic.Instance.Reset(snapShots);

            float[][] depth = null;

            Utilities.isEscape = false;//Escape away from Long Progress
            BioOpt = (WQBioGrowthFactorOptions)lyrOpts.WQOption;
            int xCnt = 0;  //time count
            int xLast = -1;

            for (int i = 0; i < snapShots; i++)
            {
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    snapShots = i;
                    break;
                }

                // Snapshots outside the window are skipped, and their rows stay as allocated.
                if (MathHelpers.IsBetween(outputHF.Times[i], timeBegin, timeEnd))
                {
                    value[0] = GetLayeredValuesHF(0, i, lyrOpts.ClassOption, rowIndex, cellSize, index, outputHF, cell);
                    if (value[0] == null)
                    {
                        // No more data, stop loop
                        snapShots = i;
                        break;
                    }
                    // Only layer options -2 and -3 read HF depth. Option -3 also reads a second HF
                    // value as elevation. Missing reads fall back to the cell's Depth and BELV.
                    if (lyrOpts.LegacyLayerOption() == -2 || lyrOpts.LegacyLayerOption() == -3)
                    {
                        //Get the snap shot hydro data
                        depth = outputHydHF.ReadDataHF(Parameters.HFHD, i, cellSize, index, cell);
                        float depth1 = depth != null ? depth[0][0] : cell.Depth;
                        float elevation = 0;
                        if (lyrOpts.LegacyLayerOption() == -3)
                        {
                            depth = outputHydHF.ReadDataHF(Parameters.HFHP, i, cellSize, index, cell);
                            elevation = depth != null ? depth[0][0] : cell.BELV;
                        }
                        data[i] = VerticalAggregation.AggregationWCbyCell(m_model, cell,
                            lyrOpts.LegacyLayerOption(),
                            value[0], depth1, elevation, lyrOpts.LegacyLevel()
                            );
                    }
                    else
                    {
                        // Other layer options aggregate with depth and elevation passed as 0.
                        data[i] = VerticalAggregation.AggregationWCbyCell(m_model, cell,
                            lyrOpts.LegacyLayerOption(),
                            value[0], 0, 0, lyrOpts.LegacyLevel()
                            );
                    }
                    // xCnt counts snapshots in the window and xLast records the last one kept,
                    // which together set the final row count.
                    xCnt++;
                    xLast = i;
                }
                if (outputHF.Times !=null && i < outputHF.Times.Length)
                IODiagnostic.Instance.UpdateProgress(snapShots, i, outputHF.Times[i],
                    m_model.JsonInputData.RunControl.Timing.EndTime, skipUpdates: true);
            }

            // close the output
            times = outputHF.Times;

            // Both outputs are closed whenever they are open, including any the caller passed in
            // already open.
            if (outputHF.IsOpened)
            {
                outputHF.Close();
            }
            if (outputHydHF.IsOpened)
            {
                outputHydHF.Close();
            }

            // Rows stay indexed by snapshot and end at the last one kept.
            snapShots = xCnt < 1 ? 0 : xLast + 1;
            // Worked example: if snapshots 3 to 7 fall in the window, the result has 8 rows and
            // rows 0 to 2 are not filled. If no snapshot falls in the window, it has 0 rows.
            ArrayResize.Resize2D(ref data, snapShots, 3);

            return data;           
        }
        /// <summary>
        /// Sets BioOpt and the class option from the request, runs GetValues, and returns one
        /// class's [cell][layer] array.
        /// </summary>
        public override float[][] GetLayeredValues(double time, int timeIdx, FieldRequest lyrOpts, int[] cellList = null)
        {
            BioOpt = (WQBioGrowthFactorOptions)lyrOpts.WQOption;
            m_clsOpt = lyrOpts.ClassOption;
            var data = GetValues(time, timeIdx, cellList);
            if (data == null)
            {
                return null;
            }

            // With a single class, its slice is returned whatever ClassOption is.
            if (m_NC == 1)
            {
                return data[0];
            }

            // ClassOption values below 0 or above the class count give null. Values from 0 to m_NC
            // are passed on to GetClassValues.
            if (data == null || lyrOpts.ClassOption < 0 || lyrOpts.ClassOption > m_NC)
            {
                return null;
            }

            return GetClassValues(data, lyrOpts.ClassOption, cellList)[0];
        }
    }
}
