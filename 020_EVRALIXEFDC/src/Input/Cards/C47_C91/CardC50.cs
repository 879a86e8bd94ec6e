/*
 * Reads and writes card C50, the time-constant surface-layer salinity, temperature, dye,
 * shellfish-larvae and toxic concentrations on south open boundaries.
 */
namespace EVRALIX.EFDC.Input.Cards.C47_C91;

using System;


using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;
using EVRALIX.Common.Enums;
using static EVRALIX.EFDC.Constants.Enums;

public class CardC50 : EfdcCard
{
    public override string CardId => "C50";
    public override string GetHeader(Model model, InputFormat fileFormat)
    {
        return OpenBcTransportHeader(model, "C50", "SOUTH", "SURFACE");
    }

    public override void Read(CardReadContext ctx)
    {
        var model = ctx.Model;
        int i = ctx.Index;
        var lines = ctx.Lines;
        // The leading 1 here and in Write pairs with the SURFACE header, while C48 passes 0 for
        // the bottom; ctx.Index is copied to i and back since a property can't be passed by ref.
        CardHelpers.ReadOpenBoundaryTransports(ref model, ref i, lines, 1, model.LegacyData.NPBS, 0, FaceType.South, ctx.CardId);
        ctx.Index = i;
    }

    public override void Write(CardWriteContext ctx)
    {
        var obj = ctx.Model.JsonInputData.boundary_conditions.openbc;
        MasterWrite.WriteOpenBcTransportFromJson(ctx.Writer, ctx.Model, obj, FaceType.South, 1);
    }
}
