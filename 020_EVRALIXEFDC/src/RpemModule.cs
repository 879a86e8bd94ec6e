/*
 * Holds the RPEM parameter set and per-cell arrays for a water quality module, taking its grid
 * size from that module's model. The constructor sizes the per-cell arrays to the grid's LC count
 * through ResizeArrays, numbers IRPEM by cell, fills the four state arrays with -999 and then
 * builds the file header table. GetDataFrom copies every public field from another instance by
 * reflection and gives the copy its own arrays and header dictionary, while the private model
 * references and cached times stay as they are.
 */
using EVRALIX.Common.CurvilinearTools;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.InputDataModels;
using EVRALIX.EFDC.BoundaryConditions.Helpers;
using EVRALIX.EFDC.BoundaryConditions.IO.wqpsrp;
using EVRALIX.EFDC.Dll;
using EVRALIX.EFDC.EFDC_Exports.Others;
using EVRALIX.EFDC.EFDC_Exports.ShellFiles;
using EVRALIX.EFDC.EFDC_Exports.Writers;
using EVRALIX.EFDC.EFDC_Exports.Writers.WASP.INP.WaterQuality;
using System;
using System.Collections.Generic;

namespace EVRALIX.EFDC
{
    public class RPEMModule
    {
        #region vars
        public int INITRPEM;
        public int IRPEMWC;
        public int IRPEMSD;

        public float SMNH4;
        public float SMNO3;
        public float SMPO4;

        public int iJRPRS;
        public float rJRPRSC;
        public float rKRPORS;
        public float rKRPRS;

        public float TP1RPE;
        public float TP2RPE;

        public float rKTP1RPE;
        public float rKTP2RPE;
        public int iSTOXRPE;

        public float FCRrps;
        public float FCDLrps;
        public float FCRrpr;
        public float FCDLrpr;
        public float FCRrpe;
        public float FCDLrpe;

        public float FPRrps;
        public float FPDLrps;
        public float FPILrps;
        public float FPRrpr;
        public float FPDLrpr;
        public float FPILrpr;
        public float FPRrpe;
        public float FPDLrpe;
        public float FPILrpe;
        public float FPILrpd;

        public float FNRrps;
        public float FNDLrps;
        public float FNILrps;
        public float FNRrpr;
        public float FNDLrpr;
        public float FNILrpr;
        public float FNRrpe;
        public float FNDLrpe;
        public float FNILrpe;
        public float FNILrpd;

        public int ISRPEMSPAC;
        public int ISRPEMTIME;
        public int ISRPEMTILC;

        public float HRPEMIC = 9.0f;
        public float RPSO = 5.0f;
        public float RPRO = 5.0f;
        public float RPEO = 0.1f;
        public float RPDO = 0.10f;
        public float RPSOC = 2.670f;
        public float RPEOC = 2.670f;
        public float RPSNC = 0.167f;
        public float RPRNC = 0.167f;
        public float RPENC = 0.167f;
        public float RPSPC = 0.002f;
        public float RPRPC = 0.002f;
        public float RPEPC = 0.002f;
        public float PMRPS = 0.030f;
        public float FPRPR = 0.50f;
        public float RMRPS = 0.003f;
        public float rLRPS = 0.003f;
        public float FRPSD = 0.99f;
        public float rKHNPRPS = 0.010f;
        public float rKSH = 0.02f;
        public float rKHI = 10f;
        public float RMRPR = 0.010f;
        public float rLRPR = 0.010f;
        public float rLRPD = 0.010f;
        public float ROSR = 1f;
        public float rISSS = 100f;
        public int IRPEME = 1;
        public float PMRPE = 0.10f;
        public float RMRPE = 0.025f;
        public float rLRPE = 0.010f;
        public float rKHNPRPE = 0.010f;
        public float rKHNRPS = 0.010f;
        public float rKHNRPR = 0.010f;
        public float rKHNRPE = 0.0100f;
        public float rKHPRPS = 0.03f;
        public float rKHPRPR = 0.030f;
        public float rKHPRPE = 0.010f;
        public float TP1RPS = 31.0f;
        public float TP2RPS = 39.0f;
        public float rKTP1RPS = 0.070f;
        public float rKTP2RPS = 0.070f;
        public float HRPS = 0.30f;
        public float HOPT = 0.5f;
        public float rKeRPE = 0.020f;
        public float CChlRPE = 0.050f;
        public float rISSOM = 120f;
        public float rISSOEM = 100f;
        public float STOXS = 100.0f;
        public float STOXE = 100.0f;
        public float TR1RPS = 26.0f;
        public float TR2RPS = 30.0f;
        public float rKTR1RPS = 0.0010f;
        public float rKTR2RPS = 0.0010f;
        public float TR1RPR = 20.0f;
        public float TR2RPR = 30.0f;
        public float rKTR1RPR = 0.0010f;
        public float rKTR2RPR = 0.0010f;
        public float TR1RPE = 20.0f;
        public float TR2RPE = 30.0f;
        public float rKTR1RPE = 0.0010f;
        public float rKTR2RPE = 0.0010f;
        /// <summary>
        /// The fraction defaults below come in groups whose values add up to 1, e.g. FCLrps 0.25 +
        /// FCDrps 0.75, FCRLrpd 0.7 + FCLLrpd 0.2 + FCDLrpd 0.1, and FNLrps 0.28 + FNDrps 0.70 +
        /// FNIrps 0.02.
        /// </summary>
        public float FCLrps = 0.25f;
        public float FCDrps = 0.75f;
        public float FCRLrps = 0.75f;
        public float FCLLrps = 0.25f;
        public float FCLrpr = 0.25f;
        public float FCDrpr = 0.75f;
        public float FCRLrpr = 0.75f;
        public float FCLLrpr = 0.25f;
        public float FCLrpe = 0.25f;
        public float FCDrpe = 0.75f;
        public float FCRLrpe = 0.75f;
        public float FCLLrpe = 0.25f;
        public float FCRLrpd = 0.7f;
        public float FCLLrpd = 0.2f;
        public float FCDLrpd = 0.1f;
        public float FPLrps = 0.20f;
        public float FPDrps = 0.70f;
        public float FPIrps = 0.10f;
        public float FPRLrps = 0.75f;
        public float FPLLrps = 0.25f;
        public float FPLrpr = 0.20f;
        public float FPDrpr = 0.70f;
        public float FPIrpr = 0.10f;
        public float FPRLrpr = 0.75f;
        public float FPLLrpr = 0.25f;
        public float FPLrpe = 0.20f;
        public float FPDrpe = 0.70f;
        public float FPIrpe = 0.10f;
        public float FPRLrpe = 0.75f;
        public float FPLLrpe = 0.25f;
        public float FPRLrpd = 0.70f;
        public float FPLLrpd = 0.20f;
        public float FPDLrpd = 0.10f;
        public float FNLrps = 0.28f;
        public float FNDrps = 0.70f;
        public float FNIrps = 0.02f;
        public float FNRLrps = 0.75f;
        public float FNLLrps = 0.25f;
        public float FNLrpr = 0.20f;
        public float FNDrpr = 0.70f;
        public float FNIrpr = 0.10f;
        public float FNRLrpr = 0.75f;
        public float FNLLrpr = 0.25f;
        public float FNLrpe = 0.20f;
        public float FNDrpe = 0.70f;
        public float FNIrpe = 0.10f;
        public float FNRLrpe = 0.75f;
        public float FNLLrpe = 0.25f;
        public float FNRLrpd = 0.7f;
        public float FNLLrpd = 0.2f;
        public float FNDLrpd = 0.1f;
        /// <summary>
        /// These three defaults also total 1 (0.20 + 0.4 + 0.4).
        /// </summary>
        public float FRPRRPG1 = 0.20f;
        public float FRPRRPG2 = 0.4f;
        public float FRPRRPG3 = 0.4f;
        public int ISRPEMSPFR = 1;
        public int ISRPEMTIFR = 1;
        public int NRPEMEE = 1;

        /// <summary>
        /// Maps an input file name to a message; InitializeHeaderArray refills it, and GetDataFrom
        /// gives each instance its own copy.
        /// </summary>
        public Dictionary<string, string> header = new Dictionary<string, string>();

        public string PolyFile = "";
        /// <summary>
        /// IRPEMTS and JRPEMTS are not sized by ResizeArrays and stay null until assigned; IRPEM
        /// and the four RP_ arrays hold one entry for each cell index from 0 to LC-1.
        /// </summary>
        public int[] IRPEMTS;
        public int[] JRPEMTS;
        public int[] IRPEM;
        public float[] RP_Shoot;
        public float[] RP_Root;
        public float[] RP_Epiphyte;
        public float[] RP_Detritus;

        #endregion
        #region Model Vars
        /// <summary>
        /// GetDataFrom does not reach these private fields, since GetFields without binding flags
        /// returns public fields only, so a copy keeps its own model, module and cached times.
        /// </summary>
        Model m_model = null;
        WaterQualityModule m_WQ;
        double[] m_rpemTimes = null;
        /// <summary>
        /// Equals the LC used by the last ResizeArrays call.
        /// </summary>
        public int nRPEMCells;

        #endregion Model Vars

        public RPEMModule(WaterQualityModule wq)
        {
            m_model = wq?.Model;
            m_WQ  = wq;
            ResizeArrays();

            // Every per-cell slot gets its own index in IRPEM and -999 in the four state arrays,
            // e.g. with LC 3 IRPEM becomes 0, 1, 2.
            for (int i = 0; i < m_model.Grid.LC; i++)
            {
                IRPEM[ i] = i;
                RP_Shoot[ i] = -999;
                RP_Root[i] = -999;
                RP_Epiphyte[ i] = -999;
                RP_Detritus[ i] = -999;
            }

            InitializeHeaderArray();
        }

        
        #region Methods

        /// <summary>
        /// Resizes the five per-cell arrays to the grid's current LC and records that count in
        /// nRPEMCells, so it is the step that keeps the arrays in line with the grid after the grid
        /// changes.
        /// </summary>
        public void ResizeArrays()
        {
            ArrayResize.Resize1D(ref IRPEM, m_model.Grid.LC);
            ArrayResize.Resize1D(ref RP_Shoot, m_model.Grid.LC);
            ArrayResize.Resize1D(ref RP_Root, m_model.Grid.LC);
            ArrayResize.Resize1D(ref RP_Epiphyte, m_model.Grid.LC);
            ArrayResize.Resize1D(ref RP_Detritus, m_model.Grid.LC);
            nRPEMCells = m_model.Grid.LC;
        }
        public void GetDataFrom(RPEMModule rpem)
        {
            var fields = typeof(RPEMModule).GetFields();
            foreach (var field in fields)
            {
                var newVal = field.GetValue(rpem);
                // Arrays get a shallow Clone so element changes in one instance do not show in the
                // other, a string dictionary is copied into a new Dictionary, and other values,
                // null arrays included, are assigned as they are.
                field.SetValue(this, newVal is Array array ? array.Clone() : newVal is Dictionary<string, string> dictionary ? new Dictionary<string, string>(dictionary) : newVal);
            }
        }

        public void InitializeHeaderArray()
        {
            var msg = "";

            // Clearing first keeps Add from throwing on an existing key when the table is rebuilt.
            header.Clear(); 
            header.Add("wqbenflx.inp", msg);
        }



        #endregion

    }
}
