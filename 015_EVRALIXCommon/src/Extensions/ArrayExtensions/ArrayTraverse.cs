/*
 * Odometer-style counter over an array's indices, with the first dimension changing fastest.
 */
namespace EVRALIX.Common.Extensions.ArrayExtensions;

internal class ArrayTraverse
{
    
    #region Propertes

    /// <summary>
    /// The same instance is mutated in place by Step, so callers must copy it to keep a position.
    /// </summary>
    public int[] Position;

    private int[] maxLengths;

    #endregion

    #region Methods

    public ArrayTraverse(System.Array array)
    {

        this.maxLengths = new int[array.Rank];

        for (var i = 0; i < array.Rank; ++i)
            this.maxLengths[i] = array.GetLength(i) - 1;
        
        this.Position = new int[array.Rank];
        
    }

    public bool Step()
    {

        // Advance the lowest dimension not yet at its limit and reset the ones below it, so
        // lengths 2x3 go [0,0],[1,0],[0,1] and so on, returning false after [1,2].
        for (var i = 0; i < this.Position.Length; ++i)
            if (this.Position[i] < this.maxLengths[i])
            {
                
                this.Position[i]++;

                for (var j = 0; j < i; j++)
                    this.Position[j] = 0;

                return true;
                
            }

        return false;

    }

    #endregion
    
}
