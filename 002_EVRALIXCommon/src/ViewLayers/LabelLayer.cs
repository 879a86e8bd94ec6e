/*
 * Keeps a layer of text labels for a map or 3D view. It can add, create, edit, copy, move and
 * delete labels, draw them (optionally with a point per entry), and move them into a new
 * coordinate system. It reads and writes them as plain x/y/z/text files, as settings files and as
 * BSON. Context-menu handlers open dialogs and call LoadFromFile, ExportToFile or WriteIniFile.
 * Most methods that change m_label_list call ReDraw so the cached drawing is rebuilt. The label
 * list, IsPointVisible and the two colors are the state that Draw, the dialogs and every save or
 * load format share.
 */
using EVRALIX.Common.Geometry;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using Microsoft.Win32;
using MongoDB.Bson;
using MongoDB.Bson.IO;
using MongoDB.Bson.Serialization;
using OpenTK;
using OpenTK.Graphics;
using OpenTK.Graphics.OpenGL;
using ProjNet.CoordinateSystems.Transformations;
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using EVRALIX.Common.ViewLayers.Settings;
using EVRALIX.Common.Graphics;
using System.Text.RegularExpressions;
using System.Linq;

namespace EVRALIX.Common.ViewLayers
{
    /// <summary>
    /// A layer whose content is a LabelList; the constructor marks it as a Labels layer with
    /// labelling on and no legend entry.
    /// </summary>
    public class LabelLayer : Layer
    {
        /// <summary>
        /// Counter used only by Add, pre-incremented per call, so labels added that way get IDs 1,
        /// 2, 3… in call order; it is never reset, even when ImportFromFile clears the list.
        /// </summary>
        protected int m_id;                             // auto added labels
        /// <summary>
        /// Controls whether Draw draws points, is copied into ShowSymbol of labels made by Add, and
        /// is saved as ShowPoint or showPoint.
        /// </summary>
        public  bool IsPointVisible;
        /// <summary>
        /// Only read and written by the BSON methods; the settings-file methods store the point
        /// color alone.
        /// </summary>
        protected Color m_label_color = Color.Black;
        protected Color m_point_color = Color.Black;

        #region Constructions

        /// <summary>
        /// m_isView3D must be set before InitContexMenu, which leaves out "Zoom to Layer" in 3D
        /// views; ClearDisplayList makes the first Draw build its display list.
        /// </summary>
        public LabelLayer(int id, bool isView3D = false)
             : base(id)
        {
            m_type = LayerType.Labels;
            m_savelabel = true;
            m_isView3D = isView3D;
            m_labeled = true;
            m_legend = false;

            ClearDisplayList();

            InitContexMenu();
        }
        #endregion

        /// <summary>
        /// Returns at once when the same system object is passed; label coordinates are only
        /// reprojected when a system already existed and update is true, otherwise only the system
        /// is replaced.
        /// </summary>
        public override void SetCoordSys(ProjNet.CoordinateSystems.CoordinateSystem coordSys, bool update = false)
        {
            if (coordSys == _coordSys)
                return;

            if (_coordSys != null && update)
            {
                try
                {
                    // If the transform cannot be built or fails on a label, the error is reported
                    // and the layer keeps its old system.
                    ICoordinateTransformation toCoordSys = Cartography.GetCoordTrans(_coordSys, coordSys);
                    // Each label is converted in place with one shared transform, so an exception
                    // part-way leaves earlier labels already converted.
                    foreach (TextLabel lbl in m_label_list)
                        lbl.ChangeCoordSys(toCoordSys);
                }
                catch (Exception ex) { ErrorHelpers.Instance.GenericErrorHandler(ex); return; }
            }

            // Reached only when no reprojection was needed or all labels converted without error.
            base.SetCoordSys(coordSys, update);
        }

        /// <summary>
        /// Because of the pre-increment, the first Add on a new layer gives ID 1; e.g. Add("A", 10,
        /// 20, 0) then Add("B", 5, 5, 0) gives IDs 1 and 2 and grows m_bounds to cover both points.
        /// </summary>
        public void Add(string text, double x, double y, double z, float angle = 0)
        {
            TextLabel lbl = new TextLabel(text, x, y, z, ++m_id, angle)
            {
                ShowSymbol  = IsPointVisible
            };
            m_label_list.Add(lbl);
            m_bounds.Add(x, y, z);
            m_gl_label = -1;
            ReDraw();
        }

        #region Shape Functions

        /// <summary>
        /// A null list yields null rather than an exception; the hit test itself is left to
        /// LabelList with the given tolerance.
        /// </summary>
        public override object GetObjectAt(Point3D point, float tol)
        {
            if (m_label_list == null)
                return null;

            return m_label_list.GetObjectAtPoint(point, tol);
        }

        #region EDIT, MOVE, COPY, CREATE, DELETE, ...

        /// <summary>
        /// Opens the label dialog on the whole list with lbl selected; on OK the layer adopts the
        /// dialog's list object, redraws and refreshes the manager, and returns true, while Cancel
        /// leaves everything unchanged and returns false.
        /// </summary>
        public bool EditLabel(TextLabel lbl)
        {
            frmLabelOptions f = new frmLabelOptions(m_label_list, lbl, this, 2)
            {
                StartPosition = FormStartPosition.CenterScreen
            };
            if (f.ShowDialog() == DialogResult.OK)
            {
                m_label_list = f.Labels;
                ReDraw();
                m_manager.RefreshData();
                return true;
            }
            return false;
        }

        /// <summary>
        /// The copy is a deep clone, so later edits to it do not reach the original; only its
        /// position is replaced before it is appended.
        /// </summary>
        public void CopyLabel(TextLabel original, Point3D position)
        {
            if (original == null)
                return;

            int id = m_label_list.Count+1;

            TextLabel lbl = original.DeepClone();
            lbl.Position = position;
            m_label_list.Add(lbl);
            ReDraw();
        }

        /// <summary>
        /// Coordinates are copied into the label's existing Position object, so anything holding
        /// that Point3D sees the move, and the caller's position object is not kept.
        /// </summary>
        public void MoveLabel(TextLabel original, Point3D position)
        {
            if (original == null)
                return;

            original.Position.X = position.X;
            original.Position.Y = position.Y;
            original.Position.Z = position.Z;
            ReDraw();
        }

        /// <summary>
        /// Creates the list on demand, gives the label ID Count + 1 (three labels give ID 4),
        /// appends it and opens the edit dialog; the label stays in the list even if the dialog is
        /// cancelled.
        /// </summary>
        public void CreateLabel(Point3D pt, string text = "New Label")
        {
            if (m_label_list == null)
                m_label_list = new LabelList();

            int id = m_label_list.Count + 1;
            TextLabel label = new TextLabel(text, pt.X, pt.Y, pt.Z, id, 0);

            m_label_list.Add(label);
            ReDraw();

            EditLabel(label);
        }

        /// <summary>
        /// A null label is ignored; otherwise it is removed from the list and the drawing is reset.
        /// </summary>
        public void DeleteLabel(TextLabel point)
        {
            if (point != null)
            {
                m_label_list.Remove(point);
                ReDraw();
            }
        }
        #endregion

        #endregion 
      
        #region Drawing Functions

        /// <summary>
        /// Runs at most once until IsReDrawn is cleared elsewhere, and not at all when hidden;
        /// points come from a cached display list, while labels are drawn directly on every pass.
        /// </summary>
        public override void Draw(Viewer viewer)
        {
            if (!m_visible || IsReDrawn)
                return;

            UpdateTransformations(viewer);

            if (IsPointVisible)
            {
                if (m_gl_id < 0)
                {
                    // During animation nothing is recorded, so the points are drawn immediately
                    // and a display list is only built once animation stops.
                    if (!viewer.IsAnimate)
                        BeginDisplayList();

                    DrawPoints();

                    if (!viewer.IsAnimate)
                        EndDisplayList();
                }
                CallDisplayList();
            }

            // Labels need a non-empty list and labelling switched on; _toViewer maps layer
            // coordinates to the viewer.
            if (m_labeled && m_label_list != null && m_label_list.Count > 0)
                m_label_list.Draw(viewer, _toViewer, m_isView3D);

            // Marks this frame as done so repeated Draw calls return at the first check.
            IsReDrawn = true;
        }

        /// <summary>
        /// Draws the layer's labels into the scene at the positions the host projects, as Draw
        /// draws them in the legacy path (only when the layer is labelled).
        /// </summary>
        public void DrawSceneText(EVRALIX.Visualization.Rendering.IRenderContext ctx, SceneLabelBridge.Projector project)
        {
            // Uses the same conditions as Draw, but the host's projector places the text instead
            // of the OpenGL viewer.
            if (m_labeled && m_label_list != null && m_label_list.Count > 0)
                SceneLabelBridge.DrawLabels(ctx, project, _toViewer, m_label_list);
        }

        /// <summary>
        /// Sets color, point smoothing and size once, then emits one point per entry of m_objects
        /// between Begin and End, each passed through the viewer's transform.
        /// </summary>
        public void DrawPoints()
        {
            Color color = m_point_color;
            GL.Color4(color);

            if (m_smooth)
                GL.Enable(EnableCap.PointSmooth);
            else
                GL.Disable(EnableCap.PointSmooth);

            GL.PointSize(m_size);

            GL.Begin(PrimitiveType.Points);
            foreach (Point3D pt in m_objects)
            {
                m_viewer.Vertex(pt.X, pt.Y, pt.Z, _toViewer);
                GL.Color4(color);
            }
            GL.End();
        }

        /// <summary>
        /// OpenGL display-list names are positive, so only an allocated list is deleted; -1 marks
        /// it as absent.
        /// </summary>
        public override void ReDraw()
        {
            if (m_gl_label > 0)
                GL.DeleteLists(m_gl_label, 1);

            m_gl_label = -1;
        }
        #endregion

        #region Properties and Handler Methods

        /// <summary>
        /// Builds a fresh menu each call and stores it in m_menu; in 3D views there is no "Zoom to
        /// Layer" entry.
        /// </summary>
        public override ContextMenuStrip InitContexMenu()
        {
            m_menu = new ContextMenuStrip();
            m_menu.Items.Add(new ToolStripMenuItem("Properties ...", null, ChangePropertiesClick));

            if (!m_isView3D)
                m_menu.Items.Add(new ToolStripMenuItem("Zoom to Layer", null, ViewExtentClick));

            m_menu.Items.Add("-"); // Seperator

            m_menu.Items.Add(new ToolStripMenuItem("Import ...", null, ImportDataClick));
            m_menu.Items.Add(new ToolStripMenuItem("Export", null, ExportDataClick));

            m_menu.Items.Add("-"); // Seperator

            m_menu.Items.Add(new ToolStripMenuItem("Remove", null, RemoveLayerClick));
            return m_menu;
        }

        /// <summary>
        /// Like EditLabel but with no label selected and the dialog centred on the manager's
        /// parent; on OK it also raises the properties-changed event, and any exception is caught
        /// without being shown.
        /// </summary>
        public override void ChangePropertiesClick(object sender, EventArgs e)
        {
            try
            {
                frmLabelOptions f = new frmLabelOptions(m_label_list, null, this, 2);
                Utilities.SetControlCenter(Manager.Parent, f);
                if (f.ShowDialog(Manager.Parent) == DialogResult.OK)
                {
                    m_label_list = f.Labels;
                    ReDraw();
                    m_manager.RefreshData();
                    OnPropertiesChanged(sender, e);
                }
            }
            catch (Exception ex)
            {
                string msg = ex.Message;
            }
        }

        /// <summary>
        /// Position and Offset get fresh copies, but Style and Symbol objects are shared with the
        /// source when present; a null Style or Symbol is replaced by a new default one.
        /// </summary>
        public static LabelList LabelListClone(LabelList list)
        {
            LabelList lst = new LabelList();

            foreach (TextLabel lbl in list)
            {
                TextLabel clone = new TextLabel();
                clone.ID = lbl.ID;
                clone.Parent = lbl.Parent;
                clone.Bounds = lbl.Bounds;
                clone.Text = lbl.Text;
                clone.Visible = lbl.Visible;
                clone.Position = new Point3D(lbl.Position.X, lbl.Position.Y, lbl.Position.Z);
                clone.Angle = lbl.Angle;
                clone.Offset = new PointF(lbl.Offset.X, lbl.Offset.Y);
                clone.Style = (lbl.Style == null) ? new LabelStyle() : lbl.Style;
                clone.ShowSymbol = lbl.ShowSymbol;
                clone.Symbol = (lbl.Symbol == null) ? new SymbolObject() : lbl.Symbol;


                lst.Add(clone);
            }
            return lst;
        }

        /// <summary>
        /// LoadFromFile chooses the reader by extension; any exception is shown in an error box.
        /// </summary>
        public void ImportDataClick(object sender, EventArgs e)
        {
            try
            {
                OpenFileDialog openFileDialog1 = new OpenFileDialog
                {
                    Filter = "Label Files(*.lbl,*.xyz,*.dat,*.txt)|*.lbl;*.xyz;*.dat;*.txt",
                    InitialDirectory = FolderSettings.GetWorkingFolder("")
                };
                if (openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    LoadFromFile(openFileDialog1.FileName);
                    ReDraw();
                    m_manager.RefreshData();
                }
            }
            catch (Exception exp)
            {
                DialogService.Show(exp.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// The chosen folder is remembered, then the extension picks plain text for .txt, .dat and
        /// .xyz and the settings format otherwise.
        /// </summary>
        public void ExportDataClick(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog saveFileDialog = new SaveFileDialog
                {
                    Filter = "Label Files(*.lbl,*.xyz,*.dat,*.txt)|*.lbl;*.xyz;*.dat;*.txt",
                    InitialDirectory = FolderSettings.GetWorkingFolder("")
                };
                if (saveFileDialog.ShowDialog() == DialogResult.OK)
                {
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(saveFileDialog.FileName));

                    string ext = Path.GetExtension(saveFileDialog.FileName).ToLower();
                    switch (ext)
                    {
                        case ".txt":
                        case ".dat":
                        case ".xyz":
                            ExportToFile(saveFileDialog.FileName);
                            break;

                        case ".lbl":
                        // Any extension other than .txt, .dat or .xyz is saved in the
                        // settings format.
                        default:
                            // File write errors are reported here so they do not reach the outer
                            // generic error box.
                            try
                            {
                                using (StreamWriter fo = new StreamWriter(saveFileDialog.FileName))
                                    WriteIniFile(fo, "Labels");
                            }
                            catch (Exception ex)
                            {
                                CommonLib.ShowReadWriteFileError(saveFileDialog.FileName, ex, true);
                            }
                            break;
                    }
                }
            }
            catch (Exception exp)
            {
                DialogService.Show(exp.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// A missing file returns silently and keeps the current labels; otherwise the list is
        /// cleared and every data line becomes a label through Add.
        /// </summary>
        public void ImportFromFile(string fileName)
        {
            if (!File.Exists(fileName))
                return;

            string[] arr;
            string line = "";
            string text = "";

            double x = 0, y = 0, z;
                   
            IsSpatialRef = false;
            m_label_list.Clear();

            using (StreamReader sr = new StreamReader(fileName))
            {
                while (!sr.EndOfStream)
                {
                    line = sr.ReadLine().Trim();
                    // Both header prefixes are twelve characters long, so Substring(12) keeps only
                    // the text after the '='; a header sets the coordinate system and spatial
                    // flag.
                    if (line.StartsWith("*Projection=") || line.StartsWith("$Projection="))
                    {
                        _coordSysInfo = line.Substring(12);
                        _coordSys = Cartography.GetCoordSys(_coordSysInfo);
                        _spatialRef = true;
                        continue;
                    }

                    // The line is trimmed first, so splitting on runs of whitespace or commas does
                    // not give an empty first field.
                    arr = Regex.Split(line, @"[\s,]+");
                    // A data line must not start with '*', needs at least three fields, and the
                    // first two must parse as numbers for x and y.
                    if (!line.StartsWith("*") && arr.Length > 2 && double.TryParse(arr[0], out x) && double.TryParse(arr[1], out y))
                    {
                        z = 0;
                        text = "";
                        int index = 2;
                        if (arr.Length > 2)
                        {
                            // The third field is taken as z only if numeric: "10 20 5 Well A"
                            // gives z 5 and text "Well A", while "10,20,Town" gives z 0 and text
                            // "Town".
                            if (double.TryParse(arr[index], out z))
                                index++;

                            // When the numeric z is the last field, it is reused as the text: "10
                            // 20 5" gives z 5 and text "5".
                            if (index == arr.Length)
                                index--;

                            // Fields are rejoined with single spaces, so tabs or repeated spaces
                            // inside the original text are not kept.
                            text =string.Join(" ", arr.Skip(index));    // Joins the strings adding a space between them (" ")
                        }
                        Add(text, x, y, z);
                    }
                }
            }
            // The file name is stored only after the whole file has been read.
            m_fileName = fileName;
        }

        /// <summary>
        /// Writes the projection header in the form ImportFromFile recognises, then one
        /// tab-separated x, y, z and text line per label, so the file can be read back with the
        /// same positions.
        /// </summary>
        public void ExportToFile(string fileName)
        {
            try
            {
                using (StreamWriter fo = new StreamWriter(fileName))
                {
                    if (_coordSys != null)
                        fo.WriteLine("*Projection={0}", _coordSys.WKT);
    
                    foreach (TextLabel label in m_label_list)
                    {
                        Point3D pt = label.Position;
                        double x = pt.X;
                        double y = pt.Y;
                        double z = pt.Z;
                        fo.WriteLine("{0}\t{1}\t{2}\t{3}", x, y, z, label.Text);
                    }
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// The text formats force points visible; .lbl is read as a settings file, and any other
        /// extension reads no labels.
        /// </summary>
        public override void LoadFromFile(string fileName, object options = null)
        {
            string ext = Path.GetExtension(fileName).ToLower();

            switch (ext)
            {
                case ".xyz":
                case ".txt":
                case ".dat":
                    IsPointVisible = true;
                    ImportFromFile(fileName);
                    break;

                case ".lbl":
                    using (IniFile fi = new IniFile(fileName))
                        ReadIniFile(fi, "Labels");
                    break;
            }

            // A projection file is looked up when the data gave no coordinate system or no spatial
            // reference.
            if (_coordSys == null || !_spatialRef)
                LoadProjectionFile(fileName);

            // Done after any load, so the next Draw rebuilds the cached drawing from the new data.
            ClearDisplayList();
        }

        #endregion

        #region Load / Save Functions

        /// <summary>
        /// Base settings come first, then the layer keys; Zone and Units are always written empty
        /// and the labels go under the given section.
        /// </summary>
        public override void WriteIniFile(StreamWriter fo, string section)
        {
            base.WriteIniFile(fo, section);
            fo.WriteLine("LayerType={0}", "Labels");
            fo.WriteLine("Title={0}", Name);
            fo.WriteLine("Zone={0}", "");
            fo.WriteLine("Units={0}", "");

            IniWriter.WriteColor(fo, "Color", m_point_color);
            fo.WriteLine("ShowPoint={0}", IsPointVisible ? 1 : 0);
            m_label_list.WriteIniFile(fo, section, "Labels");
        }

        /// <summary>
        /// Same keys and order as the stream version, written through an IniFile instead.
        /// </summary>
        public override void WriteIniFile(IniFile fi, string section)
        {
            base.WriteIniFile(fi, section);
            fi.WriteString(section, "LayerType", "Labels");
            fi.WriteString(section, "Title", Name);
            fi.WriteString(section, "Zone", "");
            fi.WriteString(section, "Units", "");

            fi.WriteColor(section, "Color", m_point_color);
            fi.WriteInteger(section, "ShowPoint", IsPointVisible ? 1 : 0);
            m_label_list.WriteIniFile(fi, section, "Labels");
        }

        /// <summary>
        /// ShowPoint defaults to 0, so points stay hidden unless the file stores 1; the label color
        /// is not part of this format.
        /// </summary>
        public override void ReadIniFile(IniFile fi, string section)
        {
            base.ReadIniFile(fi, section);

            Name = fi.ReadString(section, "Title", "");
            m_point_color = fi.ReadColor(section, "Color", "ff000000");
            IsPointVisible = (fi.ReadInteger(section, "ShowPoint", 0) == 1);
            m_label_list.ReadIniFile(fi, section, "Labels");
        }

        /// <summary>
        /// The label list is written first, then both colors as ARGB integers and the point flag.
        /// </summary>
        public override void WriteData(IBsonWriter writer)
        {
	        m_label_list.Write(writer);
            writer.WriteInt32("textColor", m_label_color.ToArgb());
            writer.WriteInt32("pointColor", m_point_color.ToArgb());
            writer.WriteBoolean("showPoint", IsPointVisible);
        }

        /// <summary>
        /// Reads fields until the end of the document, handling each known field by its BSON type
        /// and name.
        /// </summary>
        public override void ReadData(IBsonReader reader)
        {
            while (reader.ReadBsonType() != BsonType.EndOfDocument)
            {
                string fieldName = reader.ReadName();
                switch (reader.GetCurrentBsonType())
                {
                    case BsonType.Array:
                        if (fieldName == "labels")
                        {
                            // The existing labels are dropped, and each array element is
                            // deserialized as a TextLabel and appended.
                            m_label_list.Clear();
                            reader.ReadStartArray();
                            while (reader.ReadBsonType() != BsonType.EndOfDocument)
                            {
                                TextLabel lbl = BsonSerializer.Deserialize<TextLabel>(reader);
                                m_label_list.Add(lbl);
                            }
                            reader.ReadEndArray();
                        }
                        break;

                    case BsonType.Int32:
                        if (fieldName == "textColor")
                            m_label_color = Color.FromArgb(reader.ReadInt32());
                        else if (fieldName == "pointColor")
                            m_point_color = Color.FromArgb(reader.ReadInt32());
                        break;

                    case BsonType.Boolean:
                        if (fieldName == "showPoint")
                            IsPointVisible = reader.ReadBoolean();
                        break;
                }

                // A field that was handled is already consumed; these checks skip only fields
                // whose name or type was not recognised, such as an Int32 with another name, so
                // the reader stays on the next field.
                if (reader.State == BsonReaderState.Name)
                    reader.SkipName();

                if (reader.State == BsonReaderState.Value)
                    reader.SkipValue();
            }
        }

        #endregion
    }
}
