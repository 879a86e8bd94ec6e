/*
 * Handles the C18 card for south-face open boundaries. GetHeader builds the card's comment block
 * and column line. Read loads the boundary rows from the input lines into the model. Write emits
 * the south groups from the JSON input data. Read hands row parsing to
 * CardHelpers.ReadOpenBoundary, passing it the current NPBS and moving the shared line index, and
 * then resets NPBS from the cells stored in the repository. Write counts cells from the JSON
 * groups rather than from NPBS, so the two counts come from different sources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using static EVRALIX.EFDC.Constants;
using EVRALIX.Data;
using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;
using EVRALIX.EFDC;

namespace EVRALIX.EFDC.Input.Cards.C18_C35
{
    /// <summary>
    /// C18 card handler — periodic forcing (tidal) SURF_ELEV or PRESSURE on south open boundaries.
    /// </summary>
    public class CardC18 : EfdcCard
    {
        public override string CardId => "C18";

        public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C18 PERIODIC FORCING (TIDAL) SURF ELEV OR PRESSURE ON SOUTH OPEN BOUNDARIES");
            sw.WriteLine("*");
            sw.WriteLine("*  IPBS:     I CELL INDEX OF BOUNDARY CELL");
            sw.WriteLine("*  JPBS:     J CELL INDEX OF BOUNDARY CELL");
            sw.WriteLine("*  ISPBS: 0  FOR ELEVATION SPECIFIED, ZERO TANGENTIAL VELOCITY");
            sw.WriteLine("*         1  FOR INCOMING WAVE RADIATION-SEPARATION CONDITION, ZERO TANGENTIAL VELOCITY");
            sw.WriteLine("*         2  FOR INCOMING WAVE RADIATION-SEPARATION CONDITION, FREE TANGENTIAL VELOCITY");
            sw.WriteLine("*         3  FOR ELEVATION SPECIFIED, FREE TANGENTIAL VELOCITY");
            sw.WriteLine("*         4  FOR OUTGOING WAVE (ANTI-REFLECTION), ZERO TANGENTIAL VELOCITY");
            sw.WriteLine("*         5  FOR OUTGOING WAVE (ANTI-REFLECTION), FREE TANGENTIAL VELOCITY");
            sw.WriteLine("*  ISPRS: 0  NO OFFSET FOR RESIDUAL FLOWS,                                          ISPBS > 3 ONLY");
            sw.WriteLine("*         1  COMPUTE RESIDUAL FLOWS BASED ON SUM OF ALL NON OBC INFLOWS,            ISPBS > 3 ONLY");
            sw.WriteLine("*         2  COMPUTE RESIDUAL FLOWS BASED ON RUNNING AVERAGE OVER REFERENCE PERIOD, ISPBS > 3 ONLY");
            sw.WriteLine("*  NPFORS:   APPLY HARMONIC FORCING NUMBER NPFORS");
            sw.WriteLine("*  NPSERS:   APPLY TIME SERIES FORCING NUMBER NPSERS");
            sw.WriteLine("*  NPSERS1:  APPLY TIME SERIES FORCING NUMBER NPSERS1 FOR 2ND SERIES (NPFORT.GE.1)");
            sw.WriteLine("*  TPCOORDS: TANGENTIAL COORDINATE ALONG BOUNDARY                    (NPFORT.GE.1)");
            sw.WriteLine("*  GRPID:    ID NUMBER OF BOUNDARY GROUP");
            sw.WriteLine("*");

            // A ForcingType of 0 gives the short column line. Any other value adds the NPSERS1 and
            // TPCOORDS columns described in the notes above.
            if (model.JsonInputData.boundary_conditions.openbc.ForcingType == 0)
                sw.WriteLine("C18    IPBS    JPBS   ISPBS   ISPRS  NPFORS  NPSERS      GRPID ! ID");
            else
                sw.WriteLine("C18    IPBS    JPBS   ISPBS   ISPRS  NPFORS  NPSERS   NPSERS1   TPCOORDS      GRPID ! ID");

            return sw.ToString();
        }

        public override void Read(CardReadContext ctx)
        {
            Model mdl = ctx.Model;
            int k = ctx.Index;
            List<string> lines = ctx.Lines;
            string CardID = ctx.CardId;

            // The index goes in by ref so the helper can move it past the rows it consumes. The
            // prior NPBS is passed in before it is recomputed below.
            CardHelpers.ReadOpenBoundary(ref mdl, ref k, lines, mdl.LegacyData.NPBS, Common.Enums.FaceType.South, CardID);

            // NPBS is rebuilt as the total cell count across every south group in the repository,
            // not only the ones read just now. For example, south groups with 3 and 2 cells give
            // NPBS = 5.
            int cnt = 0;
            foreach (var bcg in mdl.BoundaryConditionRepository.BcGroupLevel)
                if (bcg.Options.Face == Common.Enums.FaceType.South)
                    cnt += bcg.Cells.Count;

            mdl.LegacyData.NPBS = cnt;
            // Writing k back hands the advanced line position to whichever card is read next.
            ctx.Index = k;
        }

        public override void Write(CardWriteContext ctx)
        {
            StreamWriter sw = ctx.Writer;
            Model mdl = ctx.Model;

            var ocw = mdl.JsonInputData.boundary_conditions.openbc;
            // A group whose GroupCells is null counts as 0 cells. For example, a south group with
            // 4 cells plus one with null GroupCells gives cnt = 4.
            var cnt = ocw.Groups
                .Where(g => g.Face == Common.Enums.FaceType.South)
                .Sum(g => g.GroupCells?.Count ?? 0);

            // When there are no south cells, this card writes nothing.
            if (cnt > 0)
                MasterWrite.WriteLevelBoundaryGroupFromJson(sw, mdl, ocw, Common.Enums.FaceType.South);
        }
    }
}
