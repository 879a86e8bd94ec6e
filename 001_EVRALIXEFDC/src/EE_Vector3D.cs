/*
 * Turns a three-component volume field (x, y and z values per cell and layer) into 3D arrows and
 * draws them as one lit triangle mesh. Values arrive through BuildVector or Push; both go through
 * BindValues, which stores the arrays, rebuilds the grid's vertex map and sets the colour range
 * from the largest magnitude. Update3D then walks the grid cells, a cell subset, or the points of
 * location polylines, and fills parallel lists of arrow origins, vectors and magnitudes, plus raw
 * points and values for export, and bumps a data version. DrawScene asks SyncSceneMesh for the
 * mesh, which rebuilds one cylinder and cone per arrow only when a stamp of that version and the
 * style and view settings changes. TryGetCellVelocity and WriteVectors read the same stored arrays
 * and lists.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC.FieldData;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Styles;
using OpenTK.Mathematics;

namespace EVRALIX.EFDC
{
    public class EE_Vector3D : EE_Vector2D
    {
        /// <summary>
        /// Indexed [component][data index][layer]. The data index is the cell's position in the
        /// cell subset when one is given, otherwise its 0-based cell id.
        /// </summary>
        protected float[][][] m_values;
        protected float[] m_depth;
        protected float[] m_bottom;
        /// <summary>
        /// Cell subset from the last Update3D. CellDataIndex searches it to turn a cell into its
        /// data index.
        /// </summary>
        protected int[] m_cellIdx;

        /// <summary>
        /// Holds one point per emitted arrow. It runs parallel to m_vertext_values, which holds
        /// four floats (Vx, Vy, Vz, magnitude) per point, so point p's values start at 4 * p.
        /// </summary>
        public List<Point3D> m_vertexts_raw;
        public List<float> m_vertext_values;

        /// <summary>
        /// Sides of each arrow's cylinder and cone. Each arrow takes 2(n+1) cylinder vertices plus
        /// n+2 cone vertices, so 3n+4 vertices and 6n+3n = 9n indices; with 8 that is 28 vertices
        /// and 72 indices.
        /// </summary>
        private const int ArrowSegments = 8;
        private MeshLayer m_sceneLayer;
        /// <summary>
        /// These three lists are parallel, one entry per arrow, and are replaced as a whole at the
        /// end of each Update3D.
        /// </summary>
        protected List<Vector3> m_arrowOrigin;
        protected List<Vector3> m_arrowVector;
        protected List<float> m_arrowMag;
        /// <summary>
        /// Raised on every Update3D so that the scene stamp differs and SyncSceneMesh rebuilds the
        /// mesh.
        /// </summary>
        protected int m_sceneDataVersion;
        /// <summary>
        /// Every input the mesh depends on. ValueTuple Equals compares element by element,
        /// including the nested tuples, so any change in data, style, view or ramp triggers a
        /// rebuild.
        /// </summary>
        private (int Ver, int Layers, float LineW, float HeadW, float HeadL,
                 double PixelSize, double ExagZ, (object ToViewer, bool UseRamp,
                 object Ramp, float RampMin, float RampMax, bool RampRev, int SolidArgb,
                 (double ArrowScale, float Pos, object DepthKey))) m_sceneStamp;

        public override bool SupportsStreaming => false;

        public EE_Vector3D(Int32 id) : base(id)
        {
            // Fixes the layer as a 3D vector layer shown in the 3D view.
            m_type = LayerType.VECTOR3D;
            m_isView3D = true;
        }

        public EE_Vector3D(int id, Model model, Parameter.Parameter par) : this(id)
        {
            m_model = model;
            m_par = par;

            // Needs m_model to be set first, so it runs after the assignments above.
            UpdateCoordSys();

            if (m_par != null)
            {
                Name = m_par.Name;
                AutoName = Name;
            }
        }

        /// <summary>
        /// Binds the arrays and builds the arrows straight away for the given viewer, using the
        /// layer's current TimeIdx, before marking the layer ready.
        /// </summary>
        public void BuildVector(Viewer viewer, double time, float[][][] data, float[] depth, float[] bottom, int[] cellList = null)
        {
            m_viewer = viewer;
            BindValues(time, data, depth, bottom, cellList);
            Update3D(viewer, time, TimeIdx, null, cellList);
            m_ready = true;
        }

        public override void Push(FieldProduct product)
        {
            if (product == null)
                throw new ArgumentNullException(nameof(product));

            // Vector3D is a 3-component volume field in (x, y, z).
            if (!(product is VectorVolumeField field))
                throw new ArgumentException(
                    $"{GetType().Name} takes a {nameof(VectorVolumeField)}, not a {product.GetType().Name}.",
                    nameof(product));

            // A field without values keeps the previous arrows.
            if (!field.HasValues)
                return;

            // Only binds the arrays and the colour range. The arrow lists keep their old contents
            // until the next Update3D reads the new values.
            BindValues(field.Time.Time, field.Components, field.Depth, field.Bottom,
                       field.Request?.CellSubset);
            m_ready = true;
        }

        private void BindValues(double time, float[][][] data, float[] depth, float[] bottom, int[] cellList)
        {
            m_values = data;
            m_depth = depth;
            m_bottom = bottom;

            // Rebuilds the grid's vertex heights from this time's depth and bottom, so UpdateCell
            // averages bed and water-surface heights that match these values.
            m_model.Grid.BuildVertexMap(time, depth, bottom, true);

            CreateColorRamp(data, cellList);
        }

        /// <summary>
        /// Finds the largest vector magnitude over the subset's cells and their layers and uses it
        /// as the top of the colour range, with 0 as the bottom. Each component goes through
        /// DisplayValue before squaring when a parameter exists. For example, components 3, 4 and 0
        /// give a magnitude of 5. With no cells the maximum stays 0.
        /// </summary>
        private void CreateColorRamp(float[][][] data, int[] cellList = null)
        {
            Grid grid = m_model.Grid;

            m_max = 0f;

            int total = cellList == null ? grid.Cells.Count : cellList.Length;

            for (int ni = 0; ni < total; ni++)
            {
                int n = cellList == null ? ni : cellList[ni];
                // The cell is looked up by its grid index n, while the data is read by its subset
                // position ni.
                Cell cell = grid.Cells[n];

                // KL is used 1-based, so layers run from KL - 1 up to the top index KC - 1.
                for (int kk = cell.KL - 1; kk < grid.KC; kk++)
                {
                    double tempVal = 0;
                    for (int i = 0; i < 3; i++)
                    {
                        float val = m_par == null ? data[i][ni][kk] : m_par.DisplayValue(data[i][ni][kk]);
                        tempVal += val * val;
                    }
                    tempVal = Math.Sqrt(tempVal);
                    if (m_max < tempVal)
                    {
                        m_max = (float)tempVal;
                    }
                }
            }

            m_minVal = 0;
            m_maxVal = m_max;

            SetAutoColorRange();
        }

        public override void ChangeUnitSystem(Common.UnitConversion.UnitSystem unit_system, bool change = true)
        {
        }


        public override void Update3D(Viewer viewer, double time, int timeIdx, object data = null, int[] cellIdx = null)
        {
            // The subset is stored before the visibility check, so CellDataIndex uses it even
            // while the layer is hidden.
            int total = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;

            m_viewer = viewer;
            m_cellIdx = cellIdx;
            if (!m_visible || m_model == null || m_model.Grid == null)
            {
                return;
            }

            Grid grid = m_model.Grid;

            UpdateTransformations(viewer);

            // When no vertex map exists yet, one is built for time 0 without depth or bottom
            // arrays.
            if (grid.VertexCount == 0 || grid.VertexMap == null)
            {
                grid.BuildVertexMap(0, null, null, true);
            }

            if (grid.VertexIndex == null)
            {
                grid.BuildVertexIndex();
            }
	
	        // New lists are built locally and only assigned to the fields after every cell is
	        // done. The raw export lists, however, are replaced at once.
	        List<Vector3> arrowOrigin = new List<Vector3>();
	        List<Vector3> arrowVector = new List<Vector3>();
            List<float> arrowMag = new List<float>();
	        m_vertexts_raw = new List<Point3D>();
	        m_vertext_values = new List<float>();
	
	        // Location mode: arrows go at the points of the location polylines instead of at cell
	        // centres.
	        if (m_loc_map > 0 && m_loc != null)
	        {
                UpdateLocationCell(viewer, grid, ref arrowOrigin, ref arrowVector, ref arrowMag, cellIdx);
            }
	        else if (cellIdx != null)
	        {
		        for (int nc = 0; nc < total; nc++)
		        {
			        int n = cellIdx[nc];
			        Cell cell = m_model.Grid.Cells[n];
			
			        if (cell != null)
			        {
                        // The subset position nc is passed as the data index; Col and Row are
                        // converted to 0-based grid indices.
                        UpdateCell(viewer, grid, cell, nc, cell.Col - 1, cell.Row - 1, ref arrowOrigin, ref arrowVector, ref arrowMag);
			        }
		        }
	        }
	        else
	        {
		        // Full-grid mode samples every (skip + 1)-th column and row, starting at skip + 1.
		        // With m_skipI = 2 the columns are 3, 6, 9, and so on; with 0 every cell is used.
		        // The data index is the 0-based cell id.
		        for (int j = m_skipJ + 1; j <= m_model.Grid.JC; j += m_skipJ + 1)
		        {
			        for (int i = m_skipI + 1; i <= m_model.Grid.IC; i += m_skipI + 1)
			        {
				        Cell cell = m_model.Grid.Cell(i, j);
				
				        if (cell != null)
				        {
                            UpdateCell(viewer, grid, cell, cell.ID - 1, i - 1, j - 1, ref arrowOrigin, ref arrowVector, ref arrowMag);
				        }
			        }
		        }
	        }

            m_arrowOrigin = arrowOrigin;
            m_arrowVector = arrowVector;
            m_arrowMag = arrowMag;
            // The new version makes SyncSceneMesh rebuild even when no style setting changed.
            m_sceneDataVersion++;

            if (m_viewer != null)
            {
                ClearDisplayList();
            }
        }

        /// <summary>
        /// Adds up each component over a cell's layers (a sum, not a mean) and stores it with the
        /// cell centre at the cell's data index. It then interpolates those sums at every point of
        /// each Polyline3D in m_loc.Objects. Points whose magnitude is NaN are skipped. Every arrow
        /// sits at the same height: the highest SelectionHeight plus 10.
        /// </summary>
        private void UpdateLocationCell(Viewer viewer, Grid grid, ref List<Vector3> origins, ref List<Vector3> vectors, ref List<float> mags, int[] cellIdx = null)
        {
            float Vx, Vy, Vz, Vmag = 0;
            float faceAlpha = 1f / 255;
            Vector3 origin;
            Vector3 vector;
            int[] vertex_idx = new int[4];
            int total = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float maxZ = 0;
            double[] Xc = new double[total];
            double[] Yc = new double[total];
            float[] ux = new float[total];
            float[] vy = new float[total];
            float[] wz = new float[total];

            for (int i = 0; i < total; i++)
            {
                // Slots of null cells keep centre 0,0 and zero sums, and they still take part in
                // the interpolation.
                int cellidx = cellIdx == null ? i : cellIdx[i];
                Cell cell = m_model.Grid.Cells[cellidx];
                if (cell != null)
                {
                    // maxZ starts at 0, so when every selection height is negative the arrows sit
                    // at 10.
                    maxZ = cell.SelectionHeight > maxZ ? cell.SelectionHeight : maxZ;
                    for (int k = cell.KL - 1; k < m_model.Grid.KC; k++)
                    {
                        Xc[i] = cell.Xc;
                        Yc[i] = cell.Yc;
                        ux[i] += m_values[0][i][k];
                        vy[i] += m_values[1][i][k];
                        wz[i] += m_values[2][i][k];
                    }
                }
            }

            // Places the arrows 10 units above the tallest selection height, so they are drawn
            // over the cells.
            maxZ += 10;

            foreach (object pc in m_loc.Objects)
            {
                if (pc is Polyline3D)
                {
                    foreach (Point3D pt in (pc as Polyline3D).Points)
                    {
                        Vx = Interpolation2D.Interpolate_XYZ(pt.X, pt.Y, Xc, Yc, ux, float.NaN, 3, 3);
                        Vy = Interpolation2D.Interpolate_XYZ(pt.X, pt.Y, Xc, Yc, vy, float.NaN, 3, 3);
                        Vz = Interpolation2D.Interpolate_XYZ(pt.X, pt.Y, Xc, Yc, wz, float.NaN, 3, 3);
                        Vmag = (float)Math.Sqrt(Vx * Vx + Vy * Vy + Vz * Vz);
                        if (!float.IsNaN(Vmag))
                        {
                            origin = new Vector3((float)pt.X, (float)pt.Y, maxZ);

                            // Fixed length replaces the horizontal part with a unit vector in its
                            // direction and keeps Vz. For example, (3, 4, 2) becomes (0.6, 0.8,
                            // 2). The colour still uses the true magnitude, about 5.39.
                            if (isFixedLegth)
                            {
                                float phi = (float)Math.Atan2(Vy, Vx);
                                vector = new Vector3((float)Math.Cos(phi), (float)Math.Sin(phi), Vz);
                            }
                            else
                            {
                                vector = new Vector3(Vx, Vy, Vz);
                            }

                            m_vertexts_raw.Add(new Point3D(pt.X, pt.Y, maxZ));
                            m_vertext_values.AddRange(new float[] { Vx, Vy, Vz, Vmag });

                            origins.Add(origin);
                            vectors.Add(vector);
                            mags.Add(Vmag);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs only for plotted cells. The water column is the mean bed and water-surface height
        /// over the cell's existing corner vertices, or the cell's BELV and Depth when none exist.
        /// Cells no deeper than HOFF get no arrows. Otherwise it walks the layers from the bed,
        /// adding each DZCK thickness, and puts an arrow at the mid-height of every sampled layer.
        /// </summary>
        private void UpdateCell(Viewer viewer, Grid grid, Cell cell, int cellidx, int i, int j, ref List<Vector3> origins, ref List<Vector3> vectors, ref List<float> mags)
        {
            float Vx, Vy, Vz, Vmag, temp, refBot, depth, tempWSEL, tempBot, faceAlpha = 1f / 255;
            int[] vertex_idx = new int[4];
            int n;
            int nvrt = 0;
            int[,] vm = grid.VertexMap;
            Vector3[] vb = grid.VertexBed;
            Vector3[] vw = grid.VertexWSEL;
            Vector3 origin;
            Vector3 vector;

            if (cell != null && cell.IsPlotted)
            {
                nvrt = 0;
                n = cell.ID - 1;
                // The four corners are read at (i, j), (i, j+1), (i+1, j+1) and (i+1, j) of the
                // vertex map; a negative entry means that corner has no vertex.
                vertex_idx[0] = vm[i, j];
                vertex_idx[1] = vm[i, j + 1];
                vertex_idx[2] = vm[i + 1, j + 1];
                vertex_idx[3] = vm[i + 1, j];

                tempWSEL = tempBot = 0;

                for (int v = 0; v < 4; v++)
                {
                    if (vertex_idx[v] >= 0)
                    {
                        tempBot += vb[vertex_idx[v]].Z;
                        tempWSEL += vw[vertex_idx[v]].Z;
                        nvrt++;
                    }
                }

                // For example, two existing corners with bed heights -2 and -4 give tempBot -3.
                if (nvrt > 0)
                {
                    tempBot /= nvrt;
                    tempWSEL /= nvrt;
                    depth = tempWSEL - tempBot;
                }
                else
                {
                    tempBot = cell.BELV;
                    depth = cell.Depth;
                    tempWSEL = tempBot + depth;
                }

                if (depth > m_model.HOFF)
                {
                    refBot = tempBot;
                    int lk = 0;

                    for (int k = cell.KL - 1; k < m_model.Grid.KC; k++)
                    {
                        temp = m_model.Grid.DZCK(n, k, depth); //z_width
                        // The first layer is always sampled. After that, a layer is sampled only
                        // when it lies exactly m_skipK + 1 above lk, the last layer sampled or
                        // found NaN. With KL = 1 and m_skipK = 1 this gives layers 0, 2, 4 and so
                        // on.
                        if (k == cell.KL - 1 ||
                            k == lk + m_skipK + 1)
                        {
                            Vx = m_values[0][cellidx][k];
                            Vy = m_values[1][cellidx][k];
                            Vz = m_values[2][cellidx][k];
                            Vmag = (float)Math.Sqrt(Vx * Vx + Vy * Vy + Vz * Vz);

                            if (float.IsNaN(Vmag))
                            {
                                // A NaN layer moves lk forward anyway, so the next candidate is
                                // counted from it and the stride continues.
                                lk = k;
                            }
                            else
                            {
                                // Mid-layer height: with refBot -5 and a thickness of 2, the
                                // origin sits at z = -4.
                                origin = new Vector3((float)cell.Xc, (float)cell.Yc, refBot + 0.5f * temp);

                                if (isFixedLegth)
                                {
                                    float phi = (float)Math.Atan2(Vy, Vx);
                                    vector = new Vector3((float)Math.Cos(phi), (float)Math.Sin(phi), Vz);
                                }
                                else
                                {
                                    vector = new Vector3(Vx, Vy, Vz);
                                }

                                // The export point takes the layer's bottom height refBot, while
                                // the drawn arrow starts at mid-layer.
                                m_vertexts_raw.Add(new Point3D(cell.Xc, cell.Yc, refBot));
                                m_vertext_values.AddRange(new float[] { Vx, Vy, Vz, Vmag });

                                origins.Add(origin);
                                vectors.Add(vector);
                                mags.Add(Vmag);
                                lk = k;
                            }
                        }
                        // The running bottom moves up by every layer's thickness, whether that
                        // layer was sampled or not.
                        refBot += temp;
                    }
                }
            }
        }

        /// <summary>
        /// Writes a ZONE header line with the point count, then one line per exported arrow point.
        /// Each line holds X, Y and Z, with two decimals, or five for geographic coordinates, and
        /// NaN written as -9999. It then adds columns for each layer in tLayers. The idx counter
        /// stays in step with the points, so 4 * idx locates each point's values.
        /// </summary>
        public void WriteVectors(StreamWriter fo, string str, List<float>[] Values, LayerManager tLayers = null)
        {
            string format = m_model.JsonInputData.CoordinateSystems.Horizontal.Option != CoordSysOpt.Geographic ? "F2" : "F5";
            float nodata = -9999f;
            int idx = 0;

            string FormatValue(float val) => float.IsNaN(val) ? nodata.ToString() : val.ToString(format);

            fo.WriteLine($"ZONE T={str}, I={m_vertexts_raw.Count}, J={1},K={1}");

            foreach (Point3D pt in m_vertexts_raw)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append($" {pt.X.ToString(format)} {pt.Y.ToString(format)}");

                double z = double.IsNaN(pt.Z) ? nodata : pt.Z;
                sb.Append($" {z.ToString(format)}");

                if (tLayers != null)
                {
                    foreach (EFDC_Layer layer in tLayers)
                    {
                        // The layer with this vector's ID contributes four columns (Vx, Vy, Vz,
                        // magnitude); every other layer contributes a single 0.
                        if (layer != null && ID == layer.ID)
                        {
                            int v = 4 * idx;
                            sb.AppendFormat(" {0} {1} {2} {3}",
                                FormatValue(m_vertext_values[v]),
                                FormatValue(m_vertext_values[v + 1]),
                                FormatValue(m_vertext_values[v + 2]),
                                FormatValue(m_vertext_values[v + 3]));
                        }
                        else
                        {
                            sb.Append(" 0");
                        }
                    }
                }

                fo.WriteLine(sb);
                idx++;
            }
        }

        /// <summary>
        /// The sampled velocity at one cell: the mean of the vector's own components over
        /// the cell's layers without NaN, each weighted by its layer thickness —
        /// sum(dz * v) / sum(dz); a non-positive thickness counts as 1.
        /// </summary>
        /// <param name="cell">The cell to sample; null or a cell outside this vector's
        /// subset returns false.</param>
        /// <param name="Vx">The mean x component.</param>
        /// <param name="Vy">The mean y component.</param>
        /// <param name="Vz">The mean z component.</param>
        /// <param name="layers">The layer count behind the means; 0 on false.</param>
        /// <returns>Whether the cell had a layer to sample.</returns>
        public bool TryGetCellVelocity(Cell cell, out float Vx, out float Vy, out float Vz, out int layers)
        {
            Vx = Vy = Vz = 0f;
            layers = 0;

            // Fewer than three component arrays, or no bound values, means nothing can be sampled.
            if (cell == null || m_model?.Grid == null || m_values == null || m_values.Length < 3)
                return false;

            int dataIdx = CellDataIndex(cell);
            if (dataIdx < 0)
                return false;

            // Each component must hold a row for this data index; otherwise the call fails rather
            // than reading past an array.
            for (int c = 0; c < 3; c++)
            {
                if (m_values[c] == null || dataIdx >= m_values[c].Length || m_values[c][dataIdx] == null)
                    return false;
            }

            // Thicknesses use the grid's 0-based cell id, while the values use the data index; the
            // two differ when a subset is bound.
            int celln = cell.ID - 1;
            double sumx = 0.0, sumy = 0.0, sumz = 0.0, sumw = 0.0;

            for (int k = cell.KL - 1; k < m_model.Grid.KC; k++)
            {
                // Layers outside the row's length are skipped rather than failing.
                if (k < 0 || k >= m_values[0][dataIdx].Length)
                    continue;

                float u = m_values[0][dataIdx][k];
                float v = m_values[1][dataIdx][k];
                float w = m_values[2][dataIdx][k];

                if (float.IsNaN(u) || float.IsNaN(v) || float.IsNaN(w))
                    continue;

                // Thickness comes from the cell's own Depth, not the vertex-averaged depth used
                // for the arrows.
                double dz = m_model.Grid.DZCK(celln, k, cell.Depth);
                if (dz <= 0.0)
                    dz = 1.0;

                sumx += dz * u;
                sumy += dz * v;
                sumz += dz * w;
                sumw += dz;
                layers++;
            }

            // For example, layers with dz 1 and 3 and u values 2 and 6 give Vx = (2 + 18) / 4 = 5.
            if (layers == 0 || sumw <= 0.0)
                return false;

            Vx = (float)(sumx / sumw);
            Vy = (float)(sumy / sumw);
            Vz = (float)(sumz / sumw);
            return true;
        }

        /// <summary>
        /// The position of a cell in the subset the component arrays are indexed by: 0-based
        /// cell id without an id list, the cell's place within it otherwise. -1 when the cell
        /// is not this vector's.
        /// </summary>
        private int CellDataIndex(Cell cell)
        {
            // A linear search over the subset on each call; with no subset the id maps straight to
            // the data index.
            if (m_cellIdx == null)
                return cell.ID - 1;

            for (int i = 0; i < m_cellIdx.Length; i++)
            {
                if (m_cellIdx[i] == cell.ID - 1)
                    return i;
            }
            return -1;
        }

        // ---- scene rendering -------------------------------------------------------

        protected virtual double SceneArrowScale()
            => m_viewer == null ? 0.0 : m_viewer.Distance(m_scale, _fromViewer);

        /// <summary>
        /// The world length the viewer gives for one unit; SyncSceneMesh uses it as the pixel size
        /// for the arrow radii.
        /// </summary>
        protected virtual double ScenePixelSize()
            => m_viewer == null ? 0.0 : m_viewer.Distance(1f, _fromViewer);

        protected virtual double SceneDepthScale(Vector3d rawViewerPt)
            => m_viewer == null ? 1.0 : m_viewer.SceneDepthScale(rawViewerPt);

        /// <summary>
        /// The key is part of the scene stamp, so a change to it rebuilds the mesh.
        /// </summary>
        protected virtual object SceneDepthKey() => m_viewer?.SceneDepthKey;

        /// <summary>Z scale / X scale of the scene viewer — the exaggerated frame's
        /// z-per-x ratio (1 when the viewer is absent or its X scale is not positive).</summary>
        protected virtual double SceneExaggerationZ()
            => m_viewer != null && m_viewer.Scale.X > 0
                ? m_viewer.Scale.Z / m_viewer.Scale.X
                : 1.0;

        public override bool DrawScene(IRenderContext ctx, in SceneState state, IViewport view)
        {
            if (!m_visible)
                return false;

            // Refreshes the viewer transforms first, so ProjectRaw and the stamp see the current
            // _toViewer.
            UpdateTransformations(m_viewer);

            MeshLayer layer = SyncSceneMesh();
            if (layer == null)
                return false;

            SceneLayerBridge.Render(ctx, state, layer, view);
            return true;
        }

        /// <summary>
        /// The layer-local mesh of the current arrows — one cylinder + cone per
        /// vector — rebuilt only on data / style change. Arrows sit in the
        /// projected raw scene, shifted along the vector by the placement
        /// fraction, with radii in pixels times the local depth scale.
        /// Colours follow the colour ramp or its single colour.
        /// </summary>
        protected MeshLayer SyncSceneMesh()
        {
            // With no arrows the scene layer keeps its old mesh and nothing is drawn.
            if (m_arrowOrigin == null || m_arrowVector == null || m_arrowOrigin.Count == 0)
                return null;

            // Taking the smaller count keeps the loop inside both lists if their lengths differ.
            int n = Math.Min(m_arrowOrigin.Count, m_arrowVector.Count);

            if (m_sceneLayer == null)
                m_sceneLayer = new MeshLayer { Name = "Vector3D", ShowVertices = false, ShowEdges = false };

            double pixel = ScenePixelSize();
            // The line radius is half the line width (at least 1) in pixels. For example, width 3
            // with a pixel of 0.2 gives 0.3. The minimum radius is half a pixel.
            double lineR = 0.5 * Math.Max(m_line.Width, 1f) * pixel;
            double minR  = 0.5 * pixel;
            double headW = HeadWidth, headL = HeadLength;
            double exagZ = SceneExaggerationZ();
            double arrowS = SceneArrowScale();
            // The ramp is used only when it has more than one entry and UseRamp is on; otherwise
            // every arrow takes the single colour.
            bool useRamp = m_colorramp != null && m_colorramp.Count > 1 && UseRamp;
            var stamp = (m_sceneDataVersion, n, m_line.Width, HeadWidth, HeadLength, pixel, exagZ,
                (_toViewer, useRamp, (object)m_colorramp.ColorBlend,
                 m_colorramp.MinValue, m_colorramp.MaxValue, m_colorramp.IsReverse,
                 m_colorramp.SingleColor.ToArgb(), (arrowS, m_position, SceneDepthKey())));

            if (!stamp.Equals(m_sceneStamp))
            {
                // Capacities follow the per-arrow counts: 3n+4 vertices and 9n indices for n
                // segments.
                var pos = new List<Vector3d>(n * (3 * ArrowSegments + 4));
                var idx = new List<int>(n * (9 * ArrowSegments));
                var nrm = new List<Vector3d>(n * (3 * ArrowSegments + 4));
                var col = new List<Color>(n * (3 * ArrowSegments + 4));

                for (int vi = 0; vi < n; vi++)
                {
                    Vector3 origin = m_arrowOrigin[vi];
                    // The depth scale at the arrow's projected origin scales both its length and
                    // its radii.
                    double depthScale = SceneDepthScale(ProjectRaw(origin));
                    // m_position places the arrow along its own line. At 0 it starts at the
                    // origin, at 0.5 it is centred on it, and at 1 its tip ends there.
                    Vector3 dir = (float)(arrowS * depthScale) * m_arrowVector[vi];
                    Vector3d head = ProjectRaw(origin - m_position * dir);
                    Vector3d tail = ProjectRaw(origin + (1f - m_position) * dir);
                    Color color = useRamp
                        ? m_colorramp.Interpolate(m_par == null ? m_arrowMag[vi] : m_par.DisplayValue(m_arrowMag[vi]), false)
                        : m_colorramp.SingleColor;

                    AppendArrow(head, tail, lineR * depthScale, minR * depthScale,
                        headW, headL, ArrowSegments, color, exagZ, pos, idx, nrm, col);
                }

                // When every arrow had zero length the mesh is cleared and the stamp still
                // recorded, so this is not retried until an input changes.
                if (idx.Count == 0)
                {
                    m_sceneLayer.SetMesh(null);
                    m_sceneStamp = stamp;
                    return null;
                }

                m_sceneLayer.SetMesh(new MeshData(pos.ToArray(), idx.ToArray(),
                    col.ToArray(), nrm.ToArray(), null, null));
                m_sceneStamp = stamp;
            }

            // The mesh can be null here when an earlier rebuild cleared it.
            if (m_sceneLayer.Mesh == null)
                return null;

            m_sceneLayer.Material = new MaterialStyle(Color.White, true, Light.LightOn,
                0.2f, 0.7f, 0.4f, 32f, false);
            return m_sceneLayer;
        }

        /// <summary>Raw-scene position, not yet scaled by the depth factor.</summary>
        private Vector3d ProjectRaw(Vector3 pt)
        {
            (double x, double y) = Cartography.Transform(_toViewer, pt.X, pt.Y);
            // Only x and y go through the transform; z stays raw.
            return new Vector3d(x, y, pt.Z);
        }

        /// <summary>
        /// An arrow from <paramref name="begin"/> to <paramref name="end"/>:
        /// an n-gon cylinder (line radius clamped to half a head width, at least
        /// the minimum radius) from begin to half-way into the head, then a cone
        /// of head-width radius from the head base to the tip.
        /// Cross-sections ride in the arrow's local plane, divided by the
        /// exaggeration so the normal transform restores a circular footprint.
        /// </summary>
        private static void AppendArrow(Vector3d begin, Vector3d end,
            double lineRadius, double minRadius, double headWidthFrac, double headLengthFrac,
            int n, Color color, double exagZ,
            List<Vector3d> positions, List<int> indices, List<Vector3d> normals, List<Color> colors)
        {
            // A zero-length arrow adds no geometry.
            Vector3d axis = end - begin;
            if (axis.LengthSquared <= 0.0)
                return;

            // The head width is a fraction of the arrow length. For example, a length of 10 with a
            // fraction of 0.1 gives a cone radius of 1.
            double headWidth = headWidthFrac * axis.Length;
            // This is the cylinder radius. With a line radius of 0.3, a head width of 1 and a
            // minimum of 0.1, it is max(min(0.3, 0.5), 0.1) = 0.3.
            double coneR = Math.Max(Math.Min(lineRadius, 0.5 * headWidth), minRadius);
            Vector3d headDisp = headLengthFrac * axis;
            Vector3d coneBase = end - headDisp;
            // u and w form an orthonormal pair at right angles to the axis and span the
            // cross-section circle.
            Vector3d u = Perpendicular(axis);
            Vector3d w = Vector3d.Cross(u, axis);
            u = Norm(u);
            w = Norm(w);
            double step = 2.0 * Math.PI / n;
            // A non-positive exaggeration is treated as 1, which avoids dividing by zero.
            double invExagZ = exagZ > 0.0 ? 1.0 / exagZ : 1.0;

            // Local cross-section → raw offset: divide z by the exaggeration so
            // the renderer's normal-matrix makes the on-screen footprint round.
            Vector3d Flatten(Vector3d off) => new Vector3d(off.X, off.Y, off.Z * invExagZ);

            // Cylinder: two rings (one at begin, one half-way into the head).
            Vector3d innerC = end - 0.5 * headDisp;
            // Each angle adds a begin/inner vertex pair. The ring runs to k = n, so the seam gets
            // its own duplicate vertices and the last side closes.
            int cStart = positions.Count;
            for (int k = 0; k <= n; k++)
            {
                double ang = step * k;
                Vector3d radial = u * Math.Cos(ang) + w * Math.Sin(ang);
                Vector3d off = Flatten(coneR * radial);

                positions.Add(begin + off);
                normals.Add(radial);
                colors.Add(color);
                positions.Add(innerC + off);
                normals.Add(radial);
                colors.Add(color);
            }
            for (int k = 0; k < n; k++)
            {
                // Each side is a quad between angles k and k+1, split into two triangles.
                int p0 = cStart + 2 * k, p1 = p0 + 1, p2 = cStart + 2 * (k + 1), p3 = p2 + 1;
                indices.Add(p0); indices.Add(p1); indices.Add(p3);
                indices.Add(p0); indices.Add(p3); indices.Add(p2);
            }

            // Cone: apex at end, base ring of head-width radius at the cone base;
            // no base cap.
            double tipLen = headDisp.Length;
            // A cone of radius r and height h has side normals along h times the radial direction
            // plus r times the axis direction. Here r is headWidth and h is tipLen.
            Vector3d tipN = headWidth * Norm(headDisp);
            int apex = positions.Count;
            positions.Add(end);
            normals.Add(Norm(headDisp));
            colors.Add(color);
            int bStart = positions.Count;
            // The base ring is laid out in reverse angular order; together with the apex-first fan
            // below, this sets the cone's triangle winding.
            for (int k = n; k >= 0; k--)
            {
                double ang = step * k;
                Vector3d radial = headWidth * (u * Math.Cos(ang) + w * Math.Sin(ang));
                Vector3d off = Flatten(radial);

                positions.Add(coneBase + off);
                normals.Add(Norm(tipN + tipLen * Norm(radial)));
                colors.Add(color);
            }
            for (int k = 0; k < n; k++)
            {
                // A fan of n triangles from the apex to each base-ring edge; there is no cap on
                // the base.
                indices.Add(apex);
                indices.Add(bStart + k);
                indices.Add(bStart + k + 1);
            }
        }

        /// A vector perpendicular to v (cross with the coordinate axis least
        /// aligned with v); zero for a zero vector.
        private static Vector3d Perpendicular(Vector3d v)
        {
            // Crosses v with the axis of its smallest absolute component, with ties keeping x
            // before y before z. For example, (0, 0, 5) uses x and gives (0, 5, 0).
            double min = Math.Abs(v.X);
            Vector3d b = new Vector3d(1.0, 0.0, 0.0);
            if (Math.Abs(v.Y) < min) { min = Math.Abs(v.Y); b = new Vector3d(0.0, 1.0, 0.0); }
            if (Math.Abs(v.Z) < min) b = new Vector3d(0.0, 0.0, 1.0);
            return Vector3d.Cross(v, b);
        }

        /// <summary>
        /// A zero vector is returned unchanged instead of being normalized.
        /// </summary>
        private static Vector3d Norm(Vector3d v)
            => v.LengthSquared > 0.0 ? Vector3d.Normalize(v) : v;

    }
}
