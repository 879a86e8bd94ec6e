using System;
using System.Windows.Forms;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Modules;

namespace EVRALIX.EE
{
    /// <summary>
    /// The settings of the dye (tracer) module: the number of tracer classes, the transport options
    /// and each class's name, type and kinetics (the tracers of efdcplus.jnp and the C46E card).
    /// A class count raised here adds classes, shown when the dialog is opened again.
    /// </summary>
    public class frmDyeSettings : frmFieldEditor
    {
        public frmDyeSettings(Form parent, EventHandler refresh, Model model, TracerModule tracers) : base("Dye", model, refresh)
        {
            AddFields("Tracers", tracers, false, "ClassCount");
            AddFields("Tracers", tracers.ControlData, false, "AntiDiffusion", "FluxCorrector", "KineticTimeStep");
            int n = 0;
            foreach (var tracer in tracers.Classes)
                AddFields($"[{++n}] {tracer.Name}", tracer, false, "Name", "Type", "ZeroOrderDecayRate", "FirstOrderDecayRate", "TemperatureAdjustmentCoefficient", "ReferenceTemperature", "SettlingVelocity", "WCLimit");
        }

        public bool IsDataSeriesChanged => IsChanged;
    }
}
