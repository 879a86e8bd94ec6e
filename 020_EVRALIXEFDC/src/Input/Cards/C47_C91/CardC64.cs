/*
 * Reads and writes the open boundary sediment card for the north face at the bottom layer. Read
 * hands the line list and a local cursor to a shared helper, then stores the moved cursor back.
 * Write emits the north rows from the JSON open boundary set.
 */
using EVRALIX.Common;
using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;
using System.Collections.Generic;
using static EVRALIX.EFDC.Constants.Enums;
using FaceType = EVRALIX.Common.Enums.FaceType;

namespace EVRALIX.EFDC.Input.Cards.C47_C91
{
    /// <summary>
    /// C64 — open boundary sediment transport conditions for the north face, BOTTOM layer.
    /// </summary>
    public class CardC64 : EfdcCard
    {
        public override string CardId => "C64";

        public override string GetHeader(Model model, InputFormat fileFormat) =>
            OpenBcSedimentHeader(model, "C64", "NORTH", "BOTTOM");

        public override void Read(CardReadContext ctx)
        {
            Model model = ctx.Model;
            int lineIndex = ctx.Index;
            List<string> lines = ctx.Lines;

            // Layer 0 selects the bottom, the same value Write passes. The offset NPBE + NPBW +
            // NPBS places north after the other three faces.
            CardHelpers.ReadOpenBoundarySediments(ref model, ref lineIndex, lines,
                0,
                model.LegacyData.NPBN,
                model.LegacyData.NPBE + model.LegacyData.NPBW + model.LegacyData.NPBS,
                FaceType.NORTH,
                ctx.CardId);

            // Without this write-back, the following card would read these sediment lines again.
            ctx.Index = lineIndex;
        }

        public override void Write(CardWriteContext ctx)
        {
            OpenBoundaries obc = ctx.Model.JsonInputData.boundary_conditions.openbc;
            MasterWrite.WriteOpenBcSedimentFromJson(ctx.Writer, ctx.Model, obc, FaceType.NORTH, 0);
        }
    }
}
