/*
 * Reads and writes the open boundary sediment card for the west face at the surface layer. Read
 * passes the shared line list and a local cursor to a helper and then stores the moved cursor back
 * on the context. Write builds its rows from the JSON open boundary set, not from the legacy
 * counts that Read uses.
 */
using EVRALIX.Common;
using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;
using System.Collections.Generic;
using static EVRALIX.EFDC.Constants.Enums;
using FaceType = EVRALIX.Common.Enums.FaceType;

namespace EVRALIX.EFDC.Input.Cards.C47_C91
{
    /// <summary>
    /// C56 — open boundary sediment conditions for the west face, SURFACE layer.
    /// </summary>
    public class CardC56 : EfdcCard
    {
        public override string CardId => "C56";

        public override string GetHeader(Model model, InputFormat fileFormat) =>
            OpenBcSedimentHeader(model, "C56", "WEST", "SURFACE");

        public override void Read(CardReadContext ctx)
        {
            Model model = ctx.Model;
            int lineIndex = ctx.Index;
            List<string> lines = ctx.Lines;

            // Layer 1 marks the surface. The last count is the sum of the faces ahead of this one
            // in the order south, west, east, north that these cards share; for west that is only
            // NPBS.
            CardHelpers.ReadOpenBoundarySediments(ref model, ref lineIndex, lines,
                1,
                model.LegacyData.NPBW,
                model.LegacyData.NPBS,
                FaceType.WEST,
                ctx.CardId);

            // A property cannot be passed by ref, so the helper moved a local copy; storing it
            // back makes the next card start after these lines.
            ctx.Index = lineIndex;
        }

        public override void Write(CardWriteContext ctx)
        {
            OpenBoundaries obc = ctx.Model.JsonInputData.boundary_conditions.openbc;
            MasterWrite.WriteOpenBcSedimentFromJson(ctx.Writer, ctx.Model, obc, FaceType.WEST, 1);
        }
    }
}
