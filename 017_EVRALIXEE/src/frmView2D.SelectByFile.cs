/*
 * Adds the channel-modifier layer and runs every multi-item selection through SelectInBatch.
 * SelectInBatch detaches the Selection_Changed handler while items are added, then raises it once
 * at the end. Drag tools select either within the layer currently being edited, when that is an
 * EFDC_Layer, or across all layers in m_layers. Polygon selection also ends the polygon tool by
 * clearing its vertices and returning the mouse mode to Selection.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace EVRALIX.EE;
public partial class frmView2D : frmBase, EVRALIX.Interfaces.IFormInputUpdater
{
    private void AddChannelModifierLayer(bool forced = false)
    {
        // The constructor receives one more than the current layer count, so with 3 layers present
        // the new layer gets 4.
        int count = m_layers.Count + 1;
        EVRALIX.EFDC.ModChanLayer layer = new EVRALIX.EFDC.ModChanLayer(count, m_model);
        layer.Name = "Channel Modifiers";
        layer.Parameter = m_model.GetParameter(EVRALIX.Common.Enums.Parameters.ChannelModifier);
        layer.Group = layer.Parameter.Group;
        // Starts hidden, unlabeled and without a legend, fixed to time index 0.
        layer.FixedLayer = true;
        layer.LayerOption = 0;
        layer.IsLabeled = false;
        layer.FixedTime = true;
        layer.TimeIdx = 0;
        layer.IsLegendOn = false;
        layer.IsVisible = false;
        layer.SetCoordSys(_modelCoordSys, false);
        // Data edits are routed to EditLayer_Click and extent requests to Layer_ViewExtent.
        layer.OnModifyData += new EventHandler(EditLayer_Click);
        layer.OnViewExtent += new EventHandler<EventArgs>(Layer_ViewExtent);
        AddLayer(layer);
        // Only a forced call marks the new layer as editable in the layer control; the add-layer
        // menu passes false.
        if (forced)
        {
            layerControl1.SetLayerEditable(layer, true);
        }
    }
    /// <summary>
    /// Detaching Selection_Changed stops it firing once per selected item. The finally block
    /// re-attaches it even if select throws, but the single closing notification then runs only
    /// when select completes without an exception.
    /// </summary>
    private void SelectInBatch(Action select)
    {
        m_selection.OnChanged -= Selection_Changed;
        try
        {
            select();
        }
        finally
        {
            m_selection.OnChanged += Selection_Changed;
        }
        Selection_Changed(this, EventArgs.Empty);
    }
    public void SelectByPolygonFile(string fileName)
    {
        SelectInBatch(() => m_layers.SelectByPolygonFile(m_selection, fileName));
    }
    public void SelectByPolylineFile(string fileName)
    {
        SelectInBatch(() => m_layers.SelectByPolylineFile(m_selection, fileName));
    }
    private void MultiSelectTool(bool reset)
    {
        if (reset)
        {
            // With reset the current selection is emptied first; otherwise the tool adds to it.
            m_selection.Clear(false);
        }

        SelectInBatch(() => MultiSelectByActiveTool());
    }
    private void MultiSelectByActiveTool()
    {
        // Modes not listed here select nothing. Line, rectangle and circle all use the same two
        // points, m_prev and m_current.
        switch (m_active_mode)
        {
            case EVRALIX.Common.OpenGL.MouseMode.SelectLine:
                // When an EFDC_Layer is being edited, selection stays within that layer; otherwise
                // every layer in m_layers is searched.
                if (this.layerControl1.EditingLayer is EVRALIX.EFDC_Layer)
                {
                    (this.layerControl1.EditingLayer as EVRALIX.EFDC_Layer).SelectByLine(m_selection, m_prev, m_current);
                }
                else
                {
                    m_layers.SelectByLine(m_selection, m_prev, m_current);
                }
                break;
            case EVRALIX.Common.OpenGL.MouseMode.SelectRectangle:
                if (this.layerControl1.EditingLayer is EVRALIX.EFDC_Layer)
                {
                    (this.layerControl1.EditingLayer as EVRALIX.EFDC_Layer).SelectByRectangle(m_selection, m_prev, m_current);
                }
                else
                {
                    m_layers.SelectByRectangle(m_selection, m_prev, m_current);
                }
                break;
            case EVRALIX.Common.OpenGL.MouseMode.SelectCircle:
                if (this.layerControl1.EditingLayer is EVRALIX.EFDC_Layer)
                {
                    (this.layerControl1.EditingLayer as EVRALIX.EFDC_Layer).SelectByCirle(m_selection, m_prev, m_current);
                }
                else
                {
                    m_layers.SelectByCirle(m_selection, m_prev, m_current);
                }
                break;
            case EVRALIX.Common.OpenGL.MouseMode.SelectPoly:
                if (this.layerControl1.EditingLayer is EVRALIX.EFDC_Layer)
                {
                    (this.layerControl1.EditingLayer as EVRALIX.EFDC_Layer).SelectByPolygon(m_selection, m_poly.ToArray());
                }
                else
                {
                    // Selects by the vertices collected in m_poly, copied to an array so that
                    // clearing the list afterwards does not affect the call.
                    m_layers.SelectByPolygon(m_selection, m_poly.ToArray());
                }
                // Only the polygon tool resets itself after use: vertices, draw mode, mouse mode
                // and status text are all cleared, while the other tools stay active.
                m_poly.Clear();
                m_draw = EVRALIX.Common.Enums.DrawMode.None;
                m_active_mode = EVRALIX.Common.OpenGL.MouseMode.Selection;
                tsslStatusLabel.Text = "";
                break;
        }
    }
}
