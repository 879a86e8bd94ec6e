/*
 * Copies the flat, per-group water-quality parameters held on the water-quality module into up to
 * four structured class objects of the model's phytoplankton submodule, with one fixed block of
 * assignments per class slot. Slots 0 to 3 receive the cyanobacteria, diatom, green-algae and
 * macrophyte parameter sets, picked by the c, d, g and m suffixes of the source fields.
 * Sediment-diagenesis split fractions come from the sediment diagenesis submodule of the same
 * water-quality module. Each block runs only when the class list is long enough to hold its slot,
 * and per-zone arrays are filled for the module's zone count.
 */
using EVRALIX.Data.InputDataModels.Phytoplankton;
using OpenTK.Mathematics;
using System;
using System.Text.Json.Serialization;

namespace EVRALIX.EFDC
{
    public partial class InputWQ3DWC : IDisposable
    {
        /// <summary>
        /// Overwrites the numeric settings of existing classes in place and creates none. Calling
        /// with only the model takes the water-quality module from the model and also resets the
        /// four class names. Passing a module keeps the names already on the classes, while the
        /// numeric parameters are written either way. The class list is read from model.WQModule in
        /// both cases, so the phyto argument does not choose which classes are updated.
        /// </summary>
        public static void UpdateAlgalGroups(Model model, WaterQualityModule wq = null, PhytoplanktonModule phyto = null)
        {
            // Set to 1 only when the caller omitted the module; it is the sole switch deciding
            // whether the four blocks below rename their classes.
            int setNames = 0;
            if (wq == null)
            {
                wq = model.WQModule;
                setNames = 1;
            }

            // The null test and the class list both use the model's own water-quality module, not
            // wq, so a model without a phytoplankton submodule returns with nothing changed, even
            // when a module was passed in.
            if (model.WQModule.SubModules.Phyto == null) return;
            phyto = model.WQModule.SubModules.Phyto;
            // Source of the three-part sediment-diagenesis fractions for the first three groups;
            // the macrophyte block reads nothing from it.
            SedimentDiagenesisModule SD = wq.SubModules.SD;
            int J;

            // Slot counter shared by the four blocks: each block runs only when Count exceeds it,
            // and each block but the last derives its 1-based group_index from it. With two
            // classes, only the cyanobacteria and diatom blocks run.
            int NBTC = 0;
            // 1    ist group Cyanobacteria
            if (phyto.Classes.Count > NBTC)
            {

                // J is set to the literal slot number, which matches NBTC at this point, and
                // indexes both the class list and IC0.
                J = 0;
                // An explicit cast, so an element of another type at this slot throws
                // InvalidCastException before any field is written.
                EVRALIX.Data.InputDataModels.Phytoplankton.PhytoplanktonClass PhytoNBTC = (PhytoplanktonClass) phyto.Classes[J];
                if (setNames == 1)  // else use the name set by the UI
                {
                    PhytoNBTC.Name = "Cyanobacteria";
                }
                // Slot 0 becomes group 1, so group_index is 1-based while CDGM below keeps the
                // 0-based slot number.
                PhytoNBTC.group_index = NBTC + 1;
                // IC0 must hold at least J+1 entries; for the three algal groups the initial
                // condition is taken at the slot index itself.
                PhytoNBTC.InitialConditions.IcConstant = wq.IC0[J];
                // CDGM carries the slot number (0, 1, 2, 3 across the four blocks) and is written
                // as a literal in every block.
                PhytoNBTC.CDGM = 0;
                PhytoNBTC.mobility_flag = 1;
                // Fields ending in c on wq hold the cyanobacteria values; the diatom, green-algae
                // and macrophyte blocks read the d, g and m variants instead.
                PhytoNBTC.carbon_to_chla_ratio = wq.CChlc;
                PhytoNBTC.O2_to_C_ratio = wq.AOCR;
                PhytoNBTC.O2_to_N_ratio = wq.AONT;
                PhytoNBTC.stoichiometry.nitrogen_to_carbon_ratio = wq.ANCc;
                // The three algal groups use a fixed factor of 1; only the macrophyte block reads
                // a value for it from wq (APCM).
                PhytoNBTC.stoichiometry.factor_to_modify_C_to_P_ratio = 1f;
                // Only the diatom block sets a nonzero silica ratio; cyanobacteria, green algae
                // and macrophytes get zeros for every silica ratio and fraction.
                PhytoNBTC.stoichiometry.silica_to_carbon_ratio = 0f;
                PhytoNBTC.growth.max_growth_rate = wq.PMc;
                PhytoNBTC.growth.photosynthesis_O2_to_C_ratio =  wq.AOCR;
                PhytoNBTC.growth.phosphorus_half_saturation = wq.KHPc;
                PhytoNBTC.growth.nitrogen_half_saturation = wq.KHNc;
                PhytoNBTC.growth.CO2_half_saturation = wq.WQKHCO2C;
                // Non-diatom groups get the literal 0.05 here, whereas the diatom block takes the
                // half-saturation from wq.KHS.
                PhytoNBTC.growth.silica_half_saturation = 0.05f;
                // Only the cyanobacteria block takes this salinity value from wq (STOX); the other
                // three blocks write 0.
                PhytoNBTC.growth.halved_microsystis_growth_salinity = wq.STOX;
                PhytoNBTC.growth.optimal_depth = wq.DOPTc;
                PhytoNBTC.growth.optimal_growth.lower_temperature = wq.TMc1;
                PhytoNBTC.growth.optimal_growth.upper_temperature = wq.TMc2;
                PhytoNBTC.growth.optimal_growth.lower_coefficient = wq.KTG1c;
                PhytoNBTC.growth.optimal_growth.upper_coefficient = wq.KTG2c;
                PhytoNBTC.metabolism.reference_temperature = wq.TRc;
                PhytoNBTC.metabolism.reference_rate = wq.BMRc;
                PhytoNBTC.metabolism.effect_of_temperature = wq.KTBc;
                // For the three algal groups the single AOCR value serves as the general,
                // photosynthesis and respiration O2-to-carbon ratio; macrophytes read separate
                // photosynthesis and respiration ratios.
                PhytoNBTC.metabolism.respiration_O2_to_C_ratio = wq.AOCR;
                PhytoNBTC.metabolism.half_sat_DOC_excretion = wq.KHRc;
                // Every block writes -999 to the LPOC and RPOC metabolism fractions and reads only
                // the DOC carbon fraction from wq.
                PhytoNBTC.metabolism.fraction_of_carbon.LPOC = -999f;
                PhytoNBTC.metabolism.fraction_of_carbon.RPOC = -999f;
                PhytoNBTC.metabolism.fraction_of_carbon.DOC = wq.FCDc;
                PhytoNBTC.metabolism.fraction_of_phosphorus.LPOP = wq.FPLc;
                PhytoNBTC.metabolism.fraction_of_phosphorus.RPOP = wq.FPRc;
                PhytoNBTC.metabolism.fraction_of_phosphorus.DOP = wq.FPDc;
                PhytoNBTC.metabolism.fraction_of_phosphorus.PO4 = wq.FPIc;
                PhytoNBTC.metabolism.fraction_of_nitrogen.LPON = wq.FNLc;
                PhytoNBTC.metabolism.fraction_of_nitrogen.RPON = wq.FNRc;
                PhytoNBTC.metabolism.fraction_of_nitrogen.DON = wq.FNDc;
                PhytoNBTC.metabolism.fraction_of_nitrogen.NH4 = wq.FNIc;
                PhytoNBTC.metabolism.fraction_of_silica.SU = 0f;
                PhytoNBTC.metabolism.fraction_of_silica.SA = 0f;
                // Predation rate is group specific, but the predation split fractions (FCLP, FPLP,
                // FNLP and the rest, with no group suffix) are shared by the three algal groups;
                // macrophytes use a PM-suffixed set.
                PhytoNBTC.predation.predation_rate = wq.PRRc;
                PhytoNBTC.predation.fraction_of_carbon.LPOC = wq.FCLP;
                PhytoNBTC.predation.fraction_of_carbon.RPOC = wq.FCRP;
                PhytoNBTC.predation.fraction_of_carbon.DOC = wq.FCDP;
                PhytoNBTC.predation.fraction_of_phosphorus.LPOP = wq.FPLP;
                PhytoNBTC.predation.fraction_of_phosphorus.RPOP = wq.FPRP;
                PhytoNBTC.predation.fraction_of_phosphorus.DOP = wq.FPDP;
                PhytoNBTC.predation.fraction_of_phosphorus.PO4 = wq.FPIP;
                PhytoNBTC.predation.fraction_of_nitrogen.LPON = wq.FNLP;
                PhytoNBTC.predation.fraction_of_nitrogen.RPON = wq.FNRP;
                PhytoNBTC.predation.fraction_of_nitrogen.DON = wq.FNDP;
                PhytoNBTC.predation.fraction_of_nitrogen.NH4 = wq.FNIP;
                PhytoNBTC.predation.fraction_of_silica.SU = 0f;
                PhytoNBTC.predation.fraction_of_silica.SA = 0f;
                // Each three-element array takes the SD fields numbered 1 to 3 in order, so PON[0]
                // = FNBc1, PON[1] = FNBc2 and PON[2] = FNBc3; POP and POC follow the same pattern.
                PhytoNBTC.fraction_to_sediment_diagenesis.PON[0] = SD.FNBc1;
                PhytoNBTC.fraction_to_sediment_diagenesis.PON[1] = SD.FNBc2;
                PhytoNBTC.fraction_to_sediment_diagenesis.PON[2] = SD.FNBc3;
                PhytoNBTC.fraction_to_sediment_diagenesis.POP[0] = SD.FPBc1;
                PhytoNBTC.fraction_to_sediment_diagenesis.POP[1] = SD.FPBc2;
                PhytoNBTC.fraction_to_sediment_diagenesis.POP[2] = SD.FPBc3;
                PhytoNBTC.fraction_to_sediment_diagenesis.POC[0] = SD.FCBc1;
                PhytoNBTC.fraction_to_sediment_diagenesis.POC[1] = SD.FCBc2;
                PhytoNBTC.fraction_to_sediment_diagenesis.POC[2] = SD.FCBc3;
                // Only max_growth_zone is length-checked, yet every zone array below is indexed
                // with the same Z, so all of them need at least NWQZ entries. When it is shorter,
                // the whole fill is skipped and every zone array keeps its earlier values. With
                // NWQZ = 3 and length 5, zones 0 to 2 are written and zones 3 and 4 stay as they
                // were.
                if (PhytoNBTC.max_growth_zone.Length >= wq.NWQZ)
                {
                    for (int Z = 0; Z < wq.NWQZ; Z++)
                    {
                        // Each zone receives the same scalar group value, so after this call all
                        // NWQZ zones start identical to the group-level setting.
                        PhytoNBTC.max_growth_zone[Z] = wq.PMc;
                        PhytoNBTC.max_predation_zone[Z] = wq.PRRc;
                        PhytoNBTC.max_metabolism_zone[Z] = wq.BMRc;
                        PhytoNBTC.optimal_depth_zone[Z] = wq.DOPTc;
                        PhytoNBTC.plant_density_zone[Z] = 6.5f;
                        // Zone initial biomass is zeroed in every zone, separately from the scalar
                        // initial condition taken from IC0 above.
                        PhytoNBTC.initial_biomass_zone[Z] = 0f;
                        PhytoNBTC.minimum_biomass_zone[Z] = wq.Bmin;
                        PhytoNBTC.settling_zone[Z] = wq.WSc;
                        PhytoNBTC.KDCalgm_zone[Z] = wq.KDCalg;
                        PhytoNBTC.KHRa_zone[Z] = wq.KHRc;
                        // Rows 0 to 6 of the first index hold seven velocity-limitation values per
                        // zone, the second index is the zone; all four blocks write the same seven
                        // literals.
                        PhytoNBTC.velocity_limitation_zone[0, Z] = 0.25f;
                        PhytoNBTC.velocity_limitation_zone[1, Z] = 0.15f;
                        PhytoNBTC.velocity_limitation_zone[2, Z] = 1f;
                        PhytoNBTC.velocity_limitation_zone[3, Z] = 12f;
                        PhytoNBTC.velocity_limitation_zone[4, Z] = 0.3f;
                        PhytoNBTC.velocity_limitation_zone[5, Z] = 0.25f;
                        PhytoNBTC.velocity_limitation_zone[6, Z] = 2f;
                    }
                }
            }
            // Advances to slot 1; each block repeats the Count test, so a class list shorter than
            // four stops filling at the first missing slot.
            NBTC++;
            //      2    2nd  Diatoms
            if (phyto.Classes.Count > NBTC)
            {
                // Diatom block: same layout as the cyanobacteria block but with d-suffixed fields
                // and full silica handling.
                J = 1;
                EVRALIX.Data.InputDataModels.Phytoplankton.PhytoplanktonClass PhytoNBTC = (PhytoplanktonClass)phyto.Classes[J];
                if (setNames == 1)  // else use the name set by the UI
                {
                    // Name is only replaced when the method chose the module itself; otherwise the
                    // existing name stays.
                    PhytoNBTC.Name = "Diatoms";
                }
                PhytoNBTC.group_index = NBTC + 1;
                PhytoNBTC.InitialConditions.IcConstant = wq.IC0[J];
                // CDGM is 1 here, matching the 0-based slot, while group_index below evaluates to
                // 2.
                PhytoNBTC.CDGM = 1;
                PhytoNBTC.mobility_flag = 1;
                PhytoNBTC.carbon_to_chla_ratio = wq.CChld;
                PhytoNBTC.O2_to_C_ratio = wq.AOCR;
                PhytoNBTC.O2_to_N_ratio = wq.AONT;
                PhytoNBTC.stoichiometry.nitrogen_to_carbon_ratio = wq.ANCd;
                PhytoNBTC.stoichiometry.factor_to_modify_C_to_P_ratio = 1f;
                // The only group with a silica-to-carbon ratio read from wq, which pairs with the
                // silica half-saturation and silica split fractions set further down.
                PhytoNBTC.stoichiometry.silica_to_carbon_ratio = wq.ASCd;
                PhytoNBTC.growth.max_growth_rate = wq.PMd;
                PhytoNBTC.growth.photosynthesis_O2_to_C_ratio = wq.AOCR;
                PhytoNBTC.growth.phosphorus_half_saturation = wq.KHPd;
                PhytoNBTC.growth.nitrogen_half_saturation = wq.KHNd;
                PhytoNBTC.growth.CO2_half_saturation = wq.KHCO2D;
                PhytoNBTC.growth.silica_half_saturation = wq.KHS;
                // Diatoms write 0 here; only the cyanobacteria block sets this salinity term.
                PhytoNBTC.growth.halved_microsystis_growth_salinity = 0f;
                PhytoNBTC.growth.optimal_depth = wq.DOPTd;
                PhytoNBTC.growth.optimal_growth.lower_temperature = wq.TMd1;
                PhytoNBTC.growth.optimal_growth.upper_temperature = wq.TMd2;
                PhytoNBTC.growth.optimal_growth.lower_coefficient = wq.KTG1d;
                PhytoNBTC.growth.optimal_growth.upper_coefficient = wq.KTG2d;
                PhytoNBTC.metabolism.reference_temperature = wq.TRd;
                PhytoNBTC.metabolism.reference_rate = wq.BMRd;
                PhytoNBTC.metabolism.effect_of_temperature = wq.KTBd;
                PhytoNBTC.metabolism.respiration_O2_to_C_ratio = wq.AOCR;
                PhytoNBTC.metabolism.half_sat_DOC_excretion = wq.KHRd;
                PhytoNBTC.metabolism.fraction_of_carbon.LPOC = -999f;
                PhytoNBTC.metabolism.fraction_of_carbon.RPOC = -999f;
                PhytoNBTC.metabolism.fraction_of_carbon.DOC = wq.FCDd;
                PhytoNBTC.metabolism.fraction_of_phosphorus.LPOP = wq.FPLd;
                PhytoNBTC.metabolism.fraction_of_phosphorus.RPOP = wq.FPRd;
                PhytoNBTC.metabolism.fraction_of_phosphorus.DOP = wq.FPDd;
                PhytoNBTC.metabolism.fraction_of_phosphorus.PO4 = wq.FPId;
                PhytoNBTC.metabolism.fraction_of_nitrogen.LPON = wq.FNLd;
                PhytoNBTC.metabolism.fraction_of_nitrogen.RPON = wq.FNRd;
                PhytoNBTC.metabolism.fraction_of_nitrogen.DON = wq.FNDd;
                PhytoNBTC.metabolism.fraction_of_nitrogen.NH4 = wq.FNId;
                // Metabolic silica is split between the SU and SA pools using the d-suffixed
                // fractions; the other three groups write zeros here.
                PhytoNBTC.metabolism.fraction_of_silica.SU = wq.FSPd;
                PhytoNBTC.metabolism.fraction_of_silica.SA = wq.FSId;
                PhytoNBTC.predation.predation_rate = wq.PRRd;
                // Only the diatom block writes the predation temperature window, so for the other
                // classes these four fields keep whatever values they already held.
                PhytoNBTC.predation.optimal_predation.lower_temperature = wq.TMp1;
                PhytoNBTC.predation.optimal_predation.upper_temperature = wq.TMp2;
                PhytoNBTC.predation.optimal_predation.lower_coefficient = wq.KTG1p;
                PhytoNBTC.predation.optimal_predation.upper_coefficient = wq.KTG2p;
                PhytoNBTC.predation.fraction_of_carbon.LPOC = wq.FCLP;
                PhytoNBTC.predation.fraction_of_carbon.RPOC = wq.FCRP;
                PhytoNBTC.predation.fraction_of_carbon.DOC = wq.FCDP;
                PhytoNBTC.predation.fraction_of_phosphorus.LPOP = wq.FPLP;
                PhytoNBTC.predation.fraction_of_phosphorus.RPOP = wq.FPRP;
                PhytoNBTC.predation.fraction_of_phosphorus.DOP = wq.FPDP;
                PhytoNBTC.predation.fraction_of_phosphorus.PO4 = wq.FPIP;
                PhytoNBTC.predation.fraction_of_nitrogen.LPON = wq.FNLP;
                PhytoNBTC.predation.fraction_of_nitrogen.RPON = wq.FNRP;
                PhytoNBTC.predation.fraction_of_nitrogen.DON = wq.FNDP;
                PhytoNBTC.predation.fraction_of_nitrogen.NH4 = wq.FNIP;
                // Predation silica fractions FSPP and FSIP are read only in this block; the other
                // groups write zeros.
                PhytoNBTC.predation.fraction_of_silica.SU = wq.FSPP;
                PhytoNBTC.predation.fraction_of_silica.SA = wq.FSIP;
                PhytoNBTC.fraction_to_sediment_diagenesis.PON[0] = SD.FNBd1;
                PhytoNBTC.fraction_to_sediment_diagenesis.PON[1] = SD.FNBd2;
                PhytoNBTC.fraction_to_sediment_diagenesis.PON[2] = SD.FNBd3;
                PhytoNBTC.fraction_to_sediment_diagenesis.POP[0] = SD.FPBd1;
                PhytoNBTC.fraction_to_sediment_diagenesis.POP[1] = SD.FPBd2;
                PhytoNBTC.fraction_to_sediment_diagenesis.POP[2] = SD.FPBd3;
                PhytoNBTC.fraction_to_sediment_diagenesis.POC[0] = SD.FCBd1;
                PhytoNBTC.fraction_to_sediment_diagenesis.POC[1] = SD.FCBd2;
                PhytoNBTC.fraction_to_sediment_diagenesis.POC[2] = SD.FCBd3;
                // Same guard as the other blocks: a short max_growth_zone skips every zone array
                // for diatoms.
                if (PhytoNBTC.max_growth_zone.Length >= wq.NWQZ)
                {
                    for (int Z = 0; Z < wq.NWQZ; Z++)
                    {
                        PhytoNBTC.max_growth_zone[Z] = wq.PMd;
                        PhytoNBTC.max_predation_zone[Z] = wq.PRRd;
                        PhytoNBTC.max_metabolism_zone[Z] = wq.BMRd;
                        PhytoNBTC.optimal_depth_zone[Z] = wq.DOPTd;
                        PhytoNBTC.plant_density_zone[Z] = 6.5f;
                        PhytoNBTC.initial_biomass_zone[Z] = 0f;
                        PhytoNBTC.minimum_biomass_zone[Z] = wq.Bmin;
                        // Settling differs per group through the WS suffix; the other zone values
                        // mirror the d-suffixed scalars above.
                        PhytoNBTC.settling_zone[Z] = wq.WSd;
                        PhytoNBTC.KDCalgm_zone[Z] = wq.KDCalg;
                        PhytoNBTC.KHRa_zone[Z] = wq.KHRd;
                        PhytoNBTC.velocity_limitation_zone[0, Z] = 0.25f;
                        PhytoNBTC.velocity_limitation_zone[1, Z] = 0.15f;
                        PhytoNBTC.velocity_limitation_zone[2, Z] = 1f;
                        PhytoNBTC.velocity_limitation_zone[3, Z] = 12f;
                        PhytoNBTC.velocity_limitation_zone[4, Z] = 0.3f;
                        PhytoNBTC.velocity_limitation_zone[5, Z] = 0.25f;
                        PhytoNBTC.velocity_limitation_zone[6, Z] = 2f;
                    }
                }
            }
            NBTC++;
            //      3    3rd  Green Algae
            if (phyto.Classes.Count > NBTC)
            {
                // Green-algae block: g-suffixed fields, no silica, and zero salinity term,
                // otherwise laid out like the cyanobacteria block.
                J = 2;
                EVRALIX.Data.InputDataModels.Phytoplankton.PhytoplanktonClass PhytoNBTC = (PhytoplanktonClass)phyto.Classes[J];
                if (setNames == 1)  // else use the name set by the UI
                {
                    PhytoNBTC.Name = "Green Algae";
                }
                PhytoNBTC.group_index = NBTC + 1;
                PhytoNBTC.InitialConditions.IcConstant = wq.IC0[J];
                // CDGM 2 for slot 2, while group_index below evaluates to 3.
                PhytoNBTC.CDGM = 2;
                PhytoNBTC.mobility_flag = 1;
                PhytoNBTC.carbon_to_chla_ratio = wq.CChlg;
                PhytoNBTC.O2_to_C_ratio = wq.AOCR;
                PhytoNBTC.O2_to_N_ratio = wq.AONT;
                PhytoNBTC.stoichiometry.nitrogen_to_carbon_ratio = wq.ANCg;
                PhytoNBTC.stoichiometry.factor_to_modify_C_to_P_ratio = 1f;
                PhytoNBTC.stoichiometry.silica_to_carbon_ratio = 0f;
                PhytoNBTC.growth.max_growth_rate = wq.PMg;
                PhytoNBTC.growth.photosynthesis_O2_to_C_ratio = wq.AOCR;
                PhytoNBTC.growth.phosphorus_half_saturation = wq.KHPg;
                PhytoNBTC.growth.nitrogen_half_saturation = wq.KHNg;
                PhytoNBTC.growth.CO2_half_saturation = wq.KHCO2G;
                // Same fixed silica half-saturation as cyanobacteria, although this group's silica
                // ratio and fractions are zero.
                PhytoNBTC.growth.silica_half_saturation = 0.05f;
                PhytoNBTC.growth.halved_microsystis_growth_salinity = 0f;
                PhytoNBTC.growth.optimal_depth = wq.DOPTg;
                PhytoNBTC.growth.optimal_growth.lower_temperature = wq.TMg1;
                PhytoNBTC.growth.optimal_growth.upper_temperature = wq.TMg2;
                PhytoNBTC.growth.optimal_growth.lower_coefficient = wq.KTG1g;
                PhytoNBTC.growth.optimal_growth.upper_coefficient = wq.KTG2g;
                PhytoNBTC.metabolism.reference_temperature = wq.TRg;
                PhytoNBTC.metabolism.reference_rate = wq.BMRg;
                PhytoNBTC.metabolism.effect_of_temperature = wq.KTBg;
                PhytoNBTC.metabolism.respiration_O2_to_C_ratio = wq.AOCR;
                PhytoNBTC.metabolism.half_sat_DOC_excretion = wq.KHRg;
                PhytoNBTC.metabolism.fraction_of_carbon.LPOC = -999f;
                PhytoNBTC.metabolism.fraction_of_carbon.RPOC = -999f;
                PhytoNBTC.metabolism.fraction_of_carbon.DOC = wq.FCDg;
                PhytoNBTC.metabolism.fraction_of_phosphorus.LPOP = wq.FPLg;
                PhytoNBTC.metabolism.fraction_of_phosphorus.RPOP = wq.FPRg;
                PhytoNBTC.metabolism.fraction_of_phosphorus.DOP = wq.FPDg;
                PhytoNBTC.metabolism.fraction_of_phosphorus.PO4 = wq.FPIg;
                PhytoNBTC.metabolism.fraction_of_nitrogen.LPON = wq.FNLg;
                PhytoNBTC.metabolism.fraction_of_nitrogen.RPON = wq.FNRg;
                PhytoNBTC.metabolism.fraction_of_nitrogen.DON = wq.FNDg;
                PhytoNBTC.metabolism.fraction_of_nitrogen.NH4 = wq.FNIg;
                PhytoNBTC.metabolism.fraction_of_silica.SU = 0f;
                PhytoNBTC.metabolism.fraction_of_silica.SA = 0f;
                PhytoNBTC.predation.predation_rate = wq.PRRg;
                PhytoNBTC.predation.fraction_of_carbon.LPOC = wq.FCLP;
                PhytoNBTC.predation.fraction_of_carbon.RPOC = wq.FCRP;
                PhytoNBTC.predation.fraction_of_carbon.DOC = wq.FCDP;
                PhytoNBTC.predation.fraction_of_phosphorus.LPOP = wq.FPLP;
                PhytoNBTC.predation.fraction_of_phosphorus.RPOP = wq.FPRP;
                PhytoNBTC.predation.fraction_of_phosphorus.DOP = wq.FPDP;
                PhytoNBTC.predation.fraction_of_phosphorus.PO4 = wq.FPIP;
                PhytoNBTC.predation.fraction_of_nitrogen.LPON = wq.FNLP;
                PhytoNBTC.predation.fraction_of_nitrogen.RPON = wq.FNRP;
                PhytoNBTC.predation.fraction_of_nitrogen.DON = wq.FNDP;
                PhytoNBTC.predation.fraction_of_nitrogen.NH4 = wq.FNIP;
                PhytoNBTC.predation.fraction_of_silica.SU = 0f;
                PhytoNBTC.predation.fraction_of_silica.SA = 0f;
                // Sediment-diagenesis splits for green algae come from the g-suffixed SD fields,
                // index k taking field k+1.
                PhytoNBTC.fraction_to_sediment_diagenesis.PON[0] = SD.FNBg1;
                PhytoNBTC.fraction_to_sediment_diagenesis.PON[1] = SD.FNBg2;
                PhytoNBTC.fraction_to_sediment_diagenesis.PON[2] = SD.FNBg3;
                PhytoNBTC.fraction_to_sediment_diagenesis.POP[0] = SD.FPBg1;
                PhytoNBTC.fraction_to_sediment_diagenesis.POP[1] = SD.FPBg2;
                PhytoNBTC.fraction_to_sediment_diagenesis.POP[2] = SD.FPBg3;
                PhytoNBTC.fraction_to_sediment_diagenesis.POC[0] = SD.FCBg1;
                PhytoNBTC.fraction_to_sediment_diagenesis.POC[1] = SD.FCBg2;
                PhytoNBTC.fraction_to_sediment_diagenesis.POC[2] = SD.FCBg3;
                // Zone arrays are filled only when max_growth_zone covers all NWQZ zones; NWQZ of
                // 0 leaves them untouched.
                if (PhytoNBTC.max_growth_zone.Length >= wq.NWQZ)
                {
                    for (int Z = 0; Z < wq.NWQZ; Z++)
                    {
                        PhytoNBTC.max_growth_zone[Z] = wq.PMg;
                        PhytoNBTC.max_predation_zone[Z] = wq.PRRg;
                        PhytoNBTC.max_metabolism_zone[Z] = wq.BMRg;
                        PhytoNBTC.optimal_depth_zone[Z] = wq.DOPTg;
                        PhytoNBTC.plant_density_zone[Z] = 6.5f;
                        PhytoNBTC.initial_biomass_zone[Z] = 0f;
                        PhytoNBTC.minimum_biomass_zone[Z] = wq.Bmin;
                        PhytoNBTC.settling_zone[Z] = wq.WSg;
                        // The three algal groups all take KDCalg per zone; only the macrophyte
                        // block reads KDCalgm.
                        PhytoNBTC.KDCalgm_zone[Z] = wq.KDCalg;
                        PhytoNBTC.KHRa_zone[Z] = wq.KHRg;
                        PhytoNBTC.velocity_limitation_zone[0, Z] = 0.25f;
                        PhytoNBTC.velocity_limitation_zone[1, Z] = 0.15f;
                        PhytoNBTC.velocity_limitation_zone[2, Z] = 1f;
                        PhytoNBTC.velocity_limitation_zone[3, Z] = 12f;
                        PhytoNBTC.velocity_limitation_zone[4, Z] = 0.3f;
                        PhytoNBTC.velocity_limitation_zone[5, Z] = 0.25f;
                        PhytoNBTC.velocity_limitation_zone[6, Z] = 2f;
                    }
                }
            }
            NBTC++;
            //      4    4th  Macrophytes
            if (phyto.Classes.Count > NBTC)
            {
                // Macrophyte block: reads m-suffixed fields and differs from the algal blocks in
                // initial condition, mobility, O2 ratios, predation fractions and sediment
                // fractions.
                J = 3;
                EVRALIX.Data.InputDataModels.Phytoplankton.PhytoplanktonClass PhytoNBTC = (PhytoplanktonClass)phyto.Classes[J];
                if (setNames == 1)  // else use the name set by the UI
                {
                    PhytoNBTC.Name = "Macrophytes";
                }
                // The macrophyte initial condition sits at IC0[21], not at its slot index 3, and
                // is read only when IC0 has at least 22 entries; with 21 entries the existing
                // IcConstant is kept.
                if (wq.IC0.Length > 21)
                {
                    PhytoNBTC.InitialConditions.IcConstant = wq.IC0[21];
                }
                // Written as the literal 4, which equals the slot counter plus one at this point,
                // as in the other blocks.
                PhytoNBTC.group_index = 4;
                // The only group given mobility 0; the three algal groups get 1.
                PhytoNBTC.mobility_flag = 0;
                PhytoNBTC.carbon_to_chla_ratio = wq.CChlm;
                PhytoNBTC.O2_to_C_ratio = wq.AOCR;
                PhytoNBTC.O2_to_N_ratio = wq.AONT;
                // CDGM 3 for slot 3; it is assigned after the ratios here, but the order of these
                // independent assignments has no effect.
                PhytoNBTC.CDGM = 3;
                PhytoNBTC.stoichiometry.nitrogen_to_carbon_ratio = wq.ANCm;
                // Only this group reads the C-to-P modifying factor from wq (APCM); the others
                // write 1.
                PhytoNBTC.stoichiometry.factor_to_modify_C_to_P_ratio = wq.APCM;
                PhytoNBTC.stoichiometry.silica_to_carbon_ratio = 0f;
                PhytoNBTC.growth.max_growth_rate = wq.PMm;
                // Photosynthetic O2-to-carbon ratio uses AOCRpm and respiration below uses AOCRrm,
                // unlike the single AOCR shared by the algal groups.
                PhytoNBTC.growth.photosynthesis_O2_to_C_ratio = wq.AOCRpm;
                PhytoNBTC.growth.phosphorus_half_saturation = wq.KHPm;
                PhytoNBTC.growth.nitrogen_half_saturation = wq.KHNm;
                PhytoNBTC.growth.CO2_half_saturation = wq.KHCO2M;
                PhytoNBTC.growth.silica_half_saturation = 0.05f;
                PhytoNBTC.growth.halved_microsystis_growth_salinity = 0f;
                PhytoNBTC.growth.optimal_depth = wq.DOPTm;
                PhytoNBTC.growth.optimal_growth.lower_temperature = wq.TMm1;
                PhytoNBTC.growth.optimal_growth.upper_temperature = wq.TMm2;
                PhytoNBTC.growth.optimal_growth.lower_coefficient = wq.KTG1m;
                PhytoNBTC.growth.optimal_growth.upper_coefficient = wq.KTG2m;
                // Only the macrophyte block sets this scalar minimum biomass; every block writes
                // the same Bmin into minimum_biomass_zone.
                PhytoNBTC.growth.minimum_biomass = wq.Bmin;
                PhytoNBTC.metabolism.reference_temperature = wq.TRm;
                PhytoNBTC.metabolism.reference_rate = wq.BMRm;
                PhytoNBTC.metabolism.effect_of_temperature = wq.KTBm;
                PhytoNBTC.metabolism.respiration_O2_to_C_ratio = wq.AOCRrm;
                PhytoNBTC.metabolism.half_sat_DOC_excretion = wq.KHRm;
                PhytoNBTC.metabolism.fraction_of_carbon.LPOC = -999f;
                PhytoNBTC.metabolism.fraction_of_carbon.RPOC = -999f;
                PhytoNBTC.metabolism.fraction_of_carbon.DOC = wq.FCDM;
                PhytoNBTC.metabolism.fraction_of_phosphorus.LPOP = wq.FPLm;
                PhytoNBTC.metabolism.fraction_of_phosphorus.RPOP = wq.FPRm;
                PhytoNBTC.metabolism.fraction_of_phosphorus.DOP = wq.FPDm;
                PhytoNBTC.metabolism.fraction_of_phosphorus.PO4 = wq.FPIm;
                PhytoNBTC.metabolism.fraction_of_nitrogen.LPON = wq.FNLm;
                PhytoNBTC.metabolism.fraction_of_nitrogen.RPON = wq.FNRm;
                PhytoNBTC.metabolism.fraction_of_nitrogen.DON = wq.FNDm;
                PhytoNBTC.metabolism.fraction_of_nitrogen.NH4 = wq.FNIm;
                PhytoNBTC.metabolism.fraction_of_silica.SU = 0f;
                PhytoNBTC.metabolism.fraction_of_silica.SA = 0f;
                PhytoNBTC.predation.predation_rate = wq.PRRm;
                // Predation fractions come from the PM-suffixed set rather than the suffix-free
                // set shared by the algal groups.
                PhytoNBTC.predation.fraction_of_carbon.LPOC = wq.FCLPM;
                PhytoNBTC.predation.fraction_of_carbon.RPOC = wq.FCRPM;
                PhytoNBTC.predation.fraction_of_carbon.DOC = wq.FCDPM;
                PhytoNBTC.predation.fraction_of_phosphorus.LPOP = wq.FPLPM;
                PhytoNBTC.predation.fraction_of_phosphorus.RPOP = wq.FPRPM;
                PhytoNBTC.predation.fraction_of_phosphorus.DOP = wq.FPDPM;
                PhytoNBTC.predation.fraction_of_phosphorus.PO4 = wq.FPIPM;
                PhytoNBTC.predation.fraction_of_nitrogen.LPON = wq.FNLPM;
                PhytoNBTC.predation.fraction_of_nitrogen.RPON = wq.FNRPM;
                PhytoNBTC.predation.fraction_of_nitrogen.DON = wq.FNDPM;
                PhytoNBTC.predation.fraction_of_nitrogen.NH4 = wq.FNIPM;
                PhytoNBTC.predation.fraction_of_silica.SU = 0f;
                PhytoNBTC.predation.fraction_of_silica.SA = 0f;
                // The velocity-limitation option is written only for macrophytes. This block also
                // sets no sediment-diagenesis fractions, so those arrays keep their prior values.
                PhytoNBTC.growth_velocity_limitation_option = wq.IWQVLIM;
                // Same zone guard as the other blocks, keyed on max_growth_zone and NWQZ.
                if (PhytoNBTC.max_growth_zone.Length >= wq.NWQZ)
                {
                    for (int Z = 0; Z < wq.NWQZ; Z++)
                    {
                        PhytoNBTC.max_growth_zone[Z] = wq.PMm;
                        PhytoNBTC.max_predation_zone[Z] = wq.PRRm;
                        PhytoNBTC.max_metabolism_zone[Z] = wq.BMRm;
                        PhytoNBTC.optimal_depth_zone[Z] = wq.DOPTm;
                        PhytoNBTC.plant_density_zone[Z] = 6.5f;
                        PhytoNBTC.initial_biomass_zone[Z] = 0f;
                        PhytoNBTC.minimum_biomass_zone[Z] = wq.Bmin;
                        PhytoNBTC.settling_zone[Z] = wq.WSm;
                        // Macrophytes take KDCalgm per zone, while the algal groups use KDCalg.
                        PhytoNBTC.KDCalgm_zone[Z] = wq.KDCalgm;
                        // Zone KHRa uses the metabolism half-saturation KHRm, which is also
                        // written to half_sat_DOC_excretion above.
                        PhytoNBTC.KHRa_zone[Z] = wq.KHRm;
                        PhytoNBTC.velocity_limitation_zone[0, Z] = 0.25f;
                        PhytoNBTC.velocity_limitation_zone[1, Z] = 0.15f;
                        PhytoNBTC.velocity_limitation_zone[2, Z] = 1f;
                        PhytoNBTC.velocity_limitation_zone[3, Z] = 12f;
                        PhytoNBTC.velocity_limitation_zone[4, Z] = 0.3f;
                        PhytoNBTC.velocity_limitation_zone[5, Z] = 0.25f;
                        PhytoNBTC.velocity_limitation_zone[6, Z] = 2f;
                    }
                }
            }
            NBTC++;
        }
    }
}
