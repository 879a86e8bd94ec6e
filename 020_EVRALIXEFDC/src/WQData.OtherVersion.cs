/*
 * Saves and restores groups of water-quality settings so they can be put back after being edited.
 * Each Backup method copies values from the water-quality, phytoplankton and zooplankton modules,
 * plus one atmospheric value, into private fields. The matching Restore method writes the same
 * fields back. The groups are nutrients, phytoplankton zone values, zooplankton zone values,
 * kinetics and general options, and each Restore expects its Backup to have run first because the
 * array snapshots start out null. The zone count NWQZ is a single shared field: BackupBiota,
 * BackupZoo and BackupKinetics each overwrite it, and all three Restores use it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace EVRALIX.EFDC
{
    public class WQData
    {
        /// <summary>
        /// Caches the model and its water-quality, phytoplankton and zooplankton modules once.
        /// Every later backup and restore goes through these cached references, while the
        /// atmospheric module is looked up through m_model on each call.
        /// </summary>
        public WQData(Model model)
        {
            m_model = model;
            this.wq = m_model.WQModule;
            phyto = m_model.PhytoModule;
            zooph = m_model.ZoopModule;
        }
        #region Nutrients Stuff
        /// <summary>
        /// Snapshot fields for BackupNutrients and RestoreNutrients. The rest of this group, KRP
        /// through KTMNL, is declared further down with initial values, and those values stay in
        /// force only until the first backup.
        /// </summary>
        private int IWQSRP;
        private float KRC;
        private float KLC;
        private float KRCalg;
        private float KLCalg;
        private float KDCalg;
        private float KHORDO;
        private float rNitM;
        private float KRN;
        private float KLN;
        private float KDN;
        private float KRNalg;
        private float KLNalg;
        private float KDNalg;
        private float ANDC;
        private float KHNitDO;
        private float KHNitN;
        private float KHDNN;
        private float AANOX;
        private float TNit;
        private float KNit1;
        private float Knit2;
        private float KRPalg;
        private float KLPalg;
        private float KSAp;
        /// <summary>
        /// Snapshot of wq.KineticZones, laid out as 11 rows by NWQZ zone columns.
        /// </summary>
        private float[,] KineticZones;
        /// <summary>
        /// Phytoplankton zone snapshot indexed [class][zone][slot]. Slots 0 to 8 hold the nine
        /// per-zone scalars in the order BackupBiota copies them, and slots 9 to 15 hold the seven
        /// rows of velocity_limitation_zone.
        /// </summary>
        private float[][][] PhytoZones;
        /// <summary>
        /// Zooplankton zone snapshot indexed [class][zone][slot]: slot 0 is the grazing ration, 1
        /// the predation rate and 2 the metabolism rate.
        /// </summary>
        private float[][][] ZooZones;
        private int IWQZONES;
        private int IWQNC;
        /// <summary>
        /// Keeps its default of 1 until BackupWQOptions copies wq.IWQKA.
        /// </summary>
        private int IWQKA = 1;
        private float KRO;
        private float ReaAdj;
        private int IDNOTRVA;
        /// <summary>
        /// One value per entry of wq.Classes, in class order; RestoreKinetics reads them back by
        /// the same index.
        /// </summary>
        private int[] ISTRWQ;
        /// <summary>
        /// One IsActive flag per phytoplankton class, in class order, saved by BackupKinetics and
        /// written back by RestoreKinetics.
        /// </summary>
        private bool[] phytoIsActive;
        private List<PhytoplanktonClass> phytoClasses;
        private List<ZooplanktonClass> zoophClasses;
        private int IDOSFRM;
        private int IDOSELE;
        private float DOELEV;

        /// <summary>
        /// Copies every nutrient, COD, ammonia and hydrolysis parameter from wq into the fields.
        /// The fields are int and float values, so later edits to wq leave the snapshot unchanged.
        /// </summary>
        public void BackupNutrients()
        {
            IWQSRP = wq.IWQSRP;
            KRC = wq.KRC;
            KLC = wq.KLC;
            KRCalg = wq.KRCalg;
            KLCalg = wq.KLCalg;
            KDCalg = wq.KDCalg;
            KHORDO = wq.KHORDO;
            rNitM = wq.rNitM;
            KRN = wq.KRN;
            KLN = wq.KLN;
            KDN = wq.KDN;
            KRNalg = wq.KRNalg;
            KLNalg = wq.KLNalg;
            KDNalg = wq.KDNalg;
            ANDC = wq.ANDC;
            KHNitDO = wq.KHNitDO;
            KHNitN = wq.KHNitN;
            KHDNN = wq.KHDNN;
            AANOX = wq.AANOX;
            TNit = wq.TNit;
            KNit1 = wq.KNit1;
            Knit2 = wq.Knit2;
            KRP = wq.KRP;
            KLP = wq.KLP;
            KDP = wq.KDP;
            KRPalg = wq.KRPalg;
            KLPalg = wq.KLPalg;
            KDPalg = wq.KDPalg;
            CPprm1 = wq.CPprm1;
            CPprm2 = wq.CPprm2;
            CPprm3 = wq.CPprm3;
            KPO4p = wq.KPO4p;
            KTR = wq.KTR;
            KHCOD = wq.KHCOD;
            KCD = wq.KCD;
            TRCOD = wq.TRCOD;
            KTCOD = wq.KTCOD;
            KSAp = wq.KSAp;
            KHbmf = wq.KHbmf;
            BFTAM = wq.BFTAM;
            Ttam = wq.Ttam;
            Ktam = wq.Ktam;
            TAMdmx = wq.TAMdmx;
            Kdotam = wq.Kdotam;
            TRHDR = wq.TRHDR;
            TRMNL = wq.TRMNL;
            KTHDR = wq.KTHDR;
            KTMNL = wq.KTMNL;
        }
        /// <summary>
        /// Writes each nutrient field back to wq, covering the same set as BackupNutrients. If this
        /// runs before any backup, wq receives zeros for the first block and the declared initial
        /// values from KRP onward.
        /// </summary>
        public void RestoreNutrients()
        {
            wq.IWQSRP = IWQSRP;
            wq.KRC = KRC;
            wq.KLC = KLC;
            wq.KRCalg = KRCalg;
            wq.KLCalg = KLCalg;
            wq.KDCalg = KDCalg;
            wq.KHORDO = KHORDO;
            wq.rNitM = rNitM;
            wq.KRN = KRN;
            wq.KLN = KLN;
            wq.KDN = KDN;
            wq.KRNalg = KRNalg;
            wq.KLNalg = KLNalg;
            wq.KDNalg = KDNalg;
            wq.ANDC = ANDC;
            wq.KHNitDO = KHNitDO;
            wq.KHNitN = KHNitN;
            wq.KHDNN = KHDNN;
            wq.AANOX = AANOX;
            wq.TNit = TNit;
            wq.KNit1 = KNit1;
            wq.Knit2 = Knit2;
            wq.KRP = KRP;
            wq.KLP = KLP;
            wq.KDP = KDP;
            wq.KRPalg = KRPalg;
            wq.KLPalg = KLPalg;
            wq.KDPalg = KDPalg;
            wq.CPprm1 = CPprm1;
            wq.CPprm2 = CPprm2;
            wq.CPprm3 = CPprm3;
            wq.KPO4p = KPO4p;
            wq.KTR = KTR;
            wq.KHCOD = KHCOD;
            wq.KCD = KCD;
            wq.TRCOD = TRCOD;
            wq.KTCOD = KTCOD;
            wq.KSAp = KSAp;
            wq.KHbmf = KHbmf;
            wq.BFTAM = BFTAM;
            wq.Ttam = Ttam;
            wq.Ktam = Ktam;
            wq.TAMdmx = TAMdmx;
            wq.Kdotam = Kdotam;
            wq.TRHDR = TRHDR;
            wq.TRMNL = TRMNL;
            wq.KTHDR = KTHDR;
            wq.KTMNL = KTMNL;
        }
        public void BackupBiota()
        {
            // NWQZ is shared with BackupZoo and BackupKinetics, so whichever ran last decides how
            // many zones the Restore methods copy.
            NWQZ = wq.NWQZ;
            // The dimensions passed are class count by zone count by 16, matching the 9 scalar
            // slots plus the 7 velocity-limitation rows filled below.
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize(ref PhytoZones, phyto.Classes.Count, NWQZ, 16);
            for (int k = 0; k < phyto.Classes.Count; k++)
            {
                for (int j = 0; j < NWQZ; j++)
                {
                    PhytoZones[k][j][0] = phyto.Classes[k].max_growth_zone[j];
                    PhytoZones[k][j][1] = phyto.Classes[k].max_predation_zone[j];
                    PhytoZones[k][j][2] = phyto.Classes[k].max_metabolism_zone[j];
                    PhytoZones[k][j][3] = phyto.Classes[k].optimal_depth_zone[j];
                    PhytoZones[k][j][4] = phyto.Classes[k].settling_zone[j];
                    PhytoZones[k][j][5] = phyto.Classes[k].KHRa_zone[j];
                    PhytoZones[k][j][6] = phyto.Classes[k].minimum_biomass_zone[j];
                    PhytoZones[k][j][7] = phyto.Classes[k].plant_density_zone[j];
                    PhytoZones[k][j][8] = phyto.Classes[k].KDCalgm_zone[j];
                    // Velocity limitation is a 2-D array per class indexed [row, zone], and row i
                    // goes to slot 9 + i: row 0 lands in slot 9 and row 6 in slot 15.
                    for (int i = 0; i < 7; i++)
                        PhytoZones[k][j][i + 9] = phyto.Classes[k].velocity_limitation_zone[i,j];
                }
            }
        }
        public void BackupZoo()
        {
            NWQZ = wq.NWQZ;
            // Three slots per class and zone, one for each zone array copied below.
            EVRALIX.Common.SystemHelpers.ArrayResize.Resize(ref ZooZones, zooph.Classes.Count, NWQZ, 3);
            for (int k = 0; k < zooph.Classes.Count; k++)
            {
                for (int j = 0; j < NWQZ; j++)
                {
                    ZooZones[k][j][0] = zooph.Classes[k].max_grazing_ration_zn[j];
                    ZooZones[k][j][1] = zooph.Classes[k].predation_rate_zn[j];
                    ZooZones[k][j][2] = zooph.Classes[k].metabolism_rate_zn[j];
                }
            }
        }
        public void BackupKinetics()
        {
            NWQZ = wq.NWQZ;
            // Allocated fresh on each call, so the snapshot never shares storage with
            // wq.KineticZones.
            this.KineticZones = new float[11, NWQZ];
            for (int k = 0; k < NWQZ; k++)
            {
                for (int j = 0; j < 11; j++)
                {
                    KineticZones[j, k] = wq.KineticZones[j, k];
                }
            }

            WQKDPT = wq.WQKDPT;
            IWQZONES = wq.IWQZONES;
            IDNOTRVA = wq.IDNOTRVA;
            // The background extinction value lives in the atmospheric module as SWRATNF rather
            // than in wq, and it is restored there.
            Keb = m_model.AtmModule.SWRATNF;
            KeChl = wq.KeChl;
            KeChle = wq.KeChle;
            KePOC = wq.KePOC;
            KeDOC = wq.KeDOC;
            KFCB = wq.KFCB;
            TFCB = wq.TFCB;
            // Sized to the current class count. RestoreKinetics indexes it by the class count at
            // restore time, so that count must not exceed this one.
            ISTRWQ = new int[wq.Classes.Count];
            for (int i = 0; i < wq.Classes.Count; i++)
            {
                ISTRWQ[i] = wq.Classes[i].ISTRWQ;
            }
            // Same rule as ISTRWQ: the phytoplankton class count at restore must not exceed the
            // count saved here.
            phytoIsActive = new bool[phyto.Classes.Count];
            for (int i = 0; i < phyto.Classes.Count; i++)
            {
                phytoIsActive[i] = phyto.Classes[i].IsActive;
            }
            IWQSUN = wq.IWQSUN;
            I0 = wq.I0;
            PARadj = wq.PARadj;
            IsMIN = wq.IsMIN;
            FD = wq.FD;
            CIa = wq.CIa;
            CIb = wq.CIb;
            CIc = wq.CIc;
        }
        public void RestoreKinetics()
        {
            // If wq now has a different zone count, the saved count is applied and
            // ResizeNWQZArrays is called before the copy loops index zones 0 to NWQZ − 1.
            if (wq.NWQZ != NWQZ)
            {
                wq.NWQZ = NWQZ;
                wq.ResizeNWQZArrays(NWQZ);
            }
            for (int k = 0; k < NWQZ; k++)
            {
                for (int j = 0; j < 11; j++)
                {
                    wq.KineticZones[j, k] = KineticZones[j, k];
                }
            }
            wq.WQKDPT = WQKDPT;
            wq.IWQZONES = IWQZONES;
            wq.IDNOTRVA = IDNOTRVA;
            m_model.AtmModule.SWRATNF = Keb;
            wq.KeChl = KeChl;
            wq.KeChle = KeChle;
            wq.KePOC = KePOC;
            wq.KeDOC = KeDOC;
            wq.KFCB = KFCB;
            wq.TFCB = TFCB;
            // Loops over the current class counts, so each index must exist in the arrays saved by
            // BackupKinetics.
            for (int i = 0; i < wq.Classes.Count; i++)
            {
                wq.Classes[i].ISTRWQ = ISTRWQ[i];
            }
            for (int i = 0; i < phyto.Classes.Count; i++)
            {
                phyto.Classes[i].IsActive = phytoIsActive[i];
            }
            wq.IWQSUN = IWQSUN;
            wq.I0 = I0;
            wq.PARadj = PARadj;
            wq.IsMIN = IsMIN;
            wq.FD = FD;
            wq.CIa = CIa;
            wq.CIb = CIb;
            wq.CIc = CIc;
        }
        public void RestoreBiota()
        {
            // Same zone-count check as RestoreKinetics, so RestoreBiota also works when called on
            // its own.
            if (wq.NWQZ != NWQZ)
            {
                wq.NWQZ = NWQZ;
                wq.ResizeNWQZArrays(NWQZ);
            }
            // Writes back in the slot order used by BackupBiota, so PhytoZones must cover the
            // current class count and NWQZ zones.
            for (int k = 0; k < phyto.Classes.Count; k++)
            {
                for (int j = 0; j < NWQZ; j++)
                {
                    phyto.Classes[k].max_growth_zone[j] = PhytoZones[k][j][0];
                    phyto.Classes[k].max_predation_zone[j] = PhytoZones[k][j][1];
                    phyto.Classes[k].max_metabolism_zone[j] = PhytoZones[k][j][2];
                    phyto.Classes[k].optimal_depth_zone[j] = PhytoZones[k][j][3];
                    phyto.Classes[k].settling_zone[j] = PhytoZones[k][j][4];
                    phyto.Classes[k].KHRa_zone[j] = PhytoZones[k][j][5];
                    phyto.Classes[k].minimum_biomass_zone[j] = PhytoZones[k][j][6];
                    phyto.Classes[k].plant_density_zone[j] = PhytoZones[k][j][7];
                    phyto.Classes[k].KDCalgm_zone[j] = PhytoZones[k][j][8];

                    for (int i = 0; i < 7; i++)
                        phyto.Classes[k].velocity_limitation_zone[i,j] = PhytoZones[k][j][i + 9];
                }
            }
        }
        public void RestoreZoo()
        {
            // Same zone-count check as the other Restore methods.
            if (wq.NWQZ != NWQZ)
            {
                wq.NWQZ = NWQZ;
                wq.ResizeNWQZArrays(NWQZ);
            }
            // Slot 0 goes back to the grazing ration, 1 to the predation rate and 2 to the
            // metabolism rate, as saved by BackupZoo.
            for (int k = 0; k < zooph.Classes.Count; k++)
            {
                for (int j = 0; j < NWQZ; j++)
                {
                    zooph.Classes[k].max_grazing_ration_zn[j] = ZooZones[k][j][0];
                    zooph.Classes[k].predation_rate_zn[j] = ZooZones[k][j][1];
                    zooph.Classes[k].metabolism_rate_zn[j] = ZooZones[k][j][2];
                }
            }
        }

        /// <summary>
        /// Initial values for the phosphorus, COD, ammonia and hydrolysis fields of the nutrient
        /// group; BackupNutrients overwrites all of them.
        /// </summary>
        private float KRP = 0.005f;
        private float KLP = 0.075f;
        private float KDP = 0.1f;
        private float KDPalg = 0.2f;
        private float CPprm1 = 42f;
        private float CPprm2 = 85f;
        private float CPprm3 = 200f;
        private float KPO4p = 0.04f;
        private float KTR = 1.024f;
        private float KHCOD = 1.5f;
        private float KCD = 0.1f;
        private float TRCOD = 20;
        private float KTCOD = 0.041f;
        private float KHbmf = 0.5f;
        private float BFTAM = 0.1f;
        private float Ttam = 16.0f;    /* Ammonia Parms Start */
        private float Ktam = 0.2f;
        private float TAMdmx = 0.015f;
        private float Kdotam = 1f;
        private float TRHDR = 20f;  //Hydrolysis rates
        private float TRMNL = 20f;
        private float KTHDR = 0.069f;
        private float KTMNL = 0.069f;

        //Kinetics
        private int NWQZ = 1;
        /// <summary>
        /// Kinetics scalars keep these initial values until BackupKinetics overwrites them.
        /// </summary>
        private float WQKDPT = 1f;
        private float Keb = 0.045f; //4,5cm -1	Background light extinction coefficient
        private float KeChl = 0.031f;
        private float KeChle = 1f;
        private float KePOC = 0.078f;
        private float KeDOC = 0.2f;
        private float KFCB = 0.25f;
        private float TFCB = 1.07f;

        /// <summary>
        /// Light settings that are saved and restored together with the kinetics group.
        /// </summary>
        private int IWQSUN = 2;
        private float I0 = 350f;
        private float PARadj = 0.45f;
        private float IsMIN = 40f;
        private float FD = 0.5f;
        private float CIa = 0.7f;
        private float CIb = 0.2f;
        private float CIc = 0.1f;

        #endregion

        /// <summary>
        /// Copies the per-class WQATM and XDSL entries and the scalar options IWQNC through DOELEV.
        /// Each array is flat, with water-quality classes first, then phytoplankton, then
        /// zooplankton. With 3 water-quality, 2 phytoplankton and 1 zooplankton class, indices 0–2,
        /// 3–4 and 5 are copied in that order.
        /// </summary>
        public void BackupWQOptions()
        {
            WQATM = new float[wq.Classes.Count + phyto.Classes?.Count ?? 0 + zooph.Classes?.Count ?? 0]; ;
            // After this resize the snapshot has exactly the length of wq.WQATM, whatever length
            // was allocated on the line above.
            Array.Resize(ref WQATM, wq.WQATM.Length);
            // idx runs across all three class groups without resetting, so each group continues
            // where the previous one ended.
            int idx = 0;
            for (int i = 0; i < wq.Classes.Count; i++)
            {
                WQATM[idx] = wq.WQATM[idx];
                idx++;
            }
            if (phyto.Classes != null)
            {
                for (int i = 0; i < phyto.Classes.Count; i++)
                {
                    WQATM[idx] = wq.WQATM[idx];
                    idx++;
                }
            }
            if (zooph != null)
            {
                for (int i = 0; i < zooph.Classes.Count; i++)
                {
                    WQATM[idx] = wq.WQATM[idx];
                    idx++;
                }
            }

            // XDSL uses the same flat layout and the same resize to the wq array's length as
            // WQATM.
            XDSL = new float[wq.Classes.Count + phyto.Classes?.Count ?? 0 + zooph.Classes?.Count ?? 0]; ;
            Array.Resize(ref XDSL, wq.XDSL.Length);
            idx = 0;
            for (int i = 0; i < wq.Classes.Count; i++)
            {
                XDSL[idx] = wq.XDSL[idx];
                idx++;
            }
            if (phyto.Classes != null)
            {
                for (int i = 0; i < phyto.Classes.Count; i++)
                {
                    XDSL[idx] = wq.XDSL[idx];
                    idx++;
                }
            }
            if (zooph != null)
            {
                for (int i = 0; i < zooph.Classes.Count; i++)
                {
                    XDSL[idx] = wq.XDSL[idx];
                    idx++;
                }
            }
            
            IWQNC = wq.IWQNC;
            IWQKA = wq.IWQKA;
            KRO = wq.KRO;
            ReaAdj = wq.ReaAdj;
            IDOSFRM = wq.IDOSFRM;
            IDOSELE = wq.IDOSELE;
            DOELEV = wq.DOELEV;
        }
        /// <summary>
        /// Writes WQATM and XDSL back to wq over the same index ranges as BackupWQOptions, then
        /// restores the scalar options. BackupWQOptions must have run first, since both snapshot
        /// arrays start out null.
        /// </summary>
        public void RetoreWQOptions()
        {
            int idx = 0;
            for (int i = 0; i < wq.Classes.Count; i++)
            {
                wq.WQATM[idx] = WQATM[idx];
                idx++;
            }
            if (phyto.Classes != null)
            {
                for (int i = 0; i < phyto.Classes.Count; i++)
                {
                    wq.WQATM[idx] = WQATM[idx];
                    idx++;
                }
            }

            if (zooph != null)
            {
                for (int i = 0; i < zooph.Classes.Count; i++)
                {
                    wq.WQATM[idx] = WQATM[idx];
                    idx++;
                }
            }

            // idx restarts at 0 because XDSL has its own flat layout, again beginning with the
            // water-quality classes.
            idx = 0;
            for (int i = 0; i < wq.Classes.Count; i++)
            {
                wq.XDSL[idx] = XDSL[idx];
                idx++;
            }
            if (phyto.Classes != null)
            {
                for (int i = 0; i < phyto.Classes.Count; i++)
                {
                    wq.XDSL[idx] = XDSL[idx];
                    idx++;
                }
            }
            if (zooph != null)
            {
                for (int i = 0; i < zooph.Classes.Count; i++)
                {
                    wq.XDSL[idx] = XDSL[idx];
                    idx++;
                }
            }
       
            wq.IWQNC = IWQNC;
            wq.IWQKA = IWQKA;
            wq.KRO = KRO;
            wq.ReaAdj = ReaAdj;
            wq.IDOSFRM = IDOSFRM;
            wq.IDOSELE = IDOSELE;
            wq.DOELEV = DOELEV;
        }

        #region WaterQuality Initial Conditions Stuff
        private float[] WQATM;
        #endregion

        #region Water Quality General Options Stuff                
        private float[] XDSL;
        #endregion
        /// <summary>
        /// Set in the constructor; m_model is also used to reach AtmModule when Keb is backed up
        /// and restored.
        /// </summary>
        protected Model m_model;
        protected WaterQualityModule wq;
        protected   PhytoplanktonModule phyto;
        protected   ZooplanktonModule zooph;        
    }
}
