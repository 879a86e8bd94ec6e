/*
 * Reads and writes card C91B: 25 integer flags choosing which quantities go to NetCDF output, held
 * in model.NetCDFBase.Flags. Read clears the flags and then, unless either heading check on
 * ctx.Lines succeeds, parses them in one of two layouts picked by ProjEEVer. From 12.0 up, 25
 * values map to the slots in order. Below 12.0, 12 values map to selected slots. Write always
 * emits all 25 flags in the heading's column order.
 */
using System;
using System.IO;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data;
using static EVRALIX.EFDC.InputMaster;
using EVRALIX.Common;

namespace EVRALIX.EFDC.Input.Cards.C47_C91
{
	public class CardC91B : EfdcCard
	{
		public override string CardId => "C91B";
		public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
		{
			var writer = new StringWriter();

			writer.WriteLine(strSeparator);
			writer.WriteLine("C91B OPTIONS FOR NETCDF OUTPUT");
			writer.WriteLine("*");
			writer.WriteLine("*  IS_NC_OUT(I)   OPTION FOR OUTPUT, I=1:25");
			writer.WriteLine("*                 = 0: NO");
			writer.WriteLine("*                 = 1: YES");
			writer.WriteLine("*");
			writer.WriteLine("*     G  S  W  W  P  R  E  G  S  W  J  D  T  B  I  S  D  S  S  B  B  B  B  T  B");
			writer.WriteLine("*     R  H  A  I  R  A  V  W  T  /  E  R  E  T  C  A  Y  E  N  E  S  S  L  O  T");
			writer.WriteLine("*     I  E  V  N  E  I  A  A  R  R  T  I  M  E  E  L  E  D  D  L  E  N  O  X  O");
			writer.WriteLine("*     D  A  E  D  S  N  P  T  U  E  P  F  P  M     T           V  D  D  A     X");
			writer.WriteLine("C91B  1  2  3  4  5  6  7  8  9 10 11 12 13 14 15 16 17 18 19 20 21 22 23 24 25");

			return writer.ToString();
		}
		public override void Read(CardReadContext ctx)
		{
			Model model = ctx.Model;
			string value = ctx.Lines[ctx.Index];
			int errorCount = 0;

			int valueCount = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out string[] values, out string _, true);
			// Clearing runs before any check. Flags must therefore hold at least 50 elements, and
			// a skipped or rejected line leaves every flag zero. After a parse exception, only the
			// slots filled before the throw are nonzero.
			Array.Clear(model.NetCDFBase.Flags, 0, 50);
			// When either heading check succeeds, nothing is parsed, and the card is still checked
			// in with all flags zero.
			if (!StringHelpers.containString(ctx.Lines, "NCDFOUT", "DEFLEV")&&!StringHelpers.containString(ctx.Lines, "SAL", "TEM"))
			{
				if (model.ProjEEVer >= 12.0)
				{
					if (valueCount >= 25)
					{
						try
						{
							// Value i goes to slot i, so the data line must list the flags in the
							// heading's order.
							for (int i = 0; i < 25; ++i)
							{
								model.NetCDFBase.Flags[i] = Parse.ParseInt(values[i], model.NetCDFBase.Flags[i]);
							}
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
				}
				else
				{
					// The older layout needs 12 values and skips the fourth and eighth. For
					// example, the first value lands in slot 15 and the tenth in slot 1, while
					// every slot not named below stays zero.
					if (valueCount >= 12)
					{
						try
						{
							model.NetCDFBase.Flags[15] = Parse.ParseInt(values[0], model.NetCDFBase.Flags[15]);
							model.NetCDFBase.Flags[12] = Parse.ParseInt(values[1], model.NetCDFBase.Flags[12]);
							model.NetCDFBase.Flags[16] = Parse.ParseInt(values[2], model.NetCDFBase.Flags[16]);
							model.NetCDFBase.Flags[23] = Parse.ParseInt(values[4], model.NetCDFBase.Flags[23]);
							model.NetCDFBase.Flags[17] = Parse.ParseInt(values[5], model.NetCDFBase.Flags[17]);
							model.NetCDFBase.Flags[18] = Parse.ParseInt(values[6], model.NetCDFBase.Flags[18]);
							model.NetCDFBase.Flags[11] = Parse.ParseInt(values[8], model.NetCDFBase.Flags[11]);
							model.NetCDFBase.Flags[1] = Parse.ParseInt(values[9], model.NetCDFBase.Flags[1]);
							model.NetCDFBase.Flags[3] = Parse.ParseInt(values[10], model.NetCDFBase.Flags[3]);
							model.NetCDFBase.Flags[2] = Parse.ParseInt(values[11], model.NetCDFBase.Flags[2]);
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
				}

			}

			if (errorCount == 0)
				AddToCheckin(ctx.CardId);
		}

		public override void Write(CardWriteContext ctx)
		{
			StreamWriter writer = ctx.Writer;
			Model model = ctx.Model;

			// The first flag takes seven characters and each of the other 24 takes three, lining
			// up with the heading's numbered columns, e.g. all ones give "      1  1  1…".
			writer.Write("{0,7}", model.NetCDFBase.Flags[0]);
			for (int i = 1; i < 25; ++i)
			{
				writer.Write("{0,3}", model.NetCDFBase.Flags[i]);
			}

			writer.WriteLine();
		}
	}
}
