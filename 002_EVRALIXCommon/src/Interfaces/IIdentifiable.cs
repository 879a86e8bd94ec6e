namespace EVRALIX.Common.Interfaces
{
    /// <summary>
    /// An entity an EntityRepository keeps: found by its ID, shown by its Name.
    /// </summary>
    public interface IIdentifiable
    {
        string ID { get; set; }
        string Name { get; set; }
    }
}
