/*
 * Builds a model grid interactively, either by generating a uniform, expanding or polar grid or by
 * importing one, and hands the result out as an EFDC grid or a CVL grid. The constructor creates
 * one grid object per option. The option radio buttons point m_grid at the matching object through
 * SetGrid, which also switches the buttons that need a non-empty grid. The model's projection is
 * held in CoordSys, UtmZone and CoordSysType, is written through SetProjection, and is copied onto
 * a grid by ApplyProjection. A loaded layer goes through ResolveFileProjection and an imported
 * grid through ResolveGridProjection; both may ask the user and then call SettleProjection, which
 * keeps the model's projection, adopts the file's, or marks the data for conversion, while a
 * FileProjectionAnswers object lets later questions in the same load reuse earlier answers.
 */
using System;
using System.Windows.Forms;
using EVRALIX.Common.Griding;
using System.Drawing.Drawing2D;
using EVRALIX.Common.Enums;
using ProjNet.CoordinateSystems;
using EVRALIX.Data.Components;
using EVRALIX.EFDC;
using System.IO;
using EVRALIX.Common.Graphics;
using System.Drawing;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Common.Mapping;
using ProjNet.CoordinateSystems.Transformations;

namespace EVRALIX
{
    public partial class frm_GridGeneration : System.Windows.Forms.Form
    {
        /// <summary>
        /// The 2D view that drawing goes through. SetProjection keeps its UTM zone and geographic
        /// flag in step with the form's projection.
        /// </summary>
        protected Graph2D m_view2d = new Graph2D();
        /// <summary>
        /// The off-screen image that panel2_Paint copies to the panel. In Motion mode it is drawn
        /// shifted by the drag offset rather than redrawn.
        /// </summary>
        protected Bitmap m_bmp = null;
        protected Bounds m_bounds = new Bounds();
        /// <summary>
        /// Selects how panel2_Paint draws: a zoom rectangle over the image, a shifted image, or the
        /// plain image.
        /// </summary>
        protected MouseMode m_mode = MouseMode.None;
        /// <summary>
        /// m_prev and m_last are the drag's start and current points. They give the zoom
        /// rectangle's corners in ZoomWindow mode and the image offset in Motion mode.
        /// </summary>
        protected PointF m_prev, m_last, m_pos;
        protected ContextMenuStrip m_menu = new ContextMenuStrip();
        protected object m_selection;
        protected bool m_ready;

        /// <summary>
        /// Builds the form in a fixed order: icons, double buffering, the four grid objects and
        /// their events, then selection of the uniform grid as the active one. The release text
        /// passed in is shown as the version label.
        /// </summary>
        public frm_GridGeneration(string ReleaseVersion)
        {
            this.InitializeComponent();

            // One 16-pixel icon is rendered once, and the same Bitmap instance is assigned to all
            // sixteen calculator buttons in the list below.
            Bitmap calc = Common.Graphics.Icons.Render("calculator", 16, this);
            foreach (Button b in new Button[] { this.btnCalUCellCnt, this.btnCalUCellSize, this.btnCalUPtUR,
                this.btnCalUPtLL, this.btnCalECellCnt, this.btnCalEFactor, this.btnCalEEndSize, this.btnCalEStartSize, this.btnCalEPtUR,
                this.btnCalEPtLL, this.btnCalPNumR, this.btnCalPNumA, this.btnCalPIncA, this.btnCalPPt0, this.btnCalPStartA, this.btnCalPEndA }) {
                b.Image = calc;
            }

            // Enable double buffering on the 2D display panel to prevent redraw flickering.
            typeof(System.Windows.Forms.Panel).InvokeMember("DoubleBuffered", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.SetProperty, null, this.panel2, new object[] { true});

            // The uniform grid is the only grid made visible here, which matches its selection by
            // SetGrid further down.
            this.m_grd_rec = new RegularGrid();
            this.m_grd_rec.OnControlUpdated += OnUniformGridControlUpdated;
            this.m_grd_rec.OnControlRotated += OnGridDomainRotated;
            this.m_grd_rec.Visible = true;

            // The expanding grid reports focal moves and control edits, and it shares the rotation
            // handler with the uniform grid.
            this.m_grd_ext = new RectangularGrid();
            this.m_grd_ext.OnFocalMoved += new System.EventHandler(this.OnExtGridFocalMoved);
            this.m_grd_ext.OnControlUpdated += new System.EventHandler(this.OnExtGridControlUpdated);
            this.m_grd_ext.OnControlRotated += OnGridDomainRotated;

            // The polar grid has focal and control handlers but no rotation handler.
            this.m_grd_pol = new PolarGrid();
            this.m_grd_pol.OnFocalMoved += new System.EventHandler(this.OnPolarGridFocalMoved);
            this.m_grd_pol.OnControlUpdated += new System.EventHandler(this.OnPolarGridControlUpdated);

            // The grid that imports fill. No events are wired to it, and SetProjection stamps the
            // projection on it whether or not it is the active grid.
            this.m_grd_imp = new RegularGrid();

            // Making the uniform grid active also sets the OK, export and cell-type buttons from
            // its current size.
            this.SetGrid(this.m_grd_rec);

            // With all three groups docked to the top and the radio handler showing at most one of
            // them, the visible group sits at the top of its container.
            this.grpExpanding.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpUniform.Dock = System.Windows.Forms.DockStyle.Top;
            this.grpPolar.Dock = System.Windows.Forms.DockStyle.Top;

            this.lblVersion.Text = ReleaseVersion;
            // Mirrors the radio handler: the import button is usable only while the import option
            // is checked.
            this.btnImportGrids.Enabled = this.rdbImportGrid.Checked;
        }

        /// <summary>
        /// Returns null when there is no active grid or either dimension is zero. Otherwise it
        /// first stamps the form's projection onto the active grid, as a side effect, and then
        /// builds a new EFDC grid on every read. The new grid is allocated four larger than the
        /// source in each direction; for example, NX 10 and NY 8 give a 14 by 12 EFDC grid. IsReady
        /// is read from the cell count after CheckCellMap, so a grid whose codes yield no cells
        /// comes back as not ready instead of null.
        /// </summary>
        public EFDC.Grid EFDC_Grid
        {
            get
            {
                if (m_grid == null || m_grid.NX == 0 || m_grid.NY == 0) return null;
                ApplyProjection(m_grid);

                int nx = m_grid.NX + 4, ny = m_grid.NY + 4;
                EFDC.Grid grd = new EFDC.Grid(nx, ny, null as IGridMediator);
                grd.CoordSys = m_grid.CoordSys;
                
                grd.SetGridNodes(m_grid.X, m_grid.Y, m_grid.Z, m_grid.Code);
                grd.CheckCellMap();
                grd.IsReady = grd.Cells.Count > 0;
                grd.CheckNeighbourConnections();
                return grd;
            }
        }

        /// <summary>
        /// Uses the same null rule as EFDC_Grid, but applies no projection and passes only X, Y and
        /// the cell codes, without Z. A new CVL grid is built on each read.
        /// </summary>
        public CVL_Grid CVLGrid
        {
            get
            {
                if (m_grid == null || m_grid.NX == 0 || m_grid.NY == 0) return null;
                CVL_Grid grd = new CVL_Grid(1, false);
                grd.SetGridNodes(m_grid.X, m_grid.Y, m_grid.Code);
                return grd;
            }
        }

        protected RegularGrid m_grd_rec = null;
        protected RectangularGrid m_grd_ext = null;
        protected PolarGrid m_grd_pol = null;
        protected RegularGrid m_grd_imp = null;

        /// <summary>
        /// The grid that the selected option works on, set through SetGrid so the dependent buttons
        /// follow it.
        /// </summary>
        protected RegularGrid m_grid = null;
        /// <summary>
        /// Enables OK, export and cell-type editing only when a grid exists and both NX and NY are
        /// positive. A null grid or a zero dimension disables all three.
        /// </summary>
        private void GridChanged()
        {
            if (m_grid == null || m_grid.NX <= 0 || m_grid.NY <= 0)
            {
                this.btnSetCellType.Enabled = false;
                this.btnOK.Enabled = false;
                this.btnExportGrid.Enabled = false;
            }
            else
            {
                this.btnSetCellType.Enabled = true;
                this.btnOK.Enabled = true;
                this.btnExportGrid.Enabled = true;
            }
        }
        private void SetGrid(RegularGrid value)
        {
            m_grid = value;
            this.GridChanged();
        }

        /// <summary>
        /// The model's projection. UTM zone 0 together with a null CoordSys means no projection has
        /// been chosen (see HasNoProjection).
        /// </summary>
        public int UtmZone = 0;
        public CoordSysOpt CoordSysType = CoordSysOpt.None;
        public CoordinateSystem CoordSys = null;

        // Sweeps a grid onto the form-level projection.
        private void ApplyProjection(RegularGrid grid)
        {
            // A null grid is ignored, so callers can pass m_grid before any option has set it.
            if (grid == null) return;
            grid.UTMZone = this.UtmZone;
            grid.CoordSysOpt = this.CoordSysType;
            grid.CoordSys = this.CoordSys;
        }
        /// <summary>
        /// Re-entrancy guard. Assigning txtZone.Text and chkGeoCoords.Checked below raises their
        /// change events, and the flag makes any nested SetProjection call return at once instead
        /// of looping.
        /// </summary>
        private bool m_settingProjection = false;
        CoordinateSystem m_uniformDisplayCS = null;
        /// <summary>
        /// Writes the three projection fields together, then brings the zone box, the geographic
        /// check box, the summary text, the view, the import grid, the active grid and the unit
        /// labels into line with them. The finally block clears the guard even when an update
        /// throws.
        /// </summary>
        private void SetProjection(CoordinateSystem coordSys, int utmZone, CoordSysOpt opt)
        {
            if (m_settingProjection)
                return;

            // A Projected choice with zone 0 names no UTM zone. It becomes Custom when a
            // coordinate system object is given and None otherwise. For example, Projected, zone 0
            // and a null system are stored as None.
            if (opt == CoordSysOpt.Projected && utmZone == 0) opt = coordSys != null ? CoordSysOpt.Custom : CoordSysOpt.None;
            m_settingProjection = true;
            try
            {
                this.CoordSys = coordSys;
                this.UtmZone = utmZone;
                this.CoordSysType = opt;
                m_uniformDisplayCS = null;

                // The text is only assigned when it differs, so an unchanged zone raises no
                // TextChanged.
                if (this.txtZone.Text != utmZone.ToString())
                    this.txtZone.Text = utmZone.ToString();
                // The geographic option is only offered once a UTM zone is set, because it depends
                // on that zone.
                this.chkGeoCoords.Enabled = utmZone != 0;
                this.chkGeoCoords.Checked = opt == CoordSysOpt.Geographic;

                this.txbUtmZone.Text = Cartography.GetCoordSysType(opt, utmZone, coordSys);

                this.m_view2d.UTMZone = utmZone;
                this.m_view2d.isGeoCoordinate = opt == CoordSysOpt.Geographic;

                this.m_grd_imp.UTMZone = utmZone;
                this.m_grd_imp.CoordSysOpt = opt;
                this.m_grd_imp.CoordSys = coordSys;

                ApplyProjection(m_grid);

                this.UpdateUnitLabels();
            }
            finally { m_settingProjection = false; }
        }

        // One sentence on the error, from the innermost exception (the one naming the line).
        // The stack line under it is enough to report the reader.
        private static void ShowLoadError(string fileName, Exception ex)
        {
            // Walks to the innermost exception, then builds the message from its type name and
            // text. The file name is put in front when one is given. Only the first stack line is
            // appended: a trace beginning "   at A.B()" followed by a newline adds "at A.B()". A
            // trace with no newline is used whole after trimming.
            Exception e = ex; while (e.InnerException != null) e = e.InnerException;
            string m = e.GetType().Name + ": " + e.Message;
            if (!String.IsNullOrEmpty(fileName)) m = Path.GetFileName(fileName) + "\n\n" + m;
            string st = e.StackTrace ?? "";
            int nl = st.IndexOf('\n');
            string at = (nl > 0 ? st.Substring(0, nl) : st).Trim();
            if (at.Length > 0) m = m + "\n\n" + at;
            MessageBox.Show(m, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        // A layer's own declared projection, when it carries one other than the system
        // assumed for data that declares none.
        private static CoordinateSystem DeclaredCoordSys(Layer layer, CoordinateSystem assumed)
        {
            // A null layer, a layer with no system, or a layer whose system equals the assumed one
            // under == all count as undeclared and give null.
            CoordinateSystem cs = layer == null ? null : layer.CoordSys;
            if (cs == null || cs == assumed) return null;
            return cs;
        }

        // None set yet: nothing to convert into. Accepting the file's own projection is then
        // both exact and the only option.
        private bool HasNoProjection
        {
            // True only when neither an explicit system nor a UTM zone is set.
            get { return this.CoordSys == null && this.UtmZone == 0; }
        }

        // Only while nothing is loaded: taking the file's projection over must not switch the
        // model out from under grids, data and polygons already in it.
        private bool CanAdoptFileProjection
        {
            get
            {
                // True only when no polygons and no map layers are loaded and the active grid is
                // absent or has a zero dimension.
                return this.m_polygons.Count == 0 && this.lstMap.Items.Count == 0 &&
                       (this.m_grid == null || (this.m_grid.NX <= 0 || this.m_grid.NY <= 0));
            }
        }

        private CoordinateSystem ModelCoordSys
        {
            // Uses the explicit system when set. Otherwise it builds one from the UTM zone and the
            // geographic flag.
            get { return this.CoordSys ?? Cartography.GetCoordSys(this.UtmZone, this.CoordSysType == CoordSysOpt.Geographic); }
        }

        // Data in degrees against a metric model, or in metres against a geographic one, is
        // miles off: ask what it is in.
        private bool NeedsProjectionAnswer(OverlayLayer layer)
        {
            // A null or empty layer has no bounds to judge by, so the answer then rests only on
            // whether any projection is set.
            return this.NeedsProjectionAnswer(layer == null || layer.Objects.Count == 0 ? null : layer.Bounds);
        }
        private bool NeedsProjectionAnswer(Bounds bounds)
        {
            if (this.HasNoProjection) return true;
            if (bounds == null) return false;

            // The flag is true when any bound exceeds 360 in magnitude, a range degrees cannot
            // reach, so it marks metric-looking data. The method asks when that flag matches the
            // model being geographic. Bounds around 500000 against a UTM model give true against
            // false, so no question is asked. Bounds between -80 and -79 against the same model
            // give false against false, so it asks. Data with no bounds is only asked about when
            // no projection is set.
            bool looksGeographic = Math.Abs(bounds.Min.X) > 360 || Math.Abs(bounds.Max.X) > 360 ||
                                   Math.Abs(bounds.Min.Y) > 360 || Math.Abs(bounds.Max.Y) > 360;
            return looksGeographic == (this.CoordSysType == CoordSysOpt.Geographic);
        }

        // File neither declares a projection nor is one already set, or the data does not look
        // like its assumed system; ask what it is in rather than leave the data out of view on an
        // unaccepted assumption.
        // None when no projection is chosen, which the caller reads as a refusal.
        private CoordinateSystem AskFileProjection(string fileName)
        {
            // The dialog opens preset to the model's current projection. Cancelling returns null.
            // Otherwise the result is the chosen system, or one built from the chosen zone and
            // geographic flag.
            frmProjection frm = new frmProjection(this.ModelCoordSys, this.UtmZone, this.CoordSysType);
            frm.TopLabel = Path.GetFileName(fileName) + " carries no coordinate system - the format records none and there is no " +
                           ".prj beside it.\n\nWhat are its coordinates in?";
            frm.TopLabelVisible = true;
            frm.StartPosition = FormStartPosition.CenterParent;
            Common.Utilities.SetControlCenter(this, frm);
            if (frm.ShowDialog(this) != DialogResult.OK) return null;
            return frm.CoordSys ?? Cartography.GetCoordSys(frm.UtmZone, frm.CoordSysOpt == CoordSysOpt.Geographic);
        }

        /// <summary>
        /// When adopting the file's projection is allowed, the box offers Yes (convert), No (adopt)
        /// and Cancel. When it is not allowed, only OK and Cancel are offered, and OK is returned
        /// as Yes so callers only ever handle Yes, No and Cancel.
        /// </summary>
        private DialogResult AskProjectionMismatch(string fileName, CoordinateSystem declared, int zone, CoordSysOpt opt, bool adopt)
        {
            string ok = adopt ? "Yes" : "OK";
            string m = String.Format("{0} is in:\n     {1}\n\nThis model is set to:\n     {2}\n\n{3} - convert the file into the model's projection. It lands in the right place against " +
                                     "everything else on this form, and the model's projection is unchanged.\n\n{4}Cancel - do not load this file.",
                                     Path.GetFileName(fileName), Cartography.GetCoordSysType(opt, zone, declared), Cartography.GetCoordSysType(this.CoordSysType, this.UtmZone, this.CoordSys), ok,
                                     adopt ? "No - leave the coordinates as they are and make the file's projection the model's. The grid, the Grid+ export and the new EFDC " +
                                             "model all carry it.\n\n" : "Taking the file's projection instead is not offered here: data is already loaded and nothing would convert it, so " +
                                             "it would silently end up somewhere else.\n\n");
            DialogResult dr = MessageBox.Show(m, "Coordinate System Mismatch",
                adopt ? MessageBoxButtons.YesNoCancel : MessageBoxButtons.OKCancel, MessageBoxIcon.Warning);
            return dr == DialogResult.OK ? DialogResult.Yes : dr;
        }

        // Brings one loaded layer's coordinates into the model's projection, asking about a
        // layer that does not declare one and about a layer that declares another, and caching
        // an answer for the same layer within one load.
        private bool ResolveFileProjection(string fileName, OverlayLayer layer, CoordinateSystem assumed, FileProjectionAnswers answers)
        {
            // For an undeclared layer that needs an answer, the answer cached for this load is
            // reused, or else the user is asked. A refusal stops the load. The answer is then
            // cached and tagged on the layer with false as the second argument. True is passed
            // only when SettleProjection asks for conversion, and then the target is the model's
            // system.
            CoordinateSystem declared = DeclaredCoordSys(layer, assumed);
            if (declared == null)
            {
                if (!this.NeedsProjectionAnswer(layer)) return true;

                declared = answers.Undeclared ?? this.AskFileProjection(fileName);
                if (declared == null) return false;
                answers.Undeclared = declared;
                layer.SetCoordSys(declared, false);
            }

            bool convert;
            if (!this.SettleProjection(fileName, declared, this.CanAdoptFileProjection, answers, out convert)) return false;

            if (convert) layer.SetCoordSys(this.ModelCoordSys, true);
            return true;
        }

        // Settles which projection wins and reports whether the new data is to be carried into
        // it. False is "do not load this file at all".
        private bool SettleProjection(string fileName, CoordinateSystem declared, bool canAdopt,
            FileProjectionAnswers answers, out bool convert)
        {
            convert = false;

            // Classifies the declared system: geographic systems become Geographic, a nonzero UTM
            // zone becomes Projected, and anything else becomes Custom. Two Custom systems only
            // count as the same when their parameters match, because zone and option alone cannot
            // tell them apart.
            int zone = Cartography.GetUtmZone(0, declared);
            CoordSysOpt opt = Cartography.IsGeographic(declared) ? CoordSysOpt.Geographic :
                              (zone != 0 ? CoordSysOpt.Projected : CoordSysOpt.Custom);

            bool same = (zone == this.UtmZone && opt == this.CoordSysType);
            if (same && opt == CoordSysOpt.Custom) same = this.CoordSys != null && this.CoordSys.EqualParams(declared);
            if (same) return true;

            // With no model projection yet, the file's projection is taken over silently. There is
            // nothing to convert into.
            if (this.HasNoProjection)
            {
                this.SetProjection(declared, zone, opt);
                return true;
            }

            // A Yes given earlier in this load is reused, so later files convert without asking. A
            // No is not cached. It makes the file's projection the model's, so a following file in
            // that projection then counts as the same.
            DialogResult dr = answers.Convert ? DialogResult.Yes : this.AskProjectionMismatch(fileName, declared, zone, opt, canAdopt);
            if (dr == DialogResult.Cancel) return false;
            if (dr == DialogResult.No)
            {
                this.SetProjection(declared, zone, opt);
                return true;
            }

            answers.Convert = true;
            convert = true;
            return true;
        }

        // Settles which projection wins for an imported grid and builds the transform that
        // carries its nodes into the model's. Null when there is nothing to carry over.
        // False is "do not import this file at all".
        private bool ResolveGridProjection(string fileName, RegularGrid grid, bool canAdopt, FileProjectionAnswers answers, out ICoordinateTransformation trans)
        {
            // Unlike ResolveFileProjection, the adopt permission is passed in rather than read
            // from the form's state.
            trans = null;

            CoordinateSystem declared = grid.CoordSys;
            if (declared == null)
            {
                // An earlier "keep as it is" answer in this load, or coordinates that match the
                // model's kind, import the grid untouched with no transform.
                if (answers.UndeclaredAsIs || !this.NeedsProjectionAnswer(NodeBounds(grid))) return true;

                if (answers.Undeclared == null)
                {
                    frmProjection frm = new frmProjection(this.ModelCoordSys, this.UtmZone, this.CoordSysType);
                    frm.TopLabel = Path.GetFileName(fileName) + " carries no coordinate system.\n\nWhat are its coordinates in?";
                    frm.TopLabelVisible = true;
                    frm.StartPosition = FormStartPosition.CenterParent;
                    Common.Utilities.SetControlCenter(this, frm);
                    if (frm.ShowDialog(this) != DialogResult.OK) return false;

                    CoordinateSystem cs = frm.CoordSys ?? Cartography.GetCoordSys(frm.UtmZone, frm.CoordSysOpt == CoordSysOpt.Geographic);
                    // A dialog that is confirmed but yields no system means "import as it is".
                    // This is remembered, so further grids in the same load are not asked.
                    if (cs == null) { answers.UndeclaredAsIs = true; return true; }
                    answers.Undeclared = cs;
                }
                declared = answers.Undeclared;
            }

            bool convert;
            if (!this.SettleProjection(fileName, declared, canAdopt, answers, out convert)) return false;
            if (!convert) return true;

            // The transform runs from the declared system to the model's. If no transform can be
            // built, the import is refused rather than the nodes being left unconverted.
            trans = Cartography.GetCoordTrans(declared, this.ModelCoordSys);
            if (trans == null)
            {
                MessageBox.Show(Path.GetFileName(fileName) + " could not be converted into the model's projection and has not been imported.",
                                "Coordinate System", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            return true;
        }

        // The extent of a grid's live nodes. Null when the grid has none.
        private static Bounds NodeBounds(RegularGrid grid)
        {
            // Nodes run from 0 to NX and from 0 to NY inclusive. Only nodes with a code from 1 to
            // 8 extend the bounds. Missing X or Code arrays, or no qualifying node, give null.
            if (grid.X == null || grid.Code == null) return null;
            Bounds b = new Bounds(); b.Reset();
            bool any = false;
            for (int j = 0; j <= grid.NY; j++)
                for (int i = 0; i <= grid.NX; i++)
                    if (grid.Code[i, j] > 0 && grid.Code[i, j] < 9)
                    {
                        b.Check(grid.X[i, j], grid.Y[i, j], 0, false);
                        any = true;
                    }
            return any ? b : null;
        }

        // A grid that never had a projection set is written with UTM zone 0, which the reader
        // takes as meaning decimal degrees. Against a metric model that is a grid hundreds of
        // miles off, with no hint where it went, so say so here, where the file is about to be written.
        private bool ConfirmProjectionBeforeExport()
        {
            // Only matters when no projection is set. The grid is judged metric from its maximum
            // corner alone; for example, a Max.X of 512000 counts as metric, while degree-sized
            // values export without a warning.
            if (!this.HasNoProjection) return true;
            bool metric = Math.Abs(m_grid.Bounds.Max.X) > 360 || Math.Abs(m_grid.Bounds.Max.Y) > 360;
            if (!metric) return true;

            DialogResult dr = MessageBox.Show(
                "No map projection has been set for this model, so the exported grid will be written with UTM zone 0.\n\n" +
                "The grid coordinates are in metres, and a reader given zone 0 treats them as longitude/latitude, which puts " +
                "the grid nowhere near the model.\n\nSet the projection now?",
                "No Map Projection", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning);
            // Cancel aborts the export and No exports with zone 0. Yes opens the projection
            // definition and lets the export go ahead only if a projection was actually set there.
            if (dr == DialogResult.Cancel) return false;

            if (dr == DialogResult.Yes)
            {
                this.btnDefine_Click(this, EventArgs.Empty);
                return !this.HasNoProjection;
            }
            return true;
        }

        private void frm_GridGeneration_Load(object sender, EventArgs e)
        {
            // Hooks the wheel on the drawing panel, fits the view, selects the import option, and
            // fills in the projection summary and unit labels from the current fields.
            this.panel2.MouseWheel += new MouseEventHandler(this.panel2_MouseWheel);
            this.ViewFullExtent();
            this.rdbImportGrid.Checked = true;
            this.txbUtmZone.Text = Cartography.GetCoordSysType(this.CoordSysType, this.UtmZone, this.CoordSys);
            this.UpdateUnitLabels();
        }

        private void frm_GridGeneration_Resize(object sender, EventArgs e)
        {
            this.ChangeViewSize();
        }

        /// <summary>
        /// Shared by the option radio buttons. CheckedChanged also fires on the button being
        /// unchecked, so that call returns early. Every option-dependent control is first reset to
        /// its default, and then the case for the Tag turns on what the option needs.
        /// </summary>
        private void radioButton1_CheckedChanged(object sender, EventArgs e)
        {
            if (!(sender as RadioButton).Checked) return;

            // Convert.ToInt16 turns a null Tag into 0 and a string Tag such as "2" into 2. A value
            // outside 0 to 3 matches no case, which leaves all three parameter groups hidden.
            short option = Convert.ToInt16((sender as RadioButton).Tag);
            this.grpUniform.Visible = false;
            this.grpExpanding.Visible = false;
            this.grpPolar.Visible = false;

            this.btnImportGrids.Enabled = this.rdbImportGrid.Checked;

            this.btnGenerate.Visible = true;
            this.btnSetCellType.Visible = true;
            this.btnLoadParam.Enabled = true;
            this.btnSaveParam.Enabled = true;
            this.groupBox3.Enabled = true;
            this.groupBox4.Enabled = true;
            this.chkSameProjection.Enabled = false;

            switch (option)
            {
                case 0:
                    this.grpUniform.Visible = true;
                    SetGrid(m_grd_rec);
                    break;
                case 1:
                    this.grpExpanding.Visible = true;
                    SetGrid(m_grd_ext);
                    break;
                case 2:
                    this.grpPolar.Visible = true;
                    SetGrid(m_grd_pol);
                    break;
                // Import has no parameters to edit, load or save, and generation does not apply to
                // it. The same-projection option is only offered here.
                case 3:
                    this.btnLoadParam.Enabled = false;
                    this.btnSaveParam.Enabled = false;
                    this.groupBox3.Enabled = false;
                    this.groupBox4.Enabled = false;
                    SetGrid(m_grd_imp);
                    this.btnGenerate.Visible = false;
                    this.btnSetCellType.Visible = false;
                    this.chkSameProjection.Enabled = true;
                    break;
            }
            // Each generated grid's visibility follows its parameter group. The imported grid's
            // visibility is not changed here.
            this.m_grd_rec.Visible = this.grpUniform.Visible;
            this.m_grd_ext.Visible = this.grpExpanding.Visible;
            this.m_grd_pol.Visible = this.grpPolar.Visible;
            // Generation is offered only when a grid is active and the import button is disabled.
            this.btnGenerate.Enabled = this.m_grid != null && !this.btnImportGrids.Enabled;

            // The view is fitted to the active grid when it is non-empty, and to the polygons
            // otherwise.
            if (m_grid != null && m_grid.NX > 0 && m_grid.NY > 0)
            {
                UpdateBound(m_grid.Bounds.Min, m_grid.Bounds.Max, true);
            }
            else if (this.m_polygons != null)
            {
                UpdateBound(this.m_polygons.Bounds.Min, this.m_polygons.Bounds.Max, true);
            }

            this.ViewFullExtent();
            this.ReDraw();
        }

        private void panel2_Resize(object sender, EventArgs e)
        {
            this.ChangeViewSize();
        }

        private void panel2_Paint(object sender, PaintEventArgs e)
        {
            switch (m_mode)
            {
                case MouseMode.ZoomWindow: // Zoom
                    e.Graphics.DrawImage(m_bmp, 0, 0);
                    {
                        RectangleF rect = Graph2D.Rectangle(m_prev, m_last);

                        e.Graphics.DrawRectangle(Pens.Black, rect.X, rect.Y, rect.Width, rect.Height);
                    }
                    break;
                case MouseMode.Motion:
                    // The cached image is drawn offset by the drag distance. A drag from (100, 50)
                    // to (130, 40) draws it at (30, -10).
                    e.Graphics.DrawImage(m_bmp, m_last.X - m_prev.X, m_last.Y - m_prev.Y);
                    break;
                default:
                    e.Graphics.DrawImage(m_bmp, 0, 0);
                    break;
            }
        }

        #region Mouse Effects

        /// <summary>
        /// The polygons loaded on this form. Their count decides whether a file's projection may be
        /// adopted, and their bounds frame the view when no grid is built.
        /// </summary>
        protected OverlayLayer m_polygons = new OverlayLayer();

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.GroupBox groupBox4;
        /// <summary>
        /// Its item count is one of the conditions read by CanAdoptFileProjection.
        /// </summary>
        private System.Windows.Forms.ListBox lstMap;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.ListBox lstPolygons;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton rdbPolar;
        private System.Windows.Forms.RadioButton rdbExpanding;
        private System.Windows.Forms.RadioButton rdbUniform;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.GroupBox grpUniform;
        private System.Windows.Forms.TextBox txtURA;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.TextBox txtUNY;
        private System.Windows.Forms.TextBox txtUNX;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TextBox txtUDY;
        private System.Windows.Forms.TextBox txtUDX;
        private System.Windows.Forms.Label lblUniformCellSize;
        private System.Windows.Forms.TextBox txtUY2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox txtUX2;
        private System.Windows.Forms.Label lblUniformUR;
        private System.Windows.Forms.TextBox txtUY1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtUX1;
        private System.Windows.Forms.Label lblUniformLL;
        private System.Windows.Forms.Button btnGenerate;
        private System.Windows.Forms.GroupBox grpPolar;
        private System.Windows.Forms.TextBox txtPNA;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.TextBox txtPMaxR;
        private System.Windows.Forms.TextBox txtPMinR;
        private System.Windows.Forms.Label lblPolarRadius;
        private System.Windows.Forms.TextBox txtPDA;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.TextBox txtPEA;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.TextBox txtPSA;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.TextBox txtPY0;
        private System.Windows.Forms.TextBox txtPX0;
        private System.Windows.Forms.Label lblPolarFocal;
        private System.Windows.Forms.GroupBox grpExpanding;
        private System.Windows.Forms.TextBox txtENX;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.TextBox txtEYG;
        private System.Windows.Forms.TextBox txtEXG;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.TextBox txtEMaxDY;
        private System.Windows.Forms.TextBox txtEMaxDX;
        private System.Windows.Forms.TextBox txtEMinDY;
        private System.Windows.Forms.Label lblExpandingMaxCell;
        private System.Windows.Forms.TextBox txtEMinDX;
        private System.Windows.Forms.Label lblExpandingMinCell;
        private System.Windows.Forms.TextBox txtEY1;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.TextBox txtEX1;
        private System.Windows.Forms.Label lblExpandingLL;
        private System.Windows.Forms.TextBox txtPAR;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.TextBox txtPNR;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.TextBox txtERA;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.TextBox txtENY;
        private System.Windows.Forms.TextBox txtEY2;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.TextBox txtEX2;
        private System.Windows.Forms.Label lblExpandingUR;
        private System.Windows.Forms.Button btnCalUCellCnt;
        private System.Windows.Forms.Button btnCalUCellSize;
        private System.Windows.Forms.Button btnCalUPtUR;
        private System.Windows.Forms.Button btnCalUPtLL;
        private System.Windows.Forms.Button btnCalECellCnt;
        private System.Windows.Forms.Button btnCalEFactor;
        private System.Windows.Forms.Button btnCalEEndSize;
        private System.Windows.Forms.Button btnCalEStartSize;
        private System.Windows.Forms.Button btnCalEPtUR;
        private System.Windows.Forms.Button btnCalEPtLL;
        private System.Windows.Forms.TextBox txtEY0;
        private System.Windows.Forms.TextBox txtEX0;
        private System.Windows.Forms.Label lblExpandingFocal;
        private System.Windows.Forms.Button btnCalPNumR;
        private System.Windows.Forms.Button btnCalPNumA;
        private System.Windows.Forms.Button btnCalPIncA;
        private System.Windows.Forms.Button btnCalPEndA;
        private System.Windows.Forms.Button btnCalPStartA;
        private System.Windows.Forms.Button btnCalPPt0;
        private System.Windows.Forms.ContextMenuStrip MapContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem MapAddFilesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem MapToggleSelectedOnOffToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem MapExportSelectedToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem MapExportAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem MapRemovedSelectedToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem MapClearAllToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip PolygonContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem PolygonLoadFromFilesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem PolygonExportSelectedToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem PolygonExportAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem PolygonRemoveSelectedToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem PolygonClearAllToolStripMenuItem;
        private System.Windows.Forms.Button btnExportGrid;
        private System.Windows.Forms.Button btnSetCellType;
        private System.Windows.Forms.Button btnImportGrids;
        private System.Windows.Forms.RadioButton rdbImportGrid;
        /// <summary>
        /// Shows the UTM zone. SetProjection only rewrites it when the zone actually changes.
        /// </summary>
        private System.Windows.Forms.TextBox txtZone;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button btnSaveParam;
        private System.Windows.Forms.Button btnLoadParam;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel8;
        /// <summary>
        /// Enabled by SetProjection only for a nonzero zone, and checked only when the option is
        /// Geographic.
        /// </summary>
        private System.Windows.Forms.CheckBox chkGeoCoords;
        private System.Windows.Forms.TextBox txbUtmZone;
        private System.Windows.Forms.Button btnDefine;
        private System.Windows.Forms.GroupBox groupBox2;
        /// <summary>
        /// Enabled only by the import option in the radio handler.
        /// </summary>
        private System.Windows.Forms.CheckBox chkSameProjection;
    }
}
