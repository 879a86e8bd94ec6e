/*
 * Declares a private holder nested in the form for one ProjNet coordinate system and two boolean
 * flags.
 */
using System;
using System.Windows.Forms;
using ProjNet.CoordinateSystems;

namespace EVRALIX
{
    public partial class frm_GridGeneration : Form
    {
        private sealed class FileProjectionAnswers
        {
            /// <summary>
            /// Null until assigned, as reference fields default to null.
            /// </summary>
            public CoordinateSystem Undeclared;
            public bool Convert, UndeclaredAsIs;
        }

    }
}
