/*
 * Configures the display layers for four grid-based parameters. Each BuildLayer2DH creates its own
 * layer type when the caller passes null, then marks the layer as fixed in time and depth, at time
 * index 0, with no legend. Because the layer is passed by ref, a newly created layer is handed
 * back to the caller, and an existing one is updated in place on every call. Grid connections,
 * channel modifiers and boundaries keep a name the user has changed. Cell indices always reset the
 * name and copy their own display settings onto the layer.
 */
using EVRALIX.EFDC.Layer;
using EVRALIX.Common.Enums;

namespace EVRALIX.EFDC.Parameter
{
    public class GridConnection : ModelGrid
    {
        public GridConnection ( Model model ) : base( model, Parameters.GridConnection )
        {
            Name = "Grid Connections" ;
            Desc = "Grid Connections" ;
        }
        public override void BuildLayer2DH ( ref EFDC_Layer layer , double time , int timeIdx , LayerOptions lyrOpts )
        {
            if (layer == null)
            {
                // Only a null layer is replaced. The new instance is returned through ref, so
                // later calls update that same object.
                layer = new ConnectionLayer(0, m_model);
            }
            layer.Parameter   = this ;
            layer.Group       = Group ;
            layer.FixedLayer  = true ;
            // A user-renamed layer keeps its name; only layers the user has not changed take the
            // parameter's name.
            if (layer.IsUserChanged == false)
            {
                layer.Name = Name ;
            }
            layer.LayerOption = 0 ;
            layer.FixedTime   = true ;
            layer.TimeIdx     = 0 ;
            layer.IsLabeled = false;
            layer.IsLegendOn = false;
        }
    }
    
    public class ChannelModifier : ModelGrid
    {
        public ChannelModifier( Model model ) : base(model, Parameters.ChannelModifier)
        {
            Name = "Channel Modifier";
            Desc = "Channel Modifier";
        }

        public override void BuildLayer2DH(ref EFDC_Layer layer, double time, int timeIdx, LayerOptions lyrOpts)
        {
            if (layer == null)
            {
                layer = new ModChanLayer(0, m_model);
            }
            layer.Parameter   = this ;
            layer.Group       = Group ;
            layer.FixedLayer  = true ;
            if (layer.IsUserChanged == false)
            {
                layer.Name = Name ;
            }
            layer.LayerOption = 0 ;
            layer.FixedTime   = true ;
            layer.TimeIdx     = 0 ;
            layer.IsLabeled = false;
            layer.IsLegendOn = false;
        }
    }
    
    public class GridCellIndices : ModelGrid
    {
        public GridCellIndices ( Model model ) : base( model, Parameters.CellIndices )
        {
            Name = "Cell Index" ;
            Desc = "Grid Cell Index" ;
        }
        /// <summary>
        /// These display settings are copied onto the layer on every BuildLayer2DH call, so a
        /// change here takes effect the next time the layer is built.
        /// </summary>
        public CellIndices DisplayMode ;
        public int SkipI = 0;
        public int SkipJ = 0;
        public bool ShowEast = false;
        public bool ShowSouth = false;
        public override void BuildLayer2DH ( ref EFDC_Layer layer , double time , int timeIdx , LayerOptions lyrOpts )
        {
            if (layer == null)
            {
                layer = new EE_CellIndices(0, m_model.Grid, this);
            }

            // A layer passed in must already be an EE_CellIndices, otherwise this cast throws
            // InvalidCastException.
            var lyrCI = (EE_CellIndices)layer;
            lyrCI.Parameter   = this ;
            lyrCI.Group       = Group ;
            lyrCI.FixedLayer  = true ;
            // Unlike the other grid layers, the name is overwritten here even if the user has
            // changed it.
            lyrCI.Name        = Name ;
            lyrCI.LayerOption = 0 ;
            lyrCI.FixedTime   = true ;
            lyrCI.TimeIdx     = 0 ;
            lyrCI.IsLegendOn = false;
            lyrCI.DisplayMode = DisplayMode;
            lyrCI.SkipI = SkipI;
            lyrCI.SkipJ = SkipJ;
            lyrCI.ShowEast = ShowEast;
            lyrCI.ShowSouth = ShowSouth;
        }
    }
    
    public class ModelBoundaries : ModelGrid
    {
        public ModelBoundaries ( Model model ) : base( model, Parameters.Boundaries )
        {
            Name  = "Boundaries" ;
            Desc  = "Model Boundaries" ;
            // Boundaries set their own group in the constructor, and BuildLayer2DH copies it to
            // the layer; the other grid parameters pass on the inherited Group.
            Group = Group.Boundaries ;
        }

        public override void BuildLayer2DH ( ref EFDC_Layer layer , double time , int timeIdx , LayerOptions lyrOpts )
        {
            if (layer == null)
            {
                layer = new BoundaryLayer(0, m_model);
            }

            layer.Parameter   = this ;
            layer.Group       = Group ;
            layer.FixedLayer  = true ;
            if (layer.IsUserChanged == false)
            {
                layer.Name = Name ;
            }
            layer.LayerOption = 0 ;
            layer.FixedTime   = true ;
            layer.TimeIdx     = 0 ;
            layer.IsLegendOn = false;
        }
    }
}
