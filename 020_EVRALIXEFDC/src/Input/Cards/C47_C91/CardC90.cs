/*
 * Handles card C90, whose four heading fields are marked not used. Read checks the data line's
 * length and then overwrites the shared NetcdfOut settings with fixed values: a single file
 * spanning the run window, output disabled, compression level 0 and no rotation. It also resets
 * the model's base time to midnight. CardC91 and CardC91A write into the same NetcdfOut object, so
 * whichever card is read last decides the final values.
 */
using System;
using System.IO;
using System.Linq;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data;
using EVRALIX.Data.InputDataModels;
using static EVRALIX.EFDC.InputMaster;
using static EVRALIX.EFDC.MasterWrite;
using Linkages = EVRALIX.Data.InputDataModels.Linkages;

namespace EVRALIX.EFDC.Input.Cards.C47_C91
{
	// ReSharper disable once InconsistentNaming
	public class CardC90 : EfdcCard
	{
		public override string CardId => "C90";
		public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
		{
			var writer = new StringWriter();

			writer.WriteLine(strSeparator);
			writer.WriteLine("C90 NOT USED");
			writer.WriteLine("*");
			writer.WriteLine("*  MMLVSFP: NOT USED");
			writer.WriteLine("*  TIMVSFP: NOT USED");
			writer.WriteLine("*  IVSFP:   NOT USED");
			writer.WriteLine("*  JVSFP:   NOT USED");
			writer.WriteLine("*");
			writer.WriteLine("C90 MMLVSFP TIMVSFP   IVSFP   JVSFP");

			return writer.ToString();
		}
		public override void Read(CardReadContext ctx)
		{
			Model model = ctx.Model;
			string value = ctx.Lines[ctx.Index];
			int errorCount = 0;

			// When the heading is the last line, Read returns before advancing ctx.Index. No error
			// is logged, the card is not checked in and none of the settings below are applied.
			if (ctx.Index + 1 >= ctx.Lines.Count) return;

			int valueCount = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out string[] values, out string _, true);
			// Three or fewer values log error code 1, yet the settings below are still applied.
			if (valueCount <= 3)
			{
				++errorCount;
				AddToErrorLog(ctx.CardId, 1, 1);
			}

			if (errorCount == 0)
				AddToCheckin(ctx.CardId);

			Linkages.NetcdfOut header = model.JsonInputData.Linkages.NetcdfOut;
			header.Type = 1;
			// Begin and End are rounded to five decimals, e.g. a start time of 0.1234567 becomes
			// 0.12346.
			header.Begin = Math.Round(model.JsonInputData.RunControl.Timing.StartTime, 5);
			header.End = Math.Round(model.JsonInputData.RunControl.Timing.EndTime, 5);
			header.Enable = false;
			model.JsonInputData.Linkages.NetcdfOut.Deflev = 0;
			header.Rota = 0;
			model.JsonInputData.Linkages.NetcdfOut.Blk = -999;
			model.Timing.BASETIME = "00:00:00";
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
