using System.ComponentModel;

namespace EVRALIX.Common.DataView;

/// <summary>
/// A data view built by an IDataViewFactory; it follows the model's property changes.
/// </summary>
public interface IDataViewHost
{
    void HandlePropertyChanged(object sender, PropertyChangedEventArgs e);
}
