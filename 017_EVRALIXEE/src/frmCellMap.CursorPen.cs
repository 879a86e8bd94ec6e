/*
 * Adds a black, solid, one-unit-wide pen style to the partial frmCellMap form class.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using EVRALIX.Common;
using EVRALIX.Interfaces;
using EVRALIX.Visualization;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Styles;
using EFDC;


namespace EVRALIX.EE
{
    public partial class frmCellMap : frmBase, IFormInputUpdater
    {
        #region Fields

        /// <summary>
        /// Static readonly, so one instance is created when the type initializes and every
        /// frmCellMap form shares it.
        /// </summary>
        private static readonly PenStyle s_cursorPen = new PenStyle(Color.Black, 1f, LineDash.Solid);

        #endregion
    }
}
