/*
 * Reads and writes the open boundary transport card for the north face at the bottom layer. Read
 * sends the line list and a local cursor to a shared helper and stores the moved cursor back.
 * Write builds the north rows from the JSON open boundary set.
 */
using EVRALIX.Common;
using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;
using System.Collections.Generic;
using static EVRALIX.EFDC.Constants.Enums;
using FaceType = EVRALIX.Common.Enums.FaceType;

namespace EVRALIX.EFDC.Input.Cards.C47_C91
{
    /// <summary>
    /// C63 — open boundary transport conditions for the north face, BOTTOM layer.
    /// </summary>
    public class CardC63 : EfdcCard
    {
        public override string CardId => "C63";

        public override string GetHeader(Model model, InputFormat fileFormat) =>
            OpenBcTransportHeader(model, "C63", "NORTH", "BOTTOM");

        public override void Read(CardReadContext ctx)
        {
            Model model = ctx.Model;
            int lineIndex = ctx.Index;
            List<string> lines = ctx.Lines;

            // Layer 0 is the bottom; C65 is the surface card. The offset is the sum of the east,
            // west and south counts, since those faces come before north.
            CardHelpers.ReadOpenBoundaryTransports(ref model, ref lineIndex, lines,
                0,
                model.LegacyData.NPBN,
                model.LegacyData.NPBE + model.LegacyData.NPBW + model.LegacyData.NPBS,
                FaceType.NORTH,
                ctx.CardId);

            // The helper moved a local copy because a property cannot be passed by ref.
            ctx.Index = lineIndex;
        }

        public override void Write(CardWriteContext ctx)
        {
            OpenBoundaries obc = ctx.Model.JsonInputData.boundary_conditions.openbc;
            MasterWrite.WriteOpenBcTransportFromJson(ctx.Writer, ctx.Model, obc, FaceType.NORTH, 0);
        }
    }
}
