using System.Collections.Generic;

namespace EVRALIX.Common.DataView;

/// <summary>
/// Builds the view that edits a model's UiElement members (WinFormsDataViewFactory in Common.Windows).
/// </summary>
public interface IDataViewFactory
{
    IDataViewHost Create(object model, IEnumerable<IControlFilter> filters, string title = "");
}
