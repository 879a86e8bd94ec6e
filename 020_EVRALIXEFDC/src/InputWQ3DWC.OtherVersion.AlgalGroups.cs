/*
 * Copies water-quality kinetic parameters into the first four phytoplankton classes of a model,
 * one fixed set of source fields for each list position, so classes past index 3 are left alone.
 * UpdateAlgalGroups takes its kinetics from the wq argument, or from model.WQModule when wq is
 * null. It takes sediment death fractions from wq.SD, and it returns without changing anything if
 * the model has no phytoplankton module. Each class that exists gets scalar settings first, then
 * the same values copied into every one of its wq.NWQZ zone slots. At the end the module's group
 * count is set from the number of positions visited and the class count.
 */
using OpenTK.Mathematics;

using System;

namespace EVRALIX.EFDC {
    public partial class InputWQ3DWC : IDisposable {
        #region Methods
        /// <summary>
        /// Works in place on the class objects in model.PhytoModule.Classes and returns nothing.
        /// The phyto argument is replaced by model.PhytoModule before any use, so the module that
        /// is changed is the model's own. A non-null wq lets a caller fill the classes from a
        /// water-quality module other than the model's.
        /// </summary>
        public static void UpdateAlgalGroups(
            Model model, WaterQualityModule wq = null, PhytoplanktonModule phyto = null) {
            // 1 means the kinetics came from model.WQModule, and only then are the classes
            // renamed. With a caller-supplied wq it stays 0, so class names set elsewhere are
            // kept. For example, UpdateAlgalGroups(model) renames class 0, while
            // UpdateAlgalGroups(model, otherWq) leaves its name as it was.
            int dataSrc = 0;
            if (wq == null) {
                wq = model.WQModule;
                dataSrc = 1;
            }

            // Exits before any class is touched. When wq was null it has already been resolved to
            // model.WQModule, but nothing has been written.
            if (model.PhytoModule == null)
                return;

            phyto = model.PhytoModule;

            // Read once and used only by the sediment death fractions of the first three groups.
            // Group 4 sets no death fractions, so its values come from whatever the class already
            // held.
            var sd = wq.SD;

            // Counts the four fixed positions, whether or not a class exists at each one. Each
            // position adds one after its block.
            int ngroup = 0;

            // Position 0 is filled from the c-suffixed wq fields and the Bc-suffixed sediment
            // fields.
            if (phyto.Classes.Count > 0)//group i = 1
            {
                var alg = phyto.Classes[0];

                if (dataSrc == 1)
                    alg.Name = "Cyanobacteria";

                alg.group_index = 1;
                // Reads IC0[0] without a length check, so IC0 must have at least one entry when a
                // first class exists. Groups 2 and 3 likewise read IC0[1] and IC0[2].
                alg.IC_Constant = wq.IC0[0];

                // CDGM runs 0, 1, 2, 3 across the four positions, while group_index runs 1, 2, 3,
                // 4. The class at list index 2, for example, gets CDGM 2 and group_index 3.
                alg.CDGM = 0;
                alg.mobility_flag = 1;//0=non-motile 1=motile

                // All three phytoplankton groups share wq.AOCR and wq.AONT for their oxygen
                // ratios. Only the carbon-to-chlorophyll ratio and the N:C ratio are taken per
                // group.
                alg.carbon_to_chla_ratio = wq.CChlc;
                alg.O2_to_C_ratio = wq.AOCR;
                alg.O2_to_N_ratio = wq.AONT;

                //stoiciom
                alg.stoichiometry.nitrogen_to_carbon_ratio = wq.ANCc;
                // The three phytoplankton groups get a fixed factor of 1f here, and group 4 takes
                // wq.APCM instead.
                alg.stoichiometry.factor_to_modify_C_to_P_ratio = 1f;
                // Groups 1 and 3 get a silica-to-carbon ratio of zero and a fixed silica
                // half-saturation of 0.05f. Diatoms take both values from wq (ASCd and KHS).
                alg.stoichiometry.silica_to_carbon_ratio = 0.00f;

                // The rate is cast to float here, and the same cast is used again when it is
                // copied into max_growth_zone below.
                alg.growth.max_growth_rate = (float)wq.PMc;
                alg.growth.photosynthesis_O2_to_C_ratio = wq.AOCR;
                alg.growth.phosphorus_half_saturation = wq.KHPc;
                alg.growth.nitrogen_half_saturation = wq.KHNc;
                alg.growth.CO2_half_saturation = wq.WQKHCO2C;
                alg.growth.silica_half_saturation = 0.05f;
                // Only group 1 takes a nonzero value from wq.STOX. Groups 2, 3 and 4 set this
                // field to 0.
                alg.growth.halved_microsystis_growth_salinity = wq.STOX;
                alg.growth.optimal_depth = wq.DOPTc;

                // Growth is given a temperature window: lower and upper bounds with a separate
                // coefficient for each side. Each group reads its own TM?1/TM?2 and KTG1?/KTG2?
                // pair.
                alg.growth.optimal_growth.lower_temperature = wq.TMc1;
                alg.growth.optimal_growth.upper_temperature = wq.TMc2;
                alg.growth.optimal_growth.lower_coefficient = wq.KTG1c;
                alg.growth.optimal_growth.upper_coefficient = wq.KTG2c;

                //Generic
                //Generic Metabolism
                alg.metabolism.reference_temperature = wq.TRc;
                alg.metabolism.reference_rate = wq.BMRc;
                alg.metabolism.effect_of_temperature = wq.KTBc;
                alg.metabolism.respiration_O2_to_C_ratio = wq.AOCR;
                alg.metabolism.half_sat_DOC_excretion = wq.KHRc;

                // In all four groups, metabolism LPOC and RPOC are set to the fixed value -999f,
                // while DOC is taken from the group's FCD field.
                alg.metabolism.fraction_of_carbon.LPOC = -999f;
                alg.metabolism.fraction_of_carbon.RPOC = -999f;
                alg.metabolism.fraction_of_carbon.DOC = wq.FCDc;

                // The phosphorus and nitrogen metabolism splits each have four parts (LPOx, RPOx,
                // DOx and the inorganic form), all read from group-specific wq fields.
                alg.metabolism.fraction_of_phosphorus.LPOP = wq.FPLc;
                alg.metabolism.fraction_of_phosphorus.RPOP = wq.FPRc;
                alg.metabolism.fraction_of_phosphorus.DOP = wq.FPDc;
                alg.metabolism.fraction_of_phosphorus.PO4 = wq.FPIc;

                alg.metabolism.fraction_of_nitrogen.LPON = wq.FNLc;
                alg.metabolism.fraction_of_nitrogen.RPON = wq.FNRc;
                alg.metabolism.fraction_of_nitrogen.DON = wq.FNDc;
                alg.metabolism.fraction_of_nitrogen.NH4 = wq.FNIc;

                // Metabolism silica fractions are zero for every group except diatoms, which read
                // FSPd and FSId.
                alg.metabolism.fraction_of_silica.SU = 0;
                alg.metabolism.fraction_of_silica.SA = 0;



                //Generic Predation
                alg.predation.predation_rate = wq.PRRc;
                alg.predation.fraction_of_carbon.LPOC = wq.FCLP;
                alg.predation.fraction_of_carbon.RPOC = wq.FCRP;
                alg.predation.fraction_of_carbon.DOC = wq.FCDP;

                alg.predation.fraction_of_phosphorus.LPOP = wq.FPLP;
                alg.predation.fraction_of_phosphorus.RPOP = wq.FPRP;
                alg.predation.fraction_of_phosphorus.DOP = wq.FPDP;
                alg.predation.fraction_of_phosphorus.PO4 = wq.FPIP;

                alg.predation.fraction_of_nitrogen.LPON = wq.FNLP;
                alg.predation.fraction_of_nitrogen.RPON = wq.FNRP;
                alg.predation.fraction_of_nitrogen.DON = wq.FNDP;
                alg.predation.fraction_of_nitrogen.NH4 = wq.FNIP;

                alg.predation.fraction_of_silica.SU = 0;
                alg.predation.fraction_of_silica.SA = 0;



                //Generic Death and Resp
                alg.death.fraction_to_sediment_diagenesis.PON[0] = sd.FNBc1;
                alg.death.fraction_to_sediment_diagenesis.PON[1] = sd.FNBc2;
                alg.death.fraction_to_sediment_diagenesis.PON[2] = sd.FNBc3;

                alg.death.fraction_to_sediment_diagenesis.POP[0] = sd.FPBc1;
                alg.death.fraction_to_sediment_diagenesis.POP[1] = sd.FPBc2;
                alg.death.fraction_to_sediment_diagenesis.POP[2] = sd.FPBc3;

                alg.death.fraction_to_sediment_diagenesis.POC[0] = sd.FCBc1;
                alg.death.fraction_to_sediment_diagenesis.POC[1] = sd.FCBc2;
                alg.death.fraction_to_sediment_diagenesis.POC[2] = sd.FCBc3;



                // Only max_growth_zone is checked against wq.NWQZ, yet the other zone arrays are
                // written at the same indices, so they must be at least NWQZ long too. If NWQZ is
                // larger than max_growth_zone, all zone values of this class keep their old
                // contents. If NWQZ is 0, the loop does not run.
                if (alg.max_growth_zone.Length >= wq.NWQZ)
                    for (int zone_index = 0; zone_index < wq.NWQZ; zone_index++) {
                        // Every zone gets the same group-wide value, so the per-zone arrays start
                        // out uniform. With NWQZ = 3 and PMc = 2.5, for example,
                        // max_growth_zone[0..2] all become 2.5f.
                        alg.max_growth_zone[zone_index] = (float)wq.PMc;
                        alg.max_predation_zone[zone_index] = (float)wq.PRRc;
                        alg.max_metabolism_zone[zone_index] = (float)wq.BMRc;
                        alg.optimal_depth_zone[zone_index] = (float)wq.DOPTc;

                        // The plant density of 6.5f and the initial biomass of 0 are fixed
                        // constants, not wq fields. The minimum biomass uses the single wq.Bmin
                        // for every group and zone.
                        alg.plant_density_zone[zone_index] = 6.5f;
                        alg.initial_biomass_zone[zone_index] = 0;
                        alg.minimum_biomass_zone[zone_index] = (float)wq.Bmin;

                        alg.settling_zone[zone_index] = (float)wq.WSc;
                        alg.KDCalgm_zone[zone_index] = (float)wq.KDCalg;
                        alg.KHRa_zone[zone_index] = wq.KHRc;
                        // velocity_limitation_zone is a two-dimensional array. Its first index
                        // runs over seven rows (0 to 6) and its second over zones, so its first
                        // dimension must be at least 7. The same seven constants are written for
                        // every zone of all four groups.
                        alg.velocity_limitation_zone[0, zone_index] = 0.25f;
                        alg.velocity_limitation_zone[1, zone_index] = 0.15f;
                        alg.velocity_limitation_zone[2, zone_index] = 1f;
                        alg.velocity_limitation_zone[3, zone_index] = 12f;
                        alg.velocity_limitation_zone[4, zone_index] = 0.3f;
                        alg.velocity_limitation_zone[5, zone_index] = 0.25f;
                        alg.velocity_limitation_zone[6, zone_index] = 2f;
                    }

            }
            ngroup++;

            // Position 1 is filled from the d-suffixed wq fields and the Bd-suffixed sediment
            // fields, and it is the only group with silica uptake and silica release.
            if (phyto.Classes.Count > 1)//Group i = 2
            {
                PhytoplanktonClass alg = phyto.Classes[1];

                if (dataSrc == 1)
                    alg.Name = "Diatoms";
                alg.group_index = 2;
                alg.IC_Constant = wq.IC0[1];

                // CDGM 1 marks the second position, in line with group_index 2.
                alg.CDGM = 1;
                alg.mobility_flag = 1;//0=non-motile 1=motile

                alg.carbon_to_chla_ratio = wq.CChld;
                alg.O2_to_C_ratio = wq.AOCR;
                alg.O2_to_N_ratio = wq.AONT;

                //stoiciom
                alg.stoichiometry.nitrogen_to_carbon_ratio = wq.ANCd;
                alg.stoichiometry.factor_to_modify_C_to_P_ratio = 1f;
                // Diatoms are the only group whose silica-to-carbon ratio comes from wq.ASCd and
                // whose silica half-saturation comes from wq.KHS. The other groups get zero and
                // 0.05f.
                alg.stoichiometry.silica_to_carbon_ratio = wq.ASCd;

                alg.growth.max_growth_rate = (float)wq.PMd;
                alg.growth.photosynthesis_O2_to_C_ratio = wq.AOCR;
                alg.growth.phosphorus_half_saturation = wq.KHPd;
                alg.growth.nitrogen_half_saturation = wq.KHNd;
                // Each group reads its own CO2 half-saturation field: WQKHCO2C, KHCO2D, KHCO2G and
                // KHCO2M.
                alg.growth.CO2_half_saturation = wq.KHCO2D;
                alg.growth.silica_half_saturation = wq.KHS;
                // The salinity field is zeroed for diatoms, because only group 1 carries a value
                // from wq.STOX.
                alg.growth.halved_microsystis_growth_salinity = 0f;
                alg.growth.optimal_depth = wq.DOPTd;

                alg.growth.optimal_growth.lower_temperature = wq.TMd1;
                alg.growth.optimal_growth.upper_temperature = wq.TMd2;
                alg.growth.optimal_growth.lower_coefficient = wq.KTG1d;
                alg.growth.optimal_growth.upper_coefficient = wq.KTG2d;


                //Generic
                //Generic Metabolism
                alg.metabolism.reference_temperature = wq.TRd;
                alg.metabolism.reference_rate = wq.BMRd;
                alg.metabolism.effect_of_temperature = wq.KTBd;
                alg.metabolism.respiration_O2_to_C_ratio = wq.AOCR;
                alg.metabolism.half_sat_DOC_excretion = wq.KHRd;

                alg.metabolism.fraction_of_carbon.LPOC = -999f;
                alg.metabolism.fraction_of_carbon.RPOC = -999f;
                alg.metabolism.fraction_of_carbon.DOC = wq.FCDd;

                alg.metabolism.fraction_of_phosphorus.LPOP = wq.FPLd;
                alg.metabolism.fraction_of_phosphorus.RPOP = wq.FPRd;
                alg.metabolism.fraction_of_phosphorus.DOP = wq.FPDd;
                alg.metabolism.fraction_of_phosphorus.PO4 = wq.FPId;

                alg.metabolism.fraction_of_nitrogen.LPON = wq.FNLd;
                alg.metabolism.fraction_of_nitrogen.RPON = wq.FNRd;
                alg.metabolism.fraction_of_nitrogen.DON = wq.FNDd;
                alg.metabolism.fraction_of_nitrogen.NH4 = wq.FNId;

                // The metabolism silica split goes to SU and SA from FSPd and FSId. The predation
                // split below uses FSPP and FSIP.
                alg.metabolism.fraction_of_silica.SU = wq.FSPd;
                alg.metabolism.fraction_of_silica.SA = wq.FSId;

                //Generic Predation
                alg.predation.predation_rate = wq.PRRd;
                // Diatoms are the only group given a predation temperature window (TMp1/TMp2 with
                // KTG1p/KTG2p). The other groups leave optimal_predation as the class already held
                // it.
                alg.predation.optimal_predation.lower_temperature = wq.TMp1;
                alg.predation.optimal_predation.upper_temperature = wq.TMp2;
                alg.predation.optimal_predation.lower_coefficient = wq.KTG1p;
                alg.predation.optimal_predation.upper_coefficient = wq.KTG2p;
                alg.predation.fraction_of_carbon.LPOC = wq.FCLP;
                alg.predation.fraction_of_carbon.RPOC = wq.FCRP;
                alg.predation.fraction_of_carbon.DOC = wq.FCDP;

                alg.predation.fraction_of_phosphorus.LPOP = wq.FPLP;
                alg.predation.fraction_of_phosphorus.RPOP = wq.FPRP;
                alg.predation.fraction_of_phosphorus.DOP = wq.FPDP;
                alg.predation.fraction_of_phosphorus.PO4 = wq.FPIP;

                alg.predation.fraction_of_nitrogen.LPON = wq.FNLP;
                alg.predation.fraction_of_nitrogen.RPON = wq.FNRP;
                alg.predation.fraction_of_nitrogen.DON = wq.FNDP;
                alg.predation.fraction_of_nitrogen.NH4 = wq.FNIP;

                alg.predation.fraction_of_silica.SU = wq.FSPP;
                alg.predation.fraction_of_silica.SA = wq.FSIP;
                //Generic Death and Resp
                alg.death.fraction_to_sediment_diagenesis.PON[0] = sd.FNBd1;
                alg.death.fraction_to_sediment_diagenesis.PON[1] = sd.FNBd2;
                alg.death.fraction_to_sediment_diagenesis.PON[2] = sd.FNBd3;

                alg.death.fraction_to_sediment_diagenesis.POP[0] = sd.FPBd1;
                alg.death.fraction_to_sediment_diagenesis.POP[1] = sd.FPBd2;
                alg.death.fraction_to_sediment_diagenesis.POP[2] = sd.FPBd3;

                alg.death.fraction_to_sediment_diagenesis.POC[0] = sd.FCBd1;
                alg.death.fraction_to_sediment_diagenesis.POC[1] = sd.FCBd2;
                alg.death.fraction_to_sediment_diagenesis.POC[2] = sd.FCBd3;

                // This uses the same guard as group 1. Settling reads WSd and KHRa reads KHRd,
                // while KDCalgm reads the shared KDCalg.
                if (alg.max_growth_zone.Length >= wq.NWQZ)
                    for (int zone_index = 0; zone_index < wq.NWQZ; zone_index++) {
                        alg.max_growth_zone[zone_index] = (float)wq.PMd;
                        alg.max_predation_zone[zone_index] = (float)wq.PRRd;
                        alg.max_metabolism_zone[zone_index] = (float)wq.BMRd;
                        alg.optimal_depth_zone[zone_index] = (float)wq.DOPTd;

                        alg.plant_density_zone[zone_index] = 6.5f;
                        alg.initial_biomass_zone[zone_index] = 0;
                        alg.minimum_biomass_zone[zone_index] = (float)wq.Bmin;

                        alg.settling_zone[zone_index] = (float)wq.WSd;
                        alg.KDCalgm_zone[zone_index] = (float)wq.KDCalg;
                        alg.KHRa_zone[zone_index] = wq.KHRd;
                        alg.velocity_limitation_zone[0, zone_index] = 0.25f;
                        alg.velocity_limitation_zone[1, zone_index] = 0.15f;
                        alg.velocity_limitation_zone[2, zone_index] = 1f;
                        alg.velocity_limitation_zone[3, zone_index] = 12f;
                        alg.velocity_limitation_zone[4, zone_index] = 0.3f;
                        alg.velocity_limitation_zone[5, zone_index] = 0.25f;
                        alg.velocity_limitation_zone[6, zone_index] = 2f;
                    }
            }
            ngroup++;

            // Position 2 copies the structure of group 1 with g-suffixed fields. It reads CO2 from
            // KHCO2G and sets the salinity field to zero instead of reading wq.STOX.
            if (phyto.Classes.Count > 2)//group=3
            {
                var alg = phyto.Classes[2];

                if (dataSrc == 1)
                    alg.Name = "Green Algae";

                alg.group_index = 3;
                alg.IC_Constant = wq.IC0[2];

                // CDGM 2 for the third position.
                alg.CDGM = 2;
                alg.mobility_flag = 1;//0=non-motile 1=motile

                alg.carbon_to_chla_ratio = wq.CChlg;
                alg.O2_to_C_ratio = wq.AOCR;
                alg.O2_to_N_ratio = wq.AONT;

                alg.stoichiometry.nitrogen_to_carbon_ratio = wq.ANCg;
                alg.stoichiometry.factor_to_modify_C_to_P_ratio = 1f;
                alg.stoichiometry.silica_to_carbon_ratio = 0.00f;

                alg.growth.max_growth_rate = (float)wq.PMg;
                alg.growth.photosynthesis_O2_to_C_ratio = wq.AOCR;
                alg.growth.phosphorus_half_saturation = wq.KHPg;
                alg.growth.nitrogen_half_saturation = wq.KHNg;
                alg.growth.CO2_half_saturation = wq.KHCO2G;
                alg.growth.silica_half_saturation = 0.05f;
                alg.growth.halved_microsystis_growth_salinity = 0.0f;
                alg.growth.optimal_depth = wq.DOPTg;

                alg.growth.optimal_growth.lower_temperature = wq.TMg1;
                alg.growth.optimal_growth.upper_temperature = wq.TMg2;
                alg.growth.optimal_growth.lower_coefficient = wq.KTG1g;
                alg.growth.optimal_growth.upper_coefficient = wq.KTG2g;


                //Generic
                //Generic Metabolism
                alg.metabolism.reference_temperature = wq.TRg;
                alg.metabolism.reference_rate = wq.BMRg;
                alg.metabolism.effect_of_temperature = wq.KTBg;
                alg.metabolism.respiration_O2_to_C_ratio = wq.AOCR;
                alg.metabolism.half_sat_DOC_excretion = wq.KHRg;

                alg.metabolism.fraction_of_carbon.LPOC = -999f;
                alg.metabolism.fraction_of_carbon.RPOC = -999f;
                alg.metabolism.fraction_of_carbon.DOC = wq.FCDg;

                alg.metabolism.fraction_of_phosphorus.LPOP = wq.FPLg;
                alg.metabolism.fraction_of_phosphorus.RPOP = wq.FPRg;
                alg.metabolism.fraction_of_phosphorus.DOP = wq.FPDg;
                alg.metabolism.fraction_of_phosphorus.PO4 = wq.FPIg;

                alg.metabolism.fraction_of_nitrogen.LPON = wq.FNLg;
                alg.metabolism.fraction_of_nitrogen.RPON = wq.FNRg;
                alg.metabolism.fraction_of_nitrogen.DON = wq.FNDg;
                alg.metabolism.fraction_of_nitrogen.NH4 = wq.FNIg;

                alg.metabolism.fraction_of_silica.SU = 0;
                alg.metabolism.fraction_of_silica.SA = 0;


                //Generic Predation
                alg.predation.predation_rate = wq.PRRg;
                alg.predation.fraction_of_carbon.LPOC = wq.FCLP;
                alg.predation.fraction_of_carbon.RPOC = wq.FCRP;
                alg.predation.fraction_of_carbon.DOC = wq.FCDP;

                alg.predation.fraction_of_phosphorus.LPOP = wq.FPLP;
                alg.predation.fraction_of_phosphorus.RPOP = wq.FPRP;
                alg.predation.fraction_of_phosphorus.DOP = wq.FPDP;
                alg.predation.fraction_of_phosphorus.PO4 = wq.FPIP;

                alg.predation.fraction_of_nitrogen.LPON = wq.FNLP;
                alg.predation.fraction_of_nitrogen.RPON = wq.FNRP;
                alg.predation.fraction_of_nitrogen.DON = wq.FNDP;
                alg.predation.fraction_of_nitrogen.NH4 = wq.FNIP;

                alg.predation.fraction_of_silica.SU = 0;
                alg.predation.fraction_of_silica.SA = 0;

                //Generic Death and Resp
                alg.death.fraction_to_sediment_diagenesis.PON[0] = sd.FNBg1;
                alg.death.fraction_to_sediment_diagenesis.PON[1] = sd.FNBg2;
                alg.death.fraction_to_sediment_diagenesis.PON[2] = sd.FNBg3;

                alg.death.fraction_to_sediment_diagenesis.POP[0] = sd.FPBg1;
                alg.death.fraction_to_sediment_diagenesis.POP[1] = sd.FPBg2;
                alg.death.fraction_to_sediment_diagenesis.POP[2] = sd.FPBg3;

                alg.death.fraction_to_sediment_diagenesis.POC[0] = sd.FCBg1;
                alg.death.fraction_to_sediment_diagenesis.POC[1] = sd.FCBg2;
                alg.death.fraction_to_sediment_diagenesis.POC[2] = sd.FCBg3;


                // This uses the same zone guard and constants as the other groups, with g-suffixed
                // growth, predation, metabolism and settling values.
                if (alg.max_growth_zone.Length >= wq.NWQZ)
                    for (int zone_index = 0; zone_index < wq.NWQZ; zone_index++) {
                        alg.max_growth_zone[zone_index] = (float)wq.PMg;
                        alg.max_predation_zone[zone_index] = (float)wq.PRRg;
                        alg.max_metabolism_zone[zone_index] = (float)wq.BMRg;
                        alg.optimal_depth_zone[zone_index] = (float)wq.DOPTg;

                        alg.plant_density_zone[zone_index] = 6.5f;
                        alg.initial_biomass_zone[zone_index] = 0;
                        alg.minimum_biomass_zone[zone_index] = (float)wq.Bmin;

                        alg.settling_zone[zone_index] = (float)wq.WSg;
                        alg.KDCalgm_zone[zone_index] = (float)wq.KDCalg;
                        alg.KHRa_zone[zone_index] = wq.KHRg;
                        alg.velocity_limitation_zone[0, zone_index] = 0.25f;
                        alg.velocity_limitation_zone[1, zone_index] = 0.15f;
                        alg.velocity_limitation_zone[2, zone_index] = 1f;
                        alg.velocity_limitation_zone[3, zone_index] = 12f;
                        alg.velocity_limitation_zone[4, zone_index] = 0.3f;
                        alg.velocity_limitation_zone[5, zone_index] = 0.25f;
                        alg.velocity_limitation_zone[6, zone_index] = 2f;
                    }
            }
            ngroup++;

            // Position 3 differs from the phytoplankton groups in several ways. It is non-motile,
            // reads its oxygen ratios from AOCRpm and AOCRrm, and uses its own predation
            // fractions, a KDCalgm field and a velocity-limitation option. It sets no sediment
            // death fractions.
            if (phyto.Classes.Count > 3)//group=4
            {
                var alg = phyto.Classes[3];

                if (dataSrc == 1)
                    alg.Name = "Macrophytes";

                // IC0[21] is read only when IC0 has at least 22 entries. With a shorter array,
                // IC_Constant keeps its previous value rather than failing.
                if (wq.IC0.Length > 21)
                    alg.IC_Constant = wq.IC0[21];

                alg.group_index = 4;
                // This is the only position set to 0 (non-motile). Groups 1 to 3 are all set to 1.
                alg.mobility_flag = 0;//0=non-motile 1=motile

                alg.carbon_to_chla_ratio = wq.CChlm;
                alg.O2_to_C_ratio = wq.AOCR;
                alg.O2_to_N_ratio = wq.AONT;

                // CDGM 3 for the fourth position.
                alg.CDGM = 3;
                alg.stoichiometry.nitrogen_to_carbon_ratio = wq.ANCm;
                // Only this group takes a C:P modifier from wq, namely APCM. The three
                // phytoplankton groups use 1f.
                alg.stoichiometry.factor_to_modify_C_to_P_ratio = wq.APCM;
                alg.stoichiometry.silica_to_carbon_ratio = 0.00f;

                alg.growth.max_growth_rate = (float)wq.PMm;
                // Photosynthesis uses AOCRpm and respiration uses AOCRrm. The phytoplankton groups
                // use the single wq.AOCR for both.
                alg.growth.photosynthesis_O2_to_C_ratio = wq.AOCRpm;
                alg.growth.phosphorus_half_saturation = wq.KHPm;
                alg.growth.nitrogen_half_saturation = wq.KHNm;
                alg.growth.CO2_half_saturation = wq.KHCO2M;
                alg.growth.silica_half_saturation = 0.05f;
                alg.growth.halved_microsystis_growth_salinity = 0.0f;
                alg.growth.optimal_depth = wq.DOPTm;

                alg.growth.optimal_growth.lower_temperature = wq.TMm1;
                alg.growth.optimal_growth.upper_temperature = wq.TMm2;
                alg.growth.optimal_growth.lower_coefficient = wq.KTG1m;
                alg.growth.optimal_growth.upper_coefficient = wq.KTG2m;

                // The scalar growth.minimum_biomass is set only for this group. Every group still
                // gets wq.Bmin in minimum_biomass_zone.
                alg.growth.minimum_biomass = wq.Bmin;

                //Generic
                //Generic Metabolism
                alg.metabolism.reference_temperature = wq.TRm;
                alg.metabolism.reference_rate = wq.BMRm;
                alg.metabolism.effect_of_temperature = wq.KTBm;
                alg.metabolism.respiration_O2_to_C_ratio = wq.AOCRrm;
                alg.metabolism.half_sat_DOC_excretion = wq.KHRm;

                alg.metabolism.fraction_of_carbon.LPOC = -999f;
                alg.metabolism.fraction_of_carbon.RPOC = -999f;
                alg.metabolism.fraction_of_carbon.DOC = wq.FCDM;

                alg.metabolism.fraction_of_phosphorus.LPOP = wq.FPLm;
                alg.metabolism.fraction_of_phosphorus.RPOP = wq.FPRm;
                alg.metabolism.fraction_of_phosphorus.DOP = wq.FPDm;
                alg.metabolism.fraction_of_phosphorus.PO4 = wq.FPIm;

                alg.metabolism.fraction_of_nitrogen.LPON = wq.FNLm;
                alg.metabolism.fraction_of_nitrogen.RPON = wq.FNRm;
                alg.metabolism.fraction_of_nitrogen.DON = wq.FNDm;
                alg.metabolism.fraction_of_nitrogen.NH4 = wq.FNIm;

                alg.metabolism.fraction_of_silica.SU = 0;
                alg.metabolism.fraction_of_silica.SA = 0;


                //Generic Predation
                alg.predation.predation_rate = wq.PRRm;
                // Predation splits come from the PM-suffixed wq fields rather than the shared FxxP
                // fields that groups 1 to 3 use.
                alg.predation.fraction_of_carbon.LPOC = wq.FCLPM;
                alg.predation.fraction_of_carbon.RPOC = wq.FCRPM;
                alg.predation.fraction_of_carbon.DOC = wq.FCDPM;

                alg.predation.fraction_of_phosphorus.LPOP = wq.FPLPM;
                alg.predation.fraction_of_phosphorus.RPOP = wq.FPRPM;
                alg.predation.fraction_of_phosphorus.DOP = wq.FPDPM;
                alg.predation.fraction_of_phosphorus.PO4 = wq.FPIPM;

                alg.predation.fraction_of_nitrogen.LPON = wq.FNLPM;
                alg.predation.fraction_of_nitrogen.RPON = wq.FNRPM;
                alg.predation.fraction_of_nitrogen.DON = wq.FNDPM;
                alg.predation.fraction_of_nitrogen.NH4 = wq.FNIPM;

                alg.predation.fraction_of_silica.SU = 0;
                alg.predation.fraction_of_silica.SA = 0;

                // Only position 3 sets a growth velocity-limitation option. It is copied straight
                // from wq.IWQVLIM.
                alg.growth_velocity_limitation_option = wq.IWQVLIM;

                // The zone loop matches the other groups, except that KDCalgm_zone reads
                // wq.KDCalgm instead of the shared wq.KDCalg.
                if (alg.max_growth_zone.Length >= wq.NWQZ)
                    for (int zone_index = 0; zone_index < wq.NWQZ; zone_index++) {
                        alg.max_growth_zone[zone_index] = (float)wq.PMm;
                        alg.max_predation_zone[zone_index] = (float)wq.PRRm;
                        alg.max_metabolism_zone[zone_index] = (float)wq.BMRm;
                        alg.optimal_depth_zone[zone_index] = (float)wq.DOPTm;

                        alg.plant_density_zone[zone_index] = 6.5f;
                        alg.initial_biomass_zone[zone_index] = 0;
                        alg.minimum_biomass_zone[zone_index] = (float)wq.Bmin;

                        alg.settling_zone[zone_index] = (float)wq.WSm;
                        // This is the only group whose zone KDCalgm comes from its own wq.KDCalgm
                        // field.
                        alg.KDCalgm_zone[zone_index] = (float)wq.KDCalgm;
                        alg.KHRa_zone[zone_index] = wq.KHRm;
                        alg.velocity_limitation_zone[0, zone_index] = 0.25f;
                        alg.velocity_limitation_zone[1, zone_index] = 0.15f;
                        alg.velocity_limitation_zone[2, zone_index] = 1f;
                        alg.velocity_limitation_zone[3, zone_index] = 12f;
                        alg.velocity_limitation_zone[4, zone_index] = 0.3f;
                        alg.velocity_limitation_zone[5, zone_index] = 0.25f;
                        alg.velocity_limitation_zone[6, zone_index] = 2f;
                    }
            }
            ngroup++;
            // Every ngroup++ runs outside its if-block, so NALGAE is capped at the class count.
            // A model with two classes reports two groups.
            phyto.NALGAE = Math.Min(ngroup, phyto.Classes.Count);
        }
        #endregion
    }
}
