using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Composite vector layer is calculated from the Base and Secondary layers. the new data is saved int m_values.
    /// if the cells are not identical, the grid of the base layer is used to update the grid of the secondary layer.
    /// </summary>
    public class CompositeVector : EE_Vector2D, IDisposable
    {
        /// <summary>
        /// the base layer of composite layer.
        /// </summary>
        protected EE_Vector2D m_base;
        /// <summary>
        /// the second layer of composite layer.
        /// </summary>
        protected EE_Vector2D m_second;
        /// <summary>
        /// the index of the dynamic grid on the base grid.
        /// if the two grid (base and second) are the same, the index is the index of the cell.
        /// otherwise, the index is the cell index of the second grid.
        /// </summary>
        protected int[] m_index;
        /// <summary>
        /// get if we can stream the data. always return false for the composite model.
        /// </summary>
        public override bool SupportsStreaming => false;
        /// <summary>
        /// primary layer.
        /// </summary>
        public EE_Vector2D BaseLayer { get => m_base; set { m_base = value; m_index = null; } }
        /// <summary>
        /// secondary layer.
        /// </summary>
        public EE_Vector2D SecondaryLayer { get => m_second; set { m_second = value; m_index = null; } }
        /// <summary>
        /// composite way.
        /// </summary>
        public ComposeType Kind { get => m_kind; set => m_kind = value; }
        /// <summary>
        /// primary layer path.
        /// </summary>
        public string BasePath => m_basePath;
        /// <summary>
        /// secondary layer path.
        /// </summary>
        public string SecondPath => m_secondPath;
        /// <summary>
        /// if the two layers are in the same grid.
        /// </summary>
        public bool SameGrid { get => m_samegrid; set { m_samegrid = value; m_index = null; } }

        /// <summary>
        /// if the two layers are in the same grid.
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
        /// construcor using the layer id.
        /// </summary>
        /// <param name="id"></param>
        public CompositeVector(int id) : base(id)
        {
            m_type = (LayerType)(2001);
        }

        /// <summary>
        /// update the setting from the vector layer.
        /// used when create a new layer.
        /// </summary>
        /// <param name="layer"></param>
        public override void UpdateSetting(object layer)
        {
            // Settings are copied into fresh EE_Vector2D objects, so the new composite does not
            // hold the source layer's own base and secondary instances.
            if (layer is CompositeVector)
            {
                EE_Vector2D baseL = new EE_Vector2D(0);
                EE_Vector2D secondL = new EE_Vector2D(1);
                baseL.UpdateSetting(((CompositeVector)layer).BaseLayer);
                secondL.UpdateSetting(((CompositeVector)layer).SecondaryLayer);
                base.UpdateSetting(((CompositeVector)layer));
                this.BaseLayer = baseL;
                this.SameGrid = ((CompositeVector)layer).SameGrid;
                this.Kind = ((CompositeVector)layer).Kind;
                this.SecondaryLayer = secondL;
                this.Type = (LayerType)(2002);
            }
            else if (layer is EFDC_Layer)
            {
                base.UpdateSetting((EFDC_Layer)layer);
            }
        }

        /// <summary>
        /// build the cell index map from the base layer to the secondary layer.
        /// </summary>
        private void BuildCellMap()
        {
            // Both layers must have Values set before this runs. The identity map needs both the
            // SameGrid flag and equal value counts.
            int count = m_base.Values.Length;
            m_index = new int[count];

            // the base layer and the secondary layer are in the same grid
            if (m_samegrid && m_base.Values.Length == m_second.Values.Length)
            {
                for (int i = 0; i < count; i++)
                {
                    m_index[i] = i;
                }
                return;
            }

            // The spatial search costs base count × secondary count Contains checks. Each
            // iteration writes only its own slot, so no locking is needed, and the first secondary
            // point found inside the cell wins.
            Parallel.For(0, count, i =>
           {
               m_index[i] = -1;
               // Base value index i must equal the cell index in m_model's grid; AssignData sets
               // m_model to the base model before building the map.
               Cell c1 = m_model.Grid.Cells[i];
               for (int j = 0; j < m_second.Values.Length; j++)
               {
                   Point3D pt = m_second.Point3D(j);
                   if (c1.Contains(pt.X, pt.Y))
                   {
                       m_index[i] = j;
                       return;
                   }
               }
           });
        }

        /// <summary>
        /// assign the data on the surface to current layer
        /// </summary>
        /// <param name="primary">active layer</param>
        /// <param name="secondary">secondary layer.</param>
        /// <returns></returns>
        public void AssignData(EE_Vector2D primary, EE_Vector2D secondary)
        {
            // Layers are assigned without null checks, so primary must not be null.
            if (primary != m_base || secondary != m_second)
                m_index = null;
            m_base = primary;
            m_second = secondary;
            this.m_model = m_base.Model;
            this.m_group = m_base.Group;
            this.m_par = m_base.Parameter;
            this.m_units = m_base.Units;

            if (m_second == null)
            {
                Update2DH(primary.Values);
                return;
            }

            // The map is rebuilt when the layers or the base data length change.
            if (m_index == null || m_index.Length != m_base.Values.Length)
            {
                BuildCellMap();
            }

            m_min = float.MaxValue;
            m_max = float.MinValue;
            // Each result holds three components, so both inputs must have at least three per
            // value.
            ft = new float[primary.Values.Length][];
            int idx;
            // The range covers every component of every vector together. For example, (3, -1, 2)
            // and (0, 4, 1) give min -1 and max 4.
            switch (m_kind)
            {
                case ComposeType.Addition:
                    for (int i = 0; i < primary.Values.Length; i++)
                    {
                        idx = m_index[i];
                        ft[i] = new float[3];
                        for (int k = 0; k < 3; k++)
                        {
                            // An unmatched cell blanks all three components. Unlike the surface
                            // layer, no depth or dry check is applied here.
                            if (idx < 0)
                            {
                                ft[i][k] = float.NaN;
                            }
                            else
                            {
                                ft[i][k] = primary.Values[i][k] + m_second.Values[idx][k];
                                if (m_min > ft[i][k])
                                {
                                    m_min = ft[i][k];
                                }

                                if (m_max < ft[i][k])
                                {
                                    m_max = ft[i][k];
                                }
                            }
                        }
                    }
                    break;
                case ComposeType.Minuend:
                    for (int i = 0; i < primary.Values.Length; i++)
                    {
                        idx = m_index[i];
                        ft[i] = new float[3];
                        for (int k = 0; k < 3; k++)
                        {

                            if (idx < 0)
                            {
                                ft[i][k] = float.NaN;
                            }
                            else
                            {
                                ft[i][k] = primary.Values[i][k] - m_second.Values[idx][k];
                                if (m_min > ft[i][k])
                                {
                                    m_min = ft[i][k];
                                }

                                if (m_max < ft[i][k])
                                {
                                    m_max = ft[i][k];
                                }
                            }
                        }
                    }
                    break;
                case ComposeType.Subtrahend:
                    for (int i = 0; i < primary.Values.Length; i++)
                    {
                        idx = m_index[i];
                        ft[i] = new float[3];
                        for (int k = 0; k < 3; k++)
                        {
                            if (idx < 0)
                            {
                                ft[i][k] = float.NaN;
                            }
                            else
                            {
                                ft[i][k] = m_second.Values[idx][k] - primary.Values[i][k];
                                if (m_min > ft[i][k])
                                {
                                    m_min = ft[i][k];
                                }

                                if (m_max < ft[i][k])
                                {
                                    m_max = ft[i][k];
                                }
                            }
                        }
                    }
                    break;
                case ComposeType.Multiplication:
                    for (int i = 0; i < primary.Values.Length; i++)
                    {
                        idx = m_index[i];
                        ft[i] = new float[3];
                        for (int k = 0; k < 3; k++)
                        {
                            if (idx < 0)
                            {
                                ft[i][k] = float.NaN;
                            }
                            else
                            {
                                ft[i][k] = primary.Values[i][k] * m_second.Values[idx][k];
                                if (m_min > ft[i][k])
                                {
                                    m_min = ft[i][k];
                                }

                                if (m_max < ft[i][k])
                                {
                                    m_max = ft[i][k];
                                }
                            }
                        }
                    }
                    break;
                case ComposeType.Dividend:
                    for (int i = 0; i < primary.Values.Length; i++)
                    {
                        idx = m_index[i];
                        ft[i] = new float[3];
                        for (int k = 0; k < 3; k++)
                        {
                            if (idx < 0)
                            {
                                ft[i][k] = float.NaN;
                            }
                            else
                            {
                                // Division by zero gives ±Infinity, or NaN for 0/0, rather than
                                // throwing. Infinity widens the range; NaN never passes the
                                // comparisons.
                                ft[i][k] = primary.Values[i][k] / m_second.Values[idx][k];
                                if (m_min > ft[i][k])
                                {
                                    m_min = ft[i][k];
                                }

                                if (m_max < ft[i][k])
                                {
                                    m_max = ft[i][k];
                                }
                            }
                        }
                    }
                    break;
                case ComposeType.Divisor:
                    for (int i = 0; i < primary.Values.Length; i++)
                    {
                        idx = m_index[i];
                        ft[i] = new float[3];
                        for (int k = 0; k < 3; k++)
                        {
                            if (idx < 0)
                            {
                                ft[i][k] = float.NaN;
                            }
                            else
                            {
                                ft[i][k] = m_second.Values[idx][k] / primary.Values[i][k];
                                if (m_min > ft[i][k])
                                {
                                    m_min = ft[i][k];
                                }

                                if (m_max < ft[i][k])
                                {
                                    m_max = ft[i][k];
                                }
                            }
                        }
                    }
                    break;
                case ComposeType.Hypot:
                    for (int i = 0; i < primary.Values.Length; i++)
                    {
                        idx = m_index[i];
                        ft[i] = new float[3];
                        for (int k = 0; k < 3; k++)
                        {
                            if (idx < 0)
                            {
                                ft[i][k] = float.NaN;
                            }
                            else
                            {
                                // Hypot works per component, not on the vector length. For
                                // example, primary (3, 1) and secondary (4, 0) in the first two
                                // components give (5, 1).
                                ft[i][k] = (float)Math.Sqrt(m_second.Values[idx][k] * m_second.Values[idx][k] + primary.Values[i][k] * primary.Values[i][k]);
                                if (m_min > ft[i][k])
                                {
                                    m_min = ft[i][k];
                                }

                                if (m_max < ft[i][k])
                                {
                                    m_max = ft[i][k];
                                }
                            }
                        }
                    }
                    break;
            }

            // An auto color ramp follows the computed range; a fixed ramp keeps its own limits.
            if (this.m_colorramp.IsAuto)
            {
                this.m_colorramp.SetLimits(m_min, m_max);
            }
            m_ready = true;
            ClearDisplayList();
        }

        /// <summary>
        /// assigne the data to the composite layer. 
        /// </summary>
        /// <returns></returns>
        public void AssignData()
        {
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
            // The keys below are written only when both layers are set; otherwise they read back
            // as empty paths and the default kind.
            if (m_base != null && m_second != null)
            {
                fo.WriteLine("BasePath={0}", m_base.Model.WorkPath);
                fo.WriteLine("SecondPath={0}", m_second.Model.WorkPath);
                // Kind is stored as its integer value, so reordering the ComposeType members
                // changes the meaning of saved files.
                fo.WriteLine("ComposeType={0}", (int)m_kind);
            }
        }

        /// <summary>
        /// read from the write ini file.
        /// </summary>
        /// <param name="fi"></param>
        /// <param name="Section"></param>
        public override void ReadIniFile(IniFile fi, string Section)
        {
            m_basePath = fi.ReadString(Section, "BasePath", "");
            m_secondPath = fi.ReadString(Section, "SecondPath", "");
            // A missing ComposeType key reads as enum value 2.
            m_kind = (ComposeType)fi.ReadInteger(Section, "ComposeType", 2);
            base.ReadIniFile(fi, Section);
        }
    }
}
