using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using System.Windows.Interop;
using EVRALIX.Common.Algorithms;
using EVRALIX.Common.Numerics;
using EVRALIX.EFDC;
using EVRALIX.EFDC.GenerateProject;
using EVRALIX.EFDC.IO.WES_Station;
using EVRALIX.EFDC.Reporting;
using EVRALIX.EFDC.Scripting;
using EVRALIX.EFDC.WQC;
using EVRALIX.Interop;
using EVRALIX.Interop.MATLAB;
using EVRALIX.Text;
using EVRALIX.Visualization.Reporting;
using EVRALIXChart;
using MathNet.Numerics.Statistics;
using static EVRALIX.DataSource.MongoDBService;

namespace EVRALIX.EE
{
    public partial class frmLProfile : frmBase
    {     
        //checking numeric input command
        private static KeyPressEventHandler NumericCheckHandler = new KeyPressEventHandler(NumericCheck);

    }
}
