/*
 * Steps past the seven data lines of the C74 card, which the header marks as not used, and checks
 * how many values each line has without storing any of them.
 */
using System;
using System.IO;
using EVRALIX.Common;
using static EVRALIX.EFDC.Constants;

namespace EVRALIX.EFDC.Input.Cards.C47_C91
{
	public class CardC74:EfdcCard
	{
		public override string CardId { get => "C74"; }
		public override string GetHeader(Model model, Enums.InputFormat fileFormat)
		{
			StringWriter sw = new StringWriter();
			sw.WriteLine(strSeparator);
			sw.WriteLine("C74  NOT USED");
			sw.WriteLine("*");
			sw.WriteLine("*  ISECSPV:  NOT USED");
			sw.WriteLine("*");
			sw.WriteLine("*  NPSPV:    NOT USED");
			sw.WriteLine("*  ISSPV:    NOT USED");
			sw.WriteLine("*");
			sw.WriteLine("*  ISRSPV:   NOT USED");
			sw.WriteLine("*  ISHPLTV:  NOT USED");
			sw.WriteLine("*");
			sw.WriteLine("*");
			sw.WriteLine("*");
			sw.WriteLine("C74 ISECSPV   NPSPV   ISSPV  ISRSPV ISHPLTV");
			return sw.ToString();
		}

		/// <summary>
		/// Each of the seven lines must have at least five values; a line with four or fewer is
		/// logged with code 1.
		/// </summary>
		public override void Read(CardReadContext ctx)
		{
			var model = ctx.Model;
			string line = ctx.Lines[ctx.Index];
			int error = 0;
			for (int i = 0; i < 7; i++)
			{
				// ctx.Index ends on the seventh data line whether or not any line was short.
				ctx.Index++;
				int n = InputUtilities.ParseDataLine(ctx.Lines[ctx.Index], out var data, out _, true);

				if (n <= 4)
				{
					error++;
					InputMaster.AddToErrorLog(ctx.CardId, 1, 1);
				}

				// A check-in is recorded for each line until the first short line; after that,
				// error stays nonzero for the remaining lines.
				if (error == 0) InputMaster.AddToCheckin(ctx.CardId);
			}
		}

		public override void Write(CardWriteContext ctx)
		{
			var sw = ctx.Writer;
			var model = ctx.Model;
			int numSp = 7;
			string fs = MasterWrite.FormatInt(numSp);
			string[] sname = new string[] { "SAL ", "TEM ", "DYE ", "SFL ", "TOX ", "SED ", "SND " };

		}
	}
}
