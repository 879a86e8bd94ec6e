namespace EVRALIX.Common.DataView
{
    /// <summary>
    /// A model that carries its own data view (e.g. an initial-conditions section inside a
    /// group box): the view that shows the model is built and refreshed through DataView.
    /// </summary>
    public interface IDataViewContainer
    {
        IDataViewHost DataView { get; }
    }
}
