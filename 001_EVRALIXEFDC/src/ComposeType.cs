/*
 * Lists the ways a base layer and a secondary layer can be combined, with each member's
 * Description attribute giving its formula as display text.
 */
using System.ComponentModel;

namespace EVRALIX.EFDC
{
    public enum ComposeType
    {
        [Description("[Base Layer] + [Secondary Layer]")]
        Addition,
        /// <summary>
        /// Operand order differs: Minuend subtracts secondary from base, Subtrahend subtracts base
        /// from secondary.
        /// </summary>
        [Description("[Base Layer] - [Secondary Layer]")]
        Minuend,
        [Description("[Secondary Layer] - [Base Layer]")]
        Subtrahend,
        [Description("[Base Layer] * [Secondary Layer]")]
        Multiplication,
        [Description("[Base Layer] / [Secondary Layer]")]
        Dividend,
        [Description("[Secondary Layer] / [Base Layer]")]
        Divisor,
        [Description("√([Base Layer]² + [Secondary Layer]²)")]
        Hypot
    }
}
