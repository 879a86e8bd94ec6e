/*
 * Forwards data-view creation to a swappable static factory, which starts as a no-op
 * implementation.
 */
using System.Collections.Generic;


namespace EVRALIX.Common.DataView;

public static class DataViewFactory
{

    #region Methods

    public static IDataViewHost Create(object model, IEnumerable<IControlFilter> filters, string title = "")
    {
        return Factory.Create(model, filters, title);
    }

    #endregion

    #region Properties

    /// <summary>
    /// Assign a real factory here before calling Create; until then, callers get inert hosts.
    /// </summary>
    public static IDataViewFactory Factory { get; set; } = new NullDataViewFactory();

    #endregion

}
