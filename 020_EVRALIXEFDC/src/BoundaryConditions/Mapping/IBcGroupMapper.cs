using EVRALIX.Data.InputDataModels.BoundaryConditions;

namespace EVRALIX.EFDC.BoundaryConditions.Mapping
{
    /// <summary>
    /// Maps boundary groups to and from their option models.
    /// </summary>
    public interface IBcGroupMapper<TGroup, TOptions>
        where TGroup : BoundaryGroupBase
        where TOptions : IBaseBoundaryGroup 
    {
        /// <summary>
        /// Load needs the model and an id besides the options; Save needs only the group.
        /// </summary>
        TGroup Load(Model model, int id, TOptions options);
        TOptions Save(TGroup group);
    }
}
