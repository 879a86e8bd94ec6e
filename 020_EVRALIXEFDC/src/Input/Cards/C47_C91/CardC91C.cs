/*
 * Reads and writes card C91C: five integer switches for array output (invariant, hydrodynamics,
 * turbulence, thermal and eutrophication) stored in Explorer.Arrays.Params of the JSON input data.
 * Read assigns them only when the data line splits into exactly five values. Any other count
 * leaves the current settings unchanged, and the card is checked in either way. Write emits the
 * five switches in seven-character columns in the same order.
 */
using System.IO;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data;
using static EVRALIX.EFDC.InputMaster;
using EVRALIX.Common;

namespace EVRALIX.EFDC.Input.Cards.C47_C91
{
	public class CardC91C : EfdcCard
	{
		public override string CardId => "C91C";
		public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
		{
			var writer = new StringWriter();

			writer.WriteLine(strSeparator);
			writer.WriteLine("C91C OPTIONS FOR ARRAY OUT OUTPUT");
			writer.WriteLine("*");
			writer.WriteLine("*  IS_ARRAY_OUT(I)  OPTION FOR OUTPUT, I=1:5");
			writer.WriteLine("*                 = 0: NO");
			writer.WriteLine("*                 = 1: YES");
			writer.WriteLine("*");
			writer.WriteLine("C91C  INVAR  HYD    TURB   HEAT   WQ");

			return writer.ToString();
		}
		public override void Read(CardReadContext ctx)
		{
			Model model = ctx.Model;
			string value = ctx.Lines[ctx.Index];
			int errorCount = 0;

			int valueCount = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out string[] values, out string _, true);
			// Exactly five values are required, so a line with four or six values leaves every
			// switch as it was.
			if (values.Length == 5)
			{
				// These parses sit outside any try block, so an exception from Parse.ParseInt
				// leaves Read before the card is checked in.
				model.JsonInputData.Linkages.Explorer.Arrays.Params.Invariant	   = Parse.ParseInt(values[0], model.JsonInputData.Linkages.Explorer.Arrays.Params.Invariant);
				model.JsonInputData.Linkages.Explorer.Arrays.Params.Hydrodynamics  = Parse.ParseInt(values[1], model.JsonInputData.Linkages.Explorer.Arrays.Params.Hydrodynamics);
				model.JsonInputData.Linkages.Explorer.Arrays.Params.Turbulence	   = Parse.ParseInt(values[2], model.JsonInputData.Linkages.Explorer.Arrays.Params.Turbulence);
				model.JsonInputData.Linkages.Explorer.Arrays.Params.Thermal		   = Parse.ParseInt(values[3], model.JsonInputData.Linkages.Explorer.Arrays.Params.Thermal);
				model.JsonInputData.Linkages.Explorer.Arrays.Params.Eutrophication = Parse.ParseInt(values[4], model.JsonInputData.Linkages.Explorer.Arrays.Params.Eutrophication);
			}

			if (errorCount == 0)
				AddToCheckin(ctx.CardId);
		}

		public override void Write(CardWriteContext ctx)
		{
			StreamWriter writer = ctx.Writer;
			Model model = ctx.Model;

			// Each switch is right-aligned in seven characters, e.g. 1 is written as "      1".
			writer.Write("{0,7}", model.JsonInputData.Linkages.Explorer.Arrays.Params.Invariant);
			writer.Write("{0,7}", model.JsonInputData.Linkages.Explorer.Arrays.Params.Hydrodynamics);
			writer.Write("{0,7}", model.JsonInputData.Linkages.Explorer.Arrays.Params.Turbulence);
			writer.Write("{0,7}", model.JsonInputData.Linkages.Explorer.Arrays.Params.Thermal);
			writer.Write("{0,7}", model.JsonInputData.Linkages.Explorer.Arrays.Params.Eutrophication);
			writer.WriteLine();
		}
	}
}
