/*
 * Runs the grid-generation form's map view and grid panels. Mouse gestures on panel2 zoom, pan or
 * drag grid control points, and files dropped onto the two lists load boundary polygons and
 * background map layers. The uniform, polar and expanding grid panels turn their text fields into
 * grid objects and write the computed values back. Drawing goes through m_view2d into the
 * off-screen m_bmp, after which panel2 is invalidated; m_bounds holds the extent the view frames,
 * and m_ready gates redraws and wheel zoom. For long/lat models the uniform fields are shown in a
 * zone-based projected system, so corners are converted and cell sizes scaled on the way in and
 * out.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using EVRALIX.Common.Enums;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Griding;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.ViewLayers;

using ProjNet.CoordinateSystems;

namespace EVRALIX
{
    public partial class frm_GridGeneration : Form
    {
        private void panel2_MouseDown(object sender, MouseEventArgs e)
        {
            // The press location is kept for every button because MouseUp uses it as the anchor of
            // the zoom rectangle or the start of the pan shift.
            m_prev = e.Location;
            if (e.Button == MouseButtons.Left)
            {
                // Ctrl is tested before Shift, so Ctrl+Shift+drag zooms rather than pans.
                if ((ModifierKeys & Keys.Control) != 0)
                {
                    m_mode = MouseMode.Zoom;
                    Cursor = Cursors.Cross;
                }
                else if ((ModifierKeys & Keys.Shift) != 0)
                {
                    m_mode = MouseMode.Pan;
                    Cursor = Cursors.Hand;
                }
                else
                {
                    if (m_grid != null)
                    {
                        // A plain left press tries to pick a grid control near the cursor, with a
                        // tolerance argument of 4; if nothing is picked, the mode stays as it was
                        // and the drag does nothing.
                        m_selection = m_grid.GetControlAt(e.Location, m_view2d, 4);
                    }
                    if (m_selection is Point3D)
                    {
                        m_mode = MouseMode.ModifyGrid;
                    }
                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                // A right click opens the context menu only without Ctrl or Shift held.
                if ((ModifierKeys & Keys.Control) == 0 && (ModifierKeys & Keys.Shift) == 0)
                {
                    ShowContextMenu(e.Location);
                }
            }
            else
            {
                Cursor = Cursors.Default;
            }
        }

        private void panel2_MouseUp(object sender, MouseEventArgs e)
        {
            m_last = e.Location;
            // The release point is converted to model coordinates here, for use when a control is
            // being moved.
            Point3D point = m_view2d.FromScreen(e.Location);
            switch (m_mode)
            {
                case MouseMode.Zoom:
                    m_view2d.SetView(m_prev, m_last);
                    ReDraw();
                    break;
                case MouseMode.Pan:
                    m_view2d.ShiftView(m_prev, m_last);
                    ReDraw();
                    break;
                // The control is moved only on release; while dragging, MouseMove does not change
                // it.
                case MouseMode.ModifyGrid:
                    if (m_selection is Marker)
                    {
                        Marker marker = m_selection as Marker;
                        marker.Assign(point.X, point.Y, true);
                        ReDraw();
                        m_mode = MouseMode.Default;
                        m_selection = null;
                    }
                    break;
            }
            // Whatever happened, the gesture ends here, so each drag needs a new press to start a
            // mode.
            m_mode = MouseMode.Default;
            Cursor = Cursors.Default;
        }

        private void panel2_MouseMove(object sender, MouseEventArgs e)
        {
            m_last = e.Location;
            Point3D point = m_view2d.FromScreen(m_last);
            // Only zoom and pan repaint during the move, so the panel follows the drag; other
            // modes wait for the button release.
            switch (m_mode)
            {
                case MouseMode.Zoom:
                    panel2.Invalidate();
                    break;
                case MouseMode.Pan:
                    panel2.Invalidate();
                    break;
            }
        }

        private void panel2_MouseWheel(object sender, MouseEventArgs e)
        {
            // Until something is loaded, m_view2d has no useful extent, so the wheel is ignored.
            if (!m_ready)
            {
                return;
            }
            Point3D center = m_view2d.FromScreen(e.Location);
            float factor;
            // Positive and negative deltas give reciprocal factors, so a notch up followed by a
            // notch down restores the scale. A delta of 120 gives 1 - 0.1 = 0.9, and -120 gives 1
            // / (1 - 0.1) ≈ 1.111. The zoom is centred on the model point under the cursor.
            if (e.Delta > 0)
            {
                factor = 1.0f - (e.Delta / 1200f);
            }
            else
            {
                factor = 1.0f / (1.0f + (e.Delta / 1200f));
            }
            m_view2d.ScaleViewAtPoint(center, factor);
            ReDraw();
            UpdateZoomScale();
        }

        private void ReDraw()
        {
            if (!m_ready) { return; }
            // The scene is rendered into the off-screen bitmap sized by ChangeViewSize, and
            // invalidating the panel makes it repaint.
            Draw(Graphics.FromImage(m_bmp));
            panel2.Invalidate();
        }

        private void Draw(Graphics g)
        {
            // Layers are painted back to front: white background, map layers in silver, loaded
            // polygons in blue, then the grid on top.
            g.Clear(Color.White);
            foreach (OverlayLayer layer in lstMap.Items)
            {
                m_view2d.DrawLayer(g, layer, Pens.Silver);
            }
            foreach (Polyline3D pl in m_polygons.Objects)
            {
                m_view2d.DrawPolyline(g, pl, Pens.Blue);
            }
            if (m_grid.Visible)
            {
                m_grid.Draw(g, m_view2d, null);
            }
        }

        public void UpdateZoomScale()
        {
        }

        public void ComputeExtent()
        {
            // The model-space bounds become the view's full extent, and the view is then reset to
            // show all of it.
            float x = (float)m_bounds.Min.X;
            float y = (float)m_bounds.Min.Y;
            float width = (float)m_bounds.SizeX;
            float height = (float)m_bounds.SizeY;
            RectangleF rect = new RectangleF(x, y, width, height);
            m_view2d.FullExtent = rect;
            m_view2d.ViewFullExtent();
        }

        public void ChangeViewSize()
        {
            Rectangle rectangle = panel2.ClientRectangle;
            // A minimized or collapsed panel can report a zero size; Bitmap rejects zero
            // dimensions, so each side is clamped to at least one pixel.
            if (rectangle.Width < 1) { rectangle.Width = 1; }
            if (rectangle.Height < 1) { rectangle.Height = 1; }
            m_view2d.PlotArea = rectangle;
            // The bitmap is rebuilt to match the new plot area before redrawing, so its pixels
            // line up with the panel.
            m_bmp = new Bitmap(rectangle.Width, rectangle.Height);
            ReDraw();
            UpdateZoomScale();
        }

        public void ViewFullExtent()
        {
            // The extent must be set before the size change, because ChangeViewSize ends with a
            // redraw that uses it.
            ComputeExtent();
            ChangeViewSize();
        }

        private void lstPolygons_DragEnter(object sender, DragEventArgs e)
        {
            // Only file drops are accepted; any other data shows the no-drop cursor.
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                e.Effect = DragDropEffects.All | DragDropEffects.Scroll;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void lstPolygons_DragDrop(object sender, DragEventArgs e)
        {
            // Answers to projection questions are shared by all files in one drop. file records
            // the current name so that the error message can name the file that failed.
            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            string file = null;
            var fileAnswers = new FileProjectionAnswers();
            try
            {
                for (int i = 0; i < files.Length; i++)
                {
                    file = files[i];
                    string ext = Path.GetExtension(files[i]).ToLower();

                    // Each file is read into an overlay that starts in the form's zone coordinate
                    // system. ResolveFileProjection can reject the file, and a rejected file is
                    // skipped without stopping the rest.
                    var cs = Cartography.GetCoordSys(UtmZone, false);
                    var overlay = new OverlayLayer();
                    overlay.SetCoordSys(cs, false);
                    overlay.ReadFromFile(files[i], false);
                    if (!ResolveFileProjection(files[i], overlay, cs, fileAnswers))
                    {
                        continue;
                    }
                    foreach (Polyline3D pl in overlay.Objects)
                    {
                        m_polygons.Add(pl);
                    }
                }
                // After the loop, the readiness flag, the list binding and the bounds all reflect
                // every polygon loaded so far, followed by a reframe and a grid-bounds update. An
                // exception in any file skips this step, but polygons added before it stay in
                // m_polygons.
                m_ready = (m_polygons.Objects.Count > 0);
                lstPolygons.DataSource = m_polygons.Objects;
                m_bounds.Check(m_polygons.Bounds, true);
                ViewFullExtent();
                UpdateGridBounds();
            }
            catch (Exception ex)
            {
                ShowLoadError(file, ex);
            }
        }

        private void lstMap_DragDrop(object sender, DragEventArgs e)
        {
            string[] files = (string[])e.Data.GetData(DataFormats.FileDrop, false);
            string file = null;
            var fileAnswers = new FileProjectionAnswers();
            try
            {
                for (int i = 0; i < files.Length; i++)
                {
                    file = files[i];
                    var cs = Cartography.GetCoordSys(UtmZone, false);
                    var overlay = new OverlayLayer();
                    overlay.SetCoordSys(cs, false);
                    overlay.ReadFromFile(files[i], false);
                    if (!ResolveFileProjection(files[i], overlay, cs, fileAnswers))
                    {
                        continue;
                    }
                    // Empty map files are dropped silently rather than added as blank layers.
                    if (overlay.Objects.Count > 0)
                    {
                        lstMap.Items.Add(overlay);
                        // Map layers shape the view bounds only while there are no polygons. The
                        // second argument is true only for the first layer in the list, because
                        // after the Add the count is 1.
                        if (m_polygons.Count == 0)
                        {
                            m_bounds.Check(overlay.Bounds, lstMap.Items.Count < 2);
                        }
                    }
                }
                // Without polygons, the view is reframed to the map extent; with polygons, the
                // current view is kept and only repainted.
                if (m_polygons.Count == 0)
                {
                    ViewFullExtent();
                }
                else
                {
                    ReDraw();
                }
            }
            catch (Exception ex)
            {
                ShowLoadError(file, ex);
            }
        }

        #region Uniform Grid

        private bool GetUniformGridParameters()
        {
            // Corners and cell sizes are typed in display units and stored in model units. A field
            // that fails to parse becomes 0 through TryParse, and a corner that fails to parse
            // stays null, which GenerateUniformGrid checks.
            m_grd_rec.LL = Geometry.GetPoint(txtUX1.Text, txtUY1.Text);
            m_grd_rec.UR = Geometry.GetPoint(txtUX2.Text, txtUY2.Text);
            double.TryParse(txtURA.Text, out m_grd_rec.Rotation);
            double.TryParse(txtUDX.Text, out m_grd_rec.DX);
            double.TryParse(txtUDY.Text, out m_grd_rec.DY);
            if (m_grd_rec.LL != null)
            {
                var lowerLeft = FromUniformDisplay(m_grd_rec.LL.X, m_grd_rec.LL.Y);
                m_grd_rec.LL = new Point3D(lowerLeft.X, lowerLeft.Y);
            }
            if (m_grd_rec.UR != null)
            {
                var upperRight = FromUniformDisplay(m_grd_rec.UR.X, m_grd_rec.UR.Y);
                m_grd_rec.UR = new Point3D(upperRight.X, upperRight.Y);
            }
            // Dividing by display units per model unit converts a metre cell size into degrees for
            // a long/lat model. For example, at a scale of about 111000 m per degree, 100 m
            // becomes about 0.0009 degrees. For projected models the scale is 1 and the values
            // pass through unchanged.
            var cellSizeScale = UniformDisplayScale();
            m_grd_rec.DX /= cellSizeScale.X;
            m_grd_rec.DY /= cellSizeScale.Y;
            int.TryParse(txtUNX.Text, out m_grd_rec.NX);
            int.TryParse(txtUNY.Text, out m_grd_rec.NY);
            return true;
        }

        private bool IsGeographicModel => CoordSysType == CoordSysOpt.LongLat;

        private static string FormatCellSize(double value)
        {
            // Values of 0.1 or more get three decimals. Smaller ones, such as degree-sized cells,
            // get six significant digits, so 0.0009 is not shown as "0.001".
            return Math.Abs(value) >= 0.1 ? value.ToString("F3") : value.ToString("G6");
        }

        private string FormatCoordinate(double value)
        {
            // Degrees get seven decimals because a thousandth of a degree is far too coarse for a
            // coordinate.
            return IsGeographicModel ? value.ToString("F7") : value.ToString("F3");
        }

        private void UpdateUnitLabels()
        {
            string lenUnit = IsGeographicModel ? "deg" : "m";
            // The uniform panel's fields are always shown in the projected display system, so its
            // labels stay in metres. The expanding and polar panels show model units, which switch
            // to degrees for long/lat models.
            lblUniformLL.Text = "Lower-Left (m):";
            lblUniformUR.Text = "Upper-Right (m):";
            lblUniformCellSize.Text = "Cell Size (m):";
            lblExpandingLL.Text = "Lower-Left (" + lenUnit + "):";
            lblExpandingUR.Text = "Upper-Right (" + lenUnit + "):";
            lblExpandingFocal.Text = "Focal Point (" + lenUnit + "):";
            lblExpandingMinCell.Text = "Minimum Cell Size (" + lenUnit + "):";
            lblExpandingMaxCell.Text = "Maximum Cell Size (" + lenUnit + "):";
            lblPolarFocal.Text = "Focal Point (" + lenUnit + "):";
            lblPolarRadius.Text = "Radius Range (" + lenUnit + "):";
        }

        private Point3D UniformReference()
        {
            // The check needs both sizes to be non-positive to give up, so a data set that is flat
            // along one axis still has a centre.
            if (m_bounds.SizeX <= 0 && m_bounds.SizeY <= 0)
            {
                return null;
            }
            double refX = 0.5 * (m_bounds.Min.X + m_bounds.Max.X);
            double refY = 0.5 * (m_bounds.Min.Y + m_bounds.Max.Y);

            // A centre outside ±180 / ±90 cannot be longitude/latitude, for example (500000,
            // 4600000), so no reference is given and the caller falls back to identity or unit
            // scale.
            if (Math.Abs(refX) > 180.0 || Math.Abs(refY) > 90.0)
            {
                return null; // not lon/lat
            }
            return new Point3D(refX, refY);
        }

        private CoordinateSystem UniformDisplayCoordSys(Point3D reference = null)
        {
            if (!IsGeographicModel)
            {
                return null;
            }
            // The zone is chosen once from the first usable reference and then cached. While
            // m_uniformDisplayCS is non-null, a different reference passed later has no effect.
            if (m_uniformDisplayCS == null)
            {
                Point3D reference2 = reference ?? UniformReference();
                if (reference2 == null)
                {
                    return null;
                }
                int zone = Cartography.GetZone(reference2.X, reference2.Y);
                m_uniformDisplayCS = Cartography.GetCoordSys(zone, false);
            }
            return m_uniformDisplayCS;
        }

        private (double X, double Y) ToUniformDisplay(double x, double y, Point3D reference = null)
        {
            var trans = Cartography.GetCoordTrans(CoordSys, UniformDisplayCoordSys(reference));
            // When no transform is available, coordinates pass through unchanged, which is the
            // case for projected models.
            return trans != null ? Cartography.Transform(trans, x, y) : (x, y);
        }

        private (double X, double Y) FromUniformDisplay(double x, double y, Point3D reference = null)
        {
            var trans = Cartography.GetCoordTrans(UniformDisplayCoordSys(reference), CoordSys);
            return trans != null ? Cartography.Transform(trans, x, y) : (x, y);
        }

        /// <summary>
        /// The scale is measured by a finite difference: the reference point and points shifted by
        /// 0.01 model units in X and in Y are projected, and each distance is divided by 0.01. Near
        /// the equator, 0.01 degrees of longitude is about 1113 m, which gives a scaleX of about
        /// 111300.
        /// </summary>
        private (double X, double Y) UniformDisplayScale(Point3D reference = null)
        {
            var trans = Cartography.GetCoordTrans(CoordSys, UniformDisplayCoordSys(reference));
            if (trans == null)
            {
                return (1.0, 1.0);
            }
            var reference2 = reference ?? UniformReference();
            if (reference2 == null)
            {
                return (1.0, 1.0);
            }
            (double X, double Y) origin = Cartography.Transform(trans, reference2.X, reference2.Y);
            (double X, double Y) shiftX = Cartography.Transform(trans, reference2.X + 0.01, reference2.Y);
            (double X, double Y) shiftY = Cartography.Transform(trans, reference2.X, reference2.Y + 0.01);
            double scaleX = Math.Abs(shiftX.X - origin.X) / 0.01;
            double scaleY = Math.Abs(shiftY.Y - origin.Y) / 0.01;
            // A zero scale would make GetUniformGridParameters divide by zero, so it falls back to
            // 1.
            return (scaleX > 0 ? scaleX : 1.0, scaleY > 0 ? scaleY : 1.0);
        }

        private void GenerateUniformGrid()
        {
            // The return value is ignored because GetUniformGridParameters always returns true;
            // only null corners stop the generation.
            GetUniformGridParameters();
            if (m_grd_rec.LL == null || m_grd_rec.UR == null)
            {
                return;
            }
            m_grd_rec.GenerateGrid();
            m_grd_rec.UpdateControlPoints();
            // The counts and cell sizes are written back from the generated grid, so values that
            // the grid adjusted appear in the fields. Cell sizes are converted back to display
            // units with the same scale that was divided out on input.
            txtUNX.Text = m_grd_rec.NX.ToString();
            txtUNY.Text = m_grd_rec.NY.ToString();
            var cellSizeScale = UniformDisplayScale();
            txtUDX.Text = FormatCellSize(m_grd_rec.DX * cellSizeScale.X);
            txtUDY.Text = FormatCellSize(m_grd_rec.DY * cellSizeScale.Y);
            // The grid becomes the active one only when both counts are positive. Otherwise, a
            // positive cell size means it did not fit the extent, and the message reports the
            // stored model-unit values so that a unit mismatch can be seen.
            m_ready = m_grd_rec.NX > 0 && m_grd_rec.NY > 0;
            if (m_ready)
            {
                SetGrid(m_grd_rec);
            }
            else if (m_grd_rec.DX > 0 && m_grd_rec.DY > 0)
            {
                MessageBox.Show(string.Format("A cell size of {0} x {1} does not fit an extent of " +
                    "{2:G6} x {3:G6}.\n\nCheck that the cell size and the grid bounds are in the " +
                    "same units.",
                    FormatCellSize(m_grd_rec.DX), FormatCellSize(m_grd_rec.DY),
                    Math.Abs(m_grd_rec.UR.X - m_grd_rec.LL.X), Math.Abs(m_grd_rec.UR.Y - m_grd_rec.LL.Y)),
                    "Grid Generation", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            // With no polygons or map layers, the grid's own bounds replace the view bounds so
            // that the grid fills the view; otherwise the current framing is kept.
            if (m_polygons.Objects.Count == 0 && lstMap.Items.Count == 0)
            {
                m_bounds.Assign(m_grd_rec.Bounds);
                ViewFullExtent();
                return;
            }
            ReDraw();
        }

        private void btnCalUPtLL_Click(object sender, EventArgs e)
        {
            double sum_x = 0, sum_y = 0;
            double.TryParse(txtURA.Text, out double angle);
            Point3D p;

            // The polygons' bounding box rotated by the angle gives four corners, and box[0] and
            // box[2] are used as the opposite lower-left and upper-right corners. The text shows
            // them in display units, while the controls are set in model units.
            Point3D[] box = m_polygons.Objects.ComputeRotatedBound(angle);
            if (box != null)
            {
                var lowerLeft = ToUniformDisplay(box[0].X, box[0].Y);
                var upperRight = ToUniformDisplay(box[2].X, box[2].Y);
                txtUX1.Text = lowerLeft.X.ToString("F3");
                txtUY1.Text = lowerLeft.Y.ToString("F3");
                txtUX2.Text = upperRight.X.ToString("F3");
                txtUY2.Text = upperRight.Y.ToString("F3");

                // Control layout: index 0 is the centre, the odd indices 1, 3, 5 and 7 are the
                // corners box[0..3], and each even index after a corner is the midpoint of the
                // edge to the next corner. For i = 3, Controls[7] is box[3] and Controls[8] is the
                // midpoint of box[3] and box[0], closing the loop. This needs at least nine
                // controls.
                for (int i = 0; i < 4; i++)
                {
                    sum_x += box[i].X;
                    sum_y += box[i].Y;
                    p = Geometry.MidPoint(box[i], box[(i + 1) % 4]);
                    m_grd_rec.Controls[2 * i + 1].Assign(box[i].X, box[i].Y, false);
                    m_grd_rec.Controls[2 * i + 2].Assign(p.X, p.Y, false);
                }
                sum_x /= 4;
                sum_y /= 4;
                // The centre control is the mean of the four corners.
                m_grd_rec.Controls[0].Assign(sum_x, sum_y, false);
                ReDraw();
            }
        }

        private void btnCalUPtUR_Click(object sender, EventArgs e)
        {
            double.TryParse(txtURA.Text, out double angle);
            double.TryParse(txtUX1.Text, out double lowerLeftX);
            double.TryParse(txtUY1.Text, out double lowerLeftY);
            double.TryParse(txtUDX.Text, out double cellSizeX);
            double.TryParse(txtUDY.Text, out double cellSizeY);
            int.TryParse(txtUNX.Text, out int cellCountX);
            int.TryParse(txtUNY.Text, out int cellCountY);
            // The upper-right corner is the lower-left corner plus count times size, in the units
            // typed. For example, 10 cells of 25 from X = 1000 give 1250. The fields are left
            // unchanged unless every count and size is positive.
            if (cellCountX > 0 && cellSizeX > 0 && cellCountY > 0 && cellSizeY > 0)
            {
                double boundSizeX = cellCountX * cellSizeX;
                double boundSizeY = cellCountY * cellSizeY;
                double upperRightX = lowerLeftX + boundSizeX;
                double upperRightY = lowerLeftY + boundSizeY;
                txtUX2.Text = upperRightX.ToString("F3");
                txtUY2.Text = upperRightY.ToString("F3");
            }
        }

        private void btnCalUCellSize_Click(object sender, EventArgs e)
        {
            double.TryParse(txtURA.Text, out double angle);
            double distanceX, distanceY;
            int cellCountX, cellCountY;

            Point3D lowerLeft = Geometry.GetPoint(txtUX1.Text, txtUY1.Text);
            Point3D upperRight = Geometry.GetPoint(txtUX2.Text, txtUY2.Text);
            int.TryParse(txtUNX.Text, out cellCountX);
            int.TryParse(txtUNY.Text, out cellCountY);
            if (lowerLeft == null || upperRight == null)
            {
                return;
            }

            distanceX = Math.Abs(upperRight.X - lowerLeft.X);
            distanceY = Math.Abs(upperRight.Y - lowerLeft.Y);
            // Each axis is solved on its own; for example, an extent of 1000 with 40 cells gives
            // "25.000". An axis with no extent or no count keeps its old text.
            if (distanceX > 0.0 && cellCountX > 0)
            {
                double cellSizeX = distanceX / cellCountX;
                txtUDX.Text = FormatCellSize(cellSizeX);
            }
            if (distanceY > 0.0 && cellCountY > 0)
            {
                double cellSizeY = distanceY / cellCountY;
                txtUDY.Text = FormatCellSize(cellSizeY);
            }
        }

        private void btnCalUCellCnt_Click(object sender, EventArgs e)
        {
            double.TryParse(txtURA.Text, out double angle);
            double.TryParse(txtUX1.Text, out double lowerLeftX);
            double.TryParse(txtUY1.Text, out double lowerLeftY);
            double.TryParse(txtUX2.Text, out double upperRightX);
            double.TryParse(txtUY2.Text, out double upperRightY);
            double.TryParse(txtUDX.Text, out double cellSizeX);
            double.TryParse(txtUDY.Text, out double cellSizeY);
            double distanceX = Math.Abs(upperRightX - lowerLeftX);
            double distanceY = Math.Abs(upperRightY - lowerLeftY);
            if (distanceX > 0.0 && cellSizeX > 0)
            {
                // Adding 0.5 before the cast rounds positive values to the nearest count; for
                // example, 1000 / 30 = 33.33 gives 33, and 1000 / 40.1 ≈ 24.94 gives 25.
                int cellCountX = (int)(distanceX / cellSizeX + 0.5);
                txtUNX.Text = cellCountX.ToString();
            }
            if (distanceY > 0.0 && cellSizeY > 0)
            {
                int cellCountY = (int)(distanceY / cellSizeY + 0.5);
                txtUNY.Text = cellCountY.ToString();
            }
        }

        private void OnUniformGridControlUpdated(object sender, EventArgs e)
        {
            double angle = 0;
            double cosa = 1.0;
            double sina = 0.0;
            if (m_grid != null)
            {
                RegularGrid grd = m_grid;
                // When the rotation parses, each corner control is recomputed from the two edge
                // midpoints next to it in the layout set up by btnCalUPtLL_Click. For example,
                // corner 1 sits between midpoint 2 (edge 1–3) and midpoint 8 (edge 7–1).
                if (GetAngle(txtURA.Text, out angle, out cosa, out sina))
                {
                    UpdateCorner(grd.Controls[1], grd.Controls[2], grd.Controls[8], cosa, sina);
                    UpdateCorner(grd.Controls[3], grd.Controls[2], grd.Controls[4], cosa, sina);
                    UpdateCorner(grd.Controls[5], grd.Controls[6], grd.Controls[4], cosa, sina);
                    UpdateCorner(grd.Controls[7], grd.Controls[6], grd.Controls[8], cosa, sina);
                }
                // Controls 1 and 5 are opposite corners, and they drive both the text fields (in
                // display units) and the grid's LL and UR (in model units) before it is
                // regenerated.
                var lowerLeft = ToUniformDisplay(grd.Controls[1].X, grd.Controls[1].Y);
                var upperRight = ToUniformDisplay(grd.Controls[5].X, grd.Controls[5].Y);
                txtUX1.Text = lowerLeft.X.ToString("F3");
                txtUY1.Text = lowerLeft.Y.ToString("F3");
                txtUX2.Text = upperRight.X.ToString("F3");
                txtUY2.Text = upperRight.Y.ToString("F3");
                grd.Center.Assign(grd.Controls[0].X, grd.Controls[0].Y);
                grd.LL.Assign(grd.Controls[1].X, grd.Controls[1].Y);
                grd.UR.Assign(grd.Controls[5].X, grd.Controls[5].Y);
                grd.GenerateGrid();
            }
        }
        #endregion

        #region Curvilinear Grid

        private void OnGridDomainRotated(object sender, EventArgs e)
        {
            // The moved focal point arrives as the sender; its coordinates go into the polar
            // fields, and the start-angle handler runs before the fields are read.
            if (sender is Point3D)
            {
                Point3D p = (Point3D)sender;
                txtPX0.Text = FormatCoordinate(p.X);
                txtPY0.Text = FormatCoordinate(p.Y);
                btnCalPStartA_Click(sender, e);
                double a1, a2, da, r1, r2;
                if (m_grid is PolarGrid
                    && double.TryParse(txtPSA.Text, out a1) && double.TryParse(txtPEA.Text, out a2)
                    && double.TryParse(txtPDA.Text, out da) && double.TryParse(txtPMinR.Text, out r1)
                    && double.TryParse(txtPMaxR.Text, out r2))
                {
                    PolarGrid g = m_grid as PolarGrid;
                    // The polar grid is updated only when all five fields parse as numbers. They are
                    // read after btnCalPStartA_Click has run, so values it writes are included.
                    g.A1 = a1;
                    g.A2 = a2;
                    g.dA = da;
                    g.R1 = r1;
                    g.R2 = r2;
                    g.GenerateGrid();
                    // The counts computed by the grid are written back, and R1 is reformatted
                    // because generation can adjust it.
                    txtPNA.Text = g.NX.ToString();
                    txtPNR.Text = g.NY.ToString();
                    txtPMinR.Text = FormatCellSize(g.R1);
                }
            }
        }

        #endregion

        #region Expanding Grid

        private bool GetExpandingGridParameters()
        {
            // The rotation is stored even when the method later returns false. The focal point,
            // the lower-left corner and the upper-right corner must all parse, or none of the size
            // and count fields are read.
            double.TryParse(txtERA.Text, out m_grd_ext.Rotation);
            var focal = Geometry.GetPoint(txtEX0.Text, txtEY0.Text);
            var lowerLeft = Geometry.GetPoint(txtEX1.Text, txtEY1.Text);
            var upperRight = Geometry.GetPoint(txtEX2.Text, txtEY2.Text);
            if (focal == null || lowerLeft == null || upperRight == null)
            {
                return false;
            }
            // The focal point sets both control 0 and the grid centre, so the draggable control
            // and the generation origin start at the same place.
            m_grd_ext.Controls[0].Assign(focal.X, focal.Y, false);
            m_grd_ext.Center.Assign(focal.X, focal.Y);
            m_grd_ext.LL.Assign(lowerLeft.X, lowerLeft.Y);
            m_grd_ext.UR.Assign(upperRight.X, upperRight.Y);

            double.TryParse(txtEMinDX.Text, out m_grd_ext.MinDX);
            double.TryParse(txtEMinDY.Text, out m_grd_ext.MinDY);
            double.TryParse(txtEMaxDX.Text, out m_grd_ext.MaxDX);
            double.TryParse(txtEMaxDY.Text, out m_grd_ext.MaxDY);
            double.TryParse(txtEXG.Text, out m_grd_ext.FactorX);
            double.TryParse(txtEYG.Text, out m_grd_ext.FactorY);
            int.TryParse(txtENX.Text, out m_grd_ext.NX);
            int.TryParse(txtENY.Text, out m_grd_ext.NY);
            return true;
        }

        private void GenerateExpandingGrid()
        {
            GetExpandingGridParameters();
            // Generation goes ahead only when all three points parse; otherwise the fields and the
            // grid stay unchanged.
            if (GetExpandingGridParameters())
            {
                m_grd_ext.GenerateGrid();
                m_grd_ext.UpdateControlPoints();
                // The fields are refreshed from the generated grid so that sizes, growth factors
                // and counts it adjusted are shown.
                txtENX.Text = m_grd_ext.NX.ToString();
                txtENY.Text = m_grd_ext.NY.ToString();
                txtEMinDX.Text = FormatCellSize(m_grd_ext.MinDX);
                txtEMinDY.Text = FormatCellSize(m_grd_ext.MinDY);
                txtEMaxDX.Text = FormatCellSize(m_grd_ext.MaxDX);
                txtEMaxDY.Text = FormatCellSize(m_grd_ext.MaxDY);
                txtEXG.Text = m_grd_ext.FactorX.ToString("F3");
                txtEYG.Text = m_grd_ext.FactorY.ToString("F3");
                // Unlike the uniform grid, zero counts here give no warning; the grid is simply
                // not made active.
                m_ready = m_grd_ext.NX > 0 && m_grd_ext.NY > 0;
                if (m_ready)
                {
                    SetGrid(m_grd_ext);
                }
                // With no polygons or map layers, the bounds are checked against the grid's bounds
                // and the view is reframed; otherwise the view is only repainted.
                if (m_polygons.Objects.Count == 0 && lstMap.Items.Count == 0)
                {
                    m_bounds.Check(m_grd_ext.Bounds);
                    ViewFullExtent();
                    return;
                }
                ReDraw();
            }
        }

        #endregion
    }
}
