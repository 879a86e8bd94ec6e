/*
 * Holds one time value with integer values per layer; the validator defines no rules, so every
 * entry passes validation.
 */
using System.Collections.Generic;
using FluentValidation;

namespace EVRALIX.Data.InputDataModels.Series
{
    public class SeriesEntry
    {
        public double Time { get; set; }
        public List<int> LayerValues { get; set; }
    }


    public class SeriesEntryValidator : AbstractValidator<SeriesEntry>
    {
        public SeriesEntryValidator()
        {

        }
    }
}
