using EVRALIX.Common;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Common.ViewLayers;
using EVRALIX.Visualization.Layers;
using EVRALIX.Visualization.Styles;
using ProjNet.CoordinateSystems;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using SymbolStyle = EVRALIX.Visualization.Styles.SymbolStyle;
using SymbolShape = EVRALIX.Visualization.Styles.SymbolShape;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// Sediment bed-core points on a `NativeLayerSet` + `ShapeSetLayer`.
    /// `SyncNative` bakes a point `ShapeSetLayer` carrying the bed cores
    /// (ramp-colored by D50 when the color ramp is on, otherwise the point color),
    /// re-derived only on a point-affecting change (the `Objects` list, its
    /// `Count`, the color-ramp state, `PointColor`/`Size`/`Smooth`, or the viewer
    /// transformation). The labels are synced from `m_label_list` through the
    /// shared `SyncLabels` path.
    /// </summary>
    public class EE_BedCoreViewLayer : ScatterLayer, ILayerNativeRender
    {
        // Show each bed core's display ID.
        protected bool m_ShowID = true;
        // Color each bed core's ramp color by its D50 across the range.
        protected bool m_UseColorRamp = false;

        private NativeLayerSet? m_native;
        private readonly ShapeSetLayer m_shapeLayer = new ShapeSetLayer { Name = "BedCore" };

        // Per-point skip-stamp: re-derive the bed-core `ShapeSetLayer.Shape`s only
        // when a point-affecting input changed, not every SyncNative.
        private PointState m_pointStamp;
        private bool m_pointStamped;
        /// <summary>Count of point re-derivations this layer performed.</summary>
        public int PointBakes { get; private set; }

        // The D50 range the color ramp spans.
        public float Dmin = float.MaxValue;
        /// <summary>
        /// These sentinels make the first D50 seen replace both bounds.
        /// </summary>
        public float Dmax = -float.MaxValue;

        public void UpdateLables()
        {
            // The old labels are kept so each new label takes over the properties of the old one
            // at the same position. Matching is by index only, so reordering the objects moves
            // label settings to other cores.
            LabelList _label_list = m_label_list;
            m_label_list = new LabelList();
            int index = 0;
            foreach (BedCore bedcore in m_objects)
            {
                bedcore.ShowID = m_ShowID;
                TextLabel label = new TextLabel(bedcore.ToString(), bedcore.X, bedcore.Y, bedcore.Z, index + 1, 0f);
                if (index < _label_list.Count)
                    label.UpdateProperties(_label_list[index], true);
                m_label_list.Add(label);
                ++index;
            }
        }

        public void UpdateLablesDSM()
        {
            LabelList _label_list = m_label_list;
            m_label_list = new LabelList();
            int index = 0;
            // The label list is already replaced here, so with no objects the layer is left with
            // no labels.
            if (m_objects == null)
                return;
            for (int i = 0; i < m_objects.Count; ++i)
            {
                // Here each entry of the objects list must itself be a List of BedCore, or the
                // cast throws. Numbering runs on across the sublists.
                List<BedCore> objects = (List<BedCore>)m_objects[i];
                foreach (BedCore bedcore in objects)
                {
                    bedcore.ShowID = m_ShowID;
                    TextLabel label = new TextLabel(bedcore.ToString(), bedcore.X, bedcore.Y, bedcore.Z, index + 1, 0f);
                    if (index < _label_list.Count)
                        label.UpdateProperties(_label_list[index], true);
                    m_label_list.Add(label);
                    ++index;
                }
            }
        }

        public bool ShowID
        {
            get => m_ShowID;
            set
            {
                m_ShowID = value;
                foreach (BedCore bedcore in m_objects)
                    bedcore.ShowID = m_ShowID;
                UpdateLables();
            }
        }

        public bool UseColorRamp
        {
            get => m_UseColorRamp;
            set
            {
                m_UseColorRamp = value;
                // The D50 range is recomputed only when the ramp is switched on; switching it off
                // leaves the ramp and its limits as they were. With no cores the limits stay at
                // the sentinels.
                if (m_UseColorRamp)
                {
                    Dmin = float.MaxValue;
                    Dmax = -float.MaxValue;
                    foreach (BedCore bedcore in m_objects)
                    {
                        if (Dmin > bedcore.D50) Dmin = bedcore.D50;
                        if (Dmax < bedcore.D50) Dmax = bedcore.D50;
                    }
                    if (m_colorramp == null)
                        m_colorramp = new ColorRamp();
                    m_colorramp.SetLimits(Dmin, Dmax);
                }
            }
        }

        public EE_BedCoreViewLayer(Viewer viewer, int id)
            : base(viewer, id, false)
        {
            m_savelabel = true;
        }

        public override void ExportDataClick(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog projectFile = new SaveFileDialog();
                projectFile.Filter = "Sediment Bed Cores|*.dat|All files|*.*";
                projectFile.InitialDirectory = FolderSettings.GetWorkingFolder();
                if (projectFile.ShowDialog() == DialogResult.OK)
                {
                    BedSediment.SaveSedimentBedCores(this, projectFile.FileName);
                    // The working folder moves only after a successful save; a failure goes to the
                    // error dialog instead.
                    FolderSettings.SetWorkingFolder(Path.GetDirectoryName(projectFile.FileName));
                }
            }
            catch (Exception ex)
            {
                DialogService.Show(ex.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>The point `ShapeSetLayer`, inert until `SyncNative` first bakes it.</summary>
        public ShapeSetLayer ShapeLayer => m_shapeLayer;

        /// <summary>The per-point label layer.</summary>
        public ShapeSetLayer LabelLayer => Native.Labels;

        /// <summary>
        /// This is created on first use around the point layer, so the labels and NativeLayers
        /// share one instance.
        /// </summary>
        private NativeLayerSet Native => m_native ??= new NativeLayerSet("BedCore labels", new MapLayer[] { m_shapeLayer });

        public IReadOnlyList<MapLayer> NativeLayers => Native.Layers;

        /// <summary>Count of label re-derivations this layer performed.</summary>
        public int LabelBakes => Native.LabelBakes;

        public override void ClearDisplayList()
        {
            Native.Invalidate();
            base.ClearDisplayList();
        }

        /// <summary>
        /// Syncs the native layers: returns early when the gate rejects the
        /// visibility / viewer / label state, otherwise updates the viewer
        /// transformations, re-bakes the points if their stamp changed, and syncs
        /// the labels when the layer is labeled.
        /// </summary>
        public void SyncNative(Viewer viewer)
        {
            if (!Native.Gate(m_visible, viewer, m_labeled))
                return;

            // Transformations must be current before SyncPoints, because the point stamp includes
            // _toViewer.
            UpdateTransformations(viewer);

            SyncPoints();
            if (m_labeled)
                Native.SyncLabels(viewer, m_label_list, _toViewer, _fromViewer, m_ShowID ? 1 : 0);
        }

        /// <summary>
        /// Objects, Ramp and ToViewer compare with their own Equals, so an edit inside a core that
        /// keeps the same list and count leaves the stamp unchanged. Count catches adds and
        /// removes, and a change in Native.Revision forces a rebake.
        /// </summary>
        private PointState CurrentPointState() => new(
            m_objects, m_objects?.Count ?? 0, Native.Revision,
            m_UseColorRamp, m_colorramp, m_colorramp?.MinValue ?? 0f, m_colorramp?.MaxValue ?? 0f, m_colorramp?.IsReverse ?? false,
            m_point_color.ToArgb(), m_size, m_smooth, _toViewer);

        /// <summary>
        /// The bed-core point `ShapeSetLayer` derivation, skipped when the
        /// <see cref="m_pointStamp"/> is unchanged.
        /// </summary>
        private void SyncPoints()
        {
            var stamp = CurrentPointState();
            // The flag makes the first call always bake, since the default stamp could equal a
            // real state with no objects.
            if (m_pointStamped && stamp.Equals(m_pointStamp))
                return;
            m_pointStamp = stamp;
            m_pointStamped = true;
            PointBakes++;
            m_shapeLayer.SetShapes(BuildBedCoreShapes());
        }

        /// <summary>
        /// The bed-core point marks in view space. Each core is the ramp color
        /// (by D50) when the ramp is on, otherwise the point color — a per-point
        /// `Marks` color when the ramp drives it.
        /// </summary>
        protected List<ShapeSetLayer.Shape> BuildBedCoreShapes()
        {
            List<ShapeSetLayer.Shape> shapes = new();
            var view = new List<OpenTK.Mathematics.Vector3d>();
            // The ramp path needs both the flag and a ramp instance. Without a ramp the point
            // color is used even when the flag is on.
            var ramp = m_UseColorRamp && m_colorramp != null;
            List<Color>? colors = ramp ? new List<Color>() : null;
            if (ramp)
            {
                foreach (BedCore bedcore in m_objects)
                {
                    view.Add(PolylineShapeBridge.ToView(_toViewer, bedcore.X, bedcore.Y));
                    // Colors stay parallel to positions, one per core in the same order.
                    colors!.Add(m_colorramp!.Interpolate(bedcore.D50, false));
                }
            }
            else
            {
                foreach (Point3D point in m_objects)
                    view.Add(PolylineShapeBridge.ToView(_toViewer, point.X, point.Y));
            }
            // With no cores the shape layer is set to an empty list rather than to an empty Marks.
            if (view.Count > 0)
            {
                var symbol = new SymbolStyle(m_point_color, m_size, m_smooth ? SymbolShape.Circle : SymbolShape.Square);
                shapes.Add(new ShapeSetLayer.Marks(view.ToArray(), symbol, colors?.ToArray()));
            }
            return shapes;
        }

        public override void ChangePropertiesClick(object sender, EventArgs e)
        {
            if (LayerSettingsEditor.Current.EditProperties(this, Manager.Parent))
            {
                this.ReDraw();
                m_manager.RefreshData(null);
                this.OnPropertiesChanged(sender, e);
            }
        }

        public override void ExportXYZ(string FileName, CoordinateSystem coordSys)
        {
            try
            {
                using var writer = new StreamWriter(FileName);
                foreach (BedCore bedcore in m_objects)
                    writer.WriteLine("{0:F3}\t{1:F3}\t{2:F3}\t{3}", bedcore.X, bedcore.Y, bedcore.D50, bedcore.Name);
            }
            catch (Exception ex)
            {
                CommonLib.ShowReadWriteFileError(FileName, ex, true);
            }
        }

        private readonly record struct PointState(
            object? Objects, int Count, int Revision,
            bool UseRamp, object? Ramp, float RampMin, float RampMax, bool RampReverse,
            int PointColor, float Size, bool Smooth, object? ToViewer);
    }
}
