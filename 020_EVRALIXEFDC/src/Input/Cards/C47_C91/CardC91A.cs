/*
 * Reads and writes card C91A, which sets the NetCDF file type, begin and end days and writing
 * interval in the shared NetcdfOut settings. Read first asks StringHelpers.containString about
 * "NCDFOUT" and "DEFLEV" across all of ctx.Lines. When that check fails, Read either applies
 * defaults (one file over the run window, interval 60) or parses four values. When the check
 * succeeds, Read resets every NetcdfOut field, including output disabled, compression level 2 and
 * rotation 1. Write emits the four fields on one line.
 */
using System.IO;
using EVRALIX.Common.Mapping;
using EVRALIX.Common.SystemHelpers;
using EVRALIX.Data;
using EVRALIX.Data.InputDataModels;
using static EVRALIX.EFDC.InputMaster;
using EVRALIX.Common;
using Linkages = EVRALIX.Data.InputDataModels.Linkages;

namespace EVRALIX.EFDC.Input.Cards.C47_C91
{
	public class CardC91A : EfdcCard
	{
		public override string CardId => "C91A";
		public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
		{
			var writer = new StringWriter();

			writer.WriteLine(strSeparator);
			writer.WriteLine("C91A OPTIONS FOR NETCDF OUTPUT");
			writer.WriteLine("*");
			writer.WriteLine("*  TYPE       File creation option");
			writer.WriteLine("*               =1:  Single file");
			writer.WriteLine("*               =0:  Multiple daily files");
			writer.WriteLine("*  BEGIN             Start julian day of writing netcdf file");
			writer.WriteLine("*  END               End julian day of writing netcdf file");
			writer.WriteLine("*  NCFREQ            Interval of writing netcdf file in minutes");
			writer.WriteLine("C91A   TYPE   BEGIN     END  NCFREQ");

			return writer.ToString();
		}
		public override void Read(CardReadContext ctx)
		{
			Model model = ctx.Model;
			string value = ctx.Lines[ctx.Index];
			int errorCount = 0;

			Linkages.NetcdfOut header = model.JsonInputData.Linkages.NetcdfOut;
			
			int valueCount = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out string[] values, out string _, true);

			// Without braces, the try statement is the whole body of this if, and the else further
			// down pairs with this if.
			if (!StringHelpers.containString(ctx.Lines, "NCDFOUT", "DEFLEV"))
				try
				{
					// Three or fewer values also take the default branch. The else-if that follows
					// therefore runs only when the TYPE/BEGIN check fails and there are at least
					// four values.
					if (StringHelpers.containString(ctx.Lines, "TYPE", "BEGIN") || valueCount <= 3)
					{
						header.Type = 1;
						header.Begin = model.JsonInputData.RunControl.Timing.StartTime;
						header.End = model.JsonInputData.RunControl.Timing.EndTime;
						header.Interval = 60;
					}
					else if (valueCount > 3)
					{
						// Each value is assigned in order: type, begin day, end day, then
						// interval.
						header.Type = Parse.ParseInt(values[0], header.Type);
						header.Begin = Parse.ParseDbl(values[1], header.Begin);
						header.End = Parse.ParseDbl(values[2], header.End);
						header.Interval = Parse.ParseDbl(values[3], header.Interval);
					}

				}
				catch
				{
					++errorCount;
					AddToErrorLog(ctx.CardId, 1, 2);
				}
			else
			{
				// This branch replaces every NetcdfOut field without reading the data line, even
				// though ctx.Index has already moved past it.
				header.Enable = false;
				header.Deflev = 2;
				header.Rota = 1;
				header.Blk = -999;
				header.Type = 1;
				header.Begin = model.JsonInputData.RunControl.Timing.StartTime;
				header.End = model.JsonInputData.RunControl.Timing.EndTime;
				header.Interval = 60;
			}


			if (errorCount == 0)
				AddToCheckin(ctx.CardId);
		}

		public override void Write(CardWriteContext ctx)
		{
			StreamWriter writer = ctx.Writer;
			Model model = ctx.Model;

			int size = 7;
			string sizeInt = MasterWrite.FormatInt(size);
			string sizeFloat = MasterWrite.FormatExpG(size);

			writer.Write(MasterWrite.formatIndent+sizeInt, model.JsonInputData.Linkages.NetcdfOut.Type);
			writer.Write(sizeFloat, model.JsonInputData.Linkages.NetcdfOut.Begin);
			writer.Write(sizeFloat, model.JsonInputData.Linkages.NetcdfOut.End);
			writer.Write(sizeFloat, model.JsonInputData.Linkages.NetcdfOut.Interval);
			writer.WriteLine();
		}
	}
}
