/*
 * Plain record of one grid cell holding an MHK device: column, row, cell ID, centre coordinates,
 * bed elevation and device type index.
 */
namespace EVRALIX.EFDC
{
    // Represents MHK veg cell
    public class MHKCell
    {
        public int I { get; set; }
        public int J { get; set; }
        public int L { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public double Z { get; set; }
        public int Type { get; set; }
    }
}
