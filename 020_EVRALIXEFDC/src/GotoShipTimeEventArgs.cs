/*
 * Event arguments that carry one time value, set once when constructed.
 */
using System;

namespace EVRALIX.EFDC
{
    public class GotoShipTimeEventArgs : EventArgs
    {
        public double Time { get; }
        public GotoShipTimeEventArgs(double time) { Time = time; }
    }
}
