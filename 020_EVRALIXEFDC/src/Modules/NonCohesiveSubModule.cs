/*
 * Non-cohesive sediment submodule that stores its control data in a parent SedOrgModule's
 * NonCohesives, or in the base class when there is no parent. Setting Enabled writes IsActive and
 * sets both restart flags to 1 or 0. When classes are added or removed, the base handlers deal
 * with the mediator and DataSeries, and the parent model's SNSER series then get the new class
 * count.
 */
using EVRALIX.Common.Repositories;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data.Components;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.Sediment;
using EVRALIX.EFDC.Modules.IO;
using FastDeepCloner;

namespace EVRALIX.EFDC.Modules
{
    public class NonCohesiveSubModule : BaseBedWaterModule<NonCohesiveClass, NonCohesiveControl>
    {
        private readonly SedOrgModule _parent;

        public EntityRepository<NonCohesiveClass> Repository => ControlData?.Classes;
        public override NonCohesiveControl ControlData
        {
            // If the parent's NonCohesives is null, the base getter is used instead; it lazily
            // creates a separate control object.
            get => _parent?.ControlData?.NonCohesives ?? base.ControlData;
            set
            {
                if (_parent != null)
                {
                    // Assigning through the parent neither rewires handlers nor registers classes.
                    // Call WireUpCallbacks afterwards so events from the new repository reach this
                    // module.
                    _parent.ControlData.NonCohesives = value;
                }
                else
                {
                    base.ControlData = value;
                }
            }
        }

        /// <summary>
        /// Constructs a submodule tied to a parent (shared control data).
        /// </summary>
        public NonCohesiveSubModule(SedOrgModule parent, GridMediator mediator)
        {
            _parent = parent;
            Mediator = mediator;
            // The base constructor used here assigns no ControlData. The handlers are attached and
            // classes registered explicitly, reading through the parent.
            WireUpCallbacks();
            RegisterWithMediator(mediator);
        }

        /// <summary>
        /// Constructs a standalone submodule (own control data).
        /// </summary>
        public NonCohesiveSubModule(GridMediator mediator, NonCohesiveControl controlData = null) : base(mediator, controlData)
        {
            // During base construction, ControlData was assigned while _parent was still null, so
            // it went to the base setter.
            _parent = null;
        }

        public override bool Enabled
        {
            get => ControlData?.IsActive ?? false; set
            {
                if (ControlData == null)
                    return;
                ControlData.IsActive = value;

                // Turning the module on sets both InFlag and OutFlag to 1. Turning it off sets
                // both to 0.
                if (value == true)
                {
                    ControlData.Restart.InFlag = 1;
                    ControlData.Restart.OutFlag = 1;
                }
                else
                {
                    ControlData.Restart.InFlag = 0;
                    ControlData.Restart.OutFlag = 0;

                }
            }
        }
      
        protected override void OnClassAdded(object sender, EVRALIX.Common.Repositories.EntityEventArgs<NonCohesiveClass> e)
        {
            base.OnClassAdded(sender, e); // still handles IC registration
            UpdateModelSeries();
        }

        protected override void OnClassRemoved(object sender, EVRALIX.Common.Repositories.EntityEventArgs<NonCohesiveClass> e)
        {
            base.OnClassRemoved(sender, e);
            UpdateModelSeries();
        }

        /// <summary>
        /// Without a parent model, only DataSeries in the base class gets the new count.
        /// </summary>
        private void UpdateModelSeries()
        {
            // Only if the model holds a global SNSER list
            if (_parent?.Model?.SNSER == null) return;

            foreach (var series in _parent.Model.SNSER)
                series.ClassCnt = ClassCount;
        }

    }
}
