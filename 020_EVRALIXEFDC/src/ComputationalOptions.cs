/*
 * Holds the inputs for one computation: a model, a begin-to-end time span, a parameter and a class
 * id.
 */
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
    public class ComputationalOptions
    {
        /// <summary>
        /// The null! initializer only silences the nullable warning, so a Model must be assigned
        /// before use.
        /// </summary>
        public Model Model { get; set; } = null!;
        public double BeginTime { get; set; }
        public double EndTime { get; set; }
        public Parameters ParId { get; set; }
        public int ClassId { get; set; }
    }
}
