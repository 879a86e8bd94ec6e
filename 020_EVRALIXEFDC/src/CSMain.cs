using System;
using EVRALIX.Common.SystemHelpers;
using static EVRALIX.EFDC.Constants;
using EVRALIX.EFDC;

namespace EVRALIX.EFDC
{/// <summary>
/// water quality model zones
/// </summary>
    public class WQ_Zone
    {
        /// <summary>wq zone number</summary>
        public Int32 IZ = 0;
        /// <summary>m</summary>
        public Double Hsed = 0.0f;
        /// <summary>1/m2*day</summary>
        public Double W2 = 0.0f;
        /// <summary>m2/day</summary>
        public Double Dd = 0.0f;
        /// <summary>m2/day</summary>
        public Double Dp = 0.0f;
        /// <summary>NH4</summary>
        public Double KNH4 = 0.0f;
        /// <summary>m/day (z)</summary>
        public Double KNO31 = 0.0f;
        /// <summary>m2/day (x)</summary>
        public Double KNO32 = 0.0f;
        /// <summary>dissolve p1 phosphorus</summary>
        public Double DP1PO4 = 0.0f;
        /// <summary>mult</summary>
        public Double SODmult = 0.0f;
        /// <summary>factor</summary>
        public Double FNRP1 = 0.0f;
        /// <summary>factor</summary>
        public Double FNRP2 = 0.0f;
        /// <summary>factor</summary>
        public Double FNRP3 = 0.0f;
        /// <summary>factor</summary>
        public Double FPRP1 = 0.0f;
        /// <summary>factor</summary>
        public Double FPRP2 = 0.0f;
        /// <summary>factor</summary>
        public Double FPRP3 = 0.0f;
        /// <summary>factor</summary>
        public Double FCRP1 = 0.0f;
        /// <summary>factor</summary>
        public Double FCRP2 = 0.0f;
        /// <summary>factor</summary>
        public Double FCRP3 = 0.0f;
    }

    /// <summary>WaterQualityClass</summary>
    public class WaterQualityClass : WaterColumnClass
    {
        /// <summary>abbreviation</summary>
        public string Abbr = "";

        /// <summary>WASPinput</summary>
        public Int32 ISTRWQ = 0;

        /// <summary>BENTHOS</summary>
        public Int32 WQBENN = 0;

        /// <summary>WaterQualityClass</summary>
        /// <param name="id"></param>
        public WaterQualityClass(int id)
            : base(id)
        {

        }
    }
}
