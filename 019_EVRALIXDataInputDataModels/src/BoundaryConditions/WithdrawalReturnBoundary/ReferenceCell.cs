/*
 * Holds the upstream and downstream column and row of a withdrawal-return pair. The pair
 * constructor reads the Withdrawal and Return ends through dynamic binding, taking their
 * column_idx and row_idx. It uses (0, 0) for a missing end or a null parent, and the setters later
 * change one end at a time. Clone is a memberwise copy, and since all four coordinates are ints,
 * the copy is independent.
 */
using Newtonsoft.Json;
using FluentValidation;
using EVRALIX.Common.Enums;

namespace EVRALIX.Data.InputDataModels.BoundaryConditions.WithdrawalReturnBoundary
{
    public class WRReferenceCell
    {
        public WRReferenceCell() { }

        /// <summary>
        /// A null parent makes both ends null through ?., so every coordinate is 0.
        /// </summary>
        public WRReferenceCell(WRBoundaryPair parent)
        {
            (UpstreamColumn, UpstreamRow) = GetCoords(parent?.Withdrawal);
            (DownstreamColumn, DownstreamRow) = GetCoords(parent?.Return);
        }

        /// <summary>
        /// Members are bound at run time, so an object without column_idx or row_idx throws a
        /// RuntimeBinderException here rather than failing at compile time. Each value is cast to
        /// int.
        /// </summary>
        private (int Column, int Row) GetCoords(dynamic obj)
        {
            if (obj is not null)
            {
                return (Column: (int)obj.column_idx, Row: (int)obj.row_idx);
            }

            return (0, 0);
        }

        public void SetUpstreamCoords(int col, int row)
        {
            UpstreamColumn = col;
            UpstreamRow = row;
        }

        public void SetDownstreamCoords(int col, int row)
        {
            DownstreamColumn = col;
            DownstreamRow = row;
        }

        [JsonProperty("upstream_column", Order = 1)]
        public int UpstreamColumn { get; set; }

        [JsonProperty("upstream_row", Order = 2)]
        public int UpstreamRow { get; set; }

        [JsonProperty("downstream_column", Order = 3)]
        public int DownstreamColumn { get; set; }

        [JsonProperty("downstream_row", Order = 4)]
        public int DownstreamRow { get; set; }

        //Shallow clone
        public WRReferenceCell Clone()
        {
            return (WRReferenceCell)MemberwiseClone();
        }

        public bool Validate()
        {
            var validator = new WRReferenceCellValidator();
            var result = validator.Validate(this);
            if (!result.IsValid)
            {
                foreach (var failure in result.Errors)
                {
                    Console.WriteLine($"{nameof(WRReferenceCell)} - {failure.PropertyName} invalid. {failure.ErrorMessage}");
                }
            }

            return result.IsValid;
        }

    }

    /// <summary>
    /// No rules are defined, so Validate returns true.
    /// </summary>
    public class WRReferenceCellValidator : AbstractValidator<WRReferenceCell>
    {
        public WRReferenceCellValidator()
        {
        }
    }
}
