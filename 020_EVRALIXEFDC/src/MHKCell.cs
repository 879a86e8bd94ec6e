namespace EVRALIX.EFDC
{
    /// <summary>
    /// Copy of one grid cell that holds an MHK device, made by MHKModule.AddCell. Z is the cell's
    /// BELV value.
    /// </summary>
    public class MHKCell
    {
        public int I { get; set; } // 1-based index
        public int J { get; set; } // 1-based index
        public int L { get; set; } // 1 based grid index
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public int Type { get; set; } // 1 based index of device types
    }
}
