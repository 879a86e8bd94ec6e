/*
 * Builds and draws a 3D field of arrows from three velocity components stored per cell and per
 * layer, and exports the arrows as text. BuildVector stores the component arrays and builds the
 * grid vertex map. It then sets the color ramp limits from the largest vector magnitude and calls
 * Update3D. Update3D places the arrows in one of three ways: at polyline points of a location
 * layer, over an explicit cell list, or over the whole grid thinned by skip counts. Each arrow
 * becomes a tail/tip vertex pair, plus one color when a ramp is used, and also an anchor point
 * with four values for WriteVectors. Draw3D renders the pairs through a display list, and
 * UpdateBody also uploads them to shader buffers for the VBO draw paths.
 */
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.Numerical;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.ViewLayers;
using OpenTK.Graphics.OpenGL;
using OpenTK.Mathematics;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// EE_Vector3D displays a circulation field.
    /// </summary>
    public class EE_Vector3D : EE_Vector2D
    {
        #region Members

        /// <summary>
        /// Indexed as [component][row][layer], where components 0, 1 and 2 are the x, y and z
        /// parts. The row is the position in the cell list used at build time, or the cell ID minus
        /// one for the full-grid path.
        /// </summary>
        protected float[][][] m_values; //3 dims X,Y,Z, value 
        protected float[] m_depth; /// c=(Ns+1), depth in each layer by c 
        protected float[] m_bottom; /// c=(Ns+1) bottom elevation at each layer by c
        /// <summary>
        /// When true, Draw3D sets back-face culling with counter-clockwise front faces.
        /// </summary>
        protected bool m_cullBack;

        /// <summary>
        /// One anchor point per emitted arrow, rebuilt on every Update3D. WriteVectors reads these
        /// for its X, Y and Z columns.
        /// </summary>
        public List< EVRALIX.Common.Geometry.Point3D> m_vertexts_raw;
        /// <summary>
        /// Four floats per anchor in m_vertexts_raw (x, y, z component, then magnitude), so anchor
        /// i starts at index 4*i.
        /// </summary>
        public List<float> m_vertext_values;

        #endregion

        #region OpenGL

        //openglstuff
        //releated to shaders

        private string bodyVertexShader = @"#version 330 core
        layout (location = 0) in vec3 v_begin;
        layout (location = 1) in vec3 v_end;
        layout (location = 2) in vec3 v_color;

        out VS_OUT {
            vec4 base;
            vec4 head;
            vec3 color;
        } vs_out;

        uniform mat4 MVP;

        void main()
        {
            gl_Position = MVP*vec4(v_begin, 1.0);
            vs_out.base = MVP*vec4(v_begin, 1.0);
            vs_out.head = MVP*vec4(v_end, 1.0);
            vs_out.color = v_color;
        }";

        /// <summary>
        /// Writes the color passed on by the geometry shader with alpha fixed at 1.
        /// </summary>
        private string bodyFragmentShader = @"#version 330 core
            in vec3 fColor;
            out vec4 vFragColor;
            void main(void)
            {
                vFragColor =vec4(fColor,1); 
            }";

        /// <summary>
        /// Turns each input point into a two-vertex line strip from the transformed tail to the
        /// transformed head. One shader invocation therefore draws one arrow shaft, with no head.
        /// </summary>
        private string bodyGeometryShader = @"#version 330 core
        layout(points) in;
        layout (line_strip, max_vertices = 2) out;

        in VS_OUT {
            vec4 base;
            vec4 head;
            vec3 color;
        }
        gs_in[];  

        out vec3 fColor;

        void drawLine(vec4 b, vec4 e)
        {
            gl_Position = b;
            EmitVertex();
            gl_Position = e;
            EmitVertex();
            EndPrimitive();
        }

        void main()
        {
            fColor = gs_in[0].color;
            drawLine(gl_in[0].gl_Position, gs_in[0].head);
        }";



        #endregion

        #region Methods

        /// <summary>
        /// construtor with object id
        /// </summary>
        /// <param name="id"></param>
        public EE_Vector3D(int id) : base(id)
        {
            m_type = LayerType.SURFACEVECTOR_LAYER;//1008 in the layertype
            // Marks the layer as one drawn through the 3D path (Draw3D/Update3D).
            m_isView3D = true;
        }

        /// <summary>
        /// constructor with specifed location, parameter, data, etc.
        /// </summary>
        /// <param name="viewer"></param>
        /// <param name="id"></param>
        /// <param name="model"></param>
        /// <param name="par"></param>
        /// <param name="time"></param>
        /// <param name="data"></param>
        /// <param name="depth"></param>
        /// <param name="bottom"></param>
        /// <param name="cellIdx"></param>
        public EE_Vector3D(View3D viewer, int id, Model model, EFDC.Parameter.Parameter par, double time,
            float[][][] data, float[] depth, float[] bottom, int[] cellIdx = null) : this(id)
        {
            // Viewer, model and parameter must be set before BuildVector, because it reads
            // m_model.Grid, m_viewer and m_par.
            m_viewer = viewer;
            m_model = model;
            m_par = par;
            UpdateCoordSys();
            BuildVector(time, data, depth, bottom, cellIdx);
            // The layer takes the parameter's name only when a parameter was given.
            if (m_par != null) { Name = m_par.Name; }
        }


        /// <summary>
        /// build vector: add point object and gl stuff for location, init time series
        /// </summary>
        /// <param name="time"></param>
        /// <param name="data"></param>
        /// <param name="depth"></param>
        /// <param name="bottom"></param>
        /// <param name="cellList"></param>
        public void BuildVector(double time, float[][][] data, float[] depth, float[] bottom, int[] cellList = null)
        {
            // Update3D and its helpers read m_values, so these must be set before the build below.
            m_values = data;
            m_depth = depth;
            m_bottom = bottom;

            //--------------- set up vertices, different view3d, can not change back -----------------
            // z will not change, this is determined from min bottom to max wse, do not change this with view as it will be very large for plotting
            //the location file z will be found once viewer is set

            // Build vertex points

            m_model.Grid.BuildVertexMap(time, depth, bottom, true);

            // The ramp limits must exist before Update3D, since per-arrow colors are interpolated
            // against them.
            CreateColorRamp(data, cellList);

            Update3D(m_viewer, time, TimeIdx, null, cellList);

            // Set only after geometry has been produced once.
            m_ready = true;
        }

        /// <summary>
        /// Constructs Color ramp
        /// </summary>
        /// <param name="data"></param>
        /// <param name="cellList"></param>
        private void CreateColorRamp(float[][][] data, int[] cellList = null)
        {
            //build color ramps and initiallize time series
            //--------------------------------------------------------

            double d, dv;
            // The loop below finds the largest vector magnitude over every listed cell and every
            // layer from the cell's KL-1 up to KC-1. The ramp then spans 0 to that maximum.
            float temp;
            Grid grid = m_model.Grid;
            // Starting at 0 keeps the lower limit at 0 and the maximum non-negative; a NaN
            // magnitude never passes the comparison, so it is ignored.
            m_max = 0f;
            //first build the min/max
            int cells = cellList == null ? grid.Cells.Count : cellList.Length;
            for (int i = 0; i < cells; i++)
            {
                // The cell is looked up through the list, but the data row is i, the list
                // position, matching how rows are indexed on the cell-list path.
                int cell = cellList == null ? i : cellList[i];
                Cell c = grid.Cells[cell];
                for (int k = c.KL - 1; k < grid.KC; k++)
                {
                    d = 0d;
                    for (int j = 0; j < 3; j++)
                    {
                        // With a parameter, each component is converted with DisplayValue before
                        // squaring, so the limits are in display units. For example, components 3,
                        // 4, 0 give a magnitude of 5.
                        temp = (m_par == null) ? data[j][i][k] : m_par.DisplayValue(data[j][i][k]);
                        d += temp * temp;
                    }
                    d = Math.Sqrt(d);

                    if (m_max < d) m_max = (float)d;
                }
            }
            // Limits are fixed here and are not recomputed by Update3D, so later time steps reuse
            // this range.
            m_colorramp.SetLimits(0, m_max);
        }


        /// <summary>
        /// unit system change not applied to this layer
        /// </summary>
        /// <param name="unit_system"></param>
        /// <param name="change"></param>
        public override void ChangeUnitSystem(UnitSystem unit_system, bool change = true)
        {
            //values at their raw form, no need to be implemmented anything
        }

        #region Update

        // Added this to view3d to update the actual vectors separate from building the vectors
        public override void Update3D(Viewer viewer, double time, int timeIdx, object data = null, int[] cellIdx = null)
        {
            int cells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            // The viewer is stored before the visibility check, so later draw calls use it even
            // when this update returns early.
            m_viewer = viewer;
            if (!m_visible || m_model == null || m_model.Grid == null) return;
            Grid grid = m_model.Grid;

            UpdateTransformations(viewer);

            // Builds a fallback vertex map at time 0 with no depth or bottom arrays when none
            // exists yet.
            if (grid.VertexCount == 0 || grid.VertexMap == null) grid.BuildVertexMap(0, null, null, true);

            if (grid.VertexIndex == null) grid.BuildVertexIndex();

            List<Vector3> vertices = new List<Vector3>();
            List<Vector4> colors = null;
            Color color = m_line.Color;
            // Line width is applied only when a viewer is present and the width is positive.
            if (m_viewer != null && m_line.Width > 0) GL.LineWidth(m_line.Width);

            // Per-arrow colors are collected only when the ramp has more than one entry and
            // UseRamp is on. Otherwise colors stays null, and the helpers and UpdateBody skip
            // color data.
            if (m_colorramp != null && m_colorramp.Count > 1 && UseRamp)
            {
                colors = new List<Vector4>();
            }
            else color = m_colorramp.Interpolate(0, false);

            // Reset on every update, so WriteVectors always exports the arrows from the most
            // recent build.
            m_vertexts_raw = new List<Point3D>();
            m_vertext_values = new List<float>();

            // The location-layer path takes precedence over an explicit cell list when a location
            // map is set.
            if (m_loc_map > 0 && m_loc != null)
            {
                UpdateLocationCell(viewer, grid, ref vertices, ref colors, cellIdx); //done

            }
            else if (cellIdx != null)
            {
                cells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
                // ii is passed as the data row, and Col/Row are turned into zero-based grid
                // indices for the vertex map.
                for (int ii = 0; ii < cells; ii++)
                {
                    int cell = cellIdx == null ? ii : cellIdx[ii];
                    Cell c = m_model.Grid.Cells[cell];
                    if (c != null) UpdateCell(viewer, grid, c, ii, c.Col - 1, c.Row - 1, ref vertices, ref colors); //done
                }
            }
            else
            {
                // Walks every (m_skipJ+1)-th row and (m_skipI+1)-th column, starting at 1 plus the
                // skip. For example, m_skipJ = 1 visits rows 2, 4, 6 and so on; a skip of 0 visits
                // every row.
                for (int j = m_skipJ + 1; j <= m_model.Grid.JC; j += m_skipJ + 1)
                {
                    for (int i = m_skipI + 1; i <= m_model.Grid.IC; i += m_skipI + 1)
                    {
                        Cell c = m_model.Grid.Cell(i, j);
                        // On this path the data row is the cell ID minus one, not a list position.
                        if (c != null) UpdateCell(viewer, grid, c, c.ID - 1, i - 1, j - 1, ref vertices, ref colors); //done
                    }
                }
            }

            // Vertices come in consecutive tail/tip pairs, and colors hold one entry per pair.
            // DrawImmediate relies on this layout.
            m_vertices = vertices.ToArray();
            if (colors != null) m_colors = colors.ToArray();

            if (m_viewer != null)
            {
                // GPU buffers are rebuilt only with a viewer, since Forward projection and vertex
                // output also need one.
                UpdateBody(vertices, colors);
                UpdateHead(vertices, colors);
                // Drops any compiled display list so DrawImmediate rebuilds it from the new
                // vertices.
                ClearDisplayList();
            }
        }

        /// <summary>
        /// Interpolates one arrow at each point of every Polyline3D in the location layer. The
        /// source values are the cell centers with their components summed over all active layers.
        /// </summary>
        private void UpdateLocationCell(Viewer viewer, Grid grid, ref List<Vector3> vertices, ref List<Vector4> colors, int[] cellIdx = null)
        {
            float val0, val1, val2, val3, temp, tempi;
            float eps = 1f / 255f;
            Vector3 v1, v2, v3, v4;
            int[] c = new int[4];

            int cells = cellIdx == null ? m_model.Grid.LC : cellIdx.Length;
            float height = 0;
            double[] x = new double[cells];
            double[] y = new double[cells];
            float[] u = new float[cells];
            float[] v = new float[cells];
            float[] w = new float[cells];
            Color color = m_line.Color;
            // The screen-dependent arrow scale comes from the viewer; without a viewer it is 0,
            // and every arrow collapses to its anchor.
            float scale = (viewer != null) ? (float)viewer.Distance(m_scale, _fromViewer) : 0f;

            //build input data grid

            for (int i = 0; i < cells; i++)
            {
                int cell = cellIdx == null ? i : cellIdx[i];
                Cell c0 = m_model.Grid.Cells[cell];
                if (c0 != null)
                {
                    // Tracks the tallest SelectionHeight; all location arrows are drawn at one
                    // common elevation, 10 above it.
                    height = (c0.SelectionHeight > height) ? c0.SelectionHeight : height;
                    for (int k = c0.KL - 1; k < m_model.Grid.KC; k++)
                    {
                        x[i] = c0.Xc;
                        y[i] = c0.Yc;
                        // Components are summed, not averaged, over layers KL-1 to KC-1. Rows are
                        // list positions, as in CreateColorRamp.
                        u[i] += m_values[0][i][k];
                        v[i] += m_values[1][i][k];
                        w[i] += m_values[2][i][k];
                    }
                }
            }
            height += 10;
            foreach (object o in (m_loc as Layer).Objects)
            {
                if (o is Polyline3D)
                {
                    foreach (Point3D p in (o as Polyline3D).Points)
                    {
                        // A NaN in any interpolated component makes the magnitude NaN, and the
                        // check below then drops the point.
                        val0 = Interpolation2D.Interpolate_XYZ(p.X, p.Y, x, y, u, float.NaN, 3.0, 3);
                        val1 = Interpolation2D.Interpolate_XYZ(p.X, p.Y, x, y, v, float.NaN, 3.0, 3);
                        val2 = Interpolation2D.Interpolate_XYZ(p.X, p.Y, x, y, w, float.NaN, 3.0, 3);
                        val3 = (float)Math.Sqrt(val0 * val0 + val1 * val1 + val2 * val2);
                        if (!float.IsNaN(val3))
                        {
                           v1 = new Vector3((float)p.X, (float)p.Y, height);
                            // Fixed length keeps only the horizontal direction from atan2(v, u) at
                            // unit length times scale. For u=3, v=4, the horizontal part is (0.6,
                            // 0.8)·scale, whatever the speed. The vertical part stays scaled w.
                            if (isFixedLegth)
                            {
                                float alpha = (float)(Math.Atan2(val1, val0));
                                v2 = new Vector3(scale * (float)(Math.Cos(alpha)), scale * (float)(Math.Sin(alpha)), scale * (float)(val2));
                            }
                            else
                            {
                                v2 = new Vector3(scale * (val0), scale * (val1), scale * (val2));
                            }

                            // m_position is the fraction of the arrow behind the anchor: 0 starts
                            // the arrow at the anchor, 0.5 centers it, 1 ends it there. The
                            // tail-to-tip length is always v2.
                            v3 = v1 - m_position * v2;
                            v4 = v1 + (1 - m_position) * v2;
                            // The raw anchor and the four values are recorded even without a
                            // viewer, so export does not depend on drawing.
                            m_vertexts_raw.Add(new Point3D(p.X, p.Y, height));
                            m_vertext_values.AddRange(new float[4] { val0, val1, val2, val3 });
                            if (viewer != null) vertices.Add(m_viewer.Forward(v3, _toViewer, 0));
                            if (viewer != null) vertices.Add(m_viewer.Forward(v4, _toViewer, 0));
                            
                            if (colors != null)
                            {
                                // The color uses the display-unit magnitude, matching the units of
                                // the ramp limits.
                                color = m_colorramp.Interpolate(m_par == null ? val3 : (float)m_par.DisplayValue(val3), false);
                                colors.Add(Layer.Color2Vector4(color));
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Emits arrows up the water column of one active cell, one per selected layer, anchored at
        /// the layer midpoints. i and j are zero-based grid indices; cellidx is the data row.
        /// </summary>
        private void UpdateCell(Viewer viewer, Grid grid, Cell cell, int cellidx, int i, int j, ref List<Vector3> vertices, ref List<Vector4> colors)
        {
            float val0, val1, val2, CL, temp, tempi;
            float eps = 1f / 255f;
            Vector3 v1, v2, v3, v4;
            int[] c = new int[4];

            int m, water_col, count;
            int[,]  map = grid.VertexMap;
            Vector3[]  verts_bed = grid.VertexBed;
            Vector3[]  verts_wse = grid.VertexWSEL;

            float scale = (viewer != null) ? (float)viewer.Distance(m_scale, _fromViewer) : 0f;
            Color color = m_line.Color;

            if (cell != null && cell.IsActive)
            {
                m = cell.ID - 1;
                // The four corner vertex indices of the cell, going around it. A negative index
                // means that corner has no vertex and is left out of the averages.
                c[0] = map[i, j];
                c[1] = map[i, j + 1];
                c[2] = map[i + 1, j + 1];
                c[3] = map[i + 1, j];

                temp = 0f;
                tempi = 0f;
                water_col = 0;
                for (count = 0; count < 4; count++)
                {
                    if (c[count] >= 0)
                    {
                        temp += verts_bed[c[count]].Z;
                        tempi += verts_wse[c[count]].Z;
                        water_col++;
                    }
                }

                // Averages the bed and water-surface elevations over the corners that exist. For
                // example, beds -2, -2, -3, -3 and surfaces all 1 give a bed of -2.5 and CL = 3.5.
                if (water_col > 0)
                {
                    temp /= water_col;
                    tempi /= water_col;
                    CL = tempi - temp;
                }
                else
                {
                    // With no usable corners, the cell's own bed elevation and depth are used
                    // instead.
                    temp = cell.BELV;
                    CL = cell.Depth;
                    tempi = temp + CL;
                }

                // Cells whose water column is not above HOFF get no arrows.
                if (CL > m_model.HOFF)
                {
                    float height0 = temp;
                    int lay0 = 0;
                    for (count = cell.KL - 1; count < m_model.Grid.KC; count++)
                    {

                        // Layer thickness for this cell and layer, given the column depth CL.
                        // Adding it up from the bed yields each layer's bottom.
                        float CDZC = m_model.Grid.DZCK(m, count, CL);
                        // Draws the lowest active layer, then each layer m_skipK+1 above the last
                        // drawn one. With KL=1 and m_skipK=1, layers 0, 2, 4 and so on are drawn.
                        if (count == cell.KL - 1 || count == lay0 + m_skipK + 1)
                        {
                            val0 = m_values[0][cellidx][count];
                            val1 = m_values[1][cellidx][count];
                            val2 = m_values[2][cellidx][count];
                            float val3 = (float)Math.Sqrt(val0 * val0 + val1 * val1 + val2 * val2);
                            if (!float.IsNaN(val3))
                            {
                                // The anchor sits halfway up the current layer.
                                v1 = new Vector3((float)cell.Xc, (float)cell.Yc, height0 + 0.5f * CDZC);
                                if (isFixedLegth)
                                {
                                    float alpha = (float)(Math.Atan2(val1, val0));
                                    v2 = new Vector3(scale * (float)(Math.Cos(alpha)), scale * (float)(Math.Sin(alpha)), scale * val2);
                                }
                                else
                                {
                                    v2 = new Vector3(scale * val0, scale * val1, scale * val2);
                                }

                                v3 = v1 - m_position * v2;
                                v4 = v1 + (1 - m_position) * v2;
                                // The exported anchor Z is the layer bottom (height0), not the
                                // midpoint used for drawing.
                                m_vertexts_raw.Add(new Point3D(cell.Xc, cell.Yc, height0));
                                m_vertext_values.AddRange(new float[4] { val0, val1, val2, val3 });
                                if (viewer != null) vertices.Add(m_viewer.Forward(v3, _toViewer, 0));
                                if (viewer != null) vertices.Add(m_viewer.Forward(v4, _toViewer, 0));
                                if (colors != null)
                                {
                                    color = m_colorramp.Interpolate(m_par == null ? val3 : (float)m_par.DisplayValue(val3), false);
                                    colors.Add(Layer.Color2Vector4(color));
                                }
                            }
                            // Moves forward even when the values were NaN, so skipping continues
                            // from this layer.
                            lay0 = count;
                        }
                        height0 += CDZC;
                    }
                }
            }
        }



        /// <summary>
        /// Writes one ZONE block with one line per recorded anchor: X, Y, Z, then one group per
        /// entry of tLayers. Missing values are written as -9999.
        /// </summary>
        public void WriteVectors(StreamWriter fo, string str, List<float>[] Values,EFDCLayerManager tLayers = null)
        {
            // Two decimals unless ISWGS84 equals 1, which uses five.
            string decimal_str = m_model.Grid.ISWGS84 != 1 ? "F2": "F5";
            string buffer = $"ZONE T={str}, I={m_vertexts_raw.Count}, J={1},K={1}";
            fo.WriteLine(buffer);
            int i = 0;
            float Params = -9999;
            StringBuilder buff = new StringBuilder();
            double d1;
            while (i < m_vertexts_raw.Count)
            {
                buff = new StringBuilder();

                buff.Append($" {m_vertexts_raw[i].X.ToString(decimal_str)} {m_vertexts_raw[i].Y.ToString(decimal_str)}");
                // A NaN elevation is written as the -9999 placeholder.
                if (!double.IsNaN(m_vertexts_raw[i].Z)) d1 = m_vertexts_raw[i].Z;
                else { d1 = Params; };
                buff.Append($" {d1.ToString(decimal_str)}");

                if (tLayers != null)
                foreach (EFDC_Layer tLayer in tLayers)
                {
                    // Only the entry whose ID matches this layer gets the four values (x, y, z,
                    // magnitude). Every other entry gets a single 0, so the column count depends
                    // on the order and size of tLayers.
                    if (tLayer != null && this.ID == tLayer.ID)
                    {
                        int vi = 4 * i;
                        buff.AppendFormat(" {0} {1} {2} {3}",
                            (!float.IsNaN(m_vertext_values[vi])) ? m_vertext_values[vi].ToString(decimal_str) : Params.ToString(),
                            (!float.IsNaN(m_vertext_values[vi + 1])) ? m_vertext_values[vi + 1].ToString(decimal_str) : Params.ToString(),
                            (!float.IsNaN(m_vertext_values[vi + 2])) ? m_vertext_values[vi + 2].ToString(decimal_str) : Params.ToString(),
                            (!float.IsNaN(m_vertext_values[vi + 3])) ? m_vertext_values[vi + 3].ToString(decimal_str) : Params.ToString()
                        );
                    }
                    else
                    {
                        buff.Append(" 0");
                    }
                }
                fo.WriteLine(buff);
                i++;
            }
        }

        /// <summary>
        /// Compiles the line shader and uploads the vertex pairs, plus optional colors, into a new
        /// vertex array object.
        /// </summary>
        private void UpdateBody(List<Vector3> vertices, List<Vector4> colors)
        {
            // Runs before new buffers are generated for this upload.
            ClearVBO();

            // With a stride of two Vector3s, each shader vertex reads one whole tail/tip pair:
            // v_begin at offset 0 and v_end at one Vector3 further. Six vertices thus feed three
            // points.
            int stride = 2 * Vector3.SizeInBytes;

            //arlocation
            m_vao[1] = 0;
            // Preferred attribute locations 0, 1 and 2 for v_begin, v_end and v_color, passed as
            // bindings to the program. The actual locations are queried back after linking.
            m_vao[3] = 1;
            m_vao[5] = 2;

            Dictionary<int, string> attributes = new Dictionary<int, string>();
            attributes.Add(m_vao[1], "v_begin");
            attributes.Add(m_vao[3], "v_end");
            attributes.Add(m_vao[5], "v_color");

            m_shader = Shader.CreateProgram(bodyVertexShader, bodyFragmentShader, bodyGeometryShader, attributes);

            //since we have 2, must be 2
            GL.GenVertexArrays(1, out m_vao[0]); //binding values
            GL.BindVertexArray(m_vao[0]);//binding the valyes we are currently working on

            GL.GenBuffers(1, out m_vbo[1]);
            GL.BindBuffer(BufferTarget.ArrayBuffer, m_vbo[1]);
            GL.BufferData(BufferTarget.ArrayBuffer, vertices.Count * Vector3.SizeInBytes, vertices.ToArray(), BufferUsageHint.StaticDraw);

            m_vao[1] = GL.GetAttribLocation(m_shader, "v_begin");//location id
            GL.EnableVertexAttribArray(m_vao[1]);
            GL.VertexAttribPointer(m_vao[1], 3, VertexAttribPointerType.Float, false, stride, 0);

            m_vao[3] = GL.GetAttribLocation(m_shader, "v_end");//location id
            GL.EnableVertexAttribArray(m_vao[3]);
            GL.VertexAttribPointer(m_vao[3], 3, VertexAttribPointerType.Float, false, stride, Vector3.SizeInBytes);

            if (colors != null)
            {
                GL.GenBuffers(1, out m_vbo[5]);
                GL.BindBuffer(BufferTarget.ArrayBuffer, m_vbo[5]);
                GL.BufferData(BufferTarget.ArrayBuffer, colors.Count * Vector4.SizeInBytes, colors.ToArray(), BufferUsageHint.StaticDraw);

                m_vao[5] = GL.GetAttribLocation(m_shader, "v_color");//location id
                GL.EnableVertexAttribArray(m_vao[5]);
                // One color per arrow, read as three floats with a Vector4 stride, so alpha is
                // skipped; the fragment shader sets alpha to 1.
                GL.VertexAttribPointer(m_vao[5], 3, VertexAttribPointerType.Float, false, Vector4.SizeInBytes, 0);
            }


            // Unbinds the buffer, vertex array and program so later fixed-function drawing is not
            // affected.
            GL.BindBuffer(BufferTarget.ArrayBuffer, 0);//unbind
            GL.BindVertexArray(0);//done with the arrays
            GL.UseProgram(0);//unbind

            // m_vbo[0] holds the vertex count; it is used as the draw count (one point per pair) and as the built flag.
            m_vbo[0] = vertices.Count / 2;

        }

        private void UpdateHead(List<Vector3> vertices, List<Vector4> colors)
        {
            // No head for this vector for the critical speed of calculation
        }

        #endregion

        #region Draw

        public override void Draw3D(Viewer viewer, bool selectionMode = false)
        {
            if (!m_visible) return;
            UpdateTransformations(viewer);
            // Saves the light state so it can be switched back on after drawing.
            bool light = Light.LightOn;
            
            bool ramp = (m_colorramp != null && m_colorramp.Count > 1) && UseRamp;
            // Without a usable ramp, all arrows take the line color.
            if (!ramp) GL.Color4(m_line.Color);

            GL.PointSize(10f);
            GL.LineWidth(1f);

            // Paired with FinishState at the end; GL state changes made between them follow these
            // two calls.
            InitState();

            if (m_cullBack)
            {
                GL.CullFace(CullFaceMode.Back);
                GL.FrontFace(FrontFaceDirection.Ccw);
            }

            if (Light.LightOn)
            {
                GL.Enable(EnableCap.Light0);
                GL.Enable(EnableCap.Lighting);
                // Lets the current color drive ambient and diffuse material, so arrow colors
                // remain visible under lighting.
                GL.ColorMaterial(MaterialFace.FrontAndBack, ColorMaterialParameter.AmbientAndDiffuse);
            }

            DrawImmediate(viewer, selectionMode);

            if (light) Light.LightOn = true;

            FinishState();
        }




        public void DrawBodyVBO(Viewer viewer, bool selectionMode = false)
        {
            // Rebuilds the geometry on demand when there is no pair count or vertex buffer. The
            // second check stops drawing when the rebuild still produced none.
            if (m_vbo[0] == 0 || m_vbo[1] == 0)
            {
                Update3D(viewer, Time, TimeIdx);
            }
            if (m_vbo[0] == 0 || m_vbo[1] == 0) return;

            // Outside selection mode, drawing only goes ahead when m_vbo[2] is nonzero.
            if (m_vbo[2] == 0 && !selectionMode) return;

            GL.UseProgram(m_shader);

            Matrix4 model = Matrix4.Identity;
            GL.GetFloat(GetPName.ModelviewMatrix, out model);
            Matrix4 proj = Matrix4.Identity;
            GL.GetFloat(GetPName.ProjectionMatrix, out proj);
            Matrix4 view = Matrix4.Identity;
            // The view is the identity, so MVP is modelview times projection. OpenTK's row-vector
            // convention lets it be uploaded without transposing.
            Matrix4 matrix = view * model * proj;
            int id2 = GL.GetUniformLocation(m_shader, "MVP");
            GL.UniformMatrix4(id2, false, ref matrix);
            GL.BindVertexArray(m_vao[0]);
            // Draws one point per tail/tip pair; the geometry shader expands each point into a
            // line.
            GL.DrawArrays(PrimitiveType.Points, 0, m_vbo[0]);
            GL.BindVertexArray(0);
            GL.UseProgram(0);//close it
        }

        /// <summary>
        /// Same steps as DrawBodyVBO, with the single line color set when no ramp applies.
        /// </summary>
        public void DrawHeadVBO(Viewer viewer, bool selectionMode = false)
        {
            if (m_vbo[0] == 0 || m_vbo[1] == 0)
            {
                Update3D(viewer, Time, TimeIdx);
            }
            if (m_vbo[0] == 0 || m_vbo[1] == 0) return;

            if (m_vbo[2] == 0 && !selectionMode) return;

            GL.UseProgram(m_shader);

            Matrix4 model = Matrix4.Identity;
            GL.GetFloat(GetPName.ModelviewMatrix, out model);
            Matrix4 proj = Matrix4.Identity;
            GL.GetFloat(GetPName.ProjectionMatrix, out proj);
            Matrix4 view = Matrix4.Identity;
            Matrix4 matrix = view * model * proj;
            int id2 = GL.GetUniformLocation(m_shader, "MVP");
            GL.UniformMatrix4(id2, false, ref matrix);
            bool ramp = (m_colorramp != null && m_colorramp.Count > 1) && UseRamp;
            if (!ramp) GL.Color4(m_line.Color);
            GL.BindVertexArray(m_vao[0]);
            GL.DrawArrays(PrimitiveType.Points, 0, m_vbo[0]);
            GL.BindVertexArray(0);
            GL.UseProgram(0);//close it
        }

        /// <summary>
        /// Fixed-function client-array draw of m_vertices. Colors and normals are attached only
        /// outside selection mode, and normals only while lighting is on.
        /// </summary>
        public void DrawBodyVertexArrays(Viewer viewer, bool selectionMode = false)
        {
            if (m_vertices == null) return;

            if (!selectionMode)
            {
                if (m_colors != null)
                {
                    GL.EnableClientState(ArrayCap.ColorArray);
                    GL.ColorPointer(4, ColorPointerType.Float, 0, m_colors);
                }
                if (GL.IsEnabled(EnableCap.Lighting))
                {
                    GL.EnableClientState(ArrayCap.NormalArray);
                    GL.NormalPointer(NormalPointerType.Float, 0, m_normals);
                }
            }
            GL.EnableClientState(ArrayCap.VertexArray);
            GL.VertexPointer(3, VertexPointerType.Float, 0, m_vertices);

            // Draws m_vbo[0] indices from m_indices as line segments.
            GL.DrawElements<int>(PrimitiveType.Lines, m_vbo[0], DrawElementsType.UnsignedInt, m_indices);

            GL.DisableClientState(ArrayCap.VertexArray);
            if (!selectionMode)
            {
                if (m_colors != null) GL.DisableClientState(ArrayCap.ColorArray);
                if (m_normals != null) GL.DisableClientState(ArrayCap.NormalArray);
            }

        }
        /// <summary>
        /// Same steps as DrawBodyVertexArrays over the same arrays.
        /// </summary>
        public void DrawHeadVertexArrays(Viewer viewer, bool selectionMode = false)
        {
            if (m_vertices == null) return;

            if (!selectionMode)
            {
                if (m_colors != null)
                {
                    GL.EnableClientState(ArrayCap.ColorArray);
                    GL.ColorPointer(4, ColorPointerType.Float, 0, m_colors);
                }
                if (GL.IsEnabled(EnableCap.Lighting))
                {
                    GL.EnableClientState(ArrayCap.NormalArray);
                    GL.NormalPointer(NormalPointerType.Float, 0, m_normals);
                }
            }
            GL.EnableClientState(ArrayCap.VertexArray);
            GL.VertexPointer(3, VertexPointerType.Float, 0, m_vertices);

            GL.DrawElements<int>(PrimitiveType.Lines, m_vbo[0], DrawElementsType.UnsignedInt, m_indices);

            GL.DisableClientState(ArrayCap.VertexArray);
            if (!selectionMode)
            {
                if (m_colors != null) GL.DisableClientState(ArrayCap.ColorArray);
                if (m_normals != null) GL.DisableClientState(ArrayCap.NormalArray);
            }

        }

        /// <summary>
        /// Draws each tail/tip pair as a full 3D arrow through the viewer. The result is recorded
        /// into a display list when not animating, and the stored list is called at the end.
        /// </summary>
        public void DrawImmediate(Viewer viewer, bool selectionMode = false)
        {
            if (m_vertices == null) return;
            // A negative m_gl_id selects the path that regenerates the arrows.
            if (m_gl_id < 0)
            {
                int length = m_vertices.Length / 2;
                bool ramp = (m_colors != null && UseRamp);
                // During animation no list is recorded, so the arrows are drawn directly on each
                // rebuild.
                if (!viewer.IsAnimate) BeginDisplayList();
                if (!ramp) GL.Color3(m_colorramp.SingleColor);
                for (int i = 0; i < length; i++)
                {
                    // Color i belongs to pair i; the bound check keeps a shorter color array from
                    // being overrun.
                    if (ramp && i < m_colors.Length) GL.Color4(m_colors[i]);
                    // Line width is divided by 1000 and HeadWidth by 10 before being passed with
                    // HeadLength.
                    viewer.DrawVector3D(m_vertices[2 * i], m_vertices[2 * i + 1], m_line.Width / 1000f, HeadLength, HeadWidth / 10f, 8);
                }
                if (!viewer.IsAnimate) EndDisplayList();
            }
            CallDisplayList();
        }

        #endregion Draw

        #endregion Methods
    }
}
