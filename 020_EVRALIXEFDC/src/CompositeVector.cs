/*
 * Builds a vector layer whose three components per cell combine two vector layers using the
 * operation chosen by Kind, applied to each component separately. AssignData takes model, group,
 * parameter and units from the primary and rebuilds m_index when the operands or the base cell
 * count change. It then fills hz, marks cells with no match as NaN and tracks one range for the
 * color ramp. Ini files keep only the operand paths and Kind, so the operands must be assigned
 * before computing.
 */
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.Symbols;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC.Parameter;
using OpenTK.Mathematics;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;


namespace EVRALIX.EFDC
{
    public class CompositeVector : EE_Vector2D
    {

        protected EE_Vector2D m_base = null;
        public EE_Vector2D BaseLayer
        {
            get { return m_base; }
            // Replacing either operand clears m_index, so the next AssignData rebuilds the map.
            set { m_base = value; m_index = null; }
        }
        protected EE_Vector2D m_second = null;
        public EE_Vector2D SecondaryLayer
        {
            get { return m_second; }
            set { m_second = value; m_index = null; }
        }

        public ComposeType Kind
        {
            get { return m_kind; }
            set { m_kind = value; }
        }

        public string BasePath
        {
            get { return m_basePath; }
        }

        public string SecondPath
        {
            get { return m_secondPath; }
        }

        /// <summary>
        /// Unlike the surface composite, setting this clears m_index, so the change applies on the
        /// next AssignData.
        /// </summary>
        public bool SameGrid { get => m_samegrid; set { m_samegrid = value; m_index = null; } }

        protected bool m_samegrid = true;
        protected string m_basePath = "";
        protected string m_secondPath = "";
        protected ComposeType m_kind = ComposeType.Subtrahend;
        /// <summary>
        /// Maps each primary cell to a secondary Values index, or to -1 when no secondary point
        /// lies inside the cell.
        /// </summary>
        protected int[] m_index = null;

        /// <summary>
        /// Constructor class
        /// </summary>
        /// <param name="id">index of new surface</param>
        public CompositeVector(int id) : base(id)
        {
            m_type = LayerType.LTComposite;
        }

        /// <summary>
        /// Update the setting from some other base layer
        /// </summary>
        /// <param name="layer"></param>
        public override void UpdateSetting(object layer)
        {
            if (layer is CompositeVector)
            {
                // Operand settings are copied into new EE_Vector2D objects with ids 0 and 1,
                // giving this layer its own operand objects. The property setters then clear
                // m_index.
                EE_Vector2D p = new EE_Vector2D(0);
                EE_Vector2D s = new EE_Vector2D(1);
                p.UpdateSetting(((CompositeVector)layer).BaseLayer);
                s.UpdateSetting(((CompositeVector)layer).SecondaryLayer);
                base.UpdateSetting((CompositeVector)layer);
                BaseLayer = p;
                SameGrid = ((CompositeVector)layer).SameGrid;
                Kind = ((CompositeVector)layer).Kind;
                SecondaryLayer = s;
                // Set after the base copy so it is not overwritten. A copied composite ends as
                // LTVectorComposite, while a newly constructed one starts as LTComposite.
                base.Type = LayerType.LTVectorComposite;
            }
            else if (layer is EFDC_Layer)
            {
                // A plain EFDC layer passes only the shared base settings.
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
            // One entry per base cell. The identity map is used only when SameGrid is true and
            // both layers have the same cell count.
            int n = m_base.Values.Length;
            m_index = new int[n];

            if (m_samegrid && m_base.Values.Length == m_second.Values.Length)
            {
                for (int m = 0; m < n; m++)
                {
                    m_index[m] = m;
                }
                return;
            }
            // Otherwise each base cell scans the secondary points in order and keeps the first
            // whose X and Y lie inside the cell. Each iteration writes only m_index[i], so the
            // parallel iterations do not conflict. m_model must already hold the base model, which
            // AssignData sets first.
            System.Threading.Tasks.Parallel.For(0, n, i =>
            {
                m_index[i] = -1;
                Cell c = m_model.Grid.Cells[i];
                for (int j = 0; j < m_second.Values.Length; j++)
                {
                    Point3D p = m_second.Point3D(j, 0);
                    if (c.Contains(p.X, p.Y))
                    {
                        m_index[i] = j;
                        // Leaves only this cell's lambda, so later matches are ignored.
                        return;
                    }
                }
            });
        }

        /// <summary>
        /// Calculate the resulting data from the specified surfaces.
        /// </summary>
        /// <param name="primary"> Main source layer </param>
        /// <param name="secondary">Right side of Minus and Right operand for other operations</param>
        public void AssignData(EE_Vector2D primary, EE_Vector2D secondary)
        {
            // The comparison runs before the fields are overwritten, so calling with different
            // layers invalidates the map.
            if (primary != m_base || secondary != m_second)
                m_index = null;
            // Assign the parts
            m_base = primary;
            m_second = secondary;
            m_model = m_base.Model;
            m_group = m_base.Group;
            m_par = m_base.Parameter;
            m_units = m_base.Units;
            // In case someone calls this incorrectly
            if (m_second == null)
            {
                // The primary Values are shown as they are, and the range and color ramp are left
                // unchanged.
                Update2DH(primary.Values);
                return;
            }
            // We need to fast access second data
            if (m_index == null || m_index.Length != m_base.Values.Length)
                BuildCellMap();
            m_min = float.MaxValue;
            m_max = float.MinValue;
            // One three-component array per primary cell, so Values[i] and Values[ib] need at
            // least three entries. Unmatched cells get NaN in all three components.
            hz = new float[primary.Values.Length][];
            // All components share one m_min and m_max, so the range spans every component
            // together, e.g. components 1, -4 and 2 give -4 to 2.
            switch (m_kind)
            {
                case ComposeType.Addition:
                    for (int i = 0; i < primary.Values.Length; i++)
                    {
                        int ib = m_index[i];
                        hz[i] = new float[3];
                        for (int k = 0; k < 3; k++)
                        {
                            if (ib < 0) hz[i][k] = float.NaN;
                            else
                            {
                                // Component-wise addition, e.g. (1, 2, 0) plus (0.5, -1, 0) gives
                                // (1.5, 1, 0).
                                hz[i][k] = primary.Values[i][k] + m_second.Values[ib][k];
                                if (m_min > hz[i][k])
                                    m_min = hz[i][k];
                                if (m_max < hz[i][k])
                                    m_max = hz[i][k];
                            }
                        }
                    }
                    break;
                case ComposeType.Minuend:
                    for (int i = 0; i < primary.Values.Length; i++)
                    {
                        int ib = m_index[i];
                        hz[i] = new float[3];
                        for (int k = 0; k < 3; k++)
                        {
                            if (ib < 0) hz[i][k] = float.NaN;
                            else
                            {
                                hz[i][k] = primary.Values[i][k] - m_second.Values[ib][k];
                                if (m_min > hz[i][k])
                                    m_min = hz[i][k];
                                if (m_max < hz[i][k])
                                    m_max = hz[i][k];
                            }
                        }
                    }
                    break;
                case ComposeType.Subtrahend:
                    for (int i = 0; i < primary.Values.Length; i++)
                    {
                        int ib = m_index[i];
                        hz[i] = new float[3];
                        for (int k = 0; k < 3; k++)
                        {
                            if (ib < 0) hz[i][k] = float.NaN;
                            else
                            {
                                // Subtrahend is secondary minus primary, component by component.
                                hz[i][k] = m_second.Values[ib][k] - primary.Values[i][k];
                                if (m_min > hz[i][k])
                                    m_min = hz[i][k];
                                if (m_max < hz[i][k])
                                    m_max = hz[i][k];
                            }
                        }
                    }
                    break;
                case ComposeType.Multiplication:
                    for (int i = 0; i < primary.Values.Length; i++)
                    {
                        int ib = m_index[i];
                        hz[i] = new float[3];
                        for (int k = 0; k < 3; k++)
                        {
                            if (ib < 0) hz[i][k] = float.NaN;
                            else
                            {
                                hz[i][k] = primary.Values[i][k] * m_second.Values[ib][k];
                                if (m_min > hz[i][k])
                                    m_min = hz[i][k];
                                if (m_max < hz[i][k])
                                    m_max = hz[i][k];
                            }
                        }
                    }
                    break;
                case ComposeType.Dividend:
                    for (int i = 0; i < primary.Values.Length; i++)
                    {
                        int ib = m_index[i];
                        hz[i] = new float[3];
                        for (int k = 0; k < 3; k++)
                        {
                            if (ib < 0) hz[i][k] = float.NaN;
                            else
                            {
                                // Division follows float rules. A zero divisor gives an infinity,
                                // which enters the range; 0/0 gives NaN, which does not, because
                                // comparisons with NaN are false.
                                hz[i][k] = primary.Values[i][k] / m_second.Values[ib][k];
                                if (m_min > hz[i][k])
                                    m_min = hz[i][k];
                                if (m_max < hz[i][k])
                                    m_max = hz[i][k];
                            }
                        }
                    }
                    break;
                case ComposeType.Divisor:
                    for (int i = 0; i < primary.Values.Length; i++)
                    {
                        int ib = m_index[i];
                        hz[i] = new float[3];
                        for (int k = 0; k < 3; k++)
                        {
                            if (ib < 0) hz[i][k] = float.NaN;
                            else
                            {
                                hz[i][k] = m_second.Values[ib][k] / primary.Values[i][k];
                                if (m_min > hz[i][k])
                                    m_min = hz[i][k];
                                if (m_max < hz[i][k])
                                    m_max = hz[i][k];
                            }
                        }
                    }
                    break;
                case ComposeType.Hypot:
                    for (int i = 0; i < primary.Values.Length; i++)
                    {
                        int ib = m_index[i];
                        hz[i] = new float[3];
                        for (int k = 0; k < 3; k++)
                        {
                            if (ib < 0) hz[i][k] = float.NaN;
                            else
                            {
                                // Combines matching components rather than vector magnitudes, e.g.
                                // components 3 and 4 give 5 for that component only.
                                hz[i][k] = (float)Math.Sqrt(m_second.Values[ib][k] * m_second.Values[ib][k] + primary.Values[i][k] * primary.Values[i][k]);
                                if (m_min > hz[i][k])
                                    m_min = hz[i][k];
                                if (m_max < hz[i][k])
                                    m_max = hz[i][k];
                            }
                        }
                    }
                    break;
            }
            // Only an automatic ramp takes the new range.
            if (m_colorramp.IsAuto)
                m_colorramp.SetLimits(m_min, m_max);
            m_ready = true;
            ClearDisplayList();
        }

        public void AssignData()
        {
            // BaseLayer must be set because its Model is read. A null SecondaryLayer makes
            // AssignData show the base values unchanged.
            AssignData(BaseLayer, SecondaryLayer);
        }

        /// <summary>
        /// Write the Compose setting to the ini file
        /// </summary>
        /// <param name="fo"></param>
        /// <param name="Section"></param>
        public override void WriteIniFile(StreamWriter fo, string Section)
        {
            // Paths and Kind are written only when both operands are set, with Kind stored as its
            // integer value.
            base.WriteIniFile(fo, Section);
            if (m_base != null && m_second != null)
            {
                fo.WriteLine("BasePath={0}", m_base.Model.WorkPath);
                fo.WriteLine("SecondPath={0}", m_second.Model.WorkPath);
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
            // Only the paths and Kind are restored; a missing ComposeType key reads as 2. The
            // operand layers themselves are not loaded here.
            m_basePath = fi.ReadString(Section, "BasePath", "");
            m_secondPath = fi.ReadString(Section, "SecondPath", "");
            m_kind = (ComposeType)fi.ReadInteger(Section, "ComposeType", 2);
            base.ReadIniFile(fi, Section);
        }
    }
}
