/*
 * Extends the base computational options with a Chart, null until assigned, and a ShowPlot flag.
 */
namespace EVRALIX.EE
{
    public class MassBalanceOption : EVRALIX.EFDC.ComputationalOptions
    {
        public EFDCChart Chart { get; set; } = null;

        public bool ShowPlot { get; set; }
    }
}
