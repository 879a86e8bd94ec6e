/*
 * Reads and writes the open boundary sediment card for the east face at the surface layer. Read
 * passes the line list and a local cursor to a shared helper, then stores the moved cursor back.
 * Write builds the rows from the JSON open boundary set.
 */
using EVRALIX.Common;
using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;
using System.Collections.Generic;
using static EVRALIX.EFDC.Constants.Enums;
using FaceType = EVRALIX.Common.Enums.FaceType;

namespace EVRALIX.EFDC.Input.Cards.C47_C91
{
    /// <summary>
    /// C61 — open boundary sediment transport conditions for the east face, SURFACE layer.
    /// </summary>
    public class CardC61 : EfdcCard
    {
        public override string CardId => "C61";

        public override string GetHeader(Model model, InputFormat fileFormat) =>
            OpenBcSedimentHeader(model, "C61", "EAST", "SURFACE");

        public override void Read(CardReadContext ctx)
        {
            Model model = ctx.Model;
            int lineIndex = ctx.Index;
            List<string> lines = ctx.Lines;

            // Layer 1 is the surface, matching Write, while C59 uses 0 for the bottom. The offset
            // NPBW + NPBS counts the south and west entries ahead of east.
            CardHelpers.ReadOpenBoundarySediments(ref model, ref lineIndex, lines,
                1,
                model.LegacyData.NPBE,
                model.LegacyData.NPBW + model.LegacyData.NPBS,
                FaceType.EAST,
                ctx.CardId);

            // The local cursor holds the helper's progress, so it is copied back to the context.
            ctx.Index = lineIndex;
        }

        public override void Write(CardWriteContext ctx)
        {
            OpenBoundaries obc = ctx.Model.JsonInputData.boundary_conditions.openbc;
            MasterWrite.WriteOpenBcSedimentFromJson(ctx.Writer, ctx.Model, obc, FaceType.EAST, 1);
        }
    }
}
