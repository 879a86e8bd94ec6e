/*
 * Fallback factory that ignores every argument and returns a new do-nothing host on each call.
 */
using System.Collections.Generic;

namespace EVRALIX.Common.DataView;

internal sealed class NullDataViewFactory : IDataViewFactory
{

    #region Methods

    public IDataViewHost Create(object model, IEnumerable<IControlFilter> filters, string title = "")
    {
        return new NullDataViewHost();
    }

    #endregion

}
