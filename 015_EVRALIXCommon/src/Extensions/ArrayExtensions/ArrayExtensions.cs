/*
 * Calls an action once for each element of an array of any rank.
 */
namespace EVRALIX.Common.Extensions.ArrayExtensions;

public static class ArrayExtensions
{

    #region Chaperone.Logic.Extensions.ArrayExtensions.ArrayExtensions

    public static void ForEach(this System.Array array, System.Action<System.Array, int[]> action)
    {

        // An empty array returns here, because the walker would otherwise still produce one call.
        if (array.LongLength == 0)
            return;

        var walker = new ArrayTraverse(array);

        do
            action(array, walker.Position);

        while (walker.Step());

    }

    #endregion

}
