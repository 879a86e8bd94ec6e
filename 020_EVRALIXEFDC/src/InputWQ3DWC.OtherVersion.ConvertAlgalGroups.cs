/*
 * Reduces any number of phytoplankton classes from the model's phytoplankton module to four fixed
 * algal groups: cyanobacteria, diatoms, greens and macroalgae. Each class is sorted into one group
 * by its group_index, or by its name prefix when that index is 0. Each group that has members then
 * has its own parameters reset, summed over its classes and divided by the group size, which gives
 * plain arithmetic means in the fields of wqm and its SD object sdm. A few fields are shared
 * across groups: AOCR, AONT, Bmin and the predation fractions FCLP through FNIP. These are zeroed
 * once before any group block runs and receive sums from several groups. They are divided only in
 * the final block, so that block must stay after all four group blocks.
 */
using System;
using System.Collections.Generic;

namespace EVRALIX.EFDC
{
    public partial class InputWQ3DWC : IDisposable
    {
        /// <summary>
        /// This is a fixed comment-line separator string.
        /// </summary>
        private static string strSeparator = "C-----------------------------------------------------------------------------";

        #region FragLibrary
        /// <summary>
        /// Convert multiple phytoplankton to 4 algal groups
        /// </summary>
        public static void ConvertMultipleTo4AlgalGroups(Model model)
		{
            // The three locals are read once here, and sdm comes from wqm.SD, so the sediment
            // diagenesis fractions are written through the water quality module's SD object. A
            // null model throws a NullReferenceException on this line, before any field has
            // changed.
            var wqm = model.WQModule;
            var phytoM = model.PhytoModule;
            var sdm = wqm.SD;
            // The lists hold references to the classes in Classes, in their original order. A
            // class listed twice in Classes is added twice and counts twice in its group's mean.
            var cyanos = new List<PhytoplanktonClass>();
            var greens = new List<PhytoplanktonClass>();
            var diatoms = new List<PhytoplanktonClass>();
            var macros = new List<PhytoplanktonClass>();
            // Each class lands in at most one group, because the if/else chain stops at the first
            // match. Cyanobacteria are tested first.
            foreach (var phyto in phytoM.Classes)
            {
				// Name is upper-cased once per class so the four prefix tests ignore case. A null
				// Name throws here even when group_index alone would decide the group.
				string tmp = phyto.Name.ToUpper();
				// group_index takes priority. Only when it is 0 is the name prefix checked,
				// case-insensitively through ToUpper. A class that has neither a group_index of 1
				// to 4 nor a matching prefix goes into no list and contributes to no average.
				if (phyto.group_index == 1 || (phyto.group_index == 0 && tmp.StartsWith("CYANO")))
				{
					cyanos.Add(phyto);
				}
				else if (phyto.group_index == 2 || (phyto.group_index == 0 && tmp.StartsWith("DIAT")))
				{
					// A class named, say, "Cyano A" with group_index 2 reaches this branch and
					// becomes a diatom. Its name is consulted only when group_index is 0.
					diatoms.Add(phyto);
				}
				else if (phyto.group_index == 3 || (phyto.group_index == 0 && tmp.StartsWith("GREEN")))
				{
					greens.Add(phyto);
				}
				else if (phyto.group_index == 4 || (phyto.group_index == 0 && tmp.StartsWith("MACRO")))
				{
					// Because prefixes are tested only at index 0, a class named "MACRO X" with
					// group_index 7 still matches no branch and is left out of every mean.
					macros.Add(phyto);
				}
			}

            // count is a float that each group block reassigns before dividing, and the final
            // block reuses it for the non-macro total. It is cast back to int at every division.
            float count;

            // These fields are shared across all groups. They are zeroed once, before any group
            // loop, so every group's loop adds into the same running sum. Moving this zeroing
            // inside a group block would discard the earlier groups' contributions.
            wqm.AOCR = 0;
            wqm.AONT = 0;
            wqm.Bmin = 0;
            wqm.FCLP = 0;
            wqm.FCRP = 0;
            wqm.FCDP = 0;
            wqm.FPLP = 0;
            wqm.FPRP = 0;
            wqm.FPDP = 0;
            wqm.FPIP = 0;
            wqm.FNLP = 0;
            wqm.FNRP = 0;
            wqm.FNDP = 0;
            wqm.FNIP = 0;

            // A group's own fields are reset and recomputed only when that group has at least one
            // class. With no members, the existing values on wqm and sdm are left untouched rather
            // than zeroed.
            if (cyanos.Count > 0)
			{
                // Resetting to zero before the loop makes each field a fresh sum over this group's
                // classes. Without the reset, whatever the field held before the call would be
                // added into the mean.
                wqm.CChlc = 0;
                wqm.ANCc = 0;
                wqm.PMc = 0;
                wqm.KHPc = 0;
                wqm.KHNc = 0;
                wqm.WQKHCO2C = 0;
                wqm.STOX = 0;
                wqm.DOPTc = 0;
                wqm.TMc1 = 0;
                wqm.TMc2 = 0;
                wqm.KTG1c = 0;
                wqm.KTG2c = 0;
                wqm.TRc = 0;
                wqm.BMRc = 0;
                wqm.KTBc = 0;
                wqm.KHRc = 0;
                wqm.FCDc = 0;
                wqm.FPLc = 0;
                wqm.FPRc = 0;
                wqm.FPDc = 0;
                wqm.FPIc = 0;
                wqm.FNLc = 0;
                wqm.FNRc = 0;
                wqm.FNDc = 0;
                wqm.FNIc = 0;
                wqm.PRRc = 0;
                // The three slots per nutrient, e.g. FNBc1 to FNBc3, receive positions 0, 1 and 2
                // of each class's PON, POP and POC sediment fractions.
                sdm.FNBc1 = 0;
                sdm.FNBc2 = 0;
                sdm.FNBc3 = 0;
                sdm.FPBc1 = 0;
                sdm.FPBc2 = 0;
                sdm.FPBc3 = 0;
                sdm.FCBc1 = 0;
                sdm.FCBc2 = 0;
                sdm.FCBc3 = 0;
                // PMc and PRRc were already zeroed above, so this second reset has no further
                // effect.
                wqm.PMc = 0;
                wqm.PRRc = 0;

                // Each pass adds one class's values into the cyano fields and into the shared
                // sums, and nothing is divided inside the loop. Apart from float rounding, the
                // order of the classes therefore does not affect the result.
                foreach (var cyano in cyanos)
                {
                    wqm.CChlc += cyano.carbon_to_chla_ratio;
                    // The shared AOCR and AONT sums are fed here too but are not divided in this
                    // block. Their running totals carry on into the diatom, green and macro loops.
                    wqm.AOCR += cyano.O2_to_C_ratio;
                    wqm.AONT += cyano.O2_to_N_ratio;
                    wqm.ANCc += cyano.stoichiometry.nitrogen_to_carbon_ratio; ;
                    wqm.PMc += cyano.growth.max_growth_rate;
                    // Each cyano class adds three values into the shared AOCR sum: the class O2/C
                    // ratio, the photosynthesis O2/C ratio and the respiration O2/C ratio. The
                    // final divisor accounts for this.
                    wqm.AOCR += cyano.growth.photosynthesis_O2_to_C_ratio;
                    wqm.KHPc += cyano.growth.phosphorus_half_saturation;
                    wqm.KHNc += cyano.growth.nitrogen_half_saturation;
                    wqm.WQKHCO2C += cyano.growth.CO2_half_saturation;
                    // STOX is read only from cyano classes, and no other group block writes it. It
                    // therefore keeps its earlier value whenever the cyano list is empty.
                    wqm.STOX += cyano.growth.halved_microsystis_growth_salinity;
                    wqm.DOPTc += cyano.growth.optimal_depth;
                    wqm.TMc1 += cyano.growth.optimal_growth.lower_temperature;
                    wqm.TMc2 += cyano.growth.optimal_growth.upper_temperature;
                    wqm.KTG1c += cyano.growth.optimal_growth.lower_coefficient;
                    wqm.KTG2c += cyano.growth.optimal_growth.upper_coefficient;
                    wqm.TRc += cyano.metabolism.reference_temperature;
                    wqm.BMRc += cyano.metabolism.reference_rate;
                    wqm.KTBc += cyano.metabolism.effect_of_temperature;
                    wqm.AOCR += cyano.metabolism.respiration_O2_to_C_ratio;
                    wqm.KHRc += cyano.metabolism.half_sat_DOC_excretion;
                    // For cyanos, metabolism contributes only the DOC share of carbon, while
                    // phosphorus and nitrogen each contribute four fractions.
                    wqm.FCDc += cyano.metabolism.fraction_of_carbon.DOC;
                    wqm.FPLc += cyano.metabolism.fraction_of_phosphorus.LPOP;
                    wqm.FPRc += cyano.metabolism.fraction_of_phosphorus.RPOP;
                    wqm.FPDc += cyano.metabolism.fraction_of_phosphorus.DOP;
                    wqm.FPIc += cyano.metabolism.fraction_of_phosphorus.PO4;
                    wqm.FNLc += cyano.metabolism.fraction_of_nitrogen.LPON;
                    wqm.FNRc += cyano.metabolism.fraction_of_nitrogen.RPON;
                    wqm.FNDc += cyano.metabolism.fraction_of_nitrogen.DON;
                    wqm.FNIc += cyano.metabolism.fraction_of_nitrogen.NH4;
                    wqm.PRRc += cyano.predation.predation_rate;
                    // The eleven predation fractions go into the shared FCLP to FNIP sums rather
                    // than into cyano fields. They are divided by the combined cyano, diatom and
                    // green count at the end of the method.
                    wqm.FCLP += cyano.predation.fraction_of_carbon.LPOC;
                    wqm.FCRP += cyano.predation.fraction_of_carbon.RPOC;
                    wqm.FCDP += cyano.predation.fraction_of_carbon.DOC;
                    wqm.FPLP += cyano.predation.fraction_of_phosphorus.LPOP;
                    wqm.FPRP += cyano.predation.fraction_of_phosphorus.RPOP;
                    wqm.FPDP += cyano.predation.fraction_of_phosphorus.DOP;
                    wqm.FPIP += cyano.predation.fraction_of_phosphorus.PO4;
                    wqm.FNLP += cyano.predation.fraction_of_nitrogen.LPON;
                    wqm.FNRP += cyano.predation.fraction_of_nitrogen.RPON;
                    wqm.FNDP += cyano.predation.fraction_of_nitrogen.DON;
                    wqm.FNIP += cyano.predation.fraction_of_nitrogen.NH4;
                    // Indices 0 to 2 are read without a check, so each PON, POP and POC array must
                    // hold at least three entries or an IndexOutOfRangeException is thrown.
                    sdm.FNBc1 += cyano.death.fraction_to_sediment_diagenesis.PON[0];
                    sdm.FNBc2 += cyano.death.fraction_to_sediment_diagenesis.PON[1];
                    sdm.FNBc3 += cyano.death.fraction_to_sediment_diagenesis.PON[2];
                    sdm.FPBc1 += cyano.death.fraction_to_sediment_diagenesis.POP[0];
                    sdm.FPBc2 += cyano.death.fraction_to_sediment_diagenesis.POP[1];
                    sdm.FPBc3 += cyano.death.fraction_to_sediment_diagenesis.POP[2];
                    sdm.FCBc1 += cyano.death.fraction_to_sediment_diagenesis.POC[0];
                    sdm.FCBc2 += cyano.death.fraction_to_sediment_diagenesis.POC[1];
                    sdm.FCBc3 += cyano.death.fraction_to_sediment_diagenesis.POC[2];
                }
                // The list was non-empty to enter this block, so this check always holds. The
                // (int) casts divide the float sums by a whole class count; e.g. sums of 2.4 and
                // 3.0 for two classes give means of 1.2 and 1.5.
                count = cyanos.Count;
                if (count > 0)
                {
                    // Only the cyano-specific fields are divided here; AOCR, AONT and FCLP to FNIP
                    // stay as running sums until the final block. For example, two classes with
                    // BMRc 0.1 and 0.3 sum to 0.4 and average to 0.2.
                    wqm.CChlc /= (int)count;
                    wqm.ANCc /= (int)count;
                    wqm.PMc /= (int)count;
                    wqm.KHPc /= (int)count;
                    wqm.KHNc /= (int)count;
                    wqm.WQKHCO2C /= (int)count;
                    wqm.STOX /= (int)count;
                    wqm.DOPTc /= (int)count;
                    wqm.TMc1 /= (int)count;
                    wqm.TMc2 /= (int)count;
                    wqm.KTG1c /= (int)count;
                    wqm.KTG2c /= (int)count;
                    wqm.TRc /= (int)count;
                    wqm.BMRc /= (int)count;
                    wqm.KTBc /= (int)count;
                    wqm.KHRc /= (int)count;
                    wqm.FCDc /= (int)count;
                    wqm.FPLc /= (int)count;
                    wqm.FPRc /= (int)count;
                    wqm.FPDc /= (int)count;
                    wqm.FPIc /= (int)count;
                    wqm.FNLc /= (int)count;
                    wqm.FNRc /= (int)count;
                    wqm.FNDc /= (int)count;
                    wqm.FNIc /= (int)count;
                    wqm.PRRc /= (int)count;
                    // Sediment fractions are averaged position by position, so PON[0] values of
                    // 0.6 and 0.4 give FNBc1 = 0.5. Fractions that sum to one across the three
                    // positions for every class still sum to one after averaging, up to float
                    // rounding.
                    sdm.FNBc1 /= (int)count;
                    sdm.FNBc2 /= (int)count;
                    sdm.FNBc3 /= (int)count;
                    sdm.FPBc1 /= (int)count;
                    sdm.FPBc2 /= (int)count;
                    sdm.FPBc3 /= (int)count;
                    sdm.FCBc1 /= (int)count;
                    sdm.FCBc2 /= (int)count;
                    sdm.FCBc3 /= (int)count;
                }
            }


            // Diatoms carry extra silica parameters: ASCd, KHS, FSPd, FSId, FSPP and FSIP. They
            // also set the shared predation temperature terms TMp1, TMp2, KTG1p and KTG2p. Those
            // terms are averaged over diatoms only and are recomputed only when diatoms are
            // present.
            if (diatoms.Count > 0)
            {
                // As with cyanos, this reset covers only the diatom fields plus the predation
                // temperature and silica predation fields. The shared AOCR, AONT and FCLP to FNIP
                // sums keep what the earlier blocks added.
                wqm.CChld = 0;
                wqm.ANCd = 0;
                wqm.ASCd = 0;
                wqm.PMd = 0;
                wqm.KHPd = 0;
                wqm.KHNd = 0;
                wqm.KHCO2D = 0;
                wqm.KHS = 0;
                wqm.DOPTd = 0;
                wqm.TMd1 = 0;
                wqm.TMd2 = 0;
                wqm.KTG1d = 0;
                wqm.KTG2d = 0;
                wqm.TRd = 0;
                wqm.BMRd = 0;
                wqm.KTBd = 0;
                wqm.KHRd = 0;
                wqm.FCDd = 0;
                wqm.FPLd = 0;
                wqm.FPRd = 0;
                wqm.FPDd = 0;
                wqm.FPId = 0;
                wqm.FNLd = 0;
                wqm.FNRd = 0;
                wqm.FNDd = 0;
                wqm.FNId = 0;
                wqm.FSPd = 0;
                wqm.FSId = 0;
                wqm.PRRd = 0;
                wqm.TMp1 = 0;
                wqm.TMp2 = 0;
                wqm.KTG1p = 0;
                wqm.KTG2p = 0;
                wqm.FSPP = 0;
                wqm.FSIP = 0;
                // These use the same three-position layout as the cyano sediment fields, taken
                // from each diatom's PON, POP and POC arrays.
                sdm.FNBd1 = 0;
                sdm.FNBd2 = 0;
                sdm.FNBd3 = 0;
                sdm.FPBd1 = 0;
                sdm.FPBd2 = 0;
                sdm.FPBd3 = 0;
                sdm.FCBd1 = 0;
                sdm.FCBd2 = 0;
                sdm.FCBd3 = 0;

                foreach (var diatom in diatoms)
                {
                    wqm.CChld += diatom.carbon_to_chla_ratio;
                    wqm.AOCR += diatom.O2_to_C_ratio;
                    wqm.AONT += diatom.O2_to_N_ratio;
                    wqm.ANCd += diatom.stoichiometry.nitrogen_to_carbon_ratio;
                    // silica_to_carbon_ratio is read only from diatoms, so ASCd holds the diatom
                    // mean and is untouched when the diatom list is empty.
                    wqm.ASCd += diatom.stoichiometry.silica_to_carbon_ratio;
                    wqm.PMd += diatom.growth.max_growth_rate;
                    // Like each cyano, each diatom adds three O2/C values to AOCR: the class
                    // ratio, this photosynthesis ratio and the respiration ratio further down. The
                    // final divisor relies on exactly three per class.
                    wqm.AOCR += diatom.growth.photosynthesis_O2_to_C_ratio;
                    wqm.KHPd += diatom.growth.phosphorus_half_saturation;
                    wqm.KHNd += diatom.growth.nitrogen_half_saturation;
                    wqm.KHCO2D += diatom.growth.CO2_half_saturation;
                    wqm.KHS += diatom.growth.silica_half_saturation;
                    wqm.DOPTd += diatom.growth.optimal_depth;
                    wqm.TMd1 += diatom.growth.optimal_growth.lower_temperature;
                    wqm.TMd2 += diatom.growth.optimal_growth.upper_temperature;
                    wqm.KTG1d += diatom.growth.optimal_growth.lower_coefficient;
                    wqm.KTG2d += diatom.growth.optimal_growth.upper_coefficient;
                    wqm.TRd += diatom.metabolism.reference_temperature;
                    wqm.BMRd += diatom.metabolism.reference_rate;
                    wqm.KTBd += diatom.metabolism.effect_of_temperature;
                    wqm.AOCR += diatom.metabolism.respiration_O2_to_C_ratio;
                    wqm.KHRd += diatom.metabolism.half_sat_DOC_excretion;
                    wqm.FCDd += diatom.metabolism.fraction_of_carbon.DOC;
                    wqm.FPLd += diatom.metabolism.fraction_of_phosphorus.LPOP;
                    wqm.FPRd += diatom.metabolism.fraction_of_phosphorus.RPOP;
                    wqm.FPDd += diatom.metabolism.fraction_of_phosphorus.DOP;
                    wqm.FPId += diatom.metabolism.fraction_of_phosphorus.PO4;
                    wqm.FNLd += diatom.metabolism.fraction_of_nitrogen.LPON;
                    wqm.FNRd += diatom.metabolism.fraction_of_nitrogen.RPON;
                    wqm.FNDd += diatom.metabolism.fraction_of_nitrogen.DON;
                    wqm.FNId += diatom.metabolism.fraction_of_nitrogen.NH4;
                    // The metabolic silica split into SU and SA goes to FSPd and FSId, and is
                    // averaged with the other diatom fields below.
                    wqm.FSPd += diatom.metabolism.fraction_of_silica.SU;
                    wqm.FSId += diatom.metabolism.fraction_of_silica.SA;
                    wqm.PRRd += diatom.predation.predation_rate;
                    // Predation temperature settings are read only from diatom classes. Cyano,
                    // green and macro classes never touch TMp1, TMp2, KTG1p or KTG2p.
                    wqm.TMp1 += diatom.predation.optimal_predation.lower_temperature;
                    wqm.TMp2 += diatom.predation.optimal_predation.upper_temperature;
                    wqm.KTG1p += diatom.predation.optimal_predation.lower_coefficient;
                    wqm.KTG2p += diatom.predation.optimal_predation.upper_coefficient;
                    // Diatom predation fractions join the same shared sums as the cyano ones. A
                    // diatom with LPOC 0.2 and a cyano with 0.4 give FCLP 0.6 / 2 = 0.3 at the end
                    // when there are no greens.
                    wqm.FCLP += diatom.predation.fraction_of_carbon.LPOC;
                    wqm.FCRP += diatom.predation.fraction_of_carbon.RPOC;
                    wqm.FCDP += diatom.predation.fraction_of_carbon.DOC;
                    wqm.FPLP += diatom.predation.fraction_of_phosphorus.LPOP;
                    wqm.FPRP += diatom.predation.fraction_of_phosphorus.RPOP;
                    wqm.FPDP += diatom.predation.fraction_of_phosphorus.DOP;
                    wqm.FPIP += diatom.predation.fraction_of_phosphorus.PO4;
                    wqm.FNLP += diatom.predation.fraction_of_nitrogen.LPON;
                    wqm.FNRP += diatom.predation.fraction_of_nitrogen.RPON;
                    wqm.FNDP += diatom.predation.fraction_of_nitrogen.DON;
                    wqm.FNIP += diatom.predation.fraction_of_nitrogen.NH4;
                    // The silica predation fractions are divided by the diatom count here, not in
                    // the final shared block.
                    wqm.FSPP += diatom.predation.fraction_of_silica.SU;
                    wqm.FSIP += diatom.predation.fraction_of_silica.SA;
                    // Diatom sediment fractions read indices 0 to 2 without a check, as for
                    // cyanos, so each array needs at least three entries.
                    sdm.FNBd1 += diatom.death.fraction_to_sediment_diagenesis.PON[0];
                    sdm.FNBd2 += diatom.death.fraction_to_sediment_diagenesis.PON[1];
                    sdm.FNBd3 += diatom.death.fraction_to_sediment_diagenesis.PON[2];
                    sdm.FPBd1 += diatom.death.fraction_to_sediment_diagenesis.POP[0];
                    sdm.FPBd2 += diatom.death.fraction_to_sediment_diagenesis.POP[1];
                    sdm.FPBd3 += diatom.death.fraction_to_sediment_diagenesis.POP[2];
                    sdm.FCBd1 += diatom.death.fraction_to_sediment_diagenesis.POC[0];
                    sdm.FCBd2 += diatom.death.fraction_to_sediment_diagenesis.POC[1];
                    sdm.FCBd3 += diatom.death.fraction_to_sediment_diagenesis.POC[2];
                }
                // count is reassigned for each group, so each block divides by its own group size.
                count = diatoms.Count;
                // count now holds the diatom total, and since the list was non-empty to enter this
                // block, the division always runs.
                if (count > 0)
                {
                    wqm.CChld /= (int)count;
                    wqm.ANCd /= (int)count;
                    wqm.ASCd /= (int)count;
                    wqm.PMd /= (int)count;
                    wqm.KHPd /= (int)count;
                    wqm.KHNd /= (int)count;
                    wqm.KHCO2D /= (int)count;
                    wqm.KHS /= (int)count;
                    wqm.DOPTd /= (int)count;
                    wqm.TMd1 /= (int)count;
                    wqm.TMd2 /= (int)count;
                    wqm.KTG1d /= (int)count;
                    wqm.KTG2d /= (int)count;
                    wqm.TRd /= (int)count;
                    wqm.BMRd /= (int)count;
                    wqm.KTBd /= (int)count;
                    wqm.KHRd /= (int)count;
                    wqm.FCDd /= (int)count;
                    wqm.FPLd /= (int)count;
                    wqm.FPRd /= (int)count;
                    wqm.FPDd /= (int)count;
                    wqm.FPId /= (int)count;
                    wqm.FNLd /= (int)count;
                    wqm.FNRd /= (int)count;
                    wqm.FNDd /= (int)count;
                    wqm.FNId /= (int)count;
                    wqm.FSPd /= (int)count;
                    wqm.FSId /= (int)count;
                    wqm.PRRd /= (int)count;
                    // TMp1 to KTG2p are means over diatoms alone. Diatom lower temperatures of 10
                    // and 14 give TMp1 = 12 even when cyanos or greens are also present.
                    wqm.TMp1 /= (int)count;
                    wqm.TMp2 /= (int)count;
                    wqm.KTG1p /= (int)count;
                    wqm.KTG2p /= (int)count;
                    wqm.FSPP /= (int)count;
                    wqm.FSIP /= (int)count;
                    sdm.FNBd1 /= (int)count;
                    sdm.FNBd2 /= (int)count;
                    sdm.FNBd3 /= (int)count;
                    sdm.FPBd1 /= (int)count;
                    sdm.FPBd2 /= (int)count;
                    sdm.FPBd3 /= (int)count;
                    sdm.FCBd1 /= (int)count;
                    sdm.FCBd2 /= (int)count;
                    sdm.FCBd3 /= (int)count;

                }
            }

            // The green block mirrors the cyano block without the salinity term STOX. Its
            // predation fractions add into the same shared sums as cyanos and diatoms.
            if (greens.Count > 0)
			{
                // Only green fields are reset here; STOX, the silica fields and the predation
                // temperature fields are not touched by this block.
                wqm.CChlg = 0;
                wqm.ANCg = 0;
                wqm.PMg = 0;
                wqm.KHPg = 0;
                wqm.KHNg = 0;
                wqm.KHCO2G = 0;
                wqm.DOPTg = 0;
                wqm.TMg1 = 0;
                wqm.TMg2 = 0;
                wqm.KTG1g = 0;
                wqm.KTG2g = 0;
                wqm.TRg = 0;
                wqm.BMRg = 0;
                wqm.KTBg = 0;
                wqm.KHRg = 0;
                wqm.FCDg = 0;
                wqm.FPLg = 0;
                wqm.FPRg = 0;
                wqm.FPDg = 0;
                wqm.FPIg = 0;
                wqm.FNLg = 0;
                wqm.FNRg = 0;
                wqm.FNDg = 0;
                wqm.FNIg = 0;
                wqm.PRRg = 0;
                sdm.FNBg1 = 0;
                sdm.FNBg2 = 0;
                sdm.FNBg3 = 0;
                sdm.FPBg1 = 0;
                sdm.FPBg2 = 0;
                sdm.FPBg3 = 0;
                sdm.FCBg1 = 0;
                sdm.FCBg2 = 0;
                sdm.FCBg3 = 0;

                // Each green adds three O2/C values to AOCR and one O2/N value to AONT, which
                // matches the divisors used in the final block.
                foreach (var green in greens)
				{
					wqm.CChlg += green.carbon_to_chla_ratio;
                    wqm.AOCR += green.O2_to_C_ratio;
                    wqm.AONT += green.O2_to_N_ratio;
                    wqm.ANCg += green.stoichiometry.nitrogen_to_carbon_ratio;
                    wqm.PMg += green.growth.max_growth_rate;
                    wqm.AOCR += green.growth.photosynthesis_O2_to_C_ratio;
                    wqm.KHPg += green.growth.phosphorus_half_saturation;
                    wqm.KHNg += green.growth.nitrogen_half_saturation;
                    wqm.KHCO2G += green.growth.CO2_half_saturation;
                    wqm.DOPTg += green.growth.optimal_depth;
                    wqm.TMg1 += green.growth.optimal_growth.lower_temperature;
                    wqm.TMg2 += green.growth.optimal_growth.upper_temperature;
                    wqm.KTG1g += green.growth.optimal_growth.lower_coefficient;
                    wqm.KTG2g += green.growth.optimal_growth.upper_coefficient;
                    wqm.TRg += green.metabolism.reference_temperature;
                    wqm.BMRg += green.metabolism.reference_rate;
                    wqm.KTBg += green.metabolism.effect_of_temperature;
                    wqm.AOCR += green.metabolism.respiration_O2_to_C_ratio;
                    wqm.KHRg += green.metabolism.half_sat_DOC_excretion;
                    wqm.FCDg += green.metabolism.fraction_of_carbon.DOC;
                    wqm.FPLg += green.metabolism.fraction_of_phosphorus.LPOP;
                    wqm.FPRg += green.metabolism.fraction_of_phosphorus.RPOP;
                    wqm.FPDg += green.metabolism.fraction_of_phosphorus.DOP;
                    wqm.FPIg += green.metabolism.fraction_of_phosphorus.PO4;
                    wqm.FNLg += green.metabolism.fraction_of_nitrogen.LPON;
                    wqm.FNRg += green.metabolism.fraction_of_nitrogen.RPON;
                    wqm.FNDg += green.metabolism.fraction_of_nitrogen.DON;
                    wqm.FNIg += green.metabolism.fraction_of_nitrogen.NH4;
                    // Green predation fractions are summed into FCLP to FNIP together with the
                    // cyano and diatom ones, so every non-macro class weighs equally in those
                    // shared means.
                    wqm.PRRg += green.predation.predation_rate;
                    wqm.FCLP += green.predation.fraction_of_carbon.LPOC;
                    wqm.FCRP += green.predation.fraction_of_carbon.RPOC;
                    wqm.FCDP += green.predation.fraction_of_carbon.DOC;
                    wqm.FPLP += green.predation.fraction_of_phosphorus.LPOP;
                    wqm.FPRP += green.predation.fraction_of_phosphorus.RPOP;
                    wqm.FPDP += green.predation.fraction_of_phosphorus.DOP;
                    wqm.FPIP += green.predation.fraction_of_phosphorus.PO4;
                    wqm.FNLP += green.predation.fraction_of_nitrogen.LPON;
                    wqm.FNRP += green.predation.fraction_of_nitrogen.RPON;
                    wqm.FNDP += green.predation.fraction_of_nitrogen.DON;
                    wqm.FNIP += green.predation.fraction_of_nitrogen.NH4;
                    // Green sediment arrays also need at least three entries each, since positions
                    // 0 to 2 are read directly.
                    sdm.FNBg1 += green.death.fraction_to_sediment_diagenesis.PON[0];
                    sdm.FNBg2 += green.death.fraction_to_sediment_diagenesis.PON[1];
                    sdm.FNBg3 += green.death.fraction_to_sediment_diagenesis.PON[2];
                    sdm.FPBg1 += green.death.fraction_to_sediment_diagenesis.POP[0];
                    sdm.FPBg2 += green.death.fraction_to_sediment_diagenesis.POP[1];
                    sdm.FPBg3 += green.death.fraction_to_sediment_diagenesis.POP[2];
                    sdm.FCBg1 += green.death.fraction_to_sediment_diagenesis.POC[0];
                    sdm.FCBg2 += green.death.fraction_to_sediment_diagenesis.POC[1];
                    sdm.FCBg3 += green.death.fraction_to_sediment_diagenesis.POC[2];
                }
                // Green fields are divided by the green count only; for example, three greens with
                // PMg 1.8, 2.0 and 2.2 give PMg = 2.0.
                count = greens.Count;
                if (count > 0)
                {
                    wqm.CChlg /= (int)count;
                    wqm.ANCg /= (int)count;
                    wqm.PMg /= (int)count;
                    wqm.KHPg /= (int)count;
                    wqm.KHNg /= (int)count;
                    wqm.KHCO2G /= (int)count;
                    wqm.DOPTg /= (int)count;
                    wqm.TMg1 /= (int)count;
                    wqm.TMg2 /= (int)count;
                    wqm.KTG1g /= (int)count;
                    wqm.KTG2g /= (int)count;
                    wqm.TRg /= (int)count;
                    wqm.BMRg /= (int)count;
                    wqm.KTBg /= (int)count;
                    wqm.KHRg /= (int)count;
                    wqm.FCDg /= (int)count;
                    wqm.FPLg /= (int)count;
                    wqm.FPRg /= (int)count;
                    wqm.FPDg /= (int)count;
                    wqm.FPIg /= (int)count;
                    wqm.FNLg /= (int)count;
                    wqm.FNRg /= (int)count;
                    wqm.FNDg /= (int)count;
                    wqm.FNIg /= (int)count;
                    wqm.PRRg /= (int)count;
                    sdm.FNBg1 /= (int)count;
                    sdm.FNBg2 /= (int)count;
                    sdm.FNBg3 /= (int)count;
                    sdm.FPBg1 /= (int)count;
                    sdm.FPBg2 /= (int)count;
                    sdm.FPBg3 /= (int)count;
                    sdm.FCBg1 /= (int)count;
                    sdm.FCBg2 /= (int)count;
                    sdm.FCBg3 /= (int)count;

                }
            }

            // Macroalgae use separate predation fraction fields (FxxPM) and separate O2/C ratio
            // fields (AOCRpm, AOCRrm). Those are averaged here over macros only. Macros also have
            // no sediment diagenesis fractions.
            if (macros.Count > 0)
			{
                // The macro reset includes the macro predation fractions, the AOCRpm and AOCRrm
                // ratios and IWQVLIM. It leaves out AOCR and AONT, which already hold sums from
                // the earlier groups.
                wqm.CChlm = 0;
                wqm.ANCm = 0;
                // APCM is taken from factor_to_modify_C_to_P_ratio, which is read for macros only.
                wqm.APCM = 0;
                wqm.PMm = 0;
                wqm.AOCRpm = 0;
                wqm.KHPm = 0;
                wqm.KHNm = 0;
                wqm.KHCO2M = 0;
                wqm.DOPTm = 0;
                wqm.TMm1 = 0;
                wqm.TMm2 = 0;
                wqm.KTG1m = 0;
                wqm.KTG2m = 0;
                wqm.TRm = 0;
                wqm.BMRm = 0;
                wqm.KTBm = 0;
                wqm.AOCRrm = 0;
                wqm.KHRm = 0;
                wqm.FCDM = 0;
                wqm.FPLm = 0;
                wqm.FPRm = 0;
                wqm.FPDm = 0;
                wqm.FPIm = 0;
                wqm.FNLm = 0;
                wqm.FNRm = 0;
                wqm.FNDm = 0;
                wqm.FNIm = 0;
                wqm.PRRm = 0;
                wqm.FCLPM = 0;
                wqm.FCRPM = 0;
                wqm.FCDPM = 0;
                wqm.FPLPM = 0;
                wqm.FPRPM = 0;
                wqm.FPDPM = 0;
                wqm.FPIPM = 0;
                wqm.FNLPM = 0;
                wqm.FNRPM = 0;
                wqm.FNDPM = 0;
                wqm.FNIPM = 0;
                wqm.IWQVLIM = 0;

                foreach (var macro in macros)
                {
                    wqm.CChlm += macro.carbon_to_chla_ratio;
                    // Only the class O2/C ratio goes into the shared AOCR, so each macro counts
                    // once in that divisor, while each other class counts three times.
                    wqm.AOCR += macro.O2_to_C_ratio;
                    // AONT gets one value per macro, just as it does per cyano, diatom or green,
                    // so its final divisor counts every class once.
                    wqm.AONT += macro.O2_to_N_ratio;
                    wqm.ANCm += macro.stoichiometry.nitrogen_to_carbon_ratio;
                    wqm.APCM += macro.stoichiometry.factor_to_modify_C_to_P_ratio;
                    wqm.PMm += macro.growth.max_growth_rate;
                    // Photosynthesis O2/C goes to AOCRpm instead of the shared AOCR, so it is
                    // averaged over macros only below.
                    wqm.AOCRpm += macro.growth.photosynthesis_O2_to_C_ratio;
                    wqm.KHPm += macro.growth.phosphorus_half_saturation;
                    wqm.KHNm += macro.growth.nitrogen_half_saturation;
                    wqm.KHCO2M += macro.growth.CO2_half_saturation;
                    wqm.DOPTm += macro.growth.optimal_depth;
                    wqm.TMm1 += macro.growth.optimal_growth.lower_temperature;
                    wqm.TMm2 += macro.growth.optimal_growth.upper_temperature;
                    wqm.KTG1m += macro.growth.optimal_growth.lower_coefficient;
                    wqm.KTG2m += macro.growth.optimal_growth.upper_coefficient;
                    wqm.TRm += macro.metabolism.reference_temperature;
                    wqm.BMRm += macro.metabolism.reference_rate;
                    wqm.KTBm += macro.metabolism.effect_of_temperature;
                    // Respiration O2/C likewise goes to AOCRrm, not AOCR, leaving the class O2/C
                    // ratio as the only macro input to AOCR.
                    wqm.AOCRrm += macro.metabolism.respiration_O2_to_C_ratio;
                    wqm.KHRm += macro.metabolism.half_sat_DOC_excretion;
                    wqm.FCDM += macro.metabolism.fraction_of_carbon.DOC;
                    wqm.FPLm += macro.metabolism.fraction_of_phosphorus.LPOP;
                    wqm.FPRm += macro.metabolism.fraction_of_phosphorus.RPOP;
                    wqm.FPDm += macro.metabolism.fraction_of_phosphorus.DOP;
                    wqm.FPIm += macro.metabolism.fraction_of_phosphorus.PO4;
                    wqm.FNLm += macro.metabolism.fraction_of_nitrogen.LPON;
                    wqm.FNRm += macro.metabolism.fraction_of_nitrogen.RPON;
                    wqm.FNDm += macro.metabolism.fraction_of_nitrogen.DON;
                    wqm.FNIm += macro.metabolism.fraction_of_nitrogen.NH4;
                    wqm.PRRm += macro.predation.predation_rate;
                    // Macro predation fractions fill the FxxPM fields, so they never mix with the
                    // cyano, diatom and green predation means in FCLP to FNIP.
                    wqm.FCLPM += macro.predation.fraction_of_carbon.LPOC;
                    wqm.FCRPM += macro.predation.fraction_of_carbon.RPOC;
                    wqm.FCDPM += macro.predation.fraction_of_carbon.DOC;
                    wqm.FPLPM += macro.predation.fraction_of_phosphorus.LPOP;
                    wqm.FPRPM += macro.predation.fraction_of_phosphorus.RPOP;
                    wqm.FPDPM += macro.predation.fraction_of_phosphorus.DOP;
                    wqm.FPIPM += macro.predation.fraction_of_phosphorus.PO4;
                    wqm.FNLPM += macro.predation.fraction_of_nitrogen.LPON;
                    wqm.FNRPM += macro.predation.fraction_of_nitrogen.RPON;
                    wqm.FNDPM += macro.predation.fraction_of_nitrogen.DON;
                    wqm.FNIPM += macro.predation.fraction_of_nitrogen.NH4;
                    // IWQVLIM is averaged as well. If it is an integer field, the division
                    // truncates; e.g. options 1 and 0 over two classes give 0.
                    wqm.IWQVLIM += macro.growth_velocity_limitation_option;
                }
                // Macros read no death or sediment arrays, so the three-entry array requirement of
                // the other groups does not apply here.
                count = macros.Count;
                if (count > 0)
                {
                    // Each macro field becomes a mean over macros; for example, two macros with
                    // CChlm 40 and 60 give 50.
                    wqm.CChlm /= (int)count;
                    wqm.ANCm /= (int)count;
                    wqm.APCM /= (int)count;
                    wqm.PMm /= (int)count;
                    wqm.AOCRpm /= (int)count;
                    wqm.KHPm /= (int)count;
                    wqm.KHNm /= (int)count;
                    wqm.KHCO2M /= (int)count;
                    wqm.DOPTm /= (int)count;
                    wqm.TMm1 /= (int)count;
                    wqm.TMm2 /= (int)count;
                    wqm.KTG1m /= (int)count;
                    wqm.KTG2m /= (int)count;
                    wqm.TRm /= (int)count;
                    wqm.BMRm /= (int)count;
                    wqm.KTBm /= (int)count;
                    wqm.AOCRrm /= (int)count;
                    wqm.KHRm /= (int)count;
                    wqm.FCDM /= (int)count;
                    wqm.FPLm /= (int)count;
                    wqm.FPRm /= (int)count;
                    wqm.FPDm /= (int)count;
                    wqm.FPIm /= (int)count;
                    wqm.FNLm /= (int)count;
                    wqm.FNRm /= (int)count;
                    wqm.FNDm /= (int)count;
                    wqm.FNIm /= (int)count;
                    wqm.PRRm /= (int)count;
                    wqm.FCLPM /= (int)count;
                    wqm.FCRPM /= (int)count;
                    wqm.FCDPM /= (int)count;
                    wqm.FPLPM /= (int)count;
                    wqm.FPRPM /= (int)count;
                    wqm.FPDPM /= (int)count;
                    wqm.FPIPM /= (int)count;
                    wqm.FNLPM /= (int)count;
                    wqm.FNRPM /= (int)count;
                    wqm.FNDPM /= (int)count;
                    wqm.FNIPM /= (int)count;
                    // This is the last step for macros. The shared AOCR and AONT sums are divided
                    // only afterwards.
                    wqm.IWQVLIM /= (int)count;
                }
            }

            // count is reused to hold the class total of the three non-macro groups. If all three
            // are empty, this block is skipped; AOCR and AONT are then averaged over macros only,
            // and FCLP through FNIP stay zero.
            count = cyanos.Count + diatoms.Count + greens.Count;

            // If no class falls into any of the four groups, neither branch runs. AOCR, AONT, Bmin
            // and FCLP to FNIP then end at the zeros set before the group blocks, while each
            // group's own fields keep their values from before the call.
            if (count > 0)
            {
                // AOCR gets three additions per cyano, diatom or green class: the class O2/C
                // ratio, the photosynthesis O2/C ratio and the respiration O2/C ratio. It gets
                // only one per macroalgae class, because macro photosynthesis and respiration
                // ratios go to AOCRpm and AOCRrm instead. Hence the divisor is 3 * count +
                // macros.Count; e.g. 2 cyanos, 1 diatom and 1 macro give 3*3+1 = 10.
                wqm.AOCR /= (int) (3 * count + macros.Count);
                // AONT gets exactly one addition per class of every group, so it is divided by the
                // total class count, macros included.
                wqm.AONT /= (int) (count + macros.Count);
                // Bmin is zeroed above and never summed, so dividing it leaves it at 0.
                wqm.Bmin /= (int) (count + macros.Count);
                // Predation fractions FCLP through FNIP are summed only over cyanos, diatoms and
                // greens; macros use their own FxxPM fields. They are therefore divided by count,
                // which here excludes macros.
                wqm.FCLP /= (int) count;
                // For example, two cyanos with LPOC 0.3 each and one green with 0.6 sum FCLP to
                // 1.2, and with count 3 it becomes 0.4. Macros in the model change nothing here.
                wqm.FCRP /= (int) count;
                wqm.FCDP /= (int) count;
                wqm.FPLP /= (int) count;
                wqm.FPRP /= (int) count;
                wqm.FPDP /= (int) count;
                wqm.FPIP /= (int) count;
                wqm.FNLP /= (int) count;
                wqm.FNRP /= (int) count;
                wqm.FNDP /= (int) count;
                wqm.FNIP /= (int) count;
            }
            else if (macros.Count > 0)
            {
                // Each macro added exactly one value to AOCR and one to AONT, so dividing by the
                // macro count gives plain means; for example, O2_to_C values of 2.5 and 3.5 give
                // AOCR = 3.0.
                wqm.AOCR /= (int) macros.Count;
                wqm.AONT /= (int) macros.Count;
            }
        }
		#endregion

		#region Dispose
		/// <summary>
		/// No resources are held, so Dispose does nothing.
		/// </summary>
		public void Dispose()
		{
		}
		#endregion


	}
}
