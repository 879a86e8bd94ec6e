/*
 * Builds a 2D surface layer whose cell values combine two other surfaces using the operation
 * chosen by Kind: addition, subtraction or division in either order, multiplication, or the square
 * root of the sum of squares. AssignData is the entry point. It takes the model, group, parameter
 * and units from the primary and builds or reuses m_index, which maps each base cell to a
 * secondary data index. It then fills hy, tracks the value range for the color ramp and sets up
 * contours. The BaseLayer and SecondaryLayer setters clear m_index, which forces a rebuild.
 * AssignData2D and AssignData3D apply the same operations to plain jagged arrays and return a new
 * array.
 */
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC.Parameter;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Creates a new layer from two other 2D layers
    /// </summary>
    public class CompositeLayer : EE_Surface
    {

        /// <summary>
        /// Left operand; its Data length fixes the length of both hy and m_index in AssignData.
        /// </summary>
        protected EE_Surface m_base = null;
        public EE_Surface BaseLayer
        {
            get { return m_base; }
            // The value must be non-null because its CoordSys is read here. Clearing m_index makes
            // the next AssignData rebuild the cell map.
            set { m_base = value; this._coordSys = m_base.CoordSys; m_index = null; }
        }
        /// <summary>
        /// Right operand, read through m_index. Its data layout may therefore differ from the base
        /// layer's when SameGrid is false.
        /// </summary>
        protected EE_Surface m_second = null;
        public EE_Surface SecondaryLayer
        {
            get { return m_second; }
            set { m_second = value; m_index = null; }
        }

        /// <summary>
        /// Selects the formula used by AssignData, AssignData2D and AssignData3D. It does not clear
        /// m_index because the cell map does not depend on the operation.
        /// </summary>
        public ComposeType Kind
        {
            get { return m_kind; }
            set { m_kind = value; }
        }

        /// <summary>
        /// Only ReadIniFile sets this value, so it does not follow later changes to BaseLayer.
        /// </summary>
        public string BasePath
        {
            get { return m_basePath; }
        }

        public string SecondPath
        {
            get { return m_secondPath; }
        }

        /// <summary>
        /// When true and both data arrays have equal length, BuildCellMap maps cell i straight to
        /// secondary index i. Setting it does not clear m_index, so the change only takes effect
        /// when the map is next rebuilt.
        /// </summary>
        public bool SameGrid { get => m_samegrid; set => m_samegrid = value; }

        protected bool m_samegrid = true;
        protected string m_basePath = "";
        protected string m_secondPath = "";
        /// <summary>
        /// Defaults to Subtrahend, which computes secondary minus primary.
        /// </summary>
        protected  ComposeType m_kind = ComposeType.Subtrahend;
        /// <summary>
        /// Maps each primary cell index to a secondary data index. It is built on the first
        /// AssignData and rebuilt when the operands or their data lengths change.
        /// </summary>
        protected int[] m_index = null;
        /// <summary>
        /// Secondary data length the current m_index was built for. The initial -1 never equals an
        /// array length, so it cannot match before a map exists.
        /// </summary>
        private int m_mapSecondLength = -1;


        /// <summary>
        /// Constructor class
        /// </summary>
        /// <param name="id">index of new surface</param>
        public CompositeLayer(int id) : base(id)
        {
            // Marks the layer as composite. Values are formatted with three decimals in exponent
            // notation, e.g. 0.00012 as 1.200e-4.
            m_type = LayerType.LTComposite;
            Format = "0.000e-0";
        }

        /// <summary>
        /// Update the setting from some other base layer
        /// </summary>
        /// <param name="layer"></param>
        public override void UpdateSetting(object layer)
        {
            // Copies a composite's operands into fresh EE_Surface objects with ids 0 and 1 through
            // UpdateSetting, so this layer holds its own operand objects rather than the source's
            // instances.
            if (layer is CompositeLayer)
            {
                EE_Surface p = new EE_Surface(0);
                EE_Surface s = new EE_Surface(1);
                p.UpdateSetting(((CompositeLayer)layer).BaseLayer);
                s.UpdateSetting(((CompositeLayer)layer).SecondaryLayer);
                base.UpdateSetting((CompositeLayer)layer);

                // Assigning through the properties takes p's CoordSys and clears m_index, so the
                // next AssignData rebuilds the map.
                BaseLayer = p;
                SameGrid = ((CompositeLayer)layer).SameGrid;
                Kind = ((CompositeLayer)layer).Kind;
                SecondaryLayer = s;
                // Type is set last so the layer reports LTComposite whatever the base copy left in
                // it.
                base.Type = LayerType.LTComposite;
            }
            else if (layer is EFDC_Layer)
            {
                // A plain EFDC layer supplies only the shared base settings; operands, SameGrid
                // and Kind keep their current values.
                base.UpdateSetting((EFDC_Layer)layer);
            }
        }


        /// <summary>
        /// Search for matching grid locations between the two datasets.
        /// Asssigns an array of linear indexes from the secondary layer to
        /// the main data.  Results in -1 for unmatched indexes that are
        /// from the primary layer.
        /// </summary>
        private void BuildCellMap()
        {
            // One slot per base cell, matching the length of hy in AssignData.
            int n = m_base.Data.Length;
            m_index = new int[n];
            if (m_second.Data == null || m_base.Data == null) return;

            // Initialize the bounds
            m_bounds.SetLimX(m_base.Model.Grid.Xmin, m_base.Model.Grid.Xmax);
            m_bounds.SetLimY(m_base.Model.Grid.Ymin, m_base.Model.Grid.Ymax);
            m_bounds.SetLimZ(m_base.Model.Grid.Zmin, m_base.Model.Grid.Zmax);
            m_bounds.SetLimX(m_second.Model.Grid.Xmin, m_base.Model.Grid.Xmax);
            m_bounds.SetLimY(m_second.Model.Grid.Ymin, m_base.Model.Grid.Ymax);
            m_bounds.SetLimZ(m_second.Model.Grid.Zmin, m_base.Model.Grid.Zmax);

            // Fast path with no geometric search, e.g. 500 base cells on the same grid give
            // m_index = 0, 1, ..., 499.
            if (m_samegrid && m_base.Data.Length == m_second.Data.Length)
            {
                for (int m = 0; m < n; m++)
                {
                    m_index[m] = m;
                }
                return;
            }
           // Otherwise each base cell scans the secondary points in order and keeps the first one
           // whose X and Y fall inside the cell, which costs up to n times the secondary length
           // Contains tests. Iterations can run in parallel because each writes only its own
           // m_index[i] and only reads shared data. m_model must already hold the base model,
           // which AssignData sets before calling here.
           System.Threading.Tasks.Parallel.For(0, n, i =>
            {
                // Stays -1 when no secondary point lies in the cell; AssignData turns such cells
                // into NaN.
                m_index[i] = -1;
                Cell c = m_model.Grid.Cells[i];
                for (int j = 0; j < m_second.Data.Length; j++)
                {
                    Point3D p = m_second.Point3D(j);
                    if (c.Contains(p.X, p.Y))
                    {
                        m_index[i] = j;
                        // Returning leaves only this cell's lambda, so the first matching j wins
                        // and later points are not checked.
                        return;
                    }
                }
            });

        }

        /// <summary>
        /// Calculate the resulting data from the specified surfaces.
        /// </summary>
        /// <param name="primary">Left side of Minus and Left operand for other operations</param>
        /// <param name="secondary">Right side of Minus and Right operand for other operations</param>
        public void AssignData(EE_Surface primary, EE_Surface secondary)
        {
            // Missing operands or data leave hy, the range and the map exactly as they were.
            if (primary == null || secondary == null) return;
            if (primary.Data == null || secondary.Data == null) return;
            // Computed before m_base and m_second are overwritten, because the test compares
            // against the previous operands. The map is reused only when both references and both
            // data lengths match the last build, e.g. a secondary whose length changes from 800 to
            // 820 forces a rebuild.
            bool remap = m_index == null || m_base != primary || m_second != secondary
                || m_index.Length != primary.Data.Length || m_mapSecondLength != secondary.Data.Length;
            // Assign the parts
            m_base = primary;
            m_second = secondary;
            // The result takes its model, group, parameter and units from the primary; the
            // secondary contributes only its values.
            m_model = m_base.Model;
            m_group = m_base.Group;
            m_par = m_base.Parameter;
            m_units = m_base.Units;
            // In case someone calls this incorrectly
            if (m_second == null)
            {
                Update2DH(primary.Data);
                return;
            }
            // We need to fast access second data
            if (remap)
            {
                // BuildCellMap reads m_model, so it must run after the assignments above. The
                // secondary length is recorded afterwards for the next remap test.
                BuildCellMap();
                m_mapSecondLength = secondary.Data.Length;
            }
            // The range starts at opposite extremes so the first computed cell sets both ends. If
            // every cell ends up NaN, they stay at float.MaxValue and float.MinValue.
            m_min = float.MaxValue;
            m_max = float.MinValue;
            int ib;
            // Every base cell is computed; hy has the base data length, matching m_index.
            int ilow = primary.Data.Length;
            hy = new float[ilow];
            // Water depth at the layer's current Time and TimeIdx, used to blank cells for the
            // groups tested below.
            var dep = m_model.Results.GetWaterDepth(Time, TimeIdx);
            // Depth masking applies to these groups and to any ToxicWC parameter. Other layers
            // keep a value at every mapped cell regardless of depth.
            bool setzero = primary.Group == Group.WaterColumn ||
                           primary.Group == Group.Velocities ||
                           primary.Group == Group.WaterQuality ||
                           primary.Group == Group.WaveParams ||
                           primary.Group == Group.Hydrodynamics ||
                           primary.Group == Group.Thermal ||
                           primary.Group == Group.WaterLevel;
            setzero |= primary.Parameter is ToxicWC;
            // All cases share the same mask and differ only in the formula. The condition parses
            // as ib < 0 || i >= dep.Length || (setzero && dep[i] <= HOFF), so dep[i] is read only
            // after the length test passes. NaN cells skip the min/max update and never widen the
            // color range. A Kind matching no case leaves hy zero-filled and the range at its
            // extremes.
            switch (m_kind)
            {
                case ComposeType.Addition:
                    for (int i = 0; i < ilow; i++)
                    {
                        ib = m_index[i];
                        // Depth is indexed with the base index i.
                        if (ib < 0 || i >= dep.Length || setzero && dep[i] <= m_model.HOFF)
                            hy[i] = float.NaN;
                        else
                        {
                            // Addition, e.g. primary 2.5 and matched secondary 1.0 give 3.5.
                            hy[i] = primary.Data[i] + m_second.Data[ib];
                            if (m_min > hy[i])
                                m_min = hy[i];
                            if (m_max < hy[i])
                                m_max = hy[i];
                        }
                    }
                    break;
                case ComposeType.Minuend:
                    for (int i = 0; i < ilow; i++)
                    {
                        ib = m_index[i];
                        if (ib < 0 || i >= dep.Length || setzero && dep[i] <= m_model.HOFF)
                            hy[i] = float.NaN;
                        else
                        {
                            // Minuend is primary minus secondary, e.g. 5 and 3 give 2.
                            hy[i] = primary.Data[i] - m_second.Data[ib];
                            if (m_min > hy[i])
                                m_min = hy[i];
                            if (m_max < hy[i])
                                m_max = hy[i];
                        }
                    }
                    break;
                case ComposeType.Subtrahend:
                    for (int i = 0; i < ilow; i++)
                    {
                        ib = m_index[i];
                        if (ib < 0 || i >= dep.Length || setzero && dep[i] <= m_model.HOFF)
                            hy[i] = float.NaN;
                        else
                        {
                            // Subtrahend reverses the order, e.g. primary 5 and secondary 3 give
                            // -2.
                            hy[i] = m_second.Data[ib] - primary.Data[i];
                            if (m_min > hy[i])
                                m_min = hy[i];
                            if (m_max < hy[i])
                                m_max = hy[i];
                        }
                    }
                    break;
                case ComposeType.Multiplication:
                    for (int i = 0; i < ilow; i++)
                    {
                        ib = m_index[i];
                        if (ib < 0 || i >= dep.Length || setzero && dep[i] <= m_model.HOFF)
                            hy[i] = float.NaN;
                        else
                        {
                            hy[i] = primary.Data[i] * m_second.Data[ib];
                            if (m_min > hy[i])
                                m_min = hy[i];
                            if (m_max < hy[i])
                                m_max = hy[i];
                        }
                    }
                    break;
                case ComposeType.Dividend:
                    for (int i = 0; i < ilow; i++)
                    {
                        ib = m_index[i];
                        if (ib < 0 || i >= dep.Length || setzero && dep[i] <= m_model.HOFF)
                            hy[i] = float.NaN;
                        else
                        {
                            // Dividend is primary over secondary and follows float rules. A zero
                            // secondary gives an infinity, which does enter m_min or m_max; 0/0
                            // gives NaN, which does not, because comparisons with NaN are false.
                            hy[i] = primary.Data[i] / m_second.Data[ib];
                            if (m_min > hy[i])
                                m_min = hy[i];
                            if (m_max < hy[i])
                                m_max = hy[i];
                        }
                    }
                    break;
                case ComposeType.Divisor:
                    for (int i = 0; i < ilow; i++)
                    {
                        ib = m_index[i];
                        if (ib < 0 || i >= dep.Length || setzero && dep[i] <= m_model.HOFF)
                            hy[i] = float.NaN;
                        else
                        {
                            // Divisor is secondary over primary, e.g. primary 4 and secondary 2
                            // give 0.5.
                            hy[i] = m_second.Data[ib] / primary.Data[i];
                            if (m_min > hy[i])
                                m_min = hy[i];
                            if (m_max < hy[i])
                                m_max = hy[i];
                        }
                    }
                    break;
                case ComposeType.Hypot:
                    for (int i = 0; i < ilow; i++)
                    {
                        ib = m_index[i];
                        if (ib < 0 || i >= dep.Length || setzero && dep[i] <= m_model.HOFF)
                            hy[i] = float.NaN;
                        else
                        {
                            // Values 3 and 4 give 5. The squares and their sum are computed in
                            // float and only widened to double for Math.Sqrt.
                            hy[i] = (float)Math.Sqrt(m_second.Data[ib] * m_second.Data[ib] + primary.Data[i] * primary.Data[i]);
                            if (m_min > hy[i])
                                m_min = hy[i];
                            if (m_max < hy[i])
                                m_max = hy[i];
                        }
                    }
                    break;
            }
            // Corner values are recomputed from the new hy when interpolation is on.
            if (m_interp)
            {
                m_values = m_model.Grid.GetCornerValues(hy);
            }
            // Only an automatic ramp takes the new range; manual limits are kept.
            if (m_colorramp.IsAuto)
                m_colorramp.SetLimits(m_min, m_max);
            m_ready = true;
            ClearDisplayList();
            // A contour is created once, and only when contours are shown and none exists yet; an
            // existing contour is not rebuilt here. It needs corner values, so they are computed
            // when interpolation did not already do so.
            if (m_showContour && m_contour == null)
            {
                if (!m_interp)
                    m_values = m_model.Grid.GetCornerValues(hy);
                m_contour = new EE_Contour(m_model, m_colorramp, this.TimeIdx, hy, m_values, Parameter.ID);
                m_contour.IsReverse = m_colorramp.IsReverse;
            }
        }



        /// <summary>
        /// Edit the display settings manually
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public override void  ChangePropertiesClick(object sender, EventArgs e)
        {
            // The dialog is centered on and owned by the manager's parent window. Nothing is
            // recomputed if it is not closed with OK.
            frmSurfaceOptions dlg = new frmSurfaceOptions(this);
            Utilities.SetControlCenter(m_manager.Parent, dlg);
            if (dlg.ShowDialog(m_manager.Parent) == DialogResult.OK)
            {
                // Recomputes from the current BaseLayer and SecondaryLayer, then gives the color
                // bar the current ramp.
                AssignData();
                if (m_colorbar != null) m_colorbar.ColorRamp = m_colorramp;
                if (m_showContour && m_contour == null)
                {
                    // Make sure the corner values are calculated for contouring
                    if (!m_interp)
                        m_values = m_model.Grid.GetCornerValues(hy);
                    
                    m_contour = new EE_Contour(m_model, m_colorramp, this.TimeIdx, hy, m_values, Parameter.ID);
                    m_contour.IsReverse = m_colorramp.IsReverse;
                }
                // Rescaling, refreshing and raising the change notice come after the recompute, so
                // they all see the new values.
                AutoScaleView();
                m_manager.RefreshData(null);
                OnPropertiesChanged(sender, e);
            }
        }

        /// <summary>
        /// Apply the 3D volumes to the surface array
        /// </summary>
        /// <param name="primary">Left side of Minus and Left operand for other operations</param>
        /// <param name="secondary">Right side of Minus and Right operand for other operations</param>
        /// <returns></returns>
        public float[][][] AssignData3D(float[][][] primary, float[][][] secondary)
        {
            // The range fields are reset but not updated by the loops below. The returned array is
            // the only output, and hy is untouched.
            m_min = float.MaxValue;
            m_max = float.MinValue;
            int icmax = 0;
            int jcmax = 0;
            int kcmax = 0;
            int ik = 0;
            int jk = 0;
            int kk2 = 0;
            // Both arrays need at least one row. Each array's first row and first column fix the
            // widths compared below.
            if (secondary == null || primary == null) return null;
            float[][][] result = null;
            if (primary == null || primary.Length < 1) return null;
            icmax = primary.Length;
            jcmax = primary[0].Length;
            kcmax = primary[0][0].Length;
            ik = secondary.Length;
            jk = secondary[0].Length;
            kk2 = secondary[0][0].Length;
            // Only the overlapping block is combined, e.g. primary 10x5x3 and secondary 8x6x3 give
            // an 8x5x3 result.
            icmax = Math.Min(icmax, ik);
            jcmax = Math.Min(jcmax, jk);
            kcmax = Math.Min(kcmax, kk2);
            ArrayResize.Resize3D(ref result, icmax, jcmax, kcmax);
            // Same formulas as AssignData, but with no mapping or depth mask: element [i][j][k] of
            // one array meets the same indices in the other.
            switch (m_kind)
            {
                case ComposeType.Addition:
                    for (int i = 0; i < icmax; i++)
                    {
                        for (int j = 0; j < jcmax; j++)
                        {
                            for (int k = 0; k < kcmax; k++)
                            {
                                result[i][j][k] = primary[i][j][k] + secondary[i][j][k];
                            }
                        }
                    }
                    break;
                case ComposeType.Minuend:
                    for (int i = 0; i < icmax; i++)
                    {
                        for (int j = 0; j < jcmax; j++)
                        {
                            for (int k = 0; k < kcmax; k++)
                            {
                                result[i][j][k] = primary[i][j][k] - secondary[i][j][k];
                            }
                        }
                    }
                    break;
                case ComposeType.Subtrahend:
                    for (int i = 0; i < icmax; i++)
                    {
                        for (int j = 0; j < jcmax; j++)
                        {
                            for (int k = 0; k < kcmax; k++)
                            {
                                // Secondary minus primary, as in AssignData.
                                result[i][j][k] = secondary[i][j][k] - primary[i][j][k];
                            }
                        }
                    }
                    break;
                case ComposeType.Multiplication:
                    for (int i = 0; i < icmax; i++)
                    {
                        for (int j = 0; j < jcmax; j++)
                        {
                            for (int k = 0; k < kcmax; k++)
                            {
                                result[i][j][k] = primary[i][j][k] * secondary[i][j][k];
                            }
                        }
                    }
                    break;
                case ComposeType.Dividend:
                    for (int i = 0; i < icmax; i++)
                    {
                        for (int j = 0; j < jcmax; j++)
                        {
                            for (int k = 0; k < kcmax; k++)
                            {
                                result[i][j][k] = primary[i][j][k] / secondary[i][j][k];
                            }
                        }
                    }
                    break;
                case ComposeType.Divisor:
                    for (int i = 0; i < icmax; i++)
                    {
                        for (int j = 0; j < jcmax; j++)
                        {
                            for (int k = 0; k < kcmax; k++)
                            {
                                result[i][j][k] = secondary[i][j][k] / primary[i][j][k];
                            }
                        }
                    }
                    break;
                case ComposeType.Hypot:
                    for (int i = 0; i < icmax; i++)
                    {
                        for (int j = 0; j < jcmax; j++)
                        {
                            for (int k = 0; k < kcmax; k++)
                            {
                                result[i][j][k] = (float)Math.Sqrt(secondary[i][j][k] * secondary[i][j][k] + primary[i][j][k] * primary[i][j][k]);
                            }
                        }
                    }
                    break;

            }
            return result;
        }
        public float[][] AssignData2D(float[][] primary, float[][] secondary)
        {
            // Two-dimensional counterpart of AssignData3D: element [i][j] of primary meets [i][j]
            // of secondary with no mapping or mask.
            m_min = float.MaxValue;
            m_max = float.MinValue;
            int icmax = 0;
            int jcmax = 0;
            int ik = 0;
            int jk = 0;
            float[][] result = null;
            if (primary == null || primary.Length < 1) return null;
            if (secondary == null || secondary.Length < 1) return null;
            icmax = primary.Length;
            jcmax = primary[0].Length;
            ik = secondary.Length;
            jk = secondary[0].Length;
            // The loops cover only the overlap, but the result has primary.Length rows. For
            // example, primary 4x6 and secondary 3x8 give a 4x6 result whose rows 0 to 2 are
            // computed, while row 3 stays as Resize2D created it.
            icmax = Math.Min(icmax, ik);
            jcmax = Math.Min(jcmax, jk);
            ArrayResize.Resize2D(ref result, primary.Length, jcmax);
            switch (m_kind)
            {
                case ComposeType.Addition:
                    for (int i = 0; i < icmax; i++)
                    {
                        for (int j = 0; j < jcmax; j++)
                        {
                            result[i][j] = primary[i][j] + secondary[i][j];
                        }
                    }
                    break;
                case ComposeType.Minuend:
                    for (int i = 0; i < icmax; i++)
                    {
                        for (int j = 0; j < jcmax; j++)
                        {
                            result[i][j] = primary[i][j] - secondary[i][j];
                        }
                    }
                    break;
                case ComposeType.Subtrahend:
                    for (int i = 0; i < icmax; i++)
                    {
                        for (int j = 0; j < jcmax; j++)
                        {
                            result[i][j] = secondary[i][j] - primary[i][j];
                        }
                    }
                    break;
                case ComposeType.Multiplication:
                    for (int i = 0; i < icmax; i++)
                    {
                        for (int j = 0; j < jcmax; j++)
                        {
                            result[i][j] = primary[i][j] * secondary[i][j];
                        }
                    }
                    break;
                case ComposeType.Dividend:
                    for (int i = 0; i < icmax; i++)
                    {
                        for (int j = 0; j < jcmax; j++)
                        {
                            result[i][j] = primary[i][j] / secondary[i][j];
                        }
                    }
                    break;
                case ComposeType.Divisor:
                    for (int i = 0; i < icmax; i++)
                    {
                        for (int j = 0; j < jcmax; j++)
                        {
                            result[i][j] = secondary[i][j] / primary[i][j];
                        }
                    }
                    break;
                case ComposeType.Hypot:
                    for (int i = 0; i < icmax; i++)
                    {
                        for (int j = 0; j < jcmax; j++)
                        {
                            result[i][j] = (float)Math.Sqrt(secondary[i][j] * secondary[i][j] + primary[i][j] * primary[i][j]);
                        }
                    }
                    break;

            }
            return result;
        }

        /// <summary>
        /// Does nothing when either property is null or lacks data, because AssignData checks that
        /// first.
        /// </summary>
        public void AssignData()
        {
            AssignData(BaseLayer, SecondaryLayer);
        }

        /// <summary>
        /// Write the Compose setting to the ini file
        /// </summary>
        /// <param name="fo"></param>
        /// <param name="Section"></param>
        public override void WriteIniFile(StreamWriter fo, string Section)
        {
            // Paths and Kind are written only when both operands are set; otherwise a reload gives
            // empty paths and Kind 2.
            base.WriteIniFile(fo, Section);
            if (m_base != null && m_second != null)
            {
                // These model WorkPath values come back through BasePath and SecondPath after
                // ReadIniFile.
                fo.WriteLine("BasePath={0}", m_base.Model.WorkPath);
                fo.WriteLine("SecondPath={0}", m_second.Model.WorkPath);
                // Kind is stored as its integer value, so changing the order of ComposeType
                // members would change what saved files mean.
                fo.WriteLine("ComposeType={0}", (int)m_kind);
            }
        }


        /// <summary>
        /// Read the ini file section to retreive the settings
        /// </summary>
        /// <param name="fi"></param>
        /// <param name="Section"></param>
        public override void ReadIniFile(IniFile fi, string Section)
        {
            // Only the paths and Kind are restored; the operand layers are not loaded, so they
            // must be assigned before AssignData can compute. A missing key reads Kind as 2. An
            // integer outside ComposeType casts without error and matches no case in AssignData.
            m_basePath = fi.ReadString(Section, "BasePath", "");
            m_secondPath = fi.ReadString(Section, "SecondPath", "");
            m_kind = (ComposeType)fi.ReadInteger(Section, "ComposeType", 2);
            base.ReadIniFile(fi, Section);
        }
    }
}
