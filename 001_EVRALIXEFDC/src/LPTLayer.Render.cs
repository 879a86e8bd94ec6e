/*
 * Declares the LPT layer's state. This covers the data range m_min/m_max and the view-region range
 * m_minView/m_maxView, the per-group settings and drifter tracks, and the per-step
 * bottom-elevation and depth arrays. It also holds the caches behind the native 2D layers and the
 * 3D scene layer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using OpenTK.Mathematics;

using EVRALIX.Common;
using EVRALIX.Common.Enums;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.Numerics;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;

using EVRALIX.EFDC.FieldData;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Rendering;
using EVRALIX.Visualization.Styles;
using EVRALIX.Common.ViewLayers;
using ZBand = EVRALIX.Common.ViewLayers.ZBand;

namespace EVRALIX.EFDC
{
    public partial class LPTLayer : EVRALIX.EFDC_Layer, IToleranceFieldLayer
    {
        #region Fields

        protected float m_min;
        protected float m_max;
        protected float m_minView;
        protected float m_maxView;
        protected bool m_autoScaleView;
        protected bool m_ready;
        protected bool m_interp;
        protected float[] m_data;
        protected Form m_parent;
        protected float[][] m_values;
        /// <summary>
        /// Entry i − 1 holds the settings of drifter group i.
        /// </summary>
        private List<EEDrifterGroup> m_driftergroup;
        /// <summary>
        /// Layer count and cell count from the grid; a drifter slot is drawn only when L lies in
        /// 1..m_lc.
        /// </summary>
        private int m_kc;
        private int m_lc;
        /// <summary>
        /// The last region passed to SetViewColorRange, reused by AutoScaleView.
        /// </summary>
        private ViewRegion m_view;
        public bool ShowExit;
        public bool UseSymbTrack;
        public bool UseOpacity;
        public int ParticleCount;
        public bool UseTolerance;
        /// <summary>
        /// Exposed to the field request through IToleranceFieldLayer.ToleranceWidth.
        /// </summary>
        public float ToleraceWid;
        /// <summary>
        /// Set after the first seed bind, which makes later pushes skip BindInitial.
        /// </summary>
        public bool IsBindIC;
        public bool IsClipRange;
        private DrifterSet m_bound;
        private MeshLayer m_bgMesh;
        private EfdcGridMeshSource m_bgSource;
        private ProjNetTransform2D m_bgToWorld;
        private ShapeSetLayer m_bgShapes;
        private ShapeSetLayer m_drifterShapes;
        private ProjNetTransform2D m_glyphTransform;
        /// <summary>
        /// Cleared by ReDrawBG and set by SyncNative after a backdrop rebuild.
        /// </summary>
        private bool m_bgBaked;
        private (int, bool, (int, float, int), (object, object)) m_bgStamp;
        private MapLayer[] m_nativeLayers;
        private ShapeSetLayer m_sceneLayer;
        /// <summary>
        /// Bumped by Update3D. Together with the projection it forms m_sceneStamp, whose change
        /// triggers a 3D rebake.
        /// </summary>
        private int m_sceneDataVersion;
        private (int, object) m_sceneStamp;

        #endregion

        /// <summary>
        /// Draws in the particle band of the view's z ordering.
        /// </summary>
        public override ZBand ZBand => ZBand.Particles;

        #region Animation

        public bool ShowIP { get; set; }
        public bool UseTimeRelease { get; set; }

        #endregion

        #region Properties

        public List<EEDrifterGroup> DrifterGroup
        {
            get { return m_driftergroup; }
            set { m_driftergroup = value; }
        }
        public List<DrifterPosition> Drifters { get; set; }

        bool IToleranceFieldLayer.UseTolerance { get { return UseTolerance; } }

        float IToleranceFieldLayer.ToleranceWidth { get { return ToleraceWid; } }

        #endregion

        #region property

        /// <summary>
        /// Indexed [step][zero-based cell]; a step's array may be null, and readers check for it.
        /// </summary>
        public float[][] BotElv { get; set; }

        public float[][] Depth { get; set; }

        public float MinVal { get { return m_min; } }

        public float MaxVal { get { return m_max; } }

        public bool IsAutoScaleView
        {
            get { return m_autoScaleView; }
            set { m_autoScaleView = value; }
        }

        /// <summary>
        /// Raw particle counts per cell, aligned by index with the request's CellSubset (or full
        /// grid cell order when there is no subset). Set from a bound <see cref="DrifterSet"/>.
        /// </summary>
        public float[] Data
        {
            get { return m_data; }
            // Copies the counts element by element; a null value leaves the previous data in
            // place.
            set
            {
                if (value != null)
                {
                    m_data = new float[value.Length];
                    for (int i = 0; i < m_data.Length; i++)
                    {
                        m_data[i] = value[i];
                    }
                }
                AnnimationEventArgs evt = new AnnimationEventArgs();
                evt.TimeStep = (int)Time;
                evt.Time = DateTime.Now;
            }
        }

        public float Min
        {
            get { return m_min; }
            set
            {
                // Each limit setter calls ReDraw after storing the value.
                m_min = value;
                ReDraw();
            }
        }

        public float Max
        {
            get { return m_max; }
            set
            {
                m_max = value;
                ReDraw();
            }
        }

        public float MinView
        {
            get { return m_minView; }
            set
            {
                m_minView = value;
                ReDraw();
            }
        }

        public float MaxView
        {
            get { return m_maxView; }
            set
            {
                m_maxView = value;
                ReDraw();
            }
        }

        /// <summary>
        /// When true, particles are drawn as flat colored circles instead of styled glyphs.
        /// </summary>
        public bool NoSymStyle = true;
        public float Scale = 1.0f;
        public Color BGColor = Color.LightYellow;
        public bool IsDomain_Outline = true;
        public Pen DomainOutLine = new Pen(Color.Gray, 1);

        #endregion

    }
}
