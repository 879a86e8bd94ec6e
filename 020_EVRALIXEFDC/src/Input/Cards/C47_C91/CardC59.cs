/*
 * Reads and writes the open boundary sediment card for the east face at the bottom layer. Read
 * hands the line list and a local cursor to a shared helper and stores the moved cursor back.
 * Write draws the east rows from the JSON open boundary set.
 */
using EVRALIX.Common;
using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;
using System.Collections.Generic;
using static EVRALIX.EFDC.Constants.Enums;
using FaceType = EVRALIX.Common.Enums.FaceType;

namespace EVRALIX.EFDC.Input.Cards.C47_C91
{
    /// <summary>
    /// C59 — open boundary sediment transport conditions for the east face, BOTTOM layer.
    /// </summary>
    public class CardC59 : EfdcCard
    {
        public override string CardId => "C59";

        public override string GetHeader(Model model, InputFormat fileFormat) =>
            OpenBcSedimentHeader(model, "C59", "EAST", "BOTTOM");

        public override void Read(CardReadContext ctx)
        {
            Model model = ctx.Model;
            int lineIndex = ctx.Index;
            List<string> lines = ctx.Lines;

            // Layer 0 is the bottom, and Write uses the same value. The offset NPBW + NPBS places
            // east after south and west, so NPBS=1 and NPBW=2 give 3.
            CardHelpers.ReadOpenBoundarySediments(ref model, ref lineIndex, lines,
                0,
                model.LegacyData.NPBE,
                model.LegacyData.NPBW + model.LegacyData.NPBS,
                FaceType.EAST,
                ctx.CardId);

            // Storing the cursor back keeps the next card from reading these lines again.
            ctx.Index = lineIndex;
        }

        public override void Write(CardWriteContext ctx)
        {
            OpenBoundaries obc = ctx.Model.JsonInputData.boundary_conditions.openbc;
            MasterWrite.WriteOpenBcSedimentFromJson(ctx.Writer, ctx.Model, obc, FaceType.EAST, 0);
        }
    }
}
