using System;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC;
using EVRALIX.Common.ViewLayers;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Composite layer for volume layer. the new data is saved to the m_data;
    /// the two layers must be on the same grid.
    /// </summary>
    public class CompositeLayerVolume : EE_Volume, IDisposable
    {
        /// <summary>
        /// the base layer of composite layer.
        /// </summary>
        protected EE_Volume m_base;
        /// <summary>
        /// the second layer of composite layer.
        /// </summary>
        protected EE_Volume m_second;
        /// <summary>
        /// the index of the cell map on the secondary grid.
        /// if the two grid (base and second) are the same, the cell index is the same. otherwise, the index is the cell index of the second grid.
        /// </summary>
        protected int[][] m_index;

        /// <summary>
        /// primary layer
        /// </summary>
        public EE_Volume BaseLayer { get => m_base; set { m_base = value; } }
        /// <summary>
        /// secondary layer.
        /// </summary>
        public EE_Volume SecondaryLayer { get => m_second; set => m_second = value; }
        /// <summary>
        /// composite way.
        /// </summary>
        public ComposeType Kind { get => m_kind; set => m_kind = value; }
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
        /// constructor for volume layer.
        /// </summary>
        /// <param name="viewer">3D viewer.</param>
        /// <param name="id">layer id.</param>
        /// <param name="model">EFDC model.</param>
        /// <param name="par">active parameter.</param>
        /// <param name="time">animation time.</param>
        /// <param name="values">volume layer data.</param>
        /// <param name="depth">water depth data.</param>
        /// <param name="bottom">bottom data.</param>
        public CompositeLayerVolume(Viewer viewer, int id, Model model, Parameter.Parameter par,
            double time, float[][] values, float[] depth, float[] bottom) : base(id, model, par)
        {
            BuildVolume(viewer, time, values, depth, bottom);
            m_type = (LayerType)(2001);
        }

        /// <summary>
        /// assign the data for volume layer.
        /// </summary>
        /// <returns></returns>
        public void AssignData_Volume()
        {
            AssignData_Volume(this.BaseLayer, this.SecondaryLayer);
        }

        /// <summary>
        /// calculate the new layer based on the setting.
        /// </summary>
        /// <param name="primary">primary layer.</param>
        /// <param name="secondary">secondary layer.</param>
        /// <returns></returns>
        public void AssignData_Volume(EE_Volume primary, EE_Volume secondary)
        {
            // m_model is set to the base model before the grid check and the calculation.
            m_base = primary;
            m_second = secondary;
            this.m_model = m_base.Model;
            this.m_group = m_base.Group;
            this.m_par = m_base.Parameter;
            this.m_units = m_base.Units;
            // The calculation runs only when cell counts and per-cell layer counts match.
            // Otherwise a message is shown and m_data is left as it was.
            bool z=BuildCellMap();
            if (!z)
            {
                DialogService.Show("Not the same grid!");
                return;
            }
            m_min = float.MaxValue;
            m_max = float.MinValue;
            int i = primary.Data.Length, j, iz;
            if (m_second == null)
            {
                m_data = new float[i][];
                for (int ia = 0; ia < i; ia++)
                {
                    m_data[ia] = new float[primary.Data[ia].Length];
                    for (int k = 0; k < primary.Data[ia].Length; k++)
                    {
                        m_data[ia][k] = primary.Data[ia][k];
                    }
                }
                return;
            }
            // Dimensions are taken from the first cell of each layer, using the smaller of each.
            // For example, 1000 cells × 5 layers with 1000 × 4 gives 1000 × 4.
            j = primary.Data[0].Length;
            int i1 = secondary.Data.Length;
            i = Math.Min(i, i1);
            iz = secondary.Data[0].Length;
            j = Math.Min(j, iz);

            ArrayResize.Resize2D<float>(ref m_data, i, j);
            switch (m_kind)
            {
                case ComposeType.Subtrahend:
                    for (int ix = 0; ix < i; ix++)
                    {
                        for (int k = 0; k < j; k++)
                        {
                            // Secondary minus primary, e.g. secondary 2 and primary 5 give -3.
                            this.m_data[ix][k] = m_second.Data[ix][k] - primary.Data[ix][k];
                            if (m_min > m_data[ix][k])
                            {
                                m_min = m_data[ix][k];
                            }

                            if (m_max < m_data[ix][k])
                            {
                                m_max = m_data[ix][k];
                            }
                        }
                    }
                    break;
            }
            SetAutoColorRange();
            m_ready = true;
            Update3D(this.m_viewer, this.Time, this.TimeIdx, null, null);
            // The display list is cleared after Update3D so the next draw uses the new m_data.
            ClearDisplayList();
        }

        /// <summary>
        /// check whether the base layer and the secondary layer are on the same grid.
        /// </summary>
        private bool BuildCellMap()
        {
            // No index map is filled here. The method only checks that both layers have the same
            // cell count and the same layer count in each cell.
            int count = m_base.Data.Length;
            m_index = new int[count][];
            if (m_second == null)
            {
                return true;
            }
            if (m_second.Data == null || m_base.Data == null)
            {
                return false;
            }

            bool ok = true;
            if (m_base.Data.Length != m_second.Data.Length)
            {
                // A cell count mismatch sets m_samegrid to false. Nothing in this class sets it
                // back to true, so later calls also return false until SameGrid is set again.
                m_samegrid = false;
            }

            for (int i = 0; i < m_base.Data.Length; i++)
            {
                if (!m_samegrid)
                {
                    break;
                }
                // Layer counts are compared cell by cell; the first mismatch ends the check with
                // false.
                if (m_base.Data[i].Length != m_second.Data[i].Length)
                {
                    ok = false;
                    break;
                }
            }

            // primary layer and secondary layer are in the same grid.
            if (m_samegrid && ok)
            {
                return true;
            }
            else
            {
                return false;

            }
        }
    }
}
