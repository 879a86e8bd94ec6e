/*
 * Contract for a sediment-model strategy. It holds bed and water-column initial-condition arrays
 * and resizes them from caller-supplied counts. It lists sediment classes by cohesiveness and
 * reads and writes bed and water-column files. It also checks sediment transport settings against
 * class lists.
 */
using static EVRALIX.EFDC.Constants.Enums;
using EVRALIX.Data.InputDataModels.Sediment;
using EVRALIX.EFDC.Modules;
using System.Collections.Generic;

namespace EVRALIX.EFDC.Modules
{
    public interface ISedimentStrategy
    {
        bool Enabled { get; set; }

        float[][][] IC { get; set; }
        float[][] ThicknessIC { get; set; }
        float[][] WetDensityIC { get; set; }
        float[][] VoidRatioIC { get; set; }
        float[][] PorosityIC { get; set; }
        float[][][] FractionIC { get; set; }
        float[][][] MassIC { get; set; }
        float[][] MassLayerIC { get; set; }
        int[] TopLayerIC { get; set; }

        void ResizeBedICArrays(int LC, int KB, int NSXD);
        /// <summary>
        /// NSXD comes first here but last in ResizeBedICArrays, so each call must follow its own
        /// signature.
        /// </summary>
        void ResizeWCICArrays(int NSXD, int LC, int KC);
        void UpdateICCellIndices(Grid grid);

        List<SedimentBase> GetClasses(SedimentModule sed);
        List<SedimentBase> GetCohesiveClasses(SedimentModule sed);
        List<SedimentBase> GetNonCohesiveClasses(SedimentModule sed);

        float GetBedloadSizeCutoff();

        void ReadBedFiles(Model model, SedimentModule sed, string path);
        void WriteBedFiles(Model model, SedimentModule sed, string path, InputFormat format);
        int FillMissingLayerValues(SedimentModule sed, Model model);
        /// <summary>
        /// Cohesive and non-cohesive classes arrive as separate typed lists next to the module
        /// itself.
        /// </summary>
        bool CheckSedimentTransport(Model model, SedimentModule sed, List<CohesiveClass> cohesiveClasses, List<NonCohesiveClass> noncohesiveClasses);
        void PostReadHook(Model model, string folder);
        void ReadWaterColumnFiles(Model model, SedimentModule sed, string path);

        int GetCohesiveClassCount(SedimentModule sed);
        void ResizeCohesiveClasses(Model model, SedimentModule sed, int count);
        /// <summary>
        /// Takes the two class counts, nsed and nsnd, separately, while ResizeCohesiveClasses takes
        /// a single count.
        /// </summary>
        void ResizeAllClasses(Model model, SedimentModule sed, int nsed, int nsnd);
        void SetClassesIcFlag(SedimentModule sed, int value);
    }
}
