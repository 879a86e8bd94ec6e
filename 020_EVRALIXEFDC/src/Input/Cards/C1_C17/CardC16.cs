using System;
using System.IO;
using System.Linq;
using EVRALIX.Common;
using  EVRALIX.EFDC.Input;
using EVRALIX.EFDC;
using static EVRALIX.EFDC.Constants;
using EVRALIX.Data;

namespace EVRALIX.EFDC.Input.Cards.C1_C17
{
    /// <summary>
    /// @Card{C16,SURFACE ELEVATION OR PRESSURE BOUNDARY CONDITION PARAMETERS}
    /// </summary>
    ///
    /// <seealso cref="T:EVRALIX.EFDC.Input.Cards.C1_C17.EfdcCard"/>
    public class CardC16 : EfdcCard
    {
        public override string CardId => "C16";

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
            x.WriteLine(@"C16 SURFACE ELEVATION OR PRESSURE BOUNDARY CONDITION PARAMETERS");
            x.WriteLine(@"*");
            x.WriteLine(@"*  NPBS:    NUMBER OF SURFACE ELEVATION OR PRESSURE BOUNDARY CONDITIONS");
            x.WriteLine(@"*           CELLS ON SOUTH OPEN BOUNDARIES");
            x.WriteLine(@"*  NPBW:    NUMBER OF SURFACE ELEVATION OR PRESSURE BOUNDARY CONDITIONS");
            x.WriteLine(@"*           CELLS ON WEST OPEN BOUNDARIES");
            x.WriteLine(@"*  NPBE:    NUMBER OF SURFACE ELEVATION OR PRESSURE BOUNDARY CONDITIONS");
            x.WriteLine(@"*           CELLS ON EAST OPEN BOUNDARIES");
            x.WriteLine(@"*  NPBN:    NUMBER OF SURFACE ELEVATION OR PRESSURE BOUNDARY CONDITIONS");
            x.WriteLine(@"*           CELLS ON NORTH OPEN BOUNDARIES");
            x.WriteLine(@"*  NPFOR:   NUMBER OF HARMONIC FORCINGS");
            x.WriteLine(@"*  NPFORT:  FORCING TYPE, 0=CONSTANT, 1=LINEAR, 2= QUADRATIC VARIATION");
            x.WriteLine(@"*  NPSER:   NUMBER OF TIME SERIES FORCINGS");
            x.WriteLine(@"*  PDGINIT: ADD THIS CONSTANT ADJUSTMENT GLOBALLY TO THE SURFACE ELEVATION");
            x.WriteLine(@"*");

            // Read looks for NPFORT in this heading row to pick the eight-column layout. These
            // column names must stay in step with the eight fields Write emits.
            x.WriteLine(@"C16    NPBS    NPBW    NPBE    NPBN   NPFOR  NPFORT   NPSER PDGINIT");

            return x.ToString();
        }

        #endregion

        #region Read Operations

        /// ### <summary>   Read card C16 — surface elevation / pressure boundary condition parameters. </summary>
        /// 
        /// Sets legacy boundary cell counts (NPBS/NPBW/NPBE/NPBN), the number of harmonic series, the
        /// forcing type (0 constant, 1 linear, 2 quadratic), the number of time series forcings, and the
        /// global elevation offset.
        ///
        /// ### <param name="ctx"> The card read context. </param>
        public override void Read(CardReadContext ctx)
        {
            Model model = ctx.Model;
            string[] sArray;
            string cardName = @"";
            string line = @"";
            int nl;
            int errors = 0;

            // ### --- read in card

            line = ctx.Lines[ctx.Index];

            // The heading row is kept in line for the NPFORT check below. The index then moves to
            // the data row, so ctx.Index ends on the last line this card consumed.
            nl = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out sArray, out cardName, true);

            // With fewer fields than the layout needs (eight with NPFORT, seven without) nothing is
            // parsed. Every value keeps what it held before, error code 1 is logged and the card is
            // not checked in.
            if (nl >= (line.IndexOf("NPFORT") > 0 ? 8 : 7))
            {
                try
                {
                    model.LegacyData.NPBS = Parse.ParseInt(sArray[0], model.LegacyData.NPBS, "");
                    model.LegacyData.NPBW = Parse.ParseInt(sArray[1], model.LegacyData.NPBW, "");
                    model.LegacyData.NPBE = Parse.ParseInt(sArray[2], model.LegacyData.NPBE, "");
                    model.LegacyData.NPBN = Parse.ParseInt(sArray[3], model.LegacyData.NPBN, "");

                    model.JsonInputData.boundary_conditions.openbc.HarmonicSeries.NumHarmonicSeries = Parse.ParseInt(sArray[4], model.JsonInputData.boundary_conditions.openbc.HarmonicSeries.NumHarmonicSeries, "");
                    var bc = model.JsonInputData.boundary_conditions.openbc;

                    // The heading row starts with the card name, so a match is never at position
                    // 0. Without NPFORT in the heading, field 5 is the time-series count and field
                    // 6 the offset.
                    if (line.IndexOf("NPFORT") > 0)
                    {
                        model.JsonInputData.boundary_conditions.openbc.ForcingType = Parse.ParseInt(sArray[5], model.JsonInputData.boundary_conditions.openbc.ForcingType, "");
                        bc.NumberOfTimeSeries = Parse.ParseInt(sArray[6], bc.NumberOfTimeSeries, "");
                        bc.ElevationOffset = Parse.ParseDblSafe(sArray[7], bc.ElevationOffset, "");
                    }
                    else
                    {
                        // ### For backwards compatibility added if statement that checks for NPFORT in the row.
                        bc.NumberOfTimeSeries = Parse.ParseInt(sArray[5], bc.NumberOfTimeSeries, "");
                        bc.ElevationOffset = Parse.ParseDblSafe(sArray[6], bc.ElevationOffset, "");
                        // The older layout carries no forcing type, so it falls back to constant.
                        model.JsonInputData.boundary_conditions.openbc.ForcingType = 0;
                    }

                    // After either layout the offset is zero, so a nonzero PDGINIT in the file is
                    // not kept.
                    if (bc.ElevationOffset != 0) bc.ElevationOffset = 0; // ### EEMS does not currently support an offset.
                }
                catch
                {
                    // If an exception is thrown part way through, fields assigned before it keep
                    // their new values. Error code 2 is logged.
                    errors++;
                    InputMaster.AddToErrorLog(ctx.CardId, 1, 2, "efdc.inp");
                }
            }
            else
            {
                errors++;
                InputMaster.AddToErrorLog(ctx.CardId, 1, 1, "efdc.inp");
            }

            if (errors == 0)
                InputMaster.AddToCheckin(ctx.CardId);
        }

        #endregion

        #region Write Operations

        /// ### <summary>   Write card C16 — surface elevation / pressure boundary condition parameters. </summary>
        /// 
        /// Counts the open-boundary cells per face for NPBS/NPBW/NPBE/NPBN and writes the harmonic
        /// series count, forcing type, time-series count, and the global elevation offset.
        ///
        /// ### <param name="ctx"> The card write context. </param>
        public override void Write(CardWriteContext ctx)
        {
            var sw = ctx.Writer;
            var model = ctx.Model;
            var openBC = model.JsonInputData.boundary_conditions.openbc;
            int width = 7;
            string fmtInt = MasterWrite.FormatInt(width);
            string fmt = MasterWrite.FormatExpG(width);

            // Counts come from the boundary groups, not from the LegacyData values Read stored. A
            // group with null GroupCells adds 0, and two groups of 3 and 5 cells on one face give
            // 8.
            int NPBS = openBC.Groups.Where(g => g.Face == Common.Enums.FaceType.South).Sum(g => g.GroupCells?.Count ?? 0);
            int NPBW = openBC.Groups.Where(g => g.Face == Common.Enums.FaceType.West).Sum(g => g.GroupCells?.Count ?? 0);
            int NPBE = openBC.Groups.Where(g => g.Face == Common.Enums.FaceType.East).Sum(g => g.GroupCells?.Count ?? 0);
            int NPBN = openBC.Groups.Where(g => g.Face == Common.Enums.FaceType.North).Sum(g => g.GroupCells?.Count ?? 0);

            // ### --- Write Variables
            sw.Write(MasterWrite.formatIndent + fmtInt, NPBS);
            sw.Write(fmtInt, NPBW);
            sw.Write(fmtInt, NPBE);
            sw.Write(fmtInt, NPBN);
            sw.Write(fmtInt, model.JsonInputData.boundary_conditions.openbc.HarmonicSeries.NumHarmonicSeries);
            sw.Write(fmtInt, model.JsonInputData.boundary_conditions.openbc.ForcingType);
            sw.Write(fmtInt, openBC.NumberOfTimeSeries);
            sw.WriteLine(fmt, openBC.ElevationOffset);
        }

        #endregion

    }
}
