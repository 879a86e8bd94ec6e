/*
 * A map layer for ADCP current data. It holds DeploymentData objects, each with a list of
 * ensembles, and hands its pens and arrow settings to each deployment's own Draw. LoadFromFile
 * takes data from three kinds of file: a .adcp project file that lists ensemble files, a single
 * .txt ensemble file, or a TecPlot .plt file. WriteToFile writes the .adcp form back. Arrow
 * styling goes through WriteIniFile and ReadIniFile. SetCoordSys reprojects ensemble positions in
 * place, and UpdateTime together with CheckTime limits drawing to deployments that match a chosen
 * time.
 */
using EVRALIX.Common.DataFormats;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using ProjNet.CoordinateSystems;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace EVRALIX.Common.ViewLayers
{
    public class ADCPLayer : Layer, IDisposable
    {
        /// <summary>
        /// Pen for the velocity arrows. DrawArrow also uses its colour to fill heads and its width
        /// to decide whether to draw the shaft.
        /// </summary>
        protected Pen m_vector = new Pen(Color.Blue, 1.0f);
        /// <summary>
        /// Fraction passed to each deployment's Draw. Its setter clears the display list.
        /// </summary>
        protected float m_position = 0.5f;
        /// <summary>
        /// Head length as a fraction of the arrow, as DrawArrow uses it. For a shaft from (0,0) to
        /// (100,0), 0.25 puts the head base at x = 75.
        /// </summary>
        protected float m_head = 0.25f;
        /// <summary>
        /// Head half-width as a fraction of the arrow's components. For that same arrow, 0.075 puts
        /// the barbs at (75,-7.5) and (75,7.5).
        /// </summary>
        protected float m_width = 0.075f;
        protected bool m_fill = false;

        protected bool m_showtransect = true;
        /// <summary>
        /// The constructor sets this to the primary screen's horizontal DPI. Draw converts it with
        /// viewer.Distance into the size it passes to each deployment.
        /// </summary>
        protected float m_scale = 96.0f;

        /// <summary>
        /// The time filter applies only when CheckTime is on and UpdateTime has set a date other
        /// than DateTime.MinValue. m_tolminutes is the tolerance passed to
        /// DeploymentData.CheckTime.
        /// </summary>
        protected bool m_checktime = false;
        protected DateTime m_date = DateTime.MinValue;
        protected float m_tolminutes;

        protected string m_filename;

        /// <summary>
        /// Exposes the base layer's m_line, which the constructor sets to a red pen 2 wide. It is
        /// the line pen passed to each deployment's Draw.
        /// </summary>
        public Pen TransetStyle {
            get { return m_line; }
            set { m_line = value; }
        }
        public Pen VectorStyle {
            get { return m_vector; }
            set { m_vector = value; }
        }
        public float Scale {
            get { return m_scale; }
            set { m_scale = value; }
        }
        public bool ShowTransect {
            get { return m_showtransect; }
            set { m_showtransect = value; }
        }
        public bool CheckTime {
            get { return m_checktime; }
            set { m_checktime = value; }
        }
        /// <summary>
        /// The four geometry setters from here on clear the display list so the next draw rebuilds
        /// it. The pen, scale and flag setters above do not.
        /// </summary>
        public float Position {
            get { return m_position; }
            set {
                m_position = value;
                ClearDisplayList();
            }
        }
        public float HeadLength {
            get { return m_head; }
            set {
                m_head = value;
                ClearDisplayList();
            }
        }
        public float HeadWidth {
            get { return m_width; }
            set {
                m_width = value;
                ClearDisplayList();
            }
        }
        public bool FilledHead {
            get { return m_fill; }
            set {
                m_fill = value;
                ClearDisplayList();
            }
        }

        /// <summary>
        /// m_isView3D must be set before InitContexMenu runs, because the menu leaves out Zoom to
        /// Layer for 3D views.
        /// </summary>
        public ADCPLayer(int id, bool isView3D = false) : base(id) {
            m_isView3D = isView3D;
            m_line = new System.Drawing.Pen(System.Drawing.Color.Red, 2.0f);
            m_type = ViewLayers.LayerType.ADCP;
            m_formats = new LayerType[] { ViewLayers.LayerType.ADCP };
            uint dpiX, dpiY;
            // With 100 % display scaling this gives 96, and with 150 % it gives 144.
            Screen.PrimaryScreen.GetDpi(DpiType.Effective, out dpiX, out dpiY);
            m_scale = dpiX;
            InitContexMenu();
        }

        public override void SetCoordSys(CoordinateSystem coordSys, bool update = false) {
            if (coordSys == _coordSys) return;
            // Points move only when update is true and a previous system is known. Otherwise only
            // the base layer records the new system.
            if (_coordSys != null && update) {
                try {
                    var trans = Cartography.GetCoordTrans(_coordSys, coordSys);
                    // All new positions are computed before any is written. A transform that
                    // throws part way through therefore leaves every ensemble at its old position.
                    var moved = new List<(EnsembleData, double, double)>();
                    foreach (var obj in m_objects) {
                        if (obj is EVRALIX.Common.DataFormats.DeploymentData) {
                            var adcp = (EVRALIX.Common.DataFormats.DeploymentData)obj;
                            foreach (var ens in adcp.Ensembles) {
                                (double _x, double _y) = Cartography.Transform(trans, ens.X, ens.Y);
                                moved.Add((ens, _x, _y));
                            }
                        }
                    }
                    foreach (var m in moved) {
                        m.Item1.X = m.Item2;
                        m.Item1.Y = m.Item3;
                    }
                }
                catch (Exception ex) {
                    // After a failure the error is shown and base.SetCoordSys is skipped, so the
                    // layer keeps its old system along with the unchanged coordinates.
                    EVRALIX.Common.SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
            }
            base.SetCoordSys(coordSys, update);
        }

        public override void Draw(Viewer viewer) {
            // Nothing is drawn while the layer is hidden or IsReDrawn is set.
            if (!m_visible || IsReDrawn) return;
            UpdateTransformations(viewer);
            var cpsSize = viewer.Distance(m_scale, _fromViewer);
            foreach (var obj in m_objects) {
                if (obj is EVRALIX.Common.DataFormats.DeploymentData) {
                    var adcp = (EVRALIX.Common.DataFormats.DeploymentData)obj;
                    // With the filter on and a date set, only deployments that CheckTime accepts
                    // for m_date within m_tolminutes are drawn. Otherwise every deployment is
                    // drawn.
                    if (m_checktime && m_date != DateTime.MinValue) {
                        if (adcp.CheckTime(m_date, m_tolminutes)) {
                            adcp.Draw(viewer, _toViewer, m_line, m_vector, m_position, m_head, m_width, m_fill, cpsSize, ShowTransect);
                        }
                    }
                    else {
                        adcp.Draw(viewer, _toViewer, m_line, m_vector, m_position, m_head, m_width, m_fill, cpsSize, ShowTransect);
                    }
                }
            }
        }

        /// <summary>
        /// Only stores the filter values; it does not redraw.
        /// </summary>
        public void UpdateTime(DateTime date, double tolMinute) {
            m_date = date;
            m_tolminutes = (float)tolMinute;
        }

        /// <summary>
        /// Draws an arrow with GDI+ from pt1 to pt2. The head base sits m_head of the way back from
        /// pt2. The barbs are offset from that base across the shaft by m_width times dy and dx.
        /// </summary>
        public void DrawArrow(System.Drawing.Graphics g, PointF pt1, PointF pt2) {
            float dx = pt2.X - pt1.X;
            float dy = pt2.Y - pt1.Y;
            float wx = m_width * dy;
            float wy = m_width * dx;

            PointF bpt = new PointF(pt2.X - m_head * dx, pt2.Y - m_head * dy);
            PointF[] pts = new PointF[3];
            pts[0] = pt2;
            pts[1] = new PointF(bpt.X + wx, bpt.Y - wy);
            pts[2] = new PointF(bpt.X - wx, bpt.Y + wy);

            // A pen of zero width skips the shaft but still draws the head.
            if (m_vector.Width > 0) {
                g.DrawLine(m_vector, pt1, pt2);
            }
            // A filled head is also outlined with the vector pen. An open head is two strokes from
            // the tip to the barbs.
            if (m_fill) {
                g.FillPolygon(new SolidBrush(m_vector.Color), pts);
                g.DrawPolygon(m_vector, pts);
            }
            else {
                g.DrawLine(m_vector, pts[0], pts[1]);
                g.DrawLine(m_vector, pts[0], pts[2]);
            }
        }

        public override System.Windows.Forms.ContextMenuStrip InitContexMenu() {
            m_menu = new System.Windows.Forms.ContextMenuStrip();
            m_menu.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Properties ...", null, new EventHandler(ChangePropertiesClick)));
            if (!m_isView3D)
                m_menu.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Zoom to Layer", null, new EventHandler(ViewExtentClick)));
            m_menu.Items.Add(new System.Windows.Forms.ToolStripMenuItem("Remove", null, new EventHandler(RemoveLayerClick)));
            return m_menu;
        }

        /// <summary>
        /// Opens the frmADCP dialog centred over the manager's parent. Only OK leads to the redraw,
        /// the data refresh and PropertiesChanged, in that order. An exception from the dialog is
        /// shown in a message box.
        /// </summary>
        public override void ChangePropertiesClick(object sender, EventArgs e) {
            var f = new EVRALIX.Common.ViewLayers.Settings.frmADCP(this);
            Utilities.SetControlCenter(Manager.Parent, f);
            try {
                if (f.ShowDialog(Manager.Parent) == DialogResult.OK) {
                    ReDraw();
                    m_manager.RefreshData(null);
                    OnPropertiesChanged(sender, e);
                }
            }
            catch (Exception ex) {
                EVRALIX.Common.SystemHelpers.DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// The working directory is switched to the file's folder while loading. Relative paths
        /// inside an .adcp file then resolve against that folder. The old directory is put back at
        /// the end.
        /// </summary>
        public override void LoadFromFile(string fileName, object options = null) {
            string curDir = Directory.GetCurrentDirectory();

            Environment.CurrentDirectory = Path.GetDirectoryName(fileName);
            string ext = Path.GetExtension(fileName).ToLower();
            // Bounds are reset here. LoadTecPlot extends them with each ensemble it reads.
            Bounds.Reset();
            if (ext == ".adcp") {
                var fi = new EVRALIX.Common.SystemHelpers.IniFile(fileName);
                string sel = "General";
                // Reads the base layer settings from the General section. The Files key in that
                // section gives the number of FileN entries to read.
                base.ReadIniFile(fi, sel);

                int n = fi.ReadInteger(sel, "Files", 0);
                // Existing deployments are cleared only for .adcp files. Loading a .txt or .plt
                // file adds to the current list.
                m_objects.Clear();
                sel = "Files";
                for (int i = 0; i < n; i++) {
                    // Entries are numbered from File1. A listed file that does not exist, or an
                    // empty entry, is skipped without notice.
                    string pfn = fi.ReadString(sel, String.Format("File{0}", i + 1), ""); ;
                    if (File.Exists(pfn)) {
                        var d = new DeploymentData();
                        d.ParseEnsembleFile(pfn);
                        m_objects.Add(d);
                    }
                }
                fi = null;
            }
            else if (ext == ".txt") {
                var d = new DeploymentData();
                d.ParseEnsembleFile(fileName);
                m_objects.Add(d);
            }
            else if (ext == ".plt") {
                LoadTecPlot(fileName);
            }
            FileName = fileName;
            ReDraw();
            Environment.CurrentDirectory = curDir;
        }
        public void LoadTecPlot(string fileName) {
            string str;
            if (!File.Exists(fileName)) {
                return;
            }
            DateTime time = DateTime.MinValue;
            try {
                using (StreamReader sr = new StreamReader(new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))) {
                    while (!sr.EndOfStream) {
                        // Empty lines are skipped.
                        str = sr.ReadLine();
                        if (string.IsNullOrEmpty(str)) {
                            continue;
                        }
                        // TITLE, VARIABLES and every other line that does not start with ZONE is
                        // passed over.
                        if (!str.ToUpper().StartsWith("TITLE") && !str.ToUpper().StartsWith("VARIABLES") && str.ToUpper().StartsWith("ZONE")) {
                            // For I=12,J=126 the product is n = 12 * 126 = 1512 data lines. A
                            // header with neither key leaves n at 1.
                            int n = 1;
                            var dd = new DeploymentData();
                            //ZONE T="BURGUNDY_DGPS_EW",I=12,J=126,F=POINT
                            str = str.Substring(5).Trim();
                            var arr = str.Split(',');
                            string method = "";
                            for (int i = 0; i < arr.Length; i++) {
                                arr[i] = arr[i].ToUpper().Trim();
                                if (arr[i].StartsWith("I=")) {
                                    n *= Utilities.ParseInt(arr[i].Substring(2));
                                }
                                else if (arr[i].StartsWith("J=")) {
                                    n *= Utilities.ParseInt(arr[i].Substring(2));
                                }
                                else if (arr[i].StartsWith("F=")) {
                                    method = arr[i].Substring(2);
                                }
                                else if (arr[i].StartsWith("T=")) {
                                    // Strips the T=" prefix and the closing quote: T="ABC" gives
                                    // ABC. The name is already upper-cased by the step above.
                                    var name = arr[i].Substring(3, arr[i].Length - 4);
                                    dd.Name = name;
                                    // The time carries over between zones and is passed to
                                    // ParseTime together with the new name.
                                    time = Utilities.ParseTime(name, time);
                                }
                            }
                            var lst_x = new List<double>();
                            var lst_y = new List<double>();
                            var lst_e = new List<float>();
                            var lst_n = new List<float>();
                            // Exactly n lines are read for each zone, blank or not. After the last
                            // line of the file ReadLine returns null, and that null is skipped.
                            // Lines without exactly four fields are dropped.
                            for (int i = 0; i < n; i++) {
                                str = sr.ReadLine();
                                if (!string.IsNullOrWhiteSpace(str)) {
                                    arr = Regex.Split(str.Trim(), @"\s+");
                                    if (arr.Length == 4) {
                                        lst_x.Add(Utilities.ParseDblSafe(arr[0]));
                                        lst_y.Add(Utilities.ParseDblSafe(arr[1]));
                                        lst_e.Add(Utilities.ParseFltSafe(arr[2]));
                                        lst_n.Add(Utilities.ParseFltSafe(arr[3]));
                                    }
                                }
                            }
                            // Every ensemble in a zone gets the zone's time.
                            for (int i = 0; i < lst_x.Count; i++) {
                                var ens = new EnsembleData() { Time = time, X = lst_x[i], Y = lst_y[i], MeanEast = lst_e[i], MeanNorth = lst_n[i] };
                                Bounds.Check(ens.X, ens.Y, 0);
                                dd.Ensembles.Add(ens);
                            }
                            // A zone that yields no ensembles adds no deployment.
                            if (dd.Ensembles.Count > 0) {
                                m_objects.Add(dd);
                            }
                        }
                    }
                }
            }
            catch (Exception ex) {
                // On a read error, deployments added before it stay in the layer.
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
        }

        /// <summary>
        /// Writes the .adcp project format that LoadFromFile reads. The General section holds the
        /// base layer settings, then the object count, then one FileN path for each DeploymentData.
        /// Numbering follows the object's index, so any gap is simply skipped on load.
        /// </summary>
        public override void WriteToFile(string fileName, CoordinateSystem coordSys) {
            try {
                using (StreamWriter fo = new StreamWriter(fileName)) {
                    base.WriteIniFile(fo, "General");
                    fo.WriteLine("Files={0}", m_objects.Count);
                    fo.WriteLine();
                    fo.WriteLine("[Files]");
                    for (int i = 0; i < m_objects.Count; i++) {
                        if (m_objects[i] is EVRALIX.Common.DataFormats.DeploymentData) {
                            var adcp = (EVRALIX.Common.DataFormats.DeploymentData)m_objects[i];
                            fo.WriteLine("File{0}={1}", i + 1, adcp.FileName);
                        }
                    }
                }
            }
            catch (Exception ex) {
                CommonLib.ShowReadWriteFileError(fileName, ex, true);
            }
        }

        /// <summary>
        /// Adds the arrow style after the base settings, using the same keys ReadIniFile reads. The
        /// vector pen is written through IniWriter.WritePen.
        /// </summary>
        public override void WriteIniFile(System.IO.StreamWriter fo, string Section) {
            base.WriteIniFile(fo, Section);
            IniWriter.WritePen(fo, "Vector", m_vector);
            fo.WriteLine("Position={0}", m_position);
            fo.WriteLine("Head={0}", m_head);
            fo.WriteLine("Width={0}", m_width);
            fo.WriteLine("Fill={0}", m_fill);
            fo.WriteLine("ShowTransect={0}", m_showtransect);
            fo.WriteLine("Scale={0}", m_scale);
        }

        public override void ReadIniFile(EVRALIX.Common.SystemHelpers.IniFile fi, string Section) {
            base.ReadIniFile(fi, Section);
            // Keeps the current vector pen when absent.
            m_vector = fi.ReadPen(Section, "Vector", m_vector);
            // Defaults for missing keys: position 0.5, head 0.5, width 0.075, no fill, transect
            // shown, and the scale the layer already has.
            m_position = (float)fi.ReadDouble(Section, "Position", 0.5f);
            m_head = (float)fi.ReadDouble(Section, "Head", 0.5f);
            m_width = (float)fi.ReadDouble(Section, "Width", 0.075f);
            m_fill = fi.ReadBoolean(Section, "Fill", false);
            m_showtransect = fi.ReadBoolean(Section, "ShowTransect", true);
            m_scale = (float)fi.ReadDouble(Section, "Scale", m_scale);

            // Once the settings are read, the data is reloaded from FileName if that file exists.
            if (File.Exists(FileName)) {
                LoadFromFile(FileName);
            }
        }
    }
}
