/*
 * Computes dimensionless growth-limitation factors for each algae class, grid cell and layer from
 * stored water quality results, and serves them as map layers, profiles and time series. BioOpt
 * picks the factor: a nutrient factor from RPOC plus LPOC, a phosphorus factor from DIP, a light
 * factor from an attenuated light profile and the light history kept on the WQ module, a
 * temperature curve, a depth-integrated density factor, the lesser nutrient factor, or the product
 * of all of them. BuildLayer2DH, BuildLayer2DV, GetLayeredValues and both time-series methods copy
 * the option from their LayerOptions into BioOpt before any values are read, because GetValues
 * reads BioOpt. GetValues gathers depth, suspended sediment, temperature and all water quality
 * classes for one time, and the time-series methods repeat this per time step or read
 * high-frequency output, then aggregate vertically.
 */
using System;
using System.IO;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC_IO.ByteData;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    /// <summary>
    /// Growth-factor parameter with one output class per algae group (m_NC comes from
    /// model.NALGAE). Every factor it produces is a unitless ratio, mostly between 0 and 1.
    /// </summary>
    public class BiotaGrowthFactor : WaterQuality
    {
        /// <summary>
        /// Built on the first GetValues call and reused afterwards. Its total of all sediment
        /// classes feeds the light extinction coefficient.
        /// </summary>
        private SuspendedSediment _suspendedSediment;
        /// <summary>
        /// Built on the first GetValues call and reused. Only the first class of its values, the
        /// temperature per cell and layer, is used.
        /// </summary>
        private Temperature _temperature;
        /// <summary>
        /// Chosen factor shared by all methods of the instance. It keeps whatever option was set
        /// last, so GetValues reflects the most recent entry point that assigned it.
        /// </summary>
        private WQBioGrowthFactorOptions BioOpt;

        /// <summary>
        /// The class count is read from model.NALGAE once, here. A later change to NALGAE does not
        /// resize the output of this instance.
        /// </summary>
        public BiotaGrowthFactor(Model model, Parameters parId)
            : base(model, parId)
        {
            Name = "Growth Factor";
            Desc = "Growth Factor";
            Abbr = "Biota";

            m_units = new Units[] { new UnitDimensionless(), new UnitDimensionless() };
            m_NC = m_model.NALGAE;
        }

        /// <summary>
        /// Uses the growth-factor parameter id.
        /// </summary>
        public BiotaGrowthFactor(Model model)
            : this(model, Parameters.WQ_Growth_Factor)
        {
        }

        public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
        {
            // Assigned before the base call so that any values computed while the layer is built
            // use the requested factor.
            BioOpt = (WQBioGrowthFactorOptions)lyrOpts.WQOption;
            base.BuildLayer2DH(ref layer, time, timeIdx, lyrOpts);
            // A layer the user has edited keeps its own option and name. Only layers that are
            // still unedited get the option and a generated name that includes the layer suffix.
            if (layer != null && (!layer.IsUserChanged))
            {
                layer.WQOption = lyrOpts.WQOption;
                layer.Name = GetLyrName(m_model, lyrOpts, false, true);
            }
        }

        /// <summary>
        /// BioOpt is not used, and lname stays empty. The result is exactly GetLyrName with no
        /// layer suffix.
        /// </summary>
        public static string NameWithUnit(WQBioGrowthFactorOptions BioOpt, Model model, LayerOptions lyrOpts, bool isLegend = false)
        {
            var lname = "";
            return GetLyrName(model, lyrOpts, isLegend) + lname;
        }
        public static string GetLyrName(Model model, LayerOptions lyrOpts, bool isLegend = false, bool uselyr = false, bool isshort = false)
        {
            var lname = "";
            // The vertical layer suffix is computed only when uselyr is true. Otherwise it is an
            // empty string.
            var lyr = uselyr ? VerticalAggregation.LayerName(lyrOpts.LayerOption, model.Grid.KC, lyrOpts.Level) : "";
            // ClassOption is 1-based for single classes, so ClassOption 3 selects Classes[2].
            // ClassOption 0, the total, gets no class index. A negative value falls into the else
            // branch with index 0.
            var clsopt = lyrOpts.ClassOption > 0 ? lyrOpts.ClassOption - 1 : 0;
            if (lyrOpts.ClassOption == 0)
            {
                // The total name never gets the layer suffix, even when uselyr is true.
                lname = $"Total Biota: Growth Factor";
            }
            else
            {
                lname = "";
                // The readable text of the growth-factor option comes from its enum description.
                var opt = Utilities.GetDescription((WQBioGrowthFactorOptions)lyrOpts.WQOption);
                // A class whose name contains "biota" in any letter case gets no label text. Only
                // the layer suffix is appended to it.
                if (model.PhytoModule.Classes[clsopt].Name.ToLower().IndexOf("biota") == -1)
                {
                    if (isshort)
                    {
                        lname = $"{model.PhytoModule.Classes[clsopt].Name}, {opt}";
                    }
                    else
                    {
                        lname = $"Biota: {model.PhytoModule.Classes[clsopt].Name}: Growth Factor: {opt}";
                    }

                }

                lname += lyr;
            }

            return lname;
        }
        /// <summary>
        /// Works out the nutrient, phosphorus, light and temperature factors of one class in one
        /// cell and layer in a single pass, using the same formulas as the private Calculate
        /// helpers. All outputs start as NaN. If a step throws, the message goes to the console and
        /// every output not yet assigned stays NaN. WQTTB and WQHTT are the two light levels
        /// inserted into the light formula. The call also rewrites the light history fields on
        /// model.WQModule.
        /// </summary>
        public void Get_Algae_Limits(Model model, float[][] temp, float[] depth, float[][][] WQ, float[][] sedWC, int L, int cellIdx, int clsIdx, int k, int timeIdx, double time,
            double WQTTB, double WQHTT, out double limN, out double limP, out double limS, out double limL, out double limT)
        {
            double Is0 = 0, Is1 = 0, trmss, LampO2;
            double TIM1;
            double PMIN, HS, FD;
            double PIter3, HT, ke;
            double tau3;
            double DELTZ;
            double MPB, KTG, KHNG, KHPG;
            double LIMT;
            double ap, TSAmmN;

            // Keeps the ratio denominators from being exactly zero.
            double small = 1e-18;
            limN = Double.NaN;
            limP = Double.NaN;
            limS = Double.NaN;
            limL = Double.NaN;
            limT = Double.NaN;


            try
            {
                var wqModule = model.WQModule;

                // Negative concentrations are clamped to zero, so each ratio falls in [0, 1).
                // Example: POC 2 with half-saturation 2 gives 2/(4+1e-18), about 0.5.
                var RPOC = Math.Max(WQ[10][cellIdx][k], 0);
                var LPOC = Math.Max(WQ[11][cellIdx][k], 0);
                var DIP = Math.Max(WQ[6][cellIdx][k], 0);

                var POC = RPOC + LPOC;

                var phyto = m_model.PhytoModule.Classes[clsIdx];
                MPB = phyto.growth.nitrogen_half_saturation;
                KHPG = phyto.growth.phosphorus_half_saturation;
                ke = phyto.growth.optimal_depth;
                ap = phyto.growth.optimal_growth.lower_temperature;
                KHNG = phyto.growth.optimal_growth.lower_coefficient;
                TSAmmN = phyto.growth.optimal_growth.upper_temperature;
                KTG = phyto.growth.optimal_growth.upper_coefficient;

                // A half-saturation of zero or below means no limitation: the factor is 1.
                if (MPB > 0) limN = POC / (MPB + POC + small);
                else limN = 1.0;

                if (KHPG > 0) limP = DIP / (KHPG + DIP + small);
                else limP = 1.0;

                WaterQuality wq = (WaterQuality)m_model.GetParameter(Parameters.WaterQuality);
                var wqSavedIdx = wq.IndexWQSaved(timeIdx);
                // Total light extinction for this cell and layer, taken at the water quality
                // output index that matches timeIdx.
                var KeTot = EVRALIX.EFDC.WaterQuality.GetLightExtinction(model, L, cellIdx, k, timeIdx, sedWC, WQ, wqSavedIdx);

                // At the first time index, with IWQSUN below 2, or with NASER below 1, all four
                // stored light values are set to I0*PARadj. The blend at Is0 then reduces to
                // (CIa+CIb+CIc)*I0*PARadj. These fields live on the shared WQ module, so every
                // later caller sees them.
                if (timeIdx == 0 || wqModule.IWQSUN < 2 || (model.NASER < 1))
                {
                    wqModule.WQI0 = wqModule.I0 * wqModule.PARadj;
                    wqModule.WQI1 = wqModule.I0 * wqModule.PARadj;
                    wqModule.WQI2 = wqModule.I0 * wqModule.PARadj;
                    wqModule.WQI3 = wqModule.I0 * wqModule.PARadj;
                }
                else if (wqModule.IWQSUN == 2 && (model.NASER > 0))
                {
                    //need to caculate WQI0, WQI1, WQI2

                    WaterQuality.Set_SolarRad2(m_model, time);

                    // BigTime is the whole-day part of the model time. When the time lies within one
                    // output interval past a day boundary and BigTime is above zero, the stored
                    // light history shifts one step, WQI1→WQI2→WQI3, before Is0 is blended.
                    int BigTime = (int)time;
                    // The time past the day must be under one output interval in days: TREF divided
                    // by NPPPH, divided by 86400 seconds.
                    bool IsNewTime1 = (time > BigTime) && time - BigTime < m_model.Timing.TREF / m_model.Linkage.NPPPH / 86400.0;
                    // Example: TREF 3600 and NPPPH 1 give a window of 3600/86400, about 0.042 day.
                    // Time 5.03 shifts the history, while 5.05 and 0.03 (BigTime 0) do not.
                    if (IsNewTime1 && BigTime > 0)
                    {
                        wqModule.WQI3 = wqModule.WQI2;
                        wqModule.WQI2 = wqModule.WQI1;
                    }

                }


                // IsMIN is a floor for the attenuated light used below.
                trmss = wqModule.IsMIN;

                // With any IWQSUN above zero the water quality day fraction WQFD is used.
                // Otherwise the general FD is used.
                if (wqModule.IWQSUN > 0)
                {
                    FD = wqModule.WQFD;
                }
                else
                {
                    FD = wqModule.FD;
                }

                // Weighted blend of three stored light values. IWQSUN 2 uses WQI0 through WQI2,
                // and any other setting uses WQI1 through WQI3.
                if (wqModule.IWQSUN == 2)
                {
                    Is0 = wqModule.CIa * wqModule.WQI0 + wqModule.CIb * wqModule.WQI1 + wqModule.CIc * wqModule.WQI2;
                }
                else
                {
                    Is0 = wqModule.CIa * wqModule.WQI1 + wqModule.CIb * wqModule.WQI2 + wqModule.CIc * wqModule.WQI3;
                }

                // Light attenuated over the class's optimal_depth at the local extinction, never
                // below IsMIN. Example: Is0 100, KeTot 0.5, depth 2 gives 100*e^-1, about 36.8.
                Is1 = Math.Max(Is0 * Math.Exp(-KeTot * ke), trmss);

                // 2.718 is e to three decimals and serves as a constant factor in HT.
                LampO2 = 2.718;
                DELTZ = 0.0;
                if (depth != null)
                {
                    // Layer thickness is the layer fraction from DZCK times the water depth. With
                    // no depth array it stays 0, which makes PIter3, HT and the light factor 0.
                    DELTZ = model.Grid.DZCK(L, k, 1f) * depth[cellIdx];
                }

                PIter3 = 0.0;
                if (DELTZ != 0)
                {
                    PIter3 = 1.0 / DELTZ;
                }

                HT = 0.0;
                if (KeTot != 0)
                {

                    // HT = FD*e/(DELTZ*KeTot). Zero extinction gives 0 instead of dividing by
                    // zero.
                    HT = FD * (LampO2 * PIter3) / KeTot;
                }

                HS = WQHTT;
                tau3 = Math.Exp(-HS / (FD * Is1));
                PMIN = Math.Exp(-WQTTB / (FD * Is1));
                // The light factor is HT*(exp(-WQTTB/(FD*Is1)) - exp(-WQHTT/(FD*Is1))), with HS
                // taking WQHTT.
                limL = HT * (PMIN - tau3);

                // Temperature factor: 1 between the lower and upper optimal temperatures, and a
                // Gaussian drop outside them. Example: lower 20, coefficient 0.01, T 15 gives
                // exp(-0.25), about 0.78.
                LIMT = 1.0;
                TIM1 = temp[cellIdx][k];
                if (TIM1 < ap)
                {
                    LIMT = Math.Exp(-KHNG * (TIM1 - ap) * (TIM1 - ap));
                }
                else if (TIM1 > TSAmmN)
                {
                    LIMT = Math.Exp(-KTG * (TIM1 - TSAmmN) * (TIM1 - TSAmmN));
                }
                limT = LIMT;
            }
            catch (Exception ex)
            {
                // The error is only printed. Outputs not yet assigned stay NaN, and the caller
                // gets no exception.
                Console.Write(ex.Message);
            }

        }

        /// <summary>
        /// Nutrient factor POC/(nitrogen_half_saturation + POC), using RPOC (index 10) plus LPOC
        /// (index 11). There is no zero check on the half-saturation, unlike Get_Algae_Limits. A
        /// zero half-saturation gives almost 1 for any positive POC and 0 when POC is 0. On an
        /// exception limN stays NaN.
        /// </summary>
        private void CalculateLimN(float[][][] WQ, int cellIdx, int clsIdx, int k, out double limN)
        {
            double small = 1e-18;
            limN = Double.NaN;
            double lim_N;

            try
            {
                // Concentrations are indexed by cell position and layer, with negative values
                // clamped to zero.
                var RPOC = Math.Max(WQ[10][cellIdx][k], 0);
                var LPOC = Math.Max(WQ[11][cellIdx][k], 0);

                var POC = RPOC + LPOC;

                var phyto = m_model.PhytoModule.Classes[clsIdx];
                var MPB = phyto.growth.nitrogen_half_saturation;

                // Example: POC 1 and half-saturation 3 give 1/4 = 0.25.
                lim_N = POC / (MPB + POC + small);
                limN = lim_N;
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
            }
        }

        /// <summary>
        /// Phosphorus factor DIP/(phosphorus_half_saturation + DIP), using DIP at index 6. As with
        /// limN there is no zero check: a zero half-saturation gives about 1 for positive DIP and 0
        /// when DIP is 0. Example: DIP 0.02 and half-saturation 0.01 give about 0.667.
        /// </summary>
        private void CalculateLimP(float[][][] WQ, int cellIdx, int clsIdx, int k, out double limP)
        {
            double small = 1e-18;
            limP = Double.NaN;
            double lim_P;

            try
            {
                var DIP = Math.Max(WQ[6][cellIdx][k], 0);

                var phyto = m_model.PhytoModule.Classes[clsIdx];
                var KHPG = phyto.growth.phosphorus_half_saturation;

                lim_P = DIP / (KHPG + DIP + small);
                limP = lim_P;
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
            }
        }

        /// <summary>
        /// Same light formula as Get_Algae_Limits for one cell and layer. GetValues passes the
        /// light at the bottom and top of the layer as WQTTB and WQHTT. Each call rewrites the WQI
        /// fields on the shared WQ module. During one GetValues pass it is called once per class,
        /// cell and layer, so the history shift below can run many times for a single time. The
        /// depth array is required here, and a failure leaves limL NaN.
        /// </summary>
        private void CalculateLimL(float[] depth, float[][][] WQ, float[][] sedWC, int L, int cellIdx, int clsIdx, int k, int timeIdx, double time, double WQTTB, double WQHTT, out double limL)
        {
            limL = Double.NaN;
            double Is0;
            double HS, HT;
            double Is, WQFD, trmss, PMIN;

            try
            {
                WaterQualityModule wqModule = m_model.WQModule;

                WaterQuality wq = (WaterQuality)m_model.GetParameter(Parameters.WaterQuality);
                var wqSavedIdx = wq.IndexWQSaved(timeIdx);
                var KeTot = EVRALIX.EFDC.WaterQuality.GetLightExtinction(m_model, L, cellIdx, k, timeIdx, sedWC, WQ, wqSavedIdx);

                var phyto = m_model.PhytoModule.Classes[clsIdx];
                var ke = phyto.growth.optimal_depth;

                // The reset rule matches Get_Algae_Limits: the first index, IWQSUN below 2, or
                // NASER below 1 puts all four history values at I0*PARadj.
                if (timeIdx == 0 || (wqModule.IWQSUN) < 2 || (m_model.NASER) < 1)
                {
                    wqModule.WQI0 = wqModule.I0 * wqModule.PARadj;
                    wqModule.WQI1 = wqModule.I0 * wqModule.PARadj;
                    wqModule.WQI2 = wqModule.I0 * wqModule.PARadj;
                    wqModule.WQI3 = wqModule.I0 * wqModule.PARadj;
                }
                else if (wqModule.IWQSUN == 2 && (m_model.NASER) > 0)
                {
                    //need to caculate WQI0, WQI1, WQI2

                    WaterQuality.Set_SolarRad2(m_model, time);

                    // Whole-day part of the time. The shift happens only just after a day
                    // boundary, within one output interval, and never on day 0.
                    int BigTime = (int)time;
                    bool IsNewTime1 = (time > BigTime) && time - BigTime < m_model.Timing.TREF / m_model.Linkage.NPPPH / 86400.0;
                    if (IsNewTime1 && BigTime > 0)
                    {
                        wqModule.WQI3 = wqModule.WQI2;
                        wqModule.WQI2 = wqModule.WQI1;
                    }
                }

                if (wqModule.IWQSUN > 0)
                {
                    WQFD = wqModule.WQFD;
                }
                else
                {
                    WQFD = wqModule.FD;
                }

                if (wqModule.IWQSUN == 2)
                {
                    Is0 = wqModule.CIa * wqModule.WQI0 + wqModule.CIb * wqModule.WQI1 + wqModule.CIc * wqModule.WQI2;
                }
                else
                {
                    Is0 = wqModule.CIa * wqModule.WQI1 + wqModule.CIb * wqModule.WQI2 + wqModule.CIc * wqModule.WQI3;
                }
                trmss = wqModule.IsMIN;
                // Light at the class's optimal depth below the layer, floored at IsMIN.
                Is = Math.Max(Is0 * Math.Exp(-KeTot * ke), trmss);

                var LampO2 = 2.718;
                // Layer thickness from the layer fraction times the cell depth. A zero thickness
                // makes PIter3 and so HT equal to 0.
                var DELTZ = m_model.Grid.DZCK(L, k, 1f) * depth[cellIdx];
                var PIter3 = DELTZ != 0.0 ? 1.0 / DELTZ : 0.0;

                // HT = WQFD*e/(thickness*KeTot), or 0 when KeTot is 0.
                HT = KeTot != 0.0 ? WQFD * (LampO2 * PIter3) / KeTot : 0.0;
                HS = WQHTT;
                var tau3 = Math.Exp(-HS / (WQFD * Is));
                PMIN = Math.Exp(-WQTTB / (WQFD * Is));

                // Difference of the two exponential terms for the bottom and top light levels,
                // scaled by HT.
                var limit = HT * (PMIN - tau3);
                limL = limit;
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
            }

        }

        /// <summary>
        /// Temperature factor using the class's optimal range. Example above the range: upper 30,
        /// coefficient 0.005, T 34 gives exp(-0.08), about 0.92. Inside the range the factor is 1.
        /// On an exception it stays NaN.
        /// </summary>
        private void CalculateLimT(float[][] temp, int cellIdx, int clsIdx, int k, out double limT)
        {
            limT = Double.NaN;
            double LIMT;

            try
            {
                var TIM1 = temp[cellIdx][k];

                var phyto = m_model.PhytoModule.Classes[clsIdx];

                var ap = phyto.growth.optimal_growth.lower_temperature;
                var KHNG = phyto.growth.optimal_growth.lower_coefficient;
                var TSAmmN = phyto.growth.optimal_growth.upper_temperature;
                var KTG = phyto.growth.optimal_growth.upper_coefficient;
                LIMT = 1.0;
                if (TIM1 < ap)
                {
                    LIMT = Math.Exp(-KHNG * (TIM1 - ap) * (TIM1 - ap));
                }
                else if (TIM1 > TSAmmN)
                {
                    LIMT = Math.Exp(-KTG * (TIM1 - TSAmmN) * (TIM1 - TSAmmN));
                }

                limT = LIMT;
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
            }

        }

        /// <summary>
        /// Density factor for the whole water column of one cell. The class concentration at WQ
        /// index 19+clsIdx is summed over the layers from the cell's bottom layer KL-1 to the top.
        /// The sum is multiplied by the bottom layer's thickness, and the factor is 1 -
        /// total/(total + KHDENS). Example: summed concentration 3 and bottom thickness 0.5 give
        /// 1.5. With KHDENS 1.5 the factor is 0.5. A zero total with zero KHDENS gives NaN.
        /// </summary>
        private void CalculateLimDensity(float[] depth, float[][][] WQ, int L, int cellIdx, int clsIdx, out double limD)
        {
            limD = Double.NaN;
            double LIMD;

            try
            {
                LIMD = 1f;
                float phytoTot = 0f;
                // WQ is indexed by cell position (cellIdx) while the grid uses the cell number L.
                for (int ik = m_model.Grid.Cells[L].KL - 1; ik < m_model.Grid.KC; ik++)
                {
                    phytoTot += WQ[19 + clsIdx][cellIdx][ik];
                }

                var k = m_model.Grid.Cells[L].KL - 1;
                var dz = depth[cellIdx] * m_model.Grid.Cells[L].DZC[k];
                phytoTot *= dz;

                var phyto = m_model.PhytoModule.Classes[clsIdx];
                var KHDENS = phyto.growth.plant_density_half_saturation_factor;


                LIMD = 1 - phytoTot / (phytoTot + KHDENS);

                limD = LIMD;
            }
            catch (Exception ex)
            {
                Console.Write(ex.Message);
            }

        }

        // Returns two arrays WQSolRad, WQSolRadTot
        private Tuple<double[][], double[]> GetWQSolarRadiation(double time, int timeIdx, float[] depth, float[][] sedWC, float[][][] WQ, int[] cellList = null)
        {
            // LC counts either all grid cells or only the listed cells. The arrays below are
            // indexed by position in that list.
            int LC = cellList == null ? m_model.Grid.LC : cellList.Length;
            int KC = m_model.Grid.KC;
            WaterQualityModule wqModule = m_model.WQModule;

            float[][] WQSolarRadiation = null;
            ArrayResize.Resize2D(ref WQSolarRadiation, LC, KC);

            double[] WQI0RadTot = new double[LC];
            double[][] WQSolRad = null;
            double[] WQSolRadTot = new double[LC];
            ArrayResize.Resize2D(ref WQSolRad, LC, KC);

            var WQSUN = wqModule.PARadj;
            SolarRadiation solRad = (SolarRadiation)m_model.GetParameter(Parameters.AtmSolarRadiation);

            // Surface solar radiation for all cells, read with default layer options. Only its
            // first row is copied into the top layer slot.
            float[][] sunrad = solRad.GetVerticallyAggregatedValues(time, timeIdx, new LayerOptions(), null);
            for (int icellIdx = 0; icellIdx < LC; icellIdx++)
            {
                WQSolarRadiation[icellIdx][KC - 1] = sunrad[0][icellIdx];
            }

            var L = 0;
            float SUNTMP = wqModule.I0;

            for (var icellIdx = 0; icellIdx < LC; icellIdx++)
            {
                // With IWQSUN 2 the surface light is PARadj*2.065 times the cell's solar
                // radiation. Otherwise it is I0*PARadj for every cell. Example: PARadj 0.43 and
                // radiation 500 give about 444.
                WQI0RadTot[icellIdx] = wqModule.IWQSUN == 2 ? WQSUN * 2.065 * WQSolarRadiation[icellIdx][KC - 1] : SUNTMP * WQSUN;
            }

            WaterQuality wq = (WaterQuality)m_model.GetParameter(Parameters.WaterQuality);
            var wqSavedIdx = wq.IndexWQSaved(timeIdx);

            for (var icellIdx = 0; icellIdx < LC; icellIdx++)
            {
                L = cellList == null ? icellIdx : cellList[icellIdx];
                // Walks down from the top layer KC-1. WQSolRad[k] holds the light entering layer k
                // from above. WQSolRadTot holds the light leaving the layer just handled, and
                // after layer 0 it is the light below the bottom.
                for (var ikIdx = KC - 1; ikIdx >= 0; ikIdx--)
                {
                    double KeTot = EVRALIX.EFDC.WaterQuality.GetLightExtinction(m_model, L, icellIdx, ikIdx, timeIdx, sedWC, WQ, wqSavedIdx);

                    if (ikIdx == KC - 1)
                    {
                        WQSolRad[icellIdx][ikIdx] = WQI0RadTot[icellIdx];
                        // Light at the bottom of the layer is the incoming light times
                        // exp(-KeTot*thickness). Example: 100 in, KeTot 0.5 and thickness 2 give
                        // 100*e^-1, about 36.8, which becomes the light entering the next layer
                        // down.
                        WQSolRadTot[icellIdx] = WQI0RadTot[icellIdx] * Math.Exp(-KeTot * m_model.Grid.DZCK(L, ikIdx, 1f) * depth[icellIdx]);
                    }
                    else
                    {
                        WQSolRad[icellIdx][ikIdx] = WQSolRadTot[icellIdx];
                        WQSolRadTot[icellIdx] = WQSolRad[icellIdx][ikIdx] * Math.Exp(-KeTot * m_model.Grid.DZCK(L, ikIdx, 1f) * depth[icellIdx]);
                    }
                }
            }

            return Tuple.Create(WQSolRad, WQSolRadTot);
        }


        /// <summary>
        /// Returns a [class][cell position][layer] array for the factor in BioOpt at one time.
        /// Layers below a cell's bottom layer stay 0. The result is null when water depth or
        /// temperature is not available. If an exception is caught, the partly filled array is
        /// still returned.
        /// </summary>
        public override float[][][] GetValues(double time, int timeIdx, int[] cellList = null)
        {
            float[][][] vals = null;
            try
            {
                float[] depth = m_model.Results.GetWaterDepth(time, timeIdx, cellList);
                if (depth == null) return null;

                // The time index is resolved through GetTimeIdx before the sediment and water
                // quality reads.
                timeIdx = GetTimeIdx(time, timeIdx);
                if (_suspendedSediment == null) _suspendedSediment = new SuspendedSediment(m_model, Parameters.TSS);
                var sedWC = _suspendedSediment.GetTotalClasses(time, timeIdx, cellList);

                if (_temperature == null) _temperature = new Temperature(m_model);
                var tempClasses = _temperature.GetValues(time, timeIdx, cellList);
                float[][] temp = null;
                if (tempClasses != null && tempClasses.Length > 0)
                {
                    temp = tempClasses[0];
                }
                else
                {
                    return null;
                }

                int cellCount = cellList == null ? m_model.Grid.LC : cellList.Length;

                var WQ = GetValuesAllClasses(time, timeIdx, cellList);
                vals = ArrayResize.New<float>(m_NC, cellCount, m_NK);

                bool uselimN, uselimP, uselimL, uselimT, uselimDensity = false;
                // The nutrient-minimum and net options need both nutrient factors. Net also needs
                // light, temperature and density.
                uselimN = BioOpt == WQBioGrowthFactorOptions.Nitrogen_Limitation ||
                         BioOpt == WQBioGrowthFactorOptions.Limiting_Nutrient_PorN ||
                         BioOpt == WQBioGrowthFactorOptions.Net_Growth_Factor;

                uselimP = BioOpt == WQBioGrowthFactorOptions.Phosphorous_Limitation ||
                         BioOpt == WQBioGrowthFactorOptions.Limiting_Nutrient_PorN ||
                         BioOpt == WQBioGrowthFactorOptions.Net_Growth_Factor;

                uselimL = BioOpt == WQBioGrowthFactorOptions.Light_Limitation ||
                         BioOpt == WQBioGrowthFactorOptions.Net_Growth_Factor;

                uselimT = BioOpt == WQBioGrowthFactorOptions.Temperature_Limitation ||
                         BioOpt == WQBioGrowthFactorOptions.Net_Growth_Factor;

                uselimDensity = BioOpt == WQBioGrowthFactorOptions.Density_Limitation ||
                         BioOpt == WQBioGrowthFactorOptions.Net_Growth_Factor;


                double[][] WQSolRad = null;
                double[] WQSolRadTot = null;
                // The light profile is built once per call, and only when light is involved, after
                // the solar radiation for this time has been set.
                if (uselimL)
                {
                    WaterQuality.Set_SolarRad(m_model, time);
                    var tops = GetWQSolarRadiation(time, timeIdx, depth, sedWC, WQ, cellList);
                    WQSolRad = tops.Item1;
                    WQSolRadTot = tops.Item2;
                }

                for (int clsIdx = 0; clsIdx < m_NC; clsIdx++)
                {
                    bool allwaterCell = m_model.PhytoModule.Classes[clsIdx].mobility_flag == 0;
                    // With the density option, only classes whose mobility_flag is 0 are computed,
                    // and the rest stay 0. Every other option computes all classes.
                    if ((BioOpt == WQBioGrowthFactorOptions.Density_Limitation && allwaterCell) || BioOpt != WQBioGrowthFactorOptions.Density_Limitation)
                    {
                        for (var icellIdx = 0; icellIdx < cellCount; icellIdx++)
                        {
                            int L = cellList == null ? icellIdx : cellList[icellIdx];

                            int kbStart = m_model.Grid.Cells[L].KL - 1;
                            for (int ik = kbStart; ik < m_NK; ik++)
                            {
                                // Unused factors default to 0, except density, which defaults to 1
                                // so it does not change a product.
                                double limN = 0, limP = 0, limL = 0, limT = 0, limD = 1;
                                if (uselimN) //Limit of Nitrogen
                                {
                                    CalculateLimN(WQ, icellIdx, clsIdx, ik, out limN);
                                }

                                if (uselimP) //Limit of Phosphorus
                                {
                                    CalculateLimP(WQ, icellIdx, clsIdx, ik, out limP);
                                }

                                if (uselimL) //Limit of Light
                                {
                                    // For layer 0 the light below the layer comes from
                                    // WQSolRadTot. For higher layers it is the light entering the
                                    // layer beneath, WQSolRad[ik-1]. Either way it is the light at
                                    // the bottom of layer ik, while wd_I0 is the light at its top.
                                    var rd_I0 = (double)(ik == 0 ? WQSolRadTot[icellIdx] : WQSolRad[icellIdx][ik - 1]);
                                    var wd_I0 = (double)WQSolRad[icellIdx][ik];

                                    CalculateLimL(depth, WQ, sedWC, L, icellIdx, clsIdx, ik, timeIdx, time, rd_I0, wd_I0, out limL);
                                }

                                if (uselimT) //Limit of Temperature
                                {
                                    CalculateLimT(temp, icellIdx, clsIdx, ik, out limT);
                                }

                                if (uselimDensity) //Whole Cell Limit of Density
                                {
                                    CalculateLimDensity(depth, WQ, L, icellIdx, clsIdx, out limD);
                                }

                                switch (BioOpt)
                                {
                                    case WQBioGrowthFactorOptions.Phosphorous_Limitation:
                                        vals[clsIdx][icellIdx][ik] = (float)limP;
                                        break;
                                    case WQBioGrowthFactorOptions.Nitrogen_Limitation:
                                        vals[clsIdx][icellIdx][ik] = (float)limN;
                                        break;
                                    case WQBioGrowthFactorOptions.Limiting_Nutrient_PorN:
                                        // The lower nutrient factor wins. When the two are equal,
                                        // the phosphorus factor is stored.
                                        if (limN < limP)
                                        {
                                            vals[clsIdx][icellIdx][ik] = (float)limN;
                                        }
                                        else
                                        {
                                            vals[clsIdx][icellIdx][ik] = (float)limP;
                                        }
                                        break;
                                    case WQBioGrowthFactorOptions.Light_Limitation:
                                        vals[clsIdx][icellIdx][ik] = (float)limL;
                                        break;
                                    case WQBioGrowthFactorOptions.Temperature_Limitation:
                                        vals[clsIdx][icellIdx][ik] = (float)limT;
                                        break;
                                    case WQBioGrowthFactorOptions.Density_Limitation:
                                        // The density factor describes the whole column, so it is
                                        // stored once at layer index 0. The break below ends the
                                        // layer loop after one pass.
                                        vals[clsIdx][icellIdx][0] = (float)limD;
                                        break;
                                    case WQBioGrowthFactorOptions.Net_Growth_Factor:
                                        var limNP = limN < limP ? limN : limP;
                                        // Example: N 0.5, P 0.8, T 0.9, L 0.4, D 1 gives
                                        // 0.5*0.9*0.4*1 = 0.18.
                                        vals[clsIdx][icellIdx][ik] = (float)(limNP * limT * limL * limD);
                                        break;
                                }

                                // A NaN, for instance from a helper that caught an exception, is
                                // stored as 0.
                                if (float.IsNaN(vals[clsIdx][icellIdx][ik])) vals[clsIdx][icellIdx][ik] = 0;

                                if (BioOpt == WQBioGrowthFactorOptions.Density_Limitation)
                                {
                                    break;
                                }
                            }

                        }
                    }

                }

            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
            }
            return vals;
        }

        public override float[][] BuildLayer2DV(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts, int[] cellList)
        {
            // The option and class are set before the base call, so any values it reads use them.
            BioOpt = (WQBioGrowthFactorOptions)lyrOpts.WQOption;
            m_clsOpt = lyrOpts.ClassOption;
            float[][] vals = base.BuildLayer2DV(ref layer, time, timeIdx, lyrOpts, cellList);

            // The layer is refreshed with its own stored option and DO cutoff, not with
            // lyrOpts.WQOption.
            UpdateLayer2DV(lyrOpts.ClassOption, lyrOpts.Level, layer.WQOption, layer.DOCutoff, ref layer, false);

            return vals;
        }
        /// <summary>
        /// Builds a [cell][time step][value] series for the listed cells between two time indices.
        /// cellList must be given, because its length is read directly. timeIdxEnd is clamped to
        /// the available times. If the user escapes or a step yields no values, the loop stops and
        /// timeIdxEnd is moved back to the last completed step. Dry cells (depth at or below HOFF)
        /// become NaN. An exception is sent to Sentry and the values gathered so far are returned.
        /// </summary>
        public override float[][][] GetTimeSeriesValues(int timeIdxBegin, ref int timeIdxEnd, LayerOptions lyrOpts, int[] cellList, IODiagnostic m_diag = null)
        {
            float[][][] values = null;
            try
            {
                double[] times = m_model.GetTimes(ID);
                timeIdxEnd = times != null ? Math.Min(timeIdxEnd, times.Length - 1) : timeIdxEnd;
                int timesCount = timeIdxEnd - timeIdxBegin + 1;
                int cellCount = cellList.Length;
                int L, t;

                float[][][] classes = new float[1][][];
                // Each entry starts with 3 slots. In the normal branch the row is replaced by the
                // array from the vertical aggregation.
                ArrayResize.Resize3D(ref values, cellCount, timesCount, 3);

                // Readers are opened only if they were closed, and the flags record which ones
                // this method opened so only those are closed at the end.
                bool opened = m_out != null ? m_out.IsOpened : false;
                if (m_out != null && !opened) m_out.Open(false);

                OutputWS ws = m_model.Results.OutputWS;
                bool wsOpened = ws != null ? ws.IsOpened : false;
                if (ws != null && !wsOpened) ws.Open(false);


                OutputWC wc = null;
                bool wcOpened = false;
                m_clsOpt = lyrOpts.ClassOption;
                m_lyrOpt = lyrOpts.LayerOption;
                BioOpt = (WQBioGrowthFactorOptions)lyrOpts.WQOption;
                if (m_model.Results.IsOutputWCReady)
                {
                    wc = m_model.Results.OutputWC;
                    wcOpened = wc.IsOpened;
                    if (!wcOpened) wc.Open(false);
                }

                Utilities.isEscape = false;
                if (m_diag != null) m_diag.Reset(timesCount);
                if (times != null) timeIdxEnd = timeIdxEnd >= times.Length ? times.Length - 1 : timeIdxEnd;

                double time = 0;
                double timeEnd = times == null ? m_model.Timing.TEND : times[timeIdxEnd];
                float[] bottEL = null;
                for (int tIdx = 0; tIdx < timesCount; tIdx++)
                {
                    t = timeIdxBegin + tIdx;
                    if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                    {
                        timesCount = tIdx;
                        timeIdxEnd = t - 1;
                        break;
                    }
                    // Without a time list every step uses TBEGIN.
                    time = times == null ? m_model.Timing.TBEGIN : times[t];
                    float[] waterElevation = m_model.Results.GetWaterDepth(time, t, cellList, false, false);
                    // Bottom elevation is read only for layer option -3, the one that needs it for
                    // aggregation.
                    if (lyrOpts.LayerOption == -3) bottEL = m_model.Results.GetBottomElevation(time, t, cellList);

                    if (lyrOpts.LayerOption == -4)
                    {
                        // withdrawal
                        int[] wlCells = GetBCCells(m_model, BCGroup);
                        float[][] wlValues = GetLayeredValues(-1, t, lyrOpts, wlCells);
                        // One withdrawal value is computed for the boundary group and written to
                        // slot 0 of every cell.
                        float withd = GetValue_Withdrawal(m_model, time, BCGroup, t, wlValues);
                        // With no layered values for the boundary cells, the series ends at the
                        // previous step.
                        if (wlValues == null)
                        {
                            timesCount = tIdx;
                            timeIdxEnd = t - 1;
                            break;
                        }

                        for (int cellIdx = 0; cellIdx < cellCount; cellIdx++)
                        {
                            L = cellList == null ? cellIdx : cellList[cellIdx];
                            Cell cell = m_model.Grid.Cells[L];
                            double depth = waterElevation != null ? waterElevation[cellIdx] : cell.Depth;
                            values[cellIdx][tIdx][0] = withd;

                            for (int i = 0; i < values[cellIdx][tIdx].Length; i++)
                            {
                                if (depth <= m_model.HOFF) values[cellIdx][tIdx][i] = float.NaN;
                            }

                        }

                    }

                    else
                    {
                        classes[0] = GetLayeredValues(time, t, lyrOpts, cellList);
                        // Missing layered values end the series at the previous step.
                        if (classes[0] == null)
                        {
                            timesCount = tIdx;
                            timeIdxEnd = t - 1;
                            break;
                        }

                        for (int cellIdx = 0; cellIdx < cellCount; cellIdx++)
                        {
                            L = cellList == null ? cellIdx : cellList[cellIdx];
                            Cell cell = m_model.Grid.Cells[L];
                            var depth = waterElevation != null ? waterElevation[cellIdx] : cell.Depth;
                            var bel = bottEL != null ? bottEL[cellIdx] : cell.BELV;
                            // The layered profile of the cell is aggregated with the cell's depth
                            // and bottom elevation. When the result arrays are absent, the grid
                            // cell's own Depth and BELV are used.
                            values[cellIdx][tIdx] = VerticalAggregation.ComputeVerticalAggregationByCell(m_model, cell, lyrOpts.LayerOption, classes[0][cellIdx], depth, bel, lyrOpts.Level);

                            for (int i = 0; i < values[cellIdx][tIdx].Length; i++)
                            {
                                if (depth <= m_model.HOFF) values[cellIdx][tIdx][i] = float.NaN;
                            }
                        }
                    }


                    if (m_diag != null) m_diag.UpdateText(timesCount, tIdx, time, timeEnd);
                }

                // Only readers opened here are closed, so readers the caller had open stay open.
                if (m_out != null && !opened) m_out.Close();
                if (wc != null && !wcOpened) wc.Close();
                if (ws != null && !wsOpened) ws.Close();

            }
            catch (Exception ex)
            {
                Sentry.SentrySdk.CaptureException(ex);
            }


            return values;
        }

        /// <summary>
        /// Builds the series for one cell from high-frequency output. The result has one row per
        /// snapshot, and snapshots outside [timeBegin, timeEnd] keep their initial 3-slot row. It
        /// returns null when the cell has no high-frequency location or when the water quality or
        /// hydrodynamic file is missing. Both readers are closed at the end if they are open,
        /// whoever opened them.
        /// </summary>
        public override float[][] GetTimeSeriesValuesHF(double timeBegin, double timeEnd, ref double[] times, float Tolerence, LayerOptions lyrOpts, Cell cell, Output outputHF, OutputHF_HYD outputHydHF = null, IODiagnostic m_diag = null)
        {
            float[][] vals = null;

            int subsetIdx, locIdx;
            float[][] WaterDepth = null;
            locIdx = GetLocationHF(cell, m_model, out subsetIdx);
            if (locIdx == int.MinValue) return null;

            // Number of locations in the subset, used to find this cell's data in each snapshot.
            int locCount = m_model.Linkage.Subsets[subsetIdx].Locations.Count;
            string fileName = GetFileNameHF(subsetIdx);
            if (!File.Exists(fileName))
            {
                return null;
            }
            if (outputHF == null)
            {
                outputHF = new OutputHF_WQ(m_model, fileName);
            }
            var opened = outputHF.IsOpened;
            if (!opened) outputHF.Open(fileName, true);

            m_clsOpt = lyrOpts.ClassOption;
            m_lyrOpt = lyrOpts.LayerOption;

            outputHF.ReadTimes(false, m_diag);

            // When the reader has no time list, one is allocated with a slot per snapshot. The
            // first time is then forced to TBEGIN.
            if (outputHF.Times == null) outputHF.Times = new double[outputHF.SnapShots];
            outputHF.Times[0] = m_model.Timing.TBEGIN;

            int timesCount = outputHF.SnapShots;
            ArrayResize.Resize2D<float>(ref vals, timesCount, 3);
            WaterDepth = new float[timesCount][];

            // The hydrodynamic file name uses the 1-based subset number padded to three digits:
            // subset 0 gives HFRE_HYD_001.OUT in the #output folder under WorkPath.
            string whpfName = Path.Combine(m_model.WorkPath, $"#output\\HFRE_HYD_{(subsetIdx + 1).ToString("000")}.OUT");
            if (!File.Exists(whpfName))
            {
                // The water quality reader is closed only if this method opened it.
                if (!opened) outputHF.Close();
                return null;
            }

            bool isOpenedHYD = outputHydHF.IsOpened;
            if (!isOpenedHYD) outputHydHF.Open(whpfName, true);

            if (outputHydHF.Times == null) outputHydHF.Times = new double[outputHydHF.SnapShots];
            outputHydHF.Times[0] = m_model.Timing.TBEGIN;

            if (m_diag != null) m_diag.Reset(timesCount);
            float[][] values = null;
            Utilities.isEscape = false;
            BioOpt = (WQBioGrowthFactorOptions)lyrOpts.WQOption;
            int iCount = 0;
            int iLast = -1;
            for (int i = 0; i < timesCount; i++)
            {
                if (Utilities.AskToESC("Loading Data") || Utilities.isEscape)
                {
                    timesCount = i;
                    break;
                }

                if (Utilities.IsBetween(outputHF.Times[i], timeBegin, timeEnd))
                {
                    WaterDepth[0] = GetLayeredValuesHF(0, i, lyrOpts.ClassOption, subsetIdx, locCount, locIdx, outputHF, cell);
                    if (WaterDepth[0] == null)
                    {
                        timesCount = i;
                        break;
                    }

                    // Options -2 and -3 need the water depth from the hydrodynamic output, and -3
                    // also needs the bottom elevation. When a read returns null, the cell's own
                    // Depth and BELV are used. Other options aggregate with depth and elevation 0.
                    if (lyrOpts.LayerOption == -2 || lyrOpts.LayerOption == -3)
                    {
                        values = outputHydHF.ReadDataHF(Parameters.WaterDepth, i, locCount, locIdx, cell);
                        var depth = values != null ? values[0][0] : cell.Depth;

                        float BEV = 0;
                        if (lyrOpts.LayerOption == -3)
                        {
                            values = outputHydHF.ReadDataHF(Parameters.Bottom_Elevation, i, locCount, locIdx, cell);
                            BEV = values != null ? values[0][0] : cell.BELV;
                        }
                        vals[i] = VerticalAggregation.ComputeVerticalAggregationByCell(m_model, cell, lyrOpts.LayerOption, WaterDepth[0], depth, BEV, lyrOpts.Level);
                    }
                    else
                    {
                        vals[i] = VerticalAggregation.ComputeVerticalAggregationByCell(m_model, cell, lyrOpts.LayerOption, WaterDepth[0], 0, 0, lyrOpts.Level);
                    }

                    // iLast records the last matched snapshot, which sets the length of the result
                    // below.
                    iCount++;
                    iLast = i;
                }

                if (m_diag != null && i < outputHF.Times.Length) m_diag.UpdateText(timesCount, i, outputHF.Times[i], m_model.Timing.TEND);

            }

            times = outputHF.Times;

            if (outputHF.IsOpened) outputHF.Close();
            if (outputHydHF.IsOpened) outputHydHF.Close();
            // Rows stay indexed by snapshot, so the rows end at the last matched snapshot, or
            // none are kept when none matched.
            timesCount = iCount < 1 ? 0 : iLast + 1;
            // Example: with snapshots 0 to 9 and the window matching 3 to 6, iLast is 6, so 7 rows
            // remain and rows 0 to 2 keep their initial values.
            ArrayResize.Resize2D(ref vals, timesCount, 3);

            return vals;
        }

        /// <summary>
        /// Sets the option and class, then computes all classes for one time and returns a single
        /// [cell][layer] array. With one class, that class is returned whatever ClassOption is.
        /// Otherwise a ClassOption below 0 or above m_NC gives null, and a valid one gives the
        /// first row of GetClassValues.
        /// </summary>
        public override float[][] GetLayeredValues(double time, int timeIdx, LayerOptions lyrOpts, int[] cellList = null)
        {
            BioOpt = (WQBioGrowthFactorOptions)lyrOpts.WQOption;
            m_clsOpt = lyrOpts.ClassOption;
            var vals = GetValues(time, timeIdx, cellList);

            if (vals == null) return null;

            if (m_NC == 1) return vals[0];

            return vals == null || lyrOpts.ClassOption < 0 || lyrOpts.ClassOption > m_NC ? null : GetClassValues(vals, lyrOpts.ClassOption, cellList)[0];
        }
    }
}
