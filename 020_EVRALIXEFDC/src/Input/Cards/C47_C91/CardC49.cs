/*
 * Reads and writes card C49, the time-constant bottom-layer cohesive and non-cohesive sediment
 * concentrations on south open boundaries.
 */
namespace EVRALIX.EFDC.Input.Cards.C47_C91;

using System;


using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;
using EVRALIX.Common.Enums;
using static EVRALIX.EFDC.Constants.Enums;

public class CardC49 : EfdcCard
{
    public override string CardId => "C49";
    public override string GetHeader(Model model, InputFormat fileFormat)
    {
        return OpenBcSedimentHeader(model, "C49", "SOUTH", "BOTTOM");
    }

    public override void Read(CardReadContext ctx)
    {
        var model = ctx.Model;
        int i = ctx.Index;
        var lines = ctx.Lines;
        // The leading 0 here and in Write pairs with the BOTTOM header, while C51 passes 1 for the
        // surface; the index goes through local i because a property can't be passed by ref.
        CardHelpers.ReadOpenBoundarySediments(ref model, ref i, lines, 0, model.LegacyData.NPBS, 0, FaceType.South, ctx.CardId);
        ctx.Index = i;
    }

    public override void Write(CardWriteContext ctx)
    {
        var obj = ctx.Model.JsonInputData.boundary_conditions.openbc;
        MasterWrite.WriteOpenBcSedimentFromJson(ctx.Writer, ctx.Model, obj, FaceType.South, 0);
    }
}
