/*
 * Reads and writes card C47, the row-per-cell locations and time-series IDs of concentration
 * boundaries on south open boundaries, and builds its header from OpenBcLocationHeader.
 */
namespace EVRALIX.EFDC.Input.Cards.C47_C91;

using System;


using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;
using EVRALIX.Common.Enums;
using static EVRALIX.EFDC.Constants.Enums;

public class CardC47 : EfdcCard
{
    public override string CardId => "C47";
    public override string GetHeader(Model model, InputFormat fileFormat)
    {
        return OpenBcLocationHeader("C47", "SOUTH", "S");
    }

    public override void Read(CardReadContext ctx)
    {
        var model = ctx.Model;
        int i = ctx.Index;
        var lines = ctx.Lines;
        // A property can't be passed by ref, so the index goes through local i and is stored back
        // afterwards; the 0 after NPBS is the slot where the west cards pass NPBS.
        CardHelpers.ReadOpenBoundaryConditions(ref model, ref i, lines, model.LegacyData.NPBS, 0, FaceType.South, ctx.CardId);
        ctx.Index = i;
    }

    public override void Write(CardWriteContext ctx)
    {
        var obj = ctx.Model.JsonInputData.boundary_conditions.openbc;
        MasterWrite.WriteOpenBcLocationFromJson(ctx.Writer, obj, FaceType.South);
    }
}
