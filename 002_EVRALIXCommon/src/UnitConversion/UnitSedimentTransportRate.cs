/*
 * Declares an abstract base for sediment transport rate units. Its constructors either only set
 * m_Name or forward the five unit values with UnitCategory.Flux.
 */
namespace EVRALIX.Common.UnitConversion
{
    #region Sediment Transport Dimensions
    public abstract class UnitSedimentTransportRate : Units
    {
        public UnitSedimentTransportRate()
            : base()
        {
            m_Name = "Sediment Transport Rate";
        }

        public UnitSedimentTransportRate(int id, string name, string abbr, double scale, double offset)
            : base(UnitCategory.Flux, id, name, abbr, scale, offset)
        {
        }
    }
    #endregion
}
