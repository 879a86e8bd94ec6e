using System;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Describes how an outlet or spillway is operated. The meaning of the fields depends on the
    /// Type and State values.
    /// </summary>
    public class OperationData
    {
        public int m_Type;
        //0=outlet
        //1=spillway

        public int m_State;
        //if basin outlet structure - 
        //1 at/below molded
        //2 above molded (q=spd)
        //3 above molded (q=slad)
        //if spillway -
        //1 uncontrolled - not a basin outlet structure
        //2 user defined

        public float m_Threshold;
        /// <summary>
        /// The rating curve used when State is 1 for an outlet structure.
        /// </summary>
        public int m_CurveID;
        //State=1 for outlet structure

        //State=2
        public float m_Height;
        public float m_Width;
        public float m_Sill;
        /// <summary>
        /// Defaults to 1 when the value is never set.
        /// </summary>
        public int m_Units = 1;

        //State=3
        public float m_Flow;
        public float m_Rate;

        //Other
        public int m_NWRGRP;
        /// <summary>
        /// Lookup table that goes with CurveID.
        /// </summary>
        public LookupTableDataSeries Curve;

        public int Type { get => m_Type; set => m_Type = value; }
        public int State { get => m_State; set => m_State = value; }
        public float Threshold { get => m_Threshold; set => m_Threshold = value; }
        public int CurveID { get => m_CurveID; set => m_CurveID = value; }
        public float Height { get => m_Height; set => m_Height = value; }
        public float Width { get => m_Width; set => m_Width = value; }
        public float Sill { get => m_Sill; set => m_Sill = value; }
        public int Units { get => m_Units; set => m_Units = value; }
        public float Flow { get => m_Flow; set => m_Flow = value; }
        public float Rate { get => m_Rate; set => m_Rate = value; }
        public int NWRGRP { get => m_NWRGRP; set => m_NWRGRP = value; }

    }
}
