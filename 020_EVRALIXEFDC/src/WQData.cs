/*
 * Holds a snapshot of water quality settings taken from the model's water quality module and its
 * phytoplankton and zooplankton submodules, so edits can be undone. Each Backup method copies one
 * group of values into private fields, and its paired Restore method writes them back: nutrients,
 * phytoplankton zonal values, zooplankton zonal values, kinetics and light, and general options. A
 * Restore must follow its own Backup, since several stored arrays are null until then. Every
 * Backup records the current zone count NWQZ. The zonal restores resize the module back to that
 * count when it has changed, before copying.
 */
using System;
using System.Linq;
using EVRALIX.Data.InputDataModels.Phytoplankton;
using EVRALIX.Data.InputDataModels.Zooplankton;
using EVRALIX.Common.Repositories;
using EVRALIX.Common.SystemHelpers;

using EVRALIX.EFDC.Modules;
namespace EVRALIX.EFDC
{
    public class WQData
    {
        // new parameters for nutrients
        private int IWQKA = 1;
        private int IWQSRP = 0;
        private int IDOSFRM = 0;
        private int IDOSELE = 0;
        private float DOELEV = 0f;
        private float KRC;
        private float KLC;
        private float KRO;
        private float ReaAdj;
        private float KRCalg;
        private float KLCalg;
        private float KDCalg;
        private float KHORDO;
        private float rNitM = 0f;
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
        /// <summary>
        /// These initializers are replaced by BackupNutrients; they matter only if RestoreNutrients
        /// runs first.
        /// </summary>
        private float KRP = 0.005f;
        private float KLP = 0.075f;
        private float KDP = 0.1f;
        private float KRPalg;
        private float KLPalg;
        private float KDPalg = 0.2f;
        private float CPprm1 = 42.0f;
        private float CPprm2 = 85.0f;
        private float CPprm3 = 200.0f;
        private float KPO4p = 0.04f;
        private float KTR = 1.024f;
        private float KHCOD = 1.5f;
        private float KCD = 0.1f;
        private float TRCOD = 20f;
        private float KTCOD = 0.041f;
        private float KSAp;
        private float KHbmf = 0.5f;
        private float BFTAM = 0.1f;
        private float Ttam = 16.0f;
        private float Ktam = 0.2f;
        private float TAMdmx = 0.015f;
        private float Kdotam = 1.0f;
        private float TRHDR = 20f;
        private float TRMNL = 20f;
        private float KTHDR = 0.069f;
        private float KTMNL = 0.069f;
        // New Globals for zones
        private int NWQZ = 1;
        //EE41 WQG descibes NWQZ should be equal to number of stratification layers, always at least 1 within base model
        private float[,] KineticZones;
        /// <summary>
        /// Per phytoplankton class, per zone, 17 values: slots 0 to 9 hold the scalar zonal
        /// parameters and slots 10 to 16 the seven velocity limitation rows.
        /// </summary>
        private float[][][] PhytoZones;
        /// <summary>
        /// Per zooplankton class, per zone: grazing, predation and metabolism in slots 0 to 2.
        /// </summary>
        private float[][][] ZooZones;

        private float WQKDPT = 1;
        private int IWQZONES = 0;
        private int IWQRST = 1;
        private int IWQNC;
        private int IDNOTRVA;
        /// <summary>
        /// Per-class ISTRWQ values and phytoplankton IsActive flags, sized to the class counts at
        /// BackupKinetics.
        /// </summary>
        private int[] ISTRWQ;
        private bool[] phytoIsActive;

        private EVRALIX.Common.Repositories.EntityRepository<EVRALIX.Data.InputDataModels.Phytoplankton.PhytoplanktonClass> _phytoEntities;
        private EVRALIX.Common.Repositories.EntityRepository<EVRALIX.Data.InputDataModels.Zooplankton.ZooplanktonClass> _zoophEntities;
        /// <summary>
        /// Separate copies of the module arrays made by BackupWQOptions; null when the module's
        /// array was null.
        /// </summary>
        private float[] XDSL;
        private float[] WQATM;


        /// <summary>
        /// Keb is stored with the light constants but comes from the temperature module's fast
        /// solar extinction, not from wq.
        /// </summary>
        private float Keb = 0.045f;
        private float KeChl = 0.031f;
        private float KeChle = 1f;
        private float KePOC = 0.078f;
        private float KeDOC = 0.2f;
        private float KFCB = 0.25f;
        private float TFCB = 1.07f;

        private int IWQSUN = 2;
        private float I0 = 350;
        private float PARadj = 0.45f;
        private float IsMIN = 40;
        private float FD = 0.5f;
        private float CIa = 0.7f;
        private float CIb = 0.2f;
        private float CIc = 0.1f;


        protected Model m_model;
        /// <summary>
        /// Module references are taken once in the constructor, so every Backup and Restore works
        /// on the module objects that existed at that point.
        /// </summary>
        protected EVRALIX.EFDC.WaterQualityModule wq;
        protected EVRALIX.EFDC.PhytoplanktonModule phyto;
        protected EVRALIX.EFDC.Modules.ZooplanktonModule zooph;

        public WQData(Model model)
        {
            m_model = model;
            wq = m_model.WQModule;
            phyto = m_model.WQModule.SubModules.Phyto;
            zooph = m_model.WQModule.SubModules.Zoop;
        }

        // new ones for nutrient settings form
        public void BackupNutrients()
        {
            // Only scalars are copied, so plain assignment is a complete snapshot. IWQKA, KRO and
            // ReaAdj belong to BackupWQOptions instead.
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
        // new ones for nutrient settings form
        public void RestoreNutrients()
        {
            // Must list the same fields as BackupNutrients. A field added to only one of them
            // would be saved but not restored, or restored from its initializer.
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

        /// <summary>
        /// Stores phytoplankton zonal values. Resize3D is called with class count, NWQZ and 17 as
        /// sizes before filling; for 2 classes and 3 zones that is 6 rows of 17. Each class's zone
        /// arrays must hold at least NWQZ entries, and velocity_limitation_zone at least 7 rows.
        /// </summary>
        public void BackupBiota()
        {
            //Copy the WQG zonal biological values into a internal holder for later resizing
            NWQZ = wq.NWQZ;
            ArrayResize.Resize3D(ref PhytoZones, phyto.Classes.Count, NWQZ, 17);
            for (int c = 0; c < phyto.Classes.Count; c++)
            {
                for (int j = 0; j < NWQZ; j++)
                {
                    PhytoZones[c][j][0] = phyto.Classes[c].max_growth_zone[j];
                    PhytoZones[c][j][1] = phyto.Classes[c].max_predation_zone[j];
                    PhytoZones[c][j][2] = phyto.Classes[c].max_metabolism_zone[j];
                    PhytoZones[c][j][3] = phyto.Classes[c].optimal_depth_zone[j];
                    PhytoZones[c][j][4] = phyto.Classes[c].settling_zone[j];
                    PhytoZones[c][j][5] = phyto.Classes[c].KHRa_zone[j];
                    PhytoZones[c][j][6] = phyto.Classes[c].minimum_biomass_zone[j];
                    PhytoZones[c][j][7] = phyto.Classes[c].plant_density_zone[j];
                    PhytoZones[c][j][8] = phyto.Classes[c].KDCalgm_zone[j];
                    PhytoZones[c][j][9] = phyto.Classes[c].burial_rate_zone[j];
                    // The seven velocity limitation rows go to slots 10 to 16, so i = 0 lands in
                    // slot 10.
                    for (int i = 0; i < 7; i++)
                    {

                        PhytoZones[c][j][i + 10] = phyto.Classes[c].velocity_limitation_zone[i, j];
                    }
                }
            }
        }
        /// <summary>
        /// Same scheme as BackupBiota, with three values per zooplankton class and zone.
        /// </summary>
        public void BackupZoo()
        {
            //Copy the WQG zonal biological values into a internal holder for later resizing
            NWQZ = wq.NWQZ;
            ArrayResize.Resize3D(ref ZooZones, zooph.Classes.Count, NWQZ, 3);
            for (int c = 0; c < zooph.Classes.Count; c++)
            {
                for (int j = 0; j < NWQZ; j++)
                {
                    ZooZones[c][j][0] = zooph.Classes[c].max_grazing_ration_zn[j];
                    ZooZones[c][j][1] = zooph.Classes[c].predation_rate_zn[j];
                    ZooZones[c][j][2] = zooph.Classes[c].metabolism_rate_zn[j];
                }
            }

        }
        /// <summary>
        /// Unlike the biota backups, it allocates a fresh 11 × NWQZ array each time. It also
        /// captures ISTRWQ for every water quality class and IsActive for every phytoplankton
        /// class, so RestoreKinetics expects those class counts to be unchanged.
        /// </summary>
        public void BackupKinetics()
        {
            //Copy the Kinetic zonal values into a internal holder for later resizing
            NWQZ = wq.NWQZ;
            KineticZones = new float[11, NWQZ];
            for (int j = 0; j < NWQZ; j++)
             for (int i = 0; i < 11; i++)
            {
                    KineticZones[i, j]=wq.KineticZones[i,j];
            }

            WQKDPT = wq.WQKDPT;
            IWQZONES = wq.IWQZONES;
            IWQRST = wq.IWQRST;
            IDNOTRVA = wq.IDNOTRVA;

            // Fast extinction is read from the temperature module's solar settings, and
            // RestoreKinetics writes it back there.
            Keb = m_model.TempModule.ControlData.SolarRadiation.ExtinctionFast;
            KeChl = wq.KeChl;
            KeChle = wq.KeChle;
            KePOC = wq.KePOC;
            KeDOC = wq.KeDOC;
            KFCB = wq.KFCB;
            TFCB = wq.TFCB;


            ISTRWQ = new int[wq.Classes.Count];
            for (int i = 0; i < wq.Classes.Count; i++)
            {
                ISTRWQ[i] = wq.Classes[i].ISTRWQ;
            }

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
        /// <summary>
        /// If the zone count differs from the backup, NWQZ is set and the module resized before
        /// copying, so KineticZones has NWQZ columns to receive. Example: backed up with 3 zones
        /// and edited to 5, the restore resizes to 3 and copies 3 columns.
        /// </summary>
        public void RestoreKinetics()
        {
            if (wq.NWQZ != NWQZ)
            {
                wq.NWQZ = NWQZ;
                wq.Resize(EVRALIX.Common.Enums.ResizeKind.WaterQualityMasterZonalValues, NWQZ);
            }
            for (int j = 0; j < NWQZ; j++)
             for (int i = 0; i < 11; i++)
            {
                    wq.KineticZones[i, j] = KineticZones[i, j];
            }


            wq.WQKDPT = WQKDPT;
            wq.IWQZONES = IWQZONES;
            wq.IWQRST = IWQRST;
            wq.IDNOTRVA = IDNOTRVA;

            m_model.TempModule.ControlData.SolarRadiation.ExtinctionFast=Keb;
            wq.KeChl = KeChl;
            wq.KeChle = KeChle;
            wq.KePOC = KePOC;
            wq.KeDOC = KeDOC;
            wq.KFCB = KFCB;
            wq.TFCB = TFCB;

            // These loops use the current class counts against arrays sized at BackupKinetics, so
            // the counts must match those at backup time.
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

        /// <summary>
        /// The resize uses the stored NWQZ, which is the count recorded by whichever Backup ran
        /// last, since each one records it.
        /// </summary>
        public void RestoreBiota()
        {
            //Copy the WQG zonal biological values into a internal holder for later resizing
            if (wq.NWQZ != NWQZ)
            {
                wq.NWQZ = NWQZ;
                wq.Resize(EVRALIX.Common.Enums.ResizeKind.WaterQualityMasterZonalValues, NWQZ);
            }


            // Copies slot by slot in the layout BackupBiota used. The current phytoplankton class
            // count must not exceed the count at backup.
            for (int c = 0; c < phyto.Classes.Count; c++)
            {
                for (int j = 0; j < NWQZ; j++)
                {
                    phyto.Classes[c].max_growth_zone[j] = PhytoZones[c][j][0];
                    phyto.Classes[c].max_predation_zone[j] = PhytoZones[c][j][1];
                    phyto.Classes[c].max_metabolism_zone[j] = PhytoZones[c][j][2];
                    phyto.Classes[c].optimal_depth_zone[j] = PhytoZones[c][j][3];
                    phyto.Classes[c].settling_zone[j] = PhytoZones[c][j][4];
                    phyto.Classes[c].KHRa_zone[j] = PhytoZones[c][j][5];
                    phyto.Classes[c].minimum_biomass_zone[j] = PhytoZones[c][j][6];
                    phyto.Classes[c].plant_density_zone[j] = PhytoZones[c][j][7];
                    phyto.Classes[c].KDCalgm_zone[j] = PhytoZones[c][j][8];
                    phyto.Classes[c].burial_rate_zone[j] = PhytoZones[c][j][9];
                    for (int i = 0; i < 7; i++)
                    {


                        phyto.Classes[c].velocity_limitation_zone[i, j] = PhytoZones[c][j][i + 10];
                    }
                }
            }
        }
        /// <summary>
        /// Mirrors RestoreBiota for zooplankton; ZooZones must come from BackupZoo with the same
        /// class count.
        /// </summary>
        public void RestoreZoo()
        {
            //Copy the WQG zonal biological values into a internal holder for later resizing
            if (wq.NWQZ != NWQZ)
            {
                wq.NWQZ = NWQZ;
                wq.Resize(EVRALIX.Common.Enums.ResizeKind.WaterQualityMasterZonalValues, NWQZ);
            }

            for (int c = 0; c < zooph.Classes.Count; c++)
            {
                for (int j = 0; j < NWQZ; j++)
                {
                    zooph.Classes[c].max_grazing_ration_zn[j] = ZooZones[c][j][0];
                    zooph.Classes[c].predation_rate_zn[j] = ZooZones[c][j][1];
                    zooph.Classes[c].metabolism_rate_zn[j] = ZooZones[c][j][2];
                }
            }


        }

        public void BackupWQOptions()
        {
            // Clone gives the backup its own array, so later edits to the module's arrays leave it
            // unchanged; ?. keeps a null module array as null.
            WQATM = (float[])wq.WQATM?.Clone();
            XDSL = (float[])wq.XDSL?.Clone();


            IWQNC = wq.IWQNC;
            IWQKA = wq.IWQKA;

            KRO = wq.KRO;
            ReaAdj = wq.ReaAdj;
            IDOSFRM = wq.IDOSFRM;
            IDOSELE = wq.IDOSELE;
            DOELEV = wq.DOELEV;
        }
        /// <summary>
        /// Copies into the module's existing arrays instead of replacing them, so other holders of
        /// those arrays see the restored values. Only the overlap is copied: a 5-entry backup into
        /// a 4-entry array restores the first 4. If either side is null, that array is skipped.
        /// </summary>
        public void RetoreWQOptions()
        {
            if (WQATM != null && wq.WQATM != null)
            {
                Array.Copy(WQATM, wq.WQATM, Math.Min(WQATM.Length, wq.WQATM.Length));
            }
            if (XDSL != null && wq.XDSL != null)
            {
                Array.Copy(XDSL, wq.XDSL, Math.Min(XDSL.Length, wq.XDSL.Length));
            }

            wq.IWQNC = IWQNC;
            wq.IWQKA = IWQKA;
            wq.KRO = KRO;
            wq.ReaAdj = ReaAdj;
            wq.IDOSFRM = IDOSFRM;
            wq.IDOSELE = IDOSELE;
            wq.DOELEV = DOELEV;
        }

    }
}
