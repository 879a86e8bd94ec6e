/*
 * Handles the C19 card for west-face open boundaries. GetHeader builds the card's comment block
 * and column line. Read loads the boundary rows from the input lines into the model. Write emits
 * the west groups from the JSON input data. Read hands row parsing to
 * CardHelpers.ReadOpenBoundary, passing it the current NPBW and moving the shared line index, and
 * then resets NPBW from the cells stored in the repository. Write counts cells from the JSON
 * groups rather than from NPBW, so the two counts come from different sources.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

using static EVRALIX.EFDC.Constants;
using EVRALIX.EFDC;
using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;

namespace EVRALIX.EFDC.Input.Cards.C18_C35
{
    /// <summary>
    /// C19 card handler — periodic forcing (tidal) SURF_ELEV or PRESSURE on west open boundaries.
    /// </summary>
    public class CardC19 : EfdcCard
    {
        public override string CardId => "C19";

        public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
        {
            StringWriter sw = new StringWriter();
            sw.WriteLine(strSeparator);
            sw.WriteLine("C19 PERIODIC FORCING (TIDAL) SURF ELEV OR PRESSURE ON WEST OPEN BOUNDARIES");
            sw.WriteLine("*");
            sw.WriteLine("*  IPBW:     I CELL INDEX OF BOUNDARY CELL");
            sw.WriteLine("*  JPBW:     J CELL INDEX OF BOUNDARY CELL");
            sw.WriteLine("*  ISPBW: 0  FOR ELEVATION SPECIFIED, ZERO TANGENTIAL VELOCITY");
            sw.WriteLine("*         1  FOR INCOMING WAVE RADIATION-SEPARATION CONDITION, ZERO TANGENTIAL VELOCITY");
            sw.WriteLine("*         2  FOR INCOMING WAVE RADIATION-SEPARATION CONDITION, FREE TANGENTIAL VELOCITY");
            sw.WriteLine("*         3  FOR ELEVATION SPECIFIED, FREE TANGENTIAL VELOCITY");
            sw.WriteLine("*         4  FOR OUTGOING WAVE (ANTI-REFLECTION), ZERO TANGENTIAL VELOCITY");
            sw.WriteLine("*         5  FOR OUTGOING WAVE (ANTI-REFLECTION), FREE TANGENTIAL VELOCITY");
            sw.WriteLine("*  ISPRW: 0  NO OFFSET FOR RESIDUAL FLOWS,                                          ISPBW > 3 ONLY");
            sw.WriteLine("*         1  COMPUTE RESIDUAL FLOWS BASED ON SUM OF ALL NON OBC INFLOWS,            ISPBW > 3 ONLY");
            sw.WriteLine("*         2  COMPUTE RESIDUAL FLOWS BASED ON RUNNING AVERAGE OVER REFERENCE PERIOD, ISPBW > 3 ONLY");
            sw.WriteLine("*  NPFORW:   APPLY HARMONIC FORCING NUMBER NPFORW");
            sw.WriteLine("*  NPSERW:   APPLY TIME SERIES FORCING NUMBER NPSERW");
            sw.WriteLine("*  NPSERW1:  APPLY TIME SERIES FORCING NUMBER NPSERW1 FOR 2ND SERIES (NPFORT.GE.1)");
            sw.WriteLine("*  TPCOORDW: TANGENTIAL COORDINATE ALONG BOUNDARY                    (NPFORT.GE.1)");
            sw.WriteLine("*  GRPID:    ID NUMBER OF BOUNDARY GROUP");
            sw.WriteLine("*");

            // A ForcingType of 0 gives the short column line. Any other value adds the NPSERW1 and
            // TPCOORDW columns described in the notes above.
            if (model.JsonInputData.boundary_conditions.openbc.ForcingType == 0)
                sw.WriteLine("C19    IPBW    JPBW   ISPBW   ISPRW  NPFORW  NPSERW      GRPID ! ID");
            else
                sw.WriteLine("C19    IPBW    JPBW   ISPBW   ISPRW  NPFORW  NPSERW  NPSERW1 TPCOORDW      GRPID ! ID");

            return sw.ToString();
        }

        public override void Read(CardReadContext ctx)
        {
            Model mdl = ctx.Model;
            int k = ctx.Index;
            List<string> lines = ctx.Lines;
            string CardID = ctx.CardId;

            // The index goes in by ref so the helper can move it past the rows it consumes. The
            // prior NPBW is passed in before it is recomputed below.
            CardHelpers.ReadOpenBoundary(ref mdl, ref k, lines, mdl.LegacyData.NPBW, Common.Enums.FaceType.West, CardID);

            // NPBW is rebuilt as the total cell count across every west group in the repository,
            // not only the ones read just now. For example, west groups with 1 and 6 cells give
            // NPBW = 7.
            int cnt = 0;
            foreach (var bcg in mdl.BoundaryConditionRepository.BcGroupLevel)
                if (bcg.Options.Face == Common.Enums.FaceType.West)
                    cnt += bcg.Cells.Count;

            mdl.LegacyData.NPBW = cnt;
            // Writing k back hands the advanced line position to whichever card is read next.
            ctx.Index = k;
        }

        public override void Write(CardWriteContext ctx)
        {
            StreamWriter sw = ctx.Writer;
            Model mdl = ctx.Model;

            var ocw = mdl.JsonInputData.boundary_conditions.openbc;
            // A group whose GroupCells is null counts as 0 cells. For example, west groups with 2
            // cells and with null GroupCells give cnt = 2.
            var cnt = ocw.Groups
                .Where(g => g.Face == Common.Enums.FaceType.West)
                .Sum(g => g.GroupCells?.Count ?? 0);

            // When there are no west cells, this card writes nothing.
            if (cnt > 0)
                MasterWrite.WriteLevelBoundaryGroupFromJson(sw, mdl, ocw, Common.Enums.FaceType.West);
        }
    }
}
