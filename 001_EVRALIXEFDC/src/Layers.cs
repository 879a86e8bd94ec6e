/*
 * Names the four faces of a grid cell and the kinds of boundary-condition layer, where each kind
 * is a single bit so kinds can be combined.
 */
using System;

namespace EVRALIX.EFDC
{
    public enum CellFaceSide
    {
        West = 0,
        South = 1,
        East = 2,
        North = 3,
    }
    /// <summary>
    /// Bitfield for BC layer types.
    /// </summary>
    [Flags]
    public enum BcLayerType
    {
        None                = 0,
        OpenBC              = 0b00000001,   // 1
        PointSource         = 0b00000010,   // 2
        WithdrawalReturn    = 0b00000100,   // 4
        Structure           = 0b00001000,   // 8
        JetPlume            = 0b00010000,   // 16
        /// <summary>
        /// All equals 1+2+4+8+16, the OR of the five kinds above.
        /// </summary>
        All                 = 0b00011111,   // 31
    }
}
