/*
 * Casts a data view host to DynamicDataView; any other host type throws InvalidCastException.
 */
using EVRALIX.Common.DataView;

namespace Common.Windows.DataView
{
    public static class DataViewExtensions
    {
        public static DynamicDataView AsDynamic(this IDataViewHost host)
        {
            return (DynamicDataView)host;
        }
    }
}
