using EVRALIX.Common;
using EVRALIX.Data;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.Phytoplankton;
using NetTopologySuite.Geometries;
using System;
using System.Linq;

namespace EVRALIX.EFDC
{
  /// <summary>
  /// Converts user-defined phytoplankton input into the fixed four-group parameter layout that the
  /// water-quality solver reads.
  /// </summary>
  public partial class InputWQ3DWC:IDisposable
  {
    /// <summary>
    /// Overwrites the four fixed algal groups in model.WQModule, and the matching sediment
    /// fractions in its SD submodule, with means taken over the user-defined phytoplankton classes.
    /// Works in place and returns nothing. model.WQModule, its Phyto and SD submodules and each
    /// class's nested growth, metabolism, predation and sediment objects must be non-null, since
    /// they are read without checks.
    /// </summary>
    public static void ConvertMultipleTo4AlgalGroups(Model model)
    {
      WaterQualityModule wq = model.WQModule;
      PhytoplanktonModule phyto = model.WQModule.SubModules.Phyto;
      SedimentDiagenesisModule sed = wq.SubModules.SD;
      // The classes of each group are gathered first so that the group's count is known when its
      // sums are divided into means.
      EVRALIX.Common.Repositories.EntityRepository<PhytoplanktonClass> cyano=new Common.Repositories.EntityRepository<PhytoplanktonClass>();
      EVRALIX.Common.Repositories.EntityRepository<PhytoplanktonClass> green=new Common.Repositories.EntityRepository<PhytoplanktonClass>();
      EVRALIX.Common.Repositories.EntityRepository<PhytoplanktonClass> diatoms=new Common.Repositories.EntityRepository<PhytoplanktonClass>();
      EVRALIX.Common.Repositories.EntityRepository<PhytoplanktonClass> macro=new Common.Repositories.EntityRepository<PhytoplanktonClass>();

      // Each class lands in at most one group, because the conditions are tested in order and the
      // first match wins. Group order (cyanobacteria, diatoms, greens, macroalgae) decides which
      // group gets a class whose group_index and name would point to different groups only when
      // group_index is 0.
      foreach (var pc in phyto.Classes)
      {
        // Name must not be null, because ToUpper is called on it for every class, including
        // classes whose group_index already decides the group.
        string name=pc.Name.ToUpper();
        // A nonzero group_index from 1 to 4 decides the group directly, whatever the name. Only
        // group_index 0 falls back to the name prefix, and because the name is upper-cased first,
        // "Diatom" and "DIATOM" match alike. A class with any other index, or with index 0 and no
        // matching prefix, ends up in no group and adds nothing to any sum or divisor.
        if ((pc.group_index==1)||(pc.group_index==0 && name.StartsWith("CYANO")))
        {
          cyano.Add(pc);
        }
        else if ((pc.group_index == 2) || (pc.group_index == 0 && name.StartsWith("DIAT")))
        {
          diatoms.Add(pc);
        }
        else if ((pc.group_index == 3) || (pc.group_index == 0 && name.StartsWith("GREEN")))
        {
          green.Add(pc);
        }
        else if ((pc.group_index == 4) || (pc.group_index == 0 && name.StartsWith("MACRO")))
        {
          macro.Add(pc);
        }
      }
      
      int algalGroup=0;

      //initialize terms to zero
      wq.AOCR = 0;  
      // These shared terms accumulate across all four group blocks below. They are reset here on
      // every call so that repeated conversions do not add onto earlier results.
      wq.AONT = 0;  
      wq.Bmin = 0;  
      wq.FCLP = 0;  
      wq.FCRP = 0;  
      wq.FCDP = 0;  
      wq.FPLP = 0;  
      wq.FPRP = 0;  
      wq.FPDP = 0;  
      wq.FPIP = 0;  
      wq.FNLP = 0;  
      wq.FNRP = 0;  
      wq.FNDP = 0;  
      wq.FNIP = 0;  


      //CYANOBACTERIA
      if (cyano.Count>0)
      {
        // Per-group terms are reset only when the group has at least one class. An empty group
        // skips its whole block, so its parameters keep whatever values the model already held,
        // unlike the shared terms above, which are always reset.
        wq.CChlc = 0;  //alg carbon to chlorophyll a ratio [mgC/ugChla]
        wq.ANCc = 0;   //alg nitrogen to carbon ratio    [mgN/mgC]
        wq.PMc = 0;    //alg max gross production rate   [day-1]
        wq.KHPc = 0;   //alg phosphorus half sat. conc.  [gP/m3]
        wq.KHNc = 0;   //alg nitrogen half saturation    [gN/m3]
        wq.WQKHCO2C = 0;   //alg CO2 half sat. conc.         [mgCO2/L]
        wq.STOX = 0;       //halved microcystis sal.         [ppt]
        wq.DOPTc = 0;  //alg optimal depth               [m]
        wq.TMc1 = 0;   //lower optimal temperature       [C]
        wq.TMc2 = 0;   //upper optimal temperature       [C]
        wq.KTG1c = 0;  //lower T rate coefficient        []
        wq.KTG2c = 0;  //upper T rate coefficient        []
        wq.TRc = 0;    //reference temperature for respiration rate [C]
        wq.BMRc = 0;   //algae reference respiration rate [day-1]
        wq.KTBc = 0;   //temperature effect on alg respiration  
        wq.KHRc = 0;  //half sat. conc. of DOC excretion by alg
        wq.FCDc = 0;   //fract of lyzed alg -> DOC
        wq.FPLc = 0;  //fract of lyzed alg -> LPOP      
        wq.FPRc = 0;  // -> RPOP
        wq.FPDc = 0;  // -> DOP
        wq.FPIc = 0;  // IP
        wq.FNLc = 0;  // -> LPON
        wq.FNRc = 0;  // -> RPON
        wq.FNDc = 0;  // -> DON
        wq.FNIc = 0;  // -> NH3
        wq.PRRc = 0;   //alg predation rate
        sed.FNBc1 = 0;  //fract of alg lyz to PON in SD conversion
        sed.FNBc2 = 0;  // PON2
        sed.FNBc3 = 0;  // PON3
        sed.FPBc1 = 0;  // POP1 
        sed.FPBc2 = 0;  // POP2
        sed.FPBc3 = 0;  // POP3
        sed.FCBc1 = 0;  // POC1
        sed.FCBc2 = 0;  // POC2
        sed.FCBc3 = 0;  // POC3
        wq.PMc = 0;       //alg maximum growth rate          [day-1]
        wq.PRRc = 0;      //maximum predation rate constant  [day-1]
        foreach (var pc in cyano)
        {
          // Per-group kinetic, nutrient and sediment terms are summed here and divided by this
          // group's class count below. A single class passes its values through unchanged, and two
          // classes with ratios 40 and 60 give 50.
          wq.CChlc += pc.carbon_to_chla_ratio;
          wq.AOCR += pc.O2_to_C_ratio;
          wq.AONT += pc.O2_to_N_ratio;
          wq.ANCc += pc.stoichiometry.nitrogen_to_carbon_ratio;
          wq.PMc += pc.growth.max_growth_rate;
          // This is the second of three AOCR additions for each class in this group. The final
          // divisor counts three per class here, so adding or removing one of these lines changes
          // the average without changing the divisor.
          wq.AOCR += pc.growth.photosynthesis_O2_to_C_ratio;
          wq.KHPc += pc.growth.phosphorus_half_saturation;
          wq.KHNc += pc.growth.nitrogen_half_saturation;
          wq.WQKHCO2C += pc.growth.CO2_half_saturation;
          wq.STOX += pc.growth.halved_microsystis_growth_salinity;
          wq.DOPTc += pc.growth.optimal_depth;
          wq.TMc1 += pc.growth.optimal_growth.lower_temperature;
          wq.TMc2 += pc.growth.optimal_growth.upper_temperature;
          wq.KTG1c += pc.growth.optimal_growth.lower_coefficient;
          wq.KTG2c += pc.growth.optimal_growth.upper_coefficient;
          wq.TRc += pc.metabolism.reference_temperature;
          wq.BMRc += pc.metabolism.reference_rate;
          wq.KTBc += pc.metabolism.effect_of_temperature;
          wq.AOCR += pc.metabolism.respiration_O2_to_C_ratio;
          wq.KHRc += pc.metabolism.half_sat_DOC_excretion;
          wq.FCDc += pc.metabolism.fraction_of_carbon.DOC;
          wq.FPLc += pc.metabolism.fraction_of_phosphorus.LPOP;
          wq.FPRc += pc.metabolism.fraction_of_phosphorus.RPOP;
          wq.FPDc += pc.metabolism.fraction_of_phosphorus.DOP;
          wq.FPIc += pc.metabolism.fraction_of_phosphorus.PO4;
          wq.FNLc += pc.metabolism.fraction_of_nitrogen.LPON;
          wq.FNRc += pc.metabolism.fraction_of_nitrogen.RPON;
          wq.FNDc += pc.metabolism.fraction_of_nitrogen.DON;
          wq.FNIc += pc.metabolism.fraction_of_nitrogen.NH4;
          wq.PRRc += pc.predation.predation_rate;
          wq.FCLP += pc.predation.fraction_of_carbon.LPOC;
          wq.FCRP += pc.predation.fraction_of_carbon.RPOC;
          wq.FCDP += pc.predation.fraction_of_carbon.DOC;
          wq.FPLP += pc.predation.fraction_of_phosphorus.LPOP;
          wq.FPRP += pc.predation.fraction_of_phosphorus.RPOP;
          wq.FPDP += pc.predation.fraction_of_phosphorus.DOP;
          wq.FPIP += pc.predation.fraction_of_phosphorus.PO4;
          wq.FNLP += pc.predation.fraction_of_nitrogen.LPON;
          wq.FNRP += pc.predation.fraction_of_nitrogen.RPON;
          wq.FNDP += pc.predation.fraction_of_nitrogen.DON;
          wq.FNIP += pc.predation.fraction_of_nitrogen.NH4;
          // fraction_to_sediment_diagenesis.PON, POP and POC must each hold at least three
          // entries. Indices 0 to 2 map to the three sediment classes (for example FNBc1 to
          // FNBc3), and a shorter array throws IndexOutOfRangeException.
          sed.FNBc1 += pc.fraction_to_sediment_diagenesis.PON[0];
          sed.FNBc2 += pc.fraction_to_sediment_diagenesis.PON[1];
          sed.FNBc3 += pc.fraction_to_sediment_diagenesis.PON[2];
          sed.FPBc1 += pc.fraction_to_sediment_diagenesis.POP[0];
          sed.FPBc2 += pc.fraction_to_sediment_diagenesis.POP[1];
          sed.FPBc3 += pc.fraction_to_sediment_diagenesis.POP[2];
          sed.FCBc1 += pc.fraction_to_sediment_diagenesis.POC[0];
          sed.FCBc2 += pc.fraction_to_sediment_diagenesis.POC[1];
          sed.FCBc3 += pc.fraction_to_sediment_diagenesis.POC[2];
        }
        int count=cyano.Count;
        if(count>0)
        {
          wq.CChlc = wq.CChlc/count;
          wq.ANCc = wq.ANCc/count;
          wq.PMc = wq.PMc / count;
          wq.KHPc = wq.KHPc / count;
          wq.KHNc = wq.KHNc / count;
          wq.WQKHCO2C = wq.WQKHCO2C / count;
          wq.STOX = wq.STOX / count;
          wq.DOPTc = wq.DOPTc / count;
          wq.TMc1 = wq.TMc1 / count;
          wq.TMc2 = wq.TMc2 / count;
          wq.KTG1c = wq.KTG1c / count;
          wq.KTG2c = wq.KTG2c / count;
          wq.TRc = wq.TRc / count;
          wq.BMRc = wq.BMRc / count;
          wq.KTBc = wq.KTBc / count;
          wq.KHRc = wq.KHRc / count;
          wq.FCDc = wq.FCDc / count;
          wq.FPLc = wq.FPLc / count;
          wq.FPRc = wq.FPRc / count;
          wq.FPDc = wq.FPDc / count;
          wq.FPIc = wq.FPIc / count;
          wq.FNLc = wq.FNLc / count;
          wq.FNRc = wq.FNRc / count;
          wq.FNDc = wq.FNDc / count;
          wq.FNIc = wq.FNIc / count;
          wq.PRRc = wq.PRRc / count;
          sed.FNBc1 = sed.FNBc1 / count;
          sed.FNBc2 = sed.FNBc2 / count;
          sed.FNBc3 = sed.FNBc3 / count;
          sed.FPBc1 = sed.FPBc1 / count;
          sed.FPBc2 = sed.FPBc2 / count;
          sed.FPBc3 = sed.FPBc3 / count;
          sed.FCBc1 = sed.FCBc1 / count;
          sed.FCBc2 = sed.FCBc2 / count;
          sed.FCBc3 = sed.FCBc3 / count;
        }
        algalGroup++;
      }//GRP-1

      
      //DIATOMS
      if (diatoms.Count > 0)
      {
        wq.CChld = 0;   //alg carbon to chlorophyll a ratio [mgC/ugChla]
        wq.ANCd = 0;    //alg nitrogen to carbon ratio    [mgN/mgC]
        wq.ASCd = 0;    //alg silica to carbon ratio      [gSi/mgC]
        wq.PMd = 0;     //alg max gross production rate   [day-1]
        wq.KHPd = 0;    //alg phosphorus half sat. conc.  [gP/m3]
        wq.KHNd = 0;    //alg nitrogen half saturation    [gN/m3]
        wq.KHCO2D = 0;  //alg CO2 half sat. conc.         [mgCO2/L]
        wq.KHS = 0;     //alg silica half saturation      [gSi/m3]
        wq.DOPTd = 0;   //alg optimal depth               [m]
        wq.TMd1 = 0;    //lower optimal temperature       [C]
        wq.TMd2 = 0;    //upper optimal temperature       [C]
        wq.KTG1d = 0;   //lower T rate coefficient        []
        wq.KTG2d = 0;   //upper T rate coefficient        []
        wq.TRd = 0;     //reference temperature for respiration rate [C]
        wq.BMRd = 0;    //algae reference respiration rate [day-1]
        wq.KTBd = 0;    //temperature effect on alg respiration  
        wq.KHRd = 0;   //half sat. conc. of DOC excretion by alg
        wq.FCDd = 0;    //fract of lyzed alg -> DOC
        wq.FPLd = 0;   //fract of lyzed alg -> LPOP      
        wq.FPRd = 0;   // -> RPOP
        wq.FPDd = 0;   // -> DOP
        wq.FPId = 0;   // IP
        wq.FNLd = 0;   // -> LPON
        wq.FNRd = 0;   // -> RPON
        wq.FNDd = 0;   // -> DON
        wq.FNId = 0;   // -> NH3
        wq.FSPd = 0;  // alg -> PSi
        wq.FSId = 0;  // EvraLix
        wq.PRRd = 0;    //alg predation rate  
        wq.TMp1 = 0;    //predation lower optimal temperature 
        wq.TMp2 = 0;    //predation upper optimal temperature 
        wq.KTG1p = 0;   //predation lower rate coeff.         
        wq.KTG2p = 0;   //predation upper rate coeff. 
        wq.FSPP = 0;  //fract of pred alg -> PSi
        wq.FSIP = 0;  //fract of pred alg -> EvraLix
        sed.FNBd1 = 0;  //fract of alg lyz to PON in SD conversion
        sed.FNBd2 = 0;  // PON2
        sed.FNBd3 = 0;  // PON3
        sed.FPBd1 = 0;  // POP1 
        sed.FPBd2 = 0;  // POP2
        sed.FPBd3 = 0;  // POP3
        sed.FCBd1 = 0;  // POC1
        sed.FCBd2 = 0;  // POC2
        sed.FCBd3 = 0;  // POC3
        foreach (var pc in diatoms)
        {
          // Diatoms are the only group that also reads silica terms (ASCd, KHS, FSPd, FSId, FSPP,
          // FSIP). These stay untouched when no diatom class exists.
          wq.CChld += pc.carbon_to_chla_ratio;
          wq.AOCR += pc.O2_to_C_ratio;
          wq.AONT += pc.O2_to_N_ratio;
          wq.ANCd += pc.stoichiometry.nitrogen_to_carbon_ratio;
          wq.ASCd += pc.stoichiometry.silica_to_carbon_ratio;
          wq.PMd += pc.growth.max_growth_rate;
          wq.AOCR += pc.growth.photosynthesis_O2_to_C_ratio;
          wq.KHPd += pc.growth.phosphorus_half_saturation;
          wq.KHNd += pc.growth.nitrogen_half_saturation;
          wq.KHCO2D += pc.growth.CO2_half_saturation;
          wq.KHS += pc.growth.silica_half_saturation;
          wq.DOPTd += pc.growth.optimal_depth;
          wq.TMd1 += pc.growth.optimal_growth.lower_temperature;
          wq.TMd2 += pc.growth.optimal_growth.upper_temperature;
          wq.KTG1d += pc.growth.optimal_growth.lower_coefficient;
          wq.KTG2d += pc.growth.optimal_growth.upper_coefficient;
          wq.TRd += pc.metabolism.reference_temperature;
          wq.BMRd += pc.metabolism.reference_rate;
          wq.KTBd += pc.metabolism.effect_of_temperature;
          wq.AOCR += pc.metabolism.respiration_O2_to_C_ratio;
          wq.KHRd += pc.metabolism.half_sat_DOC_excretion;
          wq.FCDd += pc.metabolism.fraction_of_carbon.DOC;
          wq.FPLd += pc.metabolism.fraction_of_phosphorus.LPOP;
          wq.FPRd += pc.metabolism.fraction_of_phosphorus.RPOP;
          wq.FPDd += pc.metabolism.fraction_of_phosphorus.DOP;
          wq.FPId += pc.metabolism.fraction_of_phosphorus.PO4;
          wq.FNLd += pc.metabolism.fraction_of_nitrogen.LPON;
          wq.FNRd += pc.metabolism.fraction_of_nitrogen.RPON;
          wq.FNDd += pc.metabolism.fraction_of_nitrogen.DON;
          wq.FNId += pc.metabolism.fraction_of_nitrogen.NH4;
          wq.FSPd += pc.metabolism.fraction_of_silica.SU;
          wq.FSId += pc.metabolism.fraction_of_silica.SA;
          wq.PRRd += pc.predation.predation_rate;
          // The predation temperature terms TMp1, TMp2, KTG1p and KTG2p are taken only from diatom
          // classes and reset only inside this block. Predation optimal-temperature settings on
          // cyanobacteria, green or macroalgae classes are not read here.
          wq.TMp1 += pc.predation.optimal_predation.lower_temperature;
          wq.TMp2 += pc.predation.optimal_predation.upper_temperature;
          wq.KTG1p += pc.predation.optimal_predation.lower_coefficient;
          wq.KTG2p += pc.predation.optimal_predation.upper_coefficient;
          wq.FCLP += pc.predation.fraction_of_carbon.LPOC;
          wq.FCRP += pc.predation.fraction_of_carbon.RPOC;
          wq.FCDP += pc.predation.fraction_of_carbon.DOC;
          wq.FPLP += pc.predation.fraction_of_phosphorus.LPOP;
          wq.FPRP += pc.predation.fraction_of_phosphorus.RPOP;
          wq.FPDP += pc.predation.fraction_of_phosphorus.DOP;
          wq.FPIP += pc.predation.fraction_of_phosphorus.PO4;
          wq.FNLP += pc.predation.fraction_of_nitrogen.LPON;
          wq.FNRP += pc.predation.fraction_of_nitrogen.RPON;
          wq.FNDP += pc.predation.fraction_of_nitrogen.DON;
          wq.FNIP += pc.predation.fraction_of_nitrogen.NH4;
          wq.FSPP += pc.predation.fraction_of_silica.SU;
          wq.FSIP += pc.predation.fraction_of_silica.SA;
          sed.FNBd1 += pc.fraction_to_sediment_diagenesis.PON[0];
          sed.FNBd2 += pc.fraction_to_sediment_diagenesis.PON[1];
          sed.FNBd3 += pc.fraction_to_sediment_diagenesis.PON[2];
          sed.FPBd1 += pc.fraction_to_sediment_diagenesis.POP[0];
          sed.FPBd2 += pc.fraction_to_sediment_diagenesis.POP[1];
          sed.FPBd3 += pc.fraction_to_sediment_diagenesis.POP[2];
          sed.FCBd1 += pc.fraction_to_sediment_diagenesis.POC[0];
          sed.FCBd2 += pc.fraction_to_sediment_diagenesis.POC[1];
          sed.FCBd3 += pc.fraction_to_sediment_diagenesis.POC[2];
        }
        int count=diatoms.Count;
        if (count > 0)
        {
          wq.CChld = wq.CChld / count;
          wq.ANCd = wq.ANCd / count;
          wq.ASCd = wq.ASCd / count;
          wq.PMd = wq.PMd / count;
          wq.KHPd = wq.KHPd / count;
          wq.KHNd = wq.KHNd / count;
          wq.KHCO2D = wq.KHCO2D / count;
          wq.KHS = wq.KHS / count;
          wq.DOPTd = wq.DOPTd / count;
          wq.TMd1 = wq.TMd1 / count;
          wq.TMd2 = wq.TMd2 / count;
          wq.KTG1d = wq.KTG1d / count;
          wq.KTG2d = wq.KTG2d / count;
          wq.TRd = wq.TRd / count;
          wq.BMRd = wq.BMRd / count;
          wq.KTBd = wq.KTBd / count;
          wq.KHRd = wq.KHRd / count;
          wq.FCDd = wq.FCDd / count;
          wq.FPLd = wq.FPLd / count;
          wq.FPRd = wq.FPRd / count;
          wq.FPDd = wq.FPDd / count;
          wq.FPId = wq.FPId / count;
          wq.FNLd = wq.FNLd / count;
          wq.FNRd = wq.FNRd / count;
          wq.FNDd = wq.FNDd / count;
          wq.FNId = wq.FNId / count;
          wq.FSPd = wq.FSPd / count;
          wq.FSId = wq.FSId / count;
          wq.PRRd = wq.PRRd / count;
          wq.TMp1 = wq.TMp1 / count;
          wq.TMp2 = wq.TMp2 / count;
          wq.KTG1p = wq.KTG1p / count;
          wq.KTG2p = wq.KTG2p / count;
          wq.FSPP = wq.FSPP / count;
          wq.FSIP = wq.FSIP / count;
          sed.FNBd1 = sed.FNBd1 / count;
          sed.FNBd2 = sed.FNBd2 / count;
          sed.FNBd3 = sed.FNBd3 / count;
          sed.FPBd1 = sed.FPBd1 / count;
          sed.FPBd2 = sed.FPBd2 / count;
          sed.FPBd3 = sed.FPBd3 / count;
          sed.FCBd1 = sed.FCBd1 / count;
          sed.FCBd2 = sed.FCBd2 / count;
          sed.FCBd3 = sed.FCBd3 / count;
        }
        algalGroup++;
      }//GRP-2



      //CHLOROPHYTA
      if (green.Count > 0)
      {
        wq.CChlg = 0;  //alg carbon to chlorophyll a ratio [mgC/ugChla]
        wq.ANCg = 0;   //alg nitrogen to carbon ratio    [mgN/mgC]
        wq.PMg = 0;    //alg max gross production rate   [day-1]
        wq.KHPg = 0;   //alg phosphorus half sat. conc.  [gP/m3]
        wq.KHNg = 0;   //alg nitrogen half saturation    [gN/m3]
        wq.KHCO2G = 0;   //alg CO2 half sat. conc.         [mgCO2/L]
        wq.DOPTg = 0;  //alg optimal depth               [m]
        wq.TMg1 = 0;   //lower optimal temperature       [C]
        wq.TMg2 = 0;   //upper optimal temperature       [C]
        wq.KTG1g = 0;  //lower T rate coefficient        []
        wq.KTG2g = 0;  //upper T rate coefficient        []
        wq.TRg = 0;    //reference temperature for respiration rate [C]
        wq.BMRg = 0;   //algae reference respiration rate [day-1]
        wq.KTBg = 0;   //temperature effect on alg respiration  
        wq.KHRg = 0;  //half sat. conc. of DOC excretion by alg
        wq.FCDg = 0;   //fract of lyzed alg -> DOC
        wq.FPLg = 0;  //fract of lyzed alg -> LPOP      
        wq.FPRg = 0;  // -> RPOP
        wq.FPDg = 0;  // -> DOP
        wq.FPIg = 0;  // IP
        wq.FNLg = 0;  // -> LPON
        wq.FNRg = 0;  // -> RPON
        wq.FNDg = 0;  // -> DON
        wq.FNIg = 0;  // -> NH3
        wq.PRRg = 0;   //alg predation rate
        sed.FNBg1 = 0;  //fract of alg lyz to PON in SD conversion
        sed.FNBg2 = 0;  // PON2
        sed.FNBg3 = 0;  // PON3
        sed.FPBg1 = 0;  // POP1 
        sed.FPBg2 = 0;  // POP2
        sed.FPBg3 = 0;  // POP3
        sed.FCBg1 = 0;  // POC1
        sed.FCBg2 = 0;  // POC2
        sed.FCBg3 = 0;  // POC3
        foreach (var pc in green)
        {
          wq.CChlg += pc.carbon_to_chla_ratio;
          wq.AOCR += pc.O2_to_C_ratio;
          wq.AONT += pc.O2_to_N_ratio;
          wq.ANCg += pc.stoichiometry.nitrogen_to_carbon_ratio;
          wq.PMg += pc.growth.max_growth_rate;
          wq.AOCR += pc.growth.photosynthesis_O2_to_C_ratio;
          wq.KHPg += pc.growth.phosphorus_half_saturation;
          wq.KHNg += pc.growth.nitrogen_half_saturation;
          wq.KHCO2G += pc.growth.CO2_half_saturation;
          wq.DOPTg += pc.growth.optimal_depth;
          wq.TMg1 += pc.growth.optimal_growth.lower_temperature;
          wq.TMg2 += pc.growth.optimal_growth.upper_temperature;
          wq.KTG1g += pc.growth.optimal_growth.lower_coefficient;
          wq.KTG2g += pc.growth.optimal_growth.upper_coefficient;
          wq.TRg += pc.metabolism.reference_temperature;
          wq.BMRg += pc.metabolism.reference_rate;
          wq.KTBg += pc.metabolism.effect_of_temperature;
          wq.AOCR += pc.metabolism.respiration_O2_to_C_ratio;
          wq.KHRg += pc.metabolism.half_sat_DOC_excretion;
          wq.FCDg += pc.metabolism.fraction_of_carbon.DOC;
          wq.FPLg += pc.metabolism.fraction_of_phosphorus.LPOP;
          wq.FPRg += pc.metabolism.fraction_of_phosphorus.RPOP;
          wq.FPDg += pc.metabolism.fraction_of_phosphorus.DOP;
          wq.FPIg += pc.metabolism.fraction_of_phosphorus.PO4;
          wq.FNLg += pc.metabolism.fraction_of_nitrogen.LPON;
          wq.FNRg += pc.metabolism.fraction_of_nitrogen.RPON;
          wq.FNDg += pc.metabolism.fraction_of_nitrogen.DON;
          wq.FNIg += pc.metabolism.fraction_of_nitrogen.NH4;
          wq.PRRg += pc.predation.predation_rate;
          wq.FCLP += pc.predation.fraction_of_carbon.LPOC;
          wq.FCRP += pc.predation.fraction_of_carbon.RPOC;
          wq.FCDP += pc.predation.fraction_of_carbon.DOC;
          wq.FPLP += pc.predation.fraction_of_phosphorus.LPOP;
          wq.FPRP += pc.predation.fraction_of_phosphorus.RPOP;
          wq.FPDP += pc.predation.fraction_of_phosphorus.DOP;
          wq.FPIP += pc.predation.fraction_of_phosphorus.PO4;
          wq.FNLP += pc.predation.fraction_of_nitrogen.LPON;
          wq.FNRP += pc.predation.fraction_of_nitrogen.RPON;
          wq.FNDP += pc.predation.fraction_of_nitrogen.DON;
          wq.FNIP += pc.predation.fraction_of_nitrogen.NH4;
          sed.FNBg1 += pc.fraction_to_sediment_diagenesis.PON[0];
          sed.FNBg2 += pc.fraction_to_sediment_diagenesis.PON[1];
          sed.FNBg3 += pc.fraction_to_sediment_diagenesis.PON[2];
          sed.FPBg1 += pc.fraction_to_sediment_diagenesis.POP[0];
          sed.FPBg2 += pc.fraction_to_sediment_diagenesis.POP[1];
          sed.FPBg3 += pc.fraction_to_sediment_diagenesis.POP[2];
          sed.FCBg1 += pc.fraction_to_sediment_diagenesis.POC[0];
          sed.FCBg2 += pc.fraction_to_sediment_diagenesis.POC[1];
          sed.FCBg3 += pc.fraction_to_sediment_diagenesis.POC[2];
        }
        int count=green.Count;
        if (count > 0)
        {
          wq.CChlg = wq.CChlg / count;
          wq.ANCg = wq.ANCg / count;
          wq.PMg = wq.PMg / count;
          wq.KHPg = wq.KHPg / count;
          wq.KHNg = wq.KHNg / count;
          wq.KHCO2G = wq.KHCO2G / count;
          wq.DOPTg = wq.DOPTg / count;
          wq.TMg1 = wq.TMg1 / count;
          wq.TMg2 = wq.TMg2 / count;
          wq.KTG1g = wq.KTG1g / count;
          wq.KTG2g = wq.KTG2g / count;
          wq.TRg = wq.TRg / count;
          wq.BMRg = wq.BMRg / count;
          wq.KTBg = wq.KTBg / count;
          wq.KHRg = wq.KHRg / count;
          wq.FCDg = wq.FCDg / count;
          wq.FPLg = wq.FPLg / count;
          wq.FPRg = wq.FPRg / count;
          wq.FPDg = wq.FPDg / count;
          wq.FPIg = wq.FPIg / count;
          wq.FNLg = wq.FNLg / count;
          wq.FNRg = wq.FNRg / count;
          wq.FNDg = wq.FNDg / count;
          wq.FNIg = wq.FNIg / count;
          wq.PRRg = wq.PRRg / count;
          sed.FNBg1 = sed.FNBg1 / count;
          sed.FNBg2 = sed.FNBg2 / count;
          sed.FNBg3 = sed.FNBg3 / count;
          sed.FPBg1 = sed.FPBg1 / count;
          sed.FPBg2 = sed.FPBg2 / count;
          sed.FPBg3 = sed.FPBg3 / count;
          sed.FCBg1 = sed.FCBg1 / count;
          sed.FCBg2 = sed.FCBg2 / count;
          sed.FCBg3 = sed.FCBg3 / count;
        }
        algalGroup++;
      }//GRP-3

      //MACROALGAE
      if (macro.Count > 0)
      {
        wq.CChlm = 0;  //alg carbon to chlorophyll a ratio [mgC/ugChla]
        wq.ANCm = 0;   //alg nitrogen to carbon ratio    [mgN/mgC]
        wq.APCM = 0;  //alg phosphorus to carbon ratio  [gP/m3]
        wq.PMm = 0;    //alg max gross production rate   [day-1]
        wq.AOCRpm = 0; // gross production O2 to C ratio [gO2/gC] (follows shear stress algae values)
        wq.KHPm = 0;   //alg phosphorus half sat. conc.  [gP/m3]
        wq.KHNm = 0;   //alg nitrogen half saturation    [gN/m3]
        wq.KHCO2M = 0; //alg CO2 half sat. conc.         [mgCO2/L]
        wq.DOPTm = 0;  //alg optimal depth               [m]
        wq.TMm1 = 0;   //lower optimal temperature       [C]
        wq.TMm2 = 0;   //upper optimal temperature       [C]
        wq.KTG1m = 0;  //lower T rate coefficient        []
        wq.KTG2m = 0;  //upper T rate coefficient        []
        wq.TRm = 0;    //reference temperature for respiration rate [C]
        wq.BMRm = 0;   //algae reference respiration rate [day-1]
        wq.KTBm = 0;   //temperature effect on alg respiration  
        wq.AOCRrm = 0; // BM respiration O2 to C ratio   [gO2/gC]
        wq.KHRm = 0;  //half sat. conc. of DOC excretion by alg
        wq.FCDM = 0;   //fract of lyzed alg -> DOC
        wq.FPLm = 0;  //fract of lyzed alg -> LPOP      
        wq.FPRm = 0;  // -> RPOP
        wq.FPDm = 0;  // -> DOP
        wq.FPIm = 0;  // IP
        wq.FNLm = 0;  // -> LPON
        wq.FNRm = 0;  // -> RPON
        wq.FNDm = 0;  // -> DON
        wq.FNIm = 0;  // -> NH3
        wq.PRRm = 0;   //alg predation rate
        wq.FCLPM = 0;//fract of pred alg -> LPOC      
        wq.FCRPM = 0;// -> RPOC
        wq.FCDPM = 0;// -> DOC
        wq.FPLPM = 0;// -> LPOP      
        wq.FPRPM = 0;// -> RPOP
        wq.FPDPM = 0;// -> DOP
        wq.FPIPM = 0;// IP
        wq.FNLPM = 0;// -> LPON
        wq.FNRPM = 0;// -> RPON
        wq.FNDPM = 0;// -> DON
        wq.FNIPM = 0;// -> NH3
        wq.IWQVLIM = 0;      //algal and mortality velocity limitation switch [iwqvlim] (follows shear stress algae values)
        // Macroalgae classes contribute nothing to the sediment diagenesis module in this method.
        // Only the first three groups set FNB, FPB and FCB values.
        foreach (var pc in macro)
        {
          wq.CChlm += pc.carbon_to_chla_ratio;
          wq.AOCR += pc.O2_to_C_ratio;
          wq.AONT += pc.O2_to_N_ratio;
          wq.ANCm += pc.stoichiometry.nitrogen_to_carbon_ratio;
          // APCM is filled from factor_to_modify_C_to_P_ratio and averaged like the other terms,
          // so it holds the mean of that factor over macroalgae classes.
          wq.APCM += pc.stoichiometry.factor_to_modify_C_to_P_ratio;
          wq.PMm += pc.growth.max_growth_rate;
          // Macroalgae photosynthesis and respiration ratios go to their own terms, AOCRpm and
          // AOCRrm, rather than to AOCR. Each macroalgae class therefore adds only one value to
          // AOCR, at the line above, which is why the final AOCR divisor counts macro.Count once
          // and not three times.
          wq.AOCRpm += pc.growth.photosynthesis_O2_to_C_ratio;
          wq.KHPm += pc.growth.phosphorus_half_saturation;
          wq.KHNm += pc.growth.nitrogen_half_saturation;
          wq.KHCO2M += pc.growth.CO2_half_saturation;
          wq.DOPTm += pc.growth.optimal_depth;
          wq.TMm1 += pc.growth.optimal_growth.lower_temperature;
          wq.TMm2 += pc.growth.optimal_growth.upper_temperature;
          wq.KTG1m += pc.growth.optimal_growth.lower_coefficient;
          wq.KTG2m += pc.growth.optimal_growth.upper_coefficient;
          wq.TRm += pc.metabolism.reference_temperature;
          wq.BMRm += pc.metabolism.reference_rate;
          wq.KTBm += pc.metabolism.effect_of_temperature;
          wq.AOCRrm += pc.metabolism.respiration_O2_to_C_ratio;
          wq.KHRm += pc.metabolism.half_sat_DOC_excretion;
          wq.FCDM += pc.metabolism.fraction_of_carbon.DOC;
          wq.FPLm += pc.metabolism.fraction_of_phosphorus.LPOP;
          wq.FPRm += pc.metabolism.fraction_of_phosphorus.RPOP;
          wq.FPDm += pc.metabolism.fraction_of_phosphorus.DOP;
          wq.FPIm += pc.metabolism.fraction_of_phosphorus.PO4;
          wq.FNLm += pc.metabolism.fraction_of_nitrogen.LPON;
          wq.FNRm += pc.metabolism.fraction_of_nitrogen.RPON;
          wq.FNDm += pc.metabolism.fraction_of_nitrogen.DON;
          wq.FNIm += pc.metabolism.fraction_of_nitrogen.NH4;
          wq.PRRm += pc.predation.predation_rate;
          wq.FCLPM += pc.predation.fraction_of_carbon.LPOC;
          wq.FCRPM += pc.predation.fraction_of_carbon.RPOC;
          wq.FCDPM += pc.predation.fraction_of_carbon.DOC;
          wq.FPLPM += pc.predation.fraction_of_phosphorus.LPOP;
          wq.FPRPM += pc.predation.fraction_of_phosphorus.RPOP;
          wq.FPDPM += pc.predation.fraction_of_phosphorus.DOP;
          wq.FPIPM += pc.predation.fraction_of_phosphorus.PO4;
          wq.FNLPM += pc.predation.fraction_of_nitrogen.LPON;
          wq.FNRPM += pc.predation.fraction_of_nitrogen.RPON;
          wq.FNDPM += pc.predation.fraction_of_nitrogen.DON;
          wq.FNIPM += pc.predation.fraction_of_nitrogen.NH4;
          // The velocity limitation option is averaged like the other terms. It therefore equals
          // each class's own option only when all macroalgae classes share the same one.
          wq.IWQVLIM += pc.growth_velocity_limitation_option;
        }
        int count=macro.Count;
        if (count > 0)
        {
          wq.CChlm = wq.CChlm / count;
          wq.ANCm = wq.ANCm / count;
          wq.APCM = wq.APCM / count;
          wq.PMm = wq.PMm / count;
          wq.AOCRpm = wq.AOCRpm / count;
          wq.KHPm = wq.KHPm / count;
          wq.KHNm = wq.KHNm / count;
          wq.KHCO2M = wq.KHCO2M / count;
          wq.DOPTm = wq.DOPTm / count;
          wq.TMm1 = wq.TMm1 / count;
          wq.TMm2 = wq.TMm2 / count;
          wq.KTG1m = wq.KTG1m / count;
          wq.KTG2m = wq.KTG2m / count;
          wq.TRm = wq.TRm / count;
          wq.BMRm = wq.BMRm / count;
          wq.KTBm = wq.KTBm / count;
          wq.AOCRrm = wq.AOCRrm / count;
          wq.KHRm = wq.KHRm / count;
          wq.FCDM = wq.FCDM / count;
          wq.FPLm = wq.FPLm / count;
          wq.FPRm = wq.FPRm / count;
          wq.FPDm = wq.FPDm / count;
          wq.FPIm = wq.FPIm / count;
          wq.FNLm = wq.FNLm / count;
          wq.FNRm = wq.FNRm / count;
          wq.FNDm = wq.FNDm / count;
          wq.FNIm = wq.FNIm / count;
          wq.PRRm = wq.PRRm / count;
          wq.FCLPM = wq.FCLPM / count;
          wq.FCRPM = wq.FCRPM / count;
          wq.FCDPM = wq.FCDPM / count;
          wq.FPLPM = wq.FPLPM / count;
          wq.FPRPM = wq.FPRPM / count;
          wq.FPDPM = wq.FPDPM / count;
          wq.FPIPM = wq.FPIPM / count;
          wq.FNLPM = wq.FNLPM / count;
          wq.FNRPM = wq.FNRPM / count;
          wq.FNDPM = wq.FNDPM / count;
          wq.FNIPM = wq.FNIPM / count;
          wq.IWQVLIM = wq.IWQVLIM / count;
        }
        algalGroup++;
      }//GRP-4

      //CALCULATE OTHER WQ
      int totalAlgalGroups=cyano.Count+diatoms.Count+green.Count;
      // Despite its name, totalAlgalGroups counts classes in the first three groups, not groups.
      // When it is zero, the shared predation fractions are not divided and keep the values
      // accumulated above.
      if(totalAlgalGroups+macro.Count>0)
      {
        // AOCR is averaged over every oxygen ratio added to it, not over classes. Each class in
        // the first three groups adds three values (its O2 to C ratio, its photosynthesis ratio
        // and its respiration ratio), and each macroalgae class adds only one. For example, with 2
        // cyanobacteria, 1 diatom, 1 green and 1 macroalgae class, 3*4 + 1 = 13 values are summed
        // and divided by 13. If a group starts or stops adding a ratio to AOCR, this divisor has
        // to change with it.
        wq.AOCR = wq.AOCR / (3*totalAlgalGroups + macro.Count);
        // Each class of all four groups adds exactly one O2 to N ratio, so AONT is a plain mean
        // over every grouped class. For example, 2 + 1 + 1 + 1 classes give a divisor of 5.
        wq.AONT = wq.AONT / (totalAlgalGroups+macro.Count);
        wq.Bmin = wq.Bmin / (totalAlgalGroups+macro.Count);
      }
      if(totalAlgalGroups>0)
      {
        // The shared predation fractions (FCLP through FNIP) are fed only by the first three
        // groups, so their divisor leaves out macro.Count. Macroalgae predation fractions are kept
        // apart in FCLPM through FNIPM.
        wq.FCLP = wq.FCLP / totalAlgalGroups;
        wq.FCRP = wq.FCRP / totalAlgalGroups;
        wq.FCDP = wq.FCDP / totalAlgalGroups;
        wq.FPLP = wq.FPLP / totalAlgalGroups;
        wq.FPRP = wq.FPRP / totalAlgalGroups;
        wq.FPDP = wq.FPDP / totalAlgalGroups;
        wq.FPIP = wq.FPIP / totalAlgalGroups;
        wq.FNLP = wq.FNLP / totalAlgalGroups;
        wq.FNRP = wq.FNRP / totalAlgalGroups;
        wq.FNDP = wq.FNDP / totalAlgalGroups;
        wq.FNIP = wq.FNIP / totalAlgalGroups;
      }

    }

    #region IDisposable
    /// <summary>
    /// The class holds no instance fields, so there is nothing to release. Dispose exists only so
    /// that instances can be used where IDisposable is expected.
    /// </summary>
    public void Dispose()
    {
    }
    #endregion

    private static int legacy_nwqv = 0;
    private static string strSeparator = "C-----------------------------------------------------------------------------";
  }
}
