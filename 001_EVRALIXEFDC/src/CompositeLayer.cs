/*
 * Combines a base surface layer and a secondary surface layer, cell by cell, into one derived
 * surface whose values go in eu, using the operation chosen by Kind. AssignData is the main path:
 * it adopts the base layer's model, group, parameter and units, then rebuilds the
 * base-to-secondary cell map through BuildCellMap when the inputs have changed. It then fills eu,
 * tracks m_min and m_max, sets the color ramp limits and builds corner values and a contour as
 * needed. AssignData2D and AssignData3D apply the same operations to raw arrays index by index,
 * with no cell map. WriteIniFile and ReadIniFile persist the two model work paths and the
 * operation.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.Parameter;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Composite layer is calculated from the Base and Secondary layers.
    /// the new data is saved in the m_values.
    /// if the cells are not identical, the grid of the base layer is used to update the grid of the secondary layer.
    /// </summary>
    public class CompositeLayer : EE_Surface, IDisposable
    {
        /// <summary>
        /// the base layer of composite layer.
        /// </summary>
        protected EE_Surface m_base;
        /// <summary>
        /// the second layer of composite layer.
        /// </summary>
        protected EE_Surface m_second;
        /// <summary>
        /// the index of the dynamic grid on the base grid.
        /// if the two grid (base and second) are the same, the index is the index of the cell.
        /// otherwise, the index is the cell index of the second grid.
        /// </summary>
        protected int[] m_index;
        /// <summary>
        /// Secondary data length used for the last cell map. Starting at -1 means the first
        /// AssignData call always rebuilds the map, and a later change in the secondary length
        /// triggers a rebuild even when the layer objects stay the same.
        /// </summary>
        private int m_mapSecondLength = -1;

        /// <summary>
        /// primary layer.
        /// </summary>
        public EE_Surface BaseLayer { get => m_base; set { m_base = value; _coordSys = m_base.CoordSys; m_index = null; } }
        /// <summary>
        /// secondary layer.
        /// </summary>
        public EE_Surface SecondaryLayer { get => m_second; set { m_second = value; m_index = null; } }
        /// <summary>
        /// composite way.
        /// </summary>
        public ComposeType Kind { get => m_kind; set => m_kind = value; }
        /// <summary>
        /// primary layer path.
        /// </summary>
        public string BasePath => m_basePath;
        /// <summary>
        /// secormary layer path.
        /// </summary>
        public string SecondPath => m_secondPath;
        /// <summary>
        /// if the two layers are on the same grid.
        /// </summary>
        public bool SameGrid { get => m_samegrid; set => m_samegrid = value; }


        /// <summary>
        /// if the two layers are on the same grid.
        /// </summary>
        protected bool m_samegrid = true;
        /// <summary>
        /// primary layer path.
        /// </summary>
        protected string m_basePath = "";
        /// <summary>
        /// secondary layer path.
        /// </summary>
        protected string m_secondPath = "";
        /// <summary>
        /// composite way.
        /// </summary>
        protected ComposeType m_kind = ComposeType.Subtrahend;

        /// <summary>
        /// construcor using an id.
        /// </summary>
        /// <param name="id"></param>
        public CompositeLayer(int id) : base(id)
        {
            m_type = (LayerType)(2001);
            // Number format for displayed values, in scientific notation with three decimals.
            Format = "0.000e-0";
        }

        /// <summary>
        /// update the setting from the layer. used when createing a new layer.
        /// </summary>
        /// <param name="layer"></param>
        public override void UpdateSetting(object layer)
        {
            // Copies from another composite by building fresh EE_Surface holders with ids 0 and 1,
            // so this layer ends up with its own base and secondary objects that carry the source
            // layers' settings.
            if (layer is CompositeLayer)
            {
                EE_Surface baseL = new EE_Surface(0);
                EE_Surface secondL = new EE_Surface(1);
                baseL.UpdateSetting(((CompositeLayer)layer).BaseLayer);
                secondL.UpdateSetting(((CompositeLayer)layer).SecondaryLayer);
                base.UpdateSetting(((CompositeLayer)layer));
                // The BaseLayer setter also takes the base coordinate system and clears m_index.
                // SecondaryLayer clears m_index too, so the next AssignData rebuilds the cell map.
                this.BaseLayer = baseL;
                this.SameGrid = ((CompositeLayer)layer).SameGrid;
                this.Kind = ((CompositeLayer)layer).Kind;
                this.SecondaryLayer = secondL;
                // Set last, after base.UpdateSetting has copied the other layer's settings, so
                // this layer keeps the composite layer type.
                this.Type = (LayerType)(2001);
            }
            else if (layer is EFDC_Layer)
            {
                // Any other EFDC layer only has its ordinary settings copied; the composite inputs
                // stay as they are.
                base.UpdateSetting((EFDC_Layer)layer);
            }
        }

        /// <summary>
        /// build cell map from the base layer to the secondary layer.
        ///  If the two layers are not in the same grid, we need to convert the secondary grid to the primary grid.
        /// </summary>
        private void BuildCellMap()
        {
            // m_index is allocated at the base data length before the null check. A call that
            // returns early therefore still leaves a non-null map of the right length, with every
            // entry 0.
            int count = m_base.Data.Length;
            m_index = new int[count];
            if (m_second.Data == null || m_base.Data == null)
            {
                return;
            }


            // These bounds come from the base grid and then the secondary grid. SetLim on the same
            // axis runs twice, once for each grid.
            m_bounds.SetLimX(m_base.Model.Grid.Xmin, m_base.Model.Grid.Xmax);
            m_bounds.SetLimY(m_base.Model.Grid.Ymin, m_base.Model.Grid.Ymax);
            m_bounds.SetLimZ(m_base.Model.Grid.Zmin, m_base.Model.Grid.Zmax);
            m_bounds.SetLimX(m_second.Model.Grid.Xmin, m_base.Model.Grid.Xmax);
            m_bounds.SetLimY(m_second.Model.Grid.Ymin, m_base.Model.Grid.Ymax);
            m_bounds.SetLimZ(m_second.Model.Grid.Zmin, m_base.Model.Grid.Zmax);

            // primary layer and secondary layer are in the same grid.
            if (m_samegrid && m_base.Data.Length == m_second.Data.Length)
            {
                for (int i = 0; i < count; i++)
                {
                    m_index[i] = i;
                }
                return;
            }

            // Slow search over every pair: each base cell scans the secondary points in order and
            // keeps the first one whose X,Y falls inside the cell. The work is base count times
            // secondary count. Each iteration writes only its own slot i, so the parallel loop
            // needs no lock. m_model.Grid must already be the base model's grid, which AssignData
            // sets before calling here.
            Parallel.For(0, count, i =>
             {
                 // Starts at -1, meaning no secondary point was found. AssignData turns such a
                 // cell into NaN.
                 m_index[i] = -1;
                 Cell c1 = m_model.Grid.Cells[i];
                 for (int j = 0; j < m_second.Data.Length; j++)
                 {
                     Point3D pt = m_second.Point3D(j);
                     if (c1.Contains(pt.X, pt.Y))
                     {
                         m_index[i] = j;
                         // This return leaves only the lambda for this i, not the Parallel.For.
                         return;
                     }
                 }
             });
        }
        /// <summary>
        /// assign the data of the two layers to this layer.
        /// </summary>
        /// <param name="primary">primary layer.</param>
        /// <param name="secondary">secondary layer.</param>
        /// <returns></returns>
        public void AssignData(EE_Surface primary, EE_Surface secondary)
        {
            // A missing layer or missing data leaves eu, the range and the display exactly as they
            // were.
            if (primary == null || secondary == null)
            {
                return;
            }
            if (primary.Data == null || secondary.Data == null)
            {
                return;
            }
            // Evaluated before m_base and m_second are overwritten, because it compares the
            // incoming layers with the ones the current map was built for. The map is rebuilt on a
            // different layer object, a different base length or a different secondary length.
            bool remap = m_index == null || m_base != primary || m_second != secondary
                || m_index.Length != primary.Data.Length || m_mapSecondLength != secondary.Data.Length;
            m_base = primary;
            m_second = secondary;
            this.m_model = m_base.Model;
            this.m_group = m_base.Group;
            this.m_par = m_base.Parameter;
            this.m_units = m_base.Units;

            if (m_second == null)
            {
                Update2DH(primary.Data);
                return;
            }

            // The map is rebuilt when the base or secondary layer or their data lengths change.
            if (remap)
            {
                BuildCellMap();
                // Recorded only after the map is built, so the next call can tell whether the
                // secondary length has changed since.
                m_mapSecondLength = secondary.Data.Length;
            }

            // The range starts inverted so the first valid value sets both ends. If no cell is
            // valid, m_min stays at float.MaxValue and m_max at float.MinValue.
            m_min = float.MaxValue;
            m_max = float.MinValue;

            int idx, n;
            // Every base cell is computed; eu has the base data length, matching m_index.
            n = primary.Data.Length;
            int m = n;

            eu = new float[m];

            // Depth comes from the base model at this layer's current time and is looked up at the
            // base index i.
            float[] h = m_model.Results.GetWaterDepth(Time, TimeIdx);

            // Only these groups, plus the two parameter types added below, are masked by water
            // depth. Other parameters are computed for every mapped cell, wet or dry.
            bool hasDepth = primary.Group == Common.Enums.Group.WaterQuality ||
                         primary.Group == Common.Enums.Group.Toxics_Eco ||
                         primary.Group == Common.Enums.Group.Toxics ||
                         primary.Group == Common.Enums.Group.SandLayers ||
                         primary.Group == Common.Enums.Group.SandParticles ||
                         primary.Group == Common.Enums.Group.Sediment ||
                         primary.Group == Common.Enums.Group.Dye;
            hasDepth = hasDepth || primary.Parameter is SedZLJParameter ||
                         primary.Parameter is ToxicWC;
            // Each case uses the same mask. A cell is NaN if it has no secondary match, lies
            // beyond the depth array, or is depth-masked with h[i] <= HOFF. For example, with HOFF
            // 0.05 and h[i] 0.03, the cell is NaN. Masked cells never enter m_min or m_max.
            switch (m_kind)
            {
                case ComposeType.Addition:
                    for (int i = 0; i < n; i++)
                    {
                        idx = m_index[i];
                        if (idx < 0 || i >= h.Length ||
                            (hasDepth && h[i] <= m_model.HOFF))
                        {
                            eu[i] = float.NaN;
                        }
                        else
                        {
                            eu[i] = primary.Data[i] + m_second.Data[idx];
                            if (m_min > eu[i])
                            {
                                m_min = eu[i];
                            }

                            if (m_max < eu[i])
                            {
                                m_max = eu[i];
                            }
                        }
                    }
                    break;
                // Minuend is primary minus secondary: with primary 3 and secondary 5, the result
                // is -2.
                case ComposeType.Minuend:
                    for (int i = 0; i < n; i++)
                    {
                        idx = m_index[i];
                        if (idx < 0 || i >= h.Length ||
                            (hasDepth && h[i] <= m_model.HOFF))
                        {
                            eu[i] = float.NaN;
                        }
                        else
                        {
                            eu[i] = primary.Data[i] - m_second.Data[idx];
                            if (m_min > eu[i])
                            {
                                m_min = eu[i];
                            }

                            if (m_max < eu[i])
                            {
                                m_max = eu[i];
                            }
                        }
                    }
                    break;
                // Subtrahend is secondary minus primary: with primary 3 and secondary 5, the
                // result is 2. This is the default operation for a new layer.
                case ComposeType.Subtrahend:
                    for (int i = 0; i < n; i++)
                    {
                        idx = m_index[i];
                        if (idx < 0 || i >= h.Length ||
                            (hasDepth && h[i] <= m_model.HOFF))
                        {
                            eu[i] = float.NaN;
                        }
                        else
                        {
                            eu[i] = m_second.Data[idx] - primary.Data[i];
                            if (m_min > eu[i])
                            {
                                m_min = eu[i];
                            }

                            if (m_max < eu[i])
                            {
                                m_max = eu[i];
                            }
                        }
                    }
                    break;
                case ComposeType.Multiplication:
                    for (int i = 0; i < n; i++)
                    {
                        idx = m_index[i];
                        if (idx < 0 || i >= h.Length ||
                            (hasDepth && h[i] <= m_model.HOFF))
                        {
                            eu[i] = float.NaN;
                        }
                        else
                        {
                            eu[i] = primary.Data[i] * m_second.Data[idx];
                            if (m_min > eu[i])
                            {
                                m_min = eu[i];
                            }

                            if (m_max < eu[i])
                            {
                                m_max = eu[i];
                            }
                        }
                    }
                    break;
                // Dividend is primary divided by secondary: 6 over 3 gives 2. Under IEEE float
                // rules, a zero divisor gives ±Infinity, which then sets m_min or m_max, and 0/0
                // gives NaN, which fails both comparisons and is left out of the range.
                case ComposeType.Dividend:
                    for (int i = 0; i < n; i++)
                    {
                        idx = m_index[i];
                        if (idx < 0 || i >= h.Length ||
                            (hasDepth && h[i] <= m_model.HOFF))
                        {
                            eu[i] = float.NaN;
                        }
                        else
                        {
                            eu[i] = primary.Data[i] / m_second.Data[idx];
                            if (m_min > eu[i])
                            {
                                m_min = eu[i];
                            }

                            if (m_max < eu[i])
                            {
                                m_max = eu[i];
                            }
                        }
                    }
                    break;
                // Divisor is secondary divided by primary: with primary 3 and secondary 6, the
                // result is 2. Zero primary values follow the same float rules as Dividend.
                case ComposeType.Divisor:
                    for (int i = 0; i < n; i++)
                    {
                        idx = m_index[i];
                        if (idx < 0 || i >= h.Length ||
                            (hasDepth && h[i] <= m_model.HOFF))
                        {
                            eu[i] = float.NaN;
                        }
                        else
                        {
                            eu[i] = m_second.Data[idx] / primary.Data[i];
                            if (m_min > eu[i])
                            {
                                m_min = eu[i];
                            }

                            if (m_max < eu[i])
                            {
                                m_max = eu[i];
                            }
                        }
                    }
                    break;
                // Hypot is the length of the pair treated as a vector: with primary 3 and
                // secondary 4, the result is sqrt(9+16) = 5. It is never negative.
                case ComposeType.Hypot:
                    for (int i = 0; i < n; i++)
                    {
                        idx = m_index[i];
                        if (idx < 0 || i >= h.Length ||
                            (hasDepth && h[i] <= m_model.HOFF))
                        {
                            eu[i] = float.NaN;
                        }
                        else
                        {
                            eu[i] = (float)Math.Sqrt(m_second.Data[idx] * m_second.Data[idx] + primary.Data[i] * primary.Data[i]);
                            if (m_min > eu[i])
                            {
                                m_min = eu[i];
                            }

                            if (m_max < eu[i])
                            {
                                m_max = eu[i];
                            }
                        }
                    }
                    break;
            }

            // Corner values are computed here only when interpolation is on. Otherwise
            // they are computed when a contour is first created.
            if (m_interp)
                m_values = m_model.Grid.GetCornerValues(eu, true);

            // The ramp follows the new range only in auto mode; fixed limits set by the user are
            // kept.
            if (this.m_colorramp.IsAuto)
            {
                this.m_colorramp.SetLimits(m_min, m_max);
            }
            // The layer is marked ready before the cached display list is dropped, so the next
            // draw rebuilds it from the new eu.
            m_ready = true;
            ClearDisplayList();

            // A contour is created only once, the first time it is wanted. An existing contour is
            // kept across later recomputations. Without interpolation, corner values are built
            // here first because the contour needs them.
            if (m_showContour && m_contour == null)
            {
                if (!m_interp)
                    m_values = m_model.Grid.GetCornerValues(eu);
                m_contour = NewContour();
                m_contour.IsReverse = m_colorramp.IsReverse;
            }
        }

        /// <summary>
        /// override the method, call the base method to change the properties for one layer, then update the data for surface layer.
        /// </summary>
        /// <param name="sender">event object.</param>
        /// <param name="e">event argument.</param>
        public override void ChangePropertiesClick(object sender, EventArgs e)
        {
            // Everything below runs only when the settings editor reports the user's changes as
            // accepted. A cancelled edit leaves the layer untouched.
            if (LayerSettingsEditor.Current.EditProperties(this, this.Manager.Parent))
            {
                // Recomputes with the stored base and secondary layers so that a changed Kind or
                // SameGrid takes effect. The cell map is reused unless the layers or their lengths
                // changed.
                AssignData();

                // The editor may have replaced the color ramp, so the color bar is pointed at the
                // current one.
                if (this.m_colorbar != null)
                    this.m_colorbar.ColorRamp = this.m_colorramp;

                if (m_showContour && m_contour == null)
                {
                    if (!m_interp)
                        m_values = m_model.Grid.GetCornerValues(eu);
                    m_contour = NewContour();
                    m_contour.IsReverse = m_colorramp.IsReverse;
                }

                // The view is rescaled and the manager refreshed before listeners hear of the
                // change, so they see the updated data.
                this.AutoScaleView();

                this.m_manager.RefreshData(null);
                this.OnPropertiesChanged(sender, e);
            }
        }

        /// <summary>
        /// calculate the data with the primary data and the secondary data.
        /// </summary>
        /// <param name="primary">the primary layer data.</param>
        /// <param name="secondary">the secondary layer data.</param>
        /// <returns></returns>
        public float[][][] AssignData3D(float[][][] primary, float[][][] secondary)
        {
            // m_min and m_max are reset here and are not updated by the loops below.
            m_min = float.MaxValue;
            m_max = float.MinValue;
            if (secondary == null || primary == null)
            {
                return null;
            }
            float[][][] values = null;
            // Dimensions are read from element [0] at each level, so both inputs must be
            // non-empty. Every inner array must also be at least as long as the first one.
            int k = primary.Length;
            int n = primary[0].Length;
            int layers = primary[0][0].Length;

            int k1 = secondary.Length;
            int n1 = secondary[0].Length;
            int layers1 = secondary[0][0].Length;

            // Only the overlap is combined. For example, a 10 by 200 by 5 primary and an 8 by 200
            // by 3 secondary give an 8 by 200 by 3 result.
            k = Math.Min(k, k1);
            n = Math.Min(n, n1);
            layers = Math.Min(layers, layers1);

            ArrayResize.Resize3D(ref values, k, n, layers);

            // Same operations as AssignData, matched by index rather than through m_index, with no
            // NaN masking and no range tracking.
            switch (m_kind)
            {
                case ComposeType.Addition:
                    for (int ii = 0; ii < k; ii++)
                    {
                        for (int j = 0; j < n; j++)
                        {
                            for (int l = 0; l < layers; l++)
                            {
                                values[ii][j][l] = primary[ii][j][l] + secondary[ii][j][l];
                            }
                        }
                    }
                    break;
                case ComposeType.Minuend:
                    for (int ii = 0; ii < k; ii++)
                    {
                        for (int j = 0; j < n; j++)
                        {
                            for (int l = 0; l < layers; l++)
                            {
                                values[ii][j][l] = primary[ii][j][l] - secondary[ii][j][l];
                            }
                        }
                    }
                    break;
                case ComposeType.Subtrahend:
                    for (int ii = 0; ii < k; ii++)
                    {
                        for (int j = 0; j < n; j++)
                        {
                            for (int l = 0; l < layers; l++)
                            {
                                values[ii][j][l] = secondary[ii][j][l] - primary[ii][j][l];
                            }
                        }
                    }
                    break;
                case ComposeType.Multiplication:
                    for (int ii = 0; ii < k; ii++)
                    {
                        for (int j = 0; j < n; j++)
                        {
                            for (int l = 0; l < layers; l++)
                            {
                                values[ii][j][l] = primary[ii][j][l] * secondary[ii][j][l];
                            }
                        }
                    }
                    break;
                case ComposeType.Dividend:
                    for (int ii = 0; ii < k; ii++)
                    {
                        for (int j = 0; j < n; j++)
                        {
                            for (int l = 0; l < layers; l++)
                            {
                                values[ii][j][l] = primary[ii][j][l] / secondary[ii][j][l];
                            }
                        }
                    }
                    break;
                case ComposeType.Divisor:
                    for (int ii = 0; ii < k; ii++)
                    {
                        for (int j = 0; j < n; j++)
                        {
                            for (int l = 0; l < layers; l++)
                            {
                                values[ii][j][l] = secondary[ii][j][l] / primary[ii][j][l];
                            }
                        }
                    }
                    break;
                case ComposeType.Hypot:
                    for (int ii = 0; ii < k; ii++)
                    {
                        for (int j = 0; j < n; j++)
                        {
                            for (int l = 0; l < layers; l++)
                            {
                                values[ii][j][l] = (float)Math.Sqrt(secondary[ii][j][l] * secondary[ii][j][l] + primary[ii][j][l] * primary[ii][j][l]);
                            }
                        }
                    }
                    break;
            }
            // values is null only if neither input was null but ArrayResize left it unset. An
            // unmatched Kind returns the resized array untouched.
            return values;
        }

        /// <summary>
        /// assign the data of the two layers to this layer.
        /// </summary>
        /// <param name="primary">active layer data.</param>
        /// <param name="secondary">secondary layer data.</param>
        /// <returns></returns>
        public float[][] AssignData2D(float[][] primary, float[][] secondary)
        {
            m_min = float.MaxValue;
            m_max = float.MinValue;
            float[][] values = null;
            if (primary == null || primary.Length < 1)
            {
                return null;
            }
            if (secondary == null || secondary.Length < 1)
            {
                return null;
            }
            // The column count comes from row 0 of each input, and n is the smaller one.
            int k = primary.Length;
            int n = primary[0].Length;

            int k1 = secondary.Length;
            int n1 = secondary[0].Length;

            k = Math.Min(k, k1);
            n = Math.Min(n, n1);

            // The result has as many rows as primary, while only the first k rows are computed.
            // With 12 primary rows and 10 secondary rows, rows 10 and 11 are allocated but never
            // written by the loops below.
            ArrayResize.Resize2D(ref values, primary.Length, n);

            switch (m_kind)
            {
                case ComposeType.Addition:
                    for (int ii = 0; ii < k; ii++)
                    {
                        for (int j = 0; j < n; j++)
                        {
                            values[ii][j] = primary[ii][j] + secondary[ii][j];
                        }
                    }
                    break;
                case ComposeType.Minuend:
                    for (int ii = 0; ii < k; ii++)
                    {
                        for (int j = 0; j < n; j++)
                        {
                            values[ii][j] = primary[ii][j] - secondary[ii][j];
                        }
                    }
                    break;
                case ComposeType.Subtrahend:
                    for (int ii = 0; ii < k; ii++)
                    {
                        for (int j = 0; j < n; j++)
                        {
                            values[ii][j] = secondary[ii][j] - primary[ii][j];
                        }
                    }
                    break;
                case ComposeType.Multiplication:
                    for (int ii = 0; ii < k; ii++)
                    {
                        for (int j = 0; j < n; j++)
                        {
                            values[ii][j] = primary[ii][j] * secondary[ii][j];
                        }
                    }
                    break;
                case ComposeType.Dividend:
                    for (int ii = 0; ii < k; ii++)
                    {
                        for (int j = 0; j < n; j++)
                        {
                            values[ii][j] = primary[ii][j] / secondary[ii][j];
                        }
                    }
                    break;
                case ComposeType.Divisor:
                    for (int ii = 0; ii < k; ii++)
                    {
                        for (int j = 0; j < n; j++)
                        {
                            values[ii][j] = secondary[ii][j] / primary[ii][j];
                        }
                    }
                    break;
                case ComposeType.Hypot:
                    for (int ii = 0; ii < k; ii++)
                    {
                        for (int j = 0; j < n; j++)
                        {
                            values[ii][j] = (float)Math.Sqrt(secondary[ii][j] * secondary[ii][j] + primary[ii][j] * primary[ii][j]);
                        }
                    }
                    break;
            }
            return values;
        }

        /// <summary>
        /// assigne the data to the composite layer. 
        /// </summary>
        /// <returns></returns>
        public void AssignData()
        {
            // Uses the stored layers. If either is null or has no data, AssignData returns without
            // change.
            AssignData(this.BaseLayer, this.SecondaryLayer);
        }

        /// <summary>
        /// write the composite setting to the ini file.
        /// </summary>
        /// <param name="fo"></param>
        /// <param name="Section"></param>
        public override void WriteIniFile(StreamWriter fo, string Section)
        {
            base.WriteIniFile(fo, Section);
            // The composite keys are written only when both layers are set. Otherwise ReadIniFile
            // falls back to empty paths and its default operation.
            if (m_base != null && m_second != null)
            {
                // Each path is saved as the work path of the model behind that layer, not any file
                // of the layer itself.
                fo.WriteLine("BasePath={0}", m_base.Model.WorkPath);
                fo.WriteLine("SecondPath={0}", m_second.Model.WorkPath);
                fo.WriteLine("ComposeType={0}", (int)m_kind);
            }
        }

        /// <summary>
        /// read the composite setting from the write ini file.
        /// </summary>
        /// <param name="fi"></param>
        /// <param name="Section"></param>
        public override void ReadIniFile(IniFile fi, string Section)
        {
            // The composite fields are read before the base section. ComposeType is read as the
            // integer form written by WriteIniFile, with 2 used when the key is absent.
            m_basePath = fi.ReadString(Section, "BasePath", "");
            m_secondPath = fi.ReadString(Section, "SecondPath", "");
            m_kind = (ComposeType)fi.ReadInteger(Section, "ComposeType", 2);
            base.ReadIniFile(fi, Section);
        }
    }
}
