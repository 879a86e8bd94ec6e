/*
 * Mutable holder of a Model, begin and end times, a Parameters value and an integer class id.
 */
namespace EVRALIX.EFDC
{
    public class ComputationalOptions
    {
        public Model Model { get; set; }

        public double BeginTime { get; set; }

        public double EndTime { get; set; }

        public Parameters ParId { get; set; }

        public int ClassId { get; set; }
    }
}
