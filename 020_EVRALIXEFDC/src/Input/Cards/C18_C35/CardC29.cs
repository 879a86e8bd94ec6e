/*
 * Reads and writes card C29, one line per jet/plume cell giving the constant flow and the IDs of
 * the flow, withdrawal-return and concentration time series. Read matches the nth data line to the
 * cell with ID n and stores the values on the cell's group options. It copies the flow to the
 * cell, then fills the group's SeriesIndices dictionary from consecutive fields keyed by the
 * SeriesKey enum. Write emits each cell of every jet group with its group's values, using the
 * per-cell flow whenever that flow is non-zero.
 */
using System;
using System.IO;
using System.Linq;

using static EVRALIX.EFDC.Constants;
using static EVRALIX.EFDC.Constants.Enums;

using EVRALIX.EFDC.BoundaryConditions;


namespace EVRALIX.EFDC.Input.Cards.C18_C35
{
    /// <summary>
    /// Card C29: Jet/Plume Source Parameters and Discharge/Concentration Series IDs
    /// </summary>
    public class CardC29 : EfdcCard
    {
        public override string CardId => "C29";

        public override string GetHeader(Model model, InputFormat fileFormat)
        {
            StringWriter buffer = new StringWriter();
            buffer.WriteLine(strSeparator);
            buffer.WriteLine("C29 JET/PLUME SOURCE PARAMETERS AND DISCHARGE/CONCENTRATION SERIES IDS");
            buffer.WriteLine("*");
            buffer.WriteLine("*        ID: ID COUNTER FOR JET/PLUME");
            buffer.WriteLine("*      QQJP: CONSTANT JET/PLUME FLOW RATE IN (m^3/s)");
            buffer.WriteLine("*              FOR ICAL = 1 OR 2  (FOR SINGLE PORT)");
            buffer.WriteLine("*   NQSERJP: ID NUMBER OF ASSOCIATED VOLUME FLOW TIME SERIES");
            buffer.WriteLine("* NQWRSERJP: ID NUMBER OF ASSOCIATED WITHDRAWAL-RETURN TIME SERIES (ICAL=2)");
            buffer.WriteLine("*    ICSER1: ID NUMBER OF ASSOCIATED SALINITY TIME SERIES");
            buffer.WriteLine("*    ICSER2: ID NUMBER OF ASSOCIATED TEMPERATURE TIME SERIES");
            buffer.WriteLine("*    ICSER3: ID NUMBER OF ASSOCIATED DYE CONC TIME SERIES");
            buffer.WriteLine("*    ICSER4: ID NUMBER OF ASSOCIATED SHELL FISH LARVAE RELEASE TIME SERIES");
            buffer.WriteLine("*    ICSER5: ID NUMBER OF ASSOCIATED TOXIC CONTAMINANT CONC TIME SERIES");
            buffer.WriteLine("*    ICSER6: ID NUMBER OF ASSOCIATED COHESIVE SEDIMENT CONC TIME SERIES");
            buffer.WriteLine("*    ICSER7: ID NUMBER OF ASSOCIATED NON-COHESIVE SED CONC TIME SERIES");
            buffer.WriteLine("*    ICSER8: ID NUMBER OF ASSOCIATED EUTROPHICATION CONC TIME SERIES");
            buffer.WriteLine("*     GRPID: ID NUMBER OF BOUNDARY GROUP");
            buffer.WriteLine("*");
            buffer.WriteLine("C29      ID    QQJP NQSERJP NQWRSERJP  ICSER1  ICSER2  ICSER3  ICSER4  ICSER5  ICSER6  ICSER7  ICSER8    GRPID ! ID");
            return buffer.ToString();
        }

        /// <summary>
        /// Consumes NQJPIJ lines after ctx.Index. A short line logs code 1, an exception logs code
        /// 2, and a missing cell is only counted. The card is checked in only when nothing failed.
        /// </summary>
        public override void Read(CardReadContext ctx)
        {
            Model m = ctx.Model;
            string[] linearr;
            int j;
            int errorCount = 0;

            string line = ctx.Lines[ctx.Index];

            string comment = "";
            if (m.LegacyData.NQJPIJ > 0)
            {
                for (j = 0; j < m.LegacyData.NQJPIJ; j++)
                {
                    // At least 11 fields are required. Index 0 is the ID, which is not parsed;
                    // indices 1 to 3 are the flow and series IDs; and the series values start at
                    // index 4.
                    if (InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out linearr, out comment, true) >= 11)
                    {
                        try
                        {
                            var BcCell = BoundaryConditionHelpers.FindBcCellByID<JetPlumeBcGroup, BcJetPlumeCell>(m.BoundaryConditionRepository.BcGroupJet, EVRALIX.EFDC.BoundaryConditions.BoundaryType.JetPlume, j + 1);
                            if (BcCell != null)
                            {

                                // The parsed QQJP goes to the group and is then copied to this
                                // cell's per-cell flow. Each cell therefore keeps its own line's
                                // value, while the group keeps the value from the last line read
                                // for it.
                                BcCell.Group.Options.ConstantFlow = Common.Parse.ParseFltSafe(linearr[1], BcCell.Group.Options.ConstantFlow);
                                BcCell.Options.ConstantFlowPerCell = BcCell.Group.Options.ConstantFlow;
                                BcCell.Group.Options.FlowSeriesId = Common.Parse.ParseInt(linearr[2], BcCell.Group.Options.FlowSeriesId);
                                BcCell.Group.Options.WRSeriesId = Common.Parse.ParseInt(linearr[3], BcCell.Group.Options.WRSeriesId);

                                // Get the dictionary that holds the mappings
                                var seriesIndices = BcCell.Group.Options.SeriesIndices;
                                // Starting index in linearr for the first series value
                                int startIndex = 4;

                                // Iterate through each SeriesKey enum value
                                foreach (Common.Enums.SeriesKey key in Enum.GetValues(typeof(Common.Enums.SeriesKey)))
                                {

                                    // After this loop, the dictionary has an entry for each
                                    // SeriesKey, defaulting to 0 for any key that was absent,
                                    // before Write enumerates it.
                                    int actualValue;
                                    // If the key exists, use its current value; otherwise set 0
                                    if (seriesIndices.TryGetValue(key, out actualValue))
                                    {
                                        // Key exists; value stays as is
                                    }
                                    else
                                    {
                                        // Key doesn't exist; set default to 0
                                        seriesIndices[key] = 0;
                                    }

                                    // Each key reads the field at 4 plus the key's integer value;
                                    // for example, a key whose value is 2 reads linearr[6]. If
                                    // that field is missing or int.TryParse rejects it, the
                                    // existing or default entry stays.
                                    int targetIndex = startIndex + (int)key;
                                    // Try reading a new value from linearr for this key
                                    if (linearr.Length > targetIndex && int.TryParse(linearr[targetIndex], out int newVal))
                                    {
                                        // Set the new value
                                        seriesIndices[key] = newVal;
                                    }

                                }

                            }
                            else
                            {
                                // No cell has this ID, so the line is counted as an error but not
                                // logged.
                                errorCount++;
                            }

                        }
                        catch
                        {
                            errorCount++;
                            InputMaster.AddToErrorLog(ctx.CardId, j + 1, 2, "efdc.inp");
                        }
                    }
                    else
                    {
                        errorCount++;
                        InputMaster.AddToErrorLog(ctx.CardId, j + 1, 1, "efdc.inp");
                    }
                }
            }
            if (errorCount == 0)
            {
                InputMaster.AddToCheckin(ctx.CardId);
            }

        }

        /// <summary>
        /// Writes one C29 line per cell of each jet group, using the integer format from
        /// FormatInt(7) for most columns.
        /// </summary>
        public override void Write(CardWriteContext ctx)
        {
            //put data
            StreamWriter w = ctx.Writer;
            Model m = ctx.Model;

            // Card C29: Jet/Plume Source Parameters and Discharge/Concentration Series IDs
            int decPlaces = 7;
            string intFmt = MasterWrite.FormatInt(decPlaces);

            foreach (var bc in m.BoundaryConditionRepository.BcGroupJet)
            {

                foreach (var c in bc.Cells)
                {
                    w.Write(MasterWrite.formatIndent + intFmt, c.ID);       // ID
                    // QQJP is written fixed-point in a 7-character field: the cell's share, or the group's flow.
                    w.Write(" {0,7:F}", c.Options.ConstantFlowPerCell != 0 ? c.Options.ConstantFlowPerCell : bc.Options.ConstantFlow); // QQJP
                    w.Write(intFmt, bc.Options.FlowSeriesId);         // NQSERJP
                    // NQWRSERJP is written with its own 9-wide integer field rather than intFmt.
                    w.Write(" {0,9:D}", bc.Options.WRSeriesId);         // NQWRSERJP
                    // ICSER values follow the dictionary's enumeration order, one intFmt field
                    // each, so the number of columns equals the number of entries in
                    // SeriesIndices.
                    foreach (var series in bc.Options.SeriesIndices)
                    {
                        w.Write(intFmt, series.Value);         // ICSER#
                    }
                    // GRPID is the group's Index in an 8-wide field, followed by '!' and the group
                    // options' name.
                    w.WriteLine(" {0,8:D} ! {1}", bc.Index, bc.Options.Name);         // GRPID
                }
            }

        }
    }
}
