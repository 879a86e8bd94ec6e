/*
 * Presents a model's station markers as a map layer. The parameter constructor chains to the base
 * setup, then picks the layer's Group from the parameter ID. GetSeries uses the same three-way ID
 * test to return the matching module map's data series, so the two branches must stay in step.
 */
using EVRALIX.Common.Enums;
using EVRALIX.Common.Graphics;
using EVRALIX.Common.ViewLayers;
using EVRALIX.EFDC;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Parameter;
using EVRALIX.Visualization.Layers;
using System.Collections.Generic;

namespace EVRALIX.EFDC
{
    public class StationLayer : EFDC_Layer
    {
        public StationLayer(int id, Model model)
            : base(id, model)
        {
            InitContexMenu();
            IsMarkerVisible = true;                              
            m_type = LayerType.Station;  
        }
      
        /// <summary>
        /// Chaining to this(id, model) runs the menu, marker and layer-type setup first. Any
        /// parameter other than the three tested leaves Group unchanged.
        /// </summary>
        public StationLayer(int id, Model model, Parameter.Parameter par): this(id, model)
        {              
            StampGeometryIdentity(par, EVRALIX.Common.SystemHelpers.EnumHelper.GetDescription<Parameters>(par.ID));

            if (par.ID == Parameters.V)
            {
                Group = Group.Velocity;                
            }
            else if (par.ID == Parameters.Uatm)
            {
                Group = Group.Uatm;              
            }
            else if (par.ID == Parameters.IVR)
            {
                Group = Group.Ive;              
            }

            IsLegendOn = true;          
        }

        public override LegendContent GetLegend()
        {
            return BuildSymbolLegend();            
        }        

        public override void ChangePropertiesClick(object sender, System.EventArgs e)
        {
            // The editor runs first, then the manager reloads data, and only after that are
            // listeners told the properties changed.
            LayerSettingsEditor.Current.EditProperties(this, Manager.Parent);
            m_manager.RefreshData();
            OnPropertiesChanged(sender, e);
        }      
        public IEnumerable<DataSeries> GetSeries()
        {
            if (Parameter.ID == Parameters.V)
            {
                return m_model.WindModule.WindMap.DataSeries;
            }
            else if (Parameter.ID == Parameters.Uatm)
            {
                return m_model.AtmModule.AtmMap.DataSeries;
            }
            else if (Parameter.ID == Parameters.IVR)
            {
                return m_model.IceModule.IceMap.DataSeries;
            }

            // A parameter outside the three handled returns null rather than an empty sequence, so
            // callers must check for null.
            return null;
        }
    }
}
