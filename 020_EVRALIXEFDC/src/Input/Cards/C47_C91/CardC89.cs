/*
 * Handles card C89, whose heading marks both fields as not used. Read only checks that the data
 * line after the card carries at least two values. One value or none logs error code 1 and leaves
 * the card unchecked, and nothing from the line is stored in the model.
 */
using System;
using System.IO;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data;
using static EVRALIX.EFDC.InputMaster;
using static EVRALIX.EFDC.MasterWrite;

namespace EVRALIX.EFDC.Input.Cards.C47_C91
{
	// ReSharper disable once InconsistentNaming
	public class CardC89 : EfdcCard
	{
		public override string CardId => "C89";
		public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
		{
			var writer = new StringWriter();

			writer.WriteLine(strSeparator);
			writer.WriteLine("C89 NOT USED");
			writer.WriteLine("*");
			writer.WriteLine("*  MMDVSFP:  NOT USED");
			writer.WriteLine("*  DMSFP:    NOT USED");
			writer.WriteLine("*");
			writer.WriteLine("C89 MMDVSFP  DMVSFP");

			return writer.ToString();
		}
		public override void Read(CardReadContext ctx)
		{
			Model model = ctx.Model;
			string value = ctx.Lines[ctx.Index];
			int errorCount = 0;

			// ctx.Index is advanced to the data line whether or not its values are accepted, so
			// the next card starts after it.
			int valueCount = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out string[] values, out string _, true);
			if (valueCount <= 1)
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

			int size = 7;
			string sizeInt = FormatInt(size);
			string sizeFloat = FormatExpG(size);
		}
	}
}
