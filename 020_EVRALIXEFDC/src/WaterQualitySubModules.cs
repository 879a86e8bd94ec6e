/*
 * Holds the sub-modules of a water quality module: sediment diagenesis and RPEM are always
 * created, while phytoplankton and zooplankton are created only when the owner is not IsWQ102.
 * Setting Phyto or Zoop goes through Install, which moves mediator registration from the old
 * module to the new one when the owner has a mediator.
 */
using EVRALIX.EFDC.Modules;

namespace EVRALIX.EFDC
{
    public class WaterQualitySubModules
    {

        private PhytoplanktonModule _phyto;
        private ZooplanktonModule _zoop;

        private readonly WaterQualityModule _owner;

        public SedimentDiagenesisModule SD { get; set; }

        public RPEMModule RPEM { get; set; }

        public PhytoplanktonModule Phyto
        {
            get => _phyto;
            set => _phyto = Install(_phyto, value);
        }

        public ZooplanktonModule Zoop
        {
            get => _zoop;
            set => _zoop = Install(_zoop, value);
        }

        /// <summary>Unregisters current from the mediator (if wired) and registers value.</summary>
        private TModule Install<TModule>(TModule current, TModule value) where TModule : class, IEfdcModule
        {
            // Reassigning the same instance returns early, so that module is not released and then
            // registered again.
            if (ReferenceEquals(current, value)) return value;
            var mediator = _owner?.Mediator;
            if (mediator != null)
            {
                current?.ReleaseFromMediator();
                value?.RegisterWithMediator(mediator);
            }
            return value;
        }

        public WaterQualitySubModules(WaterQualityModule wqm, Model model)
        {
            // Must be set before the Phyto and Zoop setters run, since Install reads the mediator
            // through the owner.
            _owner = wqm;
            SD = new SedimentDiagenesisModule(wqm);
            RPEM = new RPEMModule(wqm);
            if (!wqm.IsWQ102 && Phyto == null)
            {
                Phyto = new PhytoplanktonModule(model);
            }

            if (!wqm.IsWQ102 && Zoop == null)
            {
                Zoop = new ZooplanktonModule(model);
            }
        }
    }
}
