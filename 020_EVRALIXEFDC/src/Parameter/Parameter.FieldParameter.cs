/*
 * Abstract base for parameters backed by an EfdcField given at construction; the time axis is the
 * field's Times, or null when there is no field.
 */
using EVRALIX.Common;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.UnitConversion;
using EVRALIX.EFDC.Fields;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public abstract class FieldParameter : Parameter
    {
        protected EfdcField m_field;
        protected FieldParameter(Model model, Parameters id, EfdcField field) : base(model, id)
        {
            m_field = field;
        }

        public override double[] GetTimes(bool forced = false)
        {
            return m_field?.Times;
        }
    }
}
