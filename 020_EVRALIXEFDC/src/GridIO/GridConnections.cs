namespace EVRALIX.EFDC.GridIO;

/// <summary>
/// The cell connection option (ISCONNECT, Grid.ControlData.CellConnections) that decides which
/// connection files are read and written: 1 east-west (mappgew.inp), 2 north-south
/// (mappgns.inp), 3 both, the value every add-connection edit sets.
/// </summary>
public enum GridConnections
{
    REF_EW_ONLY = 1,
    REF_NS_ONLY = 2,
    DUAL = 3,
}
