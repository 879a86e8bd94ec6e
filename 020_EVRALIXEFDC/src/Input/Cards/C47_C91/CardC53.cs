/*
 * Reads and writes card C53, the time-constant bottom-layer salinity, temperature, dye,
 * shellfish-larvae and toxic concentrations on west open boundaries.
 */
namespace EVRALIX.EFDC.Input.Cards.C47_C91;

using System;


using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;
using EVRALIX.Common.Enums;
using static EVRALIX.EFDC.Constants.Enums;

public class CardC53 : EfdcCard
{
    public override string CardId => "C53";
    public override string GetHeader(Model model, InputFormat fileFormat)
    {
        return OpenBcTransportHeader(model, "C53", "WEST", "BOTTOM");
    }

    public override void Read(CardReadContext ctx)
    {
        var model = ctx.Model;
        int i = ctx.Index;
        var lines = ctx.Lines;
        // 0 selects the bottom, matching the header and Write; NPBW and NPBS take the slots where
        // the south card C48 passes NPBS and 0.
        CardHelpers.ReadOpenBoundaryTransports(ref model, ref i, lines, 0, model.LegacyData.NPBW, model.LegacyData.NPBS, FaceType.West, ctx.CardId);
        ctx.Index = i;
    }

    public override void Write(CardWriteContext ctx)
    {
        var obj = ctx.Model.JsonInputData.boundary_conditions.openbc;
        MasterWrite.WriteOpenBcTransportFromJson(ctx.Writer, ctx.Model, obj, FaceType.West, 0);
    }
}
