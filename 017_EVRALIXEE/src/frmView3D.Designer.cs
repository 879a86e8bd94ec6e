using EVRALIX.EE.Properties;
using MongoDB.Bson.Serialization.Serializers;
using System;
using System.CodeDom;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Serialization;
using static System.Collections.Specialized.BitVector32;
using Application = System.Windows.Forms.Application;
using Brushes = System.Drawing.Brushes;
using Color = System.Drawing.Color;
using Control = System.Windows.Forms.Control;
using Cursor = System.Windows.Forms.Cursor;
using Cursors = System.Windows.Forms.Cursors;
using Exception = System.Exception;
using File = System.IO.File;
using Image = System.Drawing.Image;
using Label = System.Windows.Forms.Label;
using MathF = System.MathF;
using MessageBox = System.Windows.Forms.MessageBox;
using Path = System.IO.Path;
using Text = System.Windows.Forms.Label;
using Timer = System.Windows.Forms.Timer;

namespace EVRALIX.EE
{
    public partial class frmView3D
    {
        #region Windows Form Designer generated code
        #endregion
    }
}
