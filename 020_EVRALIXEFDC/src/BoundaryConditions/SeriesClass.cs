using System.Collections.Generic;
using System.Linq;
using EVRALIX.Common.Enums;
using EVRALIX.Data.InputDataModels;
using EVRALIX.Data.InputDataModels.Phytoplankton;
using EVRALIX.Data.InputDataModels.Sediment;
using EVRALIX.Data.InputDataModels.Tracers;
using EVRALIX.Data.InputDataModels.Zooplankton;
using EVRALIX.EFDC.Modules;
using EVRALIX.EFDC.Parameter.WaterQuality;

namespace EVRALIX.EFDC.BoundaryConditions
{
    /// <summary>
    /// Identifies one column of a constituent boundary series by what the column MEANS.
    /// Index is the 0-based position in the BC file; Name and IsActive describe the class
    /// that model metadata attaches to that column.
    /// </summary>
    public readonly record struct SeriesClass(int Index, string Name, bool IsActive);

    /// <summary>
    /// Single point of knowledge about which model state variable each constituent-series
    /// column refers to.
    /// </summary>
    public static class SeriesClassCatalog
    {
        /// <summary>Ammonia (NH3) is a state variable of both WQ 9.11 and 10.2.</summary>
        public const int WqAmmoniaIndex = 16;

        /// <summary>
        /// Marked obsolete as an error, so any remaining use fails to compile. The fecal coliform
        /// column moves with the WQ version, so callers must go through IsWqFecalColiform.
        /// </summary>
        [System.Obsolete("Wrong for a WQ 10.2 model, whose algae come first. Use IsWqFecalColiform instead.", true)]
        public const int WqFecalColiformIndex = 17;

        /// <summary>
        /// True when classIndex is the fecal coliform class of the model — which column that
        /// is depends on the WQ version.
        /// </summary>
        public static bool IsWqFecalColiform(Model model, int classIndex)
            => model?.WQModule is { } wq && classIndex == wq.FecalColiformIndex;

        /// <summary>
        /// The classes one constituent's boundary series holds, in column order. Each entry
        /// carries both the column's index and the class's own metadata (name, active flag).
        /// Active is a property of the class, not of the column, so a series that stores an
        /// inactive class reports it here as inactive rather than hiding the fact.
        /// </summary>
        public static IReadOnlyList<SeriesClass> GetClasses(Model model, DataSeriesType type, DataSeries series)
        {
            var classes = new List<SeriesClass>();
            // Without a model there is no class metadata, so columns get generic names taken from
            // the series' own column count.
            if (model is null) 
                return Fallback(series);
            EEParameter[] wqParams;
            PhytoplanktonModule phyto;
            ZooplanktonModule zoop;
            switch (type)
            {
                case DataSeriesType.WaterQuality:
                    if (model.WQModule is null)
                        break;
                    // The parameter list depends on the WQ version and on mass loading. The 19 WQ
                    // state classes start at offset 9 in it, so class 0 is named from wqParams[9]
                    // and class 18 from wqParams[27].
                    wqParams = WqParamHelpers.GetParametersWQ(!model.WQModule.IsWQ102, series is { MassLoading: true });
                    for (int c = 0; c < 19; c++)
                    {
                        // If the model has fewer than 19 classes, the missing ones are still
                        // listed, as inactive. This keeps every index equal to its file column.
                        bool isActive = c < model.WQModule.Classes.Count && model.WQModule.Classes[c].ISTRWQ > 0;
                        classes.Add(new SeriesClass(c, wqParams[c + 9].Desc, isActive));
                    }

                    // then the phyto classes and zoop classes, named from their settings
                    phyto = model.WQModule.SubModules.Phyto;
                    // Phyto and then zoop classes continue the numbering after the 19 WQ columns,
                    // so the first phyto class gets index 19.
                    if (phyto is not null)
                        foreach (var pClass in phyto.Classes)
                            classes.Add(new SeriesClass(classes.Count, pClass.Name, pClass.IsActive));
                    zoop = model.WQModule.SubModules.Zoop;
                    if (zoop is not null)
                        foreach (var zClass in zoop.Classes)
                            classes.Add(new SeriesClass(classes.Count, zClass.Name, zClass.IsActive));
                    return classes;
                // Sediment series are one column per sediment class in model order,
                // taken from the sediment module's classes.
                case DataSeriesType.COHESIVE_SEDIMENT:
                    if (model.SedimentModule?.Classes is null) 
                        break;
                    // Module classes hold the cohesive classes first. Only the first NSED of them
                    // are cohesive columns.
                    foreach (var sedClass in model.SedimentModule.Classes.Take(model.NSED))
                        classes.Add(new SeriesClass(classes.Count, sedClass.Name, true));
                    return classes;
                case DataSeriesType.NON_COHESIVE_SEDIMENT:
                    if (model.SedimentModule?.Classes is null) 
                        break;
                    // Non-cohesive columns follow the NSED cohesive classes in the module list but
                    // are numbered from 0 in their own series. With NSED=2 and NSND=3, module
                    // classes 2..4 become columns 0..2.
                    foreach (var sedClass in model.SedimentModule.Classes.Skip(model.NSED).Take(model.NSND))
                        classes.Add(new SeriesClass(classes.Count, sedClass.Name, true));
                    return classes;
                case DataSeriesType.TracerConcentration:
                    if (model.TracerModule?.Classes is null) 
                        break;
                    foreach (var tracer in model.TracerModule.Classes)
                        classes.Add(new SeriesClass(classes.Count, tracer.Name, true));
                    return classes;
                case DataSeriesType.ChemFateConcentration:
                case DataSeriesType.ToxDry:
                case DataSeriesType.ToxWet:
                case DataSeriesType.ChemFate_TotalConcentration:
                case DataSeriesType.ChemFate_FreeConcentration:
                    if (model.ChemFate is not null)
                    {
                        for (int i = 0; i < model.ChemFate.ClassCount; i++)
                            classes.Add(new SeriesClass(
                                i, model.ChemFate.Classes[i].Name, true));
                        return classes;
                    }
                    break;
            }
            // Any type whose module is absent, or that has no case, ends up with generic names.
            return Fallback(series);
        }

        /// <summary>
        /// The active classes of <paramref name="classes"/> that the series stores and that are
        /// selected in <paramref name="selected"/>.
        /// </summary>
        public static List<SeriesClass> Select(
            IReadOnlyList<SeriesClass> classes, bool[] selected, DataSeries series)
        {
            // With no series there is no stored-column limit, so only IsActive and the selection
            // filter.
            int stored = series?.ClassCnt ?? int.MaxValue;
            return classes
                .Where(c => c.IsActive && c.Index < stored)
                .Where(c => selected is null || (c.Index < selected.Length && selected[c.Index]))
                .ToList();
        }

        private static List<SeriesClass> Fallback(DataSeries series)
        {
            // A null series yields an empty list, not one generic class.
            int colCnt = series?.ClassCnt ?? 0;
            return Enumerable.Range(0, colCnt)
                .Select(n => new SeriesClass(n, $"Class {n + 1}", true))
                .ToList();
        }
    }
}
