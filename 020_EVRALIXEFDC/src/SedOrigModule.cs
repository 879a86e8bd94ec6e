/*
 * Holds the run-wide switches and coefficients of the original sediment transport scheme, one
 * per-cell float array (ConsolMap), and the per-class sediment properties. The SedOrigModule
 * constructor stores the model. When the model has a sediment module, it also keeps that module
 * and its class list. ConsolMap is indexed by cell, so grid changes go through UpdateCellIndices
 * or ResizeArrays to keep it matching the cells. SedimentClass adds settling, erosion, deposition
 * and bedload parameters to a water column class and names itself from its id.
 */
#region using
using EVRALIX.Common.SystemHelpers;
#endregion

using System.Collections.Generic;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// EFDC original sediment transport variables
    /// </summary>
    public class SedOrigModule
    {
        #region fields
        /// <summary>
        /// The model passed to the constructor; every grid access in this class goes through it.
        /// </summary>
        protected Model m_model;
        protected SedimentModule m_sed;
        protected SedimentBed m_bed;
        protected SedZLJModule m_bedzlj;
        protected SedOrigModule m_bedorg;
        protected SedimentBedIO m_bedio;
        protected SedimentsWC m_sedwc;
        protected List<SedimentClass> m_class;
        public int ISEDINT;

        public int ISEDBINT = 1;
        public int ISMUD;
        /// <summary>
        /// Written as a float literal and widened to double; 4.0 is exact in both types, so the
        /// stored value is 4.
        /// </summary>
        public double COEFTSBL = 4.0f;
        public double VISMUDST = 0.000001;

        public int ISEDVW;
        public int ISNDVW;
        public int ISDTXBUG;
        public int ISEDWC;
        public int ISBEDSTR;
        public int ISBSDIAM;
        public int ISBSDFUF;
        public int ISBKERO;
        public double RSKSDD50;
        public int IGRAINSND;
        public int ISEDAL;
        public double HBEDAL = 0.02;
        public int ISNDAL;
        public int IALTYP;
        public int IALSTUP;
        public int ISEDEFF;
        public double COEHEFF;
        public double COEHEFF2;
        public int IBMECHK;
        /// <summary>
        /// Defaults to 1, and that is the value the constructor body sees, since field initializers
        /// run before it.
        /// </summary>
        public int IBMECH = 1;
        public double BMECH1;
        public double BMECH2;
        public double BMECH3;
        public double BMECH4;
        public double BMECH5;
        public double BMECH6;
        public double HBEDMAX = 0.5;
        public double SEDMDMX = 50000;
        /// <summary>
        /// A float literal widened to double; 10000 is exact in float, so nothing is lost.
        /// </summary>
        public double SEDMDMN = 10000f;
        public double SEDVDRD = 0.66667;
        public double SEDVDRM = 0.3;
        public double SEDVRDT = -1;
        /// <summary>
        /// Holds one value per grid cell. The constructor does not allocate it; ResizeArrays sets
        /// its length to the cell count.
        /// </summary>
        public float[] ConsolMap;

        #endregion

        public SedOrigModule(Model model)
        {
            m_model = model;
            // Without a sediment module the constructor stops here, leaving m_sed and m_class
            // null.
            if (m_model.SedimentModule == null)
                return;

            m_sed = m_model.SedimentModule;
            m_class = m_model.SedimentModule.Classes;

            if (IBMECH == 9)
            {
                for (int i = 0; i < m_model.Grid.LC; i++)
                    ConsolMap[i] = 1;
            }

        }

        public virtual void UpdateCellIndices()
        {
            // Passed by ref so the grid helper may put a different array in place of the current
            // one as cell indices change.
            m_model.Grid.UpdateCellArray(ref ConsolMap, 1);
        }

        public void ResizeArrays(int newLC, int newKB, int NSXD)
        {
            // ConsolMap has one entry per cell, so its length follows newLC: growing from 100 to
            // 120 cells gives 120 entries.
            ArrayResize.Resize1D(ref ConsolMap, newLC);
        }
    }

    /// <summary>
    /// Sediment characteristics of a sediment component
    /// </summary>
    public class SedimentClass : WaterColumnClass
    {
        #region fields
        public double SEDO;
        public double SEDBO;
        public double SEDDIA;
        public double SDEN;
        public double TAUR;
        public double TAUN;
        public double SEXP;
        public double TAUD;
        public double SEDSN;

        public int ISEDSCOR;
        public int ISPROBDEP;
        public int IWRSP;
        public int IWRSPB;
        public double WRSPO;
        public double TEXP;
        public double VDRRSPO;
        public double COSEDHID;
        public int ISNDEQ;
        public int ISBDLD = 0;
        public double TCSHIELDS;
        public int ISLTAUC;
        public int IBLTAUC;
        public int IROUSE;
        public int ISNDM1;
        public int ISNDM2;
        public double RSNDM;
        public int IBEDLD = 0;
        public double SBDLDA;
        public double SBDLDB;
        public double SBDLDG1;
        public double SBDLDG2;
        public double SBDLDG3;
        public double SBDLDG4;
        public double SBDLDP;
        public int ISBLFUC;
        #endregion

        public SedimentClass(int id) : base(id)
        {
            // Default name built from the id, so id 3 gives "Class 3".
            Name = string.Format("Class {0}", id);
        }

        public double SSG = 2.65;   //2.65 specific gravity FIND = (RHOS/RHO)

        public double WSEDO = -1.0f;  //Sediment setting velocity (m/s)
        public float D50;            //Sediment D50 diameter (m)
        public float DWS;            //Calc w setting from D50 upon output
        public double BLBSNT = 0.4;   //Internal BL bedload coefficient
        public float TCRE;        //Tau critical for erosion/deposition
        public float TCRSUS;      //Tau critical to hold in suspension if < TCRE
        public bool IsNonCohesive = true;
    }
}
