using System;
using System.Text;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO;

using OpenTK.Mathematics;
using OpenTK.Graphics.OpenGL4;
using OpenTK.Windowing.Common;
using OpenTK.WinForms;

using EVRALIX;
using EVRALIX.Interfaces;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.OpenGL;
using EVRALIX.EFDC.BoundaryConditions;

using Encoder = System.Drawing.Imaging.Encoder;
using Cartography = EVRALIX.Cartography;

namespace EVRALIX.EE
{
    public partial class frmView2D : frmBase, IFormInputUpdater
    {
        #region Context menu click event handler
            #region Set cell
            #endregion
        #endregion
    }
}
