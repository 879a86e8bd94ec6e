namespace EVRALIX.Data.InputDataModels.Hydrodynamics
{
    /// <summary>
    /// Named values of the hydrodynamic option numbers that the records store as int
    /// (WettingDrying.Option: 0 off; SolutionMethod.Option: 0 three time level, above 0 two time level).
    /// </summary>
    public static class HydrodynamicsOptions
    {
        public static class WettingDryingOptions
        {
            public const int Off = 0;
        }

        public static class TimeIntegrationOptions
        {
            public const int ThreeTimeLevelIMEX = 0;
        }
    }
}
