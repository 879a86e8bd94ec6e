/*
 * Orders constituents for a sorted column, picking the compared value by a column name and a
 * SortOrder. Any order other than Ascending swaps the operands, so both Descending and None
 * reverse the order. The ID, name, speed and period columns compare directly. Amplitude and phase
 * use the first entry of HarmonicForcing0, and an unknown name falls back to ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;

namespace EVRALIX.EFDC.Calculators
{
    public class ConstituentComparer : IComparer<HarmonicConstituent>
    {
        // Specifies how column should be sorted.
        private readonly SortOrder sortOrder_ = SortOrder.None;

        // Specifies the name of the data member that a column represents.
        private readonly string memberName_ = string.Empty;

        // Initializes member fields to values provided.
        public ConstituentComparer(string memberName, SortOrder sortOrder)
        {
            memberName_ = memberName;
            sortOrder_ = sortOrder;

        }  // end of constructor

        public int Compare(HarmonicConstituent constituent1, HarmonicConstituent constituent2)
        {
           // For example, IDs 1 and 2 under Descending become Compare(2, 1), which is positive, so
           // 2 sorts first.
           if (sortOrder_ != SortOrder.Ascending)
            {
                var tmp = constituent1;
                constituent1 = constituent2;
                constituent2 = tmp;
            }

            switch (memberName_)
            {
                case "cstID":
                    return constituent1.ID.CompareTo(constituent2.ID);

                case "cstName":
                    // After any swap, the first operand's Name must be non-null; the comparison is
                    // culture-sensitive.
                    return constituent1.Name.CompareTo(constituent2.Name);

                case "cstSpeed":
                    return constituent1.Speed.CompareTo(constituent2.Speed);

                case "cstHours":
                    return constituent1.Hours.CompareTo(constituent2.Hours);
                case "cstDays":
                    return constituent1.Days.CompareTo(constituent2.Days);
                case "cstMinutes":
                    return constituent1.Minutes.CompareTo(constituent2.Minutes);
                case "cstSeconds":
                    return constituent1.Seconds.CompareTo(constituent2.Seconds);

                case "cstAmplitude":
                    // A missing forcing, missing list or empty list all count as amplitude 0.
                    var amplitude1 = constituent1.HarmonicForcing0?.Amplitudes?.FirstOrDefault() ?? 0;
                    var amplitude2 = constituent2.HarmonicForcing0?.Amplitudes?.FirstOrDefault() ?? 0;
                    return amplitude1.CompareTo(amplitude2);

                case "cstPhase":
                    var phase1 = constituent1.HarmonicForcing0?.Phases?.FirstOrDefault() ?? 0;
                    var phase2 = constituent2.HarmonicForcing0?.Phases?.FirstOrDefault() ?? 0;
                    return phase1.CompareTo(phase2);

            }

            // An unrecognised column name still sorts by ID and still honours the swap.
            return constituent1.ID.CompareTo(constituent2.ID);
        }
    }

}
