/*
 * Supplies the WinForms IDataViewFactory: Create turns portable filters into ControlFilter objects
 * and passes them, with the model and title, to a new DynamicDataView.
 */
using System.Collections.Generic;
using System.Linq;
using EVRALIX.Common.DataView;

namespace Common.Windows.DataView
{
    public sealed class WinFormsDataViewFactory : IDataViewFactory
    {
        public IDataViewHost Create(
            object model,
            IEnumerable<IControlFilter>? filters,
            string title = "")
        {
            // Filters that are already ControlFilter pass through, others are wrapped, and a null
            // sequence becomes an empty list.
            var winformsOrNull = (filters == null
                ? null
                : filters.Select(f => f as ControlFilter ?? Adapt(f)).ToList())
                ?? new List<ControlFilter>();

            return new DynamicDataView(model, winformsOrNull, title);
        }

        private static ControlFilter Adapt(IControlFilter portable)
        {
            return new ControlFilter(
                (attr, mi) => portable.ShouldEnableControl(attr, mi),
                (List<string>?)null,
                false);
        }

        public static void Install()
        {
            // Registers a new instance as the shared static factory, replacing any earlier one.
            DataViewFactory.Factory = new WinFormsDataViewFactory();
        }
    }
}
