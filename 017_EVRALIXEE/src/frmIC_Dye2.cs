using System;
using EVRALIX.EFDC;

namespace EVRALIX.EE
{
    /// <summary>The initial conditions of the dyes, as the model control's context menu opens them.</summary>
    public class frmIC_Dye2 : frmIC_Dye
    {
        public frmIC_Dye2(Model model, EventHandler refresh) : base(model.TracerModule.Classes, model, refresh)
        {
        }
    }
}
