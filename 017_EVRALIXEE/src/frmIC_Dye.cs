using System;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    /// <summary>The initial conditions of the dyes (each tracer class's flag and constant).</summary>
    public class frmIC_Dye : frmFieldEditor
    {
        public frmIC_Dye(EVRALIX.Common.Repositories.EntityRepository<EVRALIX.Data.InputDataModels.Tracers.TracerClass> classes, Model model, EventHandler refresh = null) : base("Dye Initial Conditions", model, refresh)
        {
            int n = 0;
            foreach (var tracer in classes)
                AddFields($"[{++n}] {tracer.Name}", tracer.InitialConditions, false, "Icflag", "IcConstant");
        }
    }
}
