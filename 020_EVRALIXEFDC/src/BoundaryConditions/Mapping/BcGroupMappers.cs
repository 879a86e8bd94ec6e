/*
 * Five mapper classes convert each kind of boundary group between its runtime group and its stored
 * options object, all in the same way. Load wraps the options in a new group bound to the model
 * and id. Save refreshes the options' cell list from the group and then returns that options
 * object.
 */
using EVRALIX.Data.InputDataModels.BoundaryConditions.JetPlumeBoundary;
using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;
using EVRALIX.Data.InputDataModels.BoundaryConditions.PointSourceBoundary;
using EVRALIX.Data.InputDataModels.BoundaryConditions.HydStructureBoundary;
using EVRALIX.Data.InputDataModels.BoundaryConditions.WithdrawalReturnBoundary;

namespace EVRALIX.EFDC.BoundaryConditions.Mapping
{
    /// <summary>
    /// Maps JetPlumeBcGroup to JetPlumeBoundaryGroup and back
    /// </summary>
    public class JetPlumeBcGroupMapper : IBcGroupMapper<JetPlumeBcGroup, JetPlumeBoundaryGroup>
    {
        /// <summary>
        /// The model, id and options are passed straight to the group constructor; no lookup or
        /// check happens here.
        /// </summary>
        public JetPlumeBcGroup Load(Model model, int id, JetPlumeBoundaryGroup options)
        {
            return new JetPlumeBcGroup(model, id, options);
        }

        public JetPlumeBoundaryGroup Save(JetPlumeBcGroup group)
        {
            // The cells are written into Options before it is returned, so the result carries the
            // group's current cells rather than the ones it was loaded with.
            group.Options.GroupCells = group.GetGroupCells();
            return group.Options;
        }
    }

    /// <summary>
    /// Maps OpenBcGroup to OpenBoundaryGroup and back
    /// </summary>
    public class OpenBcGroupMapper : IBcGroupMapper<OpenBcGroup, OpenBoundaryGroup>
    {
        public OpenBcGroup Load(Model model, int id, OpenBoundaryGroup options)
        {
            return new OpenBcGroup(model, id, options);
        }

        public OpenBoundaryGroup Save(OpenBcGroup group)
        {
            // Same refresh-then-return order as the jet-plume mapper.
            group.Options.GroupCells = group.GetGroupCells();
            return group.Options;
        }
    }

    /// <summary>
    /// Maps PointSourceBcGroup to PointSourceBoundaryGroup and back
    /// </summary>
    public class PointSourceBcGroupMapper : IBcGroupMapper<PointSourceBcGroup, PointSourceBoundaryGroup>
    {
        public PointSourceBcGroup Load(Model model, int id, PointSourceBoundaryGroup options)
        {
            return new PointSourceBcGroup(model, id, options);
        }

        public PointSourceBoundaryGroup Save(PointSourceBcGroup group)
        {
            // Options holds the current group cells only after this assignment.
            group.Options.GroupCells = group.GetGroupCells();
            return group.Options;
        }
    }

    /// <summary>
    /// Maps StructureBcGroup to StructureBoundaryGroup and back
    /// </summary>
    public class StructureBcGroupMapper : IBcGroupMapper<StructureBcGroup, StructureBoundaryGroup>
    {
        public StructureBcGroup Load(Model model, int id, StructureBoundaryGroup options)
        {
            return new StructureBcGroup(model, id, options);
        }

        public StructureBoundaryGroup Save(StructureBcGroup group)
        {
            // Same refresh-then-return order as the other mappers.
            group.Options.GroupCells = group.GetGroupCells();
            return group.Options;
        }
    }

    /// <summary>
    /// Maps WithdrawalReturnBcGroup to WRBoundaryGroup and back
    /// </summary>
    public class WithdrawalReturnBcGroupMapper : IBcGroupMapper<WithdrawalReturnBcGroup, WRBoundaryGroup>
    {
        public WithdrawalReturnBcGroup Load(Model model, int id, WRBoundaryGroup options)
        {
            return new WithdrawalReturnBcGroup(model, id, options);
        }

        public WRBoundaryGroup Save(WithdrawalReturnBcGroup group)
        {
            // As in the other mappers, GroupCells must be refreshed before Options is handed back.
            group.Options.GroupCells = group.GetGroupCells();
            return group.Options;
        }
    }
}
