/*
 * Reads and writes card C52, the cell locations and time-series IDs of concentration boundaries on
 * west open boundaries.
 */
namespace EVRALIX.EFDC.Input.Cards.C47_C91;

using System;


using EVRALIX.Data.InputDataModels.BoundaryConditions.OpenBoundary;
using EVRALIX.Common.Enums;
using static EVRALIX.EFDC.Constants.Enums;

public class CardC52 : EfdcCard
{
    public override string CardId => "C52";
    public override string GetHeader(Model model, InputFormat fileFormat)
    {
        // The letter W is appended to every column name, giving IBBW, JBBW and so on through
        // NSNSERW.
        return OpenBcLocationHeader("C52", "WEST", "W");
    }

    public override void Read(CardReadContext ctx)
    {
        var model = ctx.Model;
        int i = ctx.Index;
        var lines = ctx.Lines;
        // NPBW is passed where the south card C47 passes NPBS, and NPBS fills the slot where C47
        // passes 0.
        CardHelpers.ReadOpenBoundaryConditions(ref model, ref i, lines, model.LegacyData.NPBW, model.LegacyData.NPBS, FaceType.West, ctx.CardId);
        ctx.Index = i;
    }

    public override void Write(CardWriteContext ctx)
    {
        var obj = ctx.Model.JsonInputData.boundary_conditions.openbc;
        MasterWrite.WriteOpenBcLocationFromJson(ctx.Writer, obj, FaceType.West);
    }
}
