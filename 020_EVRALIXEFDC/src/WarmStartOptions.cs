/*
 * Warm-start settings held in a struct, so every assignment or argument pass copies all seven
 * fields.
 */
namespace EVRALIX.EFDC
{
    public struct WarmStartOptions
    {
        public Model Model;
        public string ModelFolder;
        public string ModelTitle;
        public double TimeStart;
        public double TimeDuration;
        public bool IsUpdateBathymetry;
        public bool IsUpdateRestart;
    }
}
