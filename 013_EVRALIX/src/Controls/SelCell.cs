/*
 * Plain mutable record holding an integer ID, two ints, a long and a used flag.
 */
namespace EVRALIX.Controls
{
    public class SelCell
    {
        public int ID { get; set; }
        public int I { get; set; }
        public int J { get; set; }
        public long L { get; set; }
        public bool IsUsed { get; set; }
    }
}
