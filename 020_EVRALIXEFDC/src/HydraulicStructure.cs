using System;
using System.Windows.Forms;
using EVRALIX.Common;
using static EVRALIX.EFDC.Constants;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Class holds information about hydraulic structures defined in the qctl_str.inp or ctlrules.inp file
    /// </summary> 
    public class HydraulicStructure
    {
        /// <param name="id"></param>
        public HydraulicStructure(Int32 id)
        {
            ID = id;
        }

        /// <summary>
        /// 1-based Index
        /// </summary>
        public int ID;

        public string Name = string.Empty;

        public int TYPE;

        /// <summary>
        /// Defaults to 1 for a new structure.
        /// </summary>
        public int REVERSE = 1;

        /// <summary>
        /// Defaults to 5 for a new structure.
        /// </summary>
        public int XSTYPE = 5;

        public float WIDTH;

        public float HEIGHT;

        public double LENGTH;

        /// <summary>
        /// Defaults to 0.017 for a new structure.
        /// </summary>
        public double MANN = 0.017;

        /// <summary>
        /// Defaults to 45 for a new structure.
        /// </summary>
        public double ANGLE = 45;

        /// <summary>
        /// Coeff1 to Coeff4 start at 1.45, 0.61, 0.6 and 0.5.
        /// </summary>
        public double Coeff1 = 1.45;

        public double Coeff2 = 0.61;

        public double Coeff3 = 0.6;

        public double Coeff4 = 0.5;

        public double USELEV;

        public double DSELEV;

        public override string ToString()
        {
            return Name;
        }
    }
}
