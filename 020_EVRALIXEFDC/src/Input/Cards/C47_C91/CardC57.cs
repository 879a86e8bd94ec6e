/*
 * Reads and writes the open boundary location card for the east face. Read gives a shared helper
 * the east count and the number of entries on the faces read before it, then stores the moved
 * cursor back. Write takes the east entries from the JSON open boundary set.
 */
using EVRALIX.Common;
using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;
using System.Collections.Generic;
using static EVRALIX.EFDC.Constants.Enums;
using FaceType = EVRALIX.Common.Enums.FaceType;

namespace EVRALIX.EFDC.Input.Cards.C47_C91
{
    /// <summary>
    /// C57 — open boundary condition location descriptors for the east face.
    /// </summary>
    public class CardC57 : EfdcCard
    {
        public override string CardId => "C57";

        public override string GetHeader(Model model, InputFormat fileFormat) =>
            OpenBcLocationHeader("C57", "EAST", "E");

        public override void Read(CardReadContext ctx)
        {
            Model model = ctx.Model;
            int lineIndex = ctx.Index;
            List<string> lines = ctx.Lines;

            // West and south come before east, so with NPBS=2 and NPBW=3 the second count is 5.
            CardHelpers.ReadOpenBoundaryConditions(ref model, ref lineIndex, lines,
                model.LegacyData.NPBE,
                model.LegacyData.NPBW + model.LegacyData.NPBS,
                FaceType.EAST,
                ctx.CardId);

            // Without this write-back, the next card would read again the lines this helper just
            // used.
            ctx.Index = lineIndex;
        }

        public override void Write(CardWriteContext ctx)
        {
            OpenBoundaries obc = ctx.Model.JsonInputData.boundary_conditions.openbc;
            MasterWrite.WriteOpenBcLocationFromJson(ctx.Writer, obc, FaceType.EAST);
        }
    }
}
