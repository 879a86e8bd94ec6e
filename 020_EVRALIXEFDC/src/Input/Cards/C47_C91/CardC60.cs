/*
 * Reads and writes the open boundary transport card for the east face at the surface layer. Read
 * gives a shared helper the line list, a local cursor, the east count and the offset of the faces
 * before it, then stores the cursor back. Write takes its rows from the JSON open boundary set.
 */
using EVRALIX.Common;
using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;
using System.Collections.Generic;
using static EVRALIX.EFDC.Constants.Enums;
using FaceType = EVRALIX.Common.Enums.FaceType;

namespace EVRALIX.EFDC.Input.Cards.C47_C91
{
    /// <summary>
    /// C60 — open boundary transport conditions for the east face, SURFACE layer.
    /// </summary>
    public class CardC60 : EfdcCard
    {
        public override string CardId => "C60";

        public override string GetHeader(Model model, InputFormat fileFormat) =>
            OpenBcTransportHeader(model, "C60", "EAST", "SURFACE");

        public override void Read(CardReadContext ctx)
        {
            Model model = ctx.Model;
            int lineIndex = ctx.Index;
            List<string> lines = ctx.Lines;

            // Layer 1 is the surface; C58 is the same card with 0. The offset of NPBW + NPBS is
            // the number of south and west entries.
            CardHelpers.ReadOpenBoundaryTransports(ref model, ref lineIndex, lines,
                1,
                model.LegacyData.NPBE,
                model.LegacyData.NPBW + model.LegacyData.NPBS,
                FaceType.EAST,
                ctx.CardId);

            // Without this the cursor on the context would stay at this card's header.
            ctx.Index = lineIndex;
        }

        public override void Write(CardWriteContext ctx)
        {
            OpenBoundaries obc = ctx.Model.JsonInputData.boundary_conditions.openbc;
            MasterWrite.WriteOpenBcTransportFromJson(ctx.Writer, ctx.Model, obc, FaceType.EAST, 1);
        }
    }
}
