namespace EVRALIX.EE
{
    using System;


    /// <summary>
    /// A hit on a sub-domain's seed.
    /// </summary>
    /// <param name="SubdomainId">The domain's id.</param>
    /// <param name="Index">The domain's position in its list.</param>
    public readonly record struct CutSeedHit(int SubdomainId, int Index);

    /// <summary>
    /// A band from <c>Low</c> to <c>High</c>.
    /// </summary>
    public readonly record struct CutReach(int Low, int High)
    {
        /// <summary>
        /// Spans the whole int range, so every int value lies inside it.
        /// </summary>
        public static readonly CutReach Unbounded = new(int.MinValue, int.MaxValue);
    }
}
