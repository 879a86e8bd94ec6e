/*
 * Host whose property-change handler does nothing; the fallback factory returns it.
 */
using System.ComponentModel;

namespace EVRALIX.Common.DataView;

internal sealed class NullDataViewHost : IDataViewHost
{

    #region Methods

    public void HandlePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
    }

    #endregion

}
