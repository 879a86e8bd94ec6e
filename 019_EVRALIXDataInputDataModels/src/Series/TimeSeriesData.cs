/*
 * Groups a named time series: layer weights plus a list of SeriesEntry rows. Its validator has no
 * rules, so any instance, even one with null lists, passes.
 */
using System.Collections.Generic;
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.Series
{
    public class TimeSeriesData
    {
        public string SeriesName { get; set; }
        public List<double> LayerWeights { get; set; }
        public List<SeriesEntry> Series { get; set; }
    }

    public class TimeSeriesDataValidator : AbstractValidator<TimeSeriesData>
    {
        public TimeSeriesDataValidator()
        {
        }

    }
}
