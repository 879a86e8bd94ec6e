/*
 * Reads and writes card C88, a single integer switch for high-frequency time-series output, which
 * is kept as the boolean HighFrequency.TimeSeries.Enable in the JSON input data. Read takes the
 * data line after the card heading. It logs error code 1 when that line has no values and code 2
 * when the first value fails to parse, and checks the card in only when neither happened. Write
 * puts the flag back as 1 or 0.
 */
using System;
using System.IO;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data;
using static EVRALIX.EFDC.InputMaster;
using static EVRALIX.EFDC.MasterWrite;
using EVRALIX.Common;

namespace EVRALIX.EFDC.Input.Cards.C47_C91
{
	// ReSharper disable once InconsistentNaming
	public class CardC88 : EfdcCard
	{
		public override string CardId => "C88";
		public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
		{
			var writer = new StringWriter();

			writer.WriteLine(strSeparator);
			writer.WriteLine("C88  High frequency output for specific locations and times");
			writer.WriteLine("*");
			writer.WriteLine("* HFREOUT:  1 use high frequency dates for output");
			writer.WriteLine("*           0 specific output option is not used");
			writer.WriteLine("*");
			writer.WriteLine("C88 HFREOUT");

			return writer.ToString();
		}
		public override void Read(CardReadContext ctx)
		{
			Model model = ctx.Model;
			string value = ctx.Lines[ctx.Index];
			int errorCount = 0;

			// The pre-increment moves ctx.Index onto the data line, so reading resumes after it
			// even when the line is rejected.
			int valueCount = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out string[] values, out string _, true);
			if (valueCount > 0)
			{
				try
				{
					// Only the value 1 enables the option; 0, 2 or -1 all leave it disabled.
					model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Enable = Parse.ParseInt(values[0]) == 1;
				}
				catch
				{
					++errorCount;
					AddToErrorLog(ctx.CardId, 1, 2);
				}
			}
			else
			{
				++errorCount;
				AddToErrorLog(ctx.CardId, 1, 1);
			}

			if (errorCount == 0)
				AddToCheckin(ctx.CardId);
		}

		public override void Write(CardWriteContext ctx)
		{
			StreamWriter writer = ctx.Writer;
			Model model = ctx.Model;

			// Four spaces and then a right-aligned five-character field, e.g. true is written as "
			// 1".
			writer.WriteLine("    {0,5:D}", model.JsonInputData.Linkages.Explorer.HighFrequency.TimeSeries.Enable ? 1 : 0);
		}
	}
}
