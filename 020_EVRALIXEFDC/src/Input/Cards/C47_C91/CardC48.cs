/*
 * Reads and writes card C48, the time-constant bottom-layer salinity, temperature, dye,
 * shellfish-larvae and toxic concentrations on south open boundaries.
 */
namespace EVRALIX.EFDC.Input.Cards.C47_C91;

using System;


using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;
using EVRALIX.Common.Enums;
using static EVRALIX.EFDC.Constants.Enums;

public class CardC48 : EfdcCard
{
    public override string CardId => "C48";
    public override string GetHeader(Model model, InputFormat fileFormat)
    {
        return OpenBcTransportHeader(model, "C48", "SOUTH", "BOTTOM");
    }

    public override void Read(CardReadContext ctx)
    {
        var model = ctx.Model;
        int i = ctx.Index;
        var lines = ctx.Lines;
        // The leading 0 here and in Write pairs with the BOTTOM header, while C50 passes 1 for the
        // surface; the index round-trips through local i because ctx.Index can't be passed by ref.
        CardHelpers.ReadOpenBoundaryTransports(ref model, ref i, lines, 0, model.LegacyData.NPBS, 0, FaceType.South, ctx.CardId);
        ctx.Index = i;
    }

    public override void Write(CardWriteContext ctx)
    {
        var obj = ctx.Model.JsonInputData.boundary_conditions.openbc;
        MasterWrite.WriteOpenBcTransportFromJson(ctx.Writer, ctx.Model, obj, FaceType.South, 0);
    }
}
