/*
 * Lists the grid extents a view can display, from hidden or a single surface through per-layer,
 * whole-column and outline views of the water column, sediment bed, both together or the whole
 * domain, plus a 2D option. Most members carry a Description attribute holding their display text.
 */
using System.ComponentModel;


namespace EVRALIX.EFDC
{
    /// <summary>
    /// The extents to display for the grid
    /// </summary>
    public enum GridView
    {
        /// <summary>
        /// None means the grid is hidden entirely.
        /// </summary>
        [Description("Hidden")]
        None,

        [Description("Grid at water surface")]
        Top,
        [Description("Grid at bottom surface")]
        Bottom,
        [Description("By layer in water column")]
        WaterLayer,
        [Description("Entire water column")]
        WaterColumn,
        [Description("Outline for water column layers")]
        WaterLayerOutline,
        [Description("Outline for entire water column")]
        WaterColumnOutline,
        [Description("By layer in bed sediment")]
        BedLayer,
        [Description("Entire sediment bed")]
        BedColumn,
        [Description("Outline for sediment bed layers")]
        BedLayerOutline,
        [Description("Outline for entire sediment bed")]
        BedColumnOutline,
        [Description("By layer in water column and sediment bed")]
        WaterBedLayer,
        [Description("Entire water column and sediment bed")]
        WaterBedColumn,
        [Description("Outline for water column and sediment bed layers")]
        WaterBedLayerOutline,
        [Description("Outline for entire water column and sediment bed")]
        WaterBedColumnOutline,
        [Description("Outline for entire domain")]
        DomainWaterOutline,
        /// <summary>
        /// Unlike the members around them, these two domain outlines carry no Description
        /// attribute.
        /// </summary>
        DomainBedOutline,
        DomainWaterBedOutline,
        [Description("2D")]
        TwoD,
    }

    
}
