/*
 * Reads and writes card C55, the time-constant surface-layer salinity, temperature, dye,
 * shellfish-larvae and toxic concentrations on west open boundaries.
 */
namespace EVRALIX.EFDC.Input.Cards.C47_C91;

using System;


using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;
using EVRALIX.Common.Enums;
using static EVRALIX.EFDC.Constants.Enums;

public class CardC55 : EfdcCard
{
    public override string CardId => "C55";
    public override string GetHeader(Model model, InputFormat fileFormat)
    {
        return OpenBcTransportHeader(model, "C55", "WEST", "SURFACE");
    }

    public override void Read(CardReadContext ctx)
    {
        var model = ctx.Model;
        int i = ctx.Index;
        var lines = ctx.Lines;
        // 1 selects the surface, matching the header and Write; NPBW and NPBS take the slots where
        // the south card C50 passes NPBS and 0.
        CardHelpers.ReadOpenBoundaryTransports(ref model, ref i, lines, 1, model.LegacyData.NPBW, model.LegacyData.NPBS, FaceType.West, ctx.CardId);
        ctx.Index = i;
    }

    public override void Write(CardWriteContext ctx)
    {
        var obj = ctx.Model.JsonInputData.boundary_conditions.openbc;
        MasterWrite.WriteOpenBcTransportFromJson(ctx.Writer, ctx.Model, obj, FaceType.West, 1);
    }
}
