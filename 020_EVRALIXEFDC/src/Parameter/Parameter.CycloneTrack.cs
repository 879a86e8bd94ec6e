/*
 * Presents cyclone tracks as a map and 3D layer of track objects rather than a gridded field. Time
 * values come from the model's cyclone when cyclones are on. Each layer builder creates a
 * TrackLayer on its first call and reuses it after that. On every call it refreshes the layer's
 * time index, parameter link and display flags, then rebuilds the object list from every track of
 * the model's cyclone. Both builders attach the same 2D horizontal data loader.
 */
using EVRALIX.Common;
using EVRALIX.Common.Controls;
using EVRALIX.Common.OpenGL;
using EVRALIX.Common.Shapes;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.Utility.Mapping;
using EVRALIX.EFDC.Enums;
using EVRALIX.EFDC.Rasterization;
using System.Collections.Generic;
using System.Windows.Forms;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class CycloneTrack : Parameter
    {
        public CycloneTrack(Model model)
            : base(model, Parameters.CycloneTrack)
        {
            Name = "Cyclone Track";
            Desc = "Cyclone Track";
            Abbr = "";
            Group = Group.Wind;
            m_NC = 1; // Number of columns (Velocity magnitude, etc.)
            m_NK = 1;// Number of layers

            // Track values carry no physical unit, so both unit slots are dimensionless.
            m_units = new Units[] { new UnitDimensionless(), new UnitDimensionless() };

            m_3D = View3DType.VolumeWC;
            ViewOpt = Parameter.VIEW_2DV | Parameter.VIEW_2DH | Parameter.VIEW_3D;
        }

        public override double[] GetTimes(bool forced = false)
        {
            if (m_model.IsCycloneOn)
                if (m_model.Cyclone != null)
                    return m_model.Cyclone.GetTimes();

            return null;
        }

        public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
        {
            // Returns without touching the layer when the 2DH bit is not set in ViewOpt.
            if ((ViewOpt & Parameter.VIEW_2DH) == 0)
                return;

            // The layer and its DataLoading handler are set up only when no layer is passed in, so
            // later builds do not subscribe the handler again.
            if (layer == null)
            {
                layer = new TrackLayer<EVRALIX.EFDC.CycloneTrack>(0, m_model);
                layer.Name = Name;
                layer.DataLoading += UpdateLayerData2DH;
            }

            // The cast expects any layer passed in to be a TrackLayer of cyclone tracks; any other
            // layer type throws InvalidCastException.
            TrackLayer<EVRALIX.EFDC.CycloneTrack> cl = (TrackLayer<EVRALIX.EFDC.CycloneTrack>)layer;
            cl.TimeIdx = timeIdx;
            cl.Parameter = this;

            layer.Parameter = this;
            layer.Group = Group;
            layer.FixedLayer = true;
            layer.Model = cl.Model;
            layer.IsLegendOn = true;

            // The object list is replaced on each build, so the layer shows the current tracks;
            // m_model.Cyclone is used without a null check and must exist here.
            layer.Objects = new List<object>();

            foreach (EFDC.CycloneTrack p in m_model.Cyclone.Tracks)
                ((List<object>)layer.Objects).Add(p);
        }
        public override void BuildLayer3D(EVRALIX.Common.OpenGL.View3D viewer, ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts, int[] cellIdx = null)
        {
            if ((ViewOpt & Parameter.VIEW_3D) == 0)
                return;

            if (layer == null)
            {
                layer = new TrackLayer<EVRALIX.EFDC.CycloneTrack>(0, m_model);
                layer.Name = Name;
                // The 3D builder attaches the same 2D horizontal loader as BuildLayer2DH.
                layer.DataLoading += UpdateLayerData2DH;
            }

            TrackLayer<EVRALIX.EFDC.CycloneTrack> cl = (TrackLayer<EVRALIX.EFDC.CycloneTrack>)layer;
            cl.TimeIdx = timeIdx;
            cl.Parameter = this;

            // cl and layer are the same object, so Parameter is already set through cl; IsView3D
            // marks the layer for the 3D viewer.
            layer.IsView3D = true;
            layer.Group = Group;
            layer.FixedLayer = true;
            layer.Model = cl.Model;
            layer.IsLegendOn = true;

            layer.Objects = new List<object>();
            
            foreach (EVRALIX.EFDC.CycloneTrack p in m_model.Cyclone.Tracks)
                ((List<object>)layer.Objects).Add(p);
        }
    }
}
