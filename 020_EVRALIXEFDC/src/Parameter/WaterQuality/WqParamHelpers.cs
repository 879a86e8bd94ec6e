/*
 * Static helpers for water quality parameters: GetParametersWQ builds the ordered list of
 * parameter descriptors, the two solar radiation setters copy atmospheric values into the WQ
 * module, and the light extinction routines compute a thickness-weighted extinction coefficient
 * for one cell. GetSecchiDepth calls GetLightExtinction layer by layer, which picks the 85 or
 * 10300 variant by the module's IsWQ102 flag. Both variants read concentrations through WQValue,
 * which falls back to initial conditions when the supplied WQ array lacks an entry. The class
 * holds no state; results are returned or written into the model's modules.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.FieldData;

namespace EVRALIX.EFDC.Parameter.WaterQuality
{
    public class WqParamHelpers
    {
        public static EEParameter[] GetParametersWQ(bool isAlgaeCls = false, bool isML = false)
        {
            const int nCONS = 32; // number of water quality variables

            // Number of Algae Classes is NALGAE, Number of zooplankton classes, if used will be added later.
            int maxPl = (isAlgaeCls ? nCONS - 4 : nCONS);
            // The array holds 32 entries, or 28 with isAlgaeCls; entries are placed by fixed
            // index, so the order below is the order callers see.
            var param2 = new EEParameter[maxPl];

            // With isML every concentration unit below becomes this load unit, except TAM and FCB,
            // which use their own load units.
            var unitStr = "kg/day";
            string mlUnitStr = isML ? unitStr : "m³/s";


            // Hydro
            param2[0] = new EEParameter("FLOW", "Discharge", "Flow", (isML ? unitStr : "m³/s"), double.MinValue,
                double.MaxValue);
            param2[1] = new EEParameter("SALT", "Salinity", "Salt", (isML ? unitStr : "ppt"), 0d, 35);
            param2[2] = new EEParameter("TEMP", "Temperature", "Temp", (isML ? unitStr : "°C"), 0, 35);
            param2[3] = new EEParameter("DYE", "Tracer", "Tracer", (isML ? unitStr : "mg/L"), 0, double.MaxValue);

            // Shellfish Larvae
            param2[4] = new EEParameter("SFL", "Shellfish", "SFL", (isML ? unitStr : "mg/L"), 0, double.MaxValue);

            // Toxics
            param2[5] = new EEParameter("TOX", "Chemical Fate and Transport", "Tox", (isML ? unitStr : "μg/L"), 0, double.MaxValue);

            // Sediment transport
            param2[6] = new EEParameter("SED", "Cohesives", "Sed", (isML ? unitStr : "mg/L"), 0, double.MaxValue);
            param2[7] = new EEParameter("SND", "Non-Cohesives", "Snd", (isML ? unitStr : "mg/L"), 0, double.MaxValue);



            // Index 8 holds the eutrophication entry; without algae classes the base moves to 11
            // after the three fixed algae groups, so RPOC lands at 12 instead of 9 and every later
            // offset shifts by three.
            int startLoc = 8;
            param2[startLoc] = new EEParameter("WQ", "Eutrophication", "WQ", (isML ? unitStr : "mg/L"), 0,double.MaxValue);


            // WQ Variables Needed by both Machine Learning and AlgaeCls
            // Phytoplankton Biomass in Carbon
            if (isAlgaeCls == false)
            {
                // The fixed cyanobacteria, diatom and green algae groups exist only in the
                // non-class layout, at indices 9 to 11.
                param2[startLoc + 1] = new EEParameter("CHC", "Cyanobacteria", "CBact", (isML ? unitStr : "mg C/L"), 0d, 1d);
                param2[startLoc + 2] = new EEParameter("CHD", "Diatoms", "Alg-D", (isML ? unitStr : "mg C/L"), 0d, 1d);
                param2[startLoc + 3] = new EEParameter("CHG", "Green Algae", "Alg-G", (isML ? unitStr : "mg C/L"), 0d, 1d);
                startLoc = startLoc + 3;
            }

            // refractory particulate organic carbon
            param2[startLoc + 1] = new EEParameter("RPOC", "Refractory Particulate Organic Carbon", "Refractory POC", (isML ? unitStr : "mg/L"), 0, 1);

            // labile particulate organic carbon
            param2[startLoc + 2] = new EEParameter("LPOC", "Labile Particulate Organic Carbon", "Labile POC", (isML ? unitStr : "mg /L"), 0, 2);

            // dissolved organic carbon
            param2[startLoc + 3] = new EEParameter("DOC", "Dissolved Organic Carbon", "Dissolved OC", (isML ? unitStr : "mg/L"), 0, 1);

            // refractory particulate organic phosphorus
            param2[startLoc + 4] = new EEParameter("RPOP", "Refractory Particulate Organic Phosphorus", "Refractory POP", (isML ? unitStr : "mg/L"), 0, .1);

            // labile particulate organic phosphorus
            param2[startLoc + 5] = new EEParameter("LPOP", "Labile Particulate Organic Phosphorus", "Labile POP", (isML ? unitStr : "mg/L"), 0, .1);

            // dissolved organic phosphorus
            param2[startLoc + 6] = new EEParameter("DOP", "Dissolved Organic Phosphorus", "Dissolved OP", (isML ? unitStr : "mg/L"), 0, .1);

            // total phosphate
            param2[startLoc + 7] = new EEParameter("P4D", "Total Phosphate", "TPO4-P", (isML ? unitStr : "mg/L"), 0, .5);

            // refractory particulate organic nitrogen
            param2[startLoc + 8] = new EEParameter("RPON", "Refractory Particulate Organic Nitrogen", "Refractory PON", (isML ? unitStr : "mg/L"), 0, 1);

            // labile particulate organic nitrogen
            param2[startLoc + 9] = new EEParameter("LPON", "Labile Particulate Organic Nitrogen", "Labile PON", (isML ? unitStr : "mg/L"), 0, 1);

            // dissolved organic nitrogen
            param2[startLoc + 10] = new EEParameter("DON", "Dissolved Organic Nitrogen", "Dissolved ON", (isML ? unitStr : "mg/L"), 0, 1);

            // ammonia nitrogen
            param2[startLoc + 11] = new EEParameter("NHX", "Ammonia Nitrogen", "NH₄-N", (isML ? unitStr : "mg/L"), 0, 1);

            // nitrate nitrogen
            param2[startLoc + 12] = new EEParameter("NOX", "Nitrate Nitrogen", "NO3-N", (isML ? unitStr : "mg/L"), 0, 5);

            // particulate biogenic silica
            param2[startLoc + 13] = new EEParameter("SUU", "Particulate Biogenic Silica", "PBioSi", (isML ? unitStr : "mg/L"), 0, 1);

            // dissolved available silica
            param2[startLoc + 14] = new EEParameter("SAA", "Dissolved Available Silica", "AvailSi", (isML ? unitStr : "mg/L"), 0, 1);

            // chemical oxygen demand
            param2[startLoc + 15] = new EEParameter("COD", "Chemical Oxygen Demand", "COD", (isML ? unitStr : "mg/L"), 0, 5);

            // dissolved oxygen
            param2[startLoc + 16] = new EEParameter("DOX", "Dissolved Oxygen", "DO", (isML ? unitStr : "mg/L"), 0,12);

            // total active metals
            param2[startLoc + 17] = new EEParameter("TAM", "Total Active Metal", "TActM", (isML ? "kmol/day" : "mol/m³"), 0,1);

            // fecal coliform
            param2[startLoc + 18] = new EEParameter("FCB", "Fecal Coliform", "FColi",(isML ? "mpn/day" : "MPN/100mL"),0,100);


            // The last slot differs by layout: with algae classes it holds CO2 at index 27, the
            // final of the 28 entries; otherwise it holds MAC at index 30.
            if (isAlgaeCls)
            {
                param2[startLoc + 19] = new EEParameter("CO2", "Carbon Dioxide", "CO2", (isML ? unitStr : "mg/L"), 0, 1);

            }
            else
            {
                param2[startLoc + 19] = new EEParameter("MAC", "Macrophytes", "MAC", (isML ? unitStr : "g C/m2"), 0, 100);
                
            }

            return param2;

        }

        /// <summary>
        ///     Adapted from `SetSolarRad` so that the solar radiation at the
        ///     closest/beginning water quality timestep supplies the value for
        ///     the simulation.
        /// </summary>
        /// <param name="model">reference to the model</param>
        /// <param name="time">the time at the front of the new simulation time</param>
        public static void Set_SolarRad(Model model, double time)
        {
            long idxS = 0;
            // Solar radiation is taken from the atmospheric series only when IWQSUN is above 1,
            // the atmospheric module is enabled and at least one ASER series exists; otherwise
            // SolarRad keeps its current value.
            if (model.WQModule.IWQSUN <= 1 || !model.AtmModule.Enabled || model.AtmModule.ASER.Count <= 0)
            {
                return;
            }

            try
            {
                var atmosphericModule = model.AtmModule;
                // Advances to the first record whose time is not earlier than the requested time.
                // With times 0, 0.5 and 1.0 and time 0.7, the loop stops at index 2 and column 5
                // of that row is used.
                while (idxS < atmosphericModule.ASER[0].Times.Length &&
                       atmosphericModule.ASER[0].Times[idxS] < time)
                {
                    idxS++;
                    if (idxS > atmosphericModule.ASER[0].Times.Length)
                    {
                        idxS--;
                        break;
                    }
                }

                // If every record is earlier than time, idxS equals the record count and SolarRad
                // is left unchanged.
                if (idxS < atmosphericModule.ASER[0].Times.Length)
                {
                    model.WQModule.SolarRad = atmosphericModule.ASER[0].Values[idxS, 5];
                }
            }
            catch (Exception ex)
            {
                // Failures are shown in an error dialog and not rethrown, so the caller sees no
                // exception.
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        ///     Adapted from `SetSolarRad2` so that the solar radiation during a
        ///     water quality timestep is used for the day instead of using just the value
        ///     from a single time.
        /// </summary>
        /// <param name="model">reference to the model</param>
        /// <param name="time">the current water quality timestep</param>
        public static void Set_SolarRad2(Model model, double time)
        {

            // The cast requires GetParameter to return a SolarRadiation for this id; any other
            // type throws InvalidCastException.
            var exposureTempSer =
                (SolarRadiation)model.GetParameter(Parameters.SolarRadiation);
            var vals = exposureTempSer.GetVerticallyAggregatedValues(time, 0,
                new() { ParameterId = exposureTempSer.ID });
            var hasNaN = false;
            // hasNaN is set when the first aggregated value exceeds 0.2; together with an enabled
            // atmospheric module it switches solrad from the first value to the mean of vals[0].
            if (vals[0][0] > .2)
            {
                hasNaN = true;
            }

            long idxS = 0;
            var solrad = hasNaN && model.AtmModule.Enabled ? vals[0].Average() : vals[0][0];
            // WQI0 is the instantaneous value: solrad scaled by PARadj and the constant 2.065.
            model.WQModule.WQI0 = model.WQModule.PARadj * 2.065 * solrad;

            // The cast truncates time to a whole day, so the averaging window is [iTimeDay,
            // iTimeDay + 1); for time 3.4 that is 3 to 4.
            var iTimeDay = (int)time;
            var jTimeDay = iTimeDay + 1;
            var atmModule = model.AtmModule;

            int j = 0;

            double dailySum = 0.0;
            double delt = 0.0, delt_ctr = 0.0;

            for (; j < atmModule.ASER[0].Times.Length; ++j)
            {
                // Each record inside the window with column 5 above 0.2 adds its value times the
                // interval since the previous record; j > 0 keeps j - 1 valid. With records 3.0,
                // 3.25 (100) and 3.5 (200), the sum is 100·0.25 + 200·0.25 = 75 over 0.5 days,
                // giving WQI1 = 150.
                if (j > 0 && atmModule.ASER[0].Times[j] >= iTimeDay &&
                    atmModule.ASER[0].Times[j] < jTimeDay && atmModule.ASER[0].Values[j, 5] > .2)
                {
                    delt = atmModule.ASER[0].Times[j] - atmModule.ASER[0].Times[j - 1];
                    dailySum += atmModule.ASER[0].Values[j, 5] * delt;
                    delt_ctr += delt;
                }
                else if (atmModule.ASER[0].Times[j] > jTimeDay)
                {
                    break;
                }
            }

            // Dividing by the summed intervals gives a time-weighted mean; with no qualifying
            // records WQI1 becomes 0.
            if (delt_ctr > 0)
            {
                dailySum /= delt_ctr;
            }

            model.WQModule.WQI1 = dailySum;
        }

        private static float WQValue(Model model, float[][][] WQ, int qIndex, int[] iWQS, int l, int icell, int k,
            bool bIC = false)
        {
            // The initial value comes from the per-cell IC field when IWQICI is positive and every
            // index is in range, else from the uniform IC0 default for a valid variable index,
            // else 0.
            var res = 0f;
            var IC = model.WQModule.IC;

            // Prefer IC field if available and valid
            if (model.WQModule.IWQICI > 0 && IC != null &&
                qIndex >= 0 && qIndex < IC.Length &&
                IC[qIndex] != null &&
                l >= 0 && l < IC[qIndex].Length &&
                IC[qIndex][l] != null &&
                k >= 0 && k < IC[qIndex][l].Length)
            {
                res = IC[qIndex][l][k];
            }
            else if (qIndex >= 0 && qIndex < model.WQModule.NWQV)
            {
                res = (float)model.WQModule.IC0[qIndex];
            }
            // With bIC the caller wants only the initial value, and WQ is ignored.
            if (bIC)
            {
                return res;
            }

            // Return IC if WQ is not initialized or indices are out of range
            if (WQ == null || qIndex < 0 || qIndex >= WQ.Length)
            {
                return res;
            }

            // Each level of WQ is checked before indexing; a null level or out-of-range index
            // returns the initial value, so callers may pass a null or partly filled WQ. IC is
            // indexed by l, while WQ uses icell.
            var WQ_Q = WQ[qIndex];
            if (WQ_Q == null || icell < 0 || icell >= WQ_Q.Length)
            {
                return res;
            }

            var WQ_C = WQ_Q[icell];
            if (WQ_C == null || k < 0 || k >= WQ_C.Length)
            {
                return res;
            }

            return WQ_C[k];
        }

        /// <summary>
        ///     Get secchi depth.
        /// </summary>
        /// <param name="model">EFDC model object.</param>
        /// <param name="L">EFDC cell index.</param>
        /// <param name="timeIdx">The time idx.</param>
        /// <param name="depth">Total water column depth</param>
        /// <param name="isInvalidBottom">analog to the EFDC way, where a bottom layer with light extinction = 0
        /// results in no detection of the secchi depth -> fill value</param>
        /// <returns>Secchi depth</returns>
        public static double GetSecchiDepth(Model model, int L, int index, int timeIdx, float[][] sedWC, float[][][] WQ, int[] IWQ, float depth, bool isInvalidBottom)
        {
            double secc = 0;
            double tmp;
            int k;

            float dz;
            float totDepth = 0;
            double k_ext;
            double k_ext_save = 0;

            // go through the light column BOTTOM UP
            for (k = model.Grid.KC - 1; k >= 0; k--)
            {
                // Layers are walked from the bottom (KC - 1) upward; the layer thickness is its
                // DZCK fraction of the given depth, and totDepth accumulates thickness from the
                // bottom.
                dz = model.Grid.DZCK(L, k) * depth;
                totDepth += dz;

                k_ext = GetLightExtinction(model, L, index, k, timeIdx, sedWC, WQ, IWQ);
                // Extinction is floored at 0.04, so SecchiFactor / k_ext is bounded and never
                // divides by zero; tmp is the Secchi depth this layer's extinction alone would
                // give.
                if (k_ext < 0.04)
                {
                    k_ext = 0.04f;
                }

                tmp = model.SecchiFactor / k_ext;

                // In the bottom layer an estimate shorter than the accumulated thickness is used
                // directly; otherwise the thickness and extinction are stored for interpolation in
                // the next layer up.
                if (k == model.Grid.KC - 1) //bottom layer
                {
                    if (tmp < totDepth)
                    {
                        secc = tmp;
                        break;
                    }

                    secc = dz;
                    k_ext_save = k_ext; // store k_ext value for interpolation
                }
                else
                {
                    if (tmp < totDepth) // secchi depth refers to this layer
                    {
                        //interpolate between this and the previous layer
                        //regard the light reflection at the water surface!!!
                        totDepth -= dz; //subtract dz again

                        // With SecchiFactor 1.6, depth 4 and two layers of 2: bottom k_ext 0.4
                        // gives tmp 4, not below 2, so k_ext_save is 0.4; top k_ext 0.5 gives tmp
                        // 3.2, below 4, so totDepth returns to 2 and secc = 2 + 1.2·0.4/0.5 =
                        // 2.96.
                        secc = totDepth + (tmp - totDepth) * k_ext_save / k_ext;

                        // The interpolated value is capped at this layer's own estimate.
                        if (secc > tmp)
                        {
                            secc = tmp;
                        }

                        break;
                    }

                    secc = totDepth;
                    k_ext_save = k_ext;

                    // Reaching the surface layer without a hit uses that layer's estimate, which
                    // the depth check below may still replace.
                    if (k == 0) // secchi depth larger than water depth
                    {
                        secc = tmp;
                    }
                }
            }
            // A result deeper than the water column becomes NaN when isInvalidBottom is set,
            // otherwise the full depth.
            if (secc > depth)
            {
                secc = isInvalidBottom ? float.NaN : depth;
            }

            return secc;
        }

        public static float GetLightExtinction(Model model, int L, int index, int lyrOpt, int timeIdx, float[][] sedWC, float[][][] WQ, int[] IWQ)
        {
            // IsWQ102 selects GetLightExtinction85, otherwise GetLightExtinction10300. The two
            // read different WQ variable indices for algae, POC and DOC, so WQ must be laid out
            // for the chosen variant.
            var is10300 = !model.WQModule.IsWQ102;
            if (!is10300)
            {
                return GetLightExtinction85(model, L, index, lyrOpt, timeIdx, sedWC, WQ, IWQ);
            }

            return GetLightExtinction10300(model, L, index, lyrOpt, timeIdx, sedWC, WQ, IWQ);
        }



        public static float GetLightExtinction10300(Model model, int L, int index, int lyrOpt, int timeIdx, float[][] sedWC, float[][][] WQ, int[] IWQ)
        {
            int i, k1, k2, k;
            float k_ew;
            float gB;
            float gZ1;
            float gZ2;

            var k_cnt = 0f; //total number of used layers
            float k_ext = 0f;
            float k_ext_av;
            float sx;
            float kSum;

            var wqM = model.WQModule;
            var atmM = model.AtmModule;

            // A negative lyrOpt covers all layers from the cell's KL - 1 (0 when the cell is null)
            // to KC - 1; a non-negative value evaluates just that layer.
            if (lyrOpt < 0)
            {
                k1 = model.Grid.Cells[L] == null ? 0 : model.Grid.Cells[L].KL - 1;
                k2 = model.Grid.KC - 1;
            }
            else
            {
                k1 = lyrOpt;
                k2 = lyrOpt;
            }

            kSum = 0;
            gZ1 = 0;
            gZ2 = 0;
            for (k = k1; k <= k2; k++) // track any given depth
            {
                k_ew = 0f;
                if (sedWC != null)
                {
                    // Sediment concentration comes from sedWC indexed by index, not L; without
                    // sedWC the sediment term is zero.
                    k_ew = sedWC[index][k];
                }

                if (model.IsWaterQualityOn)
                {
                    // With water quality on, BACKE[L] is the background extinction to which the
                    // sediment, organic carbon and algae terms are added.
                    k_ext_av = atmM.BACKE[L];

                    // chl a group calculation START
                    gZ1 = 0f;
                    gZ2 = 0f;
                    for (var algaeIdx = 0; algaeIdx < model.NALGAE; algaeIdx++)
                    {
                        // Algae class concentrations are WQ variable 19 plus the class index.
                        // Classes with mobility_flag above 0 add carbon divided by the
                        // carbon-to-chlorophyll ratio to gZ1, the 1e-9 guarding against division
                        // by zero; the others add their shading coefficient times carbon directly
                        // to gZ2.
                        int j = 19 + algaeIdx;
                        if (model.WQModule.SubModules.Phyto.Classes[algaeIdx].mobility_flag > 0)
                        {
                            gB = WQValue(model, WQ, j, IWQ, L, index, k) /
                                 (model.WQModule.SubModules.Phyto.Classes[algaeIdx].carbon_to_chla_ratio + 1e-9f);

                            gZ1 += gB;
                        }
                        else
                        {
                            float gC = model.WQModule.SubModules.Phyto.Classes[algaeIdx].light_extinction_due_to_shading *
                                       WQValue(model, WQ, j, IWQ, L, index, k);

                            gZ2 += gC;
                        }
                    }

                    sx = 0;
                    // POC is variables 0 and 1 and counts only when KePOC is positive; DOC is
                    // variable 2.
                    if (wqM.KePOC > 0)
                        for (i = 0; i <= 1; i++)
                        {
                            sx += WQValue(model, WQ, i, IWQ, L, index, k);
                        }

                    k_ext_av += k_ew * model.SedimentModule.ControlData.KeTss + sx * wqM.KePOC +
                                WQValue(model, WQ, 2, IWQ, L, index, k) * wqM.KeDOC;

                    // A negative KeChl selects the fixed chlorophyll formula, otherwise
                    // KeChl·gZ1^KeChle. For gZ1 = 8 the fixed form gives 0.054·4 + 0.0088·8 =
                    // 0.2864.
                    if (wqM.KeChl < 0f)
                    {
                        k_ext = 0.054f * MathF.Pow(gZ1, 0.6667f) + 0.0088f * gZ1;
                    }
                    else
                    {
                        k_ext = wqM.KeChl * MathF.Pow(gZ1, wqM.KeChle);
                    }

                    k_ext_av += k_ext;
                    k_ext_av += gZ2;
                }
                else
                {
                    // Without water quality the background is BACKE[L] only when HeatFactors is
                    // set and the value exceeds 0.01, else the temperature module's
                    // ExtinctionFast; suspended sediment is added through KeTss.
                    if (atmM.HeatFactors)
                    {
                        k_ext_av = atmM.BACKE[L] > .01
                            ? atmM.BACKE[L]
                            : model.TempModule.ControlData.SolarRadiation.ExtinctionFast;
                    }
                    else
                    {
                        k_ext_av = model.TempModule.ControlData.SolarRadiation.ExtinctionFast;
                    }

                    k_ext_av = k_ext_av + model.SedimentModule.ControlData.KeTss * k_ew;
                } // water quality is not on

                if (k_ext_av < 0.04) // artificial minimum extinction value for numercial reasons, 0.04
                {
                    k_ext_av = 0.04f;
                }

                // Layers are combined by their GlobalDzc fraction, giving a thickness-weighted
                // mean: two layers of 0.5 with 1.0 and 0.04 give 0.52.
                kSum += k_ext_av * model.Grid.ControlData.GridVertical.GlobalDzc[k];
                k_cnt += model.Grid.ControlData.GridVertical.GlobalDzc[k];
            } //k

            float kb = 0;
            // An empty layer range leaves k_cnt at 0, so the result is 0.
            if (k_cnt > 0)
            {
                kb = kSum / k_cnt;
            }
            return kb;
        }


        public static float GetLightExtinction85(Model model, int L, int index, int lyrOpt, int timeIdx,  float[][] sedWC, float[][][] WQ, int[] IWQ)
        {
            int k;
            float k_ew;

            var k_cnt = 0f; //total number of used layers
            float k_ext = 0f;
            float k_ext_av;
            float sx;
            float kSum;

            var wqM = model.WQModule;
            var atmM = model.AtmModule;

            int k1, k2;
            if (lyrOpt < 0)
            {
                k1 = model.Grid.Cells[L] == null ? 0 : model.Grid.Cells[L].KL - 1;
                k2 = model.Grid.KC - 1;
            }
            else
            {
                k1 = lyrOpt;
                k2 = lyrOpt;
            }

            kSum = 0;
            for (k = k1; k <= k2; k++) // track any given depth
            {
                k_ew = 0f;
                if (sedWC != null)
                {
                    k_ew = sedWC[index][k];
                }

                if (model.IsWaterQualityOn)
                {
                    k_ext_av = atmM.BACKE[L];

                    // chl a group calculation START
                    float gZ1 = 0f;
                    // This variant uses three fixed algae groups at variables 0, 1 and 2, each
                    // included only when its IWQ entry is not -1 and converted to chlorophyll by
                    // CChlc, CChld or CChlg.
                    if (IWQ[0] != -1)
                    {
                        gZ1 += WQValue(model, WQ, 0, IWQ, L, index, k) /
                               wqM.CChlc;
                    }

                    if (IWQ[1] != -1)
                    {
                        gZ1 += WQValue(model, WQ, 1, IWQ, L, index, k) /
                               wqM.CChld;
                    }

                    if (IWQ[2] != -1)
                    {
                        gZ1 += WQValue(model, WQ, 2, IWQ, L, index, k) /
                               wqM.CChlg;
                    }

                    // POC is variables 3 and 4 and DOC is variable 5 here, unlike the 10300
                    // variant.
                    sx = 0;
                    if (wqM.KePOC > 0)
                        for (var i = 3; i <= 4; i++)
                        {
                            sx += WQValue(model, WQ, i, IWQ, L, index, k);
                        }

                    //EFDC code has tss in g/m³, we have kg/m³
                    k_ext_av += k_ew * model.SedimentModule.ControlData.KeTss + sx * wqM.KePOC +
                                WQValue(model, WQ, 5, IWQ, L, index, k) * wqM.KeDOC;

                    if (wqM.KeChl < 0f)
                    {
                        k_ext = 0.054f * MathF.Pow(gZ1, 0.6667f) + 0.0088f * gZ1;
                    }
                    else
                    {
                        k_ext = wqM.KeChl * MathF.Pow(gZ1, wqM.KeChle);
                    }

                    // This variant has no separate shading term; only the chlorophyll term is
                    // added.
                    k_ext_av += k_ext;
                }
                else
                {
                    if (atmM.HeatFactors)
                    {
                        k_ext_av = atmM.BACKE[L] > .01
                            ? atmM.BACKE[L]
                            : model.TempModule.ControlData.SolarRadiation.ExtinctionFast;
                    }
                    else
                    {
                        k_ext_av = model.TempModule.ControlData.SolarRadiation.ExtinctionFast;
                    }

                    k_ext_av = k_ext_av + (model.SedimentModule.ControlData.KeTss) * k_ew;
                } // water quality is not on

                if (k_ext_av < 0.04) // artificial minimum extinction value for numercial reasons, 0.04
                {
                    k_ext_av = 0.04f;
                }

                // Same thickness-weighted mean, and the same 0 result for an empty range, as
                // GetLightExtinction10300.
                kSum += k_ext_av * model.Grid.ControlData.GridVertical.GlobalDzc[k];
                k_cnt += model.Grid.ControlData.GridVertical.GlobalDzc[k];
            } //k

            float kb = 0;
            if (k_cnt > 0)
            {
                kb = kSum / k_cnt;
            }

            return kb;
        }
    }
}
