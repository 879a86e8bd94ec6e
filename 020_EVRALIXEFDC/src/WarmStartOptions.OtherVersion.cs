/*
 * Bundles a model, its folder, title, start time, duration and two update flags; as a struct it is
 * copied whole on assignment, and its default leaves both times zero and both flags false.
 */
using Sentry.Protocol;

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
