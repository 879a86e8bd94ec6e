/*
 * Reads and writes card C91, the main NetCDF export options: an on/off switch, compression level,
 * rotation, BLK, UTM zone, base date, base time and project name. Read first copies the run's
 * start and end times into the shared NetcdfOut settings and then parses the data line, which
 * needs at least eight values. Parsed values go into NetcdfOut, the horizontal coordinate system,
 * the run's base date and the model's BASETIME string. Write emits the same fields as fixed-width
 * columns in heading order, deriving a project name when none is set.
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
	public class CardC91 : EfdcCard
	{
		public override string CardId => "C91";
		public override string GetHeader(Model model, Constants.Enums.InputFormat fileFormat)
		{
			var writer = new StringWriter();

			writer.WriteLine(strSeparator);
			writer.WriteLine("C91 OPTIONS FOR GENERATION OF NETCDF FILE(S)");
			writer.WriteLine("*");
			writer.WriteLine("*  NCDFOUT:         OPTION FOR NETCDF EXPORT");
			writer.WriteLine("*               =1  GENERATE NETCDF FILE NC");
			writer.WriteLine("*               =0  NO GENERATION");
			writer.WriteLine("*  DEFLEV:          LEVEL OF COMPRESSION OF NETCDF FILE FROM 0 TO 9");
			writer.WriteLine("*  ROTA:        =1  ROTATING 2D VELOCITY FIELD TO THE TRUE EAST AND TRUE NORTH");
			writer.WriteLine("*               =0  NO ROTATION TO TRUE EAST AND TRUE NORTH");
			writer.WriteLine("*  UTMZ:            UTM ZONE");
			writer.WriteLine("*                   >0 FOR NORTHERN HEMISPHERE; <0 FOR SOUTHERN HEMISPHERE, 0 TO IGNORE");
			writer.WriteLine("*  BASEDATE:        YYYY-MM-DD (NO BLANK)");
			writer.WriteLine("*  BASETIME:        HH:MM:SS   (NO BLANK)");
			writer.WriteLine("*  PROJ:            PROJECT NAME IS A STRING OF MAXIMUM LENGTH 20");
			writer.WriteLine("*                   WITHOUT ANY BLANKS");
			writer.WriteLine("*");
			writer.WriteLine("C91 NCDFOUT  DEFLEV    ROTA     BLK    UTMZ   HREST   BASEDATE BASETIME    PROJ");

			return writer.ToString();
		}

		public override void Read(CardReadContext ctx)
		{
			Model model = ctx.Model;
			string value = ctx.Lines[ctx.Index];
			int errorCount = 0;

			Linkages.NetcdfOut header = model.JsonInputData.Linkages.NetcdfOut;
			// Begin and End are set before the data line is checked, so they hold the run window
			// even when the line is rejected.
			header.Begin = model.JsonInputData.RunControl.Timing.StartTime;
			header.End = model.JsonInputData.RunControl.Timing.EndTime;

			int valueCount = InputUtilities.ParseDataLine(ctx.Lines[++ctx.Index], out string[] values, out string _, true);
			if (valueCount >= 8)
			{
				try
				{

					header.Enable = Parse.ParseInt(values[0]) == 1;
					header.Deflev = Parse.ParseInt(values[1], header.Deflev);

					header.Rota = Parse.ParseDblSafe(values[2], header.Rota);
					header.Blk = Parse.ParseDblSafe(values[3], header.Blk);
					model.JsonInputData.CoordinateSystems.Horizontal.UtmZone = Parse.ParseInt(values[4], model.JsonInputData.CoordinateSystems.Horizontal.UtmZone);
					CoordinateSystem horizontal = model.JsonInputData.CoordinateSystems.Horizontal;
					int abs = System.Math.Abs(horizontal.UtmZone);
					// A geographic horizontal system switches to UTM when the zone's magnitude is
					// 1 to 60. For example, -33 switches it, while 0 or 61 leave it geographic;
					// other coordinate options are never changed here.
					if (horizontal.Option == CoordSysOpt.Geographic && abs >= 1 && abs <= 60) horizontal.Option = CoordSysOpt.UTM;
					// The sixth value, under the HREST heading, is skipped, and the base date
					// comes from the seventh.
					model.JsonInputData.RunControl.Timing.BaseDate = Parse.ParseTime(values[6], model.JsonInputData.RunControl.Timing.BaseDate);
					model.Timing.BASETIME = $"{values[7]:T}";
					header.Proj = values[8];

				}
				catch
				{
					++errorCount;
					// Any exception in the block logs code 2 and keeps the card unchecked. Fields
					// assigned before the throw keep their new values.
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

			int size = 7;
			string sizeInt = MasterWrite.FormatInt(size);
			string sizeFloat = MasterWrite.FormatExpG(size);

			Linkages.NetcdfOut header = model.JsonInputData.Linkages.NetcdfOut;
			// Enable is written as 1 or 0 after the shared indent, followed by the remaining
			// columns in the heading's order.
			writer.Write(MasterWrite.formatIndent + sizeInt, header.Enable ? 1 : 0);
			writer.Write(sizeInt, header.Deflev);

			writer.Write(sizeFloat, header.Rota);
			writer.Write(sizeFloat, header.Blk);
			writer.Write(sizeInt, model.JsonInputData.CoordinateSystems.Horizontal.UtmZone);
			// The HREST column is always written as the constant 24, whatever was read.
			writer.Write(sizeFloat, 24f);
			// With no project name set, one is built from ProjectTitle with every space removed
			// and cut to 20 characters, e.g. "My Big Lake Model" becomes "MyBigLakeModel". An
			// empty result falls back to a fixed name. Because it is assigned to header.Proj, the
			// derived name is also stored in the model.
			if (string.IsNullOrEmpty(header.Proj))
			{
				header.Proj = model.ProjectTitle.Replace(" ", "");
				if (header.Proj.Length > 20)
				{
					header.Proj = header.Proj.Substring(0, 20);
				}
				else if (header.Proj == "") header.Proj = "EFDC";
			}

			// Base date, base time and project name follow, each preceded by one space, and the
			// line is then ended.
			writer.Write(" {0} {1:T} {2}", model.JsonInputData.RunControl.Timing.BaseDateString, model.Timing.BASETIME, header.Proj);
			writer.WriteLine();
		}
	}
}
