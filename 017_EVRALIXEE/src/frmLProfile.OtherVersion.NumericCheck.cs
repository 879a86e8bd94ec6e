using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using EVRALIX.Common.Numerics;
using EVRALIX.EFDC;
using MathNet.Numerics.Statistics;

namespace EVRALIX.EE
{
    public partial class frmLProfile : frmBase
    {     
        //checking numeric input command
        private static KeyPressEventHandler NumericCheckHandler = new KeyPressEventHandler(NumericCheck);

    }
}
