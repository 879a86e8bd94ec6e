/*
 * Mutable settings object holding a layer manager, a curvilinear grid, a distance limit, sector
 * and neighbour counts, a power value and three flags; it has no logic, so callers fill and read
 * it directly.
 */
using EVRALIX.Common.Geometry;
using EVRALIX.Common.UnitConversion;
using EVRALIX.Common.ViewLayers;
using ProjNet;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using System.Windows.Forms;

namespace GridPlus;

public class InterpOptions
{
    public EVRALIX.Common.ViewLayers.LayerManager LM { get; set; }

    public CurvilinearGrid Grid { get; set; }

    public double MaxDist { get; set; }

    public int Sectors { get; set; }

    public int Neighbours { get; set; }

    public double Power { get; set; }

    public bool UseZones { get; set; }

    public bool MissingOnly { get; set; }

    public bool Modified { get; set; }
}
