using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Controls;
using EVRALIX.EFDC;
using EVRALIX.Interfaces;
using EVRALIX.Visualization;
using EVRALIX.Visualization.Layers;
using Microsoft.VisualBasic;
using OpenTK.Mathematics;
using OpenTK.Windowing.Common;
using OpenTK.Windowing.GraphicsLibraryFramework;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using Threads = System.Threading;
using System.Collections.Concurrent;
using static MathNet.Numerics.Statistics.Statistics;
using System.Runtime;

namespace EVRALIX.EE
{
    /// <summary>
    /// This class contains all the functions for viewing the EFDC grid.
    /// </summary>
    public partial class frmView2D : frmBase, IFormInputUpdater, IView2DLayoutHost, IView2DLayerFactory
	{
	}
}
