/*
 * Mutable record of one structure operation's settings: type, state, threshold, curve ID and
 * curve, gate height, width and sill, units, flow, rate and NWRGRP. Each property only reads or
 * writes its public backing field, so both forms change the same value, and no checks or
 * conversions are applied.
 */
namespace EVRALIX.EFDC.BoundaryConditions
{
    public class OperationData
    {
        /// <summary>
        /// All fields start at zero except m_Units.
        /// </summary>
        public int m_Type;
        public int m_State;
        public float m_Threshold;
        public int m_CurveID;
        public float m_Height;
        public float m_Width;
        public float m_Sill;
        public int m_Units = 1; //default is F=1, 2-> S
        public float m_Flow;
        public float m_Rate;
        public int m_NWRGRP;

        public int Type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }
        public int State
        {
            get { return m_State; }
            set { m_State = value; }
        }
        public float Threshold
        {
            get { return m_Threshold; }
            set { m_Threshold = value; }
        }
        public int CurveID
        {
            get { return m_CurveID; }
            set { m_CurveID = value; }
        }
        public float Height
        {
            get { return m_Height; }
            set { m_Height = value; }
        }
        public float Width
        {
            get { return m_Width; }
            set { m_Width = value; }
        }
        public float Sill
        {
            get { return m_Sill; }
            set { m_Sill = value; }
        }
        public int Units
        {
            get { return m_Units; }
            set { m_Units = value; }
        }
        public float Flow
        {
            get { return m_Flow; }
            set { m_Flow = value; }
        }
        public float Rate
        {
            get { return m_Rate; }
            set { m_Rate = value; }
        }
        public int NWRGRP
        {
            get { return m_NWRGRP; }
            set { m_NWRGRP = value; }
        }
        /// <summary>
        /// Curve is a separate field and is not tied to CurveID; nothing here keeps the two in
        /// step.
        /// </summary>
        public LookupTableDataSeries Curve;

    }
}
