/*
 * Reads and writes the open boundary location card for the north face. Read gives a shared helper
 * the north count and the number of entries on all faces read before it, then stores the moved
 * cursor back. Write takes the north entries from the JSON open boundary set.
 */
using EVRALIX.Common;
using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;
using System.Collections.Generic;
using static EVRALIX.EFDC.Constants.Enums;
using FaceType = EVRALIX.Common.Enums.FaceType;

namespace EVRALIX.EFDC.Input.Cards.C47_C91
{
    /// <summary>
    /// C62 — open boundary condition location descriptors for the north face.
    /// </summary>
    public class CardC62 : EfdcCard
    {
        public override string CardId => "C62";

        public override string GetHeader(Model model, InputFormat fileFormat) =>
            OpenBcLocationHeader("C62", "NORTH", "N");

        public override void Read(CardReadContext ctx)
        {
            Model model = ctx.Model;
            int lineIndex = ctx.Index;
            List<string> lines = ctx.Lines;

            // North is the last face, so the offset adds east, west and south: NPBS=4, NPBW=3 and
            // NPBE=2 give 9.
            CardHelpers.ReadOpenBoundaryConditions(ref model, ref lineIndex, lines,
                model.LegacyData.NPBN,
                model.LegacyData.NPBE + model.LegacyData.NPBW + model.LegacyData.NPBS,
                FaceType.NORTH,
                ctx.CardId);

            // Storing the cursor back lets the next card begin after the lines the helper read.
            ctx.Index = lineIndex;
        }

        public override void Write(CardWriteContext ctx)
        {
            OpenBoundaries obc = ctx.Model.JsonInputData.boundary_conditions.openbc;
            MasterWrite.WriteOpenBcLocationFromJson(ctx.Writer, obc, FaceType.NORTH);
        }
    }
}
