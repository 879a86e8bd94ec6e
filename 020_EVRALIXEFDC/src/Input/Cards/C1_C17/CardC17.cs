/*
 * Reads and writes card C17, the harmonic (tidal) forcing rows for the open boundaries, one block
 * per harmonic series with one row per constituent for each forcing set. Read walks the lines
 * after the card header with the shared ctx.Index cursor, appending each row's amplitude and phase
 * to the repository tide for that constituent and adding one HarmonicDataSeries per series to
 * model.HARSER. Write walks model.HARSER in the same series and constituent order, taking list
 * element i for series i. How many rows each constituent uses depends on ForcingType, which the
 * C16 card sets, so C16 must be read before C17.
 */
using System;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using EVRALIX.EFDC.BoundaryConditions;
using EVRALIX.EFDC.Input;
using static EVRALIX.EFDC.Constants;
using EVRALIX.Data;
using EVRALIX.Common.SystemHelpers;

namespace EVRALIX.EFDC.Input.Cards.C1_C17
{
    /// <summary>
    /// @Card{C17,PERIODIC FORCING (TIDAL) SURFACE ELEVATION OR PRESSURE BOUNDARY CONDITION FORCINGS}
    /// </summary>
    ///
    /// <seealso cref="T:EVRALIX.EFDC.Input.Cards.C1_C17.EfdcCard"/>
    public class CardC17 : EfdcCard
    {
        public override string CardId => "C17";

        #region GetHeader Operations

        /// ### <summary>   Gets the header. </summary>
        ///
        /// ### <param name="model">      The model instance. </param>
        /// ### <param name="fileFormat"> The file format. </param>
        ///
        /// ### <returns> The header. </returns>
        public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
        {
            StringWriter x = new StringWriter();

            x.WriteLine(strSeparator);
            x.WriteLine(@"C17 PERIODIC FORCING (TIDAL) SURF ELEV OR PRESSURE BOUNDARY COND. FORCINGS");
            x.WriteLine(@"*");
            x.WriteLine(@"*  NPFOR:     FORCING NUMBER");
            x.WriteLine(@"*  SYMBOL:    FORCING SYMBOL (FOR REFERENCE HERE ONLY)");
            x.WriteLine(@"*  AMPLITUDE:  AMPLITUDE IN M (PRESSURE DIVIDED BY RHO*G), NPFORT=0");
            x.WriteLine(@"*               COSINE AMPLITUDE IN M, NPFORT.GE.1");
            x.WriteLine(@"*  PHASE:      FORCING PHASE RELATIVE TO TBEGIN IN SECONDS, NPFORT=0");
            x.WriteLine(@"*               SINE AMPLITUDE IN M, NPFORT.GE.1");
            x.WriteLine(@"*  NOTE:  FOR NPFORT=0 SINGLE AMPLITUDE AND PHASE ARE READ, FOR NPFORT=1");
            x.WriteLine(@"*         CONST AND LINEAR COS AND SIN AMPS ARE READ FOR EACH FORCING, FOR");
            x.WriteLine(@"*         NPFORT=2, CONST, LINEAR, QUAD COS AND SIN AMPS ARE READ FOR EACH");
            x.WriteLine(@"*         FOR EACH FORCING");
            x.WriteLine(@"*");

            // A nonzero ForcingType adds a PFX column to the heading, matching the extra field
            // Write emits for the third forcing set.
            if (model.JsonInputData.boundary_conditions.openbc.ForcingType == 0)
            {
                x.WriteLine(@"C17   NPFOR   SYMBOL  AMPLITUDE   PHASE");
            }
            else
            {
                x.WriteLine(@"C17   NPFOR   SYMBOL  AMPLITUDE   PHASE     PFX");
            }

            return x.ToString();
        }

        #endregion

        #region Read Operations

        /// ### <summary>   Read card C17 — periodic forcing (tidal) surface elevation / pressure boundary conditions. </summary>
        /// 
        /// For each harmonic series (NPFOR), reads the constituent name and amplitude/phase per constituent
        /// (plus a second set when NPFORT &gt; 0, and a third set with PFX when NPFORT &gt; 1).
        ///
        /// ### <param name="ctx"> The card read context. </param>
        public override void Read(CardReadContext ctx)
        {
            var model = ctx.Model;
            string[] sArray;
            string cardName = @"";
            int nl;
            int errors = 0;
            string line = ctx.Lines[ctx.Index];
            // The header line's index is kept so each error can be logged by its offset into the
            // card; the first data row is offset 1.
            int startIdx = ctx.Index;

            // ### --- read in card
            if (model.JsonInputData.boundary_conditions.openbc.NumHarmonicConstituents > 0)
            {
                // Every tide's harmonic forcing is cleared first, so the Add calls below start
                // from empty lists rather than adding to values from an earlier read.
                foreach (var item in model.BoundaryConditionRepository.Tides)
                {
                    item.ClearHarmonicForcing();
                }


                // Each constituent uses 1 + (ForcingType > 0) + (ForcingType > 1) rows per series,
                // read in that order. For example, 2 series, 3 constituents and ForcingType 1 use
                // 2 × 3 × 2 = 12 lines.
                for (int i = 0; i < model.JsonInputData.boundary_conditions.openbc.HarmonicSeries.NumHarmonicSeries; i++)
                {
                    // Series numbers are 1-based, so loop index 0 becomes series 1.
                    var hds = new HarmonicDataSeries(i + 1, model.BoundaryConditionRepository.Tides);
                    for (int u = 0; u < model.JsonInputData.boundary_conditions.openbc.NumHarmonicConstituents; u++)
                    {
                        int currTide = model.BoundaryConditionRepository.Tides[u].ID;
                        var currHar = model.BoundaryConditionRepository.Tides[u];

                        // ### --- Amplitude and Phase (Cosine)
                        nl = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out sArray, out cardName, false);
                        // A row needs the series number, symbol, amplitude and phase, which is
                        // four fields.
                        var retVal = (nl >= 4);

                        // The symbol field may be quoted, so its single quotes are removed. A
                        // later row for the same constituent replaces the name again.
                        if (retVal) hds.Tides[u].Name = sArray[1].ToString().Replace("'", string.Empty);

                        // A short row still appends zeros instead of skipping, so that in each
                        // list element i stays the value for series i.
                        currHar.HarmonicForcing0.Amplitudes.Add(retVal ? Parse.ParseDblSafe(sArray[2], 0d, "") : 0);
                        currHar.HarmonicForcing0.Phases.Add(retVal ? Parse.ParseDblSafe(sArray[3], 0d, "") : 0);

                        if (!retVal)
                        {
                            errors++;
                            // The offset is measured from the card header after the pre-increment,
                            // so it names the failing row within the card.
                            InputMaster.AddToErrorLog(ctx.CardId, ctx.Index - startIdx, 1, "efdc.inp");
                        }

                        // ### --- Amplitude / Phase: second forcing set
                        if (model.JsonInputData.boundary_conditions.openbc.ForcingType > 0)
                        {
                            nl = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out sArray, out cardName, false);
                            retVal = (nl >= 4);
                            if (retVal) hds.Tides[u].Name = sArray[1].ToString().Replace("'", string.Empty);

                            currHar.HarmonicForcing1.Amplitudes.Add(retVal ? Parse.ParseDblSafe(sArray[2], 0d, "") : 0);
                            currHar.HarmonicForcing1.Phases.Add(retVal ? Parse.ParseDblSafe(sArray[3], 0d, "") : 0);

                            if (!retVal)
                            {
                                errors++;
                                InputMaster.AddToErrorLog(ctx.CardId, ctx.Index - startIdx, 1, "efdc.inp");
                            }

                            // The third forcing set is nested inside the second, so rows for it
                            // are read only when ForcingType is 2 or more.
                            if (model.JsonInputData.boundary_conditions.openbc.ForcingType > 1)
                            {
                                nl = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out sArray, out cardName, false);
                                // The third set carries PFX as a fifth field, so five fields are
                                // needed here.
                                retVal = (nl >= 5);
                                if (retVal) hds.Tides[u].Name = sArray[1].ToString().Replace("'", string.Empty);

                                currHar.HarmonicForcing2.Amplitudes.Add(retVal ? Parse.ParseDblSafe(sArray[2], 0d, "") : 0);
                                currHar.HarmonicForcing2.Phases.Add(retVal ? Parse.ParseDblSafe(sArray[3], 0d, "") : 0);
                                currHar.HarmonicForcing2.Pfxs.Add(retVal ? Parse.ParseDblSafe(sArray[4], 0d, "") : 0);

                                if (!retVal)
                                {
                                    errors++;
                                    InputMaster.AddToErrorLog(ctx.CardId, ctx.Index - startIdx, 1, "efdc.inp");
                                }
                            }
                        }
                    }
                    // The series object is added only after all of its constituents have been
                    // read, so HARSER[i] matches series i + 1.
                    model.HARSER.Add(hds);
                }

                // Any nonzero forcing type is set back to 0 after its extra rows have been read.
                // The second and third set values stay in the lists, but because ForcingType is
                // now 0, a later Write emits only the first set and the header has no PFX column.
                if (model.JsonInputData.boundary_conditions.openbc.ForcingType > 0)
                {
                    model.JsonInputData.boundary_conditions.openbc.ForcingType = 0;
                    // The dialog is modal and blocks until it is dismissed, so reading stops here
                    // until the user responds.
                    DialogService.Show("QA System Adjustment: The current system only supports Forcing Type = 0 (Constant).\n\nForcing Type Information:\n0 = Constant (Applied)\n1 = Linear variation\n2 = Quadratic variation\n\nThe Forcing Type value has been automatically reset to 0.", "EEMS Warning",
                                            System.Windows.Forms.MessageBoxButtons.OK,
                                            System.Windows.Forms.MessageBoxIcon.Warning);
                }

            }

            // The card is checked in only if no row was short. With zero constituents no lines are
            // read at all and the card is checked in.
            if (errors == 0)
                InputMaster.AddToCheckin(ctx.CardId);
        }

        #endregion

        #region Write Operations

        /// ### <summary>   Write card C17 — periodic forcing (tidal) surface elevation / pressure boundary conditions. </summary>
        /// 
        /// For each harmonic series and constituent, writes the name plus amplitude/phase (and the additional
        /// sets for NPFORT &gt; 0 / &gt; 1).
        ///
        /// ### <param name="ctx"> The card write context. </param>
        public override void Write(CardWriteContext ctx)
        {
            var sw = ctx.Writer;
            var model = ctx.Model;
            // No rows are written when there are no constituents, mirroring Read, which then reads
            // none.
            if (model.JsonInputData.boundary_conditions.openbc.NumHarmonicConstituents > 0)
            {
                for (int i = 0; i < model.JsonInputData.boundary_conditions.openbc.HarmonicSeries.NumHarmonicSeries; i++)
                {
                    // HARSER must hold at least NumHarmonicSeries entries, which it does after
                    // Read has added one per series.
                    var currHDS = model.HARSER[i];

                    for (int u = 0; u < model.JsonInputData.boundary_conditions.openbc.NumHarmonicConstituents; u++)
                    {
                        string tideName;

                        // Name is trimmed without a null check, so every constituent of the series
                        // must have a name.
                        tideName = currHDS.Tides[u].Name.Trim();
                        // A missing forcing object or list, or a list shorter than i + 1, gives 0
                        // instead of an error, so a series with no stored values writes zeros.
                        double amp1 = currHDS.Tides[u].HarmonicForcing0?.Amplitudes?.ElementAtOrDefault(i) ?? 0;
                        double phase1 = currHDS.Tides[u].HarmonicForcing0?.Phases?.ElementAtOrDefault(i) ?? 0;

                        // The series number is right-aligned in 8 characters, and the name is
                        // quoted ("M2" becomes 'M2' padded to 8) or written as '' when empty, so
                        // Read can strip the quotes back off. Amplitude and phase are written with
                        // three decimals.
                        sw.WriteLine("   {0,8:D} {1,8} {2,10:F3} {3,7:F3}", i + 1, string.IsNullOrEmpty(tideName) ? "'' " : "'" + tideName + "'", amp1, phase1);

                        if (model.JsonInputData.boundary_conditions.openbc.ForcingType > 0)
                        {
                            double amp2 = currHDS.Tides[u].HarmonicForcing1?.Amplitudes?.ElementAtOrDefault(i) ?? 0;
                            double phase2 = currHDS.Tides[u].HarmonicForcing1?.Phases?.ElementAtOrDefault(i) ?? 0;
                            // This row repeats the series number and name so it has the same
                            // four-field layout that Read requires.
                            sw.WriteLine("   {0,8:D} {1,8} {2,10:F3} {3,7:F3} ", i + 1, string.IsNullOrEmpty(tideName) ? "'' " : "'" + tideName + "'", amp2, phase2);

                            if (model.JsonInputData.boundary_conditions.openbc.ForcingType > 1)
                            {
                                tideName = currHDS.Tides[u].Name.Trim();
                                double amp3 = currHDS.Tides[u].HarmonicForcing2?.Amplitudes?.ElementAtOrDefault(i) ?? 0;
                                double phase3 = currHDS.Tides[u].HarmonicForcing2?.Phases?.ElementAtOrDefault(i) ?? 0;
                                double pfx = currHDS.Tides[u].HarmonicForcing2?.Pfxs?.ElementAtOrDefault(i) ?? 0;
                                // PFX has a width but no number format, so it is written with
                                // default double formatting rather than three decimals.
                                sw.WriteLine("   {0,8:D} {1,8} {2,10:F3} {3,7:F3} {4,7}", i + 1, string.IsNullOrEmpty(tideName) ? "'' " : "'" + tideName + "'", amp3, phase3, pfx);
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }
}
