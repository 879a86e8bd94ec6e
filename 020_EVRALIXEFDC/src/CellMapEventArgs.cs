/*
 * Event data that pairs a cell map action with one index and a list of cell indices, all filled by
 * the constructor.
 */
using System;
using System.Collections.Generic;

namespace EVRALIX.EFDC
{
    public class CellMapEventArgs : EventArgs
    {

        public int Index { get; set; }
        public List<int> Indices { get; set; }
        public CellMapAction Action { get; set; }

        public CellMapEventArgs(CellMapAction action, int index, List<int> cells)
        {
            this.Action = action;
            this.Index = index;
            // Stores the caller's list itself, not a copy, so later changes to that list show
            // through Indices.
            this.Indices = cells;
        }
    }
}
