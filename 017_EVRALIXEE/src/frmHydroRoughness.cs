using System;
using System.Linq;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    /// <summary>The bottom roughness settings of the hydrodynamics (ZBR… of the C11 card).</summary>
    public class frmHydroRoughness : frmFieldEditor
    {
        public frmHydroRoughness(Model model, EventHandler refresh) : base("Roughness", model, refresh)
        {
            string[] names = model.HydroModule.GetType().GetFields().Select(f => f.Name).Where(n => n.StartsWith("ZBR") || n.Contains("Rough")).ToArray();
            if (names.Length > 0) AddFields("Hydrodynamics", model.HydroModule, false, names);
        }
    }
}
