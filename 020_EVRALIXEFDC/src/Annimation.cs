/*
 * Defines event data that locates one value by data type, class, layer, cell, row, column, time
 * step and time, beside an empty Annimation class.
 */
using System;

namespace EVRALIX.EFDC
{
    public class AnnimationEventArgs : EventArgs
    {
        public DataType DataType { get; set; }
        public int Class { get; set; }
        public int Layer { get; set; }
        public int Cell { get; set; }
        public int Row { get; set; }
        public int Col { get; set; }
        public int TimeStep { get; set; }
        public DateTime Time { get; set; }
    }
    public class Annimation
    {

    }
}
