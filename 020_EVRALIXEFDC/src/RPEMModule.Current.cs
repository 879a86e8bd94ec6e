using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Settings and per-cell initial states for the rooted-plant and epiphyte submodel. The fields
    /// hold values for the benthic flux and spatial fraction input files.
    /// </summary>
    public class RPEMModule
    {
        //Record 3 (used for both files wqbenflx.inp and spatfrac.inp)
        /// <summary>
        /// RPEM calculation flag
        /// </summary>
        public int INITRPEM = 0;
        /// <summary>
        /// RPEMWC file output flag
        /// </summary>
        public int IRPEMWC = 0;
        /// <summary>
        /// RPEMSD file output flag
        /// </summary>
        public int IRPEMSD = 0;
        
        //Record 4 (used for wqbenflx.inp file)
        /// <summary>
        /// ROOTING MACROPHYTE EPIPHYTE CALCULATION FLAG
        /// </summary>
        public int IRPEME = 1;
        /// <summary>
        /// HIGHEST LAYER OF C-SHAPED CONCENTRATION TIME SERIES
        /// </summary>
        public float HRPEMIC = 9;
        /// <summary>
        /// RPSO, FRACTION OF OXYGEN PRODUCTION USED TO SUPPORT ROOT GROWTH
        /// </summary>
        public float RPSO = 5f;
        /// <summary>
        /// RPRO, FRACTION OF OXYGEN PRODUCTION USED TO SUPPORT ROOT RESERVE
        /// </summary>
        public float RPRO = 5f;
        /// <summary>
        /// RPEO, FRACTION OF OXYGEN PRODUCTION USED TO SUPPORT ROOT EXUDATION
        /// </summary>
        public float RPEO = 0.1f;
        /// <summary>
        /// RPDO, FRACTION OF OXYGEN CONSUMPTION USED TO SUPPORT ROOT DECAY
        /// </summary>
        public float RPDO = 0.1f;
        /// <summary>
        /// RPSOC, RATIO OF CARBON TO OXYGEN PRODUCTION USED TO SUPPORT ROOT
        /// </summary>
        public float RPSOC = 2.67f;
        /// <summary>
        /// RPEOC, RATIO OF CARBON TO OXYGEN PRODUCTION RELEASED TO ROOT EXUDTION
        /// </summary>
        public float RPEOC = 2.67f;
        /// <summary>
        /// SMNH4, MATERNAL SOURCE OF NH4 TO SUPPORT EPIPHYTE NH4 PREFERENCE
        /// </summary>
        public float SMNH4 = 0f;
        /// <summary>
        /// SMNO3, MATERNAL SOURCE OF NO3 TO SUPPORT EPIPHYTE NO3 PREFERENCE
        /// </summary>
        public float SMNO3 = 0f;
        /// <summary>
        /// SMPO4, MATERNAL SOURCE OF PO4 TO SUPPORT EPIPHYTE PO4 PREFERENCE
        /// </summary>
        public float SMPO4 = 0f;
        /// <summary>
        /// RPSNC, NITROGEN TO CARBON RATIO OF SHOOT
        /// </summary>
        public float RPSNC = 0.167f;
        /// <summary>
        /// RPRNC, NITROGEN TO CARBON RATIO OF ROOTS
        /// </summary>
        public float RPRNC = 0.167f;
        /// <summary>
        /// RPENC, NITROGEN TO CARBON RATIO OF EPIPHYTES
        /// </summary>
        public float RPENC = 0.167f;
        /// <summary>
        /// RPSPC, PHOSPHORUS TO CARBON RATIO OF SHOOT
        /// </summary>
        public float RPSPC = 0.002f;
        /// <summary>
        /// RPRPC, PHOSPHORUS TO CARBON RATIO OF ROOTS
        /// </summary>
        public float RPRPC = 0.002f;
        /// <summary>
        /// RPEPC, PHOSPHORUS TO CARBON RATIO OF EPIPHYTES
        /// </summary>
        public float RPEPC = 0.002f;
        /// <summary>
        /// PMRPS, MAXIMUM RATE OF SHOOT PHOTOSYNTHESIS, PER DAY
        /// </summary>
        public float PMRPS = 0.03f;
        /// <summary>
        /// FMRPR, FRACTION OF MAXIMUM SHOOT PHOTOSYNTHESIS USED IN ROOTS
        /// </summary>
        public float FPRPR = 0.5f;
        /// <summary>
        /// RMRPS, SHOOT BASAL METABOLISM RATE @20℃, PER DAY
        /// </summary>
        public float RMRPS = 0.003f;
        /// <summary>
        /// rLRPS, SHOOT DECAY RATE @20℃, PER DAY
        /// </summary>
        public float rLRPS = 0.003f;
        /// <summary>
        /// FRPSD, FRACTION OF SHOOT MATERIAL LOST TO VERTICAL PARTICULATE MOTION THAT SETTLES TO BEDDED DETRITUS
        /// </summary>
        public float FRPSD = 0.99f;
        /// <summary>
        /// rKHNPRPS, HALF SATURATION CONSTANT OF MAXIMUM SHOOT PHOTOSYNTHESIS RATE FOR NET DIN AS A RATIO TO CARBON
        /// </summary>
        public float rKHNPRPS = 0.01f;
        /// <summary>
        /// rKSH, RATIO OF ROOT TO SHOOT NITROGEN THAT DETERMINES MATERNAL RESERVE REQUIREMENT FOR SPROUTING
        /// </summary>
        public float rKSH = 0.02f;
        /// <summary>
        /// rKHI, LIGHT THRESHOLD FOR MACROPHYTE PHOTOSYNTHESIS AS P/MAX
        /// </summary>
        public float rKHI = 10f;
        /// <summary>
        /// rRMRPR, TOTAL ROOT METABOLISM @20℃, PER DAY
        /// </summary>
        public float RMRPR = 0.01f;
        /// <summary>
        /// rLRPR, ROOT DECAY RATE @20℃, PER DAY
        /// </summary>
        public float rLRPR = 0.01f;
        /// <summary>
        /// rLRPD, PARTICULATE DECAY RATE @20℃, PER DAY
        /// </summary>
        public float rLRPD = 0.01f;
        /// <summary>
        /// No description is given for this field; it defaults to 1.
        /// </summary>
        public float ROSR = 1f;
        public float rISSS = 100f;
        /// <summary>
        /// rISSOM, SUSPENDED SEDIMENT REFERENCE CONCENTRATION TO CALCULATE LIGHT CHANGE, g/m3
        /// </summary>
        public float rISSOM = 120f;
        /// <summary>
        /// JRPRSN, ROOT SPROUTING DATE N
        /// </summary>
        public int iJRPRS = 0;
        /// <summary>
        /// These fields have no default value and are 0 unless set elsewhere.
        /// </summary>
        public float rJRPRSC;
        public float rKRPORS;
        public float rKRPRS;
        /// <summary>
        /// rKHNRPS, HALF SATURATION CONSTANT FOR NITROGEN LIMITED SHOOT GROWTH AS A RATIO TO CARBON
        /// </summary>
        public float rKHNRPS = 0.01f;
        /// <summary>
        /// rKHNRPR, HALF SATURATION CONSTANT FOR NITROGEN LIMITED ROOT GROWTH AS A RATIO TO CARBON
        /// </summary>
        public float rKHNRPR = 0.01f;
        /// <summary>
        /// rKHPRPS, HALF SATURATION CONSTANT FOR PHOSPHORUS LIMITED SHOOT GROWTH AS A RATIO TO CARBON
        /// </summary>
        public float rKHPRPS = 0.03f;
        /// <summary>
        /// rKHPRPR, HALF SATURATION CONSTANT FOR PHOSPHORUS LIMITED ROOT GROWTH AS A RATIO TO CARBON
        /// </summary>
        public float rKHPRPR = 0.03f;
        /// <summary>
        /// rKHNRPE, HALF SATURATION CONSTANT FOR NITROGEN LIMITED EPIPHYTES GROWTH AS A RATIO TO CARBON
        /// </summary>
        public float rKHNRPE = 0.01f;
        /// <summary>
        /// rKHPRPE, HALF SATURATION CONSTANT FOR PHOSPHORUS LIMITED EPIPHYTES GROWTH AS A RATIO TO CARBON
        /// </summary>
        public float rKHPRPE = 0.01f;
        /// <summary>
        /// PMRPE, MAXIMUM RATE OF EPIPHYTE PHOTOSYNTHESIS, PER DAY
        /// </summary>
        public float PMRPE = 0.1f;
        /// <summary>
        /// RMRPE, EPIPHYTE BASAL METABOLISM RATE @20℃, PER DAY
        /// </summary>
        public float RMRPE = 0.025f;
        /// <summary>
        /// rLRPE, EPIPHYTE DECAY RATE @20℃, PER DAY
        /// </summary>
        public float rLRPE = 0.01f;
        /// <summary>
        /// rKHNPRPE, HALF SATURATION CONSTANT OF MAXIMUM EPIPHYTE PHOTOSYNTHESIS RATE FOR NET DIN AS A RATIO TO CARBON
        /// </summary>
        public float rKHNPRPE = 0.01f;
        /// <summary>
        /// TR2RPE, UPPER BIOLOGICAL RATE SCALING TEMPERATURE LIMIT FOR EPIPHYTE METABOLISM RESPIRATION, ℃
        /// </summary>
        public float TR2RPE = 30f;
        /// <summary>
        /// TR1RPE, LOWER BIOLOGICAL RATE SCALING TEMPERATURE LIMIT FOR EPIPHYTE METABOLISM RESPIRATION, ℃
        /// </summary>
        public float TR1RPE = 20f;
        /// <summary>
        /// rKTR2RPE, EPIPHYTE METABOLISM RESPIRATION RATE CONSTANT FOR CALCULATING EPIPHYTE METABOLISM RESPIRATION SCALING FUNCTION, DIMENSIONLESS
        /// </summary>
        public float rKTR2RPE = 0.001f;
        /// <summary>
        /// rKTR1RPE, EPIPHYTE METABOLISM RESPIRATION SCALING RATE CONSTANT, DIMENSIONLESS. SEE REF 2.
        /// </summary>
        public float rKTR1RPE = 0.001f;
        /// <summary>
        /// TP2RPE, UPPER BIOLOGICAL RATE SCALING TEMPERATURE LIMIT FOR EPIPHYTE METABOLISM PHOTOSYNTHESIS, ℃
        /// </summary>
        public float TP2RPE = 0f;
        /// <summary>
        /// TP1RPE, LOWER BIOLOGICAL RATE SCALING TEMPERATURE LIMIT FOR EPIPHYTE METABOLISM PHOTOSYNTHESIS, ℃
        /// </summary>
        public float TP1RPE = 0f;
        /// <summary>
        /// rKTP2RPE, EPIPHYTE METABOLISM PHOTOSYNTHESIS RATE CONSTANT FOR CALCULATING EPIPHYTE METABOLISM PHOTOSYNTHESIS SCALING FUNCTION, DIMENSIONLESS
        /// </summary>
        public float rKTP2RPE = 0f;
        /// <summary>
        /// rKTP1RPE, EPIPHYTE METABOLISM PHOTOSYNTHESIS SCALING RATE CONSTANT, DIMENSIONLESS. SEE REF 2.
        /// </summary>
        public float rKTP1RPE = 0f;
        /// <summary>
        /// HRPS, SHOOT HEIGHT, M
        /// </summary>
        public float HRPS = 0.3f;
        /// <summary>
        /// HOPT, OPTIMUM DEPTH FOR EPIPHYTE GROWTH, M
        /// </summary>
        public float HOPT = 0.5f;
        /// <summary>
        /// rKeRPE, EPIPHYTE SELF LIMITING EXTINCTION COEFFICIENT, M-1 * M2/M2. SEE REF 3
        /// </summary>
        public float rKeRPE = 0.02f;
        /// <summary>
        /// CChlRPE, CARBON TO CHLOROPHYLL-A RATIO FOR EPIPHYTE, reference 3
        /// </summary>
        public float CChlRPE = 0.05f;

        //(used for spatfrac.inp file)
        /// <summary>
        /// ISSOEM, INITIAL CONTENT OF POTENTIAL RPEM SETTLING MATERIALS, G/M3
        /// </summary>
        public float rISSOEM = 100f;
        /// <summary>
        /// STOXS, INITIAL OXIDANT DEMAND OF SHOOTS, g 𝑂_2/ m^2
        /// </summary>
        public float STOXS = 100f;
        /// <summary>
        /// STOXE, INITIAL OXIDANT DEMAND OF EPIPHYTES, g 𝑂_2/ m^2
        /// </summary>
        public float STOXE = 100f;
        public int iSTOXRPE;

        //Record 5
        /// <summary>
        /// TR1RPS, LOWER BIOLOGICAL RATE SCALING TEMPERATURE LIMIT FOR SHOOT METABOLISM RESPIRATION, ℃
        /// </summary>
        public float TR1RPS = 26f;
        /// <summary>
        /// TR2RPS, UPPER BIOLOGICAL RATE SCALING TEMPERATURE LIMIT FOR SHOOT METABOLISM RESPIRATION, ℃
        /// </summary>
        public float TR2RPS = 30f;
        /// <summary>
        /// rKTR1RPS, SHOOT METABOLISM RESPIRATION RATE CONSTANT FOR CALCULATING SHOOT METABOLISM RESPIRATION SCALING FUNCTION, DIMENSIONLESS
        /// </summary>
        public float rKTR1RPS = 0.001f;
        /// <summary>
        /// rKTR2RPS, SHOOT METABOLISM RESPIRATION SCALING RATE CONSTANT, DIMENSIONLESS
        /// </summary>
        public float rKTR2RPS = 0.001f;
        /// <summary>
        /// TR1RPR, LOWER BIOLOGICAL RATE SCALING TEMPERATURE LIMIT FOR ROOTS METABOLISM RESPIRATION, ℃
        /// </summary>
        public float TR1RPR = 20f;
        /// <summary>
        /// TR2RPR, UPPER BIOLOGICAL RATE SCALING TEMPERATURE LIMIT FOR ROOTS METABOLISM RESPIRATION, ℃
        /// </summary>
        public float TR2RPR = 30f;
        /// <summary>
        /// rKTR1RPS, ROOTS METABOLISM RESPIRATION RATE CONSTANT FOR CALCULATING ROOTS METABOLISM RESPIRATION SCALING FUNCTION, DIMENSIONLESS
        /// </summary>
        public float rKTR1RPR = 0.001f;
        /// <summary>
        /// rKTR2RPS, ROOTS METABOLISM RESPIRATION SCALING RATE CONSTANT, DIMENSIONLESS. 
        /// </summary>
        public float rKTR2RPR = 0.001f;
        /// <summary>
        /// TP1RPS, LOWER BIOLOGICAL RATE SCALING TEMPERATURE LIMIT FOR SHOOT METABOLISM PHOTOSYNTHESIS, ℃
        /// </summary>
        public float TP1RPS = 31f;
        /// <summary>
        /// TP2RPS, UPPER BIOLOGICAL RATE SCALING TEMPERATURE LIMIT FOR SHOOT METABOLISM PHOTOSYNTHESIS, ℃
        /// </summary>
        public float TP2RPS = 39f;
        /// <summary>
        /// rKTP1RPS, SHOOT METABOLISM PHOTOSYNTHESIS RATE CONSTANT FOR CALCULATING SHOOT METABOLISM PHOTOSYNTHESIS SCALING FUNCTION, DIMENSIONLESS
        /// </summary>
        public float rKTP1RPS = 0.07f;
        /// <summary>
        /// rKTP2RPS, SHOOT METABOLISM PHOTOSYNTHESIS SCALING RATE CONSTANT, DIMENSIONLESS. 
        /// </summary>
        public float rKTP2RPS = 0.07f;

        //Record 7
        /// <summary>
        /// FCLS, PROTEIN FRACTION OF SHOOT, 0.25
        /// </summary>
        public float FCLrps = 0.25f;
        /// <summary>
        /// FCDS, CARBOHYDRATE FRACTION OF SHOOT, 0.75
        /// </summary>
        public float FCDrps = 0.75f;
        /// <summary>
        /// FCRLS, RAPIDLY DECAYING CARBOHYDRATE FRACTION OF SHOOT
        /// </summary>
        public float FCLLrps = 0.25f;
        /// <summary>
        /// FCRS, REFRACTORY CARBOHYDRATE FRACTION OF SHOOT
        /// </summary>
        public float FCRLrps = 0.75f;
        /// <summary>
        /// These derived fractions default to 0. None of them is copied by GetDataFrom.
        /// </summary>
        public float FCRrps;
        public float FCDLrps;
        /// <summary>
        /// FCLR, PROTEIN FRACTION OF ROOTS
        /// </summary>
        public float FCLrpr = 0.25f;
        /// <summary>
        /// FCDR, CARBOHYDRATE FRACTION OF ROOTS
        /// </summary>
        public float FCDrpr = 0.75f;
        /// <summary>
        /// FCRLR, RAPIDLY DECAYING CARBOHYDRATE FRACTION OF ROOTS
        /// </summary>
        public float FCLLrpr = 0.25f;
        /// <summary>
        /// FCRR, REFRACTORY CARBOHYDRATE FRACTION OF ROOTS
        /// </summary>
        public float FCRLrpr = 0.75f;
        public float FCRrpr;
        public float FCDLrpr;
        /// <summary>
        /// FCLE, PROTEIN FRACTION OF EPIPHYTES
        /// </summary>
        public float FCLrpe = 0.25f;
        /// <summary>
        /// FCDE, CARBOHYDRATE FRACTION OF EPIPHYTES
        /// </summary>
        public float FCDrpe = 0.75f;
        /// <summary>
        /// FCRLE, RAPIDLY DECAYING CARBOHYDRATE FRACTION OF EPIPHYTES
        /// </summary>
        public float FCLLrpe = 0.25f;
        /// <summary>
        /// FCRE, REFRACTORY CARBOHYDRATE FRACTION OF EPIPHYTES
        /// </summary>
        public float FCRLrpe = 0.75f;
        public float FCRrpe;
        public float FCDLrpe;
        /// <summary>
        /// FCRLD, RAPIDLY DECAYING CARBOHYDRATE FRACTION OF DETRITUS
        /// </summary>
        public float FCLLrpd = 0.2f;
        /// <summary>
        /// FCRD, REFRACTORY CARBOHYDRATE FRACTION OF DETRITUS
        /// </summary>
        public float FCRLrpd = 0.7f;
        /// <summary>
        /// FCDLD, DIS-SYNTHESIZED CARBOHYDRATE FRACTION OF DETRITUS
        /// </summary>
        public float FCDLrpd = 0.1f;
        /// <summary>
        /// FPLS, LABILE PHOSPHORUS CONTENT OF SHOOT, 0.2f
        /// </summary>
        public float FPLrps = 0.2f;
        /// <summary>
        /// FPDS, DECAYABLE FRACTION OF SHOOT, 0.7f
        /// </summary>
        public float FPDrps = 0.7f;
        /// <summary>
        /// FPIS, INERT FRACTION OF SHOOT, 0.1f
        /// </summary>
        public float FPIrps = 0.1f;
        /// <summary>
        /// FPRLS, BIOAVAILABLE PHOSPHORUS CONTENT OF SHOOT
        /// </summary>
        public float FPLLrps = 0.25f;
        /// <summary>
        /// FPRS, REFRACTORY PHOSPHORUS CONTENT OF SHOOT
        /// </summary>
        public float FPRLrps = 0.75f;
        public float FPRrps;
        public float FPDLrps;
        public float FPILrps;
        /// <summary>
        /// FPLR, LABILE PHOSPHORUS CONTENT OF ROOTS
        /// </summary>
        public float FPLrpr = 0.2f;
        /// <summary>
        /// FPDR, DECAYABLE FRACTION OF ROOTS
        /// </summary>
        public float FPDrpr = 0.7f;
        /// <summary>
        /// FPIR, INERT FRACTION OF ROOTS
        /// </summary>
        public float FPIrpr = 0.1f;
        /// <summary>
        /// FPRLR, BIOAVAILABLE PHOSPHORUS CONTENT OF ROOTS
        /// </summary>
        public float FPLLrpr = 0.25f;
        /// <summary>
        /// FPRR, REFRACTORY PHOSPHORUS CONTENT OF ROOTS
        /// </summary>
        public float FPRLrpr = 0.75f;
        public float FPRrpr;
        public float FPDLrpr;
        public float FPILrpr;
        /// <summary>
        /// FPLE, LABILE PHOSPHORUS CONTENT OF EPIPHYTES
        /// </summary>
        public float FPLrpe = 0.2f;
        /// <summary>
        /// FPDE, DECAYABLE FRACTION OF EPIPHYTES
        /// </summary>
        public float FPDrpe = 0.7f;
        /// <summary>
        /// FPIE, INERT FRACTION OF EPIPHYTES
        /// </summary>
        public float FPIrpe = 0.1f;
        /// <summary>
        /// FPRLE, BIOAVAILABLE PHOSPHORUS CONTENT OF EPIPHYTES
        /// </summary>
        public float FPLLrpe = 0.25f;
        /// <summary>
        /// FPRE, REFRACTORY PHOSPHORUS CONTENT OF EPIPHYTES
        /// </summary>
        public float FPRLrpe = 0.75f;
        public float FPRrpe;
        public float FPDLrpe;
        public float FPILrpe;
        /// <summary>
        /// FPRLD, BIOAVAILABLE PHOSPHORUS CONTENT OF DETRITUS
        /// </summary>
        public float FPLLrpd = 0.2f;
        /// <summary>
        /// FPRD, REFRACTORY PHOSPHORUS CONTENT OF DETRITUS
        /// </summary>
        public float FPRLrpd = 0.7f;
        /// <summary>
        /// FPID, INERT PHOSPHORUS CONTENT OF DETRITUS
        /// </summary>
        public float FPDLrpd = 0.1f;
        /// <summary>
        /// FNLS, LABILE NITROGEN CONTENT OF SHOOT, 0.28f
        /// </summary>
        public float FNLrps = 0.28f;
        /// <summary>
        /// FNDS, DECAYABLE FRACTION OF SHOOT, 0.7f
        /// </summary>
        public float FNDrps = 0.7f;
        /// <summary>
        /// FNIS, INERT FRACTION OF SHOOT, 0.02f
        /// </summary>
        public float FNIrps = 0.02f;
        /// <summary>
        /// FNRLS, BIOAVAILABLE NITROGEN CONTENT OF SHOOT
        /// </summary>
        public float FNLLrps = 0.25f;
        /// <summary>
        /// FNRS, REFRACTORY NITROGEN CONTENT OF SHOOT
        /// </summary>
        public float FNRLrps = 0.75f;
        public float FNRrps;
        public float FNDLrps;
        public float FNILrps;
        /// <summary>
        /// FNLR, LABILE NITROGEN CONTENT OF ROOTS
        /// </summary>
        public float FNLrpr = 0.2f;
        /// <summary>
        /// FNDR, DECAYABLE FRACTION OF ROOTS
        /// </summary>
        public float FNDrpr = 0.7f;
        /// <summary>
        /// FNIR, INERT FRACTION OF ROOTS
        /// </summary>
        public float FNIrpr = 0.1f;
        /// <summary>
        /// FNRLR, BIOAVAILABLE NITROGEN CONTENT OF ROOTS
        /// </summary>
        public float FNLLrpr = 0.25f;
        /// <summary>
        /// FNRR, REFRACTORY NITROGEN CONTENT OF ROOTS
        /// </summary>
        public float FNRLrpr = 0.75f;
        public float FNRrpr;
        public float FNDLrpr;
        public float FNILrpr;
        /// <summary>
        /// FNLE, LABILE NITROGEN CONTENT OF EPIPHYTES
        /// </summary>
        public float FNLrpe = 0.2f;
        /// <summary>
        /// FNDE, DECAYABLE FRACTION OF EPIPHYTES
        /// </summary>
        public float FNDrpe = 0.7f;
        /// <summary>
        /// FNIE, INERT FRACTION OF EPIPHYTES
        /// </summary>
        public float FNIrpe = 0.1f;
        /// <summary>
        /// FNRLE, BIOAVAILABLE NITROGEN CONTENT OF EPIPHYTES
        /// </summary>
        public float FNLLrpe = 0.25f;
        /// <summary>
        /// FNRE, REFRACTORY NITROGEN CONTENT OF EPIPHYTES
        /// </summary>
        public float FNRLrpe = 0.75f;
        public float FNRrpe;
        public float FNDLrpe;
        public float FNILrpe;
        /// <summary>
        /// FNRLD, BIOAVAILABLE NITROGEN CONTENT OF DETRITUS
        /// </summary>
        public float FNLLrpd = 0.2f;
        /// <summary>
        /// FNRD, REFRACTORY NITROGEN CONTENT OF DETRITUS
        /// </summary>
        public float FNRLrpd = 0.7f;
        /// <summary>
        /// FNID, INERT NITROGEN CONTENT OF DETRITUS
        /// </summary>
        public float FNDLrpd = 0.1f;

        //Record 11
        /// <summary>
        /// FRPRRPG1, FRACTION OF ROOT RESERVES EXPENDED TO SUPPORT ROOT GROWTH
        /// </summary>
        public float FRPRRPG1 = 0.2f;
        /// <summary>
        /// FRPRRPG2, FRACTION OF RESERVES EXPENDED TO SUPPORT SHOOT GROWTH
        /// </summary>
        public float FRPRRPG2 = 0.4f;
        /// <summary>
        /// FRPRRPG3, FRACTION OF RESERVES EXPENDED TO SUPPORT EPIPHYTE GROWTH
        /// </summary>
        public float FRPRRPG3 = 0.4f;
        /// <summary>
        /// FRPILRDP, INERT PHOSPHORUS CONTENT OF DETRITUS DISSOLVED ON PRODUCTION
        /// </summary>
        public float FPILrpd;
        /// <summary>
        /// FNILRDP, INERT NITROGEN CONTENT OF DETRITUS DISSOLVED ON PRODUCTION
        /// </summary>
        public float FNILrpd;

        /// <summary>
        /// spatfrac.inp flag
        /// </summary>
        public int ISRPEMSPAC = 0;
        /// <summary>
        /// frequency
        /// </summary>
        public int ISRPEMSPFR = 1;
        /// <summary>
        /// Constant time interval (1) or varying time interval (2)
        /// </summary>
        public int ISRPEMTIME = 0;
        /// <summary>
        /// Constant time interval
        /// </summary>
        public int ISRPEMTIFR = 1;
        /// <summary>
        /// output cell numbers
        /// </summary>
        public int ISRPEMTILC = 0;
        /// <summary>
        /// ns * time steps
        /// </summary>
        public int NRPEMEE = 1;
        
        //wqbenflx.inp
        public int[] IRPEMTS;
        public int[] JRPEMTS;

        /// <summary>
        /// Per-cell arrays, all of length Grid.LC once ResizeArrays has run.
        /// </summary>
        public int[] IRPEM;
        public float[] RP_Shoot, RP_Root, RP_Epiphyte, RP_Detritus;
        public int nRPEMCells=0;
        /// <summary>
        /// QEM water column constituent HEADER CONTROL
        /// </summary>
        public Dictionary<string, string> header = new Dictionary<string, string>();

        public string PolyFile = "";

        #region private member variables
        private Model m_model;
        private WaterQualityModule m_WQ;
        /// <summary>
        /// array of dates in RPEM time
        /// </summary>
        private double[] m_rpemTimes;
        #endregion

        #region constructor
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="wq"></param>
        public RPEMModule(WaterQualityModule wq)
        {
            // Although wq is accessed with ?., a null wq still fails in ResizeArrays, because
            // m_model would be null.
            m_model =  wq?.Model;
            m_WQ = wq;
            // The arrays must be sized before the loop below fills them.
            ResizeArrays();

            for (int c = 0; c < m_model.Grid.LC; c++)
            {
                // Each cell starts enabled with its own index; a zero entry marks a cell as not
                // calculated, which also means cell 0 always starts as 0.
                IRPEM[c] = c;// Store initial if 0 then cell is not calculated
                // -999 is the "not set" sentinel that GetRPEMIC turns into NaN.
                RP_Shoot[c] = -999f;// Macrophyte state variables: Shoots, Roots, Epiphytes, and Detritus are all initialized by reading array from input file
                RP_Root[c] = -999f;
                RP_Epiphyte[c] = -999f;
                RP_Detritus[c] = -999f;
            }

            InitializeHeaderArray();
        }

        /// <summary>
        /// This reallocates the arrays to the current cell count and resets nRPEMCells to match; it
        /// should be called again after the grid changes.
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

        /// <summary>
        /// Copies most settings, and deep-copies the per-cell arrays so the two modules do not
        /// share storage. The FC/FP/FN fractions, the record 11 values, the spatfrac flags, ROSR,
        /// rISSS, STOXS/STOXE, HRPS and HOPT are not copied.
        /// </summary>
        public void GetDataFrom(RPEMModule rpem)
        {
            IRPEMWC = rpem.IRPEMWC;
            IRPEME = rpem.IRPEME;
            IRPEMSD = rpem.IRPEMSD;
            INITRPEM = rpem.INITRPEM;
            HRPEMIC = rpem.HRPEMIC;

            RPSO = rpem.RPSO;
            RPRO = rpem.RPRO;
            RPEO = rpem.RPEO;
            RPDO = rpem.RPDO;
            SMNH4 = rpem.SMNH4;
            SMNO3 = rpem.SMNO3;
            SMPO4 = rpem.SMPO4;
            PMRPS = rpem.PMRPS;
            FPRPR = rpem.FPRPR;
            RMRPS = rpem.RMRPS;
            rLRPS = rpem.rLRPS;
            FRPSD = rpem.FRPSD;
            rKHNPRPS = rpem.rKHNPRPS;
            rKSH = rpem.rKSH;
            rKHI = rpem.rKHI;
            rISSOM = rpem.rISSOM;
            RMRPR = rpem.RMRPR;
            rLRPR = rpem.rLRPR;
            rLRPD = rpem.rLRPD;

            iJRPRS = rpem.iJRPRS;
            rKHNRPS = rpem.rKHNRPS;
            rKHNRPR = rpem.rKHNRPR;
            rKHPRPS = rpem.rKHPRPS;
            rKHPRPR = rpem.rKHPRPR;
            rKHNRPE = rpem.rKHNRPE;
            rKHPRPE = rpem.rKHPRPE;

            RPSOC = rpem.RPSOC;
            RPSNC = rpem.RPSNC;
            RPSPC = rpem.RPSPC;
            RPRNC = rpem.RPRNC;
            RPRPC = rpem.RPRPC;
            RPEOC = rpem.RPEOC;
            RPENC = rpem.RPENC;
            RPEPC = rpem.RPEPC;
            PMRPE = rpem.PMRPE;
            RMRPE = rpem.RMRPE;
            rLRPE = rpem.rLRPE;
            rKHNPRPE = rpem.rKHNPRPE;
            TR2RPE = rpem.TR2RPE;
            TR1RPE = rpem.TR1RPE;
            rKTR2RPE = rpem.rKTR2RPE;
            rKTR1RPE = rpem.rKTR1RPE;
            TP2RPE = rpem.TP2RPE;
            TP1RPE = rpem.TP1RPE;
            rKTP2RPE = rpem.rKTP2RPE;
            rKTP1RPE = rpem.rKTP1RPE;

            TR2RPS = rpem.TR2RPS;
            TR1RPS = rpem.TR1RPS;
            rKTR2RPS = rpem.rKTR2RPS;
            rKTR1RPS = rpem.rKTR1RPS;
            TR2RPR = rpem.TR2RPR;
            TR1RPR = rpem.TR1RPR;
            rKTR2RPR = rpem.rKTR2RPR;
            rKTR1RPR = rpem.rKTR1RPR;
            TP2RPS = rpem.TP2RPS;
            TP1RPS = rpem.TP1RPS;
            rKTP2RPS = rpem.rKTP2RPS;
            rKTP1RPS = rpem.rKTP1RPS;
            rKeRPE = rpem.rKeRPE;
            CChlRPE = rpem.CChlRPE;

            rISSOEM = rpem.rISSOEM;

            nRPEMCells = rpem.nRPEMCells;
            IRPEM = rpem.IRPEM.DeepClone(null);
            RP_Shoot= rpem.RP_Shoot.DeepClone(null);
            RP_Root= rpem.RP_Root.DeepClone(null);
            RP_Epiphyte= rpem.RP_Epiphyte.DeepClone(null);
            RP_Detritus= rpem.RP_Detritus.DeepClone(null);
            PolyFile = rpem.PolyFile;
        }
        #endregion

        #region public functions
        /// <summary>
        /// initialize header file array
        /// </summary>
        public void InitializeHeaderArray()
        {
            header.Clear();
            header.Add("wqbenflx.inp", "");
        }

        /// <summary>
        /// this is not input or output time series - it hould show the original input file
        /// </summary>
        /// <param name="forced"></param>
        /// <returns></returns>
        public double[] GetRPEMTimes(bool forced = false)
        {
            // The non-short-circuit | evaluates both sides; the result is the same as ||, since
            // both are bool. The cached array is reused unless forced.
            if (m_rpemTimes == null | forced)
            {
                if (m_model.Results.Times == null)
                {
                    return null;
                }
                // This keeps every NRPEMEE-th result time. With 10 result times and NRPEMEE 3,
                // size is 3 and indices 0, 3 and 6 are kept; a remainder is dropped. NRPEMEE of 0
                // would throw on division.
                int size = m_model.Results.Times.Length / NRPEMEE;
                // When size is 0 any earlier cached array is returned unchanged, which may be
                // null.
                if (size > 0)
                {
                    m_rpemTimes = new double[size];
                    int k = 0;
                    for (int i = 0; i < size; i++)
                    {
                        m_rpemTimes[i] = m_model.Results.Times[k];
                        k = k + NRPEMEE;
                    }
                }
            }
            return m_rpemTimes;
        }

        public int RPEMTimeIndex(double time)
        {
            // This searches the cached array as it stands, so GetRPEMTimes must have run first.
            return m_model.Results.FindTime(m_rpemTimes, time, m_model.Manager.TimeArray.Tolerance);
        }

        /// <summary>
        /// get time according index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public double RPEMTime(int index)
        {
            // Returns 0 when nothing is cached; index is not range-checked otherwise.
            if (m_rpemTimes == null || m_rpemTimes.Length == 0)
            {
                return 0;
            }
            return m_rpemTimes[index];
        }

        public float[] GetRPEMIC(Parameters parId, int[] cellIdx = null)
        {
            // cellIdx selects a subset; the output position i maps to grid cell cellIdx[i].
            int size = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float[] values = new float[size];
            float depth;
            bool isValid;
            switch (parId)
            {
                case Parameters.RP_Shoot:
                    for (int i = 0; i < size; i++)
                    {
                        int j = cellIdx == null ? i : cellIdx[i];
                        depth = m_model.Grid.Cells[j].Depth;
                        // A cell counts as valid only if a shoot value was set and its depth does
                        // not exceed HRPEMIC; otherwise the output is NaN.
                        isValid = RP_Shoot[j] != -999f && depth <= HRPEMIC;
                        values[i] = isValid ? RP_Shoot[j] : float.NaN; ;

                    }
                    break;
                case Parameters.RP_Root:
                    for (int i = 0; i < size; i++)
                    {
                        int j = cellIdx == null ? i : cellIdx[i];
                        depth = m_model.Grid.Cells[j].Depth;
                        // Validity for root, epiphyte and detritus is also keyed on RP_Shoot, not
                        // on the array being returned.
                        isValid = RP_Shoot[j] != -999f && depth <= HRPEMIC;
                        values[i] = isValid ? RP_Root[j] : float.NaN; ;
                    }
                    break;
                case Parameters.RP_Epiphyte:
                    for (int i = 0; i < size; i++)
                    {
                        int j = cellIdx == null ? i : cellIdx[i];
                        depth = m_model.Grid.Cells[j].Depth;
                        isValid = RP_Shoot[j] != -999f && depth <= HRPEMIC;
                        values[i] = isValid ? RP_Epiphyte[j] : float.NaN; ;

                    }
                    break;
                case Parameters.RP_Detritus:
                    for (int i = 0; i < size; i++)
                    {
                        int j = cellIdx == null ? i : cellIdx[i];
                        depth = m_model.Grid.Cells[j].Depth;
                        isValid = RP_Shoot[j] != -999f && depth <= HRPEMIC;
                        values[i] = isValid ? RP_Detritus[j] : float.NaN; ;
                    }
                    break;
                // Parameters not handled here return an array filled with zeros.
                default:
                    break;
            }

            return values;
        }
        #endregion

    }
}
