/*
 * Carries a cell map action together with one cell index and a list of cell indices, all set by
 * the constructor and all publicly settable afterwards.
 */
using System;
using System.Collections.Generic;

namespace EVRALIX.EFDC
{
    public class CellMapEventArgs : EventArgs
    {
        public int Index
        {
            get; set;
        }
        public List<int> Indices
        {
            get; set;
        }
        public CellMapAction Action
        {
            get; set;
        }

        public CellMapEventArgs(CellMapAction action, int index, List<int> cells)
        {
            Action = action;
            Index = index;
            Indices = cells;
        }
    }
}
