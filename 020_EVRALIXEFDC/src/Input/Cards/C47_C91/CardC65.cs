/*
 * Reads and writes the open boundary transport card for the north face at the surface layer. Read
 * gives a shared helper the line list, a local cursor, the north count and the offset of the
 * earlier faces, then stores the cursor back. Write builds its rows from the JSON open boundary
 * set.
 */
using EVRALIX.Common;
using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;
using System.Collections.Generic;
using static EVRALIX.EFDC.Constants.Enums;
using FaceType = EVRALIX.Common.Enums.FaceType;

namespace EVRALIX.EFDC.Input.Cards.C47_C91
{
    /// <summary>
    /// C65 — open boundary transport conditions for the north face, SURFACE layer.
    /// </summary>
    public class CardC65 : EfdcCard
    {
        public override string CardId => "C65";

        public override string GetHeader(Model model, InputFormat fileFormat) =>
            OpenBcTransportHeader(model, "C65", "NORTH", "SURFACE");

        public override void Read(CardReadContext ctx)
        {
            Model model = ctx.Model;
            int lineIndex = ctx.Index;
            List<string> lines = ctx.Lines;

            // Layer 1 is the surface, the twin of C63 with 0. The offset adds east, west and
            // south, so 1, 2 and 3 entries give 6.
            CardHelpers.ReadOpenBoundaryTransports(ref model, ref lineIndex, lines,
                1,
                model.LegacyData.NPBN,
                model.LegacyData.NPBE + model.LegacyData.NPBW + model.LegacyData.NPBS,
                FaceType.NORTH,
                ctx.CardId);

            // The context is updated from the local copy that the helper moved forward.
            ctx.Index = lineIndex;
        }

        public override void Write(CardWriteContext ctx)
        {
            OpenBoundaries obc = ctx.Model.JsonInputData.boundary_conditions.openbc;
            MasterWrite.WriteOpenBcTransportFromJson(ctx.Writer, ctx.Model, obc, FaceType.NORTH, 1);
        }
    }
}
