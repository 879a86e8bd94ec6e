/*
 * Reads and writes the open boundary transport card for the east face at the bottom layer. Read
 * sends the line list and a local cursor to a shared helper and then stores the moved cursor back.
 * Write emits the east rows from the JSON open boundary set.
 */
using EVRALIX.Common;
using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;
using System.Collections.Generic;
using static EVRALIX.EFDC.Constants.Enums;
using FaceType = EVRALIX.Common.Enums.FaceType;

namespace EVRALIX.EFDC.Input.Cards.C47_C91
{
    /// <summary>
    /// C58 — open boundary transport conditions for the east face, BOTTOM layer.
    /// </summary>
    public class CardC58 : EfdcCard
    {
        public override string CardId => "C58";

        public override string GetHeader(Model model, InputFormat fileFormat) =>
            OpenBcTransportHeader(model, "C58", "EAST", "BOTTOM");

        public override void Read(CardReadContext ctx)
        {
            Model model = ctx.Model;
            int lineIndex = ctx.Index;
            List<string> lines = ctx.Lines;

            // The leading 0 selects the bottom layer, the same value Write passes; the surface
            // card C60 passes 1. The offset NPBW + NPBS counts the faces read before east.
            CardHelpers.ReadOpenBoundaryTransports(ref model, ref lineIndex, lines,
                0,
                model.LegacyData.NPBE,
                model.LegacyData.NPBW + model.LegacyData.NPBS,
                FaceType.EAST,
                ctx.CardId);

            // The helper moved only the local copy, so the context must be updated here.
            ctx.Index = lineIndex;
        }

        public override void Write(CardWriteContext ctx)
        {
            OpenBoundaries obc = ctx.Model.JsonInputData.boundary_conditions.openbc;
            MasterWrite.WriteOpenBcTransportFromJson(ctx.Writer, ctx.Model, obc, FaceType.EAST, 0);
        }
    }
}
