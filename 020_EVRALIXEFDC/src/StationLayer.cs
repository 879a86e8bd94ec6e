/*
 * Layer for station markers: markers are shown by default, the layer type is Station, and
 * properties are edited in a modal dialog followed by a data refresh and a properties-changed
 * notification. GetSeries chooses which module's data series belong to the layer from
 * Parameter.ID, covering wind, atmospheric and ice stations. It returns null for any other
 * parameter.
 */
using System;
using System.Collections.Generic;
using EVRALIX.Common.ViewLayers;
using System.Windows.Forms;
using EVRALIX.Common.Geometry;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC
{
  public class StationLayer : EFDC_Layer
  {
    #region Constructors
    public StationLayer(int id, Model model)
      : base(id, model)
    {
      InitContexMenu();
      IsMarkerVisible = true;
      m_type = LayerType.Station;
       
    }
    #endregion

    #region Context Menu Methods
    // Changes the properties of a layer
    public override void ChangePropertiesClick(object sender, EventArgs e)
    {
      frmStationLayer frm = new frmStationLayer(this);
      frm.Text = Name + " Properies";

      EVRALIX.Common.Utilities.SetControlCenter(Manager.Parent, frm);
      frm.ShowDialog(Manager.Parent);

      m_manager.RefreshData();
      OnPropertiesChanged(sender, e);
    }
    #endregion

    /// <summary>
    /// Callers must handle null when the parameter is none of the three station kinds.
    /// </summary>
    public IEnumerable<BoundaryConditions.EFDC_DataSeries> GetSeries()
    {
      if (Parameter.ID == Parameters.WindStation) 
        return m_model.WindModule.WindMap.DataSeries;
      else if (Parameter.ID == Parameters.AtmStation) 
        return m_model.AtmModule.AtmMap.DataSeries;
      else if (Parameter.ID == Parameters.IceStation) 
        return m_model.IceModule.IceMap.DataSeries;

      return null;
    }
  }
}
