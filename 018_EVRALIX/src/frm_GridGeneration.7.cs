using System;
using System.Windows.Forms;
using EVRALIX.EVRALIX_Map_Plugin;
using EVRALIX.Map;
using EVRALIX.Sentry;
using EVRALIX.Support;
using State;
using ProjNet.CoordinateSystems;

namespace EVRALIX
{
    public partial class frm_GridGeneration : Form
    {
        /// <summary>
        /// Holds the user's answers on how to treat input file projections.
        /// </summary>
        private sealed class FileProjectionAnswers
        {
            /// <summary>
            /// Projection to assume for files that declare none.
            /// </summary>
            public CoordinateSystem Undeclared;
            public bool Convert, UndeclaredAsIs;
        }

    }
}
