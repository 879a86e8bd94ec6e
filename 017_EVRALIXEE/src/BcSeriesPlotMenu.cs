/*
 * Builds the Plot menus of boundary condition series as plain data: each entry holds its display
 * text and either a BcSeriesPlotRequest or a list of child entries, and the caller decides how to
 * show and act on them. ForSeries switches on the series shape and hands layered, class-based and
 * column-based series to private builders. ClassItems calls ClassChoices once per submenu, passing
 * the layer aggregation mode that every class request in that submenu carries. ForCategory gives
 * the menu of a whole category. Nothing is cached, and each call returns new lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using EVRALIX.Common.Enums;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.EFDC.BoundaryConditions;

namespace EVRALIX.EE
{
    /// <summary>
    /// One entry of a plot menu: an item, a submenu, or a separator.
    ///
    /// Entries carry a request rather than a handler.
    /// </summary>
    public sealed class PlotMenuEntry
    {
        /// <summary>
        /// Private, so entries come only from Item, Submenu and Separator; Item and Separator pass
        /// an empty array, so IsSeparator can always read Children.Count on them.
        /// </summary>
        private PlotMenuEntry(string text, BcSeriesPlotRequest request, IReadOnlyList<PlotMenuEntry> children)
        {
            Text = text;
            Request = request;
            Children = children;
        }

        public string Text           { get; }
        public BcSeriesPlotRequest Request { get; }
        public IReadOnlyList<PlotMenuEntry> Children { get; }

        /// <summary>
        /// Any entry with no request and no children counts as a separator, whatever its text, so a
        /// Submenu built from an empty list would read as a separator too.
        /// </summary>
        public bool IsSeparator => Request == null && Children.Count == 0;

        public static PlotMenuEntry Item(string text, BcSeriesPlotRequest request)
        {
            return new PlotMenuEntry(text, request, Array.Empty<PlotMenuEntry>());
        }

        public static PlotMenuEntry Submenu(string text, IReadOnlyList<PlotMenuEntry> children)
        {
            return new PlotMenuEntry(text, null, children);
        }

        public static PlotMenuEntry Separator()
        {
            return new PlotMenuEntry("-", null, Array.Empty<PlotMenuEntry>());
        }
    }

    /// <summary>
    /// What the Plot menu offers for a boundary condition series, built from its plot traits:
    /// its shape, columns, layers and classes.
    /// </summary>
    public static class BcSeriesPlotMenu
    {
        /// <summary>
        /// These labels are shared by several builders, so the same text appears in every menu that
        /// offers them.
        /// </summary>
        public const string MultipleSeries = "Plot Multiple Series...";
        public const string EveryLayer     = "Plot Every Layer";
        public const string EachClass      = "Each Class";

        /// <summary>
        /// The Plot menu of one series, chosen by its plot shape.
        /// </summary>
        public static List<PlotMenuEntry> ForSeries(BcSeriesPlotTraits traits)
        {
            // Harmonic and rating curve series get fixed menus, and layered and class shapes get
            // built lists; every other shape falls to the column menu.
            switch (traits.Shape)
            {
                case BcSeriesShape.Harmonic:
                    return new List<PlotMenuEntry>
                    {
                        PlotMenuEntry.Item("Plot Tidal Water Level", BcSeriesPlotRequest.Default),
                        PlotMenuEntry.Item(MultipleSeries, BcSeriesPlotRequest.Options)
                    };

                case BcSeriesShape.RatingCurve:
                    return new List<PlotMenuEntry>
                    {
                        PlotMenuEntry.Item("Plot Rating Curve", BcSeriesPlotRequest.Default)
                    };

                case BcSeriesShape.LayerFlow:
                case BcSeriesShape.LayerConstituent:
                    return LayerItems(traits);

                case BcSeriesShape.ClassConstituent:
                    return ClassItems(traits);

                default:
                    return ColumnItems(traits);
            }
        }

        /// <summary>
        /// The Plot menu of a series category. Rating curves offer nothing.
        /// </summary>
        public static List<PlotMenuEntry> ForCategory(BcSeriesShape shape)
        {
            // An empty list rather than null means no menu; this matches ForSeries, which gives
            // rating curves no multiple-series item either.
            if (shape == BcSeriesShape.RatingCurve)
                return new List<PlotMenuEntry>();

            return new List<PlotMenuEntry> { PlotMenuEntry.Item(MultipleSeries, BcSeriesPlotRequest.Options) };
        }

        private static List<PlotMenuEntry> ColumnItems(BcSeriesPlotTraits traits)
        {
            // Any type not listed falls to the generic "Plot Series" text.
            string text = traits.Type switch
            {
                DataSeriesType.Wind       => "Plot Speed and Direction",
                DataSeriesType.Atmospheric => "Plot All Parameters",
                DataSeriesType.WaterLevel => "Plot Water Level",
                DataSeriesType.Control    => "Plot Control Series",
                DataSeriesType.WithdrawalReturn => "Plot Flow and Rise/Fall",
                DataSeriesType.Ice        => "Plot Ice Series",
                DataSeriesType.Groundwater => "Plot Groundwater Series",
                _                         => "Plot Series"
            };

            List<PlotMenuEntry> items = new List<PlotMenuEntry>
            {
                PlotMenuEntry.Item(text, BcSeriesPlotRequest.Default)
            };

            if (traits.Type == DataSeriesType.Wind)
            {
                // The wind rose request sets only Action; its other fields keep their defaults.
                items.Add(PlotMenuEntry.Item("Plot Wind Rose", new BcSeriesPlotRequest { Action = BcPlotAction.WindRose }));
            }

            // Each column is selected by its position through Layers; for columns ["Rain",
            // "Temp"], "Temp" plots with Layers = {1}. A single-column series gets only the main
            // item.
            if (traits.Type == DataSeriesType.Atmospheric && traits.Columns.Count > 1)
            {
                items.Add(PlotMenuEntry.Submenu("Plot", traits.Columns
                    .Select((column, j) => PlotMenuEntry.Item(column,
                        new BcSeriesPlotRequest { Layers = new[] { j } })).ToList()));
            }

            items.Add(PlotMenuEntry.Item(MultipleSeries, BcSeriesPlotRequest.Options));

            return items;
        }

        private static List<PlotMenuEntry> LayerItems(BcSeriesPlotTraits traits)
        {
            List<PlotMenuEntry> items = new List<PlotMenuEntry>();

            // Load layers are summed whatever their count; otherwise two or more layers are
            // averaged, and a single layer is plotted under its type description with the default
            // request.
            if (traits.LayersAreLoads)
            {
                items.Add(PlotMenuEntry.Item("Plot Total Flow",
                    new BcSeriesPlotRequest { LayerMode = AggregationMode.Sum }));
            }
            else if (traits.LayerCount > 1)
            {
                items.Add(PlotMenuEntry.Item("Plot Depth Average",
                    new BcSeriesPlotRequest { LayerMode = AggregationMode.Average }));
            }
            else
            {
                items.Add(PlotMenuEntry.Item("Plot " + traits.Type.GetDescription(), BcSeriesPlotRequest.Default));
            }

            // The every-layer item uses the default request, with no layer mode set.
            if (traits.LayerCount > 1)
                items.Add(PlotMenuEntry.Item(EveryLayer, BcSeriesPlotRequest.Default));

            items.Add(PlotMenuEntry.Item(MultipleSeries, BcSeriesPlotRequest.Options));

            return items;
        }

        private static List<PlotMenuEntry> ClassItems(BcSeriesPlotTraits traits)
        {
            List<PlotMenuEntry> items = new List<PlotMenuEntry>();

            // With no classes, only the multiple-series item is left.
            if (traits.Classes.Count > 0)
            {
                if (traits.LayerCount > 1)
                {
                    // Loads are summed over depth and other values averaged; for example, loads on
                    // 3 layers give "Plot Total Load" with Sum, plus "Plot Every Layer" with
                    // Separate.
                    AggregationMode depthMode = traits.LayersAreLoads
                                                ? AggregationMode.Sum
                                                : AggregationMode.Average;

                    items.Add(PlotMenuEntry.Submenu(traits.LayersAreLoads ? "Plot Total Load" : "Plot Depth Average",
                                                    ClassChoices(traits, depthMode, true)));
                    // The every-layer submenu passes false, so it lists the total and single
                    // classes but no each-class entry.
                    items.Add(PlotMenuEntry.Submenu(EveryLayer,
                                                    ClassChoices(traits, AggregationMode.Separate, false)));
                }
                else
                {
                    items.Add(PlotMenuEntry.Submenu("Plot", ClassChoices(traits, AggregationMode.Separate, true)));
                }
            }

            items.Add(PlotMenuEntry.Item(MultipleSeries, BcSeriesPlotRequest.Options));

            return items;
        }

        /// <summary>
        /// The total entry, an optional "each class" entry, a separator, then one entry per
        /// class.
        /// </summary>
        private static List<PlotMenuEntry> ClassChoices(BcSeriesPlotTraits traits,
                                                        AggregationMode layerMode, bool offerEachClass)
        {
            List<PlotMenuEntry> items = new List<PlotMenuEntry>();

            // With a single class the total equals that class, so only its own entry is listed.
            if (traits.Classes.Count > 1)
            {
                if (traits.ClassTotalLabel != null)
                {
                    items.Add(PlotMenuEntry.Item(traits.ClassTotalLabel,
                        new BcSeriesPlotRequest { ClassMode = AggregationMode.Sum, LayerMode = layerMode }));
                }

                if (offerEachClass && traits.CanPlotEachClass)
                {
                    items.Add(PlotMenuEntry.Item(EachClass,
                        new BcSeriesPlotRequest { ClassMode = AggregationMode.Separate, LayerMode = layerMode }));
                }

                // The separator follows only when a total or each-class entry was added, so a list
                // never starts with one.
                if (items.Count > 0)
                    items.Add(PlotMenuEntry.Separator());
            }

            // Each class request names its class by spec.Index rather than its list position, and
            // carries the layer mode chosen by the caller.
            foreach (SeriesClass spec in traits.Classes)
            {
                items.Add(PlotMenuEntry.Item(spec.Name,
                    new BcSeriesPlotRequest { Classes = new[] { spec.Index }, LayerMode = layerMode }));
            }

            return items;
        }
    }
}
