/*
 * Reads and writes the open boundary sediment card for the north face at the surface layer. Read
 * passes the line list and a local cursor to a shared helper and stores the moved cursor back.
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
    /// C66 — open boundary sediment transport conditions for the north face, SURFACE layer.
    /// </summary>
    public class CardC66 : EfdcCard
    {
        public override string CardId => "C66";

        public override string GetHeader(Model model, InputFormat fileFormat) =>
            OpenBcSedimentHeader(model, "C66", "NORTH", "SURFACE");

        public override void Read(CardReadContext ctx)
        {
            Model model = ctx.Model;
            int lineIndex = ctx.Index;
            List<string> lines = ctx.Lines;

            // Layer 1 is the surface, and C64 is the bottom twin. The offset NPBE + NPBW + NPBS is
            // the number of entries on the faces read before north.
            CardHelpers.ReadOpenBoundarySediments(ref model, ref lineIndex, lines,
                1,
                model.LegacyData.NPBN,
                model.LegacyData.NPBE + model.LegacyData.NPBW + model.LegacyData.NPBS,
                FaceType.NORTH,
                ctx.CardId);

            // Copying the cursor back moves the context past the lines this card used.
            ctx.Index = lineIndex;
        }

        public override void Write(CardWriteContext ctx)
        {
            OpenBoundaries obc = ctx.Model.JsonInputData.boundary_conditions.openbc;
            MasterWrite.WriteOpenBcSedimentFromJson(ctx.Writer, ctx.Model, obc, FaceType.NORTH, 1);
        }
    }
}
