using System;
using System.Collections.Generic;

namespace EVRALIX.Common.ViewLayers;

/// <summary>
/// Contiguous band partition for layer lists: new layers are placed through one mechanism so
/// the band order stays consistent.
/// </summary>
public static class ZBandOrder
{
    /// <summary>
    /// Index at which a new layer of <paramref name="newBand"/> must be inserted in list order:
    /// when indexZeroIsTop, the first whose band is at-or-below the new one (else the end of the
    /// list); otherwise just after the last at-or-below the new one (else the start of the list).
    /// </summary>
    public static int InsertionIndex<T>(IReadOnlyList<T> layers, Func<T, ZBand> band,
        ZBand newBand, bool indexZeroIsTop)
    {
        // Assumes the list is already grouped by band. Example with indexZeroIsTop and bands
        // [3,3,2,1]: a new band-2 layer goes at index 2, above the existing band-2 layers. An
        // empty list gives 0.
        var n = layers.Count;
        if (indexZeroIsTop)
        {
            for (var i = 0; i < n; i++)
            {
                if (band(layers[i]) <= newBand) return i;
            }

            return n;
        }

        for (var i = n - 1; i >= 0; i--)
        {
            if (band(layers[i]) <= newBand) return i + 1;
        }

        return 0;
    }
}
