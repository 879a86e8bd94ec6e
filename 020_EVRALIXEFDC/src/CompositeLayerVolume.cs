/*
 * Combines two volume layers, whose data are jagged arrays indexed by cell and then by entry, into
 * a new volume by element-wise arithmetic. AssignData_Volume takes model, group, parameter and
 * units from the primary and uses BuildCellMap only as a shape check. It then either copies the
 * primary alone or fills m_data from both operands, and finally refreshes the color range and the
 * 3D view. No index mapping is done, so both operands must have the same layout.
 */
using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC.Parameter;
using OpenTK.Mathematics;
using System;
using System.Linq;
using System.Windows.Forms;

namespace EVRALIX.EFDC
{
    public class CompositeLayerVolume : EE_Volume
    {

        protected EE_Volume m_base = null;
        public EE_Volume BaseLayer
        {
            get { return m_base; }
            set { m_base = value; }
        }
        protected EE_Volume m_second = null;
        public EE_Volume SecondaryLayer
        {
            get { return m_second; }
            set { m_second = value; }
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
        public bool SameGrid { get => m_samegrid; set => m_samegrid = value; }

        protected bool m_samegrid = true;
        protected string m_basePath = "";
        protected string m_secondPath = "";
        protected ComposeType m_kind = ComposeType.Subtrahend;
        protected int[][] m_index = null;

        /// <summary>
        /// Constructor class
        /// </summary>
        /// <param name="id">index of new surface</param>
        public CompositeLayerVolume(View3D viewer, int id, Model model, EVRALIX.EFDC.Parameter.Parameter par, 
            double time, float[][] values, float[] depth, float[] bottom) 
            : base(viewer, id, model, par, time, values, depth, bottom)
        {
            m_type = LayerType.LTComposite;
        }

        public void AssignData_Volume()
        {
            AssignData_Volume(BaseLayer, SecondaryLayer);
        }

        public void AssignData_Volume(EE_Volume primary, EE_Volume secondary)
        {
            m_base = primary;
            m_second = secondary;
            m_model = primary.Model;
            m_group = m_base.Group;
            m_par = m_base.Parameter;
            m_units = m_base.Units;
            // A null secondary skips the shape check. On a mismatch a message is shown and the
            // method returns, after the operand fields above have already been replaced.
            bool check = m_second == null || BuildCellMap();
            if (!check)
            {
                DialogService.Show("Not the same grid!");
                return;
            }
            m_min = float.MaxValue;
            m_max = float.MinValue;
            // With no secondary, m_data becomes a row-by-row copy of the primary. The early return
            // leaves the range, color setting and view unchanged.
            int n = primary.Data.Length;
            if (m_second == null)
            {
                m_data = new float[n][];
                for (int i = 0; i < n; i++)
                {
                    m_data[i] = new float[primary.Data[i].Length];
                    for (int j = 0; j < primary.Data[i].Length; j++)
                    {
                        m_data[i][j] = primary.Data[i][j];
                    }
                }
                return;
            }
            int nstj = primary.Data[0].Length;
            int nz = secondary.Data.Length;
            // After a passing shape check the row counts and row lengths are equal, so these
            // minimums keep the full size, e.g. 1200 cells with 10 entries each give a 1200x10
            // m_data.
            n = Math.Min(n, nz);
            int nstz = secondary.Data[0].Length;
            nstj = Math.Min(nstj, nstz);
            ArrayResize.Resize2D(ref m_data, n, nstj);
            switch (m_kind)
            {
                case ComposeType.Subtrahend:
                    for (int i = 0; i < n; i++)
                    {
                        for (int j = 0; j < nstj; j++)
                        {
                            // Secondary minus primary, e.g. primary 2.0 and secondary 5.5 give
                            // 3.5; each value widens the range.
                            m_data[i][j] = m_second.Data[i][j] - primary.Data[i][j];
                            if (m_min > m_data[i][j])
                                m_min = m_data[i][j];
                            if (m_max < m_data[i][j])
                                m_max = m_data[i][j];
                        }
                    }
                    break;
            }
            // The new range sets the colors, and m_ready is set before Update3D rebuilds the view
            // for the current Time and TimeIdx.
            SetAutoColorRange(null);
            m_ready = true;
            Update3D(m_viewer, this.Time, this.TimeIdx, null);
            ClearDisplayList();
        }



        /// <summary>
        /// Checks whether both datasets share the same grid layout.
        /// </summary>
        private bool BuildCellMap()
        {
            // Returns true when there is no secondary or when both shapes match. Differing cell
            // counts set m_samegrid to false, and nothing here sets it back, so later checks keep
            // failing until SameGrid is set to true again. With equal counts, every row length
            // must match, e.g. a row of 10 against a row of 9 returns false.
            int n = m_base.Data.Length;
            m_index = new int[n][];
            if (m_second == null) return true;
            if (m_second.Data == null || m_base.Data == null) return false;

            bool same = true;
            if (m_base.Data.Length != m_second.Data.Length)
                m_samegrid = false;

            for (int m = 0; m < m_base.Data.Length; m++)
            {
                if (!m_samegrid) break;
                if (m_base.Data[m].Length != m_second.Data[m].Length)
                {
                    same = false;
                    break;
                }
            }
            if (m_samegrid)
            {
                if (same)
                    return true;
            }
            return false;
        }

    }
}
