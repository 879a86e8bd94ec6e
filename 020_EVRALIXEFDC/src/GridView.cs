/*
 * Lists the ways a grid can be drawn, from hidden through water-column, sediment-bed and combined
 * layers to domain outlines and a 2D view, most with display text in a Description attribute.
 */
using System.ComponentModel;

namespace EVRALIX.EFDC
{
    /// <summary>
    /// No member sets a value, so each takes its position: None is 0 and TwoD is 18; inserting a
    /// member shifts every later value and changes what any stored or compared number means.
    /// </summary>
    public enum GridView
    {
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
        /// DomainBedOutline and DomainWaterBedOutline have no Description attribute; the one above
        /// covers DomainWaterOutline alone.
        /// </summary>
        DomainBedOutline,
        DomainWaterBedOutline,
        [Description("2D")]
        TwoD,
    }
}
